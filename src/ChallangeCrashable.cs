/*
 * On a crash, saves the challenge score, hides the lod object and, half a second later, disables
 * the MeshCollider on each part.
 */
using UnityEngine;

public class ChallangeCrashable : MonoBehaviour
{
		private const float DESTROY_TIME = .5f;
		public GameObject[] parts;
		public GameObject lod;

	public void OnCrash ()
	{
		Manager.Instance.guiChallangeModeLogic.crashableChallengeManager.SaveScore ();
		NGUITools.SetActive(lod, false);
		Invoke ("DestroyChallangeCrashable", DESTROY_TIME);
		
	}

	void DestroyChallangeCrashable ()
	{
		for (int i = 0; i < parts.Length; i++) {
			// Parts that are null or have no MeshCollider are skipped.
			if (parts [i] != null
				&& parts [i].transform.GetComponent<MeshCollider> () != null) {
				parts [i].transform.GetComponent<MeshCollider> ().enabled = false;
				

			}
		}
	}
	
}
