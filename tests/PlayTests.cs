/*
 * Plays the game end to end through the Game helper. Each test starts a fresh player with
 * Game.Start, enters a level by pressing its menu button, then drives it with presses, cell
 * clicks, the back key and Host.Run. Results are read from on-screen texts, GameData,
 * Time.timeScale and the captured console output. Every Game.Press, Click and Key runs one frame
 * after acting, so the asserts see what the game's Start and Update left behind. Game.Start resets
 * the shared engine, which is why some tests call it again midway to switch player.
 */
using BraraRel.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What a player does, played through the scenes as the start builds them. On level 1 the road runs
/// along rows 1 and 5 and column 7; (6, 2) and (6, 4) are the free cells by its corners.
/// </summary>
public class PlayTests
{
    [Fact]
    public void MenuUnlocksLevelsInOrderAndByStars()
    {
        Game.Start();

        Assert.True(Game.Interactable("Level1"));
        Assert.NotEqual(Color.white, GameObject.Find("Level1").GetComponent<Image>().color);
        // Level2 waits only on level 1, so its lock shows neither a star count nor the star icon.
        // Level6 shows the 10 stars it asks for.
        Assert.False(Game.Interactable("Level2"));
        Transform bareLock = GameObject.Find("Level2").transform.Find("Locked");
        Assert.False(bareLock.Find("Text").gameObject.activeSelf || bareLock.Find("LockedStarIcon").gameObject.activeSelf);
        Transform starsLock = GameObject.Find("Level6").transform.Find("Locked");
        Assert.True(starsLock.Find("Text").gameObject.activeSelf);
        Assert.Equal("10", starsLock.Find("Text").GetComponent<Text>().text);

        Game.Press("Level1");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // Game.Start routed Console output into Game.Output, so the analytics lines the game
        // writes can be searched there.
        Assert.Contains("Analytics: LevelStart level 1", Game.Output.ToString());
    }

    [Fact]
    public void LevelStartsWithGoldLivesWavesAndTowerButtons()
    {
        Game.Start();
        Game.Press("Level1");

        Assert.Equal("100", Game.Text("GoldText"));
        Assert.Equal("10", Game.Text("LivesText"));
        Assert.Equal("0 / 10", Game.Text("WavesText"));
        Assert.Equal("2", Game.Text("NextWaveHealthText"));
        Assert.Equal("45", Game.Text("TowerButton1", "PriceText"));
        Assert.True(Game.Interactable("TowerButton1"));
        // Star counts that towers 2, 3 and 4 ask for, read from each button's StarsText. With no
        // stars won, all three stay locked.
        string[] stars = { "6", "15", "30" };
        for (int i = 2; i <= 4; i++)
        {
            Assert.False(Game.Interactable("TowerButton" + i));
            Assert.Equal(stars[i - 2], Game.Text("TowerButton" + i, "StarsText"));
        }
        // Level 1 shows its first tutorial hint, HintText1, and not the general HintText. Level 2
        // shows the reverse.
        Assert.True(Game.Shown("HintText1"));
        Assert.False(Game.Shown("HintText"));

        Game.Start(1);
        Game.Press("Level2");
        Assert.Equal("105", Game.Text("GoldText"));
        Assert.True(Game.Shown("HintText"));
        Assert.False(Game.Shown("HintText1"));
    }

