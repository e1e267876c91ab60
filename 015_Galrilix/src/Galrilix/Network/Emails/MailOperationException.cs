using System;

namespace Galrilix.Network.Emails {
	/// <summary>A failed, refused or cancelled mail operation.</summary>
	public class MailOperationException : Exception {
		public MailOperationException() { }
		public MailOperationException(string message) : base(message) { }
		/// <summary>The operation was refused because the same one is still running.</summary>
		public bool OperationInProgress { get; set; }
		public bool Cancelled { get; set; }
	}
}
