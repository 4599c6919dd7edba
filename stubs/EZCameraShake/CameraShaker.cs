// Camera-shake replacement (stubs/EZCameraShake): a small working stand-in for the camera-shake
// library that the scripts call, written from their calls alone.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    /// <summary>
    /// Script on the camera: each frame moves its object by the sum of its shakes' offsets around
    /// its rest position.
    /// </summary>
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        private readonly List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();
        private Vector3 restPosition;

        void Awake()
        {
            Instance = this;
            restPosition = transform.localPosition;
        }

        void Update()
        {
            Vector3 offset = Vector3.zero;
            foreach (CameraShakeInstance shake in shakes)
            {
                offset += shake.Offset(Time.deltaTime);
            }
            // a shake set to delete itself is dropped once it has faded out
            shakes.RemoveAll(shake => shake.DeleteOnInactive && shake.fade <= 0 && shake.fadeRate <= 0);
            transform.localPosition = restPosition + offset;
        }

        /// <summary>
        /// Fades in over fadeInTime, then out over fadeOutTime.
        /// </summary>
        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            var shake = new CameraShakeInstance(magnitude, roughness) { once = true, fadeOutTime = fadeOutTime, DeleteOnInactive = true };
            shake.StartFadeIn(fadeInTime);
            shakes.Add(shake);
            return shake;
        }

        /// <summary>
        /// Fades in over fadeInTime and holds until it is faded out.
        /// </summary>
        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            var shake = new CameraShakeInstance(magnitude, roughness);
            shake.StartFadeIn(fadeInTime);
            shakes.Add(shake);
            return shake;
        }
    }
}
