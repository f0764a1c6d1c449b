/// <summary>
/// Lets a tower tell its block that the tower was destroyed.
/// </summary>
public interface ITowerBlock
{
    void TowerWasDestroyed();
}
