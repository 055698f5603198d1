/*
 * Streams one scene zone in and out additively as colliders pass through its child
 * LevelZoneTrigger volumes. A load trigger starts LoadZone, an unload trigger destroys the zone's
 * root objects, and a limit trigger freezes time until loading ends. statusLevel is the shared
 * state all of these read and write. Big zones also become Manager.Instance.levelZone, and in an
 * ITS traffic challenge they delete the traffic attached to the player's car. An install flag kept
 * in SettingsManager makes a zone's first load synchronous, behind a change-zone panel.
 */
using System.Collections;
using UnityEngine;

public class LevelZone : MonoBehaviour
{
	/// <summary>
	/// Unloaded is 1, Loaded 2 and Loading 3. DontTouch (-1) matches none of the isLoaded,
	/// isLoading or isUnloaded checks, so trigger events never load or unload such a zone.
	/// </summary>
	public enum StatusLevel
	{
		Unloaded = 1,
		Loaded,
		Loading,
		DontTouch = -1
	}

	public GameObject lod;

	public bool isBigZone;

	public string nameSceneZone;

	public string[] childsZones;

	public Transform spawnTransformZone;

	public StatusLevel statusLevel;

	public bool needInstall;

	public bool needMiniLoading;

	/// <summary>
	/// Set while a non-camera collider has seen this zone loading or loaded. While it is set, the
	/// TrialCamera leaving an unload trigger cannot unload the zone.
	/// </summary>
	private bool neededByCar;

	/// <summary>
	/// Persisted per scene name. For example, nameSceneZone "Harbor" uses the key
	/// "keyHarborinstalled", defaulting to false.
	/// </summary>
	private bool alreadyInstalled
	{
		get
		{
			return SettingsManager.GetBool("key" + nameSceneZone + "installed", false);
		}
		set
		{
			SettingsManager.SetBool("key" + nameSceneZone + "installed", value);
		}
	}

	public bool isLoaded
	{
		get
		{
			return statusLevel == StatusLevel.Loaded;
		}
	}

	public bool isLoading
	{
		get
		{
			return statusLevel == StatusLevel.Loading;
		}
	}

	public bool isUnloaded
	{
		get
		{
			return statusLevel == StatusLevel.Unloaded;
		}
	}

