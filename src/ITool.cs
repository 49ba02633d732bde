/*
 * Base class for the player's tools, with each subclass implementing UpdateTool. A tool's UI
 * object is found by a tag equal to its runtime class name. SetEnable either greys out that
 * object's image and removes its HighlightRaycast, or restores both.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ITool
{
    public string name;
    private bool enabled = true;

    protected GameObject gameObject;
    protected GameManager gameManager;
    protected PlayerInventory playerInventory;

    public ITool() {
        // GetType gives the concrete subclass, so a LittleShovel instance is named "LittleShovel",
        // and Awake then looks for an object with that tag.
        this.name = GetType().Name;
    }

    public virtual void Awake() {
        this.gameObject = GameObject.FindWithTag(this.name);
        this.gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        this.playerInventory = GameObject.FindGameObjectWithTag("PlayerInventory").GetComponent<PlayerInventory>();

    }

    public virtual void Start() { }

    public abstract void UpdateTool(bool controlsEnabled, bool isHeld, GameObject selectedObject);

    public virtual bool Enabled() {
        return this.enabled;
    }

    public virtual void SetEnable(bool enable) {
        Image toolImage = gameObject.GetComponent<Image>();
        if (enable) {
            toolImage.color = new Color(1f, 1f, 1f, 1f); // 255, 255, 255, 255
            // The component is only added when missing and only destroyed when present, so
            // repeating SetEnable with the same value never stacks a second HighlightRaycast.
            if(null == this.gameObject.GetComponent<HighlightRaycast>()) {
                this.gameObject.AddComponent(typeof(HighlightRaycast));                
            }
            this.enabled = true;
        } else {
            toolImage.color = new Color(0f, 0f, 0f, 0.5f); // 0, 0, 0, 128
            if(null != this.gameObject.GetComponent<HighlightRaycast>()) {
                GameObject.Destroy(this.gameObject.GetComponent<HighlightRaycast>());
            }
            this.enabled = false;
        }
    }
}
