// A plain stand-in for the ad service, which is not rebuilt: it makes no network call, prints what
// it is asked, and shows only an ad that was loaded before.
using System.Collections.Generic;
using UnityEngine;

public enum AdsType
{
    AdsType_ExpressBanner,
}

public class AdsManager
{
    readonly HashSet<AdsType> loaded = new HashSet<AdsType>();

    /// <summary>
    /// Starts the video ad.
    /// </summary>
    public void Start()
    {
        Debug.Log("ads: start video ad");
    }

    public void LoadAd(AdsType type)
    {
        loaded.Add(type);
        Debug.Log("ads: load " + type);
    }

    public void ShowAd(AdsType type)
    {
        Debug.Log(loaded.Remove(type) ? "ads: show " + type : "ads: no " + type + " loaded to show");
    }
}
