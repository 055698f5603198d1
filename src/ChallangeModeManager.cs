using UnityEngine;

/// <summary>
/// Runs challenge mode in the game scene: each frame it tells every circuit where the car is, so
/// the circuits raise their activation zone events and finish their loads, and marks in GameLogic
/// whether a run is going on. It answers which challenge's activation zone the car is in.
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

	void Awake()
	{
		Manager.Instance.challangeModeManager = this;
		if (challanges == null || challanges.Length == 0)
		{
			challanges = FindObjectsOfType<Challange>();
		}
	}

	void Update()
	{
		GameLogic gameLogic = Manager.Instance.gameLogic;
		if (gameLogic == null || gameLogic.currentCar == null)
		{
			return;
		}
		Vector3 position = gameLogic.currentCar.position;
		foreach (Challange challange in challanges)
		{
			foreach (ChallangeCircuit circuit in challange.circuits)
			{
				circuit.CheckIsInActivationZone(position);
				circuit.CheckEnterAsyncOperation();
			}
		}
		gameLogic.challangeInProgress = IsInCircuit();
	}

	/// <summary>
	/// During a run, the challenge being run.
	/// </summary>
	public Challange GetChallangeInActivationZone()
	{
		if (currentChallange != null)
		{
			return currentChallange;
		}
		foreach (Challange challange in challanges)
		{
			if (challange.GetCircuitsInActivationZone().Count > 0)
			{
				return challange;
			}
		}
		return null;
	}

	public bool IsInCircuit()
	{
		return currentChallange != null && currentChallange.IsInCircuit();
	}

	public void PlayCircuit(Challange challange, ChallangeCircuit circuit)
	{
		currentChallange = challange;
		challange.PlayCircuit(circuit);
		Manager.Instance.gameLogic.challangeInProgress = IsInCircuit();
	}

	public void LeaveCircuit()
	{
		if (currentChallange == null)
		{
			return;
		}
		currentChallange.LeaveCircuit();
		currentChallange = null;
		Manager.Instance.gameLogic.challangeInProgress = false;
	}
}
