using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows queued notifications one at a time; the head of the queue is the one on screen, and it
/// stays queued until CloseCurrent removes it.
/// </summary>
public class NotificationManager : MonoBehaviour {
    private Queue<NotificationRequest> pendingNotifications;
    private GameObject currentNotification;
    public GameObject notificationOKPrefab;
    public GameObject notificationYesNoPrefab;

    // Use this for initialization
    void Awake () {
        // Created in Awake so the queue exists before any other script's Start can call a Request
        // method.
        pendingNotifications = new Queue<NotificationRequest>();
    }
	
    void Start() {
        // Registers in Start, so other objects must not call Manager.Instance.notificationManager
        // from their own Awake.
        Manager.Instance.notificationManager = this;
    }

    public void RequestNotificationOK(string message, string okMessage = "OK") {
        pendingNotifications.Enqueue(new NotificationOKRequest(message, okMessage, notificationOKPrefab));

        // Only starts showing when nothing is on screen; otherwise the request waits behind the
        // current one.
        if (!currentNotification) {
            ShowNext();
        }
    }
    public void RequestNotificationYesNo(string message, string yesText, string noText, EventDelegate yesFunc, EventDelegate noFunc) {
        this.pendingNotifications.Enqueue(new NotificationYesNoRequest(message, yesText, noText, yesFunc, noFunc, notificationYesNoPrefab));
        
        if (!currentNotification) {
            ShowNext();
        }
    }
    public void RequestNotificationYesNo(string title, string message, string yesText, string noText, Color textColor, Color backgroundColor, bool invertColorsOfYes, bool invertColorsOfNo, EventDelegate yesFunc, EventDelegate noFunc) {
        this.pendingNotifications.Enqueue(new NotificationYesNoRequest(title, message, yesText, noText, textColor, backgroundColor, invertColorsOfYes, invertColorsOfNo, yesFunc, noFunc, notificationYesNoPrefab));

        if (!currentNotification) {
            ShowNext();
        }
    }
    public void RequestNewUpdateNotification(EventDelegate yesFunc, EventDelegate noFunc) {

        // The update prompt uses white text on a dark green background, with only the yes button
        // drawn inverted (green text on a white fill).
        this.RequestNotificationYesNo(
            Localization.Get("new_update_title"),
            Localization.Get("new_update_message"),
            Localization.Get("update_yes"),
            Localization.Get("update_no"),
            Color.white,
            new Color(0.125f, 0.45703125f, 0.2109375f, 1),
            true,
            false,
            yesFunc,
            noFunc
        );

    }
    /// <summary>
    /// With no uiRoot argument and no currentUIRoot, nothing is shown and the queue is kept for a
    /// later call such as OnLevelWasLoaded.
    /// </summary>
    public void ShowNext(GameObject uiRoot = null) {
        // Si se nos forza a darnos el uiRoot o en el Manager esta definido un uiRoot, continuamos.
        // Si no, nos saltamos esto hasta disponer de uiRoot.
        if (uiRoot || Manager.Instance.currentUIRoot) {
            GameObject notification = null;
            // Failed requests are dequeued here, but a successful one stays at the head so
            // CloseCurrent can dispose it later.
            while (this.pendingNotifications.Count > 0) {
                // Se comprueba si la notificacion se crea con exito (devuelve true).
                if (this.pendingNotifications.Peek().Create(out notification)) {
                    // El padre de la instanciacion es el uiRoot que se ha seleccionado.
                    if (uiRoot) {
                        // SetParent without worldPositionStays false keeps world scale, which is
                        // why localScale is reset right after.
                        notification.transform.SetParent(uiRoot.transform);
                    } // Si uiRoot es null, el padre se establece en Manager, por comodidad para ciertas situaciones.
                    else {
                        notification.transform.SetParent(Manager.Instance.currentUIRoot.transform);
                    }

                    // Se establece la escala a uno.
                    notification.transform.localScale = Vector3.one;
                    // Se establece el currentNotification a la notificacion creada correctamente.
                    currentNotification = notification;

                    // Se rompe el bucle, no hára falta hacer ningún más.
                    break;
                }
                // SOLO SE LLEGA AQUI SI HA FALLADO LA INSTANCIACION.
                else {
                    // Se eliminar de la Queue
                    this.pendingNotifications.Dequeue();

                    // Se repite el bucle para continuar creando más notificaciones.
                }
            }
        }
    }
    /// <summary>
    /// Assumes a notification is showing: Dequeue throws on an empty queue, so a second close with
    /// nothing pending would fail.
    /// </summary>
    public void CloseCurrent() {
        // Dequeues the head, which is the request whose object is on screen, and destroys that
        // object.
        this.pendingNotifications.Dequeue().Dispose();
        this.currentNotification = null;
        // Shows the next waiting notification, if any, after clearing currentNotification so
        // ShowNext is not blocked.
        this.ShowNext();
    }

