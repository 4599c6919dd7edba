/*
 * Picks one clip at random from an array and plays it as a one-shot on the given AudioSource; an
 * empty array does nothing. The pitch variant sets the source's pitch first, and that pitch stays
 * on the source for anything it plays afterwards.
 */
using UnityEngine;

public static class AudioUtility
{
    public static void PlayRandomSound(AudioSource audioSource, AudioClip[] soundArray)
    {
        if (soundArray.Length > 0)
        {
            AudioClip selectedClip = soundArray[UnityEngine.Random.Range(0, soundArray.Length)];
            audioSource.PlayOneShot(selectedClip);
        }
    }
    
    public static void PlayRandomSoundAndPitch(AudioSource audioSource, AudioClip[] soundArray, float pitch = 1)
    {
        if (soundArray.Length > 0)
        {
            AudioClip selectedClip = soundArray[UnityEngine.Random.Range(0, soundArray.Length)];
            audioSource.pitch = pitch;
            audioSource.PlayOneShot(selectedClip);
        }
    }
}
