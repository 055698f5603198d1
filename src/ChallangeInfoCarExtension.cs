/*
 * Rebuilds, from the stored records, which tracks of one challenge category are beaten and whether
 * all of them are. LoadPlayerPref reads each record through ChallangeManager.GetPlayerPref, so it
 * must run after that manager's Start has filled its dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ChallangeInfoCarExtension
{
    public ChallangeKey challangeKey;

    /// <summary>
    /// Not serialized; LoadPlayerPref replaces it with a new dictionary keyed by the scenes of
    /// challangeKey.
    /// </summary>
    [System.NonSerialized]
    public Dictionary<ChallangeSceneIndex, bool> circuitsStatus;

    [System.NonSerialized]
    public bool completed;

    private ChallangePlayerPref _playerPref;

    public void LoadPlayerPref()
    {
        // Starts as true and is cleared by any track not yet beaten.
        completed = true;
        circuitsStatus = new Dictionary<ChallangeSceneIndex, bool>();

        ChallangeSceneIndex[] sceneIndexs = ChallangeConfiguration.GetChallangeCircuitsSceneIndex(challangeKey);
        for (int i = 0; i < sceneIndexs.Length; i++)
        {
            _playerPref = Manager.Instance.challangeManager.GetPlayerPref(challangeKey, sceneIndexs[i]);
            switch (challangeKey)
            {
                case ChallangeKey.Crashable:
                    // The track counts as done once the crash count reaches the minimum score.
                    circuitsStatus.Add(sceneIndexs[i], _playerPref.totalCrashables >= CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE);
                    break;
                case ChallangeKey.Radar:
                    // Radar and Trial count a track as beaten once any value above 0 has been
                    // stored.
                    circuitsStatus.Add(sceneIndexs[i], _playerPref.totalSpeed > 0f);
                    break;
                case ChallangeKey.Trial:
                    circuitsStatus.Add(sceneIndexs[i], _playerPref.bestTime > 0f);
                    break;
            }

            if (!circuitsStatus[sceneIndexs[i]])
            {
                completed = false;
            }
        }
    }
}
