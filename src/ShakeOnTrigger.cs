using UnityEngine;

public class ShakeOnTrigger : MonoBehaviour
{
    private EZCameraShake.CameraShakeInstance _shakeInstance;
    
    void Start()
    {
        _shakeInstance = EZCameraShake.CameraShaker.Instance.StartShake(2f, 15f, 2f);
        // Faded out at once so the zone stays still until the player enters; kept while faded out
        // so it can fade in on every entry.
        _shakeInstance.StartFadeOut(0);
        _shakeInstance.DeleteOnInactive = false;
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            // Fades in over one second on entry and out over three on exit.
            _shakeInstance.StartFadeIn(1);
        }
    }

    private void OnTriggerExit(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            _shakeInstance.StartFadeOut(3);
        }
    }
}
