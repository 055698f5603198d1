/*
 * Reads and writes persistent player settings and progress as key-value pairs. Plain values go
 * through Unity PlayerPrefs, while scores, distances, car state, offers and rewards go through
 * ObscuredPrefs. Most members are getter/setter pairs over one key, and some setters also copy the
 * value into Manager.Instance so the running game and storage agree. Shared helpers encode bools
 * as 0/1 and colors as ';'-joined floats. The collectables dictionary is flattened to a delimited
 * string and parsed back. Challenge records use keys built from a prefix, a caller key and a scene
 * name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using GaldaRa.Network;
using CodeStage.AntiCheat.ObscuredTypes;

public static class SettingsManager
{
    const string KEY_CHALLANGE_CIRCUIT_BEST_PREFIX = "chgBest";

    const string KEY_PUBLIC_NAME = "playername";
    public const string DEFAULT_PUBLIC_NAME = "New Player";
    const string KEY_UPID = "upid";
    public const string DEFAULT_UPID = "none";

    const string KEY_CURRENT_MULTIPLAYER_VERSION = "mpCurrentVersion";
    const string KEY_CURRENT_MULTIPLAYER_DATE_VERSION = "mpCurrentDateVersion";
    const int DEFAULT_CURRENT_MULTIPLAYER_VERSION = 0;
    const string KEY_NEWEST_VERSION = "newestVersion";
    const string KEY_NEWEST_DATE_VERSION = "newestDateVersion";
    const string KEY_IS_OBSOLETE = "mpIsObsolete";
    const int DEFAULT_IS_OBSOLETE = 0;
    const string KEY_FRIENDS = "friends";
    const string DEFAULT_FRIENDS = "none";
    const string KEY_IGNORE_PLAYERS = "ignoredPlayers";

    const string KEY_MUSIC_VOLUME = "keyMusicVolume";

	const string CONTROL = "control";

    const string KEY_UNITS = "keyUnits";

    const string MUSIC = "music";

    public const string KEY_DISTANCE_DROVE_BY_CAR = "keyDistanceDroveByCar";

    public const string KEY_METERS_DROVE = "keyMetersDrove";

    public const string KEY_IS_FIRST_OFFER = "IsFirstOffer";
    public const string KEY_IS_SECOND_OFFER = "IsSecondOffer";
    public const string KEY_IS_OFFER = "IsOffer";

    public const string KEY_PICKED_COLLECTABLES = "keyPickedCollectables";
    public const string KEY_PICKED_COLLECTABLES_ID_ARRAY = "keyPickedCollectablesIdArray";

    const string KEY_CURRENT_CAR_SELECTED_ID = "keyCurrentCarSelectedId";

    public const string KEY_CAR_BOUGHT = "keyCarBought";
    public const string KEY_CAR = "keyCar";

    const string KEY_LANGUAGE = "language";

    const string KEY_COLLECTABLES_STATUS = "collectables_status";

    public const string KEY_CARS_NEED_FIRST_PRECACHED = "keyCarsNeedFirstLoad";

    const string KEY_RATE = "keyRate";

    const string KEY_UPDATENEDED_COUNTER = "keyUpdateNededCounter";

    /// <summary>
    /// Collectables status is written as key&gt;id,id,; for each entry. For example, one type with
    /// ids 3 and 5 becomes "Type&gt;3,5,;", so these three characters cannot appear inside enum
    /// names.
    /// </summary>
    const string KEY_VALUE_SEPARATOR = ">";
    const string DICTIONARY_ENTRIES_SEPARATOR = ";";
    const string LIST_ELEMENTS_SEPARATOR = ",";

    /// <summary>
    /// Separates the picked collectable ids and the four color components.
    /// </summary>
    static string SPLIT_TUPLE = ";";
    static char SPLIT_KEY_VALUE = ',';

    /// <summary>
    /// These durations are in seconds: 72 h = 259200, 48 h = 172800 and 24 h = 86400.
    /// </summary>
    public static float STARTER_PACK_COUNTER = 72 * 60 * 60;
    public static float STARTER_PACK_2ND_STEP = 48 * 60 * 60;
    public static float STARTER_PACK_3ND_STEP = 24 * 60 * 60;

    const string STARTER_PACK_KEY = "starterpack";
    const string STARTER_PACK_LOCAL_TIME = "starterlocaltime";
    const string STARTER_PACK_FLAG_KEY = "starterPackFlag";


    const string KEY_POPUP_COUNT = "crosspromoTimesShowed";


    public static float GetChallangeCircuitBestTime(string challangePlayerPrefKey, ChallangeSceneIndex sceneIndex)
    {
        // Returns 0 when no record is stored for this key and scene.
        return ObscuredPrefs.GetFloat(GetChallangeCircuitBestKey(challangePlayerPrefKey, sceneIndex), 0f);
    }
    public static void SetChallangeCircuitBestTime(string challangePlayerPrefKey, ChallangeSceneIndex sceneIndex, float value)
    {
        if (value == 0f)
        {
            ObscuredPrefs.DeleteKey(GetChallangeCircuitBestKey(challangePlayerPrefKey, sceneIndex));
        }
        ObscuredPrefs.SetFloat(GetChallangeCircuitBestKey(challangePlayerPrefKey, sceneIndex), value);
    }

    public static float GetChallangeRadarsBestSpeed(string challangePlayerPrefKey, ChallangeSceneIndex sceneIndex)
    {
        // Reads the same key as the circuit best time, so for a given prefix key and scene both
        // methods share one stored value.
        return ObscuredPrefs.GetFloat(GetChallangeCircuitBestKey(challangePlayerPrefKey, sceneIndex), 0f);
    }
    public static void SetChallangeRadarsBestSpeed(string challangePlayerPrefKey, ChallangeSceneIndex sceneIndex, float value)
    {
        // The old entry is removed before every write, not only when the value is zero.
        ObscuredPrefs.DeleteKey(GetChallangeCircuitBestKey(challangePlayerPrefKey, sceneIndex));
        ObscuredPrefs.SetFloat(GetChallangeCircuitBestKey(challangePlayerPrefKey, sceneIndex), value);
    }

    public static int GetChallangeBestCrashables(string challangePlayerPrefKey, ChallangeSceneIndex sceneIndex)
    {
        // Uses the shared key builder with an int value, and returns 0 when the key is missing.
        return ObscuredPrefs.GetInt(GetChallangeCircuitBestKey(challangePlayerPrefKey, sceneIndex), 0);
    }
    public static void SetChallangeBestCrashables(string challangePlayerPrefKey, ChallangeSceneIndex sceneIndex, int value)
    {
        if (value == 0)
        {
            ObscuredPrefs.DeleteKey(GetChallangeCircuitBestKey(challangePlayerPrefKey, sceneIndex));
        }
        ObscuredPrefs.SetInt(GetChallangeCircuitBestKey(challangePlayerPrefKey, sceneIndex), value);
    }

    static string GetChallangeCircuitBestKey(string challangePlayerPrefKey, ChallangeSceneIndex sceneIndex)
    {
        // For caller key "k" and a scene value whose enum name is S, this builds "chgBest_k_S";
        // the "g" format falls back to the number for values that have no name.
        return KEY_CHALLANGE_CIRCUIT_BEST_PREFIX + "_" +
                   challangePlayerPrefKey + "_" +
                   sceneIndex.ToString("g");
    }

    public static string GetPlayername()
    {
        return PlayerPrefs.GetString(KEY_PUBLIC_NAME, DEFAULT_PUBLIC_NAME);
    }
    public static void SetPlayername(string playername)
    {
        PlayerPrefs.SetString(KEY_PUBLIC_NAME, playername);
    }

    public static string GetUPID()
    {
        return PlayerPrefs.GetString(KEY_UPID, DEFAULT_UPID);
    }
    public static void SetUPID(string upid)
    {
        PlayerPrefs.SetString(KEY_UPID, upid);
    }

    public static Friend[] GetFriends()
    {
        // A missing key hands the "none" default text to Friend.StringToFriends, which decides
        // what that parses to.
        return Friend.StringToFriends(PlayerPrefs.GetString(KEY_FRIENDS, DEFAULT_FRIENDS));
    }
    public static void SetFriends(Friend[] friends)
    {
        PlayerPrefs.SetString(KEY_FRIENDS, Friend.FriendsToString(friends));

    }
    public static int GetMultiplayerVersion()
    {
        return PlayerPrefs.GetInt(KEY_CURRENT_MULTIPLAYER_VERSION, DEFAULT_CURRENT_MULTIPLAYER_VERSION);
    }

    public static void SetMultiplayerVersion(int newVersion)
    {
        PlayerPrefs.SetInt(KEY_CURRENT_MULTIPLAYER_VERSION, newVersion);
    }
    
    public static string GetMultiplayerDateVersion()
    {
        return PlayerPrefs.GetString(KEY_CURRENT_MULTIPLAYER_DATE_VERSION, string.Empty);
    }
    
    public static void SetMultiplayerDateVersion(string date)
    {
        PlayerPrefs.SetString(KEY_CURRENT_MULTIPLAYER_DATE_VERSION, date);
    }
    
    public static int GetNewestVersion()
    {
        // With no newest version saved, this falls back to the current multiplayer version, so the
        // two compare equal until a newest version is written.
        return PlayerPrefs.GetInt(KEY_NEWEST_VERSION, SettingsManager.GetMultiplayerVersion());
    }

    public static void SetNewestVersion(int newNewestVersion)
    {
        PlayerPrefs.SetInt(KEY_NEWEST_VERSION, newNewestVersion);
    }
    
    public static string GetNewestDateVersion()
    {
        return PlayerPrefs.GetString(KEY_NEWEST_DATE_VERSION, string.Empty);
    }
    
    public static void SetNewestDateVersion(string date)
    {
        PlayerPrefs.SetString(KEY_NEWEST_DATE_VERSION, date);
    }

    public static bool GetIsObsolete()
    {
        // Only a stored 1 reads as true; any other number, including a missing key, reads as
        // false.
        return PlayerPrefs.GetInt(KEY_IS_OBSOLETE, DEFAULT_IS_OBSOLETE) == 1 ? true : false;
    }
    public static void SetIsObsolete(bool obsolete)
    {
        PlayerPrefs.SetInt(KEY_IS_OBSOLETE, !obsolete ? 0 : 1);
    }

    public static string GetIgnorePlayers()
    {
        // The ignore list is kept as one raw string, stored and returned as given with no parsing
        // here.
        return PlayerPrefs.GetString(KEY_IGNORE_PLAYERS, string.Empty);
    }
    public static void SetIgnorePlayers(string ignorePlayers)
    {
        PlayerPrefs.SetString(KEY_IGNORE_PLAYERS, ignorePlayers);
    }

    public static void ToggleControl()
    {
        // Cycles Accelerometer, then Buttons, then Wheel, then back to Accelerometer. Any other
        // value is left as it is but still saved.
        switch (Manager.Instance.controls)
        {
            case Manager.Controls.Accelerometer:
                Manager.Instance.controls = Manager.Controls.Buttons;
                break;
            case Manager.Controls.Buttons:
                Manager.Instance.controls = Manager.Controls.Wheel;
                break;
            case Manager.Controls.Wheel:
                Manager.Instance.controls = Manager.Controls.Accelerometer;
                break;
        }
        // Saves the enum's integer value, which GetControl reads back through its own 0/1/2
        // mapping.
        PlayerPrefs.SetInt(CONTROL, (int) Manager.Instance.controls);
    }

    public static void SetControl(Manager.Controls newControl)
    {
       Manager.Instance.controls = newControl;
        PlayerPrefs.SetInt(CONTROL, (int) Manager.Instance.controls);
    }

    public static Manager.Controls GetControl()
    {
        var control = Manager.Controls.Wheel;

        // Maps a stored 0 to Wheel, 1 to Accelerometer and 2 to Buttons. A missing key defaults to
        // 2 and so to Buttons, and any other number leaves Wheel.
        switch (PlayerPrefs.GetInt(CONTROL, 2))
        {
            case 0:
                control = Manager.Controls.Wheel;
                break;
            case 1:
                control = Manager.Controls.Accelerometer;
                break;
            case 2:
                control = Manager.Controls.Buttons;
                break;
        }

        return control;
    }

    public static int GetMetersDrove()
    {
        return ObscuredPrefs.GetInt(KEY_METERS_DROVE, 0);
    }

    public static void SetMetersDrove(int value)
    {
        // Keeps the in-game stats counter in step with the stored value.
        Manager.Instance.stats.metersDrove = value;
        ObscuredPrefs.SetInt(KEY_METERS_DROVE, value);
    }

    public static int[] GetPickedCollectablesIdArray()
    {
        var pickedArrayId = PlayerPrefs.GetString(KEY_PICKED_COLLECTABLES_ID_ARRAY, string.Empty);
        // Ids are ';'-separated and empty pieces are dropped, so "" gives an empty array and
        // "4;;7" gives {4, 7}. int.Parse throws on any piece that is not an integer.
        var splittedArrayId = pickedArrayId.Split(SPLIT_TUPLE.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        var intArray = new int[splittedArrayId.Length];
        for (int i = 0; i != splittedArrayId.Length; i++)
        {
            var splittedId = splittedArrayId[i];
            intArray[i] = int.Parse(splittedId);
        }
        return intArray;
    }

    public static void DeleteOldCollectables()
    {
        PlayerPrefs.DeleteKey(KEY_PICKED_COLLECTABLES_ID_ARRAY);
    }


    public static int GetRate()
    {
        return PlayerPrefs.GetInt(KEY_RATE, 0);
    }
    public static void SetRate(int rate)
    {
        PlayerPrefs.SetInt(KEY_RATE, rate);
    }

    public static int GetUpdateNededShownCounter()
    {
        // Starts at 1 when nothing is stored.
        return PlayerPrefs.GetInt(KEY_UPDATENEDED_COUNTER, 1);
    }
    public static void SetUpdateNededShownCounter(int counter)
    {
        PlayerPrefs.SetInt(KEY_UPDATENEDED_COUNTER, counter);
    }

    public static float GetMusicVolume()
    {
        return PlayerPrefs.GetFloat(KEY_MUSIC_VOLUME, 0.6f);
    }
    public static void SetMusicVolume(float volume)
    {
        PlayerPrefs.SetFloat(KEY_MUSIC_VOLUME, volume);
    }

    public static Language GetLanguage()
    {
        // Stored as the enum's integer and defaults to English when missing; the setter also
        // updates Manager's language.
        return (Language)PlayerPrefs.GetInt(KEY_LANGUAGE, (int) Language.English);
    }

    public static void SetLanguage(Language language)
    {
        Manager.Instance.language = language;
        PlayerPrefs.SetInt(KEY_LANGUAGE, (int) language);
    }

    public static Units GetUnits()
    {
        return (Units)PlayerPrefs.GetInt(KEY_UNITS, (int) Units.KMH);
    }

    public static void SetUnits(Units units)
    {
        Manager.Instance.units = units;
        PlayerPrefs.SetInt(KEY_UNITS, (int) units);
    }

    public static int GetCurrentCarSelectedId()
    {
        return ObscuredPrefs.GetInt(KEY_CURRENT_CAR_SELECTED_ID, 0);
    }
    public static void SetCurrentCarSelectedId(int id)
    {
        Manager.Instance.indexCurrentCar = id;
        ObscuredPrefs.SetInt(KEY_CURRENT_CAR_SELECTED_ID, id);
    }

    public static bool IsCarBought(string keyId)
    {
        // Each car's flag lives under its id followed by the KEY_CAR_BOUGHT suffix, so "abc" gives
        // "abckeyCarBought". An unbought car reads false.
        return GetBool(keyId + KEY_CAR_BOUGHT, false);
    }
    public static void SetCarBought(string keyId, bool val)
    {
        SetBool(keyId + KEY_CAR_BOUGHT, val);
    }

    public static int popupTimesShowed
    {
        get
        {
            // No default is passed, so the library's own default for a missing key applies.
            return ObscuredPrefs.GetInt(KEY_POPUP_COUNT);
        }
        set
        {
            ObscuredPrefs.SetInt(KEY_POPUP_COUNT, value);
        }
    }

    public static bool GetStarterPackBoughtOrEnded()
    {
        return GetBool(STARTER_PACK_FLAG_KEY, false);
    }
    public static void SetStarterPackBoughtOrEnded(bool val)
    {
        SetBool(STARTER_PACK_FLAG_KEY, val);
    }

    public static void SetShowStarterPack(bool val)
    {
        SetBool(STARTER_PACK_KEY, val);
    }

    public static float GetStarterPackLocalTime()
    {
        return ObscuredPrefs.GetFloat(STARTER_PACK_LOCAL_TIME, 0f);
    }
    public static void SetStarterPackLocalTime(float val)
    {
        ObscuredPrefs.SetFloat(STARTER_PACK_LOCAL_TIME, val);
    }
    
    public static int GetStarterPackCount()
    {
        return ObscuredPrefs.GetInt("starterPackCount", 0);
    }
    public static void SetStarterPackCount(int value)
    {
        ObscuredPrefs.SetInt("starterPackCount", value);
    }

    public static bool IsFirstRemoveAdsOffer()
    {
        return GetBool(KEY_IS_FIRST_OFFER, false);
    }

    public static void SetFirstRemoveAdsOffer(bool val)
    {
        SetBool(KEY_IS_FIRST_OFFER, val);
    }

    public static bool IsSecondRemoveAdsOffer()
    {
        return GetBool(KEY_IS_SECOND_OFFER, false);
    }

    public static void SetSecondRemoveAdsOffer(bool val)
    {
        SetBool(KEY_IS_SECOND_OFFER, val);
    }

    public static bool IsRemoveAdsOffer()
    {
        return GetBool(KEY_IS_OFFER, false);
    }

    public static void SetRemoveAdsOffer(bool val)
    {
        SetBool(KEY_IS_OFFER, val);
    }

    public static int GetDistanceDrove(string keyId)
    {
        // The per-car key is keyId followed by KEY_DISTANCE_DROVE_BY_CAR, and the value is 0 when
        // missing.
        return ObscuredPrefs.GetInt(keyId + KEY_DISTANCE_DROVE_BY_CAR, 0);
    }
    public static void SetDistanceDrove(string keyId, int distance)
    {
        ObscuredPrefs.SetInt(keyId + KEY_DISTANCE_DROVE_BY_CAR, distance);
    }

    public static float GetRewardValue(string keyId)
    {
        // Reads a float stored directly under keyId, which is the same scheme SetTaskValue uses
        // with task ids.
        return ObscuredPrefs.GetFloat(keyId);
    }

    public static void SetTaskValue(Task task)
    {
        ObscuredPrefs.SetFloat(task.taskId, task.progress);
    }

    public static void SetCollectablesStatus(Dictionary<Collectables.CollectableType, List<int>> collectablesStatus)
    {
        StringBuilder builder = new StringBuilder();
        // Keys are copied into a list so the dictionary can be walked by position. The list has
        // the same length as Count.
        List<Collectables.CollectableType> keysList = new List<Collectables.CollectableType>(collectablesStatus.Keys);
        for (int i = 0; i < collectablesStatus.Count; i++)
        {
            Collectables.CollectableType key = keysList[i];
            List<int> value = collectablesStatus[key];
            // A null or empty list writes no key, only the ';' below. The reader drops that as an
            // empty entry, so such types do not come back on load.
            if (value != null && value.Count > 0)
            {
                // Appending the enum writes its name, which Enum.Parse turns back into the value
                // on load.
                builder.Append(key);
                builder.Append(KEY_VALUE_SEPARATOR);
                for (int v = 0; v < value.Count; v++)
                {
                    builder.Append(value[v]);
                    builder.Append(LIST_ELEMENTS_SEPARATOR);
                }
            }
            builder.Append(DICTIONARY_ENTRIES_SEPARATOR);
        }
        ObscuredPrefs.SetString(KEY_COLLECTABLES_STATUS, builder.ToString());
    }

    public static Dictionary<Collectables.CollectableType, List<int>> GetCollectablesStatus()
    {
        Dictionary<Collectables.CollectableType, List<int>> dict = new Dictionary<Collectables.CollectableType, List<int>>();

        string input = ObscuredPrefs.GetString(KEY_COLLECTABLES_STATUS, string.Empty);
        if (!string.IsNullOrEmpty(input))
        {
            Collectables.CollectableType key = Collectables.CollectableType.None;
            string[] entries = input.Split(DICTIONARY_ENTRIES_SEPARATOR.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string entry in entries)
            {
                List<int> value = new List<int>();
                string[] keyValue = entry.Split(KEY_VALUE_SEPARATOR.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                // If any entry lacks exactly one key part and one values part, the whole result is
                // null rather than a partial dictionary.
                if (keyValue.Length != 2)
                {
                    Debug.LogError("Serialized entry should have exactly 2 elements.");
                    return null;
                }
                
                // Enum.Parse and int.Parse throw on text they cannot read, and dict.Add throws if
                // a type appears twice.
                key = (Collectables.CollectableType) Enum.Parse(typeof(Collectables.CollectableType), keyValue[0]);
                string values = keyValue[1];
                string[] elements = values.Split(LIST_ELEMENTS_SEPARATOR.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (string element in elements)
                {
                    value.Add(int.Parse(element));
                }

                dict.Add(key, value);
            }
        }

        return dict;
    }

    public static DateTime GetTime(string keyTime)
    {
        // Stored as ticks, so a missing key gives 0 ticks, which is DateTime.MinValue.
        return new DateTime(ObscuredPrefs.GetLong(keyTime, 0));
    }
    public static void SetTime(string keyTime, DateTime time)
    {
        ObscuredPrefs.SetLong(keyTime, time.Ticks);
    }

    public static int GetDayForDailyReward()
    {
        return ObscuredPrefs.GetInt("keyDailyRewardDay", 0);
    }

    public static void SetDayForDailyReward(int day)
    {
        ObscuredPrefs.SetInt("keyDailyRewardDay", day);

    }

    public static bool IsFirstTimeLastDayReward(string keyId)
    {
        // Defaults to true, so a key never written counts as the first time.
        return GetBool(keyId, true);
    }

    public static void SetFirstTimeLastDayReward(string keyId, bool val)
    {
        SetBool(keyId, val);
    }

    public static Color GetCarColor(int id, Color defaultColor)
    {
        // The key for id 3 is "Car3Color"; without a stored key the caller's default color is
        // returned.
        return GetColor("Car" + id.ToString() + "Color", defaultColor);
    }
    public static void SetCarColor(int id, Color color)
    {
        SetColor("Car" + id.ToString() + "Color", color);
    }

    public static void SetAchievement(string achievement)
    {
        // Achievements and categories are flags stored as 1, and a missing one reads 0.
        ObscuredPrefs.SetInt(achievement, 1);
    }

    public static int GetAchievement(string achievement)
    {
        return ObscuredPrefs.GetInt(achievement, 0);
    }

    public static void SetAchievementCategory(string category)
    {
        ObscuredPrefs.SetInt(category, 1);
    }

    public static int GetAchievementCategory(string category)
    {
        return ObscuredPrefs.GetInt(category, 0);
    }

    public static void SetBool(string key, bool value)
    {
        ObscuredPrefs.SetInt(key, !value ? 0 : 1);
    }
    public static bool GetBool(string key, bool defaultValue)
    {
        // The default is passed in as 0 or 1, so a missing key yields the default through the
        // switch.
        var storedValue = ObscuredPrefs.GetInt(key, !defaultValue ? 0 : 1);
        switch (storedValue)
        {
            case 0:
                return false;
            case 1:
                return true;
            // Any stored number other than 0 and 1 is logged, and the caller's default is
            // returned.
            default:
                Debug.LogError("Error retrieving bool " + key + " from PlayerPrefs.");
                return defaultValue;
        }
    }

    public static void SetColor(string key, Color color)
    {
        // Components are joined with ';' using each float's current-culture text, so (1, 0.5, 0,
        // 1) gives "1;0.5;0;1".
        ObscuredPrefs.SetString(key,
            color.r + SPLIT_TUPLE +
            color.g + SPLIT_TUPLE +
            color.b + SPLIT_TUPLE +
            color.a
            );
    }
    public static Color GetColor(string key, Color defaultColor)
    {
        if (!ObscuredPrefs.HasKey(key))
            return defaultColor;

        // Expects four parts, and fewer throws when indexing. float.Parse reads with the current
        // culture, matching how SetColor wrote the values.
        string[] values = ObscuredPrefs.GetString(key).Split(SPLIT_TUPLE.ToCharArray());

        return new Color(
            float.Parse(values[0]),
            float.Parse(values[1]),
            float.Parse(values[2]),
            float.Parse(values[3])
            );
    }

    /// <summary>
    /// Both enums are stored by integer position, so reordering their members changes what saved
    /// values mean.
    /// </summary>
    public enum Language { English, Spanish, Portuguese }
    public enum Units { KMH, MPH }
}
