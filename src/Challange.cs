/*
 * Drives one challenge made of several circuits. PlayCircuit makes a circuit current, starts its
 * additive load and reloads stored results. LeaveCircuit unloads that circuit, clears the current
 * index and resets the radar or crash GUI counters. LoadPlayerPref copies each enabled circuit's
 * stored bests, proportion and money from the challenge manager, then, while a circuit is current,
 * SetReward builds the reward shown to the player. The Save methods store a new best, credit money
 * when the pending reward is money, and reload so the reward reflects the new state;
 * _currentCircuitIndex is the shared state, with -1 meaning no circuit is current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Challange : MonoBehaviour {

	/// <summary>
	/// Raised with true when a circuit is played and with false when it is left, and only when the
	/// manager reports the new GUI.
	/// </summary>
	public delegate void ChallengeHasStarted(bool inProgress);
	public static event ChallengeHasStarted OnChallengeStarted;

	[Tooltip("Key utilizada para identificar en PlayerPref y escenas de menú")]
	public ChallangeKey key;
	[Tooltip("Tipo de desafío")]
	public ChallangeType type;
	[Tooltip("")]
	public ChallangeScoringSystem scoringSystem;
	[Tooltip("")]
	public InfoCar infoCar;
	[Tooltip("Circuitos del desafío")]
	public ChallangeCircuit[] circuits;

	[HideInInspector]
	public List<ChallangeCircuit> enabledCircuits;
	/// <summary>
	/// Reused buffer that GetCircuitsInActivationZone returns, so each call overwrites what the
	/// previous caller received.
	/// </summary>
	private List<ChallangeCircuit> _circuitsResult;
	/// <summary>
	/// Index into circuits of the circuit being played; -1 means none, which IsInCircuit and
	/// GetCurrentCircuit rely on.
	/// </summary>
	private int _currentCircuitIndex = -1;

	private ChallangePlayerPref _playerPref;
	private ChallangeReward _challangeReward;
	void Awake() {
		_circuitsResult = new List<ChallangeCircuit>();
		_challangeReward = new ChallangeReward();
	}
	// Use this for initialization
	void Start () {
		enabledCircuits = new List<ChallangeCircuit>();
		SetEnabledCircuits();
	}
	/// <summary>
	/// Matches by reference against circuits, so a circuit that is not in the array does nothing.
	/// The index is set before LoadPlayerPref so that SetReward runs for this circuit.
	/// </summary>
	public void PlayCircuit(ChallangeCircuit circuit) {
		for(var i = 0; i < circuits.Length; i++) {
			if(circuit == circuits[i]) {
				SetCurrentCircuit(i);
				EnterCircuitAsync(i);
				LoadPlayerPref();
				if(OnChallengeStarted != null && Manager.Instance.isNewGUI){
					OnChallengeStarted(true);
				}
				return;
			}
		}
	}
	/// <summary>
	/// ExitCircuit runs before the index is cleared because it needs the index. The GUI reset
	/// follows the challenge that the challenge-mode manager reports in the activation zone, not
	/// this instance's key.
	/// </summary>
	public void LeaveCircuit () {
		ExitCircuit(_currentCircuitIndex);
		UnsetCurrentCircuit();
		switch(Manager.Instance.challangeModeManager.GetChallangeInActivationZone().key)
		{
			case ChallangeKey.Trial: break;
			case ChallangeKey.Radar:				//No hubiera sido necesario este switch si	
				Manager.Instance.guiChallangeModeLogic.ResetRadarValues();	//tuviera un manager y un guimanager para cada
				break;							//desafío..				
			case ChallangeKey.Crashable:
				Manager.Instance.guiChallangeModeLogic.ResetCrashablesValues();
				break;
		}
		if(OnChallengeStarted != null && Manager.Instance.isNewGUI){
			OnChallengeStarted(false);
		}
	}
	private void SetCurrentCircuit(int index)
	{
		// The valid range is 0 to circuits.Length - 1; out-of-range input is logged and the
		// current index is left unchanged.
		if (-1 >= index || index >= circuits.Length) {
			Debug.LogError(string.Format("el index pasado a EnterCircuit no es válido. Se le pasó el valor {0}", index));
			return;
		}
		_currentCircuitIndex = index;	
	}
	private void UnsetCurrentCircuit()
	{
		_currentCircuitIndex = -1;
	}
	private void EnterCircuitAsync(int index)
	{
		if (-1 >= index || index >= circuits.Length) {
			Debug.LogError(string.Format("el index pasado a EnterCircuit no es válido. Se le pasó el valor {0}", index));
			return;
		}
		circuits[index].LoadCircuitAsync();		
	}
	private void ExitCircuit(int index)
	{
		if (-1 >= index || index >= circuits.Length) {
			Debug.LogError(string.Format("el index pasado a EnterCircuit no es válido. Se le pasó el valor {0}", index));
			return;
		}		
		circuits[index].UnloadCircuit();
	}
	/// <summary>
	/// Counts only circuits whose GameObject is active and whose trigger has flagged the car
	/// inside.
	/// </summary>
	public List<ChallangeCircuit> GetCircuitsInActivationZone()
	{
		_circuitsResult.Clear();
		for (var i = 0; i < circuits.Length; i++) {			
			if (circuits[i].gameObject.activeSelf && circuits[i].isInActivationZone) {
				_circuitsResult.Add(circuits[i]);
			}
		}
		return _circuitsResult;
	}
	/// <summary>
	/// Inactive circuits are ignored, so a challenge with no active circuits counts as completed.
	/// </summary>
	public bool IsCompleted()
	{
		for (var i = 0; i < circuits.Length; i++) {
			if (circuits[i].gameObject.activeSelf && circuits[i].completed == false) {
				return false;
			}
		}
		return true;
	}
	private void SetEnabledCircuits()
	{
		enabledCircuits.Clear();
		for (var i = 0; i < circuits.Length; i++) {
			if (circuits[i].gameObject.activeSelf) {
				enabledCircuits.Add(circuits[i]);
			}
		}
	}
	/// <summary>
	/// Returns the first circuit in array order with that scene index, or null if none matches.
	/// </summary>
	public ChallangeCircuit GetFirstCircuit(ChallangeSceneIndex sceneIndex)
	{
		foreach (var circuit in circuits) {
			if (circuit.sceneIndex == sceneIndex) {
				return circuit;
			}
		}	
		return null;	
	}
	public bool IsInCircuit() {
		return _currentCircuitIndex > -1;
	}
	public ChallangeCircuit GetCurrentCircuit() {
		return !IsInCircuit() ? null : circuits[_currentCircuitIndex];
	}
	public string GetCircuitName(ChallangeCircuit circuit) 
	{
		return ChallangeConfiguration.GetChallangeCircuitName(key, circuit.sceneIndex);
	}
	public string GetResume() 
	{
		return Localization.Get(ChallangeConfiguration.GetChallangeLocalizationKey_Resume(key));
	}

	/// <summary>
	/// A circuit counts as completed for crash challenges once the stored crash count reaches the
	/// minimum score, otherwise once any best time or speed is stored. Only uncompleted circuits
	/// still earn a proportion.
	/// </summary>
	public void LoadCircuitPlayerPref(ChallangeCircuit circuit)
	{
		// bestSpeed, bestTime and bestCrashable are copied whatever the challenge type; only the
		// completion test depends on the type.
		_playerPref = Manager.Instance.challangeManager.GetPlayerPref(key, circuit.sceneIndex);
		circuit.bestSpeed = _playerPref.totalSpeed;	//O lo hubiera pensado mejor y hubiera creado un playerpref para cada desafío
		circuit.bestTime = _playerPref.bestTime;
		circuit.bestCrashable = _playerPref.totalCrashables;
		if(type == ChallangeType.Crashable){
			circuit.completed = (_playerPref.totalCrashables >= CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE);
		}else{
			circuit.completed = _playerPref.bestTime > 0f || _playerPref.totalSpeed > 0f;
		}
		circuit.earnProportion = !circuit.completed;
	}
	/// <summary>
	/// Refreshes stored bests, proportions and money for enabled circuits and then, while a circuit
	/// is current, recomputes the reward.
	/// </summary>
	public void LoadPlayerPref() {		

		switch (scoringSystem) {
			case ChallangeScoringSystem.AvgProportionOrMoney:
				// Splits 100 evenly, so 4 enabled circuits give 25 each and completing them all
				// sums to 100. With no enabled circuits the loop never runs and the quotient is
				// unused.
				float proportion = 100f / enabledCircuits.Count;
				for (var i = 0; i < enabledCircuits.Count; i++) {
					LoadCircuitPlayerPref(enabledCircuits[i]);
				
					enabledCircuits[i].proportion = proportion;
					enabledCircuits[i].money = ChallangeConfiguration.GetChallangeCircuit_Money(key, enabledCircuits[i].sceneIndex);
				}
				break;
			case ChallangeScoringSystem.ProportionOrMoney:
				for (var i = 0; i < enabledCircuits.Count; i++) {
					LoadCircuitPlayerPref(enabledCircuits[i]);
						
					// Here each circuit's proportion comes from configuration instead of an even
					// split.
					enabledCircuits[i].proportion = ChallangeConfiguration.GetChallangeCircuit_Proportion(key, enabledCircuits[i].sceneIndex);
					enabledCircuits[i].money = ChallangeConfiguration.GetChallangeCircuit_Money(key, enabledCircuits[i].sceneIndex);
				}
				break;
			case ChallangeScoringSystem.Proportion:
				throw new System.NotImplementedException("Falta programar lógica para ChallangeScoringSystem.Proportion");
			case ChallangeScoringSystem.Money:
				for (var i = 0; i < enabledCircuits.Count; i++) {
					LoadCircuitPlayerPref(enabledCircuits[i]);
					
					enabledCircuits[i].money = ChallangeConfiguration.GetChallangeCircuit_Money(key, enabledCircuits[i].sceneIndex);
				}
				break;
		}
		// SetReward indexes circuits with _currentCircuitIndex, so it only runs while a circuit is
		// current.
		if (IsInCircuit()) {
			SetReward();
		}
	}
	
	public void SaveCurrentCircuitPlayerPrefs(float elapsedTime) 
	{
		_playerPref = Manager.Instance.challangeManager.GetPlayerPref(key, GetCurrentCircuit().sceneIndex);
		// A stored time of 0 means no time yet; otherwise the lower time wins. With 40 stored and
		// 42.5 elapsed, 40 is kept; with 0 stored, 42.5 is saved.
		if (_playerPref.bestTime == 0 || _playerPref.bestTime > elapsedTime) {
			_playerPref.bestTime = elapsedTime;
			_playerPref.SaveBestTime(key, GetCurrentCircuit().sceneIndex);
		}
		
		// This reward was computed by the last LoadPlayerPref, from the state before this result
		// was saved, so a circuit that was already completed when entered pays money.
		// LoadPlayerPref then recomputes the reward for the next run.
		if (_challangeReward.rewardType == ChallangeRewardType.Money) {
			BillingManager.CreditBalance((decimal)_challangeReward.money);
		}
		
		LoadPlayerPref();
	}
	
	public void SaveRadarsScorePlayerPrefs(float totalSpeed) 
	{
		_playerPref = Manager.Instance.challangeManager.GetPlayerPref(key, GetCurrentCircuit().sceneIndex);
		// Higher speed is better, and 0 counts as no stored value.
		if (_playerPref.totalSpeed == 0 || _playerPref.totalSpeed < totalSpeed) {
			_playerPref.totalSpeed = totalSpeed;
			_playerPref.SaveBestSpeed(key, GetCurrentCircuit().sceneIndex);
			Debug.Log("Guardado en playerpref: " + totalSpeed + " metros por segundo");
		}

		if (_challangeReward.rewardType == ChallangeRewardType.Money) {
			BillingManager.CreditBalance((decimal)_challangeReward.money);
		}

		LoadPlayerPref();
	}
	
	public void SaveCrashableScorePlayerPrefs(int totalCrashables) 
	{
		_playerPref = Manager.Instance.challangeManager.GetPlayerPref(key, GetCurrentCircuit().sceneIndex);
		// Same rule as for speed: more crashables is better, and 0 counts as none stored.
		if (_playerPref.totalCrashables == 0 || _playerPref.totalCrashables < totalCrashables) {
			_playerPref.totalCrashables = totalCrashables;
			_playerPref.SaveBestCrashables(key, GetCurrentCircuit().sceneIndex);
			Debug.Log("Guardado en playerpref: " + totalCrashables + " crashables");	
		}
		
		if (_challangeReward.rewardType == ChallangeRewardType.Money) {
			BillingManager.CreditBalance((decimal)_challangeReward.money);
		}
		LoadPlayerPref();
	}

	/// <summary>
	/// Builds the current circuit's reward from the completion of the other enabled circuits. With
	/// four circuits at 25 each: if the three others are completed and the current one is not, the
	/// reward is Car with progress 100. If only two others are completed, progress is 50 + 25 = 75
	/// as Percentage. If the current circuit is already completed, the reward is Money and
	/// completed stays false.
	/// </summary>
	private void SetReward() {
		switch (scoringSystem) {
			case ChallangeScoringSystem.AvgProportionOrMoney:
				var allCompleted = true;
				float progress = 0.0f;
				for (var i = 0; i < enabledCircuits.Count; i++) {				
					// The current circuit is skipped here so that its own proportion is added only
					// once, after the loop.
					if (enabledCircuits[i] == circuits[_currentCircuitIndex]) {
						continue;
					}				
					if (enabledCircuits[i].completed) {					
						progress += enabledCircuits[i].proportion;
					} else {
						allCompleted = false;
					}
				}				
				_challangeReward.proportion = circuits[_currentCircuitIndex].proportion;				
				_challangeReward.money = circuits[_currentCircuitIndex].money;
				if (allCompleted && circuits[_currentCircuitIndex].completed == false) {
					_challangeReward.completed = true;
					_challangeReward.progress = 100f;
					_challangeReward.rewardType = ChallangeRewardType.Car;
				} else {
					_challangeReward.completed = false;
					_challangeReward.rewardType = circuits[_currentCircuitIndex].completed ? ChallangeRewardType.Money : ChallangeRewardType.Percentage;
					
					_challangeReward.progress = progress + circuits[_currentCircuitIndex].proportion;
				}
				break;
			case ChallangeScoringSystem.ProportionOrMoney:
				throw new System.NotImplementedException("Falta programar lógica para ChallangeScoringSystem.ProportionOrMoney");
			case ChallangeScoringSystem.Proportion:
				throw new System.NotImplementedException("Falta programar lógica para ChallangeScoringSystem.Proportion");
			// Money scoring sets only money and type; proportion, progress and completed keep
			// their previous values.
			case ChallangeScoringSystem.Money:
				_challangeReward.money  = circuits[_currentCircuitIndex].money;
				_challangeReward.rewardType = ChallangeRewardType.Money;
				break;
		}		
	}
	
	/// <summary>
	/// Returns the same instance every time, so callers see later changes that SetReward makes.
	/// </summary>
	public ChallangeReward GetReward() {
		return _challangeReward;
	}
	/// <summary>
	/// Each share is deferred by one frame through a coroutine on this MonoBehaviour, and the
	/// current circuit is looked up again when the coroutine runs.
	/// </summary>
	public void ShareCurrentCircuitScoreLeaderboardTime (float result) {
		if (GetCurrentCircuit() != null) {
			StartCoroutine(ShareScoreLeaderboardBackgroundTime(result));
		}
	}
	public void ShareCurrentCircuitScoreLeaderboardSpeed (float result) {
		if (GetCurrentCircuit() != null) {
			StartCoroutine(ShareScoreLeaderboardBackgroundSpeed(result));
		}
	}
	public void ShareCurrentCircuitScoreLeaderboardCrashables (int result) {
		if (GetCurrentCircuit() != null) {
			StartCoroutine(ShareScoreLeaderboardBackgroundCrashables(result));
		}
	}
	private IEnumerator ShareScoreLeaderboardBackgroundTime(float result) {
		yield return null;
		GetCurrentCircuit().ShareScoreTrialLeaderboard(key, result);
	}
	private IEnumerator ShareScoreLeaderboardBackgroundSpeed(float result) {
		yield return null;
		GetCurrentCircuit().ShareScoreRadarLeaderboard(key, result);
	}	
	private IEnumerator ShareScoreLeaderboardBackgroundCrashables(int result) {
		yield return null;
		GetCurrentCircuit().ShareScoreCrashablesLeaderboard(key, result);
	}
	/// <summary>
	/// Does nothing when no circuit is current, because ShowCircuitLeaderboard ignores null.
	/// </summary>
	public void ShowCurrentCircuitLeaderboard() {
		ShowCircuitLeaderboard(GetCurrentCircuit());
	}
	public void ShowCircuitLeaderboard(ChallangeCircuit circuit) {
		if (circuit != null) {
			circuit.ShowLeaderboard(key);
		}
	}

	public int GetCurrentCircuitIndex()
	{
		return _currentCircuitIndex;
	}
}
