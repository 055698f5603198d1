using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene singleton holding, for each particle type, a stack of idle systems and a set of playing
/// ones.
/// </summary>
public class CrashableParticlesPool: MonoBehaviour 
{

	public static CrashableParticlesPool instance;
	public int maxPopulation = 5;

	public GameObject sparksParticlesPrefab;

	private Dictionary<ParticleSystemCrasherType, Stack<ParticleSystem>> pools;
	private Dictionary<ParticleSystemCrasherType, GameObject> particlesPrefabByType;
	private Dictionary<ParticleSystemCrasherType, HashSet<ParticleSystem>> activeParticles;
	private Vector3 inactivePosition;
	private Transform myTransform;

	void Awake()
	{
		if(instance)
		{
			// Removes only this component from a second pool; its GameObject stays.
			DestroyImmediate(this);
			return;
		}

		instance = this;
		this.myTransform = transform;
		// Idle systems are parked far from play at 9000 on each axis as well as disabled.
		inactivePosition = new Vector3(9000,9000,9000);

		// Primero inicializamos los prefabs
		particlesPrefabByType = new Dictionary<ParticleSystemCrasherType, GameObject>();
		particlesPrefabByType.Add(ParticleSystemCrasherType.Sparks, sparksParticlesPrefab);

		// Luego sus pilas de particulas y sus hashsets activos
		pools = new Dictionary<ParticleSystemCrasherType, Stack<ParticleSystem>>(maxPopulation);
		activeParticles = new Dictionary<ParticleSystemCrasherType, HashSet<ParticleSystem>>();
		foreach (ParticleSystemCrasherType type in System.Enum.GetValues(typeof(ParticleSystemCrasherType)) )
		{
			pools.Add(type, new Stack<ParticleSystem>(maxPopulation));			
			activeParticles.Add(type, new HashSet<ParticleSystem>());
		}
		PopulatePools();
	}

	void PopulatePools()
	{
		foreach(ParticleSystemCrasherType type in pools.Keys)
		{
			for (int i = 0; i < maxPopulation; i++) {
				CreateParticles(type);
			} 
		}
	}

	void CreateParticles(ParticleSystemCrasherType type)
	{
		// None has no prefab, so its stack stays empty.
		if(type == ParticleSystemCrasherType.None)
			return;

		GameObject particlesObject = Instantiate(particlesPrefabByType[type], inactivePosition, Quaternion.identity) as GameObject;
		particlesObject.SetActive(false);
		particlesObject.transform.SetParent(myTransform);
		pools[type].Push(particlesObject.particleSystem);
	}



	public void PlayParticles(Transform t, ParticleSystemCrasherType type)
	{
		Debug.Log("Play particles of type " + type);
		if(type == ParticleSystemCrasherType.None)
			return;

		Stack<ParticleSystem> pool = pools[type];
		// When the pool is empty it grows by one instead of refusing to play.
		if(pool.Count == 0)
			CreateParticles(type);

		ParticleSystem particles = pool.Pop();
		particles.transform.position = t.position;
		particles.transform.rotation = t.rotation;
		particles.transform.SetParent(t);
		activeParticles[type].Add(particles);
		particles.gameObject.SetActive(true);
		// The string form of StartCoroutine is needed so that StopAllCoroutines in OnDestroy can
		// stop it.
		StartCoroutine("WaitAndStopParticles", particles);
	}
	IEnumerator WaitAndStopParticles(ParticleSystem particles)
	{
		particles.Play();
		// Waits one emission cycle. If OnReset has already stopped and disabled the system,
		// activeSelf is false and it is not stopped twice.
		yield return new WaitForSeconds(particles.duration);
		if(particles && particles.gameObject.activeSelf)
			StopParticles(particles);
	}

	public void StopParticles(ParticleSystem particles)
	{
		Debug.Log("Stop particles");
		ParticleSystemCrasherType type = ParticleSystemCrasherType.None;
		HashSet<ParticleSystem> activePool = null;
		
		foreach(ParticleSystemCrasherType t in activeParticles.Keys)
		{
			if(activeParticles[t].Contains(particles))
			{
				Debug.Log("Particula identificada de tipo " + t);
				type = t;
				activePool = activeParticles[t];
				break;
			}
		}

		// Only systems listed in activeParticles can be returned. Anything else is warned about
		// and its component destroyed.
		if(type == ParticleSystemCrasherType.None)
		{
			Debug.LogWarning("Una particula que intentaba desactivarse no existe en el sistema de pools. Si existe en la escena se borrara");
			if(particles)
				DestroyImmediate(particles);
			// Al tipo de particulas no encontrado no lo regresa a su pool correspondiente pero tampoco lo destruye
			// Si lo destruyera se perderia la referencia del gameObject en todos los lugares donde se use.
			// Lo dejaria de usar y podria considerarse un error. En el playmode del editor no se regresa por ende.
			return;
		}

		particles.gameObject.SetActive(false);
		activePool.Remove(particles);
		Stack<ParticleSystem> pool = pools[type];

		// No se esta reutilizando este particulasystem, pero activesparticles solo podra tener el maximo
		// de particulas que fueron originalmente instanciadas al inicio, por tanto en la siguiente instancia -no recycle-
		// del particulesystem se sabe que no dejará de reciclar directamente
		if(pool.Count >= maxPopulation)
		{
			DestroyImmediate(particles.gameObject);
			return;
		}

		// Si se reutiliza este particulesystem y supera el maximo de particulas se aplica Destroy despues, en su instancia
		// -recycle particles-
		particles.transform.position = inactivePosition;
		particles.transform.rotation = Quaternion.identity;
		// Parented back under the pool so that destroying the spawner does not take the system
		// with it.
		particles.transform.SetParent(myTransform);
		pool.Push(particles);
	
	}

	void OnDestroy()
	{
		StopAllCoroutines();
		foreach(ParticleSystemCrasherType type in pools.Keys)
		{
			foreach(ParticleSystem particles in pools[type])
			{
				Destroy(particles);
			}
		}
		foreach(ParticleSystemCrasherType type in activeParticles.Keys)
		{
			foreach(ParticleSystem particles in activeParticles[type])
			{
				Destroy(particles);
			}
		}
	}
}
