using UnityEngine;

/// <summary>
/// The device's back key in the game runs this button's current function.
/// </summary>
public class BackButtonGame : GUIGameButton
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnClick();
		}
	}
}
