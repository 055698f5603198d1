/*
 * Spawns each player's car on every client. The owning instance picks a view ID and its selected
 * car, then a buffered RPC builds the car everywhere. Locally the car is wired into gameLogic and
 * the camera; elsewhere its ownership goes to the sender.
 */
using UnityEngine;

public class NetworkCarInstantiater : GaldaRa.Network.NetworkBehaviour
{
	protected override void Awake()
	{
		base.Awake();
		
		if(isMine) InstantiateMyCar();
	}
	
	void InstantiateMyCar()
	{
		//Allocate viewId's and pass it to RPC
		int viewID = PhotonNetwork.AllocateViewID();

		InfoCar selectedCarInfo = Manager.Instance.carsInfoPrefabs[Manager.Instance.GetIndexArrayPosFromId(Manager.Instance.indexCurrentCar)];
		
		// AllBuffered also replays the call to clients that join later.
		networkView.RPC("InstantiateCarEveryWhere", PhotonTargets.AllBuffered, selectedCarInfo.idName, transform.position, transform.rotation, viewID, networkView.owner);
	}
	
	[RPC]
	void InstantiateCarEveryWhere(string idName, Vector3 position, Quaternion rotation, int viewID, PhotonPlayer sender)
	{
		bool isNullCar = false;
		GameObject prefab = Resources.Load(idName) as GameObject;
		
		if(prefab == null)
		{
			// An unknown car name falls back to the NullCar prefab, flagged so that it keeps its
			// own color.
			prefab = Resources.Load("NullCar") as GameObject;
			isNullCar = true;
		}
		
		// The ID is written on the prefab itself, so the new instance is created with it.
		prefab.GetComponent<PhotonView>().viewID = viewID;
		GameObject newCar = Instantiate(prefab, position, rotation) as GameObject;
		// This is set before the new car's Start, where NetworkCarInitializer reads it.
		if(isNullCar) newCar.GetComponent<GaldaRa.Network.NetworkCarInitializer>().isNullCar = isNullCar;
		
		if(this.isMine)
		{
			Manager.Instance.gameLogic.instantiatedCar = newCar;
			Manager.Instance.gameLogic.currentCar = newCar.transform;
			Manager.Instance.gameLogic.carControl = newCar.GetComponent<CarControl>();
			Manager.Instance.gameLogic.carSound = newCar.GetComponent<CarSound>();
			Camera.main.GetComponent<VehicleCamera>().ChangeTarget(Manager.Instance.gameLogic.currentCar);
		}
		else
		{
			//Transfer ownership of this car
			newCar.GetComponent<PhotonView>().TransferOwnership(sender);
		}
		
		transform.SetParent(newCar.transform);
		gameObject.name = "NetworkCarLink";
	}
}
