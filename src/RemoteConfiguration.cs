using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using GaldaRa.Utils.MiniJSON;

/// <summary>
/// Every setting lives in ObscuredPrefs under "CONFIG_" plus its key, so values persist across
/// launches and getters fall back to the built-in defaults until a file is stored.
/// </summary>
public class RemoteConfiguration : MonoBehaviour
{
  //#################################################################################
  //###                   Campos                                                  ###
  //###                                                                             ###
  //###                                                                             ###
  //#################################################################################

  #region Campos
  public delegate void RemoteConfigurationLoadCallBack ();
  /// <summary>
  /// Static, so subscribers stay attached across instances and must unsubscribe themselves.
  /// </summary>
  public static event RemoteConfigurationLoadCallBack OnRemoteConfigurationLoad;

  public string BUCKET_NAME;
  /// <summary>
  /// Raw parsed file; null until the first file is received in this session.
  /// </summary>
  public Dictionary<string, object> data;
  public TextAsset textAsset;

  private bool alreadyInit;
  private bool amazonJsonSuccess = false;
  private bool secondAttempt = false;

  //Claves usadas en PlayerPrefs
  private const string CONFIGURATION_PREFIX                 = "CONFIG";
  private const string CONFIG_FILENAME = "gameconfig";
  private const string CONFIG_FILENAME_SUFFIX = "_ANDROID";
  private const string CONFIG_FILENAME_DEBUG_SUFFIX = "_DEV";
  private const string CONFIG_FILENAME_EXTENSION = ".json";

  private const string KEY_LAST_REFRESH_DATE                = "lastRefresh";

  private const string KEY_AMAZON_REFRESH_RATE              = "amazon_refresh_rate";
  private const string KEY_TIME_BETWEEN_ENTER_TO_GAME_ADS   = "time_between_enter_to_game_ads";
  private const string KEY_MAX_TRYS_BETWEEN_CHALLENGE_ADS   = "max_challenge_trys_between_before_ad";
  private const string KEY_TIME_BETWEEN_321_ADS             = "time_between_321_ads";
  private const string KEY_TIME_BETWEEN_REGULAR_ADS         = "time_between_regular_ads";
  private const string KEY_MAX_CONSECUTIVE_ADMOB_IN_REGULAR_ADS = "max_consecutive_admob_in_regular_ads";
  private const string KEY_MAX_CONSECUTIVE_HEYZAP_IN_REGULAR_ADS = "max_consecutive_heyzap_in_regular_ads";
  private const string KEY_START_REGULAR_ADS_WITH_ADMOB     = "start_regular_ads_with_admob";
  private const string KEY_TIMES_PAUSED_BEFORE_PAUSE_AD     = "times_pause_before_pause_ad";

  private const string KEY_ADPLACEMENT_GO_TO_GAME_ADMOB           = "admob_adplacement_go_to_game";
  private const string KEY_ADPLACEMENT_FAIL_RETRY_CHALLENGES_ADMOB= "admob_adplacement_fail_or_retry_challenges";
  private const string KEY_ADPLACEMENT_START_END_CHALLENGES_ADMOB = "admob_adplacement_start_or_end_challenges";
  private const string KEY_ADPLACEMENT_PAUSE_ADMOB                = "admob_adplacement_pause";
  private const string KEY_ADPLACEMENT_GARAGE_ADMOB               = "admob_adplacement_garage";

  private const string KEY_ADPLACEMENT_GO_TO_GAME           = "global_adplacement_go_to_game";
  private const string KEY_ADPLACEMENT_FAIL_RETRY_CHALLENGES= "global_adplacement_fail_or_retry_challenges";
  private const string KEY_ADPLACEMENT_START_END_CHALLENGES = "global_adplacement_start_or_end_challenges";
  private const string KEY_ADPLACEMENT_PAUSE                = "global_adplacement_pause";
  private const string KEY_ADPLACEMENT_GARAGE               = "global_adplacement_garage";
  private const string KEY_ADPLACEMENT_321                  = "global_adplacement_321";
  private const string KEY_BANNER                           = "global_banner";
    
  private const string KEY_CROSSPROMO_MOREGAMES_LINK        = "link_more_games";
  private const string KEY_RATE_US_LINK                     = "rate_us_link";
  private const string KEY_ENABLE_RATE_US                   = "enable_rate_us";
  public const string KEY_CROSSPROMO_PAUSE                  = "pause_promo";

  private const string KEY_PAUSE_CROSSPROMO_MAX             = "pause_max_clicked_times";
  private const string KEY_PAUSE_CROSSPROMO_CLICKED_TIMES   = "pause_clicked";
  private const string KEY_CROSSPROMO_PAUSE_CLICKED         = "pause_promo_clicked";
  private const string KEY_MENU_CROSSPROMO_MAX              = "menu_max_clicked_times";
  private const string KEY_MENU_CROSSPROMO_CLICKED_TIMES    = "menu_clicked";
  private const string KEY_CROSSPROMO_MENU_CLICKED          = "menu_promo_clicked";
  private const string KEY_MENU_POPUP_CROSSPROMO_MAX        = "menu_popup_max_clicked_times";
  private const string KEY_MENU_POPUP_CROSSPROMO_CLICKED_TIMES = "menu_popup_clicked";
  private const string KEY_CROSSPROMO_MENU_POPUP_CLICKED     = "menu_popup_promo_clicked";
  private const string KEY_POPUP_FIRST_TIME                 = "popup_first_time";
  private const string KEY_POPUP_SHOW_TIMES                 = "popup_show_times";
  private const string KEY_POPUP_FREQUENCY                  = "popup_frequency";
  public const string KEY_CROSSPROMO_MENU_POPUP             = "menu_promo_popup";
  public const string KEY_CROSSPROMO_MENU                   = "menu_promo";
  public const string KEY_CROSSPROMO_PAUSE_PROMOTED         = "pause_promo_promoted";

  public const string KEY_TIME_SERVERS                      = "servers";

  private const int fallbackAmazonRefreshRate               = 0;
  private const int fallbackTimeBetween321Ads               = 165;
  private const int fallbackTimeBetweenRegularAds           = 0;
  private const int fallbackMaxChallengeTrysAds             = 6;
  private const int fallbackTimeBetweenGoToGameAds          = 1800;
  private const int fallbackConsecutiveHeyzapRegularAds     = 1;
  private const int fallbackConsecutiveAdmobRegularAds      = 4;
  private const bool fallbackStartRegularWithAdmob          = true;
  private const bool fallbackAdmobAdplacementGoToGame       = true;
  private const bool fallbackAdmobAdplacementFailRetryChallenges= true;
  private const bool fallbackAdmobAdplacementStartEndChallenges   = true;
  private const bool fallbackAdmobAdplacementPause          = true;
  private const bool fallbackAdmobAdplacementGarage         = true;
  private const int fallbackTimesPausedBeforePauseAd        = 1;

