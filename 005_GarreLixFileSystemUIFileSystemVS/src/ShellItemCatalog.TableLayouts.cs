/*
 * Builds the column lists for the catalog's table layouts and several of its column types, and
 * defines a group node that passes sorting on to a successor. Each list builder starts from the
 * same nine base entries. It adds a larger extended set and then a FallbackItem only while
 * FileSystemSyncView.IsInitialized is true. Unless DisableDefaultSort is set, it clears
 * DisableDefaultSort on every entry and appends the first GroupMarker found in
 * ColumnSource.Columns. The result is stored in Items as an array. CurrentTableNode has no columns
 * of its own: its Append overloads hand the enumerable down the Next chain, and SearchNext keeps
 * going through the _909329986 link of each result while success stays true.
 */
using System;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using DependencyObject = System.Windows.DependencyObject;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB { // GarreLix.FileSystem.UI.FileSystemVShellDB
public partial class ShellItemCatalog: DependencyObject, IPagedDocument {
	public partial class DefaultTableLayout<ItemType>: FileListView10.ColumnSortChain<ItemType> {
		/// <summary>
		/// Produces the layout's entries in a fixed order, and the list order becomes the Items
		/// order. When the flag is set there are 9 base entries, 15 extended ones and 1
		/// FallbackItem, 25 in all, or 26 if a group marker is found. When the flag is not set
		/// there are 9, or 10 with a marker.
		/// </summary>
		protected override void BuildColumns() {
			// item is a scratch variable typed as AppendResult, so both loops below reach each
			// entry only through AppendResult's members.
			List<AppendResult> columns; AppendResult item;
            // The four bools are passed straight to each entry's constructor and nothing here
            // reads them back, so keep each entry's combination as listed when reordering or
            // adding entries.
            columns = new List<AppendResult>(new AppendResult[]{
				new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false)
				,new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true)
				,new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true)
				,new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.IconItem<ItemType>(true, false, false, true)
				});
			// The static flag is read once, at build time. A layout built before
			// FileSystemSyncView is initialized keeps only the nine base entries, and nothing here
			// rebuilds it if the flag turns true later.
			if (FileSystemSyncView.IsInitialized == true) {
				// AddRange keeps array order, so HiddenColumn follows IconItem directly and
				// CheckableMenuItem ends the extended set.
				columns.AddRange(new AppendResult[]{
						new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true)
						,new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true)
						,new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true)
					});
			}
			// The same flag is checked again, which puts FallbackItem after the extended set and
			// before any group marker. It uses the three-flag constructor, the only one
			// FallbackItem has besides the parameterless one.
			if (FileSystemSyncView.IsInitialized == true) {
				columns.AddRange(new []{
						new ShellItemCatalog.FallbackItem<ItemType>(false, false, false)
  				});
			}
			// When this layout's own DisableDefaultSort is true, the entries keep whatever
			// DisableDefaultSort value their constructors gave them, and no group marker is added.
			if (false == DisableDefaultSort) {
				// Every entry built above, base and extended alike, gets DisableDefaultSort set to
				// false. This loop runs before the marker is appended, so the marker's own setting
				// is not touched.
				foreach (var column in columns) { item = column; item.DisableDefaultSort = false; }
				// With no ColumnSource the list ends without a marker. Otherwise only the first
				// GroupMarker in ColumnSource.Columns is appended, as the same instance, and break
				// ends the scan. For example, columns [Name, marker A, marker B] add only A.
				if (ColumnSource != null)
				foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { columns.Add(item); break; } }
			}
			// Items gets a new array, so later changes to the local list do not reach it, and each
			// call replaces the previous Items completely.
			Items = columns.ToArray();
		}
	}
	/// <summary>
	/// Uses the same column recipe as DefaultTableLayout on a SystemFlagColumn base, and can also
	/// be created directly through its constructors and CreateInstance.
	/// </summary>
	public class CompactTableLayout<ItemType>: FileListView10.SystemFlagColumn<ItemType> {
		public CompactTableLayout() {}
		/// <summary>
		/// The three- and four-flag constructors pass their flags to the base unchanged; these are
		/// the two shapes used where entries are listed.
		/// </summary>
		public CompactTableLayout(bool first, bool second, bool last): base(first, second, last) {}
		public CompactTableLayout(bool first, bool second, bool extra, bool last): base(first, second, extra, last) {}
		/// <summary>
		/// Returns a fresh object made with the parameterless constructor, so flags passed to the
		/// other constructors are not carried over to it.
		/// </summary>
		public override AppendResult CreateInstance() { return new ShellItemCatalog.CompactTableLayout<ItemType>(); }
		/// <summary>
		/// Builds the same list as DefaultTableLayout entry for entry. The copies are independent,
		/// so a change to one recipe has to be repeated in each of the others.
		/// </summary>
		protected override void BuildColumns() {
			List<AppendResult> columns; AppendResult item;
            columns = new List<AppendResult>(new AppendResult[]{
				new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false)
				,new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true)
				,new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true)
				,new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.IconItem<ItemType>(true, false, false, true)
				});
			// Without initialization only the nine base entries above remain.
			if (FileSystemSyncView.IsInitialized == true) {
				columns.AddRange(new AppendResult[]{
						new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true)
						,new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true)
						,new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true)
					});
			}
			// FallbackItem goes last among the built entries, after CheckableMenuItem.
			if (FileSystemSyncView.IsInitialized == true) {
				columns.AddRange(new []{
						new ShellItemCatalog.FallbackItem<ItemType>(false, false, false)
  				});
			}
			// The sort reset and the marker lookup depend on this instance's DisableDefaultSort,
			// not on any flag of the entries.
			if (false == DisableDefaultSort) {
				foreach (var column in columns) { item = column; item.DisableDefaultSort = false; }
				if (ColumnSource != null)
				foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { columns.Add(item); break; } }
			}
			// Snapshot of the list, including the marker if one was found.
			Items = columns.ToArray();
		}
	}
	/// <summary>
	/// Same recipe again, on a TemporaryFlagColumn base.
	/// </summary>
	public class WideTableLayout<ItemType>: FileListView10.TemporaryFlagColumn<ItemType> {
		public WideTableLayout() {}
		public WideTableLayout(bool first, bool second, bool last): base(first, second, last) {}
		public WideTableLayout(bool first, bool second, bool extra, bool last): base(first, second, extra, last) {}
		/// <summary>
		/// As in the compact layout, the copy is default-constructed and keeps none of the
		/// original's constructor flags.
		/// </summary>
		public override AppendResult CreateInstance() { return new ShellItemCatalog.WideTableLayout<ItemType>(); }
		/// <summary>
		/// All 25 entries, plus an optional marker, are built exactly as in DefaultTableLayout.
		/// </summary>
		protected override void BuildColumns() {
			List<AppendResult> columns; AppendResult item;
            columns = new List<AppendResult>(new AppendResult[]{
				new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false)
				,new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true)
				,new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true)
				,new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.IconItem<ItemType>(true, false, false, true)
				});
			// Extended entries are added only after FileSystemSyncView has been initialized.
			if (FileSystemSyncView.IsInitialized == true) {
				columns.AddRange(new AppendResult[]{
						new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true)
						,new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true)
						,new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true)
					});
			}
			// Appended after the extended set and only under the same flag.
			if (FileSystemSyncView.IsInitialized == true) {
				columns.AddRange(new []{
						new ShellItemCatalog.FallbackItem<ItemType>(false, false, false)
  				});
			}
			// When set, DisableDefaultSort makes this method skip both the reset loop and the
			// marker lookup.
			if (false == DisableDefaultSort) {
				foreach (var column in columns) { item = column; item.DisableDefaultSort = false; }
				if (ColumnSource != null)
				foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { columns.Add(item); break; } }
			}
			// Replaces Items with the finished array.
			Items = columns.ToArray();
		}
	}
	/// <summary>
	/// A column type on a DateSortRule base whose own list follows the layouts' recipe, except that
	/// ProgressItem is left out of its extended set, giving 14 entries instead of 15.
	/// </summary>
	public class ProgressItem<ItemType>: FileListView10.DateSortRule<ItemType> {
		public ProgressItem() {}
		public ProgressItem(bool first, bool second, bool last): base(first, second, last) {}
		public ProgressItem(bool first, bool second, bool extra, bool last): base(first, second, extra, last) {}
		/// <summary>
		/// Default-constructed copy, so the flags are not carried over.
		/// </summary>
		public override AppendResult CreateInstance() { return new ShellItemCatalog.ProgressItem<ItemType>(); }
		/// <summary>
		/// When the flag is set the list holds 9 + 14 + 1 = 24 entries, plus an optional marker.
		/// </summary>
		protected override void BuildColumns() {
			List<AppendResult> columns; AppendResult item;
            columns = new List<AppendResult>(new AppendResult[]{
				new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false)
				,new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true)
				,new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true)
				,new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.IconItem<ItemType>(true, false, false, true)
				});
			// ProgressItem is missing here, so EncodingColumn is followed directly by
			// ShortcutItem.
			if (FileSystemSyncView.IsInitialized == true) {
				columns.AddRange(new AppendResult[]{
						new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true)
						,new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true)
						,new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true)
					});
			}
			if (FileSystemSyncView.IsInitialized == true) {
				columns.AddRange(new []{
						new ShellItemCatalog.FallbackItem<ItemType>(false, false, false)
  				});
			}
			// The same reset and marker rules as in the layouts apply.
			if (false == DisableDefaultSort) {
				foreach (var column in columns) { item = column; item.DisableDefaultSort = false; }
				if (ColumnSource != null)
				foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { columns.Add(item); break; } }
			}
			// Items replaced by the 24-entry array, or the 9-entry one, plus any marker.
			Items = columns.ToArray();
		}
	}
	/// <summary>
	/// A column type on a CompressedFilter base whose list leaves out ShortcutItem itself.
	/// </summary>
	public class ShortcutItem<ItemType>: FileListView10.CompressedFilter<ItemType> {
		public ShortcutItem() {}
		public ShortcutItem(bool first, bool second, bool last): base(first, second, last) {}
		public ShortcutItem(bool first, bool second, bool extra, bool last): base(first, second, extra, last) {}
		/// <summary>
		/// Overrides CreateNew rather than CreateInstance and returns a ShortcutItem made with the
		/// parameterless constructor.
		/// </summary>
		public override AppendResult CreateNew() { return new ShellItemCatalog.ShortcutItem<ItemType>(); }
		/// <summary>
		/// Same build steps as the layouts; only the extended set differs.
		/// </summary>
		protected override void BuildColumns() {
			List<AppendResult> columns; AppendResult item;
            columns = new List<AppendResult>(new AppendResult[]{
				new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false)
				,new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true)
				,new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true)
				,new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.IconItem<ItemType>(true, false, false, true)
				});
			// ShortcutItem is the one omitted here, so ProgressItem is followed by DropdownItem.
			if (FileSystemSyncView.IsInitialized == true) {
				columns.AddRange(new AppendResult[]{
						new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true)
						,new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true)
						,new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true)
					});
			}
			// FallbackItem still closes the built entries.
			if (FileSystemSyncView.IsInitialized == true) {
				columns.AddRange(new []{
						new ShellItemCatalog.FallbackItem<ItemType>(false, false, false)
  				});
			}
			if (false == DisableDefaultSort) {
				foreach (var column in columns) { item = column; item.DisableDefaultSort = false; }
				if (ColumnSource != null)
				foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { columns.Add(item); break; } }
			}
			// Published as an array of 24 or 9 entries, plus an optional marker.
			Items = columns.ToArray();
		}
	}
	/// <summary>
	/// A column type on a ChecksumSort base whose list leaves out DropdownItem itself.
	/// </summary>
	public class DropdownItem<ItemType>: FileListView10.ChecksumSort<ItemType> {
		public DropdownItem() {}
		public DropdownItem(bool first, bool second, bool last): base(first, second, last) {}
		public DropdownItem(bool first, bool second, bool extra, bool last): base(first, second, extra, last) {}
		/// <summary>
		/// A fresh, default-constructed DropdownItem.
		/// </summary>
		public override AppendResult CreateNew() { return new ShellItemCatalog.DropdownItem<ItemType>(); }
		protected override void BuildColumns() {
			List<AppendResult> columns; AppendResult item;
            columns = new List<AppendResult>(new AppendResult[]{
				new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false)
				,new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true)
				,new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true)
				,new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.IconItem<ItemType>(true, false, false, true)
				});
			// DropdownItem is omitted, so ShortcutItem is followed by CheckableMenuItem.
			if (FileSystemSyncView.IsInitialized == true) {
				columns.AddRange(new AppendResult[]{
						new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true)
						,new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true)
						,new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true)
					});
			}
			if (FileSystemSyncView.IsInitialized == true) {
				columns.AddRange(new []{
						new ShellItemCatalog.FallbackItem<ItemType>(false, false, false)
  				});
			}
			// Reset every entry and append the first marker, as in the other builders.
			if (false == DisableDefaultSort) {
				foreach (var column in columns) { item = column; item.DisableDefaultSort = false; }
				if (ColumnSource != null)
				foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { columns.Add(item); break; } }
			}
			// Replaces Items with the finished array.
			Items = columns.ToArray();
		}
	}
	/// <summary>
	/// A column type on a LastWriteRule base whose list leaves out CheckableMenuItem itself.
	/// </summary>
	public class CheckableMenuItem<ItemType>: FileListView10.LastWriteRule<ItemType> {
		public CheckableMenuItem() {}
		public CheckableMenuItem(bool first, bool second, bool last): base(first, second, last) {}
		public CheckableMenuItem(bool first, bool second, bool extra, bool last): base(first, second, extra, last) {}
		/// <summary>
		/// Returns a default-constructed CheckableMenuItem.
		/// </summary>
		public override AppendResult CreateNew() { return new ShellItemCatalog.CheckableMenuItem<ItemType>(); }
		/// <summary>
		/// The list is built in the BuildSteps override rather than BuildColumns, using the same
		/// steps as the other builders.
		/// </summary>
		protected override void BuildSteps() {
			List<AppendResult> columns; AppendResult item;
            columns = new List<AppendResult>(new AppendResult[]{
				new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false)
				,new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true)
				,new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false)
				,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true)
				,new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true)
				,new ShellItemCatalog.IconItem<ItemType>(true, false, false, true)
				});
			// CheckableMenuItem is omitted, so the extended set ends at DropdownItem.
			if (FileSystemSyncView.IsInitialized == true) {
				columns.AddRange(new AppendResult[]{
						new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true)
						,new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true)
						,new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false)
					});
			}
			if (FileSystemSyncView.IsInitialized == true) {
				columns.AddRange(new []{
						new ShellItemCatalog.FallbackItem<ItemType>(false, false, false)
  				});
			}
			// A marker appended here keeps its own DisableDefaultSort value.
			if (false == DisableDefaultSort) {
				foreach (var column in columns) { item = column; item.DisableDefaultSort = false; }
				if (ColumnSource != null)
				foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { columns.Add(item); break; } }
			}
			// Items replaced by the 24- or 9-entry array, plus any marker.
			Items = columns.ToArray();
		}
	}
	/// <summary>
	/// The entry appended last by every builder above, on an ArchiveSort base. It has no list of
	/// its own and no four-flag constructor.
	/// </summary>
	public class FallbackItem<ItemType>: FileListView10.ArchiveSort<ItemType> {
		public FallbackItem() {}
		public FallbackItem(bool first, bool second, bool last): base(first, second, last) {}
        /// <summary>
        /// Plain factory returning a FallbackItem made with the parameterless constructor.
        /// </summary>
        public override AppendResult CreateNew()
        {
            return new ShellItemCatalog.FallbackItem<ItemType>();
        }
        public override AppendResult CloneWithSet() {AppendResult copy = base.CloneWithSet(); (copy as ShellItemCatalog.FallbackItem<ItemType>).@set = @set; return copy;}
	}
	/// <summary>
	/// Group node with no columns that forwards Append calls to whatever Next holds.
	/// </summary>
	public class CurrentTableNode<ItemType>: GroupMarker {
		/// <summary>
		/// A fixed kind string, returned unchanged by every instance.
		/// </summary>
		public override string ColumnKind { get {return "_1371523116"; } }
		public CurrentTableNode() {
			// Marks the node as group-only as soon as it is constructed.
			IsGroupOnly = true;
		}
		public override string Name { get { return "CurrentTable"; } }
		/// <summary>
		/// A constant property key, shared by all instances.
		/// </summary>
		public override string Property { get { return "__1879299157"; } }
		/// <summary>
		/// The successor in the chain. It starts as null, so a new node forwards nothing until Next
		/// is assigned.
		/// </summary>
		AppendResult nextNode = null;
		public override AppendResult Next { get { return nextNode; } set { nextNode = value; } }
		/// <summary>
		/// The copy is new, so its Next is null; the link to the successor is not copied.
		/// </summary>
		public override AppendResult CreateCopy() { return new ShellItemCatalog.CurrentTableNode<ItemType>(); }
		
		/// <summary>
		/// Appends through the chain, then keeps walking while each step reports success. For
		/// example, if the first result's _909329986 is node B, B.SearchNext runs on the same Enum,
		/// and so on until a null link or a failure.
		/// </summary>
		public override void SearchNext<TElement>(ref IEnumerable<TElement> Enum, out bool success) {
			AppendResult result;
			// This overload passes no sort direction; it goes through the order overload with
			// order null.
			Append<TElement>(ref Enum, out result, out success);
			// All three conditions must hold. A null result, a null link or a failed step ends the
			// walk, and success keeps the last value it was given.
			if (result != null && result._909329986 != null && success == true) result._909329986.SearchNext<TElement>(ref Enum, out success);
		}
		
		/// <summary>
		/// Delegates with order set to null.
		/// </summary>
		public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool success) {
			Append<TElement>(ref Enum, null, out result, out success);
		}
		
		/// <summary>
		/// With no Next, success is true, result is null and Enum is unchanged, so a lone node is a
		/// successful no-op.
		/// </summary>
		public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? order, out AppendResult result, out bool success) {
			success = true; result = null;
			if (Next != null) {
				// Next takes over this node's ParameterExpr and has its _1422758704 reset to null
				// before appending, and Enum is passed by ref so Next can replace the sequence.
				Next.SortContext.ParameterExpr = SortContext.ParameterExpr;
				Next.SortContext._1422758704 = null;
				Next.Append<TElement>(ref Enum, order, out result, out success);
			}
		}
		/// <summary>
		/// Forwards the same way, except that Next receives the given parameter instead of this
		/// node's own ParameterExpr. This node's SortContext is left unchanged.
		/// </summary>
		public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref IEnumerable<TElement> Enum, bool? order, out AppendResult result, out bool success) {
			success = true; result = null;
			if (Next != null) {
				Next.SortContext.ParameterExpr = parameter;
				Next.SortContext._1422758704 = null;
				Next.Append<TElement>(ref Enum, order, out result, out success);
			}
		}
		/// <summary>
		/// Empty: the node contributes no columns of its own.
		/// </summary>
		protected override void BuildColumns() {}
	}
	/// <summary>
	/// Private delegate type for a parameterless factory that returns a TreeViewModel.
	/// </summary>
	private delegate TreeViewModel CreatePageDelegate();
}
}
