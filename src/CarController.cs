/*
 * Drives one car as a Unity component that runs as a player car, a waypoint-following traffic car
 * or a braked empty car, depending on carMode. Awake builds four physics wheel colliders from the
 * visual wheel transforms and applies suspension and friction settings. OnEnable and OnDisable
 * keep a car count on the AIContoller of the traffic prefab and set or clear the route state. For
 * AI cars, Update turns raycasts and distances to the player into brake and steer, then walks the
 * waypoint graph through AIWayPoints and RandomWay. FixedUpdate turns steer, accel and brake into
 * gear changes, wheel torque, friction, visual wheel motion and engine sound.
 */
using System;
using UnityEngine;

public class CarController : MonoBehaviour
{
    public bool carParked;

    /// <summary>
    /// When this is set and inactive, FixedUpdate skips the input and AI throttle block, so accel
    /// and brake keep their previous values.
    /// </summary>
    public GameObject checkForActive;
    /// <summary>
    /// Selects the control path: Player reads input axes, AICar uses raycasts and waypoints, and
    /// Empty forces brake on with zero accel and zero steer angle.
    /// </summary>
    public CarMode carMode;

    /// <summary>
    /// All four wheel transforms are required, because Awake reads each one's localPosition and
    /// SetWheelParams throws on a null wheel.
    /// </summary>
    public Transform wheelFR_LOD0;
    public Transform wheelFL_LOD0;
    public Transform wheelRR_LOD0;
    public Transform wheelRL_LOD0;
    /// <summary>
    /// Front or All gives motor torque to wheels[0] and wheels[1], and Back or All gives it to
    /// wheels[2] and wheels[3].
    /// </summary>
    public JWheelDrive wheelDrive;
    public Transform carBody;
    private AudioSource audioSource;
    public GameObject brakeLightsParent;
    public GameObject frontLightsParent;

    public GameObject[] brakeLights;
    public GameObject[] frontLights;
    GameObject player;

    /// <summary>
    /// These suspension values are copied onto every generated collider in Awake. wheelRadius
    /// replaces the measured radius only when AutomaticWheelRadius is false.
    /// </summary>
    public float suspensionDistance = 0.2f;
    public float springs = 1000;
    public float dampers = 2;
    public bool AutomaticWheelRadius = true;
    public float wheelRadius = 0.1f;

    public float torque = 100;
    public float brakeTorque = 2000;

    /// <summary>
    /// For AI cars, Update overwrites this with 0 on one-way waypoints and 4 otherwise before it is
    /// used, so the random values set in Awake and OnEnable last only until a next_point exists.
    /// </summary>
    public float sideLength; //Se usa para determinar cuanto se va a mover el coche a la izquierda o a la derecha
    public float minSideLength;
    public float maxSideLength;

    public enum WayMove { Center = 1, Right = 2, Left = 3 }; // Para determinar si el coche va por la izquierda o derecha
    /// <summary>
    /// Right makes AIWayPoints follow way_next and Left makes it follow way_before. Center matches
    /// neither branch, so next_point is left unchanged.
    /// </summary>
    WayMove wayMove = WayMove.Center;

    /// <summary>
    /// Extra steering offset in degrees, added to targetAngle. The side raycasts push it toward +60
    /// or -60, and Update eases it back toward 0 every frame.
    /// </summary>
    float steerEvent;
    RaycastHit carHit;
    public float wheelWeight = 3;

    /// <summary>
    /// FixedUpdate assigns this to rigidbody.centerOfMass every step and rewrites its x and z from
    /// steer, speed and accel, so only y keeps its inspector value.
    /// </summary>
    public Vector3 shiftCentre = new Vector3(0, -0.25f, 0);
    public float maxSteerAngle = 30;
    public float steerSpeed = 3;
    public float fwdStiffness = 0.2f;
    public float swyStiffness = 0.2f;
    public float stiffness = 0.1f;
    /// <summary>
    /// An AI car farther than this from the player is passed to GetCarForInactiveTraffic. OnEnable
    /// replaces the default with the AIContoller's bigWaypointsDetectionArea.
    /// </summary>
    float clearDistance = 110.0f;
    float hurnTime;

    float targetAngle;
    /// <summary>
    /// Target speed taken from the current waypoint: 10 normally, and 0 at an active stop.
    /// FixedUpdate turns it into accel = pointspeed / rotateSpeed / 250.
    /// </summary>
    [HideInInspector]
    public float pointspeed;
    public Transform currentPoint;
    public Transform wayPoint;
    public Transform wayPoint2;
    /// <summary>
    /// Values 0, 1 and 2 choose the lane side and the side offset in Awake and OnEnable. OnDisable
    /// resets it to 0, and any other value leaves wayMove as it was.
    /// </summary>
    [HideInInspector]
    public int randomStart; // Se usa para elegir un punto de partida
    public Transform next_point;
    public float nextPointDistance = 5.0f;
    /// <summary>
    /// Holds the TrafficWaypoint.current value of the crossing exit last chosen. AIWayPoints
    /// compares it with each waypoint's current to decide whether that waypoint's stop applies.
    /// </summary>
    public string myStatue;
    /// <summary>
    /// wayActive is set only while RandomWay has accepted an exit and is cleared once that exit is
    /// applied. waysActive latches after a crossing has produced a next_point, so the same crossing
    /// is not rolled again each frame, and it clears when a plain waypoint becomes current.
    /// </summary>
    bool wayActive;
    bool waysActive;

