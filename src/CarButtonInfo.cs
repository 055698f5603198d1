using UnityEngine;

/// <summary>
/// On each car button of the garage: the car's position in Manager.carsInfoPrefabs and its
/// new-car badge.
/// </summary>
public class CarButtonInfo : MonoBehaviour
{
	public int arrayPos;
	public GameObject newCarUnlocked;
}
