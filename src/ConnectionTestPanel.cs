/*
 * Runs a staged multiplayer readiness check. Network type, device performance and latency each
 * give a grade from 1 to 3 shown as a coloured light, and the worst grade becomes the final Green,
 * Yellow or Red result. That result decides whether to join a room at once, show a warning first,
 * or offer a way back. StartTest drives the stages as a coroutine with short pauses, ResetPanel
 * clears results before each run, and a connection failure event stops the run and marks the
 * network light red.
 */
using UnityEngine;
using System.Collections;
using GaldaRa.Network;

public class ConnectionTestPanel : MonoBehaviour 
{
    /// <summary>
    /// The result enums share one numeric meaning: 0 is no result, 1 is best and 3 is worst.
    /// CalculateFinalResult casts between them and SetColorResult switches on the raw value, so
    /// reordering members breaks both.
    /// </summary>
    public enum NetworkModeResult
    {
        None = 0,
        WIFI,
        ThreeG4G,
        Inadequate
    }

    public enum DevicePerformanceResult
    {
        None = 0,
        GoodPerformance,
        AcceptablePerformance,
        PoorPerformance
    }

    public enum QualityConnectionResult
    {
        None = 0,
        LowLatency,
        HighLatency,
        ToohighLatency
    }

    public enum FinalResult
    {
        None = 0,
        Green,
        Yellow,
        Red
    }

    public enum WarningReason
    {
        None = 0,
        ThreeG4G,
        ThreeG4GAndHighLatency,
        WIFIHighLatency
    }

    public Color defaultColor;
    public Color badResultColor;
    public Color acceptableResultColor;
    public Color perfectResult;

    /// <summary>
    /// Latency at or below 200 ms grades LowLatency, above 200 and below 900 grades HighLatency,
    /// and 900 or more grades ToohighLatency.
    /// </summary>
    private int greenLatencyThreshold = 200;
    private int yellowLatencyThreshold = 900;

    public UILabel lbBack;
    public UILabel lbResume;
    public UILabel lbResult;
    public UILabel lbWarningText;
    public GameObject spTest;
    public GameObject spWarningPanel;

    public UISprite spNetworkModeTestPointer;
    public UISprite spDevicePerformanceTestPointer;
    public UISprite spQualityConnectionTestPointer;

    public UISprite spNetworkModeTestLight;
    public UISprite spDevicePerformanceTestLight;
    public UISprite spQualityConnectionTestLight;

    public Connection connection;
    public AutoQualityChooser autoQualityChooser;

    public NetworkModeResult networkModeResult = NetworkModeResult.None;
    public DevicePerformanceResult devicePerformanceResult = DevicePerformanceResult.None;
    public QualityConnectionResult qualityConnectiontResult = QualityConnectionResult.None;
    public FinalResult finalResult = FinalResult.None;
    public WarningReason warningReason = WarningReason.None;

    // Use this for initialization
    void Start () 
    {
        connection = Manager.Instance.connection;
        autoQualityChooser = connection.gameObject.GetComponent<AutoQualityChooser>();
    }

    /// <summary>
    /// The panel is always reset; the test only starts when startProccess is true, otherwise
    /// StartConnectingProcess must be called later.
    /// </summary>
    public void Show(bool startProccess = false)
    {
        ResetPanel();
        
        if ( startProccess )
        {
            StartConnectingProcess();
        }
    }

    public void StartConnectingProcess()
    {
        // Runs as a coroutine owned by this component, so disabling it or a connection failure
        // stops the test midway.
        StartCoroutine( "StartTest" );
    }

    /// <summary>
    /// Each stage shows its pointer, waits half a second, stores its grade in the matching field
    /// and colours its light. The whole run takes about 3.5 s before ExecuteDecisions acts on
    /// finalResult and warningReason.
    /// </summary>
    IEnumerator StartTest()
    {
        lbResume.text = Localization.Get("multiplayer_connectiontest_validating");
        yield return new WaitForSeconds(0.5f);

        NGUITools.SetActive(spNetworkModeTestPointer.gameObject, true);
        yield return new WaitForSeconds(0.5f);
        networkModeResult = DoNetworkModeTest();
        SetColorResult((byte)networkModeResult, spNetworkModeTestLight);
        NGUITools.SetActive(spNetworkModeTestPointer.gameObject, false);

        NGUITools.SetActive(spDevicePerformanceTestPointer.gameObject, true);
        yield return new WaitForSeconds(0.5f);
        devicePerformanceResult = DoDevicePerformanceTest();
        SetColorResult((byte)devicePerformanceResult, spDevicePerformanceTestLight);
        NGUITools.SetActive(spDevicePerformanceTestPointer.gameObject, false);

        NGUITools.SetActive(spQualityConnectionTestPointer.gameObject, true);
        yield return new WaitForSeconds(0.5f);
        qualityConnectiontResult = DoQualityConnectionTest();
        SetColorResult((byte)qualityConnectiontResult, spQualityConnectionTestLight);
        NGUITools.SetActive(spQualityConnectionTestPointer.gameObject, false);

        // Must come after all three stages, since it reads the three stored grades.
        finalResult = CalculateFinalResult();
        NGUITools.SetActive(lbResult.gameObject, true);
        SetColorResult((byte)finalResult, lbResult);
        yield return new WaitForSeconds(1.5f);

        ExecuteDecisions();
    }

