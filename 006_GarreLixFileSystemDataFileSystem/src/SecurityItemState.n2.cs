namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// A security item's state as the data providers report a change of it (the shell locks the item's node
	/// while it is not active).
	/// </summary>
	public interface SecurityItemState
	{
		string SecurityId { get; }
		bool IsActive { get; }
	}

	/// <summary>
	/// A security domain offered for selection: its security item and its domain.
	/// </summary>
	public interface SecurityDomainRecord
	{
		string SecurityId { get; }
		string DomainId { get; }
	}

	/// <summary>
	/// An account domain offered for selection: its security item and its account.
	/// </summary>
	public interface AccountDomainRecord
	{
		string SecurityId { get; }
		string AccountId { get; }
	}
}
