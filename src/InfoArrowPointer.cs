/*
 * Holds a reference to a child arrow pointer object, nothing more.
 */
using UnityEngine;

public class InfoArrowPointer : MonoBehaviour
{
	public GameObject childArrowPointer;
}
