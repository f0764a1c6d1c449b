namespace GoogleMobileAds.Api
{
    // Screen positions at which an ad can be placed.
    public enum AdPosition
    {
        /// <summary>
        /// Explicit values keep each position's number fixed if members are reordered.
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6
    }
}
