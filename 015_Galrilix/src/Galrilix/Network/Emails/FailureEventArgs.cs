using System;

namespace Galrilix.Network.Emails {
	/// <summary>A class containing the information about an exception the POP3 encountered.</summary>
	public class FailureEventArgs : EventArgs {
		/// <summary>Initializes a new instance of the <see cref="FailureEventArgs" /> class.</summary>
		public FailureEventArgs() { }
		/// <summary>
		/// HasException is true whenever this constructor is used, even if e is null; the
		/// parameterless one leaves it false.
		/// </summary>
		public FailureEventArgs(Exception e) {
			this.Exception = e;
			this.HasException = true;
		}

		#region Properties and Fields

		/// <summary>Gets the exception the POP3 encountered.</summary>
		/// <value>the exception.</value>
		public Exception Exception { get; private set; }

		/// <summary>Gets a boolean indicating wheter an exception was encountered.</summary>
		/// <value>if an exception was given.</value>
		public bool HasException { get; private set; }

		#endregion
	}
}