    [Fact]
    public void PlacedTowerIsBoughtOrCancelled()
    {
        Game.Start();
        Game.Press("Level1");

        Game.Press("TowerButton1");
        // Game.Click turns a cell into a world point. Column 6, row 2 becomes (6 - 5.375, 3.25 -
        // 2) = (0.625, 1.25), and the nearest OnMouseDown handler within half a unit gets the
        // click.
        Game.Click(6, 2);
        Assert.True(Game.Shown("BuyTowerPanel"));
        Assert.Equal("45", Game.Text("BuyButton", "PriceText"));
        Game.Press("CancelButton");
        Assert.Equal("100", Game.Text("GoldText"));
        Assert.Empty(Object.FindObjectsOfType<TowerController>());

        Game.Build(6, 2);
        // Buying charges the 45 shown: 100 - 45 = 55. The first purchase also starts wave 1 and
        // hides the start hint.
        Assert.Equal("55", Game.Text("GoldText"));
        Assert.Equal("1 / 10", Game.Text("WavesText"));
        Assert.False(Game.Shown("StartGameHint"));

        Game.Press("TowerButton1");
        Game.Click(6, 4);
        // A second click on the same preview cell buys it without the Buy panel: 55 - 45 = 10
        // gold, and both towers end up activated.
        Game.Click(6, 4);
        Assert.Equal("10", Game.Text("GoldText"));
        Assert.All(Object.FindObjectsOfType<TowerController>(), tower => Assert.True(tower.IsActivated()));
        Assert.Equal(2, Object.FindObjectsOfType<TowerController>().Length);
    }

    [Fact]
    public void BuiltTowerIsShownUpgradedAndSold()
    {
        Game.Start();
        Game.Press("Level1");
        Game.Build(6, 2);
        // About 1000 steps of 0.02 seconds each, so wave play goes on before the tower is tapped.
        Host.Run(20);

        // Tapping the built tower drops a preview, and its Buy panel with it.
        Game.Press("TowerButton1");
        Game.Click(6, 4);
        Game.Click(6, 2);
        Assert.False(Game.Shown("BuyTowerPanel"));
        Game.Click(6, 2);
        // The tower panel shows a sale price of 10, 4 damage and a shot every 0.8 seconds.
        Assert.Equal("10", Game.Text("SellPriceText"));
        Assert.Equal("4", Game.Text("DamageText"));
        Assert.Equal("0.8 sec.", Game.Text("DelayText"));
        Game.Press("BackButton");
        Assert.False(Game.Shown("CurrentTowerPanel"));
        Game.Click(6, 2);
        // Game.Click asserts a hit, so the road cell at (7, 3) must also handle OnMouseDown.
        // Tapping it closes the panel.
        Game.Click(7, 3);
        Assert.False(Game.Shown("CurrentTowerPanel"));

        Game.Click(6, 2);
        int gold = Game.Gold();
        Game.Press("UpgradeButton");
        // The upgrade costs 65 and doubles the damage from 4 to 8.
        Assert.Equal(gold - 65, Game.Gold());
        Assert.Equal("8", Game.Text("DamageText"));

        Game.Press("SellButton");
        // Selling the upgraded tower pays back 10: gold - 65 + 10 = gold - 55.
        Assert.Equal(gold - 55, Game.Gold());
        Assert.Empty(Object.FindObjectsOfType<TowerController>());
        // The empty cell still takes the click, since Game.Click asserts a hit, but it no longer
        // opens the tower panel.
        Game.Click(6, 2);
        Assert.False(Game.Shown("CurrentTowerPanel"));
    }

    [Fact]
    public void WavesPayForKillsTakeLivesAndFollowEachOther()
    {
        Game.Start();
        Game.Press("Level1");
        Game.Build(6, 2);

        Host.Run(12);
        // After 12 seconds the gold is 100 - 45 = 55 for the tower, plus 30 earned from wave 1's
        // kills, giving 85. Wave 2 has begun.
        Assert.Equal("85", Game.Text("GoldText"));
        Assert.Equal("2 / 10", Game.Text("WavesText"));

        // Without towers every enemy of wave 2 walks through.
        Game.Click(6, 2);
        Game.Press("SellButton");
        Host.Run(25);
        Assert.Equal("5", Game.Text("LivesText"));
        // The sale pays 10, so 85 + 10 = 95, and no kills add more. Lives fall from 10 to 5, and
        // wave 3 begins.
        Assert.Equal("95", Game.Text("GoldText"));
        Assert.Equal("3 / 10", Game.Text("WavesText"));
    }

