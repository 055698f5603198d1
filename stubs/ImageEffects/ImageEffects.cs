// Stand-in for Unity's image effects (FastBloom, AntialiasingAsPostEffect): camera components that keep what is set; nothing is rendered. Not the real effects; see README.
using System;
using UnityEngine;

public class FastBloom : MonoBehaviour
{
	public float threshold = 0.25f;
	public float intensity = 0.75f;
	public float blurSize = 1f;
	public int blurIterations = 1;
}

public class AntialiasingAsPostEffect : MonoBehaviour
{
}
