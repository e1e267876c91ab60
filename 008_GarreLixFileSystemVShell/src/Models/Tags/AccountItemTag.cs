using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models.Interfaces;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The tag of an account domain node under a security item (kind AccountDomain): an account's area in the
	/// item's domain (AccountRecord), with its security item and account as the record gives them when it is
	/// offered for selection (AccountDomainRecord). Titled with its domain's id, the value the account's
	/// synchronization takes back from the selection dialog (our choice).
	/// </summary>
	public class AccountItemTag : NodeTag, AccountItemRecord
	{
		public AccountItemTag(AccountRecord area)
			: base(area, area.DomainId)
		{
		}

		public string SecurityId { get { return ((AccountDomainRecord)Source).SecurityId; } }

		public string AccountId { get { return ((AccountDomainRecord)Source).AccountId; } }
	}
}
