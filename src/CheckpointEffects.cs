/*
 * Keeps a random aura clip playing at a checkpoint, and plays an activation sound and particles
 * when CheckpointActivate is called.
 */
using UnityEngine;

public class CheckpointEffects : MonoBehaviour
{
    [Header("Audio")]
    public AudioClip[] auraSounds;
    public AudioClip checkpointActivate;
    private AudioSource audioSource;

    [Header("Particles")]
    public ParticleSystem checkpointParticles;


    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        AudioUtility.PlayRandomSound(audioSource, auraSounds);
    }

    private void Update()
    {
        // A new random clip is chosen whenever the source reports it is not playing; with no aura
        // clips this does nothing each frame.
        if (!audioSource.isPlaying) { 
            AudioUtility.PlayRandomSound(audioSource, auraSounds);
        }
    }

    public void CheckpointActivate()
    {
        audioSource.PlayOneShot(checkpointActivate);
        checkpointParticles.Play();
    }
}
