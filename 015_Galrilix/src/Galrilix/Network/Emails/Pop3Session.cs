using System.Linq;

namespace Galrilix.Network.Emails {
	/// <summary>The POP3 commands of a mail connection.</summary>
	internal class Pop3Session : System.IDisposable {
		private MailConnection connection;

		/// <summary>Gets the <see cref="MailConnection" /> that owns this <see cref="Pop3Session" />.</summary>
		/// <value>the <see cref="MailConnection" /> that owns this <see cref="Pop3Session" />.</value>
		internal MailConnection Client { get { return (connection); } }

		/// <summary>Gets if the <see cref="MailConnection" /> has been connected.</summary>
		/// <value>if the <see cref="MailConnection" /> is connected.</value>
		public bool IsConnected { get { return (connection != null && connection.IsConnected); } }

		private MailClient mailClient;
		public bool IsDisposed { get; set; }

		internal NoOpCommand NoOp { get; private set; }
		internal UserCommand User { get; private set; }
		internal PassCommand UserLogin { get; private set; }
		internal StatCommand Stat { get; private set; }
		internal TopCommand Top { get; private set; }
		internal DeleteCommand Delete { get; private set; }
		internal ListCommand List { get; private set; }
		internal IndexCommand Uidl { get; private set; }
		internal DeleteCommand2 Quit { get; private set; }

		/// <summary>Initializes a new instance of the <see cref="Pop3Session" /> class.</summary>
		/// <param name="mailClient">the mail client that receives the log.</param>
		/// <param name="connection">the <see cref="MailConnection" /> that owns this <see cref="Pop3Session" />.</param>
		public Pop3Session(MailClient mailClient, MailConnection connection) {
			// All commands below share this one connection.
			this.IsDisposed = false;
			this.mailClient = mailClient;
			this.connection = connection;
			NoOp = new NoOpCommand(this.connection);
			User = new UserCommand(this.connection);
			UserLogin = new PassCommand(this.connection);
			Stat = new StatCommand(this.connection);
			Top = new TopCommand(this.connection);
			Delete = new DeleteCommand(this.connection);
			List = new ListCommand(this.connection);
			Uidl = new IndexCommand(this.connection);
			Quit = new DeleteCommand2(this.connection);
			// Forwards every command's traffic to the mail client's log, with IsResponse false for
			// sent lines and true for replies. The handlers stay attached for the session's
			// lifetime.
			new PopCommand[] { NoOp, User, UserLogin, Stat, Top, Delete, List, Uidl, Quit }
				.ToList().ForEach(pc => pc.ResponseReceived += (sender, e) => this.mailClient.RaiseLog(e.Text, e.IsResponse));
		}

		#region IDisposable Members

		/// <summary>Releases all resources used by this <see cref="Pop3Session" />.</summary>
		public void Dispose() {
			// The session holds no resources of its own to release.
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>Releases all resources used by this <see cref="Pop3Session" />.</summary>
		/// <param name="disposing">
		/// <see langword="true" /> to release both managed and unmanaged resources;
		/// <see langword="false" /> to release only unmanaged resources.
		/// </param>
		protected virtual void Dispose(bool disposing) { if (disposing) { } }
		#endregion
	}
}
