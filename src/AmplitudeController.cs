/*
 * Reports player stats and events to Amplitude. The constructor sets up the shared Amplitude
 * instance with logging on and pushes the current user properties. Every send refreshes those
 * properties first, so each event carries the latest stats, read from the Manager singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmplitudeController  {
	
	/// <summary>
	/// The Manager singleton, with its stats and controls, must already exist, because the property
	/// refresh reads them during construction.
	/// </summary>
	public AmplitudeController()
	{
		Amplitude amplitude = Amplitude.Instance;
		amplitude.logging = true;
		amplitude.init("YOUR_AMPLITUDE_API_KEY");     
		
		RefreshUserPropertys();
	}
	
	public void RefreshUserPropertys()
	{
		Amplitude.Instance.setUserProperty("kilometers", Manager.Instance.stats.GetDistanceMilestone());
		Amplitude.Instance.setUserProperty("challenges_completed", Manager.Instance.stats.GetCompleteChallenges());
		Amplitude.Instance.setUserProperty("cars_unlocked", Manager.Instance.stats.GetUnlockedCars());
		Amplitude.Instance.setUserProperty("days_played", Manager.Instance.stats.GetNumPlayedDays());
		Amplitude.Instance.setUserProperty("car_packs_unlocked", Manager.Instance.stats.GetNumPacksBought());
        Amplitude.Instance.setUserProperty("control_config", Manager.Instance.controls.ToString());
	}
	
	public void SendEvent(string idEvent)
	{
		RefreshUserPropertys();
		Amplitude.Instance.logEvent(idEvent);
	}
	
	public void SendEvent(string idEvent, Dictionary<string, object> dictData)
	{
		RefreshUserPropertys();
		Amplitude.Instance.logEvent(idEvent, dictData);
	}

	/// <summary>
	/// Logs a quantity of 1 at realPrice with the store receipt and signature, sets the revenue
	/// type to "purchase", and attaches any extra event properties.
	/// </summary>
	public void SendRevenueEvent(string productID, double realPrice, string receipt, string receiptSignature, Dictionary<string, object> dictData)
	{
		RefreshUserPropertys();
		Amplitude.Instance.logRevenue(productID, 1, realPrice, receipt, receiptSignature, "purchase", dictData);
	}	
}
