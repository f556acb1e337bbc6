/*
 * Times each fire in fires: a burning fire accumulates elapsedTime, and once it passes timeLimit
 * the player takes a strike and the fire is put out without a point. SolveProblem puts a fire out
 * early and awards a point, but only if it is burning. Both paths reset elapsedTime, so
 * ActivateProblem starts each fire from zero.
 */
using UnityEngine;

public class FireEvent : MonoBehaviour
{
    public float timeLimit;
    public float minBreakTime;
    public float maxBreakTime;
    public GameObject[] fires;
    public GameManager gameManager;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < fires.Length; i++)
        {
            if (fires[i].GetComponent<FireStatus>().burning)
                fires[i].GetComponent<FireStatus>().elapsedTime += Time.deltaTime;
        }

        for (int i = 0; i < fires.Length; i++)
        {
            if (fires[i].GetComponent<FireStatus>().elapsedTime > timeLimit)
            {
                gameManager.TakeStrike();
                fires[i].GetComponent<FireStatus>().burning = false;
                fires[i].GetComponent<FireStatus>().elapsedTime = 0;
            }
        }
    }

    public void ActivateProblem(FireStatus fire)
    {
        fire.burning = true;
    }

    public void SolveProblem(FireStatus fire)
    {
        if (!fire.burning)
            return;
        fire.burning = false;
        fire.elapsedTime = 0;
        gameManager.points++;
    }
}
