/*
 * Runs a timed challenge where the player must crash into enough objects before a countdown ends.
 * Awake registers the instance with the challenge GUI logic and clears counters. Init arms it,
 * Update starts the chronometer on first movement, and SaveScore counts each crash. LateUpdate
 * shows the remaining time and raises the time-over event once. ResetValues clears everything and
 * rebuilds the crashable objects.
 */
using UnityEngine;
using System;

public class CrashableChallangeManager : MonoBehaviour
{
	/// <summary>
	/// Also read by the menu checklist to decide whether a crashable level gets its tick.
	/// </summary>
	public static int CRASHABLE_MINIMUM_SCORE = 30;
	public static float CRASHABLE_REMAINING_TIME = 60;

	/// <summary>
	/// This static counter is shared by all instances, unlike crashableCounterLocal. Awake and
	/// ResetValues zero both.
	/// </summary>
	public static int crashableCounter;

	public int crashableCounterLocal;
	public int minimumCrashesLocal = CRASHABLE_MINIMUM_SCORE;

	private float crashable_time_left = CRASHABLE_REMAINING_TIME;
	private float total_chrono_time;

	public GameObject crashableParentPrefab;
	public GameObject crashableParentInstantiated;
	public ChronometerEvent chronoEvents;
	public ChronometerClass localChrono;

	private bool timeover;
	private bool running;
	private bool initialized;

	public void Init()
	{
		// Abs keeps a negative setting from producing a negative target or duration.
		minimumCrashesLocal = Mathf.Abs(CRASHABLE_MINIMUM_SCORE);
		total_chrono_time = Mathf.Abs(CRASHABLE_REMAINING_TIME);
		timeover = false;
		running = false;
		initialized = true;
	}

	public void Init(float time, int minscore)
	{
		minimumCrashesLocal = Mathf.Abs(minscore);
		total_chrono_time = Mathf.Abs(time);
		timeover = false;
		running = false;
		initialized = true;
	}

	private void Awake()
	{
		Manager.Instance.guiChallangeModeLogic.crashableChallengeManager = this;
		crashableCounter = 0;
		crashableCounterLocal = 0;
		minimumCrashesLocal = CRASHABLE_MINIMUM_SCORE;
		total_chrono_time = CRASHABLE_REMAINING_TIME;
		localChrono = new ChronometerClass();
		timeover = false;
		running = false;
		chronoEvents = gameObject.AddComponent<ChronometerEvent>();
		UpdateGUI();
	}

	public void SaveScore()
	{
		crashableCounter++;
		crashableCounterLocal++;
		UpdateGUI();
	}

	private void UpdateGUI()
	{
		Manager.Instance.guiChallangeModeLogic.lbCrashablesCounter.text = crashableCounterLocal.ToString() + " / " + minimumCrashesLocal;
	}

	private void TimeCounter()
	{
	}


	public void ResetValues()
	{
		localChrono.Reset();
		timeover = false;
		running = false;
		initialized = false;
		crashableCounter = 0;
		crashableCounterLocal = 0;
		UpdateGUI();

		// destroy and recreate car part
		if (crashableParentInstantiated) {
			Destroy (crashableParentInstantiated);
			crashableParentInstantiated = Instantiate(crashableParentPrefab) as GameObject;
			crashableParentInstantiated.transform.parent = this.gameObject.transform;
		}
	}

	private void Update()
	{
		// The countdown begins only after Init, on the first frame the car has speed and the
		// chronometer is not paused. Setting running stops it from restarting every frame.
		if(!running && initialized && Manager.Instance.gameLogic.GetSpeed() > 0 && !localChrono.IsPaused())
		{
			localChrono.Start();
			running = true;
		}
	}

	private void LateUpdate()
	{
		crashable_time_left = localChrono.GetRemaining(total_chrono_time);
		
		// The timeover flag makes the zero display and the TimeOver event happen once, until Init
		// or ResetValues clears it.
		if(!timeover)
		{
			
			if(crashable_time_left <= 0)
			{
				timeover = true;
				Manager.Instance.guiChallangeModeLogic.lbElapsedTime.text = Converter.GetRaceTimeFromSeconds(0f, true);
				chronoEvents.TimeOver();
			}
			else if(Manager.Instance.guiChallangeModeLogic.lbElapsedTime != null)
			{
				Manager.Instance.guiChallangeModeLogic.lbElapsedTime.text = Converter.GetRaceTimeFromSeconds(crashable_time_left, true);
			}
		}
	}

	public void PauseChronometer () {
		// localChrono is created in Awake, so a call arriving before Awake finds null and does
		// nothing.
		if(localChrono != null) {
			localChrono.Pause();
		}
	}
	public void ResumeChronometer () {
		if(localChrono != null) {
			localChrono.Resume();
		}
	}
}
