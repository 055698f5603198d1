/// <summary>
/// Specifies the default orientation of the objects affected by this script
/// </summary>
public enum CurvyOrientation
{
	/// <summary>
	/// Do not change the transform of the objects (GameObject only)
	/// </summary>
	None,
	
	/// <summary>
	/// Uses the tangent of the route to align the forward axis. 
	/// UpAxis is restricted to the the selected CurvySplineUpMode
	/// Tangent can be used with GameObject and Mesh objects.
	/// </summary>
	Tangent,

	/// <summary>
	/// Interpolates the rotation of two control points instead of rotation around an arbitrary axis. UpAxis is not restricted at all and the result basically might have a very strange orientation : )
	/// Only visible (and overridable) if OrientationCharacteristics::Mesh is selected because CurvySplinePath overrides the mode with Tangent
	/// ControlPoints can be used with GameObject, Mesh and Custom objects
	/// </summary>
	ControlPoints
}