    /// <summary>
    /// A scene load can destroy the parented notification, so it is shown again from the queue once
    /// a UI root exists; one that survived the load stays as it is.
    /// </summary>
    void OnLevelWasLoaded(int level) {
        if (currentNotification) {
            return;
        }
        if (!Manager.Instance.currentUIRoot) {
            StartCoroutine(this.WaitAndSearchUIRoot());
        } else {
            this.ShowNext();
        }
    }
    /// <summary>
    /// Waits 1.5 seconds for the new scene to register a UI root, then falls back to searching for
    /// any UIRoot in the scene.
    /// </summary>
    IEnumerator WaitAndSearchUIRoot() {
        yield return new WaitForSeconds(1.5f);
        if (Manager.Instance.currentUIRoot) {
            this.ShowNext();
        }
        else {
            UIRoot root = UIRoot.FindObjectOfType<UIRoot>();

            if (root) {
                this.ShowNext(root.gameObject);
            }
            else {
                Debug.LogError("No se ha encontrado ningun UI Root. Y mira que lo he buscado!");
            }
        }
    }

}


public abstract class NotificationObject : MonoBehaviour {
}
/// <summary>
/// Base request: creates its prefab on demand and remembers the instance so Dispose can destroy it.
/// </summary>
public class NotificationRequest {
    protected GameObject notificationPrefab;
    protected GameObject notificationObject;

    public NotificationRequest(GameObject notificationPrefab) {
        this.notificationPrefab = notificationPrefab;
        this.notificationObject = null;
    }

    /// <summary>
    /// Always reports success; a subclass may return false to have the request dropped by ShowNext.
    /// </summary>
    public virtual bool Create(out GameObject gameObject) {
        // Se instancia el Prefab
        this.notificationObject = GameObject.Instantiate(notificationPrefab) as GameObject;
        // Se le establece la notificación creada como parámetro de salida.
        gameObject = this.notificationObject;

        // Se devuelve true para indicar que se ha creado con éxito.
        return true;
    }

    /// <summary>
    /// DestroyImmediate removes the object in the same frame, before ShowNext parents the next one.
    /// </summary>
    public virtual void Dispose() {
        GameObject.DestroyImmediate(this.notificationObject);
    }
}
public class NotificationOKObject : NotificationObject {
    public UILabel lbMessage;
    public UIButton btOK;
    public UILabel lbOK;

    public NotificationOKObject() {
    }

    /// <summary>
    /// Wired in Awake, which runs during Instantiate, so the button closes the notification from
    /// its first frame.
    /// </summary>
    public void Awake() {
        EventDelegate ok = new EventDelegate(OK);

        EventDelegate.Add(btOK.onClick, ok);
    }

    void OK() {
        Manager.Instance.notificationManager.CloseCurrent();
    }
}
public class NotificationOKRequest : NotificationRequest {
    private string message;
    private string okMessage;

    public NotificationOKRequest(string message, string okMessage, GameObject prefab) : base(prefab) {
        this.message = message;
        this.okMessage = okMessage;

    }

    /// <summary>
    /// Expects the prefab to carry a NotificationOKObject with its labels assigned; otherwise this
    /// throws instead of returning false.
    /// </summary>
    public override bool Create(out GameObject gameObject) {
        // Se instancia el Prefab
        this.notificationObject = GameObject.Instantiate(notificationPrefab) as GameObject;

        NotificationOKObject okObject = notificationObject.GetComponent<NotificationOKObject>();
        okObject.lbMessage.text = this.message;
        okObject.lbOK.text = this.okMessage;

        // Se le establece la notificación creada como parámetro de salida.
        gameObject = this.notificationObject;

        // Se devuelve true para indicar que se ha creado con éxito.
        return true;
    }
}
public class NotificationYesNoObject : NotificationObject {
    public UILabel lbTitle;
    public UILabel lbMessage;
    public UIButton btYes;
    public UILabel lbYes;
    public UIButton btNo;
    public UILabel lbNo;
    public UISprite background;
    public UISprite backgroundNo;
    public UISprite backgroundYes;

