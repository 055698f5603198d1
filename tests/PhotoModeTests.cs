/*
 * Drives photo mode end to end in a started game scene. StartGameInPhotoMode builds the challenge
 * HUD and the photo-mode objects inside the StartGame setup delegate, presses Pause and then
 * ScreenshotMode, and waits for the preparing state. It leaves photo, photoGui and mainCamera
 * filled for the tests. The first test orbits, zooms and rolls the photo camera, takes a shot,
 * shares it and cancels back to the pause panel. The second makes the share unreachable and
 * expects it to time out back to preparing, with no achievement.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Photo mode from the pause menu: GUIGameButton → GUIFacebookScreenshotMode → FacebookScreenshotMode,
/// with GUIGameLogic as the mode's extension.
/// </summary>
public class PhotoModeTests : GameSceneTest
{
	private GUIFacebookScreenshotMode photoGui;
	private FacebookScreenshotMode photo;
	/// <summary>
	/// Captured right after the game starts, before photo mode deactivates this camera's object;
	/// Camera.main only finds active cameras, so it could not be looked up afterwards.
	/// </summary>
	private Camera mainCamera;

	private void StartGameInPhotoMode()
	{
		StartGame(delegate
		{
			gui.facebookScreenshotModeAvaialable = true;
			// Built inactive so AddComponent and Wire finish before any Awake or OnEnable runs;
			// the later SetActive(true) starts it fully wired.
			GameObject modeObject = new GameObject("ChallengeMode");
			modeObject.SetActive(false);
			// An empty challenge array, so the mode has no challenges to run.
			modeObject.AddComponent<ChallangeModeManager>().challanges = new Challange[0];
			GUIChallangeMode hud = modeObject.AddComponent<GUIChallangeMode>();
			Wire(hud);
			// Relies on Wire having filled spFlash, since its game object is used right after.
			hud.spFlash.gameObject.AddComponent<TweenAlpha>();
			modeObject.SetActive(true);
			gui.guiChallangeMode = hud;

			GameObject photoObject = new GameObject("FacebookScreenshotMode");
			// Never activated here: entering photo mode is expected to activate it, and cancelling
			// to deactivate it again, as the RunUntil on activeSelf checks.
			photoObject.SetActive(false);
			photo = photoObject.AddComponent<FacebookScreenshotMode>();
			Wire(photo);
			photoGui = new GameObject("GUIFacebookScreenshotMode").AddComponent<GUIFacebookScreenshotMode>();
			Wire(photoGui);
			photoGui.facebookScreenshot = photo;
		});
		mainCamera = Camera.main;
		PressGame(GUIGameButton.GameButtonFunction.Pause);
		PressGame(GUIGameButton.GameButtonFunction.ScreenshotMode);
		// Waits up to 300 frames; a false result fails the assert, so the test never continues
		// outside the preparing state.
		Assert.True(Host.RunUntil(photo.IsPreparing, 300));
	}

	private static bool Shown(Component panel)
	{
		return panel.gameObject.activeSelf;
	}

	private T Panel<T>(string name)
	{
		// Reads a non-public instance field of the GUI by name; a misspelt name makes GetField
		// return null and GetValue throw a NullReferenceException.
		return (T)typeof(GUIFacebookScreenshotMode).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(photoGui);
	}

	[Fact]
	public void PhotoModeOrbitsZoomsSharesAndGoesBackToThePause()
	{
		StartGameInPhotoMode();
		Camera camera = photo.camera;
		Transform car = gameLogic.currentCar;
		Assert.True(camera.gameObject.activeSelf);
		Assert.False(mainCamera.gameObject.activeSelf);
		Assert.False(Shown(gui.pnPause));
		Assert.True(Shown(Panel<UIPanel>("pnScreenshotMode")));
		Assert.Equal(GUIGameButton.GameButtonFunction.CancelScreenshot, gui.backButton.function);
		Assert.True(Vector3.Angle(camera.transform.forward, car.position - camera.transform.position) < 1f);

		float distance = Vector3.Distance(camera.transform.position, car.position);
		float yaw = camera.transform.eulerAngles.y;
		// A one-finger right swipe of 50 units must turn the yaw by more than a degree while
		// keeping the distance to two decimals and the aim within a degree, which is an orbit
		// around the car.
		EasyTouch.RaiseSwipe(new Gesture { touchCount = 1, swipe = EasyTouch.SwipeDirection.Right, swipeVector = new Vector2(50f, 0f) });
		Host.Frame();
		Assert.NotEqual(yaw, camera.transform.eulerAngles.y, 1);
		Assert.Equal(distance, Vector3.Distance(camera.transform.position, car.position), 2);
		Assert.True(Vector3.Angle(camera.transform.forward, car.position - camera.transform.position) < 1f);

		float fieldOfView = camera.fieldOfView;
		// The two-finger distance grows from 150 to 200, a spread, and the field of view is then
		// expected to shrink, which zooms in.
		EasyTouch.RaiseTwist(new Gesture { touchCount = 2, twoFingerDistance = 150f });
		EasyTouch.RaiseTwist(new Gesture { touchCount = 2, twoFingerDistance = 200f });
		EasyTouch.RaiseTwistEnd(new Gesture());
		Host.Frame();
		Assert.True(camera.fieldOfView < fieldOfView);
		photo.slRoll.value = 1f;
		// The handler is called directly after setting the slider; a value of 1 is expected to
		// roll the camera by exactly rollMax degrees.
		photo.Roll_OnValueChange(photo.slRoll);
		Assert.Equal(photo.rollMax, camera.transform.localEulerAngles.z, 1);

		PressGame(GUIGameButton.GameButtonFunction.TakeScreenshot);
		// Within the press frame the effects are on and touch is off; one frame later the capture
		// is done, the effects are off and a texture is shown.
		Assert.True(photo.fastBloom.enabled && photo.antialiasingAsPostEffect.enabled);
		Assert.False(EasyTouch.GetEnabled());
		Host.Frame();
		Assert.False(photo.fastBloom.enabled || photo.antialiasingAsPostEffect.enabled);
		Assert.NotNull(photo.texScreenshot.mainTexture);

		// Read before sharing so the 500-credit reward is checked as a difference, whatever the
		// starting balance.
		decimal credits = Unibiller.GetCurrencyBalance("credits");
		Panel<UIInput>("inMessage").value = "my car";
		PressGame(GUIGameButton.GameButtonFunction.SubmitScreenshot);
		Assert.True(Manager.Instance.facebookManager.isLoggedIn);
		Assert.Contains(Host.Log, line => line.StartsWith("[Log] FB.API POST me/photos"));
		Assert.Equal(1, SettingsManager.GetAchievement(AchievementManager.Achievement.GENERAL_SHARE_SCREENSHOT_CAR_ON_FACEBOOK.ToString()));
		Assert.Equal(credits + 500, Unibiller.GetCurrencyBalance("credits"));

		PressGame(GUIGameButton.GameButtonFunction.CancelScreenshot);
		Assert.True(Host.RunUntil(() => !photo.gameObject.activeSelf, 300));
		Assert.True(mainCamera.gameObject.activeSelf);
		Assert.True(Shown(gui.pnPause));
		Assert.Equal(GUIGameButton.GameButtonFunction.Resume, gui.backButton.function);
	}

	[Fact]
	public void AShareThatGetsNoAnswerTimesOutBackToThePhotoMode()
	{
		StartGameInPhotoMode();
		PressGame(GUIGameButton.GameButtonFunction.TakeScreenshot);
		Host.Frame();
		// Set after the shot is taken, so only the share request goes unanswered.
		FB.Unreachable = true;
		PressGame(GUIGameButton.GameButtonFunction.SubmitScreenshot);
		Assert.True(photo.IsSending());
		Assert.True(Shown(Panel<UIPanel>("pnScreenshotSending")));
		// Ten frames with the 1f argument leave the share still sending; up to 50 more must bring
		// the mode back to preparing with touch enabled again.
		Host.Run(10, 1f);
		Assert.True(photo.IsSending());
		Assert.True(Host.RunUntil(photo.IsPreparing, 50, 1f));
		Assert.True(Shown(Panel<UIPanel>("pnScreenshotMode")));
		Assert.False(Shown(Panel<UIPanel>("pnScreenshotSending")));
		Assert.True(EasyTouch.GetEnabled());
		Assert.Equal(0, SettingsManager.GetAchievement(AchievementManager.Achievement.GENERAL_SHARE_SCREENSHOT_CAR_ON_FACEBOOK.ToString()));
	}
}
