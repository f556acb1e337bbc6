/*
 * Plays clips from the clips array chosen by name prefix: one-shot sounds go to source, looping
 * ones to sourceLoop, and StopPlaying halts sourceLoop. Each method scans every clip, so when
 * several names share the prefix, the last match in the array is the one left assigned.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource source;
    public AudioSource sourceLoop;
    public AudioClip[] clips;

    public void PlaySound(string songName)
    {
        foreach (var clip in clips)
        {
            if (clip.name.StartsWith(songName))
            {
                source.clip = clip;
                source.Play();
            }
        }
    }


    public void PlaySoundLoop(string songName)
    {
        foreach (var clip in clips)
        {
            if (clip.name.StartsWith(songName))
            {
                sourceLoop.clip = clip;
                sourceLoop.loop = true;
                sourceLoop.Play();
            }
        }
    }

     public void StopPlaying(string songName)
    {
        foreach (var clip in clips)
        {
            if (clip.name.StartsWith(songName))
            {
                sourceLoop.clip = clip;
                sourceLoop.Stop();
            }
        }
    }
}
