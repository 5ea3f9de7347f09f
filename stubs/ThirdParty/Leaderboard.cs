// Stand-in for the leaderboard service (Google Play Games): prints the boards shown and the
// scores submitted.
using UnityEngine;

namespace Leaderboard
{
    public static class LeaderboardService
    {
        public static void Show(string leaderboardId)
        {
            Debug.Log("[leaderboard] shown (" + leaderboardId + ")");
        }

        public static void SubmitScore(string leaderboardId, long score)
        {
            Debug.Log("[leaderboard] score " + score + " submitted (" + leaderboardId + ")");
        }
    }
}