    int waysRandom;

    /// <summary>
    /// Divides the AI throttle. Each side raycast hit sets it to 3, which cuts throttle to a third
    /// while swerving, and Update resets it to 1 every frame.
    /// </summary>
    float rotateSpeed = 1f;

    /// <summary>
    /// Indexes gears: 0 is reverse with a negative ratio, and 1 to 5 are forward gears.
    /// </summary>
    [HideInInspector]
    public int currentGear = 1;
    public bool automatic = true;

    /// <summary>
    /// Each ratio is multiplied both into the wheel-rpm-to-motorRPM conversion and into the output
    /// torque. The negative entry makes reverse push backwards.
    /// </summary>
    public float[] gears = { -10, 9, 6, 4.5f, 3, 2.5f };
    public Transform hitFront;
    public Transform hitRight;
    public Transform hitLeft;
    /// <summary>
    /// Torque multiplier per band of efficiencyTableStep RPM. For example, motorRPM 1900 gives
    /// index 7 and factor 1, while 5200 gives index 20 and factor 0.1.
    /// </summary>
    float[] efficiencyTable = { 0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 0.85f, 0.9f, 1, 1f, 0.95f, 0.8f, 0.7f, 0.6f, 0.5f, 0.45f, 0.4f, 0.36f, 0.33f, 0.3f, 0.2f, 0.1f, 0.05f };
    float efficiencyTableStep = 250;

    /// <summary>
    /// Automatic shifting goes up above shiftUpRPM with throttle and no brake, and goes down below
    /// shiftDownRPM only from gears above 1. idleRPM also sets the engine pitch baseline.
    /// </summary>
    public float shiftDownRPM = 1500;
    public float shiftUpRPM = 2500;
    public float idleRPM = 500;

    float steer;
    bool brake;

    AIContoller ACScript;

    /// <summary>
    /// Time.timeSinceLevelLoad before which shift requests are ignored: 1 s after an upshift and
    /// 0.1 s after a downshift.
    /// </summary>
    float shiftDelay;
    public AudioSource switchGear;
    [HideInInspector]
    public float motorRPM;
    [HideInInspector]
    public float speed;
    float wantedRPM;
    float curRotation;
    /// <summary>
    /// Divisor on tyre friction stiffness, starting at 1. FixedUpdate eases it between 1 and 10
    /// depending on braking and speed.
    /// </summary>
    float brackF = 1;

    public AudioClip brakeSound;
    float accel;
    /// <summary>
    /// Only slot 0 is used here. It is created on first ground contact as the holder of the
    /// brake-sound AudioSource.
    /// </summary>
    GameObject[] Particle = new GameObject[4];
    /// <summary>
    /// Delay in seconds after OnEnable before an AI car turns to face next_point.
    /// </summary>
    public const float LOOK_AT_TIME = 0.25f;
    /// <summary>
    /// Local x distance the car is moved in LookAtNextPoint when the road is not one-way.
    /// </summary>
    const float TWO_WAYS_CENTER_DISTANCE = 2f;

    /// <summary>
    /// Pairs a visual wheel with its generated collider. rotation is the accumulated spin angle in
    /// degrees, and curY is the rest local height that caps the visual suspension travel.
    /// </summary>
    class WheelData
    {
        public Transform transform;
        public GameObject go;
        public WheelCollider col;
        public Vector3 startPos;
        public float rotation;
        public float maxSteer;
        public bool motor;
        public float curY;
    }

    WheelData[] wheels;

    public bool showNormalGizmos;

    /// <summary>
    /// Builds a collider on a new "WheelCollider" child on the Traffic layer, placed at the wheel's
    /// position with the car's rotation. curY is taken from the wheel's own local y rather than
    /// from the argument.
    /// </summary>
    WheelData SetWheelParams(Transform wheel, float maxSteer, bool motor, float curY)
    {

        if (wheel == null)
        {
            throw new Exception("wheel not connected to script!");
        }

        WheelData data = new WheelData();
        GameObject goCollider = new GameObject("WheelCollider");
        goCollider.transform.parent = transform;
        goCollider.layer = LayerMask.NameToLayer("Traffic");
        goCollider.transform.position = wheel.position;
        goCollider.transform.eulerAngles = transform.eulerAngles;
        curY = wheel.transform.localPosition.y;
        // A WheelCollider is added to the visual wheel only so its radius can be copied to the new
        // collider. It is destroyed immediately afterwards, so the visual wheel carries no
        // collider.
        wheel.transform.gameObject.AddComponent<WheelCollider>();
        WheelCollider col = (WheelCollider)goCollider.AddComponent(typeof(WheelCollider));
        col.transform.localScale = wheel.transform.localScale;
        col.radius = wheel.transform.GetComponent<WheelCollider>().radius;

        Destroy(wheel.transform.GetComponent<WheelCollider>());
        col.motorTorque = 0;
        data.transform = wheel;
        data.curY = curY;
        data.go = goCollider;
        data.col = col;
        data.startPos = wheel.transform.localPosition;
        data.maxSteer = maxSteer;
        data.motor = motor;
        return data;
    }

