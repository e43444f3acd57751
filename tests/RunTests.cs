// The run of level 1 and its screens, driven as a player would through the example host.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    /// <summary>
    /// Fetched anew on each use. Unity's GetComponent gives null once no PowerUp component is on
    /// the person, which the duration test checks for.
    /// </summary>
    private static PowerUp PersonPowerUp { get { return PersonController.Instance.GetComponent<PowerUp>(); } }

    [Fact]
    public void TheRunStartsInTheChosenModeAndViewAndItsDistanceGrows()
    {
        using var game = new GameSession();
        game.Start();
        // Clicking 3 in Options stores Camera 1, and the run must then start in the LookForward
        // view.
        game.Do("click Options", "click 3", "click Back", "click Play", "click classic-card");

        Assert.False(GameController.IsSurvival);
        Assert.Equal(PersonController.ViewType.LookForward, PersonController.PersonView);
        Assert.Equal(UIController.UIType.InGame, UIController.Instance.CurrentType);
        Assert.True(game.Shows("camera-button") && game.Shows("pause-button"));

        // At time scale 1, one second of waiting must add 38 to 42 meters, about 40 per second.
        // The HUD must show the score in N0 grouping and the multiplier as "1 x".
        int distance = StatsController.Instance.Distance;
        game.Do("wait 1");
        Assert.InRange(StatsController.Instance.Distance - distance, 38, 42);
        Assert.Equal(StatsController.Instance.Score.ToString("N0"), Engine.FindAll<GUIText>().Single(t => t.name == "ScoreText").text);
        Assert.Equal("1 x", Engine.FindAll<GUIText>().Single(t => t.name == "MultiplierText").text);
    }

    [Fact]
    public void ARunOnTheRoadEndsByItselfOnAnObstacleAndIsRecorded()
    {
        using var game = new GameSession();
        game.StartRun();
        // With no input for sixty seconds the road's own obstacles end the run. An obstacle-type
        // obstacle with a non-negative index must lie within 3 units of the person's z.
        game.Do("wait 60");

        Assert.Equal(UIController.UIType.DeathScreen, UIController.Instance.CurrentType);
        float z = PersonController.Instance.transform.position.z;
        Assert.Contains(Engine.FindAll<Obstacle>(), o => Obstacle.IsObstacleType(o.Type) && o.IndexNumber >= 0 && Mathf.Abs(o.transform.position.z - z) < 3);
        // On a fresh prefs file this is the only game, so the total distance equals the run's
        // distance.
        Assert.Equal(1, StatsController.Instance.TotalGames);
        Assert.Equal(StatsController.Instance.Distance, StatsController.Instance.TotalDistance);
    }

    [Fact]
    public void SwipesTakeThePersonPastWhatIsInItsStripeOrLevel()
    {
        using var game = new GameSession();
        game.StartRun();
        // ClearRoad removes the existing obstacles so only the ones Host.Place adds can be met.
        GameSession.ClearRoad();
        Transform person = PersonController.Instance.transform;

        Host.Place(Obstacle.ObstacleType.Obstacle, 20);
        // After the left swipe and 0.3 seconds the person is at x -9.5 and still in game, past the
        // placed Obstacle.
        game.Do("swipe left", "wait 0.3");
        Assert.Equal(UIController.UIType.InGame, UIController.Instance.CurrentType);
        Assert.Equal(-9.5f, person.position.x);

        Host.Place(Obstacle.ObstacleType.DragonsFire, 20);
        // Two up swipes raise y from 1.5 to 1.5 + 4 = 5.5, over the DragonsFire.
        game.Do("swipe up", "swipe up", "wait 0.1");
        Assert.Equal(UIController.UIType.InGame, UIController.Instance.CurrentType);
        Assert.Equal(1.5f + 4, person.position.y);

        // Three down swipes take y from 5.5 through 3.5 and 1.5 to -0.5, and the extra left swipe
        // leaves x at -9.5. An Obstacle placed then is run into within 0.6 seconds.
        game.Do("swipe down", "swipe down", "swipe down", "swipe left");
        Assert.Equal(new Vector3(-9.5f, 1.5f - 2, person.position.z), person.position);
        Host.Place(Obstacle.ObstacleType.Obstacle, 20);
        game.Do("wait 0.6");
        Assert.Equal(UIController.UIType.DeathScreen, UIController.Instance.CurrentType);
    }

    [Fact]
    public void APassedPartComesToTheFrontWithTheNextIndexAndANewObstacle()
    {
        using var game = new GameSession();
        game.StartRun();
        GameSession.ClearRoad();
        // The part with the lowest z is followed. After 3.2 seconds it must be passed and moved
        // forward 8 × 40 = 320 units with index 8, carrying one new obstacle as its child under
        // the same index.
        TerrainPart first = Engine.FindAll<TerrainPart>().OrderBy(p => p.transform.position.z).First();
        float z = first.transform.position.z;

        game.Do("wait 3.2");
        Assert.Equal(8, first.IndexNumber);
        Assert.Equal(z + 8 * 40, first.transform.position.z);
        Obstacle placed = Engine.FindAll<Obstacle>().Single();
        Assert.Same(first.transform, placed.transform.parent);
        Assert.Equal(8, placed.IndexNumber);
    }

    [Fact]
    public void ACrossingDragonStartsAcrossOnlyOnceThePersonIsNear()
    {
        using var game = new GameSession();
        game.StartRun();
        GameSession.ClearRoad();
        // The dragon's parent is pushed 30 units further ahead, so it is not near at first. After
        // 0.5 seconds it still sits at local x 20. Half a second later it has moved below 20, and
        // one more second ends the run on it.
        Obstacle dragon = Host.Place(Obstacle.ObstacleType.DragonRight, 0);
        dragon.transform.parent.position += new Vector3(0, 0, 30);

        game.Do("wait 0.5");
        Assert.Equal(20, dragon.transform.localPosition.x);
        game.Do("wait 0.5");
        Assert.True(dragon.transform.localPosition.x < 20);
        game.Do("wait 1");
        Assert.Equal(UIController.UIType.DeathScreen, UIController.Instance.CurrentType);
    }

    [Fact]
    public void NothingIsRunIntoWhileTimeStandsStill()
    {
        using var game = new GameSession();
        game.StartRun();
        // Hits while paused count nothing, with 0 bottles and the pause screen kept. Yet a tenth
        // of a second after Resume the run is on the death screen.
        game.Do("click pause-button", "hit Alcohol", "hit Obstacle");
        Assert.Equal(0, StatsController.Instance.BottlesCount);
        Assert.Equal(UIController.UIType.Pause, UIController.Instance.CurrentType);

        game.Do("click Resume", "wait 0.1");
        Assert.Equal(UIController.UIType.DeathScreen, UIController.Instance.CurrentType);
        int bottles = StatsController.Instance.BottlesCount;
        // Once the run is over, further hits change neither the game count of 1 nor the bottle
        // count.
        game.Do("hit Obstacle", "hit Alcohol");
        Assert.Equal(1, StatsController.Instance.TotalGames);
        Assert.Equal(bottles, StatsController.Instance.BottlesCount);
    }

    [Fact]
    public void HudSwitchesTheCameraPausesAndCountsAPowerUpDown()
    {
        using var game = new GameSession();
        game.StartRun();
        PersonController person = PersonController.Instance;
        // The run starts behind the person. Each camera-button click toggles between the two
        // cameras, and the first switches the view to LookForward.
        Assert.Same(person.followBehindCamera, GameController.ActiveCamera);

        game.Do("click camera-button");
        Assert.Equal(PersonController.ViewType.LookForward, PersonController.PersonView);
        Assert.Same(person.lookForwardCamera, GameController.ActiveCamera);
        game.Do("click camera-button");
        Assert.Same(person.followBehindCamera, GameController.ActiveCamera);

        // The bar's foreground stays hidden until a Claw is taken. Its x scale then shrinks within
        // a second as the power-up counts down.
        Assert.False(UIController.Instance.alcoholBar.foreground.enabled);
        game.Do("hit Claw");
        Assert.True(UIController.Instance.alcoholBar.foreground.enabled);
        float full = UIController.Instance.alcoholBar.foreground.transform.localScale.x;
        game.Do("wait 1");
        Assert.True(UIController.Instance.alcoholBar.foreground.transform.localScale.x < full);

        game.Do("click pause-button");
        Assert.Equal(UIController.UIType.Pause, UIController.Instance.CurrentType);
        Assert.True(game.Shows("Resume"));
    }

    [Fact]
    public void EachPowerUpShowsItsIconAndSurvivalShowsTheAlcoholBar()
    {
        using var game = new GameSession();
        game.StartRun();
        // Each item name maps to its HUD icon. After each hit, exactly that one icon of the four
        // must be drawn, so a new power-up replaces the previous one.
        var icons = new Dictionary<string, string> { { "Claw", "icon-lion" }, { "Portal", "icon-wormhole" }, { "WineBooster", "icon-megabottle" }, { "GoldenStaff", "icon-golden-staff" } };
        foreach (var item in icons)
        {
            game.Do("hit " + item.Key);
            Assert.Equal(new[] { item.Value }, Engine.Controls.Select(c => c.Text).Intersect(icons.Values));
        }

        // Start on the same prefs file goes back to the menus, where survival is bought and a
        // survival run is started.
        game.Start();
        game.BuySurvivalMode();
        game.Do("click Play", "swipe left", "click survival-card", "hit Alcohol", "hit Alcohol", "hit Portal");
        // In survival a Portal hit shows the gem control but no wormhole icon. Two bottles fill
        // the alcohol bar to 0.2 of its width, compared to four decimals.
        Assert.True(game.Shows("gem"));
        Assert.False(game.Shows("icon-wormhole"));
        UIController.ProgressBar bar = UIController.Instance.alcoholBar;
        Assert.True(bar.foreground.enabled);
        Assert.Equal(bar.width * 0.2f, bar.foreground.transform.localScale.x, 4);
    }

    [Fact]
    public void TakenBottlesAndPowerUpItemsDisappearAndObstaclesEndTheRun()
    {
        using var game = new GameSession();
        game.StartRun();
        GameSession.ClearRoad();
        game.Do("hit Alcohol");
        Assert.Equal(1, StatsController.Instance.BottlesCount);
        // One Alcohol adds one bottle and 10 alcohol to the person.
        Assert.Equal(10f, PersonController.Instance.Alcohol);

        game.Do("hit Portal");
        Assert.Equal(PowerUp.PowerUpType.WormHole, PersonPowerUp.powerUpType);
        Assert.True(PersonController.Instance.IsWormHole);
        // With the WormHole on, the obstacle list stays empty. An Obstacle hit then ends the run,
        // sets the time scale to 0 and shows the message.
        Assert.Empty(Engine.FindAll<Obstacle>());

        game.Do("hit Obstacle");
        Assert.Equal(UIController.UIType.DeathScreen, UIController.Instance.CurrentType);
        Assert.Equal(0, Time.timeScale);
        Assert.True(game.Shows("You can do much better!"));
    }

    [Fact]
    public void APowerUpLastsLongerOnceItsLevelWasRaised()
    {
        using var game = new GameSession();
        game.Start();
        game.GetGems();
        // Doodle Doo is bought once from the full balance. After a Portal hit the power-up must
        // still be on at 6.8 seconds and gone by 7.1.
        game.Buy("Doodle Doo");
        game.Do("click Back", "click Play", "click classic-card");
        GameSession.ClearRoad();
        game.Do("hit Portal", "wait 6.8");
        Assert.NotNull(PersonPowerUp);
        game.Do("wait 0.3");
        Assert.Null(PersonPowerUp);
    }

    [Fact]
    public void ARunRaisesTheStoredMaximaOnlyWhenBeaten()
    {
        using var game = new GameSession();
        game.StartRun();
        // The first run lasts 1.5 seconds with two bottles, and its score becomes best.
        game.Do("wait 1.5", "hit Alcohol", "hit Alcohol", "hit Obstacle");
        int best = StatsController.Instance.Score;

        // The replay is shorter with one bottle, so the maxima keep the first run's values: best
        // for score and fly, and 2 for bottles. The totals add up to 2 games, 2 + 1 = 3 bottles
        // and best plus the second distance.
        game.Do("click Play again", "hit Alcohol", "hit Obstacle");
        StatsController stats = StatsController.Instance;
        Assert.True(stats.Score < best);
        Assert.Equal(best, stats.HighestScore);
        Assert.Equal(best, stats.LongestFly);
        Assert.Equal(2, stats.MaxBottles);
        Assert.Equal(2, stats.TotalGames);
        Assert.Equal(3, stats.TotalBottles);
        Assert.Equal(best + stats.Distance, stats.TotalDistance);
    }

    [Fact]
    public void PauseMenuShowsTheRunsFiguresAndResumes()
    {
        using var game = new GameSession();
        game.StartRun();
        // While paused, distance must not grow over a second of waiting. The pause menu draws each
        // figure right after its label.
        game.Do("wait 1", "hit Alcohol", "click pause-button");
        int distance = StatsController.Instance.Distance;
        game.Do("wait 1");
        Assert.Equal(distance, StatsController.Instance.Distance);

        StatsController stats = StatsController.Instance;
        Assert.Equal(stats.Score.ToString("N0"), game.ValueAfter("Score:"));
        Assert.Equal(stats.Distance + " m", game.ValueAfter("Distance:"));
        Assert.Equal("1", game.ValueAfter("Gems:"));
        Assert.Equal("1 x", game.ValueAfter("Multiplier:"));

        // Resume brings back the in-game screen and a time scale of 1.
        game.Do("click Resume");
        Assert.Equal(UIController.UIType.InGame, UIController.Instance.CurrentType);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NewGameAndMainMenuLoadOnlyAfterYes()
    {
        using var game = new GameSession();
        game.StartRun();
        // Engine.LevelLoads counts level loads. No in either dialog must close it without loading,
        // while Yes on New Game loads exactly one level, level 1 again, at time scale 1.
        int loads = Engine.LevelLoads;
        game.Do("click pause-button", "click New Game");
        Assert.True(game.Shows("Wise Decision?"));
        game.Do("click No", "click Main Menu", "click No");
        Assert.Equal(loads, Engine.LevelLoads);
        Assert.False(game.Shows("Wise Decision?"));

        game.Do("click New Game", "click Yes");
        Assert.Equal(loads + 1, Engine.LevelLoads);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);

        // Yes on Main Menu from pause loads level 0.
        game.Do("click pause-button", "click Main Menu", "click Yes");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void DeathScreenShowsTheRunAndPlaysAgainTweetsOrGoesToTheMenu()
    {
        using var game = new GameSession();
        game.StartRun();
        game.Do("wait 1", "hit Alcohol", "hit Obstacle");
        StatsController stats = StatsController.Instance;

        Assert.True(game.Shows("You can do much better!"));
        Assert.Equal(stats.Distance + " m", game.ValueAfter("Distance:"));
        Assert.Equal("1", game.ValueAfter("Gems:"));
        Assert.Equal("1 x", game.ValueAfter("Multiplier:"));
        Assert.True(game.Shows(stats.Score.ToString("N0")));
        Assert.Contains("Twitter: tweet composed: I just made " + stats.Score, game.Do("click twitter-button"));

        // Play again reloads level 1 straight into the game. Main Menu on the death screen loads
        // level 0 without a dialog.
        game.Do("click Play again");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(UIController.UIType.InGame, UIController.Instance.CurrentType);
        game.Do("hit Obstacle", "click Main Menu");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void FacebookLogsInOnTheFirstTapAndPostsAPngOnTheNext()
    {
        using var game = new GameSession();
        game.StartRun();
        game.Do("hit Obstacle");

        // The constructor logged out, so the first tap only logs in.
        Assert.Contains("Facebook: logged in", game.Do("click facebook-button"));
        Assert.False(game.Shows("Sent successfully"));

        // The second tap must log a POST to me/photos with an image field. The regex's [1-9]
        // requires a byte count starting with a nonzero digit, so at least one byte is sent.
        string posted = game.Do("click facebook-button");
        Assert.Matches("Reassembled: .*\"query\":\"me/photos\",\"method\":\"POST\".*\"image\"\\],\"bytes\":[1-9]", posted);
        Assert.True(game.Shows("Sent successfully"));
        game.Do("click OK");
        Assert.False(game.Shows("Sent successfully"));
    }

    [Fact]
    public void FontsComeFromTheFolderForTheScreenHeight()
    {
        using var game = new GameSession();
        // Each Start builds a new host at the given height, and the main menu's single GUIText
        // must use the Cartoonic font from the chosen folder. 520 gives iPhone_3gs, 1200 still
        // gives iPhone_4, and 1201 gives iPad.
        foreach (var size in new[] { new { Height = 520, Folder = "iPhone_3gs" }, new { Height = 1200, Folder = "iPhone_4" }, new { Height = 1201, Folder = "iPad" } })
        {
            Screen.height = size.Height;
            game.Start();
            Assert.Equal(size.Folder, FontsController.ResourcesFolder);
            Assert.Equal(size.Folder + "/Cartoonic_Massive_Regular", Engine.FindAll<GUIText>().Single().font.name);
        }

        // The loop ends at height 1201, so the run's score fonts are expected from the iPad
        // folder.
        game.Do("click Play", "click classic-card");
        Assert.Equal("iPad/Mido-score", Engine.FindAll<GUIText>().Single(t => t.name == "ScoreText").font.name);
        Assert.Equal("iPad/Mido-score-big", UIController.Instance.deathScreenScoreFont.name);
    }
}
