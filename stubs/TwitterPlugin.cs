// Stand-in for the Twitter plug-in: no Twitter service is reachable here, so a composed tweet is written to the log.
using UnityEngine;

public static class TwitterPlugin
{
    public static bool isAvailable { get { return true; } }

    public static void ComposeTweet(string text) { Debug.Log("Twitter: tweet composed: " + text); }
}
