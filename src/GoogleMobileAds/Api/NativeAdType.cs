using System;
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum that describes the different native AdTypes.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// An ad with fully custom assets and layout provided by the publisher.
        /// </summary>
        CustomTemplate,
    }
}
