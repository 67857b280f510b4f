/*
 * Connects the game to Google Play Games for sign-in, achievements and a money leaderboard. A
 * successful sign-in hands control to CloudSaver through its AuthenticatedCallback; a failed one
 * does nothing. The achievement ids are public so other code can pass them to ReportAchievement.
 * The results of achievement and score reports are ignored.
 */
using System;
using GooglePlayGames;
using UnityEngine;

public class SocialPlatforms : MonoBehaviour
{
    public static SocialPlatforms Instance;

    public readonly string ACHV_EARN_100 = "achievement_earn_100";
    public readonly string ACHV_EARN_100000 = "achievement_earn_100000";
    public readonly string ACHV_EARN_100000000 = "achievement_earn_100000000";
    public readonly string ACHV_EARN_100_PER_SECOND = "achievement_earn_100_per_second";
    public readonly string ACHV_EARN_10000_PER_SECOND = "achievement_earn_10000_per_second";
    public readonly string ACHV_PRESTIGE_1 = "achievement_prestige_1";
    public readonly string ACHV_PRESTIGE_5 = "achievement_prestige_5";
    public readonly string ACHV_PRESTIGE_10 = "achievement_prestige_10";
    public readonly string ACHV_RESEARCH_1 = "achievement_research_1";
    public readonly string ACHV_RESEARCH_5 = "achievement_research_5";
    public readonly string ACHV_RESEARCH_ALL = "achievement_research_all";
    public readonly string ACHV_UNLOCK_SECOND_ISLAND = "achievement_unlock_second_island";
    public readonly string ACHV_UNLOCK_SPECIAL_ISLAND = "achievement_unlock_special_island";
    public readonly string ACHV_UNLOCK_ALL_ISLANDS = "achievement_unlock_all_islands";
    public readonly string ACHV_UPGRADE_10LVL = "achievement_upgrade_10lvl";
    public readonly string ACHV_UPGRADE_50LVL = "achievement_upgrade_50lvl";
    public readonly string ACHV_UPGRADE_100LVL = "achievement_upgrade_100lvl";

    const string LEADERBOARD_MONEY = "leaderboard_money";

    void Awake()
    {
        Instance = this;
    }

    public void Authenticate()
    {
        // The callback runs when Play Games finishes signing in, so cloud work starts only after a
        // success. There is no retry on failure.
        PlayGamesPlatform.Instance.Authenticate(success =>
        {
            if (success)
                CloudSaver.Instance.AuthenticatedCallback();
        });
    }

    public void ReportAchievement(string achievementId)
    {
        // Progress 100.0 reports the achievement as fully done, so one call unlocks it.
        PlayGamesPlatform.Instance.ReportProgress(achievementId, 100.0, success => { });
    }

    public void PostScoreToLeaderBoard()
    {
        // Leaderboard scores are longs, so the current money is capped at long.MaxValue before the
        // cast.
        PlayGamesPlatform.Instance.ReportScore((long)Math.Min(StatsManager.Instance.money, long.MaxValue), LEADERBOARD_MONEY, success => { });
    }
}
