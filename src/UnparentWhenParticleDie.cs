/*
 * Detaches the object from its parent in any frame where its ParticleSystem is not playing,
 * leaving it in world space.
 */
using UnityEngine;

public class UnparentWhenParticleDie : MonoBehaviour {
	private ParticleSystem particles;
	
	private void Start () {
		particles = GetComponent <ParticleSystem> ();
	}
	
	private void Update () {
		if ( !particles.isPlaying ) {
			transform.parent = null;
		}
	}
}
