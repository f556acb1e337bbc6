/*
 * Holds strikes and points for the round. Each Update mirrors strikes onto the animators, shows
 * points in score, saves them to PlayerPrefs and raises the stored high score when it is beaten.
 * At three strikes it waits two seconds and loads scene index 2.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public int strikes;
    public int points;

    public Animator[] animators;

    bool ending;
    public Text score;

    public AudioSource source;

    // Use this for initialization
    void Start()
    {
        strikes = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (strikes >= 3 && !ending)
        {
            StartCoroutine(endGame());
        }

        for (int i = 0; i < animators.Length; i++)
        {
            // Animator i is marked once strikes exceeds i; for example, two strikes mark animators
            // 0 and 1.
            animators[i].SetBool("stiked", strikes > i);
        }

        score.text = points.ToString();
        PlayerPrefs.SetInt("Score", points);

        if(PlayerPrefs.GetInt("Highscore") < points)
        {
            PlayerPrefs.SetInt("Highscore", points);
        }
    }

    public void TakeStrike()
    {
        source.Play();
        strikes++;
    }

    IEnumerator endGame()
    {
        ending = true;
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(2);
    }
}
