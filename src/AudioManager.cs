/*
 * Drives the Wwise music, ambience and pause states from the game's state. Awake finds the tagged
 * GameStateManager and keeps this object alive across scene loads, and Start posts the music and
 * ambience events and applies the initial music state. Each frame, Update compares the cached
 * musicState with the manager's current state. On a change it calls ChangeMusicState, which sets
 * AmbienceStates and GameStates, or for levels goes through UpdateLevelState and RandomLevelTrack
 * to pick a track. audioPauseState mirrors the manager's pause flag, so PauseStates is only sent
 * when that flag flips.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private uint musicEvent;
    private uint ambienceEvent;

    private GameStateManager stateManager;
    /// <summary>
    /// The last game state applied to audio. Nothing sets it before Start, so Start applies the
    /// enum's default value.
    /// </summary>
    private GameStateManager.GameState musicState;
    public enum LevelState { play, lose, win };
    private LevelState levelState;

    [Range(1, 10)]
    public int numberOfLevelTracks = 1;
    /// <summary>
    /// The track picked last. RandomLevelTrack avoids repeating it when more than one track exists.
    /// </summary>
    private int currentTrackNumber = 1;

    private bool audioPauseState = false;

    void Awake()
    {
        stateManager = GameObject.FindGameObjectWithTag("GameStateManager").GetComponent<GameStateManager>();
        // The same stateManager reference is kept for the whole life of this object.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        musicEvent = AkSoundEngine.PostEvent("Start_Music", this.gameObject);
        ambienceEvent = AkSoundEngine.PostEvent("Play_Ambience", this.gameObject);
        AkSoundEngine.SetState("GameStates", "None");
        // The initial GameStates value "None" is replaced here unless musicState hits the default
        // branch.
        ChangeMusicState(musicState);

        AkSoundEngine.SetState("PauseStates", "NotPaused");
    }

    // Update is called once per frame
    void Update()
    {
        if (musicState != stateManager.CurrentGameState())
        {
            ChangeMusicState(stateManager.CurrentGameState());
        }

        if (stateManager.IsPaused())
        {
            // The flag makes the Wwise state change fire once per pause or unpause rather than
            // every frame.
            if (!audioPauseState)
            {
                audioPauseState = true;
                AkSoundEngine.SetState("PauseStates", "Paused");
            }
        }
        else
        {
            if (audioPauseState)
            {
                audioPauseState = false;
                AkSoundEngine.SetState("PauseStates", "NotPaused");
            }
        }
    }

    public void UpdateLevelState(LevelState state)
    {
        // Win, lose and play only apply while a level is playing. ChangeMusicState assigns
        // musicState before calling here, so its level case passes this check.
        if (musicState != GameStateManager.GameState.level)
        {
            return;
        }

        switch (state)
        {
            case LevelState.play:
                AkSoundEngine.SetState("GameStates", RandomLevelTrack());
                break;
            case LevelState.win:
                AkSoundEngine.SetState("GameStates", "Win");
                break;
            case LevelState.lose:
                AkSoundEngine.SetState("GameStates", "Lose");
                break;
        }
    }

    private bool ChangeMusicState(GameStateManager.GameState state)
    {
        musicState = state;

        switch (musicState)
        {
            case GameStateManager.GameState.mainMenu:
                AkSoundEngine.SetState("AmbienceStates", "None");
                AkSoundEngine.SetState("GameStates", "Menu");
                return true;
            case GameStateManager.GameState.credits:
                AkSoundEngine.SetState("AmbienceStates", "None");
                AkSoundEngine.SetState("GameStates", "Credits");
                return true;
            case GameStateManager.GameState.level:
                AkSoundEngine.SetState("AmbienceStates", "Level");
                UpdateLevelState(LevelState.play);
                return true;
            default:
                // Unlisted states change no Wwise state, but musicState is still stored, so Update
                // will not retry the same state.
                return false;
        }
    }

    private string RandomLevelTrack()
    {
        string trackName = "LM";

        int newTrackNumber = currentTrackNumber;
        // Redraws until the number differs from the last one. With 3 tracks and current 2,
        // Range(1, 4) yields 1 to 3 and any 2 is redrawn, giving "LM1" or "LM3". With one track
        // the loop is skipped and the result stays "LM1".
        while(newTrackNumber == currentTrackNumber && numberOfLevelTracks > 1)
        {
            newTrackNumber = UnityEngine.Random.Range(1, numberOfLevelTracks + 1);
        }
        currentTrackNumber = newTrackNumber;

        trackName += newTrackNumber.ToString();

        return trackName;
    }
}
