/*
 * Drives a FollowSpline's speed from per-control-point data. When the follower enters a new
 * segment, Update finds the next control point not marked ignoreTimeToCome and uses its
 * desireSpeed as the target speed. The point after that supplies the speed to ease toward, or 0 at
 * the end. In the last 10% of a segment, speed is interpolated over the spline's
 * interpolationTime. Play and Stop gate this work, IsFinalized reports reaching the end, and
 * Restart rewinds the follower.
 */
using UnityEngine;
using FluffyUnderware.Curvy;

[RequireComponent(typeof(FollowSpline))]
public class CurvyFollowSplineController : MonoBehaviour
{
    /// <summary>
    /// Speed and time captured when easing begins. A start time of 0 means easing has not begun in
    /// this segment.
    /// </summary>
    private float _interpolationStartSpeed;
    private float _interpolationStartTime;
    private float _interpolationEndTime;

    [HideInInspector]
    public bool isPlaying;

    private float _desireSpeed;
    private float _nextDesireSpeed;
    private float _currentControlPointSpeed;
    private CurvySplineSegment _currentDestinyControlPoint;
    private FollowSpline _followSpline;
    private CurvySplineSegment _currentSegment;
    private CurvySplineSegment _nextControlPoint;
    private CurvySplineSegmentExtension _nextControlPointExtension;
    private CurvySplineSegment _interpolatedControlPoint;
    /// <summary>
    /// _interpolate, _elapsed and _timer are assigned but not read when choosing the speed.
    /// </summary>
    private bool _interpolate;
    private float _elapsed;
    private float _timer;
    private float _interpolationTime;
    private bool _first = true;

    void Awake()
    {
        _followSpline = GetComponent<FollowSpline>();
    }
 
    void Start()
    {
        // Speed starts at 0, so the follower does not move until Update sets a speed while
        // playing.
        _followSpline.Mode = FollowSpline.FollowMode.AbsolutePrecise;	   
        _followSpline.Speed = 0;
        // The spline must carry a CurvySplineExtension, or this throws.
        _interpolationTime = _followSpline.Spline.GetComponent<CurvySplineExtension>().interpolationTime;    
    }

    void Update()
    {
        // Reaching the end stops playback and re-arms the first-frame timer for the next Play.
        if(IsFinalized())
        {
            isPlaying = false;
            _first = true;
        }

        if (!isPlaying)
            return;

        if (!_followSpline.Spline.IsInitialized)
            return;

        if (_followSpline.CurrentSegment == null)
            return;

        if (_followSpline.CurrentSegment.IsLastControlPoint)
            return;

        if (_first)
        {
            _first = false;
            _timer = Time.time;
            _elapsed = 0;
        }

        if (_timer > 0)
            _elapsed = Time.time - _timer;
        else
            _elapsed = 0;

        if (_currentSegment != _followSpline.CurrentSegment)
        {
            _currentSegment = _followSpline.CurrentSegment;
            // Every control point reached here must have a CurvySplineSegmentExtension, since the
            // lookups dereference it.
            _nextControlPoint = GetNextNotIngoredControlPoint(_currentSegment);
            _nextControlPointExtension = _nextControlPoint.GetComponent<CurvySplineSegmentExtension>();
            _desireSpeed = _nextControlPointExtension.desireSpeed;
            _interpolatedControlPoint = GetNextNotIngoredControlPoint(_nextControlPoint);

            if (_nextControlPoint.IsLastControlPoint)
            {
                // Heading to the final control point, the speed eases toward 0.
                _nextDesireSpeed = 0;
            } 
            else
            {
                _nextDesireSpeed = _interpolatedControlPoint.GetComponent<CurvySplineSegmentExtension>().desireSpeed;
            }         

            // Resets the easing sentinel so easing can start again near the end of the new
            // segment.
            _interpolationStartTime = 0;
        }

        if (_interpolationTime > 0)
        {
            if (!_nextControlPoint.GetComponent<CurvySplineSegmentExtension>().ignoreTimeToCome)
            {
                // True in the last tenth of the segment, for example at CurrentSegmentF 0.95.
                if (1.0f - _followSpline.CurrentSegmentF < 0.1f)
                {
                    if (_interpolationStartTime == 0)
                    {
                        _interpolationStartSpeed = _followSpline.Speed;
                        _interpolationStartTime = Time.time;
                        _interpolationEndTime = _interpolationStartTime + _interpolationTime;
                    }

                    if (Time.time < _interpolationEndTime)
                    {
                        // For example, with interpolationTime 2, start speed 10 and next speed 20,
                        // one second in gives t = 0.5 and speed 15.
                        float t = (Time.time - _interpolationStartTime) / _interpolationTime;
                        _followSpline.Speed = Mathf.Lerp(_interpolationStartSpeed, _nextDesireSpeed, t);
                    }
                    else
                    {
                        // Once easing ends the speed stays at the next speed for the rest of the
                        // segment; toward the final control point, whose next speed is 0, it goes
                        // back to this segment's desireSpeed so the follower reaches the end.
                        _followSpline.Speed = _nextControlPoint.IsLastControlPoint ? _desireSpeed : _nextDesireSpeed;
                    }
                }
                else
                {
                    _followSpline.Speed = _desireSpeed;
                }
            }
            else
            {
                _followSpline.Speed = _desireSpeed;
            }
        }
        else
        {
            _followSpline.Speed = _desireSpeed;
        }
    }
    
    void OnDestroy()
    {
        // The spline's lifetime is tied to this follower, so destroying the follower destroys the
        // spline object too.
        Destroy(_followSpline.Spline.gameObject);
    }

    //->
    public void Play()
    {
        isPlaying = true;
    }

    //->
    public void Stop()
    {
        isPlaying = false;
    }

    //<-
    public bool IsFinalized()
    {
        // Exact float comparison with the end of the spline.
        return _followSpline.CurrentTF == 1;
    }

    /// <summary>
    /// Walks forward over points whose ignoreTimeToCome is true and stops at the first one that is
    /// false or at the last control point. A point that is already last is returned as is.
    /// </summary>
    private CurvySplineSegment GetNextNotIngoredControlPoint(CurvySplineSegment from)
    {
        if(from.IsLastControlPoint) 
            return from;

        CurvySplineSegment current = from.NextControlPoint;         

        if(current.IsLastControlPoint) 
            return current;

        CurvySplineSegmentExtension currentExtension = current.GetComponent<CurvySplineSegmentExtension>();

        while(currentExtension.ignoreTimeToCome)
        {
            current = current.NextControlPoint;
            currentExtension = current.GetComponent<CurvySplineSegmentExtension>();

            if(current.IsLastControlPoint)
                break;
        }

        return current;
    }

    public void Restart()
    {
        _first = true;
        _elapsed = 0;
        _timer = 0;
        isPlaying = false;
        // Re-initializes the FollowSpline so it starts again from the beginning, paused until
        // Play.
        _followSpline.Initialize();
    } 
}