    void Awake()
    {
        // Requires an InstanceTraffic in the scene whose trafficPrefab has an AIContoller. That
        // one component supplies the side limits and counts for every car.
        InstanceTraffic Traffic = FindObjectOfType(typeof(InstanceTraffic)) as InstanceTraffic;
        ACScript = Traffic.trafficPrefab.GetComponent<AIContoller>();
        minSideLength = ACScript.minSideLength;
        maxSideLength = ACScript.maxSideLength;
        // Case 0 keeps the car near the centre line with an offset in [-0.5, 0.5]. Cases 1 and 2
        // pick Left or Right with an offset between the AIContoller limits. OnEnable repeats this
        // on each activation.
        if (randomStart == 0)
        {
            wayMove = WayMove.Right;
            sideLength = UnityEngine.Random.Range(-0.5f, 0.5f);
        }
        else if (randomStart == 1)
        {
            wayMove = WayMove.Left;
            sideLength = UnityEngine.Random.Range(minSideLength, maxSideLength);
        }
        else if (randomStart == 2)
        {
            wayMove = WayMove.Right;
            sideLength = UnityEngine.Random.Range(minSideLength, maxSideLength);
        }
        player = Manager.Instance.gameLogic.instantiatedCar;
        wheels = new WheelData[4];
        // For example, JWheelDrive.All makes both flags true, so all four wheels receive torque.
        bool isFrontMotor = wheelDrive == JWheelDrive.Front || wheelDrive == JWheelDrive.All;
        bool isRearMotor = wheelDrive == JWheelDrive.Back || wheelDrive == JWheelDrive.All;

        // The index order matters: 0 and 1 are the front wheels that steer, and 2 and 3 are the
        // rear wheels with maxSteer 0. FixedUpdate uses wheels[2] and wheels[3] for rear-only
        // braking.
        wheels[0] = SetWheelParams(wheelFR_LOD0, maxSteerAngle, isFrontMotor, wheelFR_LOD0.localPosition.y);
        wheels[1] = SetWheelParams(wheelFL_LOD0, maxSteerAngle, isFrontMotor, wheelFL_LOD0.localPosition.y);
        wheels[2] = SetWheelParams(wheelRR_LOD0, 0, isRearMotor, wheelRR_LOD0.localPosition.y);
        wheels[3] = SetWheelParams(wheelRL_LOD0, 0, isRearMotor, wheelRL_LOD0.localPosition.y);

        // Values that are overriden ones, otherwise they use whatever they have
        // on the wheel collider itself
        foreach (WheelData wheel in wheels)
        {
            WheelCollider col = wheel.col;
            col.suspensionDistance = suspensionDistance;
            JointSpring spring = col.suspensionSpring;
            spring.spring = springs;
            spring.damper = dampers;
            col.suspensionSpring = spring;
            if (!AutomaticWheelRadius)
                col.radius = wheelRadius;
            col.mass = wheelWeight;

            // FixedUpdate rewrites both friction stiffnesses every step as stiffness / brackF. The
            // asymptote and slip values set here are also reapplied there.
            WheelFrictionCurve curve = col.forwardFriction;
            curve.asymptoteValue = 5000.0f;
            curve.extremumSlip = 2f;
            curve.asymptoteSlip = 20f;
            curve.stiffness = stiffness;
            col.forwardFriction = curve;

            WheelFrictionCurve curve1 = col.sidewaysFriction;
            curve1.asymptoteValue = 7500.0f;
            curve1.asymptoteSlip = 2f;
            curve1.stiffness = stiffness;
            col.sidewaysFriction = curve1;

        };
        // The engine loop is optional. FixedUpdate skips the pitch and volume update when it is
        // null.
        audioSource = (AudioSource)GetComponent(typeof(AudioSource));
        if (audioSource == null)
        {
            Debug.Log("No audio source, add one to the car with looping engine noise (but can be turned off");
        }
    }

    void OnEnable()
    {
        player = Manager.Instance.gameLogic.instantiatedCar;
        // numCars counts enabled cars. OnDisable decrements it, so every enable must be matched by
        // a disable.
        ACScript.numCars++;
        
        clearDistance = (ACScript.bigWaypointsDetectionArea);
        // Removes a LookAtNextPoint call still pending from an earlier activation, so at most one
        // runs per enable.
        CancelInvoke("LookAtNextPoint");
        if (randomStart == 0)
        {
            wayMove = WayMove.Right;
            sideLength = UnityEngine.Random.Range(-0.5f, 0.5f);
        }
        else if (randomStart == 1)
        {
            wayMove = WayMove.Left;
            sideLength = UnityEngine.Random.Range(minSideLength, maxSideLength);
        }
        else if (randomStart == 2)
        {
            wayMove = WayMove.Right;
            sideLength = UnityEngine.Random.Range(minSideLength, maxSideLength);
        }
        if (carMode == CarMode.AICar)
        {
            // LookAtNextPoint uses whatever next_point holds once the delay has passed.
            Invoke("LookAtNextPoint", LOOK_AT_TIME);
        }


    }

    void OnDisable()
    {
        ACScript.numCars--;
        // Clears the route so a re-enabled car rebuilds currentPoint, next_point and the stop
        // state from scratch.
        currentPoint = null;
        wayPoint = null;
        wayPoint2 = null;
        myStatue = string.Empty;
        randomStart = 0;
    }

