/*
 * Shows or hides a light object, and its optional cone, in step with RealTimeLight's lightsOn
 * state. The light is kept in a static field and found once for all instances. On Start each
 * instance subscribes SwitchLight to OnLightChange and unsubscribes when destroyed. Without a
 * RealTimeLight, the object is simply deactivated.
 */
using UnityEngine;

public class LightsControl : MonoBehaviour
{
	public static RealTimeLight light;

	public GameObject LightCone;

	private void Start()
	{
		if (!light)
		{
			light = Object.FindObjectOfType<RealTimeLight>();
		}
		if (light)
		{
			light.OnLightChange += SwitchLight;
			gameObject.SetActive(light.lightsOn);
			if (LightCone != null)
			{
				LightCone.SetActive(light.lightsOn);
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Uses isDay instead of lightsOn, so the object is shown exactly when it is not day.
	/// </summary>
	public void ForceUpdate()
	{
		gameObject.SetActive(!light.isDay);
	}

	private void SwitchLight(bool onOff)
	{
		gameObject.SetActive(onOff);
		if (LightCone != null)
		{
			LightCone.SetActive(onOff);
		}
	}

	private void OnDestroy()
	{
		if (Manager.Instance != null && light != null)
		{
			light.OnLightChange -= SwitchLight;
		}
	}
}
