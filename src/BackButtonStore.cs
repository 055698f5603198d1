using UnityEngine;

/// <summary>
/// The device's back key on the store screen runs this button's current function.
/// </summary>
public class BackButtonStore : GUIStoreButton
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnClick();
		}
	}
}
