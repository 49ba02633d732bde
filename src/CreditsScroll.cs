/*
 * Scrolls the credits upward at a speed based on the gap between PivotPoint and ReferencePoint. It
 * returns to the main menu when the pivot rises past the reference or Return is released, and any
 * key press reveals the skip hint.
 */
using UnityEngine;

public class CreditsScroll : MonoBehaviour
{
    public GameObject ReferencePoint;
    public GameObject PivotPoint;
    public GameObject pressEnterToSkip;

    //How many percent of the total distance does this object travel per second 
    public float PercentPerSecond = 1.0f;
    public float TotalTime = 58.17f;

    private float DistanceBetween;
    private float timer;
    private GameStateManager stateManager;

    void Awake()
    {
        stateManager = GameObject.FindGameObjectWithTag("GameStateManager").GetComponent<GameStateManager>();
        pressEnterToSkip.SetActive(false);
        // Measured once, from absolute y values. A pivot at y -500 and a reference at y 100 give
        // 500 - 100 = 400.
        DistanceBetween = Mathf.Abs(PivotPoint.transform.position.y) - Mathf.Abs(ReferencePoint.transform.position.y);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown)
        {
            pressEnterToSkip.SetActive(true);

        }
        if (Input.GetKeyUp(KeyCode.Return) && stateManager != null)
        {
            stateManager.SetState(GameStateManager.GameState.mainMenu);
        }
        // Converts the percentage to a fraction. With 1.0 and a distance of 400, the step is 400 *
        // 0.01 * deltaTime, or 4 units per second.
        float PercentInDecimalForm = PercentPerSecond * .01f;
        Vector3 Motion = new Vector3(0, DistanceBetween * PercentInDecimalForm * Time.deltaTime, 0);
        this.gameObject.GetComponent<RectTransform>().position += Motion;
        // The pivot moves by the same step, so it rises with the credits until it passes the fixed
        // reference.
        PivotPoint.GetComponent<RectTransform>().position += Motion;

        timer += Time.deltaTime;

        // This is checked every frame, so SetState is called on each frame the condition holds.
        if (PivotPoint.GetComponent<RectTransform>().position.y > ReferencePoint.GetComponent<RectTransform>().position.y)
        {
            //Done with credits
            stateManager.SetState(GameStateManager.GameState.mainMenu);
        }
    }
}
