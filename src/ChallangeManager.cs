/*
 * Owns the per-track records dictionary, looks entries up in it and pushes stored bests to the
 * leaderboards. Awake creates the dictionary and Start fills it through
 * ChallangeConfiguration.InitializePlayerPrefs, so GetPlayerPref finds entries only after Start.
 * Reporting walks each category's tracks, reads each record, skips tracks without a qualifying
 * score and converts the rest with the Format methods before calling ShareLeaderboardScore. Two
 * handlers stop and restart game time around the game services view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChallangeManager : MonoBehaviour
{
    /// <summary>
    /// Referencia de los playerPrefs de los circuitos del Challange
    /// </summary>
    [HideInInspector]
    public Dictionary<ChallangePlayerPrefIdentifier, ChallangePlayerPref> playerPrefs;

    /// <summary>
    /// Set only when the view-loading handler itself stopped time, so the close handler restarts
    /// only a pause it caused.
    /// </summary>
    private bool _pausedByGameCenter;

    //Referencias a los leaderboards del juego

    //Trial
    public static String
    LEADERBOARDID_TRIAL_1 = "LEADERBOARD_ID_TRIAL_1";

    public static String
    LEADERBOARDID_TRIAL_2 = "LEADERBOARD_ID_TRIAL_2";

    public static String
    LEADERBOARDID_TRIAL_3 = "LEADERBOARD_ID_TRIAL_3";

    public static String
    LEADERBOARDID_TRIAL_4 = "LEADERBOARD_ID_TRIAL_4";

    //Radar
    public static String
    LEADERBOARDID_RADAR_1 = "LEADERBOARD_ID_RADAR_1";

    public static String
    LEADERBOARDID_RADAR_2 = "LEADERBOARD_ID_RADAR_2";

    public static String
    LEADERBOARDID_RADAR_3 = "LEADERBOARD_ID_RADAR_3";

    public static String
    LEADERBOARDID_RADAR_4 = "LEADERBOARD_ID_RADAR_4";

    // Crashable
    public static String
    LEADERBOARDID_CRASHABLE_1 = "LEADERBOARD_ID_CRASHABLE_1";

    public static String
    LEADERBOARDID_CRASHABLE_2 = "LEADERBOARD_ID_CRASHABLE_2";

    public static String
    LEADERBOARDID_CRASHABLE_3 = "LEADERBOARD_ID_CRASHABLE_3";
    public static String
    LEADERBOARDID_CRASHABLE_4 = "LEADERBOARD_ID_CRASHABLE_4";

    public bool noReport = true;

    private void Awake()
    {
        // The dictionary starts empty here and Start fills it, so a lookup made before Start finds
        // no entries.
        playerPrefs = new Dictionary<ChallangePlayerPrefIdentifier, ChallangePlayerPref>();
    }

    private void Start()
    {
        ChallangeConfiguration.InitializePlayerPrefs(playerPrefs);
    }

    public ChallangePlayerPref GetPlayerPref(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        // A freshly built identifier finds the stored entry because identifiers compare by key and
        // scene; the indexer throws KeyNotFoundException for a pair never added, e.g. before Start
        // or for a scene outside the table.
        ChallangePlayerPrefIdentifier identifier = ChallangePlayerPrefIdentifier.Identifier(key, sceneIndex);
        return playerPrefs[identifier];
    }

    // ##########################################################################################################################################################
    // Submition scores
    // ##########################################################################################################################################################
    public void ReportAllScoresWhenLoginSucceed()
    {
        // Each category reports through its own method because each stores a different score: best
        // time, total speed or crash count.
        ChallangeKey key = ChallangeKey.Trial;
        ChallangeSceneIndex[] sceneIndexs = ChallangeConfiguration.GetChallangeCircuitsSceneIndex(ChallangeKey.Trial);
        for (int i = 0; i < sceneIndexs.Length; i++)
        {
            ReportTimeScoreWhenLoginSucceed(key, sceneIndexs[i]);
        }

        key = ChallangeKey.Radar;
        sceneIndexs = ChallangeConfiguration.GetChallangeCircuitsSceneIndex(ChallangeKey.Radar);
        for (int i = 0; i < sceneIndexs.Length; i++)
        {
            ReportFloatScoreWhenLoginSucceed(key, sceneIndexs[i]);
        }

        key = ChallangeKey.Crashable;
        sceneIndexs = ChallangeConfiguration.GetChallangeCircuitsSceneIndex(ChallangeKey.Crashable);
        for (int i = 0; i < sceneIndexs.Length; i++)
        {
            ReportIntScoreWhenLoginSucceed(key, sceneIndexs[i]);
        }
    }

    public void ReportTimeScoreWhenLoginSucceed(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        // The id is looked up before the score check, so a pair without a leaderboard id throws
        // even when nothing would be reported.
        string leaderboardID = ChallangeConfiguration.GetChallangeCircuit_LeaderboardId(key, sceneIndex);
        ChallangePlayerPref playerPref = Manager.Instance.challangeManager.GetPlayerPref(key, sceneIndex);

        // A best time of 0 means no recorded run, so nothing is sent; a best time of 12.3456 s
        // would be sent as 12345.
        if (playerPref.bestTime > 0)
        {
            Manager.Instance.gameServicesManager.ShareLeaderboardScore(leaderboardID, ChallangeConfiguration.FormatElapsedTimeToGameServices(playerPref.bestTime));
        }
    }

    public void ReportFloatScoreWhenLoginSucceed(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        string leaderboardID = ChallangeConfiguration.GetChallangeCircuit_LeaderboardId(key, sceneIndex);
        ChallangePlayerPref playerPref = Manager.Instance.challangeManager.GetPlayerPref(key, sceneIndex);

        // Only positive totals are sent; the stored value goes through Converter.MSToKMH first and
        // is then truncated to a whole number.
        if (playerPref.totalSpeed > 0)
        {
            float bestSpeedToReport = Converter.MSToKMH(playerPref.totalSpeed);

            Manager.Instance.gameServicesManager.ShareLeaderboardScore(leaderboardID, ChallangeConfiguration.FormatSpeedToGameServices(bestSpeedToReport));
        }
    }

    public void ReportIntScoreWhenLoginSucceed(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        string leaderboardID = ChallangeConfiguration.GetChallangeCircuit_LeaderboardId(key, sceneIndex);
        ChallangePlayerPref playerPref = Manager.Instance.challangeManager.GetPlayerPref(key, sceneIndex);

        // Uses the shared CRASHABLE_MINIMUM_SCORE with ">=", as the completion status does.
        if (playerPref.totalCrashables >= CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE)
        {
            Manager.Instance.gameServicesManager.ShareLeaderboardScore(leaderboardID, ChallangeConfiguration.FormatCrashablesToGameServices(playerPref.totalCrashables));
        }
    }
    
    #region GAME SERVICES
    // ##########################################################################################################################################################
    // GameSerivices
    // ##########################################################################################################################################################

    private void OnGameCenterViewClosed(object sender, EventArgs e)
    {
        // Time goes back to 1 only if the loading handler stopped it, so a game that was already
        // paused before the view opened stays paused.
        if (_pausedByGameCenter)
        {
            Time.timeScale = 1f;
        }

        _pausedByGameCenter = false;
    }

    private void OnGameCenterViewLoading(object sender, EventArgs e)
    {
        // Does nothing if time is already stopped, which leaves the flag false so the close
        // handler will not restart time.
        if (Time.timeScale > 0f)
        {
            Time.timeScale = 0f;
            _pausedByGameCenter = true;
        }
    }
    #endregion
}
