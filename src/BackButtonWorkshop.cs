using UnityEngine;

/// <summary>
/// The device's back key in the workshop runs this button's function.
/// </summary>
public class BackButtonWorkshop : GUIWorkshopButton
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnClick();
		}
	}
}
