/*
 * Keeps a networked car's pose in step across players through Photon serialization. The owner
 * writes its position, rotation and a tick counter on each send, and every two seconds stores
 * reconnection data. Remote copies push received snapshots into a newest-first buffer. In Update
 * they either snap to the newest snapshot or interpolate from their current pose toward the oldest
 * buffered snapshot newer than the last target. If interpolated positions stay NaN for 1.5 s, the
 * component falls back to snapping.
 */
using UnityEngine;
using System.Collections;
using GaldaRa.Network;

public class NetworkCarSynchronizer : NetworkBehaviour
{
    public enum SynchronizationType { None, InterpolationWithLerp }
	public SynchronizationType synchronizationType = SynchronizationType.InterpolationWithLerp;
    private Rigidbody sharedRigidbody;
    private Transform sharedTransform;
    private bool thereIsUpdate = false;

    public float syncDelay = 0f;
    private float syncTime = 0f;
    public float interpolationBackTime = 0.1f;
    /// <summary>
    /// Index 0 holds the newest snapshot. The array length must match bufferLength, which the shift
    /// and search loops rely on.
    /// </summary>
    public Snapshot[] buffer = new Snapshot[25];
    /// <summary>
    /// Counts the pending snapshots: each receive adds one, up to 25, and each search for a next
    /// target removes one.
    /// </summary>
    public int statesCount = 0;
    private int bufferLength = 25;
    private int ticks = 0;

    private float maxTimeWithNaNErrors = 1.5f;
    private float lastNaNErrorTimestamp = 0;
    private bool hasNaNError = false;

    private float spareLerp = 0f;
    private bool lastSnapshotReached = true;
    private bool statusReset = false;

    private Snapshot lastState;
    private Snapshot targetState;
    private float t;

    public int currentIndex = -1;


    private double lastPing = 0;
    private double averagePing = 0;
    private int pingSamples = 0;
    private double averageJitter = 0;
    private int jitterSamples = 0;
    public float averageFactor = 1f;


    [System.Serializable]
    public struct Snapshot
    {
        public Vector3 syncPosition;
        public Quaternion syncRotation;
        public double timeStamp;
        public int tick;
        public Snapshot(Vector3 syncPosition, Quaternion syncRotation, double timeStamp, int tick)
        {
            this.syncPosition = syncPosition;
            this.syncRotation = syncRotation;
            this.timeStamp = timeStamp;
            this.tick = tick;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (Manager.Instance.gameMode != Manager.GameMode.Multiplayer)
        {
            DestroyImmediate(this);
            return;
        }
        if (observed == null)
            observed = this;
        if (sharedRigidbody == null)
            sharedRigidbody = rigidbody;
        if (sharedTransform == null)
            sharedTransform = transform;
        // Remote copies become kinematic with no gravity, so physics does not fight the poses
        // written in Update.
        if (!isMine && sharedRigidbody)
        {
            sharedRigidbody.useGravity = false;
            sharedRigidbody.isKinematic = true;
        }
    }

    void Start()
    {
        if (isMine)
            StartCoroutine("SaveMyTransform");
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            SendProperties(ref stream);
        }
        else
        {
            ReceiveProperties(ref stream, info);
        }
    }

    private void SendProperties(ref PhotonStream stream)
    {
        // The write order must match the reads in ReceiveProperties: position, then rotation, then
        // tick.
        stream.SendNext(sharedTransform.position);
        stream.SendNext(sharedTransform.rotation);
        stream.SendNext(ticks);
        ticks++;
    }

    private void ReceiveProperties(ref PhotonStream stream, PhotonMessageInfo info)
    {
        Snapshot snap = new Snapshot(
            (Vector3)stream.ReceiveNext(),
            (Quaternion)stream.ReceiveNext(),
            info.timestamp,
            (int)stream.ReceiveNext());

        // Once more than one snapshot is pending, a packet older than the newest buffered one is
        // dropped. Below that count, late packets are still stored.
        if (statesCount > 1)
            if (snap.timeStamp < buffer[0].timeStamp)
                return;

        if (synchronizationType == SynchronizationType.None)
        {
            buffer[0] = snap;
            return;
        }
		
        // A packet whose timestamp equals the newest replaces it instead of being shifted in. A
        // shift drops the oldest slot, index 24.
        if (snap.timeStamp == buffer[0].timeStamp)
        {
            buffer[0] = snap;
        }
        else
        {
            for (int i = bufferLength - 1; i >= 1; i--)
            {
                buffer[i] = buffer[i - 1];
            }
            buffer[0] = snap;
            statesCount = Mathf.Min(statesCount + 1, bufferLength);
        }
    }

    /// <summary>
    /// NaN must persist for 1.5 s after it is first seen before interpolation is turned off. A
    /// single finite position clears the flag and restarts the timing.
    /// </summary>
    private void CheckNanValues()
    {
        Vector3 pos = sharedTransform.position;
        if (float.IsNaN(pos.x) || float.IsNaN(pos.y) || float.IsNaN(pos.z))
        {
            if (hasNaNError)
            {
                float timeWithNaNErrors = Time.time - lastNaNErrorTimestamp;
                if (timeWithNaNErrors >= maxTimeWithNaNErrors)
                {
                    Debug.LogWarning("La posicion interpolada tiene anomalias. Desactivando interpolacion");
                    synchronizationType = SynchronizationType.None;
                }
            }
            else
            {
                hasNaNError = true;
                lastNaNErrorTimestamp = Time.time;
            }
        }
        else
        {
            hasNaNError = false;
        }
    }

