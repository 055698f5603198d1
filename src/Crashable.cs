/*
 * Turns a still prop into a physics object when any collider enters its trigger, and later puts it
 * back where it started. Loading adds a solid collider and a Rigidbody. The first collision marks
 * the prop crashed, runs the onCrash handlers and adds it to a queue that all instances share.
 * When that queue grows past its limit, the oldest props are reset, and a prop that has moved far
 * from its start is reset as well.
 */
using UnityEngine;
using System.Collections.Generic;

public class Crashable : MonoBehaviour
{
	public AudioClip crashSound;

	public float mass = 5;
    public Mesh mainMesh;
	/// <summary>
	/// Detection collider: it is kept as a trigger, and it is disabled while the physics components
	/// are loaded.
	/// </summary>
	private Collider trigger;
	private Collider rigidbodyCollider;
	private Rigidbody rBdy;
	/// <summary>
	/// True while the Rigidbody and the solid collider are active, so LoadCrashable and
	/// UnloadCrashable each act only once per cycle.
	/// </summary>
	private bool crashableReady;

	public bool respawnable = true;
	/// <summary>
	/// Set by the first collision and cleared only by a respawnable reset, so a prop joins the
	/// queue once per crash.
	/// </summary>
	private bool crashed = false;
	private Vector3 resetPosition;
	private Quaternion resetRotation;

	public List<EventDelegate> onCrash;
    public List<EventDelegate> onReset;

    public bool isPlane;

    /// <summary>
    /// The limit and the queue are static and shared by every Crashable, and the queue holds props
    /// in crash order, oldest first.
    /// </summary>
    public static int activeCrashablesLimit = 15;
    /// <summary>
    /// Static reference to the current live crashables pool
    /// </summary>
    public static Queue<Crashable> activeCrashables = new Queue<Crashable>();


    /// <summary>
    /// Distance checking for crashables positions and forced reset
    /// </summary>
    private float objDistance;
    private float resetDistance = 40;

    void Awake()
    {
        // With no mesh assigned, the MeshFilter's mesh is used.
        if (mainMesh == null)
        {
            mainMesh = this.GetComponent<MeshFilter>().sharedMesh;
        }

        if (!isPlane)
            trigger = this.gameObject.GetComponent<Collider>();
        else
            trigger = NGUITools.AddMissingComponent<BoxCollider>(this.gameObject);

		EventDelegate.Add(onCrash, new EventDelegate(BasicBehaviourOnCrashed));		
	}
    

	void Start ()
	{		
		trigger.enabled = true;
		trigger.isTrigger = true;
		gameObject.layer = LayerMask.NameToLayer("Crashable Off");
		
		SetAndGetResetPositionAndRotation(false);
	}


	void OnTriggerEnter(Collider carCollider)
	{
        LoadCrashable();
	}

	void OnCollisionEnter(Collision col)
	{
        if (!crashed)
        {
            crashed = true;
            Crash();
            CheckCrashablesPopulation();
        }
        // Runs on every collision, crashed or not, so a prop pushed 40 or more units from its
        // start pose is reset.
        CheckResetDistance();
	}

    private void CheckResetDistance()
    {
        objDistance = Vector3.Distance(transform.position, resetPosition);
        if (objDistance >= resetDistance)
        {
            ResetCrashable();
        }
    }

    private void CheckCrashablesPopulation()
    {
        if (activeCrashables.Count > activeCrashablesLimit)
        {
            // Example: 17 queued with a limit of 15 gives 2, so the two oldest props are dequeued
            // and reset.
            int removalAmount = activeCrashables.Count - activeCrashablesLimit;
            // Destroyed props leave null entries. These count toward removalAmount as they leave
            // the queue, and the Count check stops the loop once the queue is empty.
            for (int i = 0; i < removalAmount && activeCrashables.Count > 0; i++)
            {
                Crashable removed = activeCrashables.Dequeue();
                if (removed == null)
                {
                    continue;
                }

                removed.ResetCrashable();
            }
        }
    }

	void Crash()
	{
        activeCrashables.Enqueue(this);
		EventDelegate.Execute(onCrash);
	}

    void LoadCrashable()
    {
        if(!crashableReady)
        {
            gameObject.layer = LayerMask.NameToLayer("CrashableActive");
            trigger.enabled = false;
            CreateRigidCollider();
            CreateRigidBody();

            crashableReady = true;
        }
    }

    void UnloadCrashable()
    {
        if(crashableReady)
        {
            // The Rigidbody is removed, but the solid collider is only disabled so that
            // CreateRigidCollider can reuse it on the next load.
            Destroy(gameObject.GetComponent<Rigidbody>());
            trigger.enabled = true;
            rigidbodyCollider.enabled = false;

            crashableReady = false;
        }
    }

	[ContextMenu("Reset Crashable")]
	void ResetCrashable()
	{
		// A prop that is not respawnable is deactivated instead of restored, and onReset runs in
		// both cases.
		if(respawnable)
		{
            UnloadCrashable();

			gameObject.layer = LayerMask.NameToLayer("Crashable Off");

			SetAndGetResetPositionAndRotation(true);
			crashed = false;
		}
		else
		{
			gameObject.SetActive(false);
		}

		EventDelegate.Execute(onReset);
	}

	/// <summary>
	/// False stores the current pose; true moves the object back to the stored pose.
	/// </summary>
	void SetAndGetResetPositionAndRotation(bool resetPosition)
	{
		if(!resetPosition)
		{
			this.resetPosition = transform.position;
			this.resetRotation = transform.rotation;
		}
		else
		{
			transform.position = this.resetPosition;
			transform.rotation = this.resetRotation;
		}
	}

	void CreateRigidCollider()
	{
		if(rigidbodyCollider==null)
		{
            if (!isPlane)
            {
                rigidbodyCollider = gameObject.AddComponent<MeshCollider>();
                MeshCollider newCollider = rigidbodyCollider as MeshCollider;
                newCollider.sharedMesh = mainMesh;
                // Unity needs a mesh collider to be convex when it sits on a non-kinematic
                // Rigidbody.
                newCollider.convex = true;
            }
            else
            {
                rigidbodyCollider = gameObject.AddComponent<BoxCollider>();
                BoxCollider newCollider = rigidbodyCollider as BoxCollider;
                // Grows the box by 0.05 on each axis, and only once, when the box is first
                // created.
                newCollider.size += (Vector3.one * 0.05f);
            }
		}
		
		rigidbodyCollider.enabled = true;
	}
	
	void CreateRigidBody()
	{
        rBdy = NGUITools.AddMissingComponent<Rigidbody>(gameObject);
        rBdy.mass = mass;
    }
	
	void BasicBehaviourOnCrashed()
	{
		if(crashSound)
			AudioSource.PlayClipAtPoint(crashSound, transform.position);
	}
}