  private const bool fallbackGlobalAdplacementGoToGame      = true;
  private const bool fallbackGlobalAdplacementFailRetryChallenges= true;
  private const bool fallbackGlobalAdplacementStartEndChallenges   = true;
  private const bool fallbackGlobalAdplacementPause         = true;
  private const bool fallbackGlobalAdplacementGarage        = true;
  private const bool fallbackGlobalAdplacement321           = true;
  private const bool fallbackGlobalBanner                   = true;

  private const string fallbackCorsspromoMoreGameslink      = "market://search?q=pub:GaldaRa Racing";
  private const string fallbackRateUsLink                   = "market://details?id=com.example.app";
  private const bool fallbackEnableRateUs                   = true;
  /// <summary>
  /// Built-in default used until a file arrives and when a file lacks the key; the same shape is
  /// produced by ParseCrossPromoPause.
  /// </summary>
  private string fallbackCrossPromoPause                    = "{\"pause_promo\":[{\"icon\":\"DEFAULT\",\"link\":\"market://search?q=pub:GaldaRa Racing\",\"title\":\"\"}]}";
  private string fallbackCrossPromoMenu                     = "{\"menu_promo\":{\"icon\":\"DEFAULT\",\"link\":\"\",\"title\":\"\",\"promoted\":false}}";
  private string fallbackCrossPromoMenuPopup                = "{\"menu_promo_popup\":{\"icon\":\"DEFAULT\",\"link\":\"\",\"title\":\"\",\"promoted\":false}}";
  private string fallbackCrossPromoPausePromoted            = string.Empty;
  /// <summary>
  /// Same wrapped shape that ParseTimeServers writes, so readers need only one format.
  /// </summary>
  private string fallbackTimeServers                        = "{\"servers\":[\"time.google.com\",\"time.nist.gov\",\"time.windows.com\"]}";
  /// <summary>
  /// -1 is the default for the click limits; its meaning is decided by the code that reads these
  /// properties.
  /// </summary>
  private const int fallbackMenuMaxClickedTimes             = -1;
  private const int fallbackPauseMaxClickedTimes            = -1;
  /// <summary>
  /// 100000 is the default for the first-show and frequency popup settings until a file sets them.
  /// </summary>
  private const int fallbackPopupFirstTime                  = 100000;
  private const int fallbackPopupFrequency                  = 100000;
  private const int fallbackPopupMaxClickedTimes            = -1;

  #endregion

  //#################################################################################
  //###                   PROPERTIES                                              ###
  //###                                                                             ###
  //###                                                                             ###
  //#################################################################################

  #region PROPERTIES

