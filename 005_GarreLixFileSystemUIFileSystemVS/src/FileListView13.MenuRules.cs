/*
 * Nested generic rule sets inside FileListView13, each deriving from a different FileListView10
 * base and filling its inherited Items array through one overridden build method. Every build
 * follows one recipe: start with a FileIdSort, add a fixed run of behaviour and rule objects and
 * then an AllColumnsBehavior only while FileSystemSyncView.IsInitialized is true, then, unless
 * DisableDefaultSort is set, clear DisableDefaultSort on each entry and append the first
 * GroupMarker from ColumnSource.Columns. ArchiveMenuRules and PreviewMenuRules each put the other
 * in their list but leave themselves out. Every class but DefaultMenuRules also offers a Clone or
 * CreateInstance override that returns a fresh instance from the parameterless constructor.
 */
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Data.Linq;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView13 : DependencyObject, IPagedDocument
	{
		public partial class DefaultMenuRules<ItemType> : FileListView10.ArchiveFilter<ItemType>
		{
			/// <summary>
			/// Fills Items with the ordered entries of this rule set; the order in the list is the
			/// order in the resulting array. With FileSystemSyncView.IsInitialized true the array
			/// has 1 + 15 + 1 = 17 entries, or 18 when a GroupMarker is found in ColumnSource; with
			/// it false only FileIdSort remains, giving 1 or 2 entries.
			/// </summary>
			protected override void BuildFilters()
			{
				// FileIdSort is added before any condition is checked, so it is always the first
				// entry and Items is never empty.
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false) });
				// The fixed run depends only on the initialization flag; the four booleans of each
				// entry are passed straight to that entry's constructor and are the same across
				// every class in this file, except that ArchiveMenuRules and PreviewMenuRules
				// leave their own type out of the run.
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new ExtendedSortSet<ItemType>(false, false, false, true),
				        new ExtBehavior<ItemType>(false, false, false, true),
				        new CreatedBehavior<ItemType>(true, false, false, true),
				        new ModifiedBehavior<ItemType>(true, true, true, false),
				        new IdBehavior<ItemType>(true, false, false, false),
				        new OwnerBehavior<ItemType>(true, true, false, true),
				        new PathBehavior<ItemType>(false, false, true, false),
				        new ShellHistoryItems<ItemType>(false, false, true, false),
				        new ShellTrashItems<ItemType>(false, false, false, false),
				        new ArchiveMenuRules<ItemType>(true, true, true, false),
				        new PreviewMenuRules<ItemType>(true, true, true, false),
				        new OrderBehavior<ItemType>(true, true, false, false),
				        new ExtendedShellColumns<ItemType>(true, true, false, false),
				        new OffsetBehavior<ItemType>(true, true, false, false),
				        new FilteredShellColumns<ItemType>(true, true, false, true)
				    });
				// The flag is checked a second time, so AllColumnsBehavior is appended after
				// FilteredShellColumns and ends up as the last fixed entry, ahead of any
				// GroupMarker added below.
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new AllColumnsBehavior<ItemType>(false, false, false)
				    });
				// When this rule set has DisableDefaultSort set, the entries keep whatever
				// DisableDefaultSort value their own constructors gave them and no GroupMarker is
				// looked up.
				if (!DisableDefaultSort)
				{
				    // Forces every entry built so far, FileIdSort included, to have default
				    // sorting enabled, matching this rule set's own false setting.
				    foreach (AppendResult item in items)
				        item.DisableDefaultSort = false;
				    // A null ColumnSource is skipped, so no GroupMarker is added and the list ends
				    // with the fixed entries.
				    if (ColumnSource != null)
				    {
				        // Walks the existing columns in their order; only the first GroupMarker
				        // counts, and the break stops the loop so at most one is appended even if
				        // several exist.
				        foreach (AppendResult column in ColumnSource.Columns)
				        {
				            // The GroupMarker object itself is appended, not a copy, so it is
				            // shared between ColumnSource.Columns and this Items array.
				            if (column is GroupMarker)
				            {
				                items.Add(column);
				                break;
				            }
				        }
				    }
				}
				// ToArray makes a new array, so later changes to the local list do not reach
				// Items; each build replaces Items as a whole.
				Items = items.ToArray();
			}
		}

        /// <summary>
        /// Rule set over FileListView10.HiddenSort; its BuildColumns repeats the DefaultMenuRules
        /// recipe with the same fifteen fixed entries.
        /// </summary>
        public class SearchMenuRules<ItemType> : FileListView10.HiddenSort<ItemType>
        {
			public SearchMenuRules() : base() {}
			/// <summary>
			/// The three-argument form passes option1, option2 and option4 to the base, so the
			/// third option slot is left to the base constructor.
			/// </summary>
			public SearchMenuRules(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			public SearchMenuRules(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) {}
			/// <summary>
			/// The copy is made with the parameterless constructor; this instance's constructor
			/// arguments are not handed to it here.
			/// </summary>
			public override AppendResult Clone()
			{
				return new SearchMenuRules<ItemType>();
			}

			/// <summary>
			/// Same steps as DefaultMenuRules.BuildFilters, giving 17 entries when initialized,
			/// plus one when a GroupMarker is found.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false) });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new ExtendedSortSet<ItemType>(false, false, false, true),
				        new ExtBehavior<ItemType>(false, false, false, true),
				        new CreatedBehavior<ItemType>(true, false, false, true),
				        new ModifiedBehavior<ItemType>(true, true, true, false),
				        new IdBehavior<ItemType>(true, false, false, false),
				        new OwnerBehavior<ItemType>(true, true, false, true),
				        new PathBehavior<ItemType>(false, false, true, false),
				        new ShellHistoryItems<ItemType>(false, false, true, false),
				        new ShellTrashItems<ItemType>(false, false, false, false),
				        new ArchiveMenuRules<ItemType>(true, true, true, false),
				        new PreviewMenuRules<ItemType>(true, true, true, false),
				        new OrderBehavior<ItemType>(true, true, false, false),
				        new ExtendedShellColumns<ItemType>(true, true, false, false),
				        new OffsetBehavior<ItemType>(true, true, false, false),
				        new FilteredShellColumns<ItemType>(true, true, false, true)
				    });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new AllColumnsBehavior<ItemType>(false, false, false)
				    });
				if (!DisableDefaultSort)
				{
				    foreach (AppendResult item in items)
				        item.DisableDefaultSort = false;
				    if (ColumnSource != null)
				    {
				        foreach (AppendResult column in ColumnSource.Columns)
				        {
				            if (column is GroupMarker)
				            {
				                items.Add(column);
				                break;
				            }
				        }
				    }
				}
				Items = items.ToArray();
			}
        }

		/// <summary>
		/// Rule set over FileListView10.OfflineFilter; its BuildItems repeats the shared recipe
		/// with the full fifteen fixed entries.
		/// </summary>
		public class TrashMenuRules<ItemType> : FileListView10.OfflineFilter<ItemType>
		{
			#region C'tors
		 	public TrashMenuRules() : base() {}
			public TrashMenuRules(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			public TrashMenuRules(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) {}
			#endregion
			
			/// <summary>
			/// Returns a new instance through the parameterless constructor, without the option
			/// values this one was built with.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new TrashMenuRules<ItemType>();
			}

			/// <summary>
			/// Builds FileIdSort first, the fixed run and AllColumnsBehavior only while
			/// initialized, then the optional GroupMarker, exactly as DefaultMenuRules does.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false) });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new ExtendedSortSet<ItemType>(false, false, false, true),
				        new ExtBehavior<ItemType>(false, false, false, true),
				        new CreatedBehavior<ItemType>(true, false, false, true),
				        new ModifiedBehavior<ItemType>(true, true, true, false),
				        new IdBehavior<ItemType>(true, false, false, false),
				        new OwnerBehavior<ItemType>(true, true, false, true),
				        new PathBehavior<ItemType>(false, false, true, false),
				        new ShellHistoryItems<ItemType>(false, false, true, false),
				        new ShellTrashItems<ItemType>(false, false, false, false),
				        new ArchiveMenuRules<ItemType>(true, true, true, false),
				        new PreviewMenuRules<ItemType>(true, true, true, false),
				        new OrderBehavior<ItemType>(true, true, false, false),
				        new ExtendedShellColumns<ItemType>(true, true, false, false),
				        new OffsetBehavior<ItemType>(true, true, false, false),
				        new FilteredShellColumns<ItemType>(true, true, false, true)
				    });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new AllColumnsBehavior<ItemType>(false, false, false)
				    });
				if (!DisableDefaultSort)
				{
				    foreach (AppendResult item in items)
				        item.DisableDefaultSort = false;
				    if (ColumnSource != null)
				    {
				        foreach (AppendResult column in ColumnSource.Columns)
				        {
				            if (column is GroupMarker)
				            {
				                items.Add(column);
				                break;
				            }
				        }
				    }
				}
				Items = items.ToArray();
			}
		}

        /// <summary>
        /// Rule set over FileListView10.NormalSort whose column list matches DefaultMenuRules entry
        /// for entry.
        /// </summary>
        public class PropertiesMenuRules<ItemType> : FileListView10.NormalSort<ItemType>
        {
			public PropertiesMenuRules() : base() {}
			public PropertiesMenuRules(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			public PropertiesMenuRules(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) {}
			/// <summary>
			/// Fresh instance from the parameterless constructor; option flags are not carried
			/// across by this method.
			/// </summary>
			public override AppendResult Clone()
			{
				return new PropertiesMenuRules<ItemType>();
			}

			/// <summary>
			/// Same recipe: 1 entry uninitialized, 17 initialized, plus the first GroupMarker of
			/// ColumnSource when DisableDefaultSort is false.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false) });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new ExtendedSortSet<ItemType>(false, false, false, true),
				        new ExtBehavior<ItemType>(false, false, false, true),
				        new CreatedBehavior<ItemType>(true, false, false, true),
				        new ModifiedBehavior<ItemType>(true, true, true, false),
				        new IdBehavior<ItemType>(true, false, false, false),
				        new OwnerBehavior<ItemType>(true, true, false, true),
				        new PathBehavior<ItemType>(false, false, true, false),
				        new ShellHistoryItems<ItemType>(false, false, true, false),
				        new ShellTrashItems<ItemType>(false, false, false, false),
				        new ArchiveMenuRules<ItemType>(true, true, true, false),
				        new PreviewMenuRules<ItemType>(true, true, true, false),
				        new OrderBehavior<ItemType>(true, true, false, false),
				        new ExtendedShellColumns<ItemType>(true, true, false, false),
				        new OffsetBehavior<ItemType>(true, true, false, false),
				        new FilteredShellColumns<ItemType>(true, true, false, true)
				    });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new AllColumnsBehavior<ItemType>(false, false, false)
				    });
				if (!DisableDefaultSort)
				{
				    foreach (AppendResult item in items)
				        item.DisableDefaultSort = false;
				    if (ColumnSource != null)
				    {
				        foreach (AppendResult column in ColumnSource.Columns)
				        {
				            if (column is GroupMarker)
				            {
				                items.Add(column);
				                break;
				            }
				        }
				    }
				}
				Items = items.ToArray();
			}
        }

		/// <summary>
		/// Rule set over FileListView10.NotContentIndexedFilter, filled through BuildItems with the
		/// shared recipe.
		/// </summary>
		public class SharingMenuRules<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
		{
			#region C'tors
		 	public SharingMenuRules() : base() {}
			public SharingMenuRules(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			public SharingMenuRules(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) {}
			#endregion
			
			/// <summary>
			/// The copy comes from the parameterless constructor, so it starts from the base
			/// defaults, not from this instance's options.
			/// </summary>
			public override AppendResult Clone()
			{
				return new SharingMenuRules<ItemType>();
			}

			/// <summary>
			/// Identical list to DefaultMenuRules; DisableDefaultSort on this instance decides
			/// whether entries are reset and whether a GroupMarker is appended.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false) });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new ExtendedSortSet<ItemType>(false, false, false, true),
				        new ExtBehavior<ItemType>(false, false, false, true),
				        new CreatedBehavior<ItemType>(true, false, false, true),
				        new ModifiedBehavior<ItemType>(true, true, true, false),
				        new IdBehavior<ItemType>(true, false, false, false),
				        new OwnerBehavior<ItemType>(true, true, false, true),
				        new PathBehavior<ItemType>(false, false, true, false),
				        new ShellHistoryItems<ItemType>(false, false, true, false),
				        new ShellTrashItems<ItemType>(false, false, false, false),
				        new ArchiveMenuRules<ItemType>(true, true, true, false),
				        new PreviewMenuRules<ItemType>(true, true, true, false),
				        new OrderBehavior<ItemType>(true, true, false, false),
				        new ExtendedShellColumns<ItemType>(true, true, false, false),
				        new OffsetBehavior<ItemType>(true, true, false, false),
				        new FilteredShellColumns<ItemType>(true, true, false, true)
				    });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new AllColumnsBehavior<ItemType>(false, false, false)
				    });
				if (!DisableDefaultSort)
				{
				    foreach (AppendResult item in items)
				        item.DisableDefaultSort = false;
				    if (ColumnSource != null)
				    {
				        foreach (AppendResult column in ColumnSource.Columns)
				        {
				            if (column is GroupMarker)
				            {
				                items.Add(column);
				                break;
				            }
				        }
				    }
				}
				Items = items.ToArray();
			}
		}

        /// <summary>
        /// Rule set over FileListView10.ReparsePointFilter using the shared recipe in BuildItems.
        /// </summary>
        public class NetworkMenuRules<ItemType> : FileListView10.ReparsePointFilter<ItemType>
        {
			public NetworkMenuRules() : base() {}
			public NetworkMenuRules(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			public NetworkMenuRules(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) {}
			/// <summary>
			/// New instance from the parameterless constructor; the boolean options of this
			/// instance are not passed on here.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new NetworkMenuRules<ItemType>();
			}

			/// <summary>
			/// Same entries and order as DefaultMenuRules, ending with AllColumnsBehavior and then
			/// at most one GroupMarker.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false) });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new ExtendedSortSet<ItemType>(false, false, false, true),
				        new ExtBehavior<ItemType>(false, false, false, true),
				        new CreatedBehavior<ItemType>(true, false, false, true),
				        new ModifiedBehavior<ItemType>(true, true, true, false),
				        new IdBehavior<ItemType>(true, false, false, false),
				        new OwnerBehavior<ItemType>(true, true, false, true),
				        new PathBehavior<ItemType>(false, false, true, false),
				        new ShellHistoryItems<ItemType>(false, false, true, false),
				        new ShellTrashItems<ItemType>(false, false, false, false),
				        new ArchiveMenuRules<ItemType>(true, true, true, false),
				        new PreviewMenuRules<ItemType>(true, true, true, false),
				        new OrderBehavior<ItemType>(true, true, false, false),
				        new ExtendedShellColumns<ItemType>(true, true, false, false),
				        new OffsetBehavior<ItemType>(true, true, false, false),
				        new FilteredShellColumns<ItemType>(true, true, false, true)
				    });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new AllColumnsBehavior<ItemType>(false, false, false)
				    });
				if (!DisableDefaultSort)
				{
				    foreach (AppendResult item in items)
				        item.DisableDefaultSort = false;
				    if (ColumnSource != null)
				    {
				        foreach (AppendResult column in ColumnSource.Columns)
				        {
				            if (column is GroupMarker)
				            {
				                items.Add(column);
				                break;
				            }
				        }
				    }
				}
				Items = items.ToArray();
			}
        }

        /// <summary>
        /// Rule set over FileListView10.ColumnSortChain whose BuildColumns uses the shared recipe.
        /// </summary>
        public class SyncMenuRules<ItemType> : FileListView10.ColumnSortChain<ItemType>
        {
			public SyncMenuRules() : base() {}
			public SyncMenuRules(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			public SyncMenuRules(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) {}
			/// <summary>
			/// Returns a default-constructed instance; none of this instance's constructor
			/// arguments are reused.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new SyncMenuRules<ItemType>();
			}

			/// <summary>
			/// Follows the DefaultMenuRules steps exactly, so the initialized list has 17 entries
			/// before any GroupMarker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false) });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new ExtendedSortSet<ItemType>(false, false, false, true),
				        new ExtBehavior<ItemType>(false, false, false, true),
				        new CreatedBehavior<ItemType>(true, false, false, true),
				        new ModifiedBehavior<ItemType>(true, true, true, false),
				        new IdBehavior<ItemType>(true, false, false, false),
				        new OwnerBehavior<ItemType>(true, true, false, true),
				        new PathBehavior<ItemType>(false, false, true, false),
				        new ShellHistoryItems<ItemType>(false, false, true, false),
				        new ShellTrashItems<ItemType>(false, false, false, false),
				        new ArchiveMenuRules<ItemType>(true, true, true, false),
				        new PreviewMenuRules<ItemType>(true, true, true, false),
				        new OrderBehavior<ItemType>(true, true, false, false),
				        new ExtendedShellColumns<ItemType>(true, true, false, false),
				        new OffsetBehavior<ItemType>(true, true, false, false),
				        new FilteredShellColumns<ItemType>(true, true, false, true)
				    });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new AllColumnsBehavior<ItemType>(false, false, false)
				    });
				if (!DisableDefaultSort)
				{
				    foreach (AppendResult item in items)
				        item.DisableDefaultSort = false;
				    if (ColumnSource != null)
				    {
				        foreach (AppendResult column in ColumnSource.Columns)
				        {
				            if (column is GroupMarker)
				            {
				                items.Add(column);
				                break;
				            }
				        }
				    }
				}
				Items = items.ToArray();
			}
        }

        /// <summary>
        /// Rule set over FileListView10.AttributeSort; other rule sets in this file construct it as
        /// one of their fixed entries.
        /// </summary>
        public class ArchiveMenuRules<ItemType> : FileListView10.AttributeSort<ItemType>
        {
			public ArchiveMenuRules() : base() {}
			public ArchiveMenuRules(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			public ArchiveMenuRules(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) {}
			/// <summary>
			/// Copy made with the parameterless constructor, not with the booleans this instance
			/// was given.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ArchiveMenuRules<ItemType>();
			}

			/// <summary>
			/// Unlike the shared list, the fixed run here leaves out ArchiveMenuRules itself and
			/// keeps PreviewMenuRules, so an initialized build has 1 + 14 + 1 = 16 entries, or 17
			/// with a GroupMarker.
			/// </summary>
			protected override void BuildFilters()
			{
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false) });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new ExtendedSortSet<ItemType>(false, false, false, true),
				        new ExtBehavior<ItemType>(false, false, false, true),
				        new CreatedBehavior<ItemType>(true, false, false, true),
				        new ModifiedBehavior<ItemType>(true, true, true, false),
				        new IdBehavior<ItemType>(true, false, false, false),
				        new OwnerBehavior<ItemType>(true, true, false, true),
				        new PathBehavior<ItemType>(false, false, true, false),
				        new ShellHistoryItems<ItemType>(false, false, true, false),
				        new ShellTrashItems<ItemType>(false, false, false, false),
				        new PreviewMenuRules<ItemType>(true, true, true, false),
				        new OrderBehavior<ItemType>(true, true, false, false),
				        new ExtendedShellColumns<ItemType>(true, true, false, false),
				        new OffsetBehavior<ItemType>(true, true, false, false),
				        new FilteredShellColumns<ItemType>(true, true, false, true)
				    });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new AllColumnsBehavior<ItemType>(false, false, false)
				    });
				if (!DisableDefaultSort)
				{
				    foreach (AppendResult item in items)
				        item.DisableDefaultSort = false;
				    if (ColumnSource != null)
				    {
				        foreach (AppendResult column in ColumnSource.Columns)
				        {
				            if (column is GroupMarker)
				            {
				                items.Add(column);
				                break;
				            }
				        }
				    }
				}
				Items = items.ToArray();
			}
        }

		public partial class DefaultShellColumns<ItemType> : FileListView10.SystemFlagColumn<ItemType>
		{
			#region C'tors
		 	/// <summary>
		 	/// Parameterless form; this class overrides no build method here, so its entries come
		 	/// from FileListView10.SystemFlagColumn.
		 	/// </summary>
		 	public DefaultShellColumns() : base() {}
			public DefaultShellColumns(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			public DefaultShellColumns(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) {}
			#endregion
			
			/// <summary>
			/// Returns a new instance built with defaults, without this instance's option values.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new DefaultShellColumns<ItemType>();
			}
		}

        /// <summary>
        /// Rule set over FileListView10.DefaultColumnSet using the shared recipe with all fifteen
        /// fixed entries.
        /// </summary>
        public class ClipboardMenuRules<ItemType> : FileListView10.DefaultColumnSet<ItemType>
        {
			public ClipboardMenuRules() : base() {}
			public ClipboardMenuRules(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			public ClipboardMenuRules(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) {}
			/// <summary>
			/// Fresh default instance; the option flags given to this one are not forwarded.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ClipboardMenuRules<ItemType>();
			}

			/// <summary>
			/// Same steps and entry order as DefaultMenuRules.BuildFilters.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false) });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new ExtendedSortSet<ItemType>(false, false, false, true),
				        new ExtBehavior<ItemType>(false, false, false, true),
				        new CreatedBehavior<ItemType>(true, false, false, true),
				        new ModifiedBehavior<ItemType>(true, true, true, false),
				        new IdBehavior<ItemType>(true, false, false, false),
				        new OwnerBehavior<ItemType>(true, true, false, true),
				        new PathBehavior<ItemType>(false, false, true, false),
				        new ShellHistoryItems<ItemType>(false, false, true, false),
				        new ShellTrashItems<ItemType>(false, false, false, false),
				        new ArchiveMenuRules<ItemType>(true, true, true, false),
				        new PreviewMenuRules<ItemType>(true, true, true, false),
				        new OrderBehavior<ItemType>(true, true, false, false),
				        new ExtendedShellColumns<ItemType>(true, true, false, false),
				        new OffsetBehavior<ItemType>(true, true, false, false),
				        new FilteredShellColumns<ItemType>(true, true, false, true)
				    });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new AllColumnsBehavior<ItemType>(false, false, false)
				    });
				if (!DisableDefaultSort)
				{
				    foreach (AppendResult item in items)
				        item.DisableDefaultSort = false;
				    if (ColumnSource != null)
				    {
				        foreach (AppendResult column in ColumnSource.Columns)
				        {
				            if (column is GroupMarker)
				            {
				                items.Add(column);
				                break;
				            }
				        }
				    }
				}
				Items = items.ToArray();
			}
        }

        /// <summary>
        /// Rule set over FileListView10.EncryptedSort; like ArchiveMenuRules it is also built as an
        /// entry by the other rule sets.
        /// </summary>
        public class PreviewMenuRules<ItemType> : FileListView10.EncryptedSort<ItemType>
        {
			public PreviewMenuRules() : base() {}
			public PreviewMenuRules(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			public PreviewMenuRules(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) {}
			/// <summary>
			/// The copy is default-constructed, so any options passed to this instance are not
			/// applied to it here.
			/// </summary>
			public override AppendResult Clone()
			{
				return new PreviewMenuRules<ItemType>();
			}

			/// <summary>
			/// The fixed run leaves out PreviewMenuRules itself and keeps ArchiveMenuRules,
			/// mirroring ArchiveMenuRules; an initialized build therefore holds 16 entries, or 17
			/// with a GroupMarker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] { new FileIdSort<ItemType>(false, false, false, false) });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new ExtendedSortSet<ItemType>(false, false, false, true),
				        new ExtBehavior<ItemType>(false, false, false, true),
				        new CreatedBehavior<ItemType>(true, false, false, true),
				        new ModifiedBehavior<ItemType>(true, true, true, false),
				        new IdBehavior<ItemType>(true, false, false, false),
				        new OwnerBehavior<ItemType>(true, true, false, true),
				        new PathBehavior<ItemType>(false, false, true, false),
				        new ShellHistoryItems<ItemType>(false, false, true, false),
				        new ShellTrashItems<ItemType>(false, false, false, false),
				        new ArchiveMenuRules<ItemType>(true, true, true, false),
				        new OrderBehavior<ItemType>(true, true, false, false),
				        new ExtendedShellColumns<ItemType>(true, true, false, false),
				        new OffsetBehavior<ItemType>(true, true, false, false),
				        new FilteredShellColumns<ItemType>(true, true, false, true)
				    });
				if (FileSystemSyncView.IsInitialized)
				    items.AddRange(new AppendResult[]
				    {
				        new AllColumnsBehavior<ItemType>(false, false, false)
				    });
				if (!DisableDefaultSort)
				{
				    foreach (AppendResult item in items)
				        item.DisableDefaultSort = false;
				    if (ColumnSource != null)
				    {
				        foreach (AppendResult column in ColumnSource.Columns)
				        {
				            if (column is GroupMarker)
				            {
				                items.Add(column);
				                break;
				            }
				        }
				    }
				}
				Items = items.ToArray();
			}
        }
	}
}
