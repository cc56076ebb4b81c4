// Stand-in for Unity 4's WWW and WWWForm: real HTTP through HttpClient. When the environment
// variable GAME_WEB_HOST is set (e.g. http://127.0.0.1:8099), every request's scheme and host
// are replaced by it, so the game's fixed web hosts reach a server on this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<HttpResponseMessage> request;
		byte[] body;
		string failure;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = Redirect(url);
			request = form == null ? client.GetAsync(this.url) : client.PostAsync(this.url, new FormUrlEncodedContent(form.fields));
		}

		public static string Redirect(string url)
		{
			string host = Environment.GetEnvironmentVariable("GAME_WEB_HOST");
			if (string.IsNullOrEmpty(host) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return url;
			return host.TrimEnd('/') + u.PathAndQuery;
		}

		public string url { get; private set; }
		public bool isDone
		{
			get
			{
				if (!request.IsCompleted) return false;
				if (body == null && failure == null)
				{
					if (request.IsFaulted || request.IsCanceled) failure = request.Exception?.GetBaseException().Message ?? "canceled";
					else
					{
						body = request.Result.Content.ReadAsByteArrayAsync().Result;
						if (!request.Result.IsSuccessStatusCode) failure = (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase;
					}
				}
				return true;
			}
		}
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone && body != null ? body : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2) { name = url };
				t.LoadImage(bytes);
				return t;
			}
		}
		/// <summary>
		/// The empty body leaves the request running and keeps its data, unlike Unity, which aborts
		/// the download and frees it on Dispose.
		/// </summary>
		public void Dispose() { }
	}
}
