/*
 * Builds the ordered lists of AppendResult entries that the nested generic column and layout
 * classes of ShellItemCatalog store in Items. Each class overrides one build hook of its
 * FileListView10 base and fills a List in the same sequence: nine core entries, then, when
 * FileSystemSyncView.IsInitialized is true, a larger set of catalog types followed by a single
 * FallbackItem. Unless the instance's own DisableDefaultSort is set, each built entry then has its
 * DisableDefaultSort cleared, and the first GroupMarker found in SortSource.Criteria is appended.
 * The static IsInitialized flag is the only state read across classes, and each builder writes
 * only its own Items array and its entries' flags.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ShellItemCatalog : DependencyObject, IPagedDocument
	{
		public partial class AccessColumn<ItemType> : FileListView10.ExtensionSort<ItemType>
		{
			/// <summary>
			/// Fills Items for an AccessColumn. The result depends on three inputs read here:
			/// FileSystemSyncView.IsInitialized, this instance's DisableDefaultSort and its
			/// SortSource. With the flag false and no GroupMarker appended, Items holds the nine
			/// core entries. With the flag true it holds 9 + 14 + 1 = 24, and 25 when a GroupMarker
			/// is appended at the end.
			/// </summary>
			protected override void BuildItems()
			{
				// Core entries are created whatever the sync flag says, each through its four-flag
				// constructor. BaseItem is the only one here given all four flags false; every
				// other core entry passes true as its first flag. The list keeps insertion order,
				// and Items keeps that order.
				var entries =
					new List<AppendResult>(
					new AppendResult[]
					{
						new ShellItemCatalog.BaseItem<ItemType>(false,false,false,false)
						,new ShellItemCatalog.NameColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.CheckItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.DateColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ButtonItem<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true,false,false,true)
						,new ShellItemCatalog.OwnerColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.FlagColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.IconItem<ItemType>(true,false,false,true)
					}
					);

				// The extended set depends only on the static FileSystemSyncView.IsInitialized.
				// When it is false, none of these fourteen entries is created, and neither is the
				// fallback below.
				if(FileSystemSyncView.IsInitialized)
				{
					// Holds every type of the extended set except AccessColumn itself, so no
					// AccessColumn appears in its own list. Most sibling classes below leave
					// themselves out in the same way. LayoutVariantA, LayoutVariantE and
					// LayoutVariantI are not in the set, so each of them receives all fifteen
					// types.
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.HiddenColumn<ItemType>(false,false,false,true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false,false,false,true)
						,new ShellItemCatalog.FooterItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true,true,false,true)
						,new ShellItemCatalog.ContextItem<ItemType>(false,false,true,false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false,false,true,false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false,false,false,false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true,true,true,false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true,true,false,true)
					}
					);
				}
				// This test runs after the extended block, so FallbackItem comes after those
				// fourteen entries and is the last built entry. Only a GroupMarker from the step
				// below can follow it. It is created with the three-flag constructor, all false.
				if (FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.FallbackItem<ItemType>(false,false,false)
					}
					);
				}

				// When DisableDefaultSort is true on this instance, both steps inside are skipped.
				// The entries keep the DisableDefaultSort value their constructors gave them, and
				// no GroupMarker is appended.
				if(!DisableDefaultSort)
				{
					foreach(var entry in entries)
					{
						// This is written on every entry, core and extended alike. Each entry
						// therefore ends with DisableDefaultSort false, however its constructor
						// set it.
						entry.DisableDefaultSort = false;
					}

					// Without a SortSource there is no criteria list to search, and Items is built
					// from the constructed entries alone.
					if(SortSource != null)
					{
						// Scans Criteria in order and appends at most one item, the first
						// GroupMarker found, because the break below stops the loop. The instance
						// from Criteria is added by reference, so the same object sits in both
						// SortSource and Items. Example: criteria [X, g1, g2], where g1 and g2 are
						// GroupMarkers, appends g1 only. Criteria with no GroupMarker appends
						// nothing.
						foreach(AppendResult candidate in SortSource.Criteria)
						{
							if(candidate is GroupMarker)
							{
								entries.Add(candidate);
								break;
							}
						}
					}
				}

				// ToArray takes a new array from the list at this point, so Items holds the final
				// order: core entries, extended entries, FallbackItem, then any GroupMarker.
				Items = entries.ToArray();
			}

		}

		/// <summary>
		/// Layout built on FileListView10.SortChain. It is not one of the extended-set types, so
		/// its list carries all fifteen of them, AccessColumn included. That gives 9 + 15 + 1 = 25
		/// entries when FileSystemSyncView.IsInitialized is true.
		/// </summary>
		public class LayoutVariantA<ItemType> : FileListView10.SortChain<ItemType>
		{
			/// <summary>
			/// Used by CreateEmpty below. It leaves every flag at whatever the SortChain base's
			/// parameterless constructor sets.
			/// </summary>
			public LayoutVariantA() : base()
			{
			}

			/// <summary>
			/// Three-flag form: visibility, requirement and updatability are passed to the base
			/// with no grouping argument. This is the same three-argument shape that FallbackItem
			/// is created with in these lists.
			/// </summary>
			public LayoutVariantA(bool isVisible, bool isRequired, bool isUpdatable) : base(isVisible, isRequired, isUpdatable)
			{
			}

			/// <summary>
			/// Four-flag form, the shape used for every other entry in these lists. The arguments
			/// are forwarded in the order isVisible, isRequired, isGrouping, isUpdatable. For
			/// example, (true,true,false,true) binds isVisible and isRequired true, isGrouping
			/// false and isUpdatable true.
			/// </summary>
			public LayoutVariantA(bool isVisible, bool isRequired, bool isGrouping, bool isUpdatable) : base(isVisible, isRequired, isGrouping, isUpdatable)
			{
			}

			/// <summary>
			/// Returns a new LayoutVariantA from the parameterless constructor. Neither this
			/// instance's constructor flags nor its Items are handed to it, so the caller gets a
			/// default-state object of the same type.
			/// </summary>
			public override AppendResult CreateEmpty()
			{
				return new ShellItemCatalog.LayoutVariantA<ItemType>();
			}

			/// <summary>
			/// Runs the same build sequence as AccessColumn.BuildItems, from SortChain's
			/// InitializeSteps hook. Its outcome differs only in the extended set, which here
			/// includes AccessColumn.
			/// </summary>
			protected override void InitializeSteps()
			{
				var entries =
					new List<AppendResult>(
					new AppendResult[]
					{
						new ShellItemCatalog.BaseItem<ItemType>(false,false,false,false)
						,new ShellItemCatalog.NameColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.CheckItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.DateColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ButtonItem<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true,false,false,true)
						,new ShellItemCatalog.OwnerColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.FlagColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.IconItem<ItemType>(true,false,false,true)
					}
					);

				// With the sync flag false, the list stays at the nine core entries. It becomes
				// ten if a GroupMarker is appended later.
				if(FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.HiddenColumn<ItemType>(false,false,false,true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false,false,false,true)
						,new ShellItemCatalog.FooterItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true,true,false,true)
						,new ShellItemCatalog.ContextItem<ItemType>(false,false,true,false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false,false,true,false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false,false,false,false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true,true,true,false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true,true,false,true)
					}
					);
				}
				if (FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.FallbackItem<ItemType>(false,false,false)
					}
					);
				}

				if(!DisableDefaultSort)
				{
					foreach(var entry in entries)
					{
						entry.DisableDefaultSort = false;
					}

					if(SortSource != null)
					{
						foreach(AppendResult candidate in SortSource.Criteria)
						{
							if(candidate is GroupMarker)
							{
								entries.Add(candidate);
								break;
							}
						}
					}
				}

				// Example: flag true, DisableDefaultSort false and a GroupMarker in
				// SortSource.Criteria give Items of 9 + 15 + 1 + 1 = 26 entries, with the
				// GroupMarker last.
				Items = entries.ToArray();
			}

		}

		/// <summary>
		/// Column class derived from FileListView10.ArchiveFilter2. Every sibling list in this file
		/// creates it with only the first flag true. Its own extended set omits ChecksumColumn but
		/// keeps AccessColumn, so it holds fourteen entries.
		/// </summary>
		public class ChecksumColumn<ItemType> : FileListView10.ArchiveFilter2<ItemType>
		{
			public ChecksumColumn() : base()
			{
			}

			public ChecksumColumn(bool isVisible, bool isRequired, bool isUpdatable) : base(isVisible, isRequired, isUpdatable)
			{
			}

			public ChecksumColumn(bool isVisible, bool isRequired, bool isGrouping, bool isUpdatable) : base(isVisible, isRequired, isGrouping, isUpdatable)
			{
			}

			/// <summary>
			/// Produces a fresh ChecksumColumn through the parameterless constructor rather than
			/// copying this one. Flags given to this instance's constructor are not carried over.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ShellItemCatalog.ChecksumColumn<ItemType>();
			}

			/// <summary>
			/// Runs the common build sequence from ArchiveFilter2's InitializeSteps hook. With the
			/// sync flag set, it produces 24 entries before any GroupMarker.
			/// </summary>
			protected override void InitializeSteps()
			{
				var entries =
					new List<AppendResult>(
					new AppendResult[]
					{
						new ShellItemCatalog.BaseItem<ItemType>(false,false,false,false)
						,new ShellItemCatalog.NameColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.CheckItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.DateColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ButtonItem<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true,false,false,true)
						,new ShellItemCatalog.OwnerColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.FlagColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.IconItem<ItemType>(true,false,false,true)
					}
					);

				// This block and the fallback block both test FileSystemSyncView.IsInitialized.
				// With the flag unchanged between the two reads, they are added together or not at
				// all.
				if(FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.HiddenColumn<ItemType>(false,false,false,true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false,false,false,true)
						,new ShellItemCatalog.FooterItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true,true,false,true)
						,new ShellItemCatalog.ContextItem<ItemType>(false,false,true,false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false,false,true,false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false,false,false,false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true,true,true,false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true,true,false,true)
					}
					);
				}
				if (FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.FallbackItem<ItemType>(false,false,false)
					}
					);
				}

				if(!DisableDefaultSort)
				{
					foreach(var entry in entries)
					{
						entry.DisableDefaultSort = false;
					}

					// A null SortSource simply skips the search. SortSource.Criteria is
					// dereferenced only after this check.
					if(SortSource != null)
					{
						foreach(AppendResult candidate in SortSource.Criteria)
						{
							if(candidate is GroupMarker)
							{
								entries.Add(candidate);
								break;
							}
						}
					}
				}

				Items = entries.ToArray();
			}

		}

		/// <summary>
		/// Derived from FileListView10.CreateTimeSort. Every sibling's extended set creates it with
		/// (true,true,false,true), and its own list omits LayoutVariantD.
		/// </summary>
		public class LayoutVariantD<ItemType> : FileListView10.CreateTimeSort<ItemType>
		{
			public LayoutVariantD() : base()
			{
			}

			public LayoutVariantD(bool isVisible, bool isRequired, bool isUpdatable) : base(isVisible, isRequired, isUpdatable)
			{
			}

			public LayoutVariantD(bool isVisible, bool isRequired, bool isGrouping, bool isUpdatable) : base(isVisible, isRequired, isGrouping, isUpdatable)
			{
			}

			/// <summary>
			/// Like the other Clone overrides, returns a default-state instance built by the
			/// parameterless constructor.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ShellItemCatalog.LayoutVariantD<ItemType>();
			}

			/// <summary>
			/// Built from CreateTimeSort's InitializeSteps hook. With the flag true, the result is
			/// 24 entries before any GroupMarker.
			/// </summary>
			protected override void InitializeSteps()
			{
				var entries =
					new List<AppendResult>(
					new AppendResult[]
					{
						new ShellItemCatalog.BaseItem<ItemType>(false,false,false,false)
						,new ShellItemCatalog.NameColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.CheckItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.DateColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ButtonItem<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true,false,false,true)
						,new ShellItemCatalog.OwnerColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.FlagColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.IconItem<ItemType>(true,false,false,true)
					}
					);

				// Here AccessColumn and ChecksumColumn are listed together, and ContextItem
				// follows them directly because LayoutVariantD is left out.
				if(FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.HiddenColumn<ItemType>(false,false,false,true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false,false,false,true)
						,new ShellItemCatalog.FooterItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ContextItem<ItemType>(false,false,true,false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false,false,true,false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false,false,false,false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true,true,true,false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true,true,false,true)
					}
					);
				}
				if (FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.FallbackItem<ItemType>(false,false,false)
					}
					);
				}

				if(!DisableDefaultSort)
				{
					foreach(var entry in entries)
					{
						entry.DisableDefaultSort = false;
					}

					if(SortSource != null)
					{
						foreach(AppendResult candidate in SortSource.Criteria)
						{
							if(candidate is GroupMarker)
							{
								entries.Add(candidate);
								break;
							}
						}
					}
				}

				Items = entries.ToArray();
			}

		}

		/// <summary>
		/// Derived from FileListView10.IsDirectorySort. Like LayoutVariantA it is outside the
		/// extended set, so it receives all fifteen extended entries.
		/// </summary>
		public class LayoutVariantE<ItemType> : FileListView10.IsDirectorySort<ItemType>
		{
			public LayoutVariantE() : base()
			{
			}

			public LayoutVariantE(bool isVisible, bool isRequired, bool isUpdatable) : base(isVisible, isRequired, isUpdatable)
			{
			}

			public LayoutVariantE(bool isVisible, bool isRequired, bool isGrouping, bool isUpdatable) : base(isVisible, isRequired, isGrouping, isUpdatable)
			{
			}

			public override AppendResult Clone()
			{
				return new ShellItemCatalog.LayoutVariantE<ItemType>();
			}

			/// <summary>
			/// The build runs from IsDirectorySort's InitializeChain hook. Its list matches
			/// LayoutVariantA's entry for entry; only the hook and the base class differ.
			/// </summary>
			protected override void InitializeChain()
			{
				var entries =
					new List<AppendResult>(
					new AppendResult[]
					{
						new ShellItemCatalog.BaseItem<ItemType>(false,false,false,false)
						,new ShellItemCatalog.NameColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.CheckItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.DateColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ButtonItem<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true,false,false,true)
						,new ShellItemCatalog.OwnerColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.FlagColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.IconItem<ItemType>(true,false,false,true)
					}
					);

				if(FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.HiddenColumn<ItemType>(false,false,false,true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false,false,false,true)
						,new ShellItemCatalog.FooterItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true,true,false,true)
						,new ShellItemCatalog.ContextItem<ItemType>(false,false,true,false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false,false,true,false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false,false,false,false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true,true,true,false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true,true,false,true)
					}
					);
				}
				if (FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.FallbackItem<ItemType>(false,false,false)
					}
					);
				}

				// Same gate as in the other builders: when this layout's DisableDefaultSort is
				// set, no flag reset or GroupMarker search happens.
				if(!DisableDefaultSort)
				{
					foreach(var entry in entries)
					{
						entry.DisableDefaultSort = false;
					}

					if(SortSource != null)
					{
						foreach(AppendResult candidate in SortSource.Criteria)
						{
							if(candidate is GroupMarker)
							{
								entries.Add(candidate);
								break;
							}
						}
					}
				}

				Items = entries.ToArray();
			}

		}

		/// <summary>
		/// Derived from FileListView10.FileExistsFilter. Every sibling list creates it with only
		/// the third flag true, which these four-flag constructors bind to isGrouping. Its own list
		/// leaves ContextItem out.
		/// </summary>
		public class ContextItem<ItemType> : FileListView10.FileExistsFilter<ItemType>
		{
			public ContextItem() : base()
			{
			}

			public ContextItem(bool isVisible, bool isRequired, bool isUpdatable) : base(isVisible, isRequired, isUpdatable)
			{
			}

			public ContextItem(bool isVisible, bool isRequired, bool isGrouping, bool isUpdatable) : base(isVisible, isRequired, isGrouping, isUpdatable)
			{
			}

			public override AppendResult Clone()
			{
				return new ShellItemCatalog.ContextItem<ItemType>();
			}

			/// <summary>
			/// InitializeChain override for FileExistsFilter. With the sync flag set, it produces
			/// 24 entries before a possible GroupMarker.
			/// </summary>
			protected override void InitializeChain()
			{
				var entries =
					new List<AppendResult>(
					new AppendResult[]
					{
						new ShellItemCatalog.BaseItem<ItemType>(false,false,false,false)
						,new ShellItemCatalog.NameColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.CheckItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.DateColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ButtonItem<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true,false,false,true)
						,new ShellItemCatalog.OwnerColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.FlagColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.IconItem<ItemType>(true,false,false,true)
					}
					);

				if(FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.HiddenColumn<ItemType>(false,false,false,true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false,false,false,true)
						,new ShellItemCatalog.FooterItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true,true,false,true)
						,new ShellItemCatalog.ChildColumn<ItemType>(false,false,true,false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false,false,false,false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true,true,true,false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true,true,false,true)
					}
					);
				}
				if (FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.FallbackItem<ItemType>(false,false,false)
					}
					);
				}

				if(!DisableDefaultSort)
				{
					foreach(var entry in entries)
					{
						entry.DisableDefaultSort = false;
					}

					// Only a non-null SortSource is searched. The GroupMarker appended is the
					// object already held in its Criteria, not a new one.
					if(SortSource != null)
					{
						foreach(AppendResult candidate in SortSource.Criteria)
						{
							if(candidate is GroupMarker)
							{
								entries.Add(candidate);
								break;
							}
						}
					}
				}

				Items = entries.ToArray();
			}

		}

		/// <summary>
		/// Derived from FileListView10.CreatedSort. Like ContextItem, other lists create it with
		/// only the grouping flag set, and its own list omits ChildColumn.
		/// </summary>
		public class ChildColumn<ItemType> : FileListView10.CreatedSort<ItemType>
		{
			public ChildColumn() : base()
			{
			}

			public ChildColumn(bool isVisible, bool isRequired, bool isUpdatable) : base(isVisible, isRequired, isUpdatable)
			{
			}

			public ChildColumn(bool isVisible, bool isRequired, bool isGrouping, bool isUpdatable) : base(isVisible, isRequired, isGrouping, isUpdatable)
			{
			}

			public override AppendResult Clone()
			{
				return new ShellItemCatalog.ChildColumn<ItemType>();
			}

			/// <summary>
			/// InitializeChain override. The build steps and their order are the same as in
			/// ContextItem; only the excluded type differs.
			/// </summary>
			protected override void InitializeChain()
			{
				var entries =
					new List<AppendResult>(
					new AppendResult[]
					{
						new ShellItemCatalog.BaseItem<ItemType>(false,false,false,false)
						,new ShellItemCatalog.NameColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.CheckItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.DateColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ButtonItem<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true,false,false,true)
						,new ShellItemCatalog.OwnerColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.FlagColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.IconItem<ItemType>(true,false,false,true)
					}
					);

				// ContextItem is listed here and LayoutVariantH follows it directly, because
				// ChildColumn is left out.
				if(FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.HiddenColumn<ItemType>(false,false,false,true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false,false,false,true)
						,new ShellItemCatalog.FooterItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true,true,false,true)
						,new ShellItemCatalog.ContextItem<ItemType>(false,false,true,false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false,false,false,false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true,true,true,false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true,true,false,true)
					}
					);
				}
				if (FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.FallbackItem<ItemType>(false,false,false)
					}
					);
				}

				if(!DisableDefaultSort)
				{
					foreach(var entry in entries)
					{
						entry.DisableDefaultSort = false;
					}

					if(SortSource != null)
					{
						foreach(AppendResult candidate in SortSource.Criteria)
						{
							if(candidate is GroupMarker)
							{
								entries.Add(candidate);
								break;
							}
						}
					}
				}

				Items = entries.ToArray();
			}

		}

		/// <summary>
		/// Derived from FileListView10.AccessedSort. Sibling lists create it with all four flags
		/// false, the only extended entry built that way. Its own list omits LayoutVariantH.
		/// </summary>
		public class LayoutVariantH<ItemType> : FileListView10.AccessedSort<ItemType>
		{
			public LayoutVariantH() : base()
			{
			}

			public LayoutVariantH(bool isVisible, bool isRequired, bool isUpdatable) : base(isVisible, isRequired, isUpdatable)
			{
			}

			public LayoutVariantH(bool isVisible, bool isRequired, bool isGrouping, bool isUpdatable) : base(isVisible, isRequired, isGrouping, isUpdatable)
			{
			}

			public override AppendResult Clone()
			{
				return new ShellItemCatalog.LayoutVariantH<ItemType>();
			}

			/// <summary>
			/// Uses AccessedSort's BuildFilters hook but fills Items exactly as the other builders
			/// do. With the flag set, it produces 24 entries before any GroupMarker.
			/// </summary>
			protected override void BuildFilters()
			{
				var entries =
					new List<AppendResult>(
					new AppendResult[]
					{
						new ShellItemCatalog.BaseItem<ItemType>(false,false,false,false)
						,new ShellItemCatalog.NameColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.CheckItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.DateColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ButtonItem<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true,false,false,true)
						,new ShellItemCatalog.OwnerColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.FlagColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.IconItem<ItemType>(true,false,false,true)
					}
					);

				// ChildColumn is followed directly by ExtendedItemGroup here, because
				// LayoutVariantH is left out of its own list.
				if(FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.HiddenColumn<ItemType>(false,false,false,true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false,false,false,true)
						,new ShellItemCatalog.FooterItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true,true,false,true)
						,new ShellItemCatalog.ContextItem<ItemType>(false,false,true,false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false,false,true,false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true,true,true,false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true,true,false,true)
					}
					);
				}
				if (FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.FallbackItem<ItemType>(false,false,false)
					}
					);
				}

				if(!DisableDefaultSort)
				{
					foreach(var entry in entries)
					{
						entry.DisableDefaultSort = false;
					}

					if(SortSource != null)
					{
						foreach(AppendResult candidate in SortSource.Criteria)
						{
							if(candidate is GroupMarker)
							{
								entries.Add(candidate);
								break;
							}
						}
					}
				}

				Items = entries.ToArray();
			}

		}

		/// <summary>
		/// Derived from FileListView10.ArchiveFilter. Like LayoutVariantA and LayoutVariantE it is
		/// outside the extended set, so its list has all fifteen extended entries.
		/// </summary>
		public class LayoutVariantI<ItemType> : FileListView10.ArchiveFilter<ItemType>
		{
			public LayoutVariantI() : base()
			{
			}

			public LayoutVariantI(bool isVisible, bool isRequired, bool isUpdatable) : base(isVisible, isRequired, isUpdatable)
			{
			}

			public LayoutVariantI(bool isVisible, bool isRequired, bool isGrouping, bool isUpdatable) : base(isVisible, isRequired, isGrouping, isUpdatable)
			{
			}

			public override AppendResult Clone()
			{
				return new ShellItemCatalog.LayoutVariantI<ItemType>();
			}

			/// <summary>
			/// BuildFilters override. With the sync flag set and a GroupMarker found, Items ends
			/// with 9 + 15 + 1 + 1 = 26 entries, the GroupMarker last.
			/// </summary>
			protected override void BuildFilters()
			{
				var entries =
					new List<AppendResult>(
					new AppendResult[]
					{
						new ShellItemCatalog.BaseItem<ItemType>(false,false,false,false)
						,new ShellItemCatalog.NameColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.CheckItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.DateColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ButtonItem<ItemType>(true,false,false,false)
						,new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true,false,false,true)
						,new ShellItemCatalog.OwnerColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.FlagColumn<ItemType>(true,false,false,true)
						,new ShellItemCatalog.IconItem<ItemType>(true,false,false,true)
					}
					);

				if(FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.HiddenColumn<ItemType>(false,false,false,true)
						,new ShellItemCatalog.HeaderItem<ItemType>(false,false,false,true)
						,new ShellItemCatalog.FooterItem<ItemType>(true,false,false,true)
						,new ShellItemCatalog.AccessColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ChecksumColumn<ItemType>(true,false,false,false)
						,new ShellItemCatalog.LayoutVariantD<ItemType>(true,true,false,true)
						,new ShellItemCatalog.ContextItem<ItemType>(false,false,true,false)
						,new ShellItemCatalog.ChildColumn<ItemType>(false,false,true,false)
						,new ShellItemCatalog.LayoutVariantH<ItemType>(false,false,false,false)
						,new ShellItemCatalog.ExtendedItemGroup<ItemType>(true,true,true,false)
						,new ShellItemCatalog.EncodingColumn<ItemType>(true,true,true,false)
						,new ShellItemCatalog.ProgressItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.ShortcutItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.DropdownItem<ItemType>(true,true,false,false)
						,new ShellItemCatalog.CheckableMenuItem<ItemType>(true,true,false,true)
					}
					);
				}
				if (FileSystemSyncView.IsInitialized)
				{
					entries.AddRange(
					new AppendResult[]
					{
						new ShellItemCatalog.FallbackItem<ItemType>(false,false,false)
					}
					);
				}

				// Skipped entirely when DisableDefaultSort is set; the 25 built entries then keep
				// their constructor flags.
				if(!DisableDefaultSort)
				{
					foreach(var entry in entries)
					{
						entry.DisableDefaultSort = false;
					}

					if(SortSource != null)
					{
						foreach(AppendResult candidate in SortSource.Criteria)
						{
							if(candidate is GroupMarker)
							{
								entries.Add(candidate);
								break;
							}
						}
					}
				}

				Items = entries.ToArray();
			}

		}

		public partial class ExtendedItemGroup<ItemType> : FileListView10.AttributeSort<ItemType>
		{
			/// <summary>
			/// This part of ExtendedItemGroup declares only the parameterless constructor, which
			/// forwards to the AttributeSort base. Every list in this file instead creates it with
			/// the four flags (true,true,true,false).
			/// </summary>
			public ExtendedItemGroup() : base()
			{
			}

		}
	}
}
