/*
 * Bridges Unity to Android advertising by calling methods on the current Android activity through
 * JNI, and schedules ads on timers. Start keeps the object across scene loads when an
 * AndroidCallUnity object exists, stamps the three timers with Time.time, and five seconds later
 * GetOpen reads a comma-separated remote setting that gives the reward-video, interstitial and
 * full-screen intervals in minutes. Update fires each ad once its own interval has passed and more
 * than 30 seconds have passed since tempShowTime. ShowVideo with an Action stores it in the shared
 * static OnRewardSuccess, which AndroidSdkResult invokes when the Java side sends "success".
 */
using System;
using UnityEngine;

public class YAdsController : MonoBehaviour
{

    /// <summary>
    /// 多久展示一次激励视频
    /// </summary>
    public static float maxGameInspireVideoTime;

    /// <summary>
    /// Time.time of the last reward-video request; Update and both ShowVideo overloads reset it, so
    /// a manual reward video also pushes back the timed one.
    /// </summary>
    public static float currentGameInspireVideoTime;

    /// <summary>
    /// Seconds between timed full-screen videos; GetOpen sets it from field 5 of the remote setting
    /// times 60.
    /// </summary>
    public static float maxGameFullVideoTime;
    /// <summary>
    /// Time.time of the last timed full-screen video; only Start and Update set it, so calling
    /// ShowFullVideo directly does not delay the timed one.
    /// </summary>
    public static float curentGameFullVideoTime;

    /// <summary>
    /// 购买赛车展示全屏视频的概率
    /// </summary>
    public static int maxBuyCarFullVideoRate;
    // 过关全屏激励视频播放概率
    public static int maxOverFullVideoRate;
    /// <summary>
    /// 激励视频回调
    /// </summary>
    public static Action OnRewardSuccess;



    /// <summary>
    /// 插屏概率 100代表100%
    /// </summary>
    public static float maxInsertVideoRate;

    public static float currentInsertVideoRate;
    /// <summary>
    /// 展示广告的时间
    /// </summary>
    public static float tempShowTime;
    /// <summary>
    /// 多久显示一次插屏广告
    /// </summary>
    public static float maxInsertVideoTime;
    /// <summary>
    /// Time.time of the last timed interstitial; ShowInsert itself never touches it.
    /// </summary>
    public static float currentInsertVideoTime;

    void Start()
    {
        Debug.LogError("yyy YAdsController  " + gameObject.name);
        // DontDestroyOnLoad applies only when an object named AndroidCallUnity exists at the
        // moment Start runs.
        if (GameObject.Find("AndroidCallUnity"))
        {
            DontDestroyOnLoad(transform.gameObject);
        }
        // Invoke by name delays GetOpen by 5 seconds; until it assigns them, all three maxima stay
        // at 0.
        Invoke("GetOpen", 5);
        // Starting the timers at Time.time means each interval counts from when this component
        // starts, not from app launch.
        currentGameInspireVideoTime = Time.time;
        currentInsertVideoTime = Time.time;
        curentGameFullVideoTime = Time.time;
    }


    /// <summary>
    /// Each ad sent sets tempShowTime, so ads go out at least 30 seconds apart, also while the
    /// intervals are still 0. Example: with maxInsertVideoTime 120, the first interstitial goes out
    /// on the first frame after Time.time passes 120, and the next one about 120 seconds after that.
    /// </summary>
    public void Update()
    {
        if (Time.time - currentInsertVideoTime > maxInsertVideoTime && Time.time - tempShowTime > 30)
        {
            // The timer is reset before the call, so even if ShowInsert throws, the next attempt
            // waits a full interval.
            currentInsertVideoTime = tempShowTime = Time.time;
            ShowInsert(2, "两分钟插屏");
        }
        if (Time.time - currentGameInspireVideoTime > maxGameInspireVideoTime && Time.time - tempShowTime > 30)
        {
            currentGameInspireVideoTime = tempShowTime = Time.time;
            // The "" argument selects the private string overload, which leaves OnRewardSuccess as
            // it is, so a callback set by an earlier ShowVideo call still runs if this video
            // reports success.
            ShowVideo(2, "十分钟激励视频屏", "");
        }
        if (Time.time - curentGameFullVideoTime > maxGameFullVideoTime && Time.time - tempShowTime > 30)
        {
            curentGameFullVideoTime = tempShowTime = Time.time;
            ShowFullVideo(1, "五分钟全屏");
        }
    }

