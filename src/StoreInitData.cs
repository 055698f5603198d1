/// <summary>
/// What a screen hands to the store when it opens it, and the store's own loaded state.
/// </summary>
[System.Serializable]
public class StoreInitData
{
	public int storeFlag = -1;
	public InfoCar.PurchasablePack packID = InfoCar.PurchasablePack.none;
	public InfoPack pack;
	public bool packStoreFromPause;
	public bool storeFromCarPacks;
	public bool storeAlreadyLoaded;
	public string titleInfo;
	public string textInfo;
	public bool InfoStore;
	public bool storeDailyRewards;
	public int lastSceneLoaded;
}
