/*
 * Keeps player progress in PlayerPrefs behind a DataKey switch. The highest finished level and
 * each level's stars are stored; total stars, opened tower types and opened upgrade levels are all
 * derived from stars. Total stars are cached in a static field and recomputed after a level's
 * stars rise. Setters only ever raise a stored value, and the derived keys reject writes.
 */
using UnityEngine;

public class GameData
{
    #region Data

    /// <summary>
    /// -1 marks the cache as stale; any other value is the last computed sum.
    /// </summary>
    private static int TotalStarsSavedValue = -1;

    #endregion

    #region Methods

    /// <summary>
    /// Sums the stored stars over levels 1 to 40; levels never scored read as 0.
    /// </summary>
    private static int CalculateTotalStars()
    {
        int total = 0;

        for (int i = 1; i <= 40; i++)
        {
            total += GetData(DataKey.LevelStars, i);
        }

        TotalStarsSavedValue = total;

        return total;
    }

    #endregion

    #region Getters

    public static int GetData(DataKey key)
    {
        switch (key)
        {
            case DataKey.LevelFinished:
                return PlayerPrefs.GetInt("LevelFinished", 0);

            case DataKey.TotalStars:
                    if (TotalStarsSavedValue != -1)
                    {
                        return TotalStarsSavedValue;
                    }
                    else
                    {
                        return CalculateTotalStars();
                    }

            case DataKey.TowerOpened:
                    int totalStars = GetData(DataKey.TotalStars);
                    int type = 4;
                    // Counts down from type 4 to the highest type whose star requirement the total
                    // meets. With requirements of, say, 30 for type 4 and 20 for type 3, a total
                    // of 25 returns 3.
                    while (totalStars < Constants.GetStarsNeededForTower(type))
                    {
                        type--;
                    }

                    return type;

            case DataKey.UpgradeOpened:
                    int stars = GetData(DataKey.TotalStars);
                    // The same countdown, starting from upgrade level 5 and checking the upgrade
                    // star requirements.
                    int currentLevel = 5;
                    while (stars < Constants.GetStarsNeededForTowerUpgrade(currentLevel))
                    {
                        currentLevel--;
                    }

                    return currentLevel;

            default:
                throw new System.Exception("Need additionalData. Try GetData(DataKey key, int additionalData) method");
        }

        
    }

    public static int GetData(DataKey key, int additionalData)
    {
        switch (key)
        {
            case DataKey.LevelStars:
                return PlayerPrefs.GetInt("LevelStars" + additionalData.ToString(), 0);

            default:
                throw new System.Exception("Try GetData(DataKey key) method");
        }
    }
    #endregion

    #region Setters

    public static void SetData(DataKey key, int value)
    {
        switch (key)
        {
            case DataKey.LevelFinished:
                // Stored only if higher, so replays never lower the finished level.
                if (GetData(key) < value)
                {
                    PlayerPrefs.SetInt("LevelFinished", value);
                }
                break;

            case DataKey.TotalStars:
            case DataKey.TowerOpened:
            case DataKey.UpgradeOpened:
                throw new System.Exception("This property is read only");

            default:
                throw new System.Exception("Need additionalData. Try GetData(DataKey key, int additionalData) method");
        }
    }

    public static void SetData(DataKey key, int additionalData, int value)
    {
        switch (key)
        {
            case DataKey.LevelStars:
                if (GetData(key, additionalData) < value)
                {
                    PlayerPrefs.SetInt("LevelStars" + additionalData.ToString(), value);
                    // Invalidates the cached total so the next TotalStars read sums again.
                    TotalStarsSavedValue = -1;
                }
                break;

            default:
                throw new System.Exception("Try GetData(DataKey key) method");
        }
    }


    #endregion
}
