/*
 * Exercises the game's play rules as xUnit tests against a live run: crop checks, harvest effects,
 * watering, tool pickup, multi-tile corn, tile-map iteration, level completion, an editor field
 * and the next-day button. Each test opens a GameRun in a using block so it is disposed at the
 * end, then loads a level. It then either calls game objects directly through Seed and the static
 * GameRun helpers Tile, At and Find, or feeds the run a script of key, click, move, type and wait
 * commands. Assertions read shared state such as Game.water, Game.money and PlayerPrefs after each
 * step, so the order of steps matters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

// The rules that play rests on, in a level as the game sets it up.
public class RuleTests
{
    // the level's crop, as the inventory holds it
    private static Crop Seed(string cropName) => Inventory.seeds.First(seed => seed.crop.cropName == cropName).crop;

    [Fact]
    public void CropChecksFollowEachCropsRules()
    {
        using GameRun run = new GameRun(Unlocked);
        // The checks below depend on level 2's layout: wheat may be planted on (1,1) but not on
        // (0,0), and cactus the other way round.
        run.Level(2);
        Crop wheat = Seed("Wheat");
        Crop cactus = Seed("Cactus");
        Tile soil = Tile(1, 1);
        Tile exhausted = Tile(0, 0);
        Assert.True(wheat.CanPlant(soil));
        Assert.False(wheat.CanPlant(exhausted));
        Assert.False(cactus.CanPlant(soil));
        Assert.True(cactus.CanPlant(exhausted));
        Assert.True(wheat.CanWater(soil));
        Assert.False(wheat.CanWater(exhausted));
        Assert.False(cactus.CanWater(soil));
        // Unwatered soil stops wheat from growing but not cactus; watering at 33 then lets wheat
        // grow.
        Assert.False(wheat.CanGrow(soil));
        Assert.True(cactus.CanGrow(soil));
        soil.SetWatered(true);
        Assert.False(wheat.CanWater(soil));
        Assert.True(wheat.CanUnwater(soil));
        Assert.False(cactus.CanUnwater(soil));
        Assert.True(wheat.CanGrow(soil));
        // Wheat needs stage 2 before it can be harvested.
        Assert.False(wheat.CanHarvest(1));
        Assert.True(wheat.CanHarvest(2));
        Assert.False(CropCheck.CanHarvest(CanHarvestEnum.CantHarvest, wheat, 5));
        // Under the WaterShroom rule, the final flag decides the result: true refuses the harvest
        // and false allows it.
        Assert.False(CropCheck.CanHarvest(CanHarvestEnum.WaterShroom, wheat, 0, true));
        Assert.True(CropCheck.CanHarvest(CanHarvestEnum.WaterShroom, wheat, 0, false));
    }

    [Fact]
    public void HarvestBehavioursExhaustWaterOrSeedTheSoil()
    {
        using GameRun run = new GameRun(Unlocked);
        run.Level(2);
        Tile(1, 1).SetOccupyingPlant(Seed("Corn"));
        Tile(1, 1).SetStage(3);
        // Corn harvested at stage 3 yields 6 and leaves its soil exhausted.
        Assert.Equal(6, Tile(1, 1).Harvest());
        Assert.True(Tile(1, 1).GetExhausted());

        Tile(0, 0).SetOccupyingPlant(Seed("Cactus"));
        Tile(0, 0).SetStage(2);
        Tile(0, 0).Harvest();
        // Harvesting the cactus waters the orthogonal neighbours of (0,0).
        Assert.True(Tile(1, 0).GetWatered());
        Assert.True(Tile(0, 1).GetWatered());

        // Level 2 already has a plant on (3,3); harvesting it empties that tile and puts wheat on
        // (2,3) and (3,2).
        Tile(3, 3).SetStage(2);
        Tile(3, 3).Harvest();
        Assert.Null(Tile(3, 3).GetOccupyingPlant());
        Assert.Equal("Wheat", Tile(2, 3).GetOccupyingPlant().cropName);
        Assert.Equal("Wheat", Tile(3, 2).GetOccupyingPlant().cropName);

        // Calling OnHarvest directly, without a real harvest, still seeds wheat on the tile it is
        // given.
        Seed("Wheat").OnHarvest(Tile(2, 2));
        Assert.Equal("Wheat", Tile(2, 2).GetOccupyingPlant().cropName);
    }

    [Fact]
    public void ChiliAndHydroShroomWaterAndGrowAsTheyAct()
    {
        using GameRun run = new GameRun(Unlocked);
        // With seed 2 held over (1,1), the tile (2,2) is tinted to a red channel of 1.25, while
        // (1,2) keeps 1.
        run.Level(3).Type($"key 2\nmove {At(1, 1)}");
        Assert.Equal(1.25f, Tile(2, 2).GetComponent<Renderer>().material.color.r);
        Assert.Equal(1f, Tile(1, 2).GetComponent<Renderer>().material.color.r);
        run.Type($"click {At(3, 3)}\nkey 1\nclick {At(1, 0)}");
        Assert.True(Tile(1, 0).GetWatered());

        // Acting with e on (3,3) clears (4,4) and waters (2,4) and (4,2), leaving 4 water.
        run.Type($"key e\nclick {At(3, 3)}");
        Assert.Null(Tile(4, 4).GetOccupyingPlant());
        Assert.True(Tile(2, 4).GetWatered());
        Assert.True(Tile(4, 2).GetWatered());
        Assert.Equal(4, Game.water);

        // After this click at these screen coordinates and three seconds, the crop on (1,0) is at
        // stage 2 and (3,3) is empty.
        run.Type("click 1760 1010\nwait 3");
        Assert.Equal(2, Tile(1, 0).GetStage());
        Assert.Null(Tile(3, 3).GetOccupyingPlant());
    }

    [Fact]
    public void ToolsTurnedOffByTheLevelCannotBePickedUp()
    {
        using GameRun run = new GameRun(Unlocked);
        // In level 3 the click at 1690 140 picks nothing up, and the LittleShovel icon is drawn
        // half-transparent black.
        run.Level(3).Type("key q\nclick 1690 140");
        Assert.Null(Inventory.heldObject);
        Assert.Equal(new Color(0, 0, 0, 0.5f), Find<Image>("LittleShovel").color);
        run.Type("click 1830 140");
        Assert.Equal("WateringCan", Inventory.heldObject.name);
    }

    [Fact]
    public void CornCoversItsExtraTileFromItsPivotAndRefusesWhereItCannotFit()
    {
        using GameRun run = new GameRun(Unlocked);
        run.Level(2);
        Crop corn = Seed("Corn");
        // Neither (2,3) nor (0,2) has room for corn's extra tile.
        Assert.False(Tile(2, 3).IsAvailable(corn));
        Assert.False(Tile(0, 2).IsAvailable(corn));
        Assert.True(Tile(1, 1).SetOccupyingPlant(corn));
        Assert.Equal("Corn", Tile(1, 1).GetOccupyingPlant().cropName);
        // The extra tile at (1,2) holds no plant itself; GetPivotTile maps it back to (1,1), and
        // it refuses other crops.
        Assert.Null(Tile(1, 2).GetOccupyingPlant());
        Assert.Same(Tile(1, 1), Game.GetTileMap().GetPivotTile(Tile(1, 2)));
        Assert.False(Tile(1, 2).SetOccupyingPlant(Seed("Wheat")));
        Assert.False(Tile(1, 0).IsAvailable(corn));

        // Pressing r before the click turns corn so its extra tile is (3,1), and one of two corn
        // seeds is used.
        run.Type($"key 2\nkey r\nclick {At(2, 1)}");
        Assert.Same(Tile(2, 1), Game.GetTileMap().GetPivotTile(Tile(3, 1)));
        Assert.Equal("1/2", SeedCount(1));
        // Rotating from South gives West.
        corn.rotation = Crop.Rotation.South;
        run.Type("key r");
        Assert.Equal(Crop.Rotation.West, corn.rotation);
        // Clearing the pivot frees its extra tile too.
        Tile(1, 1).SetOccupyingPlant(null);
        Assert.True(Tile(1, 2).IsAvailable());
    }

    [Fact]
    public void WaterTileSpendsAndGivesBackWaterWithinTheCropsRules()
    {
        using GameRun run = new GameRun(Unlocked);
        run.Level(2);
        // Watering costs one of the 6 water, and unwatering gives it back.
        Assert.True(Game.WaterTile(Tile(1, 1).gameObject));
        Assert.True(Tile(1, 1).GetWatered());
        Assert.Equal(5, Game.water);
        Assert.True(Game.WaterTile(Tile(1, 1).gameObject, false));
        Assert.False(Tile(1, 1).GetWatered());
        Assert.Equal(6, Game.water);

        Tile(0, 0).SetOccupyingPlant(Seed("Cactus"));
        // Watering a tile that holds a cactus is refused.
        Assert.False(Game.WaterTile(Tile(0, 0).gameObject));

        // planting on wet soil gives its water back, and waters the crop's tiles for one
        Game.WaterTile(Tile(2, 1).gameObject);
        Game.WaterTile(Tile(2, 2).gameObject);
        Tile(2, 1).SetOccupyingPlant(Seed("Corn"));
        // Two waterings take 6 down to 4; planting corn over the wet tiles brings it back to 5.
        Assert.Equal(5, Game.water);
        Assert.True(Tile(2, 2).GetWatered());

        Game.water = 0;
        // With no water left, watering is refused.
        Assert.False(Game.WaterTile(Tile(1, 2).gameObject));
    }

    [Fact]
    public void TileMapIteratesEveryTileRowByRowAndKeepsToItsBounds()
    {
        using GameRun run = new GameRun(Unlocked);
        run.Level(2);
        TileMap map = Game.GetTileMap();
        List<Vector2Int> seen = new List<Vector2Int>();
        // The iterator is used like a C++ one: begin, compare with end, ++ and get.
        for (TileMap.iterator i = map.begin(); i != map.end(); ++i)
        {
            seen.Add(i.get().coordinates);
        }
        // Level 2 is 4 by 4; index 1 is (1,0) and index 4 is (0,1), so x advances first within
        // each row.
        Assert.Equal(16, seen.Count);
        Assert.Equal(new Vector2Int(1, 0), seen[1]);
        Assert.Equal(new Vector2Int(0, 1), seen[4]);
        // Coordinates outside 0..3 on either axis give null, in both the int and the Vector2
        // overload.
        Assert.Null(map.GetTile(4, 0));
        Assert.Null(map.GetTile(-1, 2));
        Assert.Null(map.GetTile(new Vector2(0, 4)));
        Assert.Same(Tile(2, 3), map.GetTile(new Vector2(2, 3)));
        // An iterator over null equals end.
        Assert.True(new TileMap.iterator(null) == map.end());
    }

    [Fact]
    public void LevelCompleteSavesTheBestScoreWithItsStars()
    {
        using GameRun run = new GameRun();
        run.Level(1);
        // With 3 money the completed level counts as a loss: no stars, no next level and no
        // unlock.
        Game.money = 3;
        Game.LevelCompletePopup.SetActive(true);
        run.Type("wait 0.1");
        Assert.Contains("state GameStates = Lose", run.Output);
        Assert.False(Game.NextLevel.interactable);
        Assert.Equal(0, PlayerPrefs.GetInt("Level_001Stars"));
        Assert.False(PlayerPrefs.HasKey("UnlockedLevel_002"));
        List<int> stars = new List<int>();
        // Each wait lets the popup re-score: 4, 7 and 10 give 1, 2 and 3 stars, and a later 5
        // keeps 3 stars and the best score of 10.
        foreach (int money in new[] { 4, 7, 10, 5 })
        {
            Game.money = money;
            run.Type("wait 0.1");
            stars.Add(PlayerPrefs.GetInt("Level_001Stars"));
        }
        Assert.Equal(new[] { 1, 2, 3, 3 }, stars);
        Assert.Equal(10, PlayerPrefs.GetInt("Level_001Score"));
        Assert.True(PlayerPrefs.HasKey("UnlockedLevel_002"));
    }

    [Fact]
    public void AnEmptyEditorFieldTakesItsLowerBound()
    {
        using GameRun run = new GameRun();
        // Leaving MapSize empty in the editor sets it to its lower bound of 1.
        run.Type("key space\nclick 960 500\nwait 0.1\ntype MapSize");
        Assert.Equal("1", Find<TMPro.TMP_InputField>("MapSize").text);
    }

    [Fact]
    public void NextDayButtonLooksReadyOnlyWhenNoMoveIsLeft()
    {
        using GameRun run = new GameRun();
        // on a board taller than it is wide
        Find<GameStateManager>("GameStateManager").levelList.levels[0].mapSize = new Vector2Int(2, 3);
        run.Level(1);
        Image button = Find<Image>("NextDayButton");
        Assert.Equal("NextDay", button.sprite.name);
        // With no water and nothing to harvest, the button shows the ready sprite.
        Game.water = 0;
        run.Type("wait 0.1");
        Assert.Equal("NextDayReady", button.sprite.name);
        // A wheat crop at stage 2 can be harvested, so a move remains and the plain sprite
        // returns.
        Tile(0, 0).SetOccupyingPlant(Seed("Wheat"));
        Tile(0, 0).SetStage(2);
        run.Type("wait 0.1");
        Assert.Equal("NextDay", button.sprite.name);
    }
}
