using UnityEngine;

/// <summary>
/// A parking place: when the player comes near, a car from the traffic pool is left here, parked.
/// </summary>
public class SpawnCarParked : MonoBehaviour
{
	private GameObject parkedCar;

	public void InstantiateCar()
	{
		if (parkedCar != null && parkedCar.activeSelf)
		{
			return;
		}
		AIContoller pool = Object.FindObjectOfType(typeof(AIContoller)) as AIContoller;
		parkedCar = pool != null ? pool.GetCarForActiveTraffic() : null;
		if (parkedCar == null)
		{
			return;
		}
		parkedCar.transform.position = transform.position;
		parkedCar.transform.rotation = transform.rotation;
		CarController controller = parkedCar.GetComponent<CarController>();
		controller.carMode = CarMode.Empty;
		controller.carParked = true;
		controller.next_point = null;
		NGUITools.SetActive(parkedCar, true);
	}
}
