/*
 * Per-control-point settings. desireSpeed is the target speed while heading to this point, and
 * ignoreTimeToCome (true by default) makes the speed controller skip the point when choosing
 * targets.
 */
using UnityEngine;

[RequireComponent(typeof(CurvySplineSegment))]
[ExecuteInEditMode]
public class CurvySplineSegmentExtension : MonoBehaviour
{
    public float timeToCome;
    public bool ignoreFOV;
    public bool ignoreTimeToCome = true;
    /// <summary>
    /// The inspector limits the field of view to 0–179.
    /// </summary>
    [Range(0, 179)]
    public float fovValue = 60;
    [HideInInspector]
    public float desireSpeed;
    [HideInInspector]
    public float length;
    [HideInInspector]
    public float localTimeToCome;
    [HideInInspector]
    public bool isFirstSegment;
    [HideInInspector]
    public bool isLastSegment;
    [HideInInspector]
    public float lastTimeToCome;
}
