using UnityEngine;

public class CarPacksShowcase : MonoBehaviour {

	public void Start () {
		
		// In the SanFrancisco game a spinner appears only when a pack was chosen; other games show
		// the last instantiated car.
		if(MySingleton<Manager>.Instance.selectedGame == Manager.SelectedGame.SanFrancisco){
			if(MySingleton<Manager>.Instance.storeInitData.packID != InfoCar.PurchasablePack.none)
				MySingleton<Manager>.Instance.guiStoreLogic.PutCarSpinnerNew(MySingleton<Manager>.Instance.storeInitData.packID);
		}else{
			MySingleton<Manager>.Instance.guiStoreLogic.PutCarSpinner(MySingleton<Manager>.Instance.indexLastCarInstantiate);
		}
		
	}

	
	public void OnPackSelected(BillingManager.CarPackId pack)
	{
	}
	
	public void OnCarSelected(int carId)
	{
		MySingleton<Manager>.Instance.guiStoreLogic.PutCarSpinner(carId);
	}


}
