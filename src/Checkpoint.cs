/*
 * Advances the CheckpointLogic found on the parent at Start whenever a collider tagged Car enters
 * this trigger.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{   
    private CheckpointLogic logic;

    void Start()
    {   
        logic = this.transform.parent.GetComponent<CheckpointLogic>();
    }

    void OnTriggerEnter(Collider other)
    {   
        if (other.tag == "Car")
        {
            logic.DoCheckpoint();
        }
    }
}
