/*
 * Holds an inspector-assigned array of Billboard flares and has no behaviour.
 */
using UnityEngine;

public class FrontFlares : MonoBehaviour
{
	public Billboard[] flares;
}
