using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the path's start cell and spawns the enemies of each wave there.
/// </summary>
public class EnemySpawner : MonoBehaviour, IEnemyBuilder
{
    [SerializeField] private GameObject _enemyNormal;
    [SerializeField] private GameObject _enemyFast;
    [SerializeField] private GameObject _enemySlow;

    private IEnemyDelegate _enemyDelegate;

    public void SetEnemyDelegate(IEnemyDelegate enemyDelegate)
    {
        _enemyDelegate = enemyDelegate;
    }

    /// <summary>
    /// Hides the arrow that marks the start until the first wave.
    /// </summary>
    public void RemoveArrow()
    {
        transform.Find("Arrow").gameObject.SetActive(false);
    }

    public void SetWave(Wave wave)
    {
        StartCoroutine(SpawnWave(wave));
    }

    private IEnumerator SpawnWave(Wave wave)
    {
        for (int i = 1; i <= wave.enemiesCount; i++)
        {
            // The boss is one of the wave's enemies, the last one.
            bool boss = wave.shouldSpawnBoss && i == wave.enemiesCount;
            CreateEnemy(wave.enemyType, wave.enemyHealth, boss, _enemyDelegate);
            yield return new WaitForSeconds(Constants.ENEMY_SPAWN_DELAY);
        }
    }

    public GameObject CreateEnemy(EnemyType type, float health, bool boss, IEnemyDelegate enemyDelegate)
    {
        GameObject prefab = _enemyNormal;
        if (type == EnemyType.EnemyFast)
        {
            prefab = _enemyFast;
        }
        else if (type == EnemyType.EnemySlow)
        {
            prefab = _enemySlow;
        }

        GameObject enemy = Instantiate(prefab, transform.position, Quaternion.identity);
        float enemyHealth = boss ? health * Constants.BOSS_HEALTH_FACTOR : health;
        enemy.GetComponent<EnemyController>().Setup(type, enemyHealth, enemyDelegate);
        return enemy;
    }
}
