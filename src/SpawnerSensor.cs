/*
 * Forwards each trigger entry on this object's collider to the SpawnerMaster found on itself or a
 * parent during Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class SpawnerSensor : MonoBehaviour {

    [HideInInspector]
    public SpawnerMaster spawnerMaster;

    void Awake () {
        spawnerMaster = this.GetComponentInParent<SpawnerMaster>();
    }

    void OnTriggerEnter (Collider other)
    {
        spawnerMaster.OnSpawnerSensorTriggerEnter(this, other);
    }

}
