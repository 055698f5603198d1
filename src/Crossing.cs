using UnityEngine;

/// <summary>
/// A crossing of traffic lanes: a car arriving here picks one of its ways (way1 to way4, of which
/// the first "ways" are set) and stops within stopDistance when it must give way.
/// </summary>
public class Crossing : MonoBehaviour
{
	public float stopDistance = 8f;
	public int ways = 2;
	public Transform way1;
	public Transform way2;
	public Transform way3;
	public Transform way4;
}
