// Stand-in for Unity's WWW and WWWForm, written for this game's headless build: real HTTP through HttpClient.
// The request starts when the WWW is made and finishes in the background; a coroutine that yields it waits until it
// is done. error is null on success, else the HTTP status ("404 Not Found") or what went wrong.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();

		readonly Task m_request;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		// a POST when there is data to send, else a GET
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
			if (postData != null)
				request.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (KeyValuePair<string, string> header in headers)
					if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
						request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
			m_request = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false))
				{
					m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			finally
			{
				request.Dispose();
			}
		}

		public bool isDone { get { return m_request.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }

		// what was received so far: nothing until the request is done
		public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public string error { get { return isDone ? m_error : null; } }

		// the request has already let go of what it held when it finished
		public void Dispose() { }

		// no image decoder here: the texture keeps its size
		public void LoadImageIntoTexture(Texture2D tex) { }
	}

	// a form sent as application/x-www-form-urlencoded
	public class WWWForm
	{
		readonly StringBuilder m_data = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (m_data.Length > 0)
				m_data.Append('&');
			m_data.Append(System.Net.WebUtility.UrlEncode(fieldName)).Append('=').Append(System.Net.WebUtility.UrlEncode(value ?? ""));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(m_data.ToString()); } }
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
