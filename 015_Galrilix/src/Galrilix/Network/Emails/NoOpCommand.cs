/*
 * Builds empty text, so nothing outgoing is logged, yet Execute still sends and checks.
 */
namespace Galrilix.Network.Emails {
	internal class NoOpCommand : PopResponseCommand {
		public NoOpCommand(MailConnection connection) : base(connection) { }
		protected override string BuildCommand(object argument) => string.Empty;
	}
}
