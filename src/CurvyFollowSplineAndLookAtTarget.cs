using UnityEngine;

using FluffyUnderware.Curvy;


	// With this extended version of the standard FollowSpline you can specify a Transform to LookAt
	public class CurvyFollowSplineAndLookAtTarget : FollowSpline
	{
		/// <summary>
		/// The Transform to look at
		/// </summary>
		[Label(Tooltip = "The Transform to look at")]
		public Transform LookAtTarget;

		/// <summary>
		/// Aims after the base positioning, so the look direction uses this frame's position.
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();
			if (LookAtTarget)
				Transform.LookAt(LookAtTarget);
		}

	}