    /// <summary>
    /// Turns the car toward next_point when one exists. Unless next_point is a one-way
    /// TrafficWaypoint, it then moves the car TWO_WAYS_CENTER_DISTANCE along its own local x axis,
    /// and it does the same when next_point is null.
    /// </summary>
    void LookAtNextPoint()
    {
        if (next_point != null)
            transform.LookAt(next_point);
        if (next_point == null || next_point.GetComponent<TrafficWaypoint>() == null || !next_point.GetComponent<TrafficWaypoint>().onlyOneWay)
        {
            transform.position = transform.TransformPoint(TWO_WAYS_CENTER_DISTANCE, 0, 0);
        }
    }

    void Update()
    {
        // Converts m/s to km/h, so 10 m/s gives 36. FixedUpdate uses this for shifting, braking
        // and sound.
        speed = rigidbody.velocity.magnitude * 3.6f;

        // Runs for every mode, and the rest of Update still runs after the car has been handed
        // over.
        if (player && Vector3.Distance(transform.position, player.transform.position) > clearDistance)
        {
            ACScript.GetCarForInactiveTraffic(this.gameObject);
        }
        if (carMode == CarMode.Empty)
        {
            brake = true;
        }

        bool hurry = false;
        // Player and empty cars skip all AI logic; empty cars have already had brake set.
        if (carMode == CarMode.Player || carMode == CarMode.Empty)
            return;

        if (steerEvent != 0f)
        {
            // Eases the swerve offset back toward 0. At 60 fps the blend factor is about 0.083 per
            // frame.
            steerEvent = Mathf.SmoothStep(steerEvent, 0f, Time.deltaTime * 5);
        }

        // The player counts as an obstacle within 2 units of the front probe, or within 1.5 units
        // of a side probe while steer exceeds 0.1. That brakes the car and sets hurry.
        if (Vector3.Distance(hitFront.position, player.transform.position) < 2f
            || (Vector3.Distance(hitRight.position, player.transform.position) < 1.5f && Mathf.Abs(steer) > 0.1f)
            || (Vector3.Distance(hitLeft.position, player.transform.position) < 1.5f && Mathf.Abs(steer) > 0.1f))
        {
            brake = true;
            hurry = true;
        }
        else
        {
            brake = false;
        }
        float y = 0f;
        float z = 0f;
        rotateSpeed = 1;
        // Casts three probes from hitFront. The ray origins sit at local x -10, 0 and 10, and the
        // directions are (-1.5,0,6), (0,0,3) and (1.5,0,6), with y doubling as the ray length of
        // 6, 3 and 6. A left-ray hit steers toward +60, a right-ray hit toward -60, and a centre
        // hit brakes.
        for (int i = 0; i != 3; i++)
        {
            Color lineColor = Color.white;
            if (i == 0)
            {
                lineColor = Color.blue;
                z = -1.5f;
                y = 6f;
            }
            if (i == 1)
            {
                lineColor = Color.magenta;
                z = 0;
                y = 3f;
            }
            if (i == 2)
            {
                lineColor = Color.yellow;
                z = 1.5f;
                y = 6f;
            }

            Debug.DrawRay(hitFront.TransformPoint(((Mathf.Repeat(i, 3f) - 1f) * 10f), 0f, 0f), hitFront.TransformDirection(z, 0f, y), lineColor);
            // Only colliders tagged "Car" count. The debug ray drawn above matches this cast
            // exactly.
            if (Physics.Raycast(hitFront.TransformPoint(((Mathf.Repeat(i, 3f) - 1f) * 10f), 0f, 0f), hitFront.TransformDirection(z, 0f, y), out carHit, y) && carHit.transform.CompareTag("Car"))
            {
                CarController carCon = carHit.transform.GetComponent<CarController>();
                if (i == 0)
                {
                    rotateSpeed = 3;
                    steerEvent = Mathf.SmoothStep(steerEvent, 60f, Time.deltaTime * 8f);
                }
                else if (i == 1)
                {
                    // A centre hit always brakes, and it also sets hurry when the car ahead is an
                    // Empty or Player car.
                    if (carHit.transform.CompareTag("Player") || carCon.carMode == CarMode.Empty || carCon.carMode == CarMode.Player)
                    {
                        hurry = true;
                    }
                    brake = true;
                }
                else if (i == 2)
                {
                    rotateSpeed = 3;
                    steerEvent = Mathf.SmoothStep(steerEvent, -60f, Time.deltaTime * 8f);
                }
            }
        }
        if (hurry)
        {
            hurnTime += Time.deltaTime;
        }

        // AIWayPoints may replace next_point, so the null check must follow it.
        AIWayPoints();

        if (next_point == null)
            return;
        Vector3 nextPointLocal = transform.InverseTransformPoint(next_point.position);

        // Adding sideLength to the local x shifts the aim point sideways. For a two-way point
        // straight ahead at local (0,0,20), atan2(4,20) gives about 11.3 degrees.
        if (next_point != null && next_point.GetComponent<TrafficWaypoint>() != null && next_point.GetComponent<TrafficWaypoint>().onlyOneWay)
        {
            sideLength = 0;
        }
        else
        {
            sideLength = 4;
        }
        targetAngle = Mathf.Atan2(nextPointLocal.x + sideLength, nextPointLocal.z);
        targetAngle *= Mathf.Rad2Deg;
        // With steerEvent added the angle can reach plus or minus 65 degrees, so steer can reach
        // about plus or minus 1.08. With steerSpeed 3 the SmoothStep factor is 1, so steer jumps
        // straight to the target.
        targetAngle = Mathf.Clamp(targetAngle + steerEvent, -60f - 5f, 60f + 5f);
        steer = Mathf.SmoothStep(steer, targetAngle / 60f, steerSpeed / 3f);
    }

