/*
 * Creates an enemy object from its type, health, boss flag and callback receiver.
 */
using UnityEngine;

public interface IEnemyBuilder
{
    GameObject CreateEnemy(EnemyType type, float health, bool boss, IEnemyDelegate enemyDelegate);
}
