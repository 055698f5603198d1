using UnityEngine;

/// <summary>
/// Anti-roll bar between two wheels of the car; network copies of a car switch it off.
/// </summary>
public class CarAntiRollBar : MonoBehaviour
{
}
