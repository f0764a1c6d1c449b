/// <summary>
/// Returns a level's layout, looked up by number, as a two-dimensional integer grid.
/// </summary>
public interface ILevelKeeper
{
    int[,] GetLevel(int number);
}