    /// <summary>
    /// First makes next_point current once hitFront is within reach: a Crossing's stopDistance, or
    /// nextPointDistance otherwise. It then chooses the following point: at a crossing by one
    /// RandomWay call, latched by waysActive, and at a plain waypoint by following wayMove and
    /// setting pointspeed.
    /// </summary>
    void AIWayPoints()
    {
        if (next_point)
        {
            if (next_point.GetComponent<Crossing>())
            {
                if (Vector3.Distance(hitFront.position, next_point.position) < next_point.GetComponent<Crossing>().stopDistance && next_point != currentPoint)
                {
                    currentPoint = next_point;
                }
            }
            else if (Vector3.Distance(hitFront.position, next_point.position) < nextPointDistance && next_point != currentPoint)
            {
                currentPoint = next_point;
            }
        }
        if (currentPoint != null)
        {
            if (currentPoint.GetComponent<Crossing>())
            {
                if (!waysActive)
                {
                    Crossing cross = currentPoint.GetComponent<Crossing>();
                    next_point = RandomWay(next_point, cross.ways);
                    waysActive = true;
                }
            }
            else
            {
                // A current point without a Crossing is expected to carry a TrafficWaypoint.
                TrafficWaypoint curPoint = currentPoint.GetComponent<TrafficWaypoint>();
                // The stop applies only when the waypoint's current and myStatue are opposite,
                // "next" against "before". Because && binds before ||, the two pairings are tested
                // separately.
                if (curPoint.current == "next" && myStatue == "before" || curPoint.current == "before" && myStatue == "next")
                {
                    if (curPoint.stop)
                    {
                        brake = true;
                        pointspeed = 0;
                    }
                    else
                    {
                        pointspeed = 10;
                    }
                }
                else
                {
                    pointspeed = 10;
                }
                if (wayMove == WayMove.Right)
                {
                    // Remembering the last plain waypoint lets RandomWay refuse the crossing exit
                    // equal to it.
                    wayPoint2 = currentPoint;
                    next_point = curPoint.way_next;
                }
                else if (wayMove == WayMove.Left)
                {
                    wayPoint2 = currentPoint;
                    next_point = curPoint.way_before;
                }
                waysActive = false;
            }
        }
    }

