/*
 * Holds ad unit identifiers set in the Inspector, grouped under Android and iOS headers.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
    [HeaderAttribute("Android")]
    public string AndroidBannerId;
    public string AndroidInterstitialId;
    public string AndroidRewardVideoId;

    [HeaderAttribute("iOS")]
    public string iOSBannerId;
    public string iOSInterstitialId;

}
