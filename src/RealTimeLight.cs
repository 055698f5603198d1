/*
 * Runs a day/night cycle for the attached Light. A schedule in LateUpdate alternates day and night
 * phases, and each swap starts a transition in which the value time moves between 0 (day) and 1
 * (night). During a transition ChangeLight blends the light and ambient colour from that value,
 * and SetDayNight pushes it to every listed material. Partway through, shadows toggle and dusk or
 * dawn events fire. Challenge start and end freeze or resume the cycle.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 
/// This script handles directional lights turning from "day" to "night".
/// 
/// This script controls the "_DayNight" float for all materials in the "allDNMaterials" list.
/// 
/// </summary>

public class RealTimeLight : MonoBehaviour {

	[HideInInspector]
	public static bool timeAdvancing = false;
	public bool carShadowActive{
		get{
			return enableShadows;
		}
	}

	private const float dayDuration = 30f;
	
	// Transforms for immediate setting and returning to start position of day/night cycle
	public Transform sunLightTransform;
	public Transform moonLightTransform;
		
	public Color ambientLightColorDay = new Color( .361f, .367f, .41f );
	public Color sunLightColor = new Color( 1, .99f, .87f);
	public float sunLightIntensity = 1f;
	public Color ambientLightColorNight = new Color( .16f, .18f, .22f );
	public Color moonLightColor = new Color( .64f, .63f, .75f );
	public float moonlightIntensity = 0.50f;
	public Color currentColor;

	private Light myLight;
	
	private float myTime;

	public bool lightsOn = false;
	private float lerpDuration = 0.002f;

	private int timeMultiplier = 1;
	public bool isDay = true;		

	public bool enableShadows = true;
	[UnityEngine.Range(0.1f,0.99f)]
	public float dayTimePercentage = 0.50f;
	public float dayDurationInSeconds = 60f;
	
	[UnityEngine.Range(0f,100f)]
	public float dayNightTimeTransitionPercentage = 15f;

	[UnityEngine.Range(0f,100f)]
	public float DawnShadowStart = 15f;
	[UnityEngine.Range(0f,100f)]
	public float DuskShadowStop = 15f;

	private bool DuskTimeEventSent = false;
	private bool DawnTimeEventSent = false;

	private bool DayNightCicleEnabled = true;

	public List<Material> allDNMaterials ;
   
	//Constant materials for the scene.
	public Material[] fixedMaterials ;

	public delegate void LightsChangeDelegate(bool isOn);
	
	public event LightsChangeDelegate OnLightChange;

	public delegate void DuskTimeDelegate(bool isOn);
	
	public event DuskTimeDelegate OnDuskTime;

	public delegate void DawnTimeDelegate(bool isOn);
	
	public event DawnTimeDelegate OnDawnTime;


	[HideInInspector]public float time = 0;
	public bool isFreezed = false;	
	private float dayNightTransitionDuration;
	private float dayNightTransitionDurationClock;
	private float DawnShadowTime;
	private float DuskShadowTime;

	// Use this for initialization
	void Start () 
	{
		Challange.OnChallengeStarted += ChallengeStarted;

		dayNightTransitionDurationClock = 0f;
		// With the defaults (60 s, 15%) a transition lasts 60 / 2 * 15 / 100 = 4.5 s, and both
		// shadow thresholds fall 0.675 s into it.
		dayNightTransitionDuration = dayDurationInSeconds / 2f * dayNightTimeTransitionPercentage / 100f;
		DawnShadowTime = dayNightTransitionDuration * DawnShadowStart / 100f;
		DuskShadowTime = dayNightTransitionDuration * DuskShadowStop / 100f;

		// Rate per second at which time moves, so a full 0 to 1 run takes
		// dayNightTransitionDuration: 1 / 4.5 ≈ 0.222.
		lerpDuration = 1f / dayNightTransitionDuration;
		
		myLight = GetComponent<Light>();
		
		AddFixedMaterials();

		SetDayNight(0);

		if(SettingsManager.GetStarterPackBoughtOrEnded()){
			// Once the starter pack is bought or ended, the first day is cut to a random 40% to
			// 100% of its normal length.
			timeUntilNextSwap = Time.time + dayDurationInSeconds*dayTimePercentage*UnityEngine.Random.Range(0.4f, 1f);
		}else{
			timeUntilNextSwap = Time.time + dayDurationInSeconds*dayTimePercentage;
		}

		SwapLights();
	}

	void OnDestroy(){
		Challange.OnChallengeStarted -= ChallengeStarted;
	}

	void SwapLights()
	{
		if(DayNightCicleEnabled)
		{	
			if(!isDay)
			{
				lightsOn = false;
				currentColor = moonLightColor;
			}else
			{
				lightsOn = true;
				currentColor = sunLightColor;
			}
			
			AddFixedMaterials();

			TimeAdvance();
		}
		
	}


	private float timeUntilNextSwap;

	// Update is called once per frame
	void LateUpdate () 
	{
		// While frozen, the light is re-applied from the current time each frame, but neither the
		// transition nor the swap schedule moves.
		if(isFreezed)
		{
			ChangeLight();
			return;	
		}

		if(timeAdvancing && DayNightCicleEnabled)
		{
			ChangeLight();
			
			TimeForward(Time.deltaTime);
		}

		//Evaluo si toca cambiar de dia a noche. En relacion al tiempo estimado.
		if( Time.time >= timeUntilNextSwap){

			// The next swap waits for the length of the phase being entered: with 60 s and 0.5
			// each phase lasts 30 s, while 0.7 gives 18 s of night and 42 s of day.
			float newTimeDuration;
			if(isDay)
			{
				newTimeDuration = dayDurationInSeconds*(1-dayTimePercentage);
				timeUntilNextSwap = Time.time + newTimeDuration;
			}else{
				newTimeDuration = dayDurationInSeconds*dayTimePercentage;
				timeUntilNextSwap = Time.time + newTimeDuration;
			}
			SwapLights();
		}

	}


	private void ChangeLight()
	{
		myTime = time;
		
		// A time of 0 gives pure sun values and 1 pure moon values, with the rotation slerped
		// between the two reference transforms.
		currentColor = Color.Lerp(sunLightColor, moonLightColor, myTime);

		myLight.color = currentColor;

		myLight.intensity = Mathf.Lerp(sunLightIntensity, moonlightIntensity, myTime);

		myLight.transform.rotation = Quaternion.Slerp(sunLightTransform.rotation, moonLightTransform.rotation, myTime);
		
		RenderSettings.ambientLight = Color.Lerp(ambientLightColorDay, ambientLightColorNight, myTime);
	}

	[HideInInspector]public void TimeAdvance()
	{	
		timeAdvancing = true;

		if(isDay)
		{
			if(OnLightChange != null)
				OnLightChange(true);
			timeMultiplier = 1;
		}else
		{
			if(OnLightChange != null)
				OnLightChange(false);
			timeMultiplier = -1;
		}

		timeAdvancing = true;
	}
	
	public void TimeForward(float deltaTime)
	{
		if(timeAdvancing){

			// Counts seconds since the transition began; the Sent flags limit each dawn or dusk
			// event to one call per transition.
			dayNightTransitionDurationClock += deltaTime;

			//Reseteo el clock de cambio de dia a noche cdo ha llegado el tiempo de hacer el cambio
			if(dayNightTransitionDurationClock >= dayNightTransitionDuration)
			{
				dayNightTransitionDurationClock = 0;
				DuskTimeEventSent = false;
				DawnTimeEventSent = false;

			//Evaluo para los cambios de enciende luces a apaga luces
			}else{
				if(dayNightTransitionDurationClock >= DawnShadowTime && !isDay)
				{
					enableShadows = true;
					if(OnDawnTime != null && !DawnTimeEventSent)
						{
							OnDawnTime(true);
							DawnTimeEventSent = true;
						}
				}
				
				if(dayNightTransitionDurationClock >= DuskShadowTime && isDay)
				{
					enableShadows = false;
					if(OnDuskTime != null && !DuskTimeEventSent)
						{
							OnDuskTime(true);
							DuskTimeEventSent = true;
						}
				}
			}

			
			if(isDay)
			{
				// At the 0.222 rate, a 0.02 s frame moves time by about 0.0044 in the multiplier's
				// direction; the clamp keeps it in 0 to 1 so the end checks below fire.
				time = Mathf.Clamp(time + lerpDuration * deltaTime* timeMultiplier, 0 , 1);
			}else{
				time = Mathf.Clamp(time + lerpDuration * deltaTime* timeMultiplier, 0 , 1);
			}
						
			SetDayNight(time);
			
			// Reaching an end stops the transition, records the new phase and clears the clock and
			// event flags for the next one.
			if(time >= 1)
			{
				time = 1;
				timeAdvancing = false;
				
				timeAdvancing = false;
				isDay = false;
				
				dayNightTransitionDurationClock = 0;
				DuskTimeEventSent = false;
				DawnTimeEventSent = false;

				// To force all CARS to swich LIGHTS if necesary
				Manager.Instance.gameLogic.ForceSwitchCarLights();
				
			}else if(time <= 0)
			{			
				time = 0;
				timeAdvancing = false;

				timeAdvancing = false;
				isDay = true;

				dayNightTransitionDurationClock = 0;
				DuskTimeEventSent = false;
				DawnTimeEventSent = false;

			}
		}
	}

	public void AddFixedMaterials(){
		if(fixedMaterials != null){
			foreach (Material fixedMat in fixedMaterials) {
				// The Contains check keeps each material once, so repeated calls from Start and
				// SwapLights don't grow the list.
				if(!allDNMaterials.Contains(fixedMat)){
					allDNMaterials.Add(fixedMat);
				}
						}
		}
	}

	public void AddDNMaterials(List<Material> sceneMaterials, List<Material> commonMaterials){

		foreach (Material existingMat in sceneMaterials) {
				if(!allDNMaterials.Contains(existingMat)){
					allDNMaterials.Add(existingMat);
				}
		}
		
		foreach (Material commonExistingMat in commonMaterials) {
			if(!allDNMaterials.Contains(commonExistingMat)){
				allDNMaterials.Add(commonExistingMat);
			}
		}
	}
	
	public void RemoveDNMaterials(List<Material> sceneMaterials){
		
		foreach (Material removeMat in sceneMaterials) {
			if(allDNMaterials.Contains(removeMat)){
				allDNMaterials.Remove(removeMat);
	}
		}
}

	public void SetDayNight(float time)
	{
		for (int i = 0; i < allDNMaterials.Count; i++)
		{
			// Destroyed or null materials test false through Unity's object comparison and are
			// skipped.
			if(allDNMaterials[i])
			{
				allDNMaterials[i].SetFloat("_DayNight", time);
			}
		}
	}

	public void FreezeDayNightCicle(bool active)
	{
		// Freezing forces full day and tells listeners the lights are off; unfreezing only
		// re-enables the cycle and resets to day, leaving the swap schedule unchanged.
		if(active)
		{
			DayNightCicleEnabled = false;
			time = 0;
			SetDayNight(time);
			ChangeLight();
			timeAdvancing = false;
			isDay = true;
			lightsOn = false;
			if(OnLightChange != null)
				OnLightChange(false);
		}else{
			DayNightCicleEnabled = true;
			time = 0;
			SetDayNight(time);
			isDay = true;
		}
	}
	
	private void ChallengeStarted(bool active)
	{
		if(active){
			FreezeDayNightCicle(true);
		}else{
			FreezeDayNightCicle(false);
		}			
	}
}
