/*
 * Drives the end-of-level results panel. It copies the game manager's money into Profit, saves the
 * best score and its star count in PlayerPrefs, and unlocks the next level once the quota is met.
 * It also animates a progress bar and a money label that counts up. Update resyncs Profit whenever
 * the money changes. Each frame it grows the bar toward calculateBarPercent through
 * calculateInterval and lights a UIStar at each quarter of the bar. Start caches the managers and
 * replaces Quota and Goal with the current level's values, so it has to run first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameOverPopup : MonoBehaviour
{
    public int Profit;
    public int DisplayProfit;
    public int BarDisplayProfit;
    /// <summary>
    /// Quota and Goal are inspector defaults only; Start overwrites both from gameManager.level
    /// before any bar or star math uses them.
    /// </summary>
    public int Quota = 7;
    public int Goal = 21;
    public float DisplayNumDelay = 0.2f;

    public RawImage Bar;
    public UIStar[] Stars;
    public float Star3Pos = 0.8f;
    private float BarLength;
    /// <summary>
    /// Profit that earns the second star and maps to the middle of the bar, set in Start.
    /// </summary>
    private int goal2;

    private int offsetValue;
    private int offset;

    private int highscore;

    private float timer;
    private float lerpTimer;

    public TMP_Text MoneyEarnedText;
    public TMP_Text HighscoreText;

    GameManager gameManager;
    GameStateManager gameStateManager;

    private Vector3 BaseScale;

    public Button RetryButton;
    public Button NextLevelButton;
    private void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        gameStateManager = GameObject.Find("GameStateManager").GetComponent<GameStateManager>();
        // The bar's original scale is kept so Update can stretch only x by the bar fraction while
        // y and z stay fixed.
        BaseScale = new Vector3(Bar.GetComponent<RectTransform>().localScale.x,
        Bar.GetComponent<RectTransform>().localScale.y, Bar.GetComponent<RectTransform>().localScale.z);

        offsetValue = (int)((1 - Star3Pos) * Goal) + 1;
        Quota = gameManager.level.quota;
        Goal = gameManager.level.quotaMax;
        // The midpoint between quota and maximum; for example Quota 7 and Goal 21 give (21 - 7) /
        // 2 + 7 = 14.
        goal2 = (Goal - Quota) / 2 + Quota;
        // Both buttons restart the eased bar animation by zeroing lerpTimer.
        RetryButton.onClick.AddListener(resetLerpTimer);
        NextLevelButton.onClick.AddListener(resetLerpTimer);

        highscore = GetHighScore(gameManager.level.name);
        HighscoreText.text = "Highscore: " + highscore.ToString();

        AudioManager _AudioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
        // The win or lose music is chosen from gameManager.quota, not from the level quota read
        // above.
        if (gameManager.money < gameManager.quota)
        {
            _AudioManager.UpdateLevelState(AudioManager.LevelState.lose);
        }
        else
        {
            _AudioManager.UpdateLevelState(AudioManager.LevelState.win);
        }
    }

    private void Update()
    {
        if(this.gameObject.activeSelf)
        {
            if(Profit != gameManager.money)
            {
                Profit = gameManager.money;

                // A new profit value collapses the bar to zero width so it can grow again toward
                // the new target.
                Bar.GetComponent<RectTransform>().localScale = new Vector3(0, BaseScale.y, BaseScale.z);
                
                UpdateScore(gameManager.level.name);
                if(Profit < Quota)
                {
                    NextLevelButton.interactable= false;
                }
                else
                {
                    // Unlocks the entry at index currentLevelNumber in the level list, when one
                    // exists. The key is written only the first time.
                    if(gameStateManager.levelList.levels.Count > gameStateManager.currentLevelNumber)
                    {
                        Debug.Log("Unlocked" + gameStateManager.levelList.levels[gameStateManager.currentLevelNumber].name);
                        if(!PlayerPrefs.HasKey("Unlocked" + gameStateManager.levelList.levels[gameStateManager.currentLevelNumber].name))
                        {
                            PlayerPrefs.SetInt("Unlocked" + gameStateManager.levelList.levels[gameStateManager.currentLevelNumber].name, 1);
                        }
                    }
                }
            }
            timer += Time.deltaTime;
            lerpTimer += Time.deltaTime;

            // The bar only ever grows. Once BarLength passes the target this block stops running,
            // and nothing here shrinks it.
            if (BarLength <= calculateBarPercent())
            {
                BarLength = calculateInterval(calculateBarPercent());
                // Clamps the eased value so it never overshoots the target percentage.
                if(BarLength > calculateBarPercent())
                {
                    BarLength = calculateBarPercent();
                }
                Bar.GetComponent<RectTransform>().localScale = new Vector3(BaseScale.x * BarLength, BaseScale.y, BaseScale.z);
                // Stars light at 0.25, 0.5 and 0.75 of the bar, which calculateBarPercent reaches
                // at Quota, goal2 and Goal. The activated flag keeps each star from firing twice.
                if(BarLength >= 0.25f && !Stars[0].activated)
                    Stars[0].Activate(0);
                if(BarLength >= 0.5f && !Stars[1].activated)
                    Stars[1].Activate(1);
                if(BarLength >= 0.75f && !Stars[2].activated)
                    Stars[2].Activate(2);
            }

            // Every DisplayNumDelay seconds the shown money goes up by one until it equals Profit.
            // Once it passes the stored best, the highscore label follows it.
            if(timer >= DisplayNumDelay)
            {
                if(DisplayProfit < Profit)
                {
                    DisplayProfit ++;
                    MoneyEarnedText.text = "Money Earned: " + DisplayProfit;
                    if(DisplayProfit > highscore)
                    {
                        HighscoreText.text = "Highscore: " + DisplayProfit;
                    }
                }
                timer = 0f;
            }
        }
    }

    /// <summary>
    /// Maps profit onto the bar piecewise: 0 to Quota fills 0 to 0.25, Quota to goal2 fills 0.25 to
    /// 0.5, and goal2 to Goal fills 0.5 to 0.75. Reaching Goal jumps straight to 1.
    /// </summary>
    float calculateBarPercent()
    {
        float percentage = 0;
        if(Profit == 0)
        {
            return 0;
        }
        else if(Profit >= Goal)
        {
            return 1;
        }
        else
        {
            if (Profit > Quota)
            {
                percentage += .25f;
                if (Profit == goal2)
                {
                    return .5f;
                }
                else if (Profit < goal2)
                {
                    // Example with Quota 7, goal2 14 and Profit 10: 0.25 + (3 / 7) * 0.25 ≈ 0.357.
                    percentage += ((float)Profit - Quota) / ((float)goal2 - Quota) * .25f;
                    return percentage;
                }
                else
                {
                    percentage += .25f;
                    percentage += ((float)Profit - goal2) / ((float)Goal - goal2) * .25f;
                    return percentage;
                }
            }
            else if (Profit == Quota)
            {
                return .25f;
            }
            // Below quota the bar is linear, so Profit 3 with Quota 7 gives 3 / 7 * 0.25 ≈ 0.107.
            return ((float)Profit / (float)Quota) * .25f;
        }
    }

    float calculateInterval(float maxBarPercent)
    {
        // The animation lasts Profit * DisplayNumDelay seconds, the same time the money label
        // takes to count up one unit per delay.
        float percentage = lerpTimer / (Profit * DisplayNumDelay);
        percentage = LerpingFunctions.EaseOut(percentage);
        // Returns the current length whenever the eased value is smaller, so the bar never steps
        // backward.
        if (Mathf.Lerp(0, maxBarPercent, percentage) < BarLength)
        {
            return BarLength;
        }
        return Mathf.Lerp(0, maxBarPercent, percentage);
    }

    void resetLerpTimer()
    {
        lerpTimer = 0;
    }

    /// <summary>
    /// Counts how many times one can be subtracted while the value stays above 1. For example, 3.5
    /// gives 3, 3.0 gives 2, and anything at or below 1 gives 0.
    /// </summary>
    int roundDown(float num)
    {
        int amount = 0;
        for(float i = num; i > 1; i--)
        {
            amount++;
        }
        return amount;
    }

    /// <summary>
    /// Keeps only the best score per level, and stores the star count together with it so both come
    /// from the same run.
    /// </summary>
    void UpdateScore(string Levelname)
    {
        Debug.Log(Levelname);
        if(PlayerPrefs.HasKey(Levelname + "Score"))
        {
            if(PlayerPrefs.GetInt(Levelname + "Score") < Profit)
            {
                PlayerPrefs.SetInt(Levelname + "Score", Profit);
                PlayerPrefs.SetInt(Levelname + "Stars", GetStars(Profit));
            }
        }
        else
        {
            PlayerPrefs.SetInt(Levelname + "Score", Profit);
            PlayerPrefs.SetInt(Levelname + "Stars", GetStars(Profit));
        }
    }

    /// <summary>
    /// Thresholds are checked from highest down, so with Goal 21, goal2 14 and Quota 7 a profit of
    /// 15 gives 2 stars.
    /// </summary>
    int GetStars(int profit)
    {
        if(profit >= Goal)
        {
            return 3;
        }
        if(profit >= goal2)
        {
            return 2;
        }
        if(profit >= Quota)
        {
            return 1;
        }
        return 0;
    }
    
    /// <summary>
    /// Levels with no stored score report 0.
    /// </summary>
    int GetHighScore(string Levelname)
    {
        if(PlayerPrefs.HasKey(Levelname + "Score"))
        {
            return PlayerPrefs.GetInt(Levelname + "Score");
        }
        return 0;
    }

}
