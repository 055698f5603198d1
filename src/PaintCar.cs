using UnityEngine;

/// <summary>
/// On a traffic car: paints its body renderers with the colour the pool chose.
/// </summary>
public class PaintCar : MonoBehaviour
{
	public Renderer[] paintRenderers;

	public void IniPaintMaterials(Color color)
	{
		foreach (Renderer paintRenderer in paintRenderers)
		{
			paintRenderer.material.color = color;
		}
	}
}
