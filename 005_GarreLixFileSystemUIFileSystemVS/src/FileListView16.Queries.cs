using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The queries of FileListView16's column list that no file holds (FileIdSource3 to 7, 18 and 19), the
	/// ordering of FileIdSource2 and NullableFlagSorter, and the filter names and copies of DateSortedQuery
	/// and FlaggedFileQuery. Each orders the messages by the member its column in BuildColumns sorts on
	/// (the column's Property); NullableFlagSorter, which no column names, by the nullable flag that the
	/// part's other NullableFlagSorter sorts on.
	/// </summary>
	public partial class FileListView16
	{
		public abstract partial class FileQueryBase<ItemType>
		{
			/// <summary>
			/// FileIdSource15 to 17 read the base's parameter, key-filter builder and applied filter under
			/// these names.
			/// </summary>
			protected ParameterExpression QueryParameter { get { return parameter; } set { parameter = value; } }

			protected Func<ItemType, bool> CompiledFilter { get { return FilterPredicate; } }

			protected void BuildFilter(IFileEntry entry, string[] names, ParameterExpression d, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool ok)
			{
				BuildPredicate(entry, names, d, out expression, out predicate, out ok);
			}
		}

		public partial class FileIdSource2<ItemType>
		{
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				return EnumerateOrdered(entry, NameFilter, d => (d as FileRecord29).__301142522, out succeeded);
			}
		}

		public class FileIdSource3<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			public FileIdSource3(string[] names) { FilterNames = names; }

			public override IQueryCopy Clone()
			{
				return new FileIdSource3<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				return EnumerateOrdered(entry, FilterNames, d => (d as FileRecord29).__130370852, out ok);
			}
		}

		public class FileIdSource4<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			public FileIdSource4(string[] names) { FilterNames = names; }

			public override IQueryCopy Clone()
			{
				return new FileIdSource4<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				return EnumerateOrdered(entry, FilterNames, d => (d as FileRecord29)._865653210, out ok);
			}
		}

		public class FileIdSource5<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			public FileIdSource5(string[] names) { FilterNames = names; }

			public override IQueryCopy Clone()
			{
				return new FileIdSource5<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				return EnumerateOrdered(entry, FilterNames, d => (d as FileRecord29)._332149393, out ok);
			}
		}

		public class FileIdSource6<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			public FileIdSource6(string[] names) { FilterNames = names; }

			public override IQueryCopy Clone()
			{
				return new FileIdSource6<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				return EnumerateOrdered(entry, FilterNames, d => (d as FileRecord29)._2141031626, out ok);
			}
		}

		public class FileIdSource7<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			public FileIdSource7(string[] names) { FilterNames = names; }

			public override IQueryCopy Clone()
			{
				return new FileIdSource7<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				return EnumerateOrdered(entry, FilterNames, d => (d as FileRecord29)._1924989523, out ok);
			}
		}

		public class FileIdSource18<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			public FileIdSource18(string[] names) { FilterNames = names; }

			public override IQueryCopy Clone()
			{
				return new FileIdSource18<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				return EnumerateOrdered(entry, FilterNames, d => ((IFileEntry)(d as FileRecord29)).CompressedProperty, out ok);
			}
		}

		public class FileIdSource19<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			public FileIdSource19(string[] names) { FilterNames = names; }

			public override IQueryCopy Clone()
			{
				return new FileIdSource19<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				return EnumerateOrdered(entry, FilterNames, d => ((IFileEntry)(d as FileRecord29)).__1455719150, out ok);
			}
		}

		public partial class NullableFlagSorter<ItemType>
		{
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
			{
				return EnumerateOrdered(entry, FilterNames, d => ((IFileEntry)(d as FileRecord29)).__1539410377, out ok);
			}
		}

		public partial class DateSortedQuery<T>
		{
			protected string[] selectedNames = null;

			public DateSortedQuery(string[] names) { selectedNames = names; }

			public override IQueryCopy Clone()
			{
				return new DateSortedQuery<T>(selectedNames) { ParameterExpr = ParameterExpr };
			}
		}

		public partial class FlaggedFileQuery<ItemType>
		{
			protected string[] fileNames = null;

			public FlaggedFileQuery(string[] names) { fileNames = names; }

			public override IQueryCopy Clone()
			{
				return new FlaggedFileQuery<ItemType>(fileNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
