/*
 * Disconnects the local player for inactivity when their own car stays nearly still too long in
 * multiplayer; on remote copies the component is disabled.
 */
using UnityEngine;
using GaldaRa.Network;

public class NetworkCarTimeout : NetworkBehaviour
{
    public float lastTimeUpdated = 0f;
    public float timeout = 120f;
    public float velocityThreshold = 5f;

    void OnEnable()
    {
        if (Manager.Instance.gameMode != Manager.GameMode.Multiplayer)
            Destroy(this);
        else if (!isMine)
            this.enabled = false;
    }

    void LateUpdate()
    {
        if (isMine)
        {
            // A squared speed above 5 (about 2.24 units/s) or a zero timestamp restarts the clock.
            // Unscaled time keeps the 120 s limit independent of the time scale.
            if (rigidbody.velocity.sqrMagnitude > velocityThreshold || lastTimeUpdated == 0)
            {
                lastTimeUpdated = Time.unscaledTime;
            }
            if ((Time.unscaledTime - lastTimeUpdated) > timeout)
            {
                // Clearing the timestamp restarts the clock on the next frame, so each idle
                // stretch fires at most one timeout.
                lastTimeUpdated = 0f;
                OnTimeOut();
            }
        }
    }

    void OnTimeOut()
    {
        Manager.Instance.connection.Disconnect(DisconnectionCause.Inactivity);
        Manager.Instance.connection.connectionLost = true;
        Manager.Instance.connection.lostInGame = Manager.Instance.gameMode == Manager.GameMode.Multiplayer;
        Manager.Instance.connection.connectionLostCause = DisconnectionCause.Inactivity;
    }
}
