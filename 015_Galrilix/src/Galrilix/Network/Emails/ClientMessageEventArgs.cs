using System;

namespace Galrilix.Network.Emails {
	/// <summary>
	/// Provides data for operations that concern an <see cref="EmailMessage"/> object.
	/// </summary>
	public class ClientMessageEventArgs : EventArgs {
		/// <summary>
		/// Initialises the event arguments.
		/// </summary>
		/// <param name="client">The action related to the event.</param>
		/// <param name="message">The message related to the event.</param>
		public ClientMessageEventArgs(MessageAction client, EmailMessage message) {
			// Neither argument is checked, so Message may be null.
			this.Message = message;
			this.Client = client;
			// Records the thread that constructs the arguments, taken as the raising thread; it
			// remains settable.
			this.ThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
		}

		/// <summary>
		/// The message associated with the event.
		/// </summary>
		public EmailMessage Message { get; private set; }

		/// <summary>
		/// The action associated with the event.
		/// </summary>
		public MessageAction Client { get; private set; }

		/// <summary>
		/// The ID of the thread on which the event was raised.
		/// </summary>
		public int ThreadId { get; set; }
	}
}
