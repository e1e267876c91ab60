using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The values ShellItemsPanel sorts the items of a page by (columns 7 to 13), read from the item's
	/// record; an item without a record sorts as empty. The two flags are the record's columns that
	/// FileListView's FlagTwoQuery and FlagThreeQuery order by.
	/// </summary>
	public partial class FileItemView
	{
		public bool? IsFolder
		{
			get { return DataContext == null ? null : DataContext.IsFolder; }
		}

		public bool IsReadOnly
		{
			get { return DataContext != null && DataContext.IsReadOnly; }
		}

		public int Rank
		{
			get { return DataContext == null ? 0 : DataContext.SortKey; }
		}

		public bool? FlagTwo
		{
			get { return DataContext == null ? null : DataContext._258222084; }
		}

		public bool? FlagThree
		{
			get { return DataContext == null ? null : DataContext._1349288798; }
		}

		public DateTime? AccessedOn
		{
			get { return DataContext == null ? null : DataContext.AccessedDate; }
		}

		public long TotalSize
		{
			get { return DataContext == null ? 0 : DataContext.FileSize; }
		}
	}
}
