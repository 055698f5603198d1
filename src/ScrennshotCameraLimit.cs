using UnityEngine;

/// <summary>
/// On the photo mode camera: which sides of it touch the ground or a wall, from the triggers it
/// enters, so the camera is not swiped through them.
/// </summary>
public class ScrennshotCameraLimit : MonoBehaviour
{
	public bool collidingUp;
	public bool collidingDown;
	public bool collidingLeft;
	public bool collidingRight;

	void OnTriggerEnter(Collider other)
	{
		Vector3 local = transform.InverseTransformPoint(other.transform.position);
		if (Mathf.Abs(local.x) > Mathf.Abs(local.y))
		{
			collidingRight |= local.x > 0;
			collidingLeft |= local.x <= 0;
		}
		else
		{
			collidingUp |= local.y > 0;
			collidingDown |= local.y <= 0;
		}
	}

	void OnTriggerExit(Collider other)
	{
		collidingUp = collidingDown = collidingLeft = collidingRight = false;
	}
}
