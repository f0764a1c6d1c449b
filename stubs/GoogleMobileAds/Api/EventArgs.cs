// Stand-in for the Google Mobile Ads plug-in's types that the client interfaces in src/ name.
// Nothing calls them, so they carry no members.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }
}
