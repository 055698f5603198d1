/*
 * Holds one track's best results and reads and writes them through SettingsManager, passing the
 * category name from key.ToString() and the scene.
 */
using UnityEngine;

public class ChallangePlayerPref
{
    public float bestTime;

    public float totalSpeed;

    public int totalCrashables;

    public ChallangePlayerPref(ChallangePlayerPrefIdentifier identifier) : this(identifier.GetKey(), identifier.GetSceneIndex())
    {
        
    }

    public ChallangePlayerPref(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        Load(key, sceneIndex);
    }

    /// <summary>
    /// Only the field that matches key is set; the other two keep their current values, which are 0
    /// on a new instance, so callers must read the field for the record's own category.
    /// </summary>
    public void Load(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        if (key == ChallangeKey.Trial)
        {
            bestTime = SettingsManager.GetChallangeCircuitBestTime(key.ToString(), sceneIndex);
        }


        if (key == ChallangeKey.Radar)
        {
            totalSpeed = SettingsManager.GetChallangeRadarsBestSpeed(key.ToString(), sceneIndex);
        }


        if (key == ChallangeKey.Crashable)
        {
            totalCrashables = SettingsManager.GetChallangeBestCrashables(key.ToString(), sceneIndex);
        }
    }

    /// <summary>
    /// Writes the current field value with no comparison against the value already saved.
    /// </summary>
    public void SaveBestTime(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        SettingsManager.SetChallangeCircuitBestTime(key.ToString(), sceneIndex, bestTime);
    }

    public void SaveBestSpeed(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        SettingsManager.SetChallangeRadarsBestSpeed(key.ToString(), sceneIndex, totalSpeed);
    }

    public void SaveBestCrashables(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        SettingsManager.SetChallangeBestCrashables(key.ToString(), sceneIndex, totalCrashables);
    }
}
