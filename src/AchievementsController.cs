/*
 * Reports achievements to the platform's game service.
 */
using UnityEngine;

public static class AchievementsController
{
    public static void ReportAchievement(string achievementId)
    {
        Social.ReportProgress(achievementId, 100.0, success => Debug.Log("Achievement " + achievementId + (success ? " reported" : " not reported")));
    }
}
