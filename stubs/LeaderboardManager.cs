// Stand-in for the social plug-in's leaderboard, not the service: it keeps each board's reported
// scores in memory.
using System.Collections.Generic;
using UnityEngine;

namespace AppAdvisory.social;

public static class LeaderboardManager
{
    public static readonly Dictionary<string, List<int>> reported = new Dictionary<string, List<int>>();

    public static void ReportScore(string leaderboardId, int score)
    {
        if (!reported.ContainsKey(leaderboardId))
            reported[leaderboardId] = new List<int>();
        reported[leaderboardId].Add(score);
        Debug.Log("Leaderboard " + leaderboardId + ": " + score);
    }
}
