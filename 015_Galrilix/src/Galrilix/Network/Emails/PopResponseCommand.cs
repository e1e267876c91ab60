using System;
using System.Linq;
using System.Collections.Generic;

namespace Galrilix.Network.Emails {
	/// <summary>Base class of the POP3 commands that read a server response.</summary>
	internal abstract class PopResponseCommand : PopCommand {
		#region Constructor, Properties and Fields

		/// <summary>The connection to which it belongs.</summary>
		private MailConnection client;

		protected MailConnection Client { get { return client; } private set { client = value; } }

		public event EventHandler<ResponseEventArgs> ResponseReceived;

		/// <summary>
		/// Blank text is dropped, so an empty command line or reply makes no log entry.
		/// </summary>
		protected void RaiseResponse(string text, bool isResponse) {
			if (string.IsNullOrWhiteSpace(text)) return;
			// Copied to a local so a handler removed between the check and the call cannot cause a
			// null invocation.
			var handler = ResponseReceived;
			if (handler != null) {
				handler(this, new ResponseEventArgs(text, isResponse));
			}
		}

		#endregion


		#region Method Instances

		/// <summary>Determines if this command returns more than just the ok or error response.</summary>
		public virtual bool IsMultiline { get { return false; } }

		// The listed message entries.
		public SortedDictionary<int, MessageListEntry> Entries = null;

		// Actions Properties
		public Action<PopMessage> MessageCallback = null;

		/// <summary>Initializes a new instance of the <see cref="PopResponseCommand" /> class.</summary>
		/// <param name="connection">the <see cref="MailConnection" /> that owns this <see cref="PopResponseCommand" />.</param>
		public PopResponseCommand(MailConnection connection) {
			this.Client = connection;
		}

		public object LastArgument { get; private set; }
		protected string Response { get; private set; }
		protected string Body { get; private set; }
		/// <summary>
		/// Only the first argument is used; with no arguments the command receives null.
		/// </summary>
		public void Execute(params object[] args) {
			Execute(args.FirstOrDefault());
		}

		/// <summary>Executes the <see cref="PopResponseCommand" /> with the specified argument.</summary>
		/// <param name="argument">the argument.</param>
		/// <exception cref="MailOperationException">if the server response is an error.</exception>
		private void Execute(object argument) {
			LastArgument = argument;
			// The outgoing line is logged before the reply, so the log keeps send and receive
			// order.
			RaiseResponse(BuildCommand(argument), false);
			Response = Client.SendCommand(LastArgument);
			RaiseResponse(Response, true);
			// Errors are checked before any body is read, so a -ERR reply never starts a multiline
			// read.
			ThrowIfError();
			if (IsMultiline) {
				// The body is everything after the status line, e.g. "+OK 2 messages\r\n1 120\r\n"
				// gives "1 120\r\n". With no line feed, IndexOf gives -1 and the whole reply
				// becomes the body.
				var lineEnd = Response.IndexOf('\n');
				Body = Response.Substring(lineEnd + 1);
				// If the terminating "\r\n.\r\n" is not in the first read, the rest is read from
				// the connection and appended.
				if (Response.IndexOf("\r\n.\r\n") == -1) Body += Client.ReadMultiline();
			}
			ParseResponse();
		}
		/// <summary>The command that starts the step.</summary>
		/// <param name="argument">the argument for the command.</param>
		/// <returns>the command to exceute.</returns>
		protected abstract string BuildCommand(object argument);

		/// <summary>Handles the data of the response.</summary>
		protected virtual void ParseResponse() { }

		/// <summary>Handles the server response.</summary>
		/// <exception cref="MailOperationException">if the server response is an error.</exception>
		private void ThrowIfError() {
			// The text after "-ERR" becomes the message, e.g. "-ERR no such message" gives "no
			// such message".
			if (Response.StartsWith("-ERR")) {
				throw new MailOperationException(new string(Response.Skip(4).ToArray()).Trim());
			}
		}

		#endregion
	}
}
