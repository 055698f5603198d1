/*
 * Shared settings for the game, kept in one place: scene asset paths, Unibill SKUs for ad removal,
 * the starter pack and the credit packs, and per-mode leaderboard ids for Google Play and Game
 * Center. It also holds ad network and analytics ids for each store, rate-me store ids, and Photon
 * app ids. Every member except one array is const, so each value is copied into the code that uses
 * it, and that code must be rebuilt after a value changes.
 */
using UnityEngine;

public class MultigameResources : MonoBehaviour {

	/// <summary>
	/// These are full asset paths that include the folder and the extension, not bare scene names.
	/// </summary>
	public const string SCENE_0START			= "Assets/Scenes/0Start.unity";
	public const string SCENE_1MENU				= "Assets/Scenes/1Menu.unity";
	public const string SCENE_2GAME				= "Assets/Scenes/2Game.unity";
	public const string SCENE_3WORKSHOP			= "Assets/Scenes/3Workshop.unity";
	public const string SCENE_4STORE			= "Assets/Scenes/4Store.unity";

	/****** 			CONFIGURED ONLY BY EXTREME CAR DRIVING SIMULATOR 		*******/
	public const string CAR_DAILY_REWARDS_SPRITE_NAME_GAME_0 = "Coche37Icon";		//Sprite name in atlas of daily rewards car in game 0
	/// <summary>
	/// The index of the daily-rewards car in the game's car list. It must name the same car whose
	/// icon sprite is given above.
	/// </summary>
	public const int CAR_DAILY_REWARDS_ID_GAME_0 = 25;									//Car Index in game 0
	
	/****** 		UNIBILL - removeads and pack SKU's		*******/
	public const string REMOVE_ADS_PURCHASE_ID_GAME_0			= "com.aim.racing.removeads";

	public const string REMOVE_ADS_OFFER_PURCHASE_ID_GAME_0 	= "com.aim.racing.removeadsoffer";

	public const string STARTER_PACK_OFFER_ID_GAME_0 			= "com.aim.racing.starterpack";

	/// <summary>
	/// Credit pack SKUs, ordered from smallest to largest; the exclusive pack's id uses the
	/// supermegapack name.
	/// </summary>
	public const string MINI_PACK_ID_GAME_0 					= "com.aim.racing.minipack";
	public const string SMALL_PACK_ID_GAME_0 					= "com.aim.racing.smallpack";
	public const string MEDIUM_PACK_ID_GAME_0 					= "com.aim.racing.mediumpack";
	public const string BIG_PACK_ID_GAME_0 						= "com.aim.racing.bigpack";
	public const string MEGA_PACK_ID_GAME_0 					= "com.aim.racing.megapack";
	public const string EXCLUSIVE_PACK_ID_GAME_0 				= "com.aim.racing.supermegapack";

	public const int EXTREME_FALLBACK_CONFIG_MOREGAMES_1		= 0;
	/// <summary>
	/// The one member that is static rather than const, so code can change its values at runtime.
	/// </summary>
	public static int [] EXTREME_FALLBACK_CONFIG_MOREGAMES_2 = new int[]{3, 4, 0};

	/****	GOOGLE PLAY LEADERBOARD ANDROID - EXTREME CAR DRIVING SIMULATOR	****/
	public const string EXTREME_CAR_LEADERBOARDID_GOOGLE_TRIAL_1		= "YOUR_GOOGLE_LEADERBOARD_ID_TRIAL_1";
	public const string EXTREME_CAR_LEADERBOARDID_GOOGLE_TRIAL_2		= "YOUR_GOOGLE_LEADERBOARD_ID_TRIAL_2";
	public const string EXTREME_CAR_LEADERBOARDID_GOOGLE_TRIAL_3		= "YOUR_GOOGLE_LEADERBOARD_ID_TRIAL_3";
	public const string EXTREME_CAR_LEADERBOARDID_GOOGLE_TRIAL_4		= "YOUR_GOOGLE_LEADERBOARD_ID_TRIAL_4";
	
