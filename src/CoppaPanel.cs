/*
 * Consent panel. Accepting stores the shown flag in obscured prefs, starts the starter pack,
 * services and ads, logs the request, and removes the panel. Declining quits the app, and two
 * buttons open the policy and terms pages.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CoppaPanel : MonoBehaviour
{
	public UIWidget widget;
	
	private void Awake()
	{
		
	}

	public void Accept() {
		ObscuredPrefs.SetBool(Manager.COPPA_ALREADY_SHOWED, true);
		Manager.Instance.guiMenuLogic.InitStarterPackAndServices();
		Manager.Instance.ads.Init();
		ManagerAnalytics.instance.CoppaRequest();
		Destroy(gameObject);
	}
	
	public void ExitApp() {
		Application.Quit();
	}
	
	public void OpenPolicy() {
		Application.OpenURL("http://galdara.example/privacy/");
	}
	
	public void OpenTerms() {
		Application.OpenURL("http://galdara.example/terms/");
	}
}
