/// <summary>
/// Specifies the swirl of up axis of the orientation inside and outside control points
/// </summary>
public enum CurvyOrientationSwirl
{
	/// <summary>
	/// all up axis are the same, the up axis of the control points is ingored
	/// </summary>
	None,
	/// <summary>
	/// each control point has its own up axis, the up axis of the segments between will be interpolated
	/// </summary>
	Segment,
	/// <summary>
	/// This is the same like Segment but the up axis of the transform which has the CurvySpline component attached will be used for the up axis of outside control points. Useful if you want to draw a spline only inside a collider.
	/// </summary>
	Spline
}
