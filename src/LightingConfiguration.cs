/*
 * Holds the sun and moon lights with their day and night ambient colors, plus city zones and a
 * lightmap scale. It has no behaviour.
 */
using UnityEngine;

public class LightingConfiguration : MonoBehaviour
{
	public Light sunLight;

	public Color ambientLightColorDay = new Color(0.361f, 0.367f, 0.41f);

	public Light moonLight;

	public Color ambientLightColorNight = new Color(0.16f, 0.18f, 0.22f);

	public Transform[] cityZones;

	public float lightmapScale;

	private GameObject[] lights;
}
