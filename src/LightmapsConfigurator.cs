/*
 * Swaps each listed renderer's materials for scene-specific or common copies loaded from
 * Resources. It registers this scene's day/night materials with the scene's RealTimeLight, and
 * unregisters the scene materials when destroyed. Start relies on a RealTimeLight being present,
 * because it applies the light's current time right after registering.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightmapsConfigurator : MonoBehaviour
{
	public bool dontNeedLightmapConfiguration;

	public Texture OriginDayLightmap;

	public Texture OriginNighLightmap;

	public Texture tempDayLightmap;

	public Texture tempNightLightmap;

	public string directory;

	public string sceneName;

	public List<Material> sceneMaterials;

	public List<Material> commonMaterials;

	public List<Renderer> modifiedRenderers;

	public RealTimeLight light;

	public List<Material> allMaterials;

	/// <summary>
	/// The order matters: the light must be found before it is used, and the materials are swapped
	/// and registered before SetDayNight applies the current time.
	/// </summary>
	private void Start()
	{
		light = Object.FindObjectOfType<RealTimeLight>();
		ReplaceMaterials();
		AddDNMaterials();
		light.SetDayNight(light.time);
	}

	private void OnDestroy()
	{
		RemoveDNMaterials();
	}

	/// <summary>
	/// Each slot gets a Resources material chosen by its properties. With sceneName "Beach", a
	/// "Road" material that has both lightmap properties loads "Beach_Materials/Road_Beach", and
	/// one with only _DayNight loads "Common_Materials/Road_Common".
	/// </summary>
	public void ReplaceMaterials()
	{
		foreach (Renderer modifiedRenderer in modifiedRenderers)
		{
			string materialName = string.Empty;
			string materialPath = string.Empty;
			int slotCount = modifiedRenderer.sharedMaterials.Length;
			Material[] materials = new Material[slotCount];
			for (int i = 0; i < slotCount; i++)
			{
				if (modifiedRenderer.sharedMaterials[i].HasProperty("_Lightmap1") && modifiedRenderer.sharedMaterials[i].HasProperty("_Lightmap2"))
				{
					materialName = modifiedRenderer.sharedMaterials[i].name;
					materialPath = sceneName + "_Materials/" + materialName + "_" + sceneName;
				}
				else if (modifiedRenderer.sharedMaterials[i].HasProperty("_DayNight"))
				{
					materialName = modifiedRenderer.sharedMaterials[i].name;
					materialPath = "Common_Materials/" + materialName + "_Common";
				}
				// A slot with neither property loads the path set for an earlier slot of the same
				// renderer, because materialPath is only reset per renderer.
				materials[i] = (Material)Resources.Load(materialPath);
			}
			modifiedRenderer.sharedMaterials = materials;
		}
	}

	public void AddDNMaterials()
	{
		light.AddDNMaterials(sceneMaterials, commonMaterials);
	}

	public void RemoveDNMaterials()
	{
		// Only the scene materials are removed; the common materials added in AddDNMaterials stay
		// registered.
		light.RemoveDNMaterials(sceneMaterials);
	}
}
