/*
 * Holds the door's NGUI root so other objects can reach it through this component.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class DoorReference : MonoBehaviour
{
	public UIRoot doorRoot;
}
