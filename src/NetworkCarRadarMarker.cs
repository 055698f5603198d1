/*
 * Shows a remote car as a tinted marker on the network radar panel. The marker sits on an arc
 * around the panel's center, placed by the car's horizontal bearing relative to the local player's
 * car. Initialize creates the marker, records the transforms and camera, and sets ready, after
 * which Update repositions it every frame. Outside multiplayer the component removes itself and
 * the marker.
 */
using UnityEngine;
using GaldaRa.Network;

public class NetworkCarRadarMarker : NetworkBehaviour
{
    public GameObject marker;
    public Transform markerTransform;
    public Transform targetTransform;
    public Transform sourceTransform;
    public Camera destiny;
    private Vector3 direction;
    private float angle;
    private float angleOffset = Mathf.PI / 2f;
    private Vector3 nguiContent = new Vector3(1280f, 720f);
    private Vector3 viewportCenter = new Vector3(0.5f, 0.5f, 0f);
    private Vector3 markerScale = new Vector3(1f, 0.5f, 1f);
    /// <summary>
    /// Bearings are clamped to ±90°, so a car behind the player stays pinned at the left or right
    /// end of the arc.
    /// </summary>
    private float angleThreshold = Mathf.PI / 2f;
    private float radarRadius = 260f;
    private Vector2 _viewportMin;
    private Vector2 _viewportMax;
    private float _offsetAdsY = 0.1f;
    public bool ready = false;


    protected override void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
        if (Manager.Instance.gameMode != Manager.GameMode.Multiplayer)
        {
            if (marker)
                Destroy(marker);
            Destroy(this);
        }
    }

    public GameObject Initialize(Color color)
    {
        GameObject root = Manager.Instance.guiGameLogic.pnNetworkRadar;
        destiny = root.transform.parent.gameObject.camera;
        marker = NGUITools.AddChild(root, (GameObject)Resources.Load("Marker", typeof(GameObject)));
        markerTransform = marker.transform;
        targetTransform = transform;
        sourceTransform = Manager.Instance.gameLogic.currentCar;
        marker.name = "Marker#" + viewID;
        color.a = 0.4f;
        marker.GetComponent<UITexture>().color = color;
        SetViewportMaxMin(marker.GetComponent<UITexture>().localSize);
        ready = true;
        return marker;
    }

    private void LocateMarkerOnRadar(Transform marker, Transform target, Transform src, Camera dst)
    {
        Vector3 srcUp = src.up;
        Vector3 srcForward = src.forward;
        Vector3 outputDir = Vector3.zero;
        Vector3 proportion = new Vector3((1f / nguiContent.x), (1f / nguiContent.y), 0f);
        direction = target.position - src.position;
        direction.y = 0f;
        direction.Normalize();
        // This is the signed horizontal bearing in radians from the source car's forward. It is
        // positive when the target is to the right, negative to the left, and zero straight ahead.
        angle = Mathf.Atan2(Vector3.Dot(srcUp, Vector3.Cross(srcForward, direction)), Vector3.Dot(srcForward, direction));
        if (angle < -angleThreshold) angle = -angleThreshold;
        else if (angle > angleThreshold) angle = angleThreshold;
        angle += angleOffset;
        // With the 90° offset, a target straight ahead gives x = -cos 90° = 0 and y = 1, which is
        // the top of the arc. A target at +90° gives x = 1 and y = 0, the right end.
        outputDir.x = -Mathf.Cos(angle);
        outputDir.y = Mathf.Sin(angle);
        outputDir.Normalize();
        // Scaling by 260/1280 and 260/720 keeps the radius at 260 reference pixels on both axes.
        // For example, a target straight ahead ends up 0.361 viewport units above center.
        outputDir.x = outputDir.x * (radarRadius * proportion.x);
        outputDir.y = outputDir.y * (radarRadius * proportion.y);
        marker.position = dst.ViewportToWorldPoint(viewportCenter + outputDir);
        marker.rotation = Quaternion.identity;
        // The marker is turned by the clamped bearing, with the offset removed, so it faces the
        // way the target lies.
        marker.Rotate(Vector3.forward, -(angle - angleOffset) * Mathf.Rad2Deg);
        marker.localScale = markerScale;

    }

    public void SetViewportMaxMin(Vector2 textureSize)
    {
        _viewportMin = Vector2.zero;
        // Half the texture size as a fraction of the screen gives the minimum, with 0.1 added
        // vertically. The maximum mirrors the minimum from 1.
        _viewportMin.x = ((textureSize.x / 2f) / Screen.width);
        _viewportMin.y = ((textureSize.y / 2f) / Screen.height) + _offsetAdsY;

        _viewportMax = Vector2.zero;
        _viewportMax.x = 1f - _viewportMin.x;
        _viewportMax.y = 1f - _viewportMin.y;
    }

    void Update()
    {
        if (ready)
            LocateMarkerOnRadar(markerTransform, targetTransform, sourceTransform, destiny);
    }

    void OnDestroy()
    {
        Destroy(marker);
    }
}
