/*
 * Holds the fixed challenge table. Each of the three categories, Trial, Radar and Crashable, has
 * four track scenes, and each category and scene pair maps to a position, a reward share, money, a
 * leaderboard id and a localized display name. Most lookups are nested switches on key and then on
 * scene. A pair outside the table falls back to an empty array, an empty string or 0, except in
 * the leaderboard lookup, which throws. InitializePlayerPrefs seeds a records dictionary with one
 * entry per pair, and the Format methods turn stored records into the long values sent with
 * leaderboard scores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ChallangeConfiguration
{
    /// <summary>
    /// Builds a new array on every call, so a caller may keep or change it; the _01 to _04 order is
    /// the order LoadPlayerPref and ReportAllScoresWhenLoginSucceed walk the tracks in.
    /// </summary>
    public static ChallangeSceneIndex[] GetChallangeCircuitsSceneIndex(ChallangeKey key)
    {
        switch (key)
        {
            case ChallangeKey.Trial:
                return new ChallangeSceneIndex[] 
                { 
                    ChallangeSceneIndex._2Game_Trial_01, 
                    ChallangeSceneIndex._2Game_Trial_02,
                    ChallangeSceneIndex._2Game_Trial_03,
                    ChallangeSceneIndex._2Game_Trial_04
                };
            case ChallangeKey.Radar:
                return new ChallangeSceneIndex[] 
                {
                    ChallangeSceneIndex._2Game_Radar_01, 
                    ChallangeSceneIndex._2Game_Radar_02,
                    ChallangeSceneIndex._2Game_Radar_03,
                    ChallangeSceneIndex._2Game_Radar_04
                };
            case ChallangeKey.Crashable:
                return new ChallangeSceneIndex[] 
                {
                    ChallangeSceneIndex._2Game_Crashable_01, 
                    ChallangeSceneIndex._2Game_Crashable_02,
                    ChallangeSceneIndex._2Game_Crashable_03,
                     ChallangeSceneIndex._2Game_Crashable_04
                };
        }

        // Any key outside the three categories gets an empty array, so a loop over the result runs
        // zero times instead of failing.
        return new ChallangeSceneIndex[0];
    }

    /// <summary>
    /// Returns a localization key, not display text; GetChallangeCircuitName passes it to
    /// Localization.Get.
    /// </summary>
    public static string GetChallangeLocalizationKey_Name(ChallangeKey key)
    {
        switch (key)
        {
            case ChallangeKey.Trial:
                return "challange_trial_name";
            case ChallangeKey.Radar:
                return "challange_radar_name";
            case ChallangeKey.Crashable:
                return "challange_crashable_name";
        }

        // An unmatched key yields an empty string, not null.
        return string.Empty;
    }

    /// <summary>
    /// Same mapping pattern as the name key, giving each category's _resume localization key.
    /// </summary>
    public static string GetChallangeLocalizationKey_Resume(ChallangeKey key)
    {
        switch (key)
        {
            case ChallangeKey.Trial:
                return "challange_trial_resume";
            case ChallangeKey.Radar:
                return "challange_radar_resume";
            case ChallangeKey.Crashable:
                return "challange_crashable_resume";
        }

        return string.Empty;
    }

    /// <summary>
    /// Gives the zero-based position of the scene inside its category, e.g. Crashable with
    /// _2Game_Crashable_03 returns 2, which matches that scene's place in the array from
    /// GetChallangeCircuitsSceneIndex.
    /// </summary>
    public static int GetChallangeCircuit_Index(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        switch (key)
        {
            case ChallangeKey.Trial:
                switch (sceneIndex)
                {
                    case ChallangeSceneIndex._2Game_Trial_01:
                        return 0;
                    case ChallangeSceneIndex._2Game_Trial_02:
                        return 1;
                    case ChallangeSceneIndex._2Game_Trial_03:
                        return 2;
                    case ChallangeSceneIndex._2Game_Trial_04:
                        return 3;
                }
                break;
            case ChallangeKey.Radar:
                switch (sceneIndex)
                {
                    case ChallangeSceneIndex._2Game_Radar_01:
                        return 0;
                    case ChallangeSceneIndex._2Game_Radar_02:
                        return 1;
                    case ChallangeSceneIndex._2Game_Radar_03:
                        return 2;
                    case ChallangeSceneIndex._2Game_Radar_04:
                        return 3;
                }
                break;
            case ChallangeKey.Crashable:
                switch (sceneIndex)
                {
                    case ChallangeSceneIndex._2Game_Crashable_01:
                        return 0;
                    case ChallangeSceneIndex._2Game_Crashable_02:
                        return 1;
                    case ChallangeSceneIndex._2Game_Crashable_03:
                        return 2;
                    case ChallangeSceneIndex._2Game_Crashable_04:
                        return 3;
                }
                break;
        }

        // A scene that does not belong to key, or an unknown key, also returns 0, the same value
        // the first track gets.
        return 0;
    }
    /// <summary>
    /// The Array.IndexOf check requires the scene to be listed under key, so Radar with
    /// _2Game_Trial_01 returns 0; every listed scene returns 25, so the four tracks of a category
    /// add up to 100.
    /// </summary>
    public static int GetChallangeCircuit_Proportion(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        if (Array.IndexOf(GetChallangeCircuitsSceneIndex(key), sceneIndex) >= 0)
        {
            switch (sceneIndex)
            {
                case ChallangeSceneIndex._2Game_Trial_01:
                case ChallangeSceneIndex._2Game_Trial_02:
                case ChallangeSceneIndex._2Game_Trial_03:
                case ChallangeSceneIndex._2Game_Trial_04:
                    return 25;
                case ChallangeSceneIndex._2Game_Radar_01:
                case ChallangeSceneIndex._2Game_Radar_02:
                case ChallangeSceneIndex._2Game_Radar_03:
                case ChallangeSceneIndex._2Game_Radar_04:
                case ChallangeSceneIndex._2Game_Crashable_01:
                case ChallangeSceneIndex._2Game_Crashable_02:
                case ChallangeSceneIndex._2Game_Crashable_03:
                case ChallangeSceneIndex._2Game_Crashable_04:
                    return 25;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns 50 for every scene that belongs to key and 0 for a mismatched pair or an unknown
    /// key; the type is float although every value is whole.
    /// </summary>
    public static float GetChallangeCircuit_Money(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        switch (key)
        {
            case ChallangeKey.Trial:
                switch (sceneIndex)
                {
                    case ChallangeSceneIndex._2Game_Trial_01:
                    case ChallangeSceneIndex._2Game_Trial_02:
                    case ChallangeSceneIndex._2Game_Trial_03:
                    case ChallangeSceneIndex._2Game_Trial_04:
                        return 50f;
                }
                break;
            case ChallangeKey.Radar:
                switch (sceneIndex)
                {
                    case ChallangeSceneIndex._2Game_Radar_01:
                    case ChallangeSceneIndex._2Game_Radar_02:
                    case ChallangeSceneIndex._2Game_Radar_03:
                    case ChallangeSceneIndex._2Game_Radar_04:
                        return 50f;
                }
                break;
            case ChallangeKey.Crashable:
                switch (sceneIndex)
                {
                    case ChallangeSceneIndex._2Game_Crashable_01:
                    case ChallangeSceneIndex._2Game_Crashable_02:
                    case ChallangeSceneIndex._2Game_Crashable_03:
                    case ChallangeSceneIndex._2Game_Crashable_04:
                        return 50f;
                }
                break;
        }

        return 0;
    }

    /// <summary>
    /// Unlike the other lookups, an unlisted pair throws NotImplementedException instead of
    /// returning a default, so adding a scene or key to the table also needs a case here, or
    /// reporting for it throws.
    /// </summary>
    public static string GetChallangeCircuit_LeaderboardId(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        switch (key)
        {
            case ChallangeKey.Trial:
                switch (sceneIndex)
                {
                    case ChallangeSceneIndex._2Game_Trial_01:
                        // The ids are static, non-readonly fields on ChallangeManager read at call
                        // time, so a change to a field is seen by the next lookup.
                        return ChallangeManager.LEADERBOARDID_TRIAL_1;
                    case ChallangeSceneIndex._2Game_Trial_02:
                        return ChallangeManager.LEADERBOARDID_TRIAL_2;
                    case ChallangeSceneIndex._2Game_Trial_03:
                        return ChallangeManager.LEADERBOARDID_TRIAL_3;
                    case ChallangeSceneIndex._2Game_Trial_04:
                        return ChallangeManager.LEADERBOARDID_TRIAL_4;
                    default:
                        throw new System.NotImplementedException("GetChallangeCircuit_LeaderboardId :: killo, te falta configurar esta parte");
                }
            case ChallangeKey.Radar:
                switch (sceneIndex)
                {
                    case ChallangeSceneIndex._2Game_Radar_01:
                        return ChallangeManager.LEADERBOARDID_RADAR_1;
                    case ChallangeSceneIndex._2Game_Radar_02:
                        return ChallangeManager.LEADERBOARDID_RADAR_2;
                    case ChallangeSceneIndex._2Game_Radar_03:
                        return ChallangeManager.LEADERBOARDID_RADAR_3;
                    case ChallangeSceneIndex._2Game_Radar_04:
                        return ChallangeManager.LEADERBOARDID_RADAR_4;
                    default:
                        throw new System.NotImplementedException("GetChallangeCircuit_LeaderboardId :: killo, te falta configurar esta parte");
                }
            case ChallangeKey.Crashable:
                switch (sceneIndex)
                {
                    case ChallangeSceneIndex._2Game_Crashable_01:
                        return ChallangeManager.LEADERBOARDID_CRASHABLE_1;
                    case ChallangeSceneIndex._2Game_Crashable_02:
                        return ChallangeManager.LEADERBOARDID_CRASHABLE_2;
                    case ChallangeSceneIndex._2Game_Crashable_03:
                        return ChallangeManager.LEADERBOARDID_CRASHABLE_3;
                    case ChallangeSceneIndex._2Game_Crashable_04:
                        return ChallangeManager.LEADERBOARDID_CRASHABLE_4;
                    default:
                        throw new System.NotImplementedException("GetChallangeCircuit_LeaderboardId :: killo, te falta configurar esta parte");
                }
            default:
                throw new System.NotImplementedException("GetChallangeCircuit_LeaderboardId :: killo, te falta configurar esta parte");
        }
    }

    public static string GetChallangeCircuitName(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        // Joins the localized category name with the one-based track number: Radar with
        // _2Game_Radar_03 has index 2, so the name is followed by 3; a mismatched scene shows 1
        // because the index falls back to 0.
        return string.Format("{0} {1}", Localization.Get(GetChallangeLocalizationKey_Name(key)), GetChallangeCircuit_Index(key, sceneIndex) + 1);
    }

    /// <summary>
    /// Adds twelve entries, four per category, in the same order as the arrays above; because
    /// Dictionary.Add throws ArgumentException on an existing key and identifiers compare by value,
    /// the dictionary must not already hold any of these pairs.
    /// </summary>
    public static void InitializePlayerPrefs(Dictionary<ChallangePlayerPrefIdentifier, ChallangePlayerPref> playerPrefs)
    {
        AddPlayerPrefs(ChallangeKey.Trial, ChallangeSceneIndex._2Game_Trial_01, playerPrefs);
        AddPlayerPrefs(ChallangeKey.Trial, ChallangeSceneIndex._2Game_Trial_02, playerPrefs);
        AddPlayerPrefs(ChallangeKey.Trial, ChallangeSceneIndex._2Game_Trial_03, playerPrefs);
        AddPlayerPrefs(ChallangeKey.Trial, ChallangeSceneIndex._2Game_Trial_04, playerPrefs);

        AddPlayerPrefs(ChallangeKey.Radar, ChallangeSceneIndex._2Game_Radar_01, playerPrefs);
        AddPlayerPrefs(ChallangeKey.Radar, ChallangeSceneIndex._2Game_Radar_02, playerPrefs);
        AddPlayerPrefs(ChallangeKey.Radar, ChallangeSceneIndex._2Game_Radar_03, playerPrefs);
        AddPlayerPrefs(ChallangeKey.Radar, ChallangeSceneIndex._2Game_Radar_04, playerPrefs);

        AddPlayerPrefs(ChallangeKey.Crashable, ChallangeSceneIndex._2Game_Crashable_01, playerPrefs);
        AddPlayerPrefs(ChallangeKey.Crashable, ChallangeSceneIndex._2Game_Crashable_02, playerPrefs);
        AddPlayerPrefs(ChallangeKey.Crashable, ChallangeSceneIndex._2Game_Crashable_03, playerPrefs);
        AddPlayerPrefs(ChallangeKey.Crashable, ChallangeSceneIndex._2Game_Crashable_04, playerPrefs);
    }

    private static void AddPlayerPrefs(ChallangeKey key, ChallangeSceneIndex sceneIndex, Dictionary<ChallangePlayerPrefIdentifier, ChallangePlayerPref> playerPrefs)
    {
        ChallangePlayerPrefIdentifier identifier = new ChallangePlayerPrefIdentifier(key, sceneIndex);
        // Constructing ChallangePlayerPref reads the saved record for this pair at once, so every
        // entry is already loaded when initialization returns.
        playerPrefs.Add(identifier, new ChallangePlayerPref(identifier));
    }

    /// <summary>
    /// Converts seconds to whole milliseconds, truncated toward zero: 12.3456 s becomes 12345.6 and
    /// then 12345.
    /// </summary>
    public static long FormatElapsedTimeToGameServices(float elapsedSecondsTime)
    {
        //NOTE: GameServices espera recibir esta informacion en milisegundos
        return (long)(elapsedSecondsTime * 1000f);
    }

    /// <summary>
    /// The cast drops the fraction, e.g. 123.9 is sent as 123.
    /// </summary>
    public static long FormatSpeedToGameServices(float totalSpeed)
    {
        //NOTE: GameServices espera recbir esta información sin alterar valores
        return (long)totalSpeed;
    }

    public static long FormatCrashablesToGameServices(int totalCrashables)
    {
        //NOTE: GameServices espera recbir esta información sin alterar valores
        return totalCrashables;
    }
}
