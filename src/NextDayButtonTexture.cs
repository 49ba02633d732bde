/*
 * Makes the next-day button stand out when the player has nothing useful left to do. Each frame,
 * Update calls PossibleMovesLeft. When it returns false, the button shows the ready sprite and
 * grows 1.13 times. PossibleMovesLeft scans every tile for a harvest, watering, planting or cactus
 * option. DetectCorn and DetectHydroshroom exclude tiles blocked by neighbouring plants.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NextDayButtonTexture : MonoBehaviour
{
    public Sprite defaultTexture;
    public Sprite defaultTextureGreyed;
    public Sprite readyTexture;
    public Sprite readyTextureGreyed;

    GameManager gameManager;
    Button button;
    Image image;

    private Vector3 StartingScale;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        button = gameObject.GetComponent<Button>();
        image = gameObject.GetComponent<Image>();
        // The original scale is stored so the enlarged state can always be undone exactly.
        StartingScale = gameObject.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if(!PossibleMovesLeft())
        {
            image.sprite = readyTexture;
            gameObject.transform.localScale = StartingScale * 1.13f;
        }
        else
        {
            image.sprite = defaultTexture;
            gameObject.transform.localScale = StartingScale;
        }
    }

    /// <summary>
    /// SpriteState is a struct, so it is copied, changed and assigned back; changing
    /// button.spriteState in place would not compile.
    /// </summary>
    void ChangeHighlightedSprite(Sprite sprite) 
    {
        SpriteState state = button.spriteState;
        state.highlightedSprite = sprite;
        button.spriteState = state;
    }

    bool PossibleMovesLeft()
    {
        //This is assuming that there are always plants you can buy
        bool noPlants = true;
        // These start true and are cleared by any tile that disproves them. They are only read
        // when the scan finds no move.
        bool noFarmableTiles = true;
        bool CactiInInventory = false;

        TileMap map = gameManager.GetTileMap();

        for(int row = 0; row < map.width; row ++)
        {
            for (int col = 0; col < map.height; col++)
            {
                Tile checkTile = map.GetTile(row, col);

                if(!(checkTile.GetExhausted()) && noFarmableTiles)
                {
                    noFarmableTiles = false;
                }
                if(checkTile.GetOccupyingPlant() != null && noPlants)
                {
                    noPlants = false;
                }
                // A plant ready to harvest is always a move, whatever the water supply.
                if(checkTile.GetOccupyingPlant() != null && checkTile.IsReadyToHarvest(true))
                {
                    return true;
                }
                if (!checkTile.GetExhausted() && checkTile.GetOccupyingPlant() != null && checkTile.GetWatered() == false && gameManager.water > 0)
                {
                    return true;
                }
                // An empty, unexhausted tile can be planted while water remains, unless a
                // neighbouring plant's extra tiles reach over it.
                if(!checkTile.GetExhausted() && checkTile.GetOccupyingPlant() == null && gameManager.water > 0 && !DetectCorn(map, checkTile, new Vector2Int(row, col)))
                {
                    return true;
                }
                if(checkTile.GetWatered() && checkTile.GetOccupyingPlant() == null && !DetectCorn(map, checkTile, new Vector2Int(row, col)))
                {
                    return true;
                }
                // The seed scan repeats for every tile. A cactus seed with a count other than zero
                // sets the flag, and the flag stays set.
                foreach(Seed s in gameManager.availableCrops)
                {
                    if(s.crop.CanPlantBehavior == CanPlantEnum.Cactus && s.count != 0)
                    {
                        CactiInInventory = true;
                        break;
                    }
                }
                // Cacti are the only option for exhausted empty tiles, unless a hydro shroom sits
                // on a diagonal neighbour.
                if(CactiInInventory && checkTile.GetExhausted() && checkTile.GetOccupyingPlant() == null && !DetectHydroshroom(map, checkTile, new Vector2Int(row, col)))
                {
                    return true;
                }
            }
        }

        //This should only be calcualted if there are no tiles to harvest or water
        if(gameManager.water <= 0)
        {
            // With no water left and no direct move found, the day is treated as finished.
            return false;
        }
        // With water left, an empty board or a board of only exhausted tiles still counts as
        // having moves.
        return (noPlants || noFarmableTiles);

    }

    /// <summary>
    /// Checks the four orthogonal neighbours. The neighbour at x + 1 matches when any of its
    /// plant's extra-tile offsets has x equal to 1. The other three check x = -1, y = 1 and y = -1
    /// in the same way. Only that one coordinate of each offset is compared.
    /// </summary>
    bool DetectCorn(TileMap tilemap, Tile tile, Vector2Int Coords)
    {
        if(Coords.x + 1 < tilemap.width)
        {
            Tile checkTile = tilemap.GetTile(Coords.x + 1, Coords.y);
            if(checkTile.GetOccupyingPlant() != null)
            {
                foreach(Vector2Int extraTiles in checkTile.GetOccupyingPlant().addlTiles)
                {
                    if(extraTiles.x == 1)
                    {
                        return true;
                    }
                }
            }
        }
        if(Coords.x - 1 >= 0)
        {
            Tile checkTile = tilemap.GetTile(Coords.x - 1, Coords.y);
            if(checkTile.GetOccupyingPlant() != null)
            {
                foreach(Vector2Int extraTiles in checkTile.GetOccupyingPlant().addlTiles)
                {
                    if(extraTiles.x == -1)
                    {
                        return true;
                    }
                }
            }
        }
        if(Coords.y + 1 < tilemap.height)
        {
            Tile checkTile = tilemap.GetTile(Coords.x, Coords.y + 1);
            if(checkTile.GetOccupyingPlant() != null)
            {
                foreach(Vector2Int extraTiles in checkTile.GetOccupyingPlant().addlTiles)
                {
                    if(extraTiles.y == 1)
                    {
                        return true;
                    }
                }
            }
        }
        if(Coords.y - 1 >= 0)
        {
            Tile checkTile = tilemap.GetTile(Coords.x, Coords.y - 1);
            if(checkTile.GetOccupyingPlant() != null)
            {
                foreach(Vector2Int extraTiles in checkTile.GetOccupyingPlant().addlTiles)
                {
                    if(extraTiles.y == -1)
                    {
                        return true;
                    }
                }
            }
        }

        return false;

    }
    
    /// <summary>
    /// Returns false at once if no available crop's name contains "Hydro Shroom". Otherwise it
    /// checks only the four diagonal neighbours, staying inside the map edges.
    /// </summary>
    bool DetectHydroshroom(TileMap tilemap, Tile tile, Vector2Int Coords)
    {
        bool containsHydroshroom = false;
        foreach (Seed s in gameManager.availableCrops)
        {
            if (s.crop.cropName.Contains("Hydro Shroom"))
            {
                containsHydroshroom = true;
                break;
            }
        }

        if(!containsHydroshroom)
        {
            return false;
        }

        if(Coords.x + 1 < tilemap.width && Coords.y + 1 < tilemap.height)
        {
            Tile checkTile = tilemap.GetTile(Coords.x + 1, Coords.y + 1);
            if(checkTile.GetOccupyingPlant() != null && checkTile.GetOccupyingPlant().cropName.Contains("Hydro Shroom"))
            {
                return true;
            }
        }
        if(Coords.x - 1 >= 0 && Coords.y + 1 < tilemap.height)
        {
            Tile checkTile = tilemap.GetTile(Coords.x - 1, Coords.y + 1);
            if(checkTile.GetOccupyingPlant() != null && checkTile.GetOccupyingPlant().cropName.Contains("Hydro Shroom"))
            {
                return true;
            }
        }
        if(Coords.x + 1 < tilemap.width && Coords.y - 1 >= 0)
        {
            Tile checkTile = tilemap.GetTile(Coords.x + 1, Coords.y - 1);
            if(checkTile.GetOccupyingPlant() != null && checkTile.GetOccupyingPlant().cropName.Contains("Hydro Shroom"))
            {
                return true;
            }
        }
        if(Coords.x - 1 >= 0 && Coords.y - 1 >= 0)
        {
            Tile checkTile = tilemap.GetTile(Coords.x - 1, Coords.y - 1);
            if(checkTile.GetOccupyingPlant() != null && checkTile.GetOccupyingPlant().cropName.Contains("Hydro Shroom"))
            {
                return true;
            }
        }

        return false;

    }
}
