// Stand-in for Prime31's PlayGameServices (Google Play Games plug-in): prints what it is asked;
// signed in only while the network is reachable.
using UnityEngine;

namespace Prime31
{
    public static class PlayGameServices
    {
        private static bool s_HasSignedIn;

        private static bool IsReachable
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// Decides sign-in at once from reachability alone; the real plug-in signs in
        /// asynchronously and reports the result later.
        /// </summary>
        public static void authenticate()
        {
            s_HasSignedIn = IsReachable;
            Debug.Log(s_HasSignedIn ? "PlayGameServices: signed in" : "PlayGameServices: sign-in failed, no network");
        }

        public static bool isSignedIn()
        {
            return s_HasSignedIn && IsReachable;
        }

        public static void showAchievements()
        {
            Debug.Log("PlayGameServices: show achievements (signed in: " + isSignedIn() + ")");
        }

        public static void showLeaderboards()
        {
            Debug.Log("PlayGameServices: show leaderboards (signed in: " + isSignedIn() + ")");
        }

        public static void submitScore(string leaderboardId, int score, string extra)
        {
            Debug.Log("PlayGameServices: submit score " + score + " to leaderboard " + leaderboardId + " (signed in: " + isSignedIn() + ")");
        }

        public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
        {
            Debug.Log("PlayGameServices: unlock achievement " + achievementId + " (signed in: " + isSignedIn() + ")");
        }
    }
}
