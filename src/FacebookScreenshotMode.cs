/*
 * Runs an in-game camera through a photo mode and posts the result to Facebook. Initialize arms a
 * state that Update picks up on the next frame: it saves the camera pose and field of view, eases
 * the camera round to face the target, then turns on touch. While preparing, swipes and two-finger
 * twists build up pending pitch, yaw and zoom, and Update applies them each frame by orbiting the
 * camera around the target. TakeScreenshot grabs the rendered frame, FeedScreenshot posts it
 * (logging in first if needed) under a timeout, and CancelScreenshot eases the camera back and
 * restores the scene. SetTarget must be called before Initialize, because both initialization and
 * rotation read the target's position.
 */
using System.Collections;
using UnityEngine;
using GaldaRa.UnityHelpers;

public class FacebookScreenshotMode : MonoBehaviour {

    /// <summary>
    /// Update drives these states. Disable does nothing, and SendingScreenshot only watches the
    /// timeout. InitializingScreenshotMode lasts one frame, the entering and leaving states repeat
    /// until the camera is within the thresholds, and FinishingScreenshotMode runs once before
    /// returning to Disable.
    /// </summary>
    private enum FacebookScreenshotState { Disable, InitializingScreenshotMode, EnteringScreenshotMode, PreparingScreenshot, SendingScreenshot, LeavingScreenshotMode, FinishingScreenshotMode }

    /// <summary>
    /// Used as indexes 0 to 3 into the four-flag _swipeDirections array, so the values must stay
    /// below that array's length.
    /// </summary>
    private enum SwipeDirectionIndex { Up, Right, Down, Left }

    public delegate void FacebookScreenshotCallback();

    [Tooltip("Cámara de la escena que se desee utilizar en el modo screenshot")]
    public Camera camera;
    [Tooltip("Velocidad lineal al entrar/salir del modo screenshot")]
    public float speed = 5.0f;
    [Tooltip("Velocidad angular al entrar/salir del modo screenshot")]
    public float angularSpeed = 5.0f;
    [Tooltip("Diferencia lineal mínima entre la posición actual y la deseada. Se usa para determinar el fin de la translación.")]
    public float distanceThreshold = 0.1f;
    [Tooltip("Diferencia angular mínima entre la rotación actual y la deseada. Se usa para determinar el fin de la rotación.")]
    public float angularDistanceThreshold = 0.1f;
    [Tooltip("Diferencia lineal mínima entre el ángulo actual y el deseada. Se usa para determinar el fin del cambio de FOV.")]
    public float zoomThreshold = 0.1f;
    [Tooltip("Velocidad de rotación")]
    public float rotationSpeed = 100.0f;
    [Tooltip("Velocidad de zoom")]
    public float zoomSpeed = 10.0f;
    [Tooltip("Ángulo mínimo de rotación sobre el eje Y del coche.")]
    public float yawMin = -180.0f;
    [Tooltip("Ángulo máximo de rotación sobre el eje Y del coche.")]
    public float yawMax = 180.0f;
    [Tooltip("Ángulo mínimo de rotación sobre el eje X del coche.")]
    public float pitchMin = 5.0f;
    [Tooltip("Ángulo máximo de rotación sobre el eje X del coche.")]
    public float pitchMax = 45.0f;
    [Tooltip("Ángulo mínimo de rotación sobre el eje Z de la cámara.")]
    public float rollMin = -30.0f;
    [Tooltip("Ángulo máximo de rotación sobre el eje Z de la cámara.")]
    public float rollMax = 30.0f;
    [Tooltip("Ángulo mínimo de FOV para el zoom")]
    public float zoomMin = 20.0f;
    [Tooltip("Ángulo máximo de FOV para el zoom")]
    public float zoomMax = 60.0f;
    [Tooltip("Animator del pivot de la escena. Solo se usa para (des/)habilitarlo.")]
    public Animator animator;
    [Tooltip("Slider de NGUI par hacer el roll de la cámara. Solo se usa para establecer el valor roll inicial de la cámara.")]
    public UISlider slRoll;
    [Tooltip("(Des)Habilita limitar la rotación en eje x")]
    public bool clampPitch = true;
    [Tooltip("(Des)Habilita limitar la rotación en eje y")]
    public bool clampYaw = false;
    [HideInInspector]
    public Vector3 groundLimit = Vector3.zero;
    [Tooltip("Timeout de espera del envío de screenshot")]
    public float timeout = 50.0f;
    [Tooltip("Luz de la escena que sincronizamos con el movimiento de la cámara.")]
    public Light light;
    [Tooltip("Textura del panel preview para mostrar el screenshot antes de enviar.")]
    public UITexture texScreenshot;
    [Tooltip("Componente Antialiasing de cámara, se espera que este componente esté en la cámara principal.")]
    public AntialiasingAsPostEffect antialiasingAsPostEffect;
    [Tooltip("Componente FastBloom de cámara, se espera que este componente esté en la cámara principal.")]
    public FastBloom fastBloom;

