/*
 * Builds four off-screen colliders and loads an interstitial ad at start, then handles the end of
 * a run. GameOver pauses time, keeps the best survival time in PlayerPrefs, decides from a saved
 * counter whether to show the ad, and fills the game-over panel. Restart and GotoMenu both go
 * through Reset first, then reload this scene or load the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using Random = UnityEngine.Random;

public class GameScript : MonoBehaviour
{
    public GameObject GameOverPanel;
    public float colThickness = 4f;
    public float zPosition;
    public GameObject GameOverPanelTimer;
    public GameObject GameOverPanelTimerW;
    public GameObject TimerText;
    public GameObject TimerTextW;
    public GameObject ControlsCanvas;
    public GameObject Player;
    public GameObject GameOverPhrase1;
    public GameObject GameOverPhrase2;
    bool isGameOver = false;
    public GameObject Border;

    private List<string> _phrases = new List<string>
    {
        "BRILLIANT!",
        "WELL ADAPTED!",
        "WELL ANALYZED!",
        "EXCELLENT!",
        "INGENIOUS!",
        "AMAZING!",
        "FASCINATING!",
        "INCREDIBLE!",
        "SHOCKING!",
        "UNBELIEVABLE!",
        "PERFECT PLAN!",
        "AWESOME!"
    };

    

    Vector2 screenSize;

    public void Start()
    {
        
        CreateBorders();
        RequestInterstitial();

       
       
    }
    private InterstitialAd interstitial;

    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_AD_UNIT_ID";

        this.interstitial = new InterstitialAd(adUnitId);

        AdRequest request = new AdRequest.Builder().Build();
        this.interstitial.LoadAd(request);
    }

    /// <summary>
    /// Places a collider of thickness colThickness just outside each screen edge, each carrying
    /// BorderScript.
    /// </summary>
    public void CreateBorders()
    {
        Dictionary<string, Transform> borders = new Dictionary<string, Transform>()
        {
            {"Top", new GameObject().transform},
            {"Bottom", new GameObject().transform},
            {"Right", new GameObject().transform},
            {"Left", new GameObject().transform}
        };

        Vector3 screenPos = Camera.main.transform.position;


        // Half the visible width in world units. E.g. a view 10 units wide gives 5.
        screenSize.x = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)), Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)))*0.5f;
        screenSize.y = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)), Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)))*0.5f;
        
        
        
        foreach (KeyValuePair<string, Transform> pair in borders)
        {
            pair.Value.gameObject.AddComponent<BorderScript>();
            pair.Value.gameObject.AddComponent<BoxCollider2D>();
            pair.Value.name = pair.Key + "Collider";
            if (pair.Key == "Left" || pair.Key == "Right")
            {
                // Side colliders span the full screen height; top and bottom span the full width.
                pair.Value.localScale = new Vector3(colThickness, screenSize.y * 2, colThickness);
            }
            else
            {
                pair.Value.localScale = new Vector3(screenSize.x * 2, colThickness, colThickness);
            }
        }

        // Offsets by half the thickness so the inner face sits on the edge. E.g. half-width 5 and
        // thickness 4 put the right one at camera x + 7.
        borders["Right"].position = new Vector3(screenPos.x + screenSize.x + borders["Right"].localScale.x * 0.5f, screenPos.y, zPosition);
        borders["Left"].position = new Vector3(screenPos.x - screenSize.x - borders["Left"].localScale.x * 0.5f, screenPos.y, zPosition);
        borders["Top"].position = new Vector3(screenPos.x, screenPos.y + screenSize.y + borders["Top"].localScale.y * 0.5f, zPosition);
        borders["Bottom"].position = new Vector3(screenPos.x, screenPos.y - screenSize.y - borders["Bottom"].localScale.y * 0.5f, zPosition);

    }


    public void GameOver()
    {
        // Repeated calls after the first do nothing.
        if (isGameOver)
        {
            return;   
        }
        isGameOver = true;
        Debug.Log("GAME OVER");
        // Stops time-scaled movement and timers while the panel is shown.
        Time.timeScale = 0;

        // A missing highscore reads as 0, so the first finished run always sets one.
        float highscore = PlayerPrefs.GetFloat("highscore");
        float time = GetComponent<TimerScript>().Survived;

        if (time > highscore)
        {
            PlayerPrefs.SetFloat("highscore",GetComponent<TimerScript>().Survived);
            PlayerPrefs.Save();
        }

        int counter = PlayerPrefs.GetInt("adcounter", 0);

        // The integer Random.Range(8, 10) returns 8 or 9, so counts of 8 or 9 show the ad only on
        // a matching draw. A count of 10 never matches and moves to 11, which always shows once
        // the ad has loaded.
        if ((counter == Random.Range(8, 10) || counter > 10) && interstitial.IsLoaded())
        {
            interstitial.Show();

            PlayerPrefs.SetInt("adcounter", 0);
        }
        else
        {
            // If the ad is not loaded the counter still rises, so the next loaded game over past
            // 10 shows it.
            counter += 1;
            PlayerPrefs.SetInt("adcounter", counter);
        }
        
        PlayerPrefs.Save();

        GameOverPanelTimer.GetComponent<Text>().text = TimerText.GetComponent<Text>().text;
        GameOverPanelTimerW.GetComponent<Text>().text = TimerTextW.GetComponent<Text>().text;

        // Both phrase texts receive the same randomly chosen phrase.
        string phrase = _phrases[Random.Range(0, _phrases.Count)];
        GameOverPhrase1.GetComponent<Text>().text = phrase;
        GameOverPhrase2.GetComponent<Text>().text = phrase;
        
        ControlsCanvas.SetActive(false);
        GameOverPanel.SetActive(true);

        PlayerPrefs.Save();


    }

    /// <summary>
    /// Releases the virtual Boost and Fire buttons and stops the player body so nothing carries
    /// over. It also restores the time scale and destroys the ad; the next scene's Start requests a
    /// new one.
    /// </summary>
    public void Reset()
    {
        CrossPlatformInputManager.SetButtonUp("Boost");
        CrossPlatformInputManager.SetButtonUp("Fire");
        Player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        Player.GetComponent<Rigidbody2D>().angularVelocity = 0;
        ControlsCanvas.SetActive(true);
        Time.timeScale = 1;
        interstitial.Destroy();
    }

    public void  Restart()
    {
        Reset();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        
    }

    public void GotoMenu()
    {
        Reset();
        StartCoroutine(LoadMenuSceneAsync());
        
    }

    /// <summary>
    /// Yields one frame at a time until the menu scene has finished loading.
    /// </summary>
    IEnumerator LoadMenuSceneAsync()
    {

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("scenes/menu");
       
        while (!asyncLoad.isDone){
            yield return null;
        }

    }
}
