/// <summary>
/// Callbacks an enemy sends when it starts, dies or is gone.
/// </summary>
public interface IEnemyDelegate
{
    void EnemyStart();

    void EnemyDead();

    void EnemyGone();
}
