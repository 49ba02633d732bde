using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A plain serializable class, not a component, so it instantiates through GameObject and holds no
/// state between calls.
/// </summary>
[System.Serializable]
public class UISeedButtons
{
    public GameObject buttonPrefab;
    public GameObject parent;

    /// <summary>
    /// The distance between the seed menu and the top of the canvas
    /// </summary>
    public float topMargin;
    /// <summary>
    /// The distance between the seed menu and the bottom of the canvas
    /// </summary>
    public float bottomMargin;
    /// <summary>
    /// The distance between the seed menu and the left of the canvas
    /// </summary>
    public float leftMargin;
    /// <summary>
    /// The distance between the seed menu and the right of the canvas
    /// </summary>
    public float rightMargin;
    /// <summary>
    /// The vertical spacing between each button in the seed menu
    /// </summary>
    public float verticalButtonPadding;

    /// <summary>
    /// Populates the seed menu based on a passed in List of seeds
    /// </summary>
    /// <param name="seedList"> A Solid list of seeds to populate the UI with</param>
    public void PopulateSeedMenu (List<Seed> seedList)
    {
        List<GameObject> UIButtons = new List<GameObject>();

        // Instantiate the buttons
        float currentButtonPositionY = 215 - 25;
        Vector3 seedMenuScale = parent.transform.parent.transform.localScale;
        // Dividing by the seed menu parent's scale cancels it for the spawned buttons, then 1.3
        // enlarges them. A prefab scale of 1 under a 0.5 menu gives 2, then 2.6.
        Vector3 newButtonScale = new Vector3(buttonPrefab.transform.localScale.x / seedMenuScale.x,
                                             buttonPrefab.transform.localScale.y / seedMenuScale.y,
                                             buttonPrefab.transform.localScale.z / seedMenuScale.z);
        newButtonScale = newButtonScale * 1.3f;

        foreach(Seed s in seedList)
        {
            GameObject newButton = GameObject.Instantiate(buttonPrefab, parent.transform);
            SeedButtonData data = newButton.GetComponent<SeedButtonData>();
            data.crop = s.crop;
            // The prefab must have the display button as child 0 and the information panel as
            // child 1. It also needs a child named "Count" with a UISeedCount.
            data.informationPanel = newButton.transform.GetChild(1).gameObject;
            Vector3 pos = newButton.transform.position;
            newButton.transform.position = new Vector3(pos.x, currentButtonPositionY, pos.z);
            currentButtonPositionY -= 70;
            newButton.transform.localScale = newButtonScale;

            GameObject displayButton = newButton.transform.GetChild(0).gameObject;
            Image displayImage = displayButton.GetComponent<Image>();
            if (displayImage != null) { displayImage.sprite = s.crop.Icon; }

            // Populate Info UI
            SeedInformationPanel panel = data.informationPanel.GetComponent<SeedInformationPanel>();
            // The panel reads the crop through its parent's SeedButtonData, so this has to follow
            // the crop assignment above.
            if (panel != null)
            {
                panel.UpdateInformation();
            }

            ///////////////// Set UI Seed Count ///////////////////////////////

            // Grab UI Seed Count Ref
            UISeedCount uiSeedCount = newButton.transform.Find("Count").GetComponent<UISeedCount>();

            // First set the crop name
            uiSeedCount.SetCropName(s.crop.cropName);

            // Set Max
            uiSeedCount.SetMax(s.count);
            
            // Set Count
            uiSeedCount.SetCount(s.count);

            // Set Num Digits
            uiSeedCount.SetNumDigits((s.count < 10) ? 1 : 2);


            ///////////////////// End UI Seed Count /////////////////////////
            
            UIButtons.Add(newButton);
        }
    }

    public void ScaleButtons (List<GameObject> buttons, float calculatedScale)
    {
        if (buttons == null) { return; }

        GameObject firstButton = buttons[0];

        for(int i = 0; i < buttons.Count; i++)
        {
        }
    }

    public void TestSpawn()
    {
        GameObject.Instantiate(buttonPrefab, parent.transform);
    }

}
