// Stand-in for the RevMob ads SDK: no ad network is reachable here, so a fullscreen ad is only written to the log.
using System.Collections.Generic;
using UnityEngine;

public class RevMob
{
    public static RevMob Start(Dictionary<string, string> appIds) { return new RevMob(); }

    public void ShowFullscreen() { Debug.Log("RevMob: fullscreen ad shown"); }
}
