/*
 * Plays dust, debris and spark effects where the car collides. Start finds the three shared
 * particle systems by tag. OnCollisionEnter records the impact speed and, above
 * thresholdParticlesCarVelocity, restarts the dust effect at the first qualifying car contact.
 * While contact continues above that speed, OnCollisionStay places debris and sparks at each car
 * contact. OnCollisionExit clears the stored impact values.
 */
using UnityEngine;

public class VehicleParticlesController : MonoBehaviour {

	private ParticleSystem rubbishParticleSystem;
	private ParticleSystem dustParticleSystem;
	private ParticleSystem	sparksParticleSystem;
	
	private Vector3 impactVelocityVector;
	
	private GameLogic gameLogic;
	
	private float impactVelocity;
	private float thresholdParticlesCarVelocity	= 14.0f;

	// Use this for initialization
	void Start ()
	{
		// Conseguir referencias a los sitemas de particulas
		if ( GameObject.FindGameObjectWithTag ( "RubbishParticleSystem" ) == null ) {
			// When no rubbish-tagged object exists, all three references stay null.
			Debug.Log ( "No se encuentran en la escena los sistemas de particulas!!" );
		} else {
			rubbishParticleSystem = GameObject.FindGameObjectWithTag ( "RubbishParticleSystem" ).GetComponent <ParticleSystem> ();
			dustParticleSystem = GameObject.FindGameObjectWithTag ( "DustParticleSystem" ).GetComponent <ParticleSystem> ();
			sparksParticleSystem = GameObject.FindGameObjectWithTag ( "SparksParticleSystem" ).GetComponent <ParticleSystem> ();
		}
		
		gameLogic = Manager.Instance.gameLogic;
	}
	
	
	void OnCollisionEnter ( Collision collisionInfo )
	{
		foreach ( ContactPoint cp in collisionInfo.contacts ) {
	
			if ( cp.thisCollider.CompareTag ( "Car" ) )
			{
				rubbishParticleSystem.GetComponent <RubbishParticles>().ChangeColor ();
				
				// This body's own velocity, kept to aim the dust and sparks opposite the direction
				// of travel.
				impactVelocityVector = rigidbody.velocity;
	
				// The collision's relative velocity, converted by GetSpeedMS, sets the impact
				// strength; for example, 20 passes the 14 threshold.
				impactVelocity = Mathf.Abs ( gameLogic.GetSpeedMS ( collisionInfo.relativeVelocity ) );
	
				if ( impactVelocity > thresholdParticlesCarVelocity ) {
	
					dustParticleSystem.transform.position = cp.point;
	
					dustParticleSystem.transform.LookAt ( cp.point + -impactVelocityVector.normalized * 4 );
	
					// Stop and Clear remove the previous burst, so each hit starts the effect
					// fresh.
					dustParticleSystem.Stop ();
					
					// Elimina las particulas restantes
					dustParticleSystem.Clear ();
	
					if ( !dustParticleSystem.isPlaying ) {
						dustParticleSystem.Play ();
						dustParticleSystem.transform.parent = transform;
					}
					
					// Only the first car contact above the threshold moves and plays the dust.
					break;
				}
			}
		}
	}


	void OnCollisionStay ( Collision collisionInfo )
	{
		foreach ( ContactPoint cp in collisionInfo.contacts ) {
	
			if ( cp.thisCollider.CompareTag ( "Car" ) )
			{
				// Uses the speed set on enter, then the vehicle speed stored below, so sparks
				// continue only while the car keeps moving above the threshold.
				if ( impactVelocity > thresholdParticlesCarVelocity ) {
					
					rubbishParticleSystem.transform.position = cp.point;
					// Debris points out along the contact normal; sparks point back against the
					// car's velocity at impact.
					rubbishParticleSystem.transform.LookAt ( cp.point + cp.normal * 4 );
					
					if ( !rubbishParticleSystem.isPlaying ) {
						rubbishParticleSystem.Play ();
					}
					
					sparksParticleSystem.transform.position = cp.point;
					sparksParticleSystem.transform.LookAt ( cp.point + -impactVelocityVector.normalized * 4 );
					
					// Parar particulas
					sparksParticleSystem.Stop ();
					// Elimina las particulas restantes
					sparksParticleSystem.Clear ();
	
	
					if ( !sparksParticleSystem.isPlaying ) {
	
						sparksParticleSystem.Play ();
						sparksParticleSystem.GetComponent <SparksParticlesFlare>().ActiveFlare ();
						
						// Velocidad para las chispas
						impactVelocity = Mathf.Abs ( gameLogic.GetSpeedMS ( rigidbody.velocity ) );
	
						sparksParticleSystem.transform.parent = transform;
	
					}
				}
			}
		}
	}
	
	void OnCollisionExit ( Collision collisionInfo ) {
		// Zeroing these stops the OnCollisionStay effects until the next OnCollisionEnter records
		// a new impact.
		impactVelocityVector = Vector3.zero;
	
		impactVelocity = 0;
	
	}
}