    public EventDelegate yesFunction;
    public EventDelegate noFunction;

    public NotificationYesNoObject() {
    }

    /// <summary>
    /// Uses Start, not Awake, because the delegates are assigned by the request after Instantiate
    /// and only Start runs late enough.
    /// </summary>
    public void Start() {
        EventDelegate close = new EventDelegate(Close);

        // Set replaces any handlers from the prefab; Close is added after, so the caller's
        // function runs before the notification closes.
        EventDelegate.Set(btYes.onClick, yesFunction);
        // With no noFunction the prefab's existing No handlers are kept, and Close is still added.
        if (noFunction != null) EventDelegate.Set(btNo.onClick, noFunction);

        EventDelegate.Add(btYes.onClick, close);
        EventDelegate.Add(btNo.onClick, close);
    }

    void Close() {
        Manager.Instance.notificationManager.CloseCurrent();
    }
}
public class NotificationYesNoRequest : NotificationRequest {

    private string title;
    private string message;
    private string yesText;
    private string noText;
    /// <summary>
    /// The short constructor leaves these defaults: black text, white background, and neither
    /// button inverted.
    /// </summary>
    private Color textColor = Color.black;
    private Color backgroundColor = Color.white;
    private bool invertColorsOfNo;
    private bool invertColorsOfYes;
    private EventDelegate yesFunction;
    private EventDelegate noFunction;

    public NotificationYesNoRequest(string message, string yesText, string noText, EventDelegate yesFunction, EventDelegate noFunction, GameObject prefab) : base(prefab) {
        this.message = message;
        this.yesText = yesText;
        this.noText = noText;
        this.yesFunction = yesFunction;
        this.noFunction = noFunction;
    }
    public NotificationYesNoRequest(string title, string message, string yesText, string noText, Color textColor, Color backgroundColor, bool invertColorsOfYes, bool invertColorsOfNo, EventDelegate yesFunction, EventDelegate noFunction, GameObject prefab) : base(prefab) {
        this.title = title;
        this.message = message;
        this.yesText = yesText;
        this.noText = noText;
        this.textColor = textColor;
        this.backgroundColor = backgroundColor;
        this.invertColorsOfYes = invertColorsOfYes;
        this.invertColorsOfNo = invertColorsOfNo;
        this.yesFunction = yesFunction;
        this.noFunction = noFunction;
    }

    /// <summary>
    /// Expects a NotificationYesNoObject with all labels and sprites assigned on the prefab.
    /// </summary>
    public override bool Create(out GameObject gameObject) {
        // Se instancia el Prefab
        this.notificationObject = GameObject.Instantiate(notificationPrefab) as GameObject;

        NotificationYesNoObject yesNoObject = notificationObject.GetComponent<NotificationYesNoObject>();
        yesNoObject.lbTitle.text = this.title;
        yesNoObject.lbMessage.text = this.message;
        yesNoObject.lbYes.text = this.yesText;
        yesNoObject.lbNo.text = this.noText;

        yesNoObject.lbTitle.color = textColor;
        yesNoObject.lbMessage.color = textColor;

        yesNoObject.background.color = backgroundColor;

        // Inverting draws the button fill in the text color and the label in the background color;
        // otherwise the fill is clear.
        if (invertColorsOfYes) {
            yesNoObject.backgroundYes.color = textColor;
            yesNoObject.lbYes.color = backgroundColor;
        }
        else {
            yesNoObject.backgroundYes.color = Color.clear;
            yesNoObject.lbYes.color = textColor;
        }
        if (invertColorsOfNo) {
            yesNoObject.backgroundNo.color = textColor;
            yesNoObject.lbNo.color = backgroundColor;
        }
        else {
            yesNoObject.backgroundNo.color = Color.clear;
            yesNoObject.lbNo.color = textColor;
        }

        yesNoObject.yesFunction = this.yesFunction;
        yesNoObject.noFunction = this.noFunction;

        // Se le establece la notificación creada como parámetro de salida.
        gameObject = this.notificationObject;

        // Se devuelve true para indicar que se ha creado con éxito.
        return true;
    }
}
