/*
 * Fades a car body between shadow, normal and lamp brightness through the _LightIntensity material
 * property. Each frame, Update reads the current value, LaunchRay chooses a target from two
 * physics casts, and InterpolateCarLight eases toward that target at a rate that grows with
 * forward speed and writes the result back.
 */
using UnityEngine;

public class CarLightRay : MonoBehaviour {


	public float onShadowValue = 0.3f;
	public float onLampValue = 1.4f;
	public float referenceLightValue = 1.0f;
	
	public Transform rayOrigin;
	public float rayDistance;
	public float lampStartOffset = -5.0f;
	public float lampRayDistance = 5.0f;
	public LayerMask layerMask;
	public LayerMask lampsLayerMask;

	float objetiveLightValue = 1.0f;
	float speedInterpolation = 3.0f;
	float lightValue = 1.0f;
	float speedInterpolationMin = 0.1f;
	float speedInterpolationMax = 0.33f;

	const float LIGHT_INTERPOLATION_OFFSET = 0.05f;

	float MinSpeedMS = 0.277778f;
	float MaxSpeedMS = 33.3333f;

	Light light;

	CarVisuals carVisuals;

	bool darkenCar;
	bool lightCar;
	float interpolationParam;
	bool underLampLight;

	public enum CarLightState
	{
		light,	
		shadow = 0
	}
	CarLightState LightState;

	void Start ()
	{
		// The layer lookup is not allowed in a field initializer; the linecast needs a mask.
		lampsLayerMask = 1 << LayerMask.NameToLayer("LampLight");
		objetiveLightValue = referenceLightValue;
		light = (Light)GameObject.FindObjectOfType(typeof(Light));
		carVisuals = GetComponentInParent<CarVisuals>();
	}
	
	void Update ()
	{	
		lightValue = carVisuals.Body.renderer.material.GetFloat("_LightIntensity");
		
		//Ray With To the light
		LaunchRay();
		
		//Interpolate Value
		InterpolateCarLight(Time.deltaTime);
	}
	
	
	void InterpolateCarLight(float deltaTime)
	{
		float speed = Vector3.Dot(GetComponentInParent<CarControl>().rigidbody.velocity, GetComponentInParent<CarControl>().transform.forward);
		
		float speedInterpolationResult = speedInterpolationMax;
		
		
		// Between 0.5 and MaxSpeedMS the rate scales linearly with speed: 16.67 gives 0.5 × 0.33 ≈
		// 0.165. Reversing or speeds below 0.5 use the minimum rate. Exactly 0.5, or MaxSpeedMS
		// and above, keeps the maximum rate.
		if(speed < MaxSpeedMS && speed > 0.5f)
		{
			speedInterpolationResult = Mathf.Abs(speed / MaxSpeedMS) * speedInterpolationMax;
		}
		else 
		if(speed < 0.5f)
		{
			speedInterpolationResult = speedInterpolationMin;
		}
		
		
		// The smooth time is deltaTime divided by the rate, so a higher rate fades faster: at 0.02
		// s per frame, a rate of 0.33 gives about 0.06 s.
		lightValue = Mathf.SmoothDamp(lightValue, objetiveLightValue, ref interpolationParam, Time.deltaTime/speedInterpolationResult);
		carVisuals.Body.renderer.material.SetFloat("_LightIntensity", lightValue);
		
		
		if(lightValue <= onShadowValue)
		{
			LightState = CarLightState.light;	
		}
		else
		if(lightValue >= referenceLightValue)
		{
			LightState = CarLightState.light;	
		}
	}
	
	
	void LaunchRay()
	{
		Ray ray = new Ray(rayOrigin.transform.position, -light.transform.forward);
		RaycastHit hit;
		
		Debug.DrawRay(ray.origin, -light.transform.forward*rayDistance, Color.blue);
		
		Debug.DrawLine(rayOrigin.transform.position + Vector3.up*lampStartOffset,
		               rayOrigin.transform.position + Vector3.up*lampRayDistance, Color.green);
			
		// Checks for lamp volumes first, along a vertical segment through rayOrigin, so being
		// under a lamp takes priority over shadow.
		if(Physics.Linecast( rayOrigin.transform.position + Vector3.up*lampStartOffset,
			                 rayOrigin.transform.position + Vector3.up*lampRayDistance , lampsLayerMask) )
		{
			if(objetiveLightValue <= onLampValue)
			{
				 objetiveLightValue = onLampValue;
			}
		}
		else
		if( Physics.Raycast(ray, out hit, rayDistance, layerMask) )
		{
			if(objetiveLightValue >= referenceLightValue)
			{
				 objetiveLightValue = onShadowValue;
			}
		}	
		else
		if(  objetiveLightValue <= onShadowValue || objetiveLightValue >= onLampValue )
		{
			objetiveLightValue = referenceLightValue;
		}
		
	}
}
