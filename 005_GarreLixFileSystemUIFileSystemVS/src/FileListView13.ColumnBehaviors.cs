/*
 * Builds the column lists for a set of nested column behaviors of FileListView13, each deriving
 * from a different FileListView10 base. Each BuildColumns starts with a FileIdSort. It adds a
 * fixed sibling list and an AllColumnsBehavior only while FileSystemSyncView.IsInitialized is
 * true. When DisableDefaultSort is false, it clears that flag on every gathered entry and appends
 * the first GroupMarker found in ColumnSource.Columns, then stores the result in Items. Each
 * sibling list leaves out an entry of the building class's own type, except in ShellLibraryItems
 * and ShellSearchItems, which list all fifteen. Every Clone returns a new instance made through
 * the parameterless constructor.
 */
using System.Collections.Generic;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView13 : DependencyObject, IPagedDocument
	{
		public partial class ExtBehavior<ItemType> : FileListView10.HiddenFilter<ItemType>
		{
			/// <summary>
			/// Returns a new ExtBehavior built by the parameterless constructor, so nothing held by
			/// this instance is passed on to the copy. The other Clone overrides in this class
			/// follow the same pattern for their own types.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ExtBehavior<ItemType>();
			}

			/// <summary>
			/// Rebuilds Items from scratch on each call and reuses nothing from the previous array.
			/// The outcome depends on FileSystemSyncView.IsInitialized, DisableDefaultSort and
			/// ColumnSource as they are read at call time.
			/// </summary>
			protected override void BuildColumns()
			{
				// FileIdSort is the only entry added unconditionally and always sits at index 0,
				// so Items holds at least one entry even before the sync view is initialized.
				var items = new List<AppendResult> { new FileIdSort<ItemType>(false, false, false, false) };
				// While the sync view is not initialized, both this block and the
				// AllColumnsBehavior step are skipped, leaving FileIdSort plus at most one
				// GroupMarker.
				if (FileSystemSyncView.IsInitialized)
				{
					// These fourteen entries land at indexes 1 to 14 in the order written, and
					// ExtBehavior itself is left out of its own list. Each type receives its four
					// booleans unchanged through its constructor.
					items.AddRange(new AppendResult[]
					{
						new ExtendedSortSet<ItemType>(false, false, false, true),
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
				}
				// This is tested separately from the block above, so AllColumnsBehavior is placed
				// after every sibling, at index 15 in this class. It is built with three flags
				// where the siblings take four.
				if (FileSystemSyncView.IsInitialized)
				{
					items.Add(new AllColumnsBehavior<ItemType>(false, false, false));
				}
				// The reset loop and the GroupMarker lookup run only when this behavior's own
				// DisableDefaultSort is false. When it is true, the nested entries keep the flags
				// their constructors gave them.
				if (!DisableDefaultSort)
				{
					// Sets DisableDefaultSort to false on every entry gathered so far. The
					// GroupMarker is appended after this loop, so its flag is left as ColumnSource
					// had it.
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
					// With a null ColumnSource the list ends here without a GroupMarker, for 16
					// entries when initialized or 1 when not.
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							// The match is the object taken from ColumnSource.Columns and is not
							// cloned, so the same instance ends up referenced by both ColumnSource
							// and Items.
							if (column is GroupMarker)
							{
								items.Add(column);
								// Stops at the first match, so at most one GroupMarker is appended
								// even if several exist. For example, if the view is initialized,
								// the flag is false and a marker is present, the list holds 1 + 14
								// + 1 + 1 = 17 entries.
								break;
							}
						}
					}
				}
				// Items receives an array copy of the list, so the local list is not kept after
				// this call.
				Items = items.ToArray();
			}
		}

		/// <summary>
		/// Column behavior over FileListView10.FolderFilter whose BuildColumns gathers every
		/// sibling except another CreatedBehavior. Its constructors only forward their flags to the
		/// base constructor of the same shape.
		/// </summary>
		public class CreatedBehavior<ItemType> : FileListView10.FolderFilter<ItemType>
		{
			public CreatedBehavior()
			{
			}

			/// <summary>
			/// The three-flag overload maps positionally onto the base constructor and sets nothing
			/// of its own.
			/// </summary>
			public CreatedBehavior(bool firstOption, bool secondOption, bool lastOption) : base(firstOption, secondOption, lastOption)
			{
			}

			/// <summary>
			/// The four-flag overload is the one every other BuildColumns uses, always as
			/// CreatedBehavior(true, false, false, true).
			/// </summary>
			public CreatedBehavior(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) : base(firstOption, secondOption, thirdOption, lastOption)
			{
			}

			/// <summary>
			/// Uses the empty constructor, so the flags given to whichever constructor built this
			/// instance are not carried into the result.
			/// </summary>
			public override AppendResult Clone()
			{
				return new CreatedBehavior<ItemType>();
			}

			/// <summary>
			/// Follows the same steps as ExtBehavior.BuildColumns, and only the sibling list
			/// differs.
			/// </summary>
			protected override void BuildColumns()
			{
				var items = new List<AppendResult> { new FileIdSort<ItemType>(false, false, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					// ExtBehavior takes the slot after ExtendedSortSet, and CreatedBehavior is
					// absent. When initialized with DisableDefaultSort true, this yields 16
					// entries.
					items.AddRange(new AppendResult[]
					{
						new ExtendedSortSet<ItemType>(false, false, false, true),
						new ExtBehavior<ItemType>(false, false, false, true),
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
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.Add(new AllColumnsBehavior<ItemType>(false, false, false));
				}
				// When this is false, the flag reset runs before the marker search, so an appended
				// GroupMarker is never touched by the loop.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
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
		/// Column behavior over FileListView10.ExtensionSort. Its BuildColumns lists every sibling
		/// except ModifiedBehavior.
		/// </summary>
		public class ModifiedBehavior<ItemType> : FileListView10.ExtensionSort<ItemType>
		{
			public ModifiedBehavior()
			{
			}

			public ModifiedBehavior(bool firstOption, bool secondOption, bool lastOption) : base(firstOption, secondOption, lastOption)
			{
			}

			public ModifiedBehavior(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) : base(firstOption, secondOption, thirdOption, lastOption)
			{
			}

			public override AppendResult Clone()
			{
				// Returns an empty-constructed ModifiedBehavior and does not copy this instance's
				// option flags.
				return new ModifiedBehavior<ItemType>();
			}

			protected override void BuildColumns()
			{
				var items = new List<AppendResult> { new FileIdSort<ItemType>(false, false, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					// Fourteen siblings with ModifiedBehavior left out, so the count is the same
					// as in ExtBehavior and CreatedBehavior: 1 + 14 + 1 when initialized, before
					// any GroupMarker.
					items.AddRange(new AppendResult[]
					{
						new ExtendedSortSet<ItemType>(false, false, false, true),
						new ExtBehavior<ItemType>(false, false, false, true),
						new CreatedBehavior<ItemType>(true, false, false, true),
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
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.Add(new AllColumnsBehavior<ItemType>(false, false, false));
				}
				// If DisableDefaultSort is true, no entry's flag is changed and ColumnSource is
				// not read, even when it holds a GroupMarker.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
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
		/// Column behavior over FileListView10.SortChain. None of the lists in this class creates
		/// it, so its own list includes all fifteen sibling entries.
		/// </summary>
		public class ShellLibraryItems<ItemType> : FileListView10.SortChain<ItemType>
		{
			public ShellLibraryItems()
			{
			}

			public ShellLibraryItems(bool firstOption, bool secondOption, bool lastOption) : base(firstOption, secondOption, lastOption)
			{
			}

			public ShellLibraryItems(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) : base(firstOption, secondOption, thirdOption, lastOption)
			{
			}

			public override AppendResult Clone()
			{
				// Returns an empty-constructed instance, so any flags passed to this one are
				// dropped.
				return new ShellLibraryItems<ItemType>();
			}

			protected override void BuildColumns()
			{
				var items = new List<AppendResult> { new FileIdSort<ItemType>(false, false, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					// Fifteen entries at indexes 1 to 15 put AllColumnsBehavior at index 16.
					// Totals are 17 when initialized, 18 with a GroupMarker, and 1 or 2 when not
					// initialized.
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
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.Add(new AllColumnsBehavior<ItemType>(false, false, false));
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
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
				// The array length here ranges from 1 to 18 depending on the three conditions
				// checked above.
				Items = items.ToArray();
			}
		}

		/// <summary>
		/// Column behavior over FileListView10.ArchiveFilter2. Its sibling list omits IdBehavior,
		/// and other lists always create it as IdBehavior(true, false, false, false).
		/// </summary>
		public class IdBehavior<ItemType> : FileListView10.ArchiveFilter2<ItemType>
		{
			public IdBehavior()
			{
			}

			public IdBehavior(bool firstOption, bool secondOption, bool lastOption) : base(firstOption, secondOption, lastOption)
			{
			}

			public IdBehavior(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) : base(firstOption, secondOption, thirdOption, lastOption)
			{
			}

			public override AppendResult Clone()
			{
				return new IdBehavior<ItemType>();
			}

			protected override void BuildColumns()
			{
				var items = new List<AppendResult> { new FileIdSort<ItemType>(false, false, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					// IdBehavior is missing between ModifiedBehavior and OwnerBehavior, so
					// everything after it shifts one index down compared with ShellLibraryItems.
					items.AddRange(new AppendResult[]
					{
						new ExtendedSortSet<ItemType>(false, false, false, true),
						new ExtBehavior<ItemType>(false, false, false, true),
						new CreatedBehavior<ItemType>(true, false, false, true),
						new ModifiedBehavior<ItemType>(true, true, true, false),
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
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.Add(new AllColumnsBehavior<ItemType>(false, false, false));
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
					// Only a non-null ColumnSource is searched, and only the first GroupMarker in
					// its Columns order is taken.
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
		/// Column behavior over FileListView10.CreateTimeSort. Its sibling list omits
		/// OwnerBehavior, which the other lists build with flags (true, true, false, true).
		/// </summary>
		public class OwnerBehavior<ItemType> : FileListView10.CreateTimeSort<ItemType>
		{
			public OwnerBehavior()
			{
			}

			public OwnerBehavior(bool firstOption, bool secondOption, bool lastOption) : base(firstOption, secondOption, lastOption)
			{
			}

			public OwnerBehavior(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) : base(firstOption, secondOption, thirdOption, lastOption)
			{
			}

			public override AppendResult Clone()
			{
				return new OwnerBehavior<ItemType>();
			}

			protected override void BuildColumns()
			{
				var items = new List<AppendResult> { new FileIdSort<ItemType>(false, false, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					// Fourteen siblings without OwnerBehavior, and PathBehavior follows IdBehavior
					// directly.
					items.AddRange(new AppendResult[]
					{
						new ExtendedSortSet<ItemType>(false, false, false, true),
						new ExtBehavior<ItemType>(false, false, false, true),
						new CreatedBehavior<ItemType>(true, false, false, true),
						new ModifiedBehavior<ItemType>(true, true, true, false),
						new IdBehavior<ItemType>(true, false, false, false),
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
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.Add(new AllColumnsBehavior<ItemType>(false, false, false));
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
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
				// Publishes the assembled entries as an array, with FileIdSort first and any
				// GroupMarker last.
				Items = items.ToArray();
			}
		}

		/// <summary>
		/// Column behavior over FileListView10.IsDirectorySort. Like ShellLibraryItems, it is not
		/// created by any list here, so its own list carries all fifteen sibling entries.
		/// </summary>
		public class ShellSearchItems<ItemType> : FileListView10.IsDirectorySort<ItemType>
		{
			public ShellSearchItems()
			{
			}

			public ShellSearchItems(bool firstOption, bool secondOption, bool lastOption) : base(firstOption, secondOption, lastOption)
			{
			}

			public ShellSearchItems(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) : base(firstOption, secondOption, thirdOption, lastOption)
			{
			}

			public override AppendResult Clone()
			{
				return new ShellSearchItems<ItemType>();
			}

			protected override void BuildColumns()
			{
				var items = new List<AppendResult> { new FileIdSort<ItemType>(false, false, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					// The order and flags match ShellLibraryItems exactly, so both produce the
					// same column sequence under the same conditions.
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
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.Add(new AllColumnsBehavior<ItemType>(false, false, false));
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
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
		/// Column behavior over FileListView10.FileExistsFilter. Its sibling list omits
		/// PathBehavior, which the others create with (false, false, true, false).
		/// </summary>
		public class PathBehavior<ItemType> : FileListView10.FileExistsFilter<ItemType>
		{
			public PathBehavior()
			{
			}

			public PathBehavior(bool firstOption, bool secondOption, bool lastOption) : base(firstOption, secondOption, lastOption)
			{
			}

			public PathBehavior(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) : base(firstOption, secondOption, thirdOption, lastOption)
			{
			}

			public override AppendResult Clone()
			{
				return new PathBehavior<ItemType>();
			}

			protected override void BuildColumns()
			{
				var items = new List<AppendResult> { new FileIdSort<ItemType>(false, false, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					// Without PathBehavior, ShellHistoryItems follows OwnerBehavior directly, and
					// the list still holds fourteen entries.
					items.AddRange(new AppendResult[]
					{
						new ExtendedSortSet<ItemType>(false, false, false, true),
						new ExtBehavior<ItemType>(false, false, false, true),
						new CreatedBehavior<ItemType>(true, false, false, true),
						new ModifiedBehavior<ItemType>(true, true, true, false),
						new IdBehavior<ItemType>(true, false, false, false),
						new OwnerBehavior<ItemType>(true, true, false, true),
						new ShellHistoryItems<ItemType>(false, false, true, false),
						new ShellTrashItems<ItemType>(false, false, false, false),
						new ArchiveMenuRules<ItemType>(true, true, true, false),
						new PreviewMenuRules<ItemType>(true, true, true, false),
						new OrderBehavior<ItemType>(true, true, false, false),
						new ExtendedShellColumns<ItemType>(true, true, false, false),
						new OffsetBehavior<ItemType>(true, true, false, false),
						new FilteredShellColumns<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.Add(new AllColumnsBehavior<ItemType>(false, false, false));
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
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
		/// Column behavior over FileListView10.CreatedSort. Its sibling list omits
		/// ShellHistoryItems.
		/// </summary>
		public class ShellHistoryItems<ItemType> : FileListView10.CreatedSort<ItemType>
		{
			public ShellHistoryItems()
			{
			}

			public ShellHistoryItems(bool firstOption, bool secondOption, bool lastOption) : base(firstOption, secondOption, lastOption)
			{
			}

			public ShellHistoryItems(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) : base(firstOption, secondOption, thirdOption, lastOption)
			{
			}

			public override AppendResult Clone()
			{
				return new ShellHistoryItems<ItemType>();
			}

			protected override void BuildColumns()
			{
				var items = new List<AppendResult> { new FileIdSort<ItemType>(false, false, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					// Fourteen entries with ShellHistoryItems left out, so PathBehavior is
					// followed directly by ShellTrashItems.
					items.AddRange(new AppendResult[]
					{
						new ExtendedSortSet<ItemType>(false, false, false, true),
						new ExtBehavior<ItemType>(false, false, false, true),
						new CreatedBehavior<ItemType>(true, false, false, true),
						new ModifiedBehavior<ItemType>(true, true, true, false),
						new IdBehavior<ItemType>(true, false, false, false),
						new OwnerBehavior<ItemType>(true, true, false, true),
						new PathBehavior<ItemType>(false, false, true, false),
						new ShellTrashItems<ItemType>(false, false, false, false),
						new ArchiveMenuRules<ItemType>(true, true, true, false),
						new PreviewMenuRules<ItemType>(true, true, true, false),
						new OrderBehavior<ItemType>(true, true, false, false),
						new ExtendedShellColumns<ItemType>(true, true, false, false),
						new OffsetBehavior<ItemType>(true, true, false, false),
						new FilteredShellColumns<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.Add(new AllColumnsBehavior<ItemType>(false, false, false));
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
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
		/// Column behavior over FileListView10.AccessedSort. Its sibling list omits
		/// ShellTrashItems, which the other lists create with all four flags false.
		/// </summary>
		public class ShellTrashItems<ItemType> : FileListView10.AccessedSort<ItemType>
		{
			public ShellTrashItems()
			{
			}

			public ShellTrashItems(bool firstOption, bool secondOption, bool lastOption) : base(firstOption, secondOption, lastOption)
			{
			}

			public ShellTrashItems(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) : base(firstOption, secondOption, thirdOption, lastOption)
			{
			}

			public override AppendResult Clone()
			{
				return new ShellTrashItems<ItemType>();
			}

			protected override void BuildColumns()
			{
				var items = new List<AppendResult> { new FileIdSort<ItemType>(false, false, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					// Fourteen entries without ShellTrashItems, so ShellHistoryItems is followed
					// directly by ArchiveMenuRules.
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
						new ArchiveMenuRules<ItemType>(true, true, true, false),
						new PreviewMenuRules<ItemType>(true, true, true, false),
						new OrderBehavior<ItemType>(true, true, false, false),
						new ExtendedShellColumns<ItemType>(true, true, false, false),
						new OffsetBehavior<ItemType>(true, true, false, false),
						new FilteredShellColumns<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.Add(new AllColumnsBehavior<ItemType>(false, false, false));
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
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
				// As in the other classes, the final array holds 16 entries when initialized with
				// DisableDefaultSort true, and 1 when not initialized.
				Items = items.ToArray();
			}
		}

		public partial class DefaultMenuRules<ItemType> : FileListView10.ArchiveFilter<ItemType>
		{
			/// <summary>
			/// The constructors only forward to FileListView10.ArchiveFilter, and no BuildColumns
			/// list in this class creates a DefaultMenuRules.
			/// </summary>
			public DefaultMenuRules()
			{
			}

			public DefaultMenuRules(bool firstOption, bool secondOption, bool lastOption) : base(firstOption, secondOption, lastOption)
			{
			}

			public DefaultMenuRules(bool firstOption, bool secondOption, bool thirdOption, bool lastOption) : base(firstOption, secondOption, thirdOption, lastOption)
			{
			}

			/// <summary>
			/// Returns a fresh DefaultMenuRules from the parameterless constructor and does not
			/// copy this instance's flags.
			/// </summary>
			public override AppendResult Clone()
			{
				return new DefaultMenuRules<ItemType>();
			}
		}
	}
}
