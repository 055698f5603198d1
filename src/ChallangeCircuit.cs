/*
 * Represents one circuit of a challenge: a trigger around its activation zone flags when a
 * collider tagged Car is inside, and the circuit loads its scene additively when played and
 * destroys it when left. Loading has two steps: LoadCircuitAsync starts the operation, and
 * CheckEnterAsyncOperation must be polled until it reports done, which raises OnEnteredEvent and
 * sets isLoaded. The owning challenge writes the hidden public fields: stored bests, completion,
 * proportion and money. Scores are pushed to game-service leaderboards keyed by challenge and
 * scene index, except on the Amazon platform.
 */
using UnityEngine;

public class ChallangeCircuit : MonoBehaviour {

	[Tooltip("")]
	public Transform activationZone;
	[Tooltip("")]
	public ChallangeSceneIndex sceneIndex;

	[HideInInspector]
	public float proportion;
	[HideInInspector]
	public float money;
	[HideInInspector]
	public bool isInActivationZone;
	[HideInInspector]
	public bool completed;
	[HideInInspector]
	public bool isLoaded;
	[HideInInspector]
	public float bestTime;
	[HideInInspector]
	public float bestSpeed;
	[HideInInspector]
	public int bestCrashable;

	[HideInInspector]
	public bool earnProportion = true;

	public event ChallangeCircuitEventCallback OnEnterInActivationZoneEvent;
	public event ChallangeCircuitEventCallback OnStayInActivationZoneEvent;
	public event ChallangeCircuitEventCallback OnExitInActivationZoneEvent;
	public event ChallangeCircuitEventCallback OnEnteringEvent;
	public event ChallangeCircuitEventCallback OnEnteredEvent;
	public event ChallangeCircuitEventCallback OnLeaveEvent;
	
	void Awake() {
		SetSceneName();
	}

