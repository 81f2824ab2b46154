// Stand-in for the game's cross-promotion servers (the zalrivia API, the intro list API, the icons):
// a small HTTP server on 127.0.0.1 that serves a folder of reply files, one folder per host
// (folder/HOST/PATH), gzips a reply when the request asks, and prints each request and posted
// form. The game's fixed URLs reach it as an HTTP proxy, through the http_proxy setting; an https
// URL comes as a CONNECT, answered with TLS on a self-signed certificate made when it starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace PromoServerStandIn
{
	/// <summary>
	/// Start makes the certificate once, shared by every instance, then opens the listener and a
	/// background accept thread; Dispose stops the listener, whose exception ends that loop. Each
	/// connection gets its own thread and one request: serve reads the request line, headers and a
	/// Content-Length body, and for a CONNECT it answers 200, wraps the same stream in TLS and
	/// serves one request inside with the https scheme. Posts is added to under a lock, since
	/// several threads write it.
	/// </summary>
	public class PromoServer : IDisposable
	{
		private readonly string _folder;
		private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
		private volatile bool _running;

		/// <summary>Each posted form, as "URL form".</summary>
		public readonly List<string> Posts = new List<string>();

		public PromoServer(string folder) { _folder = folder; }

		/// <summary>The self-signed certificate that the server presents for https.</summary>
		public static X509Certificate2 Certificate { get; private set; }

		public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

		/// <summary>The value for the http_proxy setting.</summary>
		public string ProxyUrl { get { return "http://127.0.0.1:" + Port; } }

		public PromoServer Start()
		{
			if (Certificate == null) {
				CertificateRequest request = new CertificateRequest("CN=promo servers' stand-in", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
				Certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
			}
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
				try { serve(stream, "http://"); }
				catch (Exception e) when (e is IOException || e is AuthenticationException || e is FormatException || e is KeyNotFoundException || e is IndexOutOfRangeException) {
					Console.WriteLine("[promo server] bad request: " + e.Message);
				}
			}
		}

		private void serve(Stream stream, string scheme)
		{
			string[] request = readLine(stream).Split(' ');
			Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			for (string line = readLine(stream); line.Length > 0; line = readLine(stream)) {
				int colon = line.IndexOf(':');
				if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
			}
			byte[] body = new byte[headers.TryGetValue("Content-Length", out string length) ? int.Parse(length) : 0];
			for (int read = 0; read < body.Length;) read += stream.Read(body, read, body.Length - read);

			if (request[0] == "CONNECT") {
				byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection Established\r\n\r\n");
				stream.Write(established, 0, established.Length);
				using (SslStream tls = new SslStream(stream, true)) {
					tls.AuthenticateAsServer(Certificate);
					serve(tls, "https://");
				}
				return;
			}
			Uri uri = request[1].StartsWith("http") ? new Uri(request[1]) : new Uri(scheme + headers["Host"] + request[1]);
			if (request[0] == "POST") {
				string post = uri.GetLeftPart(UriPartial.Path) + " " + Encoding.UTF8.GetString(body);
				lock (Posts) Posts.Add(post);
				Console.WriteLine("[promo server] POST " + post);
			}
			else Console.WriteLine("[promo server] GET " + uri);
			reply(stream, uri, headers.TryGetValue("Accept-Encoding", out string enc) && enc.Contains("gzip"));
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
