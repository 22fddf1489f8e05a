// Stand-in for Unity's Social (UnityEngine): a local game platform whose player signs in; reports are kept for tests.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine;

/// <summary>
/// The game platform (Game Center / Play Games): the local user signs in at once; reported achievements and
/// scores are kept in ReportedAchievements / ReportedScores and the screens shown are counted.
/// </summary>
public static class Social
{
    /// <summary>The local player; Authenticate succeeds unless AuthenticationSucceeds is set false.</summary>
    public sealed class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = AuthenticationSucceeds;
            callback?.Invoke(authenticated);
        }
    }

    static LocalUser sLocalUser = new LocalUser();

    public static ILocalUser localUser => sLocalUser;

    public static bool AuthenticationSucceeds { get; set; } = true;
    public static List<(string id, double progress)> ReportedAchievements { get; } = new List<(string, double)>();
    public static List<(long score, string board)> ReportedScores { get; } = new List<(long, string)>();
    public static int AchievementsUIShown { get; private set; }
    public static int LeaderboardUIShown { get; private set; }

    public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
    {
        ReportedAchievements.Add((achievementID, progress));
        callback?.Invoke(sLocalUser.authenticated);
    }

    public static void ReportScore(long score, string board, Action<bool> callback)
    {
        ReportedScores.Add((score, board));
        callback?.Invoke(sLocalUser.authenticated);
    }

    public static void ShowAchievementsUI() => AchievementsUIShown++;

    public static void ShowLeaderboardUI() => LeaderboardUIShown++;

    internal static void Clear()
    {
        sLocalUser = new LocalUser();
        AuthenticationSucceeds = true;
        ReportedAchievements.Clear();
        ReportedScores.Clear();
        AchievementsUIShown = 0;
        LeaderboardUIShown = 0;
    }
}
