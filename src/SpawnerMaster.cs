/*
 * Turns trigger hits from child sensors into an OnSpawnerMasterEnter event carrying the hitting
 * collider's position. A collider qualifies by layer mask or by tag. With checkOnce set, the event
 * fires at most once until isChecked is cleared.
 */
using UnityEngine;

public class SpawnerMaster : MonoBehaviour {

    [HideInInspector]
    public SpawnerMasterCallbackEvent OnSpawnerMasterEnter;

    public string[] tagsCompare;
    /// <summary>
    /// ~0 sets every bit of the mask.
    /// </summary>
    public LayerMask layerMaskCompare = ~0;
    public bool checkOnce = true;

    [HideInInspector]
    public bool isChecked;

    private bool _desireCollide = false;


    public void OnSpawnerSensorTriggerEnter(SpawnerSensor spawnerSensor, Collider other)
    {
        // Nothing fires while no listener is assigned, and in that case isChecked stays false.
        if (IsDesireCollider(other) && OnSpawnerMasterEnter != null)
        {

            if (checkOnce)
            {
                if (!isChecked)
                {
                    this.OnSpawnerMasterEnter.Invoke(other.transform.position);
                    isChecked = true;
                }
            }
            else
            {
                this.OnSpawnerMasterEnter.Invoke(other.transform.position);
            }

        }
    }

    private bool IsDesireCollider(Collider other)
    {
        _desireCollide = false;

        // With tagsCompare null no collider qualifies, even one on a matching layer.
        if (tagsCompare != null)
        {
            // Shifts 1 by the collider's layer and tests that bit against the mask; layer 8, for
            // example, gives 256.
            if (((1 << other.gameObject.layer) & layerMaskCompare.value) > 0)
            {
                _desireCollide = true;
            }

            if (!_desireCollide)
            {
                foreach (string compareTag in tagsCompare)
                {
                    if (other.CompareTag(compareTag))
                    {
                        _desireCollide = true;
                        break;
                    }
                }
            }
        }

        return _desireCollide;
    }
}
