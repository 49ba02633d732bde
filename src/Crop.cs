/*
 * A crop asset holds its value, growth days, shape, rotation and enum choices. CropCheck uses
 * those choices to answer the Can* queries. Each On* event runs its own serialized list of
 * CropBehavior in order through CallBehavior. A behavior works on the given tile or on neighbours
 * taken from the GameManager's TileMap, setting the watered, exhausted, occupant or stage values
 * and playing particle and Wwise effects. Seed pairs a crop with a count.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Crop")]
public class Crop : ScriptableObject
{
    public string cropName;
    public int Value;
    public string SpecialDescription = "None";
    public string SimpleDescription = " ";
    public int NumDays;
    public Sprite Icon;
    public Sprite ShapeImage;

    public enum Rotation { None = -1, NorthSouth, EastWest, North, East, South, West };
    public Rotation rotation = Rotation.None;

    [SerializeField]
    public CanPlantEnum CanPlantBehavior;

    [SerializeField]
    public CanWaterEnum CanWaterBehavior;

    [SerializeField]
    public CanUnwaterEnum CanUnwaterBehavior;

    [SerializeField]
    public CanGrowEnum CanGrowBehavior;

    [SerializeField]
    public CanHarvestEnum CanHarvestBehavior;

    //other tiles occupied by the plant
    public List<Vector2Int> addlTiles = new List<Vector2Int> ();

    /// <summary>
    /// Each Can* method hands this crop's chosen enum value and itself to the matching CropCheck
    /// dispatcher.
    /// </summary>
    public bool CanPlant(Tile tile)
    {
        return CropCheck.CanPlant(CanPlantBehavior, this, tile);
    }

    public bool CanWater(Tile tile)
    {
        return CropCheck.CanWater(CanWaterBehavior, this, tile);
    }

    public bool CanUnwater(Tile tile)
    {
        return CropCheck.CanUnwater(CanUnwaterBehavior, this, tile);
    }

    public bool CanGrow(Tile tile)
    {
        return CropCheck.CanGrow(CanGrowBehavior, this, tile);
    }

    /// <summary>
    /// With the default rule, stage is compared against NumDays. playerHarvesting only matters for
    /// the WaterShroom rule.
    /// </summary>
    public bool CanHarvest(int stage, bool playerHarvesting = true)
    {
        return CropCheck.CanHarvest(CanHarvestBehavior, this, stage, playerHarvesting);
    }

    //Returns true if there was an action performed.
    public bool OnPlant(Tile tile)
    {
        // ret becomes true as soon as the list has one entry, even if that behavior changed
        // nothing, such as Plant on an exhausted tile. An empty list returns false.
        bool ret = false;
        foreach (CropBehavior behavior in onPlantBehavior)
        {
            CallBehavior(behavior, tile);
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Same pattern as OnPlant. Each event has its own list, so one crop can react differently to
    /// planting, watering, shovelling, harvesting and each day phase.
    /// </summary>
    public bool OnWater(Tile tile)
    {
        bool ret = false;
        foreach (CropBehavior behavior in onWaterBehavior)
        {
            CallBehavior(behavior, tile);
            ret = true;
        }
        return ret;
    }

    public bool OnShovel(Tile tile)
    {
        bool ret = false;
        foreach (CropBehavior behavior in onShovelBehavior)
        {
            CallBehavior(behavior, tile);
            ret = true;
        }
        return ret;
    }

    public bool OnRestOfDay(Tile tile)
    {
        bool ret = false;
        foreach (CropBehavior behavior in onRestOfDayBehavior)
        {
            CallBehavior(behavior, tile);
            ret = true;
        }
        return ret;
    }

    public bool OnNextDayStart(Tile tile)
    {
        bool ret = false;
        foreach (CropBehavior behavior in onNextDayStartBehavior)
        {
            CallBehavior(behavior, tile);
            ret = true;
        }
        return ret;
    }

    public bool OnNextDayEnd(Tile tile)
    {
        bool ret = false;
        foreach (CropBehavior behavior in onNextDayEndBehavior)
        {
            CallBehavior(behavior, tile);
            ret = true;
        }
        return ret;
    }

    public bool OnHarvest(Tile tile)
    {
        bool ret = false;
        foreach (CropBehavior behavior in onHarvestBehavior)
        {
            CallBehavior(behavior, tile);
            ret = true;
        }
        return ret;
    }

    private void CallBehavior(CropBehavior behavior, Tile tile)
    {
        // Any value not listed falls to default and does nothing.
        switch (behavior)
        {
            case CropBehavior.Exhaust:
                Exhaust(tile);
                return;
            case CropBehavior.Water:
                Water(tile);
                return;
            case CropBehavior.WaterAdjacent:
                WaterAdjacent(tile);
                return;
            case CropBehavior.WaterDiagonal:
                WaterDiagonal(tile);
                return;
            case CropBehavior.Plant:
                Plant(tile);
                return;
            case CropBehavior.PlantAdjacent:
                PlantAdjacent(tile);
                return;
            case CropBehavior.Harvest:
                Harvest(tile);
                return;
            case CropBehavior.IncreaseStage:
                IncreaseStage(tile);
                return;
            default:
                return;
        }
    }

    private void Exhaust(Tile tile)
    {   
        // Once a tile is exhausted, the Water, Plant and PlantAdjacent behaviors skip it.
        tile.SetExhausted(true);
        VfxManager.PlayParticleEffect("Dirt", tile.coordinates, false);
        AkSoundEngine.PostEvent("Play_PlantingSmall", tile.gameObject);
    }



    private void Water(Tile tile)
    {
        if (!tile.GetExhausted())
        {
            tile.SetWatered(true);
            VfxManager.PlayParticleEffect("Water", tile.coordinates, false);
            AkSoundEngine.PostEvent("Play_OneWater", tile.gameObject);
        }
    }

    private void WaterAdjacent(Tile tile)
    {
        // Neighbours are offsets from the tile's pivot rather than from the tile itself.
        // GameManager is looked up by name on every call.
        Vector2 pivot = (Vector2)tile.GetPivot();
        TileMap map = GameObject.Find("GameManager").GetComponent<GameManager>().GetTileMap();
        List<Tile> tiles = new List<Tile>();
        //Top
        tiles.Add(map.GetTile((int)pivot.x + 1, (int)pivot.y));
        //Bottom
        tiles.Add(map.GetTile((int)pivot.x - 1, (int)pivot.y));
        //Left
        tiles.Add(map.GetTile((int)pivot.x, (int)pivot.y + 1));
        //Right
        tiles.Add(map.GetTile((int)pivot.x, (int)pivot.y - 1));
        // Holds the playing id from PostEvent, so the sound is posted once per call on the first
        // tile watered. A zero id lets a later tile try again.
        uint musicPlaying = 0;
        foreach (Tile t in tiles)
        {
            // The implicit bool test skips neighbours that GetTile did not return as live tiles.
            if (t && !t.GetExhausted())
            {
                t.SetWatered(true);
                VfxManager.PlayParticleEffect("Water", t.coordinates, false);
                if (musicPlaying == 0)
                {
                    musicPlaying = AkSoundEngine.PostEvent("Play_OneWater", tile.gameObject);
                }
            }
        }
    }

    private void WaterDiagonal(Tile tile)
    {
        Vector2 pivot = (Vector2)tile.GetPivot();
        TileMap map = GameObject.Find("GameManager").GetComponent<GameManager>().GetTileMap();
        List<Tile> tiles = new List<Tile>();
        //Top Left
        tiles.Add(map.GetTile((int)pivot.x - 1, (int)pivot.y + 1));
        //Top Right
        tiles.Add(map.GetTile((int)pivot.x + 1, (int)pivot.y + 1));
        //Bottem Left
        tiles.Add(map.GetTile((int)pivot.x - 1, (int)pivot.y - 1));
        //Bottem Right
        tiles.Add(map.GetTile((int)pivot.x + 1, (int)pivot.y - 1));
        uint musicPlaying = 0;
        foreach (Tile t in tiles)
        {
            if (t)
            {
                // On an exhausted diagonal tile, any plant there is removed. Otherwise the plant's
                // whole footprint is watered and its OnWater runs, so a neighbour with
                // WaterDiagonal in its onWaterBehavior spreads the effect further.
                if (t.GetExhausted())
                {
                    if (t.GetOccupyingPlant())
                    {
                        t.SetOccupyingPlant(null, true);
                    }
                }
                else
                {
                    List<Tile> soilTiles = new List<Tile>();
                    // The tile found at the neighbour's pivot supplies every tile it covers. If
                    // there is none, only the neighbour itself is watered.
                    Tile soilingTile = map.GetTile((Vector2)t.GetPivot());
                    if (soilingTile)
                    {
                        soilTiles = soilingTile.GetAllTiles();
                    }
                    else
                    {
                        soilTiles.Add(t);
                    }
                    foreach (Tile soilTile in soilTiles)
                    {
                        soilTile.SetWatered(true);
                        if (soilTile.GetOccupyingPlant())
                        {
                            soilTile.GetOccupyingPlant().OnWater(soilTile);
                        }
                    }
                }
                // The effect and sound play for every existing diagonal tile, exhausted or not.
                VfxManager.PlayParticleEffect("Water", t.coordinates, false);
                if(musicPlaying == 0)
                {
                    musicPlaying = AkSoundEngine.PostEvent("Play_OneWater", tile.gameObject);
                }
            }
        }
    }

    private void Plant(Tile tile)
    {
        if (!tile.GetExhausted())
        {
            tile.SetOccupyingPlant(this, true);
        }
    }

    private void PlantAdjacent(Tile tile)
    {
        Vector2 pivot = (Vector2)tile.GetPivot();
        TileMap map = GameObject.Find("GameManager").GetComponent<GameManager>().GetTileMap();
        List<Tile> tiles = new List<Tile>();
        //Top
        tiles.Add(map.GetTile((int)pivot.x + 1, (int)pivot.y));
        //Bottom
        tiles.Add(map.GetTile((int)pivot.x - 1, (int)pivot.y));
        //Left
        tiles.Add(map.GetTile((int)pivot.x, (int)pivot.y + 1));
        //Right
        tiles.Add(map.GetTile((int)pivot.x, (int)pivot.y - 1));
        foreach (Tile t in tiles)
        {
            // Only empty, non-exhausted neighbours receive a copy of this crop.
            if (t && t.GetOccupyingPlant() == null && !t.GetExhausted())
            {
                t.SetOccupyingPlant(this, true);
            }
        }
    }

    private void Harvest(Tile tile)
    {
        tile.Harvest(false);
    }

    private void IncreaseStage(Tile tile)
    {
        // The stage is capped at the current occupant's NumDays, not this crop's. With NumDays 3,
        // stage 2 becomes 3, and stage 3 stays 3.
        int newStage = tile.GetStage() + 1;
        Crop crop = tile.GetOccupyingPlant();
        if (crop && crop.NumDays >= newStage)
        {
            tile.SetStage(newStage);
        }
    }

    [SerializeField]
    private List<CropBehavior> onPlantBehavior = new List<CropBehavior>();
    [SerializeField]
    private List<CropBehavior> onWaterBehavior = new List<CropBehavior>();
    [SerializeField]
    private List<CropBehavior> onShovelBehavior = new List<CropBehavior>();
    [SerializeField]
    private List<CropBehavior> onRestOfDayBehavior = new List<CropBehavior>();
    [SerializeField]
    private List<CropBehavior> onNextDayStartBehavior = new List<CropBehavior>();
    [SerializeField]
    private List<CropBehavior> onNextDayEndBehavior = new List<CropBehavior>();
    [SerializeField]
    private List<CropBehavior> onHarvestBehavior = new List<CropBehavior>();

    /// <summary>
    /// Unity stores enum fields by integer value, so reordering these members changes what the
    /// saved behavior lists mean.
    /// </summary>
    enum CropBehavior
    {
        Exhaust,
        Water,
        WaterAdjacent,
        WaterDiagonal,
        Plant,
        PlantAdjacent,
        Harvest,
        IncreaseStage
    }
}


[System.Serializable]
public struct Seed
{
    public Crop crop;
    public int count;

    /// <summary>
    /// Chaining to the default constructor zeroes all fields before they are assigned.
    /// </summary>
    public Seed(Crop crop, int count) : this()
    {
        this.crop = crop;
        this.count = count;
    }
}
