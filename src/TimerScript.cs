using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the time survived. It grows with game time, so it stops while Time.timeScale is 0.
/// </summary>
public class TimerScript : MonoBehaviour {

    public float Survived;
    public GameObject TimerText;
    public GameObject TimerTextW;

	void Update () {
        Survived += Time.deltaTime;
        // Shown as the menu shows the high score: 5.5 becomes "05:5".
        string time = Survived.ToString("0#.0", CultureInfo.InvariantCulture).Replace('.', ':');
        TimerText.GetComponent<Text>().text = time;
        TimerTextW.GetComponent<Text>().text = time;
	}
}
