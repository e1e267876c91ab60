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

	/// <summary>
	/// The tag of a shared identity node: the identity it links to.
	/// </summary>
	public class IdentityLinkTag : NodeTag
	{
		public IdentityTag Identity { get; set; }
	}

	/// <summary>
	/// The tag of an identity group node: the identity it groups under and the group's named item.
	/// </summary>
	public class IdentityGroupTag : NodeTag
	{
		public IdentityTag Identity { get; set; }
		public ItemInfoTag Group { get; set; }
	}

	/// <summary>
	/// The tag of a node that shows a named item (the database manager's windows): the item.
	/// </summary>
	public class ItemInfoTag : NodeTag
	{
		public NamedItemInfo Info { get; set; }
	}

	/// <summary>
	/// The tag of a folder's backup-files node: the container (the folder's tag) whose path the node reads.
	/// </summary>
	public class ContainerTag : NodeTag
	{
		public FolderContainer Container { get; set; }
	}

	/// <summary>
	/// A container of files: the folder it is.
	/// </summary>
	public class FolderContainer
	{
		public FilePathTag Folder { get; set; }
	}

	/// <summary>
	/// The tag of a file's notes node.
	/// </summary>
	public class MessageTag : NodeTag
	{
		public TagNotification Notification { get; set; }
	}

	/// <summary>
	/// The tag of a folder's notes node.
	/// </summary>
	public class NoticeTag : NodeTag
	{
		public TagNotification Notification { get; set; }
	}

	/// <summary>
	/// The tag of a backup folder's notes node.
	/// </summary>
	public class AlertTag : NodeTag
	{
		public TagNotification Notification { get; set; }
	}
}
