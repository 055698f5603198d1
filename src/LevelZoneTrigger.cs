/*
 * A trigger volume placed as a child of a LevelZone. It forwards enter and exit events to its
 * parent along with its mode. On exiting an unload trigger of a big zone, it trims the global
 * lightmap list before the parent handles the exit. In the editor it draws its unit cube as a
 * gizmo.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelZoneTrigger : MonoBehaviour
{
	public enum TriggerMode
	{
		None,
		TriggerForLoad,
		TriggerForUnload,
		TriggerLimitLoadingZone
	}

	/// <summary>
	/// Number of leading lightmap entries kept when a big zone's unload trigger is exited.
	/// </summary>
	private const int MAX_SIZE_LIGHTMAPSTEMP = 3;

	public bool wiredgizmo;

	public Texture2D[] lastLightmaps;

	public TriggerMode triggerMode;

	private Color color = Color.cyan;

	public bool isTriggerForLoad
	{
		get
		{
			return triggerMode == TriggerMode.TriggerForLoad;
		}
	}

	public bool isTriggerForUnload
	{
		get
		{
			return triggerMode == TriggerMode.TriggerForUnload;
		}
	}

	public bool isTriggerForLimitLoadingZone
	{
		get
		{
			return triggerMode == TriggerMode.TriggerLimitLoadingZone;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		transform.parent.GetComponent<LevelZone>().ProcessTriggerEvent(this, other, true);
	}

	private void OnTriggerExit(Collider other)
	{
		LevelZone levelZone = transform.parent.GetComponent<LevelZone>();
		if (isTriggerForUnload && levelZone.isBigZone)
		{
			List<LightmapData> keptLightmaps = new List<LightmapData>();
			// Copies at most the first three entries. For example, 5 lightmaps become the first 3,
			// while 2 stay as they are.
			for (int i = 0; i < MAX_SIZE_LIGHTMAPSTEMP; i++)
			{
				if (i >= LightmapSettings.lightmaps.Length)
				{
					break;
				}
				keptLightmaps.Add(LightmapSettings.lightmaps[i]);
			}
			LightmapSettings.lightmaps = keptLightmaps.ToArray();
		}
		transform.parent.GetComponent<LevelZone>().ProcessTriggerEvent(this, other, false);
	}

	private void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
		// color is never reset, so once the mode has been TriggerForUnload the gizmo stays red.
		if (triggerMode == TriggerMode.TriggerForUnload)
		{
			color = Color.red;
		}
		Gizmos.color = color;
		if (wiredgizmo)
		{
			Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
		}
		else
		{
			Gizmos.DrawCube(Vector3.zero, Vector3.one);
		}
	}
}
