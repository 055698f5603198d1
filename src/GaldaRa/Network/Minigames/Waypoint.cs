/*
 * A trigger checkpoint: on entry it reveals and targets its successor and hides itself; a Goal
 * also reports the finish and clears the arrow.
 */
using UnityEngine;

namespace GaldaRa.Network.Minigames
{
	[RequireComponent(typeof(Collider))]
	public class Waypoint : MonoBehaviour
	{
		public Waypoint nextWaypoint;
		
		public Track track;
		
		public bool isGoal { get { return this is Goal; } }
		
		void OnTriggerEnter(Collider c)
		{
			if(nextWaypoint)
			{
				nextWaypoint.gameObject.SetActive(true);
				track.SetArrowTarget(nextWaypoint.transform);
			}
			gameObject.SetActive(false);
			
			if(isGoal)
			{
				track.GoalReached();
				track.SetArrowTarget(null);
			}
		}
	}
}
