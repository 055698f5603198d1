using System;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace GaldaRa.Network {

	/// <summary>
	/// Tracks the newest game version seen among other players and decides whether the local
	/// install is obsolete.
	/// </summary>
	public class NetworkVersion { 
		
		// Número de días atrás del que no tiene en cuenta una nueva actualización del juego.
		static private TimeSpan ignoredTimePeriod = TimeSpan.FromDays(1); 
		
		public static int currentVersion {
			get {
				return SettingsManager.GetMultiplayerVersion();
			}
		}
		
		public static int newestVersion {
			get {
				return SettingsManager.GetNewestVersion();	
			}
		}
			
		public static bool isObsolete {
			get {
				return SettingsManager.GetIsObsolete();	
			}
		}
			
		public static DateTime currentDateVersion {
			get {
				return DateTimeFromString(SettingsManager.GetMultiplayerDateVersion());	
			}
		}
			
		public static DateTime newestDateVersion {
			get {
				return DateTimeFromString(SettingsManager.GetNewestDateVersion());	
			}
		}

		/**
		 * Cargar version, la versión se carga de la guardada en la app y despues es actualizada por la versión
		 * remota.
		 *
		 */
		public static void LoadVersion(string data) {
			// Expects exactly three underscore-separated parts, for example "v_12_<date>".
			// int.Parse throws if the middle part is not numeric.
			string[] version = data.Split('_');
			
			// Format version_{version}_{dateVersion}.
			if(version.Length != 3) {
				Debug.LogError("Formato incorrecto. "+ data);			
				return;
			}	
				
			int newestVersion = int.Parse(version[1]);
			string dateVersion = version[2];
			
			// The newest version and date are kept in settings, and the current-version getters
			// read them back.
			SettingsManager.SetMultiplayerVersion(newestVersion);		
			SettingsManager.SetMultiplayerDateVersion(dateVersion);
		}

		/**
		 * Compara la versión del jugador.
		 *
		 */
		public static void CheckPlayerVersionOf(NetworkPlayer player) {			
			// Reads the version and date that the other player reports.
			Debug.LogWarning ("Chequeando version del jugador " + player.name + " version " + player.GetVersion ());
			
			int playerVersion = player.GetVersion();			
			string playerDateVersion = player.GetDateVersion();
			
			// Agregar la version del jugador si es mayor que la guardada y no está obsoleto.
			if(SettingsManager.GetNewestVersion() < playerVersion) {
				SettingsManager.SetNewestVersion(playerVersion);		
				SettingsManager.SetNewestDateVersion(playerDateVersion);
				// Once the install is flagged obsolete, newer reports update the stored version
				// but do not re-run the check.
				if(!SettingsManager.GetIsObsolete()) {	
					CheckVersion();
				}
			}	
		}
		
		/**
		 * Comparacion de las versiones, la más nueva del juego y la actual instalada.
		 *
		 */
		public static void CheckVersion() {
			// Comprueba que no exista una version nueva de diferencia con la local.
			// Si es mayor se cuenta el tiempo a partir del cuál se empieza a mostrar el popup.			
			if(newestVersion > currentVersion) {
				// The flag is raised only after the newer version has been out for at least one
				// day. For example, a newest date 30 hours old gives 1.25 days, so the install is
				// flagged.
				if(DateTime.UtcNow.Subtract(newestDateVersion).TotalDays >= ignoredTimePeriod.TotalDays) {
					SettingsManager.SetIsObsolete(true);
				}
			// Es la versión más actual
			} else {				
				// The flag is cleared only when no newer version is known.
				SettingsManager.SetIsObsolete(false);
			}	
		}
		 	
		/**
		 * Convertir desde una fecha en formato string de UTC a un objeto DateTime.
		 *
		 */
		private static DateTime DateTimeFromString(string data) {
			// The date format is year-month-day-hour-minute, in UTC, separated by dashes. Seconds
			// are always 0.
			string[] parse = data.Split('-');
			if(parse == null || parse.Length != 5) {
				Debug.Log("Error de formato de la fecha. " + data);
				// On a bad format the current time is returned, so a newer version reads as 0 days
				// old and does not flag the install.
				return DateTime.UtcNow;
			}
			
			DateTime dateTime = new DateTime(
				int.Parse(parse[0]), 
				int.Parse(parse[1]), 
				int.Parse(parse[2]),
				int.Parse(parse[3]), 
				int.Parse(parse[4]), 
				0
			);
			// The value is marked as UTC so that subtracting it from UtcNow gives the real elapsed
			// time.
			dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
			
			return dateTime;
		}
		 	
	}

}
