using UnityEngine;

/// <summary>
/// The paint colours of the traffic cars, on the traffic pool; each car gets one at random.
/// </summary>
public class CarsColors : MonoBehaviour
{
	public Color[] colors = { Color.white };

	public Color GetColorGroup(GameObject car)
	{
		return colors[Random.Range(0, colors.Length)];
	}
}
