using UnityEngine;

/// <summary>
/// Marks a wheel of the car's physics; network copies of a car drop it.
/// </summary>
public class CarWheel : MonoBehaviour
{
}
