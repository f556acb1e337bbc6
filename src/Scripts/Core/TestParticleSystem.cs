/*
 * Starts or stops the oil particles to match the play flag, acting and logging only when the
 * playing state differs from it.
 */
using UnityEngine;

public class TestParticleSystem : MonoBehaviour
{
    public bool play;
    public ParticleSystem oil;

    private void Update()
    {
        if(!play)
        {
            if(oil.isPlaying)
            {
                oil.Stop();

                Debug.Log("iets", gameObject);
            }
        }
        else if(play)
        {
            if(!oil.isPlaying)
            {
                oil.Play();
                Debug.Log("iets anders", gameObject);
            }
        }
    }
}
