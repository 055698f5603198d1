using UnityEngine;

/// <summary>
/// Runs challenge mode in the game scene: each frame it tells every circuit where the car is, so
/// the circuits raise their activation zone events and finish their loads, keeps the challenge
/// whose zone the car is in, and marks in GameLogic whether a run is going on.
/// </summary>
public class ChallangeModeManager : MonoBehaviour
{
	public Challange[] challanges;

	/// <summary>
	/// The challenge being run, null outside a run.
	/// </summary>
	[HideInInspector]
	public Challange currentChallange;
	[HideInInspector]
	public AIContoller _aiContollerCity;

	private Challange challangeInActivationZone;

	void Awake()
	{
		MySingleton<Manager>.Instance.challangeModeManager = this;
		if (challanges == null || challanges.Length == 0)
		{
			challanges = FindObjectsOfType<Challange>();
		}
	}

	void Update()
	{
		GameLogic gameLogic = MySingleton<Manager>.Instance.gameLogic;
		if (gameLogic == null || gameLogic.currentCar == null)
		{
			return;
		}
		Vector3 position = gameLogic.currentCar.position;
		Challange inZone = null;
		foreach (Challange challange in challanges)
		{
			foreach (ChallangeCircuit circuit in challange.circuits)
			{
				circuit.CheckIsInActivationZone(position);
				circuit.CheckEnterAsyncOperation();
			}
			if (inZone == null && challange.GetCircuitsInActivationZone().Count > 0)
			{
				inZone = challange;
			}
		}
		if (currentChallange == null)
		{
			challangeInActivationZone = inZone;
		}
		gameLogic.challangeInProgress = IsInCircuit();
	}

	/// <summary>
	/// During a run, the challenge being run.
	/// </summary>
	public Challange GetChallangeInActivationZone()
	{
		return currentChallange != null ? currentChallange : challangeInActivationZone;
	}

	public bool IsInCircuit()
	{
		return currentChallange != null && currentChallange.IsInCircuit();
	}

	public void PlayCircuit(Challange challange, ChallangeCircuit circuit)
	{
		currentChallange = challange;
		challange.PlayCircuit(circuit);
		MySingleton<Manager>.Instance.gameLogic.challangeInProgress = IsInCircuit();
	}

	public void LeaveCircuit()
	{
		if (currentChallange == null)
		{
			return;
		}
		currentChallange.LeaveCircuit();
		currentChallange = null;
		MySingleton<Manager>.Instance.gameLogic.challangeInProgress = false;
	}
}
