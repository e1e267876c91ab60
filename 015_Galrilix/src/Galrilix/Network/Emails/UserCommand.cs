using System.Runtime.Remoting.Messaging;

namespace Galrilix.Network.Emails {
	/// <summary>Email user login command.</summary>
	internal class UserCommand : PopResponseCommand {
		/// <param name="connection">the owning connection.</param>
		public UserCommand(MailConnection connection) : base(connection) { }
		/// <summary>
		/// A non-string argument becomes null through "as" instead of throwing.
		/// </summary>
		protected override string BuildCommand(object argument) => Client.User(argument as string);
	}
}
