using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIManager : MonoBehaviour
{
    public GameManager gameManager;

    public GameObject DayCounter;

    // Start is called before the first frame update
    void Start()
    {
        UpdateDayCounter();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Writes "Day: 3/10" style text. DayCounter must carry a TextMeshProUGUI.
    /// </summary>
    public void UpdateDayCounter()
    {
        DayCounter.GetComponent<TextMeshProUGUI>().text = "Day: " + gameManager.currentDay + "/" + gameManager.maxDays;
    }

    public void UpdateWaterCounter()
    {

    }
}
