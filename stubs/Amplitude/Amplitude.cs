// Stand-in for the Amplitude SDK (analytics): events, revenue and user properties are logged and kept in memory. Not the real SDK; see README.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Amplitude
{
	public class Revenue
	{
		public string productId;
		public int quantity;
		public double price;
		public string receipt;
		public string receiptSignature;
		public string revenueType;
		public IDictionary<string, object> properties;
	}

	static Amplitude instance;
	public static Amplitude Instance { get { if (instance == null) instance = new Amplitude(); return instance; } }

	internal static void Reset() { instance = null; }

	public bool logging;
	public string apiKey;
	public readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();
	public readonly List<Revenue> revenues = new List<Revenue>();
	public readonly Dictionary<string, object> userProperties = new Dictionary<string, object>();

	public void init(string apiKey)
	{
		this.apiKey = apiKey;
		Log("init");
	}

	public void logEvent(string eventType) { logEvent(eventType, null); }

	public void logEvent(string eventType, IDictionary<string, object> eventProperties)
	{
		// Events only stay in this list and are never uploaded, unlike the Amplitude SDK, which
		// sends them to its servers.
		events.Add(new KeyValuePair<string, IDictionary<string, object>>(eventType, eventProperties));
		Log("event " + eventType);
	}

	public void logRevenue(string productId, int quantity, double price, string receipt, string receiptSignature, string revenueType, IDictionary<string, object> eventProperties)
	{
		revenues.Add(new Revenue { productId = productId, quantity = quantity, price = price, receipt = receipt, receiptSignature = receiptSignature, revenueType = revenueType, properties = eventProperties });
		Log("revenue " + productId + " x" + quantity + " " + price);
	}

	public void setUserProperty(string property, object value)
	{
		userProperties[property] = value;
		Log("user property " + property + "=" + value);
	}

	void Log(string what) { if (logging) Debug.Log("Amplitude: " + what); }
}
