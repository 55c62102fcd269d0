// Stand-in for the game servers (config.example, api.example, backend.example): a small HTTP/1.1
// server on 127.0.0.1 that serves settings.php, logs update.php and answers the share-text requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs {
	/// <summary>
	/// Listens on 127.0.0.1 on a free port. The game's URLs stay as written: the host points
	/// HttpClient.DefaultProxy here (UseAsProxy), so each request line carries the whole URL.
	/// </summary>
	public class GameServer {
		/// <summary>The settings.php answer; by default the settings.xml beside this file.</summary>
		public string SettingsXml = ReadSettingsXml();

		TcpListener listener;
		IWebProxy previousProxy;
		readonly object gate = new object();
		readonly List<string> requests = new List<string>();
		readonly List<Dictionary<string, string>> updateForms = new List<Dictionary<string, string>>();
		readonly List<Dictionary<string, string>> shareForms = new List<Dictionary<string, string>>();

		public int Port { get; private set; }

		public string Address { get { return "http://127.0.0.1:" + Port + "/"; } }

		/// <summary>Every request line received ("METHOD URL"), in order.</summary>
		public List<string> Requests { get { lock (gate) return new List<string>(requests); } }

		/// <summary>Every form posted to update.php, fields url-decoded, in order.</summary>
		public List<Dictionary<string, string>> UpdateForms { get { lock (gate) return new List<Dictionary<string, string>>(updateForms); } }

		/// <summary>Every form posted to twitter/str_android.php, in order.</summary>
		public List<Dictionary<string, string>> ShareForms { get { lock (gate) return new List<Dictionary<string, string>>(shareForms); } }

		/// <summary>Starts listening (once) and returns the address, e.g. http://127.0.0.1:40123/.</summary>
		public string Start() {
			if (listener != null)
				return Address;
			listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			TcpListener current = listener;
			Thread thread = new Thread(() => Listen(current));
			thread.IsBackground = true;
			thread.Name = "GameServer";
			thread.Start();
			return Address;
		}

		/// <summary>Sends every HttpClient made from now on through this server.</summary>
		public void UseAsProxy() {
			if (previousProxy == null)
				previousProxy = HttpClient.DefaultProxy;
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + Port);
		}

		/// <summary>Stops listening and gives back the proxy that was set before UseAsProxy.</summary>
		public void Stop() {
			if (previousProxy != null) {
				HttpClient.DefaultProxy = previousProxy;
				previousProxy = null;
			}
			if (listener != null) {
				listener.Stop();
				listener = null;
			}
		}

		void Listen(TcpListener current) {
			while (true) {
				TcpClient client;
				try {
					client = current.AcceptTcpClient();
				} catch (Exception) {
					return;
				}
				Thread thread = new Thread(() => Serve(client));
				thread.IsBackground = true;
				thread.Start();
			}
		}

		void Serve(TcpClient client) {
			try {
				using (client) {
					client.ReceiveTimeout = 10000;
					NetworkStream stream = client.GetStream();
					string requestLine = ReadLine(stream);
					if (string.IsNullOrEmpty(requestLine))
						return;
					Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					string line;
					while (!string.IsNullOrEmpty(line = ReadLine(stream))) {
						int colon = line.IndexOf(':');
						if (colon > 0)
							headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
					}
					byte[] body = new byte[0];
					string length;
					int count;
					// Only a Content-Length body is read here; a chunked request body, which
					// HTTP/1.1 servers must accept, is left unread, so the form parsed from it
					// comes out empty.
					if (headers.TryGetValue("Content-Length", out length) && int.TryParse(length, out count) && count > 0)
						body = ReadBytes(stream, count);
					byte[] answer = Answer(requestLine, body);
					stream.Write(answer, 0, answer.Length);
					stream.Flush();
				}
			} catch (Exception e) {
				Console.WriteLine("GameServer: " + e.Message);
			}
		}

		byte[] Answer(string requestLine, byte[] body) {
			string[] parts = requestLine.Split(' ');
			string target = parts.Length > 1 ? parts[1] : "/";
			string path = target;
			Uri uri;
			if (Uri.TryCreate(target, UriKind.Absolute, out uri))
				path = uri.AbsolutePath;
			else if (path.IndexOf('?') >= 0)
				path = path.Substring(0, path.IndexOf('?'));
			lock (gate)
				requests.Add(parts[0] + " " + target);

			if (path.EndsWith("settings.php"))
				return Response("200 OK", "text/xml; charset=utf-8", SettingsXml);
			if (path.EndsWith("update.php")) {
				Dictionary<string, string> form = ParseForm(body);
				lock (gate)
					updateForms.Add(form);
				Console.WriteLine("GameServer: update.php " + FormText(form));
				return Response("200 OK", "text/plain; charset=utf-8", "OK");
			}
			if (path.EndsWith("twitter/str_android.php")) {
				Dictionary<string, string> form = ParseForm(body);
				lock (gate)
					shareForms.Add(form);
				return Response("200 OK", "text/plain; charset=utf-8", ShareText(form));
			}
			return Response("404 Not Found", "text/plain; charset=utf-8", "not found");
		}

		/// <summary>The share text, made from the form: "Character 003 says hello, fortune 2 #game".</summary>
		public static string ShareText(Dictionary<string, string> form) {
			List<string> words = new List<string>();
			string value;
			if (form.TryGetValue("CharacterID", out value) && value != "")
				words.Add("Character " + value + " says hello");
			if (form.TryGetValue("uranai", out value) && value != "")
				words.Add("fortune " + value);
			if (words.Count == 0)
				words.Add("Hello");
			return string.Join(", ", words) + " #game";
		}

		static string FormText(Dictionary<string, string> form) {
			List<string> fields = new List<string>();
			foreach (KeyValuePair<string, string> field in form)
				fields.Add(field.Key + "=" + field.Value);
			return string.Join(" ", fields);
		}

		/// <summary>Reads the url-encoded fields that WWW posts.</summary>
		static Dictionary<string, string> ParseForm(byte[] body) {
			Dictionary<string, string> form = new Dictionary<string, string>();
			string text = Encoding.UTF8.GetString(body);
			foreach (string pair in text.Split('&')) {
				if (pair == "")
					continue;
				int equals = pair.IndexOf('=');
				string key = equals < 0 ? pair : pair.Substring(0, equals);
				string value = equals < 0 ? "" : pair.Substring(equals + 1);
				form[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
			}
			return form;
		}

		static byte[] Response(string status, string contentType, string text) {
			byte[] body = Encoding.UTF8.GetBytes(text);
			string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + contentType + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			byte[] headBytes = Encoding.ASCII.GetBytes(head);
			byte[] all = new byte[headBytes.Length + body.Length];
			headBytes.CopyTo(all, 0);
			body.CopyTo(all, headBytes.Length);
			return all;
		}

		static string ReadLine(Stream stream) {
			List<byte> bytes = new List<byte>();
			int b;
			while ((b = stream.ReadByte()) >= 0) {
				if (b == '\n')
					break;
				if (b != '\r')
					bytes.Add((byte)b);
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}

		static byte[] ReadBytes(Stream stream, int count) {
			byte[] buffer = new byte[count];
			int read = 0;
			while (read < count) {
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
					break;
				read += n;
			}
			return buffer;
		}

		static string ReadSettingsXml() {
			using (Stream stream = typeof(GameServer).Assembly.GetManifestResourceStream("Stubs.Server.settings.xml")) {
				if (stream == null)
					return "<settings />";
				using (StreamReader reader = new StreamReader(stream))
					return reader.ReadToEnd();
			}
		}
	}
}
