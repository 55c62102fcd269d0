// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm, posting with HttpClient (the host points
// HttpClient.DefaultProxy at the game-server stand-in).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField (string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField (string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient();
		readonly Task<string> request;
		string body, err;

		public WWW (string url, WWWForm form) {
			request = Task.Run(async () => {
				HttpResponseMessage res = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				res.EnsureSuccessStatusCode();
				return await res.Content.ReadAsStringAsync();
			});
		}
		public bool isDone { get { return request.IsCompleted; } }
		// 答えが来るまで待つ (フレームを決まった順に進めるため)
		internal void Wait () {
			if (body != null || err != null) return;
			try {
				body = request.Wait(TimeSpan.FromSeconds(10)) ? request.Result : "";
				if (!request.IsCompleted) err = "timeout";
			} catch (AggregateException e) {
				err = e.InnerException.Message;
				body = "";
			}
		}
		/// <summary>
		/// Unlike Unity's WWW, reading text or error blocks until the reply comes or ten seconds
		/// pass.
		/// </summary>
		public string text { get { Wait(); return body; } }
		public string error { get { Wait(); return err; } }
		public static string EscapeURL (string s) { return WebUtility.UrlEncode(s); }
		public void Dispose () { }
	}
}
