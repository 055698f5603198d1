using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Schedules a "reward ready" notification one week out, for about half of the players. The choice
/// is stored once per install.
/// </summary>
public class LocalNotificationManager : MonoBehaviour {
    // Declaraciones 
    private const string KEY_LOCAL_NOTIFICATION_FLAG = "local_notification_active";
    private const string KEY_LOCAL_NOTIFICATION_DAYS_FLAG = "local_notification_days_active";

    public enum LocalNotificationType {
        None,
        RewardReady,
    }

    private int notificationsActive {
        get { return ObscuredPrefs.GetInt(KEY_LOCAL_NOTIFICATION_FLAG, -1); }
        set { ObscuredPrefs.SetInt(KEY_LOCAL_NOTIFICATION_FLAG, value); }
    }

    private int lastDay {
        get { return ObscuredPrefs.GetInt(KEY_LOCAL_NOTIFICATION_DAYS_FLAG, -1); }
        set { ObscuredPrefs.SetInt(KEY_LOCAL_NOTIFICATION_DAYS_FLAG, value); }
    }

    // Comportamiento: Este es el primer método que se llama en este script
    // Return: void
    private void Awake() {
        // A stored flag of -1 means no choice has been made yet. After that the flag stays 1 or 0,
        // and later runs only read it.
        bool firstRun = notificationsActive == -1;
        // if is first run, then set flag
        if (firstRun) {
            // Debug builds always turn notifications on so they can be tested.
            if (Debug.isDebugBuild) {
                notificationsActive = 1;
            } else {
                //Decides 50% whether notifications will be sent or not
                DecideIfNotificationsAreActive();
            }
        }
    }

	// Comportamiento: Inicializa y crea las notificaciones
	// Return: void
	private void Start() {
        // if notifications are disabled, disable this script
        if (notificationsActive == 0) {
            if (HasPassedAWeek()) {
            }
			// Players without notifications turn this component off, so OnApplicationQuit is not
			// called for them and lastDay is not updated.
			enabled = false;
		} else {
            if (NativeToolkit.WasLaunchedFromNotification()) {
			} else { 
				if (HasPassedAWeek()) {
				}
			}
            // clear the reward notification
            ClearNotification(LocalNotificationType.RewardReady);

			// Programa la notificacion de cuando la recompensa este lista para dentro de una semana
			CreateLocalNotification(LocalNotificationType.RewardReady);
        }
    }

    // Comportamiento: Al azar genera un numero entre 1 y 0 y si el numero es menor a 0.5 las notificaciones serán activas
    // Return: void
    private void DecideIfNotificationsAreActive() {
        if (Random.Range(0f, 1f) < 0.5f) {
            notificationsActive = 1;
        } else {
            notificationsActive = 0;
        }
    }

    // Comportamiento: Crea una notificación local
    // Parameter 1: type
    // Return: void
    public void CreateLocalNotification(LocalNotificationType type) {
        switch (type) {
            case LocalNotificationType.None:
                break;
            case LocalNotificationType.RewardReady:
                CreateRewardReadyNotification();
                break;
        }
    }

    // Comportamiento: Crea notificacion cuando avisa que la recompensa diaria esta lista
    // Return: void
    private void CreateRewardReadyNotification() {
        // if debug, send notification in a minute after running
        if(Debug.isDebugBuild) {
            // The delay argument is 1 in debug builds and 10080 otherwise; the latter is the
            // number of minutes in a week.
            NativeToolkit.ScheduleLocalNotification(Localization.Get("localnotification_rewardready_title"), string.Empty,
                                                    GetIDByEnum(LocalNotificationType.RewardReady), 1, "default_sound", false,
                                                    "small_logo", "large_logo");
        } else {
			NativeToolkit.ScheduleLocalNotification(Localization.Get("localnotification_rewardready_title"), string.Empty,
				GetIDByEnum(LocalNotificationType.RewardReady), 10080, "default_sound", false,
				"small_logo", "large_logo");
		}
	}

    // Parameter 1: id
    // Return: void
    private void ClearNotification(int id) {
        NativeToolkit.ClearLocalNotification(id);
    }

    // Parameter 1: type
    // Return: void
    private void ClearNotification(LocalNotificationType type) {
        NativeToolkit.ClearLocalNotification(GetIDByEnum(type));
    }

    // Comportamiento: Elimina todas las notificaciones hechas
    // Return: void
    private void ClearAllNotifications() {
        NativeToolkit.ClearAllLocalNotifications();
    }

    // Comportamiento: Retorna el id
    // Parameter 1: type
    // Return: int
    private int GetIDByEnum(LocalNotificationType type) {
        // The notification id is the enum value, so reordering LocalNotificationType changes the
        // ids of notifications already scheduled.
        return (int)type;
    }

    // Como acceder: Es booleano privado que se utiliza en el metodo Start()
    // Como se usa: Si el numero de la cuenta de los dias es mayor a 7 da true y false para el caso contrario
    // Funcionalidad: Comprueba si ya ha pasado una semana
    // Return: bool
    private bool HasPassedAWeek() {
        bool result = false;
        // Returns false until a day has been stored at quit.
        if (lastDay != -1) {
            // This uses the day of the year, so a quit in late December compared with early
            // January never counts as a week.
            if (lastDay <= System.DateTime.Now.DayOfYear - 7) {
                result = true;
            }
        }
        return result;
    }

    // Como acceder: Es void privado que permite detectar cuando el usuario sale de la aplicación
    // Como se usa: Cuando el usuario sale de la aplicación, este procede a decirme que numero del día ha salido
    // Funcionalidad: Actualiza el lastDay
    // Return: void
    private void OnApplicationQuit() {
        // Stores the day of the year on quit, for HasPassedAWeek to read.
        lastDay = System.DateTime.Now.DayOfYear;
    }
}
