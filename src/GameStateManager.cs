/*
 * A manager that lives across scene loads and tracks the game state, loading each state's scene
 * asynchronously. Awake loads the scene for the serialized starting state, clears all PlayerPrefs
 * when the stored save version differs, and keeps level one unlocked. Level and credits loads fade
 * a CanvasGroup to opaque, load the scene, hold black for waitBetweenFades seconds, then fade back
 * out; skipFade bypasses both fades. Level numbers are 1-based and index levelList.levels at
 * number minus one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStateManager : MonoBehaviour
{

  /// <summary>
  /// LoadScene maps each state to a scene name; loading, and any value without its own case, goes
  /// to the "Loading" scene.
  /// </summary>
  public enum GameState {
    loading,
    splash,
    mainMenu,
    levelSelect,
    level,
    editor,
    editorLevel,
    credits
  }

  /// <summary>
  /// Starting state chosen in the inspector; Awake loads its scene.
  /// </summary>
  [SerializeField] private GameState gameState;
  
  private bool paused = false;
  
  public GameState CurrentGameState()
  {
    return gameState;
  }
  
  public bool IsPaused()
  {
    return paused;
  }

  [SerializeField] public LevelList levelList;
  /// <summary>
  /// 1-based: level 3 reads levelList.levels[2].
  /// </summary>
  [Range(1, 99)]
  public int currentLevelNumber = 1;

  [ReadOnly]
  public Level currentLevel;

  /// <summary>
  /// Alpha change per second: at 2, a full fade takes half a second.
  /// </summary>
  public float fadeInSpeed = 2f;
  public float fadeOutSpeed = 2f;
  public float waitBetweenFades = 1f;
  public bool skipFade = false;
  public CanvasGroup fadeImage;

  /// <summary>
  /// Raising this number wipes every PlayerPrefs key on the next launch.
  /// </summary>
  public int SaveVersion = 1;

  private void Awake()
  {
    DontDestroyOnLoad(gameObject);
    Cursor.lockState = CursorLockMode.Confined;

    // The coroutine runs up to its first yield right away, so the scene load is already requested
    // before the save checks below.
    StartCoroutine(LoadScene(gameState));

	// A missing or different version deletes all saved data, unlocked levels included, then
	// records the current version.
	if (!PlayerPrefs.HasKey("SaveVersion") || PlayerPrefs.GetInt("SaveVersion") != SaveVersion) {
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("SaveVersion", SaveVersion);
	}

    // Runs after any wipe, so level one is unlocked on every fresh or reset save.
    if (!PlayerPrefs.HasKey("UnlockedLevel_001"))
    {
      PlayerPrefs.SetInt("UnlockedLevel_001", 1);
    }
  }

  private IEnumerator LoadScene(GameState state)
  {
    string sceneName = "";

    switch(state)
    {
      case GameState.splash:
        sceneName = "Splash";
        break;
      case GameState.mainMenu:
        sceneName = "MainMenu";
        break;
      case GameState.levelSelect:
        sceneName = "LevelSelect";
        break;
      case GameState.level:
        currentLevel = levelList.levels[currentLevelNumber-1];
        sceneName = "Level";
        break;
      case GameState.editor:
        sceneName = "Editor";
        break;
      case GameState.editorLevel:
        sceneName = "EditorLevel";
        break;
      case GameState.credits:
        sceneName = "Credits";
        break;
      default:
        sceneName = "Loading";
        break;
    }
    
    // Set as soon as the load is requested, before the scene has finished loading.
    gameState = state;

    AsyncOperation progress = SceneManager.LoadSceneAsync(sceneName);

    while(!progress.isDone)
    {
      yield return null;
    }
  }

  public void LoadMainMenu()
  {
    StartCoroutine(LoadScene(GameState.mainMenu));
  }

  private IEnumerator LoadLevelScene(int levelNumber)
  {
    // fade out
    while (fadeImage.alpha < 1f && !skipFade)
    {
      // At fadeOutSpeed 2 and 60 frames per second, alpha rises about 0.033 per frame, reaching 1
      // in about 30 frames.
      fadeImage.alpha += (fadeOutSpeed * Time.deltaTime);
      yield return null;
    }

    // The level is switched only once the screen is fully covered.
    currentLevel = levelList.levels[levelNumber-1];
    currentLevelNumber = levelNumber;
    gameState = GameState.level;

    // Needs an object tagged AudioManager in the loaded scene.
    GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>().UpdateLevelState(AudioManager.LevelState.play);

    AsyncOperation progress = SceneManager.LoadSceneAsync("Level");

    while (!progress.isDone)
    {
      yield return null;
    }

    // fade in!
    float timeElapsed = 0f;
    while (fadeImage.alpha > 0f && !skipFade)
    {
      // With waitBetweenFades 1 and fadeInSpeed 2, the screen stays black for one second, then
      // clears in half a second.
      if (timeElapsed < waitBetweenFades)
      {
        timeElapsed += Time.deltaTime;
      }
      else
      {
        fadeImage.alpha -= (fadeInSpeed * Time.deltaTime);
      }

      yield return null;
    }

  }

  public void LoadNextLevel()
  {
    int nextLevelNumber = currentLevelNumber + 1;
    // With 10 levels, finishing level 10 gives 11, which is above the count, so the credits load
    // instead.
    if (nextLevelNumber > levelList.levels.Count)
    {
      // all done!
      StartCoroutine(LoadCreditsWithFade());
      return;
    }
    StartCoroutine(LoadLevelScene(nextLevelNumber));
  }
  
  public void LoadLevel(int levelNumber)
  {
    StartCoroutine(LoadLevelScene(levelNumber));
  }

  public void RestartLevel()
  {
    // Reloads the same level through the full fade sequence.
    StartCoroutine(LoadLevelScene(currentLevelNumber));
  }
  
  public void LoadEditor()
  {
    StartCoroutine(LoadScene(GameState.editor));
  }

  public void RestartEditorLevel()
  {
    StartCoroutine(LoadScene(GameState.editorLevel));
  }
  
  /// <summary>
  /// Goes through LoadScene, so there is no fade.
  /// </summary>
  public void SetState(GameState state)
  {
    StartCoroutine(LoadScene(state));
  }

  public void LoadCredits()
  {
    StartCoroutine(LoadCreditsWithFade());
  }

  private IEnumerator LoadCreditsWithFade()
  {
    // fade out
    while (fadeImage.alpha < 1f && !skipFade)
    {
      fadeImage.alpha += (fadeOutSpeed * Time.deltaTime);
      yield return null;
    }

    // The state reads loading for the whole transition and becomes credits only after the fade-in
    // ends.
    gameState = GameState.loading;
    AsyncOperation progress = SceneManager.LoadSceneAsync("Credits");

    while (!progress.isDone)
    {
      yield return null;
    }

    // fade in!
    float timeElapsed = 0f;
    while (fadeImage.alpha > 0f && !skipFade)
    {
      if (timeElapsed < waitBetweenFades)
      {
        timeElapsed += Time.deltaTime;
      }
      else
      {
        fadeImage.alpha -= (fadeInSpeed * Time.deltaTime);
      }

      yield return null;
    }
    
    gameState = GameState.credits;

  }

}
