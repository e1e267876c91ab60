using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models.Interfaces;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The tag of a security item node (kind SecurityItem): a security domain of a store as the data providers
	/// keep it (Domain), titled with its name; its SecurityId is the domain's id.
	/// </summary>
	public class SecurityItemTag : NodeTag, SecurityItemRecord
	{
		public SecurityItemTag(Domain domain)
			: base(domain, domain.Name)
		{
		}

		public string SecurityId { get { return ((Domain)Source).Id; } }
	}
}
