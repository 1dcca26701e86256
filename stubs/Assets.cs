// Stand-in for the Unity engine's data, UI, animation and sound, which can't run here: PlayerPrefs
// kept in a file in the working folder, JsonUtility, TextAsset, UI Text, Animator (no clips: it
// keeps and logs the state played) and AudioSource (no audio device: it logs the sound).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
    public static class PlayerPrefs {
        private const string SaveFile = "playerprefs.txt";
        private static readonly Dictionary<string, int> _values = new Dictionary<string, int>();

        static PlayerPrefs() {
            if (File.Exists(SaveFile)) {
                foreach (string[] pair in File.ReadAllLines(SaveFile).Select(line => line.Split('\t'))) {
                    _values[pair[0]] = int.Parse(pair[1]);
                }
            }
        }

        public static bool HasKey(string key) { return _values.ContainsKey(key); }
        public static int GetInt(string key) { return _values.GetValueOrDefault(key); }
        public static void SetInt(string key, int value) { _values[key] = value; }
        public static void DeleteAll() { _values.Clear(); }
        public static void Save() { File.WriteAllLines(SaveFile, _values.Select(pair => pair.Key + "\t" + pair.Value)); }
    }

    public static class JsonUtility {
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true }); }
    }

    public class TextAsset : Object {
        public readonly string text;

        public TextAsset(string text) { this.text = text; }
    }

    public class Animator : Behaviour {
        private readonly Dictionary<string, int> _integers = new Dictionary<string, int>();
        /// <summary>Stand-in only: the last state played.</summary>
        public string played;

        public void Play(string stateName) {
            played = stateName;
            Debug.Log("animator plays " + stateName);
        }

        public int GetInteger(string name) { return _integers.GetValueOrDefault(name); }
        public void SetInteger(string name, int value) { _integers[name] = value; }
    }

    public class AudioSource : Behaviour {
        /// <summary>Stand-in only: how many times the sound was played.</summary>
        public int plays;

        public void Play() {
            ++plays;
            Debug.Log("sound plays on " + gameObject.name);
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = string.Empty;
    }
}
