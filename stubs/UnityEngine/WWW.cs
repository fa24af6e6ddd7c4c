// Part of the engine stand-in: a web request run on a worker thread; a coroutine waits on it until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		private readonly object _lock = new object();
		private bool _isDone;
		private string _error;
		private byte[] _bytes = new byte[0];
		private Dictionary<string, string> _responseHeaders = new Dictionary<string, string>();
		private Texture2D _texture;

		public WWW(string url)
		{
			_url = url;
			var worker = new Thread(Run) { IsBackground = true, Name = "WWW " + url };
			worker.Start();
		}

		private readonly string _url;

		public override bool keepWaiting { get { lock (_lock) { return !_isDone; } } }

		// Null when the request succeeded.
		public string error { get { lock (_lock) { return _error; } } }

		// Header names are upper-cased, as the engine gives them.
		public Dictionary<string, string> responseHeaders { get { lock (_lock) { return _responseHeaders; } } }

		// The downloaded PNG image; null when the data is no readable image.
		public Texture2D texture
		{
			get
			{
				lock (_lock)
				{
					// The texture is made once and then cached, so every read returns the same
					// instance; Unity's WWW makes a new Texture2D on each access.
					if (_texture == null)
					{
						var texture = new Texture2D(0, 0);
						if (texture.LoadImage(_bytes))
						{
							_texture = texture;
						}
					}
					return _texture;
				}
			}
		}

		public static string EscapeURL(string s)
		{
			return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
		}

		private void Run()
		{
			string error = null;
			var bytes = new byte[0];
			var headers = new Dictionary<string, string>();
			try
			{
				var request = WebRequest.Create(_url);
				WebResponse response;
				try
				{
					response = request.GetResponse();
				}
				catch (WebException e)
				{
					var failed = e.Response as HttpWebResponse;
					if (failed == null)
					{
						throw;
					}
					response = failed;
					error = (int)failed.StatusCode + " " + failed.StatusDescription;
				}
				using (response)
				{
					foreach (var name in response.Headers.AllKeys)
					{
						headers[name.ToUpperInvariant()] = response.Headers[name];
					}
					var http = response as HttpWebResponse;
					if (http != null)
					{
						headers["STATUS"] = "HTTP/" + http.ProtocolVersion + " " + (int)http.StatusCode + " " + http.StatusDescription;
					}
					using (var stream = response.GetResponseStream())
					using (var memory = new MemoryStream())
					{
						if (stream != null)
						{
							stream.CopyTo(memory);
						}
						bytes = memory.ToArray();
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			lock (_lock)
			{
				_error = error;
				_bytes = bytes;
				_responseHeaders = headers;
				_isDone = true;
			}
		}
	}
}
