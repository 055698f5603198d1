/*
 * Covers services shared across scenes once the game has booted to the menu: the notification
 * queue, localisation, analytics sent to Amplitude, the consent panel, the remotely configured
 * cross-promotion widgets, local notifications and Converter's formatting. Most widgets are built
 * from bare GameObjects and kept inactive until their fields are assigned, so their activation
 * reads a complete object and the current RemoteConfiguration values. Results are read back from
 * scene objects, settings, the events and revenues recorded on the Amplitude instance, and the
 * lines in Host.Log.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SharedJobsTests : HostTest
{
	[Fact]
	public void NotificationsShowOneAtATimeUnderTheUIRootAndAgainAfterASceneLoad()
	{
		BootToMenu();
		NotificationManager notifications = Manager.Instance.notificationManager;
		notifications.RequestNotificationOK("first");
		notifications.RequestNotificationOK("second", "Fine");

		// Two requests queue up, but only the first is shown, parented to the current UI root.
		NotificationOKObject[] shown = Object.FindObjectsOfType<NotificationOKObject>();
		NotificationOKObject current = Assert.Single(shown);
		Assert.Equal("first", current.lbMessage.text);
		Assert.Same(Manager.Instance.currentUIRoot.transform, current.transform.parent);

		// Clicking OK closes the first notification and brings up the second, whose OK button
		// shows the text given as the second argument.
		current.btOK.SendMessage("OnClick");
		current = Assert.Single(Object.FindObjectsOfType<NotificationOKObject>());
		Assert.Equal("second", current.lbMessage.text);
		Assert.Equal("Fine", current.lbOK.text);

		// Reloading the menu builds a new UI root; the notification still showing is brought back
		// under it.
		Application.LoadLevel(Manager.SCENE_MENU);
		Host.Run(3);
		current = Assert.Single(Object.FindObjectsOfType<NotificationOKObject>());
		Assert.Equal("second", current.lbMessage.text);
		Assert.Same(Manager.Instance.currentUIRoot.transform, current.transform.parent);

		// A scene added on top leaves the shown notification in place.
		Application.LoadLevelAdditive(Manager.SCENE_STORE);
		Host.Run(3);
		Assert.Same(current, Assert.Single(Object.FindObjectsOfType<NotificationOKObject>()));
	}

	[Fact]
	public void YesNoNotificationRunsTheAnswerThenCloses()
	{
		BootToMenu();
		NotificationManager notifications = Manager.Instance.notificationManager;
		// The yes/no prefab is built here: each named label and sprite child gets its component,
		// which is assigned by reflection to the public field of the same name.
		GameObject prefab = Host.CreatePrefab("NotificationYesNo");
		NotificationYesNoObject yesNo = prefab.AddComponent<NotificationYesNoObject>();
		foreach (string label in new[] { "lbTitle", "lbMessage", "lbYes", "lbNo" })
		{
			typeof(NotificationYesNoObject).GetField(label).SetValue(yesNo, GameStart.Child(prefab, label).AddComponent<UILabel>());
		}
		foreach (string sprite in new[] { "background", "backgroundNo", "backgroundYes" })
		{
			typeof(NotificationYesNoObject).GetField(sprite).SetValue(yesNo, GameStart.Child(prefab, sprite).AddComponent<UISprite>());
		}
		yesNo.btYes = GameStart.Child(prefab, "btYes").AddComponent<UIButton>();
		yesNo.btNo = GameStart.Child(prefab, "btNo").AddComponent<UIButton>();
		notifications.notificationYesNoPrefab = prefab;

		int yes = 0;
		// Only the yes answer is given; the no answer is null.
		notifications.RequestNewUpdateNotification(new EventDelegate(() => yes++), null);
		Host.Frame();
		NotificationYesNoObject shown = Assert.Single(Object.FindObjectsOfType<NotificationYesNoObject>());
		Assert.Equal("New version", shown.lbTitle.text);
		// Clicking yes runs the answer once, and after a frame the notification is gone.
		shown.btYes.SendMessage("OnClick");
		Host.Frame();
		Assert.Equal(1, yes);
		Assert.Empty(Object.FindObjectsOfType<NotificationYesNoObject>());
	}

	[Fact]
	public void LanguageToggleStoresTheLanguageRelabelsAndSurvivesARestart()
	{
		BootToMenu();
		GameObject labelObject = new GameObject("lbClaim");
		UILabel label = labelObject.AddComponent<UILabel>();
		// The UILocalize key resolves to the English text after one frame.
		labelObject.AddComponent<UILocalize>().key = "claim";
		Host.Frame();
		Assert.Equal("Claim", label.text);

		GameObject english = new GameObject("btEnglish");
		english.AddComponent<UIButton>();
		english.AddComponent<LanguageToggleButton>().language = SettingsManager.Language.English;
		GameObject spanish = new GameObject("btSpanish");
		spanish.AddComponent<UIButton>();
		spanish.AddComponent<LanguageToggleButton>().language = SettingsManager.Language.Spanish;
		// Only the Spanish toggle is clicked; the English one reacts too, dropping its button to
		// 0.3 alpha while the chosen one stays at 1.
		spanish.SendMessage("OnClick");

		Assert.Equal("Spanish", Localization.language);
		// The label created earlier is relabelled at once, without a new frame.
		Assert.Equal("Recoger", label.text);
		Assert.Equal(SettingsManager.Language.Spanish, SettingsManager.GetLanguage());
		Assert.Equal(1f, spanish.GetComponent<UIButton>().defaultColor.a);
		Assert.Equal(0.3f, english.GetComponent<UIButton>().defaultColor.a, 3);

		// Quitting, resetting the host and booting again must restore Spanish from the stored
		// setting.
		Application.Quit();
		Host.Reset();
		BootToMenu();
		Assert.Equal("Spanish", Localization.language);
		Assert.Equal(SettingsManager.Language.Spanish, Manager.Instance.language);
	}

	[Fact]
	public void AnalyticsEventsGoToAmplitudeWithFreshPlayerFigures()
	{
		BootToMenu();
		// 12500 meters is reported as 12 kilometers, with the fraction dropped.
		Manager.Instance.stats.metersDrove = 12500;
		ManagerAnalytics.instance.FireCarUnlocked("Car_Default", "km");

		Amplitude amplitude = Amplitude.Instance;
		KeyValuePair<string, IDictionary<string, object>> sent = amplitude.events[amplitude.events.Count - 1];
		Assert.Equal("car_unlocked", sent.Key);
		Assert.Equal("Car_Default", sent.Value["car"]);
		Assert.Equal("km", sent.Value["source"]);
		Assert.Equal(12, amplitude.userProperties["kilometers"]);
		Assert.Equal(1, amplitude.userProperties["cars_unlocked"]);

		// The purchase is recorded as a revenue entry with the product id, the price and the type
		// purchase.
		ManagerAnalytics.instance.FireIAPPurchased("removeads", 1.99, "receipt", "signature");
		Amplitude.Revenue revenue = amplitude.revenues[amplitude.revenues.Count - 1];
		Assert.Equal("removeads", revenue.productId);
		Assert.Equal(1.99, revenue.price);
		Assert.Equal("purchase", revenue.revenueType);
	}

	[Fact]
	public void ConsentPanelDeclineQuitsAndItsLinksOpen()
	{
		BootToMenu();
		CoppaPanel consent = new GameObject("pnCoppa").AddComponent<CoppaPanel>();
		consent.OpenPolicy();
		consent.OpenTerms();
		// Opening the policy and the terms leaves host log lines that name them; declining through
		// ExitApp asks the host to quit.
		Assert.Contains(Host.Log, line => line.Contains("privacy"));
		Assert.Contains(Host.Log, line => line.Contains("terms"));
		consent.ExitApp();
		Assert.True(Host.QuitRequested);
	}

	/// <summary>
	/// Builds a promo tile under parent with the title label, icon sprite and promoted badge that
	/// the promo widgets fill.
	/// </summary>
	private static CrossPromoNEW CrossPromoTile(GameObject parent)
	{
		GameObject tile = GameStart.Child(parent, "tile");
		CrossPromoNEW element = tile.AddComponent<CrossPromoNEW>();
		element.lbTitle = GameStart.Child(tile, "lbTitle").AddComponent<UILabel>();
		element.spIcon = GameStart.Child(tile, "spIcon").AddComponent<UISprite>();
		element.spPromoted = GameStart.Child(tile, "spPromoted").AddComponent<UISprite>();
		return element;
	}

	[Fact]
	public void MenuCrossPromoFillsFromTheConfigurationAndClosesAtItsClickLimit()
	{
		BootToMenu();
		RemoteConfiguration config = Manager.Instance.remoteConfiguration;
		// One menu promo, marked promoted, that may be clicked twice.
		config.crossPromoMenu = "{\"menu_promo\":{\"icon\":\"game_icon\",\"link\":\"market://details?id=other.game\",\"title\":\"Other\",\"promoted\":\"True\"}}";
		config.menuMaxClickedTimes = 2;

		GameObject menuPromo = new GameObject("CrossPromoMenu");
		// Kept inactive until standardMoreGame and the tile are set, so enabling it reads them and
		// the configuration.
		menuPromo.SetActive(false);
		CrossPromoMenuNEW promo = menuPromo.AddComponent<CrossPromoMenuNEW>();
		promo.standardMoreGame = GameStart.Child(menuPromo, "btMoreGames");
		promo.element = CrossPromoTile(menuPromo);
		promo.element.isMenuCrosspromo = true;
		menuPromo.SetActive(true);

		Assert.Equal("Other", promo.element.lbTitle.text);
		Assert.Equal("game_icon", promo.element.spIcon.spriteName);
		// A promoted value of True shows the badge.
		Assert.True(promo.element.spPromoted.gameObject.activeSelf);
		Assert.True(promo.standardMoreGame.activeSelf);

		// The first click opens the link and counts once, short of the limit of 2; the second
		// click reaches the limit and sets crossPromoMenuClicked.
		promo.element.OnClick();
		Assert.Equal(1, config.menuClickedTimes);
		Assert.False(config.crossPromoMenuClicked);
		Assert.Contains(Host.Log, line => line.Contains("market://details?id=other.game"));
		promo.element.OnClick();
		Assert.True(config.crossPromoMenuClicked);
	}

	[Fact]
	public void PauseCrossPromoFillsOneTilePerConfiguredPromoAndTheStoredPromotedOne()
	{
		BootToMenu();
		RemoteConfiguration config = Manager.Instance.remoteConfiguration;
		// Two pause promos, plus one promoted entry held in a separate setting.
		config.crossPromoPause = "{\"pause_promo\":[{\"icon\":\"a\",\"link\":\"market://a\",\"title\":\"A\"},{\"icon\":\"b\",\"link\":\"market://b\",\"title\":\"B\"}]}";
		config.crossPromoPausePromoted = "{\"pause_promo_promoted\":{\"icon\":\"p\",\"link\":\"market://p\",\"title\":\"P\",\"promoted\":\"True\"}}";
		GameObject pauseObject = new GameObject("CrossPromoPause");
		pauseObject.SetActive(false);
		CrossPromoPauseNEW pause = pauseObject.AddComponent<CrossPromoPauseNEW>();
		pause.elements = new[] { CrossPromoTile(pauseObject), CrossPromoTile(pauseObject), CrossPromoTile(pauseObject) };
		// All three tiles start hidden, so a tile left without a promo stays hidden.
		foreach (CrossPromoNEW element in pause.elements)
		{
			element.gameObject.SetActive(false);
		}
		pause.elementPromoted = CrossPromoTile(pauseObject);
		pauseObject.SetActive(true);

		Assert.Equal("A", pause.elements[0].lbTitle.text);
		Assert.Equal("B", pause.elements[1].lbTitle.text);
		// Tiles are filled in order; the third has no promo and stays hidden.
		Assert.False(pause.elements[2].gameObject.activeSelf);
		Assert.True(pause.elementPromoted.gameObject.activeSelf);
		Assert.Equal("P", pause.elementPromoted.lbTitle.text);

		// Each enable refills from the configuration: with one promo, the second tile, filled
		// before, is hidden again.
		pauseObject.SetActive(false);
		config.crossPromoPause = "{\"pause_promo\":[{\"icon\":\"c\",\"link\":\"market://c\",\"title\":\"C\"}]}";
		pauseObject.SetActive(true);
		Assert.Equal("C", pause.elements[0].lbTitle.text);
		Assert.False(pause.elements[1].gameObject.activeSelf);
	}

	[Fact]
	public void MenuPopupShowsOnTheConfiguredVisitAndFrequency()
	{
		BootToMenu();
		RemoteConfiguration config = Manager.Instance.remoteConfiguration;
		// An icon of DEFAULT shows no popup.
		config.crossPromoMenuPopup = "{\"menu_promo_popup\":{\"icon\":\"DEFAULT\",\"link\":\"\",\"title\":\"\"}}";
		GameObject popupObject = new GameObject("CrossPromoPopup");
		popupObject.SetActive(false);
		CrossPromoMenuPopupNEW popup = popupObject.AddComponent<CrossPromoMenuPopupNEW>();
		popup.standardMoreGame = GameStart.Child(popupObject, "pnPopup");
		popup.element = CrossPromoTile(popupObject);
		popupObject.SetActive(true);
		Assert.False(popup.standardMoreGame.activeSelf);
		popupObject.SetActive(false);

		config.crossPromoMenuPopup = "{\"menu_promo_popup\":{\"icon\":\"game_icon\",\"link\":\"market://details?id=other.game\",\"title\":\"Other\"}}";
		config.menuPopupFirstTime = 2;
		config.menuPopupFrequency = 3;

		// Five enables with menuPopupFirstTime 2 and menuPopupFrequency 3 must show the popup on
		// the second and fourth only; the widget keeps count across enables, so each pass depends
		// on the ones before.
		List<bool> shown = new List<bool>();
		for (int visit = 1; visit <= 5; visit++)
		{
			popupObject.SetActive(true);
			shown.Add(popup.standardMoreGame.activeSelf);
			popupObject.SetActive(false);
		}
		Assert.Equal(new[] { false, true, false, true, false }, shown);
	}

	[Fact]
	public void RewardReadyNotificationIsScheduledAndTheDayStoredOnQuit()
	{
		// The debug flag is set before booting, so the scheduling done during boot sees it; the
		// reward-ready notice then comes due after one minute.
		Host.DebugBuild = true;
		BootToMenu();
		NativeToolkit.Notification scheduled = NativeToolkit.scheduled[(int)LocalNotificationManager.LocalNotificationType.RewardReady];
		Assert.Equal("Your reward is ready!", scheduled.title);
		Assert.Equal(1, scheduled.delayInMinutes);
		// Quitting stores today's day of the year under local_notification_days_active; -1 would
		// mean the key is missing.
		Application.Quit();
		Assert.Equal(System.DateTime.Now.DayOfYear, PlayerPrefs.GetInt("local_notification_days_active", -1));
	}

	[Fact]
	public void ConverterFormatsTimesAndFollowsTheUnitSetting()
	{
		BootToMenu();
		// 125.5 seconds is 2 minutes, 5 seconds and 500 milliseconds; a null time gives
		// EMPTY_TIME.
		Assert.Equal("2:05:500", Converter.GetRaceTimeFromSeconds(125.5f));
		Assert.Equal(Converter.EMPTY_TIME, Converter.GetRaceTimeFromSeconds(null));
		Assert.Equal("01:01:01", Converter.SecondsToHhMmSs(3661));
		// 27.78 m/s × 3.6 = 100.008, shown as 100 KM/H; 1500 m is 1.5 KM, formatted with the
		// current culture as the code does.
		Assert.Equal("100 KM/H", Converter.MSToCurrentUnits(27.78f, true));
		Assert.Equal((1.5f).ToString("0.00") + " KM", Converter.MetersToCurrentUnits(1500, true, true));
		// In MPH, 27.78 / 0.44704 ≈ 62.14 gives 62 MPH, 1609 m shows as 1 mile, and 10 MPH
		// converts back to 4.4704 m/s, compared to 4 decimal places.
		Manager.Instance.units = SettingsManager.Units.MPH;
		Assert.Equal("62 MPH", Converter.MSToCurrentUnits(27.78f, true));
		Assert.Equal("1", Converter.MetersToCurrentUnits(1609, false));
		Assert.Equal(0.44704f * 10, Converter.CurrentUnitsToMetersPerSecond(10), 4);
	}
}
