/*
 * Tags a workshop object with an integer Id, nothing more.
 */
using UnityEngine;

public class InfoWorkshop : MonoBehaviour
{
	public int Id;
}
