/*
 * Recomputes how many collectables exist and how many have been found, first over all collections
 * and then per zone, and sets one-time PlayerPrefs flags when a group is complete. For each
 * collection it looks up the saved ids for that collection's type in
 * Manager.Instance.stats.collectablesCounter and marks the matching entries collected. It then has
 * the collection recount via countdata before adding its totals. The collections and the saved
 * dictionary live on Manager; this component only reads the dictionary and writes collected flags
 * and PlayerPrefs keys.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CollectablesManagerInfo : MonoBehaviour
{
    /// <summary>
    /// Completion flag keys. Once a key exists, HasKey stays true, so each completion is recorded
    /// at most once and later calls never rewrite it.
    /// </summary>
    const string ALL_COLLECTABLES_COMPLETED_FLAG_KEY_PLAYERPREFS = "AllCollectablesGot";
    const string ALL_COLLECTABLES_ZONE1_COMPLETED_FLAG_KEY_PLAYERPREFS = "AllCollectablesZone1Got";
    const string ALL_COLLECTABLES_ZONE2_COMPLETED_FLAG_KEY_PLAYERPREFS = "AllCollectablesZone2Got";
    const string ALL_COLLECTABLES_ZONE3_COMPLETED_FLAG_KEY_PLAYERPREFS = "AllCollectablesZone3Got";

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {

    }

    /// <summary>
    /// Entries are only ever set to collected, never cleared, so repeated calls are cumulative.
    /// Each group's totals are read from countdata after the marking pass.
    /// </summary>
    public void CheckCollectables()
    {

        // total is the running total of collectables and collected the running count collected,
        // summed over every collection.
        int total = 0;
        int collected = 0;

        foreach (var item in Manager.Instance.collectablesCollection)
        {
            List<int> localGameCollectables = new List<int>();
            // The first entry's type stands for the whole collection, so each collection must be
            // non-empty and hold a single type. When the type has no saved ids, TryGetValue sets
            // the out list to null, replacing the new list. The null check below then leaves every
            // entry as it was.
            Manager.Instance.stats.collectablesCounter.TryGetValue(item.collectablesList[0].collectableType, out localGameCollectables);
            foreach (var collectable in item.collectablesList)
            {
                if (localGameCollectables != null && localGameCollectables.Contains(collectable.collectableID))
                    collectable.collected = true;
            }

            // Must run after marking, so that totalCollectables and numberCollected reflect the
            // flags just set.
            item.countdata();

            total += item.totalCollectables;
            collected += item.numberCollected;
        }

        // Example: 12 collectables with 12 found gives collected >= total. The PlayerPrefs key
        // limits this to the first time only.
        if (collected >= total && !PlayerPrefs.HasKey(ALL_COLLECTABLES_COMPLETED_FLAG_KEY_PLAYERPREFS))
        {
            // With no collections at all, both sums are 0 and 0 >= 0 holds, so the flag is set in
            // that case too.
            PlayerPrefs.SetInt(ALL_COLLECTABLES_COMPLETED_FLAG_KEY_PLAYERPREFS, 1);
        }

        #region Carga de colecionables por zona
        // Zones repeat the same marking and counting, each with its own sums and flag. A zone
        // whose list is empty is skipped, so this method never sets that zone's flag.
        var localGameCollectablesZone = 0;
        var localCollectablesZone = 0;
        if (Manager.Instance.collectablesZone1.Count > 0)
        {
            foreach (var item in Manager.Instance.collectablesZone1)
            {
                List<int> localGameCollectables = new List<int>();
                Manager.Instance.stats.collectablesCounter.TryGetValue(item.collectablesList[0].collectableType, out localGameCollectables);

                foreach (var collectable in item.collectablesList)
                {
                    if (localGameCollectables != null && localGameCollectables.Contains(collectable.collectableID))
                        collectable.collected = true;
                }

                item.countdata();

                localGameCollectablesZone += item.totalCollectables;
                localCollectablesZone += item.numberCollected;
            }

            // Example: zone 1 holds collections of 4 and 3 entries with 5 found, so 5 >= 7 is
            // false and no flag is written.
            if (localCollectablesZone >= localGameCollectablesZone && !PlayerPrefs.HasKey(ALL_COLLECTABLES_ZONE1_COMPLETED_FLAG_KEY_PLAYERPREFS))
            {
                PlayerPrefs.SetInt(ALL_COLLECTABLES_ZONE1_COMPLETED_FLAG_KEY_PLAYERPREFS, 1);
            }
        }

        var localGameCollectablesZone2 = 0;
        var localCollectablesZone2 = 0;
        // Same steps as zone 1, using zone 2's list, sums and key.
        if (Manager.Instance.collectablesZone2.Count > 0)
        {
            foreach (var item in Manager.Instance.collectablesZone2)
            {
                List<int> localGameCollectables = new List<int>();
                Manager.Instance.stats.collectablesCounter.TryGetValue(item.collectablesList[0].collectableType, out localGameCollectables);

                foreach (var collectable in item.collectablesList)
                {
                    if (localGameCollectables != null && localGameCollectables.Contains(collectable.collectableID))
                        collectable.collected = true;
                }

                item.countdata();

                localGameCollectablesZone2 += item.totalCollectables;
                localCollectablesZone2 += item.numberCollected;
            }

            if (localCollectablesZone2 >= localGameCollectablesZone2 && !PlayerPrefs.HasKey(ALL_COLLECTABLES_ZONE2_COMPLETED_FLAG_KEY_PLAYERPREFS))
            {
                PlayerPrefs.SetInt(ALL_COLLECTABLES_ZONE2_COMPLETED_FLAG_KEY_PLAYERPREFS, 1);
            }
        }

        var localGameCollectablesZone3 = 0;
        var localCollectablesZone3 = 0;
        // Same steps again for zone 3 with its own list, sums and key.
        if (Manager.Instance.collectablesZone3.Count > 0)
        {
            foreach (var item in Manager.Instance.collectablesZone3)
            {
                List<int> localGameCollectables = new List<int>();
                Manager.Instance.stats.collectablesCounter.TryGetValue(item.collectablesList[0].collectableType, out localGameCollectables);

                foreach (var collectable in item.collectablesList)
                {
                    if (localGameCollectables != null && localGameCollectables.Contains(collectable.collectableID))
                        collectable.collected = true;
                }

                item.countdata();

                localGameCollectablesZone3 += item.totalCollectables;
                localCollectablesZone3 += item.numberCollected;
            }

            if (localCollectablesZone3 >= localGameCollectablesZone3 && !PlayerPrefs.HasKey(ALL_COLLECTABLES_ZONE3_COMPLETED_FLAG_KEY_PLAYERPREFS))
            {
                PlayerPrefs.SetInt(ALL_COLLECTABLES_ZONE3_COMPLETED_FLAG_KEY_PLAYERPREFS, 1);
            }
        }
        #endregion
    }
}
