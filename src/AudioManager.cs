/*
 * Plays and adjusts named sounds through one shared component. Awake makes the first instance the
 * shared Instance. It then gives each Sound in the array that lacks a source its own AudioSource
 * on this GameObject, copying the clip, volume, pitch, loop and spatial blend. Every public method
 * finds a Sound by name with a linear search. If the name or its source is missing, it logs and
 * returns; otherwise it acts on that source. The set methods write both the Sound's field and its
 * source, while the gradual methods run coroutines that change only the source, once per frame.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;
using System.Collections;

public class AudioManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to wake; other scripts can reach the manager through it.
    /// </summary>
    public static AudioManager Instance { get; private set; }

    /// <summary>
    /// Looked up by name with Array.Find, which returns the first match, so if two entries share a
    /// name only the earlier one can be played or changed.
    /// </summary>
    public Sound[] sounds;

    void Awake()
    {
        // The first instance becomes the singleton, and later copies destroy their GameObject
        // without setting up their sounds.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        InitializeAudioManager();
    }

    void InitializeAudioManager()
    {
        foreach (Sound s in sounds)
        {
            // A Sound that already has a source is left as it is, so its settings are not copied
            // onto it again.
            if (s.source == null)
            {
                s.source = gameObject.AddComponent<AudioSource>();
                s.source.clip = s.clip;
                s.source.volume = s.volume;
                s.source.pitch = s.pitch;
                s.source.loop = s.loop;
                s.source.spatialBlend = s.spatialBlend; // Set the spatial blend
                if (s.playOnAwake)
                {
                    s.source.Play();
                }
            }
        }
    }

    public void Stop(string name)
    {
        // A missing name only logs a warning and returns, so callers get no other sign that
        // nothing played or stopped.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound : " + name + " not found! Did you make a typo?");
            return;
        }
        if (s.source == null)
        {
            Debug.LogError("AudioSource for sound " + name + " is null!");
            return;
        }
        s.source.Stop();
    }

    public void Play(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound : " + name + " not found! Did you make a typo?");
            return;
        }
        if (s.source == null)
        {
            Debug.LogError("AudioSource for sound " + name + " is null!");
            return;
        }
        s.source.Play();
    }

    public void PlayRandomSound(string[] names)
    {
        // Random.Range with ints excludes the upper bound, so for three names the index is 0, 1 or
        // 2; an empty array plays nothing.
        if (names.Length > 0)
        {
            string name = names[UnityEngine.Random.Range(0, names.Length)];
            Play(name);
        }
    }

    public void PlayRandomSoundAndPitch(string[] names, float pitch = 1)
    {
        if (names.Length > 0)
        {
            string name = names[UnityEngine.Random.Range(0, names.Length)];
            // The pitch goes through SetPitch, so it stays on that sound for later plain Play
            // calls until something changes it again.
            SetPitch(name, pitch);
            Play(name);
        }
    }

    public void SetPitch(string name, float pitch)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound : " + name + " not found! Did you make a typo?");
            return;
        }
        if (s.source == null)
        {
            Debug.LogError("AudioSource for sound " + name + " is null!");
            return;
        }
        // Stored on the Sound as well as on its source, unlike the gradual change below.
        s.pitch = pitch;
        s.source.pitch = s.pitch;
    }

    public void SetSpatialBlend(string name, float spatialBlend)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound : " + name + " not found! Did you make a typo?");
            return;
        }
        if (s.source == null)
        {
            Debug.LogError("AudioSource for sound " + name + " is null!");
            return;
        }
        s.spatialBlend = spatialBlend;
        s.source.spatialBlend = s.spatialBlend;
    }

    public void SetGradualPitch(string name, float pitch, float time)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound : " + name + " not found! Did you make a typo?");
            return;
        }
        if (s.source == null)
        {
            Debug.LogError("AudioSource for sound " + name + " is null!");
            return;
        }
        StartCoroutine(GradualPitch(s, pitch, time));
    }

    /// <summary>
    /// Moves pitch from its current value toward the target over time seconds, one step per frame.
    /// Example: start 1, target 2, time 2; after 0.5 s the pitch is 1.25. With time 0 or less the
    /// loop is skipped and the target is set at once. Nothing stops an earlier coroutine on the
    /// same sound, so two can write in the same frames.
    /// </summary>
    IEnumerator GradualPitch(Sound s, float pitch, float time)
    {
        float startPitch = s.source.pitch;
        float timer = 0f;
        while (timer < time)
        {
            s.source.pitch = Mathf.Lerp(startPitch, pitch, timer / time);
            timer += Time.deltaTime;
            yield return null;
        }
        // The loop can end before timer / time reaches 1, so the exact target is written here; the
        // Sound's pitch field keeps its old value.
        s.source.pitch = pitch;
    }

    public void SetGradualVolume(string name, float volume, float time)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound : " + name + " not found! Did you make a typo?");
            return;
        }
        if (s.source == null)
        {
            Debug.LogError("AudioSource for sound " + name + " is null!");
            return;
        }
        StartCoroutine(GradualVolume(s, volume, time));
    }

    /// <summary>
    /// Works like GradualPitch but on volume, and Sound.volume is not updated.
    /// </summary>
    IEnumerator GradualVolume(Sound s, float volume, float time)
    {
        float startVolume = s.source.volume;
        float timer = 0f;
        while (timer < time)
        {
            s.source.volume = Mathf.Lerp(startVolume, volume, timer / time);
            timer += Time.deltaTime;
            yield return null;
        }
        s.source.volume = volume;
    }

    public void SetVolume(string name, float volume)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound : " + name + " not found! Did you make a typo?");
            return;
        }
        if (s.source == null)
        {
            Debug.LogError("AudioSource for sound " + name + " is null!");
            return;
        }
        s.volume = volume;
        s.source.volume = s.volume;
    }
}
