/*
 * Routes NGUI button events to game actions chosen by the serialized function value. OnClick
 * handles one-shot actions, mostly on the GUIGameLogic fetched lazily from Manager.Instance, and
 * some also call ad, analytics, settings, leaderboard or screenshot services. OnPress forwards
 * held controls such as gas, brake, steering and horn with their pressed state, and reads the
 * music slider on release. A member with no branch in either method does nothing beyond the click
 * log. Start switches off any button set to ShowLeaderboard.
 */
using UnityEngine;

public class GUIGameButton : MonoBehaviour
{
    /// <summary>
    /// Explicit values 30, 40, 60, 75 and 85 restart the numbering and leave gaps, so ControlArrows
    /// is 30 and ControlSteeringWheel is 31. Unity stores the chosen member as its int, so
    /// inserting a member before one of these anchors changes what buttons already set up in scenes
    /// do.
    /// </summary>
    public enum GameButtonFunction
    {
        None, BackToMenu_NoAd, Pause, Resume, Restart, Back, Reset, Leaderboard, BackWithAd, Abs, Esp, Tc, NextCamera, ResetCar, Gas, Brake, Handbrake, Repair, SettingControl, SettingUnits, SettingMusic, Settings, DirLeft, DirRight, MoreCars, HideInfoPanel,
        ControlArrows = 30, ControlSteeringWheel, ControlAccelerometer, UnitsKMH, UnitsMPH, NewCar, GoToIsland, BillingRemoveAds = 40, BillingRestorePurchases, MusicVolumeSlider, OpenStore, OpenCompleteTask, PlayCircuit = 60, Play, ShowLeaderboard, BackToGame, RestartCircuit, RespawnLastCheckpoint, BreakRoute, RestartCircuitFromMenu, BackToGameFromMenu, GoToGarajeFromChallange, ShowAllLeaderboards, ScreenshotMode = 75, CancelScreenshot, TakeScreenshot, ResumeScreenshot, MinimizeResumeScreenshot, SubmitScreenshot,
        InviteFriends = 85, RemoveAdsOffer, CloseOfferPanel, GotoPlayersList, BackToPauseFromPlayersList, ConfirmateAddFriend, ShowAddFriendConfirmation, HideAddFriendConfirmation, PlayHorn, SwitchCarLights, CloseAchievementPanel, OpenAchievementPanel, OpenProgressPanel, CloseProgressPanel, CloseStartingPackPopup, HidePopup, DownloadPopupCrosspromoGame
    }
    public GameButtonFunction function;

    private GUIGameLogic _logic;
    /// <summary>
    /// Cached on first use. The null check also refetches when the cached GUIGameLogic has been
    /// destroyed, because Unity objects compare equal to null after destruction.
    /// </summary>
    private GUIGameLogic logic { get { if (_logic == null) _logic = Manager.Instance.guiGameLogic; return _logic; } }

