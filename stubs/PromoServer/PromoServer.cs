// Stand-in for the game's cross-promotion servers (the zalrivia API, the intro list API, the icons):
// a small HTTP server on 127.0.0.1 that serves a folder of reply files, one folder per host
// (folder/HOST/PATH), gzips a reply when the request asks, and prints each posted form. The game's
// fixed URLs reach it as an HTTP proxy, through the http_proxy setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PromoServerStandIn
{
	public class PromoServer : IDisposable
	{
		private readonly string _folder;
		private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
		private volatile bool _running;

		/// <summary>Each posted form, as "URL form".</summary>
		public readonly List<string> Posts = new List<string>();

		public PromoServer(string folder) { _folder = folder; }

		public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

		/// <summary>The value for the http_proxy setting.</summary>
		public string ProxyUrl { get { return "http://127.0.0.1:" + Port; } }

		public PromoServer Start()
		{
			_listener.Start();
			_running = true;
			new Thread(accept) { IsBackground = true }.Start();
			return this;
		}

		public void Dispose()
		{
			_running = false;
			_listener.Stop();
		}

		private void accept()
		{
			while (_running) {
				TcpClient client;
				try { client = _listener.AcceptTcpClient(); }
				catch (SocketException) { return; }
				catch (ObjectDisposedException) { return; }
				new Thread(() => serve(client)) { IsBackground = true }.Start();
			}
		}

		private void serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream()) {
				try {
					string[] request = readLine(stream).Split(' ');
					Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					for (string line = readLine(stream); line.Length > 0; line = readLine(stream)) {
						int colon = line.IndexOf(':');
						if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
					}
					byte[] body = new byte[headers.TryGetValue("Content-Length", out string length) ? int.Parse(length) : 0];
					for (int read = 0; read < body.Length;) read += stream.Read(body, read, body.Length - read);

					if (request[0] == "CONNECT") {
						byte[] refused = Encoding.ASCII.GetBytes("HTTP/1.1 405 Method Not Allowed\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
						stream.Write(refused, 0, refused.Length);
						return;
					}
					Uri uri = request[1].StartsWith("http") ? new Uri(request[1]) : new Uri("http://" + headers["Host"] + request[1]);
					if (request[0] == "POST") {
						string post = uri.GetLeftPart(UriPartial.Path) + " " + Encoding.UTF8.GetString(body);
						lock (Posts) Posts.Add(post);
						Console.WriteLine("[promo server] POST " + post);
					}
					reply(stream, uri, headers.TryGetValue("Accept-Encoding", out string enc) && enc.Contains("gzip"));
				}
				catch (Exception e) when (e is IOException || e is FormatException || e is KeyNotFoundException || e is IndexOutOfRangeException) {
					Console.WriteLine("[promo server] bad request: " + e.Message);
				}
			}
		}

		private void reply(Stream stream, Uri uri, bool gzip)
		{
			string file = Path.Combine(_folder, uri.Host, uri.AbsolutePath.TrimStart('/'));
			byte[] content;
			string status = "200 OK";
			if (File.Exists(file)) content = File.ReadAllBytes(file);
			else {
				status = "404 Not Found";
				content = Encoding.UTF8.GetBytes("not found");
				gzip = false;
			}
			if (gzip) {
				using (MemoryStream ms = new MemoryStream()) {
					using (GZipStream gz = new GZipStream(ms, CompressionLevel.Optimal)) gz.Write(content, 0, content.Length);
					content = ms.ToArray();
				}
			}
			string type = file.EndsWith(".png") ? "image/png" : "text/plain; charset=utf-8";
			string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + content.Length
				+ (gzip ? "\r\nContent-Encoding: gzip" : string.Empty) + "\r\nConnection: close\r\n\r\n";
			byte[] h = Encoding.ASCII.GetBytes(head);
			stream.Write(h, 0, h.Length);
			stream.Write(content, 0, content.Length);
		}

		private static string readLine(Stream stream)
		{
			StringBuilder sb = new StringBuilder();
			for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte()) {
				if (b != '\r') sb.Append((char)b);
			}
			return sb.ToString();
		}
	}
}
