using System;
using System.Collections.Generic;
using System.Linq;

namespace Galrilix.Network.Emails {
	/// <summary>
	/// Base for one POP3 command: builds the request text, reports both sides through
	/// ResponseReceived, rejects -ERR replies and gathers the body of multi-line replies.
	/// </summary>
	internal abstract class Command : ICommand {
		public event EventHandler<ResponseEventArgs> ResponseReceived;
		protected Pop3Connection Session { get; private set; }
		protected abstract string GetRequest(object parameter);
		public virtual bool IsMultiline { get { return false; } }
		public SortedDictionary<int, ListEntry> Messages = null;
		public Action<EmailMessage> OnMessage = null;

		public Command(Pop3Connection session) {
			this.Session = session;
		}

		/// <summary>
		/// The command parameter.
		/// </summary>
		public object Argument { get; private set; }

		/// <summary>
		/// The command output - which includes -ERR or +OK and potentially subsequent lines.
		/// </summary>
		protected string Response { get; private set; }

		/// <summary>
		/// The subsequent lines, if any, in a multi-line response.
		/// </summary>
		protected string Body { get; private set; }

		/// <summary>
		/// Raises <see cref="ResponseReceived"/> for a non-blank text.
		/// </summary>
		/// <param name="text">The text that was sent or received.</param>
		/// <param name="fromServer">True if the text came from the server.</param>
		protected void RaiseResponse(string text, bool fromServer) {
			if(string.IsNullOrWhiteSpace(text))
				return;

			// Copying the handler to a local keeps an unsubscribe between the check and the call
			// from leaving a null delegate.
			var handler = ResponseReceived;
			if(handler != null)
				handler(this, new ResponseEventArgs(text, fromServer));
		}

		/// <summary>
		/// Executes the command on the server.
		/// </summary>
		/// <param name="parameters">The command arguments; only the first one is used.</param>
		public void Execute(params object[] parameters) {
			// With no arguments FirstOrDefault yields null, which then becomes Argument.
			Execute(parameters.FirstOrDefault());
		}

		private void Execute(object parameter) {
			this.Argument = parameter;
			RaiseResponse(GetRequest(parameter), false);

			this.Response = this.Session.SendCommand(Argument);
			RaiseResponse(Response, true);

			// An -ERR reply throws here, so Body and ProcessResponse are never reached for it.
			ParseResponse();

			if(this.IsMultiline) {
				int firstNewlineIndex = Response.IndexOf('\n');

				// Strip off the first line, since we don't need it.
				this.Body = Response.Substring(firstNewlineIndex + 1);

				// When the terminating dot line is not yet in the reply, one more line is read
				// from the session.
				if(Response.IndexOf("\r\n.\r\n") == -1)
					this.Body += this.Session.ReadLine();
			}

			ProcessResponse();
		}

		protected virtual void ProcessResponse() {
		}

		private void ParseResponse() {
			if(Response.StartsWith("-ERR")) {
				// Skip(4) drops the marker: "-ERR no such message" gives the message "no such
				// message".
				throw new Pop3Exception(new string(Response.Skip(4).ToArray()).Trim());
			}
		}
	}
}
