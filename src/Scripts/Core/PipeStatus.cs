using UnityEngine;

public class PipeStatus : MonoBehaviour
{
    public bool isBroken;
    public float elapsedSec;

    // Use this for initialization
    void Start()
    {
        isBroken = false;
        elapsedSec = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
