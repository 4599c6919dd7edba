// Camera-shake replacement (stubs/EZCameraShake): one shake, written from the scripts' calls alone.
using UnityEngine;

namespace EZCameraShake
{
    /// <summary>
    /// Noise that changes at its roughness, sized by its magnitude, ScaleMagnitude and fade.
    /// </summary>
    public class CameraShakeInstance
    {
        public float ScaleMagnitude = 1f;
        // when set, the shaker drops the shake once it has faded out
        public bool DeleteOnInactive;

        internal bool once;
        internal float fade, fadeRate, fadeOutTime;
        private readonly float magnitude, roughness, seed;
        private float tick;
        private static int count;

        internal CameraShakeInstance(float magnitude, float roughness)
        {
            this.magnitude = magnitude;
            this.roughness = roughness;
            seed = ++count * 7.3f;
        }

        public void StartFadeIn(float seconds)
        {
            fadeRate = seconds > 0 ? 1f / seconds : 0;
            fade = seconds > 0 ? fade : 1;
        }

        public void StartFadeOut(float seconds)
        {
            fadeRate = seconds > 0 ? -1f / seconds : 0;
            fade = seconds > 0 ? fade : 0;
        }

        internal Vector3 Offset(float deltaTime)
        {
            fade = Mathf.Clamp01(fade + fadeRate * deltaTime);
            if (once && fadeRate >= 0 && fade >= 1)
            {
                StartFadeOut(fadeOutTime);
            }
            tick += deltaTime * roughness;
            // a magnitude of 1 moves the camera up to a fiftieth of a unit
            Vector3 noise = new Vector3(Mathf.Sin(tick * 1.3f + seed), Mathf.Sin(tick * 1.7f + seed * 2), Mathf.Sin(tick * 1.1f + seed * 3));
            return noise * magnitude * ScaleMagnitude * fade * 0.02f;
        }
    }
}
