/*
 * Drives two sliders from GameManager water values: the main slider shows current water and a
 * ghost slider shows potentialWater. Start sets both sliders straight to the current values. Each
 * Update compares water and potentialWater with the stored targets. When a target changes, it
 * starts an ease-out animation from the slider's present value. Gains animate the ghost in the
 * gain color, and losses animate the main slider down in the lose color. When potential equals
 * water, both ease back to it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIWaterMeter : MonoBehaviour
{
    public float updateMultiplier = 1.0f;

    public TMP_Text text;
    private UIManager uiManager;
    private Slider slider;
    private float startValue;
    private float targetValue;
    private bool interpolatingWater = false;
    public Slider ghostSlider;
    public Image ghostImage;
    public Color gainWater;
    public Color loseWater;
    private float startGhostValue;
    private float targetGhostValue;
    private bool interpolatingGhostWater = false;

    [Range(0.0f, 1.0f)]
    private float percentDone;
    [Range(0.0f, 1.0f)]
    private float percentGhostDone;

    void Awake()
    {
        uiManager = GameObject.FindGameObjectWithTag("UIManager").GetComponent<UIManager>();
        slider = GetComponent<Slider>();
    }
    void Start() 
    {
        slider.maxValue = uiManager.gameManager.waterMax;
        slider.value = uiManager.gameManager.water;
        targetValue = slider.value;
        ghostSlider.maxValue = uiManager.gameManager.waterMax;
        ghostSlider.value = uiManager.gameManager.potentialWater;
        targetGhostValue = uiManager.gameManager.potentialWater;
        text.text = slider.value.ToString();
    }

    void Update()
    {
        text.text = uiManager.gameManager.water.ToString();
        //for the ghost meter
        if(uiManager.gameManager.potentialWater > uiManager.gameManager.water && targetGhostValue != uiManager.gameManager.potentialWater)
        {
            ghostImage.color = gainWater;
            startGhostValue = ghostSlider.value;
            targetGhostValue = uiManager.gameManager.potentialWater;
            interpolatingGhostWater = true;
            percentGhostDone = 0.0f;

        }
        else if (uiManager.gameManager.potentialWater < uiManager.gameManager.water && targetValue != uiManager.gameManager.potentialWater)
        {
            ghostImage.color = loseWater;
            startValue = slider.value;
            // For a loss the main slider itself eases toward potentialWater, while the ghost keeps
            // its previous target.
            targetValue = uiManager.gameManager.potentialWater;
            interpolatingWater = true;
            percentDone = 0.0f;
        }
        else if (uiManager.gameManager.potentialWater == uiManager.gameManager.water)
        {
            if(targetValue != uiManager.gameManager.water||targetGhostValue != uiManager.gameManager.potentialWater)
            {
                startValue = slider.value;
                targetValue = uiManager.gameManager.water;
                interpolatingWater = true;
                percentDone = 0.0f;
                startGhostValue = ghostSlider.value;
                targetGhostValue = uiManager.gameManager.potentialWater;
                interpolatingGhostWater = true;
                percentGhostDone = 0.0f;
            }
        }


        if (interpolatingWater && percentDone < 1.0f)
        {
            // With updateMultiplier 1 an animation takes about one second. For example, after 0.5
            // s percentDone is 0.5 and EaseOut puts the slider 0.75 of the way to the target.
            percentDone += Time.deltaTime * updateMultiplier;
            slider.value = Mathf.Lerp(startValue, targetValue, LerpingFunctions.EaseOut(percentDone));
        }
        else
        {
            // When an animation finishes, the flag and progress reset and the slider keeps the
            // last value written.
            interpolatingWater = false;
            percentDone = 0.0f;
        }

        if (interpolatingGhostWater && percentGhostDone < 1.0f)
        {
            percentGhostDone += Time.deltaTime * updateMultiplier;
            ghostSlider.value = Mathf.Lerp(startGhostValue, targetGhostValue, LerpingFunctions.EaseOut(percentGhostDone));
        }
        else
        {
            interpolatingGhostWater = false;
            percentGhostDone = 0.0f;
        }
    }
}
