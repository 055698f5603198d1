/*
 * Defines the string names used to label analytics events (categories, actions, labels and values)
 * and the Notify methods that game code calls to report each kind of event. Init must run first:
 * it fills the platform field from Manager.Instance and then runs the game-start notification.
 * OnApplicationQuit, which Unity calls as the application closes, runs the matching game-finish
 * notification. The public constant groups and the ActionEvt, CategoryEvt, LabelEvt and ValueEvt
 * enums name the same events in parallel, and each of those four enums ends with NONE.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour {
	/// <summary>
	/// Connection test vocabulary: one category, four actions and labels for network type, the two
	/// measurements and three result grades. These groups line up with the parameters of
	/// NotifyConnectionTestRealised: network mode, frames, ping and result.
	/// </summary>
	private const string EVENT_CATEGORY_CONNECTIONTEST 							= "Connection Test V2";
	private const string EVENT_ACTION_CONNECTIONTEST_NETWORKMODE 				= "NETWORK MODE";
	private const string EVENT_ACTION_CONNECTIONTEST_DEVICEPERFORMANCE 			= "DEVICE PERFORMANCE";
	private const string EVENT_ACTION_CONNECTIONTEST_QUALITYCONNECTION 			= "QUALITY CONNECTION";
	private const string EVENT_ACTION_CONNECTIONTEST_RESULT 					= "RESULT";
	private const string EVENT_LABEL_NETWORK_CONNECTIONTEST_WIFI				= "WIFI";
	private const string EVENT_LABEL_NETWORK_CONNECTIONTEST_MOBILEDATA			= "3G/4G";
	private const string EVENT_LABEL_NETWORK_CONNECTIONTEST_INADEQUATE			= "INADEQUATE";
	private const string EVENT_LABEL_NETWORK_CONNECTIONTEST_FPS					= "FPS";
	private const string EVENT_LABEL_NETWORK_CONNECTIONTEST_PING				= "PING";
	private const string EVENT_LABEL_NETWORK_CONNECTIONTEST_PERFECTRESULT 		= "PERFECT";
	private const string EVENT_LABEL_NETWORK_CONNECTIONTEST_GOODRESULT 			= "GOOD";
	private const string EVENT_LABEL_NETWORK_CONNECTIONTEST_BADRESULT 			= "BAD";
	
	/// <summary>
	/// General categories; Game and Game Mode pair with the Start and Finished actions below, and
	/// Facebook pairs with the login action and labels.
	/// </summary>
	private const string EVENT_CATEGORY_GAME									= "Game";
	private const string EVENT_CATEGORY_MODE									= "Game Mode";
	private const string EVENT_CATEGORY_FACEBOOK								= "Facebook";
	
	private const string EVENT_ACTION_START										= "Start";
	private const string EVENT_ACTION_FINISHED									= "Finished";

	/// <summary>
	/// One label for each login outcome, matching the four NotifyFBLogin methods: started, success,
	/// cancel and failed.
	/// </summary>
	private const string EVENT_ACTION_FACEBOOK_LOGIN							= "Login";
	private const string EVENT_LABEL_FACEBOOK_LOGIN_START						= "Login Start";
	private const string EVENT_LABEL_FACEBOOK_LOGIN_SUCCESS						= "Login Success";
	private const string EVENT_LABEL_FACEBOOK_LOGIN_CANCEL						= "Login Cancel";
	private const string EVENT_LABEL_FACEBOOK_LOGIN_FAILED						= "Login Failed";
	
	private const string EVENT_CATEGORY_PRIVACY_POLICY 							= "PRIVACY POLICY";
	private const string EVENT_ACTION_SHOW_POLICY_BANNER 						= "SHOW POLICY BANNER";
	
	private const int INDEX_DIM_CONTROL = 1;
	private const int INDEX_DIM_PLATFORM = 2;

	//**********************CATEGORIES
	public const string STORE_CAT								="Store";
	/// <summary>
	/// Public so that callers outside this class can pass the same category names; the error entry
	/// in each group (category, action, label, value) follows the same *_ERROR text pattern.
	/// </summary>
	public const string GARAGE_CAT								="Garage";
	public const string ACHIEVEMENT_CAT							="Achievement";
	public const string CAR_CAT									="Car";
	public const string COLLECTABLE_CAT							="Collectable";
	public const string CHALLENGE_TYPE_CAT						="";
	public const string REWARDTRACKER_CAT						="Reward Tracker";
	public const string NOTIFYEXP_CAT							="Notify Exp";
	public const string COMEBACK_CAT							="Comeback";
	public const string ERROR_CAT								="CATEGORY_ERROR";
	public const string TRIAL_CAT								="Trial";
	public const string RADAR_CAT								="Radar";
	public const string CRASHABLE_CAT							="Destruction";
	public const string CROSSPROMOTION							="Crosspromotion";
	
	
	//***************ACTIONS
	public const string STORE_VISIT_ACT							="Store Visit";
	/// <summary>
	/// Car actions share the "Car u" prefix and the reward tracker ones the "rt" prefix, which
	/// keeps related actions grouped under one text prefix.
	/// </summary>
	public const string GARAGE_VISIT_ACT						="Garage Visit";
	public const string ACHIEVEMENT_ACT							="Achievement";
	public const string CAR_DISTANCE_ACT						="Car uDistance";
	public const string CAR_COLLECTABLE_ACT						="Car uCollectables";
	public const string CAR_BUY_ACT								="Car uBuy";
	public const string CAR_BUYPACK_ACT							="Car uBuyPack";
	public const string CAR_CHALLENGE_ACT						="Car uChallenge";
	public const string CAR_REWARD_ACT							="Car uReward";
	public const string COLLECTABLE_ACT							="Collectable";
	public const string CHALLENGE_ACT							="";
	public const string REWARDTRACKER_VISIT_ACT					="Reward Tracker Visit";
	public const string REWARDTRACKER_COLLECTABLES_ACT			="rtCollectables";
	public const string REWARDTRACKER_CHALLENGES_ACT			="rtChallenges";
	public const string NOTIFYEXP_ACT							="Notify Exp";
	public const string COMEBACK_NOEXP_ACT						="Comeback No Exp";
	public const string COMEBACK_EXP_ACT						="Comeback Exp";
	public const string ERROR_ACT								="ACTION_ERROR";
	
	//***************Crosspromo ACTIONS
	public const string CROSSPROMO_VIEW_ACT						="Crosspromo viewed";
	public const string CROSSPROMO_ACT							="Crosspromo interaction";
	public const string DOWNLOADED_GAME_ACT						="Downloaded crosspromo game";


	//*******************LABELS
	public const string CAR_LABEL								="Car";
	public const string COLLECTABLE_LABEL						="Collectable";
	public const string CHALLENGE_LABEL							="";
	public const string CHALLENGE_START_LABEL					="Start";
	public const string CHALLENGE_FINISH_LABEL					="Finish";
	public const string RTCOLLECTABLES_ZONE_LABEL				="rtCollectables Zone";
	public const string RTCOLLECTABLES_TYPE_LABEL				="rtCollectables Type";
	public const string RTCOLLECTABLES_COMPLETE_LABEL			="rtCollectables Complete";
	public const string RTCHALLENGES_LABEL						="rtChallenges";
	public const string RTCHALLENGES_COMPLETE_LABEL				="rtChallenges Complete";
	public const string ERROR_LABEL								="LABEL_ERROR";

	//*****************VALUES
	public const string CHALLENGE_MARK_VALUE					="";
	public const string ERROR_VALUE								="VALUE_ERROR";

	/// <summary>
	/// The enum order differs from the constant order: COMEBACK_EXP comes before COMEBACK_NOEXP
	/// here, while the strings list NOEXP first. Any code that pairs enum members with strings has
	/// to match them by name, not by position.
	/// </summary>
	public enum ActionEvt{STORE_VISIT,GARAGE_VISIT,ACHIEVEMENT,CAR_DISTANCE,CAR_COLLECTABLES,
		CAR_BUY, CAR_BUYPACK, CAR_CHALLENGE,CAR_REWARD, COLLECTABLE,
			CHALLENGE, REWARD_TRACKER_VISIT,RTCOLLECTABLES, RTCHALLENGES,NOTIFYEXP, COMEBACK_EXP,COMEBACK_NOEXP, NONE};
	public enum CategoryEvt{STORE,GARAGE,ACHIEVEMENT,CAR,COLLECTABLE,
		CHALLENGE, REWARDTRACKER,NOTIFYEXP,COMEBACK,NONE};
	public enum LabelEvt{CAR,COLLECTABLE,CHALLENGE_START,CHALLENGE_FINISH,
		RTCOLLECTABLES_ZONE,RTCOLLECTABLES_TYPE,RTCOLLECTABLES_COMPLETE,
		RTCHALLENGE,RTCHALLENGES_COMPLETE,NONE};
	public enum ValueEvt{CHALLENGE_MARK,NONE};
	/// <summary>
	/// Unlike the other enums it has no NONE member, so every cross-promotion notification carries
	/// either an impression or a click.
	/// </summary>
	public enum CrosspromoEvent{IMPRESION,CLICK};
	
	/// <summary>
	/// Null until Init runs PopulateData; afterwards it holds the text form of Manager's platform
	/// setting.
	/// </summary>
	private string platform;
	private float gameModeStartTime;
	
	public void NotifyConnectionTestRealised(byte networkMode, int frames, int ping, byte result) {
	}
		
	/// <summary>
	/// PopulateData runs before NotifyGameStarted, so platform is already filled in when the start
	/// notification runs.
	/// </summary>
	public void Init() {
		PopulateData();
		NotifyGameStarted();
	}
	
	/// <summary>
	/// Unity message sent before the application exits; it closes the game session that Init
	/// opened.
	/// </summary>
	private void OnApplicationQuit() {
		NotifyGameFinished();
	}

	private void NotifyGameStarted() {
	}
	
	private void NotifyGameFinished () {
	}
	
	public void NotifyGameModeStarted() {
	}
	
	public void NotifyGameModeFinished() {
	}
	
	public void NotifyFBLoginStarted() {
	}
	
	public void NotifyFBLoginSuccess() {
	}
	
	public void NotifyFBLoginCancel() {
	}
	
	public void NotifyFBLoginFailed() {
	}
	
	/// <summary>
	/// If a caller leaves out country, it is "UNKNOWN"; timeZone has no default and must always be
	/// supplied.
	/// </summary>
	public void NotifyShowPolicyBanner(int timeZone, string country = "UNKNOWN") {
	}
	
	public void NotifyMoreGamesPressed() {
	}
	
	public void LogScreen(string screenName) {
	}
	
	public void ConfigureFields(string productName, string bundleId, string bundleVersion, string trackingCode ) {
	}
	
	private void PopulateData() {
		// Manager.Instance must exist when Init runs, because the member access here throws on a
		// null instance. ToString stores the setting's name as text rather than the value itself.
		platform = Manager.Instance.platform.ToString();
	}
	
	public void NotifyZoneChange(string zoneNext) {
	}
	
	// Store events
	public void NotifyStoreEvent (ActionEvt _act) {
	}
	
	// Garage events
	public void NotifyGarageEvent (ActionEvt _act) {
	}
	
	// Achievement events
	public void NotifyAchievementEvent (ActionEvt _act, string _actValue) {
	}

	//Unlock Car events
	public void NotifyUnlockCarEvent (ActionEvt _act, LabelEvt _lbl, string _lblValue) {
	}
	
	//Collectable events
	public void NotifyCollectableEvent (ActionEvt _act, string _actValue,  LabelEvt _lbl, string _lblValue) {
	}
	
	//Challenge events
	public void NotifyChallengeEvent (ChallangeKey _challengeType, int _challengeIndex, LabelEvt _lbl, int _value = -1) {
	}

	//remoteConfigEvent
	public void NotifyRemoteConfigFailed() {
	}

	//Reward tracker events
	public void NotifyRewardTrackerEvents (ActionEvt _act, LabelEvt _lbl, string _lblValue = "") {
	}
	
	//Notification Dialog Exp events
	public void NotifyNotificationEvent (ActionEvt _act, string _actValue) {
	}
	
	//Comeback events
	public void NotifyComebackEvent (ActionEvt _act, string _lblValue = "") {
	}
	
	//Crosspromotion events
	public void NotifyCrosspromotionEvent (CrosspromoEvent _act, string _lblValue, int _value = -1) {	
	}
	
}
