/*
 * A development helper that survives scene loads and turns keyboard input into cheats. With the
 * Release build type it destroys its own object in Awake, so nothing else here runs. Otherwise
 * Awake finds the game state and audio managers by tag, can wipe saved preferences, and marks the
 * first level unlocked. Each frame, backquote toggles cheats. While cheats are on, holding C, W or
 * D with plus or minus changes money, water or maxDays on the GameManager. B, N, M and L go back a
 * level, advance, restart, or reset all progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugManager : MonoBehaviour
{
    public enum BuildType
    {
        Release,
        Debug
    }

    [SerializeField]
    private BuildType currentBuildType = BuildType.Debug;

    public bool AllLevelsUnlocked = true;
    public bool AllowCheats = true;
    public bool ResetGameOnLoad;

    private GameStateManager gameStateManager;
    private AudioManager audioManager;

    public GameObject DebugText;
    private GameObject SpawnedDebugText;

    private void Awake()
    {
        if (BuildType.Release == currentBuildType)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        // Both tagged managers must exist when this runs; if either is missing, the GetComponent
        // call on the null result throws.
        gameStateManager = GameObject.FindGameObjectWithTag("GameStateManager").GetComponent<GameStateManager>();
        audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();

        if(ResetGameOnLoad)
        {
            PlayerPrefs.DeleteAll();
        }

        // Writes 1 only when the key is absent, so an existing unlock value is left as it is.
        if (!PlayerPrefs.HasKey("UnlockedLevel_001"))
        {
            PlayerPrefs.SetInt("UnlockedLevel_001", 1);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            AllowCheats = !AllowCheats;
            // The debug text is instantiated once, on the first toggle, and stays even after
            // cheats are switched off again.
            if (SpawnedDebugText == null)
            {
                SpawnedDebugText = Instantiate(DebugText);
            }
        }

        if(AllowCheats)
        {
            // Each cheat here looks up GameManager by name. Outside a gameplay scene Find returns
            // null, and the resulting NullReferenceException is caught and logged.
            try
            {
                if (Input.GetKey(KeyCode.C)) //money
                {
                    // Each key press changes the value by exactly one; no bound is applied here,
                    // so money, water or days can go below zero.
                    if (Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.Plus))
                    {
                        GameObject.Find("GameManager").GetComponent<GameManager>().money++;
                        Debug.Log(GameObject.Find("GameManager").GetComponent<GameManager>().money);
                    }
                    if (Input.GetKeyDown(KeyCode.Minus))
                    {
                        GameObject.Find("GameManager").GetComponent<GameManager>().money--;
                        Debug.Log(GameObject.Find("GameManager").GetComponent<GameManager>().money);
                    }
                }
                if (Input.GetKey(KeyCode.W)) //water
                {
                    if (Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.Plus))
                    {
                        GameObject.Find("GameManager").GetComponent<GameManager>().water++;
                        Debug.Log(GameObject.Find("GameManager").GetComponent<GameManager>().water);
                    }
                    if (Input.GetKeyDown(KeyCode.Minus))
                    {
                        GameObject.Find("GameManager").GetComponent<GameManager>().water--;
                        Debug.Log(GameObject.Find("GameManager").GetComponent<GameManager>().water);
                    }
                }
                if (Input.GetKey(KeyCode.D)) //days
                {
                    if (Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.Plus))
                    {
                        GameObject.Find("GameManager").GetComponent<GameManager>().maxDays++;
                        Debug.Log(GameObject.Find("GameManager").GetComponent<GameManager>().maxDays);
                    }
                    if (Input.GetKeyDown(KeyCode.Minus))
                    {
                        GameObject.Find("GameManager").GetComponent<GameManager>().maxDays--;
                        Debug.Log(GameObject.Find("GameManager").GetComponent<GameManager>().maxDays);
                    }
                }
            }
            catch (System.NullReferenceException)
            {
                Debug.Log("GameManager Not Found! You must be in game to use this cheat!");
            }

            // Going back is refused on level 1, so no level number below 1 is requested.
            if (Input.GetKeyDown(KeyCode.B) && gameStateManager.currentLevelNumber > 1)
            {
                gameStateManager.LoadLevel(gameStateManager.currentLevelNumber - 1);
            }

            if (Input.GetKeyDown(KeyCode.N))
            {
                gameStateManager.LoadNextLevel();
            }

            if (Input.GetKeyDown(KeyCode.M))
            {
                gameStateManager.RestartLevel();
            }

            // Full reset: all preferences are wiped, then the save version is written back and
            // level 1 unlocked again before the menu loads.
            if (Input.GetKeyDown(KeyCode.L))
            {
                PlayerPrefs.DeleteAll();
                PlayerPrefs.SetInt("SaveVersion", gameStateManager.SaveVersion);

                if (!PlayerPrefs.HasKey("UnlockedLevel_001"))
                {
                    PlayerPrefs.SetInt("UnlockedLevel_001", 1);
                }

                // Stops the state manager's running coroutines and clears the fade overlay so a
                // fade already under way does not carry over the main menu.
                gameStateManager.StopAllCoroutines();
                gameStateManager.fadeImage.alpha = 0;
                gameStateManager.LoadMainMenu();
            }
        }
    }

    public BuildType GetCurrentBuildType() { return currentBuildType; }
}
