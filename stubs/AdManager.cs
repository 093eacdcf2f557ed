// Stand-in for the ad service: no ad is shown here. It keeps and writes whether the banner is showing.
using UnityEngine;

public class AdManager
{
    public static AdManager Instance = new AdManager();

    public bool bannerShowing;

    public void ShowBanner()
    {
        bannerShowing = true;
        Debug.Log("Banner: showing");
    }

    public void HideBanner()
    {
        bannerShowing = false;
        Debug.Log("Banner: hidden");
    }
}
