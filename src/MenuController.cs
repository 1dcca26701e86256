using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of the menu controllers: seeds the save data, finds the tap sound and loads scenes,
/// recording each load in GameManager.
/// </summary>
public class MenuController : MonoBehaviour {
    protected AudioSource _tapAudioSource;

    public void Init() {
        Helper.InitSaveData();
        _tapAudioSource = GetComponent<AudioSource>();
    }

    public void LoadScene(int buildIndex) {
        GameManager.SetNextScene(buildIndex);
        SceneManager.LoadScene(buildIndex);
    }

    public void LoadScene(string sceneName) {
        LoadScene(SceneUtility.GetBuildIndexByScenePath(sceneName));
    }
}
