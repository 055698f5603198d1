/*
 * When enabled, registers itself with the challenge GUI logic and sets nextRadar to the first
 * radar's target. The radars array must be non-empty.
 */
using UnityEngine;

public class RadarManager : MonoBehaviour 
{
    public ChallangeRadarLogic[] radars;
    public Transform nextRadar;
    public Transform lastCheckpoint;
    public float lastSpeedCheckedMPS;   

	void OnEnable () 
    {
        Manager.Instance.guiChallangeModeLogic.radarManager = this; 
        nextRadar = radars[0].target;
	}
}
