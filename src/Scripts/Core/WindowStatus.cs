using UnityEngine;

public class WindowStatus : MonoBehaviour
{
    public bool isBroken;
    public float elapsedTime;

    // Use this for initialization
    void Start()
    {
        // Overwrites any values set in the inspector.
        isBroken = false;
        elapsedTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }


}
