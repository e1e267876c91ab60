/*
 * Defines column-set classes nested in FileListView12, each of which fills its Items array with an
 * ordered list of newly constructed column objects. Each builder starts from a fixed base list
 * headed by NameColumn and adds two further blocks only while FileSystemSyncView.IsInitialized is
 * true. Then, only if the set's own DisableDefaultSort is false, it clears DisableDefaultSort on
 * every built column and appends the first GroupMarker found in ColumnSource.Columns. No builder
 * lists an instance of its own class. The Clone, CreateNew and CreateEmpty overrides return a
 * fresh default-built instance rather than a copy, and ArchiveMenu supplies only constructors and
 * Clone.
 */
using System.Windows;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView12 : DependencyObject, IPagedDocument
	{
		#region ModifiedColumn
		public partial class ModifiedColumn<ItemType> : FileListView17.ImageWidthColumn<ItemType>
		{
			/// <summary>
			/// Both constructors hand their boolean arguments to ImageWidthColumn unchanged;
			/// nothing here stores or checks them, so their meaning lies in the base class.
			/// </summary>
			public ModifiedColumn(bool isHidden, bool isDescending, bool isFlag)
				: base(isHidden, isDescending, isFlag)
			{
			}
	
			public ModifiedColumn(bool isHidden, bool isDescending, bool isReadOnly, bool isFlag)
				: base(isHidden, isDescending, isReadOnly, isFlag)
			{
			}
	
			/// <summary>
			/// Returns a brand-new ModifiedColumn made with the parameterless constructor, so the
			/// flags given to this instance's constructor are not carried into the result.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView12.ModifiedColumn<ItemType>();
			}
	
			/// <summary>
			/// Rebuilds Items from scratch on each call. Unlike the sibling builders, this base
			/// list follows NameColumn with the CameraModelColumn through ExifSortCriterion7
			/// entries. SizeColumn, DateColumn and the other entries that start the sibling lists
			/// join only once FileSystemSyncView is initialized. No ModifiedColumn appears in the
			/// list.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> columns;
				AppendResult column;
				// These ten entries are present in every case; only the first, NameColumn, gets
				// false as its first argument, while the other nine get true.
				columns = new List<AppendResult> { new FileListView12.NameColumn<ItemType>(false, false, false, false), new FileListView12.CameraModelColumn<ItemType>(true, false, false, false), new FileListView12.CameraManufacturerColumn<ItemType>(true, false, false, false), new FileListView12.ApertureSort<ItemType>(true, false, false, false), new FileListView12.GpsAltitudeRefSort<ItemType>(true, false, false, false), new FileListView12.BookmarkItem<ItemType>(true, false, false, false), new FileListView12.ExifSortCriterion4<ItemType>(true, false, false, false), new FileListView12.CopyrightColumn<ItemType>(true, false, false, false), new FileListView12.ExifSortCriterion6<ItemType>(true, false, false, false), new FileListView12.ExifSortCriterion7<ItemType>(true, false, false, false) };
				// When initialized, seven more columns follow, taking the count from 10 to 17
				// before the next block.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView12.SizeColumn<ItemType>(true, false, false, false), new FileListView12.DateColumn<ItemType>(true, false, false, false), new FileListView12.TypeColumn<ItemType>(true, false, false, false), new FileListView12.ArchiveNode<ItemType>(true, true, false, false), new FileListView12.OwnerColumn<ItemType>(true, false, false, false), new FileListView12.PathColumn<ItemType>(true, false, false, false), new FileListView12.CopyrightSort<ItemType>(true, true, false, false) });
				}
				// This check tests the same flag as the one above, so the two blocks are either
				// both added or both skipped; with initialization the count reaches 10 + 7 + 15 =
				// 32.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView12.CheckColumn2<ItemType>(false, false, false, true), new FileListView12.CheckColumn<ItemType>(false, false, false, true), new FileListView12.ApertureColumn<ItemType>(true, false, false, true), new FileListView12.ActionColumn2<ItemType>(true, true, true, false), new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), new FileListView12.TagColumn<ItemType>(true, true, false, true), new FileListView12.AccessColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn2<ItemType>(false, false, false, false), new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), new FileListView12.CardView<ItemType>(true, true, true, false), new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), new FileListView12.ActionColumn<ItemType>(true, true, false, false), new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true) });
				}
				// A last single column, built with the three-argument constructor, brings the
				// initialized total to 33; uninitialized, the list stays at the ten base entries.
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView12.ExifSortCriterion31<ItemType>(false, false, false) });
				}
				// The reset and the GroupMarker lookup run together and only when this set's own
				// DisableDefaultSort is false. When it is true, the built columns keep whatever
				// DisableDefaultSort value their constructors gave them, and no group column is
				// added.
				if (!DisableDefaultSort)
				{
					// Copies this set's false setting into each child column, so no built child
					// keeps default sorting disabled while its parent allows it.
					foreach (AppendResult item in columns)
					{
						column = item;
						column.DisableDefaultSort = false;
					}
					// A null ColumnSource just skips the group lookup, leaving the built columns
					// as the whole result.
					if (ColumnSource != null)
					{
						// Scans in source order and stops at the first GroupMarker, so at most one
						// is appended and it always lands after all built columns. Example: source
						// columns [A, G1, B, G2], where G1 and G2 are GroupMarkers, append only
						// G1.
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							column = sourceColumn;
							// The type test picks the group column. It is appended as the object
							// ColumnSource holds, not a newly built one. It misses the
							// DisableDefaultSort reset because that loop has already run.
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}
				// Publishes the list as a new array of 10 entries uninitialized or 33 initialized,
				// one more when a GroupMarker was appended.
				Items = columns.ToArray();
			}
		}
		#endregion
		#region CheckColumn2
		/// <summary>
		/// Column set derived from DateSort; its initialized block is the full 15-column block
		/// minus CheckColumn2 itself.
		/// </summary>
		public class CheckColumn2<ItemType> : FileListView10.DateSort<ItemType>
		{
			public CheckColumn2()
			{
			}
	
			/// <summary>
			/// The three- and four-argument constructors forward their flags unchanged to DateSort;
			/// the parameterless one leaves the base defaults.
			/// </summary>
			public CheckColumn2(bool isHidden, bool isDescending, bool isFlag)
				: base(isHidden, isDescending, isFlag)
			{
			}
	
			public CheckColumn2(bool isHidden, bool isDescending, bool isReadOnly, bool isFlag)
				: base(isHidden, isDescending, isReadOnly, isFlag)
			{
			}
	
			/// <summary>
			/// Produces a fresh, default-built CheckColumn2 rather than a copy, so neither this
			/// instance's constructor flags nor its Items carry over.
			/// </summary>
			public override AppendResult CreateEmpty()
			{
				return new FileListView12.CheckColumn2<ItemType>();
			}
	
			/// <summary>
			/// Builds Items in three stages: a fixed base of nine columns, then 14 more plus one
			/// trailing column when FileSystemSyncView is initialized, then the optional
			/// GroupMarker taken from ColumnSource.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> columns;
				AppendResult column;
				// The nine base columns end with a ModifiedColumn, whose own builder in turn lists
				// CheckColumn2 among its initialized columns.
				columns = new List<AppendResult> { new FileListView12.NameColumn<ItemType>(false, false, false, false), new FileListView12.SizeColumn<ItemType>(true, false, false, false), new FileListView12.DateColumn<ItemType>(true, false, false, false), new FileListView12.TypeColumn<ItemType>(true, false, false, false), new FileListView12.ArchiveNode<ItemType>(true, true, false, false), new FileListView12.OwnerColumn<ItemType>(true, false, false, false), new FileListView12.PathColumn<ItemType>(true, false, false, false), new FileListView12.CopyrightSort<ItemType>(true, true, false, false), new FileListView12.ModifiedColumn<ItemType>(true, true, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					// Compared with the full block used by PreviewMenu, only CheckColumn2 is
					// missing here, so the count after this step is 9 + 14 = 23.
					columns.AddRange(new AppendResult[] { new FileListView12.CheckColumn<ItemType>(false, false, false, true), new FileListView12.ApertureColumn<ItemType>(true, false, false, true), new FileListView12.ActionColumn2<ItemType>(true, true, true, false), new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), new FileListView12.TagColumn<ItemType>(true, true, false, true), new FileListView12.AccessColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn2<ItemType>(false, false, false, false), new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), new FileListView12.CardView<ItemType>(true, true, true, false), new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), new FileListView12.ActionColumn<ItemType>(true, true, false, false), new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized)
				{
					// Brings the initialized total to 24; uninitialized, the list stays at the
					// nine base columns.
					columns.AddRange(new AppendResult[] { new FileListView12.ExifSortCriterion31<ItemType>(false, false, false) });
				}
				// Same rule as the other builders: the reset loop and the group lookup run only
				// while this set's DisableDefaultSort is false.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in columns)
					{
						column = item;
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							column = sourceColumn;
							// Only the first GroupMarker is taken; for example, 24 built columns
							// plus one found group give Items 25 entries.
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		#endregion
		#region CheckColumn
		/// <summary>
		/// Column set built on HiddenFilter. Its list matches CheckColumn2's except that the
		/// initialized block includes CheckColumn2 and leaves out CheckColumn.
		/// </summary>
		public class CheckColumn<ItemType> : FileListView10.HiddenFilter<ItemType>
		{
			public CheckColumn()
			{
			}
	
			public CheckColumn(bool isHidden, bool isDescending, bool isFlag)
				: base(isHidden, isDescending, isFlag)
			{
			}
	
			public CheckColumn(bool isHidden, bool isDescending, bool isReadOnly, bool isFlag)
				: base(isHidden, isDescending, isReadOnly, isFlag)
			{
			}
	
			/// <summary>
			/// Returns a new CheckColumn from the parameterless constructor; none of this
			/// instance's state is copied.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new FileListView12.CheckColumn<ItemType>();
			}
	
			/// <summary>
			/// Produces Items of 9 entries when FileSystemSyncView is not initialized and 24 when
			/// it is, plus one if a GroupMarker is appended from ColumnSource.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult> { new FileListView12.NameColumn<ItemType>(false, false, false, false), new FileListView12.SizeColumn<ItemType>(true, false, false, false), new FileListView12.DateColumn<ItemType>(true, false, false, false), new FileListView12.TypeColumn<ItemType>(true, false, false, false), new FileListView12.ArchiveNode<ItemType>(true, true, false, false), new FileListView12.OwnerColumn<ItemType>(true, false, false, false), new FileListView12.PathColumn<ItemType>(true, false, false, false), new FileListView12.CopyrightSort<ItemType>(true, true, false, false), new FileListView12.ModifiedColumn<ItemType>(true, true, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView12.CheckColumn2<ItemType>(false, false, false, true), new FileListView12.ApertureColumn<ItemType>(true, false, false, true), new FileListView12.ActionColumn2<ItemType>(true, true, true, false), new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), new FileListView12.TagColumn<ItemType>(true, true, false, true), new FileListView12.AccessColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn2<ItemType>(false, false, false, false), new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), new FileListView12.CardView<ItemType>(true, true, true, false), new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), new FileListView12.ActionColumn<ItemType>(true, true, false, false), new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView12.ExifSortCriterion31<ItemType>(false, false, false) });
				}
				// When DisableDefaultSort is true here, both the per-column reset and the group
				// append are skipped, so Items holds only built columns.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in columns)
					{
						column = item;
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							column = sourceColumn;
							// The break after the first match keeps any later GroupMarkers in
							// ColumnSource out of the list.
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		#endregion
		#region ApertureColumn
		/// <summary>
		/// Column set based on FolderFilter; the initialized block keeps both check columns and
		/// drops ApertureColumn itself.
		/// </summary>
		public class ApertureColumn<ItemType> : FileListView10.FolderFilter<ItemType>
		{
			public ApertureColumn()
			{
			}
	
			public ApertureColumn(bool isHidden, bool isDescending, bool isFlag)
				: base(isHidden, isDescending, isFlag)
			{
			}
	
			public ApertureColumn(bool isHidden, bool isDescending, bool isReadOnly, bool isFlag)
				: base(isHidden, isDescending, isReadOnly, isFlag)
			{
			}
	
			/// <summary>
			/// Returns a new default-built ApertureColumn, not a copy of this one.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new FileListView12.ApertureColumn<ItemType>();
			}
	
			/// <summary>
			/// Same three-stage build as the other sets. The entry order comes from the list
			/// literals, so reordering them changes the order of Items.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult> { new FileListView12.NameColumn<ItemType>(false, false, false, false), new FileListView12.SizeColumn<ItemType>(true, false, false, false), new FileListView12.DateColumn<ItemType>(true, false, false, false), new FileListView12.TypeColumn<ItemType>(true, false, false, false), new FileListView12.ArchiveNode<ItemType>(true, true, false, false), new FileListView12.OwnerColumn<ItemType>(true, false, false, false), new FileListView12.PathColumn<ItemType>(true, false, false, false), new FileListView12.CopyrightSort<ItemType>(true, true, false, false), new FileListView12.ModifiedColumn<ItemType>(true, true, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					// Fourteen columns with ApertureColumn excluded; the first two, CheckColumn2
					// and CheckColumn, are built with false as their first argument and true as
					// their last.
					columns.AddRange(new AppendResult[] { new FileListView12.CheckColumn2<ItemType>(false, false, false, true), new FileListView12.CheckColumn<ItemType>(false, false, false, true), new FileListView12.ActionColumn2<ItemType>(true, true, true, false), new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), new FileListView12.TagColumn<ItemType>(true, true, false, true), new FileListView12.AccessColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn2<ItemType>(false, false, false, false), new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), new FileListView12.CardView<ItemType>(true, true, true, false), new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), new FileListView12.ActionColumn<ItemType>(true, true, false, false), new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView12.ExifSortCriterion31<ItemType>(false, false, false) });
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in columns)
					{
						column = item;
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							column = sourceColumn;
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}
				// Yields 9 entries uninitialized or 24 initialized, plus one for a found
				// GroupMarker.
				Items = columns.ToArray();
			}
		}
		#endregion
		#region ActionColumn2
		/// <summary>
		/// Column set based on ExtensionSort; the initialized block omits ActionColumn2 and
		/// otherwise matches the full block.
		/// </summary>
		public class ActionColumn2<ItemType> : FileListView10.ExtensionSort<ItemType>
		{
			public ActionColumn2()
			{
			}
	
			public ActionColumn2(bool isHidden, bool isDescending, bool isFlag)
				: base(isHidden, isDescending, isFlag)
			{
			}
	
			public ActionColumn2(bool isHidden, bool isDescending, bool isReadOnly, bool isFlag)
				: base(isHidden, isDescending, isReadOnly, isFlag)
			{
			}
	
			/// <summary>
			/// Returns a new default-built ActionColumn2; this instance's flags and Items are not
			/// copied.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new FileListView12.ActionColumn2<ItemType>();
			}
	
			/// <summary>
			/// Items gets 9 base columns, then 14 + 1 more when FileSystemSyncView.IsInitialized is
			/// true, then at most one GroupMarker.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult> { new FileListView12.NameColumn<ItemType>(false, false, false, false), new FileListView12.SizeColumn<ItemType>(true, false, false, false), new FileListView12.DateColumn<ItemType>(true, false, false, false), new FileListView12.TypeColumn<ItemType>(true, false, false, false), new FileListView12.ArchiveNode<ItemType>(true, true, false, false), new FileListView12.OwnerColumn<ItemType>(true, false, false, false), new FileListView12.PathColumn<ItemType>(true, false, false, false), new FileListView12.CopyrightSort<ItemType>(true, true, false, false), new FileListView12.ModifiedColumn<ItemType>(true, true, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView12.CheckColumn2<ItemType>(false, false, false, true), new FileListView12.CheckColumn<ItemType>(false, false, false, true), new FileListView12.ApertureColumn<ItemType>(true, false, false, true), new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), new FileListView12.TagColumn<ItemType>(true, true, false, true), new FileListView12.AccessColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn2<ItemType>(false, false, false, false), new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), new FileListView12.CardView<ItemType>(true, true, true, false), new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), new FileListView12.ActionColumn<ItemType>(true, true, false, false), new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView12.ExifSortCriterion31<ItemType>(false, false, false) });
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in columns)
					{
						column = item;
						// Sets the flag on each column object created earlier in this method, so
						// columns held by ColumnSource are not touched by this loop.
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							column = sourceColumn;
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		#endregion
		#region PreviewMenu
		/// <summary>
		/// Column set based on SortChain whose build step is InitializeSteps. Its initialized block
		/// contains all 15 columns, and no PreviewMenu appears anywhere in its list.
		/// </summary>
		public class PreviewMenu<ItemType> : FileListView10.SortChain<ItemType>
		{
			public PreviewMenu()
			{
			}
	
			public PreviewMenu(bool isHidden, bool isDescending, bool isFlag)
				: base(isHidden, isDescending, isFlag)
			{
			}
	
			public PreviewMenu(bool isHidden, bool isDescending, bool isReadOnly, bool isFlag)
				: base(isHidden, isDescending, isReadOnly, isFlag)
			{
			}
	
			/// <summary>
			/// Returns a new default-built PreviewMenu rather than a copy.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new FileListView12.PreviewMenu<ItemType>();
			}
	
			/// <summary>
			/// Totals: 9 columns uninitialized and 9 + 15 + 1 = 25 initialized, plus one when a
			/// GroupMarker is found in ColumnSource while DisableDefaultSort is false.
			/// </summary>
			protected override void InitializeSteps()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult> { new FileListView12.NameColumn<ItemType>(false, false, false, false), new FileListView12.SizeColumn<ItemType>(true, false, false, false), new FileListView12.DateColumn<ItemType>(true, false, false, false), new FileListView12.TypeColumn<ItemType>(true, false, false, false), new FileListView12.ArchiveNode<ItemType>(true, true, false, false), new FileListView12.OwnerColumn<ItemType>(true, false, false, false), new FileListView12.PathColumn<ItemType>(true, false, false, false), new FileListView12.CopyrightSort<ItemType>(true, true, false, false), new FileListView12.ModifiedColumn<ItemType>(true, true, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView12.CheckColumn2<ItemType>(false, false, false, true), new FileListView12.CheckColumn<ItemType>(false, false, false, true), new FileListView12.ApertureColumn<ItemType>(true, false, false, true), new FileListView12.ActionColumn2<ItemType>(true, true, true, false), new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), new FileListView12.TagColumn<ItemType>(true, true, false, true), new FileListView12.AccessColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn2<ItemType>(false, false, false, false), new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), new FileListView12.CardView<ItemType>(true, true, true, false), new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), new FileListView12.ActionColumn<ItemType>(true, true, false, false), new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView12.ExifSortCriterion31<ItemType>(false, false, false) });
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in columns)
					{
						column = item;
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							column = sourceColumn;
							// A ColumnSource with no GroupMarker, or with no columns at all,
							// leaves the built list unchanged.
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		#endregion
		#region ExifSortCriterion20
		/// <summary>
		/// Column set based on ArchiveFilter2; it overrides Clone rather than CreateNew, and its
		/// initialized block leaves out ExifSortCriterion20.
		/// </summary>
		public class ExifSortCriterion20<ItemType> : FileListView10.ArchiveFilter2<ItemType>
		{
			public ExifSortCriterion20()
			{
			}
	
			public ExifSortCriterion20(bool isHidden, bool isDescending, bool isFlag)
				: base(isHidden, isDescending, isFlag)
			{
			}
	
			public ExifSortCriterion20(bool isHidden, bool isDescending, bool isReadOnly, bool isFlag)
				: base(isHidden, isDescending, isReadOnly, isFlag)
			{
			}
	
			/// <summary>
			/// Returns a new default-built ExifSortCriterion20; constructor flags from this
			/// instance are not carried over.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView12.ExifSortCriterion20<ItemType>();
			}
	
			/// <summary>
			/// Yields 9 or 24 built columns depending on FileSystemSyncView.IsInitialized, with the
			/// GroupMarker rule applied last.
			/// </summary>
			protected override void InitializeSteps()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult> { new FileListView12.NameColumn<ItemType>(false, false, false, false), new FileListView12.SizeColumn<ItemType>(true, false, false, false), new FileListView12.DateColumn<ItemType>(true, false, false, false), new FileListView12.TypeColumn<ItemType>(true, false, false, false), new FileListView12.ArchiveNode<ItemType>(true, true, false, false), new FileListView12.OwnerColumn<ItemType>(true, false, false, false), new FileListView12.PathColumn<ItemType>(true, false, false, false), new FileListView12.CopyrightSort<ItemType>(true, true, false, false), new FileListView12.ModifiedColumn<ItemType>(true, true, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView12.CheckColumn2<ItemType>(false, false, false, true), new FileListView12.CheckColumn<ItemType>(false, false, false, true), new FileListView12.ApertureColumn<ItemType>(true, false, false, true), new FileListView12.ActionColumn2<ItemType>(true, true, true, false), new FileListView12.TagColumn<ItemType>(true, true, false, true), new FileListView12.AccessColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn2<ItemType>(false, false, false, false), new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), new FileListView12.CardView<ItemType>(true, true, true, false), new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), new FileListView12.ActionColumn<ItemType>(true, true, false, false), new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized)
				{
					// ExifSortCriterion31 is the only column built with the three-argument
					// constructor, and it is added only after the larger block has been added.
					columns.AddRange(new AppendResult[] { new FileListView12.ExifSortCriterion31<ItemType>(false, false, false) });
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in columns)
					{
						column = item;
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							column = sourceColumn;
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		#endregion
		#region TagColumn
		/// <summary>
		/// Column set based on CreateTimeSort; it overrides Clone and InitializeSteps, with
		/// TagColumn left out of its initialized block.
		/// </summary>
		public class TagColumn<ItemType> : FileListView10.CreateTimeSort<ItemType>
		{
			public TagColumn()
			{
			}
	
			public TagColumn(bool isHidden, bool isDescending, bool isFlag)
				: base(isHidden, isDescending, isFlag)
			{
			}
	
			public TagColumn(bool isHidden, bool isDescending, bool isReadOnly, bool isFlag)
				: base(isHidden, isDescending, isReadOnly, isFlag)
			{
			}
	
			/// <summary>
			/// Returns a new default-built TagColumn, not a copy of this instance.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView12.TagColumn<ItemType>();
			}
	
			/// <summary>
			/// Same layout as the sibling sets: 9 base columns, 14 + 1 more when initialized, then
			/// the optional group column from ColumnSource.
			/// </summary>
			protected override void InitializeSteps()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult> { new FileListView12.NameColumn<ItemType>(false, false, false, false), new FileListView12.SizeColumn<ItemType>(true, false, false, false), new FileListView12.DateColumn<ItemType>(true, false, false, false), new FileListView12.TypeColumn<ItemType>(true, false, false, false), new FileListView12.ArchiveNode<ItemType>(true, true, false, false), new FileListView12.OwnerColumn<ItemType>(true, false, false, false), new FileListView12.PathColumn<ItemType>(true, false, false, false), new FileListView12.CopyrightSort<ItemType>(true, true, false, false), new FileListView12.ModifiedColumn<ItemType>(true, true, false, false) };
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView12.CheckColumn2<ItemType>(false, false, false, true), new FileListView12.CheckColumn<ItemType>(false, false, false, true), new FileListView12.ApertureColumn<ItemType>(true, false, false, true), new FileListView12.ActionColumn2<ItemType>(true, true, true, false), new FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false), new FileListView12.AccessColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn<ItemType>(false, false, true, false), new FileListView12.CommentColumn2<ItemType>(false, false, false, false), new FileListView12.ChecksumColumn2<ItemType>(true, true, true, false), new FileListView12.CardView<ItemType>(true, true, true, false), new FileListView12.DefaultColumnSet<ItemType>(true, true, false, false), new FileListView12.ActionColumn<ItemType>(true, true, false, false), new FileListView12.ChecksumColumn<ItemType>(true, true, false, false), new FileListView12.CameraOwnerSort<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[] { new FileListView12.ExifSortCriterion31<ItemType>(false, false, false) });
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in columns)
					{
						column = item;
						column.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							column = sourceColumn;
							if (column is GroupMarker)
							{
								// The appended group column is not passed through the reset loop,
								// so its DisableDefaultSort stays as it was in ColumnSource.
								columns.Add(column);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		#endregion
		#region ArchiveMenu
		public partial class ArchiveMenu<ItemType> : FileListView10.IsDirectorySort<ItemType>
		{
			/// <summary>
			/// ArchiveMenu adds no build step of its own. Its constructors only forward their flags
			/// to IsDirectorySort, and the parameterless one relies on the base defaults.
			/// </summary>
			public ArchiveMenu()
			{
			}
	
			public ArchiveMenu(bool isHidden, bool isDescending, bool isFlag)
				: base(isHidden, isDescending, isFlag)
			{
			}
	
			public ArchiveMenu(bool isHidden, bool isDescending, bool isReadOnly, bool isFlag)
				: base(isHidden, isDescending, isReadOnly, isFlag)
			{
			}
	
			/// <summary>
			/// Returns a new default-built ArchiveMenu, dropping any flags passed to this
			/// instance's constructors.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView12.ArchiveMenu<ItemType>();
			}
		}
		#endregion
	}
}
