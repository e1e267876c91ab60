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

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// A site entity (a security domain) reports its state as a security item: its id and whether it is enabled.
	/// </summary>
	public abstract partial class SiteEntityBase : SecurityItemState
	{
		string SecurityItemState.SecurityId { get { return Id; } }
		bool SecurityItemState.IsActive { get { return IsEnabled; } }
	}

	/// <summary>
	/// A domain record (an access token's area in a domain) offered for selection: its security item is the
	/// domain it lies in, the security item node the shell finds it under (our reading).
	/// </summary>
	public partial class DomainRecord : SecurityDomainRecord
	{
		string SecurityDomainRecord.SecurityId { get { return DomainId; } }
		string SecurityDomainRecord.DomainId { get { return DomainId; } }
	}

	/// <summary>
	/// An account's area offered for selection: its security item is the domain it lies in, the security item
	/// node the shell finds it under (our reading).
	/// </summary>
	public partial class AccountRecord : AccountDomainRecord
	{
		string AccountDomainRecord.SecurityId { get { return DomainId; } }
		string AccountDomainRecord.AccountId { get { return AccountId; } }
	}
}
