// Stand-in for the LumiSoft.Net SMTP client and its session log (no registry serves LumiSoft.Net). Only the
// members the project calls; the SMTP session is handed on to MailKit's SmtpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MailKit;
using MailKit.Security;

namespace LumiSoft.Net {
	public delegate void LogEventHandler(object sender, Log_EventArgs e);

	/// <summary>Lines of an SMTP session's log.</summary>
	public class Log_EventArgs : EventArgs {
		public Log_EventArgs(string logText) { LogText = logText; }
		public string LogText { get; private set; }
	}

	/// <summary>Progress of a message being sent, for the job it belongs to.</summary>
	public class PartOfMessage_EventArgs : EventArgs {
		public string JobID { get; set; }
	}

	/// <summary>
	/// The log of the running session: what the client sent ("C: ") and what the server answered ("S: "),
	/// raised as SessionLog events and kept as text.
	/// </summary>
	public class SocketLogger : IProtocolLogger {
		readonly StringBuilder text = new StringBuilder();
		readonly Action<string> written;

		public SocketLogger(Action<string> written) { this.written = written; }

		public IAuthenticationSecretDetector AuthenticationSecretDetector { get; set; }

		public override string ToString() { lock (text) return text.ToString(); }

		void Write(string prefix, byte[] buffer, int offset, int count) {
			string lines = prefix + Encoding.UTF8.GetString(buffer, offset, count).TrimEnd('\r', '\n').Replace("\r\n", "\r\n" + prefix) + "\r\n";
			lock (text) text.Append(lines);
			written?.Invoke(lines);
		}

		public void LogConnect(Uri uri) { var b = Encoding.UTF8.GetBytes("Connected to " + uri); Write("", b, 0, b.Length); }
		public void LogClient(byte[] buffer, int offset, int count) { Write("C: ", buffer, offset, count); }
		public void LogServer(byte[] buffer, int offset, int count) { Write("S: ", buffer, offset, count); }
		public void Dispose() { }
	}
}

namespace LumiSoft.Net.SMTP.Client {
	/// <summary>
	/// An SMTP session driven step by step: Connect, Ehlo, Authenticate, SetSender, AddRecipient, SendMessage,
	/// Disconnect. MailKit greets the server when it connects, so the connection is opened by Ehlo (which names this
	/// host) or by the first step that needs it.
	/// </summary>
	public class SmtpClientEx : IDisposable {
		MailKit.Net.Smtp.SmtpClient client;
		string host, sender;
		int port;
		bool ssl;
		readonly List<string> recipients = new List<string>();

		public SmtpClientEx() {
			SessionActiveLog = new SocketLogger(line => SessionLog?.Invoke(this, new Log_EventArgs(line)));
		}

		public event LogEventHandler SessionLog;
		public Action<object, PartOfMessage_EventArgs> ProgressHandler { get; set; }
		public SocketLogger SessionActiveLog { get; private set; }

		public void Connect(string host, int port, bool ssl) {
			Disconnect();
			this.host = host; this.port = port; this.ssl = ssl;
		}

		public void Ehlo(string hostName) {
			Open(hostName);
		}

		MailKit.Net.Smtp.SmtpClient Open(string hostName = null) {
			if (client != null) return client;
			if (host == null) throw new InvalidOperationException("Connect first.");
			client = new MailKit.Net.Smtp.SmtpClient(SessionActiveLog);
			if (!string.IsNullOrEmpty(hostName)) client.LocalDomain = hostName;
			client.Connect(host, port, ssl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
			return client;
		}

		public void Authenticate(string userName, string password) {
			Open().Authenticate(userName, password);
		}

		/// <summary>Names the sender (MAIL FROM); the size is the message's byte count.</summary>
		public void SetSender(string from, long messageSize) {
			Open();
			sender = from;
			recipients.Clear();
		}

		public void AddRecipient(string to) {
			recipients.Add(to);
		}

		/// <summary>Sends the message read from the stream's position to its end to the recipients added.</summary>
		public void SendMessage(Stream message) {
			var mime = MimeKit.MimeMessage.Load(message);
			var to = recipients.ConvertAll(r => MimeKit.MailboxAddress.Parse(r));
			Open().Send(mime, MimeKit.MailboxAddress.Parse(sender), to, default(System.Threading.CancellationToken), new Progress(this));
		}

		public void Disconnect() {
			if (client != null) {
				if (client.IsConnected) client.Disconnect(true);
				client.Dispose();
				client = null;
			}
			sender = null;
			recipients.Clear();
		}

		public void Dispose() { Disconnect(); }

		class Progress : ITransferProgress {
			readonly SmtpClientEx owner;
			public Progress(SmtpClientEx owner) { this.owner = owner; }
			public void Report(long bytesTransferred, long totalSize) { Report(bytesTransferred); }
			public void Report(long bytesTransferred) { owner.ProgressHandler?.Invoke(owner, new PartOfMessage_EventArgs()); }
		}
	}
}
