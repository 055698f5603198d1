/*
 * Adds to a CurvySpline an interpolationTime, which the speed controller uses as its easing
 * duration, and getters for control points, segments and segment extensions. The getters return
 * null while the spline is not initialized.
 */
using UnityEngine;
using FluffyUnderware.Curvy;

[ExecuteInEditMode]
[RequireComponent(typeof(CurvySpline))]
public class CurvySplineExtension : MonoBehaviour
{
    private CurvySpline _curvySpline;
    public float interpolationTime;

    void Awake()
    {
        _curvySpline = GetComponent<CurvySpline>();
    }

    public void InitializeForEditor()
    {
        // Reruns Awake to cache the CurvySpline again when called from editor code.
        Awake();
    }

    public CurvySplineSegment[] GetCurvyControlPoints()
    {
        if (_curvySpline.IsInitialized)
            return _curvySpline.ControlPoints.ToArray();
        else
            return null;
    }

    public CurvySplineSegment[] GetCurvySegments()
    {
        if (_curvySpline.IsInitialized)
            return _curvySpline.Segments.ToArray();
        else
            return null;
    }

    public CurvySplineSegmentExtension[] GetCurvySegmentsExtension()
    {
        if (_curvySpline.IsInitialized)
            return _curvySpline.GetComponentsInChildren<CurvySplineSegmentExtension>();
        else
            return null;
    }
}
