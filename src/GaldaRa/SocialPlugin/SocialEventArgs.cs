/*
 * Defines the argument objects that social callbacks receive: a base type carrying the event type,
 * an error flag and a message, an invite variant that adds recipients, and a factory that maps
 * event types to fresh instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GaldaRa.SocialPlugin
{
    public class InviteSocialEventArgs : SocialEventArgs
    {
        public ICollection Recipients;
        /// <summary>
        /// The type is fixed to InviteSuccess; Recipients stays null until a caller sets it.
        /// </summary>
        public InviteSocialEventArgs() : base(SocialEventType.InviteSuccess) { }
    }

    public class SocialEventArgs : ISocialEventArgs
    {
        public SocialEventArgs(SocialEventType type)
        {
            this.Type = type;
        }

        public bool Error { get; set; }
        public string Message { get; set; }
        public SocialEventType Type { get; set; }
    }

    public class SocialEventArgsFactory
    {

        /// <summary>
        /// Only InviteSuccess gets the invite subclass; the other listed types get a plain
        /// SocialEventArgs with Error false and Message null, and any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static ISocialEventArgs Create(SocialEventType type)
        {
            switch (type)
            {
                case SocialEventType.Initialized:
                    return new SocialEventArgs(SocialEventType.Initialized);
                case SocialEventType.LoginSuccess:
                    return new SocialEventArgs(SocialEventType.LoginSuccess);
                case SocialEventType.LoginFailed:
                    return new SocialEventArgs(SocialEventType.LoginFailed);
                case SocialEventType.InviteSuccess:
                    return new InviteSocialEventArgs();
                case SocialEventType.FeedSuccess:
                    return new SocialEventArgs(SocialEventType.FeedSuccess);
                case SocialEventType.FeedFailed:
                    return new SocialEventArgs(SocialEventType.FeedFailed);
                case SocialEventType.LoginCanceled:
                    return new SocialEventArgs(SocialEventType.LoginCanceled);
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
