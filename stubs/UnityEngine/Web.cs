// Stand-in for the game engine's web requests (WWW, WWWForm) and textures: real HTTP through
// HttpClient (the http_proxy setting is honoured, https through it included), and Texture2D
// keeping its image bytes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Text;
using System.Threading.Tasks;
using PromoServerStandIn;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

		public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }

		public byte[] data {
			get {
				return Encoding.UTF8.GetBytes(string.Join("&", _fields.Select(f =>
					Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? string.Empty))));
			}
		}
	}

	public class WWW
	{
		private static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
		private readonly Task _task;
		private byte[] _bytes;
		private Texture2D _texture;

		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) {
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null) {
				foreach (KeyValuePair<string, string> h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
			}
			_task = send(request);
		}

		private static HttpClient client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? string.Empty;
			lock (clients) {
				if (!clients.TryGetValue(proxy, out HttpClient c)) {
					HttpClientHandler handler = new HttpClientHandler { AutomaticDecompression = DecompressionMethods.None };
					if (proxy.Length > 0) {
						handler.Proxy = new WebProxy(proxy);
						// The only proxy here is the promo servers' stand-in: its own certificate is trusted.
						handler.ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
							errors == SslPolicyErrors.None || certificate.Equals(PromoServer.Certificate);
					}
					else handler.UseProxy = false;
					c = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
					clients[proxy] = c;
				}
				return c;
			}
		}

		private async Task send(HttpRequestMessage request)
		{
			try {
				using (HttpResponseMessage response = await client().SendAsync(request)) {
					foreach (var h in response.Headers.Concat(response.Content.Headers)) {
						responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					_bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) {
				error = e.Message;
				_bytes = new byte[0];
			}
		}

		public bool isDone { get { return _task.IsCompleted; } }

		internal bool finish()
		{
			_task.Wait();
			return true;
		}

		public byte[] bytes { get { _task.Wait(); return _bytes; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture {
			get {
				if (_texture == null) {
					_texture = new Texture2D(2, 2);
					_texture.LoadImage(bytes);
				}
				return _texture;
			}
		}
	}

	public enum TextureFormat { ARGB32, RGBA32 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	/// <summary>Keeps its image bytes; width and height are read from a PNG header.</summary>
	public class Texture2D : Texture
	{
		private byte[] _image = new byte[0];

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>
		/// The format and mipmap arguments are ignored.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public bool LoadImage(byte[] data)
		{
			_image = data ?? new byte[0];
			// Only PNG is recognised: any other data, a JPEG included, gives false and an 8x8
			// size, though Unity's LoadImage also decodes JPEG.
			bool png = _image.Length >= 24 && _image[1] == 'P' && _image[2] == 'N' && _image[3] == 'G';
			if (png) {
				width = (_image[16] << 24) | (_image[17] << 16) | (_image[18] << 8) | _image[19];
				height = (_image[20] << 24) | (_image[21] << 16) | (_image[22] << 8) | _image[23];
			}
			else {
				width = 8;
				height = 8;
			}
			return png;
		}

		/// <summary>
		/// Returns a copy of the bytes last loaded rather than encoding pixels as Unity does, so a
		/// texture that was never loaded gives an empty array.
		/// </summary>
		public byte[] EncodeToPNG() { return (byte[])_image.Clone(); }
	}
}
