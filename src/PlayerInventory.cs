/*
 * Each frame Update raycasts from the cursor, keeps the highlighted object under it, and handles
 * planting, harvesting, tool pickup and keyboard shortcuts. One object at a time is held: a tool
 * or a seed packet, which follows the cursor. HoldObject puts the old object back before taking
 * the new one and turns off the new one's raycast target or collider, so the ray keeps finding
 * what lies beneath it. Start builds seeds from the GameManager's available crops, and
 * selectedSeedIndex ties the held packet to its entry in that list. Tools are addressed by list
 * position: index 0 is the shovel, index 1 the watering can.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerInventory : MonoBehaviour
{
    // make sure any ui you want to show up is in this canvas, so our ray cast can find it
    [SerializeField] public Canvas canvas;
    /// <summary>
    /// Filled from the seeds list in Start.
    /// </summary>
    [SerializeField] public UISeedButtons seedButtonManager;
    /// <summary>
    /// World height that GetProjectedPos projects the cursor onto for held world objects.
    /// </summary>
    [SerializeField] public int HeldObjectYPosition = 1;
    [SerializeField] public GameObject rotationIndicatorPrefab;
    /// <summary>
    /// Scaled by screen width relative to the 1920-pixel reference before it is added to the mouse
    /// position.
    /// </summary>
    [SerializeField] public Vector3 rotationIndicatorOffset;
    /// <summary>
    /// Set to 1920x1080 in Awake; only the width is used for scaling.
    /// </summary>
    private Vector2 defaultResolution;

    /// <summary>
    /// The object under the cursor that has a HighlightRaycast; null when there is none.
    /// </summary>
    [SerializeField, ReadOnly] public GameObject selectedObject;
    [SerializeField, ReadOnly] public GameObject heldObject;

    // we hold seeds instead of a tool. otherwise respects the pattern laid out by duck golf 
    [SerializeField, ReadOnly] public int selectedSeedIndex;

    // marked as ReadOnly so it's dispalyed in the Editor. but it's best to treat it as read only
    [SerializeField, ReadOnly] public List<ITool> tools = new()
  {
    new LittleShovel(),
    new WateringCan(),
  };
    /// <summary>
    /// One entry per crop, in the same order as the GameManager's available crops; number keys
    /// select by this index.
    /// </summary>
    [SerializeField, ReadOnly]
    public List<Seed> seeds = new();

    /// <summary>
    /// A count equal to this is never decremented and can always be selected.
    /// </summary>
    public static int INFINITE_SEEDS = -1;

    private Camera mainCamera;
    private GameManager gameManager;
    /// <summary>
    /// Position captured when an object is picked up and restored when it is put down.
    /// </summary>
    private Vector3 heldObjectOrigPos = new(0, 0, 0);

    /// <summary>
    /// Set by a seed button click so the release of that click over nothing does not drop the
    /// packet that was just picked; the next such release clears it.
    /// </summary>
    private bool holding_seeds;

    private GameObject rotationIndicator;
    private Image rotationIndicatorImage;
    private Canvas rotationIndicatorCanvas;

    /// <summary>
    /// World point that coin effects fly toward, read from the CoinFlyLocation child in Awake.
    /// </summary>
    public static Vector3 coinFlyLocation = new(0, 0, 0);
    /// <summary>
    /// A tool's scale before the pickup shrink, restored when it is put down.
    /// </summary>
    public Vector3 SelectedBaseScale;

    private void Awake()
    {
        // Objects named "GameManager" and "Main Camera" must exist when Awake runs.
        GameObject gameManagerObject = GameObject.Find("GameManager");
        gameManager = gameManagerObject.GetComponent<GameManager>();

        GameObject cameraObject = GameObject.Find("Main Camera");
        mainCamera = cameraObject.GetComponent<Camera>();

        // The child only marks a position; it is read once and then deactivated.
        GameObject coinFlyLocationObject = transform.Find("CoinFlyLocation").gameObject;
        coinFlyLocation = coinFlyLocationObject.transform.position;
        coinFlyLocationObject.SetActive(false);

        foreach (ITool tool in tools)
        {
            tool.Awake();
        }

        // Created once and kept hidden until a seed with a rotation is picked from a button.
        rotationIndicator = Instantiate(rotationIndicatorPrefab);
        rotationIndicatorImage = rotationIndicator.GetComponentInChildren<Image>();
        rotationIndicatorCanvas = rotationIndicator.GetComponentInChildren<Canvas>();
        rotationIndicator.SetActive(false);

        defaultResolution = new Vector2(1920, 1080);
    }

    private void Start()
    {
        // Each crop is instantiated, so later rotations change the copy held here rather than the
        // GameManager's crop.
        seeds.Clear();

        foreach (Seed seed in gameManager.availableCrops)
        {
            seeds.Add(new(
              Instantiate(seed.crop), seed.count
            ));
        }
        seedButtonManager.PopulateSeedMenu(seeds);

        foreach (ITool tool in tools)
        {
            tool.Start();
        }

        // Position in the tools list decides which level flag applies: the shovel first, the
        // watering can second.
        tools[0].SetEnable(gameManager.level.shovel);
        tools[1].SetEnable(gameManager.level.wateringCan);
    }

    private void Update()
    {
        // Becomes true only if the ray hit something carrying a HighlightRaycast.
        bool didHit = false;
        GameObject hitObj = CastRay();

        if (null != hitObj)
        {
            HighlightRaycast hitObjHighlight = hitObj.GetComponent<HighlightRaycast>();
            if (null != hitObjHighlight)
            {
                bool no_previous_selected = !selectedObject;
                // Highlights change only when the target changes: the old object, and any diagonal
                // tiles highlighted for it, are cleared before the new one is lit.
                if (no_previous_selected || hitObj.GetInstanceID() != selectedObject.GetInstanceID())
                {
                    SetHighlight(selectedObject, false);
                    SetHighlightHydroshroom(selectedObject, false);

                    SetHighlight(hitObj, true);

                    selectedObject = hitObj;

                    bool highlightRelevantHydroshroom = false;

                    // there are two cases when need to highlight relevant Hydroshroom. Unfortunately there's no safe singular group of criteria that captures both.

                    // Case 1: Hydro Shroom seeds are held.
                    highlightRelevantHydroshroom |=
                      (bool)heldObject &&
                      heldObject.name.Contains("Hydro Shroom");

                    // Case 2: Watering a shroom tile.
                    if (
                      !highlightRelevantHydroshroom &&
                      heldObject &&
                      heldObject.CompareTag("WateringCan") &&
                      selectedObject &&
                      selectedObject.CompareTag("SoilTile")
                    )
                    {
                        // Only reached while the watering can is over a soil tile; the check reads
                        // the crop growing there.
                        Tile tile = selectedObject.GetComponent<Tile>();

                        if (tile)
                        {
                            Crop crop = tile.GetOccupyingPlant();
                            highlightRelevantHydroshroom |= (bool)crop && crop.name.Contains("HydroShroom");
                        }
                    }

                    if (highlightRelevantHydroshroom)
                    {
                        // Lights the four diagonal neighbours of the hovered tile.
                        SetHighlightHydroshroom(selectedObject, true);
                    }
                }
                didHit = true;
            }
        }

        // With nothing highlightable under the cursor, the old highlight is cleared and the
        // selection becomes null.
        if (!didHit)
        {
            SetHighlight(selectedObject, false);
            SetHighlightHydroshroom(selectedObject, false);
            selectedObject = null;

        }

        // The scale is Screen.width / 1920: at 960 pixels wide it is 0.5, and the offset is halved
        // the same way.
        float rotationIndicatorScale = 1f / (defaultResolution.x / Screen.width);
        Vector3 rotationIndicatorPos = rotationIndicatorOffset;
        rotationIndicatorPos /= defaultResolution.x / Screen.width;
        // Places the indicator image at the mouse position relative to its canvas, shifted by the
        // scaled offset.
        rotationIndicatorImage.rectTransform.localPosition = Input.mousePosition - ((Transform)rotationIndicatorCanvas.GetComponent<RectTransform>()).localPosition + rotationIndicatorPos;
        rotationIndicatorImage.transform.localScale = new Vector3(rotationIndicatorScale, rotationIndicatorScale);

        // Tints the held packet while it hovers a soil tile that cannot take the selected crop,
        // and reverts the tint when the cursor leaves or hovers a tile that can.
        if (heldObject != null && heldObject.name.Contains("Seeds"))
        {
            ChangeChildColor changeChildColor = heldObject.GetComponent<ChangeChildColor>();
            if (!selectedObject)
            {
                if (changeChildColor.colorIsChanged)
                {
                    changeChildColor.RevertColor();
                }

            }
            else if (selectedObject.CompareTag("SoilTile"))
            {
                Tile selectedTile = selectedObject.GetComponent<Tile>();
                Seed selectedSeed = seeds[selectedSeedIndex];
                // The colorIsChanged check applies the tint only once, and no tint is started
                // while the left button is held.
                if (!selectedTile.IsAvailable(selectedSeed.crop) && !changeChildColor.colorIsChanged && !Input.GetMouseButton(0))
                {

                    changeChildColor.ChangeColor(new Color(255f, 0f, 0f, 0.05f));
                }

                else if (selectedTile.IsAvailable(selectedSeed.crop) && changeChildColor.colorIsChanged)
                {
                    changeChildColor.RevertColor();
                }
            }
        }

        // Runs every frame the left button is down, so dragging across tiles harvests or plants on
        // each tile passed.
        if (Input.GetMouseButton(0))
        {
            if (selectedObject && selectedObject.CompareTag("SoilTile") && gameManager.controlsEnabled)
            {
                // shovel mode
                if (!heldObject || !heldObject.CompareTag("LittleShovel"))
                {
                    // This branch runs whenever the shovel is not held, including with an empty
                    // hand or seeds; GetPivotTile resolves a tile to the pivot tile that Harvest
                    // is called on.
                    Tile tile = gameManager.GetTileMap().GetPivotTile(selectedObject.GetComponent<Tile>());
                    int coinValue = tile.Harvest(true);
                    // A negative value means nothing was harvested; zero or more plays the
                    // effects.
                    if (coinValue >= 0)
                    {
                        VfxManager.PlayParticleEffect("Smoke", tile.coordinates, false);
                        AkSoundEngine.PostEvent("Play_Harvest", gameObject);
                        CoinVFXType num;
                        // Coin tiers: 0 to 2 coins is Small, 3 to 5 is Medium, 6 or more is Large;
                        // 4 coins gives Medium.
                        if (coinValue <= 2)
                        {
                            num = CoinVFXType.Small;
                        }
                        else if (coinValue <= 5)
                        {
                            num = CoinVFXType.Medium;
                        }
                        else
                        {
                            num = CoinVFXType.Large;
                        }
                        Vector3 position = tile.gameObject.transform.position;
                        // Coins start a quarter unit above the tile and fly to the stored coin
                        // location.
                        position.y += 0.25f;
                        VfxManager.PlayCoinEffect(num, position, coinFlyLocation, coinValue);
                    }
                }
                // seed mode
                if (heldObject && heldObject.name.Contains("Seeds"))
                {
                    Tile somyTile = selectedObject.GetComponent<Tile>();
                    Seed seed = seeds[selectedSeedIndex];
                    // Planting is attempted in the same frame after the harvest branch; only a
                    // true result spends a seed.
                    if (somyTile.SetOccupyingPlant(seed.crop, true))
                    {
                        if (INFINITE_SEEDS != seed.count)
                        {
                            seed.count -= 1;
                            UISeedCount.GetUISeedCount(seed.crop).DecrementCount();
                            // Writes the decremented seed back so the list entry holds the new
                            // count.
                            seeds[selectedSeedIndex] = seed;
                            if (0 >= seed.count)
                            {
                                // The empty name matches no crop, so the packet is dropped and the
                                // index becomes -1.
                                SelectSeed("");
                            }
                        }
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Releasing over nothing drops a held tool, and drops a seed packet unless it was just
            // taken from a button.
            if (!selectedObject)
            {
                if (heldObject)
                {
                    // Seed logic
                    if (heldObject.name.Contains("Seeds"))
                    {
                        if (!holding_seeds)
                        {
                            HoldObject(null);
                        }
                        holding_seeds = false;
                    }
                    else if (heldObject.CompareTag("LittleShovel"))
                    {
                        HoldObject(null);
                    }
                    else if (heldObject.CompareTag("WateringCan"))
                    {
                        HoldObject(null);
                    }
                }
            }
            else if (selectedObject.CompareTag("LittleShovel") && tools[0].Enabled())
            {
                // A tool is picked up by clicking it only if the level enables it.
                HoldObject(selectedObject);
                AkSoundEngine.PostEvent("Play_ShovelPickup", gameObject);
            }
            else if (selectedObject.CompareTag("WateringCan") && tools[1].Enabled())
            {
                HoldObject(selectedObject);
                AkSoundEngine.PostEvent("Play_WaterCanPickup", gameObject);
            }
        }

        if (Input.GetMouseButtonUp(1))
        {
            // Right-click release always drops whatever is held.
            HoldObject(null);
        }

        // we reset this every frame. this way it always creates a water cost, but can also be add to in the update function
        gameManager.potentialWater = gameManager.water;
        // Each tool learns whether it is held by comparing its name with the held object's tag.
        foreach (ITool tool in tools)
        {
            tool.UpdateTool(gameManager.controlsEnabled, heldObject && tool.name == heldObject.tag, selectedObject);
        }

        // quick keys for selecting a tool
        if (Input.GetKeyUp(KeyCode.Q) && tools[0].Enabled())
        {
            // Q and E take the shovel and watering can from anywhere by their tags, if enabled.
            HoldObject(GameObject.FindWithTag("LittleShovel"));
            AkSoundEngine.PostEvent("Play_ShovelPickup", gameObject);
        }

        if (Input.GetKeyUp(KeyCode.E) && tools[1].Enabled())
        {
            HoldObject(GameObject.FindWithTag("WateringCan"));
            AkSoundEngine.PostEvent("Play_WaterCanPickup", gameObject);
        }

        // number row OR numpad for seeds
        for (int i = 0; i < seeds.Count; i++)
        {
            // Key codes are offset by the seed index: i = 2 checks Alpha3 and Keypad3.
            if (Input.GetKeyUp(KeyCode.Alpha1 + i) || Input.GetKeyUp(KeyCode.Keypad1 + i))
            {
                SelectSeed(seeds[i].crop.cropName);
            }
        }

        // rotate a seed!
        if (Input.GetKeyUp(KeyCode.R) && heldObject && heldObject.name.Contains("Seeds"))
        {
            // Rotation changes the crop held in seeds, so it persists for every later planting of
            // that seed.
            Seed seed = seeds[selectedSeedIndex];
            if (Crop.Rotation.None != seed.crop.rotation)
            {
                // the highlight covers the additional tiles, so it is reset around the rotation
                SetHighlight(selectedObject, false);
                switch (seed.crop.rotation)
                {
                    case Crop.Rotation.NorthSouth:
                    case Crop.Rotation.EastWest:
                        // Two-way crops toggle; spin is 1 when turning to NorthSouth and -1 when
                        // turning to EastWest. Offset (1,0) becomes (0,1) on the way to
                        // NorthSouth, and (0,1) becomes (-1,0) * -1 = (1,0) on the way back.
                        seed.crop.rotation = Crop.Rotation.NorthSouth != seed.crop.rotation ? Crop.Rotation.NorthSouth : Crop.Rotation.EastWest;
                        int spin = Crop.Rotation.NorthSouth == seed.crop.rotation ? 1 : -1;
                        for (int idx = 0; idx < seed.crop.addlTiles.Count; ++idx)
                        {
                            Vector2Int orig = seed.crop.addlTiles[idx];
                            seed.crop.addlTiles[idx] = new Vector2Int(-orig.y, orig.x) * spin;
                        }
                        // Turns the packet model 90 degrees about its up axis, in the same
                        // direction as the offsets.
                        heldObject.transform.Rotate(heldObject.transform.up * 90 * spin);
                        break;

                    case Crop.Rotation.North:
                    case Crop.Rotation.East:
                    case Crop.Rotation.South:
                    case Crop.Rotation.West:
                        // Four-way crops step through the enum order North, East, South, West and
                        // wrap to North. Each step maps (x,y) to (-y,x): (1,0) goes to (0,1),
                        // (-1,0), (0,-1) and back to (1,0).
                        Crop.Rotation next = seed.crop.rotation + 1;
                        if (Crop.Rotation.West < next)
                        {
                            next = Crop.Rotation.North;
                        }
                        seed.crop.rotation = next;
                        for (int idx = 0; idx < seed.crop.addlTiles.Count; ++idx)
                        {
                            Vector2Int orig = seed.crop.addlTiles[idx];
                            seed.crop.addlTiles[idx] = new Vector2Int(-orig.y, orig.x);
                        }
                        heldObject.transform.Rotate(heldObject.transform.up * 90);
                        break;

                    default:
                        break;
                }
                // Lights the tiles again with the rotated offsets.
                SetHighlight(selectedObject, true);
            }
        }

        if (heldObject)
        {
            // UI objects follow the raw screen position; world seed packets snap onto a hovered
            // soil tile, and other world objects follow the projected cursor.
            if (IsUi(heldObject))
            {
                heldObject.transform.position = Input.mousePosition;
            }
            else
            {
                if (heldObject.name.Contains("Seeds") && selectedObject && selectedObject.CompareTag("SoilTile"))
                {
                    Vector3 newPosition = selectedObject.transform.position;
                    heldObject.transform.position = newPosition;
                }
                else
                {
                    heldObject.transform.position = GetProjectedPos();
                }
            }
        }
        else
        {
            // With nothing held, the rotation indicator is hidden.
            rotationIndicator.SetActive(false);
        }

    }

    private GameObject GetSelectedObject()
    {
        return selectedObject;
    }

    public void OnSeedButtonClicked()
    {
        // Reads the clicked button from the EventSystem's current selection, forwards the click to
        // its UISeedCount, then selects the seed named by its SeedButtonData.
        GameObject currentButton = EventSystem.current.currentSelectedGameObject;
        if (currentButton)
        {
            UISeedCount seedCount = currentButton.GetComponentInChildren<UISeedCount>();
            if (seedCount)
            {
                seedCount.OnClick();
            }

            SeedButtonData seedButtonData = currentButton.GetComponent<SeedButtonData>();
            if (seedButtonData)
            {
                SelectSeed(seedButtonData.crop.cropName);
                if (null != heldObject)
                {
                    // Set only if SelectSeed found and held a packet, so the release of this click
                    // keeps it.
                    holding_seeds = true;

                    if (seedButtonData.crop.rotation != Crop.Rotation.None)
                    {
                        rotationIndicator.SetActive(true);
                    }
                }
            }
            else
            {
                Debug.Log("ERROR: No SeedButtonData component attached to the Seed Button!");
            }
        }
        else
        {
            Debug.Log("ERROR: Can't find which Seed Button is being clicked!");
        }
    }


    private void HoldObject(GameObject newHeldObject)
    {
        // The old object is restored first, then the new one is taken; passing null simply drops
        // what is held.
        rotationIndicator.SetActive(false);

        if (heldObject)
        {
            heldObject.transform.position = heldObjectOrigPos;
            if (heldObject.CompareTag("LittleShovel") || heldObject.CompareTag("WateringCan"))
            {
                // Undoes the 0.8 shrink applied at pickup.
                heldObject.transform.localScale = SelectedBaseScale;
            }
            if (IsUi(heldObject))
            {
                // Turns the put-down object back into a raycast target.
                heldObject.GetComponent<Image>().raycastTarget = true;
            }
            else
            {
                Collider collider = heldObject.GetComponent<Collider>();
                if (collider)
                {
                    collider.enabled = true;
                }
            }
        }

        heldObject = newHeldObject;
        if (heldObject)
        {
            // A tool with scale 1 is shown at 0.8 while held.
            heldObjectOrigPos = heldObject.transform.position;
            if (heldObject.CompareTag("LittleShovel"))
            {
                SelectedBaseScale = heldObject.transform.localScale;
                heldObject.transform.localScale = SelectedBaseScale * 0.8f;
            }
            if (heldObject.CompareTag("WateringCan"))
            {
                SelectedBaseScale = heldObject.transform.localScale;
                heldObject.transform.localScale = SelectedBaseScale * 0.8f;
            }

            if (IsUi(heldObject))
            {
                // Turning off the raycast target or collider lets CastRay see past the held object
                // to the tile beneath.
                heldObject.GetComponent<Image>().raycastTarget = false;
            }
            else
            {
                Collider collider = heldObject.GetComponent<Collider>();
                if (collider)
                {
                    collider.enabled = false;
                }
            }
        }
    }

    // call this with an empty string to deselect
    private void SelectSeed(string cropName)
    {
        // The loop uses selectedSeedIndex itself, so on a match the index stays on that seed. A
        // name that matches nothing, including the empty string, or a seed with no count left
        // gives -1 and drops the packet. A null name skips the search and leaves the index
        // unchanged, but still drops the packet.
        bool isHoldSeed = false;
        if (null != cropName)
        {
            // include empty string as valid. this way we hold a null, successfully
            for (selectedSeedIndex = 0; selectedSeedIndex < seeds.Count; ++selectedSeedIndex)
            {
                Seed seed = seeds[selectedSeedIndex];
                if (cropName == seed.crop.cropName)
                {
                    if (INFINITE_SEEDS == seed.count || 0 < seed.count)
                    {
                        isHoldSeed = true;
                    }
                    else
                    {
                        Debug.Log("Can't select " + seed.crop.cropName + " Seeds - out of seeds!");
                    }
                    break;
                }
            }

            if (!isHoldSeed)
            {
                selectedSeedIndex = -1;
            }
        }

        // The packet object is found by name: crop name X looks up "XSeeds".
        HoldObject(isHoldSeed ? GameObject.Find(cropName + "Seeds") : null);
    }

    private GameObject CastRay()
    {
        // create a ray cast and set it to the mouses cursor position in game
        Vector3 forward = mainCamera.transform.forward;
        Vector3 mouseOnScreen = Input.mousePosition;
        Vector3 mouseInGame = mainCamera.ScreenToWorldPoint(new Vector3(mouseOnScreen.x, mouseOnScreen.y, mainCamera.nearClipPlane));
        Debug.DrawRay(mouseInGame, forward * 50f, Color.magenta);
        // UI on the canvas is tested first, and its first result wins over anything in the scene.
        if (canvas)
        {
            GraphicRaycaster uiRaycaster = canvas.GetComponent<GraphicRaycaster>();
            PointerEventData pointerData = new(EventSystem.current)
            {
                position = mouseOnScreen
            };
            List<RaycastResult> results = new();
            uiRaycaster.Raycast(pointerData, results);
            if (0 < results.Count)
            {
                return results[0].gameObject;
            }
        }
        // anything that's using this raycast is expecting the thing it hits to have a collider. otherwise it won't be hit.
        if (Physics.Raycast(mouseInGame, forward, out RaycastHit hit, Mathf.Infinity))
        {
            return hit.collider.gameObject;
        }
        return null;
    }
    private bool IsUi(GameObject gameObject)
    {
        // A RectTransform marks an object as UI.
        return null != gameObject.GetComponent<RectTransform>();
    }

    // honestly i still dont understand why this works so well, setting the object at the tile still causes shadow in odd places
    private Vector3 GetProjectedPos()
    {
        // create a ray cast and set it to the mouses cursor position in game
        Vector3 forward = Vector3.Normalize(mainCamera.transform.forward);
        Vector3 mouseOnScreen = Input.mousePosition;
        mouseOnScreen.z = mainCamera.nearClipPlane;
        Vector3 mouseInGame = mainCamera.ScreenToWorldPoint(mouseOnScreen);
        // Solves for the distance along the view direction at which y equals HeldObjectYPosition:
        // with the cursor point at y 10, forward.y -0.5 and height 1, scale is (1 - 10) / -0.5 =
        // 18.
        float scale = (HeldObjectYPosition - mouseInGame.y) / forward.y;
        Vector3 projectedPos = mouseInGame + scale * forward;
        return projectedPos;
    }

    private void SetHighlight(GameObject highlightObject, bool isHighlight)
    {
        HighlightRaycast highlightObjectHighlight = null;


        // Null objects and objects without a HighlightRaycast are ignored.
        if (highlightObject && (highlightObjectHighlight = highlightObject.GetComponent<HighlightRaycast>()))
        {
            if (isHighlight)
            {
                highlightObjectHighlight.Highlight();
            }
            else
            {
                highlightObjectHighlight.Unhighlight();
            }

            // if we're a seed, and we're hovering a soil, we need more shenanigans
            if (highlightObject.CompareTag("SoilTile") && heldObject && heldObject.name.Contains("Seeds"))
            {
                // Looks up the crop through selectedSeedIndex, so it depends on that index
                // matching the held packet.
                Crop crop = seeds[selectedSeedIndex].crop;
                if (crop && Crop.Rotation.None != crop.rotation)
                {
                    // additional tiles
                    Vector2Int coordinates = highlightObject.GetComponent<Tile>().coordinates;
                    for (int idx = 0; idx < crop.addlTiles.Count; ++idx)
                    {
                        // Each extra tile sits at the hovered tile's coordinates plus the crop's
                        // offset; offsets that land off the map give a null tile and are skipped.
                        Vector2Int tileToHighlight = coordinates + crop.addlTiles[idx];
                        Tile tile = gameManager.GetTileMap().GetTile(tileToHighlight.x, tileToHighlight.y);
                        if (null != tile)
                        {
                            highlightObject = tile.gameObject;
                            highlightObjectHighlight = highlightObject.GetComponent<HighlightRaycast>();
                            if (isHighlight)
                            {
                                highlightObjectHighlight.Highlight();
                            }
                            else
                            {
                                highlightObjectHighlight.Unhighlight();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the highlight on the four diagonal neighbours (x±1, y±1) of the given tile; objects
    /// without a Tile and missing neighbours are skipped.
    /// </summary>
    private void SetHighlightHydroshroom(GameObject pivotTile, bool isHighlight)
    {
        if (pivotTile)
        {
            Tile pivotTileComp = pivotTile.GetComponent<Tile>();
            if (pivotTileComp)
            {
                Vector2Int coordinates = pivotTileComp.coordinates;
                TileMap tileMap = gameManager.GetTileMap();

                Tile tileUpRight = tileMap.GetTile(coordinates.x + 1, coordinates.y + 1);
                if(tileUpRight)
                {
                  SetHighlight(tileUpRight.gameObject, isHighlight);
                }
                Tile tileUpLeft = tileMap.GetTile(coordinates.x - 1, coordinates.y + 1);
                if(tileUpLeft)
                {
                  SetHighlight(tileUpLeft.gameObject, isHighlight);
                }
                Tile tileDownRight = tileMap.GetTile(coordinates.x + 1, coordinates.y - 1);
                if(tileDownRight)
                {
                  SetHighlight(tileDownRight.gameObject, isHighlight);
                }
                Tile tileDownLeft = tileMap.GetTile(coordinates.x - 1, coordinates.y - 1);
                if(tileDownLeft)
                {
                  SetHighlight(tileDownLeft.gameObject, isHighlight);
                }
            }
        }
    }
}
