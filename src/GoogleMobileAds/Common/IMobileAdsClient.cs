using UnityEngine;

namespace GoogleMobileAds.Common
{
    // Defines the mobile ads client interface.
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        /// <summary>
        /// Volume and mute are set through separate calls, so each can change alone.
        /// </summary>
        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);
    }
}
