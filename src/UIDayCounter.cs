/*
 * Shows "Day current/max" on this object's text. It caches the last values read through the
 * UIManager and redraws only when either one changes.
 */
using UnityEngine;
using TMPro;

public class UIDayCounter : MonoBehaviour
{
    private UIManager uiManager;
    private int currentDay;
    private int maxDays;

    private TMP_Text text;

    private void Awake()
    {
        // Awake finds the UIManager by tag and the text component, so Start can draw the first
        // value.
        uiManager = GameObject.FindGameObjectWithTag("UIManager").GetComponent<UIManager>();
        text = this.GetComponent<TMP_Text>();
    }

    // Start is called before the first frame update
    void Start()
    {
        UpdateDay();
    }

    // Update is called once per frame
    void Update()
    {
        if(currentDay != uiManager.gameManager.currentDay ||
           maxDays != uiManager.gameManager.maxDays)
        {
            UpdateDay();
        }
    }

    void UpdateDay()
    {
        currentDay = uiManager.gameManager.currentDay;
        maxDays = uiManager.gameManager.maxDays;
        text.text = "Day " + currentDay + "/" + maxDays;
    }
}
