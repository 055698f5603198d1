/*
 * Empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class ForceLightmapConfiguration : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
