// Stand-in for the ad SDK facade (banners, rectangles, full-screen, icon ads): records and prints each request. No ads are shown.
using System.Collections.Generic;
using UnityEngine;

public class AdManager : Singleton<AdManager>
{
    /// <summary>True once the player went to the review page: show requests are then only recorded as excluded.</summary>
    public static bool IsExclusion { get; set; }

    /// <summary>Host data: every request, in order, e.g. "BannerShow(上段バナー)".</summary>
    public static readonly List<string> Calls = new List<string>();

    static void Record(string call, bool show)
    {
        if (show && IsExclusion) call += " excluded";
        Calls.Add(call);
        Debug.Log("[Ad] " + call);
    }

    public void BannerShow(string name) { Record("BannerShow(" + name + ")", true); }
    public void BannerHide() { Record("BannerHide()", false); }
    public void RectangleShow(string name) { Record("RectangleShow(" + name + ")", true); }
    /// <summary>An empty name hides every rectangle.</summary>
    public void RectangleHide(string name = "") { Record("RectangleHide(" + name + ")", false); }
    public void FullScreenAdShow() { Record("FullScreenAdShow()", true); }
    public void IconShow() { Record("IconShow()", true); }
    public void GoodAdShow() { Record("GoodAdShow()", true); }
}