	public const string EXTREME_CAR_LEADERBOARDID_GOOGLE_RADAR_1		= "YOUR_GOOGLE_LEADERBOARD_ID_RADAR_1";
	public const string EXTREME_CAR_LEADERBOARDID_GOOGLE_RADAR_2		= "YOUR_GOOGLE_LEADERBOARD_ID_RADAR_2";
	public const string EXTREME_CAR_LEADERBOARDID_GOOGLE_RADAR_3		= "YOUR_GOOGLE_LEADERBOARD_ID_RADAR_3";
	public const string EXTREME_CAR_LEADERBOARDID_GOOGLE_RADAR_4		= "YOUR_GOOGLE_LEADERBOARD_ID_RADAR_4";

	public const string EXTREME_CAR_LEADERBOARDID_GOOGLE_CRASHABLE_1	= "YOUR_GOOGLE_LEADERBOARD_ID_CRASHABLE_1";
	public const string EXTREME_CAR_LEADERBOARDID_GOOGLE_CRASHABLE_2	= "YOUR_GOOGLE_LEADERBOARD_ID_CRASHABLE_2";
	public const string EXTREME_CAR_LEADERBOARDID_GOOGLE_CRASHABLE_3	= "YOUR_GOOGLE_LEADERBOARD_ID_CRASHABLE_3";
	public const string EXTREME_CAR_LEADERBOARDID_GOOGLE_CRASHABLE_4	= "YOUR_GOOGLE_LEADERBOARD_ID_CRASHABLE_4";
	
	/****	GAME CENTER LEADERBOARD IOS - EXTREME CAR DRIVING SIMULATOR	****/
	public const string EXTREME_CAR_LEADERBOARDID_IOS_TRIAL_1			= "com.aim.racing.leaderboard_01";
	public const string EXTREME_CAR_LEADERBOARDID_IOS_TRIAL_2			= "com.aim.racing.leaderboard_02";
	public const string EXTREME_CAR_LEADERBOARDID_IOS_TRIAL_3			= "com.aim.racing.leaderboard_03";
	public const string EXTREME_CAR_LEADERBOARDID_IOS_TRIAL_4			= "com.aim.racing.leaderboard_04";
	
	public const string EXTREME_CAR_LEADERBOARDID_IOS_RADAR_1			= "com.aim.racing.radar_01";
	public const string EXTREME_CAR_LEADERBOARDID_IOS_RADAR_2			= "com.aim.racing.radar_02";
	public const string EXTREME_CAR_LEADERBOARDID_IOS_RADAR_3			= "com.aim.racing.radar_03";
	public const string EXTREME_CAR_LEADERBOARDID_IOS_RADAR_4			= "com.aim.racing.radar_04";
	
	public const string EXTREME_CAR_LEADERBOARDID_IOS_CRASHABLE_1		= "com.aim.racing.destruction_01";
	public const string EXTREME_CAR_LEADERBOARDID_IOS_CRASHABLE_2		= "com.aim.racing.destruction_02";
	public const string EXTREME_CAR_LEADERBOARDID_IOS_CRASHABLE_3		= "com.aim.racing.destruction_03";
	public const string EXTREME_CAR_LEADERBOARDID_IOS_CRASHABLE_4		= "com.aim.racing.destruction_04";

	/****	FACEBOOK	****/
	public const string EXTREME_CAR_FACEBOOK_ID						= "YOUR_FACEBOOK_APP_ID";

	/**
	 * ANALYTICS TRACKING CODE
	 **/
	public const string ANALYTICS_TRACKING_CODE_EXTREME 			= "YOUR_ANALYTICS_TRACKING_CODE";


	/// <summary>
	/// The game's display name; the store product name further down uses the same string.
	/// </summary>
	public const string EXTREME_CAR_GAME_ID							= "Extreme Car Driving Simulator";
	
	//ADMOB 		- GOOLE PLAY
	public const string EXTREME_CAR_ADMOB_BANNER_GOOGLEPLAY_ID		= "YOUR_ADMOB_BANNER_GOOGLEPLAY_ID";
	/// <summary>
	/// Ad unit ids are grouped by store (Google Play, Amazon, Apple and Windows Phone) and by
	/// format (banner or interstitial).
	/// </summary>
	public const string EXTREME_CAR_ADMOB_INTERSTITIAL_GOOGLEPLAY_ID	= "YOUR_ADMOB_INTERSTITIAL_GOOGLEPLAY_ID";

