using System;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The menu groups of DocumentPager that its lists name and no file held (ToolbarPane, HistoryPane,
	/// SummaryPane, PropertiesPane, FilterPane, FooterPane), built as their siblings in DocumentPager.MenuItemSets.cs are:
	/// on the FileListView10 column at the same place of FileListView10's own list, and listing every group
	/// of the pager but themselves.
	/// </summary>
	public partial class DocumentPager
	{
		/// <summary>
		/// A group's entries, as each group of DocumentPager.MenuItemSets.cs lists them: ColumnFlags, then (once the sync
		/// view is initialized) the fifteen groups and the footer, leaving out the group's own type; when the
		/// group keeps default sorting, every entry's is cleared and the first group marker of its column
		/// source follows.
		/// </summary>
		private static AppendResult[] MenuGroupsWithout<TItem>(Type own, bool disableDefaultSort, AppendResult columnSource)
		{
			var items = new List<AppendResult>
			{
				new DocumentPager.ColumnFlags<TItem>(false, false, false, false),
			};
			if (FileSystemSyncView.IsInitialized)
			{
				var groups = new AppendResult[]
				{
					new DocumentPager.FileSortSetMinimal<TItem>(false, false, false, true),
					new DocumentPager.FileSortSetNamed<TItem>(false, false, false, true),
					new DocumentPager.FileSortSetExtended<TItem>(true, false, false, true),
					new DocumentPager.ExtendedMenuItems<TItem>(true, true, true, false),
					new DocumentPager.ReadOnlyMenuItems<TItem>(true, false, false, false),
					new DocumentPager.HiddenMenuItems<TItem>(true, true, false, true),
					new DocumentPager.ArchivedMenuItems<TItem>(false, false, true, false),
					new DocumentPager.SharedMenuItems<TItem>(false, false, true, false),
					new DocumentPager.TrashMenuItems<TItem>(false, false, false, false),
					new DocumentPager.FavoriteMenuItems<TItem>(true, true, true, false),
					new DocumentPager.ToolbarPane<TItem>(true, true, true, false),
					new DocumentPager.HistoryPane<TItem>(true, true, false, false),
					new DocumentPager.SummaryPane<TItem>(true, true, false, false),
					new DocumentPager.PropertiesPane<TItem>(true, true, false, false),
					new DocumentPager.FilterPane<TItem>(true, true, false, true),
					new DocumentPager.FooterPane<TItem>(false, false, false),
				};
				foreach (var group in groups)
					if (group.GetType() != own)
						items.Add(group);
			}
			if (!disableDefaultSort)
			{
				foreach (var item in items)
					item.DisableDefaultSort = false;
				if (columnSource != null)
					foreach (AppendResult item in columnSource.Columns)
						if (item is GroupMarker)
						{
							items.Add(item);
							break;
						}
			}
			return items.ToArray();
		}

		/// <summary>
		/// A menu group built on EncryptedSort.
		/// </summary>
		public class ToolbarPane<TItem> : FileListView10.EncryptedSort<TItem>
		{
			public ToolbarPane() { }
			public ToolbarPane(bool first, bool second, bool last) : base(first, second, last) { }
			public ToolbarPane(bool first, bool second, bool third, bool last) : base(first, second, third, last) { }
			public override AppendResult Clone() { return new DocumentPager.ToolbarPane<TItem>(); }
			protected override void BuildFilters() { Items = MenuGroupsWithout<TItem>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A menu group built on DateSortRule.
		/// </summary>
		public class HistoryPane<TItem> : FileListView10.DateSortRule<TItem>
		{
			public HistoryPane() { }
			public HistoryPane(bool first, bool second, bool last) : base(first, second, last) { }
			public HistoryPane(bool first, bool second, bool third, bool last) : base(first, second, third, last) { }
			public override AppendResult Clone() { return new DocumentPager.HistoryPane<TItem>(); }
			protected override void BuildFilters() { Items = MenuGroupsWithout<TItem>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A menu group built on CompressedFilter.
		/// </summary>
		public class SummaryPane<TItem> : FileListView10.CompressedFilter<TItem>
		{
			public SummaryPane() { }
			public SummaryPane(bool first, bool second, bool last) : base(first, second, last) { }
			public SummaryPane(bool first, bool second, bool third, bool last) : base(first, second, third, last) { }
			public override AppendResult Clone() { return new DocumentPager.SummaryPane<TItem>(); }
			protected override void BuildFilters() { Items = MenuGroupsWithout<TItem>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A menu group built on ChecksumSort.
		/// </summary>
		public class PropertiesPane<TItem> : FileListView10.ChecksumSort<TItem>
		{
			public PropertiesPane() { }
			public PropertiesPane(bool first, bool second, bool last) : base(first, second, last) { }
			public PropertiesPane(bool first, bool second, bool third, bool last) : base(first, second, third, last) { }
			public override AppendResult Clone() { return new DocumentPager.PropertiesPane<TItem>(); }
			protected override void BuildFilters() { Items = MenuGroupsWithout<TItem>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A menu group built on LastWriteRule.
		/// </summary>
		public class FilterPane<TItem> : FileListView10.LastWriteRule<TItem>
		{
			public FilterPane() { }
			public FilterPane(bool first, bool second, bool last) : base(first, second, last) { }
			public FilterPane(bool first, bool second, bool third, bool last) : base(first, second, third, last) { }
			public override AppendResult Clone() { return new DocumentPager.FilterPane<TItem>(); }
			protected override void BuildFilters() { Items = MenuGroupsWithout<TItem>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// The footer group, built on ArchiveSort; the lists add it after the fifteen groups.
		/// </summary>
		public class FooterPane<TItem> : FileListView10.ArchiveSort<TItem>
		{
			public FooterPane() { }
			public FooterPane(bool first, bool second, bool last) : base(first, second, last) { }
			public override AppendResult Clone() { return new DocumentPager.FooterPane<TItem>(); }
			protected override void BuildFilters() { Items = MenuGroupsWithout<TItem>(GetType(), DisableDefaultSort, ColumnSource); }
		}
	}
}