    [Fact]
    public void WinningLevelOneKeepsItsStarsAndOpensLevelTwo()
    {
        Game.Start();
        Game.Press("Level1");
        Game.Build(6, 2);
        Game.Build(6, 4);
        // Cells for four more towers, one bought after each 25 seconds of play.
        int[,] cells = { { 5, 2 }, { 5, 4 }, { 6, 3 }, { 4, 2 } };
        for (int i = 0; i < cells.GetLength(0); i++)
        {
            Host.Run(25);
            Game.Build(cells[i, 0], cells[i, 1]);
        }
        // A further 150 seconds let the remaining waves of the 10 run out.
        Host.Run(150);

        Assert.True(Game.Shown("WinGameScreen"));
        Assert.Equal("1", Game.Text("LevelText"));
        int stars = GameData.GetData(DataKey.LevelStars, 1);
        Assert.InRange(stars, 1, 3);
        // Each star won is expected to play its ScaleIn animation, so the number of Animators in
        // that state equals the stars saved for level 1.
        Assert.Equal(stars, System.Array.FindAll(Object.FindObjectsOfType<Animator>(), star => star.state == "ScaleIn").Length);
        Assert.Equal(1, GameData.GetData(DataKey.LevelFinished));

        Game.Press("NextLevelButton");
        Assert.Equal(2, GameController.SelectedLevel);
        // Level 2 starts with 105 gold, as in the level-start test.
        Assert.Equal("105", Game.Text("GoldText"));
    }

