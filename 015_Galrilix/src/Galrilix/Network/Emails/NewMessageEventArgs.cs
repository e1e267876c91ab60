using System;
using System.Net.Mail;

namespace Galrilix.Network.Emails {
	public class NewMessageEventArgs : EventArgs {
		/// <summary>Initializes a new instance of the <see cref="NewMessageEventArgs" /> class.</summary>
		/// <param name="message">the message.</param>
		public NewMessageEventArgs(PopMessage message) {
			this.Message = message;
			// ThreadId records the thread that created these event data.
			this.ThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;

		}
		public PopMessage Message { get; private set; }
		public int ThreadId { get; set; }

		/// <summary>
		/// Folder is "Inbox" unless set.
		/// </summary>
		string folder = "Inbox";
		public string Folder { get { return (folder); } set { folder = value; } }

	}
}
