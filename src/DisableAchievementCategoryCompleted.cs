/*
 * Hides its object once the chosen achievement category is complete, checking at start and on each
 * completion event until it is destroyed.
 */
using UnityEngine;

public class DisableAchievementCategoryCompleted : MonoBehaviour {

	public AchievementManager.AchievementCategory categoryToCheck;

	void Start()
	{
		// Only OnDestroy removes this handler, so it stays subscribed while the object is
		// inactive.
		AchievementManager.Instance.AchievementCategoryCompleted += AchievementCategoryCompleted;

		if(AchievementManager.Instance.IsCategoryCompleted(categoryToCheck))
		{
			gameObject.SetActive(false);
		}
	}

	void OnDestroy()
	{
		AchievementManager.Instance.AchievementCategoryCompleted -= AchievementCategoryCompleted;
	}

	void AchievementCategoryCompleted (AchievementManager.AchievementCategory category)
	{
		if(category == categoryToCheck)
		{
			gameObject.SetActive(false);
		}
	}
}
