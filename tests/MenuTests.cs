// The menus of level 0, driven as a player would through the example host.
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test here opens its own GameSession with a using declaration, so the temporary PlayerPrefs
/// file it points the game at is deleted when the test method returns. The session's constructor
/// resets the shared statics (quit flag, time scale, screen height, login, billing service,
/// reported progress, debug lines, menu initialization flag), which is why each test starts from a
/// fresh launch with zero gems.
/// </summary>
public class MenuTests
{
    [Fact]
    public void MenusStartHiddenAndTheMainMenuShowsWithDriftingClouds()
    {
        using var game = new GameSession();
        game.Start();
        SelectModeSceneController menus = SelectModeSceneController.Instance;

        Assert.Equal("Main Menu", GameSession.Header);
        // Right after launch, only the main menu may be active: each of the five submenus must
        // have its game object switched off.
        Assert.All(new[] { menus.optionsMenu, menus.statsMenu, menus.storeMenu, menus.bottlesMenu, menus.locationMenu }, m => Assert.False(m.gameObject.active));
        Assert.Contains(Engine.FindAll<GUITexture>(), t => t.texture.name == "menu-background");

        // The cloud is placed at x 1.19 with speed 1000, so a 0.03-second wait carries it past the
        // right edge. The test expects it to wrap to x -0.2 with its y reset to startingPos.y, and
        // its GUITexture to follow at the same x and y with depth 1.
        MenuScreen.MenuCloud cloud = menus.mainMenu.clouds[0];
        cloud.pos = new Vector2(1.19f, 0.3f);
        cloud.speed = 1000;
        Thread.Sleep(5);
        game.Do("wait 0.03");
        Assert.Equal(new Vector2(-0.2f, cloud.startingPos.y), cloud.pos);
        Assert.Equal(new Vector3(-0.2f, cloud.startingPos.y, 1), cloud.guiTexture.transform.localPosition);

        // With speed 0 the cloud stays where it is while Options opens, so the exact comparison
        // holds: the options menu's first cloud starts where the main menu's cloud stood, carrying
        // the drift across menus.
        cloud.speed = 0;
        game.Do("click Options");
        Assert.Equal(cloud.pos, menus.optionsMenu.clouds[0].startingPos);
    }

    [Fact]
    public void MainMenuCreatesTheAdFlagShowsOneAdALaunchAndSignsIn()
    {
        using var game = new GameSession();
        string start = game.Start();

        // A fresh prefs file gains removead = 0 at the first launch, and the launch output carries
        // the fullscreen ad, the sign-in and a score load.
        Assert.True(PlayerPrefs.HasKey("removead"));
        Assert.Equal(0, PlayerPrefs.GetInt("removead"));
        Assert.Contains("RevMob: fullscreen ad shown", start);
        Assert.Contains("Authentication successful", start);
        Assert.Contains("load scores", start);

        // Leaving a run through pause, Main Menu and Yes reloads level 0. The output of that
        // return must load scores again but contain no RevMob line, so the ad is expected at
        // launch and not on this return.
        game.Do("click Play", "click classic-card", "click pause-button", "click Main Menu");
        string back = game.Do("click Yes");
        Assert.DoesNotContain("RevMob", back);
        Assert.Contains("load scores", back);
    }

