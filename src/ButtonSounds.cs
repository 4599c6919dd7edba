/*
 * Gives a UI element menu sounds through the scene's AudioManager. Pointer enter plays one of
 * three hover sounds at a pitch between 0.95 and 1.05, and a click plays the click sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonSounds : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    private string[] hoverSounds = { "MenuHover1", "MenuHover2", "MenuHover3" };
    private AudioManager audioManager;

    private void Start()
    {
        audioManager = FindObjectOfType<AudioManager>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        audioManager.PlayRandomSoundAndPitch(hoverSounds, Random.Range(0.95f, 1.05f));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        audioManager.Play("MenuClick1");   
    }
}
