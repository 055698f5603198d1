// Stand-in for EasyTouch (touch gestures): its static gesture events and SetEnabled; the host raises a gesture. Not the real library; see README.
using System;
using UnityEngine;

public class Gesture
{
	public int fingerIndex;
	public int touchCount;
	public Vector2 position;
	public EasyTouch.SwipeDirection swipe;
	public float swipeLength;
	public Vector2 swipeVector;
	public float twistAngle;
	public float twoFingerDistance;
	public float deltaPinch;
	public GameObject pickedObject;
}

public class EasyTouch : MonoBehaviour
{
	public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other }

	public delegate void SwipeHandler(Gesture gesture);
	public delegate void TwistHandler(Gesture gesture);
	public delegate void TwistEndHandler(Gesture gesture);
	public delegate void CancelHandler(Gesture gesture);

	public static event SwipeHandler On_Swipe;
	public static event TwistHandler On_Twist;
	public static event TwistEndHandler On_TwistEnd;
	public static event CancelHandler On_Cancel;

	static bool gesturesEnabled = true;

	internal static void Reset()
	{
		gesturesEnabled = true;
		On_Swipe = null;
		On_Twist = null;
		On_TwistEnd = null;
		On_Cancel = null;
	}

	public static void SetEnabled(bool enable) { gesturesEnabled = enable; }
	public static bool GetEnabled() { return gesturesEnabled; }

	// The host's side: raise a gesture as a finger would. Nothing is raised while disabled.
	public static void RaiseSwipe(Gesture g) { if (gesturesEnabled && On_Swipe != null) On_Swipe(g); }
	public static void RaiseTwist(Gesture g) { if (gesturesEnabled && On_Twist != null) On_Twist(g); }
	public static void RaiseTwistEnd(Gesture g) { if (gesturesEnabled && On_TwistEnd != null) On_TwistEnd(g); }
	public static void RaiseCancel(Gesture g) { if (gesturesEnabled && On_Cancel != null) On_Cancel(g); }
}
