/*
 * Runs the furnace as a self-scheduling problem: timeTillBreak counts down from a random value
 * between minBreakTime and maxBreakTime. At zero the furnace opens, its popup shows and the
 * countdown stays paused. While the furnace is open, timer runs toward timeLimit; solving in time
 * closes it, scores a point and rolls the next countdown.
 */
using UnityEngine;

public class FurnaceEvent : MonoBehaviour
{
    public bool isActive;
    public float timer;
    private GameObject furnace;
    public GameObject furnacePopup;

    public float timeLimit;

    public float minBreakTime;
    public float maxBreakTime;

    [SerializeField]
    private float timeTillBreak;

    public Sprite openFurnaceSprite;
    public Sprite closedFurnaceSprite;

    public GameManager gameManager;



    // Use this for initialization
    void Start()
    {
        isActive = false;
        timeTillBreak = Random.Range(minBreakTime, maxBreakTime);
        furnacePopup.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        if (isActive)
        {
            timer += Time.deltaTime;
        }

        if (timer > timeLimit)
        {
            // On timeout, SolveProblem closes and reschedules the furnace but adds a point, which
            // the decrement below cancels, so a timeout costs a strike and nets zero points.
            gameManager.TakeStrike();
            timer = 0;
            SolveProblem();
            gameManager.points--;
        }

        SetTime();
    }

    public void ActivateProblem()
    {
        isActive = true;
        timer = 0;
        furnace = GameObject.FindGameObjectWithTag("Furnace");
        furnace.GetComponent<SpriteRenderer>().sprite = openFurnaceSprite;
        furnacePopup.SetActive(true);
    }

    public void SolveProblem()
    {
        if (!isActive)
            return;
        isActive = false;
        timer = 0;
        // furnace is only looked up in ActivateProblem, and the isActive guard above ensures that
        // lookup has already happened.
        furnace.GetComponent<SpriteRenderer>().sprite = closedFurnaceSprite;
        furnacePopup.SetActive(false);
        timeTillBreak = Random.Range(minBreakTime, maxBreakTime);
        gameManager.points++;
    }

    public void SetTime()
    {
        if (timeTillBreak >= 0)
        {
            timeTillBreak -= Time.deltaTime;
            if (timeTillBreak <= 0)
            {
                ActivateProblem();
            }
        }
    }
}
