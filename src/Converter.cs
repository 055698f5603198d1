/*
 * Formats race times and clock durations as text, and converts speeds and distances from
 * meters-based values into kilometer or mile figures for display. A null input makes each numeric
 * converter return -1, and the string formatters spot that negative value and print a dash
 * placeholder instead. The numeric converters return absolute values, so negative inputs display
 * as positive. The methods named for current units read Manager.Instance.units, and most of them
 * fall back to kilometer units for any unmatched setting.
 */
using UnityEngine;

public static class Converter {
    // VARIABLES
    public const string EMPTY_SPEED = "---";
    /// <summary>
    /// Has the same minutes, seconds and milliseconds fields as GetRaceTimeFromSeconds produces
    /// with milliseconds on.
    /// </summary>
    public const string EMPTY_TIME = "-:--:---";

    public const string RACE_TIME_SEPARATOR = ":";

    public const float METERS_PER_SECOND_TO_KMH = 3.6f;
    public const float METERS_PER_SECOND_TO_MPH = 2.237f;
    public const float METERS_TO_KM = 0.001f;
    public const float METERS_TO_MI = 0.0006213712f;

    public const string UNITS_KMH = "KM/H";
    public const string UNITS_MPH = "MPH";
    public const string UNITS_KM = "KM";
    public const string UNITS_MI = "MI";

    // METHODS
    public static string GetRaceTimeFromSeconds(float? floatSecondsNullable, bool withMilis = true) {
        // A null input returns the full placeholder even when withMilis is false, so the
        // millisecond dashes still appear.
        if (!floatSecondsNullable.HasValue)
            return EMPTY_TIME;

        float floatSeconds = floatSecondsNullable.Value;

        string time = string.Empty;

        // minutes 
        int intMinutes = (int)(floatSeconds / 60);
        // Minutes are neither padded nor capped at an hour: 3725.5 seconds gives "62:", then "05",
        // then ":500", so the result is "62:05:500".
        time += intMinutes.ToString() + RACE_TIME_SEPARATOR;

        // seconds
        floatSeconds = floatSeconds - 60 * intMinutes;
        int intSeconds = (int)floatSeconds;
        // Keeps only the fraction of a second for the millisecond field, which is truncated rather
        // than rounded.
        floatSeconds -= intSeconds;

        string formatSeconds = intSeconds.ToString("00");
        time += formatSeconds;

        // miliseconds
        if (withMilis) {
            time += RACE_TIME_SEPARATOR;
            int intMiliseconds = (int)(floatSeconds * 1000);

            string milisecondsFormat = intMiliseconds.ToString("000");
            time += milisecondsFormat;
        }

        return time;
    }

    public static string SecondsToHhMmSs(float seconds) {
        // The cast happens before dividing, so fractions drop first: 3725.9 gives hh 1, leaves
        // 125.9 seconds, and formats as "01:02:05".
        int hh = (int)seconds / 3600;
        seconds %= 3600;

        // Hours below ten get a leading zero added by hand, and larger hour counts print as they
        // are.
        if (hh >= 10) {
            return hh + ":" + SecondsToMmSs(seconds);
        }
        else {
            return "0" + hh + ":" + SecondsToMmSs(seconds);
        }
    }

    public static string SecondsToMmSs(float seconds) {
        int mm = (int)seconds / 60;
        seconds %= 60;

        // Truncates the remaining fractional seconds rather than rounding them.
        return mm.ToString("00") + ":" + ((int)seconds).ToString("00");
    }

    public static float MSToKMH(float? metersPerSecond) {
        if (!metersPerSecond.HasValue)
            return -1f;

        // Because of the absolute value, -1 can only come back from a null input, which the string
        // formatters rely on.
        return Mathf.Abs(metersPerSecond.Value * METERS_PER_SECOND_TO_KMH);
    }

    public static float MSToMPH(float? metersPerSecond) {
        if (!metersPerSecond.HasValue)
            return -1f;

        return Mathf.Abs(metersPerSecond.Value * METERS_PER_SECOND_TO_MPH);
    }

    public static float MetersToKM(float? meters) {
        if (!meters.HasValue)
            return -1f;

        return Mathf.Abs(meters.Value * METERS_TO_KM);
    }

