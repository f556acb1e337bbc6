/*
 * Spawns random problems on a shrinking timer: two at scene start, then one whenever elapsedSec
 * passes secondsBetweenProblems. After each one the interval is multiplied by accelerationRate, so
 * 10 s at a rate of 0.9 becomes 9 s, then 8.1 s. Problems are started through the WindowEvent,
 * FireEvent and PipeEvent components, which must sit on this same GameObject.
 */
using UnityEngine;

public class EventMangager : MonoBehaviour
{
    public float elapsedSec;
    public float secondsBetweenProblems;
    public float accelerationRate;

    // Use this for initialization
    void Start()
    {
        PickProblem();
        PickProblem();
    }

    // Update is called once per frame
    void Update()
    {
        elapsedSec += Time.deltaTime;

        if (elapsedSec > secondsBetweenProblems)
        {
            PickProblem();
            elapsedSec = 0;
            secondsBetweenProblems *= accelerationRate;
        }
    }

    private void PickProblem()
    {
        // The integer Range excludes 5, so i is 0 to 4: windows and pipes each take two of five
        // outcomes, and fire takes one.
        int i = UnityEngine.Random.Range(0, 5);

        switch (i)
        {

            case 0:
            case 1:
                // Indices 0 to 11 need at least 12 windows; the fire case below needs 4 fires and
                // the pipe case needs 2 pipes.
                int window = Random.Range(0, 12);
                gameObject.GetComponent<WindowEvent>().BreakWindow(gameObject.GetComponent<WindowEvent>().windows[window].GetComponent<WindowStatus>());
                Debug.Log("window broken");
                break;

            case 2:
                int fire = Random.Range(0, 4);
                gameObject.GetComponent<FireEvent>().ActivateProblem(gameObject.GetComponent<FireEvent>().fires[fire].GetComponent<FireStatus>());
                Debug.Log("fire broken");
                break;

            case 3:
            case 4:
                int pipe = Random.Range(0, 2);
                gameObject.GetComponent<PipeEvent>().ActivateProblem(gameObject.GetComponent<PipeEvent>().pipes[pipe].GetComponent<PipeStatus>());
                Debug.Log("pipe broken");
                break;
        }
    }
}
