// Stand-in for the Unity Locomotion System (CharacterMotor, Util, DrawArea): small working replacements with the called members, real vector math. Not the real library; see README.
using System;
using UnityEngine;

/// <summary>Holds what a character wants to do; a subclass moves it.</summary>
public abstract class CharacterMotor : MonoBehaviour
{
	public float maxForwardSpeed = 1.5f;
	public float maxBackwardsSpeed = 1.5f;
	public float maxSidewaysSpeed = 1.5f;
	public float maxVelocityChange = 0.2f;
	public float gravity = 10f;
	public bool canJump = true;
	public float jumpHeight = 1f;
	public Vector3 forwardVector = Vector3.forward;

	/// <summary>A turn applied to the wanted facing before the character turns; none by default.</summary>
	[HideInInspector] public Quaternion alignCorrection = Quaternion.identity;
	[HideInInspector] public bool jumping;
	[HideInInspector] public bool grounded;

	Vector3 movementDirection = Vector3.zero;
	Vector3 facingDirection = Vector3.zero;

	/// <summary>The wanted movement in the character's own space; longer than 1 is cut to 1.</summary>
	public Vector3 desiredMovementDirection
	{
		get { return movementDirection; }
		set
		{
			movementDirection = value;
			if (movementDirection.magnitude > 1f) movementDirection = movementDirection.normalized;
		}
	}

	/// <summary>The wanted facing in world space; longer than 1 is cut to 1.</summary>
	public Vector3 desiredFacingDirection
	{
		get { return facingDirection; }
		set
		{
			facingDirection = value;
			if (facingDirection.magnitude > 1f) facingDirection = facingDirection.normalized;
		}
	}

	/// <summary>The wanted velocity in world space: each local axis of the movement direction times the top speed that way.</summary>
	public Vector3 desiredVelocity
	{
		get
		{
			Vector3 d = movementDirection;
			Vector3 local = new Vector3(d.x * maxSidewaysSpeed, d.y * maxSidewaysSpeed, d.z * (d.z > 0f ? maxForwardSpeed : maxBackwardsSpeed));
			return transform.rotation * local;
		}
	}
}

public static class Util
{
	/// <summary>The part of v that lies in the plane with that normal.</summary>
	public static Vector3 ProjectOntoPlane(Vector3 v, Vector3 normal)
	{
		return v - Vector3.Project(v, normal);
	}

	/// <summary>Turns from towards to by at most angle degrees, keeping the length of from.</summary>
	public static Vector3 ConstantSlerp(Vector3 from, Vector3 to, float angle)
	{
		float value = Mathf.Min(1f, angle / Vector3.Angle(from, to));
		return Vector3.Slerp(from, to, value);
	}
}

/// <summary>A box that canvas points (x, y in canvasMin..canvasMax) map into.</summary>
public class DrawArea
{
	public Vector3 min;
	public Vector3 max;
	public Vector3 canvasMin = new Vector3(0f, 0f, 0f);
	public Vector3 canvasMax = new Vector3(1f, 1f, 1f);

	public DrawArea(Vector3 min, Vector3 max)
	{
		this.min = min;
		this.max = max;
	}

	public virtual Vector3 Point(Vector3 p)
	{
		return Vector3.Scale(new Vector3((p.x - canvasMin.x) / (canvasMax.x - canvasMin.x), (p.y - canvasMin.y) / (canvasMax.y - canvasMin.y), 0f), max - min) + min;
	}
}
