// Stand-in for the AWS SDK for Unity's S3 client and the S3 server: objects are files of a local folder, one subfolder per bucket (S3_STANDIN_DIR, else the sample folder copied beside the build). Not the real SDK; see README.
using System;
using System.Collections.Generic;
using System.IO;
using Amazon.Runtime;
using Amazon.S3.Model;
using Amazon.S3.Util;

namespace Amazon.S3
{
	public class AmazonS3Exception : AmazonServiceException
	{
		public AmazonS3Exception(string message, int statusCode) : base(message, statusCode) { }
	}

	public class AmazonS3Client
	{
		readonly AWSCredentials credentials;
		readonly RegionEndpoint region;

		public AmazonS3Client(AWSCredentials credentials, RegionEndpoint region)
		{
			this.credentials = credentials;
			this.region = region;
		}

		public void ListBucketsAsync(ListBucketsRequest request, AmazonServiceCallback<ListBucketsRequest, ListBucketsResponse> callback)
		{
			Reply(request, callback, () =>
			{
				// HttpStatusCode stays 0 on both list responses, unlike the SDK, which sets it to
				// 200 on a successful call.
				ListBucketsResponse response = new ListBucketsResponse();
				if (Directory.Exists(S3StandInStorage.Root))
				{
					foreach (string dir in Directory.GetDirectories(S3StandInStorage.Root))
						response.Buckets.Add(new S3Bucket { BucketName = Path.GetFileName(dir), CreationDate = Directory.GetCreationTimeUtc(dir) });
				}
				return response;
			});
		}

		public void ListObjectsAsync(ListObjectsRequest request, AmazonServiceCallback<ListObjectsRequest, ListObjectsResponse> callback)
		{
			Reply(request, callback, () =>
			{
				string folder = S3StandInStorage.BucketFolder(request.BucketName);
				ListObjectsResponse response = new ListObjectsResponse { Name = request.BucketName, Prefix = request.Prefix };
				// Every key under the folder comes back in one response. S3 returns at most 1000
				// keys per call and marks the list as truncated, and this stub has no field to say
				// so.
				List<string> files = new List<string>(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
				files.Sort(StringComparer.Ordinal);
				foreach (string file in files)
				{
					string key = Path.GetRelativePath(folder, file).Replace(Path.DirectorySeparatorChar, '/');
					if (!string.IsNullOrEmpty(request.Prefix) && !key.StartsWith(request.Prefix, StringComparison.Ordinal)) continue;
					FileInfo info = new FileInfo(file);
					response.S3Objects.Add(new S3Object { BucketName = request.BucketName, Key = key, Size = info.Length, LastModified = info.LastWriteTimeUtc });
				}
				return response;
			});
		}

		public void GetObjectAsync(string bucketName, string key, AmazonServiceCallback<GetObjectRequest, GetObjectResponse> callback)
		{
			GetObjectAsync(new GetObjectRequest { BucketName = bucketName, Key = key }, callback);
		}

		public void GetObjectAsync(GetObjectRequest request, AmazonServiceCallback<GetObjectRequest, GetObjectResponse> callback)
		{
			Reply(request, callback, () =>
			{
				string file = S3StandInStorage.ObjectFile(request.BucketName, request.Key);
				byte[] data = File.ReadAllBytes(file);
				return new GetObjectResponse
				{
					BucketName = request.BucketName,
					Key = request.Key,
					ContentLength = data.Length,
					ResponseStream = new MemoryStream(data, false),
					HttpStatusCode = 200,
				};
			});
		}

		/// <summary>Does the work now; the callback gets the response, or the exception, on the next frame.</summary>
		static void Reply<TRequest, TResponse>(TRequest request, AmazonServiceCallback<TRequest, TResponse> callback, Func<TResponse> work)
			where TRequest : AmazonWebServiceRequest
			where TResponse : AmazonWebServiceResponse
		{
			AmazonServiceResult<TRequest, TResponse> result = new AmazonServiceResult<TRequest, TResponse> { Request = request };
			// Only these three exception types reach the callback. Any other exception thrown by
			// the work escapes to the caller at once, and the callback never runs. The SDK instead
			// reports a failed call through the result's Exception.
			try { result.Response = work(); }
			catch (AmazonServiceException e) { result.Exception = e; }
			catch (IOException e) { result.Exception = new AmazonS3Exception(e.Message, 404); }
			catch (UnauthorizedAccessException e) { result.Exception = new AmazonS3Exception(e.Message, 403); }
			if (callback != null) StandInNextFrame.Later(() => callback(result));
		}
	}
}

namespace Amazon.S3.Model
{
	public class ListBucketsRequest : AmazonWebServiceRequest
	{
	}

	public class S3Bucket
	{
		public string BucketName { get; set; }
		public DateTime CreationDate { get; set; }
	}

	public class ListBucketsResponse : AmazonWebServiceResponse
	{
		public List<S3Bucket> Buckets { get; set; } = new List<S3Bucket>();
	}

	public class ListObjectsRequest : AmazonWebServiceRequest
	{
		public string BucketName { get; set; }
		public string Prefix { get; set; }
	}

	public class S3Object
	{
		public string BucketName { get; set; }
		public string Key { get; set; }
		public long Size { get; set; }
		public DateTime LastModified { get; set; }
	}

	public class ListObjectsResponse : AmazonWebServiceResponse
	{
		public string Name { get; set; }
		public string Prefix { get; set; }
		public List<S3Object> S3Objects { get; set; } = new List<S3Object>();
	}

	public class GetObjectRequest : AmazonWebServiceRequest
	{
		public string BucketName { get; set; }
		public string Key { get; set; }
	}

	public class GetObjectResponse : AmazonWebServiceResponse
	{
		public string BucketName { get; set; }
		public string Key { get; set; }
		public long ContentLength { get; set; }
		public Stream ResponseStream { get; set; }
	}
}

namespace Amazon.S3.Util
{
	/// <summary>
	/// Where the stand-in S3 server keeps its objects: the folder named by S3_STANDIN_DIR, else the
	/// sample folder S3StandIn beside the build. A bucket with no folder of its own is served from
	/// the default bucket folder, so a bucket name the game keeps hidden need not be known here.
	/// </summary>
	public static class S3StandInStorage
	{
		public const string DefaultBucket = "default-bucket";

		public static string Root
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("S3_STANDIN_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "S3StandIn") : dir;
			}
		}

		public static string BucketFolder(string bucketName)
		{
			string root = Path.GetFullPath(Root);
			if (IsPlainName(bucketName))
			{
				string own = Path.Combine(root, bucketName);
				if (Directory.Exists(own)) return own;
			}
			string fallback = Path.Combine(root, DefaultBucket);
			if (Directory.Exists(fallback)) return fallback;
			throw new AmazonS3Exception("The specified bucket does not exist: " + bucketName, 404);
		}

		public static string ObjectFile(string bucketName, string key)
		{
			string folder = BucketFolder(bucketName);
			if (string.IsNullOrEmpty(key)) throw new AmazonS3Exception("No key given.", 400);
			string file = Path.GetFullPath(Path.Combine(folder, key.Replace('/', Path.DirectorySeparatorChar)));
			if (!file.StartsWith(folder + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(file))
				throw new AmazonS3Exception("The specified key does not exist: " + key, 404);
			return file;
		}

		static bool IsPlainName(string name)
		{
			return !string.IsNullOrEmpty(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name != "." && name != "..";
		}
	}
}
