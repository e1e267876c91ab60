using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The queries of FileListView7's column list that no file holds (ExtendedQueryA to C, LastWriteQuery)
	/// and NamedFileQueryPlain's ordering. Each orders the records by the member its column in BuildNodes
	/// sorts on: last access (DetailViewBuilder), last stay (PreviewViewBuilder), last visit
	/// (DefaultColumnSet) and last write (ArchiveColumn). NamedFileQueryPlain, which no column names, orders
	/// by the plain flag beside the primary, secondary and tertiary flags its siblings order by.
	/// </summary>
	public partial class FileListView7
	{
		public class ExtendedQueryA<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] NameFilter = null;

			public ExtendedQueryA(string[] names) { NameFilter = names; }

			public override IQueryCopy Clone()
			{
				return new ExtendedQueryA<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				return EnumerateOrdered(entry, NameFilter, d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).__2089201813, out succeeded);
			}
		}

		public class ExtendedQueryB<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] NameFilter = null;

			public ExtendedQueryB(string[] names) { NameFilter = names; }

			public override IQueryCopy Clone()
			{
				return new ExtendedQueryB<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				return EnumerateOrdered(entry, NameFilter, d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).__1918805074, out succeeded);
			}
		}

		public class ExtendedQueryC<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] NameFilter = null;

			public ExtendedQueryC(string[] names) { NameFilter = names; }

			public override IQueryCopy Clone()
			{
				return new ExtendedQueryC<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				return EnumerateOrdered(entry, NameFilter, d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3))._380215588, out succeeded);
			}
		}

		public class LastWriteQuery<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] NameFilter = null;

			public LastWriteQuery(string[] names) { NameFilter = names; }

			public override IQueryCopy Clone()
			{
				return new LastWriteQuery<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				return EnumerateOrdered(entry, NameFilter, d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3))._1879829469, out succeeded);
			}
		}

		public partial class NamedFileQueryPlain<ItemType>
		{
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				return EnumerateOrdered(entry, NameFilter, d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).Flag, out succeeded);
			}
		}
	}
}
