/*
 * Holds one car's shop and reward data and its bought flag, which is persisted through
 * SettingsManager. Initialize copies every public field from another InfoCar. It then paints the
 * body and any LOD meshes with the stored colour when the car is paintable, and loads the
 * challenge extension's saved data when the car is a challenge reward.
 */
using UnityEngine;

public class InfoCar : MonoBehaviour {
	
    public string idName;
	public int id;
	public Color defaultColor;
	public bool paintable = false;
	public bool purchasable;
	public bool dailyReward;
	public ChallengeRewardType challegeRewardType = ChallengeRewardType.NONE;
	public ChallangeInfoCarExtension challangeExtension;
	
	public enum PurchasablePack
	{	
		none,
		pack1,
		pack2,
		pack3,
		pack4
	}
	
	public PurchasablePack purchasablePack = PurchasablePack.none;
	public float price;
	
	public Collectables.CollectableType collectableType;
	
	public int quantity;
	public bool mustBeLoggedInFacebook;
	
	public string iconName;
	
	public bool isChallangeReward
	{
		get{ return !(challegeRewardType == ChallengeRewardType.NONE); }
	}


	
	[HideInInspector]
	public bool isCollectable
	{
		get{ return !(collectableType == Collectables.CollectableType.None); }
	}
	
	public bool isBought
	{
		// The car whose id matches the first entry of carsInfoPrefabs always counts as bought,
		// whatever the setter stores. Other cars read their key, for example "keyCar7" for id 7.
		get { return Manager.Instance.carsInfoPrefabs[0].id == this.id || SettingsManager.IsCarBought(keyCarForSettingsManager);}
		set { SettingsManager.SetCarBought(keyCarForSettingsManager,value); }
	}
	
	[HideInInspector]
	public string keyCarForSettingsManager
	{
		get { return "keyCar" + id; }
	}
	
	public void Initialize(InfoCar info)
	{
		this.id = info.id;
		this.price = info.price;

		this.collectableType = info.collectableType;
		
		this.quantity = info.quantity;
		
		this.mustBeLoggedInFacebook = info.mustBeLoggedInFacebook;
		
		this.idName = info.idName;
		
		this.defaultColor = info.defaultColor;
		this.paintable = info.paintable;
		this.iconName = info.iconName;
		
		this.purchasable = info.purchasable;
		this.purchasablePack = info.purchasablePack;
		
		this.challangeExtension = info.challangeExtension;
		
		this.dailyReward = info.dailyReward;
		
		this.challegeRewardType = info.challegeRewardType;
		
		// paintable and challegeRewardType are copied above, before these checks read them;
		// reordering the copies would test the old values.
		if(paintable){
			
			CarVisuals carVisuals = this.gameObject.GetComponent<CarVisuals>();
			carVisuals.Body.renderer.material.color = SettingsManager.GetCarColor(id, defaultColor);
			if(carVisuals.paintableLODMesh != null && carVisuals.paintableLODMesh.Length > 0){
				for(int i = 0; i < carVisuals.paintableLODMesh.Length; i++){
					carVisuals.paintableLODMesh[i].material.color = SettingsManager.GetCarColor(id, defaultColor);
				}
			}
			
		}
		
		if(isChallangeReward){
			challangeExtension.LoadPlayerPref();
		}
	}
	
	public enum ChallengeRewardType
	{
		NONE,
		TRIAL,
		RADAR,
		CRASHABLE
	}
	
}
