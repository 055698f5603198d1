/*
 * Maps canvas-space points into a 3D box and then through a matrix.
 */
using UnityEngine;

public class DrawArea3D : DrawArea 
{
	public Matrix4x4 matrix;
	
	
	/// <summary>
	/// Initializes a new instance of the <see cref="DrawArea3D"/> class.
	/// </summary>
	/// <param name="min">Minimum.</param>
	/// <param name="max">Max.</param>
	/// <param name="matrix">Matrix.</param>
	public DrawArea3D ( Vector3 min, Vector3 max, Matrix4x4 matrix ) : base(min,max)
	{
		this.matrix = matrix;
	}
	

	/// <summary>
	/// Returns the point within the specified vector p
	/// </summary>
	/// <returns>the point within the specified vector p.</returns>
	/// <param name="p">P.</param>
	public override Vector3 Point(Vector3 p) 
	{
		// x and y are normalised against canvasMin and canvasMax while z is used as is, then each
		// axis is scaled by max - min and offset by min. With canvas x 0..200, p.x 50 gives 0.25,
		// which becomes 1 for min 0 and max 4 before the affine matrix is applied.
		return matrix.MultiplyPoint3x4(Vector3.Scale(new Vector3((p.x - canvasMin.x)/(canvasMax.x - canvasMin.x), (p.y - canvasMin.y)/(canvasMax.y - canvasMin.y), p.z), this.max - this.min) + this.min);
	}
}
