/*
 * Puts a floating name label above a networked car in multiplayer. Initialize spawns the label
 * under the 3D UI root and returns it at once. One frame later a coroutine names it, points it at
 * a child reference object above the car, and fills in the owner's name in the given color.
 * Outside multiplayer the component removes itself and any label, and destroying it also destroys
 * the label.
 */
using GaldaRa.Network;
using UnityEngine;
using System.Collections;

public class NetworkCarNameMarker : NetworkBehaviour
{
    private GameObject nameMarker;
    private UIFollowTarget followTarget;
    public float offset = 0f;

    void OnEnable()
    {
        if (Manager.Instance.gameMode != Manager.GameMode.Multiplayer)
        {
            if (nameMarker)
                Destroy(nameMarker);
            Destroy(this);
        }
    }

    public GameObject Initialize(Color color)
    {
        GameObject root = Manager.Instance.guiGameLogic.ui3DRoot;
        GameObject prefab = Resources.Load("PlayerNameMarker") as GameObject;
        nameMarker = NGUITools.AddChild(root, prefab);
        StartCoroutine("WaitAndInitialize", color);
        return nameMarker;

    }

    IEnumerator WaitAndInitialize(Color color)
    {
        yield return null;
        GameObject root = Manager.Instance.guiGameLogic.ui3DRoot;
        NetworkPlayer remote = new NetworkPlayer(networkView.owner);
        nameMarker.name = "PlayerNameMarker " + remote.name;
        this.followTarget = nameMarker.GetComponent<UIFollowTarget>();
        GameObject center = new GameObject("Name Marker Reference");
        // The reference object is 2 units plus offset along the car's up axis and is parented to
        // the car, so the label tracks the car as it moves and tilts.
        center.transform.position = transform.position + (transform.up * (2f + offset));
        center.transform.rotation = transform.rotation;
        center.transform.SetParent(transform);
        this.followTarget.SetTarget(center.transform);
        this.followTarget.uiCamera = root.GetComponentInChildren<Camera>();
        ((UILabel)this.followTarget.widget).text = "[c][" + Utils.ColorRBGAToHex(color) + "]" + remote.name + "[-][/c]";
        this.followTarget.disableIfInvisible = true;
    }

    void OnDestroy()
    {
        Destroy(nameMarker);
    }
}
