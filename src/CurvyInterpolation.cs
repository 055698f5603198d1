/// <summary>
/// Specifies the interpolation method between two control points
/// </summary>
public enum CurvyInterpolation
{
	/// <summary>
	/// Linear is value zero, so an unset field means linear interpolation.
	/// </summary>
	Linear,
	CatmulRom,
	TCB,
	Bezier
}
