using System;
using System.Collections.Generic;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The sort kinds that this view's rule lists name and no file held. Each stands on the FileListView6 or
	/// FileListView10 column whose place and flags it has in those lists (the FileListView6 video columns,
	/// then the FileListView10 file columns, as ColumnSetMinimal ... ExtraColumnSet already do) and, like
	/// FolderOrder, offers every other kind of the list.
	/// </summary>
	public partial class FileListView15
	{
		public class FileViewRule<ItemType> : FileListView6.ModifiedColumn<ItemType>
		{
			public FileViewRule() { }
			public FileViewRule(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public FileViewRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileViewRule<ItemType>(); }
			protected override void InitializeColumns() { Items = SortKinds<ItemType>(typeof(FileViewRule<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class ShellFolderRule<ItemType> : FileListView6.CreatedColumn<ItemType>
		{
			public ShellFolderRule() { }
			public ShellFolderRule(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ShellFolderRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ShellFolderRule<ItemType>(); }
			protected override void BuildRules() { Items = SortKinds<ItemType>(typeof(ShellFolderRule<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class ThumbnailRule<ItemType> : FileListView6.AccessedColumn<ItemType>
		{
			public ThumbnailRule() { }
			public ThumbnailRule(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ThumbnailRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ThumbnailRule<ItemType>(); }
			protected override void BuildRules() { Items = SortKinds<ItemType>(typeof(ThumbnailRule<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class PreviewRule<ItemType> : FileListView6.ExtensionColumn<ItemType>
		{
			public PreviewRule() { }
			public PreviewRule(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public PreviewRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new PreviewRule<ItemType>(); }
			protected override void BuildRules() { Items = SortKinds<ItemType>(typeof(PreviewRule<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class ArchiveRule<ItemType> : FileListView6.FolderItem<ItemType>
		{
			public ArchiveRule() { }
			public ArchiveRule(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ArchiveRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ArchiveRule<ItemType>(); }
			protected override void InitializeChildren() { Items = SortKinds<ItemType>(typeof(ArchiveRule<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class CompressionRule<ItemType> : FileListView6.FileItem<ItemType>
		{
			public CompressionRule() { }
			public CompressionRule(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public CompressionRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new CompressionRule<ItemType>(); }
			protected override void InitializeChildren() { Items = SortKinds<ItemType>(typeof(CompressionRule<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class ContextMenuGroup<ItemType> : FileListView6.ArchiveItem<ItemType>
		{
			public ContextMenuGroup() { }
			public ContextMenuGroup(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ContextMenuGroup(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ContextMenuGroup<ItemType>(); }
			protected override void InitializeChildren() { Items = SortKinds<ItemType>(typeof(ContextMenuGroup<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class FileMenuGroup<ItemType> : FileListView10.DateSort<ItemType>
		{
			public FileMenuGroup() { }
			public FileMenuGroup(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public FileMenuGroup(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileMenuGroup<ItemType>(); }
			protected override void BuildColumns() { Items = SortKinds<ItemType>(typeof(FileMenuGroup<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class EditMenuGroup<ItemType> : FileListView10.HiddenFilter<ItemType>
		{
			public EditMenuGroup() { }
			public EditMenuGroup(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public EditMenuGroup(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new EditMenuGroup<ItemType>(); }
			protected override void BuildColumns() { Items = SortKinds<ItemType>(typeof(EditMenuGroup<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class ShellItemSeven<ItemType> : FileListView10.FolderFilter<ItemType>
		{
			public ShellItemSeven() { }
			public ShellItemSeven(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ShellItemSeven(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ShellItemSeven<ItemType>(); }
			protected override void InitializeChain() { Items = SortKinds<ItemType>(typeof(ShellItemSeven<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class ShellItemEight<ItemType> : FileListView10.ExtensionSort<ItemType>
		{
			public ShellItemEight() { }
			public ShellItemEight(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ShellItemEight(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ShellItemEight<ItemType>(); }
			protected override void BuildItems() { Items = SortKinds<ItemType>(typeof(ShellItemEight<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class NavigationMenuGroup<ItemType> : FileListView10.ArchiveFilter2<ItemType>
		{
			public NavigationMenuGroup() { }
			public NavigationMenuGroup(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public NavigationMenuGroup(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new NavigationMenuGroup<ItemType>(); }
			protected override void InitializeSteps() { Items = SortKinds<ItemType>(typeof(NavigationMenuGroup<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class SelectionMenuGroup<ItemType> : FileListView10.CreateTimeSort<ItemType>
		{
			public SelectionMenuGroup() { }
			public SelectionMenuGroup(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public SelectionMenuGroup(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new SelectionMenuGroup<ItemType>(); }
			protected override void InitializeSteps() { Items = SortKinds<ItemType>(typeof(SelectionMenuGroup<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class PreviewMenuGroup<ItemType> : FileListView10.FileExistsFilter<ItemType>
		{
			public PreviewMenuGroup() { }
			public PreviewMenuGroup(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public PreviewMenuGroup(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new PreviewMenuGroup<ItemType>(); }
			protected override void InitializeChain() { Items = SortKinds<ItemType>(typeof(PreviewMenuGroup<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class ShellViewCompact<ItemType> : FileListView10.CreatedSort<ItemType>
		{
			public ShellViewCompact() { }
			public ShellViewCompact(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ShellViewCompact(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ShellViewCompact<ItemType>(); }
			protected override void InitializeChain() { Items = SortKinds<ItemType>(typeof(ShellViewCompact<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class ShellViewExpanded<ItemType> : FileListView10.AccessedSort<ItemType>
		{
			public ShellViewExpanded() { }
			public ShellViewExpanded(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ShellViewExpanded(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ShellViewExpanded<ItemType>(); }
			protected override void BuildFilters() { Items = SortKinds<ItemType>(typeof(ShellViewExpanded<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class ShellViewDense<ItemType> : FileListView10.AttributeSort<ItemType>
		{
			public ShellViewDense() { }
			public ShellViewDense(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ShellViewDense(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ShellViewDense<ItemType>(); }
			protected override void BuildFilters() { Items = SortKinds<ItemType>(typeof(ShellViewDense<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		public class ShellViewSimple<ItemType> : FileListView10.EncryptedSort<ItemType>
		{
			public ShellViewSimple() { }
			public ShellViewSimple(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ShellViewSimple(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ShellViewSimple<ItemType>(); }
			protected override void BuildColumns() { Items = SortKinds<ItemType>(typeof(ShellViewSimple<ItemType>), DisableDefaultSort, ColumnSource == null ? null : ColumnSource.Columns); }
		}

		/// <summary>
		/// The rule list of this view in its order and with its flags, without the kind that builds it: the
		/// file-id rule first, the others only once sync is initialized. With default sort kept, every rule
		/// sorts by default and the first group marker of the column source comes last.
		/// </summary>
		private static AppendResult[] SortKinds<ItemType>(Type except, bool disableDefaultSort, System.Collections.IEnumerable sourceColumns)
		{
			var rules = new List<AppendResult> { new FileIdSortRule<ItemType>(false, false, false, false) };
			if (FileSystemSyncView.IsInitialized)
			{
				rules.AddRange(new AppendResult[] { new FolderOrder<ItemType>(true, false, false, true), new SizeOrder<ItemType>(true, true, false, false),
					new FileViewRule<ItemType>(true, true, false, false), new ShellFolderRule<ItemType>(true, true, false, false),
					new ThumbnailRule<ItemType>(true, true, false, false), new PreviewRule<ItemType>(true, true, false, false),
					new ArchiveRule<ItemType>(true, false, false, false), new CompressionRule<ItemType>(true, false, false, false),
					new ContextMenuGroup<ItemType>(true, true, false, false),
					new FileMenuGroup<ItemType>(false, false, false, true), new EditMenuGroup<ItemType>(false, false, false, true),
					new ShellItemSeven<ItemType>(true, false, false, true), new ShellItemEight<ItemType>(true, true, true, false),
					new NavigationMenuGroup<ItemType>(true, false, false, false), new SelectionMenuGroup<ItemType>(true, true, false, true),
					new PreviewMenuGroup<ItemType>(false, false, true, false), new ShellViewCompact<ItemType>(false, false, true, false),
					new ShellViewExpanded<ItemType>(false, false, false, false), new ShellViewDense<ItemType>(true, true, true, false),
					new ShellViewSimple<ItemType>(true, true, true, false), new ColumnSetMinimal<ItemType>(true, true, false, false),
					new ColumnSetReadOnly<ItemType>(true, true, false, false), new ColumnSetHidden<ItemType>(true, true, false, false),
					new ColumnSetLegacy<ItemType>(true, true, false, true), new ExtraColumnSet<ItemType>(false, false, false) });
				rules.RemoveAll(d => d.GetType() == except);
			}
			if (!disableDefaultSort)
			{
				foreach (AppendResult rule in rules)
					rule.DisableDefaultSort = false;
				if (sourceColumns != null)
					foreach (AppendResult column in sourceColumns)
						if (column is GroupMarker) { rules.Add(column); break; }
			}
			return rules.ToArray();
		}
	}
}
