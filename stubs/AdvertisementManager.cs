// Plain stand-in for the banner-ad component: it prints and records whether the banner shows.
using UnityEngine;

public class AdvertisementManager : MonoBehaviour
{
    public bool isShowing;

    public void ShowAds()
    {
        isShowing = true;
        Engine.Print("banner ad shown");
    }

    public void HideAds()
    {
        isShowing = false;
        Engine.Print("banner ad hidden");
    }
}
