/*
 * A soil cell of the grid that holds a crop, its growth stage, and watered and exhausted flags,
 * and swaps its soil material to match. A crop covering several tiles is stored on every covered
 * tile, and each of those tiles points to one pivot tile; only the pivot reports the crop. Stage
 * objects are children of the first child, named cropName(StageN). Update shows the object for the
 * current stage and fades out a removed crop over CropFadeOutTime. OnNextDay and OnFinalDay grow
 * the crop, and a glow effect starts once the crop can be harvested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;


public class Tile : MonoBehaviour
{
    /// <summary>
    /// Bounds in seconds for the random delay before a growth step from OnNextDay shows: x is the
    /// minimum and y the maximum.
    /// </summary>
    [SerializeField]
    public Vector2 randomGrowTimeRange = new Vector2(.2f, 1.75f);

    [SerializeField]
    [ReadOnly]
    private int stage = -1;
    /// <summary>
    /// Coordinates of the tile that owns the crop covering this one, or (-1, -1) when nothing
    /// covers it.
    /// </summary>
    private Vector2Int pivot = new Vector2Int(-1, -1);

    [SerializeField]
    [ReadOnly]
    private Crop occupyingPlant;
    [SerializeField]
    [ReadOnly]
    private bool exhausted;
    [SerializeField]
    [ReadOnly]
    private bool watered;
    [SerializeField]
    [ReadOnly]
    public Vector2Int coordinates;
    /// <summary>
    /// The stage Update last drew. When it differs from stage, the stage objects are redrawn.
    /// </summary>
    private int lastStage = -1;

    public Material soilMat;
    public Material wetSoilMat;
    public Material exhaustedSoilMat;

    private bool doCropFade;
    private string cropToFade;
    [SerializeField]
    public static float CropFadeOutTime = .75f;
    private float timeToFade;
    private float opacityPerSecond;

    /// <summary>
    /// The looping glow effect's ID from VfxManager, or -1 when none is playing. Code checks for -1
    /// before starting a glow.
    /// </summary>
    public int glowParticlesInstanceID = -1;

    public void InitTile(int x, int y) {
        coordinates.x = x;
        coordinates.y = y;
        occupyingPlant = null;
        exhausted = false;
        watered = false;
        stage = -1;
    }

    public void InitTile(Vector2Int coords)
    {
        coordinates.x = coords.x;
        coordinates.y = coords.y;
        occupyingPlant = null;
        exhausted = false;
        watered = false;
        stage = -1;
    }

    // Update is called once per frame
    void Update() {
        if(this.lastStage != this.stage) {
            //make sure no particles are being played for any other stage of this crop
            if(!doCropFade) {
                // While a crop is fading, the stage objects are not all hidden, so the fading
                // object stays visible until the fade code hides it.
                int numChildren = transform.GetChild(0).childCount;
                for(int childInd = 0; childInd < numChildren; childInd++) {
                    transform.GetChild(0).GetChild(childInd).gameObject.SetActive(false);
                }
            }
            if(GetOccupyingPlant() != null && this.stage != -1) {
                // Only the pivot gets a plant back from GetOccupyingPlant, so the non-pivot tiles
                // of a large crop show no stage object of their own.
                transform.GetChild(0).Find(this.occupyingPlant.cropName + "(Stage" + (this.stage + 1) + ")").gameObject.SetActive(true);
            }
            this.lastStage = this.stage;
        }

        if(doCropFade) {
            GameObject cropToFadeObj = transform.GetChild(0).Find(cropToFade).gameObject;
            for(int i = 0; i < cropToFadeObj.transform.childCount; i++) {
                Renderer planeRenderer = cropToFadeObj.transform.GetChild(i).gameObject.GetComponent<Renderer>();
                Color newAlpha = planeRenderer.material.color;
                // opacityPerSecond is 1 divided by the fade time, so alpha reaches zero as the
                // time runs out. With 0.75 s it drops by about 1.33 per second, which is about
                // 0.022 per frame at 60 fps.
                newAlpha.a -= opacityPerSecond * Time.deltaTime;
                planeRenderer.material.color = newAlpha;
            }
            timeToFade -= Time.deltaTime;
            if(timeToFade <= 0) {
                cropToFadeObj.SetActive(false);
                for(int i = 0; i < cropToFadeObj.transform.childCount; i++) {
                    Renderer planeRenderer = cropToFadeObj.transform.GetChild(i).gameObject.GetComponent<Renderer>();
                    Color newAlpha = planeRenderer.material.color;
                    // Alpha is set back to 1 after the object is hidden, so that stage appears
                    // opaque when it is shown again.
                    newAlpha.a = 1;
                    planeRenderer.material.color = newAlpha;
                }
                doCropFade = false;
            }
        }
    }

    public void OnNextDay() {
        Crop cropInst = GetOccupyingPlant();
        if(cropInst != null && cropInst.CanGrow(this)) {
            cropInst.OnNextDayStart(this);
            // Growth stops at NumDays. The step itself waits a random delay in the coroutine, so
            // crops grown on the same day pop at different moments.
            if(this.stage < this.occupyingPlant.NumDays) {
                float randTime = Random.Range(randomGrowTimeRange.x, randomGrowTimeRange.y);
                StartCoroutine(DelayIncreaseStage(randTime));
            }
        }
        // Exhausted tiles keep their flags and material. Other tiles dry out and get the plain
        // soil material each day.
        if(!GetExhausted()) {
            this.watered = false;
            GetComponent<MeshRenderer>().material = this.soilMat;
        }
    }

    public void OnFinalDay() {
        Crop cropInst = GetOccupyingPlant();
        if(cropInst != null && cropInst.CanGrow(this)) {
            // Unlike OnNextDay, the stage rises at once, with no delay, no pop sound and no call
            // to the crop's OnNextDayStart.
            if(this.stage < this.occupyingPlant.NumDays) {
                this.stage++;
                VfxManager.PlayParticleEffect("Sparkles", this.coordinates, infinite: false);  
                if( IsReadyToHarvest(true) && this.glowParticlesInstanceID == -1 ) {
                    this.glowParticlesInstanceID = VfxManager.PlayParticleEffect("Glow", this.coordinates, infinite: true);
                }
            }
        }
        if(!GetExhausted()) {
            this.watered = false;
            GetComponent<MeshRenderer>().material = this.soilMat;
        }
    }

    public bool GetWatered() {
        return this.watered;
    }

    public bool GetExhausted() {
        return this.exhausted;
    }

    public int GetStage() {
        return this.stage;
    }

    public bool IsReadyToHarvest(bool playerHarvesting = true) {
        Crop cropInst = GetOccupyingPlant();
        // A non-pivot tile gets null from GetOccupyingPlant, so it never counts as ready to
        // harvest by itself.
        if(!cropInst) {
            return false;
        }
        return  cropInst.CanHarvest(this.stage, playerHarvesting);
    }

    public bool Equals(Tile tile) {
        // Two tiles are equal when their grid coordinates match, whatever crop or flags they hold.
        return (tile.coordinates == this.coordinates);
    }

    /// <summary>
    /// Every tile covered by a crop holds its own copy of it, so the non-pivot tiles of a large
    /// crop are unavailable too.
    /// </summary>
    public bool IsAvailable() {
        // do not plant sprouts on a non-empty or exhausted tile
        if( occupyingPlant ) {
            return false;
        }
        // do not plant anything on an exhausted tile
        if( exhausted ) {
            return false;
        }
        return true;
    }

    public bool IsAvailable(Crop crop) {
        // checks current tile and all tiles to determine if the tile is available for planting.
        if( crop.rotation != Crop.Rotation.None ) {
            // Rotated crops also need every offset in addlTiles to be free. For example, an offset
            // of (1, 0) on tile (2, 3) also checks tile (3, 3). An offset that falls off the map
            // returns null and makes the tile unavailable, and the loop stops at the first tile
            // that fails.
            Vector2Int currTile = this.coordinates;
            // check all tiles the plant will occupy if rotated towards that compass direction
            //  check current tile
            bool isAvailable = !occupyingPlant && crop.CanPlant( this );
            for( int i = 0; isAvailable && i < crop.addlTiles.Count; ++i )
            {
                Vector2Int tilePos = currTile + crop.addlTiles[i];
                Tile neighborTile = GameObject.Find("GameManager").GetComponent<GameManager>().GetTileMap().GetTile(tilePos.x, tilePos.y);
                isAvailable &= neighborTile && !neighborTile.occupyingPlant && crop.CanPlant( neighborTile );
            }
            return isAvailable;
        }
        // do not plant non-symmetric plants if the tile is not available
        return !occupyingPlant && crop.CanPlant( this );
    }

    public Crop GetOccupyingPlant() {
        // Exhausted tiles with no crop keep pivot (-1, -1), so they also return null here.
        if( !IsAvailable() && coordinates == pivot ) {
            return this.occupyingPlant;
        }
        return null;
    }

    public Vector2Int GetPivot() { return this.pivot; }

    public bool SetOccupyingPlant(Crop crop, bool doCropFade = true) {
        // if we are providing something and we can set it to the provided tile
        if( crop ) {
            if( IsAvailable( crop ) ) {
                this.occupyingPlant = crop;
                // Setting pivot before GetAllTiles makes GetOccupyingPlant return the crop, so
                // GetAllTiles includes the neighbour tiles the crop will cover.
                this.pivot = this.coordinates;
                // set the ocupying plant for all tiles occupied by the symmetric plant
                List<Tile> tiles = GetAllTiles();
                //count up how many tiles over the amount allocated for each plant were watered
                int watered = 0;
                foreach( var tile in tiles ) {
                    // Each covered tile, including the pivot, gets its own instance of the crop.
                    tile.occupyingPlant = Instantiate( crop );   //circumvent by-reference assign
                    tile.pivot = this.coordinates;
                    // Water already on covered tiles is counted and cleared. For example, a
                    // three-tile crop placed over two watered tiles adds 2 to the manager's water,
                    // and then the pivot is watered again through WaterTile.
                    watered += (tile.GetWatered() ? 1 : 0);
                    tile.watered = false;
                }
                //set initial stage to 0
                this.stage = 0;
                if( watered > 0 ) {
                    GameManager manager = GameObject.Find( "GameManager" ).GetComponent<GameManager>();
                    manager.water += watered;
                    manager.WaterTile( gameObject, true );
                    if( occupyingPlant.name.Contains( "HydroShroom" ) ) {
                        occupyingPlant.OnWater( this );
                    }
                }
                //for some reason this one visual element is wrong with the rest of the visual setup. It mostly 
                //works so we're going to release it this way, but this solution is unsatisfying.
                Transform tileTransform = this.transform.GetChild(0);
                Vector3 tileRot = tileTransform.localRotation.eulerAngles;
                // The first child is reset to a Y angle of -135 before turning, so rotations from
                // earlier plantings do not add up.
                tileTransform.localRotation = Quaternion.Euler( tileRot.x, -135, tileRot.z );
                switch( crop.rotation ) {
                    case Crop.Rotation.NorthSouth:
                    case Crop.Rotation.EastWest:
                        int rotateDir = (int)crop.rotation == 0 ? 0 : -1;
                        tileTransform.Rotate( tileTransform.transform.up * 90 * rotateDir );
                        break;
                    case Crop.Rotation.North:
                    case Crop.Rotation.East:
                    case Crop.Rotation.South:
                    case Crop.Rotation.West:
                        // The child turns by 90 degrees once for each unit of the rotation's
                        // integer value.
                        for( int i = 0; i < (int)crop.rotation; ++i ) {
                            tileTransform.Rotate( tileTransform.transform.up * 90 );
                        }
                        break;
                    case Crop.Rotation.None:
                        break;
                }
                crop.OnPlant( this );
                VfxManager.PlayParticleEffect("Dirt", this.coordinates, infinite: false);
                AkSoundEngine.PostEvent("Play_PlantingSmall", gameObject);
                return true;
            }
            return false;
        }
        // if we're just clearing the provided crop, we assume it's equal to the current set plant and just clear it.
        if(doCropFade) {
             // Clearing reads occupyingPlant.cropName and builds the stage object name from the
             // current stage, so it needs a crop on this tile and must run before stage is reset
             // below.
             DoCropFade(this.occupyingPlant.cropName + "(Stage" + (this.stage + 1) + ")", CropFadeOutTime);
        }
        // GetAllTiles runs before the fields are cleared, because after clearing it would only
        // find this tile.
        foreach( var tile in GetAllTiles() ) {
            tile.occupyingPlant = null;
            tile.pivot = new Vector2Int( -1, -1 );
        }
        this.stage = -1;
        return true;
    }

    public bool SetStage(int inputStage) {
        this.stage = inputStage;
        // A glow starts only when the new stage can be harvested and no glow is already running.
        if(IsReadyToHarvest(true) && this.glowParticlesInstanceID == -1) {
            this.glowParticlesInstanceID = VfxManager.PlayParticleEffect("Glow", this.coordinates, infinite: true);
        }
        return true;
    }

    private IEnumerator DelayIncreaseStage(float delay) {
        yield return new WaitForSeconds(delay);
        this.stage++;
        VfxManager.PlayParticleEffect("Sparkles", this.coordinates, infinite: false);  
        // The coroutine is started from OnNextDay, so the stage rises after the delay rather than
        // during the day change itself.
        AkSoundEngine.PostEvent("Play_CropPop", gameObject);
        if(IsReadyToHarvest(true) && this.glowParticlesInstanceID == -1) {
            this.glowParticlesInstanceID = VfxManager.PlayParticleEffect("Glow", this.coordinates, infinite: true);
        }
        yield return null;
    }

    public int Harvest(bool playerHarvesting = true)
    {
        if( IsReadyToHarvest(playerHarvesting) )
        {
            Crop cropInst = GetOccupyingPlant();
            // The value is read before OnHarvest and the clearing. When nothing is ready to
            // harvest, the method returns -1.
            int cropValue = cropInst.Value;
            cropInst.OnHarvest(this);
            SetOccupyingPlant(null);

            VfxManager.StopParticleEffect(this.glowParticlesInstanceID);
            this.glowParticlesInstanceID = -1;

            return cropValue;
        }
        return -1;
    }

    public void SetWatered(bool isWatered)
    {
        this.watered = isWatered;
        MeshRenderer renderer = GetComponent<MeshRenderer>();
        if( this.watered ) {
            renderer.material = this.wetSoilMat;
        } else {
            renderer.material = this.soilMat;
        }
    }

    public void SetExhausted(bool isExhausted)
    {
        this.exhausted = isExhausted;
        MeshRenderer renderer = GetComponent<MeshRenderer>();
        if( this.exhausted ) {
            renderer.material = this.exhaustedSoilMat;
        } else {
            renderer.material = this.soilMat;
        }
    }

    public List<Tile> GetAllTiles() {
        List<Tile> tiles = new List<Tile>();
        tiles.Add( this );
        // Neighbours are added only when this tile is the pivot of a rotated crop; otherwise the
        // list holds just this tile. Offsets that fall off the map are skipped.
        if(GetOccupyingPlant() != null &&  Crop.Rotation.None != occupyingPlant.rotation ) {
            TileMap tilesMap = GameObject.Find("GameManager").GetComponent<GameManager>().GetTileMap();
            Vector2Int position = this.coordinates;
            // check all tiles the plant will occupy if rotated towards that compass direction
            foreach( var neighborDelta in occupyingPlant.addlTiles ) {
                Vector2Int tilePos = position + neighborDelta;
                Tile neighborTile = tilesMap.GetTile(tilePos.x, tilePos.y);
                if( null != neighborTile ) {
                    tiles.Add( neighborTile );
                }
            }
        }
        return tiles;
    }
    
    private void DoCropFade(string cropGameObjectName, float seconds) {
        // A fade that is already running ignores new requests, so a crop removed during the fade
        // is not faded by this call.
        if( doCropFade ) return;
        this.timeToFade = seconds;
        this.cropToFade = cropGameObjectName;
        this.opacityPerSecond = 1 / seconds;
        doCropFade = true;
        return;
    }
}
