/*
 * Builds a social-network adapter from a SocialType: Facebook and GooglePlay each get a new
 * adapter returned as ISocial, and any other value throws ArgumentOutOfRangeException.
 */
using System;
using GaldaRa.SocialPlugin.Adapters;

namespace GaldaRa.SocialPlugin
{
    public class SocialFactory
    {
        public static ISocial Create(SocialType socialType)
        {
            switch (socialType)
            {
                case SocialType.Facebook:
                    return new FacebookAdapter();
                case SocialType.GooglePlay:
                    return new GooglePlayAdapter();
                default:
                    throw new ArgumentOutOfRangeException("socialType");
            }
        }
    }
}
