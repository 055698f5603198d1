/*
 * Runs the NGUI side of a Facebook screenshot-sharing flow around facebookScreenshot.
 * ScreenshotMode swaps the current camera for the screenshot camera and initializes it.
 * TakeScreenshot leads to a preview, and SubmitScreenshot feeds the image with inMessage's text
 * plus callbacks for the sending, sent, failed and timed-out states. Cancelling or finalizing
 * restores the original camera. The panel-changing methods hide every panel before showing one,
 * and guiExtension's back button is set to match each stage, with _lastCamera and the timeout flag
 * shared across these calls.
 */
using UnityEngine;
using GaldaRa.SocialPlugin;

public class GUIFacebookScreenshotMode : MonoBehaviour
{
	private static GUIFacebookScreenshotMode instance;
	
    [SerializeField]
    UIPanel pnScreenshotMode;
    [SerializeField]
    UIPanel pnScreenshotSending;
    [SerializeField]
    UIPanel pnScreenshotSuccess;
    [SerializeField]
    UIPanel pnScreenshotFailed;

    [SerializeField]
    public FacebookScreenshotMode facebookScreenshot;

    [SerializeField]
    UIButton btScreenshot;

    [SerializeField]
    UIButton btTakeScreenshot;

    [SerializeField]
    UIPanel pnScreenshotDecorators;
    [SerializeField]
    UIButton btResolverOnFBKMinimize;
    [SerializeField]
    UIPanel pnScreenshotPreview;
    [SerializeField]
    UIInput inMessage;

    /// <summary>
    /// Set by the timeout handler, and while it is true the sent and failed handlers skip their
    /// panels. Both handlers reset it, so after a timeout only the next result is ignored, and
    /// TakeScreenshot clears it for a fresh attempt.
    /// </summary>
    private bool _isScreenshotSendingTimedOut = false;
	public GameObject arrow;

	public ChallangeModeManager challengeModeManager;

    /// <summary>
    /// Camera switched off while the screenshot camera is on; a non-null value means a swap is in
    /// effect.
    /// </summary>
    Camera _lastCamera;

    [SerializeField]
    public GUIFacebookScreenshotModeExtension guiExtension;
    
    /// <summary>
    /// Returns the cached instance or else searches the scene; if none is found it logs an error
    /// and returns null.
    /// </summary>
    public static GUIFacebookScreenshotMode Instance()
	{
		if (!instance) 
		{
			// attempt to locate an instance of the class
			instance = FindObjectOfType(typeof(GUIFacebookScreenshotMode)) as GUIFacebookScreenshotMode;
			if (!instance) 
			{
				// if it still fails, give an error message
				Debug.LogError ("There needs to be one active MyClass script on a GameObject in your scene.");
			}
		}
		return instance;
	} 
	
	void Awake()
	{
	}
	
    void Start()
    {
		// Replaces any inspector value with a scene lookup; the result may be null, which
		// ShowArrow checks.
		challengeModeManager = FindObjectOfType<ChallangeModeManager>();
        
        // This is only logged: the flow methods call guiExtension directly, so it must be set in
        // the inspector before they run.
        if(guiExtension == null)
        {
            Debug.LogError("guiExtension NECESITA INICIALIZARSE ANTES DE USARSE");
        }
    }

    public void ScreenshotMode()
    {
        HideAllPanels();
        HideArrow();
        guiExtension.SetBackButtonFunctionToNone();
        guiExtension.PreInitMode();
        // The screenshot object is activated before its camera is enabled and Initialize is
        // called, with OnFacebookScreenshotModeInitialized as the callback.
        SetActiveScreenshotMode(true);
        EnableScreenshotCamera();
        facebookScreenshot.Initialize(OnFacebookScreenshotModeInitialized, OnBeforePerformCameraRotation);
    }

    public void CancelScreenshot()
    {
        Manager.Instance.ads.ShowBanner();

        HideAllPanels();
        ShowArrow();

        // Teardown goes through facebookScreenshot, which is handed
        // OnFacebookScreenshotModeFinalized, the method that restores the camera and back button.
        facebookScreenshot.CancelScreenshot(OnFacebookScreenshotModeFinalized);
    }

    public void TakeScreenshot()
    {
        // The banner is hidden, and only the decorators panel stays visible while the capture
        // runs, with the back button disabled.
        Manager.Instance.ads.HideBanner();

        guiExtension.SetBackButtonFunctionToNone();
        
        HideAllPanels();
        NGUITools.SetActive(pnScreenshotDecorators.gameObject, true);

        _isScreenshotSendingTimedOut = false;
        facebookScreenshot.TakeScreenshot(OnFacebookScreenshotModeTaken);
    }

    public void SubmitScreenshot()
    {
        HideAllPanels();

        facebookScreenshot.FeedScreenshot(inMessage.value, OnFacebookScreenshotModeFinalized, OnFacebookScreenshotSending, OnFacebookScreenshotSent, OnFacebookScreenshotFailed, OnFacebookScreenshotTimedout);
    }

    public void OnFacebookScreenshotModeFinalized()
    { 
        // Reverses ScreenshotMode: the previous camera is turned back on, panels are hidden, the
        // back button returns to its last function, the extension is finalized and the screenshot
        // object is deactivated.
        DisableScreenshotCamera();

        HideAllPanels();

        guiExtension.SetBackButtonFunctionToLast();

        guiExtension.PostFinalizeMode();

        SetActiveScreenshotMode(false);
    }

    public void OnFacebookScreenshotModeInitialized()
    {
        Manager.Instance.ads.ShowBanner();

        HideAllPanels();
        NGUITools.SetActive(pnScreenshotMode.gameObject, true);
                
        guiExtension.SetBackButtonFunctionToCancelScreenshot();

        // Clears the message so that text from an earlier share is not reused.
        inMessage.value = string.Empty;
    }

