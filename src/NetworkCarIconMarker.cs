/*
 * Puts a colored UI icon above a remote car. Initialize spawns the PlayerIconMarker resource under
 * ui3DRoot and returns it at once, and a coroutine finishes the setup a frame later. The icon is
 * destroyed with this component, or at once outside multiplayer.
 */
using UnityEngine;
using System.Collections;

using GaldaRa.Network.Minigames;

public class NetworkCarIconMarker : GaldaRa.Network.NetworkBehaviour
{
	//PLAYER ICON MARKER VARIABLES
	GameObject iconMarker;
	UIFollowTarget followTarget;
	public float offset = 0.5f;
	
	void OnEnable()
	{
		if(Manager.Instance.gameMode != Manager.GameMode.Multiplayer)
		{
			if(iconMarker)
				Destroy(iconMarker);
			Destroy(this);
		}
	}
	
	public GameObject Initialize(Color color)
	{
		GameObject uiRoot = Manager.Instance.guiGameLogic.ui3DRoot;
		GameObject prefab = Resources.Load("PlayerIconMarker") as GameObject;
		iconMarker = NGUITools.AddChild(uiRoot, prefab);
		
		// Until WaitAndInitialize runs, the returned marker has no target, name or color.
		StartCoroutine("WaitAndInitialize",color);
		
		return iconMarker;
	}
	
	IEnumerator WaitAndInitialize(Color color)
	{
		yield return 0;
		
		GameObject uiRoot = Manager.Instance.guiGameLogic.ui3DRoot;
		
		NetworkPlayer player = new NetworkPlayer(this.networkView.owner);
		
		//Name indicator
		iconMarker.name = "PlayerIconMarker " + player.name;
		followTarget = iconMarker.GetComponent<UIFollowTarget>();
		
		GameObject target = new GameObject("Icon Marker Reference");
		// The anchor sits 2 + offset units along the car's up axis, 2.5 by default, and is
		// parented to the car so it moves with it.
		target.transform.position = transform.position + (transform.up*(2+offset));
		target.transform.rotation = transform.rotation;
		target.transform.SetParent(transform);
		
		followTarget.SetTarget(target.transform);
		followTarget.uiCamera = uiRoot.GetComponentInChildren<Camera>();
		// Alpha is forced to 1, so a half-transparent player color shows as opaque.
		color.a = 1f;
		followTarget.widget.color = color;
		followTarget.disableIfInvisible = true;
	}

	void OnDestroy()
	{
		Destroy(iconMarker);
	}
}
