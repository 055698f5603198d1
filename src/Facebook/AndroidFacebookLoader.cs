/*
 * Gives the Facebook SDK its Android implementation, fetching the AndroidFacebook component or
 * adding one if none exists.
 */
using UnityEngine;
using Facebook;

namespace Facebook
{
	public class AndroidFacebookLoader : FB.CompiledFacebookLoader
	{
		protected override IFacebook fb
		{
			get
			{
				return FBComponentFactory.GetComponent<AndroidFacebook>(IfNotExist.AddNew);
			}
		}
	}
}
