// Stand-in for the Play Game Services plug-in (PlayGameServices, GPGManager): there are no accounts or
// servers here. Silent sign-in fails, authenticate signs the player in, submitScore keeps the best score
// of each leaderboard, and showLeaderboards prints them.
using System;
using System.Collections.Generic;

public static class PlayGameServices
{
    static bool s_SignedIn;
    static readonly Dictionary<string, long> s_Best = new Dictionary<string, long>();

    public static void attemptSilentAuthentication()
    {
        if (!s_SignedIn) GPGManager.AuthenticationFailed("no account remembered on this device");
    }

    /// <summary>
    /// Signs in at once with no prompt and raises no event; the real sign-in goes through the
    /// platform's account flow and reports back later.
    /// </summary>
    public static void authenticate()
    {
        s_SignedIn = true;
        Console.WriteLine("game services: signed in");
    }

    // Tests only: the player signs out.
    public static void signOut() { s_SignedIn = false; }

    public static bool isSignedIn() { return s_SignedIn; }

    public static void submitScore(string leaderboardId, long score)
    {
        if (!s_SignedIn)
        {
            GPGManager.SubmitScoreFailed(leaderboardId, "not signed in");
            return;
        }
        if (!s_Best.TryGetValue(leaderboardId, out long best) || score > best) s_Best[leaderboardId] = score;
        Console.WriteLine("game services: score " + score + " to " + leaderboardId);
        GPGManager.SubmitScoreSucceeded(leaderboardId, new Dictionary<string, object> { { "score", score } });
    }

    public static void showLeaderboards()
    {
        Console.WriteLine("game services: leaderboards" + (s_Best.Count == 0 ? ", no scores yet" : ""));
        foreach (KeyValuePair<string, long> entry in s_Best)
            Console.WriteLine("  " + entry.Key + ": " + entry.Value);
    }
}

public static class GPGManager
{
    public static event Action<string> authenticationFailedEvent;
    public static event Action<string, string> submitScoreFailedEvent;
    public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;

    internal static void AuthenticationFailed(string error) { if (authenticationFailedEvent != null) authenticationFailedEvent(error); }
    internal static void SubmitScoreFailed(string id, string error) { if (submitScoreFailedEvent != null) submitScoreFailedEvent(id, error); }
    internal static void SubmitScoreSucceeded(string id, Dictionary<string, object> report) { if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(id, report); }
}
