/*
 * Switches a car between a physics-driven TSSimpleCar and a TSNoPhysicCar. Going to no-physics
 * hands over the speed, removes the Rigidbody and disables the wheels; going back adds a Rigidbody
 * seeded with the no-physics velocity and re-enables the wheels. Each switch checks
 * simpleLocomotion.enabled first, so repeating the same switch does nothing.
 */
using UnityEngine;

public class TSCarLocomotionSwitcher : MonoBehaviour {

	public TSNoPhysicCar noPhysicsLocomotion;
	public TSSimpleCar simpleLocomotion;

	// Use this for initialization
	void Awake () {
		// Both components are read from the root of the hierarchy, so this component can sit on a
		// child.
		noPhysicsLocomotion = transform.root.GetComponent<TSNoPhysicCar>();
		simpleLocomotion = transform.root.GetComponent<TSSimpleCar>();	
	}
	
	// Update is called once per frame
	void Update () {

	}

	[ContextMenu("SwitchToNoPhysics")]
	public void SwitchToNoPhysics()
	{
		if(simpleLocomotion.enabled)
		{
			//desactivo simple
			simpleLocomotion.enabled = false;
			//pongo en no physics la velocidad del simple
			noPhysicsLocomotion.speed = simpleLocomotion.speed;
			noPhysicsLocomotion.navigation.physicalLocomotion = false;
			simpleLocomotion.throttle = 0f;

			//borro el componente rigidbody
			if(rigidbody)
			{
				// ContextMenu can run this in the editor, where Destroy is not allowed, so
				// DestroyImmediate is used when not playing.
				if(Application.isPlaying) Destroy(rigidbody);
				else DestroyImmediate(rigidbody);

				// Drops the simple car's references to the removed Rigidbody.
				simpleLocomotion.body = null;
				simpleLocomotion.bodies = new Rigidbody[0];
			}


			//borra collider de ruedas
			for(int i = 0; i < simpleLocomotion.FrontWheels.Length; i++)
			{
				// Both the TSSimpleCar_Wheel under each entry and the entry itself are disabled;
				// SwitchToSimple re-enables the same pair.
				simpleLocomotion.FrontWheels[i].GetComponentInChildren<TSSimpleCar_Wheel>().enabled = false;
				simpleLocomotion.FrontWheels[i].enabled = false;
			}
			for(int i = 0; i < simpleLocomotion.BackWheels.Length; i++)
			{
				simpleLocomotion.BackWheels[i].GetComponentInChildren<TSSimpleCar_Wheel>().enabled = false;
				simpleLocomotion.BackWheels[i].enabled = false;
			}
			//activo no physics
			noPhysicsLocomotion.enabled = true;
		}
	}

	[ContextMenu("SwitchToSimple")]
	public void SwitchToSimple()
	{
		if(!simpleLocomotion.enabled)
		{
			noPhysicsLocomotion.navigation.physicalLocomotion = true;
			//disable noPhysics
			noPhysicsLocomotion.enabled = false;
			noPhysicsLocomotion.throttle = 0f;
			//add rigidbody
			if(!rigidbody)
			{
				// A body is created only when none exists; it gets a fixed mass of 1500 and the
				// no-physics velocity, so the car keeps moving through the switch.
				simpleLocomotion.body = gameObject.AddComponent<Rigidbody>();
				simpleLocomotion.bodies = new Rigidbody[]{simpleLocomotion.body};
				simpleLocomotion.body.mass = 1500f;
				simpleLocomotion.body.velocity = noPhysicsLocomotion.velo;
			}

			//enable simple
			simpleLocomotion.enabled = true;

			//add collider de ruedas add rueda colliders
			for(int i = 0; i < simpleLocomotion.FrontWheels.Length; i++)
			{
				simpleLocomotion.FrontWheels[i].GetComponentInChildren<TSSimpleCar_Wheel>().enabled = true;
				simpleLocomotion.FrontWheels[i].enabled = true;
			}
			for(int i = 0; i < simpleLocomotion.BackWheels.Length; i++)
			{
				simpleLocomotion.BackWheels[i].GetComponentInChildren<TSSimpleCar_Wheel>().enabled = true;
				simpleLocomotion.BackWheels[i].enabled = true;
			}
		}
	}
}
