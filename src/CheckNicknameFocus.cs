/*
 * When the nickname field loses focus, asks the multiplayer panel to fix an empty nickname.
 */
using UnityEngine;

public class CheckNicknameFocus : MonoBehaviour {

	public MultiplayerPanel multiplayerPanel;

	void OnSelect(bool selected)
	{
		if(!selected){
			multiplayerPanel.CheckNicknameIsEmptyAndFix();
		}
	}
}
