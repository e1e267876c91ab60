using System;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The queries of FileListView17's record list that no file holds (AuthorQuery, AuthorSortQuery,
	/// DoubleQuery, ImageWidthQuery), NullableDoubleQuery's ordering and NameSortQuery2's filter names and
	/// copy. Each orders the images by the member its column in BuildRecords sorts on (the column's
	/// Property): author, copyright, height, width and rating.
	/// </summary>
	public partial class FileListView17
	{
		public class AuthorQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			public AuthorQuery(string[] filterNames) { FilterNames = filterNames; }

			public override IQueryCopy Clone()
			{
				return new AuthorQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
			{
				return EnumerateOrdered(entry, FilterNames, d => (d as Data.FileSystemVShellDB.FileEntry9)._1935100339, out success);
			}
		}

		public class AuthorSortQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			public AuthorSortQuery(string[] filterNames) { FilterNames = filterNames; }

			public override IQueryCopy Clone()
			{
				return new AuthorSortQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
			{
				return EnumerateOrdered(entry, FilterNames, d => (d as Data.FileSystemVShellDB.FileEntry9).__766415880, out success);
			}
		}

		public class DoubleQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			public DoubleQuery(string[] filterNames) { FilterNames = filterNames; }

			public override IQueryCopy Clone()
			{
				return new DoubleQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
			{
				return EnumerateOrdered(entry, FilterNames, d => (d as Data.FileSystemVShellDB.FileEntry9).__1567855178, out success);
			}
		}

		public class ImageWidthQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			public ImageWidthQuery(string[] filterNames) { FilterNames = filterNames; }

			public override IQueryCopy Clone()
			{
				return new ImageWidthQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
			{
				return EnumerateOrdered(entry, FilterNames, d => (d as Data.FileSystemVShellDB.FileEntry9)._629840058, out success);
			}
		}

		public partial class NullableDoubleQuery<ItemType>
		{
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
			{
				return EnumerateOrdered(entry, FilterNames, d => (d as Data.FileSystemVShellDB.FileEntry9)._424662796, out success);
			}
		}

		public partial class NameSortQuery2<ItemType>
		{
			protected string[] Names = null;

			public NameSortQuery2(string[] names) { Names = names; }

			public override IQueryCopy Clone()
			{
				return new NameSortQuery2<ItemType>(Names) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
