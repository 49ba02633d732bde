/*
 * Works as a level editor. Awake copies a Level asset's fields into local state, builds a TileMap
 * and scales the orthographic camera to fit the map. Every frame, Update clamps the three input
 * fields. The Update* button handlers parse those fields into mapSize, maxDays and waterMax, and
 * UpdateMapSize rebuilds the tiles with the exhausted tiles and starting crops reapplied. Save
 * writes the state back to the asset, and Test saves before switching to the editorLevel game
 * state.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EditorManager : MonoBehaviour
{
    public GameObject TilePrefab;
    public GameObject MainCamera;
    public Level editorLevel;
    public TMP_InputField mapInputSize;
    public TMP_Text verticalMapSize;
    public Button updateMapButton;
    public TMP_InputField maxDayInput;
    public TMP_Text dayText;
    public Button updateMaxDayButton;
    public TMP_InputField maxWaterInput;
    public TMP_Text waterText;
    public Button updateMaxWaterButton;

    private GameStateManager gameStateManager;

    private List<Vector2Int> exhaustedTiles;
    private Vector2Int mapSize = new Vector2Int(0,0);
    private int maxDays = 1;
    private int waterMax = 1;
    private List<Seed> availableCrops;
    private List<CropState> startCrops;
    private TileMap tileMap;
    private float cameraSize;



    enum ToolMode { soil, exhaust, plant, stage };

    void Awake()
    {
        gameStateManager = GameObject.FindGameObjectWithTag("GameStateManager").GetComponent<GameStateManager>();
        mapSize = editorLevel.mapSize;
        // The lists are assigned by reference, so editing them here also changes the asset's lists
        // before Save runs.
        exhaustedTiles = editorLevel.exhaustedTiles;
        maxDays = editorLevel.maxDays;
        waterMax = editorLevel.waterMax;
        availableCrops = editorLevel.availableCrops;
        startCrops = editorLevel.startCrops;
        // The camera grows by 0.6 for each tile of the larger axis beyond 4. A 7x7 map adds (7 -
        // 4) * 0.6 = 1.8.
        int axis = mapSize.x;
        if (mapSize.y > mapSize.x)
        {
            axis = mapSize.y;
        }
        // The base size is kept so UpdateMapSize can reset to it before adding the growth for the
        // new map.
        cameraSize = MainCamera.GetComponent<Camera>().orthographicSize;
        if (axis > 4)
        {
            MainCamera.GetComponent<Camera>().orthographicSize += (axis - 4) * .6f;
        }
        tileMap = new TileMap(mapSize, TilePrefab);
        mapInputSize.text = mapSize.x.ToString();
        maxDayInput.text = maxDays.ToString();
        maxWaterInput.text = waterMax.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        // Each field's text is rewritten every frame, so it always shows an integer within bounds.
        int checkedMapSize = BindInput(mapInputSize.text, 1, TileMap.MAX_MAP_SIZE);
        mapInputSize.text = checkedMapSize.ToString();
        verticalMapSize.text = "X " + checkedMapSize.ToString();

        int checkedMaxDays = BindInput(maxDayInput.text, 1, 99);
        maxDayInput.text = checkedMaxDays.ToString();
        // The labels show the committed maxDays and waterMax, not the typed value, until the
        // matching button handler runs.
        dayText.text = maxDays.ToString();

        int checkedMaxWater = BindInput(maxWaterInput.text, 1, 99);
        maxWaterInput.text = checkedMaxWater.ToString();
        waterText.text = waterMax.ToString();
    }

    public void Save()
    {
        editorLevel.mapSize = mapSize;
        editorLevel.exhaustedTiles = exhaustedTiles;
        editorLevel.maxDays = maxDays;
        editorLevel.waterMax = waterMax;
        editorLevel.availableCrops = availableCrops;
        editorLevel.startCrops = startCrops;
    }

    public void Test()
    {
        Save();
        gameStateManager.SetState(GameStateManager.GameState.editorLevel);
    }

    public void UpdateMapSize()
    {
        GameObject[] soilTiles = GameObject.FindGameObjectsWithTag("SoilTile");
        foreach(GameObject go in soilTiles)
        {
            // The old tiles are removed at once rather than at the end of the frame, before the
            // new TileMap is built.
            DestroyImmediate(go);
        }

        // Parse relies on the text that Update last wrote back through BindInput.
        int newMapSize = int.Parse(mapInputSize.text);
        mapSize.x = newMapSize;
        // Maps are kept square, with both sides taken from the single input.
        mapSize.y = mapSize.x;

        int axis = mapSize.x;
        if (mapSize.y > mapSize.x)
        {
            axis = mapSize.y;
        }
        MainCamera.GetComponent<Camera>().orthographicSize = cameraSize;
        if(axis > 4)
        {
            MainCamera.GetComponent<Camera>().orthographicSize += (axis - 4) * .6f;
        }
        tileMap = new TileMap (mapSize, TilePrefab);
        // Exhausted tiles and starting crops from the local lists are reapplied to the fresh
        // tiles.
        foreach (Vector2Int tile in exhaustedTiles)
        {
            tileMap.GetTile(tile.x, tile.y).SetExhausted(true);
        }
        foreach (CropState crop in startCrops)
        {
            tileMap.GetTile(crop.tile.x, crop.tile.y).SetOccupyingPlant(crop.crop, true);
            tileMap.GetTile(crop.tile.x, crop.tile.y).SetStage(crop.stage);
        }
    }

    public void UpdateMaxDays()
    {
        maxDays = int.Parse(maxDayInput.text);
    }

    public void UpdateMaxWater()
    {
        waterMax = int.Parse(maxWaterInput.text);
    }

    /// <summary>
    /// Empty or unparsable input leaves val at 0, which is then raised to lower. With bounds 1 to
    /// 99, "abc" gives 1 and "150" gives 99.
    /// </summary>
    private int BindInput(string input, int lower, int upper)
    {
        int val = 0;
        if (input != "")
        {
            int.TryParse(input, out val);
        }

        if(val < lower)
        {
            val = lower;
        }
        else if(val > upper)
        {
            val = upper;
        }

        return val;
    }
}
