using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

// One test for each part of the game, played through its scenes with typed commands.
public class PlayTests
{
    [Fact]
    public void StartResetsAnOldSaveAndLoadsTheSplash()
    {
        using GameRun run = new GameRun("SaveVersion=0\nLevel_001Score=9\n");
        run.Type("wait 0.1");
        Assert.False(PlayerPrefs.HasKey("Level_001Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("SaveVersion"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevel_001"));
        Assert.Equal("Splash", Player.scene);
        Assert.Contains("[wwise] Start_Music on AudioManager", run.Output);
        Assert.Contains("[wwise] Play_Ambience on AudioManager", run.Output);
        Assert.NotNull(GameObject.Find("DebugManager"));
    }

    [Fact]
    public void SplashFadesEachLogoInTurnThenOpensTheMainMenu()
    {
        using GameRun run = new GameRun();
        run.Type("wait 1");
        Assert.True(Find<CanvasRenderer>("MireRelLogo").GetAlpha() > 0.5f);
        Assert.Equal(0, Find<CanvasRenderer>("WwiseLogo").GetAlpha());
        run.Type("wait 2");
        Assert.Equal(0, Find<CanvasRenderer>("MireRelLogo").GetAlpha());
        Assert.True(Find<CanvasRenderer>("WwiseLogo").GetAlpha() > 0.5f);
        run.Type("wait 4");
        Assert.Equal("MainMenu", Player.scene);
        Assert.Contains("Play_MireRel", run.Output);
        Assert.Contains("Play_Wwise", run.Output);
        Assert.Contains("Play_Turnip", run.Output);
    }

    [Fact]
    public void MainMenuOpensEachPartAndAsksBeforeQuitting()
    {
        using GameRun run = new GameRun();
        run.Type("key space\nclick 960 300");
        Assert.True(GameObject.Find("QuitPopup").activeSelf);
        run.Type("click 1100 480\nclick 960 600\nwait 0.1");
        Assert.Equal("LevelSelect", Player.scene);
        run.Type("click 160 80\nclick 960 500\nwait 0.1");
        Assert.Equal("Editor", Player.scene);
        run.Type("click 1760 100\nclick 960 400\nwait 1");
        Assert.Equal("Credits", Player.scene);
        run.Type("key enter\nclick 960 700\nwait 0.1");
        Assert.Equal("Level_001", Game.level.name);

        using GameRun quit = new GameRun();
        quit.Type("key space\nclick 960 300\nclick 820 480");
        Assert.False(Player.running);
    }

