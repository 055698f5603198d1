/*
 * Each second, while enabled, it checks whether the object has dropped below y = -78. If so, it
 * stops the rigidbody, unloads every zone and force-loads the current one. It then puts the object
 * back at that zone's spawn point, unrotated.
 */
using System.Collections;
using UnityEngine;

public class Lifeguard : MonoBehaviour
{
	private Transform myTransform;

	private Rigidbody myRigidbody;

	private bool isLifeguardActive;

	private float distanMaxAllow = -78f;

	private void OnEnable()
	{
		myRigidbody = rigidbody;
		myTransform = transform;
		isLifeguardActive = true;
		StartCoroutine(CheckYPosition());
	}

	private void OnDisable()
	{
		isLifeguardActive = false;
		StopAllCoroutines();
	}

	/// <summary>
	/// The frames yielded between stopping, unloading and reloading spread the work over several
	/// frames before the body is repositioned.
	/// </summary>
	private IEnumerator CheckYPosition()
	{
		if (myTransform.position.y < distanMaxAllow)
		{
			myRigidbody.velocity = Vector3.zero;
			myRigidbody.angularVelocity = Vector3.zero;
			LevelZone currentZone = Manager.Instance.levelZone;
			yield return null;
			yield return null;
			if (currentZone)
			{
				LevelZone.UnloadAllZones(Manager.Instance.gameLogic.allZones);
				yield return null;
				yield return null;
				yield return null;
				currentZone.ForceLoadLevel();
				yield return null;
			}
			myTransform.rotation = Quaternion.identity;
			// Without a current zone the body goes back to the game's first spawn point.
			myTransform.position = currentZone ? currentZone.spawnTransformZone.position : Manager.Instance.gameLogic.firstSpawnPoint.position;
		}
		// Each run waits one second and then starts a fresh check while the flag is set. OnDisable
		// clears the flag and stops all coroutines.
		yield return new WaitForSeconds(1f);
		if (isLifeguardActive)
		{
			StartCoroutine(CheckYPosition());
		}
	}
}
