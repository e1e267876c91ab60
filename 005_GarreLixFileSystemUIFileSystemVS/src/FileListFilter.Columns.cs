using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListFilter
	{
		// The message view's columns that its column lists name between ActionColumn and DocumentCommandSet and
		// that no file holds: the columns of FileListView16's message table after FileIdOptions3, in that view's
		// order, and the file columns of FileListView10 from DateSort to AccessedSort, each on the column it
		// stands for in those views' lists (same flags, same place), as the view's other columns are.

		/// <summary>
		/// The FolderShellMenu column of the message table (CopyItem), with the message columns that may follow it.
		/// </summary>
		public class FolderShellMenu<ItemType> : FileListView16.CopyItem<ItemType>
		{
			public FolderShellMenu() { }
			public FolderShellMenu(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public FolderShellMenu(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListFilter.FolderShellMenu<ItemType>(); }
			protected override void BuildColumns() { Items = MessageSideColumns<ItemType>(this); }
		}

		/// <summary>
		/// The DriveShellMenu column of the message table (ColumnSetBuilder), with the message columns that may follow it.
		/// </summary>
		public class DriveShellMenu<ItemType> : FileListView16.ColumnSetBuilder<ItemType>
		{
			public DriveShellMenu() { }
			public DriveShellMenu(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public DriveShellMenu(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListFilter.DriveShellMenu<ItemType>(); }
			protected override void BuildColumns() { Items = MessageSideColumns<ItemType>(this); }
		}

		/// <summary>
		/// The CutCommand column of the message table (FileIdOptions6), with the message columns that may follow it.
		/// </summary>
		public class CutCommand<ItemType> : FileListView16.FileIdOptions6<ItemType>
		{
			public CutCommand() { }
			public CutCommand(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public CutCommand(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListFilter.CutCommand<ItemType>(); }
			protected override void BuildColumns() { Items = MessageSideColumns<ItemType>(this); }
		}

		/// <summary>
		/// The CopyCommand column of the message table (BooleanColumn), with the message columns that may follow it.
		/// </summary>
		public class CopyCommand<ItemType> : FileListView16.BooleanColumn<ItemType>
		{
			public CopyCommand() { }
			public CopyCommand(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public CopyCommand(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListFilter.CopyCommand<ItemType>(); }
			protected override void BuildColumns() { Items = MessageSideColumns<ItemType>(this); }
		}

		/// <summary>
		/// The file column DateSort of FileListView10, with the columns that may follow it.
		/// </summary>
		public class ArchiveShellMenu<ItemType> : FileListView10.DateSort<ItemType>
		{
			public ArchiveShellMenu() { }
			public ArchiveShellMenu(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ArchiveShellMenu(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListFilter.ArchiveShellMenu<ItemType>(); }
			protected override void BuildColumns() { Items = FileSideColumns<ItemType>(this); }
		}

		/// <summary>
		/// The file column HiddenFilter of FileListView10, with the columns that may follow it.
		/// </summary>
		public class ClipboardShellMenu<ItemType> : FileListView10.HiddenFilter<ItemType>
		{
			public ClipboardShellMenu() { }
			public ClipboardShellMenu(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ClipboardShellMenu(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListFilter.ClipboardShellMenu<ItemType>(); }
			protected override void BuildColumns() { Items = FileSideColumns<ItemType>(this); }
		}

		/// <summary>
		/// The file column FolderFilter of FileListView10, with the columns that may follow it.
		/// </summary>
		public class ExtendedRuleSet<ItemType> : FileListView10.FolderFilter<ItemType>
		{
			public ExtendedRuleSet() { }
			public ExtendedRuleSet(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ExtendedRuleSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListFilter.ExtendedRuleSet<ItemType>(); }
			protected override void BuildColumns() { Items = FileSideColumns<ItemType>(this); }
		}

		/// <summary>
		/// The file column ExtensionSort of FileListView10, with the columns that may follow it.
		/// </summary>
		public class LinkColumn<ItemType> : FileListView10.ExtensionSort<ItemType>
		{
			public LinkColumn() { }
			public LinkColumn(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public LinkColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListFilter.LinkColumn<ItemType>(); }
			protected override void BuildColumns() { Items = FileSideColumns<ItemType>(this); }
		}

		/// <summary>
		/// The file column ArchiveFilter2 of FileListView10, with the columns that may follow it.
		/// </summary>
		public class LegacyRuleSet<ItemType> : FileListView10.ArchiveFilter2<ItemType>
		{
			public LegacyRuleSet() { }
			public LegacyRuleSet(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public LegacyRuleSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListFilter.LegacyRuleSet<ItemType>(); }
			protected override void BuildColumns() { Items = FileSideColumns<ItemType>(this); }
		}

		/// <summary>
		/// The file column CreateTimeSort of FileListView10, with the columns that may follow it.
		/// </summary>
		public class BasicRuleSet<ItemType> : FileListView10.CreateTimeSort<ItemType>
		{
			public BasicRuleSet() { }
			public BasicRuleSet(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public BasicRuleSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListFilter.BasicRuleSet<ItemType>(); }
			protected override void BuildColumns() { Items = FileSideColumns<ItemType>(this); }
		}

		/// <summary>
		/// The file column FileExistsFilter of FileListView10, with the columns that may follow it.
		/// </summary>
		public class CompactRuleSet<ItemType> : FileListView10.FileExistsFilter<ItemType>
		{
			public CompactRuleSet() { }
			public CompactRuleSet(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public CompactRuleSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListFilter.CompactRuleSet<ItemType>(); }
			protected override void BuildColumns() { Items = FileSideColumns<ItemType>(this); }
		}

		/// <summary>
		/// The file column CreatedSort of FileListView10, with the columns that may follow it.
		/// </summary>
		public class ChecksumColumn<ItemType> : FileListView10.CreatedSort<ItemType>
		{
			public ChecksumColumn() { }
			public ChecksumColumn(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ChecksumColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListFilter.ChecksumColumn<ItemType>(); }
			protected override void BuildColumns() { Items = FileSideColumns<ItemType>(this); }
		}

		/// <summary>
		/// The file column AccessedSort of FileListView10, with the columns that may follow it.
		/// </summary>
		public class HelpCommand<ItemType> : FileListView10.AccessedSort<ItemType>
		{
			public HelpCommand() { }
			public HelpCommand(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public HelpCommand(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListFilter.HelpCommand<ItemType>(); }
			protected override void BuildColumns() { Items = FileSideColumns<ItemType>(this); }
		}

		/// <summary>
		/// What a message column offers to follow it, as RangeRule and the other message columns list it: the
		/// message's own columns first, then the view's other columns, without the owner's own type.
		/// </summary>
		private static AppendResult[] MessageSideColumns<ItemType>(AppendResult owner)
		{
			List<AppendResult> columns = new List<AppendResult>(new AppendResult[] {
				new FileListFilter.BaseRule<ItemType>(false, false, false, false),
				new FileListFilter.ToSortNode<ItemType>(true, false, false, true),
				new FileListFilter.CcSortNode<ItemType>(true, false, false, false),
				new FileListFilter.BccSortNode<ItemType>(true, false, false, false),
				new FileListFilter.PrioritySortCriterion<ItemType>(true, true, false, false) });
			return CompleteColumns<ItemType>(owner, columns);
		}

		/// <summary>
		/// What a file column offers to follow it, as NotEmptyRule and the other file columns list it: the base
		/// rule, then the view's other columns, without the owner's own type.
		/// </summary>
		private static AppendResult[] FileSideColumns<ItemType>(AppendResult owner)
		{
			List<AppendResult> columns = new List<AppendResult>(new AppendResult[] { new FileListFilter.BaseRule<ItemType>(false, false, false, false) });
			return CompleteColumns<ItemType>(owner, columns);
		}

		private static AppendResult[] CompleteColumns<ItemType>(AppendResult owner, List<AppendResult> columns)
		{
			columns.AddRange(new AppendResult[] {
				new FileListFilter.ArchiveSortOrder<ItemType>(true, false, false, true),
				new FileListFilter.DateColumn<ItemType>(true, false, false, true),
				new FileListFilter.RangeRule<ItemType>(true, false, false, true),
				new FileListFilter.ActionColumn<ItemType>(true, true, false, true),
				new FileListFilter.FolderShellMenu<ItemType>(true, false, false, false),
				new FileListFilter.DriveShellMenu<ItemType>(true, false, false, false),
				new FileListFilter.CutCommand<ItemType>(true, false, false, false),
				new FileListFilter.CopyCommand<ItemType>(true, false, false, false) });
			if (FileSystemSyncView.IsInitialized)
				columns.AddRange(new AppendResult[] {
					new FileListFilter.ArchiveShellMenu<ItemType>(false, false, false, true),
					new FileListFilter.ClipboardShellMenu<ItemType>(false, false, false, true),
					new FileListFilter.ExtendedRuleSet<ItemType>(true, false, false, true),
					new FileListFilter.LinkColumn<ItemType>(true, true, true, false),
					new FileListFilter.LegacyRuleSet<ItemType>(true, false, false, false),
					new FileListFilter.BasicRuleSet<ItemType>(true, true, false, true),
					new FileListFilter.CompactRuleSet<ItemType>(false, false, true, false),
					new FileListFilter.ChecksumColumn<ItemType>(false, false, true, false),
					new FileListFilter.HelpCommand<ItemType>(false, false, false, false),
					new FileListFilter.NotEmptyRule<ItemType>(true, true, true, false),
					new FileListFilter.ReferenceColumn<ItemType>(true, true, true, false),
					new FileListFilter.CompactColumnSet<ItemType>(true, true, false, false),
					new FileListFilter.DetailColumnSet<ItemType>(true, true, false, false),
					new FileListFilter.EmailRule<ItemType>(true, true, false, false),
					new FileListFilter.CloseViewCommand<ItemType>(true, true, false, true) });
			if (FileSystemSyncView.IsInitialized)
				columns.Add(new FileListFilter.AuditRule<ItemType>(false, false, false));
			columns.RemoveAll(column => column.GetType() == owner.GetType());
			if (!owner.DisableDefaultSort)
			{
				foreach (AppendResult column in columns)
					column.DisableDefaultSort = false;
				if (owner.ColumnSource != null)
					foreach (AppendResult column in owner.ColumnSource.Columns)
						if (column is GroupMarker)
						{
							columns.Add(column);
							break;
						}
			}
			return columns.ToArray();
		}
	}
}
