/*
 * Records the "seenControls" flag in PlayerPrefs from either button handler, saves it, then loads
 * the game or menu scene asynchronously on a coroutine.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class ControlsSceneScript : MonoBehaviour {
    void Start() {
    }
    
    void Update() {
    }
    
    public void StartGame() {
        // Mark that controls screen has been seen
        PlayerPrefs.SetInt("seenControls", 1);
        // Writes prefs to disk now, so the flag survives even if the app quits soon after.
        PlayerPrefs.Save();
        StartCoroutine(LoadGameSceneAsync());
    }
    
    public void GotoMenu() {
        // Mark that controls screen has been seen
        PlayerPrefs.SetInt("seenControls", 1);
        PlayerPrefs.Save();
        StartCoroutine(LoadMenuSceneAsync());
    }
    
    private IEnumerator LoadGameSceneAsync() {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("scenes/game");
        
        // Yields one frame at a time until the scene finishes loading.
        while (!asyncLoad.isDone) {
            yield return null;
        }
    }
    
    private IEnumerator LoadMenuSceneAsync() {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("scenes/menu");
        
        while (!asyncLoad.isDone) {
            yield return null;
        }
    }
}