    public void OnClick()
    {
        // Logs the function on every click, including members with no branch below.
        Debug.Log("=========this.function==========="+this.function);
        switch (function)
        {
            // Two ad calls are made before switching to pause mode. ResetCar and Repair below make
            // the same pair of calls with their own arguments.
            case GameButtonFunction.Pause:
                YAdsController.ShowInsert(2, "屏幕暂停修复广告");
                YAdsController.ShowFullVideo(2, "屏幕暂停修复广告");
                logic.PauseMode();
                break;

            case GameButtonFunction.Resume: logic.Resume(); break;

            case GameButtonFunction.Restart: 
                logic.Restart();
                break;

            case GameButtonFunction.Back: 
                logic.BackToMenu();
                break;

            case GameButtonFunction.Reset:
                logic.Reset();
                break;

            // Runs the same Reset as the Reset button, preceded by the two ad calls.
            case GameButtonFunction.ResetCar:
                {
                    YAdsController.ShowInsert(3, "游戏中复位修复");
                    YAdsController.ShowFullVideo(4, "游戏中复位修复");
                    logic.Reset();
                    break;
                }

            case GameButtonFunction.Repair:
                {
                    YAdsController.ShowInsert(3, "游戏中复位修复");
                    YAdsController.ShowFullVideo(4, "游戏中复位修复");
                    logic.Repair();
                    break;
                }

            case GameButtonFunction.BackWithAd:
                logic.BackToMenuWithAd(); 
                break;

            case GameButtonFunction.Abs:                logic.ChangeAbs();  break;
            case GameButtonFunction.Esp:                logic.ChangeEsp();  break;
            case GameButtonFunction.Tc:                 logic.ChangeTc();   break;
            case GameButtonFunction.NextCamera:         logic.NextCamera(); break;

            // The horn is driven from OnPress with its pressed state, so a click alone does
            // nothing.
            case GameButtonFunction.PlayHorn:
            {
                break;
            }
            // Settings are written through SettingsManager before ReloadSettings runs, so the
            // reload sees the new control. The three Control* branches below follow the same
            // order.
            case GameButtonFunction.SettingControl: SettingsManager.ToggleControl(); logic.ReloadSettings(); break;

            case GameButtonFunction.MoreCars: Manager.Instance.MoreCars(); break;
            case GameButtonFunction.HideInfoPanel: logic.HidePanelInfo(); break;

            case GameButtonFunction.ControlArrows:  SettingsManager.SetControl(Manager.Controls.Buttons); logic.ReloadSettings(); break;
            case GameButtonFunction.ControlSteeringWheel: SettingsManager.SetControl(Manager.Controls.Wheel); logic.ReloadSettings(); break;
            case GameButtonFunction.ControlAccelerometer: SettingsManager.SetControl(Manager.Controls.Accelerometer); logic.ReloadSettings(); break;
            // Units go straight to the GUI logic and do not pass through SettingsManager here.
            case GameButtonFunction.UnitsKMH: logic.SetUnits(SettingsManager.Units.KMH); break;
            case GameButtonFunction.UnitsMPH: logic.SetUnits(SettingsManager.Units.MPH); break;
            case GameButtonFunction.NewCar: logic.GoToGarage(); break;
            case GameButtonFunction.GoToIsland: logic.GoToIsland(); break;

            case GameButtonFunction.BillingRemoveAds: logic.RemoveAds(); break;
            case GameButtonFunction.BillingRestorePurchases: Manager.Instance.unibill.RestorePurchases(); break;

            case GameButtonFunction.OpenStore: logic.OpenStore(); break;
            case GameButtonFunction.OpenCompleteTask: logic.OpenCompleteTask(); break;

            case GameButtonFunction.PlayCircuit:
                {
                    YAdsController.ShowFullVideo(3, "大任务开始");
                    logic.PlayCircuit();
                    break;
                }
            case GameButtonFunction.Play: logic.Play(); break;

            case GameButtonFunction.ShowLeaderboard: logic.ShowLeaderboard(); break;
            case GameButtonFunction.BackToGame: logic.BackToGame(); break;

            // RestartCircuit maps to Retry directly. RestartCircuitFromMenu below also retries,
            // but only after sending an end event and resuming.
            case GameButtonFunction.RestartCircuit: logic.Retry(); break;
            case GameButtonFunction.RespawnLastCheckpoint: logic.RespawnLastCheckpoint(); break;
            case GameButtonFunction.BreakRoute: logic.BreakRoute(); break;

            case GameButtonFunction.RestartCircuitFromMenu:
                // Takes the fourth '_'-separated part of the circuit's sceneIndex text as the
                // level, so "a_b_c_7" gives "7". Fewer than four parts throws
                // IndexOutOfRangeException before any event is sent.
                string[] LevelIndex = Manager.Instance.challangeModeManager.currentChallange.GetCurrentCircuit().sceneIndex.ToString().Split('_');
                // The end event is sent before Resume and Retry run, so it carries the elapsed
                // time and car of the attempt being left, tagged "restart_leave".
                ManagerAnalytics.instance.FireChallengeEnds(LevelIndex[3], Chronometer.GetElapsed().ToString(), Manager.Instance.challangeModeManager.currentChallange.key.ToString(), Manager.Instance.gameLogic.instantiatedCar.GetComponent<InfoCar>().idName, Manager.Instance.levelZone.gameObject.name, "restart_leave");
                logic.Resume();
                logic.Retry();
                break;

            case GameButtonFunction.BackToGameFromMenu:
                // Same level parsing and end event as above, tagged "pause_leave", followed by
                // Resume and BackToGame.
                string[] LevelIndexBack = Manager.Instance.challangeModeManager.currentChallange.GetCurrentCircuit().sceneIndex.ToString().Split('_');
                ManagerAnalytics.instance.FireChallengeEnds(LevelIndexBack[3], Chronometer.GetElapsed().ToString(), Manager.Instance.challangeModeManager.currentChallange.key.ToString(), Manager.Instance.gameLogic.instantiatedCar.GetComponent<InfoCar>().idName, Manager.Instance.levelZone.gameObject.name, "pause_leave");
                logic.Resume();
                logic.BackToGame();
                break;

            case GameButtonFunction.GoToGarajeFromChallange:
                logic.GoToGarajeFromChallange();
                break;

            case GameButtonFunction.ShowAllLeaderboards:
                // Each click adds another handler to the login event and nothing here removes it.
                // A later successful login therefore runs ReportAllScoresWhenLoginSucceed once per
                // handler still subscribed.
                Manager.Instance.gameServicesManager.loginSucceedBeforeShowAllLeaderboardEvent += () =>
                {
                    Manager.Instance.challangeManager.ReportAllScoresWhenLoginSucceed();
                };
                // The handler is attached before this call, so it is already in place if login
                // completes during it.
                Manager.Instance.gameServicesManager.ShowAllLeaderboardOrLogin();
                break;

            //Screenshot Mode
            case GameButtonFunction.ScreenshotMode:
                ManagerAnalytics.instance.FirePhotoMode(Manager.Instance.gameLogic.instantiatedCar.GetComponent<InfoCar>().idName, "action_phase", Manager.Instance.levelZone.gameObject.name);

                // Analytics fires in both branches. Only outside multiplayer does screenshot mode
                // start with the activation-zone panel hidden; in multiplayer a localized OK
                // notification is shown instead.
                if (Manager.Instance.gameMode != Manager.GameMode.Multiplayer)
                {
                    GUIFacebookScreenshotMode.Instance().ScreenshotMode();
                    NGUITools.SetActive(Manager.Instance.guiChallangeModeLogic.pnActivationZone.gameObject, false);
                }
                else
                {
                    Manager.Instance.notificationManager.RequestNotificationOK(Localization.Get("multiplayer_classic_no_available"), "OK");
                }
                break;
            case GameButtonFunction.CancelScreenshot:
                // CancelScreenshot and TakeScreenshot both hide the current GUI's achievements
                // panel before handing off to the screenshot singleton.
                NGUITools.SetActive(Manager.Instance.guiCurrentLogic.pnAchievements, false);
                GUIFacebookScreenshotMode.Instance().CancelScreenshot();
				// The checkpoint prefab is reactivated only when the game logic has one assigned.
				if (Manager.Instance.gameLogic.checkPointPrefab)
					Manager.Instance.gameLogic.checkPointPrefab.SetActive (true);

                break;
            case GameButtonFunction.TakeScreenshot:
                NGUITools.SetActive(Manager.Instance.guiCurrentLogic.pnAchievements, false);
                GUIFacebookScreenshotMode.Instance().TakeScreenshot();
                break;
            case GameButtonFunction.ResumeScreenshot:
                GUIFacebookScreenshotMode.Instance().ResumeScreenshot();
                break;
            case GameButtonFunction.MinimizeResumeScreenshot:
                GUIFacebookScreenshotMode.Instance().OnFacebookMinimizeResumeScreenshot();
                break;
            case GameButtonFunction.SubmitScreenshot:
                GUIFacebookScreenshotMode.Instance().SubmitScreenshot();
                break;

            case GameButtonFunction.InviteFriends:
                logic.InviteFriends();
                break;

            case GameButtonFunction.RemoveAdsOffer:
                logic.RemoveAdsOffer();
                break;
            case GameButtonFunction.GotoPlayersList: logic.ShowPlayersList(); break;
            case GameButtonFunction.BackToPauseFromPlayersList: logic.HidePlayerList(); break;
            case GameButtonFunction.ShowAddFriendConfirmation: logic.ShowAddFriendConfirmation(); break;
            case GameButtonFunction.HideAddFriendConfirmation: logic.HideAddFriendConfirmation(); break;
            case GameButtonFunction.ConfirmateAddFriend: logic.ConfirmateAddFriend(); break;
            case GameButtonFunction.CloseOfferPanel:
                logic.UpdateOfferPanel();
                break;

            case GameButtonFunction.SwitchCarLights:
                logic.SwitchCarLights();
                break;
            case GameButtonFunction.CloseAchievementPanel:
                logic.ActiveAchievementPanel(false);
                break;
            case GameButtonFunction.OpenAchievementPanel:
                logic.ActiveAchievementPanel(true);
                break;
            case GameButtonFunction.OpenProgressPanel:
                logic.ActiveProgressPanel(true);
                break;
            case GameButtonFunction.CloseProgressPanel:
                logic.ActiveProgressPanel(false);
                break;
            case GameButtonFunction.CloseStartingPackPopup:
                logic.CloseStarterPack();
                break;
        }
    }

    /// <summary>
    /// NGUI calls this with true on press and false on release, so held controls get both edges and
    /// stop when the touch lifts. A disabled component ignores both. The music slider reports its
    /// parent UISlider value only on release, so a drag sends a single value when let go.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (!enabled) return;

        if (function == GameButtonFunction.Gas) logic.Gas(isPressed);
        if (function == GameButtonFunction.Brake) logic.Brake(isPressed);
        if (function == GameButtonFunction.Handbrake) logic.HandBrake(isPressed);
        if (function == GameButtonFunction.DirLeft) logic.DirLeft(isPressed);
        if (function == GameButtonFunction.DirRight) logic.DirRight(isPressed);
        if (function == GameButtonFunction.PlayHorn) logic.PlayHorn(isPressed);


        //Volume Button Music
        if (enabled && !isPressed && function == GameButtonFunction.MusicVolumeSlider)
            logic.VolumeChanged(NGUITools.FindInParents<UISlider>(transform).value);
    }
    /// <summary>
    /// A button set to ShowLeaderboard switches its own GameObject off as soon as it starts.
    /// </summary>
    public void Start()
    {
        if (this.function == GameButtonFunction.ShowLeaderboard)
            this.gameObject.SetActive(false);
    }
}
