using UnityEngine;

/// <summary>
/// On each car button of a pack in the store: the car it stands for; a click shows that car.
/// </summary>
public class GUICarId : MonoBehaviour
{
	public int carId;

	public void OnClick()
	{
		Manager.Instance.guiStoreLogic.PutCarSpinner(carId);
	}
}
