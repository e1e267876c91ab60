using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;

namespace Galrilix.Network.Emails {
	/// <summary>
	/// The connection of a <see cref="MailClient" /> to its POP3 server: one TCP stream (SSL when the client
	/// asks for it) carrying CRLF lines. The formatting methods (User, List, Retrieve ...) build the next
	/// command line and return it for the log; <see cref="SendCommand" /> writes it and reads the reply.
	/// </summary>
	internal class MailConnection : IDisposable {
		private TcpClient tcp;
		private Stream stream;
		private byte[] buffer = new byte[8192];
		private int start, end;
		private string request = string.Empty;
		private bool retrieving;
		private int? progressKey;

		/// <summary>Receives the download progress of a retrieved message (Total: its number, Index: bytes so far).</summary>
		public Action<ProgressEventArgs> ProgressHandler = null;

		/// <summary>Connects to the client's host and port; throws a SocketException when nothing listens there.</summary>
		public MailConnection(MailClient client) {
			tcp = new TcpClient(client.Host, client.Port);
			stream = tcp.GetStream();
			if (client.UseSecure) {
				var ssl = new SslStream(stream);
				ssl.AuthenticateAsClient(client.Host);
				stream = ssl;
			}
		}

		public bool IsConnected { get { return tcp != null && tcp.Connected; } }

		public string User(string name) { return Format("USER " + name); }
		public string Pass(string password) { return Format("PASS " + password); }
		public string Stat() { return Format("STAT"); }
		/// <summary>LIST for every message (-1) or for one.</summary>
		public string List(int number) { return Format(number == -1 ? "LIST" : "LIST " + number); }
		/// <summary>UIDL for every message (-1) or for one.</summary>
		public string Uidl(int number) { return Format(number == -1 ? "UIDL" : "UIDL " + number); }
		public string Retrieve(int number) { retrieving = true; return Format("RETR " + number); }
		public string Delete(int number) { return Format("DELE " + number); }
		public string Quit() { return Format("QUIT"); }

		private string Format(string line) {
			request = line;
			return line;
		}

		/// <summary>
		/// Writes the command line built last (none for the greeting, which is only read) and returns the
		/// status line with its CRLF. The argument is the command's; a retrieve reports its progress under it.
		/// </summary>
		public string SendCommand(object argument) {
			progressKey = retrieving ? argument as int? : null;
			retrieving = false;
			if (request.Length > 0) {
				var bytes = Encoding.UTF8.GetBytes(request + "\r\n");
				request = string.Empty;
				stream.Write(bytes, 0, bytes.Length);
				stream.Flush();
			}
			return ReadLine();
		}

		/// <summary>Reads one line, CRLF included.</summary>
		public string ReadLine() {
			int count;
			return ReadLine(out count);
		}

		private string ReadLine(out int count) {
			using (var line = new MemoryStream()) {
				while (true) {
					if (start == end) {
						start = 0;
						end = stream.Read(buffer, 0, buffer.Length);
						if (end == 0) throw new IOException("The server closed the connection.");
					}
					byte b = buffer[start++];
					line.WriteByte(b);
					if (b == '\n') {
						count = (int)line.Length;
						return line.ToArray().GetString(count);
					}
				}
			}
		}

		/// <summary>
		/// Reads the lines of a multi-line reply up to and with its terminating "." line; a leading dot
		/// doubled by the server is taken off.
		/// </summary>
		public string ReadMultiline() {
			var text = new StringBuilder();
			int received = 0, count;
			while (true) {
				var line = ReadLine(out count);
				received += count;
				if (line.TrimEnd('\r', '\n') == ".") {
					text.Append(line);
					return text.ToString();
				}
				text.Append(line.StartsWith(".") ? line.Substring(1) : line);
				if (progressKey.HasValue && ProgressHandler != null)
					ProgressHandler(new ProgressEventArgs { Total = progressKey.Value, Index = received });
			}
		}

		public void Dispose() {
			if (stream != null) stream.Dispose();
			if (tcp != null) tcp.Close();
			stream = null;
			tcp = null;
		}
	}
}