    [Fact]
    public void LevelSelectShowsStarsAndLocksAndFadesIntoAnUnlockedLevel()
    {
        using GameRun run = new GameRun("SaveVersion=1\nUnlockedLevel_002=1\nLevel_001Stars=2\n");
        run.Type("key space\nclick 960 600\nkey esc\nwait 0.1");
        Assert.Equal("MainMenu", Player.scene);
        run.Type("click 960 600\nwait 0.1");
        GameObject first = GameObject.Find("LevelButton1");
        Assert.Equal("1", first.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Equal(new[] { "FullStar", "FullStar", "EmptyStar" }, first.GetComponent<LevelSelectStars>().Stars.Select(star => star.texture.name));
        Assert.False(Find<Button>("LevelButton3").interactable);
        run.Type("click 1106 843\nwait 0.1\nclick 814 843\nwait 0.3");
        Assert.Equal("LevelSelect", Player.scene);
        Assert.True(Find<GameStateManager>("GameStateManager").fadeImage.alpha > 0.5f);
        run.Type("wait 2");
        Assert.Equal("Level_002", Game.level.name);
    }

    [Fact]
    public void LevelSetsUpItsBoardToolsSeedsAndCounters()
    {
        using GameRun run = new GameRun(Unlocked);
        run.Level(2);
        Assert.Equal(16, GameObject.FindGameObjectsWithTag("SoilTile").Length);
        Assert.True(Tile(3, 0).GetExhausted());
        Assert.Equal("Wheat", Tile(3, 3).GetOccupyingPlant().cropName);
        Assert.True(Tile(3, 3).transform.GetChild(0).Find("Wheat(Stage2)").gameObject.activeSelf);
        Assert.Equal(5.3f, Camera.main.orthographicSize, 3);
        Assert.Equal(0.6f, GameObject.Find("Grass").transform.localScale.x, 3);
        Assert.True(Inventory.tools.All(tool => tool.Enabled()));
        Transform menu = GameObject.Find("SeedMenu").transform;
        Assert.Equal(new[] { "WheatIcon", "CornIcon", "CactusIcon" }, Enumerable.Range(0, 3).Select(i => menu.GetChild(i).GetChild(0).GetComponent<Image>().sprite.name));
        Assert.False(menu.GetChild(0).Find("Count").GetComponent<Image>().enabled);
        Assert.Equal("2/2", menu.GetChild(1).Find("Count").GetComponentInChildren<TextMeshProUGUI>().text);
        run.Type("move 100 120");
        Assert.Equal("Corn", menu.GetChild(1).Find("Information").Find("SeedName").GetComponent<TMP_Text>().text);
        Assert.Equal("Day 1/4", Text("DayCounter"));
        Assert.Equal("$0", Text("Money"));
        Assert.Equal(6, Find<Slider>("WaterMeter").value, 2);
    }

    [Fact]
    public void SeedsArePickedPlantedCountedAndPutAway()
    {
        using GameRun run = new GameRun();
        run.Level(1).Type($"click 100 190\nclick {At(0, 0)}");
        Assert.Equal("Wheat", Tile(0, 0).GetOccupyingPlant().cropName);
        Assert.Equal("3/4", SeedCount(0));
        run.Type("wait 0.1");
        Assert.Equal(255, GameObject.Find("WheatSeeds").transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color.r);
        run.Type("rclick");
        Assert.Null(Inventory.heldObject);
        run.Type($"key 1\nclick {At(1, 0)}\nclick {At(2, 0)}\nclick {At(0, 1)}");
        Assert.Equal("0/4", SeedCount(0));
        Assert.Null(Inventory.heldObject);
    }

    [Fact]
    public void WateringCanWatersATileAndItsGhostShowsTheCost()
    {
        using GameRun run = new GameRun();
        run.Level(1).Type($"key e\nmove {At(1, 1)}\nwait 1");
        Assert.Equal(3, Game.potentialWater);
        Assert.Equal(3, Find<Slider>("WaterMeter").value, 2);
        run.Type($"click {At(1, 1)}\nclick {At(1, 1)}");
        Assert.True(Tile(1, 1).GetWatered());
        Assert.Equal("WetSoil (Instance)", Tile(1, 1).GetComponent<Renderer>().material.name);
        Assert.Equal(3, Game.water);
        Assert.Contains("Play_Watering", run.Output);
    }

    [Fact]
    public void ShovelDigsUpACropAndGivesBackItsSeedAndWater()
    {
        using GameRun run = new GameRun();
        run.Level(1).Type($"key 1\nclick {At(0, 0)}\nkey e\nclick {At(0, 0)}\nkey q\nclick {At(0, 0)}");
        Assert.Null(Tile(0, 0).GetOccupyingPlant());
        Assert.False(Tile(0, 0).GetWatered());
        Assert.Equal(4, Game.water);
        Assert.Equal("4/4", SeedCount(0));
        Assert.Contains("Play_Dig_Both", run.Output);
    }

    [Fact]
    public void NextDayGrowsWateredCropsDriesTheSoilAndLocksTheControls()
    {
        using GameRun run = new GameRun();
        run.Level(1).Type($"key 1\nclick {At(0, 0)}\nclick {At(1, 0)}\nkey e\nclick {At(0, 0)}\nclick 1760 1010");
        Assert.False(Game.NextDayButton.interactable);
        run.Type("wait 3");
        Assert.Equal(1, Tile(0, 0).GetStage());
        Assert.Equal(0, Tile(1, 0).GetStage());
        Assert.False(Tile(0, 0).GetWatered());
        Assert.Equal("Day 2/3", Text("DayCounter"));
        Assert.True(Game.NextDayButton.interactable);

        // a sun without its cycle image
        GameObject.FindWithTag("Sun").GetComponent<NextDaySunCycle>().SunCycleImage = null;
        run.Type("click 1760 1010\nwait 3");
        Assert.Equal("Day 3/3", Text("DayCounter"));
        Assert.True(Game.NextDayButton.interactable);
    }

    [Fact]
    public void HarvestingAReadyCropFliesItsCoinsToTheMoney()
    {
        using GameRun run = new GameRun(Unlocked);
        run.Level(3).Type($"click {At(4, 4)}");
        Assert.Null(Tile(4, 4).GetOccupyingPlant());
        Assert.NotNull(GameObject.Find("Smoke(Clone)"));
        run.Type("wait 1.5");
        Assert.Equal("$4", Text("Money"));
    }

    [Fact]
    public void FinalDayHarvestsAllAndSavesScoreStarsAndTheNextLevel()
    {
        using GameRun run = new GameRun();
        run.WinFirstLevel().Type("wait 2");
        Assert.True(GameObject.Find("LevelCompletePopup").activeSelf);
        Assert.Equal("Money Earned: 8", Text("MoneyEarned"));
        Assert.Equal(new[] { "FullStar", "FullStar", "EmptyStar" }, Game.LevelCompletePopup.GetComponent<GameOverPopup>().Stars.Select(star => star.GetComponent<Image>().sprite.name));
        Assert.Equal(8, PlayerPrefs.GetInt("Level_001Score"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level_001Stars"));
        Assert.True(PlayerPrefs.HasKey("UnlockedLevel_002"));
        Assert.DoesNotContain("Exception", run.Output);
    }

    [Fact]
    public void FinalDayBelowQuotaLosesOnTheCompletePopupOrFailsWithNothingToHarvest()
    {
        using GameRun harvest = new GameRun();
        harvest.GrowFirstLevel(1);
        Assert.Equal(2, Game.money);
        Assert.True(GameObject.Find("LevelCompletePopup").activeSelf);
        Assert.Contains("state GameStates = Lose", harvest.Output);

        using GameRun run = new GameRun();
        run.Level(1).Type("click 1760 1010\nwait 3\nclick 1760 1010\nwait 3\nclick 1760 1010\nwait 0.1");
        Assert.True(GameObject.Find("LevelFailedPopup").activeSelf);
        Assert.Null(GameObject.Find("LevelCompletePopup"));
        run.Type("click 960 340\nwait 5");
        Assert.Equal("Day 1/3", Text("DayCounter"));
        Assert.Contains("Play_PopupOut on RetryFail", run.Output);
    }

    [Fact]
    public void NextLevelLeadsOnAndTheLastLevelToTheCredits()
    {
        using GameRun run = new GameRun();
        run.WinFirstLevel().Type("click 1080 340\nwait 2.5");
        Assert.Equal("Level", Player.scene);
        Assert.Equal(1, Find<GameStateManager>("GameStateManager").currentLevelNumber);
        run.Type("wait 3");
        Assert.Equal("Level_002", Game.level.name);
        run.Type("key `\nkey n\nwait 3\nkey n\nwait 3");
        Assert.Equal("Credits", Player.scene);
    }

    [Fact]
    public void EscapeInALevelAsksBeforeLeavingOrQuitting()
    {
        using GameRun run = new GameRun();
        run.Level(1).Type("key esc");
        Assert.True(GameObject.Find("QuitConfirmationPopup").activeSelf);
        run.Type("click 960 600");
        Assert.Equal("Level", Player.scene);
        run.Type("click 820 480\nwait 0.1");
        Assert.Equal("MainMenu", Player.scene);
        run.Type("click 960 700\nwait 0.1\nkey esc\nclick 960 500");
        Assert.False(Player.running);
    }

    [Fact]
    public void CreditsScrollAndASkipOrTheEndOpensTheMainMenu()
    {
        using GameRun run = new GameRun();
        run.Type("key space\nclick 960 400\nwait 2");
        float start = GameObject.Find("CreditsText").transform.position.y;
        run.Type("key a");
        Assert.True(GameObject.Find("CreditsText").transform.position.y > start);
        Assert.NotNull(GameObject.Find("PressEnterToSkip"));
        run.Type("key enter\nwait 0.1");
        Assert.Equal("MainMenu", Player.scene);
        run.Type("click 960 400\nwait 59");
        Assert.Equal("MainMenu", Player.scene);
    }

    [Fact]
    public void EditorHoldsItsFieldsToBoundsRebuildsSavesAndTests()
    {
        using GameRun run = new GameRun();
        run.Type("key space\nclick 960 500\nwait 0.1\ntype MapSize 12\ntype MaxDays 0\ntype MaxWater 7");
        Assert.Equal("9", Find<TMP_InputField>("MapSize").text);
        Assert.Equal("1", Find<TMP_InputField>("MaxDays").text);
        run.Type("click 620 900\nclick 620 800\nclick 620 700\nwait 0.1");
        Assert.Equal(81, GameObject.FindGameObjectsWithTag("SoilTile").Length);
        run.Type("click 620 900\nwait 0.1");
        Assert.Equal(8, Camera.main.orthographicSize, 3);
        Assert.Equal("X 9", Text("MapSizeY"));
        run.Type("click 1760 300\nclick 1760 200\nwait 0.1");
        Assert.Equal("EditorLevel", Player.scene);
        Assert.Equal(81, GameObject.FindGameObjectsWithTag("SoilTile").Length);
        Assert.Equal("Day 1/1", Text("DayCounter"));
        Assert.Equal(7, Game.water);
    }

    [Fact]
    public void CheatsChangeMoneyWaterDaysAndLevelsAndResetTheSave()
    {
        using GameRun run = new GameRun();
        run.Level(1).Type("key c +");
        Assert.Equal(0, Game.money);
        run.Type("key `\nkey c +\nkey c +\nkey c -\nkey w -\nkey d +");
        Assert.Equal("Cheats Enabled", Text("Text"));
        Assert.Equal(1, Game.money);
        Assert.Equal(3, Game.water);
        Assert.Equal("Day 1/4", Text("DayCounter"));
        run.Type("key m\nwait 3");
        Assert.Equal(0, Game.money);
        run.Type("key n\nwait 3");
        Assert.Equal("Level_002", Game.level.name);
        run.Type("key b\nwait 3\nkey b\nwait 3");
        Assert.Equal("Level_001", Game.level.name);
        Assert.Equal(0, Find<GameStateManager>("GameStateManager").fadeImage.alpha, 2);
        PlayerPrefs.SetInt("Level_001Score", 5);
        run.Type("key l\nwait 0.1");
        Assert.Equal("MainMenu", Player.scene);
        Assert.False(PlayerPrefs.HasKey("Level_001Score"));
        Assert.True(PlayerPrefs.HasKey("UnlockedLevel_001"));
    }

    [Fact]
    public void SoundFollowsTheGameAndItsEffects()
    {
        using GameRun run = new GameRun();
        run.WinFirstLevel().Type("wait 2");
        string[] expected =
        {
            "state GameStates = Menu", "Play_ButtonHover on Play", "Play_ButtonPress on Play", "state AmbienceStates = Level",
            "state GameStates = LM", "Play_PlantingSmall on Tile(Clone)", "Play_WaterCanPickup", "Play_Watering on WateringCan",
            "Play_NewDay", "Play_CropPop", "Play_Harvest", "Play_Coins", "state GameStates = Win", "Play_Star1", "Play_Star2"
        };
        Assert.All(expected, sound => Assert.Contains("[wwise] " + sound, run.Output));

        using GameRun oneTrack = new GameRun();
        Find<AudioManager>("AudioManager").numberOfLevelTracks = 1;
        Assert.True(System.Threading.Tasks.Task.Run(() => oneTrack.Level(1)).Wait(10000));
        Assert.Contains("[wwise] state GameStates = LM1", oneTrack.Output);
    }

    [Fact]
    public void WhatThePointerIsOverIsHighlighted()
    {
        using GameRun run = new GameRun(Unlocked);
        run.Level(2).Type($"move {At(1, 1)}");
        Assert.Equal(1.25f, Tile(1, 1).GetComponent<Renderer>().material.color.r);
        run.Type("move 1690 140");
        Assert.Equal(1f, Tile(1, 1).GetComponent<Renderer>().material.color.r);
        Assert.Equal(0.75f, Find<Image>("LittleShovel").color.r);
        run.Type($"key 2\nmove {At(1, 1)}");
        Assert.Equal(1.25f, Tile(1, 2).GetComponent<Renderer>().material.color.r);
        run.Type("key r");
        Assert.Equal(1f, Tile(1, 2).GetComponent<Renderer>().material.color.r);
        Assert.Equal(1.25f, Tile(2, 1).GetComponent<Renderer>().material.color.r);
    }
}
