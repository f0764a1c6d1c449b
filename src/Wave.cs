/// <summary>
/// Plain value bundle of one wave's stats, filled in by WavesBuilder.CreateWave.
/// </summary>
public struct Wave
{
    public int number;
    public int enemiesCount;
    public int enemyHealth;
    public int enemyPrice;
    public EnemyType enemyType;
    public bool shouldSpawnBoss;
}