    /// <summary>
    /// Pinch state. _firstTwoFingerDistance makes the first twist event of a gesture only record a
    /// baseline, so a twist does not jump the zoom by the whole starting finger spread.
    /// </summary>
    private float _deltaTwoFingerDistance = 0.0f;
    private bool _firstTwoFingerDistance = true;
    private FacebookScreenshotState _state = FacebookScreenshotState.Disable;
    private FacebookScreenshotCallback _onInitialized;
    private FacebookScreenshotCallback _onTakenScreenshot;
    private FacebookScreenshotCallback _onFinished;
    private FacebookScreenshotCallback _onSending;
    private FacebookScreenshotCallback _onSent;
    private FacebookScreenshotCallback _onFailed;
    private FacebookScreenshotCallback _onTimedout;
    private FacebookScreenshotCallback _onBeforePerformCameraRotation;
    /// <summary>
    /// Deadline for a pending send, in GetTime units. Zero means no send is pending, which stops
    /// the timeout from firing after a success or failure has already arrived.
    /// </summary>
    private float _timeToDie;
    private Texture2D _screenshot;
    private float _roll;
    private float _zoom;
    private Transform _target;
    private float _sign = 1f;
    /// <summary>
    /// Camera pose from before entering the mode. The leaving state eases back to it and
    /// FinishingScreenshotMode snaps to it.
    /// </summary>
    private Vector3 _lastPosition;
    private Quaternion _lastRotation;
    /// <summary>
    /// Swipe distance gathered since the last applied rotation, each axis kept between -100 and
    /// 100. PerformCameraRotation consumes it and resets it to zero.
    /// </summary>
    private float _xLength = 0f;
    private float _yLength = 0f;
    private float _defaultFOV;
    private Quaternion _defaultLightRotation;
    /// <summary>
    /// Pose that the entering state eases to: the starting position, with a rotation that looks at
    /// the target.
    /// </summary>
    private Vector3 _toPosition;
    private Quaternion _toRotation;
    private string _message;
    private Vector3 _auxPosition;
    private Quaternion _auxRotation;
    /// <summary>
    /// Direction flags from the latest swipe. PerformCameraRotation reads them to decide which axes
    /// to rotate and clears them afterwards.
    /// </summary>
    private bool[] _swipeDirections = new bool[4];
    /// <summary>
    /// Only ever set to false in this class, so GetDeltaTime and GetTime return unscaled values,
    /// which keep advancing while Time.timeScale is zero.
    /// </summary>
    private bool _useScaledTime = false;
    private float _deltaPitchAngle;
    private float _deltaYawAngle;
    private float _magnitude;
    private Vector3 _lastCameraPosition;
    private Quaternion _lastCameraRotation;
    private float _angularDistance;
    private float _distance;
    private float _lastTwoFingerDistance;
    private bool _twisting;
    private Vector3 _relativeToCenter;
    private float _twoFingerDistance;
    private bool _isLoggiging;

    /// <summary>
    /// Touch gestures are heard only while the component is enabled. The same handlers are removed
    /// in OnDisable.
    /// </summary>
    void OnEnable() {
        EasyTouch.On_Swipe += OnSwipe;
        EasyTouch.On_Twist += OnTwist;
        EasyTouch.On_TwistEnd += OnTwistEnd;
        EasyTouch.On_Cancel += OnCancel;
    }

    void OnDisable() {
        EasyTouch.On_Swipe -= OnSwipe;
        EasyTouch.On_Twist -= OnTwist;
        EasyTouch.On_TwistEnd -= OnTwistEnd;
        EasyTouch.On_Cancel -= OnCancel;
    }

