using UnityEngine;

/// <summary>
/// The rubbish a car throws up on contact; each contact gives it another of its colours.
/// </summary>
public class RubbishParticles : MonoBehaviour
{
	public Color[] colors = { Color.gray };

	public void ChangeColor()
	{
		particleSystem.startColor = colors[Random.Range(0, colors.Length)];
	}
}
