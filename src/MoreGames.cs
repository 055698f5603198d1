/*
 * Opens the Google Play page of the game chosen in the inspector when the button is clicked.
 */
using UnityEngine;

public class MoreGames : MonoBehaviour 
{
	public const string BUNDLE_IDENTIFIER_ANDROID = "com.example.racing";
	public const string GOOGLE_PLAY_URL = "market://details?id=";
	public const string GOOGLE_PLAY_DEVELOPER_URL = "market://search?q=pub:GaldaRa Racing";
	
	public const string FLIGHT_ANDROID_ID = "com.example.airplanefight";
	public const string FLIGHT_IOS_ID = "896629812";
	public const string ZOMBIE_ANDROID_ID = "com.example.zombiesniper";
	public const string ZOMBIE_IOS_ID = "896631751";
	public const string BRASIL_ANDROID_ID = "com.example.world";
	public const string BRASIL_IOS_ID = "834366265";
	public const string TAXI_ANDROID_ID = "com.example.taxicity";
	public const string TAXI_IOS_ID = "896143636";
    public const string ISLAND_ANDROID_ID = "com.example.racingisland";
    public const string ISLAND_IOS_ID = "NONE";
    
	public Game game;
	public enum Game { None, FlightSimulator, ZombieSniper, Brasil2014, TaxiCity, Island }
	
	void OnClick()
	{
		string gameURL = string.Empty;
		
		// Every listed game maps to its Android id, and the switch has no case for None, so None
		// leaves the id empty.
		switch(game)
		{
			case(Game.FlightSimulator):
				gameURL = FLIGHT_ANDROID_ID;
				break;
			case(Game.ZombieSniper):
				gameURL = ZOMBIE_ANDROID_ID;
				break;
			case(Game.Brasil2014):
				gameURL = BRASIL_ANDROID_ID;
				break;
			case(Game.TaxiCity):
				gameURL = TAXI_ANDROID_ID;
				break;
            case (Game.Island):
                gameURL = ISLAND_ANDROID_ID;
                break;
		}
		
		// For Game.None the id stays empty, so the check below opens nothing.
		if(gameURL != string.Empty)
			gameURL = GOOGLE_PLAY_URL + gameURL;
		
		ShowGameInStore(gameURL);
	}

	void ShowGameInStore(string gameURL)
	{	
		// An empty URL means no game was mapped, so the method returns without calling
		// Application.OpenURL.
		if(gameURL == string.Empty)
			return;
		
		Application.OpenURL(gameURL);	
	}
}
