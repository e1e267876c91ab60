using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The values the list models of the file list views (FileListModel3, VShellFileList, FileListView5) sort
	// their items by, under the hidden names of their records' columns, and FileListModel3's hooks for an item
	// entering one of its views and leaving its list (as ItemHooks.cs gives them for the other items). Each
	// points at the item's own value of that column.

	public partial class FileItem6
	{
		/// <summary>The record, under the name FileListView17's changed-folder batch sets it by.</summary>
		public FileRecord2 Entry { get { return Entity; } set { Entity = value; } }

		public void _1760415547() { BeginLoad(); }
		public void _1022521303() { EndLoad(); }

		/// <summary>ApplicationID, FileID, AssocWeight, CmdLineParameters and RunAsAdmin, as FileRecord2 names them.</summary>
		public string __189434894 { get { return ApplicationId; } }
		public string __390303800 { get { return FileId; } }
		public double? __1486825202 { get { return NumericValue; } }
		public string __433524127 { get { return Label; } }
		public bool? _889596124 { get { return FlagState; } }
	}

	public partial class FileItem3
	{
		/// <summary>The item's three columns in order.</summary>
		public string __390303800 { get { return AssocId; } }
		public string _926144126 { get { return Title; } }
		public string _2047283598 { get { return Summary; } }
	}

	public partial class FileItem14
	{
		/// <summary>AccountID, EntryID and BasePath, as FileRecord17 gives them to Name, Subtitle and Location.</summary>
		public string __167441585 { get { return Name; } }
		public string _1416302395 { get { return Subtitle; } }
		public string _462153490 { get { return Location; } }
	}
}
