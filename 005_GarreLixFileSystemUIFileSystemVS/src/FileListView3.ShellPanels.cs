/*
 * Nested panel types of FileListView3 that each put together the same ordered list of AppendResult
 * entries and store it as their Items array. Each panel's build method starts from nine fixed
 * entries. It appends a larger block and a SettableColumn only when
 * FileSystemSyncView.IsInitialized is true. Unless the panel's DisableDefaultSort is set, it then
 * clears that flag on every entry and copies the first GroupMarker found in ColumnSource.Columns
 * to the end. The panels differ in base class, in overriding BuildColumns or BuildItems, in naming
 * the factory Clone or CreateInstance, and in ReducedShellPanel leaving itself out of its own
 * block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Media.Effects;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView3 : 
		DependencyObject, 
		IPagedDocument
	{
		public partial class DefaultShellPanel<ItemType> : 
			FileListView10.DefaultColumnSet<ItemType>
		{
			/// <summary>
			/// Passes the three flags to the DefaultColumnSet constructor in the same order and
			/// adds no state of its own.
			/// </summary>
			public DefaultShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Four-flag overload that forwards every flag to the base by position; the panel keeps
			/// no copy of them.
			/// </summary>
			public DefaultShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool thirdFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					thirdFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Returns a new DefaultShellPanel made with no arguments. This method copies neither
			/// the flags this instance was built with nor its Items, so the clone starts from
			/// whatever the parameterless constructor sets up.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView3.DefaultShellPanel<ItemType>();
			}
			/// <summary>
			/// Rebuilds Items from scratch in four steps: base entries, sync-dependent entries,
			/// sort handling, then a single assignment. Items is replaced only once the whole list
			/// is ready.
			/// </summary>
			protected override void BuildColumns()
			{
				// These nine entries are always present and always come first, in this order. The
				// four bools are fixed per type: FileIdColumn gets all false, while the set, share
				// and menu entries all start with true.
				var columns = 
					new List<AppendResult>(new AppendResult[]
					{
						new FileListView3.FileIdColumn<ItemType>(false, false, false, false),
						new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
						new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
						new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
						new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
						new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
						new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
						new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
						new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
					});
				// When FileSystemSyncView.IsInitialized is true, fifteen entries follow the base
				// nine, giving 24 before the next step. When it is false the list stays at nine,
				// and the SettableColumn step below is skipped as well because it tests the same
				// flag.
				if (FileSystemSyncView.IsInitialized)
				{
					// extendedList refers to the same List object as columns, not a copy, so the
					// AddRange below grows columns itself.
					var extendedList = 
						columns;
					// These start at index 9, after the base entries. The block includes a
					// ReducedShellPanel built with (true, true, true, false), which puts a whole
					// panel among the column entries.
					extendedList.AddRange(new AppendResult[]
						{
							new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
							new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
							new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
							new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
							new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
							new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
							new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
							new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
							new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
							new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
						});
				}
				// This is a separate test of the same flag. With IsInitialized true, the single
				// SettableColumn lands at index 24 and the list holds 25 entries; with it false,
				// nothing is added.
				if (FileSystemSyncView.IsInitialized)
				{
					var settableList = 
						columns;
					// SettableColumn is built through a three-flag constructor, unlike the
					// four-flag entries above.
					settableList.AddRange(new AppendResult[]
						{
							new FileListView3.SettableColumn<ItemType>(false, false, false)
						});
				}
				// Entries are only touched and a GroupMarker only looked up when this panel's
				// DisableDefaultSort is false. Otherwise Items gets the list exactly as built
				// above, with each entry's flag left as its constructor set it.
				if (!this.DisableDefaultSort)
				{
					// Sets DisableDefaultSort to false on every entry collected so far, including
					// the SettableColumn and the nested ReducedShellPanel when they are present. A
					// GroupMarker appended afterwards is not visited by this loop.
					foreach (AppendResult column in 
						columns)
					{
						var current = 
							column;
						current.DisableDefaultSort = false;
					}
					// ColumnSource is read once into a local. A null value skips the marker search
					// entirely without error.
					var source = 
						ColumnSource;
					if (source != null)
					{
						// Walks source.Columns in order looking for the first entry whose runtime
						// type is GroupMarker.
						foreach (AppendResult candidate in 
							source.Columns)
						{
							var item = 
								candidate;
							if (item is GroupMarker)
							{
								var resultList = 
									columns;
								var marker = 
									item;
								// The matched entry is appended as found, so it becomes the last
								// item. Example: IsInitialized true, DisableDefaultSort false and
								// a marker in ColumnSource give 9 + 15 + 1 + 1 = 26 entries, with
								// the marker at index 25.
								resultList.Add(marker);
								// Leaving the loop here means at most one marker is added per
								// build, even if ColumnSource holds several.
								break;
							}
						}
					}
				}
				var self =
					this;
				// Items receives an array built from the finished list; the local list is not kept
				// after the method returns.
				var items = 
					columns.ToArray();
				// This is the only write to Items in the method and comes after every other step,
				// so an exception thrown by any constructor call above leaves the previous Items
				// in place.
				self.Items = 
					items;
			}
		}
		/// <summary>
		/// Panel on EncryptedSort whose build follows DefaultShellPanel step for step, except that
		/// its sync block has no ReducedShellPanel entry. With IsInitialized true it holds 9 + 14 +
		/// 1 = 24 entries before any GroupMarker.
		/// </summary>
		public class ReducedShellPanel<ItemType> : 
			FileListView10.EncryptedSort<ItemType>
		{
			/// <summary>
			/// Parameterless constructor that Clone relies on; it only calls the base's
			/// parameterless constructor.
			/// </summary>
			public ReducedShellPanel()
				: 
				base()
			{
			}
			/// <summary>
			/// Forwards the first, second and fourth flags to EncryptedSort unchanged.
			/// </summary>
			public ReducedShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Forwards all four flags to the EncryptedSort constructor in order.
			/// </summary>
			public ReducedShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool thirdFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					thirdFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Creates a new ReducedShellPanel with no arguments, so construction flags are not
			/// carried to the copy by this method.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView3.ReducedShellPanel<ItemType>();
			}
			/// <summary>
			/// Same order as the other panels: base nine, sync block, SettableColumn, sort reset
			/// and marker, then one assignment to Items.
			/// </summary>
			protected override void BuildColumns()
			{
				var columns = 
					new List<AppendResult>(new AppendResult[]
					{
						new FileListView3.FileIdColumn<ItemType>(false, false, false, false),
						new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
						new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
						new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
						new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
						new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
						new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
						new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
						new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
					});
				if (FileSystemSyncView.IsInitialized)
				{
					var extendedList = 
						columns;
					// Fourteen entries here. Because the list has no ReducedShellPanel, building
					// this panel does not place another instance of its own type among its
					// entries.
					extendedList.AddRange(new AppendResult[]
						{
							new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
							new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
							new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
							new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
							new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
							new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
							new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
							new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
							new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
						});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					var settableList = 
						columns;
					// With the sync flag true this single entry sits at index 23, right after
					// MinimalColumnLayout.
					settableList.AddRange(new AppendResult[]
						{
							new FileListView3.SettableColumn<ItemType>(false, false, false)
						});
				}
				// Example without sync: IsInitialized false and a marker in ColumnSource give 9 +
				// 1 = 10 entries, with the nine base entries all set to DisableDefaultSort false.
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult column in 
						columns)
					{
						var current = 
							column;
						current.DisableDefaultSort = false;
					}
					var source = 
						ColumnSource;
					if (source != null)
					{
						foreach (AppendResult candidate in 
							source.Columns)
						{
							var item = 
								candidate;
							// The GroupMarker's own DisableDefaultSort is not changed, because the
							// reset loop has already finished before the marker is added.
							if (item is GroupMarker)
							{
								var resultList = 
									columns;
								var marker = 
									item;
								resultList.Add(marker);
								break;
							}
						}
					}
				}
				var self =
					this;
				var items = 
					columns.ToArray();
				// Items is overwritten on each call, so repeated builds do not pile up entries.
				self.Items = 
					items;
			}
		}
		/// <summary>
		/// Panel on HiddenSort whose BuildColumns matches DefaultShellPanel's exactly, including
		/// the nested ReducedShellPanel. Counts are 9 or 10 without sync and 25 or 26 with it,
		/// where the extra one is a GroupMarker.
		/// </summary>
		public class ExtendedShellPanel<ItemType> : 
			FileListView10.HiddenSort<ItemType>
		{
			/// <summary>
			/// Parameterless constructor used by Clone below.
			/// </summary>
			public ExtendedShellPanel()
				: 
				base()
			{
			}
			/// <summary>
			/// Three-flag overload passed straight to HiddenSort.
			/// </summary>
			public ExtendedShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Four-flag overload passed straight to HiddenSort.
			/// </summary>
			public ExtendedShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool thirdFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					thirdFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Clone goes through the parameterless constructor, so flags given to the other
			/// overloads are not passed on by this method.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView3.ExtendedShellPanel<ItemType>();
			}
			/// <summary>
			/// The list shape depends only on FileSystemSyncView.IsInitialized, this panel's
			/// DisableDefaultSort and ColumnSource, not on the HiddenSort base.
			/// </summary>
			protected override void BuildColumns()
			{
				var columns = 
					new List<AppendResult>(new AppendResult[]
					{
						new FileListView3.FileIdColumn<ItemType>(false, false, false, false),
						new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
						new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
						new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
						new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
						new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
						new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
						new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
						new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
					});
				if (FileSystemSyncView.IsInitialized)
				{
					var extendedList = 
						columns;
					extendedList.AddRange(new AppendResult[]
						{
							new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
							new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
							new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
							new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
							new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
							new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
							new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
							new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
							new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
							new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
						});
				}
				// Runs after the fifteen-entry block, so when both are added SettableColumn always
				// follows MinimalColumnLayout.
				if (FileSystemSyncView.IsInitialized)
				{
					var settableList = 
						columns;
					settableList.AddRange(new AppendResult[]
						{
							new FileListView3.SettableColumn<ItemType>(false, false, false)
						});
				}
				// When DisableDefaultSort is true here, entries keep their constructor values and
				// no GroupMarker is copied, even if ColumnSource has one.
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult column in 
						columns)
					{
						var current = 
							column;
						current.DisableDefaultSort = false;
					}
					var source = 
						ColumnSource;
					if (source != null)
					{
						foreach (AppendResult candidate in 
							source.Columns)
						{
							var item = 
								candidate;
							if (item is GroupMarker)
							{
								var resultList = 
									columns;
								var marker = 
									item;
								resultList.Add(marker);
								break;
							}
						}
					}
				}
				var self =
					this;
				var items = 
					columns.ToArray();
				self.Items = 
					items;
			}
		}
		/// <summary>
		/// Panel on NormalSort; its BuildColumns produces the same entries in the same order as
		/// DefaultShellPanel's.
		/// </summary>
		public class DockedShellPanel<ItemType> : 
			FileListView10.NormalSort<ItemType>
		{
			/// <summary>
			/// Parameterless constructor called by Clone.
			/// </summary>
			public DockedShellPanel()
				: 
				base()
			{
			}
			/// <summary>
			/// Forwards three flags to NormalSort in the order given.
			/// </summary>
			public DockedShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Forwards four flags to NormalSort in the order given.
			/// </summary>
			public DockedShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool thirdFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					thirdFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Returns a fresh DockedShellPanel made without arguments; neither flags nor Items are
			/// copied here.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView3.DockedShellPanel<ItemType>();
			}
			/// <summary>
			/// Identical sequence to DefaultShellPanel.BuildColumns, with 25 entries when the sync
			/// flag is true and sorting is left enabled without a marker.
			/// </summary>
			protected override void BuildColumns()
			{
				var columns = 
					new List<AppendResult>(new AppendResult[]
					{
						new FileListView3.FileIdColumn<ItemType>(false, false, false, false),
						new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
						new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
						new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
						new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
						new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
						new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
						new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
						new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
					});
				if (FileSystemSyncView.IsInitialized)
				{
					var extendedList = 
						columns;
					extendedList.AddRange(new AppendResult[]
						{
							new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
							new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
							new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
							new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
							new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
							new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
							new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
							new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
							new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
							new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
						});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					var settableList = 
						columns;
					settableList.AddRange(new AppendResult[]
						{
							new FileListView3.SettableColumn<ItemType>(false, false, false)
						});
				}
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult column in 
						columns)
					{
						var current = 
							column;
						current.DisableDefaultSort = false;
					}
					var source = 
						ColumnSource;
					// A missing ColumnSource only means no marker is appended; the reset loop
					// above has already run.
					if (source != null)
					{
						foreach (AppendResult candidate in 
							source.Columns)
						{
							var item = 
								candidate;
							if (item is GroupMarker)
							{
								var resultList = 
									columns;
								var marker = 
									item;
								resultList.Add(marker);
								break;
							}
						}
					}
				}
				var self =
					this;
				var items = 
					columns.ToArray();
				self.Items = 
					items;
			}
		}
		/// <summary>
		/// Panel on NotContentIndexedFilter that overrides BuildItems rather than BuildColumns. The
		/// list it assigns to Items has the same content as DefaultShellPanel's.
		/// </summary>
		public class FloatingShellPanel<ItemType> : 
			FileListView10.NotContentIndexedFilter<ItemType>
		{
			/// <summary>
			/// Parameterless constructor used by Clone.
			/// </summary>
			public FloatingShellPanel()
				: 
				base()
			{
			}
			/// <summary>
			/// Hands the three flags to NotContentIndexedFilter unchanged.
			/// </summary>
			public FloatingShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Hands all four flags to NotContentIndexedFilter unchanged.
			/// </summary>
			public FloatingShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool thirdFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					thirdFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Builds a new FloatingShellPanel with no arguments; this override passes on no state.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView3.FloatingShellPanel<ItemType>();
			}
			/// <summary>
			/// Same steps under the BuildItems name: nine base entries, the sixteen that depend on
			/// the sync flag, the sort reset, at most one GroupMarker, then Items.
			/// </summary>
			protected override void BuildItems()
			{
				var columns = 
					new List<AppendResult>(new AppendResult[]
					{
						new FileListView3.FileIdColumn<ItemType>(false, false, false, false),
						new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
						new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
						new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
						new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
						new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
						new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
						new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
						new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
					});
				if (FileSystemSyncView.IsInitialized)
				{
					var extendedList = 
						columns;
					extendedList.AddRange(new AppendResult[]
						{
							new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
							new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
							new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
							new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
							new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
							new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
							new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
							new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
							new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
							new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
						});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					var settableList = 
						columns;
					settableList.AddRange(new AppendResult[]
						{
							new FileListView3.SettableColumn<ItemType>(false, false, false)
						});
				}
				// Skipped entirely when this panel's DisableDefaultSort is true, and the list is
				// stored as built.
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult column in 
						columns)
					{
						var current = 
							column;
						current.DisableDefaultSort = false;
					}
					var source = 
						ColumnSource;
					if (source != null)
					{
						foreach (AppendResult candidate in 
							source.Columns)
						{
							var item = 
								candidate;
							if (item is GroupMarker)
							{
								var resultList = 
									columns;
								var marker = 
									item;
								resultList.Add(marker);
								break;
							}
						}
					}
				}
				var self =
					this;
				var items = 
					columns.ToArray();
				self.Items = 
					items;
			}
		}
		/// <summary>
		/// Panel on OfflineFilter whose factory is CreateInstance rather than Clone and whose list
		/// is built in BuildItems, with the same content as DefaultShellPanel.
		/// </summary>
		public class PinnedShellPanel<ItemType> : 
			FileListView10.OfflineFilter<ItemType>
		{
			/// <summary>
			/// Parameterless constructor used by CreateInstance.
			/// </summary>
			public PinnedShellPanel()
				: 
				base()
			{
			}
			/// <summary>
			/// Three flags forwarded to OfflineFilter.
			/// </summary>
			public PinnedShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Four flags forwarded to OfflineFilter.
			/// </summary>
			public PinnedShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool thirdFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					thirdFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Returns a fresh PinnedShellPanel from the parameterless constructor; flags and Items
			/// are not carried over by this method.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListView3.PinnedShellPanel<ItemType>();
			}
			/// <summary>
			/// Builds the list in the same order as the other panels and assigns it to Items once
			/// at the end.
			/// </summary>
			protected override void BuildItems()
			{
				var columns = 
					new List<AppendResult>(new AppendResult[]
					{
						new FileListView3.FileIdColumn<ItemType>(false, false, false, false),
						new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
						new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
						new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
						new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
						new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
						new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
						new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
						new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
					});
				if (FileSystemSyncView.IsInitialized)
				{
					var extendedList = 
						columns;
					extendedList.AddRange(new AppendResult[]
						{
							new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
							new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
							new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
							new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
							new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
							new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
							new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
							new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
							new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
							new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
						});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					var settableList = 
						columns;
					settableList.AddRange(new AppendResult[]
						{
							new FileListView3.SettableColumn<ItemType>(false, false, false)
						});
				}
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult column in 
						columns)
					{
						var current = 
							column;
						current.DisableDefaultSort = false;
					}
					// ColumnSource is read after the reset loop, so the marker copied below keeps
					// its existing DisableDefaultSort value.
					var source = 
						ColumnSource;
					if (source != null)
					{
						foreach (AppendResult candidate in 
							source.Columns)
						{
							var item = 
								candidate;
							if (item is GroupMarker)
							{
								var resultList = 
									columns;
								var marker = 
									item;
								resultList.Add(marker);
								break;
							}
						}
					}
				}
				var self =
					this;
				var items = 
					columns.ToArray();
				self.Items = 
					items;
			}
		}
		/// <summary>
		/// Panel on ReparsePointFilter that pairs a CreateInstance factory with a BuildItems
		/// override; its list matches DefaultShellPanel's.
		/// </summary>
		public class HiddenShellPanel<ItemType> : 
			FileListView10.ReparsePointFilter<ItemType>
		{
			/// <summary>
			/// Parameterless constructor used by CreateInstance.
			/// </summary>
			public HiddenShellPanel()
				: 
				base()
			{
			}
			/// <summary>
			/// Three flags passed to ReparsePointFilter in order.
			/// </summary>
			public HiddenShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Four flags passed to ReparsePointFilter in order.
			/// </summary>
			public HiddenShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool thirdFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					thirdFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Creates a HiddenShellPanel with no arguments, so the copy does not receive this
			/// instance's constructor flags here.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListView3.HiddenShellPanel<ItemType>();
			}
			/// <summary>
			/// Example: IsInitialized true and DisableDefaultSort true give 25 entries, none reset
			/// and no GroupMarker, whatever ColumnSource holds.
			/// </summary>
			protected override void BuildItems()
			{
				var columns = 
					new List<AppendResult>(new AppendResult[]
					{
						new FileListView3.FileIdColumn<ItemType>(false, false, false, false),
						new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
						new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
						new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
						new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
						new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
						new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
						new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
						new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
					});
				if (FileSystemSyncView.IsInitialized)
				{
					var extendedList = 
						columns;
					extendedList.AddRange(new AppendResult[]
						{
							new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
							new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
							new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
							new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
							new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
							new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
							new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
							new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
							new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
							new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
						});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					var settableList = 
						columns;
					settableList.AddRange(new AppendResult[]
						{
							new FileListView3.SettableColumn<ItemType>(false, false, false)
						});
				}
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult column in 
						columns)
					{
						var current = 
							column;
						current.DisableDefaultSort = false;
					}
					var source = 
						ColumnSource;
					if (source != null)
					{
						// Only the first GroupMarker found is taken; a ColumnSource with no marker
						// adds nothing.
						foreach (AppendResult candidate in 
							source.Columns)
						{
							var item = 
								candidate;
							if (item is GroupMarker)
							{
								var resultList = 
									columns;
								var marker = 
									item;
								resultList.Add(marker);
								break;
							}
						}
					}
				}
				var self =
					this;
				var items = 
					columns.ToArray();
				self.Items = 
					items;
			}
		}
		/// <summary>
		/// Panel on ColumnSortChain that combines a CreateInstance factory with a BuildColumns
		/// override; its list content matches DefaultShellPanel's.
		/// </summary>
		public class StackedShellPanel<ItemType> : 
			FileListView10.ColumnSortChain<ItemType>
		{
			/// <summary>
			/// Parameterless constructor used by CreateInstance.
			/// </summary>
			public StackedShellPanel()
				: 
				base()
			{
			}
			/// <summary>
			/// Three flags forwarded to ColumnSortChain.
			/// </summary>
			public StackedShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Four flags forwarded to ColumnSortChain.
			/// </summary>
			public StackedShellPanel(
				bool firstFlag, 
				bool secondFlag, 
				bool thirdFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					thirdFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Returns a new StackedShellPanel built without arguments.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListView3.StackedShellPanel<ItemType>();
			}
			/// <summary>
			/// Same build order as the other panels, so entry positions match DefaultShellPanel's:
			/// the base nine at 0 to 8, the sync block from 9, and any marker last.
			/// </summary>
			protected override void BuildColumns()
			{
				var columns = 
					new List<AppendResult>(new AppendResult[]
					{
						new FileListView3.FileIdColumn<ItemType>(false, false, false, false),
						new FileListView3.FileSetColumn<ItemType>(true, false, false, true),
						new FileListView3.FolderSetColumn<ItemType>(true, false, false, true),
						new FileListView3.ArchiveSetColumn<ItemType>(true, false, false, false),
						new FileListView3.ShareSetColumn<ItemType>(true, false, false, false),
						new FileListView3.FolderMenuItem<ItemType>(true, false, false, true),
						new FileListView3.DriveMenuItem<ItemType>(true, false, false, true),
						new FileListView3.NetworkMenuItem<ItemType>(true, false, false, true),
						new FileListView3.RecycleMenuItem<ItemType>(true, false, false, true)
					});
				if (FileSystemSyncView.IsInitialized)
				{
					var extendedList = 
						columns;
					extendedList.AddRange(new AppendResult[]
						{
							new FileListView3.ToolbarItem<ItemType>(false, false, false, true),
							new FileListView3.SearchMenuItem<ItemType>(false, false, false, true),
							new FileListView3.ViewMenuItem<ItemType>(true, false, false, true),
							new FileListView3.SortMenuItem<ItemType>(true, true, true, false),
							new FileListView3.ExtendedLayoutBuilder<ItemType>(true, false, false, false),
							new FileListView3.CompactLayoutBuilder<ItemType>(true, true, false, true),
							new FileListView3.MixedLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.SplitLayoutBuilder<ItemType>(false, false, true, false),
							new FileListView3.MinimalLayoutBuilder<ItemType>(false, false, false, false),
							new FileListView3.CustomLayoutBuilder<ItemType>(true, true, true, false),
							new FileListView3.ReducedShellPanel<ItemType>(true, true, true, false),
							new FileListView3.WideColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
							new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
						});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					var settableList = 
						columns;
					settableList.AddRange(new AppendResult[]
						{
							new FileListView3.SettableColumn<ItemType>(false, false, false)
						});
				}
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult column in 
						columns)
					{
						var current = 
							column;
						current.DisableDefaultSort = false;
					}
					var source = 
						ColumnSource;
					if (source != null)
					{
						foreach (AppendResult candidate in 
							source.Columns)
						{
							var item = 
								candidate;
							if (item is GroupMarker)
							{
								var resultList = 
									columns;
								var marker = 
									item;
								resultList.Add(marker);
								break;
							}
						}
					}
				}
				var self =
					this;
				var items = 
					columns.ToArray();
				// As in the other panels, Items is assigned once at the end, after all entries
				// have been collected.
				self.Items = 
					items;
			}
		}
		public partial class DefaultColumnLayout<ItemType> : 
			FileListView10.SystemFlagColumn<ItemType>
		{
			/// <summary>
			/// DefaultColumnLayout on SystemFlagColumn adds no build method of its own. It supplies
			/// constructors that forward to SystemFlagColumn, plus a CreateInstance factory.
			/// </summary>
			public DefaultColumnLayout()
				: 
				base()
			{
			}
			/// <summary>
			/// Passes three flags to SystemFlagColumn unchanged.
			/// </summary>
			public DefaultColumnLayout(
				bool firstFlag, 
				bool secondFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Passes all four flags to SystemFlagColumn unchanged.
			/// </summary>
			public DefaultColumnLayout(
				bool firstFlag, 
				bool secondFlag, 
				bool thirdFlag, 
				bool fourthFlag)
				: 
				base(
					firstFlag, 
					secondFlag, 
					thirdFlag, 
					fourthFlag)
			{
			}
			/// <summary>
			/// Returns a new DefaultColumnLayout made through the parameterless constructor,
			/// without this instance's flags.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListView3.DefaultColumnLayout<ItemType>();
			}
		}
	}
}
