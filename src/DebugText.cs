/*
 * Shows whether DebugManager.AllowCheats is on, rewriting the label text every frame. The object
 * destroys itself once a countdown of AppearTime seconds runs out, and every toggle of the flag
 * restarts that countdown.
 */
using UnityEngine;
using TMPro;

public class DebugText : MonoBehaviour
{
    public float AppearTime = 8f;
    private float timer = 8f;

    private bool previousState;
    private DebugManager debugManager;

    private TMP_Text text;
    public string cheatsEnabled = "Cheats Enabled";
    public string cheatsDisabled = "Cheats Disabled";

    void Start()
    {
        debugManager = GameObject.Find("DebugManager").GetComponent<DebugManager>();

        text = transform.GetChild(0).GetComponent<TMP_Text>();

        timer = AppearTime;
    }

    void Update()
    {
        // previousState starts false, so if cheats are already on at the first frame, the
        // countdown is restarted once here.
        if(previousState != debugManager.AllowCheats)
        {
            previousState = debugManager.AllowCheats;
            timer = AppearTime;
        }

        if(debugManager.AllowCheats)
        {
            text.text = cheatsEnabled;
        }
        else
        {
            text.text = cheatsDisabled;
        }

        timer -= Time.deltaTime;
        if(timer <= 0)
        {
            Destroy(gameObject);
        }
    }
}
