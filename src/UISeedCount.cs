/*
 * Shows a seed's remaining count on its button badge. It keeps a static registry of live instances
 * so other code can look one up by crop name. Setup order matters: SetCropName, then SetMax, then
 * SetCount, because UpdateText compares max against the infinite-seed value. A depleted count
 * drives the parent Animator.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UISeedCount : MonoBehaviour
{
    private string cropName = "";
    private int count;
    private int max;

    private GameObject goCount;
    private GameObject goCountText;
    private Animator animator;

    /// <summary>
    /// Shared by all instances. Awake adds each badge and OnDestroy removes it.
    /// </summary>
    private static List<UISeedCount> uiSeedCounts = new List<UISeedCount>();

    private void Awake()
    {
        /// UGH, super hardcodey :(
        if(transform.parent.parent && "PlayerInventory" == transform.parent.parent.gameObject.name)
        {
            enabled = false;
            return;
        }

        goCount = gameObject;
        goCountText = transform.GetChild(0).gameObject;
        animator = transform.parent.gameObject.GetComponent<Animator>();

        uiSeedCounts.Add(this);
    }

    private void OnDestroy()
    {
        uiSeedCounts.Remove(this);   
    }

    public static UISeedCount GetUISeedCount(Crop crop)
    {
        return GetUISeedCount(crop.cropName);
    } 
    
    /// <summary>
    /// Linear search that returns the first badge whose name matches exactly, or null when none
    /// does.
    /// </summary>
    public static UISeedCount GetUISeedCount(string cropName)
    {
        Debug.Log("# UISeedCounts: " + uiSeedCounts.Count);
        for(int i = 0; i < uiSeedCounts.Count; i++)
        {
            Debug.Log(uiSeedCounts[i].cropName);
            if(cropName == uiSeedCounts[i].cropName)
            {
                return uiSeedCounts[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Count is clamped to the range 0 to max, and the text refreshes on each change.
    /// </summary>
    public void IncrementCount() { count = Mathf.Min(count + 1, max); UpdateText(); }
    public void DecrementCount() { count = Mathf.Max(count - 1, 0); UpdateText(); }
    public void SetCropName(string cropName) { this.cropName = cropName; }
    public void SetMax(int max) { this.max = max; }
    public void SetCount(int count) { this.count = count; UpdateText(); }
    /// <summary>
    /// Ignored when the badge has infinite seeds. Each 2-digit call moves the text up one unit, and
    /// repeated calls add up.
    /// </summary>
    public void SetNumDigits(int numDigits) 
    { 
        if(PlayerInventory.INFINITE_SEEDS != max)
        {
            switch(numDigits)
            {
                case 1: // 1 digit
                    goCountText.GetComponent<TextMeshProUGUI>().fontSize = 36;
                    goCountText.GetComponent<RectTransform>().Translate(Vector3.zero);
                    break;
                case 2: // 2 digit
                    goCountText.GetComponent<TextMeshProUGUI>().fontSize = 24;
                    goCountText.GetComponent<RectTransform>().Translate(new Vector3(0f, 1, 0f));
                    break;
                default:
                    Debug.Log("ERROR: " + numDigits + " is an invalid # of digits!");
                    break;
            }
        }
    }

    /// <summary>
    /// The click animation plays only while the badge is marked depleted.
    /// </summary>
    public void OnClick()
    {
        if(animator.GetBool("depleted"))
        {
            animator.SetTrigger("clicked");
        }
    }

    private void UpdateText()
    {
        // Infinite seeds hide the badge image and text entirely instead of showing a number.
        if(PlayerInventory.INFINITE_SEEDS == max)
        {
            goCount.GetComponent<Image>().enabled = false;
            goCountText.GetComponent<TextMeshProUGUI>().enabled = false;
        }
        else
        {
            goCount.GetComponent<Image>().enabled = true;
            goCountText.GetComponent<TextMeshProUGUI>().enabled = true;

            goCountText.GetComponent<TextMeshProUGUI>().text = count + "/" + max;
            // A count of zero or below sets the Animator's depleted flag.
            animator.SetBool("depleted", count <= 0);
        }
    }
}
