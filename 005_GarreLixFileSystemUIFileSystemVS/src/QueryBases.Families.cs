using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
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

		// The keys the continuation of a page follows, in the order the page was read in: first (the query's
		// own sort members), the names of its context's sort node chain, then keys (the key columns), each
		// name once; as the first commit's loaders list the names of their sort path (FileSItem.DB.cs).
		protected string[] SortPath(string[] first, string[] keys)
		{
			List<string> path = new List<string>(first);
			FileNode node = QueryContext.SortNode;
			if (node != null) path.Add(node.Name);
			for (AppendResult step = node == null || node.Sorter == null ? null : node.Sorter.Next; step != null; step = step.Next) path.Add(step.Name);
			if (keys != null) path.AddRange(keys);
			return path.Where(name => name != null).Distinct().ToArray();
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

			// The query's own sort members, as fields of that root; a query that sorts by its context alone has none.
			protected virtual string[] SortKeys { get { return new string[0]; } }

			// A page continues after the last record of the page before in the order it was read in: the sort path.
			protected override void BuildPredicate(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded)
			{
				base.BuildPredicate(entity, SortPath(SortKeys, keys), parameter, out expression, out predicate, out succeeded);
			}

			// The root's fields its sort path names (LastStay the record's Revision, NameOfFile its Label), then FileID.
			public override string Match(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded)
			{
				string member = name == "LastStay" ? "__1918805074" : name == "NameOfFile" ? "__1325259344" : null;
				if (member == null) return MatchFileId(item, name, ref depth, ref isProperty, out hasValue, out succeeded);
				hasValue = succeeded = isProperty = true;
				return "_2049591891." + Path + member;
			}
		}

		public partial class SizeSortQuery<ItemType>
		{
			// Its own order: the record's Revision (__1918805074), the root's LastStay.
			protected override string[] SortKeys { get { return new[] { "LastStay" }; } }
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
