// Stand-in for the game engine's web request classes (UnityEngine.WWW, WWWForm): a real HTTP POST,
// form-encoded, whose answer is there when the constructor returns.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine {

	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) {
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	public class WWW {
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public bool isDone;
		public string text = string.Empty;
		/// <summary>Null on success, the failure's message otherwise.</summary>
		public string error;

		public WWW(string url, WWWForm form) {
			try {
				using (HttpResponseMessage answer = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult()) {
					text = answer.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			}
			isDone = true;
		}
	}
}
