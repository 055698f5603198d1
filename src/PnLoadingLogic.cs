/*
 * While this loading panel is enabled, the scene's "UI Root" object is deactivated and remembered,
 * and disabling the panel reactivates it. Start hands the loading sprite to the Manager singleton.
 */
using UnityEngine;

public class PnLoadingLogic : MonoBehaviour {

	private const string UI_ROOT_NAME_GAME_OBJECT = "UI Root";
	public UISprite spLoading;
	private GameObject currentUIRootDisabled;

	void OnEnable()
	{
		currentUIRootDisabled = GameObject.Find (UI_ROOT_NAME_GAME_OBJECT);
		// A missing UI Root is only reported outside the loading scene.
		if(currentUIRootDisabled == null && Application.loadedLevel != Manager.SCENE_LOADING)
		{
			Debug.LogError("Revisar que el UI Root de la escena se llama como indica la constante UI_ROOT_NAME_GAME_OBJECT");
		}
		if(currentUIRootDisabled != null)
		{
			NGUITools.SetActive(currentUIRootDisabled, false);
		}
	}

	void OnDisable()
	{
		if(currentUIRootDisabled != null)
		{
			NGUITools.SetActive(currentUIRootDisabled, true);
		}
		currentUIRootDisabled = null;
	}

	// Use this for initialization
	void Start () {
		Manager.Instance.spLoading = spLoading;
	}
	
	
}
