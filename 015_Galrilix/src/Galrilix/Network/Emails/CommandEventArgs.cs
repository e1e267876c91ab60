using System;

namespace Galrilix.Network.Emails {
	/// <summary>
	/// Provides data about the execution of a command.
	/// </summary>
	public class CommandEventArgs : EventArgs {
		int _code = 0;
		int _threadId;
		int _attempts;
		double _elapsed;
		/// <summary>
		/// Held weakly so the event data does not keep the command alive; Command returns null once
		/// it is collected or if it was never set.
		/// </summary>
		WeakReference _originatingCommand = null;

		public CommandEventArgs() {
			// Records the thread that builds the event data; Code stays zero until set.
			_threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
		}

		public CommandEventArgs(int value) {
			_threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
		}

		/// <summary>
		/// The managed ID of the thread that is raising the event.
		/// </summary>
		public int ThreadId {
			get { return _threadId; }
			set { _threadId = value; }
		}

		/// <summary>
		/// The number of attempts made.
		/// </summary>
		public int Attempts {
			get { return _attempts; }
			set { _attempts = value; }
		}

		/// <summary>
		/// The code associated with the event.
		/// </summary>
		public int Code {
			get { return _code; }
			set { _code = value; }
		}

		/// <summary>
		/// The time that has elapsed.
		/// </summary>
		public double Elapsed {
			get { return _elapsed; }
			set { _elapsed = value; }
		}

		/// <summary>
		/// The command that raised the event.
		/// </summary>
		internal Command Command {
			get { return (_originatingCommand == null ? null : (_originatingCommand.Target as Command)); }
			set { _originatingCommand = new WeakReference(value); }
		}
	}
}
