using System;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The column sets of FileListControl2 that its lists name and no file held (ButtonEntry, AuthorColumn,
	/// ColumnSpec12, CheckEntry, ColumnSpec14, ColumnSpec15), built as their siblings in
	/// FileListControl2.ColumnSets.cs are: on the FileListView10 column at the same place of FileListView10's own
	/// list, and listing the control's entries with their own type left out of the extended block.
	/// </summary>
	public partial class FileListControl2
	{
		/// <summary>
		/// A set's entries, as each set of FileListControl2.ColumnSets.cs lists them: the nine standard entries, then
		/// (once the sync view is initialized) the extended block without the set's own type and
		/// ColumnSpec20; an unlocked set unlocks them all and takes the first group marker of its column
		/// source.
		/// </summary>
		private static AppendResult[] EntriesWithout<ItemType>(Type own, bool isLocked, AppendResult columnSource)
		{
			var items = new List<AppendResult>
			{
				new FileListControl2.BannerEntry<ItemType>(false, false, false, false),
				new FileListControl2.ColumnSpec02<ItemType>(true, false, false, true),
				new FileListControl2.ColumnSpec03<ItemType>(true, false, false, true),
				new FileListControl2.ColumnSpec04<ItemType>(true, false, false, false),
				new FileListControl2.ColumnSpec05<ItemType>(true, false, false, false),
				new FileListControl2.ColumnSpec06<ItemType>(true, false, false, true),
				new FileListControl2.ColumnSpec07<ItemType>(true, false, false, true),
				new FileListControl2.ColumnSpec08<ItemType>(true, false, false, true),
				new FileListControl2.ColumnSpec09<ItemType>(true, false, false, true),
			};
			if (FileSystemSyncView.IsInitialized)
			{
				var extended = new AppendResult[]
				{
					new FileListControl2.ButtonEntry<ItemType>(false, false, false, true),
					new FileListControl2.AuthorColumn<ItemType>(false, false, false, true),
					new FileListControl2.ColumnSpec12<ItemType>(true, false, false, true),
					new FileListControl2.CheckEntry<ItemType>(true, true, true, false),
					new FileListControl2.ColumnSpec14<ItemType>(true, false, false, false),
					new FileListControl2.ColumnSpec15<ItemType>(true, true, false, true),
					new FileListControl2.CompactColumnSet<ItemType>(false, false, true, false),
					new FileListControl2.DetailColumnSet<ItemType>(false, false, true, false),
					new FileListControl2.ExtendedColumnSet<ItemType>(false, false, false, false),
					new FileListControl2.CountColumn<ItemType>(true, true, true, false),
					new FileListControl2.ActionEntry<ItemType>(true, true, true, false),
					new FileListControl2.ArchiveColumnSet<ItemType>(true, true, false, false),
					new FileListControl2.ColumnSpec17<ItemType>(true, true, false, false),
					new FileListControl2.ColumnSpec18<ItemType>(true, true, false, false),
					new FileListControl2.ColumnSpec19<ItemType>(true, true, false, true),
				};
				foreach (var entry in extended)
					if (entry.GetType() != own)
						items.Add(entry);
				items.Add(new FileListControl2.ColumnSpec20<ItemType>(false, false, false));
			}
			if (!isLocked)
			{
				foreach (var entry in items)
					entry.IsLocked = false;
				if (columnSource != null)
					foreach (AppendResult candidate in columnSource.Columns)
						if (candidate is GroupMarker)
						{
							items.Add(candidate);
							break;
						}
			}
			return items.ToArray();
		}

		/// <summary>
		/// A column set built on DateSort.
		/// </summary>
		public class ButtonEntry<ItemType> : FileListView10.DateSort<ItemType>
		{
			public ButtonEntry() { }
			public ButtonEntry(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public ButtonEntry(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult Clone() { return new FileListControl2.ButtonEntry<ItemType>(); }
			protected override void InitializeChain() { Items = EntriesWithout<ItemType>(GetType(), IsLocked, ColumnSource); }
		}

		/// <summary>
		/// A column set built on HiddenFilter.
		/// </summary>
		public class AuthorColumn<ItemType> : FileListView10.HiddenFilter<ItemType>
		{
			public AuthorColumn() { }
			public AuthorColumn(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public AuthorColumn(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult Clone() { return new FileListControl2.AuthorColumn<ItemType>(); }
			protected override void InitializeChain() { Items = EntriesWithout<ItemType>(GetType(), IsLocked, ColumnSource); }
		}

		/// <summary>
		/// A column set built on FolderFilter.
		/// </summary>
		public class ColumnSpec12<ItemType> : FileListView10.FolderFilter<ItemType>
		{
			public ColumnSpec12() { }
			public ColumnSpec12(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public ColumnSpec12(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult Clone() { return new FileListControl2.ColumnSpec12<ItemType>(); }
			protected override void InitializeChain() { Items = EntriesWithout<ItemType>(GetType(), IsLocked, ColumnSource); }
		}

		/// <summary>
		/// A column set built on ExtensionSort.
		/// </summary>
		public class CheckEntry<ItemType> : FileListView10.ExtensionSort<ItemType>
		{
			public CheckEntry() { }
			public CheckEntry(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public CheckEntry(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult Clone() { return new FileListControl2.CheckEntry<ItemType>(); }
			protected override void InitializeChain() { Items = EntriesWithout<ItemType>(GetType(), IsLocked, ColumnSource); }
		}

		/// <summary>
		/// A column set built on ArchiveFilter2.
		/// </summary>
		public class ColumnSpec14<ItemType> : FileListView10.ArchiveFilter2<ItemType>
		{
			public ColumnSpec14() { }
			public ColumnSpec14(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public ColumnSpec14(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult Clone() { return new FileListControl2.ColumnSpec14<ItemType>(); }
			protected override void InitializeChain() { Items = EntriesWithout<ItemType>(GetType(), IsLocked, ColumnSource); }
		}

		/// <summary>
		/// A column set built on CreateTimeSort.
		/// </summary>
		public class ColumnSpec15<ItemType> : FileListView10.CreateTimeSort<ItemType>
		{
			public ColumnSpec15() { }
			public ColumnSpec15(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public ColumnSpec15(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult Clone() { return new FileListControl2.ColumnSpec15<ItemType>(); }
			protected override void InitializeChain() { Items = EntriesWithout<ItemType>(GetType(), IsLocked, ColumnSource); }
		}
	}
}
