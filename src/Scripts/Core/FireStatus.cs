using UnityEngine;

public class FireStatus : MonoBehaviour
{
    public bool burning;
    public float elapsedTime;

    // Use this for initialization
    void Start()
    {
        // Overwrites any values set in the inspector.
        burning = false;
        elapsedTime = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
