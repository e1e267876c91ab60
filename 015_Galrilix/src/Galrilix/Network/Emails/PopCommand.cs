using System;

namespace Galrilix.Network.Emails {
	/// <summary>A POP3 command of a <see cref="Pop3Session" />.</summary>
	internal interface PopCommand {
		event EventHandler<ResponseEventArgs> ResponseReceived;
		void Execute(params object[] args);
		bool IsMultiline { get; }
	}

	/// <summary>A line of a command's traffic: sent (IsResponse false) or received from the server.</summary>
	internal class ResponseEventArgs : EventArgs {
		public ResponseEventArgs(string text, bool isResponse) {
			Text = text;
			IsResponse = isResponse;
		}
		public string Text { get; private set; }
		public bool IsResponse { get; private set; }
	}
}
