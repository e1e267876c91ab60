using System;
using Extra.Mail;

namespace Galrilix.Network.Emails {
	/// <summary>Event data about a message of an account.</summary>
	public class AccountMessageEventArgs : EventArgs {

		/// <summary>
		/// Initializes a new instance of the <see cref="AccountMessageEventArgs" /> class.
		/// </summary>
		/// <param name="account">the account.</param>
		/// <param name="message">the message.</param>
		public AccountMessageEventArgs(MailOperation account, PopMessage message) {
			this.Message = message;
			this.Account = account;
			// ThreadId records the managed thread that created these event data, not the thread
			// that handles them.
			this.ThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
		}

		/// <summary>Gets the message.</summary>
		/// <value>the message.</value>
		public PopMessage Message { get; private set; }

		/// <summary>Gets the account.</summary>
		/// <value>the account.</value>
		public MailOperation Account { get; private set; }
		public int ThreadId { get; set; }
	}
}
