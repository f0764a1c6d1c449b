/*
 * Checks game rules with xUnit against the real classes: the 40 level grids from LevelKeeper,
 * keep-the-best saving and star-based unlocks in GameData, wave sizes and enemy types from
 * WavesBuilder, and tower upgrades and combat on Unity GameObjects. The tower and enemy tests call
 * Host.Reset first and then advance play with Host.Step or Host.Run. GameData is static, so its
 * test asserts the values seen right after Game.Start and then only raises stars, with each total
 * building on the one before.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that play rests on: level layouts, saved progress, waves and towers.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Row and column offsets for each direction index: 0 goes to the next column, 1 to the
    /// previous row, 2 to the previous column and 3 to the next row. Even indices move along a row
    /// and odd ones along a column, and the turn search uses this parity to find perpendicular
    /// steps.
    /// </summary>
    private static readonly int[,] STEPS = { { 0, 1 }, { -1, 0 }, { 0, -1 }, { 1, 0 } };

    [Fact]
    public void EveryLevelRunsAStraightRoadFromStartThroughItsTurnsToEnd()
    {
        // Holds each level's flattened grid, so Add returns false if two levels share a layout.
        HashSet<string> layouts = new HashSet<string>();
        int withTowers = 0;
        int withRocks = 0;
        for (int number = 1; number <= 40; number++)
        {
            int[,] level = new LevelKeeper().GetLevel(number);
            Assert.Equal(7, level.GetLength(0));
            Assert.Equal(9, level.GetLength(1));
            Assert.True(layouts.Add(string.Join(",", level.Cast<int>())), "level " + number);

            int roads = 0;
            int row = -1, column = -1;
            for (int r = 0; r < 7; r++)
            {
                for (int c = 0; c < 9; c++)
                {
                    int code = level[r, c];
                    // Allowed codes are 0, 1, 2, a start from 10 to 13, an end from 20 to 23, a
                    // turn from 31 to 39, or a value from 111 to 145 whose last digit is 1 to 5.
                    Assert.True(code <= 2 || (code >= 10 && code <= 13) || (code >= 20 && code <= 23) || (code > 30 && code < 40) || (code > 110 && code < 146 && code % 10 >= 1 && code % 10 <= 5), "level " + number);
                    // Road means 1 or any code from 3 to 99, so the start, the end and the turns
                    // all count. This total must match the walk's length.
                    roads += code == 1 || (code > 2 && code < 100) ? 1 : 0;
                    withTowers += code > 100 ? 1 : 0;
                    withRocks += code == 2 ? 1 : 0;
                    if (code >= 10 && code <= 13)
                    {
                        // A second start would find row already set and fail here.
                        Assert.Equal(-1, row);
                        row = r;
                        column = c;
                    }
                }
            }

            // Walks the road in the start's direction, turning at 31, 32, ... in order, up to the end
            // on the edge, where the next step would leave the grid.
            Assert.True(row == 0 || row == 6 || column == 0 || column == 8, "level " + number);
            // The start's last digit is the first direction, so 13 heads along index 3 to the next
            // row.
            int direction = level[row, column] - 10;
            int nextTurn = 31;
            int walked = 1;
            // The walk stops on an end code (20 to 23) and asserts along the way that every cell
            // is road, the expected turn or an end.
            while (level[row, column] < 20 || level[row, column] > 23)
            {
                row += STEPS[direction, 0];
                column += STEPS[direction, 1];
                walked++;
                int code = level[row, column];
                Assert.True(code == 1 || code == nextTurn || (code >= 20 && code <= 23), "level " + number);
                if (code == nextTurn)
                {
                    int turned = -1;
                    for (int d = 0; d < 4; d++)
                    {
                        int r = row + STEPS[d, 0], c = column + STEPS[d, 1];
                        // A turn's new direction is a perpendicular neighbour inside the grid that
                        // is not 0, 2 or above 99. If several match, the last one found wins.
                        if (d % 2 != direction % 2 && r >= 0 && r < 7 && c >= 0 && c < 9 && level[r, c] != 0 && level[r, c] != 2 && level[r, c] < 100)
                        {
                            turned = d;
                        }
                    }
                    direction = turned;
                    // Turns must come in walking order: 31 first, then 32, and so on.
                    nextTurn++;
                }
            }
            // The end's digit must equal the direction of arrival, so an end at the left edge
            // reached heading along index 2 must be 22.
            Assert.Equal(direction, level[row, column] - 20);
            int nextRow = row + STEPS[direction, 0], nextColumn = column + STEPS[direction, 1];
            Assert.True(nextRow < 0 || nextRow > 6 || nextColumn < 0 || nextColumn > 8, "level " + number);
            // walked counts the start cell too, so equality means every road cell lies on this
            // single path.
            Assert.Equal(roads, walked);
        }
        // These counts are summed over all 40 levels, not checked per level.
        Assert.True(withTowers >= 3);
        Assert.True(withRocks > 0);
    }

    [Fact]
    public void GameDataKeepsTheBestAndCountsStarsForUnlocks()
    {
        Game.Start();
        Assert.Equal(1, GameData.GetData(DataKey.TowerOpened));
        Assert.Equal(2, GameData.GetData(DataKey.UpgradeOpened));

        GameData.SetData(DataKey.LevelFinished, 3);
        // A lower value does not replace the stored 3.
        GameData.SetData(DataKey.LevelFinished, 2);
        Assert.Equal(3, GameData.GetData(DataKey.LevelFinished));

        GameData.SetData(DataKey.LevelStars, 1, 3);
        GameData.SetData(DataKey.LevelStars, 1, 1);
        Assert.Equal(3, GameData.GetData(DataKey.LevelStars, 1));

        int[] towerOpened = { 2, 2, 3, 3, 4 };
        int[] upgradeOpened = { 2, 3, 3, 4, 5 };
        // Parallel arrays: a star total followed by the tower and upgrade unlocks expected at that
        // total.
        int[] totals = { 6, 9, 15, 24, 45 };
        for (int i = 0; i < totals.Length; i++)
        {
            // Three stars a level, with the last of them giving what is left.
            for (int level = 1; level <= totals[i] / 3 + 1; level++)
            {
                // For a total of 6, levels 1 to 3 get 3, 3 and 0.
                GameData.SetData(DataKey.LevelStars, level, System.Math.Min(3, totals[i] - 3 * (level - 1)));
            }
            Assert.Equal(totals[i], GameData.GetData(DataKey.TotalStars));
            Assert.Equal(towerOpened[i], GameData.GetData(DataKey.TowerOpened));
            Assert.Equal(upgradeOpened[i], GameData.GetData(DataKey.UpgradeOpened));
        }
    }

    [Fact]
    public void WavesGrowWithTheLevelAndTurnSlowOrFast()
    {
        // Parallel arrays by index: a level, its wave count and its first wave's enemy count.
        int[] levels = { 5, 9, 19, 30, 35, 40 };
        int[] maxWaves = { 10, 10, 15, 20, 20, 25 };
        int[] enemies = { 5, 10, 10, 12, 15, 15 };
        for (int i = 0; i < levels.Length; i++)
        {
            WavesBuilder builder = new WavesBuilder(levels[i]);
            Assert.Equal(maxWaves[i], builder.GetMaxWave());
            Assert.Equal(enemies[i], builder.CreateWave(1).enemiesCount);
        }

        WavesBuilder waves = new WavesBuilder(1);
        Assert.Equal(EnemyType.EnemyNormal, waves.CreateWave(3).enemyType);
        Assert.Equal(EnemyType.EnemyFast, waves.CreateWave(4).enemyType);
        Assert.Equal(4, waves.CreateWave(4).enemyHealth);
        Assert.Equal(EnemyType.EnemySlow, waves.CreateWave(10).enemyType);
        // On level 1, wave 4 is fast with health 4 and wave 10 is slow with health 68.
        Assert.Equal(68, waves.CreateWave(10).enemyHealth);
        Assert.Equal(EnemyType.EnemySlow, new WavesBuilder(15).CreateWave(15).enemyType);
        Assert.Equal(EnemyType.EnemySlow, new WavesBuilder(20).CreateWave(20).enemyType);
    }

    [Fact]
    public void TowerUpgradeRaisesByOneOrSetsTheLevel()
    {
        Host.Reset();
        TowerController tower = new GameObject("Tower").AddComponent<TowerController>();
        Host.SetField(tower, "_towerType", TowerTypes.Sniper);

        // One plain Upgrade on a new tower gives level 2. Upgrade(4) sets the level outright, and
        // Upgrade(0) acts like a plain upgrade from 4 to 5, the level at which CanUpgrade turns
        // false.
        tower.Upgrade();
        Assert.Equal(2, tower.GetLevel());
        tower.Upgrade(4);
        Assert.Equal(4, tower.GetLevel());
        Assert.Equal(130, tower.GetAttackDamage());
        Assert.True(tower.CanUpgrade());
        tower.Upgrade(0);
        Assert.Equal(5, tower.GetLevel());
        Assert.False(tower.CanUpgrade());
    }

    /// <summary>
    /// Counts EnemyDead calls so tests can check how many enemies were killed.
    /// </summary>
    private class Deaths : IEnemyDelegate
    {
        public int count;

        public void EnemyStart()
        {
        }

        public void EnemyDead()
        {
            count++;
        }

        public void EnemyGone()
        {
        }
    }

    /// <summary>
    /// Places a normal enemy at x on the y = 0 line with the given health and death listener.
    /// </summary>
    private static EnemyController Enemy(float x, float health, IEnemyDelegate enemyDelegate)
    {
        EnemyController enemy = new GameObject("Enemy").AddComponent<EnemyController>();
        enemy.transform.position = new Vector3(x, 0, 0);
        enemy.Setup(EnemyType.EnemyNormal, health, enemyDelegate);
        return enemy;
    }

    /// <summary>
    /// A new GameObject sits at the origin, so the tower fires from x = 0 at enemies along the x
    /// axis.
    /// </summary>
    private static void Tower(TowerTypes type)
    {
        TowerController tower = new GameObject("Tower").AddComponent<TowerController>();
        Host.SetField(tower, "_towerType", type);
        tower.Activate();
    }

    [Fact]
    public void SplashHitsAroundItsTargetAndFrostSlowsIt()
    {
        Host.Reset();
        // A move point far out on +x gives every enemy a place to walk toward.
        new GameObject("PathFinder").AddComponent<PathFinder>().AddMovePoint(new Vector3(100, 0, 0), 1);
        TowerController.sShotsWithSoundWhileLastMoment = Constants.MAX_SHOTS_WITH_SOUND;

        Deaths deaths = new Deaths();
        Enemy(0.5f, 4, deaths);
        Enemy(1.4f, 4, deaths);
        Enemy(2.6f, 4, deaths);
        Tower(TowerTypes.Splash);
        Host.Step();
        // Three enemies with health 4 stand at 0.5, 1.4 and 2.6, and after one step exactly two
        // have died.
        Assert.Equal(2, deaths.count);

        Host.Reset();
        new GameObject("PathFinder").AddComponent<PathFinder>().AddMovePoint(new Vector3(100, 0, 0), 1);
        EnemyController frozen = Enemy(0.5f, 100, deaths);
        EnemyController free = Enemy(50, 100, deaths);
        Tower(TowerTypes.Frost);
        Host.Run(0.5f);
        // The free enemy moves about 0.5 in Run(0.5f), while the frozen enemy next to the tower
        // moves only 0.2 to 0.3, roughly half as far.
        Assert.InRange(frozen.transform.position.x - 0.5f, 0.2f, 0.3f);
        Assert.InRange(free.transform.position.x - 50, 0.45f, 0.55f);
    }
}
