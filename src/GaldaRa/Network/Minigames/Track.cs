/*
 * Builds a race route from named child groups and runs it. LoadTrackData collects spawn points,
 * chains the waypoints into a linked list that ends at a goal, and hides them all. PrepareTrack
 * hands the spawns to raceLogic, StartTrack shows only the first waypoint, and each Waypoint then
 * activates its successor. Arrow targets and goal reports go on to raceLogic.
 */
using UnityEngine;

namespace GaldaRa.Network.Minigames
{
	public class Track : MonoBehaviour
	{
		public Transform[] spawns;
		
		public Waypoint[] waypoints;
		
		public Goal[] goals;
		
		public RacingMiniGameLogic raceLogic;
		
		[ContextMenu("Load Track Data")]
		public void LoadTrackData()
		{
			Transform trans;
			
			trans = transform.FindChild("SpawnPoints");
			if(trans)
			{
				spawns = new Transform[trans.childCount];
				for(int i=0; i<trans.childCount; i++)
				{
					spawns[i] = trans.GetChild(i);
				}
			}
			
			trans = transform.FindChild("Waypoints");
			if(trans)
			{
				// Children are activated first because GetComponentsInChildren skips inactive
				// objects by default.
				foreach(Transform t in trans)
				{
					t.gameObject.SetActive(true);
				}
				
				waypoints = trans.GetComponentsInChildren<Waypoint>();
				
				for(int i=0; i<waypoints.Length; i++)
				{
					waypoints[i].track = this;
					waypoints[i].gameObject.SetActive(false);
					
					waypoints[i].nextWaypoint = null;
					// Each waypoint links to the next one in hierarchy order; the last keeps a
					// null link until the goals are loaded.
					if(i>0) waypoints[i-1].nextWaypoint = waypoints[i];
					
				}
			}
			
			trans = transform.FindChild("Goals");
			if(trans)
			{
				foreach(Transform t in trans)
				{
					t.gameObject.SetActive(true);
				}
				
				goals = trans.GetComponentsInChildren<Goal>();
				
				for(int i=0; i<goals.Length; i++)
				{
					goals[i].track = this;
					goals[i].gameObject.SetActive(false);
					
					// With several goals, the last one in the array is the one the final waypoint
					// leads to.
					waypoints[waypoints.Length-1].nextWaypoint = goals[i];
				}
			}
		}
		
		public void PrepareTrack()
		{
			raceLogic.spawnPoints = spawns;
			
			foreach(Waypoint w in waypoints)
			{
				w.gameObject.SetActive(false);
			}
			foreach(Goal g in goals)
			{
				g.gameObject.SetActive(false);
			}
		}
		
		public void StartTrack()
		{
			waypoints[0].gameObject.SetActive(true);
			
			SetArrowTarget(waypoints[0].transform);
		}
		
		public void DisableTrack()
		{
			foreach(Waypoint w in waypoints)
			{
				w.gameObject.SetActive(false);
			}
			foreach(Goal g in goals)
			{
				g.gameObject.SetActive(false);
			}
			
			SetArrowTarget(null);
		}
		
		public void SetArrowTarget(Transform target)
		{
			raceLogic.SetTargetForWaypointArrow(target);
		}
		
		public void GoalReached()
		{
			raceLogic.GoalReached();
		}
	}
}