	/// <summary>
	/// Loads synchronously and marks the zone Loaded at once, bypassing the trigger checks and the
	/// install path of LoadZone.
	/// </summary>
	public void ForceLoadLevel()
	{
		statusLevel = StatusLevel.Loaded;
		if (lod)
		{
			lod.gameObject.SetActive(false);
		}
		if (isBigZone)
		{
			Manager.Instance.levelZone = this;
		}
		Application.LoadLevelAdditive(nameSceneZone);
		if (Manager.Instance.gameMode == Manager.GameMode.Multiplayer)
		{
			Manager.Instance.gameLogic.SendMessage("DisableOfflineElements", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void ForceUnloadLevel()
	{
		UnloadZone();
	}

	public static void UnloadAllZones(LevelZone[] allZones)
	{
		foreach (LevelZone levelZone in allZones)
		{
			levelZone.UnloadZone();
		}
	}

	/// <summary>
	/// At most one action runs per event, checked in this order: entering a limit trigger while
	/// loading freezes the game, entering a load trigger while unloaded starts loading, and leaving
	/// an unload trigger while loaded unloads. For colliders other than the camera, neededByCar is
	/// then recomputed from the resulting state, so it ends up true after a load starts and false
	/// after an unload.
	/// </summary>
	public void ProcessTriggerEvent(LevelZoneTrigger zone, Collider other, bool isTriggerEnter)
	{
		if (other.CompareTag("TrialCamera"))
		{
			if (isLoading && zone.isTriggerForLimitLoadingZone && isTriggerEnter)
			{
				StartCoroutine(WaitingLoadingZone());
			}
			else if (isUnloaded && !isLoading && zone.isTriggerForLoad && isTriggerEnter)
			{
				StartCoroutine(LoadZone());
			}
			else if (isLoaded && zone.isTriggerForUnload && !isTriggerEnter && !neededByCar)
			{
				UnloadZone();
			}
		}
		else
		{
			if (isLoading && zone.isTriggerForLimitLoadingZone && isTriggerEnter)
			{
				StartCoroutine(WaitingLoadingZone());
			}
			else if (isUnloaded && !isLoading && zone.isTriggerForLoad && isTriggerEnter)
			{
				StartCoroutine(LoadZone());
			}
			else if (isLoaded && zone.isTriggerForUnload && !isTriggerEnter)
			{
				UnloadZone();
				neededByCar = false;
			}
			if (isLoading || isLoaded)
			{
				neededByCar = true;
			}
			else
			{
				neededByCar = false;
			}
		}
	}

	/// <summary>
	/// With timeScale at 0, the coroutine polls every 0.15 s of real time until loading ends. It
	/// then sets timeScale to 1, not to any earlier value.
	/// </summary>
	private IEnumerator WaitingLoadingZone()
	{
		Manager.Instance.gameLogic.guiLogic.HideHUD();
		Time.timeScale = 0f;
		while (isLoading)
		{
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.15f));
		}
		Time.timeScale = 1f;
		Manager.Instance.guiGameLogic.ShowHUD();
	}

	/// <summary>
	/// The zone's root object is found by the scene's name, and child zones named in childsZones
	/// are destroyed first. statusLevel becomes Unloaded only when that root is found; otherwise it
	/// stays as it was.
	/// </summary>
	private void UnloadZone()
	{
		if (lod)
		{
			lod.gameObject.SetActive(true);
		}
		GameObject zoneRoot = GameObject.Find(nameSceneZone);
		if (zoneRoot)
		{
			if (childsZones != null && childsZones.Length > 0)
			{
				foreach (string childZoneName in childsZones)
				{
					GameObject childZoneRoot = GameObject.Find(childZoneName);
					if (childZoneRoot)
					{
						Object.Destroy(childZoneRoot);
					}
				}
			}
			Object.Destroy(zoneRoot);
			statusLevel = StatusLevel.Unloaded;
			Resources.UnloadUnusedAssets();
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("Se ha intentado descargar la zona " + nameSceneZone + " que no se ha encontrado en la escena");
		}
		if (!isBigZone || Manager.Instance.gameMode != Manager.GameMode.Traffic || Manager.Instance.trafficSystem != Manager.TrafficSystem.ITStraffic || !Manager.Instance.gameLogic.challangeInProgress)
		{
			return;
		}
		Transform trafficActivation = Manager.Instance.gameLogic.instantiatedCar.transform.FindChild("TrafficITSZoneActivation");
		if (trafficActivation != null)
		{
			trafficActivation.GetComponent<TrafficITSZoneActivation>().DeleteTraffic();
		}
	}

	/// <summary>
	/// The first load of a zone that needs installing is synchronous. It is wrapped in the
	/// change-zone panel, with a frame yielded between steps and car input reset before and after,
	/// and the install is then recorded. Every other load is asynchronous, and the zone becomes
	/// Loaded only after the operation reports done.
	/// </summary>
	private IEnumerator LoadZone()
	{
		if (lod)
		{
			lod.SetActive(false);
		}
		statusLevel = StatusLevel.Loading;
		if (Debug.isDebugBuild)
		{
			Debug.Log(nameSceneZone + "-Starting Load");
		}
		// The zone change is reported only when an earlier big zone exists. The old name is
		// captured before Manager.Instance.levelZone is replaced.
		if (isBigZone && Manager.Instance != null && Manager.Instance.levelZone != null)
		{
			string oldZoneName = Manager.Instance.levelZone.gameObject.name;
			Manager.Instance.levelZone = this;
			ManagerAnalytics.instance.FireZoneChanged(Manager.Instance.levelZone.gameObject.name, oldZoneName);
		}
		if (needInstall && !alreadyInstalled)
		{
			if (Manager.Instance.gameLogic != null && Manager.Instance.gameLogic.guiLogic != null)
			{
				Manager.Instance.gameLogic.guiLogic.ShowChangeZonePanel();
				yield return null;
				Manager.Instance.gameLogic.ResetCarInput();
				yield return null;
				Application.LoadLevelAdditive(nameSceneZone);
				statusLevel = StatusLevel.Loaded;
				yield return null;
				alreadyInstalled = true;
				Manager.Instance.gameLogic.ResetCarInput();
				yield return null;
				Manager.Instance.gameLogic.guiLogic.ShowHUD();
			}
		}
		else
		{
			AsyncOperation asyncOperation = Application.LoadLevelAdditiveAsync(nameSceneZone);
			if (needMiniLoading)
			{
				Manager.Instance.gameLogic.guiLogic.ShowMiniLoading();
			}
			yield return null;
			while (!asyncOperation.isDone)
			{
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.15f));
			}
			if (needMiniLoading)
			{
				Manager.Instance.gameLogic.guiLogic.HideMiniLoading();
			}
			yield return null;
			statusLevel = StatusLevel.Loaded;
			yield return asyncOperation;
		}
		if (isBigZone && Manager.Instance.gameMode == Manager.GameMode.Traffic && Manager.Instance.trafficSystem == Manager.TrafficSystem.ITStraffic && Manager.Instance.gameLogic.challangeInProgress)
		{
			Transform trafficActivation = Manager.Instance.gameLogic.instantiatedCar.transform.FindChild("TrafficITSZoneActivation");
			if (trafficActivation != null)
			{
				trafficActivation.GetComponent<TrafficITSZoneActivation>().DeleteTraffic();
			}
		}
	}

	/// <summary>
	/// Starts LoadZone again whatever the current statusLevel is.
	/// </summary>
	public void ReloadChallengeScene()
	{
		StartCoroutine(LoadZone());
	}
}
