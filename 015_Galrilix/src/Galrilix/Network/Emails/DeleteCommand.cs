namespace Galrilix.Network.Emails {
	/// <summary>A class containing the information to DELE emails.</summary>
	internal class DeleteCommand : PopResponseCommand {
		/// <summary>Initializes a new instance of the <see cref="DeleteCommand" /> class.</summary>
		/// <param name="connection">the owning connection.</param>
		public DeleteCommand(MailConnection connection) : base(connection) { }
		/// <summary>
		/// A null or non-int argument throws on the cast.
		/// </summary>
		protected override string BuildCommand(object argument) => Client.Delete((int)argument);
	}
}