	//ADMOB 		- AMAZON APPSTORE
	public const string EXTREME_CAR_AMAZON_APP_KEY					= "YOUR_AMAZON_APP_KEY";
	public const string EXTREME_CAR_ADMOB_BANNER_AMAZON_ID			= "YOUR_ADMOB_BANNER_AMAZON_ID";
	public const string EXTREME_CAR_ADMOB_INTERSTITIAL_AMAZON_ID		= "YOUR_ADMOB_INTERSTITIAL_AMAZON_ID";

	//ADCOLONY 		- AMAZON APPSTORE
	public const string EXTREME_CAR_ADCOLONY_AMAZON_APP_ID			= "YOUR_ADCOLONY_AMAZON_APP_ID";
	/// <summary>
	/// AdColony takes an app id plus zone ids, and rewarded videos use a zone of their own.
	/// </summary>
	public const string EXTREME_CAR_ADCOLONY_AMAZON_ZONE_ID			= "YOUR_ADCOLONY_AMAZON_ZONE_ID";
	public const string EXTREME_CAR_ADCOLONY_AMAZON_ZONE_REWARDS_ID	= "YOUR_ADCOLONY_AMAZON_ZONE_REWARDS_ID";

	//UNITY ADS 	- AMAZON APPSTORE
	public const string EXTREME_CAR_UNITY_ADS_AMAZON_ID			= "";
	public const string EXTREME_CAR_UNITY_ADS_AMAZON_VIDEO_REWARDS_ZONE				= "";

	//VUNGLE 		- AMAZON APPSTORE
	public const string EXTREME_CAR_VUNGLE_AMAZON_ID			= "YOUR_VUNGLE_AMAZON_ID";

	//ADMOB 		- APPLE APPSTORE
	public const string EXTREME_CAR_ADMOB_BANNER_IOS_ID				= "YOUR_ADMOB_BANNER_IOS_ID";
	public const string EXTREME_CAR_ADMOB_INTERSTITIAL_IOS_ID		= "YOUR_ADMOB_INTERSTITIAL_IOS_ID";

	//ADMOB 		- WINDOWS PHONE
	public const string EXTREME_CAR_ADMOB_BANNER_WP8_ID				= "";
	public const string EXTREME_CAR_ADMOB_INTERSTITIAL_WP8_ID		= "YOUR_ADMOB_INTERSTITIAL_WP8_ID";

	/// <summary>
	/// Shared ad unit and application ids that sit outside the per-store groups.
	/// </summary>
	public const string EXTREME_CAR_AD_UNIT_ID						= "YOUR_AD_UNIT_ID";
	public const string EXTREME_CAR_APPLICATION_ID					= "YOUR_APPLICATION_ID";

	/****** 		RATE MY GAME - iOS & Google PlayStore	**********/
	public const string RATE_GOOGLE_PLAY_ID_GAME_0						= "com.aim.racing";

	/// <summary>
	/// The Amazon rate id and the bundle identifier below both use the Google Play package string.
	/// </summary>
	public const string RATE_AMAZON_ID_GAME_0							= "com.aim.racing";

	public const string RATE_WINDOWS_PHONE_ID_GAME_0					= "YOUR_WINDOWS_PHONE_APP_ID";

	public const string RATE_IOS_ID_GAME_0								= "YOUR_IOS_APP_ID";

	/****** 			STORE - ITEMS LABELS OF GAME 0		*******/

	public const int TOTAL_PACKS_GAME_EXTREME							= 4;

	public const string PRODUCT_NAME_GAME_EXTREME						= "Extreme Car Driving Simulator";


	/****** 			PLAYERPREFS CONFIGURED BY PRODUCT		*******/

	public const string BUNDLE_IDENTIFIER_GAME_0						= "com.aim.racing";

	/****** 			MULTIPLAYER PHOTON APPID    		*******/
	public const string PHOTON_APPID_ANDROID_GAME_0						= "TODO";
	/// <summary>
	/// Photon app ids are set per platform, with separate values for Android and iOS.
	/// </summary>
	public const string PHOTON_APPID_IOS_GAME_0							= "TODO";
	
}
