/*
 * Spins the object about axes at speed degrees per second, but only while Unity reports its
 * renderer as visible.
 */
using UnityEngine;

public class WindmillRotator : MonoBehaviour
{
    public float speed = 0;

    public Vector3 axes = Vector3.up;

    private Transform cachedTransform;

    private bool visible;

    // Use this for initialization
    void Start()
    {
        cachedTransform = transform;
    }

    private void OnBecameVisible()
    {
        visible = true;
    }

    private void OnBecameInvisible()
    {
        visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (visible)
        {
            // Rotate works in local space by default, so axes up with speed 90 gives a quarter
            // turn per second.
            cachedTransform.Rotate(axes * Time.deltaTime * speed);
        }
    }
}
