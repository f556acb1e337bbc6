/*
 * Times each pipe in pipes: a broken pipe accumulates elapsedSec, and once it passes timeLimit the
 * player takes a strike and the pipe is reset without a point. SolveProblem fixes a pipe early for
 * a point, but only if it is broken. Both paths zero elapsedSec, so ActivateProblem starts each
 * break from zero.
 */
using UnityEngine;

public class PipeEvent : MonoBehaviour
{
    public float timeLimit;
    public float minBreakTime;
    public float maxBreakTime;

    public GameObject[] pipes;

    public GameManager gameManager;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < pipes.Length; i++)
        {
            if (pipes[i].GetComponent<PipeStatus>().isBroken)
                pipes[i].GetComponent<PipeStatus>().elapsedSec += Time.deltaTime;
        }

        for (int i = 0; i < pipes.Length; i++)
        {
            if (pipes[i].GetComponent<PipeStatus>().elapsedSec > timeLimit)
            {
                gameManager.TakeStrike();
                pipes[i].GetComponent<PipeStatus>().isBroken = false;
                pipes[i].GetComponent<PipeStatus>().elapsedSec = 0;
            }
        }
    }

    public void ActivateProblem(PipeStatus pipe)
    {
        pipe.isBroken = true;
    }

    public void SolveProblem(PipeStatus pipe)
    {
        if (!pipe.isBroken)
            return;
        pipe.isBroken = false;
        pipe.elapsedSec = 0;
        gameManager.points++;
    }
}
