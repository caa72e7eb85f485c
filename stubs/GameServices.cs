// Stand-in for the game-services plug-in (Ultimate Mobile's sign-in, leaderboards and achievements)
// and the phone's toast, mail composer and share sheet: nothing leaves the machine; what the phone
// would show is printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UM_ConnectionState
{
    CONNECTED,
    DISCONNECTED
}

public enum UM_TimeSpan
{
    ALL_TIME,
    WEEK,
    TODAY
}

public class UM_Score
{
    public long LongScore { get; }

    public UM_Score(long score)
    {
        LongScore = score;
    }
}

public class UM_Error
{
    public int Code { get; }
    public string Description { get; }

    public UM_Error(int code, string description)
    {
        Code = code;
        Description = description;
    }
}

public class UM_Leaderboard
{
    private readonly List<(long score, DateTime time)> submissions = new List<(long, DateTime)>();

    internal void Add(long score)
    {
        submissions.Add((score, DateTime.Now));
    }

    // The player's best score over the span, or null when there is none in it.
    public UM_Score GetCurrentPlayerScore(UM_TimeSpan span)
    {
        DateTime now = DateTime.Now;
        bool found = false;
        long best = 0;
        foreach (var (score, time) in submissions)
        {
            bool inSpan = span == UM_TimeSpan.ALL_TIME
                || (span == UM_TimeSpan.WEEK && now - time < TimeSpan.FromDays(7))
                || (span == UM_TimeSpan.TODAY && time.Date == now.Date);
            if (inSpan && (!found || score > best))
            {
                best = score;
                found = true;
            }
        }
        return found ? new UM_Score(best) : null;
    }
}

public class UM_LeaderboardResult
{
    public bool IsSucceeded => Error == null;
    public UM_Leaderboard Leaderboard { get; }
    public UM_Error Error { get; }

    public UM_LeaderboardResult(UM_Leaderboard leaderboard, UM_Error error)
    {
        Leaderboard = leaderboard;
        Error = error;
    }
}

public class UM_GameServiceManager
{
    private static UM_GameServiceManager instance;

    public static event Action OnPlayerConnected;
    // Nothing signs the player out here, so this one is never raised.
#pragma warning disable CS0414
    public static event Action OnPlayerDisconnected;
#pragma warning restore CS0414
    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

    private readonly Dictionary<string, UM_Leaderboard> boards = new Dictionary<string, UM_Leaderboard>();
    private readonly List<string> achievements = new List<string>();

    public static UM_GameServiceManager Instance => instance ??= new UM_GameServiceManager();

    public UM_ConnectionState ConnectionSate { get; private set; } = UM_ConnectionState.DISCONNECTED;

    // Signs the player in (the sign-in always succeeds here).
    public void Connect()
    {
        if (ConnectionSate == UM_ConnectionState.CONNECTED)
            return;
        ConnectionSate = UM_ConnectionState.CONNECTED;
        Debug.Log("Game services: player connected");
        OnPlayerConnected?.Invoke();
    }

    public void SubmitScore(string leaderboardId, long score)
    {
        UM_LeaderboardResult result;
        if (ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            if (!boards.TryGetValue(leaderboardId, out UM_Leaderboard board))
            {
                board = new UM_Leaderboard();
                boards[leaderboardId] = board;
            }
            board.Add(score);
            result = new UM_LeaderboardResult(board, null);
        }
        else
        {
            result = new UM_LeaderboardResult(null, new UM_Error(4, "Not connected to the game service"));
        }
        ActionScoreSubmitted?.Invoke(result);
    }

    public void ShowLeaderBoardUI(string leaderboardId)
    {
        UM_Score best = boards.TryGetValue(leaderboardId, out UM_Leaderboard board)
            ? board.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME)
            : null;
        Debug.Log("Leaderboard \"" + leaderboardId + "\": "
            + (best == null ? "no score yet" : "your best " + best.LongScore));
    }

    public void UnlockAchievement(string id)
    {
        if (!achievements.Contains(id))
            achievements.Add(id);
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("Achievements unlocked: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));
    }

    // Forgets the service and its listeners (on scene unload).
    internal static void Reset()
    {
        instance = null;
        OnPlayerConnected = null;
        OnPlayerDisconnected = null;
        ActionScoreSubmitted = null;
    }
}

public static class UM_ExampleStatusBar
{
    public static string text;
}

public class BaseIOSFeaturePreview : MonoBehaviour
{
}

public static class AndroidToast
{
    public static void ShowToastNotification(string text)
    {
        Debug.Log("Toast: " + text);
    }
}

public static class AndroidSocialGate
{
    // Opens the mail composer through the chooser titled chooserTitle.
    public static void SendMail(string chooserTitle, string body, string subject, string recipients, object image)
    {
        Debug.Log("Mail (" + chooserTitle + ") to " + recipients + ", subject: " + subject + ", body: " + body
            + (image != null ? " [image attached]" : ""));
    }
}

public static class UM_ShareUtility
{
    public static void ShareMedia(string caption, string message)
    {
        Debug.Log("Share: " + caption + " " + message);
    }
}
