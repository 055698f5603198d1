/*
 * Holds the key string that DepotInfo reads for encryption and decryption, kept as an
 * ObscuredString.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TruckInfo : MonoBehaviour 
{
	public ObscuredString truckName;
	
}
