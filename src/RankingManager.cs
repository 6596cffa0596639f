using System;
using UnityEngine;

/// <summary>
/// Leaderboard over Unity's Social API; the local player is signed in when the manager is first
/// used.
/// </summary>
public class RankingManager : SingletonClass<RankingManager>
{
    public bool GameCenterState;

    public RankingManager()
    {
        Social.localUser.Authenticate(success => GameCenterState = success);
    }

    public void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    public void ReportScore(long score, string board, Action<bool> callback)
    {
        Social.ReportScore(score, board, callback);
    }
}
