// Plain stand-in for the AdColony video-ad service: only configured zones have a video, and
// showing one prints it and reports it finished.
using System;
using UnityEngine;

public static class AdColony
{
    public delegate void VideoFinishedDelegate(bool ad_was_shown);

    public static VideoFinishedDelegate OnVideoFinished;
    static string[] s_zones = new string[0];

    public static void Configure(string appVersion, string appId, string[] zoneIds) { s_zones = zoneIds; }

    public static bool IsVideoAvailable(string zoneId) { return Array.IndexOf(s_zones, zoneId) >= 0; }

    public static void ShowVideoAd(string zoneId)
    {
        Engine.Print("AdColony video shown: " + zoneId);
        if (OnVideoFinished != null)
            OnVideoFinished(true);
    }
}
