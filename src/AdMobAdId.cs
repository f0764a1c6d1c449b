/// <summary>
/// Ad slot identifiers, one for the main menu and one for the end-game screen.
/// </summary>
internal enum AdMobAdId
{
    MainMenu = 0,
    EndGameScreen = 1
}
