using UnityEngine;

/// <summary>
/// Plain progress text of a reward row: whole progress over whole target, e.g. "3/5".
/// </summary>
public class ProgressFormatter : IProgressFormatter
{
	public virtual string Format(float progress, float target)
	{
		return (int)progress + "/" + (int)target;
	}
}

/// <summary>
/// Seconds still to go, as hh:mm:ss.
/// </summary>
public class TimeFormatter : ProgressFormatter
{
	public override string Format(float progress, float target)
	{
		return Converter.SecondsToHhMmSs(Mathf.Max(target - progress, 0));
	}
}

/// <summary>
/// Metres driven over the target, in the player's units, e.g. "12/25 km".
/// </summary>
public class DistanceFormatter : ProgressFormatter
{
	public override string Format(float progress, float target)
	{
		return Converter.MetersToCurrentUnits(progress, false) + "/" + Converter.MetersToCurrentUnits(target, true);
	}
}

/// <summary>
/// The hourly reward's seconds still to go, as mm:ss.
/// </summary>
public class HourFormatter : ProgressFormatter
{
	public override string Format(float progress, float target)
	{
		return Converter.SecondsToMmSs(Mathf.Max(target - progress, 0));
	}
}