    NetworkModeResult DoNetworkModeTest()
    {
        // Wi-Fi is checked first, so a device with both Wi-Fi and mobile data grades WIFI. Mobile
        // data only counts when the connection is reported fast; otherwise the result is
        // Inadequate (grade 3, red).
        if ( AndroidHelper.instance.IsWifiNetworkAvailable() )
        {
            return NetworkModeResult.WIFI;
        }
        else if ( AndroidHelper.instance.IsMobileNetworkAvailable() && AndroidHelper.instance.IsFastConnection() ) // Mobile 3G - 4G
        {
            return NetworkModeResult.ThreeG4G;
        }
        return NetworkModeResult.Inadequate;
    }

    DevicePerformanceResult DoDevicePerformanceTest()
    {
        return DevicePerformanceResult.GoodPerformance;
    }

    QualityConnectionResult DoQualityConnectionTest()
    {
        // Reads the running average kept by Connection, which is updated while connected and
        // outside a room. Example: 350 ms is above 200 and below 900, so HighLatency.
        int latency = Manager.Instance.connection.averagePing;
        if (latency <= greenLatencyThreshold) return QualityConnectionResult.LowLatency;
        else if (latency > greenLatencyThreshold && latency < yellowLatencyThreshold) return QualityConnectionResult.HighLatency;
        else return QualityConnectionResult.ToohighLatency;
    }

    FinalResult CalculateFinalResult()
    {
        FinalResult result = FinalResult.None;
        // Takes the worst (highest) of the three grades. Example: WIFI (1), GoodPerformance (1)
        // and HighLatency (2) give 2, which is Yellow.
        result = (FinalResult)networkModeResult;

        if (result < (FinalResult)devicePerformanceResult) result = (FinalResult)devicePerformanceResult;
        if (result < (FinalResult)qualityConnectiontResult) result = (FinalResult)qualityConnectiontResult;

        // Besides picking the colour, this sets the result text. For Green or Yellow on certain
        // networks it also sets a warningReason, which later routes to the warning panel instead
        // of joining; Red rewrites the summary text by network type.
        if (result == FinalResult.Green)
        {
            lbResult.text = Localization.Get("multiplayer_connectiontest_resultmessage_perfect");
            if (networkModeResult == NetworkModeResult.ThreeG4G)
            {
                warningReason = WarningReason.ThreeG4G;
                lbWarningText.text = Localization.Get("multiplayer_connectiontest_warning_3G4G");
            }
        }
        else if (result == FinalResult.Yellow)
        {
            lbResult.text = Localization.Get("multiplayer_connectiontest_resultmessage_good");
            if (networkModeResult == NetworkModeResult.ThreeG4G)
            {
                warningReason = WarningReason.ThreeG4GAndHighLatency;
                lbWarningText.text = Localization.Get("multiplayer_connectiontest_warning_3g4g_highlatency");
            }
            else if (networkModeResult == NetworkModeResult.WIFI)
            {
                warningReason = WarningReason.WIFIHighLatency;
                lbWarningText.text = Localization.Get("multiplayer_connectiontest_warning_wifi_highlatency");
            }
        }
        else if (result == FinalResult.Red)
        {
            lbResult.text = Localization.Get("multiplayer_connectiontest_resultmessage_bad");
            if (networkModeResult == NetworkModeResult.ThreeG4G)
                lbResume.text = Localization.Get("multiplayer_connectiontest_badresult_3g4g");
            else if (networkModeResult == NetworkModeResult.WIFI)
                lbResume.text = Localization.Get("multiplayer_connectiontest_badresult_wifi");
            else
                lbResume.text = Localization.Get("multiplayer_connectiontest_badresult_noconnected");
        }

        return result;
    }


