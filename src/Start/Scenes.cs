/*
 * Builds every scene of the game out of plain objects: Register stores one builder per scene name
 * with Player, and each builder creates GameObjects, adds the game's scripts with AddComponent,
 * assigns their inspector fields and wires buttons to script methods as listeners. The private
 * helpers at the end build on one another, Make under Model and Ui, Ui under Picture and Text, and
 * Picture under the buttons, fields, logos and popups, so every UI element gets a RectTransform
 * placed in screen pixels. Private script fields are written by reflection through Set. The
 * GameAssets given to the constructor supply the level list, the editor's level and the crops that
 * the tile and seed objects are made from.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Builds each scene as the Unity editor had joined it: the objects, names, tags and children that
// the scripts look up, the inspector fields they read, and the listeners the inspector wired.
// UI objects are placed by their screen position in pixels, on a 1920x1080 screen.
public class Scenes
{
    private GameAssets assets;

    public Scenes(GameAssets assets)
    {
        this.assets = assets;
    }

    // by the names that GameStateManager loads
    public void Register()
    {
        Player.RegisterScene("First", First);
        Player.RegisterScene("Splash", Splash);
        Player.RegisterScene("MainMenu", MainMenu);
        Player.RegisterScene("LevelSelect", LevelSelect);
        Player.RegisterScene("Level", () => Level(null));
        Player.RegisterScene("EditorLevel", () => Level(assets.editorLevel));
        Player.RegisterScene("Editor", Editor);
        Player.RegisterScene("Credits", Credits);
    }

    // the managers that stay through every scene; GameStateManager then loads Splash
    public void First()
    {
        GameObject stateObject = Make("GameStateManager", null, "GameStateManager");
        GameStateManager stateManager = stateObject.AddComponent<GameStateManager>();
        // gameState is private in GameStateManager, so it is written through Set rather than
        // assigned.
        Set(stateManager, "gameState", GameStateManager.GameState.splash);
        stateManager.levelList = assets.levelList;
        // The fade overlay is a full-screen 1920x1080 child of the manager object, and alpha 0
        // leaves it fully transparent at the start.
        stateManager.fadeImage = Ui("FadeImage", stateObject, 960, 540, 1920, 1080).AddComponent<CanvasGroup>();
        stateManager.fadeImage.alpha = 0;

        Make("AudioManager", null, "AudioManager").AddComponent<AudioManager>().numberOfLevelTracks = 2;

        // The debug text is built once here as a prefab with its own Canvas: a 400x60 box near the
        // top (y 1000 of 1080, y counting up from the screen's bottom) holding an empty Text
        // child, and DebugManager receives that prefab.
        GameObject debugText = Ui("DebugText", null, 960, 1000, 400, 60);
        debugText.AddComponent<Canvas>();
        debugText.AddComponent<DebugText>();
        Text("Text", debugText, 960, 1000, "");
        Player.MakePrefab(debugText);

        DebugManager debugManager = Make("DebugManager").AddComponent<DebugManager>();
        debugManager.AllLevelsUnlocked = false;
        debugManager.AllowCheats = false;
        debugManager.DebugText = debugText;
    }

    public void Splash()
    {
        GameObject canvas = Canvas();
        SplashScreen splash = Make("SplashScreen").AddComponent<SplashScreen>();
        // All three logos share the screen centre and a 600x300 box, each with a sprite named
        // after it.
        splash.mireRelLogo = Logo("MireRelLogo", canvas);
        splash.wwiseLogo = Logo("WwiseLogo", canvas);
        splash.turnipLogo = Logo("TurnipLogo", canvas);
    }

    public void MainMenu()
    {
        GameObject canvas = Canvas();
        LoadScene load = canvas.AddComponent<LoadScene>();
        MakeButton("Play", canvas, 960, 700, "Play", load.LoadLevel);
        MakeButton("LevelSelect", canvas, 960, 600, "Level Select", load.LoadLevelSelect);
        MakeButton("Editor", canvas, 960, 500, "Level Editor", load.LoadEditor);
        MakeButton("Credits", canvas, 960, 400, "Credits", load.LoadCredits);
        // Quit gets no listener here because the popup it opens is only created on the next line;
        // the listener is added right after that.
        Button quit = MakeButton("Quit", canvas, 960, 300, "Quit", null);

        // The popup starts inactive (see Popup); its Quit and Back buttons are its children, side
        // by side at x 820 and 1100.
        QuitConfirmation quitPopup = Popup<QuitConfirmation>("QuitPopup", canvas);
        quit.onClick.AddListener(quitPopup.EnableMenu);
        MakeButton("QuitYes", quitPopup.gameObject, 820, 480, "Quit", quitPopup.QuitHit);
        MakeButton("QuitNo", quitPopup.gameObject, 1100, 480, "Back", quitPopup.DisableMenu);
    }

    public void LevelSelect()
    {
        GameObject canvas = Canvas();
        canvas.AddComponent<EscToMainMenu>();
        MakeButton("Back", canvas, 160, 80, "Back", canvas.AddComponent<LoadScene>().LoadMenu);

        // The level-button template has no parent and sits at 0,0, so the positions given to its
        // children below are at once their world and local offsets.
        GameObject template = Picture("LevelButton", null, 0, 0, 160, 110, "LevelButton").gameObject;
        template.AddComponent<Button>();
        template.AddComponent<ButtonSounds>();
        template.AddComponent<LevelSelectStars>().FullStar = new Texture2D { name = "FullStar" };
        for (int i = 1; i <= 3; i++)
        {
            // (i - 2) * 40 spreads the stars around the middle: i = 1, 2, 3 gives x -40, 0 and 40,
            // all 35 below the template's origin.
            Ui("Star" + i, template, (i - 2) * 40, -35, 36, 36).AddComponent<RawImage>().texture = new Texture2D { name = "EmptyStar" };
        }
        Text("Number", template, 0, 15, "", 160, 60);
        Player.MakePrefab(template);

        Ui("LevelGrid", canvas, 960, 580, 1200, 800).AddComponent<LevelSelectButtons>().LevelSelectButtonPrefab = template;
    }

    // the Level scene; EditorLevel is the same with the editor's level
    public void Level(Level level)
    {
        GameObject camera = MainCamera();

        // The camera looks straight down from y 10, and at its default orthographicSize of 5 maps
        // 108 pixels to a unit (1080 / 2 / 5), so it sees about 8.9 units either side of x 0; at x
        // -30 the effects manager, its coin and the seed holders below start well off screen.
        GameObject vfx = Make("VfxManager");
        vfx.transform.position = new Vector3(-30, -5, 0);
        vfx.AddComponent<VfxManager>();
        foreach (string effect in new[] { "Smoke", "Water", "Dirt", "Sparkles", "Glow" })
        {
            Make(effect, vfx).AddComponent<ParticleSystem>();
        }
        Model("Coin", vfx, vfx.transform.position, "Coin");

        // Tiles sit around y 0, so grass 0.6 below them and the sky box 20 below stay under the
        // board for the downward camera.
        GameObject grass = Model("Grass", null, new Vector3(0, -0.6f, 0), "Grass");
        Model("SkyBox", null, new Vector3(0, -20, 0), "SkyBox");
        NextDaySunCycle sunCycle = Make("Sun", null, "Sun").AddComponent<NextDaySunCycle>();

        GameManager gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.level = level;
        gameManager.TilePrefab = TilePrefab();
        gameManager.MainCamera = camera;
        gameManager.GrassObject = grass;

        // the seeds held over the board
        foreach (Crop crop in assets.crops.Values)
        {
            // One holder per crop, named after its cropName plus Seeds; the Seed model hangs under
            // a pivot child, and since Model is given the holder's own position it has no offset
            // from either.
            GameObject seeds = Make(crop.cropName + "Seeds");
            seeds.transform.position = new Vector3(-30, 1, 0);
            Model("Seed", Make("pivot", seeds), seeds.transform.position, crop.cropName + "Seeds");
            seeds.AddComponent<ChangeChildColor>();
            seeds.AddComponent<MakeTransparent>().alpha = 0.5f;
        }

        UIManager uiManager = Make("UIManager", null, "UIManager").AddComponent<UIManager>();
        uiManager.gameManager = gameManager;

        GameObject canvas = Canvas();
        uiManager.DayCounter = Text("DayCounter", canvas, 960, 1030, "").gameObject;
        uiManager.DayCounter.AddComponent<UIDayCounter>();
        Text("Money", canvas, 160, 1030, "").gameObject.AddComponent<UIMoneyCounter>();

        // The meter, its ghost image and the water text all cover the same 300x40 rectangle at
        // 200,960, the ghost carrying a Slider of its own apart from the meter's.
        GameObject meter = Picture("WaterMeter", canvas, 200, 960, 300, 40, "WaterMeter").gameObject;
        meter.AddComponent<Slider>();
        UIWaterMeter waterMeter = meter.AddComponent<UIWaterMeter>();
        waterMeter.ghostImage = Picture("GhostWater", meter, 200, 960, 300, 40, "GhostWater");
        waterMeter.ghostSlider = waterMeter.ghostImage.gameObject.AddComponent<Slider>();
        waterMeter.text = Text("WaterText", meter, 200, 960, "");
        waterMeter.gainWater = new Color(0.4f, 0.7f, 1f);
        waterMeter.loseWater = new Color(1f, 0.4f, 0.4f);

        GameObject sunImage = Ui("SunCycleImage", canvas, 1500, 1010, 200, 100);
        sunImage.AddComponent<RawImage>().texture = new Texture2D { name = "SunCycle" };
        sunCycle.SunCycleImage = sunImage;

        // NextDayButton gets no listener from MakeButton; GameManager holds the button, and its
        // texture script gets four sprites, default and ready, each also greyed.
        gameManager.NextDayButton = MakeButton("NextDayButton", canvas, 1760, 1010, "Next Day", null);
        NextDayButtonTexture nextDayTexture = gameManager.NextDayButton.gameObject.AddComponent<NextDayButtonTexture>();
        nextDayTexture.defaultTexture = new Sprite { name = "NextDay" };
        nextDayTexture.defaultTextureGreyed = new Sprite { name = "NextDayGreyed" };
        nextDayTexture.readyTexture = new Sprite { name = "NextDayReady" };
        nextDayTexture.readyTextureGreyed = new Sprite { name = "NextDayReadyGreyed" };

        // SeedMenu and its SeedMenuScale parent share one 200x300 rectangle near the bottom left;
        // the inventory's seed buttons are parented to SeedMenu further down.
        GameObject seedMenu = Ui("SeedMenu", Ui("SeedMenuScale", canvas, 100, 120, 200, 300), 100, 120, 200, 300);
        // Picture passes no tag on to Make, so these two tags are set afterwards.
        Picture("LittleShovel", canvas, 1690, 140, 120, 120, "LittleShovel").tag = "LittleShovel";
        Picture("WateringCan", canvas, 1830, 140, 120, 120, "WateringCan").tag = "WateringCan";

        GameObject complete = Popup<Animator>("LevelCompletePopup", canvas).gameObject;
        GameOverPopup gameOverPopup = complete.AddComponent<GameOverPopup>();
        gameOverPopup.Bar = Ui("Bar", complete, 960, 640, 600, 40).AddComponent<RawImage>();
        gameOverPopup.Bar.texture = new Texture2D { name = "Bar" };
        gameOverPopup.Stars = new UIStar[3];
        for (int i = 0; i < 3; i++)
        {
            // Stars sit at x 810 + 150 * i, that is 810, 960 and 1110, centred on the screen's
            // middle.
            Image star = Picture("Star" + (i + 1), complete, 810 + 150 * i, 720, 80, 80, "EmptyStar");
            star.gameObject.AddComponent<Animator>();
            gameOverPopup.Stars[i] = star.gameObject.AddComponent<UIStar>();
            gameOverPopup.Stars[i].FullStar = new Sprite { name = "FullStar" };
        }
        gameOverPopup.MoneyEarnedText = Text("MoneyEarned", complete, 960, 560, "Money Earned: 0");
        gameOverPopup.HighscoreText = Text("Highscore", complete, 960, 500, "");
        // Chained assignment stores each button twice, on GameOverPopup and on GameManager, both
        // fields referring to one object.
        gameOverPopup.RetryButton = gameManager.RetryButton = PopupButton("Retry", complete, 840, 340, "Retry");
        gameOverPopup.NextLevelButton = gameManager.NextLevel = PopupButton("NextLevel", complete, 1080, 340, "Next Level");
        gameManager.LevelCompletePopup = complete;

        gameManager.LevelFailedPopup = Popup<Animator>("LevelFailedPopup", canvas).gameObject;
        gameManager.RetryButtonFail = PopupButton("RetryFail", gameManager.LevelFailedPopup, 960, 340, "Retry");

        // Both popups are QuitConfirmation scripts on inactive panels; Main Menu in the quit popup
        // calls EnableMenu on the destructive-action popup instead of leaving directly, and that
        // popup's Confirm calls MainMenuConfirm.
        QuitConfirmation quit = Popup<QuitConfirmation>("QuitConfirmationPopup", canvas);
        QuitConfirmation destructive = Popup<QuitConfirmation>("DestructiveActionConfirmationPopup", canvas);
        MakeButton("MainMenu", quit.gameObject, 960, 600, "Main Menu", destructive.EnableMenu);
        MakeButton("QuitGame", quit.gameObject, 960, 500, "Quit Game", quit.QuitHit);
        MakeButton("Resume", quit.gameObject, 960, 400, "Resume", quit.DisableMenu);
        MakeButton("Confirm", destructive.gameObject, 820, 480, "Main Menu", destructive.MainMenuConfirm);
        MakeButton("Cancel", destructive.gameObject, 1100, 480, "Back", destructive.DisableMenu);
        gameManager.QuitConfirmationPopup = quit.gameObject;
        gameManager.DestructiveActionConfirmationPopup = destructive.gameObject;

        GameObject inventoryObject = Make("PlayerInventory", null, "PlayerInventory");
        PlayerInventory inventory = inventoryObject.AddComponent<PlayerInventory>();
        // At the default orthographicSize of 5 the downward camera shows world x as screen x and
        // world z as screen y, so (-7, 1, 4.5) falls near 960 - 7 * 108 = 204, 540 + 4.5 * 108 =
        // 1026, close to the money counter at 160,1030.
        Make("CoinFlyLocation", inventoryObject).transform.position = new Vector3(-7, 1, 4.5f);
        inventory.canvas = canvas.GetComponent<Canvas>();
        // The seed menu built above becomes the parent of the seed buttons, and SeedButton's
        // template their prefab.
        inventory.seedButtonManager.parent = seedMenu;
        inventory.seedButtonManager.buttonPrefab = SeedButton(inventoryObject, inventory);

        GameObject rotationIndicator = Ui("RotationIndicator", null, 960, 540, 1920, 1080);
        rotationIndicator.AddComponent<Canvas>();
        Picture("RotationArrow", rotationIndicator, 960, 540, 60, 60, "RotationArrow");
        Player.MakePrefab(rotationIndicator);
        inventory.rotationIndicatorPrefab = rotationIndicator;
    }

    public void Editor()
    {
        GameObject camera = MainCamera();
        GameObject canvas = Canvas();
        EditorManager editor = Make("EditorManager").AddComponent<EditorManager>();
        editor.TilePrefab = TilePrefab();
        editor.MainCamera = camera;
        editor.editorLevel = assets.editorLevel;
        // Each setting is one row, at y 900, 800 and 700: an input field at x 300, a text at 430
        // and an Update button at 620 wired to the matching EditorManager method.
        editor.mapInputSize = Field("MapSize", canvas, 300, 900);
        editor.verticalMapSize = Text("MapSizeY", canvas, 430, 900, "");
        editor.updateMapButton = MakeButton("UpdateMapSize", canvas, 620, 900, "Update Size", editor.UpdateMapSize);
        editor.maxDayInput = Field("MaxDays", canvas, 300, 800);
        editor.dayText = Text("Days", canvas, 430, 800, "");
        editor.updateMaxDayButton = MakeButton("UpdateMaxDays", canvas, 620, 800, "Update Days", editor.UpdateMaxDays);
        editor.maxWaterInput = Field("MaxWater", canvas, 300, 700);
        editor.waterText = Text("Water", canvas, 430, 700, "");
        editor.updateMaxWaterButton = MakeButton("UpdateMaxWater", canvas, 620, 700, "Update Water", editor.UpdateMaxWater);
        MakeButton("Save", canvas, 1760, 300, "Save", editor.Save);
        MakeButton("Test", canvas, 1760, 200, "Test", editor.Test);
        MakeButton("Back", canvas, 1760, 100, "Back", canvas.AddComponent<LoadScene>().LoadMenu);
    }

    public void Credits()
    {
        GameObject canvas = Canvas();
        // The text box is 4000 high and centred at y -920, so it spans y -2920 to 1080 and only
        // its top 1080 pixels start on screen; PivotPoint marks its bottom at -2920 and
        // ReferencePoint the screen's bottom at 0.
        CreditsScroll scroll = Text("CreditsText", canvas, 960, -920, "Credits\n\nThanks for playing!", 1000, 4000).gameObject.AddComponent<CreditsScroll>();
        scroll.ReferencePoint = Ui("ReferencePoint", canvas, 960, 0, 10, 10);
        scroll.PivotPoint = Ui("PivotPoint", canvas, 960, -2920, 10, 10);
        // The skip hint sits 60 above the screen's bottom; after it, PercentPerSecond is 100 /
        // TotalTime, so a TotalTime of 50 gives 2.
        scroll.pressEnterToSkip = Text("PressEnterToSkip", canvas, 960, 60, "Press Enter to skip").gameObject;
        // the text passes in its TotalTime
        scroll.PercentPerSecond = 100 / scroll.TotalTime;
    }

    // the soil tile, with every crop's stages under its child 0
    private GameObject TilePrefab()
    {
        // soilMat is read back from the renderer, so it is the very Soil material Model made; the
        // wet and exhausted materials are new blank ones.
        GameObject tile = Model("Tile", null, Vector3.zero, "Soil");
        tile.tag = "SoilTile";
        Tile script = tile.AddComponent<Tile>();
        script.soilMat = tile.GetComponent<MeshRenderer>().sharedMaterial;
        script.wetSoilMat = new Material { name = "WetSoil" };
        script.exhaustedSoilMat = new Material { name = "ExhaustedSoil" };
        tile.AddComponent<Collider>();
        tile.AddComponent<HighlightRaycast>();
        GameObject crops = Make("Crops", tile);
        foreach (Crop crop in assets.crops.Values)
        {
            // A crop gets NumDays + 1 stage objects: NumDays 3 gives Stage1 to Stage4, and NumDays
            // 0 still gives one. Each starts inactive, its model 0.5 above the tile with a
            // material named cropName, Stage and the number.
            for (int stage = 1; stage <= crop.NumDays + 1; stage++)
            {
                GameObject model = Make(crop.cropName + "(Stage" + stage + ")", crops);
                model.AddComponent<ChangeChildColor>();
                Model("Model", model, new Vector3(0, 0.5f, 0), crop.cropName + "Stage" + stage);
                model.SetActive(false);
            }
        }
        Player.MakePrefab(tile);
        return tile;
    }

    // a direct child of "PlayerInventory", where its seed count turns itself off
    private GameObject SeedButton(GameObject inventoryObject, PlayerInventory inventory)
    {
        // The button sits at 0,0 under the inventory, so its children's positions are offsets: the
        // information panel 200 to the right, the count badge at 20,-20 in the lower right corner
        // of the 50x50 button.
        GameObject button = Ui("SeedButton", inventoryObject, 0, 0, 50, 50);
        button.AddComponent<Button>().onClick.AddListener(inventory.OnSeedButtonClicked);
        button.AddComponent<SeedButtonData>();
        button.AddComponent<Animator>();
        Picture("Icon", button, 0, 0, 50, 50, "SeedIcon");

        GameObject information = Picture("Information", button, 200, 0, 240, 200, "InformationPanel").gameObject;
        SeedInformationPanel panel = information.AddComponent<SeedInformationPanel>();
        panel.parent = button;
        panel.seedNames.Add(Text("SeedName", information, 200, 70, "", 220, 40));
        panel.growthTimes.Add(Text("GrowthTime", information, 150, 30, "", 100, 40));
        panel.profits.Add(Text("Profit", information, 250, 30, "", 100, 40));
        panel.simpleDescription = Text("SimpleDescription", information, 200, -20, "", 220, 40);
        panel.description = Text("Description", information, 200, -60, "", 220, 40);
        panel.shapePicture = Picture("Shape", information, 280, 70, 40, 40, "Shape");
        information.SetActive(false);

        GameObject count = Picture("Count", button, 20, -20, 24, 24, "SeedCount").gameObject;
        count.AddComponent<UISeedCount>();
        Text("CountText", count, 20, -20, "", 24, 24);
        return button;
    }

    private static GameObject MainCamera()
    {
        // The MainCamera tag is what Camera.main searches for; Euler(90, 0, 0) turns the camera
        // from y 10 to look straight down.
        GameObject camera = Make("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 10, 0);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        return camera;
    }

    /// <summary>
    /// The parent test uses GameObject's implicit bool conversion, so null leaves the object at the
    /// root; SetParent with false keeps the new object's default local values rather than its world
    /// ones.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        if (parent)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    // a world object with a blank material of its own name
    private static GameObject Model(string name, GameObject parent, Vector3 position, string material)
    {
        GameObject go = Make(name, parent);
        // Set after parenting, so this is a world position: a child lands at the point given,
        // whatever its parent's place.
        go.transform.position = position;
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = material };
        return go;
    }

    // a UI object at its place on the screen
    private static GameObject Ui(string name, GameObject parent, float x, float y, float width, float height)
    {
        // x and y are set as a world position in pixels, with 0,0 at the screen's bottom left, so
        // 960,540 is the centre.
        RectTransform rect = Make(name, parent).AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(width, height);
        rect.position = new Vector3(x, y, 0);
        return rect.gameObject;
    }

    private static GameObject Canvas()
    {
        GameObject canvas = Ui("Canvas", null, 960, 540, 1920, 1080);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<GraphicRaycaster>();
        return canvas;
    }

    // a blank sprite of its own name
    private static Image Picture(string name, GameObject parent, float x, float y, float width, float height, string sprite)
    {
        Image image = Ui(name, parent, x, y, width, height).AddComponent<Image>();
        image.sprite = new Sprite { name = sprite };
        return image;
    }

    private static TextMeshProUGUI Text(string name, GameObject parent, float x, float y, string text, float width = 400, float height = 50)
    {
        TextMeshProUGUI label = Ui(name, parent, x, y, width, height).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    private static TMP_InputField Field(string name, GameObject parent, float x, float y)
    {
        return Picture(name, parent, x, y, 120, 50, "InputField").gameObject.AddComponent<TMP_InputField>();
    }

    private static CanvasRenderer Logo(string name, GameObject canvas)
    {
        return Picture(name, canvas, 960, 540, 600, 300, name).gameObject.AddComponent<CanvasRenderer>();
    }

    // a button with its label, its sounds, and the listener the inspector wired
    private static Button MakeButton(string name, GameObject parent, float x, float y, string label, UnityAction onClick)
    {
        // Buttons are 240x70, with the label as a child of the same box at the same point, named
        // name plus Label. A null onClick adds no listener, for callers that wire one later.
        Button button = Picture(name, parent, x, y, 240, 70, "Button").gameObject.AddComponent<Button>();
        button.gameObject.AddComponent<ButtonSounds>();
        Text(name + "Label", button.gameObject, x, y, label, 240, 70);
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    // posts the sound that the popup's "out" animation posted
    private static Button PopupButton(string name, GameObject popup, float x, float y, string label)
    {
        Button button = MakeButton(name, popup, x, y, label, null);
        PlayEvent playEvent = button.gameObject.AddComponent<PlayEvent>();
        Set(playEvent, "audioEvent", new AK.Wwise.Event { Name = "Play_PopupOut" });
        button.onClick.AddListener(playEvent.PostEvent);
        return button;
    }

    // an inactive panel over the middle of the screen
    private static T Popup<T>(string name, GameObject canvas) where T : Component
    {
        // 800x600 at the screen's centre with a sprite named after the popup; the panel is made
        // inactive before T is added.
        GameObject popup = Picture(name, canvas, 960, 540, 800, 600, name).gameObject;
        popup.SetActive(false);
        return popup.AddComponent<T>();
    }

    // an inspector field that the script keeps private
    private static void Set(object target, string field, object value)
    {
        // GetField with Instance and NonPublic finds only non-public fields declared by the
        // target's own class, not private ones of a base class; for a public or misspelled field
        // it returns null and SetValue throws NullReferenceException, and a value of the wrong
        // type throws ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
