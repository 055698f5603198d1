/*
 * Holds a game choice and a menu decoration set in the inspector; Awake only returns early when no
 * game is chosen.
 */
using UnityEngine;

public class Instantiater : MonoBehaviour {

	public enum Game
	{
		None = 0,
		ExtremeCarDrivingSimulator = 1,
		ExtremeSUVDrivingSimulator,
	}

	public Game currentGame;
	public GameObject menuDecoration;
	
	void Awake()
	{
		if(currentGame == Game.None)
		{
			return;
		}

	}
}
