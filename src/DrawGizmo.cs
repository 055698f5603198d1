/*
 * Draws a white unit cube gizmo, wired or solid, in the object's local space so that it follows
 * position, rotation and scale.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DrawGizmo : MonoBehaviour 
{
    public bool wiredgizmo = false;
    private BoxCollider _boxCollider;
    private Color color = Color.white;

    void OnDrawGizmos()
    {
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = color;

        if (wiredgizmo)
        {
            Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
        }
        else
        {
            Gizmos.DrawCube(Vector3.zero, Vector3.one);
        }
    }
}
