// Stand-in for the outside services that the scripts call, none of which can be reached here: Unity
// Ads (no video plays: the host says whether an ad is ready and how the viewer ends it), Unity IAP
// (no store: Initialize fails unless a test's own call gives a catalogue; nothing is ever paid) and
// Google Play Games (no sign-in: each report is logged and added to running totals).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        /// <summary>Stand-in only: how the viewer ends the next ad; null when no ad is ready.</summary>
        public static ShowResult? nextResult;

        public static bool IsReady(string placementId) { return nextResult != null; }

        public static void Show(string placementId, ShowOptions showOptions) {
            if (nextResult != null) showOptions.resultCallback(nextResult.Value);
        }
    }
}

namespace UnityEngine.Purchasing {
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable }

    public interface IExtensionProvider {
    }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
    }

    public interface IStoreController {
        ProductCollection products { get; }
    }

    public class ProductMetadata {
        public string isoCurrencyCode;
        public decimal localizedPrice;
    }

    public class Product {
        public bool availableToPurchase;
        public ProductMetadata metadata;
    }

    public class ProductCollection {
        internal readonly Dictionary<string, Product> _byId = new Dictionary<string, Product>();

        public Product WithID(string id) { return _byId.GetValueOrDefault(id); }
    }

    public class StandardPurchasingModule {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder {
        internal readonly List<string> _ids = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type) {
            _ids.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing {
        /// <summary>Stand-in only: no store answers here; only a test's own call sets this.</summary>
        public static Dictionary<string, ProductMetadata> catalogue;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            if (catalogue == null) {
                listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
                return;
            }
            Store store = new Store();
            foreach (string id in builder._ids) {
                if (catalogue.TryGetValue(id, out ProductMetadata metadata)) {
                    store.products._byId[id] = new Product { availableToPurchase = true, metadata = metadata };
                }
            }
            listener.OnInitialized(store, null);
        }

        private class Store : IStoreController {
            public ProductCollection products { get; } = new ProductCollection();
        }
    }
}

namespace GooglePlayGames {
    public class PlayGamesPlatform {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        /// <summary>Stand-in only: the running totals of what was reported.</summary>
        public readonly Dictionary<string, int> steps = new Dictionary<string, int>();
        public readonly HashSet<string> unlocked = new HashSet<string>();
        public readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            if (progress >= 100.0) unlocked.Add(achievementID);
            Debug.Log("achievement " + achievementID + " progress " + progress);
            callback(true);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) {
            this.steps[achievementID] = this.steps.GetValueOrDefault(achievementID) + steps;
            Debug.Log("achievement " + achievementID + " +" + steps);
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            bestScores[board] = Math.Max(bestScores.GetValueOrDefault(board), score);
            Debug.Log("leaderboard " + board + " score " + score);
            callback(true);
        }
    }
}
