using UnityEngine;

/// <summary>
/// Game balance numbers that are not kept in TowersHelper or WavesBuilder.
/// </summary>
public static class Constants
{
    public const int MAX_LIVES = 10;

    // Enemy speeds in units per second.
    public const float ENEMY_NORMAL_SPEED = 1f;
    public const float ENEMY_FAST_SPEED = 1.6f;
    public const float ENEMY_SLOW_SPEED = 0.7f;

    public const float ENEMY_SPAWN_DELAY = 1f;
    public const float BOSS_HEALTH_FACTOR = 2f;

    public const float SPLASH_RADIUS = 1f;
    public const float FROST_SPEED_FACTOR = 0.5f;
    public const float FROST_TIME = 1f;

    public const int MAX_SHOTS_WITH_SOUND = 10;

    public static int GetStartGold(int level)
    {
        return 100 + 5 * (level - 1);
    }

    /// <summary>
    /// Takes the tower type as a number; any number that is no tower type needs 0 stars.
    /// </summary>
    public static int GetStarsNeededForTower(int type)
    {
        switch ((TowerTypes)type)
        {
            case TowerTypes.Splash:
                return 6;
            case TowerTypes.Frost:
                return 15;
            case TowerTypes.Sniper:
                return 30;
            default:
                return 0;
        }
    }

    public static int GetStarsNeededForTowerUpgrade(int level)
    {
        switch (level)
        {
            case 3:
                return 9;
            case 4:
                return 24;
            case 5:
                return 45;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Every fifth level from 6 to 36 also needs stars: two for each level before it.
    /// </summary>
    public static int GetStarsNeededForLevel(int level)
    {
        if (level >= 6 && level <= 36 && level % 5 == 1)
        {
            return 2 * (level - 1);
        }
        return 0;
    }

    public static Color GetEnemyColor()
    {
        return Color.white;
    }
}
