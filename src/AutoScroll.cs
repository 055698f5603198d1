/*
 * Scrolls the attached UIScrollView on its own every frame and bounces at the content edges. Start
 * picks right for horizontal views and down for all others, and swaps a spring drag effect for
 * plain momentum. AutoScrollPanel then restricts the view within bounds. When that call reports it
 * had to act, the sign of the speed flips before the view is moved.
 */
using UnityEngine;

[RequireComponent (typeof (UIScrollView))]
public class AutoScroll : MonoBehaviour {
	private UIScrollView mScrollView;

	public float scrollSpeed = 0.5f ;
	private Vector3 scrollDirection = Vector3.zero;
	// Use this for initialization
	void Start ()
	{
		mScrollView = GetComponent <UIScrollView> ();
		// Only MomentumAndSpring is changed, to Momentum; any other drag effect is left as it is.
		if ( mScrollView.dragEffect == UIScrollView.DragEffect.MomentumAndSpring )
			mScrollView.dragEffect = UIScrollView.DragEffect.Momentum;

		if ( mScrollView.movement == UIScrollView.Movement.Horizontal )
			scrollDirection = Vector3.right;
		else
			scrollDirection = Vector3.down;
	}
	
	void LateUpdate () {
		AutoScrollPanel ();
	}

	private void AutoScrollPanel () {
		bool constrained = mScrollView.RestrictWithinBounds ( false, mScrollView.canMoveHorizontally, mScrollView.canMoveVertically );
		if ( constrained )
			InvertScrollDirection ();
		mScrollView.MoveRelative ( scrollSpeed * scrollDirection );
	}

	private void InvertScrollDirection () {
		// Flipping the speed rather than scrollDirection reverses the motion, so a negative speed
		// set in the inspector starts scrolling the other way.
		scrollSpeed *= -1;
	}
}
