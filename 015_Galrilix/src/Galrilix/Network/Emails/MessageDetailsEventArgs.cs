using System;

namespace Galrilix.Network.Emails {
	/// <summary>
	/// Provides details of a single email message.
	/// </summary>
	public class MessageDetailsEventArgs : EventArgs {
		/// <summary>
		/// Folder is "Inbox" until a caller sets another name.
		/// </summary>
		private string _folder = "Inbox";

		public MessageDetailsEventArgs() {
			// ThreadId starts as the constructing thread's managed ID; the setter can replace it.
			this.ThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
		}

		/// <summary>
		/// The message number.
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// The unique ID of the message.
		/// </summary>
		public string UniqueId { get; set; }

		/// <summary>
		/// The text of the message.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// The ID of the thread on which the event was raised.
		/// </summary>
		public int ThreadId { get; set; }

		/// <summary>
		/// The folder in which this message was stored on the POP3 server.
		/// </summary>
		public string Folder {
			get { return _folder; }
			set { _folder = value; }
		}
	}
}
