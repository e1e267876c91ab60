namespace Galrilix.Network.Emails {
	/// <summary>Where an operation on a message applies.</summary>
	public enum FolderScope {
		All,
		Server,
		Local,
		CurrentFolder,
		Drafts,
		Inbox,
	}
}
