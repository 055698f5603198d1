// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm. file:// and loopback http are served; any other address fails with an error (no network here). Not the real engine; see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly Dictionary<string, string> hdrs = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		/// <summary>
		/// The bytes go out as a base64 text field in the URL-encoded body; Unity switches the form
		/// to multipart/form-data for binary data.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents) { AddField(fieldName, Convert.ToBase64String(contents ?? new byte[0])); }
		/// <summary>
		/// These overloads drop fileName and mimeType, which Unity puts into the headers of the
		/// multipart part.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { AddBinaryData(fieldName, contents); }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string>(hdrs); } }
		public byte[] data
		{
			get
			{
				List<string> parts = new List<string>();
				foreach (KeyValuePair<string, string> f in fields) parts.Add(WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value));
				return Encoding.UTF8.GetBytes(string.Join("&", parts));
			}
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<HttpResponseMessage> request;
		byte[] body;
		string err;
		bool finished;
		Dictionary<string, string> respHeaders = new Dictionary<string, string>();

		public string url { get; private set; }

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, form != null ? form.headers : null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url ?? "";
			Uri uri;
			if (!Uri.TryCreate(this.url, UriKind.Absolute, out uri)) { Fail("Invalid URL: " + url); return; }
			if (uri.IsFile)
			{
				try { body = File.ReadAllBytes(uri.LocalPath); }
				catch (Exception e) { err = e.Message; }
				finished = true;
				return;
			}
			if ((uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback)
			{
				HttpRequestMessage msg = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
				if (postData != null) msg.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null) msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				request = client.SendAsync(msg);
				return;
			}
			Fail("Could not resolve host: " + uri.Host + " (the stand-in has no network)");
		}
		void Fail(string message) { err = message; finished = true; Debug.LogWarning("WWW " + url + ": " + message); }

		void Complete()
		{
			if (finished || request == null || !request.IsCompleted) return;
			finished = true;
			try
			{
				HttpResponseMessage r = request.Result;
				body = r.Content.ReadAsByteArrayAsync().Result;
				foreach (KeyValuePair<string, IEnumerable<string>> h in r.Headers) respHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				foreach (KeyValuePair<string, IEnumerable<string>> h in r.Content.Headers) respHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				respHeaders["STATUS"] = "HTTP/1.1 " + (int)r.StatusCode + " " + r.ReasonPhrase;
				if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { err = (e.InnerException ?? e).Message; }
		}

		public bool isDone { get { Complete(); return finished; } }
		/// <summary>
		/// A fixed 0.5 until done, rather than Unity's measured progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.5f; } }
		public string error { get { Complete(); return finished ? err : null; } }
		public byte[] bytes { get { Complete(); return body ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get { Complete(); return respHeaders; } }
		public Texture2D texture
		{
			get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; }
		}
		public void LoadImageIntoTexture(Texture2D tex) { if (tex != null) tex.LoadImage(bytes); }
		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }
	}
}
