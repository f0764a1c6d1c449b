/*
 * Per-ad access to a custom template native ad: its template id, text and image bytes by asset
 * name, asset listing, clicks and impressions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    // Defines the client interface backing CustomNativeTemplateAds.
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
