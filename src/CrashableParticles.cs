/*
 * Plays pooled crash particles at a spawner when the Crashable on this object crashes, and stops
 * them when the Crashable resets.
 */
using UnityEngine;

public class CrashableParticles : MonoBehaviour 
{
	public Transform particlesSpawner;
	public ParticleSystemCrasherType particlesType;
	private Crashable crashable;

	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor. It hooks OnCrash and
	/// OnReset by name into the Crashable's delegate lists, and skips any that Contains already
	/// finds.
	/// </summary>
	void Reset()
	{
		crashable = GetComponent<Crashable>();
		if(!crashable)
		{
			Debug.LogError("Este script no encuentra un componente crashable en el objeto",this.gameObject);
			return;
		}

		EventDelegate crashDel = new EventDelegate(this, "OnCrash");
		EventDelegate resetDel = new EventDelegate(this, "OnReset");
		if(!crashable.onCrash.Contains(crashDel))
			EventDelegate.Add(crashable.onCrash,crashDel);
		if(!crashable.onReset.Contains(resetDel))
			EventDelegate.Add(crashable.onReset,resetDel);
	}
	
	void Awake()
	{
		// Caso extraño, con lo que no es esperado que se use, pero por poner algo no se manda error.
		if(!particlesSpawner)
		{
			Debug.LogWarning("Este CrashableParticles no tiene un transform asignado. Se usará el suyo propio");
			particlesSpawner = this.transform;
		}
	}

	public void OnCrash()
	{			
		CrashableParticlesPool.instance.PlayParticles(particlesSpawner, particlesType);
	}

	public void OnReset()
	{
		// PlayParticles parents the pooled system to the spawner, so the system can be found there
		// until the pool takes it back.
		ParticleSystem particles = particlesSpawner.GetComponentInChildren<ParticleSystem>();
		if(particles)
		{
			CrashableParticlesPool.instance.StopParticles(particles);
		}
	}
}
