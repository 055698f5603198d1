/*
 * Component that holds one of the three byte slices DepotInfo writes and later rejoins.
 */
using UnityEngine;

public class CarMixer : MonoBehaviour 
{
	public byte[] carName;

}
