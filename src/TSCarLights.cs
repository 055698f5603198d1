/*
 * Mirrors a shared RealTimeLight's on/off state onto optional front and back light objects. The
 * first Start finds the light for a static field that later instances reuse, applies its state and
 * subscribes; OnDestroy unsubscribes while Manager.Instance exists.
 */
using UnityEngine;

public class TSCarLights : MonoBehaviour {
	public static RealTimeLight light;
	
	public GameObject FrontLights; 
	public GameObject BackLights; 
	// Use this for initialization
	void Start () {
		if(!light)
			light = FindObjectOfType<RealTimeLight>();
		
		light.OnLightChange += SwitchLight;
		
		if(FrontLights != null)
			FrontLights.SetActive(light.lightsOn);
		if(BackLights != null)
			BackLights.SetActive(light.lightsOn);
	}

	public void ForceUpdate()
	{
	}

	void SwitchLight(bool onOff)
	{
		if(FrontLights != null)
			FrontLights.SetActive(onOff);
		if(BackLights != null)
			BackLights.SetActive(onOff);
	}

	void OnDestroy()
	{
		if(Manager.Instance != null)
			light.OnLightChange -= SwitchLight;
	}
}
