#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows;
	using System.Windows.Controls;
	
	
	#region Client Editable Grid Controls
	#region GridLayoutSetA
	public partial class FileListView4 : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class GridLayoutSetA<ItemType> : FileListView10.EncryptedSort<ItemType>
		{
			/// <summary>
			/// Builds GridLayoutSetA's columns, which include a GridLayoutSetJ entry but no
			/// GridLayoutSetA entry. With IsInitialized true the result has 1 + 14 + 1 = 16
			/// entries, or 17 when a GroupMarker is borrowed. With it false, only FileIdOrder
			/// remains, plus the marker if one is found.
			/// </summary>
			protected override void BuildColumns()
			{
				// Collects columns in display order; Items is assigned only once, at the end, so
				// it is not touched while the list is being built.
				List<AppendResult> columns;
				// Reused as the loop variable in both passes below; it carries nothing from one
				// pass to the next.
				AppendResult column;
				// Seeds the list with FileIdOrder outside any condition, so index 0 of Items is a
				// FileIdOrder column whatever the flags are.
				columns = new List<AppendResult>(new AppendResult[] {
								   new FileListView4.FileIdOrder<ItemType>(false, false, false, false)});
				
				// Gates the whole main block with the `== true` comparison; when it fails, none of
				// these 14 columns is created. Each column gets its own four booleans, passed
				// straight to its constructor.
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.IconColumn<ItemType>(false, false, false, true),
						new FileListView4.FolderEntry<ItemType>(false, false, false, true),
						new FileListView4.DateColumn<ItemType>(true, false, false, true),
						new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false),
						new FileListView4.CompactMenu<ItemType>(true, false, false, false),
						new FileListView4.ExtendedMenu<ItemType>(true, true, false, true),
						new FileListView4.AttributeColumn<ItemType>(false, false, true, false),
						new FileListView4.PermissionColumn<ItemType>(false, false, true, false),
						new FileListView4.LinkColumn<ItemType>(false, false, false, false),
						new FileListView4.ChecksumColumn<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true),
					});
				
				// Repeats the same test, so CountColumn is appended after the main block and is
				// the last column created here; it uses a three-argument constructor instead of
				// four.
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.CountColumn<ItemType>(false, false, false),
					});
				
				// Runs both steps below only when the inherited DisableDefaultSort is false. When
				// it is true, the columns keep whatever their constructors set and no GroupMarker
				// is borrowed.
				if(!DisableDefaultSort)
				{
					// Resets every column created above before the GroupMarker is added, so the
					// borrowed marker's own DisableDefaultSort is left as ColumnSource had it.
					foreach(AppendResult entry in columns)
					{
						column = entry;
						column.DisableDefaultSort = false;
					}
					// Skips the search when ColumnSource is null, so nothing is appended and no
					// error is raised.
					if (null != ColumnSource)
					{
						// Walks the source columns in order and stops at the first GroupMarker.
						// For example, source columns [X, g1, g2] with g1 and g2 both GroupMarker
						// add only g1; with no marker, nothing is added.
						foreach (AppendResult sourceColumn in ColumnSource.Columns)
						{
							column = sourceColumn;
							if (column is GroupMarker)
							{
								// Adds the marker as found in ColumnSource rather than building a
								// new one, and because it comes after CountColumn it ends up last
								// in Items.
								columns.Add(column);
								// Limits the borrow to a single marker even when ColumnSource
								// holds several.
								break;
							}
						}
					}
				}
				// Copies the list into a new array and replaces any previous Items array outright;
				// the local list is dropped afterwards.
				Items = columns.ToArray();
			}
		}
		#endregion
		
		#region GridLayoutSetB
		/// <summary>
		/// Layout set on the FileListView10.HiddenSort base that uses A's recipe with one addition:
		/// a GridLayoutSetA entry placed just before GridLayoutSetJ.
		/// </summary>
		public class GridLayoutSetB<ItemType> : FileListView10.HiddenSort<ItemType>
		{
			/// <summary>
			/// Parameterless constructor, which Clone below uses.
			/// </summary>
			public GridLayoutSetB(): base() {}
			
			/// <summary>
			/// Forwards to the base's three-argument constructor; the parameter names skip option3,
			/// which this overload never supplies.
			/// </summary>
			public GridLayoutSetB(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			
			/// <summary>
			/// Passes all four flags to the base unchanged.
			/// </summary>
			public GridLayoutSetB(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4){}
			
			/// <summary>
			/// Returns a new GridLayoutSetB made by the parameterless constructor, so the result
			/// starts from base defaults rather than from the flags this instance was given.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView4.GridLayoutSetB<ItemType>();
			}
			
			/// <summary>
			/// With IsInitialized true this yields 1 + 15 + 1 = 17 entries, because GridLayoutSetA
			/// is the extra one; a borrowed GroupMarker makes 18.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult>(new AppendResult[] {
								   new FileListView4.FileIdOrder<ItemType>(false, false, false, false)});
				
				// Passes GridLayoutSetA the flags (true, true, true, false), while GridLayoutSetJ
				// gets (true, true, false, false).
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.IconColumn<ItemType>(false, false, false, true),
						new FileListView4.FolderEntry<ItemType>(false, false, false, true),
						new FileListView4.DateColumn<ItemType>(true, false, false, true),
						new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false),
						new FileListView4.CompactMenu<ItemType>(true, false, false, false),
						new FileListView4.ExtendedMenu<ItemType>(true, true, false, true),
						new FileListView4.AttributeColumn<ItemType>(false, false, true, false),
						new FileListView4.PermissionColumn<ItemType>(false, false, true, false),
						new FileListView4.LinkColumn<ItemType>(false, false, false, false),
						new FileListView4.ChecksumColumn<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true),
					});
				
				// Puts CountColumn at index 16 when the main block ran, or at no index when it did
				// not, since both blocks test the same flag.
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.CountColumn<ItemType>(false, false, false),
					});
				
				// Traces two cases: with DisableDefaultSort false and a marker present there are
				// 18 entries, all but the marker reset; with it true there are 17 entries,
				// untouched.
				if(!DisableDefaultSort)
				{
					foreach(AppendResult entry in columns)
					{
						column = entry;
						column.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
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
				// Replaces whatever Items held before, so calling the build twice yields a fresh
				// array with fresh column objects each time.
				Items = columns.ToArray();
			}
		}
		#endregion
		
		#region GridLayoutSetC
		/// <summary>
		/// Layout set on the FileListView10.NormalSort base whose column list matches
		/// GridLayoutSetB's entry for entry.
		/// </summary>
		public class GridLayoutSetC<ItemType> : FileListView10.NormalSort<ItemType>
		{
			public GridLayoutSetC(): base() {}
			
			public GridLayoutSetC(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			
			public GridLayoutSetC(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4){}
			
			/// <summary>
			/// Creates the copy through the parameterless constructor, like B, so constructor flags
			/// are not repeated on the copy.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView4.GridLayoutSetC<ItemType>();
			}
			
			/// <summary>
			/// Gives the same 17 or 18 entries as GridLayoutSetB when initialized, and 1 or 2 when
			/// not.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult>(new AppendResult[] {
								   new FileListView4.FileIdOrder<ItemType>(false, false, false, false)});
				
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.IconColumn<ItemType>(false, false, false, true),
						new FileListView4.FolderEntry<ItemType>(false, false, false, true),
						new FileListView4.DateColumn<ItemType>(true, false, false, true),
						new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false),
						new FileListView4.CompactMenu<ItemType>(true, false, false, false),
						new FileListView4.ExtendedMenu<ItemType>(true, true, false, true),
						new FileListView4.AttributeColumn<ItemType>(false, false, true, false),
						new FileListView4.PermissionColumn<ItemType>(false, false, true, false),
						new FileListView4.LinkColumn<ItemType>(false, false, false, false),
						new FileListView4.ChecksumColumn<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true),
					});
				
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.CountColumn<ItemType>(false, false, false),
					});
				
				// Leaves the borrowed GroupMarker excluded from the reset loop, so only the 17
				// built columns are changed here.
				if(!DisableDefaultSort)
				{
					foreach(AppendResult entry in columns)
					{
						column = entry;
						column.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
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
		
		#region GridLayoutSetD
		/// <summary>
		/// Layout set on the FileListView10.NotContentIndexedFilter base; that base's hook is
		/// BuildItems rather than BuildColumns, but it fills Items the same way.
		/// </summary>
		public class GridLayoutSetD<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
		{
			public GridLayoutSetD(): base() {}
			
			public GridLayoutSetD(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			
			public GridLayoutSetD(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4){}
			
			/// <summary>
			/// Builds the copy with the parameterless constructor.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListView4.GridLayoutSetD<ItemType>();
			}
			
			/// <summary>
			/// Overrides BuildItems with the same column recipe as GridLayoutSetB, including both
			/// GridLayoutSetA and GridLayoutSetJ entries.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult>(new AppendResult[] {
								   new FileListView4.FileIdOrder<ItemType>(false, false, false, false)});
				
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.IconColumn<ItemType>(false, false, false, true),
						new FileListView4.FolderEntry<ItemType>(false, false, false, true),
						new FileListView4.DateColumn<ItemType>(true, false, false, true),
						new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false),
						new FileListView4.CompactMenu<ItemType>(true, false, false, false),
						new FileListView4.ExtendedMenu<ItemType>(true, true, false, true),
						new FileListView4.AttributeColumn<ItemType>(false, false, true, false),
						new FileListView4.PermissionColumn<ItemType>(false, false, true, false),
						new FileListView4.LinkColumn<ItemType>(false, false, false, false),
						new FileListView4.ChecksumColumn<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true),
					});
				
				// Appends CountColumn after the main block under the same flag, keeping it
				// directly before any borrowed GroupMarker.
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.CountColumn<ItemType>(false, false, false),
					});
				
				if(!DisableDefaultSort)
				{
					foreach(AppendResult entry in columns)
					{
						column = entry;
						column.DisableDefaultSort = false;
					}
					// Reads ColumnSource when the build runs, so a source assigned later has no
					// effect until the next build.
					if (null != ColumnSource)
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
		
		#region GridLayoutSetE
		/// <summary>
		/// Layout set on the FileListView10.OfflineFilter base; its factory override is
		/// CreateInstance instead of Clone, and its build hook is BuildItems.
		/// </summary>
		public class GridLayoutSetE<ItemType> : FileListView10.OfflineFilter<ItemType>
		{
			public GridLayoutSetE(): base() {}
			
			public GridLayoutSetE(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			
			public GridLayoutSetE(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4){}
			
			/// <summary>
			/// Returns a new GridLayoutSetE from the parameterless constructor.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListView4.GridLayoutSetE<ItemType>();
			}
			
			/// <summary>
			/// Uses the same 15-column main block as GridLayoutSetB, so the initialized count is
			/// 17, or 18 with a marker.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult>(new AppendResult[] {
								   new FileListView4.FileIdOrder<ItemType>(false, false, false, false)});
				
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.IconColumn<ItemType>(false, false, false, true),
						new FileListView4.FolderEntry<ItemType>(false, false, false, true),
						new FileListView4.DateColumn<ItemType>(true, false, false, true),
						new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false),
						new FileListView4.CompactMenu<ItemType>(true, false, false, false),
						new FileListView4.ExtendedMenu<ItemType>(true, true, false, true),
						new FileListView4.AttributeColumn<ItemType>(false, false, true, false),
						new FileListView4.PermissionColumn<ItemType>(false, false, true, false),
						new FileListView4.LinkColumn<ItemType>(false, false, false, false),
						new FileListView4.ChecksumColumn<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true),
					});
				
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.CountColumn<ItemType>(false, false, false),
					});
				
				// Skips both the reset and the marker lookup when DisableDefaultSort is true,
				// leaving 17 entries at most.
				if(!DisableDefaultSort)
				{
					foreach(AppendResult entry in columns)
					{
						column = entry;
						column.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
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
		
		#region GridLayoutSetF
		/// <summary>
		/// Layout set on the FileListView10.ReparsePointFilter base, using the CreateInstance
		/// factory and the BuildItems hook like GridLayoutSetE.
		/// </summary>
		public class GridLayoutSetF<ItemType> : FileListView10.ReparsePointFilter<ItemType>
		{
			public GridLayoutSetF(): base() {}
			
			public GridLayoutSetF(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			
			public GridLayoutSetF(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4){}
			
			/// <summary>
			/// Returns a fresh GridLayoutSetF made by the parameterless constructor.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListView4.GridLayoutSetF<ItemType>();
			}
			
			/// <summary>
			/// Produces the same column order as GridLayoutSetB: FileIdOrder, the 15-column block,
			/// CountColumn, then an optional GroupMarker.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult>(new AppendResult[] {
								   new FileListView4.FileIdOrder<ItemType>(false, false, false, false)});
				
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.IconColumn<ItemType>(false, false, false, true),
						new FileListView4.FolderEntry<ItemType>(false, false, false, true),
						new FileListView4.DateColumn<ItemType>(true, false, false, true),
						new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false),
						new FileListView4.CompactMenu<ItemType>(true, false, false, false),
						new FileListView4.ExtendedMenu<ItemType>(true, true, false, true),
						new FileListView4.AttributeColumn<ItemType>(false, false, true, false),
						new FileListView4.PermissionColumn<ItemType>(false, false, true, false),
						new FileListView4.LinkColumn<ItemType>(false, false, false, false),
						new FileListView4.ChecksumColumn<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true),
					});
				
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.CountColumn<ItemType>(false, false, false),
					});
				
				if(!DisableDefaultSort)
				{
					foreach(AppendResult entry in columns)
					{
						column = entry;
						column.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
					{
						// Stops at the first GroupMarker, so only the earliest marker in
						// ColumnSource.Columns is taken.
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
		
		#region GridLayoutSetG
		/// <summary>
		/// Layout set on the FileListView10.ColumnSortChain base, with a CreateInstance factory and
		/// a BuildColumns hook.
		/// </summary>
		public class GridLayoutSetG<ItemType> : FileListView10.ColumnSortChain<ItemType>
		{
			public GridLayoutSetG(): base() {}
			
			public GridLayoutSetG(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			
			public GridLayoutSetG(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4){}
			
			/// <summary>
			/// Returns a fresh GridLayoutSetG from the parameterless constructor.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListView4.GridLayoutSetG<ItemType>();
			}
			
			/// <summary>
			/// Builds the same list as GridLayoutSetB; with IsInitialized false it is just
			/// FileIdOrder, plus a marker when DisableDefaultSort is false and ColumnSource has
			/// one.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult>(new AppendResult[] {
								   new FileListView4.FileIdOrder<ItemType>(false, false, false, false)});
				
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.IconColumn<ItemType>(false, false, false, true),
						new FileListView4.FolderEntry<ItemType>(false, false, false, true),
						new FileListView4.DateColumn<ItemType>(true, false, false, true),
						new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false),
						new FileListView4.CompactMenu<ItemType>(true, false, false, false),
						new FileListView4.ExtendedMenu<ItemType>(true, true, false, true),
						new FileListView4.AttributeColumn<ItemType>(false, false, true, false),
						new FileListView4.PermissionColumn<ItemType>(false, false, true, false),
						new FileListView4.LinkColumn<ItemType>(false, false, false, false),
						new FileListView4.ChecksumColumn<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true),
					});
				
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.CountColumn<ItemType>(false, false, false),
					});
				
				if(!DisableDefaultSort)
				{
					foreach(AppendResult entry in columns)
					{
						column = entry;
						column.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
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
		
		#region GridLayoutSetH
		/// <summary>
		/// Layout set on the FileListView10.SystemFlagColumn base, following GridLayoutSetG's
		/// pattern.
		/// </summary>
		public class GridLayoutSetH<ItemType> : FileListView10.SystemFlagColumn<ItemType>
		{
			public GridLayoutSetH(): base() {}
			
			public GridLayoutSetH(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			
			public GridLayoutSetH(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4){}
			
			/// <summary>
			/// Returns a fresh GridLayoutSetH from the parameterless constructor.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListView4.GridLayoutSetH<ItemType>();
			}
			
			/// <summary>
			/// Builds the 17-entry initialized list, or 18 with a borrowed marker, in B's order.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult>(new AppendResult[] {
								   new FileListView4.FileIdOrder<ItemType>(false, false, false, false)});
				
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.IconColumn<ItemType>(false, false, false, true),
						new FileListView4.FolderEntry<ItemType>(false, false, false, true),
						new FileListView4.DateColumn<ItemType>(true, false, false, true),
						new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false),
						new FileListView4.CompactMenu<ItemType>(true, false, false, false),
						new FileListView4.ExtendedMenu<ItemType>(true, true, false, true),
						new FileListView4.AttributeColumn<ItemType>(false, false, true, false),
						new FileListView4.PermissionColumn<ItemType>(false, false, true, false),
						new FileListView4.LinkColumn<ItemType>(false, false, false, false),
						new FileListView4.ChecksumColumn<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true),
					});
				
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.CountColumn<ItemType>(false, false, false),
					});
				
				// Applies the reset to every column object created in this build; because each
				// build creates new instances, earlier builds' columns are not reached.
				if(!DisableDefaultSort)
				{
					foreach(AppendResult entry in columns)
					{
						column = entry;
						column.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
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
		
		#region GridLayoutSetI
		/// <summary>
		/// Layout set on the FileListView10.TemporaryFlagColumn base, following GridLayoutSetG's
		/// pattern.
		/// </summary>
		public class GridLayoutSetI<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
		{
			public GridLayoutSetI(): base() {}
			
			public GridLayoutSetI(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			
			public GridLayoutSetI(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4){}
			
			/// <summary>
			/// Returns a fresh GridLayoutSetI from the parameterless constructor.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListView4.GridLayoutSetI<ItemType>();
			}
			
			/// <summary>
			/// Builds the same column order as GridLayoutSetB.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> columns;
				AppendResult column;
				columns = new List<AppendResult>(new AppendResult[] {
								   new FileListView4.FileIdOrder<ItemType>(false, false, false, false)});
				
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.IconColumn<ItemType>(false, false, false, true),
						new FileListView4.FolderEntry<ItemType>(false, false, false, true),
						new FileListView4.DateColumn<ItemType>(true, false, false, true),
						new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false),
						new FileListView4.CompactMenu<ItemType>(true, false, false, false),
						new FileListView4.ExtendedMenu<ItemType>(true, true, false, true),
						new FileListView4.AttributeColumn<ItemType>(false, false, true, false),
						new FileListView4.PermissionColumn<ItemType>(false, false, true, false),
						new FileListView4.LinkColumn<ItemType>(false, false, false, false),
						new FileListView4.ChecksumColumn<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetJ<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true),
					});
				
				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.CountColumn<ItemType>(false, false, false),
					});
				
				if(!DisableDefaultSort)
				{
					foreach(AppendResult entry in columns)
					{
						column = entry;
						column.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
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
				// Assigns Items last, after the optional marker has been appended.
				Items = columns.ToArray();
			}
		}
		#endregion
		
        #region GridLayoutSetJ
		/// <summary>
		/// Layout set on the FileListView10.DateSortRule base and the mirror of GridLayoutSetA: its
		/// list holds a GridLayoutSetA entry but no GridLayoutSetJ entry.
		/// </summary>
		public class GridLayoutSetJ<ItemType> : FileListView10.DateSortRule<ItemType>
		{
			public GridLayoutSetJ(): base() {}
			
            public GridLayoutSetJ(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			
            public GridLayoutSetJ(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4){}

			/// <summary>
			/// Returns a fresh GridLayoutSetJ from the parameterless constructor.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListView4.GridLayoutSetJ<ItemType>();
			}

			/// <summary>
			/// With IsInitialized true this yields 1 + 14 + 1 = 16 entries, or 17 with a borrowed
			/// GroupMarker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] {
                                   new FileListView4.FileIdOrder<ItemType>(false, false, false, false)});

                if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.IconColumn<ItemType>(false, false, false, true),
						new FileListView4.FolderEntry<ItemType>(false, false, false, true),
						new FileListView4.DateColumn<ItemType>(true, false, false, true),
						new FileListView4.SortOrderVariant4<ItemType>(true, true, true, false),
						new FileListView4.CompactMenu<ItemType>(true, false, false, false),
						new FileListView4.ExtendedMenu<ItemType>(true, true, false, true),
						new FileListView4.AttributeColumn<ItemType>(false, false, true, false),
						new FileListView4.PermissionColumn<ItemType>(false, false, true, false),
						new FileListView4.LinkColumn<ItemType>(false, false, false, false),
						new FileListView4.ChecksumColumn<ItemType>(true, true, true, false),
						new FileListView4.GridLayoutSetA<ItemType>(true, true, true, false),
						new FileListView4.ColumnBuilderPrimary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderSecondary<ItemType>(true, true, false, false),
						new FileListView4.ColumnBuilderTertiary<ItemType>(true, true, false, true),
					});

				if(FileSystemSyncView.IsInitialized == true)
					columns.AddRange(new AppendResult[] {
						new FileListView4.CountColumn<ItemType>(false, false, false),
					});

				// Resets only this build's own columns, not the GroupMarker added afterwards.
				if(!DisableDefaultSort)
				{
                    foreach(AppendResult entry in columns)
                    {
                        column = entry;
                        column.DisableDefaultSort = false;
                    }
                    if (null != ColumnSource)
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
				// Publishes the finished list, replacing any earlier Items array.
				Items = columns.ToArray();
			}
		}
		#endregion

		#region ColumnBuilderPrimary
		public partial class ColumnBuilderPrimary<ItemType> : FileListView10.CompressedFilter<ItemType>
		{
			/// <summary>
			/// Parameterless constructor, which CreateNew uses.
			/// </summary>
			public ColumnBuilderPrimary(): base() {}
			
            /// <summary>
            /// Forwards three flags to the CompressedFilter base's three-argument constructor,
            /// again omitting option3.
            /// </summary>
            public ColumnBuilderPrimary(bool option1, bool option2, bool option4) : base(option1, option2, option4) {}
			
            /// <summary>
            /// Forwards all four flags; every layout set above creates this type with (true, true,
            /// false, false).
            /// </summary>
            public ColumnBuilderPrimary(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4){}
			
			/// <summary>
			/// Returns a new ColumnBuilderPrimary from the parameterless constructor, so it carries
			/// base defaults rather than this instance's flags.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new FileListView4.ColumnBuilderPrimary<ItemType>();
			}
		}
		#endregion

	}
	#endregion
	
}
#pragma warning restore 1591
