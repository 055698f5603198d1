/*
 * Subclass of Waypoint with no members of its own, so code can tell it apart by type.
 */
using UnityEngine;

namespace GaldaRa.Network.Minigames
{
	public class Goal : Waypoint
	{
	}
}
