/// <summary>
/// Enemy kinds numbered from 1, and WavesBuilder picks one of them for each wave.
/// </summary>
public enum EnemyType
{
    EnemyNormal = 1,
    EnemyFast = 2,
    EnemySlow = 3
}
