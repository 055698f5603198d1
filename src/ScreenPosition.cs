/// <summary>
/// Enumeration of screen positions
/// </summary>
public enum ScreenPosition
{
	/// <summary>
	/// Values run row by row, three per row, so value / 3 gives the row and value % 3 the column.
	/// For example, Right is 5, which is row 1, column 2.
	/// </summary>
	UpperLeft,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight
}
