/// <summary>
/// Adds starting a game at a given level to the level block callbacks.
/// </summary>
public interface ILevelBuilderDelegate : LevelBlockDelegate
{
    void StartGame(int level);
}
