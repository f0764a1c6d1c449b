/// <summary>
/// Actions the game interface forwards: buying, upgrading, selling and selecting towers, speed,
/// gold, pause and level navigation.
/// </summary>
public interface IInterfaceControllerDelegate
{
    void CancelTower();

    void BuyTower();

    int ChangeSpeed();

    int GetGold();

    void UpgradeTower();

    void SellTower();

    void DiselectTower();

    void PauseGame(bool pause);

    void RestartGame();

    void MainMenuClicked();

    void NextLevelClicked();
}
