/*
 * A serializable record of one clip's playback settings, plus a public AudioSource field that is
 * hidden from the Inspector.
 */
using UnityEngine;

    [System.Serializable]
    public class Sound
    {
        public string name;
        public AudioClip clip;

        [Range(0f, 1f)]
        public float volume = 1f;
        [Range(0f, 100f)]
        public float pitch = 1f;
        public bool loop;
        public float spatialBlend;
        public bool playOnAwake;

        [HideInInspector]
        public AudioSource source;

    }
