/*
 * Empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class InfoArrow : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