    public static float MetersToMI(float? meters) {
        if (!meters.HasValue)
            return -1f;

        return Mathf.Abs(meters.Value * METERS_TO_MI);
    }

    public static string MSToStringKMH(float? metersPerSecond, bool includeUnits) {
        string result = string.Empty;
        float value = MSToKMH(metersPerSecond);

        // Rounds to the nearest whole number, so 10 m/s gives 36 and 9.99 m/s gives 36 as well.
        result = value >= 0f ? Mathf.RoundToInt(value).ToString() : EMPTY_SPEED;

        if (includeUnits)
            result += " " + UNITS_KMH;

        return result;
    }

    public static string MSToStringMPH(float? metersPerSecond, bool includeUnits) {
        string result = string.Empty;
        float value = MSToMPH(metersPerSecond);

        result = value >= 0f ? Mathf.RoundToInt(value).ToString() : EMPTY_SPEED;

        if (includeUnits)
            result += " " + UNITS_MPH;

        return result;
    }

    public static string MetersToStringKM(float? meters, bool includeUnits, bool includeDecimals = false) {
        string result = string.Empty;
        float value = MetersToKM(meters);

        // With decimals on, 1234 meters becomes 1.234 km and is shown as "1.23".
        if (!includeDecimals)
            result = value >= 0f ? Mathf.RoundToInt(value).ToString() : EMPTY_SPEED;
        else
            result = value >= 0f ? value.ToString("0.00") : EMPTY_SPEED;

        if (includeUnits)
            result += " " + UNITS_KM;

        return result;
    }

    public static string MetersToStringMI(float? meters, bool includeUnits, bool includeDecimals = false) {
        string result = string.Empty;
        float value = MetersToMI(meters);

        if (!includeDecimals)
            result = value >= 0f ? Mathf.RoundToInt(value).ToString() : EMPTY_SPEED;
        else
            result = value >= 0f ? value.ToString("0.00") : EMPTY_SPEED;

        if (includeUnits)
            result += " " + UNITS_MI;

        return result;
    }

    public static string MSToCurrentUnits(float? metersPerSecond, bool includeUnits) {
        // A unit value matching neither case falls through to the km/h formatting below.
        switch (Manager.Instance.units) {
            case SettingsManager.Units.KMH:
                return MSToStringKMH(metersPerSecond, includeUnits);
            case SettingsManager.Units.MPH:
                return MSToStringMPH(metersPerSecond, includeUnits);
        }

        return MSToStringKMH(metersPerSecond, includeUnits);
    }

    public static string MetersToCurrentUnits(float? meters, bool includeUnits, bool includeDecimals = false) {
        switch (Manager.Instance.units) {
            case SettingsManager.Units.KMH:
                return MetersToStringKM(meters, includeUnits, includeDecimals);
            case SettingsManager.Units.MPH:
                return MetersToStringMI(meters, includeUnits, includeDecimals);
            default:
                return MetersToStringKM(meters, includeUnits, includeDecimals);
        }
    }

    /// <summary>
    /// Converts units in current settings into meters per second
    /// </summary>
    public static float CurrentUnitsToMetersPerSecond(float units) {
        switch (Manager.Instance.units) {
            case SettingsManager.Units.KMH:
                return units * (1f / METERS_PER_SECOND_TO_KMH);
            case SettingsManager.Units.MPH:
                // Uses its own factor rather than inverting METERS_PER_SECOND_TO_MPH, so
                // converting one way and back can differ slightly.
                return units * 0.44704f;
            default:
                return units * (1f / METERS_PER_SECOND_TO_KMH);
        }
    }

    /// <summary>
    /// Converts units in current settings into kmh
    /// </summary>
    public static float CurrentUnitsToKMH(float units) {
        switch (Manager.Instance.units) {
            case SettingsManager.Units.KMH:
                return units;
            case SettingsManager.Units.MPH:
				// Uses 1.609344 km per mile, so 60 in mph settings becomes about 96.56 km/h.
				return units * 1.609344f;
            default:
                return units;
        }
    }

    public static string GetDistanceUnit() {
        switch (Manager.Instance.units) {
            case SettingsManager.Units.KMH:
                return UNITS_KM;
            case SettingsManager.Units.MPH:
                return UNITS_MI;
        }

        // Unlike the other unit switches, an unmatched setting yields an empty label instead of
        // kilometers.
        return string.Empty;
    }
}