	/// <summary>
	/// Turns the isInActivationZone flag set by the triggers into edge events. Enter fires once on
	/// the first call that sees the flag set, Stay fires on each later call while it stays set, and
	/// Exit fires once when it clears.
	/// </summary>
	public void CheckIsInActivationZone(Vector3 position) {		
		if (isInActivationZone) {
			if (_hasEnteredInActivationZone == false) {
				_hasEnteredInActivationZone = true;				
				if (OnEnterInActivationZoneEvent != null) {
					OnEnterInActivationZoneEvent(this);
				}
            }
			else
			{
				if (OnStayInActivationZoneEvent != null) {
					OnStayInActivationZoneEvent(this);
				}
			}
		}
		else
		{
			if (_hasEnteredInActivationZone == true) {
				_hasEnteredInActivationZone = false;
				if (OnExitInActivationZoneEvent != null) {
					OnExitInActivationZoneEvent(this);
				}
			}
		}
	}
	public void LoadCircuitAsync()
	{
		// Clearing isInActivationZone and hiding the zone keep the circuit from offering itself
		// again while it is being entered.
		isLoaded = false;
		isInActivationZone = false;
		activationZone.gameObject.SetActive(false);
		
		if (OnEnteringEvent != null) {
			OnEnteringEvent(this);
		}
		
		// Loads by the name SetSceneName derived, so that name must match a scene in the build
		// settings.
		_asyncOperation = Application.LoadLevelAdditiveAsync(_sceneName);
	}
	public void UnloadCircuit() 
	{
		// Removes the loaded content by finding the GameObject named like the scene, then frees
		// assets that are no longer referenced, and shows the activation zone again.
		Destroy(GameObject.Find(_sceneName));  //Hay bugs en el descargado, quedan las luces
		Resources.UnloadUnusedAssets();
		isLoaded = false;
		activationZone.gameObject.SetActive(true);		
		
		if (OnLeaveEvent != null) {
			OnLeaveEvent(this);
		}
	}
	public void CheckEnterAsyncOperation() {
		// Nothing is pending until LoadCircuitAsync runs, and the operation is dropped once done,
		// so OnEnteredEvent fires once per load.
		if (_asyncOperation == null) {
			return;
		}
		if (_asyncOperation.isDone) {			
			if (OnEnteredEvent != null) {
				OnEnteredEvent(this);
			}
			_asyncOperation = null;
			isLoaded = true;
		}
	}
	private void OnTriggerEnter (Collider col) {
		if (col.CompareTag("Car")) {     
        	isInActivationZone = true;
			Manager.Instance.guiChallangeModeLogic.UpdateChallangeMode();
        }
    }
	private void OnTriggerExit (Collider col) {
		if (col.CompareTag("Car")) {     
		  	isInActivationZone = false;
		  	Manager.Instance.guiChallangeModeLogic.UpdateChallangeMode();
		}
	}
	private AsyncOperation _asyncOperation;
	private string _sceneName;
	private bool _hasEnteredInActivationZone;
	private void SetSceneName() 
	{
		// Strips one leading underscore from the enum name, so a member named _Name maps to the
		// scene Name; other names are used as they are. Awake runs this, so sceneIndex is fixed at
		// that point.
		if (sceneIndex.ToString("g").IndexOf("_") == 0) {
			_sceneName = sceneIndex.ToString("g").Substring(1);
		} else {
			_sceneName = sceneIndex.ToString("g");
		}
	}
	public string GetSceneName()
	{
		return _sceneName;
	}
	public void ShareScoreTrialLeaderboard(ChallangeKey key, float elapsedTime) {
		// A time that is zero or negative counts as no result and is not shared.
		if (elapsedTime <= 0f) {
			return;
		}
		if (Manager.Instance.platform != Manager.Platform.Amazon) {
			Manager.Instance.gameServicesManager.ShareLeaderboardScore(
				ChallangeConfiguration.GetChallangeCircuit_LeaderboardId(key, sceneIndex),
				ChallangeConfiguration.FormatElapsedTimeToGameServices(elapsedTime)
			);
		}
	}
	public void ShareScoreRadarLeaderboard(ChallangeKey key, float totalSpeed) {
		if (totalSpeed <= 0f) {
			return;
		}
		if (Manager.Instance.platform != Manager.Platform.Amazon) {
			Manager.Instance.gameServicesManager.ShareLeaderboardScore(
				ChallangeConfiguration.GetChallangeCircuit_LeaderboardId(key, sceneIndex),
				ChallangeConfiguration.FormatSpeedToGameServices(totalSpeed)
			);
		}
	}
	public void ShareScoreCrashablesLeaderboard(ChallangeKey key, int totalCrashables) {
		// Crash scores below the minimum that also marks completion are not shared.
		if (totalCrashables < CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE) {
			return;
		}
		if (Manager.Instance.platform != Manager.Platform.Amazon) {
			Manager.Instance.gameServicesManager.ShareLeaderboardScore(
				ChallangeConfiguration.GetChallangeCircuit_LeaderboardId(key, sceneIndex),
				ChallangeConfiguration.FormatCrashablesToGameServices(totalCrashables)
			);
		}
	}
	public void ShowLeaderboard(ChallangeKey key) {

		// Unsubscribes first, so repeated calls keep one handler.
		Manager.Instance.gameServicesManager.loginSucceedBeforeShowLeaderboardEvent -= OnLoginSucceedBeforeShowLeaderboard;
		Manager.Instance.gameServicesManager.loginSucceedBeforeShowLeaderboardEvent += OnLoginSucceedBeforeShowLeaderboard;
		Debug.Log(ChallangeConfiguration.GetChallangeCircuit_LeaderboardId(key, sceneIndex));
		Manager.Instance.gameServicesManager.ShowLeaderboardOrLogin(ChallangeConfiguration.GetChallangeCircuit_LeaderboardId(key, sceneIndex));
		
	}
	/// <summary>
	/// After a login started from ShowLeaderboard succeeds, all stored scores are reported.
	/// </summary>
	private void OnLoginSucceedBeforeShowLeaderboard() {
       	Manager.Instance.challangeManager.ReportAllScoresWhenLoginSucceed();
    }
}
