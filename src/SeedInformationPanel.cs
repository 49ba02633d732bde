/*
 * Fills a seed tooltip from the crop on its parent's SeedButtonData. It writes the name, growth
 * days and value into every label in the matching lists, and sets the descriptions and shape
 * sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SeedInformationPanel : MonoBehaviour
{
    public GameObject parent;

    public List<TextMeshProUGUI> seedNames;
    public List<TextMeshProUGUI> growthTimes;
    public List<TextMeshProUGUI> profits;

    public TextMeshProUGUI description;
    public TextMeshProUGUI simpleDescription;
    public Image shapePicture;

    public void UpdateInformation()
    {
        // Without a SeedButtonData on the parent there is no crop to read, so the panel is left
        // unchanged.
        SeedButtonData data = parent.GetComponent<SeedButtonData>();

        if(data == null)
        {
            return;
        }

        // Every list and field is checked for null, so a panel can omit any of them.
        if(seedNames != null)
        {
            foreach(TextMeshProUGUI t in seedNames)
            {
                t.text = data.crop.cropName;
            }
        }
        if(growthTimes != null)
        {
            foreach(TextMeshProUGUI t in growthTimes)
            {
                t.text = data.crop.NumDays.ToString();
            }
        }
        if(profits != null)
        {
            foreach(TextMeshProUGUI t in profits)
            {
                t.text = data.crop.Value.ToString();
            }
        }
        if(description != null)
        {
            description.text = data.crop.SpecialDescription;
        }
        if(simpleDescription != null)
        {
            simpleDescription.text = data.crop.SimpleDescription;
        }
        if(shapePicture != null)
        {
            shapePicture.sprite = data.crop.ShapeImage;
        }
    }

    public void UpdateGrowthTime()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
