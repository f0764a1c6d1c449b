/// <summary>
/// Five keys numbered 0 to 4 naming level, star, tower and upgrade data.
/// </summary>
public enum DataKey
{
    LevelFinished = 0,
    LevelStars = 1,
    TotalStars = 2,
    TowerOpened = 3,
    UpgradeOpened = 4
}
