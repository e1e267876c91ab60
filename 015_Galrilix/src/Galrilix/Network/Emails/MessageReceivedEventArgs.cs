/*
 * Event data for a received EmailMessage that records the managed thread ID at construction;
 * Folder defaults to "Inbox" and, like ThreadId, can be reassigned.
 */
using System;

namespace Galrilix.Network.Emails {
	public class MessageReceivedEventArgs : EventArgs {
		private string _folder = "Inbox";

		public MessageReceivedEventArgs(EmailMessage message) {
			this.Message = message;
			this.ThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
		}

		public EmailMessage Message { get; private set; }
		public int ThreadId { get; set; }

		public string Folder {
			get { return _folder; }
			set { _folder = value; }
		}
	}
}