    public void OnFacebookScreenshotModeTaken()
    {
        HideAllPanels();
        NGUITools.SetActive(pnScreenshotPreview.gameObject, true);
    }

    public void OnFacebookScreenshotSending()
    {
        HideAllPanels();
        Debug.Log("FacebookSending");
        NGUITools.SetActive(pnScreenshotSending.gameObject, true);
    }

    public void OnFacebookScreenshotSent()
    {
        Debug.Log("timeout: " + _isScreenshotSendingTimedOut);
        if(!_isScreenshotSendingTimedOut)
        {
            HideAllPanels();
            
            Debug.Log("Facebook success");
            NGUITools.SetActive(pnScreenshotSuccess.gameObject, true);

            guiExtension.SetBackButtonFunctionToCancelScreenshot();

            // The achievement panel opens only when ApplyAchivement returns true.
            if (AchievementManager.Instance.ApplyAchivement(AchievementManager.Achievement.GENERAL_SHARE_SCREENSHOT_CAR_ON_FACEBOOK)) 
            {
                Manager.Instance.guiGameLogic.ActiveAchievementPanel(true);
            }
        }
        
        _isScreenshotSendingTimedOut = false;
    }

    public void OnFacebookScreenshotFailed()
    {
        if(!_isScreenshotSendingTimedOut)
        {
            HideAllPanels();
            NGUITools.SetActive(pnScreenshotFailed.gameObject, true);
            guiExtension.SetBackButtonFunctionToResumeScreenshot();
        }

        _isScreenshotSendingTimedOut = false;
    }

    public void OnFacebookScreenshotTimedout()
    {
        Debug.Log("FacebookScreenshotTimedOut");
        // The flag is set first, so a sent or failed result that arrives later cannot replace the
        // panel that ResumeScreenshot shows.
        _isScreenshotSendingTimedOut = true;
        ResumeScreenshot();
    }

    /// <summary>
    /// Returns to the screenshot-mode panel with the banner, the cancel back button and touch input
    /// restored; the timeout handler calls it.
    /// </summary>
    public void ResumeScreenshot()
    {
        HideAllPanels();
        NGUITools.SetActive(pnScreenshotMode.gameObject, true);

        Manager.Instance.ads.ShowBanner();

        guiExtension.SetBackButtonFunctionToCancelScreenshot();

        facebookScreenshot.EnableTouch();
    }

    public void OnFacebookMinimizeResumeScreenshot()
    {
    }

    private void HideAllPanels()
    {
        Debug.Log("Facebook HideAll");
        NGUITools.SetActive(pnScreenshotSuccess.gameObject, false);
        NGUITools.SetActive(pnScreenshotFailed.gameObject, false);
        NGUITools.SetActive(pnScreenshotSending.gameObject, false);
        NGUITools.SetActive(pnScreenshotDecorators.gameObject, false);
        NGUITools.SetActive(pnScreenshotSuccess.gameObject, false);
        NGUITools.SetActive(pnScreenshotPreview.gameObject, false);
        NGUITools.SetActive(pnScreenshotMode.gameObject, false);
    }
    
    /// <summary>
    /// The arrow comes back only while in a circuit during a Radar challenge, whereas HideArrow
    /// hides it unconditionally.
    /// </summary>
    void ShowArrow()
    {
        if(challengeModeManager != null && 
           challengeModeManager.IsInCircuit() && 
           Manager.Instance.challangeModeManager.currentChallange.type == ChallangeType.Radar)
        {
            NGUITools.SetActive(arrow, true);
        }
    }

    void HideArrow()
    {
        NGUITools.SetActive(arrow, false);
    }

    public void OnBeforePerformCameraRotation()
	{
		guiExtension.BeforePerformCameraRotation();
	}

    public void SetTarget(Transform target)
    {
        facebookScreenshot.SetTarget(target);
    }

    public Transform GetTarget()
    {
        return facebookScreenshot.GetTarget();
    }

    /// <summary>
    /// Offset from the target to the screenshot camera: a camera at (0,2,-5) and a target at
    /// (0,0,0) give (0,2,-5).
    /// </summary>
    public Vector3 GetRelativeCameraToTarget()
    {
        return facebookScreenshot.camera.transform.position - facebookScreenshot.GetTarget().position;
    }

    /// <summary>
    /// Falls back to guiExtension's camera when Camera.main is null, then copies that camera's
    /// position and rotation so the screenshot camera starts from the same view.
    /// </summary>
    void EnableScreenshotCamera()
    {
        // if there is no Main camera, we get an extended camera interface.
        _lastCamera = (Camera.main == null) ? guiExtension.GetCurrentCamera() : Camera.main;
        facebookScreenshot.camera.transform.position = _lastCamera.transform.position;
        facebookScreenshot.camera.transform.rotation = _lastCamera.transform.rotation;
        facebookScreenshot.camera.gameObject.SetActive(true);

        // The previous camera stays off until DisableScreenshotCamera turns it back on.
        _lastCamera.gameObject.SetActive(false);
    }

    /// <summary>
    /// Guarded by _lastCamera, so a call with no preceding EnableScreenshotCamera, or a second
    /// call, does nothing.
    /// </summary>
    void DisableScreenshotCamera()
    {
        if(_lastCamera != null)
        {
            facebookScreenshot.camera.gameObject.SetActive(false);
            _lastCamera.gameObject.SetActive(true);

            _lastCamera = null;
        }
    }

    public void SetGroundLimit(Vector3 groundLimit)
    {
        facebookScreenshot.groundLimit = groundLimit;
    }

    public void SetActiveScreenshotMode(bool activate)
    {
        facebookScreenshot.gameObject.SetActive(activate);
    }
}
