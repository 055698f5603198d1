using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The challenge HUD of the game scene. In an activation zone it shows the circuit (name, summary,
/// best score, reward); Play starts the run with the timer of its kind (Chronometer for trials,
/// the crashables countdown, the radars' speeds); each frame the car is checked against the
/// circuit's checkpoints. At the end the score is saved, sent to the leaderboard and the reward
/// paid (or the challenge's car unlocked), and the result stays on screen until the player goes
/// back to the game or restarts.
/// </summary>
public class GUIChallangeMode : MonoBehaviour
{
	public UIPanel pnActivationZone;
	public UIPanel pnChallangeHud;
	public UIPanel pnResult;
	public UILabel lbCircuitName;
	public UILabel lbResume;
	public UILabel lbBestScore;
	public UILabel lbReward;
	public UILabel lbResult;

	public UILabel lbElapsedTime;
	public UILabel lbCrashablesCounter;
	public UILabel lbTotalSpeed;
	public UILabel lbLastSpeed;
	public UILabel lbRadar;
	public UISprite spFlash;
	public AudioSource audioFlash;
	public Vector3 checkpointRadius = new Vector3(3f, 3f, 3f);

	[HideInInspector]
	public GameObject signs;
	[HideInInspector]
	public RadarManager radarManager;
	[HideInInspector]
	public CrashableChallangeManager crashableChallengeManager;
	[HideInInspector]
	public float[] radarScoresMPS = new float[0];
	[HideInInspector]
	public float radarTotalSpeedMPS;

	private bool finished;
	/// <summary>
	/// Fails and retries since the last ad they asked for.
	/// </summary>
	private int tries;
	/// <summary>
	/// The loaded circuit's checkpoints, found once its scene is in; null after it unloads.
	/// </summary>
	private CheckpointMaster master;

	private ChallangeModeManager modeManager
	{
		get { return Manager.Instance.challangeModeManager; }
	}

	void Awake()
	{
		Manager.Instance.guiChallangeModeLogic = this;
	}

	void Update()
	{
		if (modeManager == null || !modeManager.IsInCircuit() || finished)
		{
			return;
		}
		Challange challange = modeManager.currentChallange;
		if (radarManager != null && radarScoresMPS.Length != radarManager.radars.Length)
		{
			radarScoresMPS = new float[radarManager.radars.Length];
		}
		if (challange.type != ChallangeType.Crashable)
		{
			if (master == null)
			{
				master = FindObjectOfType<CheckpointMaster>();
				if (master != null)
				{
					master.OnPassThroughAllCheckpointEvent += OnPassThroughAllCheckpoint;
				}
			}
			if (master != null)
			{
				master.Check(Manager.Instance.gameLogic.currentCar.position, checkpointRadius);
			}
		}
		if (challange.type == ChallangeType.Trial && lbElapsedTime != null)
		{
			lbElapsedTime.text = Converter.GetRaceTimeFromSeconds(Chronometer.GetElapsed(), true);
		}
	}

	/// <summary>
	/// Shows the activation zone panel while the car is in a circuit's zone and no run is going on,
	/// with the reward a run would pay: money, or the circuit's share of the challenge.
	/// </summary>
	public void UpdateChallangeMode()
	{
		Challange challange = modeManager != null ? modeManager.GetChallangeInActivationZone() : null;
		List<ChallangeCircuit> circuits = challange != null ? challange.GetCircuitsInActivationZone() : null;
		bool show = circuits != null && circuits.Count > 0 && !modeManager.IsInCircuit();
		NGUITools.SetActive(pnActivationZone.gameObject, show);
		if (show)
		{
			ChallangeCircuit circuit = circuits[0];
			challange.LoadPlayerPref();
			lbCircuitName.text = challange.GetCircuitName(circuit);
			lbResume.text = challange.GetResume();
			lbBestScore.text = BestScoreText(challange, circuit);
			lbReward.text = circuit.completed || challange.scoringSystem == ChallangeScoringSystem.Money ? ((int)circuit.money).ToString() : ((int)circuit.proportion) + "%";
		}
	}

	private string BestScoreText(Challange challange, ChallangeCircuit circuit)
	{
		switch (challange.type)
		{
		case ChallangeType.Radar:
			return Converter.MSToCurrentUnits(circuit.bestSpeed, true);
		case ChallangeType.Crashable:
			return circuit.bestCrashable.ToString();
		default:
			return Converter.GetRaceTimeFromSeconds(circuit.bestTime, true);
		}
	}

	public void EnterInCircuitInActivationZone()
	{
		UpdateChallangeMode();
	}

	/// <summary>
	/// Starts a run of the first circuit whose zone the car is in, with the car at that zone.
	/// </summary>
	public void Play()
	{
		if (StartRun())
		{
			ShowAd(false);
		}
	}

	private bool StartRun()
	{
		Challange challange = modeManager.GetChallangeInActivationZone();
		if (challange == null || challange.GetCircuitsInActivationZone().Count == 0)
		{
			return false;
		}
		ChallangeCircuit circuit = challange.GetCircuitsInActivationZone()[0];
		Transform car = Manager.Instance.gameLogic.currentCar;
		car.position = circuit.activationZone.position;
		car.rotation = circuit.activationZone.rotation;

		finished = false;
		modeManager.PlayCircuit(challange, circuit);
		Manager.Instance.ads.DisableAdsFromChallange();
		NGUITools.SetActive(pnActivationZone.gameObject, false);
		NGUITools.SetActive(pnResult.gameObject, false);
		NGUITools.SetActive(pnChallangeHud.gameObject, true);

		switch (challange.type)
		{
		case ChallangeType.Crashable:
			ResetCrashablesValues();
			crashableChallengeManager.Init();
			crashableChallengeManager.chronoEvents.OnTimeOver += OnCrashablesTimeOver;
			break;
		case ChallangeType.Radar:
			ResetRadarValues();
			break;
		default:
			Chronometer.Reset();
			Chronometer.Start();
			break;
		}
		return true;
	}

	/// <summary>
	/// A run's start and end ask for an ad; a fail or a retry asks once every maxChallengeTrysAds
	/// tries.
	/// </summary>
	private void ShowAd(bool failOrRetry)
	{
		RemoteConfiguration config = Manager.Instance.remoteConfiguration;
		if (!failOrRetry)
		{
			Manager.Instance.ads.ShowAdmobOrHeyzap(false, config.admobAdplacementStartEndChallenges, config.globalAdplacementStartEndChallenges);
		}
		else if (++tries >= config.maxChallengeTrysAds)
		{
			tries = 0;
			Manager.Instance.ads.ShowAdmobOrHeyzap(false, config.admobAdplacementFailRetryChallenges, config.globalAdplacementFailRetryChallenges);
		}
	}

	/// <summary>
	/// The end of a trial or a radar run: the last checkpoint is passed.
	/// </summary>
	public void OnPassThroughAllCheckpoint(CheckpointScript checkpoint)
	{
		if (finished || !modeManager.IsInCircuit())
		{
			return;
		}
		Challange challange = modeManager.currentChallange;
		ChallangeReward reward = challange.GetReward();
		if (challange.type == ChallangeType.Radar)
		{
			challange.SaveRadarsScorePlayerPrefs(radarTotalSpeedMPS);
			challange.ShareCurrentCircuitScoreLeaderboardSpeed(radarTotalSpeedMPS);
			ShowResult(challange, reward, Converter.MSToCurrentUnits(radarTotalSpeedMPS, true));
		}
		else
		{
			Chronometer.Stop();
			float elapsed = Chronometer.GetElapsed();
			challange.SaveCurrentCircuitPlayerPrefs(elapsed);
			challange.ShareCurrentCircuitScoreLeaderboardTime(elapsed);
			ShowResult(challange, reward, Converter.GetRaceTimeFromSeconds(elapsed, true));
		}
	}

	private void OnCrashablesTimeOver()
	{
		crashableChallengeManager.chronoEvents.OnTimeOver -= OnCrashablesTimeOver;
		if (finished || !modeManager.IsInCircuit())
		{
			return;
		}
		Challange challange = modeManager.currentChallange;
		ChallangeReward reward = challange.GetReward();
		int crashes = crashableChallengeManager.crashableCounterLocal;
		challange.SaveCrashableScorePlayerPrefs(crashes);
		challange.ShareCurrentCircuitScoreLeaderboardCrashables(crashes);
		ShowResult(challange, reward, crashes.ToString());
	}

	/// <summary>
	/// The reward is the one the run was started for (saving the score works out the next one): a
	/// car reward unlocks the challenge's car. A run that leaves its circuit uncompleted is a fail.
	/// </summary>
	private void ShowResult(Challange challange, ChallangeReward reward, string score)
	{
		finished = true;
		ShowAd(!challange.GetCurrentCircuit().completed);
		if (reward.rewardType == ChallangeRewardType.Car && challange.infoCar != null)
		{
			challange.infoCar.isBought = true;
			Manager.Instance.carUnlockedId = challange.infoCar.id;
		}
		Manager.Instance.CheckChallengesCompleted();
		lbResult.text = score;
		NGUITools.SetActive(pnResult.gameObject, true);
	}

	public void ShowPause()
	{
		Chronometer.Pause();
		if (crashableChallengeManager != null)
		{
			crashableChallengeManager.PauseChronometer();
		}
	}

	public void ResumePause()
	{
		if (!finished)
		{
			Chronometer.Resume();
		}
	}

	public void ShowLeaderboard()
	{
		Challange challange = modeManager.GetChallangeInActivationZone();
		if (challange == null)
		{
			return;
		}
		if (challange.IsInCircuit())
		{
			challange.ShowCurrentCircuitLeaderboard();
		}
		else if (challange.GetCircuitsInActivationZone().Count > 0)
		{
			challange.ShowCircuitLeaderboard(challange.GetCircuitsInActivationZone()[0]);
		}
	}

	/// <summary>
	/// Leaves the run (finished or not) and drives on freely.
	/// </summary>
	public void BackToGame()
	{
		BreakRoute(false);
		if (Manager.Instance.paused)
		{
			Manager.Instance.guiGameLogic.Resume();
		}
	}

	/// <summary>
	/// Runs the same circuit again from its start.
	/// </summary>
	public void Restart()
	{
		Challange challange = modeManager.currentChallange;
		ChallangeCircuit circuit = challange != null ? challange.GetCurrentCircuit() : null;
		BreakRoute(false);
		if (circuit != null)
		{
			circuit.isInActivationZone = true;
			StartRun();
			ShowAd(true);
		}
	}

	public void RespawnLastCheckpoint()
	{
		CheckpointScript last = master != null ? master.GetLast() : null;
		Transform car = Manager.Instance.gameLogic.currentCar;
		if (last != null)
		{
			car.position = last.transform.position;
			car.rotation = last.transform.rotation;
		}
		else if (modeManager.IsInCircuit())
		{
			car.position = modeManager.currentChallange.GetCurrentCircuit().activationZone.position;
		}
		car.rigidbody.velocity = Vector3.zero;
	}

	/// <summary>
	/// Leaves the circuit: the timers stop and the run's values are cleared.
	/// </summary>
	public void BreakRoute(bool showActivationZone)
	{
		Chronometer.Stop();
		Chronometer.Reset();
		finished = false;
		modeManager.LeaveCircuit();
		Manager.Instance.ads.EnableAds();
		NGUITools.SetActive(pnChallangeHud.gameObject, false);
		NGUITools.SetActive(pnResult.gameObject, false);
		NGUITools.SetActive(pnActivationZone.gameObject, showActivationZone);
	}

	public void GoToGarajeFromChallange()
	{
		BreakRoute(false);
		Manager.Instance.guiGameLogic.BackToMenu();
	}

	public void ResetRadarValues()
	{
		radarTotalSpeedMPS = 0;
		radarScoresMPS = new float[radarManager != null ? radarManager.radars.Length : 0];
		UpdateChallangeUnitLabels();
		lbLastSpeed.text = Converter.MSToCurrentUnits(0, true);
		lbRadar.text = string.Empty;
	}

	public void ResetCrashablesValues()
	{
		if (crashableChallengeManager != null)
		{
			crashableChallengeManager.ResetValues();
		}
	}

	/// <summary>
	/// The radar total in the units just chosen.
	/// </summary>
	public void UpdateChallangeUnitLabels()
	{
		lbTotalSpeed.text = Converter.MSToCurrentUnits(radarTotalSpeedMPS, true);
	}
}