    /// <summary>
    /// Constructs a new instance of the Java class on every call instead of using the current
    /// activity; there is no try/catch, so a JNI failure reaches the caller.
    /// </summary>
    public static void ShowToast(string message)
    {
        AndroidJavaObject activityJavaObj = new AndroidJavaObject("com.yy.yy.UnityActivity");
        activityJavaObj.Call("ShowToast", message);
        Debug.LogError("YAdsController ShowToast " + message);
    }

    /// <summary>
    /// Only calls logout on the current activity; nothing here quits the Unity player.
    /// </summary>
    public static void Exit()
    {
        Debug.LogError("YAdsController Exit ");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jc.GetStatic<AndroidJavaObject>("currentActivity").Call("logout");
    }



    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public static void ShowInsert(int type, string desc)
    {
        // type and desc go to showInteractionAD unchanged; there is no try/catch here, unlike the
        // video methods, so a JNI failure propagates out of Update.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jc.GetStatic<AndroidJavaObject>("currentActivity").Call("showInteractionAD", type, desc);
    }

    public static void CloseBanner()
    {
        Debug.LogError("YAdsController CloseBanner");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jc.GetStatic<AndroidJavaObject>("currentActivity").Call("closeBannerAD");
    }

    /// <summary>
    /// Called with a message from the Java side; only an exact, case-sensitive "success" runs the
    /// callback, and any other message is only logged. The callback is not cleared afterwards, so a
    /// later success runs it again unless ShowVideo replaces it.
    /// </summary>
    public void AndroidSdkResult(string msg)
    {
        Debug.LogError("返回=" + msg);
        if (msg.Equals("success"))
        {
            if (OnRewardSuccess != null)
            {
                OnRewardSuccess();
            }
        }
    }

    /// <summary>
    /// 展示全屏视频
    /// </summary>
    public static void ShowFullVideo(int type, string desc)
    {
        // Resets no timer, unlike the reward-video overloads.
        Debug.LogError("YAdsController ShowVideo" + type);
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jc.GetStatic<AndroidJavaObject>("currentActivity").Call("showFullRewardVideo", type, desc);
        }
        catch (Exception)
        {
            // Any exception from the JNI call is swallowed here and only logged together with
            // desc.
            Debug.Log(desc + "已经展示");
        }
    }

    /// <summary>
    /// Reads a comma-separated string from GetCustomText and uses only fields 0, 4 and 5, each a
    /// whole number of minutes converted to seconds. For example, "10,a,b,c,2,5" gives 600, 120 and
    /// 300.
    /// </summary>
    private void GetOpen()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            string fields = jc.GetStatic<AndroidJavaObject>("currentActivity").Call<string>("GetCustomText");
            Debug.Log("后台配置数据=" + fields);
            string[] Datas = fields.Split(',');
            maxGameInspireVideoTime = int.Parse(Datas[0]) * 60f;
            maxInsertVideoTime = int.Parse(Datas[4]) * 60f;
            maxGameFullVideoTime = int.Parse(Datas[5]) * 60f;
        }
        catch (Exception e)
        {
            Debug.Log("后台配置数据解析错误=" + e.Message);
        }
    }

    /// <summary>
    /// rewards is never read; this overload only resets the reward timer and requests the video,
    /// leaving OnRewardSuccess untouched.
    /// </summary>
    private static void ShowVideo(int type, string desc, string rewards = "")
    {
        Debug.LogError("YAdsController ShowVideo" + type);
        currentGameInspireVideoTime = Time.time;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jc.GetStatic<AndroidJavaObject>("currentActivity").Call("showRewardVideo", type, desc);
        }
        catch (Exception)
        {
            Debug.Log(desc + "已经展示");
        }
    }

    /// <summary>
    /// Overwrites OnRewardSuccess even with null, so calling without an action cancels a callback
    /// left by an earlier request.
    /// </summary>
    public static void ShowVideo(int type, string desc, Action action = null)
    {
        Debug.LogError("YAdsController ShowVideo" + type);
        currentGameInspireVideoTime = Time.time;
        OnRewardSuccess = action;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jc.GetStatic<AndroidJavaObject>("currentActivity").Call("showRewardVideo", type, desc);
        }
        catch (Exception)
        {
            Debug.Log(desc + "已经展示");
        }
    }

    /// <summary>
    /// 展示Banner
    /// </summary>
    public static void ShowBanner(string pos)
    {
        // pos is passed to showBannerAD unchanged, with no try/catch around the call.
        Debug.Log("YAdsController ShowBanner");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jc.GetStatic<AndroidJavaObject>("currentActivity").Call("showBannerAD", pos);
    }
}
