/*
 * Builds the game's analytics events and hands each to one AmplitudeController. Every public Fire
 * method packs its arguments as alternating key and value strings, and Send turns those pairs into
 * a dictionary and sends it under the event name; purchases go instead as revenue events.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's analytics events. Each one goes to Amplitude through AmplitudeController, which
/// refreshes the player's properties before every send. The controller is made on first use, once
/// the Manager and its stats are up.
/// </summary>
public class ManagerAnalytics
{
	/// <summary>
	/// Set on the first read of instance and not replaced afterwards, so every caller shares one
	/// object and its controller.
	/// </summary>
	private static ManagerAnalytics _instance;
	public static ManagerAnalytics instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ManagerAnalytics();
			}
			return _instance;
		}
	}

	private AmplitudeController amplitude = new AmplitudeController();

	private void Send(string idEvent, params string[] keysAndValues)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		// Reads two strings per pair. With an odd count the last key has no value and is dropped,
		// and with none, as in CoppaRequest, an empty dictionary is sent.
		for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
		{
			data[keysAndValues[i]] = keysAndValues[i + 1];
		}
		amplitude.SendEvent(idEvent, data);
	}

	public void FireRewardedVideo(string placement)
	{
		Send("rewarded_video", "placement", placement);
	}

	public void FireCarUnlocked(string carId, string source)
	{
		Send("car_unlocked", "car", carId, "source", source);
	}

	public void FireChallengeEnds(string challengeLevel, string time, string challengeKey, string carId, string zone, string reason)
	{
		Send("challenge_ends", "level", challengeLevel, "time", time, "challenge", challengeKey, "car", carId, "zone", zone, "reason", reason);
	}

	public void FireBackToMenu(string gameMode, string carId, string zone)
	{
		Send("back_to_menu", "game_mode", gameMode, "car", carId, "zone", zone);
	}

	public void FireIAPClicked(string product, string source)
	{
		Send("iap_clicked", "product", product, "source", source);
	}

	public void FireIAPPurchased(string productId, double dollarPrice, string receipt, string signature)
	{
		// Revenue goes through its own call with price, receipt and signature, and no extra
		// properties.
		amplitude.SendRevenueEvent(productId, dollarPrice, receipt, signature, new Dictionary<string, object>());
	}

	public void FireBlueprintFound(string blueprint, string carId, string zone, string gameMode, string jump)
	{
		Send("blueprint_found", "blueprint", blueprint, "car", carId, "zone", zone, "game_mode", gameMode, "jump", jump);
	}

	public void FirePhotoMode(string carId, string phase, string zone)
	{
		Send("photo_mode", "car", carId, "phase", phase, "zone", zone);
	}

	public void FireZoneChanged(string newZone, string oldZone)
	{
		Send("zone_changed", "zone", newZone, "previous_zone", oldZone);
	}

	public void FireRetentionClaim(string reward, string extra)
	{
		Send("retention_claim", "reward", reward, "extra", extra);
	}

	public void CoppaRequest()
	{
		Send("coppa_request");
	}
}
