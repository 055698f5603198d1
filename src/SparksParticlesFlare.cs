using UnityEngine;

/// <summary>
/// A short flash of light with the sparks of a scrape.
/// </summary>
public class SparksParticlesFlare : MonoBehaviour
{
	public GameObject flare;
	public float flareTime = 0.2f;

	public void ActiveFlare()
	{
		if (flare == null)
		{
			return;
		}
		flare.SetActive(true);
		CancelInvoke("HideFlare");
		Invoke("HideFlare", flareTime);
	}

	private void HideFlare()
	{
		flare.SetActive(false);
	}
}
