/// <summary>
/// Creates waves by number and reports how many waves there are.
/// </summary>
public interface IWavesBuilder
{
    Wave CreateWave(int waveNumber);

    int GetMaxWave();
}
