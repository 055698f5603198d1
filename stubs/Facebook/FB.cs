// Stand-in for the Facebook SDK 6.x: a plain sign-in stand-in. Init and Login succeed for a local user; AppRequest and the Graph calls answer with well-formed results built from what was sent and the friends the host registers. Not the real SDK; see README.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using Facebook;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }

	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);

	/// <summary>A platform implementation of the SDK; this stand-in has one, in FB itself.</summary>
	public interface IFacebook
	{
	}

	public class AndroidFacebook : MonoBehaviour, IFacebook
	{
	}

	public enum IfNotExist { AddNew, ReturnNull }

	public static class FBComponentFactory
	{
		const string ObjectName = "UnityFacebookSDKPlugin";

		public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNew) where T : MonoBehaviour
		{
			GameObject go = GameObject.Find(ObjectName);
			if (go == null)
			{
				if (ifNotExist == IfNotExist.ReturnNull) return null;
				go = new GameObject(ObjectName);
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			T comp = go.GetComponent<T>();
			if (comp == null && ifNotExist == IfNotExist.AddNew) comp = go.AddComponent<T>();
			return comp;
		}
	}
}

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	const string LocalUserId = "100000000000001";
	const string LocalFirstName = "Local";

	static bool initialized;
	static bool loggedIn;
	static int lastId;

	/// <summary>The host's side: while set, Graph calls get no answer, as on a network that drops them.</summary>
	public static bool Unreachable;

	static readonly List<object> friends = new List<object>();

	/// <summary>The host's side: a friend of the local user who plays the game, as me/friends lists them.</summary>
	public static void AddFriend(string id, string name) { friends.Add(new Dictionary<string, object> { { "id", id }, { "name", name } }); }

	internal static void Reset()
	{
		initialized = false;
		loggedIn = false;
		Unreachable = false;
		friends.Clear();
	}

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }
	}

	public static bool IsInitialized { get { return initialized; } }
	public static bool IsLoggedIn { get { return loggedIn; } }
	public static string UserId { get { return loggedIn ? LocalUserId : ""; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		initialized = true;
		Debug.Log("FB.Init");
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (!initialized)
		{
			if (callback != null) callback(new FBResult("", "FB.Init has not been called"));
			return;
		}
		loggedIn = true;
		Debug.Log("FB.Login as the local user, scope: " + scope);
		if (callback != null) callback(new FBResult(Json(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", LocalUserId }, { "access_token", "local-token" } })));
	}

	public static void Logout()
	{
		loggedIn = false;
		Debug.Log("FB.Logout");
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Debug.Log("FB.AppRequest '" + title + "': " + message);
		if (callback == null) return;
		if (!loggedIn)
		{
			callback(new FBResult(Json(new Dictionary<string, object> { { "cancelled", true } })));
			return;
		}
		List<string> recipients = new List<string>(to ?? new string[0]);
		if (maxRecipients.HasValue && recipients.Count > maxRecipients.Value) recipients.RemoveRange(maxRecipients.Value, recipients.Count - maxRecipients.Value);
		callback(new FBResult(Json(new Dictionary<string, object> { { "request", NextId() }, { "to", recipients } })));
	}

	/// <summary>The Graph calls the game makes: its first name, its friends and a photo post.</summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, WWWForm formData = null)
	{
		Debug.Log("FB.API " + method + " " + query);
		if (callback == null || Unreachable) return;
		if (!loggedIn)
		{
			callback(new FBResult("", "An active access token must be used to query information about the current user."));
			return;
		}
		string path = query.TrimStart('/');
		Dictionary<string, object> answer;
		if (path.StartsWith("me/friends"))
			answer = new Dictionary<string, object> { { "data", friends }, { "summary", new Dictionary<string, object> { { "total_count", friends.Count } } } };
		else if (path.StartsWith("me/photos") && method == HttpMethod.POST)
		{
			string id = NextId();
			answer = new Dictionary<string, object> { { "id", id }, { "post_id", LocalUserId + "_" + id } };
		}
		else if (path.StartsWith("me"))
			answer = new Dictionary<string, object> { { "id", LocalUserId }, { "first_name", LocalFirstName }, { "name", LocalFirstName + " User" } };
		else
			answer = new Dictionary<string, object> { { "id", NextId() } };
		callback(new FBResult(Json(answer)));
	}

	static string NextId() { return (++lastId + 1000000).ToString(); }

	static string Json(Dictionary<string, object> d) { return JsonSerializer.Serialize(d); }
}
