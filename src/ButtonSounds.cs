/*
 * Plays a click sound through the sibling Button's onClick and a hover sound when the pointer
 * enters. The playing ID of the hover sound is kept in hoverSFX, and OnPointerEnter only posts
 * again while that ID is zero. Update clears the ID once timer has run past buffer, so repeated
 * hovers within that short window stay silent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonSounds : MonoBehaviour, IPointerEnterHandler
{
	private Button button;
    private uint hoverSFX;
    public bool SoundsActive = true;
    /// <summary>
    /// This is the window in seconds after a hover sound. With 0.1, entering the button again
    /// within about a tenth of a second plays nothing.
    /// </summary>
    private float buffer = .1f;
    private float timer;
	
	// Use this for initialization
	void Start () {
		this.button = this.gameObject.GetComponent<Button>();
		this.button.onClick.AddListener(ClickSound);
	}

    void Update() {
        if(this.hoverSFX != 0 && this.timer <= this.buffer) {
            timer += Time.deltaTime;
        } else if(this.hoverSFX != 0 && this.timer > this.buffer) {
            this.hoverSFX = 0;
            this.timer = 0;
        }
    }
	
	private void ClickSound() {
        AkSoundEngine.PostEvent("Play_ButtonPress", this.gameObject);
	}

    private void HoverSound() {
        if(SoundsActive) { this.hoverSFX = AkSoundEngine.PostEvent("Play_ButtonHover", this.gameObject); }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(SoundsActive && this.hoverSFX == 0) { HoverSound(); }
    }
}
