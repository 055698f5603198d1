/*
 * Describes one axis-aligned checkpoint box under a CheckpointMaster. Start takes its size and
 * offset from the master or from its own fields, then works out the box centre and half extents.
 * CheckIn tests whether a point grown by a radius overlaps the box. Show and Hide toggle the
 * GameObject, and in the editor the gizmos draw the box.
 */
using UnityEngine;

public class CheckpointScript : MonoBehaviour
{ 
    // >>>>>>>>>> CONTRATO PUBLICO
    public bool isGoal;
    /// <summary>
    /// When true, Start overwrites size and offset with the master's defaults.
    /// </summary>
    public bool useMasterDefaults = true;
    public Vector3 size = Vector3.one;
    /// <summary>
    /// Scaled by size per axis. The default y of 0.5 raises the centre by half the height, so the
    /// box sits on the transform position.
    /// </summary>
    public Vector3 offset = new Vector3(0, 0.5f, 0);
    public bool enableOnDebugBuild = true;
    // <<<<<<<<<< FIN DE CONTRATO PUBLICO

    // >>>>>>>>>> DE USO RESTRINGIDO
    [HideInInspector]
    public bool done;
    [HideInInspector]
    public CheckpointMaster checkpointMaster;
    [HideInInspector]
    public bool isCurrent;
    [HideInInspector]
    public Vector3 halfSize = Vector3.one;
    private Vector3 _center;
    // <<<<<<<<<< FIN DE USO RESTRINGIDO

    void Awake()
    {
        checkpointMaster = GetComponentInParent<CheckpointMaster>();
    }

    void Start()
    {
        if (useMasterDefaults)
        {
            size = checkpointMaster.defaultCheckpointSize;
            offset = checkpointMaster.defaultCheckpointOffset;
        }

        // Half extents that CheckIn compares distances against.
        halfSize = size * 0.5f;

        // For example, size (2,4,2) with offset (0,0.5,0) puts the centre 2 units above the
        // transform.
        _center = transform.position +
             new Vector3(offset.x * size.x, offset.y * size.y, offset.z * size.z);
    }

    public bool CheckIn(Vector3 position, float radius)
    {
        // Per-axis overlap test. With centre x = 0, half size 0.5, position x = 1 and radius 0.6,
        // 1 - 0.6 = 0.4 <= 0.5, so x passes. All three axes must pass.
        return Mathf.Abs(position.x - _center.x) - radius <= halfSize.x &&
            Mathf.Abs(position.y - _center.y) - radius <= halfSize.y &&
                Mathf.Abs(position.z - _center.z) - radius <= halfSize.z;
    }

    /// <summary>
    /// Same test with a separate radius per axis.
    /// </summary>
    public bool CheckIn(Vector3 position, Vector3 radius)
    {
        return Mathf.Abs(position.x - _center.x) - radius.x <= halfSize.x &&
            Mathf.Abs(position.y - _center.y) - radius.y <= halfSize.y &&
               Mathf.Abs(position.z - _center.z) - radius.z <= halfSize.z;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void OnDrawGizmos()
    {
        if (!Application.isPlaying)
        {
            // Awake and Start do not run outside play mode, so they are called here to compute
            // _center and halfSize before drawing.
            Awake();
            Start();
        }

        Gizmos.color = Color.magenta;
        Gizmos.DrawWireCube(_center, size);

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(_center, 0.5f);

        //Cross lines for reference
        Gizmos.color = Color.cyan;
        // Lines from the centre to two opposite corners of the box.
        Gizmos.DrawLine(_center, _center + halfSize);
        Gizmos.DrawLine(_center, _center - halfSize);

        //position
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, 0.25f);
    }
}
