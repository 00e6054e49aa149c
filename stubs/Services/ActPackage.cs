// Stand-in for the package-ad server's title pop-up (ActPackage): never has a package to show; records and prints.
using System.Collections.Generic;
using UnityEngine;

public class ActPackage : MonoBehaviour
{
    /// <summary>Host data: every request, in order.</summary>
    public static readonly List<string> Calls = new List<string>();

    /// <summary>Always false: there is no package server, so there is never a package to show.</summary>
    public bool EnableDisplay() { return false; }
    public void Display() { Calls.Add("Display()"); Debug.Log("[ActPackage] Display()"); }
    public void Close() { Calls.Add("Close()"); Debug.Log("[ActPackage] Close()"); }
}
