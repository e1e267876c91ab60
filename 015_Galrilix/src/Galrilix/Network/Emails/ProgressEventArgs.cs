using System;

namespace Galrilix.Network.Emails {
	/// <summary>Event data about the progress of a download.</summary>
	public class ProgressEventArgs : EventArgs {
		/// <summary>
		/// ThreadId records the managed thread that created these event data.
		/// </summary>
		public ProgressEventArgs() { ThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId; }
		public ProgressEventArgs(int count) { ThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId; }
		public int ThreadId { get; set; }
		public int Total { get; set; }

		/// <summary>Gets the index of the current item.</summary>
		/// <value>the index.</value>
		int index = 0;
		public int Index { get { return (index); } set { index = value; } }

		/// <summary>Gets the download progress fraction.</summary>
		/// <value>the progress.</value>
		public double Fraction { get; set; }

		/// <summary>
		/// Held weakly; returns null if never set or already collected.
		/// </summary>
		internal PopResponseCommand Command {
			get { return (command == null ? null : command.Target as PopResponseCommand); }
			set { command = new WeakReference(value); }
		}
		WeakReference command = null;
	}
}
