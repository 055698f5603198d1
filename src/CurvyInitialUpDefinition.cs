/// <summary>
/// Selects ControlPoint or MinAxis as the basis of the initial up direction.
/// </summary>
public enum CurvyInitialUpDefinition
{
	ControlPoint,
	MinAxis,
}
