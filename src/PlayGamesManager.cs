using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Reports achievements and leaderboard scores to Google Play Games; a failed report is logged.
/// </summary>
public class PlayGamesManager {
    private static PlayGamesManager _instance;

    public static PlayGamesManager Instance {
        get {
            if (_instance == null) {
                _instance = new PlayGamesManager();
            }
            return _instance;
        }
    }

    public void UnlockAchievement(string id) {
        PlayGamesPlatform.Instance.ReportProgress(id, 100.0, (bool success) => LogFailure(id, success));
    }

    public void IncreaseAchievement(string id, int steps) {
        PlayGamesPlatform.Instance.IncrementAchievement(id, steps, (bool success) => LogFailure(id, success));
    }

    public void PostLeaderboard(string id, long score) {
        PlayGamesPlatform.Instance.ReportScore(score, id, (bool success) => LogFailure(id, success));
    }

    private void LogFailure(string id, bool success) {
        if (!success) {
            Debug.Log("report failed " + id);
        }
    }
}
