// Stand-in for the AWS SDK for Unity (Amazon.Runtime, Amazon.CognitoIdentity, RegionEndpoint): credentials are taken and not checked; results come back on the next frame, as the SDK's do. Not the real SDK; see README.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Amazon
{
	public class RegionEndpoint
	{
		public static readonly RegionEndpoint EUWest1 = new RegionEndpoint("eu-west-1", "EU (Ireland)");

		public string SystemName { get; private set; }
		public string DisplayName { get; private set; }

		RegionEndpoint(string systemName, string displayName)
		{
			SystemName = systemName;
			DisplayName = displayName;
		}

		public override string ToString() { return DisplayName + " (" + SystemName + ")"; }
	}
}

namespace Amazon.Runtime
{
	public abstract class AWSCredentials
	{
	}

	public abstract class AmazonWebServiceRequest
	{
	}

	public abstract class AmazonWebServiceResponse
	{
		public int HttpStatusCode { get; set; }
	}

	public class ExceptionEventArgs : EventArgs
	{
	}

	public class AmazonServiceException : Exception
	{
		public int StatusCode { get; private set; }
		public AmazonServiceException(string message, int statusCode) : base(message) { StatusCode = statusCode; }
	}

	public class AmazonServiceResult<TRequest, TResponse>
		where TRequest : AmazonWebServiceRequest
		where TResponse : AmazonWebServiceResponse
	{
		public TRequest Request { get; internal set; }
		public TResponse Response { get; internal set; }
		public Exception Exception { get; internal set; }
		public object state { get; internal set; }
	}
}

namespace Amazon.CognitoIdentity
{
	/// <summary>Cognito credentials: the identity pool is kept and nobody is asked.</summary>
	public class CognitoAWSCredentials : Amazon.Runtime.AWSCredentials
	{
		public string IdentityPoolId { get; private set; }
		public RegionEndpoint Region { get; private set; }

		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
		{
			IdentityPoolId = identityPoolId;
			Region = region;
		}
	}

	public class AmazonCognitoIdentityResult<TResponse>
	{
		public TResponse Response { get; internal set; }
		public Exception Exception { get; internal set; }
		public object State { get; internal set; }
	}
}
