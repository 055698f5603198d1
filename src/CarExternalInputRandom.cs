using UnityEngine;

/// <summary>
/// A source of outside input for the car; the game switches it on with the car's other parts.
/// </summary>
public class CarExternalInputRandom : MonoBehaviour
{
}
