/*
 * Drives the in-game HUD and panels, and forwards button presses to the delegate given to
 * SetDelegate. The game pushes values in: gold, lives, wave info, and which tower panel to show.
 * The view keeps just enough state to react by itself: a table of tower button prices and the
 * current upgrade price, both rechecked in SetGold so buttons grey out or light up as gold
 * changes. SetTowerOpened must run before the first SetGold, because it creates that table.
 * Tutorial hints are child objects switched on and off by name until the hint root is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InterfaceController : MonoBehaviour
{
    [SerializeField] private Text _goldText;
    [SerializeField] private Text _livesText;
    [SerializeField] private Text _wavesText;
    [SerializeField] private Text _currentWaveHealthText;
    [SerializeField] private Text _nextWaveHealthText;

    [SerializeField] private Text _sellTowerButtonPriceText;
    [SerializeField] private Text _attackDamageTowerText;
    [SerializeField] private Text _attackDelayTowerText;

    [SerializeField] private Text _starsPauseText;

    [SerializeField] private Image _currentWaveIcon;
    [SerializeField] private Image _nextWaveIcon;

    [SerializeField] private GameObject _towersPanel;
    [SerializeField] private GameObject _buyTowerPanel;
    [SerializeField] private GameObject _currentTowerPanel;
    [SerializeField] private GameObject _pausePanel;
    [SerializeField] private GameObject _startGameHint;
    [SerializeField] private GameObject _winGameScreen;
    [SerializeField] private GameObject _looseGameScreen;

    [SerializeField] private Sprite _enemyIconSimple;
    [SerializeField] private Sprite _enemyIconFast;
    [SerializeField] private Sprite _enemyIconSlow;

    [SerializeField] private Sprite[] _speedButtonsSprites;

    [SerializeField] private GameObject[] _towerButtons;
    [SerializeField] private TowerButtonController _upgradeTowerButton;
    [SerializeField] private TowerButtonController _buyTowerButton;

    private IInterfaceControllerDelegate _delegate;

    //Нужен для того, чтобы менять интерактивность кнопки при изменении золота
    private Dictionary<Button, int> _buttonPricesDictionary;

    private int _currentGold;

    //Это значение нужно для того, чтобы при изменении золота менялось состояние кнопки Upgrade
    private int _upgradePrice;

	/// <summary>
	/// Escape toggles pause, using the pause panel's visibility as the current state.
	/// </summary>
	void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (_pausePanel.activeInHierarchy)
            {
                ResumeButton();
            }
            else
            {
                PauseButton();
            }
        }
    }

    #region Tutorial

    /// <summary>
    /// For 0 to 3, shows exactly one of four hint children, found by name under the hint root.
    /// Other numbers change nothing, and after RemoveHintAboutStartGame every call is ignored.
    /// </summary>
    public void ShowHintNumber(int number = 0)
    {
        if (_startGameHint != null)
        {
            Transform parent = _startGameHint.transform;
            if (number == 0)
            {
                parent.Find("HintText").gameObject.SetActive(true);
                parent.Find("HintText1").gameObject.SetActive(false);
                parent.Find("HintText2").gameObject.SetActive(false);
                parent.Find("HintText3").gameObject.SetActive(false);
            }
            else if (number == 1)
            {
                parent.Find("HintText").gameObject.SetActive(false);
                parent.Find("HintText1").gameObject.SetActive(true);
                parent.Find("HintText2").gameObject.SetActive(false);
                parent.Find("HintText3").gameObject.SetActive(false);
            }
            else if (number == 2)
            {
                parent.Find("HintText").gameObject.SetActive(false);
                parent.Find("HintText1").gameObject.SetActive(false);
                parent.Find("HintText2").gameObject.SetActive(true);
                parent.Find("HintText3").gameObject.SetActive(false);
            }
            else if (number == 3)
            {
                parent.Find("HintText").gameObject.SetActive(false);
                parent.Find("HintText1").gameObject.SetActive(false);
                parent.Find("HintText2").gameObject.SetActive(false);
                parent.Find("HintText3").gameObject.SetActive(true);
            }
        }
    }

    public void RemoveHintAboutStartGame()
    {
        Destroy(_startGameHint);
        // Cleared so the null check in ShowHintNumber stops later hint changes.
        _startGameHint = null;
    }

    #endregion

    #region Buttons

    /// <summary>
    /// Shared part of both tower panel variants; each variant then sets up the upgrade button.
    /// </summary>
    private void ShowCurrentTowerPanel(int sellPrice, float damage, float attackDelay)
    {
        _currentTowerPanel.SetActive(true);
        _towersPanel.SetActive(false);
        // A preview dropped by selecting a built tower leaves no tower for the buy panel.
        _buyTowerPanel.SetActive(false);

        _sellTowerButtonPriceText.text = sellPrice.ToString();

        _attackDamageTowerText.text = damage.ToString();
        _attackDelayTowerText.text = attackDelay.ToString() + " sec.";
    }

    public void ShowCurrentTowerPanelWithUpgradePrice(int upgradePrice, int sellPrice, float damage, float attackDelay)
    {
        ShowCurrentTowerPanel(sellPrice, damage, attackDelay);

        // Remembered so SetGold can enable the button once enough gold comes in. At max level the
        // price is 0, so SetGold leaves the button as set here.
        _upgradePrice = upgradePrice;

        _upgradeTowerButton.SetEnabled(true, (upgradePrice <= _currentGold));
        _upgradeTowerButton.SetPrice(upgradePrice);
    }

    public void ShowCurrentTowerPanelWithUpgradeStars(int upgradeStars, int sellPrice, float damage, float attackDelay)
    {
        ShowCurrentTowerPanel(sellPrice, damage, attackDelay);

        // A value of 0 makes SetGold ignore the upgrade button while it shows a star requirement.
        _upgradePrice = 0;

        _upgradeTowerButton.SetEnabled(false, true);
        _upgradeTowerButton.SetStars(upgradeStars);
    }

    public void ShowBuyTowerPanel(int price)
    {
        _buyTowerPanel.SetActive(true);
        _towersPanel.SetActive(false);

        _buyTowerButton.SetPrice(price);
    }

    public void ShowTowersPanel()
    {
        _buyTowerPanel.SetActive(false);
        _currentTowerPanel.SetActive(false);
        _towersPanel.SetActive(true);
    }

    #endregion

    /// <summary>
    /// Button i stands for tower number i + 1, so 1 tints the first button and 0 clears every tint.
    /// </summary>
    public void HighlightTowerButton(int buttonNumber)
    {
        for (int i = 0; i < _towerButtons.Length; i++)
        {
            Image image = _towerButtons[i].GetComponent<Image>();
            if (i + 1 == buttonNumber)
            {
                image.color = new Color(0.4f, 0.9f, 0.95f, 1);
            }
            else
            {
                image.color = Color.white;
            }
        }
    }

    #region Buttons handling

    public void BuyTowerButton()
    {
        _delegate.BuyTower();
    }

    public void CancelBuildButton()
    {
        _delegate.CancelTower();
    }

    public void UpgradeButton()
    {
        _delegate.UpgradeTower();
    }

    public void SellButton()
    {
        _delegate.SellTower();
    }

    public void BackButton()
    {
        _delegate.DiselectTower();
    }

    /// <summary>
    /// Opens the panel, freezes the game through the delegate, and refreshes the star total shown
    /// on the panel.
    /// </summary>
    public void PauseButton()
    {
        _pausePanel.SetActive(true);
        _delegate.PauseGame(true);

        _starsPauseText.text = GameData.GetData(DataKey.TotalStars).ToString();
    }

    /// <summary>
    /// Picks the sprite for the returned speed level (levels 1 to 3 map to index 0 to 2). It then
    /// resizes the image to keep its height while matching the sprite's shape: an image 80 high
    /// with a 100 by 50 sprite gives k = 1.6 and a size of 160 by 80.
    /// </summary>
    public void SpeedButton(GameObject buttonImage)
    {
        int speedType = _delegate.ChangeSpeed();

        Image image = buttonImage.GetComponent<Image>();
        image.sprite = _speedButtonsSprites[speedType - 1];

        float expectedY = image.rectTransform.sizeDelta.y;
        float currentY = image.sprite.rect.size.y;
        float k = expectedY / currentY;
        image.rectTransform.sizeDelta = image.sprite.rect.size * k;
    }

    public void RestartButton()
    {
        _delegate.RestartGame();
    }

    public void MainMenuButton()
    {
        _delegate.MainMenuClicked();
    }

    public void ResumeButton()
    {
        _pausePanel.SetActive(false);
        _delegate.PauseGame(false);
    }

    public void NextLevelButton()
    {
        _delegate.NextLevelClicked();
    }

	#endregion
	
	#region WinOrLoose

    public void ShowWinScreen(int stars, int level)
    {
        _winGameScreen.SetActive(true);
        // The screen is activated first, because GetComponentInChildren skips inactive objects by
        // default.
        _winGameScreen.GetComponentInChildren<WinGameScreenController>().Setup(stars, level);
    }

    public void ShowLooseScreen()
    {
        _looseGameScreen.SetActive(true);
    }

	#endregion

	public void SetDelegate(IInterfaceControllerDelegate newDelegate)
    {
        _delegate = newDelegate;
    }

    /// <summary>
    /// Keeps the gold label and the button states in step with gold. Each opened tower button is
    /// interactable when its level-1 price is at most the gold, so a price of 50 with 49 gold
    /// disables it.
    /// </summary>
    public void SetGold(int gold)
    {
        _currentGold = gold;

        _goldText.text = gold.ToString();

        foreach (KeyValuePair<Button, int> entry in _buttonPricesDictionary)
        {
            entry.Key.interactable = (entry.Value <= gold);
        }

        // Only a positive upgrade price on a visible tower panel is rechecked.
        if (_upgradePrice > 0 && _currentTowerPanel.activeInHierarchy)
        {
            _upgradeTowerButton.SetInteractable((_upgradePrice <= gold));
        }
    }

    public void SetLives(int lives)
    {
        _livesText.text = lives.ToString();
    }

    /// <summary>
    /// Rebuilds the button price table. Buttons for tower numbers 1 to number are enabled with
    /// their level-1 price and registered; the rest are disabled and show the stars needed to
    /// unlock them. With number 2, buttons three and up are locked.
    /// </summary>
    public void SetTowerOpened(int number)
    {
        _buttonPricesDictionary = new Dictionary<Button, int>();

        for (int i = 0; i < _towerButtons.Length; i++)
        {
            int towerNumber = i + 1;
            TowerButtonController towerButton = _towerButtons[i].GetComponent<TowerButtonController>();
            bool isOpened = (towerNumber <= number);

            towerButton.SetEnabled(isOpened, true);

            if (isOpened)
            {
                int price = TowersHelper.GetPrice((TowerTypes)(i + 1), 1);
                towerButton.SetPrice(price);

                Button button = _towerButtons[i].GetComponent<Button>();
                _buttonPricesDictionary.Add(button, price);
            }
            else
            {
                towerButton.SetStars(Constants.GetStarsNeededForTower(towerNumber));
            }
        }
    }

    /// <summary>
    /// A wave number of 0 means nothing has spawned yet, and a next health of 0 means there is no
    /// next wave. Either case shows ~ and makes that icon transparent instead of setting its
    /// sprite.
    /// </summary>
    public void SetWave(int waveNumber, int maxWaveNumber, int health, int nextWaveHealth, EnemyType currentType, EnemyType nextType)
    {
        _wavesText.text = waveNumber.ToString() + " / " + maxWaveNumber.ToString();

        if (waveNumber > 0)
        {
            _currentWaveHealthText.text = health.ToString();
            _currentWaveIcon.sprite = GetEnemyIconByType(currentType);
            _currentWaveIcon.color = Constants.GetEnemyColor();
        }
        else
        {
            _currentWaveHealthText.text = "~";
            _currentWaveIcon.color = Color.clear;
        }

        if (nextWaveHealth > 0)
        {
            _nextWaveHealthText.text = nextWaveHealth.ToString();
            _nextWaveIcon.sprite = GetEnemyIconByType(nextType);
            _nextWaveIcon.color = Constants.GetEnemyColor();
        }
        else
        {
            _nextWaveHealthText.text = "~";
            _nextWaveIcon.color = Color.clear;
        }
    }

    /// <summary>
    /// Types with no sprite listed here return null.
    /// </summary>
    private Sprite GetEnemyIconByType(EnemyType type)
    {
        switch (type)
        {
            case EnemyType.EnemyNormal:
                return _enemyIconSimple;

            case EnemyType.EnemyFast:
                return _enemyIconFast;

            case EnemyType.EnemySlow:
                return _enemyIconSlow;

            default:
                return null;
        }
    }

}
