// Stand-in for the package-ad server's escape-game banner (a web view): records and prints Show/Hide.
using System.Collections.Generic;
using UnityEngine;

public class AdEscapeBaner : MonoBehaviour
{
    /// <summary>Host data: every request, in order.</summary>
    public static readonly List<string> Calls = new List<string>();

    public void Show() { Calls.Add("Show()"); Debug.Log("[EscapeBanner] Show()"); }
    public void Hide() { Calls.Add("Hide()"); Debug.Log("[EscapeBanner] Hide()"); }
}
