// Part of the stand-in engine (stubs/UnityEngine): sound, particles, lights, animators, the
// camera and the UI pieces that the scripts use. Nothing is drawn or heard; what starts is kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// A blank clip of the given length in samples.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>
    /// Plays in real time; keeps the clips that it started so the host can show them.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend;
        public bool loop;
        public readonly List<AudioClip> started = new List<AudioClip>();
        bool playing;
        float clipEnd, shotEnd;

        public bool isPlaying => (playing && (loop || Time.unscaledTime < clipEnd)) || Time.unscaledTime < shotEnd;

        public void Play()
        {
            playing = true;
            clipEnd = Time.unscaledTime + (clip != null ? clip.length : 0);
            Heard(clip);
        }

        public void Stop()
        {
            playing = false;
            shotEnd = 0;
        }

        public void PlayOneShot(AudioClip shot)
        {
            shotEnd = Math.Max(shotEnd, Time.unscaledTime + shot.length);
            Heard(shot);
        }

        void Heard(AudioClip c)
        {
            started.Add(c);
            Host.Heard.Add(c != null ? c.name : "(no clip)");
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Light : Behaviour
    {
    }

    public enum AnimatorUpdateMode
    {
        Normal,
        UnscaledTime
    }

    /// <summary>
    /// Parameters and states; the scene gives it animation events. A bool or trigger starts a clip
    /// that plays out; an int change leaves the state, dropping its pending events.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal readonly List<(string key, object value, float seconds, string message)> events = new List<(string, object, float, string)>();
        internal readonly List<(string key, float due, bool unscaled, string message)> pending = new List<(string, float, bool, string)>();
        public AnimatorUpdateMode updateMode;
        public string state;

        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public void SetBool(string name, bool value) => Set(name, value, false);
        public void SetInteger(string name, int value) => Set(name, value, false);
        public void SetTrigger(string name) => Set(name, true, true);

        /// <summary>
        /// Starts the state over: the events still pending from the state it leaves are dropped.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            pending.RemoveAll(p => p.key == state);
            state = stateName;
            Schedule(stateName, null);
        }

        void Set(string name, object value, bool trigger)
        {
            parameters.TryGetValue(name, out object old);
            if (!trigger && Equals(old, value))
            {
                return;
            }
            parameters[name] = value;
            if (value is int)
            {
                pending.RemoveAll(p => p.key == name);
            }
            Schedule(name, value);
        }

        void Schedule(string key, object value)
        {
            bool unscaled = updateMode == AnimatorUpdateMode.UnscaledTime;
            foreach (var e in events.Where(e => e.key == key && Equals(e.value, value)))
            {
                pending.Add((key, (unscaled ? Time.unscaledTime : Time.time) + e.seconds, unscaled, e.message));
            }
        }

        public override string ToString() => string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
    }

    public class Camera : Behaviour
    {
        internal const int ScreenWidth = 1920, ScreenHeight = 1080;
        public float fieldOfView = 60f;

        public static Camera main => GameObject.all.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>
        /// A ray from the camera through a point of the screen, in a perspective view.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var local = new Vector3((pos.x / ScreenWidth * 2 - 1) * h * ScreenWidth / ScreenHeight, (pos.y / ScreenHeight * 2 - 1) * h, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }

    /// <summary>
    /// A button of a menu: the host clicks it, and it calls what the scene wired to onClick.
    /// </summary>
    public class Button : Behaviour
    {
        public Action onClick;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// The scripts name this namespace and use nothing from it.
    /// </summary>
    public class AudioMixerGroup
    {
    }
}
