using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class GameManager : MonoBehaviour
{
    [HideInInspector] public Level level;

    [HideInInspector] public Vector2Int mapSize;

    [HideInInspector] public List<Vector2Int> exhaustedTiles;

    [HideInInspector] public int maxDays;
    [HideInInspector] public int waterMax;
    [HideInInspector] public int currentDay;

    [HideInInspector] public int quota;

    [HideInInspector] public int highscore;

    [HideInInspector] public List<Seed> availableCrops;

    [HideInInspector] public int money;

    [HideInInspector] public int water;

    [HideInInspector] public int potentialWater;

    public List<UnityAction> NextDayTasks = new List<UnityAction>();

    public List<UnityAction> FinalDayTasks = new List<UnityAction>();

    [HideInInspector] public bool controlsEnabled = true;

    GameStateManager gameStateManager;

    // References to thr prefabs
    public GameObject TilePrefab;

    // Level completion objects
    public GameObject LevelCompletePopup;

    public GameObject LevelFailedPopup;

    public GameObject QuitConfirmationPopup;
    public GameObject DestructiveActionConfirmationPopup;

    public GameObject MainCamera;


    public Button NextDayButton;
    public Button NextLevel;
    public Button RetryButton;
    public Button RetryButtonFail;

    public float PopupAnimDelay = 3.0f;

    [Tooltip("Time between each crop event on the rest of day event.")]
    public float restOfDayDelay = 0.5f;

    // The tile map
    private TileMap tileMap;

    // Grass settings
    public GameObject GrassObject;
    public bool DontGetStateManager = false;
    public float normalGrassSize = 0.5f;
    private bool NextLevelQueued = false;
    private bool RetryLevelQueued = false;
    private float QueueDelayTimer = 0f;

    private void Awake()
    {
        // Needs an object tagged GameStateManager in the scene. Without one, Find returns null and
        // this line throws.
        gameStateManager = GameObject.FindGameObjectWithTag("GameStateManager").GetComponent<GameStateManager>();

        // NextLevel gets its listener only when level was empty and is taken from the state
        // manager. A level set in the Inspector leaves that button unwired here.
        if (!level) // For Testing
        {
            if (!level)
            {
                level = gameStateManager.currentLevel;
            }

            NextLevel.onClick.AddListener(QueueNextLevel);
        }

        // Add events to buttons
        RetryButton.onClick.AddListener(QueueReload);
        RetryButtonFail.onClick.AddListener(QueueReload);

        // Disable the level complete panels
        LevelCompletePopup.SetActive(false);
        LevelFailedPopup.SetActive(false);

        mapSize = level.mapSize;
        // These lists are the Level's own lists, not copies, so changing them changes the level
        // data.
        exhaustedTiles = level.exhaustedTiles;

        maxDays = level.maxDays;
        waterMax = level.waterMax;
        quota = level.quota;

        availableCrops = level.availableCrops;

        // Dynamic Zoom Out
        int maxMapSize;
        if (mapSize.y > mapSize.x)
        {
            maxMapSize = mapSize.y;
        }
        else
        {
            maxMapSize = mapSize.x;
        }
        if (maxMapSize > 4)
        {
            // Each map side over 4 adds 0.6 to the orthographic size, so a 6-wide map adds 1.2.
            Camera.main.orthographicSize += (maxMapSize - 4) * 0.6f;
        }

        NextDayButton.onClick.AddListener(startNextDay);

        // Starting variables
        currentDay = 1;
        water = waterMax;
        controlsEnabled = true;

        // Setup basic map
        tileMap = new TileMap(mapSize, TilePrefab);

        // Update the grass to be bigger
        int sizeChange = mapSize.x - 3;
        // Width 3 keeps the normal size, and each extra column adds 0.1. Width 5 gives 0.7 and
        // width 1 gives 0.3. Only x is used, and the y scale stays normalGrassSize.
        float size = (normalGrassSize + (sizeChange * 0.1f));
        GrassObject.transform.localScale = new Vector3(size, normalGrassSize, size);

        // Add the next day action to
        for (int x = 0; x < mapSize.x; x++)
        {
            for (int y = 0; y < mapSize.y; y++)
            {
                // Tasks are added column by column, which is the order they are invoked each day.
                NextDayTasks.Add(tileMap.GetTile(x, y).OnNextDay);
                FinalDayTasks.Add(tileMap.GetTile(x, y).OnFinalDay);
            }
        }

        // Setup the exhausting tiles first so that crops can override tiles
        foreach (var exhausted in exhaustedTiles)
        {
            tileMap.GetTile(exhausted.x, exhausted.y).SetExhausted(true);
        }

        // Setup the crops
        foreach (var cropState in level.startCrops)
        {
            tileMap.GetTile(cropState.tile.x, cropState.tile.y).SetOccupyingPlant(cropState.crop, true);
            tileMap.GetTile(cropState.tile.x, cropState.tile.y).SetStage(cropState.stage);
        }

        // Dynamic zoom out
        if (mapSize.x > 3 || mapSize.y > 3)
        {
            // If MainCamera holds Camera.main, this adds to the zoom applied above. A 6x5 map
            // gives 1.2 + 0.9 = 2.1 extra size.
            MainCamera.GetComponent<Camera>().orthographicSize += (maxMapSize - 3) * 0.3f;
        }
    }

    private void Update()
    {
        // Ensure that the controls are only available when it needs to be, e.g. when the player is supposed to take an action
        NextDayButton.interactable = controlsEnabled;

        // An action happens after the function is called due to wwise sound triggering animation events and not the other way around, 
        // so this ensures an action delay
        if (QueueDelayTimer > 0.0f)
        {
            QueueDelayTimer -= Time.deltaTime;
            // Nothing fires unless PopupAnimDelay is positive. Queuing again restarts the wait.
            if (QueueDelayTimer <= 0.0f)
            {
                // Retry wins when both are queued.
                if (RetryLevelQueued)
                {
                    RetryLevelQueued = false;
                    reloadScene();
                }
                else if (NextLevelQueued)
                {
                    NextLevelQueued = false;
                    gameStateManager.LoadNextLevel();
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) && QuitConfirmationPopup != null)
        {
            if (QuitConfirmationPopup.activeSelf == false)
            {
                QuitConfirmationPopup.SetActive(true);
            }
            else
            {
                QuitConfirmationPopup.SetActive(false);
                // Closing the quit menu also hides the destructive action confirmation.
                DestructiveActionConfirmationPopup.SetActive(false);
            }
            Debug.Log("Open Quit Confirmation Menu");
        }
    }

    public void startNextDay()
    {
        // Water refills to waterMax on every press, including the final day.
        water = waterMax;
        controlsEnabled = false;

        // Earlier days run as a coroutine over several frames. The final day resolves
        // synchronously.
        if (currentDay < maxDays)
        {
            // Advances the day and water the plants
            StartCoroutine(NextDay());
        }
        else
        {
            // On final day
            controlsEnabled = false;
            bool repeat = true;

            // While there are still events to be resolved, resolve them.
            while (repeat)
            {
                repeat = RestOfDay();
            }
            // This will granted harvest the crop if all its conditions are met
            foreach (UnityAction action in FinalDayTasks)
            {
                action.Invoke();
            }

            // This code slowly harvests all harvestable tiles at the same time then opens up the level complete menu
            List<Tile> harvestableTiles = new List<Tile>();
            for (TileMap.iterator i = tileMap.begin(); i != tileMap.end(); ++i)
            {
                Tile tile = i.get();

                if (tile.IsReadyToHarvest(true))
                {
                    harvestableTiles.Add(tile);
                }
            }

            // If no tiles can be harvested we don't have an artificial delay for opening the level complete menu
            int harvestables = harvestableTiles.Count;
            if (harvestables > 0)
            {

                float harvestTime = 0.1f;
                GameObject sun = GameObject.FindWithTag("Sun");
                if (sun)
                {
                    NextDaySunCycle nextDaySunCycle = sun.GetComponent<NextDaySunCycle>();
                    if (nextDaySunCycle)
                    {
                        // Spreads the harvests over one sun cycle. A 3 s cycle with 4 tiles
                        // harvests one tile every 0.75 s, and the popup opens at 3 s. Without a
                        // sun the gap is 0.1 s.
                        harvestTime = nextDaySunCycle.SunCycleTime / harvestables;
                    }
                }

                // cycles through the available tiles that can be harvested so we don't harvest the same tile twice
                float delay = 0.0f;
                for (int i = 0; i < harvestables; i++)
                {
                    // Each pick is removed from the list, so every tile is harvested exactly once,
                    // in random order.
                    int index = Random.Range(0, harvestableTiles.Count);
                    Tile tile = harvestableTiles[index];
                    harvestableTiles.RemoveAt(index);

                    StartCoroutine(DelayHarvest(tile, delay));
                    delay += harvestTime;
                }

                StartCoroutine(DelayLevelCompletePopup(harvestTime * harvestables));
            }
            else
            {
                if (money >= level.quota)
                {
                    LevelCompletePopup.SetActive(true);
                }
                else
                {
                    LevelFailedPopup.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Returns true as soon as one watered crop asks for a repeat, and the break skips every tile
    /// after it. The caller then rescans from the first tile, so earlier crops get OnRestOfDay
    /// again on each pass.
    /// </summary>
    bool RestOfDay()
    {
        bool onetime = false;
        // Iterate through all of the tiles
        for (TileMap.iterator i = tileMap.begin(); i != tileMap.end(); ++i)
        {
            Tile currentTile = i.get();

            // Get the stored plant on the tile and see what happens!
            Crop storedPlant = currentTile.GetOccupyingPlant();
            // Only watered tiles with a plant take part in the rest of day.
            if (storedPlant && currentTile.GetWatered())
            {
                bool shouldRepeat = false;

                // Call the crop's OnRestOfDay method
                shouldRepeat = storedPlant.OnRestOfDay(currentTile);
                if (!onetime && shouldRepeat)
                {
                    onetime = true;
                    break;                    
                }
            }
        }

        return onetime;
    }
    IEnumerator NextDay()
    {
        // Function will return while the rest of day is ongoing
        while (RestOfDay())
        {
           yield return new WaitForSeconds(restOfDayDelay);
        }
        yield return new WaitForSeconds(0.4f);
        // This will move the crops on the next day
        foreach (UnityAction action in NextDayTasks)
        {
            action.Invoke();
        }
        // The day counter rises only after all next-day tasks have run.
        currentDay++;

        // Start the Sun Cycle and call the end of the day effecs
        GameObject sun = GameObject.FindWithTag("Sun");
        // Without a Sun object carrying NextDaySunCycle, no sound plays and OnNextDayEnd is never
        // called.
        if (sun)
        {
            NextDaySunCycle nextDaySunCycle = sun.GetComponent<NextDaySunCycle>();
            if (nextDaySunCycle)
            {
                nextDaySunCycle.DoSunCycle();
                AkSoundEngine.PostEvent("Play_NewDay", gameObject);           

                StartCoroutine(DelayCropNextDayEnd(nextDaySunCycle));
            }
        }
    }

    // This delays the time between a crop harvest event
    IEnumerator DelayHarvest(Tile tile, float delay)
    {
        yield return new WaitForSeconds(delay);

        int harvestValue = tile.Harvest(false);
        // A negative value means nothing was harvested. 0–2 shows small coins, 3–5 medium, 6 and
        // up large.
        if (harvestValue >= 0) // If the harvest is successful
        {
            VfxManager.PlayParticleEffect("Smoke", tile.coordinates, false);
            AkSoundEngine.PostEvent("Play_Harvest", gameObject);

            CoinVFXType type;
            if (harvestValue <= 2)
            {
                type = CoinVFXType.Small;
            }
            else if (harvestValue <= 5)
            {
                type = CoinVFXType.Medium;
            }
            else
            {
                type = CoinVFXType.Large;
            }

            Vector3 mapLocation = tile.transform.position;
            mapLocation.y += 0.25f;

            VfxManager.PlayCoinEffect(type, mapLocation, PlayerInventory.coinFlyLocation, harvestValue);
        }
    }

    ///////////////////// Delay displaying the end menu
    IEnumerator DelayLevelCompletePopup(float delay)
    {
        yield return new WaitForSeconds(delay);

        LevelCompletePopup.SetActive(true);

        yield return null;
    }
    //////////////// End

    /// This ensures that the sun cycle effects are completed before the grass grows
    IEnumerator DelayCropNextDayEnd(NextDaySunCycle sunCycle)
    {
        yield return new WaitForSeconds(sunCycle.SunCycleTime);

        for (TileMap.iterator i = tileMap.begin(); i != tileMap.end(); ++i)
        {
            Tile currentTile = i.get();

            // Get the stored plant on the tile and call the OnNextDayEnd
            Crop storedPlant = currentTile.GetOccupyingPlant();
            if (storedPlant)
            {
                storedPlant.OnNextDayEnd(currentTile);
            }
        }

        yield return null;
    }
    /// End
    public void ResetList()
    {
        // Only the next-day list is cleared. FinalDayTasks keeps its entries.
        NextDayTasks.Clear();
    }

    public TileMap GetTileMap()
    {
        return tileMap;
    }

    /// <summary>
    /// One unit of water waters every tile returned by GetAllTiles. Returns false when water is 0
    /// or the crop refuses.
    /// </summary>
    public bool WaterTile(GameObject tileGO, bool shouldWater = true)
    {
        if (shouldWater)
        {
            if (water > 0)
            {
                Tile tile = tileGO.GetComponent<Tile>();
                Crop crop = tile.GetOccupyingPlant();
                if (!crop || crop.CanWater(tile))
                {
                    foreach (Tile t in tile.GetAllTiles())
                    {
                        t.SetWatered(true);
                    }
                    water--;
                    return true;
                }
            }
        }
        else
        {
            // This branch always returns true, even when the crop refuses and nothing changes.
            Tile tile = tileGO.GetComponent<Tile>();
            Crop crop = tile.GetOccupyingPlant();
            if (!crop || crop.CanUnwater(tile))
            {
                foreach (Tile t in tile.GetAllTiles())
                {
                    t.SetWatered(false);
                }
                water++;
            }

            return true;
        }
        return false;
    }

    public void reloadScene()
    {
        gameStateManager.RestartLevel();
    }
    public void QueueReload()
    {     
        RetryLevelQueued = true;
        QueueDelayTimer = PopupAnimDelay;
        QueuePopupAnimation();
    }
    public void QueueNextLevel()
    {
        NextLevelQueued = true;
        QueueDelayTimer = PopupAnimDelay;
        QueuePopupAnimation();
    }
    public void QueuePopupAnimation()
    {
        // Plays the exit animation on whichever popup is open before the queued scene change.
        if (LevelCompletePopup.gameObject.activeSelf)
        {
            LevelCompletePopup.GetComponent<Animator>().SetTrigger("out");
        }
        if (LevelFailedPopup.gameObject.activeSelf)
        {
            LevelFailedPopup.GetComponent<Animator>().SetTrigger("out");
        }
    }
}
