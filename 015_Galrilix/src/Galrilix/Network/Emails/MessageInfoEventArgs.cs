using System;

namespace Galrilix.Network.Emails {
	/// <summary>Event data about a message that was read.</summary>
	public class MessageInfoEventArgs : EventArgs {
		/// <summary>Initializes a new instance of the <see cref="MessageInfoEventArgs" /> class.</summary>
		public MessageInfoEventArgs() { ThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId; }
		#region Properties and Fields

		/// <summary>Gets the index of the message.</summary>
		/// <value>the index.</value>
		public int Index { get; set; }

		/// <summary>Gets the unique id of the message.</summary>
		/// <value>the unique id.</value>
		public string Uid { get; set; }

		/// <summary>Gets the subject that was read.</summary>
		/// <value>the subject.</value>
		public string Subject { get; set; }

		/// <summary>
		/// ThreadId records the thread that created these event data.
		/// </summary>
		public int ThreadId { get; set; }

		/// <summary>
		/// Folder is "Inbox" unless set, so handlers always get a name.
		/// </summary>
		string folder = "Inbox";
		public string Folder { get { return (folder); } set { folder = value; } }

		#endregion
	}
}
