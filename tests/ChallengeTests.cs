using System;
using UnityEngine;
using Xunit;

public class ChallengeTests : GameSceneTest
{
	private GUIChallangeMode hud;
	private ChallangeCircuit circuit;

	/// <summary>
	/// The game scene with one trial circuit whose activation zone stands at x = 100, and the
	/// circuit's own scene with two checkpoints further on.
	/// </summary>
	private void StartGameWithTrial()
	{
		Host.RegisterScene(6, "2Game_Trial_01", delegate
		{
			GameObject track = new GameObject("2Game_Trial_01");
			track.SetActive(false);
			track.AddComponent<CheckpointMaster>();
			for (int i = 1; i <= 2; i++)
			{
				GameObject checkpoint = GameStart.Child(track, "checkpoint" + i);
				checkpoint.transform.position = new Vector3(100f + 20f * i, 0f, 0f);
				checkpoint.AddComponent<CheckpointScript>();
			}
			track.SetActive(true);
		});
		StartGame(delegate
		{
			Manager.Instance.isChallangeAvailable = true;
			GameObject challengeObject = new GameObject("TrialChallenge");
			challengeObject.SetActive(false);
			Challange trial = challengeObject.AddComponent<Challange>();
			trial.key = ChallangeKey.Trial;
			trial.type = ChallangeType.Trial;
			circuit = GameStart.Child(challengeObject, "circuit1").AddComponent<ChallangeCircuit>();
			circuit.sceneIndex = ChallangeSceneIndex._2Game_Trial_01;
			circuit.activationZone = GameStart.Child(circuit.gameObject, "activationZone").transform;
			circuit.activationZone.position = new Vector3(100f, 0f, 0f);
			trial.circuits = new[] { circuit };
			challengeObject.SetActive(true);

			GameObject modeObject = new GameObject("ChallengeMode");
			modeObject.SetActive(false);
			modeObject.AddComponent<ChallangeModeManager>().challanges = new[] { trial };
			hud = modeObject.AddComponent<GUIChallangeMode>();
			Wire(hud);
			modeObject.SetActive(true);
			gui.guiChallangeMode = hud;
		});
	}

	private void DriveTo(float x)
	{
		gameLogic.currentCar.position = new Vector3(x, 0f, 0f);
		Host.Run(3);
	}

	[Fact]
	public void TrialGoesFromTheActivationZoneToASavedBestTime()
	{
		StartGameWithTrial();
		GameObject carBody = new GameObject("carBody");
		carBody.tag = Manager.TAG_CAR;
		circuit.SendMessage("OnTriggerEnter", carBody.AddComponent<BoxCollider>());
		Host.Frame();
		Assert.True(hud.pnActivationZone.gameObject.activeSelf);
		Assert.Equal("Trial 1", hud.lbCircuitName.text);

		GameObject play = new GameObject("btPlay");
		play.AddComponent<GUIGameButton>().function = GUIGameButton.GameButtonFunction.Play;
		play.SendMessage("OnClick");
		Host.Run(3);
		Assert.True(gameLogic.challangeInProgress);
		Assert.True(circuit.isLoaded);
		Assert.Equal(new Vector3(100f, 0f, 0f), gameLogic.currentCar.position);
		Assert.False(hud.pnActivationZone.gameObject.activeSelf);

		Host.Run(60);
		DriveTo(120f);
		Assert.False(hud.pnResult.gameObject.activeSelf);
		DriveTo(140f);
		Assert.True(hud.pnResult.gameObject.activeSelf);
		float best = SettingsManager.GetChallangeCircuitBestTime(ChallangeKey.Trial.ToString(), ChallangeSceneIndex._2Game_Trial_01);
		Assert.InRange(best, 1.9f, 2.5f);
		Assert.Equal(hud.lbResult.text, Converter.GetRaceTimeFromSeconds(best, true));

		hud.BackToGame();
		Host.Run(2);
		Assert.False(gameLogic.challangeInProgress);
		Assert.Null(GameObject.Find("2Game_Trial_01"));
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("[Exception]"));
	}
}
