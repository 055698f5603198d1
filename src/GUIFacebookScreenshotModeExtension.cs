/*
 * Contract a screen implements for screenshot mode: setting the back-button behaviour, setup and
 * teardown hooks, a hook run before camera rotation, and supplying the active camera.
 */
using UnityEngine;




public interface GUIFacebookScreenshotModeExtension
{
		
	void SetBackButtonFunctionToNone();
	void SetBackButtonFunctionToMinimizeResumeScreenshot();
	void SetBackButtonFunctionToCancelScreenshot();
	void SetBackButtonFunctionToLast();
	void SetBackButtonFunctionToResumeScreenshot();
	void PreInitMode();
	void PostFinalizeMode();
	void BeforePerformCameraRotation();
	Camera GetCurrentCamera();
		
}
