// Stands in for the Unity engine: WWW and WWWForm, done for real over HTTP (hosts rewritten through StandIn.HostMap).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		List<KeyValuePair<string, string>> m_lFields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_lFields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> kv in m_lFields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	public sealed class WWW
	{
		static readonly HttpClient s_http = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(15) };
		readonly string m_strUrl;
		volatile bool m_bDone;
		byte[] m_aBytes = new byte[0];
		string m_strError;
		Texture2D m_tex;

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data) { }
		WWW(string url, byte[] postData)
		{
			m_strUrl = url;
			Task.Run(() => Fetch(postData));
		}

		/// <summary>
		/// Sends the request to the host (or host:port) that StandIn.HostMap gives for the URL,
		/// keeping its scheme, path and query; Unity's WWW requests the URL unchanged.
		/// </summary>
		static string MapHost(string url)
		{
			Uri u;
			if (StandIn.HostMap == null || !Uri.TryCreate(url, UriKind.Absolute, out u)) return url;
			string to;
			if (!StandIn.HostMap.TryGetValue(u.Host, out to) && !StandIn.HostMap.TryGetValue(u.Authority, out to)) return url;
			return u.Scheme + "://" + to + u.PathAndQuery;
		}

		async Task Fetch(byte[] postData)
		{
			try
			{
				string url = MapHost(m_strUrl);
				HttpResponseMessage r;
				if (postData == null) r = await s_http.GetAsync(url);
				else
				{
					ByteArrayContent c = new ByteArrayContent(postData);
					c.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					r = await s_http.PostAsync(url, c);
				}
				m_aBytes = await r.Content.ReadAsByteArrayAsync();
				if (!r.IsSuccessStatusCode) m_strError = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { m_strError = e.GetBaseException().Message; }
			m_bDone = true;
		}

		public string url { get { return m_strUrl; } }
		public bool isDone { get { return m_bDone; } }
		public string error { get { return m_bDone ? m_strError : null; } }
		public string text { get { return m_bDone ? Encoding.UTF8.GetString(m_aBytes) : ""; } }
		public Texture2D texture { get { return m_tex ?? (m_tex = new Texture2D(1, 1) { m_strName = m_strUrl }); } }
		public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;
	}
}
