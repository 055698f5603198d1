using UnityEngine;

/// <summary>
/// Base of the components that exist once (Manager, AchievementManager). Instance returns the live
/// one: the cached reference, else the one found in the scene. It never creates one, and Unity's
/// null check makes it null once that object is destroyed.
/// </summary>
public class MySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)Object.FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
}
