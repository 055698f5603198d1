using UnityEngine;

public class CheckpointLogic : MonoBehaviour
{
    public Transform[] checkpointsSorted;
    public int actualIndex = 0;

	/// <summary>
	/// Hides the current checkpoint and shows the next, wrapping to the first after the last so
	/// only one is active. The shown one is kept in the Manager, so it survives a workshop visit.
	/// </summary>
	public void DoCheckpoint ()
	{
		NGUITools.SetActive(checkpointsSorted[actualIndex].gameObject, false);
	    actualIndex++;
	    if(actualIndex > checkpointsSorted.Length-1)
	    {
	        actualIndex = 0;    
	    }
	    NGUITools.SetActive(checkpointsSorted[actualIndex].gameObject, true);
	    Manager.Instance.currentCheckPoint = actualIndex;
	}
}
