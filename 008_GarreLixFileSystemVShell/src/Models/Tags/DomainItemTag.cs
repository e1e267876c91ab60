using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models.Interfaces;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The tag of a security domain node under a security item (kind SecurityDomain): an access token's area in
	/// the item's domain (DomainRecord), with its security item and domain as the record gives them when it is
	/// offered for selection (SecurityDomainRecord). Titled with its domain's id, the value the token's
	/// synchronization takes back from the selection dialog (our choice).
	/// </summary>
	public class DomainItemTag : NodeTag, DomainItemRecord
	{
		public DomainItemTag(DomainRecord area)
			: base(area, area.DomainId)
		{
		}

		public string SecurityId { get { return ((SecurityDomainRecord)Source).SecurityId; } }

		public string DomainId { get { return ((SecurityDomainRecord)Source).DomainId; } }
	}
}
