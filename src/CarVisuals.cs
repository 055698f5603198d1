using UnityEngine;

/// <summary>
/// The visible parts of a car: the painted body and its LOD meshes, the lights, the interior and
/// exterior roots, the collider base, the shadow and, in multiplayer, the markers over it.
/// </summary>
public class CarVisuals : MonoBehaviour
{
	public GameObject Body;
	public Renderer[] paintableLODMesh;
	public GameObject shadow;
	public GameObject PositionLights;
	public GameObject Flares;
	public GameObject LightProjectors;
	public GameObject interiorRoot;
	public GameObject exteriorRoot;
	public Collider colliderBase;

	[HideInInspector]
	public GameObject radarMarker;
	[HideInInspector]
	public GameObject nameMarker;
	[HideInInspector]
	public GameObject iconMarker;

	public void SetCarColor(Color color)
	{
		Body.renderer.material.color = color;
		if (paintableLODMesh != null)
		{
			foreach (Renderer mesh in paintableLODMesh)
			{
				mesh.material.color = color;
			}
		}
	}
}
