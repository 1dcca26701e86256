using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the host's part. Loads a scene, then runs frames for commands typed one a line.
/// </summary>
public static class Program {
    private const float FrameTime = 0.02f;

    public static void Main(string[] args) {
        Scenes.Setup();
        string sceneName = args.Length > 0 ? args[0] : "Level0101";
        if (SceneUtility.GetBuildIndexByScenePath(sceneName) < 0) {
            Console.WriteLine("no scene " + sceneName + "; scenes: " + string.Join(" ", Scenes.buildList));
            return;
        }
        SceneManager.LoadScene(sceneName);
        Step();
        for (string line = Console.ReadLine(); line != null; line = Console.ReadLine()) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try {
                Run(words);
            } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
                Console.WriteLine("bad arguments: " + line);
            }
        }
    }

    private static void Run(string[] words) {
        switch (words.FirstOrDefault()) {
            case null:
                break;
            case "press":
            case "drag":
                Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
                Input.fire1 = true;
                Step();
                break;
            case "release":
                Input.fire1 = false;
                Step();
                break;
            case "escape":
                Input.escape = true;
                Step();
                break;
            case "wait":
                Input.fire1 = false;
                for (int i = (int)MathF.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); i > 0; i--) {
                    Step();
                }
                break;
            case "click":
                Click(words[1], words.Skip(2).ToArray());
                break;
            case "ad":
                Advertisement.nextResult = words[1] == "none" ? null : Enum.Parse<ShowResult>(words[1], true);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>One frame; after a scene load, one more, so that the new scene's scripts start.</summary>
    private static void Step() {
        int loads = Scenes.loads;
        Engine.Frame(FrameTime);
        if (Scenes.loads != loads) {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>Calls a public method of the level's menu, as a UI button or an animation event does.</summary>
    private static void Click(string methodName, string[] arguments) {
        GameMenuController menu = Object.FindObjectsOfType<GameMenuController>().FirstOrDefault();
        MethodInfo method = menu ? typeof(GameMenuController).GetMethod(methodName, arguments.Select(a => typeof(string)).ToArray()) : null;
        if (method == null) {
            Console.WriteLine("no button calls " + methodName + " here");
            return;
        }
        try {
            method.Invoke(menu, arguments);
        } catch (TargetInvocationException e) {
            Console.WriteLine(e.InnerException);
        }
        Step();
    }

    private static void Show() {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (Block block in Scenes.blocks.Where(b => b)) {
            Transform t = block.transform;
            Vector3 screen = Camera.main.WorldToScreenPoint(t.TransformPoint(new Vector3(0f, 0.5f, 0f)));
            Console.WriteLine("block {0}: cell ({1}, {2}), yaw {3:F0}, {4}, shadow {5}, screen {6:F0} {7:F0}", block.gameObject.name, t.localPosition.x, t.localPosition.z,
                t.localRotation.eulerAngles.y, block.gameObject.activeSelf ? "shown" : "hidden", block.GetComponent<Renderer>().shadowCastingMode, screen.x, screen.y);
        }
        GameObject yaw = GameObject.Find(GameValue.cameraYaw);
        if (yaw) {
            Console.WriteLine("camera yaw {0:F1}, pitch {1:F1}", yaw.transform.localRotation.eulerAngles.y, GameObject.Find(GameValue.cameraPitch).transform.localRotation.eulerAngles.x);
        }
        foreach (Text text in Object.FindObjectsOfType<Text>()) {
            Console.WriteLine("text {0}: \"{1}\"{2}", text.gameObject.name, text.text, text.enabled ? "" : " (hidden)");
        }
        foreach (GameMenuController menu in Object.FindObjectsOfType<GameMenuController>()) {
            Console.WriteLine("video ads button " + (menu._videoAdsButton.activeSelf ? "shown" : "hidden"));
        }
        foreach (IAPButton button in Object.FindObjectsOfType<IAPButton>()) {
            Console.WriteLine("buy button {0} {1}", button._iapId, button._iapBuyButton.activeSelf ? "shown" : "hidden");
        }
        Console.WriteLine("crystals {0}, levels completed {1}, saved levels: {2}", PlayerPrefs.GetInt("UmbraCoin"), PlayerPrefs.GetInt("LevelCompleted"),
            string.Join(" ", Scenes.buildList.Where(PlayerPrefs.HasKey).Select(name => name + "=" + PlayerPrefs.GetInt(name))));
        PlayGamesPlatform games = PlayGamesPlatform.Instance;
        foreach (var achievement in games.steps) {
            Console.WriteLine("achievement {0}: {1} steps", achievement.Key, achievement.Value);
        }
        foreach (string achievement in games.unlocked) {
            Console.WriteLine("achievement {0}: unlocked", achievement);
        }
        foreach (var score in games.bestScores) {
            Console.WriteLine("leaderboard {0}: {1}", score.Key, score.Value);
        }
    }
}
