/// <summary>
/// Tower kinds, with None as 0 and four tower kinds following as 1 to 4.
/// </summary>
public enum TowerTypes
{
    None = 0,
    Simple = 1,
    Splash = 2,
    Frost = 3,
    Sniper = 4
}
