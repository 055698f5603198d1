// The host's part of the start: Unity would load the game's scenes from the build; here the
// loading and menu scenes are built in code with the objects their scripts look for, the prefabs
// that Manager names are registered, and the NTP stand-in answers on this machine. Then scene 0 is
// loaded and frames run until the menu is up and a few seconds more.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class GameStart
{
	public const string CAR_PREFAB = "Car_Default";

	/// <summary>
	/// Registers the prefabs and the builders of the loading (0) and menu (1) scenes.
	/// </summary>
	public static void RegisterScenes()
	{
		GameObject uiRootLoading = Host.CreatePrefab("UIRootLoading");
		UISprite loadingBar = Child(uiRootLoading, "spLoading").AddComponent<UISprite>();
		uiRootLoading.AddComponent<PnLoadingLogic>().spLoading = loadingBar;
		GameObject pnLoadingPurchase = Host.CreatePrefab("pnLoadingPurchase");
		GameObject pnAchievement = Host.CreatePrefab("pnAchievement");
		GameObject notificationOK = Host.CreatePrefab("NotificationOK");
		NotificationOKObject ok = notificationOK.AddComponent<NotificationOKObject>();
		ok.lbMessage = Child(notificationOK, "lbMessage").AddComponent<UILabel>();
		ok.lbOK = Child(notificationOK, "lbOK").AddComponent<UILabel>();
		ok.btOK = Child(notificationOK, "btOK").AddComponent<UIButton>();

		GameObject car = Host.CreatePrefab(CAR_PREFAB);
		InfoCar infoCar = car.AddComponent<InfoCar>();
		infoCar.idName = CAR_PREFAB;
		infoCar.id = 1;
		infoCar.defaultColor = Color.white;
		Host.RegisterAsset(CAR_PREFAB, car);

		Host.RegisterScene(Manager.SCENE_LOADING, "0Loading", delegate
		{
			GameObject go = new GameObject("Manager");
			Manager manager = go.AddComponent<Manager>();
			manager.UIRootLoading = uiRootLoading;
			manager.pnLoadingPurchase = pnLoadingPurchase;
			manager.carsInfoPrefabs = new InfoCar[] { infoCar };
			manager.bundleIdentifier = "game.driving";
			manager.cronoColors = new Color[] { Color.green, Color.yellow, Color.red };
			manager.packNameKeys = new string[] { "pack_1", "pack_2", "pack_3", "pack_4" };
			manager.selectedGame = Manager.SelectedGame.SanFrancisco;
			manager.storeInitData = new StoreInitData();
			go.AddComponent<TimeManager>();
			go.AddComponent<StatsManager>();
			go.AddComponent<TaskManager>().dailyRewardCar = infoCar;
			go.AddComponent<ChallangeManager>();
			go.AddComponent<NotificationManager>().notificationOKPrefab = notificationOK;
			go.AddComponent<RemoteConfiguration>();
			go.AddComponent<InternetTimeUtility>();
			BillingManager billing = go.AddComponent<BillingManager>();
			billing.removeAdsPurchaseId = "removeads";
			billing.removeAdsOfferPurchaseId = "removeadsoffer";
			billing.starterPackOfferId = "starterpack";
			go.AddComponent<FacebookManager>();
			go.AddComponent<GameServicesManager>();
			go.AddComponent<LocalNotificationManager>();
			go.AddComponent<AchievementManager>().prefabPanelAchievement = pnAchievement;
			manager.networkManager = go.AddComponent<GaldaRa.Network.NetworkManager>();
			manager.connection = go.AddComponent<GaldaRa.Network.Connection>();
			manager.networkRooms = go.AddComponent<NetworkRooms>();
			manager.networkGame = go.AddComponent<GaldaRa.Network.NetworkGame>();
			manager.networkFriends = go.AddComponent<GaldaRa.Network.NetworkFriends>();
			manager.ads = go.AddComponent<Ads>();
			manager.ads.admobUniversal = go.AddComponent<Admob_Universal>();
			manager.ads.heyzapController = go.AddComponent<Heyzap_Controller>();

			// The multiplayer version of this build: x_<version>_<UTC date yyyy-MM-dd-HH-mm>.
			new GameObject("x_1_2026-12-01-00-00").tag = "MPVersion";

			GameObject depot = new GameObject("CarDepot");
			DepotInfo depotInfo = depot.AddComponent<DepotInfo>();
			depotInfo.coche1 = Child(depot, "coche1");
			depotInfo.coche2 = Child(depot, "coche2");
			depotInfo.coche3 = Child(depot, "coche3");
			depotInfo.truck1 = Child(depot, "truck1");
			foreach (GameObject part in new GameObject[] { depotInfo.coche1, depotInfo.coche2, depotInfo.coche3 })
			{
				part.AddComponent<CarMixer>().carName = new byte[0];
			}
			depotInfo.truck1.AddComponent<TruckInfo>().truckName = string.Empty;
		});

		Host.RegisterScene(Manager.SCENE_MENU, "1Menu", delegate
		{
			GameObject uiRoot = new GameObject("UI Root");
			uiRoot.AddComponent<UIRoot>();
			Child(uiRoot, "GUIMenuLogic").AddComponent<GUIMenuLogic>();
		});
	}

	/// <summary>
	/// Runs frames paced on the real clock, each given the real seconds it took, until done() or
	/// maxSeconds have passed; true when done() became true.
	/// </summary>
	public static bool RunRealTime(Func<bool> done, float maxSeconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (clock.Elapsed.TotalSeconds < maxSeconds)
		{
			Thread.Sleep(15);
			double now = clock.Elapsed.TotalSeconds;
			Host.Frame((float)(now - last));
			last = now;
			if (done())
			{
				return true;
			}
		}
		return false;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	public static int Main(string[] args)
	{
		NtpStandIn.NtpResponder.Start();
		try
		{
			RegisterScenes();
			Application.LoadLevel(Manager.SCENE_LOADING);
			bool menu = RunRealTime(() => Application.loadedLevel == Manager.SCENE_MENU, 20);
			RunRealTime(() => false, 3);
			PlayerPrefs.Save();
			Console.WriteLine(menu ? "Menu scene loaded." : "The menu scene did not load.");
			bool gameErrors = Host.Log.Any(line => line.StartsWith("[Exception]"));
			return menu && !gameErrors ? 0 : 1;
		}
		finally
		{
			NtpStandIn.NtpResponder.Stop();
		}
	}
}