    [Fact]
    public void MainMenuButtonsOpenTheirMenusAndEscapeQuits()
    {
        using var game = new GameSession();
        game.Start();

        // Each pair is a main-menu button and the header its menu shows. Play disappearing proves
        // the main menu was replaced, and Back must bring its header back.
        foreach (var menu in new[] { new[] { "Play", "Select Mode" }, new[] { "Options", "Options" }, new[] { "Stats", "Stats" }, new[] { "Upgrades", "Upgrades" } })
        {
            game.Do("click " + menu[0]);
            Assert.Equal(menu[1], GameSession.Header);
            Assert.False(game.Shows("Play"));
            game.Do("click Back");
            Assert.Equal("Main Menu", GameSession.Header);
        }
        // Upgrades is opened once more to check that the store list is filled, with the Magnet row
        // drawn.
        game.Do("click Upgrades");
        Assert.True(game.Shows("Magnet"));

        // Escape is pressed on the main menu after Back and must raise Engine.QuitRequested, which
        // the session constructor clears.
        game.Do("click Back", "key Escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ModeSelectSlidesBetweenCardsAndTheClassicCardStartsTheRun()
    {
        using var game = new GameSession();
        game.Start();
        game.Do("click Play");
        // cardRect records where the focused card is drawn, and every swipe below is checked
        // against that spot.
        Rect cardRect = game.Control("classic-card").Rect;

        // Right on the first card changes nothing. Left brings the survival card into the spot,
        // locked because nothing was bought. A second left at the last card keeps it there, and
        // right returns the classic card.
        game.Do("swipe right");
        Assert.Equal(cardRect, game.Control("classic-card").Rect);
        game.Do("swipe left");
        Assert.False(game.Shows("classic-card"));
        Assert.Equal(cardRect, game.Control("survival-card").Rect);
        Assert.True(game.Shows("lock"));
        game.Do("swipe left");
        Assert.Equal(cardRect, game.Control("survival-card").Rect);
        game.Do("swipe right");
        Assert.Equal(cardRect, game.Control("classic-card").Rect);

        // The card click shows a Loading label and loads level 1. It stores the mode's enum value
        // under GameMode; the -1 default makes a missing key fail the check.
        string loading = game.Do("click classic-card");
        Assert.Contains("Label \"Loading...\"", loading);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal((int)GameController.GameMode.Classic, PlayerPrefs.GetInt("GameMode", -1));
        Assert.False(GameController.IsSurvival);
    }

    [Fact]
    public void SurvivalStaysLockedUntilBoughtAndThenStartsASurvivalRun()
    {
        using var game = new GameSession();
        game.Start();
        // On a fresh prefs file survival is locked, so the click stays on level 0 and the lock
        // stays drawn.
        game.Do("click Play", "swipe left", "click survival-card");
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(game.Shows("lock"));

        game.Do("click Back");
        game.BuySurvivalMode();
        Assert.Equal(300000 - 50000, StatsController.Instance.TotalBottles);
        game.Do("click Back", "click Play");
        Assert.True(game.Shows("survival-card"));
        Assert.False(game.Shows("lock"));

        game.Do("click survival-card");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal((int)GameController.GameMode.Survival, PlayerPrefs.GetInt("GameMode"));
        Assert.True(GameController.IsSurvival);
    }

    [Fact]
    public void OptionsAreStoredOnBackAndShownAgainAfterARestart()
    {
        using var game = new GameSession();
        game.Start();
        game.Do("click Options");
        // The first Slider control is taken as music volume. Clicking a quarter of its width in,
        // at mid-height, gives 0.25, which is compared to two decimal places.
        Rect music = Engine.Controls.First(c => c.Kind == "Slider").Rect;
        game.ClickAt(new Vector2(music.x + music.width / 4, music.y + music.height / 2));
        // Clicking On turns the tutorial flag to 0 and its button to Off. Clicking 3 stores Camera
        // 1 and shows 1. All values are checked after Back has closed the menu.
        game.Do("click On", "click 3", "click Back");

        Assert.Equal("Main Menu", GameSession.Header);
        Assert.Equal(0, PlayerPrefs.GetInt("Tutorial", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("Camera", -1));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume", -1), 2);
        Assert.Equal(1f, PlayerPrefs.GetFloat("SoundVolume", -1));

        // Launch 1 reopens Options in the same host. Launch 2 calls Start again, building a new
        // Host over the same prefs file, so the values must come back from the file. The untouched
        // sound slider keeps 1.00, with sliders showing two decimals.
        foreach (int launch in new[] { 1, 2 })
        {
            if (launch == 2)
                game.Start();
            game.Do("click Options");
            Assert.Equal(new[] { "0.25", "1.00" }, Engine.Controls.Where(c => c.Kind == "Slider").Select(c => c.Text));
            Assert.True(game.Shows("Off") && game.Shows("1"));
            game.Do("click Back");
        }
    }

    [Fact]
    public void StatsShowWhatFinishedRunsRecorded()
    {
        using var game = new GameSession();
        // StartRun launches and starts a classic run. One second of running, two Alcohol hits and
        // an Obstacle hit end the run with two gems and a positive distance.
        game.StartRun();
        game.Do("wait 1", "hit Alcohol", "hit Alcohol", "hit Obstacle");
        int distance = StatsController.Instance.Distance;
        Assert.True(distance > 0);

        // From the death screen Main Menu needs no Yes. The stats pair highest score and total
        // distance in N0 grouping, Longest Fly as the raw number plus " m", and 2 for both gem
        // figures.
        game.Do("click Main Menu", "click Stats");
        Assert.Equal(distance.ToString("N0"), game.ValueAfter("Highest Score:"));
        Assert.Equal(distance + " m", game.ValueAfter("Longest Fly:"));
        Assert.Equal("2", game.ValueAfter("Max Gems:"));
        Assert.Equal("1", game.ValueAfter("Total Games:"));
        Assert.Equal(distance.ToString("N0"), game.ValueAfter("Total Distance:"));
        Assert.Equal("2", game.ValueAfter("Total Gems:"));
    }

    [Fact]
    public void StoreChecksRowsOpensTheChipsStoreAndLeavesUnchecked()
    {
        using var game = new GameSession();
        game.Start();
        game.GetGems();
        Assert.Equal("300,000", game.ValueAfter("store-banner"));

        // Clicking a row name opens its description, and leaving and reopening Upgrades must close
        // it again.
        Assert.False(game.Shows("Increase the duration of the Magnet"));
        game.Do("click Magnet");
        Assert.True(game.Shows("Increase the duration of the Magnet"));
        game.Do("click Back", "click Upgrades");
        Assert.False(game.Shows("Increase the duration of the Magnet"));

        // The arrow's y differs after 0.2 seconds, showing it moves. Key H stores StoreArrow 1 and
        // key S stores 0.
        float arrowY = game.Control("menuStoreArrow").Rect.y;
        game.Do("wait 0.2");
        Assert.NotEqual(arrowY, game.Control("menuStoreArrow").Rect.y);
        game.Do("key H");
        Assert.Equal(1, PlayerPrefs.GetInt("StoreArrow"));
        game.Do("key S");
        Assert.Equal(0, PlayerPrefs.GetInt("StoreArrow"));

        // Back from the chips store returns to Upgrades, not to the main menu.
        game.Do("click Get Gems");
        Assert.True(game.Shows("Paid Chips"));
        game.Do("click Back");
        Assert.Equal("Upgrades", GameSession.Header);
    }

    [Fact]
    public void PowerUpLevelsCostTheLadderUpToLevelFive()
    {
        using var game = new GameSession();
        game.Start();
        game.GetGems();

        // The Magnet ladder is 1,000 + 3,000 + 8,000 + 10,000 + 15,000 = 37,000, leaving 263,000
        // of 300,000. Before each buy, the row's label must show the next price in N0 form, and
        // the buy must take exactly that price.
        foreach (int price in new[] { 1000, 3000, 8000, 10000, 15000 })
        {
            int before = StatsController.Instance.TotalBottles;
            Assert.Equal(price.ToString("N0"), game.ValueAfter("Magnet"));
            game.Buy("Magnet");
            Assert.Equal(before - price, StatsController.Instance.TotalBottles);
        }

        // Magnet levels are stored under the GoldenStaff keys: level 5, last price 15000, duration
        // 15 and the bought flag. Progress 100 is reported for the id ending in
        // fullyupgrademagnet.
        Assert.Equal(5, PlayerPrefs.GetInt("GoldenStaffLevel"));
        Assert.Equal(15000, PlayerPrefs.GetInt("GoldenStaffBottlesCount"));
        Assert.Equal(15f, PlayerPrefs.GetFloat("GoldenStaffDuration", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("GoldenStaffIsBought"));
        Assert.Equal(100.0, Social.ReportedProgress.Single(p => p.Key.EndsWith(".fullyupgrademagnet")).Value);
        Assert.Equal("Bought", game.ValueAfter("Magnet"));

        // At level 5 the row reads Bought, and another tap takes no gems and keeps the level at 5.
        int left = StatsController.Instance.TotalBottles;
        game.Buy("Magnet");
        Assert.Equal(left, StatsController.Instance.TotalBottles);
        Assert.Equal(5, PlayerPrefs.GetInt("GoldenStaffLevel"));
    }

    [Fact]
    public void TooFewGemsShowsTheGetGemsDialogAndTakesNothing()
    {
        using var game = new GameSession();
        game.Start();
        game.Do("click Upgrades");
        // Without GetGems the balance is 0, below the first 1,000 step, so the dialog appears,
        // nothing is taken or raised, and OK closes it.
        game.Buy("Magnet");

        Assert.True(game.Shows("Sorry, you have too few football to purchase the item."));
        Assert.Equal(0, StatsController.Instance.TotalBottles);
        Assert.Equal(0, PlayerPrefs.GetInt("GoldenStaffLevel"));
        game.Do("click OK");
        Assert.False(game.Shows("OK"));
    }

    [Fact]
    public void ABoughtVehicleBecomesActiveAndAnotherBoughtOneCanBeSelected()
    {
        using var game = new GameSession();
        game.Start();
        game.GetGems();
        // Two swipes reach the vehicles. The Fat Dragon counts as bought and active from the
        // start, while HoverBoard does not.
        game.Do("swipe up", "swipe up");
        Assert.Equal("Active", game.ValueAfter("The Fat Dragon"));
        Assert.True(StoreMenuController.IsVehicleBought(PersonController.PlayerVehicle.TheFatDragon));
        Assert.False(StoreMenuController.IsVehicleBought(PersonController.PlayerVehicle.HoverBoard));

        // The BMX row stands for the HoverBoard vehicle. Buying it costs 25,000 (300000 - 25000 =
        // 275,000), reports the id ending in unlockhoverboard, stores it as PlayerVehicle and
        // makes it active, which demotes the dragon to Bought.
        game.Buy("BMX");
        Assert.Equal("Active", game.ValueAfter("BMX"));
        Assert.Equal("Bought", game.ValueAfter("The Fat Dragon"));
        Assert.Equal((int)PersonController.PlayerVehicle.HoverBoard, PlayerPrefs.GetInt("PlayerVehicle"));
        Assert.Equal(300000 - 25000, StatsController.Instance.TotalBottles);
        Assert.Contains(Social.ReportedProgress.Keys, id => id.EndsWith(".unlockhoverboard"));
        Assert.True(StoreMenuController.IsVehicleBought(PersonController.PlayerVehicle.HoverBoard));

        // Clicking a bought vehicle's name selects it again and stores it as PlayerVehicle.
        game.Do("click The Fat Dragon");
        Assert.Equal("Active", game.ValueAfter("The Fat Dragon"));
        Assert.Equal("Bought", game.ValueAfter("BMX"));
        Assert.Equal((int)PersonController.PlayerVehicle.TheFatDragon, PlayerPrefs.GetInt("PlayerVehicle"));
    }

    [Fact]
    public void ChipsStoreListsFivePacksAndAsksBillingWhichAnswersUnpaid()
    {
        using var game = new GameSession();
        game.Start();
        game.Do("click Upgrades", "click Get Gems");

        // The five prices are compared in drawing order. With the constructor's StoreBilling in
        // place, the 180000 pack asks for an id ending in upgradeEverything3 and logs an unpaid
        // answer, the banner asks for upgradeEverything1, and the balance stays 0.
        Assert.Equal(new[] { "$0.99", "$4.99", "$19.99", "$49.99", "$99.99" }, Engine.Controls.Where(c => c.Text.StartsWith("$")).Select(c => c.Text));
        Assert.Equal("180,000", game.ValueAfter("Get 180000 Chips"));
        string pack = game.Do("click Get 180000 Chips");
        Assert.Matches(@"Billing: purchase of \S+\.upgradeEverything3 requested, answered unpaid", pack);
        string banner = game.Do("click chips-banner");
        Assert.Matches(@"purchase of \S+\.upgradeEverything1 requested", banner);
        Assert.Equal(0, StatsController.Instance.TotalBottles);

        game.Do("click Back");
        Assert.Equal("Upgrades", GameSession.Header);
    }

    [Fact]
    public void PaidBillingCreditsThePackThatWasTapped()
    {
        using var game = new GameSession();
        game.Start();
        game.Do("click Upgrades", "click Get Gems");
        game.PayWithPaidBilling("click Get 45000 Chips");
        Assert.Equal(45000, StatsController.Instance.TotalBottles);
    }
}
