using System;
using System.IO;

namespace Galrilix.Network.Emails {
	/// <summary>PASS: sends the password.</summary>
	internal class PassCommand : PopResponseCommand {
		public PassCommand(MailConnection connection) : base(connection) { }
		protected override string BuildCommand(object argument) => Client.Pass(argument as string);
	}

	/// <summary>STAT: the message count and the maildrop size.</summary>
	internal class StatCommand : PopResponseCommand {
		int count;
		int size;
		public StatCommand(MailConnection connection) : base(connection) { }
		public int Count { get { return count; } }
		public int Size { get { return size; } }
		protected override string BuildCommand(object argument) => Client.Stat();
		protected override void ParseResponse() {
			// "+OK 2 320" gives Count 2 and Size 320.
			string[] parts = Response.Trim().Split();
			if (parts.Length != 3 || !int.TryParse(parts[1], out count) || !int.TryParse(parts[2], out size))
				throw new MailOperationException("Unknown STAT response from server.");
		}
	}

	/// <summary>UIDL: the unique id of every message (-1), written into the shared Entries.</summary>
	internal class IndexCommand : PopResponseCommand {
		bool multiline;
		public IndexCommand(MailConnection connection) : base(connection) { }
		public override bool IsMultiline { get { return multiline; } }
		protected override string BuildCommand(object argument) {
			multiline = (int)argument == -1;
			return Client.Uidl((int)argument);
		}
		protected override void ParseResponse() {
			if (!multiline) return;
			var reader = new StringReader(Body);
			var line = reader.ReadLine();
			// Stops at the first line without an inner space, such as the "." terminator.
			while (line != null && line.Trim().IndexOf(' ') != -1) {
				var parts = line.Split();
				int key;
				if (int.TryParse(parts[0], out key)) {
					MessageListEntry entry;
					if (!Entries.TryGetValue(key, out entry)) {
						entry = new MessageListEntry();
						Entries.Add(key, entry);
					}
					entry.Index = key;
					entry.Uid = parts[1].Trim();
				}
				line = reader.ReadLine();
			}
		}
	}

	/// <summary>RETR: downloads a whole message, parses its headers and hands it to MessageCallback.</summary>
	internal class TopCommand : PopResponseCommand {
		public TopCommand(MailConnection connection) : base(connection) { }
		public override bool IsMultiline { get { return true; } }
		public PopMessage Message { get; private set; }
		/// <summary>The message as the server holds it, without the terminating "." line.</summary>
		public string RawText { get; private set; }
		protected override string BuildCommand(object argument) => Client.Retrieve((int)argument);
		protected override void ParseResponse() {
			RawText = Body.EndsWith(".\r\n") ? Body.Substring(0, Body.Length - 3) : Body;
			Message = MailClient.ParseMessage(RawText);
			Message.Command = this;
			if (MessageCallback != null) MessageCallback(Message);
		}
	}

	/// <summary>QUIT: ends the session; the server then removes the messages marked by DELE.</summary>
	internal class DeleteCommand2 : PopResponseCommand {
		public DeleteCommand2(MailConnection connection) : base(connection) { }
		protected override string BuildCommand(object argument) => Client.Quit();
	}
}