    void ExecuteDecisions()
    {
        // Any warning hides the test view and shows the warning panel, and no room is joined here
        // in that case; PlayWithGoodResult and PlayWithPerfectResult join with the stored
        // finalResult.
        if (warningReason != WarningReason.None)
        {
            NGUITools.SetActive(spTest, false);
            NGUITools.SetActive(spWarningPanel, true);
        }

        if (finalResult == FinalResult.Red)
        {
            NGUITools.SetActive(lbBack.gameObject, true);
        }

        if (finalResult == FinalResult.Green && warningReason == WarningReason.None)
        {
            // Only a Green result with no warning joins automatically, and the final grade (1) is
            // passed as the latency group.
            Manager.Instance.networkRooms.FindRoomByLatencyGroupAndPlay((byte)finalResult);
        }
    }

    /// <summary>
    /// Restores the test view hidden by a warning and joins with the stored grade, so it depends on
    /// a completed run.
    /// </summary>
    public void PlayWithGoodResult()
    {
        lbResume.text = Localization.Get("multiplayer_connectiontest_joining");
        NGUITools.SetActive(spTest,true);
        NGUITools.SetActive(spWarningPanel, false);
        Manager.Instance.networkRooms.FindRoomByLatencyGroupAndPlay((byte)finalResult);
    }

    public void PlayWithPerfectResult()
    {
        lbResume.text = Localization.Get("multiplayer_connectiontest_joining");
        Manager.Instance.networkRooms.FindRoomByLatencyGroupAndPlay((byte)finalResult);
    }

    void ResetPanel()
    {
        // Clears all stored grades and hides the pointers, result label and back label, so a new
        // run starts from a blank panel; this also runs on every enable.
        spNetworkModeTestLight.color = defaultColor;
        spDevicePerformanceTestLight.color = defaultColor;
        spQualityConnectionTestLight.color = defaultColor;

        networkModeResult = NetworkModeResult.None;
        devicePerformanceResult = DevicePerformanceResult.None;
        qualityConnectiontResult = QualityConnectionResult.None;
        finalResult = FinalResult.None;
        warningReason = WarningReason.None;

        NGUITools.SetActive(spTest, true);
        NGUITools.SetActive(spWarningPanel, false);
        NGUITools.SetActive(spNetworkModeTestPointer.gameObject, false);
        NGUITools.SetActive(spDevicePerformanceTestPointer.gameObject, false);
        NGUITools.SetActive(spQualityConnectionTestPointer.gameObject, false);
        NGUITools.SetActive(lbResult.gameObject, false);
        NGUITools.SetActive(lbBack.gameObject, false);
    }

    void SetColorResult(byte result, UIWidget widget)
    {
        // Grade 0 means the stage produced no result, so the widget keeps its current colour and
        // only a log line is written.
        switch (result)
        {
            case 0:
                Debug.Log("Fallo al realizar el test");
                break;
            case 1:
                widget.color = perfectResult;
                break;
            case 2:
                widget.color = acceptableResultColor;
                break;
            case 3:
                widget.color = badResultColor;
                break;
        }
    }

    void OnEnable()
    {
        // Subscribed on each enable, since OnDisable unsubscribes.
        Manager.Instance.networkManager.OnAIMFailedToConnect += OnFailedToConnectCallback;
        // Resets on enable so a panel reopened after an earlier run shows no stale results.
        ResetPanel();
    }

    void OnFailedToConnectCallback(DisconnectionCause cause)
    {
        // Stops the running test so later stages cannot overwrite the failure display, then marks
        // the network light with the bad colour (grade 3) and offers the back label.
        this.StopAllCoroutines();

        SetColorResult(3, spNetworkModeTestLight);
        NGUITools.SetActive(lbBack.gameObject, true);
        lbResume.text = Localization.Get("minimum_req_connection");
        Debug.Log("Fallo de conexion. Causa: " + cause.ToString());
    }

    void OnDisable()
    {
        // Manager may already be destroyed during scene teardown, in which case the unsubscribe is
        // skipped.
        if ( Manager.Instance != null )
        {
            Manager.Instance.networkManager.OnAIMFailedToConnect -= OnFailedToConnectCallback;
            this.StopAllCoroutines();
        }
    }

    void OnDestroy()
    {
        if ( Manager.Instance != null )
        {
            // Repeats the OnDisable cleanup; removing a handler that is not attached has no
            // effect.
            Manager.Instance.networkManager.OnAIMFailedToConnect -= OnFailedToConnectCallback;
            this.StopAllCoroutines();
        }
    }
}
