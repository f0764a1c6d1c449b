/*
 * Runs one level of the tower defense game. Start spawns the level builder and passes it this
 * controller as its delegate. StartGame then wires up the sound, interface and enemy spawner,
 * resets gold, lives and wave counters, and shows a preview of the first wave. Placing a tower
 * takes two steps: a block click returns a level-1 preview tower, SelectTower keeps it in
 * _selectedTower, and selecting that same preview again, or pressing the buy button, pays for it
 * and activates it. The first purchase starts the waves. Each kill or escape lowers the wave's
 * remaining count, and at zero the next wave follows, until the last one ends in a win.
 * Time.timeScale serves as the pause and speed state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour, ILevelBuilderDelegate, IEnemyDelegate, IInterfaceControllerDelegate, LevelBlockDelegate
{
    /// <summary>
    /// Static, so it survives the scene reloads done by NextLevelClicked and RestartGame; Start
    /// hands it to the level builder, and the win branch stores progress under it.
    /// </summary>
    public static int SelectedLevel = 1;
    private static int MAX_SPEED_LEVEL = 3;

    [SerializeField]private TowersHelper _towersHelper;
    [SerializeField]private GameObject _levelBuilderPrefab;
    /// <summary>
    /// The type chosen on the towers panel. Block clicks, the buy panel and BuyTower all price
    /// against it, and callers pass 0 to SetTower to clear it.
    /// </summary>
    private TowerTypes _towerTypeToBuild;

    private int _gold;
    private int _lives;
    private int _currentWave;
    private int _maxWave;

    /// <summary>
    /// Holds either a built tower (IsActivated true) shown in the tower panel, or an unpaid preview
    /// that is destroyed when the selection moves away from it.
    /// </summary>
    private ITower _selectedTower;

    private EnemySpawner _enemySpawner;
    private InterfaceController _interfaceController;

    private IWavesBuilder _waveBuilder;

    private SoundController _soundController;

    private AdMobHelper _admobHelper;

    private bool _gameStarted;
    private int _enemyPrice;

    private int _gameSpeedLevel = 1;
    /// <summary>
    /// Kills and escapes still due in the current wave; reaching 0 schedules the next wave.
    /// </summary>
    private int _waveEnemiesLeft;
    private int _totalStars;

    private bool _tutorialActive;

    /// <summary>
    /// Limits the pause interstitial to one per loaded scene.
    /// </summary>
    private bool _pauseAdWasShowed;

	// Use this for initialization
	void Start()
    {
        // timeScale is global and outlives scene loads, so a reload after a loss or from the pause
        // menu would otherwise start frozen.
        Time.timeScale = 1;

        GameObject levelBuilderObject = Instantiate(_levelBuilderPrefab);
        LevelBuilder builder = levelBuilderObject.GetComponent<LevelBuilder>();
        builder.Delegate = this;
        builder.LevelPosition = new Vector2(-1.375f, -0.25f);
        builder.LevelNumber = SelectedLevel;
        builder.BuildTowersHelper = _towersHelper;

        _admobHelper = GameObject.Find("AdMobHelper").GetComponent<AdMobHelper>();
	}

    #region Setup

    public void StartGame(int level)
    {
        _soundController = FindObjectOfType<SoundController>();

        _interfaceController = FindObjectOfType<InterfaceController>();
        _interfaceController.SetDelegate(this);
        // This must run before ResetValues, because the SetGold call there walks the button price
        // table that SetTowerOpened builds.
        _interfaceController.SetTowerOpened(GameData.GetData(DataKey.TowerOpened));

        // Level 1 runs the tutorial: hints 1 to 3 follow the choose, place and buy steps until the
        // first wave starts.
        if (level == 1)
        {
            _tutorialActive = true;
            _interfaceController.ShowHintNumber(1);
        }
        else
        {
            _interfaceController.ShowHintNumber(0);
        }

        _waveBuilder = new WavesBuilder(level);

        // ResetValues reads the wave count from _waveBuilder, so the builder has to exist first.
        ResetValues();

        _enemySpawner = FindObjectOfType<EnemySpawner>();
        _enemySpawner.SetEnemyDelegate(this);

        SetupInterfaceWavesPanel();

        AnalyticsHelper.LevelStart(level);
    }

    private void ResetValues()
    {
        _totalStars = GameData.GetData(DataKey.TotalStars);

        _lives = Constants.MAX_LIVES;

        // Start gold comes from the static SelectedLevel, not from StartGame's level argument.
        _gold = Constants.GetStartGold(SelectedLevel);

        _currentWave = 0;
        _maxWave = _waveBuilder.GetMaxWave();

        _gameStarted = false;

        _interfaceController.SetGold(_gold);
        _interfaceController.SetLives(_lives);
    }

    #endregion

    #region LevelBlock

    public void SetTower(int type)
    {
        if ((int)_towerTypeToBuild == type)
        {
            _towerTypeToBuild = TowerTypes.None;
            _interfaceController.HighlightTowerButton(0);

            if (_tutorialActive)
            {
                _interfaceController.ShowHintNumber(1);
            }

        }
        else
        {
            _towerTypeToBuild = (TowerTypes)type;
            _interfaceController.HighlightTowerButton(type);

            if (_tutorialActive)
            {
                _interfaceController.ShowHintNumber(2);
            }
        }
    }

    /// <summary>
    /// Answers a block click with a new level-1 preview of the chosen type, or with null. It
    /// returns null while timeScale is 0, when gold is short or the price is not positive, and when
    /// the click only deselects a built tower. A pending preview is destroyed and the click is
    /// retried with no selection, so clicking another block moves the preview there.
    /// </summary>
    public GameObject LevelBlockClicked()
    {
        if (Time.timeScale <= 0)
        {
            return null;
        }

        if (_selectedTower == null)
        {
            int towerPrice = TowersHelper.GetPrice(_towerTypeToBuild, 1);

            if (towerPrice > 0 && _gold >= towerPrice)
            {
                return _towersHelper.GetTower(_towerTypeToBuild, 1);
            }
        }
        else if (_selectedTower.IsActivated())
        {
            DiselectTower();
        }
        else
        {
            _selectedTower.Destroy();
            _selectedTower = null;
            // The recursion stops after one step, because _selectedTower is now null.
            return LevelBlockClicked();
        }
    
        return null;
    }

    /// <summary>
    /// Only a built tower is released here; an unpaid preview stays selected.
    /// </summary>
    public void CancelModeLevelBlockClicked()
    {
        if (_selectedTower != null && _selectedTower.IsActivated())
        {
            DiselectTower();
        }
    }

    /// <summary>
    /// Selecting the same unpaid preview a second time buys it. Otherwise the previous selection is
    /// released (a built tower is unhighlighted, a preview destroyed), and the panel for the new
    /// tower is shown.
    /// </summary>
    public void SelectTower(ITower tower, bool firstTime)
    {
        if (_selectedTower == tower && !_selectedTower.IsActivated())
        {
            BuyTower();
        }
        else
        {
            if (_selectedTower != null)
            {
                if (_selectedTower.IsActivated())
                {
                    _selectedTower.SetSelected(false);
                }
                else
                {
                    _selectedTower.Destroy();
                    _selectedTower = null;
                }
            }

            tower.SetSelected(true);
            _selectedTower = tower;

            if (tower.IsActivated())
            {
                // The level an upgrade would reach. Past the last level TowersHelper prices it at
                // 0, which marks the tower as maxed.
                int level = _selectedTower.GetLevel() + 1;

                float damage = _selectedTower.GetAttackDamage();
                float attackDelay = _selectedTower.GetAttackDelay();
                int sellPrice = 10;
                int upgradePrice = TowersHelper.GetPrice(_selectedTower.GetTowerType(), level);

                bool isMaxLevel = (upgradePrice == 0);

                // Upgrades to this level unlock with total stars; while locked, the panel shows
                // the stars needed instead of a price. At max level the price branch runs with a
                // price of 0.
                bool levelOpenedInSettings = (GameData.GetData(DataKey.UpgradeOpened) >= level);

                if (isMaxLevel || levelOpenedInSettings)
                {
                    _interfaceController.ShowCurrentTowerPanelWithUpgradePrice(upgradePrice, sellPrice, damage, attackDelay);
                }
                else
                {
                    int upgradeStars = Constants.GetStarsNeededForTowerUpgrade(level);

                    _interfaceController.ShowCurrentTowerPanelWithUpgradeStars(upgradeStars, sellPrice, damage, attackDelay);
                }
            }
            else
            {
                // The preview was made from _towerTypeToBuild, so its buy price is looked up the
                // same way.
                int price = TowersHelper.GetPrice(_towerTypeToBuild, 1);
                _interfaceController.ShowBuyTowerPanel(price);

                if (_tutorialActive)
                {
                    _interfaceController.ShowHintNumber(3);
                }
            }

        }
    }

    /// <summary>
    /// Runs only from the first purchase; it ends the tutorial and destroys the start hint object
    /// for good.
    /// </summary>
    private void StartFirstWave()
    {
        _enemySpawner.RemoveArrow();

        _gameStarted = true;
        _tutorialActive = false;
        _interfaceController.RemoveHintAboutStartGame();

        StartNextWave();
    }

    #endregion

    #region Tower

    /// <summary>
    /// Charges the level-1 price of the chosen type, which is the type the preview was made from,
    /// and then activates the preview.
    /// </summary>
    public void BuyTower()
    {
        ChangeGold(-TowersHelper.GetPrice(_towerTypeToBuild, 1));

        if (_selectedTower != null)
        {
            _selectedTower.Activate();
            _selectedTower.SetSelected(false);
            _selectedTower = null;

            if (!_gameStarted)
            {
                StartFirstWave();
            }

            _soundController.PlayTowerBuild();
        }

        SetTower(0);
        _interfaceController.ShowTowersPanel();
    }

    private void ChangeGold(int value)
    {
        _gold += value;
        _interfaceController.SetGold(_gold);
    }

    #endregion

    #region Enemy

    public void EnemyGone()
    {
        _soundController.PlayEnemyEnd();

        // An escape costs one life. At zero the game freezes and the loss screen shows, with an
        // interstitial from level 3 on; the wave count is not lowered then, so no further wave is
        // scheduled.
        _lives--;
        _interfaceController.SetLives(_lives);

        if (_lives <= 0)
        {
            Time.timeScale = 0;
            _interfaceController.ShowLooseScreen();

            if (SelectedLevel >= 3)
            {
                _admobHelper.ShowInterstitial();
            }
        }
        else
        {
            DecreaseEnemiesCount();
        }
    }

    /// <summary>
    /// A kill pays the per-enemy gold that StartNextWave stored for the current wave.
    /// </summary>
    public void EnemyDead()
    {
        ChangeGold(_enemyPrice);
        DecreaseEnemiesCount();
    }

    public void EnemyStart()
    {
    }

    private void DecreaseEnemiesCount()
    {
        _waveEnemiesLeft--;

        if (_waveEnemiesLeft <= 0)
        {
            WaveEnded();
        }
    }

    #endregion

    #region Waves

    public void WaveEnded()
    {
        // The delayed call is made by method name, so renaming StartNextWave would quietly stop
        // the waves.
        Invoke("StartNextWave", 2f);
    }

    /// <summary>
    /// Shows the counter as 0 of max and previews wave 1. The current health of 0 makes the
    /// interface show ~ and hide the current icon.
    /// </summary>
    private void SetupInterfaceWavesPanel()
    {
        Wave wave = _waveBuilder.CreateWave(1);
        int health = wave.enemyHealth;
        EnemyType type = wave.enemyType;

        _interfaceController.SetWave(0, _maxWave, 0, health, EnemyType.EnemyNormal, type);
    }

    /// <summary>
    /// Advances _currentWave and either launches that wave or, once past _maxWave, ends the level
    /// as a win. The enemy price and count are stored before the spawner gets the wave, because
    /// kills and escapes report back against them.
    /// </summary>
    private void StartNextWave()
    {
        TowerController.sShotsWithSoundWhileLastMoment = 0;

        _currentWave++;

        if (_currentWave <= _maxWave)
        {
            Wave wave = _waveBuilder.CreateWave(_currentWave);
            _enemyPrice = wave.enemyPrice;
            _waveEnemiesLeft = wave.enemiesCount;

            _enemySpawner.SetWave(wave);

            // For the last wave these stay 0, which hides the next-wave preview.
            int nextHealth = 0;
            EnemyType nextType = EnemyType.EnemyNormal;

            if (_currentWave < _maxWave)
            {
                Wave nextWave = _waveBuilder.CreateWave(_currentWave + 1);
                nextHealth = nextWave.enemyHealth;
                nextType = nextWave.enemyType;
            }

            _interfaceController.SetWave(_currentWave, _maxWave, wave.enemyHealth, nextHealth, wave.enemyType, nextType);
        }
        //Если это последняя волна
        else
        {
            Time.timeScale = 1;

            // Stars come from remaining lives, with integer halving: if MAX_LIVES were 10, then 9
            // or 10 lives give 3 stars, 5 to 8 give 2, and 1 to 4 give 1.
            int stars = 1;

            if (_lives >= Constants.MAX_LIVES - 1)
                stars = 3;
            else if (_lives >= Constants.MAX_LIVES / 2)
                stars = 2;

            AnalyticsHelper.LevelComplete(SelectedLevel, _lives, _gold);

            // GameData keeps only higher values, so replaying a level never lowers its record.
            GameData.SetData(DataKey.LevelFinished, SelectedLevel);
            GameData.SetData(DataKey.LevelStars, SelectedLevel, stars);

            _interfaceController.ShowWinScreen(stars, SelectedLevel);
            if (SelectedLevel >= 3 && Random.value < 0.5f)
            {
                _admobHelper.ShowInterstitial();
            }
        }
    }

    #endregion

    #region Pause Panel Buttons

    /// <summary>
    /// Cycles the speed level 1, 2, 3, 1: 1 % 3 + 1 = 2, 2 % 3 + 1 = 3, 3 % 3 + 1 = 1. It returns
    /// the new level so the speed button can pick its sprite.
    /// </summary>
    public int ChangeSpeed()
    {
        _gameSpeedLevel = _gameSpeedLevel % MAX_SPEED_LEVEL + 1;
        // timeScale equals the speed level, so speed 3 runs the game three times as fast. While
        // paused or after a loss, timeScale stays 0 and PauseGame applies the level on resume.
        if (Time.timeScale > 0)
        {
            Time.timeScale = 1 + 1f * (_gameSpeedLevel - 1);
        }

        return _gameSpeedLevel;
    }

    public int GetGold()
    {
        return _gold;
    }

    #endregion

    #region Interface callbacks

    public void CancelTower()
    {
        if (_selectedTower != null)
        {
            _selectedTower.Destroy();
            _selectedTower = null;
        }

        SetTower(0);
        _interfaceController.ShowTowersPanel();

        if (_tutorialActive)
        {
            _interfaceController.ShowHintNumber(1);
        }
    }

    /// <summary>
    /// Charges the next level's price, upgrades the tower and re-offers the following level. A
    /// price of 0 (max level) or short gold does nothing. The panel choice here mirrors SelectTower
    /// and has to stay the same.
    /// </summary>
    public void UpgradeTower() 
    {
        if (_selectedTower == null)
            return;

        int nextLevel = _selectedTower.GetLevel() + 1;
        int price = TowersHelper.GetPrice(_selectedTower.GetTowerType(), nextLevel);

        if (price != 0 && price <= _gold)
        {
            ChangeGold(-price);

            _selectedTower.SetSelected(false);
            _selectedTower.Upgrade(0);
            _selectedTower.SetSelected(true);

            // Now one past the upgraded level, for the next upgrade offer.
            int level = _selectedTower.GetLevel() + 1;

            float damage = _selectedTower.GetAttackDamage();
            float attackDelay = _selectedTower.GetAttackDelay();
            int sellPrice = 10;
            price = TowersHelper.GetPrice(_selectedTower.GetTowerType(), level);

            bool isMaxLevel = (price == 0);

            bool levelOpenedInSettings = (GameData.GetData(DataKey.UpgradeOpened) >= level);

            if (isMaxLevel || levelOpenedInSettings)
            {
                _interfaceController.ShowCurrentTowerPanelWithUpgradePrice(price, sellPrice, damage, attackDelay);
            }
            else
            {
                int upgradeStars = Constants.GetStarsNeededForTowerUpgrade(level);

                _interfaceController.ShowCurrentTowerPanelWithUpgradeStars(upgradeStars, sellPrice, damage, attackDelay);
            }
        }
    }

    /// <summary>
    /// Refunds the same flat 10 that the tower panel shows as sellPrice.
    /// </summary>
    public void SellTower()
    {
        ChangeGold(10);

        _selectedTower.Destroy();
        _selectedTower = null;

        SetTower(0);
        _interfaceController.ShowTowersPanel();
    }

    public void DiselectTower()
    {
        if (_selectedTower != null)
        {
            _selectedTower.SetSelected(false);
            _selectedTower = null;
        }
        SetTower(0);
        _interfaceController.ShowTowersPanel();
    }

    /// <summary>
    /// Triggers only once a life has been lost. The flag is set before the level check, so on
    /// levels 1 and 2 the one chance passes without an ad.
    /// </summary>
    private void CheckPauseAdToShow()
    {
        if (!_pauseAdWasShowed && _lives < Constants.MAX_LIVES)
        {
            _pauseAdWasShowed = true;
            if (SelectedLevel >= 3)
            {
                _admobHelper.ShowInterstitial();
            }
        }
    }

    public void PauseGame(bool pause)
    {
        if (pause)
        {
            Time.timeScale = 0;
            CheckPauseAdToShow();
        }
        else if (_lives > 0)
        {
            // Only while lives are left: a loss keeps the game frozen.
            Time.timeScale = 1 + 1f * (_gameSpeedLevel - 1);
        }
    }

	#endregion

	public void MainMenuClicked()
    {
        // Leaving through the menu is logged as a failed attempt at the current wave.
        AnalyticsHelper.LevelFail(SelectedLevel, _currentWave, _lives);
        GoMainMenu();
    }

    public void NextLevelClicked()
    {
        // Follows the highest finished level rather than the one just played, so finishing an old
        // level leads to the furthest unlocked one. Past 40, or without enough stars, it returns
        // to the menu.
        int nextLevel = GameData.GetData(DataKey.LevelFinished) + 1;
        if (nextLevel > 40)
        {
            GoMainMenu();
            return;
        }
        bool levelIsOpen = (Constants.GetStarsNeededForLevel(nextLevel) <= GameData.GetData(DataKey.TotalStars));
        if (levelIsOpen)
        {
            // Set before the reload, because the fresh scene's Start reads this static.
            SelectedLevel = nextLevel;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            GoMainMenu();
        }
        
    }

    private void GoMainMenu()
    {
        // Build index 0 is loaded as the main menu.
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// SelectedLevel is left unchanged, so the reload starts the same level again.
    /// </summary>
    public void RestartGame()
    {
		AnalyticsHelper.LevelFail(SelectedLevel, _currentWave, _lives);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
