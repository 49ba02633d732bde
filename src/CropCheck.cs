/*
 * Holds static rule sets. Each public dispatcher maps an enum value chosen on a Crop to one
 * predicate, and any value not listed falls to the Default rule. The answers depend only on the
 * tile's exhausted and watered flags, the growth stage, NumDays and who is harvesting.
 */
using UnityEngine;

public class CropCheck
{
    public static bool CanPlant(CanPlantEnum enumVal, Crop crop, Tile tile)
    {
        switch (enumVal)
        {
            case CanPlantEnum.Cactus:
                return CanPlantCactus(crop, tile);
            default:
                return CanPlantDefault(crop, tile);
        }
    }

    public static bool CanPlantDefault(Crop crop, Tile tile)
    {
        if (tile.GetExhausted())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The inverse of the default rule: cacti may only be planted on exhausted tiles.
    /// </summary>
    public static bool CanPlantCactus(Crop crop, Tile tile)
    {
        return tile.GetExhausted();
    }






    public static bool CanWater(CanWaterEnum enumVal, Crop crop, Tile tile)
    {
        switch (enumVal)
        {
            case CanWaterEnum.CantWater:
                return CantWater(crop, tile);
            default:
                return CanWaterDefault(crop, tile);
        }
    }

    /// <summary>
    /// A tile that is already watered or is exhausted refuses water, so watering is a one-time
    /// change until something unwaters it.
    /// </summary>
    public static bool CanWaterDefault(Crop crop, Tile tile)
    {
        if (tile.GetWatered())
        {
            return false;
        }

        if (tile.GetExhausted())
        {
            return false;
        }

        return true;
    }
    
    public static bool CantWater(Crop crop, Tile tile)
    {
        return false;
    }






    public static bool CanUnwater(CanUnwaterEnum enumVal, Crop crop, Tile tile)
    {
        switch (enumVal)
        {
            // CanUnwaterEnum's CantWater member selects CantUnwater, which always refuses.
            case CanUnwaterEnum.CantWater:
                return CantUnwater(crop, tile);
            default:
                return CanUnwaterDefault(crop, tile);
        }
    }

    public static bool CanUnwaterDefault(Crop crop, Tile tile)
    {
        return tile.GetWatered();
    }
    
    public static bool CantUnwater(Crop crop, Tile tile)
    {
        return false;
    }





    public static bool CanGrow(CanGrowEnum enumVal, Crop crop, Tile tile)
    {
        switch (enumVal)
        {
            case CanGrowEnum.Waterless:
                return Waterless(crop, tile);
            default:
                return CanGrowDefault(crop, tile);
        }
    }

    public static bool CanGrowDefault(Crop crop, Tile tile)
    {
        return tile.GetWatered();
    }

    /// <summary>
    /// Waterless crops grow every time, ignoring the watered flag.
    /// </summary>
    public static bool Waterless(Crop crop, Tile tile)
    {
        return true;
    }







    public static bool CanHarvest(CanHarvestEnum enumVal, Crop crop, int stage, bool playerHarvesting = true)
    {
        switch (enumVal)
        {
            case CanHarvestEnum.CantHarvest:
                return CantHarvest(crop, stage);
            case CanHarvestEnum.WaterShroom:
                return CanHarvestWaterShroom(crop, stage, playerHarvesting);
            default:
                return CanHarvestDefault(crop, stage);
        }
    }

    /// <summary>
    /// With NumDays 3, stages 3 and above are harvestable and stage 2 is not.
    /// </summary>
    public static bool CanHarvestDefault(Crop crop, int stage)
    {
        return crop.NumDays <= stage;
    }

    public static bool CantHarvest(Crop crop, int stage)
    {
        return false;
    }

    /// <summary>
    /// Ignores the stage: a water shroom can never be harvested by the player, but always can be
    /// otherwise.
    /// </summary>
    public static bool CanHarvestWaterShroom(Crop crop, int stage, bool playerHarvesting)
    {
        if (playerHarvesting)
        {
            return false;
        }

        return true;
    }
}
