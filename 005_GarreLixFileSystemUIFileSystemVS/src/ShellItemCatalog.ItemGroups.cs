/*
 * Builds nested generic groups that each fill Items with an ordered array of AppendResult entries
 * when their build override runs. Each group starts from the same nine entries. While
 * FileSystemSyncView.IsInitialized is true, it then appends a larger block and a FallbackItem.
 * Unless DisableDefaultSort is set, it next clears DisableDefaultSort on every built entry and
 * adds the first GroupMarker found in ColumnSource.Columns. The groups differ in their
 * FileListView10 base, in the name of the build override and in which sibling groups they list as
 * entries, and Clone or CreateInstance returns a fresh instance made by the parameterless
 * constructor.
 */
using System.Collections.Generic;
using System.Linq;


using System.Windows;
using GarreLix;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ShellItemCatalog : DependencyObject, IPagedDocument
    {
        #region Query Classes
	    public partial class ExtendedItemGroup<ItemType> : FileListView10.AttributeSort<ItemType>
        {
		    /// <summary>
		    /// Both constructors only forward their flags to the AttributeSort base. This
		    /// three-flag form takes no isEditable value, so editability is left to the base's own
		    /// overload.
		    /// </summary>
		    public ExtendedItemGroup(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {}
		    /// <summary>
		    /// Four flags in the order visible, sortable, editable, key. Swapping two of these
		    /// bools still compiles but sets a different flag.
		    /// </summary>
		    public ExtendedItemGroup(bool isVisible,bool isSortable,bool isEditable,bool isKey) : base(isVisible,isSortable,isEditable,isKey) {}
            /// <summary>
            /// Rebuilds Items from a new list on every call, so entries from a previous call are
            /// replaced by new instances. The length depends on state read at call time: 9 entries
            /// when IsInitialized is false, 24 (9 + 14 + FallbackItem) when it is true, plus one if
            /// a GroupMarker is picked up.
            /// </summary>
            protected override void BuildFilters()
            {
                // These nine leading entries come first in every group here, so their positions in
                // Items stay fixed whatever the sync-view state; NameColumn is always at index 1,
                // for example.
                List<AppendResult> itemList = new List<AppendResult>
				{
					new BaseItem<ItemType>(false,false,false,false)
                    ,new NameColumn<ItemType>(true,false,false,true)
                    ,new CheckItem<ItemType>(true,false,false,true)
                    ,new DateColumn<ItemType>(true,false,false,false)
                    ,new ButtonItem<ItemType>(true,false,false,false)
                    ,new ExplorerContextCatalog<ItemType>(true,false,false,true)
                    ,new OwnerColumn<ItemType>(true,false,false,true)
                    ,new FlagColumn<ItemType>(true,false,false,true)
                    ,new IconItem<ItemType>(true,false,false,true)
                };
                // Appended only when FileSystemSyncView.IsInitialized is true. Unlike the other
                // groups, this block holds an EncodingColumn but no ExtendedItemGroup, so this
                // group never lists an instance of its own type.
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new HiddenColumn<ItemType>(false,false,false,true)
                        ,new HeaderItem<ItemType>(false,false,false,true)
                        ,new FooterItem<ItemType>(true,false,false,true)
                        ,new AccessColumn<ItemType>(true,true,true,false)
                        ,new ChecksumColumn<ItemType>(true,false,false,false)
                        ,new LayoutVariantD<ItemType>(true,true,false,true)
                        ,new ContextItem<ItemType>(false,false,true,false)
                        ,new ChildColumn<ItemType>(false,false,true,false)
                        ,new LayoutVariantH<ItemType>(false,false,false,false)
                        ,new EncodingColumn<ItemType>(true,true,true,false)
                        ,new ProgressItem<ItemType>(true,true,false,false)
                        ,new ShortcutItem<ItemType>(true,true,false,false)
                        ,new DropdownItem<ItemType>(true,true,false,false)
                        ,new CheckableMenuItem<ItemType>(true,true,false,true)
					}
			    );
                // A second check of the same flag appends FallbackItem after the block, so it is
                // the last built entry (index 23 here). When the flag is false, neither the block
                // nor FallbackItem appears.
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new FallbackItem<ItemType>(false,false,false)
					}
			    );
                // When this group's own DisableDefaultSort is false, every entry built above has
                // its DisableDefaultSort cleared. When it is true, the entries keep the values
                // their constructors set and no GroupMarker is sought. The brace that closes this
                // if sits on the next line, before the Items assignment.
                if (!DisableDefaultSort) { foreach (AppendResult item in itemList)  { item.DisableDefaultSort = false; }
				// Takes only the first GroupMarker in ColumnSource.Columns, since break stops the
				// scan, and appends it after FallbackItem. It is added after the loop above, so
				// its DisableDefaultSort is left as found. Items is assigned outside the if block,
				// so it is set on every call. Example: with the flag initialized, default sort on
				// and Columns = [A, marker1, marker2], Items gets 25 entries ending in marker1.
				if (ColumnSource != null) foreach (AppendResult item in ColumnSource.Columns) if (item is GroupMarker) { itemList.Add(item); break; } }  Items = itemList.ToArray();
            }
            /// <summary>
            /// The copy comes from the parameterless constructor, so none of this instance's
            /// constructor flags or built Items are passed to it.
            /// </summary>
            public override AppendResult Clone() { return new ExtendedItemGroup<ItemType>(); }
		}
	    /// <summary>
	    /// Follows the same build pattern as ExtendedItemGroup but derives from DefaultColumnSet
	    /// and overrides BuildColumns. Its block lists both an ExtendedItemGroup and an
	    /// EncodingColumn as entries, so one group's Items can hold other groups.
	    /// </summary>
	    public class DefaultItemGroup<ItemType> : FileListView10.DefaultColumnSet<ItemType>
        {
		    /// <summary>
		    /// Parameterless form used by Clone below; it passes nothing to the DefaultColumnSet
		    /// base.
		    /// </summary>
		    public DefaultItemGroup() : base() {}
		    public DefaultItemGroup(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {}
		    public DefaultItemGroup(bool isVisible,bool isSortable,bool isEditable,bool isKey) : base(isVisible,isSortable,isEditable,isKey) {}
            /// <summary>
            /// With IsInitialized true, this yields 25 built entries (9 + 15 + FallbackItem). That
            /// is one more than ExtendedItemGroup, because this block also holds an
            /// ExtendedItemGroup.
            /// </summary>
            protected override void BuildColumns()
            {
                // Same nine leading entries as the sibling groups. Each group spells out its own
                // copy, so a change here has to be repeated in every sibling's list.
                List<AppendResult> itemList = new List<AppendResult>
				{
					new BaseItem<ItemType>(false,false,false,false)
                    ,new NameColumn<ItemType>(true,false,false,true)
                    ,new CheckItem<ItemType>(true,false,false,true)
                    ,new DateColumn<ItemType>(true,false,false,false)
                    ,new ButtonItem<ItemType>(true,false,false,false)
                    ,new ExplorerContextCatalog<ItemType>(true,false,false,true)
                    ,new OwnerColumn<ItemType>(true,false,false,true)
                    ,new FlagColumn<ItemType>(true,false,false,true)
                    ,new IconItem<ItemType>(true,false,false,true)
                };
                // The embedded ExtendedItemGroup sits at index 18, between LayoutVariantH and
                // EncodingColumn. It is passed (true,true,true,false), which by its four-flag
                // constructor means visible, sortable, editable and not key.
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new HiddenColumn<ItemType>(false,false,false,true)
                        ,new HeaderItem<ItemType>(false,false,false,true)
                        ,new FooterItem<ItemType>(true,false,false,true)
                        ,new AccessColumn<ItemType>(true,true,true,false)
                        ,new ChecksumColumn<ItemType>(true,false,false,false)
                        ,new LayoutVariantD<ItemType>(true,true,false,true)
                        ,new ContextItem<ItemType>(false,false,true,false)
                        ,new ChildColumn<ItemType>(false,false,true,false)
                        ,new LayoutVariantH<ItemType>(false,false,false,false)
                        ,new ExtendedItemGroup<ItemType>(true,true,true,false)
                        ,new EncodingColumn<ItemType>(true,true,true,false)
                        ,new ProgressItem<ItemType>(true,true,false,false)
                        ,new ShortcutItem<ItemType>(true,true,false,false)
                        ,new DropdownItem<ItemType>(true,true,false,false)
                        ,new CheckableMenuItem<ItemType>(true,true,false,true)
					}
			    );
                // FallbackItem lands at index 24 here, right after CheckableMenuItem, and is the
                // only entry given three flags instead of four.
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new FallbackItem<ItemType>(false,false,false)
					}
			    );
                // Clears DisableDefaultSort on all 25 built entries (or 9 when uninitialized),
                // only while this group's own flag is false.
                if (!DisableDefaultSort) { foreach (AppendResult item in itemList)  { item.DisableDefaultSort = false; }
				// The first GroupMarker from ColumnSource.Columns becomes index 25 when
				// initialized. Items then takes an array snapshot of the list.
				if (ColumnSource != null) foreach (AppendResult item in ColumnSource.Columns) if (item is GroupMarker) { itemList.Add(item); break; } }  Items = itemList.ToArray();
            }
            /// <summary>
            /// Returns a default DefaultItemGroup built through the parameterless constructor, so
            /// this instance's flags are dropped.
            /// </summary>
            public override AppendResult Clone() { return new DefaultItemGroup<ItemType>(); }
		}
	    /// <summary>
	    /// Column group on EncryptedSort built with the same BuildColumns steps. Its block lists an
	    /// ExtendedItemGroup but, unlike the others, no EncodingColumn, so it holds no instance of
	    /// its own type.
	    /// </summary>
	    public class EncodingColumn<ItemType> : FileListView10.EncryptedSort<ItemType>
        {
		    /// <summary>
		    /// Parameterless constructor, the one Clone below calls.
		    /// </summary>
		    public EncodingColumn() : base() {}
		    public EncodingColumn(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {}
		    public EncodingColumn(bool isVisible,bool isSortable,bool isEditable,bool isKey) : base(isVisible,isSortable,isEditable,isKey) {}
            /// <summary>
            /// Yields 24 built entries when IsInitialized is true. ProgressItem moves up to index
            /// 19 because EncodingColumn is absent from the block.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> itemList = new List<AppendResult>
				{
					new BaseItem<ItemType>(false,false,false,false)
                    ,new NameColumn<ItemType>(true,false,false,true)
                    ,new CheckItem<ItemType>(true,false,false,true)
                    ,new DateColumn<ItemType>(true,false,false,false)
                    ,new ButtonItem<ItemType>(true,false,false,false)
                    ,new ExplorerContextCatalog<ItemType>(true,false,false,true)
                    ,new OwnerColumn<ItemType>(true,false,false,true)
                    ,new FlagColumn<ItemType>(true,false,false,true)
                    ,new IconItem<ItemType>(true,false,false,true)
                };
                // ExtendedItemGroup's own block lists an EncodingColumn, so each of these two
                // types includes a new instance of the other among its entries.
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new HiddenColumn<ItemType>(false,false,false,true)
                        ,new HeaderItem<ItemType>(false,false,false,true)
                        ,new FooterItem<ItemType>(true,false,false,true)
                        ,new AccessColumn<ItemType>(true,true,true,false)
                        ,new ChecksumColumn<ItemType>(true,false,false,false)
                        ,new LayoutVariantD<ItemType>(true,true,false,true)
                        ,new ContextItem<ItemType>(false,false,true,false)
                        ,new ChildColumn<ItemType>(false,false,true,false)
                        ,new LayoutVariantH<ItemType>(false,false,false,false)
                        ,new ExtendedItemGroup<ItemType>(true,true,true,false)
                        ,new ProgressItem<ItemType>(true,true,false,false)
                        ,new ShortcutItem<ItemType>(true,true,false,false)
                        ,new DropdownItem<ItemType>(true,true,false,false)
                        ,new CheckableMenuItem<ItemType>(true,true,false,true)
					}
			    );
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new FallbackItem<ItemType>(false,false,false)
					}
			    );
                // Same flag propagation and GroupMarker pickup as the other groups. With default
                // sort disabled, Items ends at FallbackItem, or at IconItem when uninitialized.
                if (!DisableDefaultSort) { foreach (AppendResult item in itemList)  { item.DisableDefaultSort = false; }
				if (ColumnSource != null) foreach (AppendResult item in ColumnSource.Columns) if (item is GroupMarker) { itemList.Add(item); break; } }  Items = itemList.ToArray();
            }
            /// <summary>
            /// Returns a fresh EncodingColumn made without arguments.
            /// </summary>
            public override AppendResult Clone() { return new EncodingColumn<ItemType>(); }
		}
	    /// <summary>
	    /// Derives from HiddenSort and builds the full 25-entry layout, including both
	    /// ExtendedItemGroup and EncodingColumn, the same contents DefaultItemGroup produces.
	    /// </summary>
	    public class FullItemGroup<ItemType> : FileListView10.HiddenSort<ItemType>
        {
		    public FullItemGroup() : base() {}
		    public FullItemGroup(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {}
		    public FullItemGroup(bool isVisible,bool isSortable,bool isEditable,bool isKey) : base(isVisible,isSortable,isEditable,isKey) {}
            /// <summary>
            /// Produces the same entries as DefaultItemGroup.BuildColumns; the difference is only
            /// the HiddenSort base the result lives in.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> itemList = new List<AppendResult>
				{
					new BaseItem<ItemType>(false,false,false,false)
                    ,new NameColumn<ItemType>(true,false,false,true)
                    ,new CheckItem<ItemType>(true,false,false,true)
                    ,new DateColumn<ItemType>(true,false,false,false)
                    ,new ButtonItem<ItemType>(true,false,false,false)
                    ,new ExplorerContextCatalog<ItemType>(true,false,false,true)
                    ,new OwnerColumn<ItemType>(true,false,false,true)
                    ,new FlagColumn<ItemType>(true,false,false,true)
                    ,new IconItem<ItemType>(true,false,false,true)
                };
                // Appended in a single AddRange, so the fifteen entries keep the order shown;
                // reordering them here reorders Items.
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new HiddenColumn<ItemType>(false,false,false,true)
                        ,new HeaderItem<ItemType>(false,false,false,true)
                        ,new FooterItem<ItemType>(true,false,false,true)
                        ,new AccessColumn<ItemType>(true,true,true,false)
                        ,new ChecksumColumn<ItemType>(true,false,false,false)
                        ,new LayoutVariantD<ItemType>(true,true,false,true)
                        ,new ContextItem<ItemType>(false,false,true,false)
                        ,new ChildColumn<ItemType>(false,false,true,false)
                        ,new LayoutVariantH<ItemType>(false,false,false,false)
                        ,new ExtendedItemGroup<ItemType>(true,true,true,false)
                        ,new EncodingColumn<ItemType>(true,true,true,false)
                        ,new ProgressItem<ItemType>(true,true,false,false)
                        ,new ShortcutItem<ItemType>(true,true,false,false)
                        ,new DropdownItem<ItemType>(true,true,false,false)
                        ,new CheckableMenuItem<ItemType>(true,true,false,true)
					}
			    );
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new FallbackItem<ItemType>(false,false,false)
					}
			    );
                // Example: with default sort enabled and ColumnSource null, all 25 entries get
                // DisableDefaultSort = false, and Items has 25 entries with no GroupMarker.
                if (!DisableDefaultSort) { foreach (AppendResult item in itemList)  { item.DisableDefaultSort = false; }
				if (ColumnSource != null) foreach (AppendResult item in ColumnSource.Columns) if (item is GroupMarker) { itemList.Add(item); break; } }  Items = itemList.ToArray();
            }
            /// <summary>
            /// Fresh FullItemGroup from the parameterless constructor, carrying none of this
            /// instance's flags.
            /// </summary>
            public override AppendResult Clone() { return new FullItemGroup<ItemType>(); }
		}
	    /// <summary>
	    /// NormalSort-based group with the same 25-entry column build as FullItemGroup.
	    /// </summary>
	    public class SecondaryItemGroup<ItemType> : FileListView10.NormalSort<ItemType>
        {
		    public SecondaryItemGroup() : base() {}
		    public SecondaryItemGroup(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {}
		    public SecondaryItemGroup(bool isVisible,bool isSortable,bool isEditable,bool isKey) : base(isVisible,isSortable,isEditable,isKey) {}
            /// <summary>
            /// When IsInitialized is false, only the nine base entries are built. That gives 9
            /// entries, or 10 if default sort is on and a GroupMarker is found.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> itemList = new List<AppendResult>
				{
					new BaseItem<ItemType>(false,false,false,false)
                    ,new NameColumn<ItemType>(true,false,false,true)
                    ,new CheckItem<ItemType>(true,false,false,true)
                    ,new DateColumn<ItemType>(true,false,false,false)
                    ,new ButtonItem<ItemType>(true,false,false,false)
                    ,new ExplorerContextCatalog<ItemType>(true,false,false,true)
                    ,new OwnerColumn<ItemType>(true,false,false,true)
                    ,new FlagColumn<ItemType>(true,false,false,true)
                    ,new IconItem<ItemType>(true,false,false,true)
                };
                // AccessColumn, ExtendedItemGroup and EncodingColumn all take the
                // (true,true,true,false) pattern and end up at indices 12, 18 and 19.
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new HiddenColumn<ItemType>(false,false,false,true)
                        ,new HeaderItem<ItemType>(false,false,false,true)
                        ,new FooterItem<ItemType>(true,false,false,true)
                        ,new AccessColumn<ItemType>(true,true,true,false)
                        ,new ChecksumColumn<ItemType>(true,false,false,false)
                        ,new LayoutVariantD<ItemType>(true,true,false,true)
                        ,new ContextItem<ItemType>(false,false,true,false)
                        ,new ChildColumn<ItemType>(false,false,true,false)
                        ,new LayoutVariantH<ItemType>(false,false,false,false)
                        ,new ExtendedItemGroup<ItemType>(true,true,true,false)
                        ,new EncodingColumn<ItemType>(true,true,true,false)
                        ,new ProgressItem<ItemType>(true,true,false,false)
                        ,new ShortcutItem<ItemType>(true,true,false,false)
                        ,new DropdownItem<ItemType>(true,true,false,false)
                        ,new CheckableMenuItem<ItemType>(true,true,false,true)
					}
			    );
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new FallbackItem<ItemType>(false,false,false)
					}
			    );
                // If this group's DisableDefaultSort is true, the GroupMarker scan is skipped
                // entirely, even when ColumnSource holds one.
                if (!DisableDefaultSort) { foreach (AppendResult item in itemList)  { item.DisableDefaultSort = false; }
				if (ColumnSource != null) foreach (AppendResult item in ColumnSource.Columns) if (item is GroupMarker) { itemList.Add(item); break; } }  Items = itemList.ToArray();
            }
            /// <summary>
            /// Like the other Clone overrides, ignores this instance's constructor flags.
            /// </summary>
            public override AppendResult Clone() { return new SecondaryItemGroup<ItemType>(); }
		}
	    /// <summary>
	    /// Filter-style group on NotContentIndexedFilter. It has the same list and steps, but its
	    /// override is BuildItems rather than BuildColumns.
	    /// </summary>
	    public class TertiaryItemGroup<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
        {
		    public TertiaryItemGroup() : base() {}
		    public TertiaryItemGroup(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {}
		    public TertiaryItemGroup(bool isVisible,bool isSortable,bool isEditable,bool isKey) : base(isVisible,isSortable,isEditable,isKey) {}
            /// <summary>
            /// Produces the same 25-entry layout as FullItemGroup when IsInitialized is true; only
            /// the overridden hook differs.
            /// </summary>
            protected override void BuildItems()
            {
                List<AppendResult> itemList = new List<AppendResult>
				{
					new BaseItem<ItemType>(false,false,false,false)
                    ,new NameColumn<ItemType>(true,false,false,true)
                    ,new CheckItem<ItemType>(true,false,false,true)
                    ,new DateColumn<ItemType>(true,false,false,false)
                    ,new ButtonItem<ItemType>(true,false,false,false)
                    ,new ExplorerContextCatalog<ItemType>(true,false,false,true)
                    ,new OwnerColumn<ItemType>(true,false,false,true)
                    ,new FlagColumn<ItemType>(true,false,false,true)
                    ,new IconItem<ItemType>(true,false,false,true)
                };
                // All fifteen entries are created anew on each call, and none is shared with the
                // block built by any other group.
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new HiddenColumn<ItemType>(false,false,false,true)
                        ,new HeaderItem<ItemType>(false,false,false,true)
                        ,new FooterItem<ItemType>(true,false,false,true)
                        ,new AccessColumn<ItemType>(true,true,true,false)
                        ,new ChecksumColumn<ItemType>(true,false,false,false)
                        ,new LayoutVariantD<ItemType>(true,true,false,true)
                        ,new ContextItem<ItemType>(false,false,true,false)
                        ,new ChildColumn<ItemType>(false,false,true,false)
                        ,new LayoutVariantH<ItemType>(false,false,false,false)
                        ,new ExtendedItemGroup<ItemType>(true,true,true,false)
                        ,new EncodingColumn<ItemType>(true,true,true,false)
                        ,new ProgressItem<ItemType>(true,true,false,false)
                        ,new ShortcutItem<ItemType>(true,true,false,false)
                        ,new DropdownItem<ItemType>(true,true,false,false)
                        ,new CheckableMenuItem<ItemType>(true,true,false,true)
					}
			    );
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new FallbackItem<ItemType>(false,false,false)
					}
			    );
                // Entries keep their constructor-given DisableDefaultSort values when this group's
                // own flag is true.
                if (!DisableDefaultSort) { foreach (AppendResult item in itemList)  { item.DisableDefaultSort = false; }
				if (ColumnSource != null) foreach (AppendResult item in ColumnSource.Columns) if (item is GroupMarker) { itemList.Add(item); break; } }  Items = itemList.ToArray();
            }
            /// <summary>
            /// Returns a new TertiaryItemGroup with no flags passed.
            /// </summary>
            public override AppendResult Clone() { return new TertiaryItemGroup<ItemType>(); }
		}
	    /// <summary>
	    /// OfflineFilter-based group with the same build as TertiaryItemGroup. It produces copies
	    /// through CreateInstance instead of Clone.
	    /// </summary>
	    public class AdvancedItemGroup<ItemType> : FileListView10.OfflineFilter<ItemType>
        {
		    public AdvancedItemGroup() : base() {}
		    public AdvancedItemGroup(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {}
		    public AdvancedItemGroup(bool isVisible,bool isSortable,bool isEditable,bool isKey) : base(isVisible,isSortable,isEditable,isKey) {}
            /// <summary>
            /// Same 25-entry BuildItems layout; the flag state at call time decides whether it
            /// collapses to nine entries.
            /// </summary>
            protected override void BuildItems()
            {
                List<AppendResult> itemList = new List<AppendResult>
				{
					new BaseItem<ItemType>(false,false,false,false)
                    ,new NameColumn<ItemType>(true,false,false,true)
                    ,new CheckItem<ItemType>(true,false,false,true)
                    ,new DateColumn<ItemType>(true,false,false,false)
                    ,new ButtonItem<ItemType>(true,false,false,false)
                    ,new ExplorerContextCatalog<ItemType>(true,false,false,true)
                    ,new OwnerColumn<ItemType>(true,false,false,true)
                    ,new FlagColumn<ItemType>(true,false,false,true)
                    ,new IconItem<ItemType>(true,false,false,true)
                };
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new HiddenColumn<ItemType>(false,false,false,true)
                        ,new HeaderItem<ItemType>(false,false,false,true)
                        ,new FooterItem<ItemType>(true,false,false,true)
                        ,new AccessColumn<ItemType>(true,true,true,false)
                        ,new ChecksumColumn<ItemType>(true,false,false,false)
                        ,new LayoutVariantD<ItemType>(true,true,false,true)
                        ,new ContextItem<ItemType>(false,false,true,false)
                        ,new ChildColumn<ItemType>(false,false,true,false)
                        ,new LayoutVariantH<ItemType>(false,false,false,false)
                        ,new ExtendedItemGroup<ItemType>(true,true,true,false)
                        ,new EncodingColumn<ItemType>(true,true,true,false)
                        ,new ProgressItem<ItemType>(true,true,false,false)
                        ,new ShortcutItem<ItemType>(true,true,false,false)
                        ,new DropdownItem<ItemType>(true,true,false,false)
                        ,new CheckableMenuItem<ItemType>(true,true,false,true)
					}
			    );
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new FallbackItem<ItemType>(false,false,false)
					}
			    );
                // The marker scan stops at the first match, so later GroupMarker entries in
                // ColumnSource.Columns are never added.
                if (!DisableDefaultSort) { foreach (AppendResult item in itemList)  { item.DisableDefaultSort = false; }
				if (ColumnSource != null) foreach (AppendResult item in ColumnSource.Columns) if (item is GroupMarker) { itemList.Add(item); break; } }  Items = itemList.ToArray();
            }
            /// <summary>
            /// Fills the role Clone has in the earlier groups and returns an AdvancedItemGroup made
            /// without flags.
            /// </summary>
            public override AppendResult CreateInstance() { return new AdvancedItemGroup<ItemType>(); }
		}
	    /// <summary>
	    /// ReparsePointFilter-based group, with the same BuildItems contents and CreateInstance
	    /// copying as AdvancedItemGroup.
	    /// </summary>
	    public class SpecialItemGroup<ItemType> : FileListView10.ReparsePointFilter<ItemType>
        {
		    public SpecialItemGroup() : base() {}
		    public SpecialItemGroup(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {}
		    public SpecialItemGroup(bool isVisible,bool isSortable,bool isEditable,bool isKey) : base(isVisible,isSortable,isEditable,isKey) {}
            /// <summary>
            /// Each call creates new entry objects, including new nested ExtendedItemGroup and
            /// EncodingColumn instances when IsInitialized is true.
            /// </summary>
            protected override void BuildItems()
            {
                List<AppendResult> itemList = new List<AppendResult>
				{
					new BaseItem<ItemType>(false,false,false,false)
                    ,new NameColumn<ItemType>(true,false,false,true)
                    ,new CheckItem<ItemType>(true,false,false,true)
                    ,new DateColumn<ItemType>(true,false,false,false)
                    ,new ButtonItem<ItemType>(true,false,false,false)
                    ,new ExplorerContextCatalog<ItemType>(true,false,false,true)
                    ,new OwnerColumn<ItemType>(true,false,false,true)
                    ,new FlagColumn<ItemType>(true,false,false,true)
                    ,new IconItem<ItemType>(true,false,false,true)
                };
                // Indices match DefaultItemGroup, running from HiddenColumn at 9 through
                // CheckableMenuItem at 23.
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new HiddenColumn<ItemType>(false,false,false,true)
                        ,new HeaderItem<ItemType>(false,false,false,true)
                        ,new FooterItem<ItemType>(true,false,false,true)
                        ,new AccessColumn<ItemType>(true,true,true,false)
                        ,new ChecksumColumn<ItemType>(true,false,false,false)
                        ,new LayoutVariantD<ItemType>(true,true,false,true)
                        ,new ContextItem<ItemType>(false,false,true,false)
                        ,new ChildColumn<ItemType>(false,false,true,false)
                        ,new LayoutVariantH<ItemType>(false,false,false,false)
                        ,new ExtendedItemGroup<ItemType>(true,true,true,false)
                        ,new EncodingColumn<ItemType>(true,true,true,false)
                        ,new ProgressItem<ItemType>(true,true,false,false)
                        ,new ShortcutItem<ItemType>(true,true,false,false)
                        ,new DropdownItem<ItemType>(true,true,false,false)
                        ,new CheckableMenuItem<ItemType>(true,true,false,true)
					}
			    );
                if (FileSystemSyncView.IsInitialized) itemList.AddRange
				(
					new AppendResult[]
					{
						new FallbackItem<ItemType>(false,false,false)
					}
			    );
                // A GroupMarker, if found, ends up after FallbackItem at index 25 when
                // initialized, or at index 9 when not.
                if (!DisableDefaultSort) { foreach (AppendResult item in itemList)  { item.DisableDefaultSort = false; }
				if (ColumnSource != null) foreach (AppendResult item in ColumnSource.Columns) if (item is GroupMarker) { itemList.Add(item); break; } }  Items = itemList.ToArray();
            }
            /// <summary>
            /// Returns a new SpecialItemGroup built with the base defaults.
            /// </summary>
            public override AppendResult CreateInstance() { return new SpecialItemGroup<ItemType>(); }
		}
	    public partial class DefaultTableLayout<ItemType> : FileListView10.ColumnSortChain<ItemType>
        {
		    /// <summary>
		    /// These constructors only forward their flags to ColumnSortChain.
		    /// </summary>
		    public DefaultTableLayout() : base() {}
		    public DefaultTableLayout(bool isVisible,bool isSortable,bool isKey) : base(isVisible,isSortable,isKey) {}
		    public DefaultTableLayout(bool isVisible,bool isSortable,bool isEditable,bool isKey) : base(isVisible,isSortable,isEditable,isKey) {}
            /// <summary>
            /// Returns a new DefaultTableLayout made without arguments, so the copy starts from
            /// ColumnSortChain's defaults rather than this instance's flags.
            /// </summary>
            public override AppendResult CreateInstance() { return new DefaultTableLayout<ItemType>(); }
		}

        #endregion
	}
}
