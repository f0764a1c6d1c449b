/// <summary>
/// Tower contract: attack stats, activation, level and upgrades, selection, destruction and a link
/// to its block.
/// </summary>
public interface ITower
{
    float GetAttackDamage();

    float GetAttackDelay();

    void Activate();

    bool IsActivated();

    int GetLevel();

    TowerTypes GetTowerType();

    void SetSelected(bool selected);

    bool CanUpgrade();

    void Upgrade(int level = 0);

    void Destroy();

    void SetTowerBlock(ITowerBlock block);
}
