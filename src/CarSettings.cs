using UnityEngine;

/// <summary>
/// The driving aids of a car, switched from the pause menu.
/// </summary>
public class CarSettings : MonoBehaviour
{
	public bool abs = true;
	public bool tc = true;
	public bool esp = true;
}