    /// <summary>
    /// Chooses a crossing exit from 1 to ways. With more than one way it tries up to 35 random
    /// draws, rejecting the exit equal to wayPoint2 and any exit more than 10 units to the car's
    /// left. For example, an exit 15 units left gives a dot product of -15 and is refused. If no
    /// draw is accepted, waysRandom keeps its previous value.
    /// </summary>
    Transform RandomWay(Transform wayPoint, int ways)
    {
        if (!wayActive)
        {
            if (ways == 1)
            {
                waysRandom = 1;
                wayActive = true;
            }
            else
            {
                Vector3 left = transform.TransformDirection(Vector3.left);
                for (int j = 0; j < 35; j++)
                {
                    if (!wayActive)
                    {
                        // Logs in debug builds only, when a decision takes more than 15 draws.
                        if (j > 15 && Debug.isDebugBuild)
                        {
                            print("La decision en los cruces ha tomado mas de 15 iteraciones, si esto ocurre con frecuencia hay que arreglarlo" + j);
                        }

                        waysRandom = UnityEngine.Random.Range(1, ways + 1);
                        if (waysRandom == 1 && currentPoint.GetComponent<Crossing>().way1 != wayPoint2)
                        {
                            Vector3 w1 = transform.position - currentPoint.GetComponent<Crossing>().way1.position;
                            if (Vector3.Dot(left, w1) > -10f)
                            {
                                waysRandom = 1;
                                wayActive = true;
                                break;
                            }
                        }
                        else if (waysRandom == 2 && currentPoint.GetComponent<Crossing>().way2 != wayPoint2)
                        {
                            Vector3 w2 = transform.position - currentPoint.GetComponent<Crossing>().way2.position;
                            if (Vector3.Dot(left, w2) > -10f)
                            {
                                waysRandom = 2;
                                wayActive = true;
                                break;
                            }
                        }
                        else if (waysRandom == 3 && currentPoint.GetComponent<Crossing>().way3 != wayPoint2)
                        {
                            Vector3 w3 = transform.position - currentPoint.GetComponent<Crossing>().way3.position;
                            if (Vector3.Dot(left, w3) > -10f)
                            {
                                waysRandom = 3;
                                wayActive = true;
                                break;
                            }
                        }
                        else if (waysRandom == 4 && currentPoint.GetComponent<Crossing>().way4 != wayPoint2)
                        {
                            Vector3 w4 = transform.position - currentPoint.GetComponent<Crossing>().way4.position;
                            if (Vector3.Dot(left, w4) > -10f)
                            {
                                waysRandom = 4;
                                wayActive = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
        Crossing curCross = currentPoint.GetComponent<Crossing>();
        switch (waysRandom)
        {
            case 1:
                // The exit's object name must parse as an integer, and int.Parse throws otherwise.
                // A name above 1 sends the car Left onto way_before; otherwise it goes Right onto
                // way_next.
                if (int.Parse(curCross.way1.name) > 1)
                {
                    wayMove = WayMove.Left;
                }
                else
                {
                    wayMove = WayMove.Right;
                }
                wayPoint = curCross.way1;
                myStatue = curCross.way1.GetComponent<TrafficWaypoint>().current;
                wayActive = false;
                break;
            case 2:
                if (int.Parse(curCross.way2.name) > 1)
                {
                    wayMove = WayMove.Left;
                }
                else
                {
                    wayMove = WayMove.Right;
                }
                wayPoint = curCross.way2;
                myStatue = curCross.way2.GetComponent<TrafficWaypoint>().current;
                wayActive = false;
                break;
            case 3:
                if (int.Parse(curCross.way3.name) > 1)
                {
                    wayMove = WayMove.Left;
                }
                else
                {
                    wayMove = WayMove.Right;
                }
                wayPoint = curCross.way3;
                myStatue = curCross.way3.GetComponent<TrafficWaypoint>().current;
                wayActive = false;
                break;
            case 4:
                if (int.Parse(curCross.way4.name) > 1)
                {
                    wayMove = WayMove.Left;
                }
                else
                {
                    wayMove = WayMove.Right;
                }
                wayPoint = curCross.way4;
                myStatue = curCross.way4.GetComponent<TrafficWaypoint>().current;
                wayActive = false;
                break;
        }

        return wayPoint;
    }

    /// <summary>
    /// Ignores requests before shiftDelay and stops at gears.Length - 1. The 1 s lockout keeps one
    /// strong throttle phase from climbing several gears at once.
    /// </summary>
    public void ShiftUp()
    {
        // dont over shift
        float t = Time.timeSinceLevelLoad;
        if (t < shiftDelay)
            return;
        if (currentGear < gears.Length - 1)
        {
            currentGear++;
            shiftDelay = t + 1;
        }
    }

    /// <summary>
    /// Can reach gear 0, which is reverse. Its shorter 0.1 s lockout lets downshifts follow each
    /// other quickly.
    /// </summary>
    public void ShiftDown()
    {
        // dont over shift
        float t = Time.timeSinceLevelLoad;
        if (t < shiftDelay)
            return;

        if(currentGear > 0) { 
            currentGear--;
            shiftDelay = t + 0.1f;
        }
    }

    /// <summary>
    /// Runs in a fixed order: control input, automatic shifting, centre of mass, then a per-wheel
    /// pass for braking, friction, visual spin, suspension and squeal. After that it updates
    /// motorRPM, then torque and steering, then engine sound.
    /// </summary>
    void FixedUpdate()
    {
        float dTime = Time.fixedDeltaTime;

        // shiftCentre is changed further down, so this step applies the value computed in the
        // previous physics step.
        rigidbody.centerOfMass = shiftCentre;

        if (gameObject.activeSelf)
        {
            if (checkForActive == null || checkForActive.activeSelf)
            {
                if (carMode == CarMode.Player)
                {
                    // Player controls
                    steer = Input.GetAxis("Horizontal"); // Steering input.
                    accel = Input.GetAxis("Vertical"); // Acceleration input.
                    brake = Input.GetButton("Jump");
                }
                else if (carMode == CarMode.AICar)
                {
                    //Braking if an obstacle is near
                    if (!brake)
                    {
                        // For example, pointspeed 10 with rotateSpeed 1 gives accel 0.04, and with
                        // rotateSpeed 3 it gives about 0.013.
                        accel = (pointspeed / rotateSpeed) / 250f;
                    }
                    else
                    {
                        accel = 0f;
                    }
                }
                else if (carMode == CarMode.Empty)
                {
                    accel = 0f;
                }
            }
        }

        // Check for automatic shifting
        if (automatic && currentGear == 1 && accel < 0)
        {
            // Reverse is entered from gear 1 only below 5 km/h with negative throttle, and the
            // next branch leaves it the same way.
            if (speed < 5f)
            {
                ShiftDown();
            }
        }
        else if (automatic && currentGear == 0 && accel > 0)
        {
            if (speed < 5f)
            {
                ShiftUp();
            }
        }
        else if (automatic && motorRPM > shiftUpRPM && accel > 0 && !brake)
        {
            // Normal upshift when RPM exceeds shiftUpRPM under throttle with no brake.
            ShiftUp();
        }
        else if (automatic && motorRPM < shiftDownRPM && currentGear > 1)
        {
            // Requiring a gear above 1 keeps the RPM rule from ever dropping into reverse.
            ShiftDown();
        }

        // Move the centre of mass along with gear
        if (currentGear == 0)
        {
            // Reverse gear
            shiftCentre.z = -accel / 3;

            // Check if we're not actually going in reverse
            if (speed < gears[0] * -10)
                accel = -accel;
        }
        else
        {
            // Forward gear
            shiftCentre.z = -(accel / currentGear) / 2;
        }

        // Move the steer around with speed
        shiftCentre.x = -Mathf.Clamp((steer * (speed / 100.0f)), -0.1f, 0.1f);

        // Moving average that closes 10% of the gap each step toward 5500 × accel. Constant full
        // throttle settles at 5500, and AI accel 0.04 settles at 220. It caps wheel speed in the
        // torque loop below.
        wantedRPM = (5500.0f * accel * 0.1f) + (wantedRPM * 0.9f);

        float rpm = 0;
        int motorizedWheels = 0;
        bool floorContact = false;
        int groundedWheels = 0;

        foreach (WheelData wheel in wheels)
        {
            WheelCollider col = wheel.col;
            if (wheel.motor)
            {
                // if we're braking and in gear 1 then use power to keep us moving

                if (brake && currentGear < 2)
                {
                    // Braking in gear 0 or 1 feeds accel × idleRPM instead of the collider rpm.
                    // With idleRPM 500 and accel 1 that is 500 per wheel, which starts the
                    // PingPong rocking of the centre of mass.
                    rpm += accel * idleRPM;
                    if (rpm > 1f)
                    {
                        shiftCentre.z = Mathf.PingPong(Time.time * (accel * 10.0f), 1f) - 0.5f;
                    }
                    else
                    {
                        shiftCentre.z = 0;
                    }
                }
                else
                {
                    rpm += col.rpm;
                }

                motorizedWheels++;
            }

            // simple 4WD
            if (brake || accel < 0)
            {
                // Since && binds before ||, negative throttle brakes every wheel, while the brake
                // flag alone brakes only wheels[2] and wheels[3].
                if (accel < 0 || (brake && wheel == wheels[2] || brake && wheel == wheels[3]))
                {
                    if(brake && accel > 0)
                    {
                        brackF = Mathf.Lerp(brackF, 10, accel * Time.deltaTime);
                    }
                    else
                    {
                        brackF = Mathf.Lerp(brackF, 5, 0.2f * Time.deltaTime);
                    }
                    // Zeroing wantedRPM makes the torque loop cut motor torque on any motor wheel
                    // that is still turning. The visual spin is reset to the angle saved in
                    // curRotation.
                    wantedRPM = 0;
                    col.brakeTorque = brakeTorque;
                    wheel.rotation = curRotation;
                }
            }
            else
            {
                // Coasting with zero throttle applies 200 brake torque as drag; any throttle
                // releases it to 1.
                if (accel == 0)
                {
                    col.brakeTorque = 200;
                }
                else
                {
                    col.brakeTorque = 1f;
                }

                // brackF drifts 1% per step toward 3 between 1 and 20 km/h and toward 1 otherwise.
                if (speed > 1)
                {
                    if (speed > 20)
                    {
                        brackF = Mathf.Lerp(brackF, 1, 0.01f);
                    }
                    else
                    {
                        brackF = Mathf.Lerp(brackF, 3, 0.01f);
                    }
                }
                else
                {
                    brackF = Mathf.Lerp(brackF, 1, 0.01f);
                }
                curRotation = wheel.rotation;
            }
            WheelFrictionCurve curve = col.forwardFriction;
            curve.asymptoteValue = 5000.0f;
            curve.extremumSlip = 2f;
            curve.asymptoteSlip = 20f;
            // Friction stiffness is divided by brackF. brackF starts at 1 and is close to 1 at speed
            // and standing still, 3 at low speed and up to 10 under hard braking, so the tyres lose
            // grip as brackF rises.
            curve.stiffness = stiffness / brackF;
            col.forwardFriction = curve;

            curve = col.sidewaysFriction;
            curve.stiffness = stiffness / brackF;
            col.sidewaysFriction = curve;

            // calculate visual wheel rotation
            wheel.rotation = Mathf.Repeat(wheel.rotation + dTime * col.rpm * 360.0f / 60.0f, 360.0f);
            // Spin advances by rpm × 6 degrees per second. For example, 60 rpm over a 0.02 s step
            // adds 7.2 degrees.
            wheel.transform.localRotation = Quaternion.Euler(wheel.rotation, col.steerAngle, 0f);

            // peform suspension visually
            Vector3 newPos = wheel.transform.localPosition;
            WheelHit hit;
            if (col.GetGroundHit(out hit))
            {
                // Setup the sound buffer if it doesn't exist (instead of using awake)
                if (!Particle[0])
                {
                    Particle[0] = new GameObject();
                    Particle[0].name = "AudioBreak"; // name it
                    Particle[0].transform.parent = transform; // parent it
                    Particle[0].transform.localPosition = Vector3.zero;
                    Particle[0].AddComponent<AudioSource>().clip = brakeSound;
                }
                // Squeal sounds only above 10 km/h, from any wheel under negative throttle, or
                // from the rear wheels when braking or when brackF exceeds 3. Volume is speed /
                // 25, so 20 km/h gives 0.8; otherwise the volume fades 10% per step.
                if ((brake || brackF > 3 || accel < 0))
                {
                    if (speed > 10)
                    {
                        if (accel < 0 || (brake || brackF > 3) && (wheel == wheels[2] || wheel == wheels[3]))
                        {
                            if (!Particle[0].audio.isPlaying)
                            {
                                Particle[0].audio.Play();
                            }
                            Particle[0].audio.volume = Mathf.Clamp(speed / 25.0f, 0.0f, 1.0f);
                        }
                    }
                    else
                    {
                        Particle[0].audio.volume = Mathf.Lerp(Particle[0].audio.volume, 0.0f, 0.1f);
                    }
                }
                else
                {
                    Particle[0].audio.volume = Mathf.Lerp(Particle[0].audio.volume, 0.0f, 0.1f);
                }
                // Moves the visual wheel by the gap between its centre height over the contact
                // point (divided by lossyScale.x) and the radius. A centre 0.5 above the ground
                // with radius 0.3 drops it by 0.2, and the result is capped at curY.
                newPos.y -= Vector3.Dot(wheel.transform.position - hit.point, Vector3.up / transform.lossyScale.x) - col.radius;
                newPos.y = Mathf.Clamp(newPos.y, -10f, wheel.curY);

                floorContact = floorContact || wheel.motor;
            }
            else
            {
                // In the air the wheel hangs at its start height minus suspensionDistance.
                newPos.y = wheel.startPos.y - suspensionDistance;
            }
            groundedWheels += 1;
            wheel.transform.localPosition = newPos;
        }

        // update rpm
        if (motorizedWheels > 1)
        {
            // For example, two motor wheels at 180 and 220 rpm average to 200.
            rpm = rpm / motorizedWheels;
        }
        // motorRPM closes 5% of the gap each step toward |average rpm × ratio|, so 200 rpm in gear
        // 1 with ratio 9 targets 1800. Above 5500 it resets to 5200.
        motorRPM = 0.95f * motorRPM + 0.05f * Mathf.Abs(rpm * gears[currentGear]);
        if (motorRPM > 5500.0f)
            motorRPM = 5200.0f;

        // Example torque: motorRPM 1300 gives index 5 and factor 0.85, so torque 100 × ratio 9 ×
        // 0.85 gives 765.
        int index = (int)(motorRPM / efficiencyTableStep);
        if (index >= efficiencyTable.Length)
            index = efficiencyTable.Length - 1;
        if (index < 0)
            index = 0;

        // update torque
        float newTorque = torque * gears[currentGear] * efficiencyTable[index];

        foreach (WheelData wheel in wheels)
        {
            WheelCollider col = wheel.col;

            // update torque
            if (wheel.motor)
            {
                // Torque is cut while the wheel spins faster than wantedRPM. Otherwise it eases
                // 10% toward newTorque and is held unchanged while braking.
                if (Mathf.Abs(col.rpm) > Mathf.Abs(wantedRPM))
                {
                    col.motorTorque = 0;
                }
                else
                {
                    float curTorque = col.motorTorque;
                    if (!brake)
                    {
                        col.motorTorque = (curTorque * 0.9f) + (newTorque * 0.1f);
                    }
                }
            }

            // Different setups
            if (carMode == CarMode.Player)
            {
                // Oversteer!
                if (brake)
                {
                    // While braking, the wheels follow the steer input by only 2% per step.
                    col.steerAngle = Mathf.Lerp(col.steerAngle, steer * wheel.maxSteer, 0.02f);
                }
                else
                {
                    // Steering lock is divided by speed / scale / maxSteerAngle, clamped to at
                    // least 1. With maxSteerAngle 30, full lock holds up to 30 km/h, and 90 km/h
                    // at scale 1 limits it to 10 degrees.
                    float stOffset = Mathf.Clamp(speed / transform.lossyScale.x / maxSteerAngle, 1.0f, maxSteerAngle);
                    col.steerAngle = steer * (wheel.maxSteer / stOffset);
                }
            }
            else if (carMode == CarMode.AICar)
            {
                // Rear wheels have maxSteer 0 and never turn. With steer up to about 1.08, the
                // front wheels reach about 32.5 degrees when maxSteer is 30.
                col.steerAngle = steer * wheel.maxSteer;
            }
            else if (carMode == CarMode.Empty)
            {
                col.steerAngle = 0f;
            }
        }

        if (audioSource != null)
        {
            // Pitch rises by 0.5 across the idle-to-shift-up range. With defaults, motorRPM 1500
            // gives 1.25 and 2500 gives 1.5, clamped between 1 and 10. Volume climbs 0.02 per step
            // toward 1.
            float pitch = Mathf.Clamp(1f + ((motorRPM - idleRPM) / (shiftUpRPM - idleRPM)) * 0.5f, 1f, 1.0f + 9f);
            audioSource.pitch = pitch;
            audioSource.volume = Mathf.MoveTowards(audioSource.volume, 1f, 0.02f);
        }
    }

    #region Drawing Gizmos
    /// <summary>
    /// Sets the gizmo matrix from the car's transform and draws a red line toward currentPoint when
    /// one is set. It finishes by restoring the half-transparent red colour stored at the start.
    /// </summary>
    void OnDrawGizmos()
    {
        Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
        Gizmos.matrix = m;
        Gizmos.color = new Color(1f, 0f, 0f, 0.5f);
        Color c = Gizmos.color;

        //Draw line to the current point
        Gizmos.color = Color.red;
        if (currentPoint)
        {
            Gizmos.DrawLine(transform.position, currentPoint.position);
        }

        Gizmos.color = new Color(1f / 2, 1f / 2, 1f / 2, 0.5f);

        //Reset
        Gizmos.color = c;
    }
    #endregion
}
