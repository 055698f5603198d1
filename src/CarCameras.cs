using UnityEngine;

/// <summary>
/// The car's cameras; slot 0 is the scene's main camera. Next switches to the following one,
/// leaving only that one active.
/// </summary>
public class CarCameras : MonoBehaviour
{
	public Camera[] FixedCameras = new Camera[1];

	private int current;

	public Camera Current()
	{
		return FixedCameras[current];
	}

	public void Next()
	{
		current = (current + 1) % FixedCameras.Length;
		for (int i = 0; i < FixedCameras.Length; i++)
		{
			if (FixedCameras[i] != null)
			{
				FixedCameras[i].gameObject.SetActive(i == current);
			}
		}
	}
}
