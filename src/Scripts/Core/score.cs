/*
 * Shows the score and high score saved by GameManager, read once at scene start; a missing
 * PlayerPrefs key reads as 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class score : MonoBehaviour
{
    public Text totalPoints;
    public Text highscore;

    // Use this for initialization
    void Start()
    {
        totalPoints.text = PlayerPrefs.GetInt("Score").ToString();
        highscore.text = PlayerPrefs.GetInt("Highscore").ToString();
    }

   
}
