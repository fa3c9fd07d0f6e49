/*
 * Runs the main menu: on wake it writes the stored highscore into every text tagged for it, on
 * start it initializes mobile ads, and its public button handlers load a scene asynchronously,
 * sending players without a "seenControls" flag to the controls scene first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class MainMenuScript : MonoBehaviour {
    void Awake () {
        // A missing "highscore" key reads as 0.
        float highscore = PlayerPrefs.GetFloat("highscore");
        GameObject[] hsobjects = GameObject.FindGameObjectsWithTag("MMHighscoreText");
        foreach (GameObject hsobject in hsobjects) {
            Text t = hsobject.GetComponent<Text>();
            // The format pads to at least two digits with one decimal, and the dot becomes a
            // colon: 5.4 shows as "05:4 SEC".
            t.text = "HIGHSCORE\n" + highscore.ToString("0#.0", CultureInfo.InvariantCulture).Replace('.', ':') + " SEC";
        }
    }

    public void Start() {
        string adUnitId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(adUnitId);
    }

    public void StartGame() {
        // A missing key defaults to 0, which routes the player to the controls scene.
        int seenControls = PlayerPrefs.GetInt("seenControls", 0);
        if (seenControls == 0) {
            StartCoroutine(LoadControlsSceneAsync());
        } else {
            StartCoroutine(LoadGameSceneAsync());
        }
    }

    public void ShowControls() {
        StartCoroutine(LoadMenuControlsSceneAsync());
    }

    IEnumerator LoadGameSceneAsync() {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("scenes/game");
        // Yields once per frame until the scene load reports done.
        while (!asyncLoad.isDone) {
            yield return null;
        }
    }
    
    IEnumerator LoadControlsSceneAsync() {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("scenes/controls");
        while (!asyncLoad.isDone) {
            yield return null;
        }
    }

    IEnumerator LoadMenuControlsSceneAsync() {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("scenes/controls_from_menu");
        while (!asyncLoad.isDone) {
            yield return null;
        }
    }
}
