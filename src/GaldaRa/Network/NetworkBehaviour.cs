/*
 * Base for Photon-networked components. It caches the required PhotonView in Awake, forwards
 * Photon's OnPhotonInstantiate message to an overridable OnInstantiate, and exposes the view's
 * fields as read-through properties.
 */
using UnityEngine;

namespace GaldaRa.Network
{
	[RequireComponent(typeof(PhotonView))]
	public class NetworkBehaviour : MonoBehaviour 
	{
		protected PhotonView networkView;
		
		/*****************/
		/* Unity methods */
		/*****************/
		protected virtual void Awake()
		{
			// Subclasses that override Awake must call base.Awake first, or networkView stays null
			// for them.
			this.networkView = this.GetComponent<PhotonView>();
		}

		private void OnPhotonInstantiate(PhotonMessageInfo info)
		{
			this.OnInstantiate(info);
		}
		
		/******************/
		/* Photon methods */
		/******************/
		protected virtual void OnInstantiate(PhotonMessageInfo message)
		{
		}
	
		/***********************/
		/* Shortcut properties */
		/***********************/
		public NetworkPlayer owner
		{
			get
			{
				// A fresh NetworkPlayer wrapper is built on every read.
				return new NetworkPlayer(this.networkView.owner);
			}
		}
			
		public object[] instantiationData
		{
			get
			{
				return  this.networkView.instantiationData;
			}
		}
		
		public int viewID
		{
			get
			{
				return this.networkView.viewID;
			}
		}
		
		public int group
		{
			get
			{
				return this.networkView.group;
			}
		}
		
		public ViewSynchronization synchronization
		{
			get
			{
				return this.networkView.synchronization;
			}
		}
		
		public OwnershipOption ownershipTransfer
		{
			get
			{
				return this.networkView.ownershipTransfer;
			}
		}
		
		public bool isMine
		{
			get
			{
				return this.networkView.isMine;
			}
		}

		public Component observed
		{
			get
        	{
				return this.networkView.observed;
        	}
			
			set
			{
				// Assigning this changes which component the PhotonView observes for state
				// synchronization.
				this.networkView.observed = value;
			}
		}
	}
}
