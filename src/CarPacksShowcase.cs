/*
 * Puts a car in the store spinner on start: San Francisco shows the chosen pack unless it is none,
 * other games show the last instantiated car, and OnCarSelected swaps cars.
 */
using UnityEngine;

public class CarPacksShowcase : MonoBehaviour {

	public void Start () {
		
		if(Manager.Instance.selectedGame == Manager.SelectedGame.SanFrancisco){
			if(Manager.Instance.storeInitData.packID != InfoCar.PurchasablePack.none)
				Manager.Instance.guiStoreLogic.PutCarSpinnerNew(Manager.Instance.storeInitData.packID);
		}else{
			Manager.Instance.guiStoreLogic.PutCarSpinner(Manager.Instance.indexLastCarInstantiate);
		}
		
	}

	
	public void OnPackSelected(BillingManager.CarPackId pack)
	{
	}
	
	public void OnCarSelected(int carId)
	{
		Manager.Instance.guiStoreLogic.PutCarSpinner(carId);
	}


}