    /// <summary>
    /// Removing a handler that is not subscribed has no effect on a C# event, so running this after
    /// OnDisable is harmless.
    /// </summary>
    void OnDestroy() {
        EasyTouch.On_Swipe -= OnSwipe;
        EasyTouch.On_Twist -= OnTwist;
        EasyTouch.On_TwistEnd -= OnTwistEnd;
        EasyTouch.On_Cancel -= OnCancel;
    }

    /// <summary>
    /// Advances the state machine by one step each frame. States not listed here, such as Disable,
    /// do nothing.
    /// </summary>
    void Update() {
        switch (_state) {
            case FacebookScreenshotState.InitializingScreenshotMode:
                InitializingScreenshotMode();
                break;
            case FacebookScreenshotState.EnteringScreenshotMode:
                EnteringScreenshotMode();
                break;
            case FacebookScreenshotState.PreparingScreenshot:
                PerformCameraRotation(GetDeltaTime());
                break;
            case FacebookScreenshotState.SendingScreenshot:
                if (GetTime() > _timeToDie) {
                    TakeScreenshotTimedoutCallback();
                }
                break;
            case FacebookScreenshotState.LeavingScreenshotMode:
                LeavingScreenshotMode();
                break;
            case FacebookScreenshotState.FinishingScreenshotMode:
                FinishingScreenshotMode();
                break;
        }
    }

    /// <summary>
    /// Runs for one frame only. The camera is turned to face the target just long enough to read
    /// the end rotation, and the roll slider and zoom are taken from that pose. Then the pose is
    /// restored so the entering state can animate toward it.
    /// </summary>
    void InitializingScreenshotMode() {
        _state = FacebookScreenshotState.Disable;
        _defaultFOV = camera.fieldOfView;
        if (light != null) {
            _defaultLightRotation = light.transform.rotation;
        }
        _useScaledTime = false;
        if (animator != null) {
            animator.enabled = false;
        }
        _lastPosition = camera.transform.position;
        _lastRotation = camera.transform.rotation;
        _auxPosition = camera.transform.position;
        _auxRotation = camera.transform.rotation;
        // LookAt changes only rotation, so _toPosition ends up equal to the starting position, and
        // entering is a pure turn toward the target.
        camera.transform.LookAt(_target.position);
        _toPosition = camera.transform.position;
        _toRotation = camera.transform.rotation;
        SetRollFromCamera();
        _zoom = camera.fieldOfView;
        // Putting back the saved pose means the first visible frame starts from where the camera
        // was, not already facing the target.
        camera.transform.position = _auxPosition;
        camera.transform.rotation = _auxRotation;

        _state = FacebookScreenshotState.EnteringScreenshotMode;
        _isLoggiging = false;
        _timeToDie = 0f;
    }

