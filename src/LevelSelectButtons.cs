/*
 * Builds the level select grid in Awake, with one button per level in GameStateManager's level
 * list. Buttons are laid out left to right and top to bottom, and each shows the stars saved in
 * PlayerPrefs. A button is made inactive when its level has no unlock key, unless the debug
 * manager unlocks all levels. The static levelButtons list lets the static SelectLevel disable
 * every button before asking GameStateManager to load the chosen level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelSelectButtons : MonoBehaviour
{
    //initializes starter variables
    [SerializeField]
    public int NumButtonsPerRow = 4;
    [SerializeField]
    public int NumButtonsPerCol = 5;
    public float topScreenPadding = 50;
    // the prefab to use to instantiate all the level select buttons
    [SerializeField]
	public GameObject LevelSelectButtonPrefab;
    // space between the buttons
    private float spacing = 15;
    // list of the levels from the game state manager
    private List<Level> levels;

    /// <summary>
    /// The list is static so that SelectLevel can reach it without an instance. Awake clears it so
    /// that buttons from an earlier load are not kept.
    /// </summary>
    public static List<GameObject> levelButtons = new List<GameObject>();

    void Awake()
    {
        levelButtons.Clear();
        // grabs the levels from the game state manager
        GameObject gameStateManager = GameObject.FindWithTag("GameStateManager");
        if(gameStateManager != null) {
            GameStateManager gameState = gameStateManager.GetComponent<GameStateManager>();
            if(gameState != null && gameState.levelList != null) {
                levels = gameState.levelList.levels;
            }
        }

        // computes how to space and create the buttons

        Rect screenBounds = GetComponent<RectTransform>().rect;
        float bboxMinX = screenBounds.xMin + spacing;
        float bboxMaxX = screenBounds.xMax - spacing;
        float bboxMinY = screenBounds.yMin + spacing;
        float bboxMaxY = screenBounds.yMax - spacing - topScreenPadding;
        // The inset rectangle is split into equal cells, and each button is centred in its cell.
        // For example, a rect from -400 to 400 in x gives an inset from -385 to 385, so deltaX =
        // 770 / 4 = 192.5 and the first column sits at -385 + 96.25 = -288.75.
        float deltaX = (bboxMaxX - bboxMinX) / NumButtonsPerRow;
        float deltaY = (bboxMaxY - bboxMinY) / NumButtonsPerCol;
        float initX = bboxMinX + deltaX * 0.5f;
        // Rows start from the top cell and later rows subtract deltaY, so level 1 ends up at the
        // top left.
        float initY = bboxMaxY - deltaY * 0.5f;
        
        int currentRowInd = 0;
        int currentColInd = 0;
        for(int ind = 0; ind < levels.Count; ++ind)
        {
            // Creating the new gameobject for the button

            int levelNum = ind + 1;
            
            // levelNum is declared inside the loop body, so the click delegate added below
            // captures a separate value for each button rather than the loop's final one.
            GameObject newLevelButton = GameObject.Instantiate(LevelSelectButtonPrefab, LevelSelectButtonPrefab.transform);
            newLevelButton.name = "LevelButton" + levelNum;
            
            newLevelButton.transform.SetParent(transform);
            newLevelButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(initX + deltaX * currentColInd, initY - deltaY * currentRowInd);
            newLevelButton.GetComponentInChildren<TextMeshProUGUI>().text = levelNum + "";
            
            // Link to actual work of SelectLevel() method
            newLevelButton.GetComponent<Button>().onClick.AddListener(delegate { SelectLevel(levelNum); });

            int stars = 0;
            // The star count is read from the level name + "Stars" key. When that key is missing,
            // the button shows zero stars.
            if(PlayerPrefs.HasKey(levels[ind].name + "Stars")) {
                stars = PlayerPrefs.GetInt(levels[ind].name + "Stars");
                Debug.Log(levels[ind].name + "Stars" + " = " + stars);
            } else {
                Debug.Log("\"" + levels[ind].name + "Stars" + "\" key not found.");
            }
            
            // Check if debug key is unlocking levels
            if(!GameObject.Find("DebugManager").GetComponent<DebugManager>().AllLevelsUnlocked)
            {
                // Check if level key exists
                if(!PlayerPrefs.HasKey("Unlocked" + levels[ind].name))
                {
                    // Only the presence of the "Unlocked" + name key is tested, not its stored
                    // value.
                    newLevelButton.GetComponent<Button>().interactable = false;
                    newLevelButton.GetComponent<ButtonSounds>().SoundsActive = false;
                }
            }

            // Sets number of stars below level number button
            newLevelButton.GetComponent<LevelSelectStars>().SetStars(stars);
            
            levelButtons.Add(newLevelButton);

            // After NumButtonsPerRow buttons, the column wraps to 0 and the row advances. With 4
            // per row, level 5 lands at row 1, column 0.
            currentColInd++;
            if(currentColInd >= NumButtonsPerRow)
            {
                currentColInd = 0;
                currentRowInd++;
            }
        }
    }

    public static void SelectLevel(int levelNum) {
        foreach(var levelButton in levelButtons)
        {
            // Disabling every button and its sound right after a click stops a second level from
            // being chosen while the first one loads.
            levelButton.GetComponent<Button>().interactable = false;
            levelButton.GetComponent<ButtonSounds>().SoundsActive = false;
        }
        GameObject.FindWithTag("GameStateManager").GetComponent<GameStateManager>().LoadLevel(levelNum);
    }
}
