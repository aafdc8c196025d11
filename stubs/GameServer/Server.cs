// Stands in for the game's HTTP server (puzzle-server.example, pvp-server.example): HttpListener on
// 127.0.0.1, form posts in, JSON replies out, computed from the in-memory Store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public static class Server
	{
		static HttpListener listener;
		static Thread thread;
		internal static Store Data = new Store();
		// Whether the free-heart hours (12-14 and 19-21 by the clock) run; off, so that a run doesn't
		// depend on the time of day, unless a test turns them on
		public static bool FreeHeartHours;
		// The notice pages' picture addresses, pages 1 to 4 (null: the page is off); none unless a
		// setting or a test puts one there
		public static string[] Notices = new string[4];

		// Starts listening on 127.0.0.1:port (a free port when 0), with an empty store, and returns
		// the port.
		public static int Start(int port = 0)
		{
			Stop();
			Data = new Store();
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			HttpListener l = listener;
			thread = new Thread(() => Loop(l)) { IsBackground = true, Name = "GameServer" };
			thread.Start();
			return port;
		}

		public static void Stop()
		{
			if (listener == null) return;
			try { listener.Stop(); listener.Close(); } catch (Exception) { }
			listener = null;
			thread = null;
		}

		static void Loop(HttpListener l)
		{
			while (l.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = l.GetContext(); } catch (Exception) { return; }
				try { Serve(ctx); } catch (Exception) { try { ctx.Response.Abort(); } catch (Exception) { } }
			}
		}

		static void Serve(HttpListenerContext ctx)
		{
			string body;
			using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
			Req req = new Req(ParseForm(body, ctx.Request.ContentType));
			string page = ctx.Request.Url.AbsolutePath.Trim('/').ToLowerInvariant();
			object reply;
			lock (Data)
			{
				reply = Pages.Handle(page, req, Data);
			}
			HttpListenerResponse res = ctx.Response;
			res.KeepAlive = false;     // no connection outlives its reply, so Stop() leaves none open
			if (reply == null)
			{
				res.StatusCode = 404;
				res.Close();
				return;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(Json(reply));
			res.ContentType = "application/json; charset=utf-8";
			res.ContentLength64 = bytes.Length;
			res.OutputStream.Write(bytes, 0, bytes.Length);
			res.Close();
		}

		// WWWForm posts url-encoded fields; multipart bodies are read too, field by field.
		static List<KeyValuePair<string, string>> ParseForm(string body, string type)
		{
			List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
			if (type != null && type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
			{
				string boundary = "--" + type.Substring(type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase) + 9).Trim('"');
				foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None))
				{
					int n = part.IndexOf("name=\"", StringComparison.Ordinal);
					int sep = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
					if (n < 0 || sep < 0) continue;
					string name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
					string val = part.Substring(sep + 4);
					if (val.EndsWith("\r\n")) val = val.Substring(0, val.Length - 2);
					form.Add(new KeyValuePair<string, string>(name, val));
				}
				return form;
			}
			foreach (string pair in body.Split('&'))
			{
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string k = eq < 0 ? pair : pair.Substring(0, eq);
				string v = eq < 0 ? "" : pair.Substring(eq + 1);
				form.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(k), WebUtility.UrlDecode(v)));
			}
			return form;
		}

		// Every scalar is written as a JSON string, as the handlers read each field through .Value.
		internal static string Json(object o)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, o);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object o)
		{
			if (o is IDictionary<string, object> d)
			{
				sb.Append('{');
				bool first = true;
				foreach (KeyValuePair<string, object> kv in d)
				{
					if (!first) sb.Append(',');
					first = false;
					Str(sb, kv.Key);
					sb.Append(':');
					Write(sb, kv.Value);
				}
				sb.Append('}');
			}
			else if (o is IEnumerable e && !(o is string))
			{
				sb.Append('[');
				bool first = true;
				foreach (object x in e)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, x);
				}
				sb.Append(']');
			}
			else Str(sb, Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture) ?? "");
		}

		static void Str(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				if (c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
				else sb.Append(c);
			}
			sb.Append('"');
		}
	}

	// One request's form fields; names are matched without case ("Sessionid" and "sessionid").
	internal class Req
	{
		public readonly List<KeyValuePair<string, string>> Fields;
		public Account Acc;

		public Req(List<KeyValuePair<string, string>> fields) { Fields = fields; }

		public string S(string name)
		{
			foreach (KeyValuePair<string, string> kv in Fields)
				if (string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase)) return kv.Value;
			return "";
		}

		public long L(string name) { long v; return long.TryParse(S(name), out v) ? v : 0; }
		public int I(string name) { return (int)L(name); }

		public List<string> All(string name)
		{
			List<string> list = new List<string>();
			foreach (KeyValuePair<string, string> kv in Fields)
				if (string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase)) list.Add(kv.Value);
			return list;
		}
	}
}
