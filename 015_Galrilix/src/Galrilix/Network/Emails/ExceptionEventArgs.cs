/*
 * Event data with an optional exception; IsFaulted becomes true only through the exception
 * constructor.
 */
using System;

namespace Galrilix.Network.Emails {
	public class ExceptionEventArgs : EventArgs {
		public ExceptionEventArgs() {
		}

		public ExceptionEventArgs(Exception exception) {
			this.Exception = exception;
			this.IsFaulted = true;
		}

		public Exception Exception { get; private set; }
		public bool IsFaulted { get; private set; }
	}
}
