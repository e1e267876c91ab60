/*
 * Builds, for each of ten generic nested types, an ordered array of AppendResult entries and
 * stores it in the type's Items property. Every build method starts from the same four fixed
 * entries, adds a roster of further entries only while FileSystemSyncView.IsInitialized is true,
 * then adds a GroupLayout under the same flag. Unless the instance's own DisableDefaultSort is
 * set, the method then clears DisableDefaultSort on every collected entry and copies the first
 * GroupMarker found in ColumnSource.Columns onto the end. The types name one another in their
 * rosters, but no roster holds a new instance of the type that builds it.
 */
using System.Collections.Generic;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemVShellView : DependencyObject, IPagedDocument
	{
		public partial class CompactShellRules<ItemType> : FileListView10.ExtensionSort<ItemType>
		{
			/// <summary>
			/// Fills Items for CompactShellRules. With IsInitialized true the list holds 4 fixed
			/// entries, then 14 roster entries, then 1 GroupLayout, for 19 in total. That becomes
			/// 20 when DisableDefaultSort is false and ColumnSource has a GroupMarker.
			/// </summary>
			protected override void BuildItems()
			{
				// Every step below only appends to node, so the final array order is exactly the
				// order written in this method.
				List<AppendResult> node;
				// node2 is a scratch slot that both loops reuse. It keeps nothing once the method
				// returns.
				AppendResult node2;
				// These four entries come first in every list built in this document. With
				// IsInitialized false, Items ends up with 4 entries, or 5 when a GroupMarker is
				// copied.
				node = new List<AppendResult>(new AppendResult[]
				{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false)
				});
				// The flag is read only at build time. Changing it later does not alter an Items
				// array that is already built; only a new call to this method does.
				if (FileSystemSyncView.IsInitialized)
				{
					// This roster has 14 entries and no CompactShellRules. They fill positions 4
					// to 17, right after the fixed four.
					node.AddRange(new AppendResult[]
					{
						new ArchiveShellItem<ItemType>(false, false, false, true),
						new ContextMenuItem<ItemType>(false, false, false, true),
						new CheckedMenuItem<ItemType>(true, false, false, true),
						new BitrateLayout<ItemType>(true, false, false, false),
						new ChannelLayout<ItemType>(true, true, false, true),
						new ExportMenuEntry<ItemType>(false, false, true, false),
						new CodecLayout<ItemType>(false, false, true, false),
						new ArchiveMenuEntry<ItemType>(false, false, false, false),
						new DeferredShellItem<ItemType>(true, true, true, false),
						new CompactShellView<ItemType>(true, true, true, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, false),
						new CompactColumnLayout<ItemType>(true, true, false, false),
						new DiscLayout<ItemType>(true, true, false, false),
						new ExtendedShellItem<ItemType>(true, true, false, true)
					});
				}
				// The same flag is tested a second time so that GroupLayout always comes after the
				// whole roster, at index 18 when the flag is true.
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new GroupLayout<ItemType>(false, false, false)
					});
				}
				// When DisableDefaultSort is true on this instance, the entries keep the values
				// their constructors gave them, and nothing is taken from ColumnSource.
				if (!this.DisableDefaultSort)
				{
					// This clears DisableDefaultSort on every entry gathered so far, GroupLayout
					// included. It runs before the marker is appended, so the copied GroupMarker
					// keeps its own setting.
					foreach (AppendResult item in node)
					{
						node2 = item;
						node2.DisableDefaultSort = false;
					}
					// A null ColumnSource just skips the marker step; the list is still stored.
					if (this.ColumnSource != null)
					{
						// Only the first GroupMarker counts, because the break ends the scan. If
						// Columns holds none, nothing is added.
						foreach (AppendResult item2 in this.ColumnSource.Columns)
						{
							node2 = item2;
							if (node2 is GroupMarker)
							{
								node.Add(node2);
								break;
							}
						}
					}
				}
				// ToArray copies the list into a new array, so Items is replaced as a whole on
				// each call and shares no storage with node.
				this.Items = node.ToArray();
			}
		}
		/// <summary>
		/// Builds the same kind of list as CompactShellRules. Its roster has 15 entries, because a
		/// CompactShellRules sits between CheckedMenuItem and BitrateLayout.
		/// </summary>
		public class SpecialMenuSetTwo<ItemType> : FileListView10.SortChain<ItemType>
		{
			/// <summary>
			/// Parameterless form, used by CreateInstance.
			/// </summary>
			public SpecialMenuSetTwo()
			{
			}
			/// <summary>
			/// The three-flag form hands its flags straight to the base SortChain and keeps none of
			/// them here.
			/// </summary>
			public SpecialMenuSetTwo(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4)
			{
			}
			public SpecialMenuSetTwo(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4)
			{
			}
			/// <summary>
			/// Returns a fresh, default-built SpecialMenuSetTwo. Flags passed to the other
			/// constructors, and any Items already built, are not carried over.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new SpecialMenuSetTwo<ItemType>();
			}
			/// <summary>
			/// Same build steps as CompactShellRules.BuildItems. With the flag true it gives 4 + 15
			/// + 1 = 20 entries, or 21 when a GroupMarker is found.
			/// </summary>
			protected override void InitializeSteps()
			{
				List<AppendResult> node;
				AppendResult node2;
				node = new List<AppendResult>(new AppendResult[]
				{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false)
				});
				// Apart from the inserted CompactShellRules, this roster matches the one in
				// CompactShellRules in the same order.
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new ArchiveShellItem<ItemType>(false, false, false, true),
						new ContextMenuItem<ItemType>(false, false, false, true),
						new CheckedMenuItem<ItemType>(true, false, false, true),
						new CompactShellRules<ItemType>(true, true, true, false),
						new BitrateLayout<ItemType>(true, false, false, false),
						new ChannelLayout<ItemType>(true, true, false, true),
						new ExportMenuEntry<ItemType>(false, false, true, false),
						new CodecLayout<ItemType>(false, false, true, false),
						new ArchiveMenuEntry<ItemType>(false, false, false, false),
						new DeferredShellItem<ItemType>(true, true, true, false),
						new CompactShellView<ItemType>(true, true, true, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, false),
						new CompactColumnLayout<ItemType>(true, true, false, false),
						new DiscLayout<ItemType>(true, true, false, false),
						new ExtendedShellItem<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new GroupLayout<ItemType>(false, false, false)
					});
				}
				// The reset and the marker copy run only while this instance's own
				// DisableDefaultSort is false.
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in node)
					{
						node2 = item;
						node2.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					{
						foreach (AppendResult item2 in this.ColumnSource.Columns)
						{
							node2 = item2;
							// The type test picks out the marker among other column entries. An
							// entry that is not a GroupMarker is skipped, not added.
							if (node2 is GroupMarker)
							{
								node.Add(node2);
								break;
							}
						}
					}
				}
				// Stores the result and overwrites any earlier Items.
				this.Items = node.ToArray();
			}
		}
		/// <summary>
		/// List builder whose roster leaves out BitrateLayout, so its lists never nest a new
		/// instance of their own type.
		/// </summary>
		public class BitrateLayout<ItemType> : FileListView10.ArchiveFilter2<ItemType>
		{
			public BitrateLayout()
			{
			}
			public BitrateLayout(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4)
			{
			}
			public BitrateLayout(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4)
			{
			}
			/// <summary>
			/// Clone builds a new default instance rather than copying this one, so flag values and
			/// Items start over in the copy.
			/// </summary>
			public override AppendResult Clone()
			{
				return new BitrateLayout<ItemType>();
			}
			/// <summary>
			/// Fills Items through the shared pattern. With the flag true it yields 4 + 14 + 1 = 19
			/// entries, up to 20 with a marker.
			/// </summary>
			protected override void InitializeSteps()
			{
				List<AppendResult> node;
				AppendResult node2;
				node = new List<AppendResult>(new AppendResult[]
				{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false)
				});
				// This roster has 14 entries: CompactShellRules is present and BitrateLayout is
				// missing.
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new ArchiveShellItem<ItemType>(false, false, false, true),
						new ContextMenuItem<ItemType>(false, false, false, true),
						new CheckedMenuItem<ItemType>(true, false, false, true),
						new CompactShellRules<ItemType>(true, true, true, false),
						new ChannelLayout<ItemType>(true, true, false, true),
						new ExportMenuEntry<ItemType>(false, false, true, false),
						new CodecLayout<ItemType>(false, false, true, false),
						new ArchiveMenuEntry<ItemType>(false, false, false, false),
						new DeferredShellItem<ItemType>(true, true, true, false),
						new CompactShellView<ItemType>(true, true, true, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, false),
						new CompactColumnLayout<ItemType>(true, true, false, false),
						new DiscLayout<ItemType>(true, true, false, false),
						new ExtendedShellItem<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new GroupLayout<ItemType>(false, false, false)
					});
				}
				// When DisableDefaultSort is set, the list keeps only what the two flag checks
				// added, with no extra marker.
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in node)
					{
						node2 = item;
						node2.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					{
						foreach (AppendResult item2 in this.ColumnSource.Columns)
						{
							node2 = item2;
							// The scan stops at the first match, so a second GroupMarker in
							// Columns is never reached.
							if (node2 is GroupMarker)
							{
								node.Add(node2);
								break;
							}
						}
					}
				}
				// Items gets a fresh array each time this runs.
				this.Items = node.ToArray();
			}
		}
		/// <summary>
		/// List builder based on CreateTimeSort. Its roster leaves out ChannelLayout.
		/// </summary>
		public class ChannelLayout<ItemType> : FileListView10.CreateTimeSort<ItemType>
		{
			public ChannelLayout()
			{
			}
			public ChannelLayout(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4)
			{
			}
			public ChannelLayout(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4)
			{
			}
			/// <summary>
			/// Like the other Clone overrides, this returns a default-built ChannelLayout with none
			/// of this object's state.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ChannelLayout<ItemType>();
			}
			/// <summary>
			/// Builds 19 entries with the flag true (4 fixed, 14 roster, GroupLayout), plus at most
			/// one copied GroupMarker.
			/// </summary>
			protected override void InitializeSteps()
			{
				List<AppendResult> node;
				AppendResult node2;
				node = new List<AppendResult>(new AppendResult[]
				{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false)
				});
				// This roster runs from ArchiveShellItem to ExtendedShellItem with BitrateLayout
				// in place but no ChannelLayout.
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new ArchiveShellItem<ItemType>(false, false, false, true),
						new ContextMenuItem<ItemType>(false, false, false, true),
						new CheckedMenuItem<ItemType>(true, false, false, true),
						new CompactShellRules<ItemType>(true, true, true, false),
						new BitrateLayout<ItemType>(true, false, false, false),
						new ExportMenuEntry<ItemType>(false, false, true, false),
						new CodecLayout<ItemType>(false, false, true, false),
						new ArchiveMenuEntry<ItemType>(false, false, false, false),
						new DeferredShellItem<ItemType>(true, true, true, false),
						new CompactShellView<ItemType>(true, true, true, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, false),
						new CompactColumnLayout<ItemType>(true, true, false, false),
						new DiscLayout<ItemType>(true, true, false, false),
						new ExtendedShellItem<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new GroupLayout<ItemType>(false, false, false)
					});
				}
				// With the flag false and DisableDefaultSort false, this loop touches only the
				// four fixed entries.
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in node)
					{
						node2 = item;
						node2.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					{
						foreach (AppendResult item2 in this.ColumnSource.Columns)
						{
							node2 = item2;
							if (node2 is GroupMarker)
							{
								node.Add(node2);
								break;
							}
						}
					}
				}
				// The list is copied into Items; node is not used after this.
				this.Items = node.ToArray();
			}
		}
		/// <summary>
		/// List builder based on IsDirectorySort. Its roster names all 15 roster types, the same
		/// set and order as SpecialMenuSetTwo.
		/// </summary>
		public class SpecialMenuSetFive<ItemType> : FileListView10.IsDirectorySort<ItemType>
		{
			public SpecialMenuSetFive()
			{
			}
			public SpecialMenuSetFive(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4)
			{
			}
			public SpecialMenuSetFive(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4)
			{
			}
			/// <summary>
			/// Returns a new default SpecialMenuSetFive. Constructor flags are not passed along.
			/// </summary>
			public override AppendResult Clone()
			{
				return new SpecialMenuSetFive<ItemType>();
			}
			/// <summary>
			/// Overrides InitializeChain rather than InitializeSteps, but runs the same steps.
			/// Result with the flag true: 20 entries, or 21 with a marker.
			/// </summary>
			protected override void InitializeChain()
			{
				List<AppendResult> node;
				AppendResult node2;
				node = new List<AppendResult>(new AppendResult[]
				{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false)
				});
				// None of the 15 roster entries is a SpecialMenuSetFive, so this roster includes
				// every type listed in the others.
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new ArchiveShellItem<ItemType>(false, false, false, true),
						new ContextMenuItem<ItemType>(false, false, false, true),
						new CheckedMenuItem<ItemType>(true, false, false, true),
						new CompactShellRules<ItemType>(true, true, true, false),
						new BitrateLayout<ItemType>(true, false, false, false),
						new ChannelLayout<ItemType>(true, true, false, true),
						new ExportMenuEntry<ItemType>(false, false, true, false),
						new CodecLayout<ItemType>(false, false, true, false),
						new ArchiveMenuEntry<ItemType>(false, false, false, false),
						new DeferredShellItem<ItemType>(true, true, true, false),
						new CompactShellView<ItemType>(true, true, true, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, false),
						new CompactColumnLayout<ItemType>(true, true, false, false),
						new DiscLayout<ItemType>(true, true, false, false),
						new ExtendedShellItem<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new GroupLayout<ItemType>(false, false, false)
					});
				}
				// Resetting happens only here; entries added under the flag keep their constructor
				// values whenever DisableDefaultSort is true.
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in node)
					{
						node2 = item;
						node2.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					{
						foreach (AppendResult item2 in this.ColumnSource.Columns)
						{
							node2 = item2;
							// Only entries of type GroupMarker qualify. Other column kinds in
							// ColumnSource are ignored.
							if (node2 is GroupMarker)
							{
								node.Add(node2);
								break;
							}
						}
					}
				}
				// Items always starts with BasicMenuItem, whatever the flag state.
				this.Items = node.ToArray();
			}
		}
		/// <summary>
		/// List builder based on FileExistsFilter. Its roster leaves out ExportMenuEntry.
		/// </summary>
		public class ExportMenuEntry<ItemType> : FileListView10.FileExistsFilter<ItemType>
		{
			public ExportMenuEntry()
			{
			}
			public ExportMenuEntry(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4)
			{
			}
			public ExportMenuEntry(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4)
			{
			}
			/// <summary>
			/// Clone yields an untouched ExportMenuEntry built with the parameterless constructor.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ExportMenuEntry<ItemType>();
			}
			/// <summary>
			/// Same pattern as in the other types. For example, with the flag false and no
			/// ColumnSource, Items is just the 4 fixed entries.
			/// </summary>
			protected override void InitializeChain()
			{
				List<AppendResult> node;
				AppendResult node2;
				node = new List<AppendResult>(new AppendResult[]
				{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false)
				});
				// 14 roster entries, going straight from ChannelLayout to CodecLayout.
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new ArchiveShellItem<ItemType>(false, false, false, true),
						new ContextMenuItem<ItemType>(false, false, false, true),
						new CheckedMenuItem<ItemType>(true, false, false, true),
						new CompactShellRules<ItemType>(true, true, true, false),
						new BitrateLayout<ItemType>(true, false, false, false),
						new ChannelLayout<ItemType>(true, true, false, true),
						new CodecLayout<ItemType>(false, false, true, false),
						new ArchiveMenuEntry<ItemType>(false, false, false, false),
						new DeferredShellItem<ItemType>(true, true, true, false),
						new CompactShellView<ItemType>(true, true, true, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, false),
						new CompactColumnLayout<ItemType>(true, true, false, false),
						new DiscLayout<ItemType>(true, true, false, false),
						new ExtendedShellItem<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new GroupLayout<ItemType>(false, false, false)
					});
				}
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in node)
					{
						node2 = item;
						node2.DisableDefaultSort = false;
					}
					// A null ColumnSource leaves the list as built, with no marker step.
					if (this.ColumnSource != null)
					{
						foreach (AppendResult item2 in this.ColumnSource.Columns)
						{
							node2 = item2;
							if (node2 is GroupMarker)
							{
								node.Add(node2);
								break;
							}
						}
					}
				}
				// The finished order is: fixed entries, roster, GroupLayout, then any marker.
				this.Items = node.ToArray();
			}
		}
		/// <summary>
		/// List builder based on CreatedSort. Its roster leaves out CodecLayout.
		/// </summary>
		public class CodecLayout<ItemType> : FileListView10.CreatedSort<ItemType>
		{
			public CodecLayout()
			{
			}
			public CodecLayout(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4)
			{
			}
			public CodecLayout(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4)
			{
			}
			/// <summary>
			/// Returns a new CodecLayout with default state, not a copy of this instance.
			/// </summary>
			public override AppendResult Clone()
			{
				return new CodecLayout<ItemType>();
			}
			/// <summary>
			/// Yields 19 entries with the flag true, or 20 when a GroupMarker is appended.
			/// </summary>
			protected override void InitializeChain()
			{
				List<AppendResult> node;
				AppendResult node2;
				node = new List<AppendResult>(new AppendResult[]
				{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false)
				});
				// This roster goes from ExportMenuEntry straight to ArchiveMenuEntry, since
				// CodecLayout is left out.
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new ArchiveShellItem<ItemType>(false, false, false, true),
						new ContextMenuItem<ItemType>(false, false, false, true),
						new CheckedMenuItem<ItemType>(true, false, false, true),
						new CompactShellRules<ItemType>(true, true, true, false),
						new BitrateLayout<ItemType>(true, false, false, false),
						new ChannelLayout<ItemType>(true, true, false, true),
						new ExportMenuEntry<ItemType>(false, false, true, false),
						new ArchiveMenuEntry<ItemType>(false, false, false, false),
						new DeferredShellItem<ItemType>(true, true, true, false),
						new CompactShellView<ItemType>(true, true, true, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, false),
						new CompactColumnLayout<ItemType>(true, true, false, false),
						new DiscLayout<ItemType>(true, true, false, false),
						new ExtendedShellItem<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new GroupLayout<ItemType>(false, false, false)
					});
				}
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in node)
					{
						node2 = item;
						node2.DisableDefaultSort = false;
					}
					// The marker comes from ColumnSource.Columns and is added as it is, after the
					// DisableDefaultSort reset has already run.
					if (this.ColumnSource != null)
					{
						foreach (AppendResult item2 in this.ColumnSource.Columns)
						{
							node2 = item2;
							if (node2 is GroupMarker)
							{
								node.Add(node2);
								break;
							}
						}
					}
				}
				// Overwrites Items with the newly built array.
				this.Items = node.ToArray();
			}
		}
		/// <summary>
		/// List builder based on AccessedSort. Its roster leaves out ArchiveMenuEntry.
		/// </summary>
		public class ArchiveMenuEntry<ItemType> : FileListView10.AccessedSort<ItemType>
		{
			public ArchiveMenuEntry()
			{
			}
			public ArchiveMenuEntry(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4)
			{
			}
			public ArchiveMenuEntry(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4)
			{
			}
			/// <summary>
			/// Clone gives a default ArchiveMenuEntry. Flags set through the other constructors are
			/// lost in the copy.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ArchiveMenuEntry<ItemType>();
			}
			/// <summary>
			/// Overrides BuildFilters, with the same four phases as the other build methods: fixed
			/// entries, flag roster, GroupLayout, then the optional reset and marker.
			/// </summary>
			protected override void BuildFilters()
			{
				List<AppendResult> node;
				AppendResult node2;
				node = new List<AppendResult>(new AppendResult[]
				{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false)
				});
				// 14 roster entries. CodecLayout is followed directly by DeferredShellItem.
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new ArchiveShellItem<ItemType>(false, false, false, true),
						new ContextMenuItem<ItemType>(false, false, false, true),
						new CheckedMenuItem<ItemType>(true, false, false, true),
						new CompactShellRules<ItemType>(true, true, true, false),
						new BitrateLayout<ItemType>(true, false, false, false),
						new ChannelLayout<ItemType>(true, true, false, true),
						new ExportMenuEntry<ItemType>(false, false, true, false),
						new CodecLayout<ItemType>(false, false, true, false),
						new DeferredShellItem<ItemType>(true, true, true, false),
						new CompactShellView<ItemType>(true, true, true, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, false),
						new CompactColumnLayout<ItemType>(true, true, false, false),
						new DiscLayout<ItemType>(true, true, false, false),
						new ExtendedShellItem<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new GroupLayout<ItemType>(false, false, false)
					});
				}
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in node)
					{
						node2 = item;
						node2.DisableDefaultSort = false;
					}
					// With DisableDefaultSort false but no ColumnSource, the reset still runs and
					// only the marker is skipped.
					if (this.ColumnSource != null)
					{
						foreach (AppendResult item2 in this.ColumnSource.Columns)
						{
							node2 = item2;
							if (node2 is GroupMarker)
							{
								node.Add(node2);
								break;
							}
						}
					}
				}
				// The final list has 4, 5, 19 or 20 entries, depending on the flag and on whether
				// a marker is found.
				this.Items = node.ToArray();
			}
		}
		/// <summary>
		/// List builder based on ArchiveFilter. Its roster of 15 entries matches
		/// SpecialMenuSetFive's.
		/// </summary>
		public class SpecialMenuSetNine<ItemType> : FileListView10.ArchiveFilter<ItemType>
		{
			public SpecialMenuSetNine()
			{
			}
			public SpecialMenuSetNine(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4)
			{
			}
			public SpecialMenuSetNine(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4)
			{
			}
			/// <summary>
			/// Returns a fresh SpecialMenuSetNine with default construction.
			/// </summary>
			public override AppendResult Clone()
			{
				return new SpecialMenuSetNine<ItemType>();
			}
			/// <summary>
			/// Builds 20 entries with the flag true, or 21 with a marker; 4 or 5 with the flag
			/// false.
			/// </summary>
			protected override void BuildFilters()
			{
				List<AppendResult> node;
				AppendResult node2;
				node = new List<AppendResult>(new AppendResult[]
				{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false)
				});
				// All 15 roster types appear here, in the same order as in SpecialMenuSetTwo and
				// SpecialMenuSetFive.
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new ArchiveShellItem<ItemType>(false, false, false, true),
						new ContextMenuItem<ItemType>(false, false, false, true),
						new CheckedMenuItem<ItemType>(true, false, false, true),
						new CompactShellRules<ItemType>(true, true, true, false),
						new BitrateLayout<ItemType>(true, false, false, false),
						new ChannelLayout<ItemType>(true, true, false, true),
						new ExportMenuEntry<ItemType>(false, false, true, false),
						new CodecLayout<ItemType>(false, false, true, false),
						new ArchiveMenuEntry<ItemType>(false, false, false, false),
						new DeferredShellItem<ItemType>(true, true, true, false),
						new CompactShellView<ItemType>(true, true, true, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, false),
						new CompactColumnLayout<ItemType>(true, true, false, false),
						new DiscLayout<ItemType>(true, true, false, false),
						new ExtendedShellItem<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new GroupLayout<ItemType>(false, false, false)
					});
				}
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in node)
					{
						node2 = item;
						node2.DisableDefaultSort = false;
					}
					// Scans ColumnSource.Columns in its own order and takes the first GroupMarker
					// it meets.
					if (this.ColumnSource != null)
					{
						foreach (AppendResult item2 in this.ColumnSource.Columns)
						{
							node2 = item2;
							if (node2 is GroupMarker)
							{
								node.Add(node2);
								break;
							}
						}
					}
				}
				// Items is replaced by a new array on each call.
				this.Items = node.ToArray();
			}
		}
		/// <summary>
		/// List builder based on AttributeSort. Its roster leaves out DeferredShellItem.
		/// </summary>
		public class DeferredShellItem<ItemType> : FileListView10.AttributeSort<ItemType>
		{
			public DeferredShellItem()
			{
			}
			public DeferredShellItem(bool flag1, bool flag2, bool flag4) : base(flag1, flag2, flag4)
			{
			}
			public DeferredShellItem(bool flag1, bool flag2, bool flag3, bool flag4) : base(flag1, flag2, flag3, flag4)
			{
			}
			/// <summary>
			/// Clone returns a default DeferredShellItem and copies none of this instance's flags
			/// or Items.
			/// </summary>
			public override AppendResult Clone()
			{
				return new DeferredShellItem<ItemType>();
			}
			/// <summary>
			/// Same BuildFilters steps as ArchiveMenuEntry. The flag true gives 19 entries, plus
			/// one possible GroupMarker.
			/// </summary>
			protected override void BuildFilters()
			{
				List<AppendResult> node;
				AppendResult node2;
				node = new List<AppendResult>(new AppendResult[]
				{
					new BasicMenuItem<ItemType>(false, false, false, false),
					new AttrLayout<ItemType>(true, false, false, false),
					new ActionMenuItem<ItemType>(true, false, false, false),
					new ComboColumn<ItemType>(true, true, false, false)
				});
				// 14 roster entries. ArchiveMenuEntry is followed directly by CompactShellView.
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new ArchiveShellItem<ItemType>(false, false, false, true),
						new ContextMenuItem<ItemType>(false, false, false, true),
						new CheckedMenuItem<ItemType>(true, false, false, true),
						new CompactShellRules<ItemType>(true, true, true, false),
						new BitrateLayout<ItemType>(true, false, false, false),
						new ChannelLayout<ItemType>(true, true, false, true),
						new ExportMenuEntry<ItemType>(false, false, true, false),
						new CodecLayout<ItemType>(false, false, true, false),
						new ArchiveMenuEntry<ItemType>(false, false, false, false),
						new CompactShellView<ItemType>(true, true, true, false),
						new ExtendedColumnLayout<ItemType>(true, true, false, false),
						new CompactColumnLayout<ItemType>(true, true, false, false),
						new DiscLayout<ItemType>(true, true, false, false),
						new ExtendedShellItem<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					node.AddRange(new AppendResult[]
					{
						new GroupLayout<ItemType>(false, false, false)
					});
				}
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in node)
					{
						node2 = item;
						node2.DisableDefaultSort = false;
					}
					// The marker step depends on ColumnSource being set, and it only runs when
					// DisableDefaultSort is false.
					if (this.ColumnSource != null)
					{
						foreach (AppendResult item2 in this.ColumnSource.Columns)
						{
							node2 = item2;
							if (node2 is GroupMarker)
							{
								node.Add(node2);
								break;
							}
						}
					}
				}
				// Stores the built entries; any earlier Items array is discarded.
				this.Items = node.ToArray();
			}
		}
	}
}
