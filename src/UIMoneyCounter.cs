using UnityEngine;
using TMPro;

public class UIMoneyCounter : MonoBehaviour
{
    private UIManager uiManager;
    private int currentMoney;

    private TMP_Text text;

    /// <summary>
    /// Needs a UIManager-tagged object and a TMP_Text on this object.
    /// </summary>
    private void Awake()
    {
        uiManager = GameObject.FindGameObjectWithTag("UIManager").GetComponent<UIManager>();
        text = this.GetComponent<TMP_Text>();
    }

    // Start is called before the first frame update
    void Start()
    {
        UpdateMoney();
    }

    // Update is called once per frame
    void Update()
    {
        // Text is rewritten only when money changes, shown as "$25" for 25.
        if(currentMoney != uiManager.gameManager.money)
        {
            UpdateMoney();
        }
    }

    void UpdateMoney()
    {
        currentMoney = uiManager.gameManager.money;
        text.text = "$" + currentMoney.ToString();
    }
}
