using UnityEngine;

/// <summary>
/// Repairs the car with a little bounce: it is lifted and pushed up, so it falls back on its
/// wheels.
/// </summary>
public class CarDamage : MonoBehaviour
{
	public float bounceHeight = 1f;
	public float bounceSpeed = 3f;

	public void DoBounce()
	{
		transform.position += Vector3.up * bounceHeight;
		transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 0f);
		rigidbody.velocity = Vector3.up * bounceSpeed;
		rigidbody.angularVelocity = Vector3.zero;
	}
}
