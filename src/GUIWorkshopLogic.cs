using UnityEngine;

/// <summary>
/// The workshop scene: the current car is shown on carPosition with its stored paint, the player
/// tries colours on it, SaveColor stores the chosen one for that car and BackToDriving returns to
/// the game, which puts the car back at the workshop's door.
/// </summary>
public class GUIWorkshopLogic : GUILogic
{
	public Transform carPosition;
	public Color[] colors;

	[HideInInspector]
	public GameObject currentCar;
	[HideInInspector]
	public Color selectedColor;

	private InfoCar infoCar;

	protected override void OnEnable()
	{
		base.OnEnable();
		MySingleton<Manager>.Instance.guiWorkshopLogic = this;
	}

	void Start()
	{
		Manager manager = MySingleton<Manager>.Instance;
		InfoCar info = manager.carsInfoPrefabs[manager.GetIndexArrayPosFromId(manager.indexCurrentCar)];
		currentCar = Instantiate(Resources.Load(info.idName) as GameObject) as GameObject;
		if (carPosition != null)
		{
			currentCar.transform.position = carPosition.position;
			currentCar.transform.rotation = carPosition.rotation;
		}
		infoCar = currentCar.AddMissingComponent<InfoCar>();
		infoCar.Initialize(info);
		selectedColor = SettingsManager.GetCarColor(info.id, info.defaultColor);
	}

	/// <summary>
	/// Tries a colour of the palette on the car.
	/// </summary>
	public void SelectColor(int index)
	{
		selectedColor = colors[index];
		currentCar.GetComponent<CarVisuals>().SetCarColor(selectedColor);
	}

	public void SaveColor()
	{
		if (infoCar.paintable)
		{
			SettingsManager.SetCarColor(infoCar.id, selectedColor);
		}
	}

	public void BackToDriving()
	{
		MySingleton<Manager>.Instance.returningFromWorkshop = true;
		Application.LoadLevel(Manager.SCENE_GAME);
	}
}
