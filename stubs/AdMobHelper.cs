// Stand-in for the AdMob ad service: no ad is shown, a line says where one would be.
using UnityEngine;

public class AdMobHelper : MonoBehaviour
{
    public void ShowInterstitial()
    {
        Debug.Log("AdMob: interstitial");
    }
}