    void Update()
    {
        if (!isMine) {
            if (synchronizationType == SynchronizationType.None)
            {
                sharedTransform.position = buffer[0].syncPosition;
                sharedTransform.rotation = buffer[0].syncRotation;
            }
            else if (synchronizationType == SynchronizationType.InterpolationWithLerp)
            {
                if  (lastSnapshotReached){ 
                    if (!statusReset)
                    {
                        // The segment starts from the car's current pose, keyed by the last
                        // target's timestamp. statusReset stops this from repeating while the code
                        // waits for newer data.
                        lastState = new Snapshot(sharedTransform.position, sharedTransform.rotation, targetState.timeStamp, targetState.tick);
                        statusReset = true;
                    }
                    bool nextSnapshotAvailable = false;

                    // The spare is syncDelay minus the previous segment length, floored at 0. With
                    // syncDelay 0 the spare is 0 and every segment lasts 0.02 s.
                    spareLerp = Mathf.Max(syncDelay - interpolationBackTime, 0);
                    nextSnapshotAvailable = GetNextSnapshot(ref targetState, lastState.timeStamp);
                    if (nextSnapshotAvailable)
                    {
                        // Hay un nuevo estado para interpolar
                        float tickInterval = 0.02f;
                        // Each segment lasts a fixed 20 ms minus the spare, so it can reach zero
                        // or go negative when syncDelay is large; such a segment ends at once.
                        interpolationBackTime = tickInterval - spareLerp;
                        syncTime = 0f;
                        t = 0f;
                        lastSnapshotReached = false;
                        statusReset = false;
                    }
				}
					
                // atascarse en el último frame mientras no haya un nuevo estado de interpolacion para interpolar
                if (!lastSnapshotReached)
                {
					// delta de interpolación
                    syncTime += Time.deltaTime;
                    // A non-positive duration sets t to 1 at once and avoids dividing by zero.
                    // Otherwise a long frame can push t past 1; for example, 0.03 s into a 0.02 s
                    // segment gives t = 1.5, and the unclamped position overshoots the target by
                    // half a step.
                    t = interpolationBackTime > 0 ? syncTime / interpolationBackTime : 1f;
					
                    sharedTransform.position = Vector3LerpUnclamped(lastState.syncPosition, targetState.syncPosition, t);
                    sharedTransform.rotation = Quaternion.Slerp(lastState.syncRotation, targetState.syncRotation, t);
                    // The segment ends once t reaches 1, and the pose then holds until a newer
                    // snapshot is found.
                    lastSnapshotReached = (t >= 1);
                }
            }

            // error checking
            if (synchronizationType == SynchronizationType.InterpolationWithLerp)
                CheckNanValues();
        }
    }




    private Vector3 Vector3LerpUnclamped(Vector3 from, Vector3 to, float t)
    {        
        return new Vector3(
            from.x + ((to.x - from.x) * t),
            from.y + ((to.y - from.y) * t),
            from.z + ((to.z - from.z) * t)
        );
    }

    /// <summary>
    /// Scans from the oldest slot toward the newest and returns the first snapshot newer than
    /// timeStamp, which is the oldest one not yet used. If there is none, the newest is copied out
    /// and false is returned. Either way, one pending count is consumed.
    /// </summary>
    private bool GetNextSnapshot(ref Snapshot nextSnapShot, double timeStamp)
    {
        bool newSnapshotFound = false;
        if (statesCount == 0) return false;

        for (int i = bufferLength - 1; i >= 0; i--)
        {
            if (buffer[i].timeStamp > timeStamp)
            {
                nextSnapShot = buffer[i];
                newSnapshotFound = true;
                currentIndex = i;
                break;
            }
        }
        if (!newSnapshotFound)
            nextSnapShot = buffer[0];
        statesCount = Mathf.Max(statesCount - 1, 0);
        return newSnapshotFound;
    }

    private void CalculateAveragePing(double newPing)
    {
        // These are running means that weight each new sample by 1/(n+1). For example, an average
        // of 100 over 3 samples plus a new 60 gives (300+60)/4 = 90. Jitter averages the absolute
        // change from the previous ping.
        averagePing = (pingSamples * averagePing + newPing) / (pingSamples + 1);
        pingSamples = pingSamples + 1;

        double pingDiff = lastPing - newPing;
        if(pingDiff < 0)
            pingDiff *= -1;
        averageJitter = (jitterSamples * averageJitter + (pingDiff)) / (jitterSamples + 1);
        jitterSamples = jitterSamples + 1;

        lastPing = newPing;

    }

    /// <summary>
    /// Every 2 s while connected, saves the room name, the selected minigame and the car pose for a
    /// later reconnect.
    /// </summary>
    IEnumerator SaveMyTransform()
    {
        while (true)
        {
            yield return new WaitForSeconds(2f);
            if (Manager.Instance.networkManager.connected)
            Manager.Instance.connection.reconnectionData = new Connection.ReconnectData(
                Manager.Instance.networkRooms.currentRoom.name,
                Manager.Instance.networkGame.miniGameSelected,
                transform.position,
                transform.rotation);
        }
    }

    void OnEnable()
    {
        if (Manager.Instance.gameMode != Manager.GameMode.Multiplayer)
        {
            observed = null;
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        StopCoroutine("SaveMyTransform");
    }

}
