// A stand-in for the game's problem report server (Constants.ProblemReportServerUrl), which is not part of this
// project: an HTTP proxy on 127.0.0.1 only, for a game started with http_proxy=http://127.0.0.1:PORT. A request
// for the report server's host is a report (type, e-mail and message in its query): it is printed and answered
// 200, as a server that took it. Every other host is answered 404 and a CONNECT (https) is refused with 403;
// nothing is forwarded, the stand-in connects nowhere.
//
//     dotnet run --project stubs/ReportServer -- PORT
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Planet.Enums;

namespace ReportServer {
	public static class Program {
		static readonly Uri s_ReportServer = new Uri (Constants.ProblemReportServerUrl);

		public static int Main (string[] args)
		{
			int port;
			if (args.Length != 1 || !int.TryParse (args[0], out port)) {
				Console.Error.WriteLine ("usage: ReportServer PORT");
				return 2;
			}
			var listener = new TcpListener (IPAddress.Loopback, port);
			listener.Start ();
			Console.WriteLine ("Report server listening on 127.0.0.1:{0} for {1}", port, s_ReportServer.Host);
			while (true) {
				TcpClient client = listener.AcceptTcpClient ();
				new Thread (() => Serve (client)) { IsBackground = true, Name = "Request" }.Start ();
			}
		}

		// One request a connection: its line and headers (and a body, read and dropped), then the answer.
		static void Serve (TcpClient client)
		{
			try {
				using (client)
				using (NetworkStream stream = client.GetStream ()) {
					string line = ReadLine (stream);
					if (string.IsNullOrEmpty (line))
						return;
					int length = 0;
					for (string header; !string.IsNullOrEmpty (header = ReadLine (stream));)
						if (header.StartsWith ("Content-Length:", StringComparison.OrdinalIgnoreCase))
							int.TryParse (header.Substring (15).Trim (), out length);
					for (int i = 0; i < length && stream.ReadByte () >= 0; i++) {
					}
					Answer (stream, line);
				}
			} catch (IOException) {
			}
		}

		static void Answer (Stream stream, string line)
		{
			string[] parts = line.Split (' ');
			Uri uri;
			if (parts.Length != 3 || parts[0] == "CONNECT" || !Uri.TryCreate (parts[1], UriKind.Absolute, out uri)) {
				Console.WriteLine ("403 {0}", line);
				Write (stream, "403 Forbidden", "only http requests are taken");
			} else if (uri.Host == s_ReportServer.Host && uri.AbsolutePath == s_ReportServer.AbsolutePath) {
				Console.WriteLine ("Problem report: type={0} email={1} message={2}",
					Query (uri, "type"), Query (uri, "email"), Query (uri, "message"));
				Write (stream, "200 OK", "report taken");
			} else {
				Console.WriteLine ("404 {0}", line);
				Write (stream, "404 Not Found", "not here");
			}
		}

		static string Query (Uri uri, string name)
		{
			foreach (string pair in uri.Query.TrimStart ('?').Split ('&')) {
				int equals = pair.IndexOf ('=');
				if (equals >= 0 && pair.Substring (0, equals) == name)
					return Uri.UnescapeDataString (pair.Substring (equals + 1).Replace ('+', ' '));
			}
			return string.Empty;
		}

		static void Write (Stream stream, string status, string body)
		{
			byte[] bytes = Encoding.ASCII.GetBytes (string.Format (
				"HTTP/1.1 {0}\r\nContent-Type: text/plain\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n{2}",
				status, body.Length, body));
			stream.Write (bytes, 0, bytes.Length);
		}

		static string ReadLine (Stream stream)
		{
			var line = new StringBuilder ();
			for (int b; (b = stream.ReadByte ()) >= 0 && b != '\n';)
				if (b != '\r')
					line.Append ((char)b);
			return line.ToString ();
		}
	}
}
