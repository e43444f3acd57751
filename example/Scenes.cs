// Builds the game's two levels in code, as the engine's scene files would: the objects, their components
// and the inspector values the scripts read. Rects are in the scripts' 320x480 design space.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        // Level numbers come from the enum order: Menu is 0 and LoopLevel is 1.
        Engine.RegisterLevel((int)GameController.LevelNumber.Menu, BuildMenus);
        Engine.RegisterLevel((int)GameController.LevelNumber.LoopLevel, BuildRun);
    }

    /// <summary>
    /// Each read loads the resource again; the "as" cast gives null when the resource is not a
    /// GUISkin.
    /// </summary>
    private static GUISkin MenuSkin { get { return Resources.Load("DM_GUI_Menu_Skin") as GUISkin; } }
    private static GUISkin InGameSkin { get { return Resources.Load("DM_GUI_In-Game_Menu_Skin") as GUISkin; } }

    /// <summary>
    /// The textures carry only a name and a size, 64x64 unless given otherwise; the printout shows
    /// them by name.
    /// </summary>
    private static Texture2D Image(string name, int width = 64, int height = 64)
    {
        return new Texture2D(width, height) { name = name };
    }

    /// <summary>
    /// Each call makes a new skin, so the "Options" skins of the fonts, options, store and chips
    /// menus are separate objects that share a name.
    /// </summary>
    private static GUISkin Skin(string name)
    {
        return new GUISkin { name = name };
    }

    private static GameObject Child(string name, Transform parent, Vector3 localPosition)
    {
        var gameObject = new GameObject(name);
        // The parent is set before localPosition, so the position is relative to the parent.
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    private static MenuScreen Menu(string name, string header, Transform parent = null)
    {
        // Menus without a parent become root objects; the pause and death screens are placed under
        // the UI object at its origin.
        var gameObject = parent == null ? new GameObject(name) : Child(name, parent, Vector3.zero);
        var menu = gameObject.AddComponent<MenuScreen>();
        menu.menuSkin = MenuSkin;
        menu.background = Image("menu-background", 320, 480);
        // Both clouds use the same cloud texture size and differ only in speed and starting
        // position.
        menu.clouds = new List<MenuScreen.MenuCloud>
        {
            new MenuScreen.MenuCloud { image = Image("cloud", 128, 64), speed = 0.05f, startingPos = new Vector2(0.1f, 0.85f) },
            new MenuScreen.MenuCloud { image = Image("cloud", 128, 64), speed = 0.08f, startingPos = new Vector2(0.6f, 0.7f) }
        };
        menu.cloudsSize = 0.002f;
        menu.header = new MenuScreen.MenuText { position = new Vector2(0.5f, 0.95f), text = header };
        menu.scrollSmoothness = 4;
        return menu;
    }

    private static void AddAudio(GameObject gameObject)
    {
        var audio = gameObject.AddComponent<AudioController>();
        // Music and sounds are two separate AudioSources on one object, so the music volume can
        // change without touching the button clicks.
        audio.music = gameObject.AddComponent<AudioSource>();
        audio.sounds = gameObject.AddComponent<AudioSource>();
        audio.buttonSound = new AudioClip { name = "button" };
    }

    private static void AddFonts(GameObject gameObject)
    {
        var fonts = gameObject.AddComponent<FontsController>();
        fonts.menuSkin = MenuSkin;
        fonts.inGameMenuSkin = InGameSkin;
        fonts.optionsMenuSkin = Skin("Options");
    }

    private static void BuildMenus()
    {
        // One root object carries the mode-select controller and the shared controllers; each of
        // the six menus is its own object, wired into the controller's fields.
        var scene = new GameObject("SelectModeScene");
        var sceneController = scene.AddComponent<SelectModeSceneController>();
        AddFonts(scene);
        scene.AddComponent<InputController>();
        AddAudio(scene);
        scene.AddComponent<StatsController>();

        sceneController.mainMenu = Menu("MainMenu", "Main Menu");
        var main = sceneController.mainMenu.gameObject.AddComponent<MainMenuController>();
        main.menuSkin = MenuSkin;
        main.buttonsSize = new Vector2(160, 40);
        main.buttonsPos = new Vector2(0, 200);
        main.buttonsPaddingY = 50;

        sceneController.optionsMenu = Menu("OptionsMenu", "Options");
        var options = sceneController.optionsMenu.gameObject.AddComponent<OptionsController>();
        options.menuSkin = MenuSkin;
        options.optionsMenuSkin = Skin("Options");
        options.optionsPos = new Vector2(0, 120);
        options.optionsPadding = new Vector2(70, 60);
        options.sliderThumbSize = 16;
        options.backButtonRect = new Rect(0, 420, 120, 40);

        sceneController.statsMenu = Menu("StatsMenu", "Stats");
        var stats = sceneController.statsMenu.gameObject.AddComponent<StatsMenuController>();
        stats.menuSkin = MenuSkin;
        stats.inGameSkin = InGameSkin;
        stats.singleHeaderRect = new Rect(0, 100, 240, 30);
        stats.singleTextRect = new Rect(0, 135, 240, 25);
        stats.singleTextPadding = new Vector2(120, 30);
        stats.totalHeaderRect = new Rect(0, 250, 240, 30);
        stats.totalTextRect = new Rect(0, 285, 240, 25);
        stats.totalTextPadding = new Vector2(120, 30);
        stats.buttonBackRect = new Rect(0, 420, 120, 40);

        sceneController.storeMenu = Menu("StoreMenu", "Upgrades");
        // The scroll content is 790 tall against a view 290 tall (y 135 to 425), which leaves 500
        // more than the view shows.
        sceneController.storeMenu.scrollViewRect = new Rect(0, 135, 320, 290);
        sceneController.storeMenu.scrollHeight = 790;
        BuildStore(sceneController.storeMenu.gameObject.AddComponent<StoreMenuController>());

        sceneController.bottlesMenu = Menu("BottlesMenu", "Get Gems");
        BuildChipsStore(sceneController.bottlesMenu.gameObject.AddComponent<BottlesMenuController>());

        sceneController.locationMenu = Menu("LocationMenu", "Select Mode");
        var location = sceneController.locationMenu.gameObject.AddComponent<LocationMenuController>();
        // The cards are listed Classic then Survival, the same order as GameMode.
        location.locationsTextures = new List<Texture2D> { Image("classic-card", 250, 350), Image("survival-card", 250, 350) };
        location.locationsSize = new Vector2(250, 350);
        location.locationsPadding = new Rect(20, 0, 30, 0);
        location.startPosition = new Vector2(15, 60);
        location.lockTexture = Image("lock");
        location.lockedRect = new Rect(-35, 145, 60, 60);
        location.menuSkin = MenuSkin;
        location.buttonBackRect = new Rect(0, 430, 120, 40);
        location.noBordersSkin = Skin("NoBorders");
    }

    private static void BuildStore(StoreMenuController store)
    {
        store.menuSkin = MenuSkin;
        store.inGameSkin = InGameSkin;
        store.optionsSkin = Skin("Options");
        store.bottlesRect = new Rect(-20, 40, 120, 26);
        store.bottlesIconRect = new Rect(55, 41, 24, 24);
        store.getBottlesButtonRect = new Rect(110, 40, 80, 26);
        store.bannerRect = new Rect(0, 75, 300, 50);
        store.backButtonRect = new Rect(0, 435, 120, 35);
        store.labelsRect = new Rect(0, 0, 300, 30);
        store.labelsTopPadding = 80;
        store.labelsBottomPadding = 35;
        store.buttonsPadding = 70;
        // Store rows share their layout through StoreRow; the checked row is 100 tall against 60
        // and has a larger description rect.
        store.buttonsInfo = StoreRow(60, new Rect(-10, 26, 180, 30));
        store.buttonsCheckedInfo = StoreRow(100, new Rect(-10, 58, 200, 36));
        store.buttonBackground = Image("store-row");
        store.iconBackground = Image("icon-background");
        store.bottleIcon = Image("gem");
        store.levelIconOn = Image("level-on");
        store.levelIconOff = Image("level-off");
        store.bannerTexture = Image("store-banner");
        // The nested initializer assigns into the style's existing normal state and reuses the
        // same texture object held in bannerTexture.
        store.customGUIStyle = new GUIStyle { normal = { background = store.bannerTexture } };
    }

    /// <summary>
    /// Every rect in a row except its height and description is fixed here.
    /// </summary>
    private static StoreMenuController.StoreButtonInfo StoreRow(float height, Rect description)
    {
        return new StoreMenuController.StoreButtonInfo
        {
            backgroundRect = new Rect(0, 0, 300, height),
            nameRect = new Rect(-40, 4, 120, 22),
            iconRect = new Rect(-120, 8, 44, 44),
            descriptionRect = description,
            levelIconRect = new Rect(-80, 40, 12, 12),
            levelIconPaddingX = 16,
            bottlesRect = new Rect(70, 4, 80, 22),
            bottleIconRect = new Rect(122, 7, 16, 16),
            buyButtonRect = new Rect(95, 32, 60, 22)
        };
    }

    private static void BuildChipsStore(BottlesMenuController chips)
    {
        chips.menuSkin = MenuSkin;
        chips.optionsSkin = Skin("Options");
        chips.inGameSkin = InGameSkin;
        chips.buttonBackground = Image("chips-row");
        chips.buttonsInfo = new BottlesMenuController.BottlesButtonInfo
        {
            backgroundRect = new Rect(0, 0, 300, 60),
            iconRect = new Rect(15, 8, 44, 44),
            iconPadding = new Rect(0, 0, 10, 0),
            nameRect = new Rect(20, 4, 200, 26),
            bottlesRect = new Rect(20, 32, 110, 22),
            priceRect = new Rect(150, 32, 80, 22),
            buyButtonRect = new Rect(240, 18, 60, 24)
        };
        // The series layout spaces buttons 65 apart in the rect's height field, against rows 60
        // tall.
        chips.seriesInfo = new MenuScreen.ButtonsSeriesInfo
        {
            labelRect = new Rect(0, 0, 300, 30),
            labelBottomPadding = 35,
            labelTopPadding = 10,
            buttonsPadding = new Rect(0, 0, 0, 65)
        };
        chips.backButtonRect = new Rect(0, 440, 120, 35);
        chips.bannerRect = new Rect(0, 40, 300, 35);
        // This uses the same nested-initializer form as the store banner, with its own texture.
        chips.customGUIStyle = new GUIStyle { normal = { background = Image("chips-banner") } };
    }

    private static void BuildRun()
    {
        var game = new GameObject("Game");
        game.AddComponent<GameController>();
        game.AddComponent<StatsController>();
        AddAudio(game);
        AddFonts(game);
        game.AddComponent<InputController>();
        // A City environment leaves BuildingsController.IsMountains false once its Awake runs.
        new GameObject("Buildings").AddComponent<BuildingsController>().environmentType = BuildingsController.Environment.EnvironmentType.City;

        var person = new GameObject("Person");
        // The person starts at y 1.5, the middle of the three levels, inside a 2x2x2 box centred
        // on it.
        person.transform.position = new Vector3(0, 1.5f, 0);
        Box(person, Vector3.zero, new Vector3(2, 2, 2));
        var personController = person.AddComponent<PersonController>();
        personController.forwardMinMovingSpeed = 40;
        // A stripe width of 9.5 matches the stripe x positions -9.5, 0 and 9.5 used by the items.
        personController.stripeWidth = 9.5f;
        // From 1.5, rising 4 reaches 5.5 and dropping 2 reaches -0.5, which are the upper and
        // lower levels.
        personController.movingUpAltitude = 4;
        personController.movingDownAltitude = 2;
        // Both cameras are children of the person and move with it: one sits 8 behind and 4 above,
        // the other just ahead of its centre.
        personController.followBehindCamera = Child("FollowBehindCamera", person.transform, new Vector3(0, 4, -8)).AddComponent<Camera>();
        personController.lookForwardCamera = Child("LookForwardCamera", person.transform, new Vector3(0, 0.2f, 0.5f)).AddComponent<Camera>();

        // The ground is offset -1.5 under the person, which puts it at world y 0, and it travels
        // with the person.
        var ground = Child("Ground", person.transform, new Vector3(0, -1.5f, 0)).AddComponent<GrassTerrainController>();
        ground.grass = Child("Grass", ground.transform, Vector3.zero).transform;
        ground.grass.gameObject.AddComponent<Renderer>();
        ground.offsetCoefficient = 0.1f;

        // The item templates exist before any road part is created.
        BuildItems();
        var road = new GameObject("Road");
        road.transform.position = new Vector3(0, 0, RoadStart);
        for (int i = 0; i < RoadParts; i++)
        {
            // Parts sit at z 80, 120 and so on up to 360, 320 m of road in total, and each is told
            // the total part count.
            var part = Child("TerrainPart", road.transform, new Vector3(0, 0, i * RoadPartLength)).AddComponent<TerrainPart>();
            part.length = RoadPartLength;
            part.partsCount = RoadParts;
        }

        var ui = new GameObject("UI");
        var uiController = ui.AddComponent<UIController>();
        uiController.inGameSkin = InGameSkin;
        uiController.menuSkin = MenuSkin;
        uiController.cameraButton = Image("camera-button");
        uiController.cameraButtonRect = new Rect(130, 10, 40, 40);
        uiController.pauseButton = Image("pause-button");
        uiController.pauseButtonRect = new Rect(10, -210, 40, 40);
        // A missing or mistyped resource leaves the icon null because of the "as" cast.
        uiController.goldenStaffIcon = Resources.Load("icon-golden-staff") as Texture2D;
        uiController.wormholeIcon = Resources.Load("icon-wormhole") as Texture2D;
        uiController.wineBoosterIcon = Resources.Load("icon-megabottle") as Texture2D;
        uiController.tigerClawIcon = Resources.Load("icon-lion") as Texture2D;
        uiController.bottleIcon = Image("gem");
        // The power-up and gem icons share one rect.
        uiController.powerUpIconRect = new Rect(-130, 60, 30, 30);
        uiController.bottleIconRect = new Rect(-130, 60, 30, 30);
        uiController.pauseMenuLeftTextRect = new Rect(-60, 320, 120, 25);
        uiController.pauseMenuRightTextRect = new Rect(60, 320, 120, 25);
        uiController.pauseMenuTextPadding = 28;
        uiController.deathScreenTextRect = new Rect(0, 60, 300, 40);
        uiController.deathScreenScoreRect = new Rect(0, 105, 300, 40);
        uiController.deathScreenLeftTextRect = new Rect(-60, 300, 120, 25);
        uiController.deathScreenRightTextRect = new Rect(60, 300, 120, 25);
        uiController.deathScreenTextPadding = 28;
        uiController.Rightfont = Resources.Load("Mido-score") as Font;
        uiController.buttonsPaddingY = 50;
        uiController.buttonsSize = new Vector2(160, 40);
        uiController.pauseButtonsPos = new Vector2(0, 150);
        uiController.deathScreenTwitterRect = new Rect(-40, 400, 50, 50);
        uiController.deathScreenFacebookRect = new Rect(40, 400, 50, 50);
        uiController.deathScreenTwitterButton = Image("twitter-button");
        uiController.deathScreenFacebookButton = Image("facebook-button");

        var inGame = Child("InGame", ui.transform, Vector3.zero);
        // GUIText positions are viewport fractions, which puts the score near the top-right corner
        // and the multiplier just below it.
        Child("ScoreText", inGame.transform, new Vector3(0.95f, 0.95f, 0)).AddComponent<GUIText>().text = "0";
        Child("MultiplierText", inGame.transform, new Vector3(0.95f, 0.9f, 0)).AddComponent<GUIText>().text = "1 x";
        uiController.inGameMenu = inGame.transform;
        uiController.pausedMenu = Menu("Pause", "Paused", ui.transform).transform;
        uiController.deathScreenMenu = Menu("DeathScreen", "Game Over", ui.transform).transform;

        var bar = Child("ProgressBar", ui.transform, Vector3.zero);
        // The foreground sits at z 1 against the background's 0, and GUITexture draws higher z on
        // top, so the fill shows over the bar.
        uiController.alcoholBar = new UIController.ProgressBar
        {
            position = new Vector3(0.5f, 0.88f, 0),
            width = 0.4f,
            background = MenuScreen.CreateGuiTexture("BarBackground", bar.transform, new Vector3(0.5f, 0.88f, 0), Image("bar-background")),
            foreground = MenuScreen.CreateGuiTexture("BarForeground", bar.transform, new Vector3(0.5f, 0.88f, 1), Image("bar-foreground"))
        };
    }

    // The road: its parts, each with one obstacle, start two seconds ahead of the person at the least speed.
    private const float RoadStart = 80;
    /// <summary>
    /// At the least speed of 40, the person crosses one 40 m part each second.
    /// </summary>
    private const float RoadPartLength = 40;
    private const int RoadParts = 8;

    private static BoxCollider Box(GameObject gameObject, Vector3 center, Vector3 size)
    {
        var box = gameObject.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return box;
    }

    // The obstacle list's templates, inactive, as the road and the host copy them. The levels lie at y -0.5, 1.5
    // and 5.5, the stripes at x -9.5, 0 and 9.5: a tall box blocks every level, a low one the lower two, a flat one one.
    private static void BuildItems()
    {
        var items = new GameObject("Items").AddComponent<ItemsProperties>();
        items.obstacles = new List<Obstacle>();
        // The tall box is 8 wide, which fits within one 9.5-wide stripe; 10 high and centred at y
        // 2.5, it spans -2.5 to 7.5 and covers the levels at -0.5, 1.5 and 5.5.
        var tall = new Vector3(8, 10, 2);
        var mid = new Vector3(0, 2.5f, 0);

        Box(Template(items, Obstacle.ObstacleType.Obstacle, Obstacle.ObstaclePosition.OnGround, Obstacle.ObstacleWidth.OneStripe,
                     Obstacle.ObstacleAvoidWay.Aside, 2).gameObject, mid, tall);

        Obstacle arc = Template(items, Obstacle.ObstacleType.Arc, Obstacle.ObstaclePosition.OnGround, Obstacle.ObstacleWidth.AllStripes,
                                Obstacle.ObstacleAvoidWay.Aside, 1);
        var holder = Child("ModelHolder", arc.transform, Vector3.zero);
        for (int stripe = -1; stripe <= 1; stripe++)
        {
            // Stripes -1, 0 and 1 give children box1 to box3 and plane01 to plane03; the planes
            // sit at y 5.
            Box(Child("box" + (stripe + 2), holder.transform, new Vector3(stripe * 9.5f, 0, 0)), mid, tall);
            Child("plane0" + (stripe + 2), holder.transform, new Vector3(stripe * 9.5f, 5, 0));
        }

        Obstacle dragon = Template(items, Obstacle.ObstacleType.Dragon, Obstacle.ObstaclePosition.CharacterLevel, Obstacle.ObstacleWidth.OneStripe,
                                   Obstacle.ObstacleAvoidWay.Aside, 1);
        dragon.gameObject.AddComponent<DragonController>();
        // The dragon's box, centred at y 1 and 10 high, spans -4 to 6.
        Box(dragon.gameObject, new Vector3(0, 1, 0), tall);

        // a crossing dragon is across the middle stripe as the person comes by, covering every stripe of its level
        foreach (var side in new[] { new { Type = Obstacle.ObstacleType.DragonLeft, StartX = -20f }, new { Type = Obstacle.ObstacleType.DragonRight, StartX = 20f } })
        {
            Obstacle across = Template(items, side.Type, Obstacle.ObstaclePosition.CharacterLevel, Obstacle.ObstacleWidth.AllStripes,
                                       Obstacle.ObstacleAvoidWay.UpDown, 0.5f);
            var controller = across.gameObject.AddComponent<DragonController>();
            controller.acrossStartX = side.StartX;
            controller.acrossStartDistance = 40;
            across.gameObject.AddComponent<ConstantMotion>();
            // The flat box, 24 wide and 1.5 high, spans x -12 to 12, reaching past both outer
            // stripes at ±9.5.
            Box(across.gameObject, Vector3.zero, new Vector3(24, 1.5f, 2));
        }

        Obstacle fire = Template(items, Obstacle.ObstacleType.DragonsFire, Obstacle.ObstaclePosition.OnGround, Obstacle.ObstacleWidth.AllStripes,
                                 Obstacle.ObstacleAvoidWay.Up, 1);
        fire.gameObject.AddComponent<DragonsFireController>();
        // The fire is 28 wide, spanning x -14 to 14 over all three stripes, and 4 high about its
        // centre.
        Box(fire.gameObject, Vector3.zero, new Vector3(28, 4, 2));

        // Alcohol's frequency of 4 is 16 times that of each of the four power-ups at 0.25.
        foreach (var item in new[] { new { Type = Obstacle.ObstacleType.Alcohol, Frequency = 4f }, new { Type = Obstacle.ObstacleType.Portal, Frequency = 0.25f },
                                     new { Type = Obstacle.ObstacleType.Claw, Frequency = 0.25f }, new { Type = Obstacle.ObstacleType.WineBooster, Frequency = 0.25f },
                                     new { Type = Obstacle.ObstacleType.GoldenStaff, Frequency = 0.25f } })
        {
            Obstacle pickup = Template(items, item.Type, Obstacle.ObstaclePosition.CharacterLevel, Obstacle.ObstacleWidth.OneStripe,
                                       Obstacle.ObstacleAvoidWay.None, item.Frequency);
            pickup.gameObject.AddComponent<LookAtCamera>();
            Box(pickup.gameObject, Vector3.zero, Vector3.one);
        }

        // Templates are deactivated only after all their parts are added; Place reactivates each
        // copy it makes.
        foreach (Obstacle template in items.obstacles)
            template.gameObject.SetActiveRecursively(false);
    }

    private static Obstacle Template(ItemsProperties items, Obstacle.ObstacleType type, Obstacle.ObstaclePosition position,
                                     Obstacle.ObstacleWidth width, Obstacle.ObstacleAvoidWay avoidWay, float frequency)
    {
        // Template objects take the type's name, for example "DragonLeft".
        var obstacle = Child(type.ToString(), items.transform, Vector3.zero).AddComponent<Obstacle>();
        obstacle.Type = type;
        obstacle.Position = position;
        obstacle.Width = width;
        obstacle.AvoidWay = avoidWay;
        obstacle.Frequency = frequency;
        obstacle.environmentTypes = new List<BuildingsController.Environment.EnvironmentType>
        {
            BuildingsController.Environment.EnvironmentType.City,
            BuildingsController.Environment.EnvironmentType.Mountains
        };
        items.obstacles.Add(obstacle);
        return obstacle;
    }
}
