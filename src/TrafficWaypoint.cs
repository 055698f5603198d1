using UnityEngine;

/// <summary>
/// A point of a traffic lane. way_next and way_before are its neighbours; current says which way
/// the lane runs here ("next" or "before"), and stop makes cars coming the other way stop. When the
/// player comes near, InstantiateCar places a car from the pool on this point.
/// </summary>
public class TrafficWaypoint : MonoBehaviour
{
	public Transform way_next;
	public Transform way_before;
	public string current = "next";
	public bool stop;
	public bool onlyOneWay;

	/// <summary>
	/// At most one car waits on a point at a time.
	/// </summary>
	public void InstantiateCar()
	{
		AIContoller pool = Object.FindObjectOfType(typeof(AIContoller)) as AIContoller;
		Transform target = current == "before" ? way_before : way_next;
		if (pool == null || pool.numCars >= pool.maxCars || target == null || Physics.OverlapSphere(transform.position, 2f, LayerMask.GetMask(Manager.LAYER_TRAFFIC)).Length > 0)
		{
			return;
		}
		GameObject car = pool.GetCarForActiveTraffic();
		if (car == null)
		{
			return;
		}
		car.transform.position = transform.position;
		car.transform.LookAt(target);
		CarController controller = car.GetComponent<CarController>();
		controller.carMode = CarMode.AICar;
		controller.currentPoint = transform;
		controller.next_point = target;
		controller.myStatue = current;
		controller.randomStart = current == "before" ? 1 : 2;
		NGUITools.SetActive(car, true);
	}
}
