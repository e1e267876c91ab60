using GarreLix.FileSystem.VShell;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The tag of an identity node (a security domain, Backup_File_Info): its source (the domain), whether it is
	/// open (a closed identity shows locked) and whether it is read-only.
	/// </summary>
	public class IdentityTag : NodeTag
	{
		public IdentityTag()
		{
		}

		public IdentityTag(object source, string title)
			: base(source, title)
		{
		}

		public bool IsOpen { get; set; }

		public bool IsReadOnly { get; set; }
	}
}
