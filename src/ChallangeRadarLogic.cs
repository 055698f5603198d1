using UnityEngine;

/// <summary>
/// One speed camera on a radar track. When the car passes, it records the speed and hands the
/// target role to the next camera, or to the final checkpoint.
/// </summary>
public class ChallangeRadarLogic : MonoBehaviour
{

    /// <summary>
    /// The radar manager.
    /// </summary>
    public RadarManager radarManager;

    /// <summary>
    /// The active camera.
    /// </summary>
    public Camera activeCamera;

    /// <summary>
    /// The index.
    /// </summary>
    public int index;

    /// <summary>
    /// The last speed this radar got.
    /// </summary>
    public float lastSpeedMPS;

    /// <summary>
    /// The aura.
    /// </summary>
    public GameObject aura;

    /// <summary>
    /// The target.
    /// </summary>
    public Transform target;

    /// <summary>
    /// The GUI challange.
    /// </summary>
    private GUIChallangeMode guiChallange;


    /// <summary>
    /// Whether a pass can be handled now.
    /// </summary>
    private bool ready = true;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() 
	{
		// The shared radar manager is taken from the GUI here, which overrides any value set in
		// the Inspector.
		guiChallange = Manager.Instance.guiChallangeModeLogic;
		radarManager = guiChallange.radarManager;

	}

    /// <summary>
    /// Saves the scores.
    /// </summary>
    /// <param name="index">Index.</param>
    public void SaveScores(int index)
    {
        RadarFlash();

        // The speed is stored in m/s internally and converted back to the chosen display units
        // only for the labels.
        this.lastSpeedMPS = Converter.CurrentUnitsToMetersPerSecond(Manager.Instance.gameLogic.GetSpeed());
        radarManager.lastSpeedCheckedMPS = this.lastSpeedMPS;

        guiChallange.radarScoresMPS[index] = this.lastSpeedMPS;
        // The total speed is a running sum over all cameras passed so far.
        guiChallange.radarTotalSpeedMPS += this.lastSpeedMPS;

        guiChallange.lbTotalSpeed.text = Converter.MSToCurrentUnits(guiChallange.radarTotalSpeedMPS, true);
        guiChallange.lbLastSpeed.text = Converter.MSToCurrentUnits(this.lastSpeedMPS, true);
        guiChallange.lbRadar.text = "RADAR " + (index + 1).ToString();
    }

    /// <summary>
    /// Radars the flash.
    /// </summary>
    void RadarFlash()
    {
		TweenAlpha tween = guiChallange.spFlash.GetComponent<TweenAlpha>();
		// The tween is reset before it plays, so the flash restarts even when a previous flash is
		// still fading.
		tween.ResetToBeginning();
		tween.PlayForward();

		guiChallange.audioFlash.ignoreListenerVolume = true;
		guiChallange.audioFlash.Play ();
    }

    /// <summary>
    /// Points the next radar.
    /// </summary>
    /// <param name="index">Index.</param>
    void PointNextRadar(int index)
    {
        // Cameras are activated in array order. After the last one, the final checkpoint becomes
        // the target.
        if (index < radarManager.radars.Length - 1)
        {
            radarManager.nextRadar = radarManager.radars[index + 1].target;
            radarManager.radars[index + 1].aura.SetActive(true);
            radarManager.radars[index + 1].GetComponent<Collider>().enabled = true;
        }
        else
        {
            radarManager.nextRadar = radarManager.lastCheckpoint;
            radarManager.lastCheckpoint.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="col">Col.</param>
    void OnTriggerEnter(Collider col)
    {
        // The ready flag blocks re-entry while this trigger is being handled.
        if (ready) 
		{
            // Only colliders tagged "Car" count.
            if (col.tag == "Car") 
			{
                ready = false;

                SaveScores(index);
                PointNextRadar(index);

                // The collider is disabled after the first pass, so each camera records the speed
                // only once.
                this.aura.SetActive(false);
                this.gameObject.GetComponent<Collider>().enabled = false;

                ready = true;
            }
        }
    }
}
