using System;
using System.Collections.Generic;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The four column kinds that the option lists of this view name and no file held: each stands on the
	/// FileListView10 column whose flags it carries in those lists (CompressedFilter, ChecksumSort,
	/// LastWriteRule, ArchiveSort) and, like its siblings, offers every other kind.
	/// </summary>
	public partial class FileListView8
	{
		public class FileIdFolderOptions<ItemType> : FileListView10.CompressedFilter<ItemType>
		{
			public FileIdFolderOptions() { }
			public FileIdFolderOptions(bool firstFlag, bool secondFlag, bool lastFlag) : base(firstFlag, secondFlag, lastFlag) { }
			public FileIdFolderOptions(bool firstFlag, bool secondFlag, bool extraFlag, bool lastFlag) : base(firstFlag, secondFlag, extraFlag, lastFlag) { }
			public override AppendResult Clone() { return new FileIdFolderOptions<ItemType>(); }
			protected override void BuildColumns()
			{
				var entries = OtherKinds<ItemType>(typeof(FileIdFolderOptions<ItemType>));
				if (!DisableDefaultSort)
					AddGroupMarker(entries, ColumnSource == null ? null : ColumnSource.Columns);
				Items = entries.ToArray();
			}
		}

		public class ContextItem<ItemType> : FileListView10.ChecksumSort<ItemType>
		{
			public ContextItem() { }
			public ContextItem(bool firstFlag, bool secondFlag, bool lastFlag) : base(firstFlag, secondFlag, lastFlag) { }
			public ContextItem(bool firstFlag, bool secondFlag, bool extraFlag, bool lastFlag) : base(firstFlag, secondFlag, extraFlag, lastFlag) { }
			public override AppendResult Clone() { return new ContextItem<ItemType>(); }
			protected override void BuildColumns()
			{
				var entries = OtherKinds<ItemType>(typeof(ContextItem<ItemType>));
				if (!DisableDefaultSort)
					AddGroupMarker(entries, ColumnSource == null ? null : ColumnSource.Columns);
				Items = entries.ToArray();
			}
		}

		public class FileIdParentOptions<ItemType> : FileListView10.LastWriteRule<ItemType>
		{
			public FileIdParentOptions() { }
			public FileIdParentOptions(bool firstFlag, bool secondFlag, bool lastFlag) : base(firstFlag, secondFlag, lastFlag) { }
			public FileIdParentOptions(bool firstFlag, bool secondFlag, bool extraFlag, bool lastFlag) : base(firstFlag, secondFlag, extraFlag, lastFlag) { }
			public override AppendResult Clone() { return new FileIdParentOptions<ItemType>(); }
			protected override void BuildSteps()
			{
				var entries = OtherKinds<ItemType>(typeof(FileIdParentOptions<ItemType>));
				if (!DisableDefaultSort)
					AddGroupMarker(entries, ColumnSource == null ? null : ColumnSource.Columns);
				Items = entries.ToArray();
			}
		}

		/// <summary>
		/// The folder-reference kind: as ArchiveSort, it offers the folder catalogue's sort nodes, and a
		/// copy keeps the catalogue.
		/// </summary>
		public class FileIdArrayOptions<ItemType> : FileListView10.ArchiveSort<ItemType>
		{
			public FileIdArrayOptions() { }
			public FileIdArrayOptions(bool firstFlag, bool secondFlag, bool lastFlag) : base(firstFlag, secondFlag, lastFlag) { }
			public override AppendResult CreateNew() { return new FileIdArrayOptions<ItemType>(); }
			public override AppendResult CloneWithSet()
			{
				AppendResult item = base.CloneWithSet();
				(item as FileIdArrayOptions<ItemType>).set = set;
				return item;
			}
		}

		/// <summary>
		/// The option list every kind of this view builds, in the shared order and with the shared flags,
		/// without the kind that builds it: the empty column first, the others only once sync is initialized.
		/// Entries are left with DisableDefaultSort off, as the siblings leave them.
		/// </summary>
		private static List<AppendResult> OtherKinds<ItemType>(Type except)
		{
			var entries = new List<AppendResult> { new EmptyColumnOptions<ItemType>(false, false, false, false) };
			if (FileSystemSyncView.IsInitialized)
			{
				entries.AddRange(new AppendResult[] { new ContextMenuNode<ItemType>(false, false, false, true),
					new FileIdExtOptions<ItemType>(false, false, false, true),
					new ExtensionMenuNode<ItemType>(true, false, false, true),
					new ButtonItem<ItemType>(true, true, true, false),
					new FileIdPathOptions<ItemType>(true, false, false, false),
					new FileIdCreateOptions<ItemType>(true, true, false, true),
					new FileIdWriteOptions<ItemType>(false, false, true, false),
					new FileIdHashOptions<ItemType>(false, false, true, false),
					new FileIdOwnerOptions<ItemType>(false, false, false, false),
					new FileIdVersionOptions<ItemType>(true, true, true, false),
					new CompactItemSet<ItemType>(true, true, true, false),
					new FileIdTagOptions<ItemType>(true, true, false, false),
					new FileIdFolderOptions<ItemType>(true, true, false, false),
					new ContextItem<ItemType>(true, true, false, false),
					new FileIdParentOptions<ItemType>(true, true, false, true),
					new FileIdArrayOptions<ItemType>(false, false, false) });
				entries.RemoveAll(d => d.GetType() == except);
			}
			return entries;
		}

		/// <summary>
		/// With default sort kept, every entry sorts by default and the first group marker of the column
		/// source is appended after them.
		/// </summary>
		private static void AddGroupMarker(List<AppendResult> entries, System.Collections.IEnumerable sourceColumns)
		{
			foreach (var entry in entries)
				entry.DisableDefaultSort = false;
			if (sourceColumns == null)
				return;
			foreach (AppendResult column in sourceColumns)
			{
				if (column is GroupMarker)
				{
					entries.Add(column);
					break;
				}
			}
		}
	}
}
