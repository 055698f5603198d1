using UnityEngine;

/**
 * Contains several spawn location
 * Gets an available spawn (ie no other car present 
 * in a 2 meter radius from the spawn 
 */
public class RandomSpawns : MonoBehaviour {
	
	public Transform[] spawns;
	
	void Awake()
	{
		if (spawns == null || spawns.Length == 0) {
			// This result includes this object's own transform, so it can also be chosen as a
			// spawn.
			spawns = GetComponentsInChildren<Transform>();
		}
	}

	public Transform GetSpawn()
	{
		// Starting at a random index and wrapping spreads cars out while still checking every
		// spawn once.
		int index = Random.Range(0, spawns.Length);
		for (int i = 0 ; i < spawns.Length ; i++)
		{
			Transform spawn = spawns[index];
			if (Physics.OverlapSphere(spawn.position, 2, LayerMask.GetMask("Car")).Length == 0)
			{
				return spawn;
			}
			index = (index + 1) % spawns.Length;
		}
		
		// When all spawns are occupied, the first spawn is used anyway.
		return spawns[0];
	}

}
