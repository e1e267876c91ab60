/*
 * Builds the column lists for a family of nested FileListView3 layouts and defines a group node
 * that passes sorting on to a linked node. Each layout's build method creates a list of new
 * entries in the same fixed order. It starts with nine base entries. It then adds a set of sibling
 * layouts and builders when FileSystemSyncView.IsInitialized is true, and finally a
 * SettableColumn. When the layout's inherited DisableDefaultSort is off, every entry has its own
 * flag cleared, and the first GroupMarker found in ColumnSource is appended before the list
 * becomes Items. CurrentTableNode holds one Next link and gives that node its cached parameter
 * before each Append. Warning 1591, for public members without XML comments, is suppressed from
 * here to the restore at the end.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System;

	public partial class FileListView3 : System.Windows.DependencyObject, IPagedDocument
	{
		private delegate DocumentPage2 CreatePageDelegate();

		public partial class DefaultColumnLayout<ItemType> : FileListView10.SystemFlagColumn<ItemType>
		{
			/// <summary>
			/// Rebuilds Items from scratch on every call. With IsInitialized true and a
			/// ColumnSource holding a GroupMarker, Items ends with 9 + 15 + 1 + 1 = 26 entries.
			/// With IsInitialized false, only the nine base entries remain, plus that marker.
			/// </summary>
			protected override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				// The nine base entries open every layout in this file. Each is a new object per
				// call, so entries are never shared between layouts or between two builds. The one
				// exception is the GroupMarker taken from ColumnSource.
				AppendResult[] batch =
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
				};
				list = new System.Collections.Generic.List<AppendResult>(batch);
				// The flag is read when BuildColumns runs, so the same layout yields a different
				// number of entries depending on when it is built.
				if (FileSystemSyncView.IsInitialized)
				{
					// Default's set has fifteen entries: toolbar and menu items, the layout
					// builders, and every sibling layout in this file (Wide, Reduced, Alt and
					// Minimal).
					list.AddRange(batch = new AppendResult[]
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
				// SettableColumn is appended after the conditional set, so it is the last built
				// entry. It uses the three-flag constructor, which takes no option3 argument.
				if (FileSystemSyncView.IsInitialized) list.AddRange(batch = new AppendResult[]
				{
					new FileListView3.SettableColumn<ItemType>(false, false, false)
				});
				// This is the layout's own inherited flag. When it is set, every entry keeps the
				// DisableDefaultSort it was constructed with, and no group marker is appended.
				if (!DisableDefaultSort)
				{
					foreach (var item in list)
					{
						entry = item;
						// Entries are references, so writing through entry changes the object held
						// in list. This clears the flag on every entry, whatever flags its
						// constructor was given.
						entry.DisableDefaultSort = false;
					}
					// Adding to list inside this loop is allowed because the loop enumerates
					// ColumnSource.Columns, not list. A null ColumnSource, or one with no
					// GroupMarker, adds nothing.
					if (this.ColumnSource != null) foreach (var item in this.ColumnSource.Columns)
					{
						entry = item;
						if (entry is GroupMarker)
						{
							// The existing marker object is appended, not a copy, so it is shared
							// with ColumnSource. The break means a second marker in Columns is
							// never added.
							list.Add(entry);
							break;
						}
					}
				}
				// Items receives a new array, so later changes to list do not reach it, and the
				// next build replaces it.
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Builds exactly the same entries as DefaultColumnLayout, all fifteen conditional ones
		/// included, but derives from a different base and can create fresh copies of itself.
		/// </summary>
		public class CompactColumnLayout<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
		{
			public CompactColumnLayout()
			{
			}

			/// <summary>
			/// Has no option3 parameter; the base's three-argument constructor decides that value.
			/// </summary>
			public CompactColumnLayout(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}

			public CompactColumnLayout(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}

			/// <summary>
			/// Uses the parameterless constructor, so the new instance does not inherit this
			/// instance's option flags.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListView3.CompactColumnLayout<ItemType>();
			}

			/// <summary>
			/// Trace with IsInitialized true, DisableDefaultSort false and ColumnSource null: 9 +
			/// 15 + 1 = 25 entries, each with DisableDefaultSort cleared, and no marker added.
			/// </summary>
			protected override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				AppendResult[] batch =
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
				};
				list = new System.Collections.Generic.List<AppendResult>(batch);
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(batch = new AppendResult[]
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
				if (FileSystemSyncView.IsInitialized) list.AddRange(batch = new AppendResult[]
				{
					new FileListView3.SettableColumn<ItemType>(false, false, false)
				});
				if (!DisableDefaultSort)
				{
					foreach (var item in list)
					{
						entry = item;
						entry.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) foreach (var item in this.ColumnSource.Columns)
					{
						entry = item;
						if (entry is GroupMarker)
						{
							list.Add(entry);
							break;
						}
					}
				}
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Builds like DefaultColumnLayout, except that its conditional set has fourteen entries
		/// and leaves WideColumnLayout itself out.
		/// </summary>
		public class WideColumnLayout<ItemType> : FileListView10.DateSortRule<ItemType>
		{
			public WideColumnLayout()
			{
			}

			public WideColumnLayout(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}

			public WideColumnLayout(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}

			/// <summary>
			/// Returns a new instance without the constructor flags, as the other layouts do.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListView3.WideColumnLayout<ItemType>();
			}

			/// <summary>
			/// With IsInitialized true, Items holds 9 + 14 + 1 = 24 entries before any group marker
			/// is added.
			/// </summary>
			protected override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				AppendResult[] batch =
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
				};
				list = new System.Collections.Generic.List<AppendResult>(batch);
				if (FileSystemSyncView.IsInitialized)
				{
					// WideColumnLayout is the only entry missing from Default's list.
					// ReducedColumnLayout, AltColumnLayout and MinimalColumnLayout remain.
					list.AddRange(batch = new AppendResult[]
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
						new FileListView3.ReducedColumnLayout<ItemType>(true, true, false, false),
						new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
						new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized) list.AddRange(batch = new AppendResult[]
				{
					new FileListView3.SettableColumn<ItemType>(false, false, false)
				});
				if (!DisableDefaultSort)
				{
					foreach (var item in list)
					{
						entry = item;
						entry.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) foreach (var item in this.ColumnSource.Columns)
					{
						entry = item;
						if (entry is GroupMarker)
						{
							list.Add(entry);
							break;
						}
					}
				}
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Same build again, with ReducedColumnLayout left out of its own conditional set.
		/// </summary>
		public class ReducedColumnLayout<ItemType> : FileListView10.CompressedFilter<ItemType>
		{
			public ReducedColumnLayout()
			{
			}

			public ReducedColumnLayout(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}

			public ReducedColumnLayout(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}

			/// <summary>
			/// Overrides CreateNew rather than CreateInstance, to match this base class. The flags
			/// are dropped here too.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new FileListView3.ReducedColumnLayout<ItemType>();
			}

			protected override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				AppendResult[] batch =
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
				};
				list = new System.Collections.Generic.List<AppendResult>(batch);
				if (FileSystemSyncView.IsInitialized)
				{
					// ReducedColumnLayout is left out but WideColumnLayout stays, so Wide and
					// Reduced each list the other and never themselves.
					list.AddRange(batch = new AppendResult[]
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
						new FileListView3.AltColumnLayout<ItemType>(true, true, false, false),
						new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized) list.AddRange(batch = new AppendResult[]
				{
					new FileListView3.SettableColumn<ItemType>(false, false, false)
				});
				if (!DisableDefaultSort)
				{
					foreach (var item in list)
					{
						entry = item;
						entry.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) foreach (var item in this.ColumnSource.Columns)
					{
						entry = item;
						if (entry is GroupMarker)
						{
							list.Add(entry);
							break;
						}
					}
				}
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Same build, with AltColumnLayout left out of its own conditional set.
		/// </summary>
		public class AltColumnLayout<ItemType> : FileListView10.ChecksumSort<ItemType>
		{
			public AltColumnLayout()
			{
			}

			public AltColumnLayout(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}

			public AltColumnLayout(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}

			/// <summary>
			/// Creates a flagless instance through the parameterless constructor.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new FileListView3.AltColumnLayout<ItemType>();
			}

			protected override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				AppendResult[] batch =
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
				};
				list = new System.Collections.Generic.List<AppendResult>(batch);
				if (FileSystemSyncView.IsInitialized)
				{
					// AltColumnLayout is left out. Wide, Reduced and Minimal layouts stay, giving
					// fourteen entries.
					list.AddRange(batch = new AppendResult[]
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
						new FileListView3.MinimalColumnLayout<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized) list.AddRange(batch = new AppendResult[]
				{
					new FileListView3.SettableColumn<ItemType>(false, false, false)
				});
				if (!DisableDefaultSort)
				{
					foreach (var item in list)
					{
						entry = item;
						entry.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) foreach (var item in this.ColumnSource.Columns)
					{
						entry = item;
						if (entry is GroupMarker)
						{
							list.Add(entry);
							break;
						}
					}
				}
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Same build, with MinimalColumnLayout left out of its own conditional set.
		/// </summary>
		public class MinimalColumnLayout<ItemType> : FileListView10.LastWriteRule<ItemType>
		{
			public MinimalColumnLayout()
			{
			}

			public MinimalColumnLayout(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}

			public MinimalColumnLayout(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}

			public override AppendResult CreateNew()
			{
				return new FileListView3.MinimalColumnLayout<ItemType>();
			}

			/// <summary>
			/// Named BuildSteps to match its base class but fills Items exactly like the other
			/// layouts: 9 + 14 + 1 entries when IsInitialized is true.
			/// </summary>
			protected override void BuildSteps()
			{
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				AppendResult[] batch =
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
				};
				list = new System.Collections.Generic.List<AppendResult>(batch);
				if (FileSystemSyncView.IsInitialized)
				{
					// MinimalColumnLayout is left out, but MinimalLayoutBuilder, a different type,
					// is still included.
					list.AddRange(batch = new AppendResult[]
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
						new FileListView3.AltColumnLayout<ItemType>(true, true, false, false)
					});
				}
				if (FileSystemSyncView.IsInitialized) list.AddRange(batch = new AppendResult[]
				{
					new FileListView3.SettableColumn<ItemType>(false, false, false)
				});
				if (!DisableDefaultSort)
				{
					foreach (var item in list)
					{
						entry = item;
						entry.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) foreach (var item in this.ColumnSource.Columns)
					{
						entry = item;
						if (entry is GroupMarker)
						{
							list.Add(entry);
							break;
						}
					}
				}
				Items = list.ToArray();
			}
		}

		/// <summary>
		/// Builds no list of its own. It adds a factory and a clone that carries the set value over
		/// to the copy.
		/// </summary>
		public class SettableColumn<ItemType> : FileListView10.ArchiveSort<ItemType>
		{
			public SettableColumn()
			{
			}

			/// <summary>
			/// Takes three flags only; the base decides option3.
			/// </summary>
			public SettableColumn(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}

			public override AppendResult CreateNew()
			{
				return new FileListView3.SettableColumn<ItemType>();
			}

			public override AppendResult CloneWithSet()
			{
				var copy = base.CloneWithSet();
				((copy as FileListView3.SettableColumn<ItemType>)).@set = @set;
				return copy;
			}
		}

		/// <summary>
		/// A group-only node with a single link, Next. It adds no ordering of its own; each Append
		/// gives Next a parameter and lets Next do the work.
		/// </summary>
		public class CurrentTableNode<ItemType> : GroupMarker
		{
			/// <summary>
			/// Null until set, so a new or cloned node passes nothing on.
			/// </summary>
			private AppendResult nextNode = null;

			public CurrentTableNode()
			{
				// Set in the only constructor, and Clone uses that constructor, so every clone is
				// group-only too.
				IsGroupOnly = true;
			}

			public override string Name
			{
				get
				{
					return "CurrentTable";
				}
			}

			public override string Property
			{
				get
				{
					return "__1879299157";
				}
			}

			/// <summary>
			/// The link Append uses. Replacing it redirects every later Append to the new node.
			/// </summary>
			public override AppendResult Next
			{
				get
				{
					return this.nextNode;
				}

				set
				{
					this.nextNode = value;
				}
			}

			/// <summary>
			/// Next is not copied, so the clone starts unlinked.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView3.CurrentTableNode<ItemType>();
			}

			public override string Label
			{
				get
				{
					return "__758433638";
				}
			}

			/// <summary>
			/// Append runs first, through Next. Traversal continues from last.Successor only when
			/// Append returned a last node, that node has a Successor, and proceed is true. With
			/// Next null, last stays null, Enum is unchanged and traversal stops here.
			/// </summary>
			public override void Traverse<T>(ref IEnumerable<T> Enum, out bool proceed)
			{
				AppendResult last;
				this.Append(ref Enum, out last, out proceed);
				if (last != null && last.Successor != null && proceed) last.Successor.Traverse(ref Enum, out proceed);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult last, out bool proceed)
			{
				// Passes a null order on to the overload below.
				Append(ref Enum, default(bool?), out last, out proceed);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, bool? order, out AppendResult last, out bool proceed)
			{
				// These defaults let a node without Next report proceed true and last null without
				// touching Enum.
				proceed = true;
				last = null;
				if (this.Next != null)
				{
					// Next gets this node's cached parameter, and its cached expression is dropped
					// before it appends. This keeps an expression cached for an earlier parameter
					// from being reused.
					Next.SortContext.CachedParameter = this.SortContext.CachedParameter;
					Next.SortContext.CachedExpression = null;
					Next.Append(ref Enum, order, out last, out proceed);
				}
			}

			/// <summary>
			/// Works like the overload above but gives Next the supplied parameter instead of this
			/// node's cached one. The expression argument is not passed on; Next's cached
			/// expression is cleared as well.
			/// </summary>
			public override void Append<T>(ParameterExpression parameter, Expression expression, ref IEnumerable<T> Enum, bool? order, out AppendResult last, out bool proceed)
			{
				proceed = true;
				last = null;
				if (this.Next != null)
				{
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedExpression = null;
					Next.Append(ref Enum, order, out last, out proceed);
				}
			}

			/// <summary>
			/// Empty because this node has no columns of its own; it acts only through Next.
			/// </summary>
			protected override void BuildColumns()
			{
			}
		}

		private delegate int CountSelector();

		private delegate void FillWindowDelegate(int start, int count);

		private delegate void AttachPageDelegate(DocumentPage2 page);
	}
}
#pragma warning restore 1591
