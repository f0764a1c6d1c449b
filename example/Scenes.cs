/*
 * Builds the Menu and Game scenes as code that Host runs, creating the GameObjects, child names
 * and serialized references that the scripts later find with transform.Find, FindObjectOfType or
 * their own fields. BuildMenu lays out 40 level buttons under MainMenuController. BuildGame
 * creates the prefabs for towers, enemies, path cells and the level builder, wires them into
 * TowersHelper, EnemySpawner, LevelBuilder and GameController, and then calls BuildInterface for
 * the HUD and its panels. The helpers at the end make children, buttons, price buttons, localized
 * titles and sized placeholder sprites.
 */
using BraraRel.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, with the objects, names and serialized fields that the
/// scripts look up. Art is a blank placeholder sprite.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Menu is registered first because Program.Main loads scene 0; Game is reached by name through
    /// MainMenuController.LevelButtonClicked, so the string "Game" must match.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("Menu", BuildMenu);
        Host.AddScene("Game", BuildGame);
    }

    #region Menu

    private static void BuildMenu()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("MusicPlayer").AddComponent<MusicPlayer>();

        MainMenuController menu = new GameObject("MainMenuController").AddComponent<MainMenuController>();
        Sprite fullStar = Art("StarFull");
        Sprite emptyStar = Art("StarEmpty");
        // Buttons are named Level1 to Level40, the same range and names MainMenuController walks
        // with transform.Find; a missing name there would give null and fail on GetComponent.
        for (int i = 1; i <= 40; i++)
        {
            // A fresh local per pass gives each lambda its own value; capturing i, the one
            // variable of the for loop, would make every button pass 41 once the loop ends.
            int number = i;
            GameObject button = AddButton(menu.gameObject, "Level" + number, () => menu.LevelButtonClicked(number));
            LevelButtonController levelButton = button.AddComponent<LevelButtonController>();
            // Both stars go to every button, and the strings are the button script's serialized
            // field names.
            Host.SetField(levelButton, "fullStar", fullStar);
            Host.SetField(levelButton, "emptyStar", emptyStar);

            Add<Text>(button, "Number");
            GameObject locked = Add(button, "Locked");
            Add<Text>(locked, "Text");
            // Only the locked view's icon gets art here; the three unlocked StarIcon images start
            // without a sprite.
            Add<Image>(locked, "LockedStarIcon").sprite = Art("LockedStar");
            GameObject unlocked = Add(button, "Unlocked");
            for (int star = 1; star <= 3; star++)
            {
                Add<Image>(unlocked, "StarIcon" + star);
            }
        }
    }

    #endregion

    #region Game

    /// <summary>
    /// EnemyController.Start finds PathFinder with FindObjectOfType, so the scene needs exactly
    /// this PathFinder before any enemy starts.
    /// </summary>
    private static void BuildGame()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("MusicPlayer").AddComponent<MusicPlayer>();
        new GameObject("AdMobHelper").AddComponent<AdMobHelper>();
        new GameObject("PathFinder").AddComponent<PathFinder>();

        GameObject sound = new GameObject("SoundController");
        // SoundController.Play looks up the AudioSource on its own object on each call, so the
        // source must sit on the same GameObject.
        sound.AddComponent<AudioSource>();
        SoundController soundController = sound.AddComponent<SoundController>();
        // Naming the clips lets the played sounds show by name, e.g. "Sound: TowerBuild".
        Host.SetField(soundController, "_towerBuildClip", new AudioClip { name = "TowerBuild" });
        Host.SetField(soundController, "_enemyEndClip", new AudioClip { name = "EnemyEnd" });
        Host.SetField(soundController, "_shotClip", new AudioClip { name = "Shot" });

        TowersHelper towersHelper = new GameObject("TowersHelper").AddComponent<TowersHelper>();
        string[] towerFields = { "simpleTower", "splashTower", "frostTower", "sniperTower" };
        // type runs from 1, so towerFields is read at type - 1: value 1 is paired with simpleTower
        // and value 4 with sniperTower.
        for (int type = 1; type <= 4; type++)
        {
            GameObject tower = Host.CreatePrefab((TowerTypes)type + "Tower");
            Host.SetField(tower.AddComponent<TowerController>(), "_towerType", (TowerTypes)type);
            // Each tower's Range child is created hidden.
            Add(tower, "Range").SetActive(false);
            Host.SetField(towersHelper, towerFields[type - 1], tower);
        }

        GameObject startPoint = Host.CreatePrefab("StartPoint");
        EnemySpawner spawner = startPoint.AddComponent<EnemySpawner>();
        Add(startPoint, "Arrow");
        // Enemy types 1 to 3 map onto these fields in order, and each prefab is named after its
        // enum value.
        string[] enemyFields = { "_enemyNormal", "_enemyFast", "_enemySlow" };
        for (int type = 1; type <= 3; type++)
        {
            GameObject enemy = Host.CreatePrefab(((EnemyType)type).ToString());
            enemy.AddComponent<EnemyController>();
            Host.SetField(spawner, enemyFields[type - 1], enemy);
        }

        GameObject endPoint = Host.CreatePrefab("EndPoint");
        endPoint.AddComponent<EndPoint>();

        // Road and Block both get a BlockController, so every cell can pass clicks on; dot and
        // rock are plain prefabs.
        LevelBuilder levelBuilder = Host.CreatePrefab("LevelBuilder").AddComponent<LevelBuilder>();
        GameObject road = Host.CreatePrefab("Road");
        road.AddComponent<BlockController>();
        Host.SetField(levelBuilder, "road", road);
        GameObject block = Host.CreatePrefab("Block");
        block.AddComponent<BlockController>();
        Host.SetField(levelBuilder, "block", block);
        Host.SetField(levelBuilder, "startPoint", startPoint);
        Host.SetField(levelBuilder, "endPoint", endPoint);
        Host.SetField(levelBuilder, "dot", Host.CreatePrefab("Dot"));
        Host.SetField(levelBuilder, "rock", Host.CreatePrefab("Rock"));

        GameController gameController = new GameObject("GameController").AddComponent<GameController>();
        Host.SetField(gameController, "_towersHelper", towersHelper);
        // GameController receives the level builder's object, not the component.
        Host.SetField(gameController, "_levelBuilderPrefab", levelBuilder.gameObject);

        BuildInterface(gameController);
    }

    /// <summary>
    /// Panels added with active false (buy, current tower, pause, win and lose) start hidden, while
    /// the towers panel, the start hint and the top texts start visible.
    /// </summary>
    private static void BuildInterface(GameController gameController)
    {
        InterfaceController ui = new GameObject("InterfaceController").AddComponent<InterfaceController>();
        GameObject root = ui.gameObject;

        Host.SetField(ui, "_goldText", Add<Text>(root, "GoldText"));
        Host.SetField(ui, "_livesText", Add<Text>(root, "LivesText"));
        Host.SetField(ui, "_wavesText", Add<Text>(root, "WavesText"));
        Host.SetField(ui, "_currentWaveHealthText", Add<Text>(root, "CurrentWaveHealthText"));
        Host.SetField(ui, "_nextWaveHealthText", Add<Text>(root, "NextWaveHealthText"));
        Host.SetField(ui, "_currentWaveIcon", Add<Image>(root, "CurrentWaveIcon"));
        Host.SetField(ui, "_nextWaveIcon", Add<Image>(root, "NextWaveIcon"));
        Host.SetField(ui, "_enemyIconSimple", Art("EnemyNormalIcon"));
        Host.SetField(ui, "_enemyIconFast", Art("EnemyFastIcon"));
        Host.SetField(ui, "_enemyIconSlow", Art("EnemySlowIcon"));

        GameObject towersPanel = Add(root, "TowersPanel");
        GameObject[] towerButtons = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // As in BuildMenu, the local type keeps each lambda's own value; button index 0 calls
            // SetTower(1).
            int type = i + 1;
            towerButtons[i] = AddPriceButton(towersPanel, "TowerButton" + type, () => gameController.SetTower(type)).gameObject;
        }
        Host.SetField(ui, "_towersPanel", towersPanel);
        Host.SetField(ui, "_towerButtons", towerButtons);

        GameObject buyPanel = Add(root, "BuyTowerPanel", false);
        // BuyButton is a price button because its price is shown; CancelButton is a plain button.
        Host.SetField(ui, "_buyTowerButton", AddPriceButton(buyPanel, "BuyButton", ui.BuyTowerButton));
        AddButton(buyPanel, "CancelButton", ui.CancelBuildButton);
        Host.SetField(ui, "_buyTowerPanel", buyPanel);

        GameObject towerPanel = Add(root, "CurrentTowerPanel", false);
        Host.SetField(ui, "_upgradeTowerButton", AddPriceButton(towerPanel, "UpgradeButton", ui.UpgradeButton));
        GameObject sellButton = AddButton(towerPanel, "SellButton", ui.SellButton);
        // The sell price text is a child of the sell button, not of the panel.
        Host.SetField(ui, "_sellTowerButtonPriceText", Add<Text>(sellButton, "SellPriceText"));
        AddButton(towerPanel, "BackButton", ui.BackButton);
        Host.SetField(ui, "_attackDamageTowerText", Add<Text>(towerPanel, "DamageText"));
        Host.SetField(ui, "_attackDelayTowerText", Add<Text>(towerPanel, "DelayText"));
        Host.SetField(ui, "_currentTowerPanel", towerPanel);

        GameObject pausePanel = Add(root, "PausePanel", false);
        AddTitle(pausePanel, "pause");
        Host.SetField(ui, "_starsPauseText", Add<Text>(pausePanel, "StarsText"));
        AddButton(pausePanel, "ResumeButton", ui.ResumeButton);
        AddButton(pausePanel, "RestartButton", ui.RestartButton);
        AddButton(pausePanel, "MainMenuButton", ui.MainMenuButton);
        Host.SetField(ui, "_pausePanel", pausePanel);

        GameObject hint = Add(root, "StartGameHint");
        string[] hints = { "HintText", "HintText1", "HintText2", "HintText3" };
        for (int i = 0; i < hints.Length; i++)
        {
            // Keys pair with names by index: HintText gets hint_0 and HintText3 gets hint_3.
            Add<Text>(hint, hints[i]).gameObject.AddComponent<Localize>().localizationKey = "hint_" + i;
        }
        Host.SetField(ui, "_startGameHint", hint);

        GameObject winScreen = Add(root, "WinGameScreen", false);
        WinGameScreenController winController = winScreen.AddComponent<WinGameScreenController>();
        AddTitle(winScreen, "win");
        GameObject[] stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Star1 to Star3 each get a StarAnimation child holding an Animator.
            stars[i] = Add(winScreen, "Star" + (i + 1));
            Add<Animator>(stars[i], "StarAnimation");
        }
        Host.SetField(winController, "_stars", stars);
        Host.SetField(winController, "_levelText", Add<Text>(winScreen, "LevelText"));
        AddButton(winScreen, "NextLevelButton", ui.NextLevelButton);
        AddButton(winScreen, "RestartButton", ui.RestartButton);
        AddButton(winScreen, "MainMenuButton", ui.MainMenuButton);
        Host.SetField(ui, "_winGameScreen", winScreen);

        GameObject looseScreen = Add(root, "LooseGameScreen", false);
        AddTitle(looseScreen, "lose");
        AddButton(looseScreen, "RestartButton", ui.RestartButton);
        AddButton(looseScreen, "MainMenuButton", ui.MainMenuButton);
        Host.SetField(ui, "_looseGameScreen", looseScreen);

        AddButton(root, "PauseButton", ui.PauseButton);
        // The three speed sprites differ in width, so the button is resized to each.
        Sprite[] speedSprites = { Art("Speed1", 40), Art("Speed2", 60), Art("Speed3", 80) };
        // The variable is assigned null first because C# forbids capturing an unassigned local;
        // the lambda reads it at click time, after AddButton has returned.
        GameObject speedButton = null;
        speedButton = AddButton(root, "SpeedButton", () => ui.SpeedButton(speedButton));
        Image speedImage = speedButton.GetComponent<Image>();
        speedImage.sprite = speedSprites[0];
        // 40 by 40 matches the width of Speed1, the sprite shown first.
        speedImage.rectTransform.sizeDelta = new Vector2(40, 40);
        Host.SetField(ui, "_speedButtonsSprites", speedSprites);
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Every placeholder is 40 high; only the width varies.
    /// </summary>
    private static Sprite Art(string name, float width = 40)
    {
        return new Sprite(name, new Vector2(width, 40));
    }

    /// <summary>
    /// Parenting is what lets transform.Find on the parent reach the child by its name.
    /// </summary>
    private static GameObject Add(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// The new() constraint is there only because the stub's AddComponent requires it.
    /// </summary>
    private static T Add<T>(GameObject parent, string name) where T : Component, new()
    {
        return Add(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// The Image is added next to the Button so the button has a graphic; the one listener is
    /// attached once, at build time.
    /// </summary>
    private static GameObject AddButton(GameObject parent, string name, UnityAction onClick)
    {
        GameObject button = Add(parent, name);
        button.AddComponent<Image>();
        button.AddComponent<Button>().onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// A button with a price and, hidden, the stars that it needs while locked.
    /// </summary>
    private static TowerButtonController AddPriceButton(GameObject parent, string name, UnityAction onClick)
    {
        // StarsText starts hidden, so a new price button shows its price until
        // TowerButtonController.SetEnabled switches views.
        GameObject button = AddButton(parent, name, onClick);
        TowerButtonController controller = button.AddComponent<TowerButtonController>();
        Host.SetField(controller, "_priceText", Add<Text>(button, "PriceText"));
        Text stars = Add<Text>(button, "StarsText");
        stars.gameObject.SetActive(false);
        Host.SetField(controller, "_starsText", stars);
        return controller;
    }

    /// <summary>
    /// The Title child gets a Localize component with the given key.
    /// </summary>
    private static void AddTitle(GameObject parent, string key)
    {
        Add<Text>(parent, "Title").gameObject.AddComponent<Localize>().localizationKey = key;
    }

    #endregion
}
