/*
 * Times each window in windows: a broken window accumulates elapsedTime, and once it passes
 * timeLimit the player takes a strike and the window is reset without a point. SolveProblem
 * repairs a window early for a point, but only if it is broken. Both paths zero elapsedTime, so
 * BreakWindow starts each break from zero. Breaking a window that is already broken leaves its
 * timer running.
 */
using UnityEngine;

public class WindowEvent : MonoBehaviour
{
    public float timeLimit;
    public float minBreakTime;
    public float maxBreakTime;

    public GameObject[] windows;

    public GameManager gameManager;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < windows.Length; i++)
        {
            if (windows[i].GetComponent<WindowStatus>().isBroken)
                windows[i].GetComponent<WindowStatus>().elapsedTime += Time.deltaTime;
        }

        for (int i = 0; i < windows.Length; i++)
        {
            if (windows[i].GetComponent<WindowStatus>().elapsedTime > timeLimit)
            {
                gameManager.TakeStrike();
                windows[i].GetComponent<WindowStatus>().isBroken = false;
                windows[i].GetComponent<WindowStatus>().elapsedTime = 0;
            }
        }
    }

    public void BreakWindow(WindowStatus window)
    {
        window.isBroken = true;
    }

    public void SolveProblem(WindowStatus window)
    {
        if (!window.isBroken)
            return;
        window.isBroken = false;
        window.elapsedTime = 0;
        gameManager.points++;
    }
}
