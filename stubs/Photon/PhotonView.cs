// Stand-in for Photon PUN classic (multiplayer): PhotonView, a networked object's id and owner; RPC calls the [RPC] method on the view's components. Not the real library; see README.
using System;
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	int id;
	public int ownerId;
	public int group;
	public object[] instantiationData;
	public ViewSynchronization synchronization = ViewSynchronization.UnreliableOnChange;
	public OwnershipOption ownershipTransfer = OwnershipOption.Fixed;
	public Component observed;

	/// <summary>Setting the id also sets the owner: the actor number is the id's thousands.</summary>
	public int viewID
	{
		get { return id; }
		set
		{
			id = value;
			ownerId = value / PhotonNetwork.MAX_VIEW_IDS;
		}
	}

	public bool isSceneView { get { return ownerId == 0; } }

	public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }

	public bool isMine
	{
		get
		{
			return PhotonNetwork.offlineMode
				|| ownerId == PhotonNetwork.player.ID
				|| (isSceneView && PhotonNetwork.isMasterClient);
		}
	}

	public void TransferOwnership(PhotonPlayer newOwner) { TransferOwnership(newOwner != null ? newOwner.ID : 0); }

	public void TransferOwnership(int newOwnerId) { ownerId = newOwnerId; }

	/// <summary>
	/// Calls the [RPC] method by name on this object's components, when the targets include this
	/// client; with no other client in this process, calls meant only for others go nowhere.
	/// </summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		bool local;
		switch (target)
		{
			case PhotonTargets.Others:
			case PhotonTargets.OthersBuffered:
				local = false;
				break;
			case PhotonTargets.MasterClient:
				local = PhotonNetwork.isMasterClient;
				break;
			default:
				local = true;
				break;
		}
		if (local) PhotonServer.ExecuteRpc(this, methodName, PhotonNetwork.player, parameters);
	}

	internal bool Invoke(string methodName, object[] parameters, PhotonMessageInfo info)
	{
		parameters = parameters ?? new object[0];
		bool found = false;
		foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
		{
			if (mb == null) continue;
			object[] args;
			MethodInfo m = FindRpc(mb.GetType(), methodName, parameters, info, out args);
			if (m == null) continue;
			found = true;
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		}
		if (!found) Debug.LogError("PhotonView with ID " + viewID + ": no [RPC] method " + methodName + " for these parameters");
		return found;
	}

	/// <summary>The most derived [RPC] method of that name whose parameters fit, with or without a trailing PhotonMessageInfo.</summary>
	static MethodInfo FindRpc(Type type, string methodName, object[] parameters, PhotonMessageInfo info, out object[] args)
	{
		args = null;
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != methodName || !m.IsDefined(typeof(RPC), true)) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == parameters.Length)
				{
					args = parameters;
					return m;
				}
				if (ps.Length == parameters.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo))
				{
					args = new object[ps.Length];
					Array.Copy(parameters, args, parameters.Length);
					args[parameters.Length] = info;
					return m;
				}
			}
		}
		return null;
	}
}
