/*
 * One-shot setup for a spawned car. Store cars are stripped to a static model, and outside
 * multiplayer only this component is removed. In multiplayer, Start names the car, reports it to
 * networkGame, and sets it up as the local or a remote car. It then adds the shared sync and chat
 * components and removes itself. Remote cars lose their physics and driving parts and get a new
 * color, layer and markers.
 */
using UnityEngine;
using System;
using GaldaRa.Network;
using GaldaRa.Network.Minigames;

namespace GaldaRa.Network
{
	public class NetworkCarInitializer : NetworkBehaviour
	{
		public bool isNullCar = false;
		public bool isStoreCar = false;
		
		protected override void Awake()
		{
			base.Awake();
			
			// Store cars keep only their visuals: driving parts and the PhotonView are destroyed
			// at once, so nothing networked runs on them.
			if(isStoreCar)
			{
				DisableCarComponents();
				DestroyImmediate(this);
				DestroyImmediate(networkView);
				return;
			}
			
			// Outside multiplayer the car keeps its parts and only this initializer goes; once
			// destroyed here, its Start never runs.
			if(Manager.Instance.gameMode != Manager.GameMode.Multiplayer)
			{
				DestroyImmediate(this);
				return;
			}
		}
		
		void Start()
		{
			if(Manager.Instance.gameMode == Manager.GameMode.Multiplayer && !isStoreCar)
			{
				SetName();
				Manager.Instance.networkGame.RemoteCarInstantiated(gameObject, owner);
				
				// SetAsMyCar must run before SetCommonProperties, which hands the
				// NetworkCarTimeout added here to Chat.
				if(isMine)
					SetAsMyCar();
				else
					SetAsOtherCar();
	
				SetCommonProperties();
			}

			// Runs in every case, so the component lives through a single Start only.
			Destroy(this);
		}
		
		void SetName()
		{
			string name = gameObject.name;
			name = name.Replace("(Clone)", string.Empty);
			// For example, "Truck(Clone)" with ownerId 2 and owner name "P2" becomes "Truck-2-P2".
			name = name + "-" + this.networkView.ownerId + "-" + owner.name;
			gameObject.name = name;
		}
		
		void SetCommonProperties()
		{
			NGUITools.AddMissingComponent<NetworkCarSynchronizer>(gameObject);

			//Disable comun car syncronization when racing
			if(Manager.Instance.networkGame.miniGameSelected == MiniGameLogic.MiniGameType.Racing)
			{
				gameObject.GetComponent<NetworkCarSynchronizer>().synchronizationType = NetworkCarSynchronizer.SynchronizationType.None;
			}

			NGUITools.AddMissingComponent<Chat>(gameObject);
			
			//chat carTimeout setup
			if(isMine)
			{
				// Only the local car links Chat to a timeout; remote cars never get a
				// NetworkCarTimeout.
				gameObject.GetComponent<Chat>().carTimeout = gameObject.GetComponent<NetworkCarTimeout>();
			}
		}
		
		void SetAsMyCar()
		{
			// The local car's stats come from the prefab whose id is indexCurrentCar, mapped to
			// its array position.
			InfoCar selectedCarInfo = Manager.Instance.carsInfoPrefabs[Manager.Instance.GetIndexArrayPosFromId(Manager.Instance.indexCurrentCar)];
			InfoCar infoCar = NGUITools.AddMissingComponent<InfoCar>(gameObject);
			infoCar.Initialize(selectedCarInfo);
			gameObject.GetComponent<CarControl>().FindGameLogic();

			NGUITools.AddMissingComponent<NetworkCarTimeout>(gameObject);
		}

		void SetAsOtherCar()
		{
			CarVisuals carVisuals = gameObject.GetComponent<CarVisuals>();
			carVisuals.interiorRoot.SetActive(true);
			Transform carExterior = carVisuals.exteriorRoot.transform;
			// The exterior root is set directly because ReplaceLayerHierarchically only visits its
			// children.
			carExterior.gameObject.layer = LayerMask.NameToLayer("RemoteCar");
			ReplaceLayerHierarchically(carExterior, "Car", "RemoteCar");
			
			Color playerColor = owner.GetColor();
			
			// A NullCar keeps its own paint, while its markers still use the player color.
			if(!isNullCar)
				carVisuals.SetCarColor(playerColor);

			carVisuals.colliderBase.gameObject.tag = "RemotePlayer";
			carVisuals.interiorRoot.SetActive(false);

			carVisuals.radarMarker = NGUITools.AddMissingComponent<NetworkCarRadarMarker>(gameObject).Initialize(playerColor);
			carVisuals.nameMarker = NGUITools.AddMissingComponent<NetworkCarNameMarker>(gameObject).Initialize(playerColor);

			if(Manager.Instance.networkGame.miniGameSelected == MiniGameLogic.MiniGameType.Racing)
			{
				carVisuals.iconMarker = NGUITools.AddMissingComponent<NetworkCarIconMarker>(gameObject).Initialize(playerColor);
				carVisuals.iconMarker.SetActive(false);
			}
			
			DisableCarComponents();
		}
		
		void DisableCarComponents()
		{
			// Physics parts are destroyed and scripts only disabled; each component fetched by
			// GetComponent must exist on the car, or a NullReferenceException follows.
			foreach(CarWheel c in GetComponentsInChildren<CarWheel>())
				DestroyImmediate(c);
			foreach(WheelCollider c in GetComponentsInChildren<WheelCollider>())
				DestroyImmediate(c);
						
			DestroyImmediate(rigidbody);
			
			gameObject.GetComponent<CarControl>().enabled = false;
			gameObject.GetComponent<CarCameras>().enabled = false;
			gameObject.GetComponent<CarSettings>().enabled = false;
			foreach(CarAntiRollBar c in gameObject.GetComponents<CarAntiRollBar>())
				c.enabled = false;
			gameObject.GetComponent<CarDamage>().enabled = false;
			gameObject.GetComponent<CarVisuals>().enabled = false;
			gameObject.GetComponent<CarExternalInputRandom>().enabled = false;
			gameObject.GetComponent<CarSound>().enabled = false;
			gameObject.GetComponent<CarLogic>().enabled = false;
		}

		void OnEnable()
		{
			if(Manager.Instance.gameMode != Manager.GameMode.Multiplayer)
			{
				Destroy(this);
			}
		}
		
		private void ReplaceLayerHierarchically(Transform parentTransform, string previousLayerName, string newLayerName)
		{
			//For each transform in this parentTransform.
			for(int i = 0; i < parentTransform.transform.childCount; i++)
			{
				Transform childTransform = parentTransform.GetChild(i);
				
				//If the layer is the desired one.
				if( LayerMask.LayerToName(childTransform.gameObject.layer).Equals(previousLayerName) )
				{
					childTransform.gameObject.layer = LayerMask.NameToLayer(newLayerName);
				}
				
				// The recursion enters every child, not only the changed ones, so "Car" objects
				// are found even under parents on other layers.
				ReplaceLayerHierarchically(childTransform, previousLayerName, newLayerName);
			}
		}
	}
}