    [Fact]
    public void LosingFromLevelThreeStopsTimeAndShowsAnAd()
    {
        // Two levels are marked finished, so Level3 can be pressed.
        Game.Start(2);
        Game.Press("Level3");
        // Column 8, row 0 lies more than a Simple tower's range from the road.
        Game.Build(8, 0);
        Host.Run(60);

        Assert.Equal("0", Game.Text("LivesText"));
        Assert.True(Game.Shown("LooseGameScreen"));
        Assert.Equal(0, Time.timeScale);
        // A lost game writes an interstitial ad request to the console.
        Assert.Contains("AdMob: interstitial", Game.Output.ToString());

        // Pausing and resuming with the back key keeps the lost game frozen.
        Game.Key();
        Game.Key();
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void SpeedButtonCyclesTheSpeed()
    {
        Game.Start();
        Game.Press("Level1");
        Image image = GameObject.Find("SpeedButton").GetComponent<Image>();

        // Each press moves the speed from 1 to 2, then 3, then back to 1. The button's sprite is
        // named after the new speed.
        float[] speeds = { 2, 3, 1 };
        for (int i = 0; i < speeds.Length; i++)
        {
            Game.Press("SpeedButton");
            Assert.Equal(speeds[i], Time.timeScale);
            Assert.Equal("Speed" + speeds[i], image.sprite.name);
        }
        // Back at speed 1, the button's image is 40 wide.
        Assert.Equal(40, image.rectTransform.sizeDelta.x);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestoresTheSpeed()
    {
        Game.Start();
        // Three stars saved for level 1 before entering it are what the pause panel shows.
        GameData.SetData(DataKey.LevelStars, 1, 3);
        Game.Press("Level1");
        Game.Press("SpeedButton");

        Game.Press("PauseButton");
        Assert.True(Game.Shown("PausePanel"));
        Assert.Equal("3", Game.Text("PausePanel", "StarsText"));
        Assert.Equal(0, Time.timeScale);
        Game.Press("ResumeButton");
        Assert.False(Game.Shown("PausePanel"));
        Assert.Equal(2, Time.timeScale);

        Game.Key();
        Assert.True(Game.Shown("PausePanel"));
        Assert.Equal(0, Time.timeScale);
        Game.Key();
        Assert.False(Game.Shown("PausePanel"));
        Assert.Equal(2, Time.timeScale);

        // A speed chosen while paused waits for the resume.
        Game.Press("PauseButton");
        // While paused, the press moves the chosen speed from 2 to 3 but leaves timeScale at 0
        // until resume.
        Game.Press("SpeedButton");
        Assert.Equal(0, Time.timeScale);
        Game.Press("ResumeButton");
        Assert.Equal(3, Time.timeScale);
    }

    [Fact]
    public void RestartReloadsTheLevelAndMainMenuOpensTheMenu()
    {
        Game.Start(1);
        Game.Press("Level2");
        // Cell (0, 0) buys a tower and so starts wave 1, which the fail report on restart names.
        Game.Build(0, 0);

        Game.Press("PauseButton");
        Game.Press("RestartButton");
        Assert.Equal("105", Game.Text("GoldText"));
        Assert.Equal("0 / 10", Game.Text("WavesText"));
        Assert.Contains("Analytics: LevelFail level 2, wave 1, lives 10", Game.Output.ToString());

        Game.Press("PauseButton");
        Game.Press("MainMenuButton");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // Leaving right after the restart reports wave 0, since no tower was bought in the
        // reloaded level.
        Assert.Contains("Analytics: LevelFail level 2, wave 0, lives 10", Game.Output.ToString());
    }

    [Fact]
    public void PrePlacedTowerStandsOnItsBlockAndFires()
    {
        // Level 9 holds a Splash tower at level 2 on column 2, row 1.
        Game.Start(8);
        Game.Press("Level9");

        // The pre-placed tower answers a click on its cell like a built one and shows its level-2
        // damage of 6.
        Game.Click(2, 1);
        Assert.True(Game.Shown("CurrentTowerPanel"));
        Assert.Equal("6", Game.Text("DamageText"));
        Game.Press("BackButton");

        // A tower out of the road's reach starts the waves; only the pre-placed one can kill.
        Game.Build(0, 0);
        int gold = Game.Gold();
        Host.Run(20);
        // Gold is read after the new tower's price is paid, so any rise over the 20 seconds comes
        // from kills.
        Assert.True(Game.Gold() > gold);
    }

    [Fact]
    public void TextsFollowThePlayersLanguage()
    {
        Game.Start();
        // The language is set after Game.Start and before the level loads, so the level's texts
        // come out in English.
        Locale.PlayerLanguage = SystemLanguage.English;
        Game.Press("Level1");
        Assert.Equal("Choose a tower below", Game.Text("HintText1"));
        Game.Press("TowerButton1");
        Assert.Equal("Tap a free cell\nto place the tower", Game.Text("HintText2"));

        Text text = new GameObject("Label").AddComponent<Text>();
        text.text = "as it was";
        text.gameObject.AddComponent<Localize>().localizationKey = "no_such_key";
        // AddComponent already sent Awake before the key was set. This Step sends Start and Update
        // with the key in place, and the unknown key leaves the text as it was.
        Host.Step();
        Assert.Equal("as it was", text.text);

        Game.Start();
        Locale.PlayerLanguage = SystemLanguage.Russian;
        Game.Press("Level1");
        Game.Press("PauseButton");
        Assert.Equal("Пауза", Game.Text("Title"));

        // A language with no file shows English.
        Game.Start();
        Locale.PlayerLanguage = SystemLanguage.German;
        Game.Press("Level1");
        Assert.Equal("Choose a tower below", Game.Text("HintText1"));
    }

    [Fact]
    public void OneMusicPlayerLivesAcrossScenes()
    {
        Game.Start();
        MusicPlayer music = Object.FindObjectOfType<MusicPlayer>();
        Game.Press("Level1");
        Game.Press("PauseButton");
        Game.Press("MainMenuButton");

        // Assert.Single returns the one MusicPlayer left after going to the game and back, and
        // Same checks that it is the menu's original instance.
        Assert.Same(music, Assert.Single(Object.FindObjectsOfType<MusicPlayer>()));
    }
}