  public int amazonRefreshRate
  {
    get
    {
      // Hours between fetches; compared with TotalHours in IsTimeToRefresh.
      return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_AMAZON_REFRESH_RATE, fallbackAmazonRefreshRate);
    }
    set
    {
      ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_AMAZON_REFRESH_RATE, value);
    }
  }

  public DateTime lastRefresh
  {
    get 
    {
      // Stored as the DateTime binary form in a string because prefs have no long type; "0"
      // decodes to DateTime.MinValue.
      return DateTime.FromBinary(long.Parse(ObscuredPrefs.GetString(CONFIGURATION_PREFIX + "_" + KEY_LAST_REFRESH_DATE, "0"))); 
    }
    set 
    {
      // Written in UTC by OnConfigurationFileReceived and compared against UTC or internet time in
      // IsTimeToRefresh.
      ObscuredPrefs.SetString(CONFIGURATION_PREFIX + "_" + KEY_LAST_REFRESH_DATE, value.ToBinary().ToString());
    }
  }

  public int timeBetween321Ads
  {
    get
    {
      return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_TIME_BETWEEN_321_ADS, fallbackTimeBetween321Ads);
    }
    set
    {
      ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_TIME_BETWEEN_321_ADS, value);
    }
  }

  public int timeBetweenRegularAds
  {
    get
    {
      return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_TIME_BETWEEN_REGULAR_ADS, fallbackTimeBetweenRegularAds);
    }
    set
    {
      ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_TIME_BETWEEN_REGULAR_ADS, value);
    }
  }

  public int maxChallengeTrysAds
  {
    get
    {
      return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_MAX_TRYS_BETWEEN_CHALLENGE_ADS, fallbackMaxChallengeTrysAds);
    }
    set
    {
      ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_MAX_TRYS_BETWEEN_CHALLENGE_ADS, value);
    }
  }

  public int timeBetweenGoToGameAds
  {
    get
    {
      return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_TIME_BETWEEN_ENTER_TO_GAME_ADS, fallbackTimeBetweenGoToGameAds);
    }
    set
    {
      ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_TIME_BETWEEN_ENTER_TO_GAME_ADS, value);
    }
  }

  public int consecutiveHeyzapRegularAds
  {
    get
    {
      return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_MAX_CONSECUTIVE_HEYZAP_IN_REGULAR_ADS, fallbackConsecutiveHeyzapRegularAds);
    }
    set
    {
      ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_MAX_CONSECUTIVE_HEYZAP_IN_REGULAR_ADS, value);
    }
  }

  public int consecutiveAdmobRegularAds
  {
    get
    {
      return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_MAX_CONSECUTIVE_ADMOB_IN_REGULAR_ADS, fallbackConsecutiveAdmobRegularAds);
    }
    set
    {
      ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_MAX_CONSECUTIVE_ADMOB_IN_REGULAR_ADS, value);
    }
  }

  public bool startRegularWithAdmob
  {
    get
    {
      return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_START_REGULAR_ADS_WITH_ADMOB, fallbackStartRegularWithAdmob);
    }
    set
    {
      ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_START_REGULAR_ADS_WITH_ADMOB, value);
    }
  }

  public bool admobAdplacementGoToGame
  {
    get
    {
      return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_GO_TO_GAME_ADMOB, fallbackAdmobAdplacementGoToGame);
    }
    set
    {
      ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_GO_TO_GAME_ADMOB, value);
    }
  }

  public bool admobAdplacementFailRetryChallenges
  {
    get
    {
      return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_FAIL_RETRY_CHALLENGES_ADMOB, fallbackAdmobAdplacementFailRetryChallenges);
    }
    set
    {
      ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_FAIL_RETRY_CHALLENGES_ADMOB, value);
    }
  }

  public bool admobAdplacementStartEndChallenges
  {
    get
    {
      return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_START_END_CHALLENGES_ADMOB, fallbackAdmobAdplacementStartEndChallenges);
    }
    set
    {
      ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_START_END_CHALLENGES_ADMOB, value);
    }
  }

  public bool admobAdplacementPause
  {
    get
    {
      return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_PAUSE_ADMOB, fallbackAdmobAdplacementPause);
    }
    set
    {
      ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_PAUSE_ADMOB, value);
    }
  }

  public bool admobAdplacementGarage
  {
    get
    {
      return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_GARAGE_ADMOB, fallbackAdmobAdplacementGarage);
    }
    set
    {
      ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_GARAGE_ADMOB, value);
    }
  }

  public int timesPausedBeforePauseAd
  {
      get
      {
          return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_TIMES_PAUSED_BEFORE_PAUSE_AD, fallbackTimesPausedBeforePauseAd);
      }
      set
      {
          ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_TIMES_PAUSED_BEFORE_PAUSE_AD, value);
      }
  }

  public bool globalAdplacementGoToGame
  {
      get
      {
          return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_GO_TO_GAME, fallbackGlobalAdplacementGoToGame);
      }
      set
      {
          ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_GO_TO_GAME, value);
      }
  }

  public bool globalAdplacementFailRetryChallenges
  {
      get
      {
          return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_FAIL_RETRY_CHALLENGES, fallbackGlobalAdplacementFailRetryChallenges);
      }
      set
      {
          ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_FAIL_RETRY_CHALLENGES, value);
      }
  }

  public bool globalAdplacementStartEndChallenges
  {
      get
      {
          return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_START_END_CHALLENGES, fallbackGlobalAdplacementStartEndChallenges);
      }
      set
      {
          ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_START_END_CHALLENGES, value);
      }
  }

  public bool globalAdplacementPause
  {
      get
      {
          return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_PAUSE, fallbackGlobalAdplacementPause);
      }
      set
      {
          ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_PAUSE, value);
      }
  }

  public bool globalAdplacementGarage
  {
      get
      {
          return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_GARAGE, fallbackGlobalAdplacementGarage);
      }
      set
      {
          ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_GARAGE, value);
      }
  }
    
  public bool globalAdplacement321
  {
      get
      {
          return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_321, fallbackGlobalAdplacement321);
      }
      set
      {
          ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_ADPLACEMENT_321, value);
      }
  }

  public bool globalBanner
  {
      get
      {
          return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_BANNER, fallbackGlobalBanner);
      }
      set
      {
          ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_BANNER, value);
      }
  }

  /**
   * JSON con: pause_promo: [
   *             { icon: “imagen”,
   *               link: “la URL del link”,
   *               title: “Titulo del título de la promoción”
   *             }
   *           ]
   */
  public string crossPromoPause
  {
    get
    {
      return ObscuredPrefs.GetString(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_PAUSE, fallbackCrossPromoPause);
    }
    set
    {
      ObscuredPrefs.SetString(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_PAUSE, value);
    }
  }

  /**
   * JSON con: menu_promo:
   *             { icon: “imagen”,
   *               link: “la URL del link”,
   *               title: “Titulo del título de la promoción”
   *             }
   *           
   */
  public string crossPromoMenu
  {
      get
      {
          return ObscuredPrefs.GetString(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_MENU, fallbackCrossPromoMenu);
      }
      set
      {
          ObscuredPrefs.SetString(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_MENU, value);
      }
  }

  /**
   * JSON con: menu_promo_popup:
   *             { icon: “imagen”,
   *               link: “la URL del link”,
   *               title: “Titulo del título de la promoción”
   *             }
  */
  public string crossPromoMenuPopup
  {
      get
      {
          return ObscuredPrefs.GetString(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_MENU_POPUP, fallbackCrossPromoMenuPopup);
      }
      set
      {
          ObscuredPrefs.SetString(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_MENU_POPUP, value);
      }
  }

  /**
   * JSON con: pause_promo_promoted:
   *             { icon: “imagen”,
   *               title: “Titulo del título de la promoción”
   *             }
  */
  public string crossPromoPausePromoted
  {
      get
      {
          return ObscuredPrefs.GetString(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_PAUSE_PROMOTED, fallbackCrossPromoPausePromoted);
      }
      set
      {
          ObscuredPrefs.SetString(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_PAUSE_PROMOTED, value);
      }
  }

  /**
   * JSON con: servers:
   *             [ "time.google.com",
   *               "time.nist.gov",
   *               "time.windows.com"
   *             ]
  */
  public string timeServers
  {
      get
      {
          return ObscuredPrefs.GetString(CONFIGURATION_PREFIX + "_" + KEY_TIME_SERVERS, fallbackTimeServers);
      }
      set
      {
          ObscuredPrefs.SetString(CONFIGURATION_PREFIX + "_" + KEY_TIME_SERVERS, value);
      }
  }

  public string crosspromoMoreGameslink
  {
      get
      {
          return ObscuredPrefs.GetString(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_MOREGAMES_LINK, fallbackCorsspromoMoreGameslink);
      }
      set
      {
          ObscuredPrefs.SetString(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_MOREGAMES_LINK, value);
      }
  }

  public string rateUsLink
  {
      get
      {
          return ObscuredPrefs.GetString(CONFIGURATION_PREFIX + "_" + KEY_RATE_US_LINK, fallbackRateUsLink);
      }
      set
      {
          ObscuredPrefs.SetString(CONFIGURATION_PREFIX + "_" + KEY_RATE_US_LINK, value);
      }
  }

  public bool enableRateUs
  {
      get
      {
          return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_ENABLE_RATE_US, fallbackEnableRateUs);
          
      }
      set
      {
          ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_ENABLE_RATE_US, value);
      }
  }

  /********************
   * Valores variables
   ********************/

  public int menuMaxClickedTimes
  {
      get
      {
          return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_MENU_CROSSPROMO_MAX, fallbackMenuMaxClickedTimes);
      }
      set
      {
          ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_MENU_CROSSPROMO_MAX, value);
      }
  }

  public int menuClickedTimes
  {
      get
      {
          // Click counters and flags are local state; SetVariablesInMemory never writes them, so a
          // new file does not reset them.
          return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_MENU_CROSSPROMO_CLICKED_TIMES, 0);
      }
      set
      {
          ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_MENU_CROSSPROMO_CLICKED_TIMES, value);
      }
  }

  public bool crossPromoMenuClicked
  {
      get
      {
          return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_MENU_CLICKED, false);
      }
      set
      {
          ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_MENU_CLICKED, value);
      }
  }

  public int pauseMaxClickedTimes
  {
      get
      {
          return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_PAUSE_CROSSPROMO_MAX, fallbackPauseMaxClickedTimes);
      }
      set
      {
          ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_PAUSE_CROSSPROMO_MAX, value);
      }
  }

  public int pauseClickedTimes
  {
      get
      {
          return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_PAUSE_CROSSPROMO_CLICKED_TIMES, 0);
      }
      set
      {
          ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_PAUSE_CROSSPROMO_CLICKED_TIMES, value);
      }
  }

  public bool crossPromoPauseClicked
  {
      get
      {
          return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_PAUSE_CLICKED, false);
      }
      set
      {
          ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_PAUSE_CLICKED, value);
      }
  }

  public int menuPopupShowTimes
  {
      get
      {
          return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_POPUP_SHOW_TIMES, 0);
      }
      set
      {
          ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_POPUP_SHOW_TIMES, value);
      }
  }

  public int menuPopupFirstTime
  {
      get
      {
          return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_POPUP_FIRST_TIME, fallbackPopupFirstTime);
      }
      set
      {
          ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_POPUP_FIRST_TIME, value);
      }
  }

  public int menuPopupFrequency
  {
      get
      {
          return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_POPUP_FREQUENCY, fallbackPopupFrequency);
      }
      set
      {
          ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_POPUP_FREQUENCY, value);
      }
  }

  public int menuPopupMaxClickedTimes
  {
      get
      {
          return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_MENU_POPUP_CROSSPROMO_MAX, fallbackPopupMaxClickedTimes);
      }
      set
      {
          ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_MENU_POPUP_CROSSPROMO_MAX, value);
      }
  }

  public int menuPopupClickedTimes
  {
      get
      {
          return ObscuredPrefs.GetInt(CONFIGURATION_PREFIX + "_" + KEY_MENU_POPUP_CROSSPROMO_CLICKED_TIMES, 0);
      }
      set
      {
          ObscuredPrefs.SetInt(CONFIGURATION_PREFIX + "_" + KEY_MENU_POPUP_CROSSPROMO_CLICKED_TIMES, value);
      }
  }

  public bool crossPromoMenuPopupClicked
  {
      get
      {
          return ObscuredPrefs.GetBool(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_MENU_POPUP_CLICKED, false);
      }
      set
      {
          ObscuredPrefs.SetBool(CONFIGURATION_PREFIX + "_" + KEY_CROSSPROMO_MENU_POPUP_CLICKED, value);
      }
  }

  #endregion

  //#################################################################################
  //###                   METODOS                                                 ###
  //###                                                                             ###
  //###                                                                             ###
  //#################################################################################

  #region MÉTODOS

  /// <summary>
  /// The "Start" callback.
  /// </summary>
  void Start ()
  {
    RequestConfigurationFile();
  }

  void RequestConfigurationFile (){
    // amazonJsonSuccess guards against a second fetch once one file has loaded in this session;
    // IsTimeToRefresh gates on the stored refresh period.
    if(IsTimeToRefresh () && !amazonJsonSuccess){
      try{
        GameObject go = new GameObject ();
        ServerClientS3 serverClientS3 = go.AddComponent<ServerClientS3> ();
        // Throws NullReferenceException if no object named "CarDepot" exists; the catch below logs
        // it and no retry coroutine is started.
        DepotInfo container = GameObject.Find ("CarDepot").GetComponent<DepotInfo> ();
        string key = container.Decript ();
        string filename = CONFIG_FILENAME;
        // Debug builds fetch gameconfig_DEV.json, release builds gameconfig_ANDROID.json.
        if (Debug.isDebugBuild) {
          filename += CONFIG_FILENAME_DEBUG_SUFFIX;
        } else {
          filename += CONFIG_FILENAME_SUFFIX;
        }
        filename += CONFIG_FILENAME_EXTENSION;
        // The callback may run later; exceptions raised inside it are not caught by this try
        // block.
        serverClientS3.LoadJson (key, BUCKET_NAME, filename, OnConfigurationFileReceived);  
        // Only the first call schedules the retry, so at most two requests are made per session.
        if (!secondAttempt) {
          // Started by name so the string must match the coroutine method exactly.
          StartCoroutine ("WaitAndCheckOneMoreTime");
        }
      }catch (Exception exception){
        Debug.LogError("Error al cargar archivo de configuración remoto de Amazon.");
        Debug.LogException(exception, this);
        if (secondAttempt && alreadyInit){
          //We already give the remote configuration a little chance. We go on locally. 
        }
      }
    }    
  }

  /// <summary>
  /// This method is executed when a configuration file is received from amazon
  /// </summary>
  /// <param name="file">File reveived.</param>
  private string OnConfigurationFileReceived (string file)
  {
    try
    {
      // MiniJSON yields null for invalid text or a non-object root; the cast then leaves json null
      // and the first indexer in SetVariablesInMemory throws, which the catch below logs.
      Dictionary<string, object> json = Json.Deserialize(file) as Dictionary<string, object>;            
      // Assigned before SetVariablesInMemory because ParseCrossPromoPause and ParseTimeServers
      // read this field through the Manager singleton instead of their json argument.
      data = json;
      // Runs before the success flag is set; if any parser throws midway, the properties already
      // written keep their new values, later ones keep the old stored values, and
      // amazonJsonSuccess stays false so the one-minute retry can fetch again.
      SetVariablesInMemory (json);
      amazonJsonSuccess = true;
      Debug.Log ("Archivo de configuración remoto de amazon actualizado y cargado correctamente");
    }
    catch (Exception exception)
    {
      Debug.LogError("Error al parsear archivo de configuración de amazon.");
      Debug.LogException(exception, this);
    }
    // Set even when parsing failed, so a malformed file still postpones the next fetch for a full
    // refresh period rather than retrying on the next start.
    lastRefresh = DateTime.UtcNow;
    return file;
  }

  /// <summary>
  /// Waits a little time before asking again for config file from amazon.
  /// It is needed due to problems with cellphones time update.
  /// </summary>
  /// <returns>The and check one more time.</returns>
  private IEnumerator WaitAndCheckOneMoreTime ()
  {
    //Wait a minute before trying to load it from amazon again
    yield return new WaitForSeconds (60);
    // If the first file arrived within the minute nothing more is done; otherwise the refresh
    // check is repeated, now possibly against internet time.
    if (!amazonJsonSuccess) {
      secondAttempt = true;
      RequestConfigurationFile ();
    }
  }

  private bool IsTimeToRefresh ()
  {
    //Internet time. Exact time.
    if (Manager.Instance.timeManager.HasTimeFromInternet ()) {
      // The stored value is a UTC DateTime binary; with no stored value, "0" parses to
      // DateTime.MinValue, so the span is huge and the first run always refreshes.
      DateTime lastRefresh = this.lastRefresh;
      DateTime currentTime = Manager.Instance.timeManager.GetTimeFromInternet ();
      TimeSpan currentSpan = currentTime - lastRefresh;
      Debug.Log ("RemoteConfiguration. Hora de Internet. Tenian que pasar como minimo " + amazonRefreshRate + " horas y han pasado " + currentSpan.TotalHours + " horas.");
      // Strictly greater than: with the fallback rate of 0 hours, any positive elapsed time
      // triggers a fetch, so until a file sets the rate every start refreshes.
      return currentSpan.TotalHours > amazonRefreshRate;
    } else {
      DateTime lastRefresh = this.lastRefresh;
      DateTime currentTime = DateTime.UtcNow;
      TimeSpan currentSpan = currentTime - lastRefresh;
      Debug.Log ("RemoteConfiguration. Hora local. Tenian que pasar como minimo " + amazonRefreshRate + " horas y han pasado " + currentSpan.TotalHours + " horas.");
      return currentSpan.TotalHours > amazonRefreshRate;
    }
  }

  /// <summary>
  /// Sets the variables in memory.
  /// </summary>
  /// <param name="json">Json.</param>
  private void SetVariablesInMemory (Dictionary<string, object> json)
  {
    timeBetween321Ads = ParseTimeBetween321Ads (json);
    timeBetweenRegularAds = ParseTimeBetweenRegularAds (json);
    maxChallengeTrysAds = ParseChallengeMaxTry (json);
    timeBetweenGoToGameAds = ParseGoToGameAd (json);
    consecutiveHeyzapRegularAds = ParseConsecutiveHeyzapRegular (json);
    consecutiveAdmobRegularAds = ParseConsecutiveAdmobRegular (json);
    startRegularWithAdmob = ParseFirstRegularAdIsAdmob (json);
    admobAdplacementGoToGame = ParseAdmobAdplacementGoToGame (json);
    admobAdplacementFailRetryChallenges=ParseAdmobAdplacementFailRetryChallenges(json);
    admobAdplacementStartEndChallenges=ParseAdmobAdplacementStartEndChallenges(json);
    admobAdplacementPause = ParseAdmobAdplacementGoToPause (json);
    admobAdplacementGarage = ParseAdmobAdplacementGoToGarage (json);
    timesPausedBeforePauseAd = ParseTimesPaused(json);
    globalAdplacementGoToGame = ParseGlobalAdplacementGoToGame (json);
    globalAdplacementFailRetryChallenges=ParseGlobalAdplacementFailRetryChallenges(json);
    globalAdplacementStartEndChallenges=ParseGlobalAdplacementStartEndChallenges(json);
    globalAdplacementPause = ParseGlobalAdplacementGoToPause (json);
    globalAdplacementGarage = ParseGlobalAdplacementGoToGarage (json);
    globalAdplacement321 = ParseGlobalAdplacement321(json);
    globalBanner = ParseGlobalBanner(json);
    crosspromoMoreGameslink = ParseCrosspromoMoreGamesLink (json);
    rateUsLink = ParseRateUsLink (json);
    enableRateUs = ParseEnableRateUs (json);
    amazonRefreshRate = ParseRefreshPeriod (json);
    pauseMaxClickedTimes = ParsePauseMaxClickedTimes (json);
    menuMaxClickedTimes = ParseMenuMaxClickedTimes (json);
    menuPopupMaxClickedTimes = ParseMenuPopupMaxClickedTimes (json);
    menuPopupFirstTime = ParseMenuPopupFirstTime (json);
    menuPopupFrequency = ParseMenuPopupFrequency (json);
    crossPromoPause = ParseCrossPromoPause (json);
    crossPromoMenu = ParseMenuCrossPromo (json);
    crossPromoMenuPopup = ParseMenuCrossPromoPopup (json);
    crossPromoPausePromoted = ParsePauseCrossPromoPromoted (json);
    timeServers = ParseTimeServers (json);
    // Only hides the button; turning the flag back on in a later file does not show it again here.
    if (!enableRateUs && Manager.Instance.guiMenuLogic!=null) {
        NGUITools.SetActive(Manager.Instance.guiMenuLogic.rateButton.gameObject,false);
    }

        // Copied every time a file loads, so any change the ads component made to this flag during
        // play is overwritten.
        Manager.Instance.ads.admobAdActive=Manager.Instance.remoteConfiguration.startRegularWithAdmob;

    // Listeners run only after every value is stored, so they always read the new settings.
    if (OnRemoteConfigurationLoad != null) {
      OnRemoteConfigurationLoad ();
    }
  }

  /// <summary>
  /// Parses the refresh period of remote configuration
  /// </summary>
  /// <returns>Refresh period.</returns>
  /// <param name="json">Json.</param>
  private int ParseRefreshPeriod (Dictionary<string, object> json)
  {
    Debug.Log (KEY_AMAZON_REFRESH_RATE + json [KEY_AMAZON_REFRESH_RATE]);
    // MiniJSON returns whole numbers as long, so the unboxing must be to long before narrowing; a
    // float value in the file or a missing key throws and aborts the whole load. Values beyond int
    // range wrap silently.
    return (int)(long)json [KEY_AMAZON_REFRESH_RATE];
  }

  /// <summary>
  /// Parses the time between 321 ads
  /// </summary>
  /// <returns>The between321ads.</returns>
  /// <param name="json">Json.</param>
  private int ParseTimeBetween321Ads (Dictionary<string, object> json)
  {
    Debug.Log (KEY_TIME_BETWEEN_321_ADS + json [KEY_TIME_BETWEEN_321_ADS]);
    // Same long-then-int unboxing as the other integer keys; the key is required, a missing one
    // throws KeyNotFoundException.
    return (int)(long)json [KEY_TIME_BETWEEN_321_ADS];
  }

  /// <summary>
  /// Parses the time between regular ads in Go To Game
  /// </summary>
  /// <returns>The between regular ads.</returns>
  /// <param name="json">Json.</param>
  private int ParseTimeBetweenRegularAds (Dictionary<string, object> json)
  {
    Debug.Log (KEY_TIME_BETWEEN_REGULAR_ADS + json [KEY_TIME_BETWEEN_REGULAR_ADS]);
    return (int)(long)json [KEY_TIME_BETWEEN_REGULAR_ADS];
  }

  /// <summary>
  /// Parses the challenge max try from the remote configuration
  /// </summary>
  /// <returns>The challenge max try.</returns>
  /// <param name="json">Json.</param>
  private int ParseChallengeMaxTry (Dictionary<string, object> json)
  {
    Debug.Log (KEY_MAX_TRYS_BETWEEN_CHALLENGE_ADS + json [KEY_MAX_TRYS_BETWEEN_CHALLENGE_ADS]);
    return (int)(long)json [KEY_MAX_TRYS_BETWEEN_CHALLENGE_ADS];
  }

  /// <summary>
  /// Parses the GoTo game max time between ads.
  /// </summary>
  /// <returns>The go to game ad.</returns>
  /// <param name="json">Json.</param>
  private int ParseGoToGameAd (Dictionary<string, object> json)
  {
    Debug.Log (KEY_TIME_BETWEEN_ENTER_TO_GAME_ADS + json [KEY_TIME_BETWEEN_ENTER_TO_GAME_ADS]);
    return (int)(long)json [KEY_TIME_BETWEEN_ENTER_TO_GAME_ADS];
  }

  /// <summary>
  /// Parses the number of consecutive heyzap regular ads.
  /// </summary>
  /// <returns>The consecutive regular ads.</returns>
  /// <param name="json">Json.</param>
  private int ParseConsecutiveHeyzapRegular (Dictionary<string, object> json)
  {
    Debug.Log (KEY_MAX_CONSECUTIVE_HEYZAP_IN_REGULAR_ADS + json [KEY_MAX_CONSECUTIVE_HEYZAP_IN_REGULAR_ADS]);
    return (int)(long)json [KEY_MAX_CONSECUTIVE_HEYZAP_IN_REGULAR_ADS];
  }

  /// <summary>
  /// Parses the number of consecutive regular admob ads.
  /// </summary>
  /// <returns>The consecutive admob regular ads.</returns>
  /// <param name="json">Json.</param>
  private int ParseConsecutiveAdmobRegular (Dictionary<string, object> json)
  {
    Debug.Log (KEY_MAX_CONSECUTIVE_ADMOB_IN_REGULAR_ADS + json [KEY_MAX_CONSECUTIVE_ADMOB_IN_REGULAR_ADS]);
    return (int)(long)json [KEY_MAX_CONSECUTIVE_ADMOB_IN_REGULAR_ADS];
  }

  /// <summary>
  /// Parses a boolean value that states if admob is the provider of the first regular ad.
  /// </summary>
  /// <returns><c>true</c>, if regular ad is admob <c>false</c> otherwise.</returns>
  /// <param name="json">Json.</param>
  private bool ParseFirstRegularAdIsAdmob (Dictionary<string, object> json)
  {
    Debug.Log (KEY_START_REGULAR_ADS_WITH_ADMOB + json [KEY_START_REGULAR_ADS_WITH_ADMOB]);
    // The key is required and must be a JSON boolean; a string such as "true" throws
    // InvalidCastException.
    return (bool)json [KEY_START_REGULAR_ADS_WITH_ADMOB];
  }

  /// <summary>
  /// Parses if it is required to emit an admob ad when go to game is called.
  /// </summary>
  /// <returns><c>true</c>, if admob ad placement go to game was parsed, <c>false</c> otherwise.</returns>
  /// <param name="json">Json.</param>
  private bool ParseAdmobAdplacementGoToGame (Dictionary<string, object> json){
    Debug.Log (KEY_ADPLACEMENT_GO_TO_GAME_ADMOB + json [KEY_ADPLACEMENT_GO_TO_GAME_ADMOB]);
    return (bool)json [KEY_ADPLACEMENT_GO_TO_GAME_ADMOB];
  }

  /// <summary>
  /// Parses if it is required to emit an admob ad when fail retry challenges is called.
  /// </summary>
  /// <returns><c>true</c>, if admob ad placement fail retry challenges was parsed, <c>false</c> otherwise.</returns>
  /// <param name="json">Json.</param>
  private bool ParseAdmobAdplacementFailRetryChallenges (Dictionary<string, object> json){
    Debug.Log (KEY_ADPLACEMENT_FAIL_RETRY_CHALLENGES_ADMOB + json [KEY_ADPLACEMENT_FAIL_RETRY_CHALLENGES_ADMOB]);
    return (bool)json [KEY_ADPLACEMENT_FAIL_RETRY_CHALLENGES_ADMOB];
  }

  /// <summary>
  /// Parses if it is required to emit an admob ad when start or end challenges is called.
  /// </summary>
  /// <returns><c>true</c>, if admob ad placement start or end challenges was parsed, <c>false</c> otherwise.</returns>
  /// <param name="json">Json.</param>
  private bool ParseAdmobAdplacementStartEndChallenges (Dictionary<string, object> json){
    Debug.Log (KEY_ADPLACEMENT_START_END_CHALLENGES_ADMOB + json [KEY_ADPLACEMENT_START_END_CHALLENGES_ADMOB]);
    return (bool)json [KEY_ADPLACEMENT_START_END_CHALLENGES_ADMOB];
  }

  /// <summary>
  /// Parses if it is required to emit an admob ad when go to pause is called.
  /// </summary>
  /// <returns><c>true</c>, if admob ad placement go to pause was parsed, <c>false</c> otherwise.</returns>
  /// <param name="json">Json.</param>
  private bool ParseAdmobAdplacementGoToPause (Dictionary<string, object> json){
    Debug.Log (KEY_ADPLACEMENT_PAUSE_ADMOB + json [KEY_ADPLACEMENT_PAUSE_ADMOB]);
    return (bool)json [KEY_ADPLACEMENT_PAUSE_ADMOB];
  }

  /// <summary>
  /// Parses if it is required to emit an admob ad when go to garage is called.
  /// </summary>
  /// <returns><c>true</c>, if admob ad placement go to garage was parsed, <c>false</c> otherwise.</returns>
  /// <param name="json">Json.</param>
  private bool ParseAdmobAdplacementGoToGarage (Dictionary<string, object> json){
    Debug.Log (KEY_ADPLACEMENT_GARAGE_ADMOB + json [KEY_ADPLACEMENT_GARAGE_ADMOB]);
    return (bool)json [KEY_ADPLACEMENT_GARAGE_ADMOB];
  }

  /// <summary>
  /// Parses if it is required to emit an ad when go to game is called.
  /// </summary>
  /// <returns><c>true</c>, if global ad placement go to game was parsed, <c>false</c> otherwise.</returns>
  /// <param name="json">Json.</param>
  private bool ParseGlobalAdplacementGoToGame (Dictionary<string, object> json){
    Debug.Log (KEY_ADPLACEMENT_GO_TO_GAME + json [KEY_ADPLACEMENT_GO_TO_GAME]);
    return (bool)json [KEY_ADPLACEMENT_GO_TO_GAME];
  }

  /// <summary>
  /// Parses if it is required to emit an ad when fail retry challenges is called.
  /// </summary>
  /// <returns><c>true</c>, if global ad placement fail retry challenges was parsed, <c>false</c> otherwise.</returns>
  /// <param name="json">Json.</param>
  private bool ParseGlobalAdplacementFailRetryChallenges (Dictionary<string, object> json){
    Debug.Log (KEY_ADPLACEMENT_FAIL_RETRY_CHALLENGES + json [KEY_ADPLACEMENT_FAIL_RETRY_CHALLENGES]);
    return (bool)json [KEY_ADPLACEMENT_FAIL_RETRY_CHALLENGES];
  }

  /// <summary>
  /// Parses if it is required to emit an ad when start or end challenges is called.
  /// </summary>
  /// <returns><c>true</c>, if global ad placement start or end challenges was parsed, <c>false</c> otherwise.</returns>
  /// <param name="json">Json.</param>
  private bool ParseGlobalAdplacementStartEndChallenges (Dictionary<string, object> json){
    Debug.Log (KEY_ADPLACEMENT_START_END_CHALLENGES + json [KEY_ADPLACEMENT_START_END_CHALLENGES]);
    return (bool)json [KEY_ADPLACEMENT_START_END_CHALLENGES];
  }

  /// <summary>
  /// Parses if it is required to emit an ad when go to pause is called.
  /// </summary>
  /// <returns><c>true</c>, if global ad placement go to pause was parsed, <c>false</c> otherwise.</returns>
  /// <param name="json">Json.</param>
  private bool ParseGlobalAdplacementGoToPause (Dictionary<string, object> json){
    Debug.Log (KEY_ADPLACEMENT_PAUSE + json [KEY_ADPLACEMENT_PAUSE]);
    return (bool)json [KEY_ADPLACEMENT_PAUSE];
  }

  /// <summary>
  /// Parses if it is required to emit an ad when go to garage is called.
  /// </summary>
  /// <returns><c>true</c>, if global ad placement go to garage was parsed, <c>false</c> otherwise.</returns>
  /// <param name="json">Json.</param>
  private bool ParseGlobalAdplacementGoToGarage (Dictionary<string, object> json){
    Debug.Log (KEY_ADPLACEMENT_GARAGE + json [KEY_ADPLACEMENT_GARAGE]);
    return (bool)json [KEY_ADPLACEMENT_GARAGE];
  }

  /// <summary>
  /// Parses remote config global_adplacement_321
  /// </summary>
  /// <returns><c>true</c>, if global ad placement 321 was parsed, <c>false</c> otherwise.</returns>
  /// <param name="json">Json.</param>
  private bool ParseGlobalAdplacement321 (Dictionary<string, object> json){
    Debug.Log (KEY_ADPLACEMENT_321 + json [KEY_ADPLACEMENT_321]);
    return (bool)json [KEY_ADPLACEMENT_321];
  }

    /// <summary>
    /// Parses remote config global_banner
    /// </summary>
    /// <returns><c>true</c>, if global banner was parsed, <c>false</c> otherwise.</returns>
    /// <param name="json">Json.</param>
    private bool ParseGlobalBanner (Dictionary<string, object> json){
        Debug.Log (KEY_BANNER + json [KEY_BANNER]);
        return (bool)json [KEY_BANNER];
    }

  /// <summary>
  /// Parses the times paused.
  /// </summary>
  /// <returns>The times paused.</returns>
  /// <param name="json">Json.</param>
  private int ParseTimesPaused (Dictionary<string, object> json){
    Debug.Log (KEY_TIMES_PAUSED_BEFORE_PAUSE_AD + json [KEY_TIMES_PAUSED_BEFORE_PAUSE_AD]);
    return (int)(long)json [KEY_TIMES_PAUSED_BEFORE_PAUSE_AD];
  }

  /// <summary>
  /// Parses the crosspromo more games link.
  /// </summary>
  /// <returns>The crosspromo more gameslink.</returns>
  /// <param name="json">Json.</param>
  private string ParseCrosspromoMoreGamesLink (Dictionary<string, object> json){
    // Optional key: unlike the integer and boolean keys, its absence falls back to the built-in
    // link instead of failing the load.
    if (json.ContainsKey (KEY_CROSSPROMO_MOREGAMES_LINK)) {
      Debug.Log (KEY_CROSSPROMO_MOREGAMES_LINK + json [KEY_CROSSPROMO_MOREGAMES_LINK]);
      return (string)json [KEY_CROSSPROMO_MOREGAMES_LINK];
    } else {
      Debug.Log ("variable no definida en json: link_more_games");
      return fallbackCorsspromoMoreGameslink;
    }
  }

  /// <summary>
  /// Parses the rate us link.
  /// </summary>
  /// <returns>The rate us link.</returns>
  /// <param name="json">Json.</param>
  private string ParseRateUsLink (Dictionary<string, object> json){
    if (json.ContainsKey (KEY_RATE_US_LINK)) {
      Debug.Log (KEY_RATE_US_LINK + json [KEY_RATE_US_LINK]);
      return (string) json [KEY_RATE_US_LINK];
    } else {
      Debug.Log ("variable no definida en json: rate_us_link");
      return fallbackRateUsLink;
    }
  }

  /// <summary>
  /// Parses the enable rate us.
  /// If set to false the rate button of the menu is hidden.
  /// </summary>
  /// <returns><c>true</c>, if enable rate us was parsed, <c>false</c> otherwise.</returns>
  /// <param name="json">JSON.</param>
  private bool ParseEnableRateUs (Dictionary<string, object> json){
    Debug.Log (KEY_ENABLE_RATE_US + json [KEY_ENABLE_RATE_US]);
    return (bool)json [KEY_ENABLE_RATE_US];
  }

  /// <summary>
  /// Parses the menu popup max clicked times
  /// </summary>
  /// <returns>The menu popup max clicked times</returns>
  /// <param name="json">JSON.</param>
  private int ParseMenuPopupMaxClickedTimes (Dictionary<string, object> json){
    Debug.Log (KEY_MENU_POPUP_CROSSPROMO_MAX + json [KEY_MENU_POPUP_CROSSPROMO_MAX]);
    return (int)(long)json [KEY_MENU_POPUP_CROSSPROMO_MAX];
  }

  /// <summary>
  /// Parses the menu popup first time
  /// </summary>
  /// <returns>The menu popup first time</returns>
  /// <param name="json">JSON.</param>
  private int ParseMenuPopupFirstTime (Dictionary<string, object> json){
    Debug.Log (KEY_POPUP_FIRST_TIME + json [KEY_POPUP_FIRST_TIME]);
    return (int)(long)json [KEY_POPUP_FIRST_TIME];
  }

  /// <summary>
  /// Parses the menu popup frequency
  /// </summary>
  /// <returns>The menu popup frequency</returns>
  /// <param name="json">JSON.</param>
  private int ParseMenuPopupFrequency (Dictionary<string, object> json){
    Debug.Log (KEY_POPUP_FREQUENCY + json [KEY_POPUP_FREQUENCY]);
    return (int)(long)json [KEY_POPUP_FREQUENCY];
  }

  /// <summary>
  /// Parses the menu max clicked times
  /// </summary>
  /// <returns>The menu max clicked times</returns>
  /// <param name="json">JSON.</param>
  private int ParseMenuMaxClickedTimes (Dictionary<string, object> json){
    Debug.Log (KEY_MENU_CROSSPROMO_MAX + json [KEY_MENU_CROSSPROMO_MAX]);
    return (int)(long)json [KEY_MENU_CROSSPROMO_MAX];
  }

  /// <summary>
  /// Parses the pause max clicked times
  /// </summary>
  /// <returns>The pause max clicked times</returns>
  /// <param name="json">JSON.</param>
  private int ParsePauseMaxClickedTimes (Dictionary<string, object> json){
    Debug.Log (KEY_PAUSE_CROSSPROMO_MAX + json [KEY_PAUSE_CROSSPROMO_MAX]);
    return (int)(long)json [KEY_PAUSE_CROSSPROMO_MAX];
  }

  /// <summary>
  /// Parses the crossPromo pause
  /// </summary>
  /// <returns>The crossPromo pause</returns>
  /// <param name="json">JSON.</param>
  private string ParseCrossPromoPause (Dictionary<string, object> json){
    string jsonString = string.Empty;
    if (json.ContainsKey (KEY_CROSSPROMO_PAUSE)) {
      Dictionary<string, object> crosspromo_pause_json = new Dictionary<string, object> ();
      // Read from the data field rather than from json; the two are the same object only because
      // OnConfigurationFileReceived assigns data before parsing.
      List<object> pauseList = Manager.Instance.remoteConfiguration.data [KEY_CROSSPROMO_PAUSE] as List<object>;
      // The list is wrapped back under its own key, so the stored string has the same shape as
      // fallbackCrossPromoPause, e.g. {"pause_promo":[...]}.
      crosspromo_pause_json [KEY_CROSSPROMO_PAUSE] = pauseList;
      jsonString = Json.Serialize (crosspromo_pause_json);
    } else {
      jsonString = fallbackCrossPromoPause;
    }
    return jsonString;
  }

  /// <summary>
  /// Parses the crossPromo menu
  /// </summary>
  /// <returns>The crossPromo menu</returns>
  /// <param name="json">JSON.</param>
  private string ParseMenuCrossPromo (Dictionary<string, object> json){
    string jsonString = string.Empty;
    if (json.ContainsKey (KEY_CROSSPROMO_MENU)) {
      Dictionary<string, object> crossPromo_json = new Dictionary<string, object> ();
      // If the value is not an object the as-cast gives null and the stored JSON becomes
      // {"menu_promo":null}.
      Dictionary<string, object> menuDictionary = json [KEY_CROSSPROMO_MENU] as Dictionary<string, object>;
      crossPromo_json [KEY_CROSSPROMO_MENU] = menuDictionary;
      jsonString = Json.Serialize (crossPromo_json);
    } else {
      jsonString = fallbackCrossPromoMenu;
    }
    return jsonString;
  }

  /// <summary>
  /// Parses the crossPromo pause promoted
  /// </summary>
  /// <returns>The crossPromo pause promoted</returns>
  /// <param name="json">JSON.</param>
  private string ParsePauseCrossPromoPromoted (Dictionary<string, object> json){
    string jsonString = string.Empty;
    if (json.ContainsKey (KEY_CROSSPROMO_PAUSE_PROMOTED)) {
      Dictionary<string, object> crossPromoPromoted_json = new Dictionary<string, object> ();
      Dictionary<string, object> pausePromotedDictionary = json [KEY_CROSSPROMO_PAUSE_PROMOTED] as Dictionary<string, object>;
      crossPromoPromoted_json [KEY_CROSSPROMO_PAUSE_PROMOTED] = pausePromotedDictionary;
      jsonString = Json.Serialize (crossPromoPromoted_json);
    } else {
      // The fallback here is an empty string, not JSON, so readers of crossPromoPausePromoted must
      // handle an empty value.
      jsonString = fallbackCrossPromoPausePromoted;
    }
    return jsonString;
  }

  /// <summary>
  /// Parses the crossPromo popup menu
  /// </summary>
  /// <returns>The crossPromo popup menu.</returns>
  /// <param name="json">JSON.</param>
  private string ParseMenuCrossPromoPopup (Dictionary<string, object> json){
    string jsonString = string.Empty;
    if (json.ContainsKey (KEY_CROSSPROMO_MENU_POPUP)) {
      Dictionary<string, object> crossPromoPopup_json = new Dictionary<string, object> ();
      Dictionary<string, object> menuPopupDictionary = json [KEY_CROSSPROMO_MENU_POPUP] as Dictionary<string, object>;
      crossPromoPopup_json [KEY_CROSSPROMO_MENU_POPUP] = menuPopupDictionary;
      jsonString = Json.Serialize (crossPromoPopup_json);
    } else {
      jsonString = fallbackCrossPromoMenuPopup;
    }
    return jsonString;
  }

  /// <summary>
  /// Parses the time servers
  /// </summary>
  /// <returns>The time servers.</returns>
  /// <param name="json">JSON.</param>
  private string ParseTimeServers (Dictionary<string, object> json){
    string jsonString = string.Empty;
    if (json.ContainsKey (KEY_TIME_SERVERS)) {
      Dictionary<string, object> timeServers_json = new Dictionary<string, object> ();
      // Like the pause list, this reads the data field; with the key absent the three built-in
      // servers are kept.
      List<object> serversList = Manager.Instance.remoteConfiguration.data [KEY_TIME_SERVERS] as List<object>;
      timeServers_json [KEY_TIME_SERVERS] = serversList;
      jsonString = Json.Serialize (timeServers_json);
    } else {
      jsonString = fallbackTimeServers;
    }
    return jsonString;
  }

  #endregion
}