    /// <summary>
    /// Eases toward the look-at pose. Each step covers speed × deltaTime of the remaining gap; for
    /// example, speed 5 and a 0.02 s frame close 10% of the gap per frame. MoveTowards and
    /// RotateTowards never overshoot, even when that fraction exceeds 1. The return value is not
    /// used by Update.
    /// </summary>
    bool EnteringScreenshotMode() {
        _distance = Vector3.Distance(_toPosition, camera.transform.position);
        _angularDistance = Quaternion.Angle(_toRotation, camera.transform.rotation);

        camera.transform.position = Vector3.MoveTowards(camera.transform.position, _toPosition, _distance * speed * GetDeltaTime());
        camera.transform.rotation = Quaternion.RotateTowards(camera.transform.rotation, _toRotation, _angularDistance * angularSpeed * GetDeltaTime());

        // The gap tested here was measured before this frame's move, so the snap to the exact pose
        // comes on the first frame that starts inside both thresholds.
        if (_distance < distanceThreshold && _angularDistance < angularDistanceThreshold) {
            camera.transform.position = _toPosition;
            camera.transform.rotation = _toRotation;
            EnableTouch();
            // Called without a null check, so Initialize must have been given a non-null
            // onInitialized. EnableTouch on the line above has already switched the state to
            // PreparingScreenshot.
            _onInitialized();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Mirrors the entering state, heading back to the saved pose. It also walks the field of view
    /// toward the saved default at a fixed speed × 5 degrees per second, for example 25 degrees per
    /// second with speed 5.
    /// </summary>
    bool LeavingScreenshotMode() {
        _distance = Vector3.Distance(_lastPosition, camera.transform.position);
        _angularDistance = Quaternion.Angle(_lastRotation, camera.transform.rotation);

        camera.transform.position = Vector3.MoveTowards(camera.transform.position, _lastPosition, _distance * speed * GetDeltaTime());
        camera.transform.rotation = Quaternion.RotateTowards(camera.transform.rotation, _lastRotation, _angularDistance * angularSpeed * GetDeltaTime());

        // Each branch clamps at _defaultFOV so that a large frame step cannot overshoot and
        // oscillate around the default.
        if (camera.fieldOfView > _defaultFOV) {
            camera.fieldOfView += -speed * 5 * GetDeltaTime();
            if (camera.fieldOfView < _defaultFOV) {
                camera.fieldOfView = _defaultFOV;
            }
        } else if (camera.fieldOfView < _defaultFOV) {
            camera.fieldOfView += speed * 5 * GetDeltaTime();
            if (camera.fieldOfView > _defaultFOV) {
                camera.fieldOfView = _defaultFOV;
            }
        }

        // Completion depends on position and rotation only. If the field of view has not reached
        // the default yet, it is forced there on this frame.
        if (_distance < distanceThreshold && _angularDistance < angularDistanceThreshold) {
            camera.transform.position = _lastPosition;
            camera.transform.rotation = _lastRotation;
            camera.fieldOfView = _defaultFOV;
            _state = FacebookScreenshotState.FinishingScreenshotMode;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs once. It restores the animator, pose and light, turns off the post effects that
    /// TakeScreenshot may have left on, and returns to Disable before calling the finish callback,
    /// so that callback may call Initialize again.
    /// </summary>
    void FinishingScreenshotMode() {
        if (animator != null) {
            animator.enabled = true;
        }
        camera.transform.position = _lastPosition;
        camera.transform.rotation = _lastRotation;
        if (light != null) {
            light.transform.rotation = _defaultLightRotation;
        }
        if (antialiasingAsPostEffect != null) {
            antialiasingAsPostEffect.enabled = false;
        }
        if (fastBloom != null) {
            fastBloom.enabled = false;
        }
        _state = FacebookScreenshotState.Disable;
        if (_onFinished != null) {
            _onFinished();
        } else {
            Debug.LogWarning("_onFinished is null");
        }
    }

    /// <summary>
    /// Only arms the state. All camera work happens in the next Update, so the target and camera
    /// must be set before that frame.
    /// </summary>
    public void Initialize(FacebookScreenshotCallback onInitialized, FacebookScreenshotCallback onBeforePerformCameraRotation) {
        _state = FacebookScreenshotState.InitializingScreenshotMode;
        _onInitialized = onInitialized;
        _onBeforePerformCameraRotation = onBeforePerformCameraRotation;
    }

    /// <summary>
    /// Leaves from any state, including during a send. It replaces any onFinished given to
    /// FeedScreenshot, so only onCanceled runs when leaving completes.
    /// </summary>
    public void CancelScreenshot(FacebookScreenshotCallback onCanceled) {
        DisableTouch();
        _state = FacebookScreenshotState.LeavingScreenshotMode;
        _onFinished = onCanceled;
    }

    // Captura el panel de screenshot
    public void TakeScreenshot(FacebookScreenshotCallback takenScreenshot) {
        // Deshabilitamos los controles
        DisableTouch();
        _onTakenScreenshot = takenScreenshot;

        // Habilitar effecto antialiasing si está presente
        if (antialiasingAsPostEffect != null) {
            antialiasingAsPostEffect.enabled = true;
        }

        // Habilitar luz bloom si está presente
        if (fastBloom != null) {
            fastBloom.enabled = true;        
        }
        

        // Capturamos el pantallazo
        StartCoroutine(TakeScreenshotCoroutine(OnTakenScreenshotCallback));
    }

    // Captura el pantallazo y invoca el callback
    public IEnumerator TakeScreenshotCoroutine(FacebookScreenshotCallback onTakenScreenshotCallback) {
        // Waiting for the end of the frame lets the frame finish rendering with the antialiasing
        // and bloom that TakeScreenshot just enabled, so the capture includes them.
        yield return new WaitForEndOfFrame();

        // The captured texture is kept in _screenshot, because FeedScreenshot later posts this
        // same texture.
        _screenshot = ImageHelper.GetScreenshotAsTexture();
        texScreenshot.mainTexture = _screenshot;
        texScreenshot.fixedAspect = true;

        // Deshabilitar effecto antialiasing si está presente
        if (antialiasingAsPostEffect != null) {
            antialiasingAsPostEffect.enabled = false;
        }

        // Deshabilitar luz bloom si está presente
        if (fastBloom != null) {
            fastBloom.enabled = false;        
        }

        // Invocar callback
        onTakenScreenshotCallback();
    }

    /// <summary>
    /// Adapter handed to the coroutine, so a null callback from TakeScreenshot is skipped instead
    /// of throwing.
    /// </summary>
    void OnTakenScreenshotCallback() {
        if (_onTakenScreenshot != null) {
            _onTakenScreenshot();
        }
    }

    // Publica el screeenshot en FB.
    public void FeedScreenshot(string message, FacebookScreenshotCallback onFinished, FacebookScreenshotCallback onSending, FacebookScreenshotCallback onSent, FacebookScreenshotCallback onFailed, FacebookScreenshotCallback onTimedout) {
        // Guardar callbacks
        _onSent = onSent;
        // All arguments are stored so that OnLoginSuccess can repeat this call with the same
        // values after a login.
        _onSending = onSending;
        _onFinished = onFinished;
        _onFailed = onFailed;
        _onTimedout = onTimedout;
        _message = message;

        // Se publica si está logueado, sino nos logueamos primero
        if (Manager.Instance.facebookManager.isLoggedIn) {
            // Enters SendingScreenshot and starts the timeout before the post is started, so a
            // result arriving at once still finds the deadline set.
            OnBeforeFeedCallback();
            Manager.Instance.facebookManager.FeedImage(message, _screenshot, TakeScreenshotSuccessCallback, TakeScreenshotFailedCallback);
        } else {
            // Not logged in: the post waits for the login result. Success calls FeedScreenshot
            // again; cancel or failure re-enable touch.
            _isLoggiging = true;
            Manager.Instance.facebookManager.Login(OnLoginSuccess, OnLoginCancel, OnLoginFailed, null);         
        }
    }

    /// <summary>
    /// Calls FeedScreenshot again with the stored values. If the session is now logged in, this
    /// takes the posting branch.
    /// </summary>
    public void OnLoginSuccess() {
        _isLoggiging = false;
        // Una vez nos hayamos logueados enviamos el screenshot
        FeedScreenshot(_message, _onFinished, _onSending, _onSent, _onFailed, _onTimedout);
    }

    /// <summary>
    /// Treats a cancelled login as a return to the photo mode. Touch comes back, the state returns
    /// to PreparingScreenshot, and the initialized callback runs again.
    /// </summary>
    public void OnLoginCancel() {
        _isLoggiging = false;
        EnableTouch();
        if (_onInitialized != null) {
            _onInitialized();
        } else {
            Debug.LogWarning("_onInitialized is null");
        }
    }

    void OnLoginFailed() {
        _isLoggiging = false;
        EnableTouch();
        if (_onFailed != null) {
            _onFailed();
        } else {
            Debug.LogWarning("_onFailed is null");
        }        
    }

    /// <summary>
    /// Clearing _timeToDie stops the timeout from firing later. The state stays SendingScreenshot,
    /// so IsSending remains true until EnableTouch or CancelScreenshot changes it.
    /// </summary>
    void TakeScreenshotSuccessCallback() {
        _timeToDie = 0f;
        _isLoggiging = false;
        if (_onSent != null) {
            _onSent();
        }
    }

    void TakeScreenshotFailedCallback() {
        _timeToDie = 0f;
        _isLoggiging = false;
        if (_onFailed != null) {
            _onFailed();
        }
    }

    /// <summary>
    /// Update calls this on every frame while the clock is past _timeToDie, so the zero guard makes
    /// the timeout callback run at most once, and never after a result has cleared the deadline.
    /// </summary>
    void TakeScreenshotTimedoutCallback() {
        if (_timeToDie == 0f) {
            return;
        }        
        _timeToDie = 0f;
        _isLoggiging = false;
        if (_onTimedout != null) {
            _onTimedout();
        }
    }

    /// <summary>
    /// Also the way into PreparingScreenshot, so calling it resumes camera control from any state.
    /// </summary>
    public void EnableTouch() {
        EasyTouch.SetEnabled(true);
        _state = FacebookScreenshotState.PreparingScreenshot;
    }
    
    /// <summary>
    /// Only gestures are stopped. The state is unchanged, so PerformCameraRotation keeps running
    /// with no new input.
    /// </summary>
    public void DisableTouch() {
        EasyTouch.SetEnabled(false);
    }

    public bool IsSending() {
        return _state == FacebookScreenshotState.SendingScreenshot;
    }

    public bool IsPreparing() {
        return _state == FacebookScreenshotState.PreparingScreenshot;
    }

    /// <summary>
    /// A twist followed by a one-finger swipe means a finger was lifted, so the twist is ended
    /// first. Multi-finger swipes and swipes during a twist are ignored, so pinching does not also
    /// rotate the camera.
    /// </summary>
    void OnSwipe(Gesture gesture) {
    	if (_twisting && gesture.touchCount == 1) {
    		OnTwistEnd(null);
    	}
    	if (_twisting || gesture.touchCount > 1) {
    		return;
    	}

        PerformSwipeDirections(gesture.swipe);

        // Guardamos el valor del swipe para aplicar después en la rotación de cámara
        _xLength += gesture.swipeVector.x;
        // Swipes add up until the next frame consumes them. The ±100 clamp caps how far a burst of
        // events can turn the camera in one frame.
        _yLength += gesture.swipeVector.y;

        // Clampeamos los valores resultantes
        _xLength = Mathf.Clamp(_xLength, -100, 100);
        _yLength = Mathf.Clamp(_yLength, -100, 100);
    }

    /// <summary>
    /// Zoom comes from the change in finger spread, with the sign flipped. For example, a spread
    /// going from 200 to 210 gives a delta of -10; with zoomSpeed 10 and a 0.02 s frame, _zoom
    /// drops by 2 degrees, so spreading the fingers narrows the field of view.
    /// </summary>
    void OnTwist(Gesture gesture) {
        _twisting = true;
    	_twoFingerDistance = gesture.twoFingerDistance;
    	if (_firstTwoFingerDistance) {
    	    _lastTwoFingerDistance = _twoFingerDistance;
    	    _deltaTwoFingerDistance = 0f;
    		_firstTwoFingerDistance = false;
    		return;
    	}
        _deltaTwoFingerDistance = -(_twoFingerDistance - _lastTwoFingerDistance);
        _lastTwoFingerDistance = _twoFingerDistance;

    	// Guardamos el valor del zoom para aplicar después en la rotación de cámara
    	_zoom += _deltaTwoFingerDistance * zoomSpeed * GetDeltaTime();

    	// Clampeamos para que no se salga de los límites
    	_zoom = Mathf.Clamp(_zoom, zoomMin, zoomMax);    	
    }

    /// <summary>
    /// Called with null from OnSwipe and OnCancel, so it must not read its gesture argument.
    /// Resetting the baseline makes the next twist start fresh.
    /// </summary>
    void OnTwistEnd(Gesture gesture) {
    	_firstTwoFingerDistance = true;
        _twisting = false;
    }

    void OnCancel(Gesture gesture) {
    	OnTwistEnd(null);
    }

    // Transforma el tipo de swipe en los swipes contemplados.
    void PerformSwipeDirections(EasyTouch.SwipeDirection swipe) {
        // A fresh array means earlier flags never leak into this swipe. Diagonals set two flags;
        // for example, UpRight sets Up and Right, and other directions leave all four false.
        _swipeDirections = new bool[4];
        _swipeDirections[(int)SwipeDirectionIndex.Up] = (swipe == EasyTouch.SwipeDirection.Up || swipe == EasyTouch.SwipeDirection.UpLeft || swipe == EasyTouch.SwipeDirection.UpRight);
        _swipeDirections[(int)SwipeDirectionIndex.Right] = (swipe == EasyTouch.SwipeDirection.Right || swipe == EasyTouch.SwipeDirection.UpRight || swipe == EasyTouch.SwipeDirection.DownRight);
        _swipeDirections[(int)SwipeDirectionIndex.Down] = (swipe == EasyTouch.SwipeDirection.Down || swipe == EasyTouch.SwipeDirection.DownLeft || swipe == EasyTouch.SwipeDirection.DownRight);
        _swipeDirections[(int)SwipeDirectionIndex.Left] = (swipe == EasyTouch.SwipeDirection.Left || swipe == EasyTouch.SwipeDirection.UpLeft || swipe == EasyTouch.SwipeDirection.DownLeft);
    }

    // Ejecuta la rotación e zoom
    void PerformCameraRotation(float deltaTime) {
        // Does nothing at all while the manager's rolling flag is set. The pending swipe then
        // stays unconsumed until the flag clears.
        if (!Manager.Instance.isRollingScreenshotMode) {
            // Si hay un callback que quiere ejecutar antes de rotar la cámara, lo llamamos.
            if (_onBeforePerformCameraRotation != null) {
                _onBeforePerformCameraRotation();
            }

            // Mientras estén los limites de suelo definidos (cuando es distinto de cero)
            // y el jugador está utilizando el swipe, recuperamos la posición anterior.
            bool rotated = false;

            // Calculamos el vector desde la cámara hasta el punto objetivo y nos guardamos su magnitud
            _relativeToCenter = _target.position - camera.transform.position;
            // The distance to the target is kept as the orbit radius. The camera is moved onto the
            // target, rotated, then pushed back along its new forward by this distance, so each
            // frame pivots around the target and the radius does not drift.
            _magnitude = _relativeToCenter.magnitude;

            // Salvar el estado anterior para recuperar la posición y rotación si nos hemos chocado.
            _lastCameraPosition = camera.transform.position;
            // Saved so the collision check below can undo this whole frame's move.
            _lastCameraRotation = camera.transform.rotation;

            // Primero movemos la cámara a la posición del objetivo.
            camera.transform.position = _target.position;

            // Arriba > Abajo
            if (_swipeDirections[(int)SwipeDirectionIndex.Up] || _swipeDirections[(int)SwipeDirectionIndex.Down]) {
                // Calculamos la rotación       
                _deltaPitchAngle = camera.transform.rotation.eulerAngles.x - _yLength * rotationSpeed * deltaTime;

                // Clampeamos si es necesario
                if (clampPitch) {                    
                    // The pitch is clamped as an absolute angle, then turned into a delta. For
                    // example, a current x of 20, _yLength 10, rotationSpeed 100 and a 0.02 s
                    // frame give 0; clamped to pitchMin 5, that is a delta of -15. Swiping up
                    // (positive y) lowers the pitch.
                    _deltaPitchAngle = Mathf.Clamp(_deltaPitchAngle, pitchMin, pitchMax) - camera.transform.rotation.eulerAngles.x;
                } else {
                    // Unclamped, this subtraction leaves just the swipe term, -_yLength ×
                    // rotationSpeed × deltaTime.
                    _deltaPitchAngle -= camera.transform.rotation.eulerAngles.x;
                }

                // Aplicamos la rotación
                camera.transform.Rotate(Vector3.right, _deltaPitchAngle, Space.Self);

                // Indicar que estamos aplicando la rotación
                rotated = true;
            }

            // Izquierda > Derecha
            if (_swipeDirections[(int)SwipeDirectionIndex.Left] || _swipeDirections[(int)SwipeDirectionIndex.Right]) {

                // En este caso pasa lo mismo que con los ángulos de arriba abajo y el yaw (rotación y del coche) en Step3D
                _deltaYawAngle = camera.transform.rotation.eulerAngles.y + _xLength * rotationSpeed * deltaTime;
                // The yaw follows the same absolute-then-delta pattern, with a positive x swipe
                // increasing it.
                if (clampYaw) {
                    _deltaYawAngle = Mathf.Clamp(_deltaYawAngle, yawMin, yawMax) - camera.transform.rotation.eulerAngles.y;
                } else {
                    _deltaYawAngle -= camera.transform.rotation.eulerAngles.y;
                }
                // Yaw turns about the world up axis, so the horizon stays level whatever the
                // pitch.
                camera.transform.Rotate(Vector3.up, _deltaYawAngle, Space.World);
                
                // Sincronizamos la luz con el yaw
                if (light != null) {
                    // The light turns by the same world-space yaw, so lighting stays fixed
                    // relative to the camera's view as it orbits.
                    light.transform.Rotate(Vector3.up, _deltaYawAngle, Space.World);
                }

                // Indicar que estamos aplicando la rotación
                rotated = true;
            }

            // Recuperamos al posición tomando el vector calculado y multiplicádolo por su magnitud
            // para asegurar que todos los movimientos de rotación los aplicamos desde el mismo vector.
            camera.transform.position -= camera.transform.forward * _magnitude;            

            // Aplicar el zoom
            camera.fieldOfView = _zoom;

            // Si hemos aplicado rotación y tenemos definidos los límites
            if (rotated) {
                // The collision revert applies only when a ground limit is set and this frame
                // actually rotated.
                if (groundLimit.sqrMagnitude > 0) {
                    // A ScrennshotCameraLimit component is expected on the camera whenever
                    // groundLimit is non-zero.
                    ScrennshotCameraLimit collisions = camera.GetComponent<ScrennshotCameraLimit>();
                    if ((collisions.collidingUp && _swipeDirections[(int)SwipeDirectionIndex.Down]) || 
                        (collisions.collidingDown && _swipeDirections[(int)SwipeDirectionIndex.Up]) ||                        
                        (collisions.collidingLeft && _swipeDirections[(int)SwipeDirectionIndex.Right]) ||
                        (collisions.collidingRight && _swipeDirections[(int)SwipeDirectionIndex.Left])) {
                        // Ya nos hemos pasado recuperamos la posición y rotación anterior
                        camera.transform.position = _lastCameraPosition;
                        // The revert happens only when the swipe pushes further toward the side
                        // already flagged as colliding, so a swipe away from that side still
                        // works.
                        camera.transform.rotation = _lastCameraRotation;
                    }
                }
            }
            // All pending swipe input is cleared after each apply, so each swipe is used once.
            // _zoom is kept, because it holds the absolute field of view.
            _swipeDirections = new bool[4];
            _xLength = 0f;
            _yLength = 0f;
        }
    }

    public void SetTarget(Transform target) {
        _target = target;
    }

    public Transform GetTarget() {
        return _target;
    }

    /// <summary>
    /// Maps the camera's z angle from the 0 to 360 range into -180 to 180 before placing it on the
    /// slider. For example, 350 becomes -10, and with the default ±30 limits the slider gets 1/3.
    /// InverseLerp keeps the value between 0 and 1.
    /// </summary>
    void SetRollFromCamera() {
        _roll = camera.transform.localRotation.eulerAngles.z;
        if (_roll > 180) {
            _roll -= 360;
        }
        slRoll.value = Mathf.InverseLerp(rollMin, rollMax, _roll);
    }

    /// <summary>
    /// The slider gives the absolute roll wanted. _roll receives the difference from the current z
    /// angle, which is applied about the camera's own forward axis. For example, slider 0.5 with
    /// the current z at 10 gives -10. A current z of 350 gives -350, the same turn as +10.
    /// </summary>
    public void Roll_OnValueChange(UISlider slider) {
    	_roll = Mathf.Lerp(rollMin, rollMax, slider.value) - camera.transform.localRotation.eulerAngles.z;
    	camera.transform.localRotation *= Quaternion.AngleAxis(_roll, Vector3.forward);
    }

    public void OnBeforeFeedCallback() {
        _state = FacebookScreenshotState.SendingScreenshot;
        // The deadline is relative to now. For example, an unscaled time of 120 with timeout 50
        // gives a deadline of 170.
        _timeToDie = GetTime() + timeout;
        if (_onSending != null) {
            _onSending();
        } else {
            Debug.LogWarning("_onSending is null");
        }
    }

    /// <summary>
    /// Unscaled time keeps the camera moving and the timeout counting even when the game's time
    /// scale is zero.
    /// </summary>
    float GetDeltaTime() {
        return _useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
    }

    float GetTime() {
        return _useScaledTime ? Time.time : Time.unscaledTime;
    }
}
