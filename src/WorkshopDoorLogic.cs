using UnityEngine;

/// <summary>
/// The door of a workshop, on the InfoWorkshop's object. When the player's car reaches it, the
/// door opens and, after its animation, the game goes into the workshop; a car that cannot be
/// painted only gets the notice. The car comes back out at spawnPoint.
/// </summary>
public class WorkshopDoorLogic : MonoBehaviour
{
	public Transform spawnPoint;
	public float enterDelay = 1.2f;

	private bool open;

	public bool GetStatusBoolOpen()
	{
		return open;
	}

	void OnTriggerEnter(Collider other)
	{
		GameLogic gameLogic = Manager.Instance.gameLogic;
		if (open || gameLogic == null || gameLogic.currentCar == null || other.transform.root != gameLogic.currentCar.root)
		{
			return;
		}
		if (!gameLogic.instantiatedCar.GetComponent<InfoCar>().paintable)
		{
			Manager.Instance.guiGameLogic.ShowCantPaintPanel();
			return;
		}
		open = true;
		BroadcastMessage("PlayOpen", SendMessageOptions.DontRequireReceiver);
		Invoke("EnterWorkshop", enterDelay);
	}

	void OnTriggerExit(Collider other)
	{
		GameLogic gameLogic = Manager.Instance.gameLogic;
		if (!open || gameLogic == null || gameLogic.currentCar == null || other.transform.root != gameLogic.currentCar.root)
		{
			return;
		}
		open = false;
		CancelInvoke("EnterWorkshop");
		BroadcastMessage("PlayClose", SendMessageOptions.DontRequireReceiver);
	}

	private void EnterWorkshop()
	{
		Manager.Instance.gameLogic.GoToWorkshop(GetComponent<InfoWorkshop>());
	}
}
