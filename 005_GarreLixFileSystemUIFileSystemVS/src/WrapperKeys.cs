namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The keys these views file their wrappers under in their item caches (AddItems, and the
	// matchers they hand to Where): the record's key, under the name the view reads it by, kept by the
	// wrapper so that it holds when the record is let go.

	public partial class FileChangeRecord
	{
		/// <summary>The application record's FileID (its Label), as the wrapper last took it.</summary>
		public string Label { get { return cachedFileId; } }
	}

	public partial class ListItem
	{
		/// <summary>The audio record's FileID (its Label), as the wrapper last took it.</summary>
		public string Label { get { return fileIdKey; } }
	}

	public partial class FileItem6
	{
		/// <summary>The record's Name2 (its ApplicationID), the first half of the "Name2:Label" key.</summary>
		public string Name2 { get { return ApplicationId; } }
	}

	public partial class ChangeItem
	{
		/// <summary>The video stream record's FileID.</summary>
		public string __390303800 { get { return Entry == null ? null : Entry.__390303800; } }
	}
}
