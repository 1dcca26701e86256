using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Makes the scenes' objects from code, as Unity would from the scene files (not written here).
/// </summary>
public static class Scenes {
    public static readonly string[] buildList = {
        "MainMenu", "Loading", "Level0101", "Level0102", "Level0103", "Level0104", "Level0105",
        "Level0106", "Level0107", "Level0108", "Level0109", "Level0201"
    };
    public static readonly string[] productIds = { "crystals_small", "crystals_large" };
    /// <summary>The blocks of the last level built, hidden ones included.</summary>
    public static readonly List<Block> blocks = new List<Block>();
    public static int loads;

    /// <summary>The host's part before the first frame: screen, build list and scene builder.</summary>
    public static void Setup() {
        Screen.width = 800;
        Screen.height = 600;
        SceneManager.buildList = buildList;
        SceneManager.builder = Build;
    }

    public static void Build(Scene scene) {
        ++loads;
        if (scene.name == GameValue.menuMainMenu) {
            BuildMainMenu();
        } else if (scene.name.StartsWith("Level")) {
            BuildLevel();
        }
    }

    /// <summary>Camera rig, a 6 × 6 grid, two blocks (one holding an invisible trigger), hints and the menu.</summary>
    public static void BuildLevel() {
        GameObject yaw = new GameObject(GameValue.cameraYaw);
        yaw.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        GameObject pitch = Child(yaw, GameValue.cameraPitch, new Vector3());
        pitch.transform.localRotation = Quaternion.Euler(45f, 0f, 0f);
        Child(pitch, "Camera", new Vector3(0f, 0f, -12f)).AddComponent<Camera>();

        GameObject grid = new GameObject(GameValue.gridPlane) { layer = 9 };
        grid.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        grid.transform.localScale = new Vector3(6f, 6f, 1f);
        Box(grid, new Vector3(), new Vector3(1f, 1f, 0f));
        Box(new GameObject(GameValue.gridTouch) { layer = 10 }, new Vector3(), new Vector3(100f, 0f, 100f));

        GameObject controller = new GameObject(GameValue.gameController);
        controller.AddComponent<GameController>();
        blocks.Clear();
        GameObject trigger = Child(AddBlock(controller, "BlockA", new Vector3(-0.5f, 0f, -0.5f)), "InvisibleTrigger", new Vector3(0f, 0f, 1f));
        Box(trigger, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f)).isTrigger = true;
        trigger.AddComponent<InvisibleTrigger>();
        AddBlock(controller, "BlockB", new Vector3(1.5f, 0f, 0.5f));
        GameObject hints = Child(controller, "Hints", new Vector3());
        hints.AddComponent<HintsContainer>();
        Child(hints, "HintA", new Vector3(-0.5f, 0f, 1.5f)).SetActive(false);
        Child(hints, "HintB", new Vector3(1.5f, 0f, -1.5f)).SetActive(false);

        GameObject menuObject = new GameObject(GameValue.gameMenuController);
        GameMenuController menu = menuObject.AddComponent<GameMenuController>();
        menuObject.AddComponent<Animator>();
        menuObject.AddComponent<AudioSource>();
        menuObject.AddComponent<PopupView>();
        menu._hintsText = Label(menuObject, "HintsText", "0/0");
        menu._coinsText = Label(menuObject, "CoinsText", "0");
        menu._coinsResizerText = Label(menuObject, "CoinsResizerText", "0");
        menu._levelText = Label(menuObject, "LevelText", "");
        menu._endLevelCoinText = Label(menuObject, "EndLevelCoinText", "+XX");
        menu._videoPopupText = Label(menuObject, "VideoPopupText", "");
        Label(menuObject, "TutorialText", "");
        menu._videoAdsButton = Child(menuObject, "VideoAdsButton", new Vector3());
        menu._tutorialFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Tutorial.json")));
    }

    /// <summary>Only the store and its IAP buttons: the main menu's other screens are not in this code.</summary>
    public static void BuildMainMenu() {
        GameObject store = new GameObject("StoreManager");
        store.SetActive(false);
        store.AddComponent<StoreManager>()._productIds = productIds;
        store.SetActive(true);
        foreach (string productId in productIds) {
            GameObject item = new GameObject("IAP " + productId);
            item.SetActive(false);
            IAPButton button = item.AddComponent<IAPButton>();
            button._iapId = productId;
            button._iapLongDesc = Label(item, "Description " + productId, "$$$ ###");
            button._iapBuyButton = Child(item, "BuyButton", new Vector3());
            button._iapBuyButton.SetActive(false);
            item.SetActive(true);
        }
    }

    /// <summary>A block at a cell: renderer, a collider child on layer 8, an inactive highlight.</summary>
    private static GameObject AddBlock(GameObject parent, string name, Vector3 cell) {
        GameObject block = Child(parent, name, cell);
        block.AddComponent<Renderer>();
        Box(Child(block, "Body", new Vector3()), new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f)).gameObject.layer = 8;
        GameObject highlight = Child(block, "Highlight", new Vector3());
        highlight.SetActive(false);
        Block component = block.AddComponent<Block>();
        component._highlight = highlight;
        blocks.Add(component);
        return block;
    }

    private static GameObject Child(GameObject parent, string name, Vector3 localPosition) {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        return child;
    }

    private static BoxCollider Box(GameObject owner, Vector3 center, Vector3 size) {
        BoxCollider box = owner.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return box;
    }

    private static Text Label(GameObject parent, string name, string text) {
        Text label = Child(parent, name, new Vector3()).AddComponent<Text>();
        label.text = text;
        return label;
    }
}
