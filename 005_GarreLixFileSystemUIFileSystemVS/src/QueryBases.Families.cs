using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The views whose queries name their query base through the view (FileListView12.FileQueryBase,
	// FileColumns.QueryBase ...) but hold none of their own: theirs is the shared one. Those whose pages
	// continue from a record (the page loader hands the last record of the page before to Enumerate) build
	// the key filter of that record on FileID, as FileListView16's query base does: CreateNode gives the
	// filter root the view parses its own filters into, Match the record's member (__390303800) for FileID.
	public abstract partial class QueryBase<ItemType>
	{
		// Match of those views: the key column FileID is the record's member; other names go to the base's Match.
		protected string MatchFileId(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded)
		{
			if (name != "FileID") return base.Match(item, name, ref depth, ref isProperty, out hasValue, out succeeded);
			hasValue = succeeded = isProperty = true;
			return "_2049591891." + Path + "__390303800";
		}
	}

	public partial class FileListView4
	{
		public abstract class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its key filter: the view's own filter root (over FileEntry5) and the key column FileID.
			public override FilterExpression CreateNode() { return new FileIdQueryNode(); }

			public override string Match(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { return MatchFileId(item, name, ref depth, ref isProperty, out hasValue, out succeeded); }
		}
	}

	public partial class FileListView12
	{
		public abstract class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its key filter: the view's own filter root (over FileEntry15) and the key column FileID.
			public override FilterExpression CreateNode() { return new CameraFilterNode(); }

			public override string Match(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { return MatchFileId(item, name, ref depth, ref isProperty, out hasValue, out succeeded); }
		}
	}

	public partial class FileSystemVShellView
	{
		public abstract partial class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its key filter: the view's own filter root (over FileEntry12) and the key column FileID.
			public override FilterExpression CreateNode() { return new VShellDbFileFilter(); }

			public override string Match(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { return MatchFileId(item, name, ref depth, ref isProperty, out hasValue, out succeeded); }
		}
	}

	public partial class FileQueryView
	{
		public abstract partial class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
		}
	}

	public partial class FileListView6
	{
		public abstract class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its key filter: the view's own filter root (over FileEntry10) and the key column FileID.
			public override FilterExpression CreateNode() { return new MediaCriteria2(); }

			public override string Match(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { return MatchFileId(item, name, ref depth, ref isProperty, out hasValue, out succeeded); }
		}
	}

	public partial class FileColumns
	{
		public abstract partial class QueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.QueryBase<ItemType> where ItemType : IFileEntry
		{
		}
	}

	public partial class FileListView15
	{
		public abstract class QueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.QueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its key filter: the view's own filter root (over FileItem) and the key column FileID.
			public override FilterExpression CreateNode() { return new MediaCriteria2(); }

			public override string Match(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { return MatchFileId(item, name, ref depth, ref isProperty, out hasValue, out succeeded); }
		}
	}
}
