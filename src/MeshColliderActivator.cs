/*
 * Keeps this object's MeshCollider enabled only while objects tagged "Car" are inside its trigger,
 * by counting enters and exits. The enter that raises the count from zero cancels any pending
 * disable and enables the collider. The exit that brings the count back to zero starts a coroutine
 * that disables it about a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof (MeshCollider))]	
public class MeshColliderActivator : MonoBehaviour {

	const float TIME_FOR_DISABLE_MESH_COLLIDER = 1f;
	const float STEP_FOR_CHECK = 0.1f;
	
	private float meshColliderActive;
	private bool coroutineActive;
	private IEnumerator disableRoutine;

	public Mesh meshCol;

	void OnTriggerEnter(Collider other)
	{
        
	    if(other.CompareTag("Car"))
		{
			meshColliderActive ++;
			// True only when the count has just gone from 0 to 1, so later cars entering don't
			// restart anything.
			if(meshColliderActive -1 == 0)
			{
				if(coroutineActive && disableRoutine != null)
				{
					StopCoroutine(disableRoutine);
					coroutineActive = false;
				}
				gameObject.GetComponent<MeshCollider>().enabled = true;
			} 
	    }
	}
	
	
	void OnTriggerExit(Collider other)
	{
	    if(other.CompareTag("Car"))
		{
			meshColliderActive --;
			if(meshColliderActive == 0)
			{
				// Stopping an earlier pending routine first means only one delayed disable is ever
				// running.
				if(coroutineActive && disableRoutine != null)
				{
					StopCoroutine(disableRoutine);
				}

				coroutineActive = true;
				disableRoutine = DisableMeshCollider();
				StartCoroutine(disableRoutine);

			}

			if(meshColliderActive < 0)
			{
				Debug.LogError("Estado incosistente en meshColliderActive, se han producidos mas TriggerExit que TriggerEnter GameObjet: " + gameObject.name + " En: " + gameObject.transform.position );
			}
		}

    }

	IEnumerator DisableMeshCollider(){
		float time = 0;
		// Waits in 0.1 s steps until the summed time reaches the one-second limit, measured in
		// scaled game time.
		while( time < TIME_FOR_DISABLE_MESH_COLLIDER){
			yield return new WaitForSeconds(STEP_FOR_CHECK);
			time += STEP_FOR_CHECK;
		}
		gameObject.GetComponent<MeshCollider>().enabled = false;
		coroutineActive = false;
	}

}
