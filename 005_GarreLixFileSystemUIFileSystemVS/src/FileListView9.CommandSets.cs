/*
 * Defines generic command sets nested in FileListView9, and each one fills its Items array with
 * the same fixed list of column, filter and toolbar-catalog entries. Every build method starts
 * with four file-id entries. While FileSystemSyncView.IsInitialized is true, it then adds a larger
 * group followed by a RootFilter. Unless the set disables default sort, it clears
 * DisableDefaultSort on the entries it created and appends the first GroupMarker found in
 * ColumnSource.Columns. ExtendedCommandSet leaves itself out of its own list; otherwise the sets
 * differ in their FileListView10 base, which goes with a BuildColumns or BuildItems hook and a
 * Clone or CreateInstance copy method.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region System
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows;
	#endregion

	public partial class FileListView9 : DependencyObject, IPagedDocument
	{
		public partial class DefaultCommandSet<ItemType> : FileListView10.DefaultColumnSet<ItemType>
		{		
			/// <summary>
			/// DefaultCommandSet extends FileListView10.DefaultColumnSet and overrides BuildColumns
			/// to fill Items. The method reads FileSystemSyncView.IsInitialized, its own
			/// DisableDefaultSort and ColumnSource at the moment it runs. Each call assigns a
			/// brand-new array to Items rather than merging with whatever an earlier call produced.
			/// </summary>
			protected override void BuildColumns()
			{
				// These four file-id entries are added unconditionally, so Items is never empty:
				// with the sync view uninitialized and default sort disabled, the result is
				// exactly these four. Each boolean goes straight to the entry's constructor, and
				// what each position means is defined by those entry types.
				List<AppendResult> a = new List<AppendResult>(new AppendResult[]
						{
							new FileIdSortColumn<ItemType>(false, false, false, false),
							new FileIdEqualityFilter<ItemType>(true, false, false, false),
							new FileIdOrderFilter<ItemType>(true, false, false, false),
							new FileIdGroupFilter<ItemType>(true, true, false, false)
						});
				// While the sync view is initialized, fifteen entries follow in a fixed order.
				// Among them are ExtendedCommandSet and AuditColumnSet instances from this file,
				// which are themselves command sets. Worked count: 4 + 15 = 19 entries after this
				// block.
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new NameFilter<ItemType>(false, false, false, true),
								new SizeFilter<ItemType>(false, false, false, true),
								new ExtFilter<ItemType>(true, false, false, true),
								new CreateTimeFilter<ItemType>(true, true, true, false),
								new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
								new AdminToolbarCatalog<ItemType>(true, true, false, true),
								new ReportToolbarCatalog<ItemType>(false, false, true, false),
								new GroupFilter<ItemType>(false, false, true, false),
								new MinimalToolbarCatalog<ItemType>(false, false, false, false),
								new RangeFilter<ItemType>(true, true, true, false),
								new ExtendedCommandSet<ItemType>(true, true, true, false),
								new AuditColumnSet<ItemType>(true, true, false, false),
								new CompactColumnSet<ItemType>(true, true, false, false),
								new ReverseFilter<ItemType>(true, true, false, false),
								new CountFilter<ItemType>(true, true, false, true)
							});
				}
				// The same condition is tested again, so RootFilter appears in exactly the cases
				// where the block above ran, and always right after it. It is the only entry built
				// with three flags rather than four. Count when initialized: 19 + 1 = 20.
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new RootFilter<ItemType>(false, false, false)
							});
				}
				// Entries are forced to match only when this set keeps default sort enabled. When
				// DisableDefaultSort is true, every entry keeps the value its own constructor gave
				// it, and the GroupMarker step is skipped too.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult b in a)
					{
						// This loop runs before the marker is appended, so the GroupMarker
						// borrowed from ColumnSource below keeps whatever DisableDefaultSort it
						// already had.
						b.DisableDefaultSort = false; 
					}	
					// A null ColumnSource just skips the marker step without adding anything.
					if (ColumnSource != null)
					{
						foreach (AppendResult b in ColumnSource.Columns)
						{
							// The break keeps only the first GroupMarker in ColumnSource.Columns;
							// later markers are ignored, and if there is none nothing is added.
							// Final sizes are therefore 20 or 21 when the sync view is
							// initialized, and 4 or 5 when it is not.
							if (b is GroupMarker)
							{
								a.Add(b);
								break;
							}
						}
					}
				}
				// ToArray copies the list into a fresh array, so Items holds the entries in build
				// order, with the file-id entries first and the borrowed marker, if any, last.
				Items = a.ToArray();		
			}
		}

		/// <summary>
		/// ExtendedCommandSet extends FileListView10.EncryptedSort and builds its entries with the
		/// same steps as DefaultCommandSet, except that its initialized block leaves out an
		/// ExtendedCommandSet entry.
		/// </summary>
		public class ExtendedCommandSet<ItemType> : FileListView10.EncryptedSort<ItemType>
		{
			public ExtendedCommandSet()
				: base()
			{
			}

			/// <summary>
			/// The three-flag overload forwards flag1, flag2 and flag4 to the base constructor of
			/// the same shape; the four-flag overload below passes all four through unchanged.
			/// Neither stores anything of its own.
			/// </summary>
			public ExtendedCommandSet(bool flag1, bool flag2, bool flag4)
				: base(flag1, flag2, flag4) { }

			public ExtendedCommandSet(bool flag1, bool flag2, bool flag3, bool flag4)
				: base(flag1, flag2, flag3, flag4) { }

			/// <summary>
			/// Returns a new instance built through the parameterless constructor, so none of the
			/// flags used to construct this instance are passed to the copy.
			/// </summary>
			public override AppendResult Clone() { return new FileListView9.ExtendedCommandSet<ItemType>(); }

			protected override void BuildColumns()
			{
				List<AppendResult> a = new List<AppendResult>(new AppendResult[]
						{
							new FileIdSortColumn<ItemType>(false, false, false, false),
							new FileIdEqualityFilter<ItemType>(true, false, false, false),
							new FileIdOrderFilter<ItemType>(true, false, false, false),
							new FileIdGroupFilter<ItemType>(true, true, false, false)
						});
				// This block adds fourteen entries instead of the fifteen the other sets add:
				// ExtendedCommandSet is absent, while the remaining entries keep the same order
				// and flags. Counts run 4, then 18, then 19 with RootFilter, and 20 with a
				// GroupMarker.
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new NameFilter<ItemType>(false, false, false, true),
								new SizeFilter<ItemType>(false, false, false, true),
								new ExtFilter<ItemType>(true, false, false, true),
								new CreateTimeFilter<ItemType>(true, true, true, false),
								new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
								new AdminToolbarCatalog<ItemType>(true, true, false, true),
								new ReportToolbarCatalog<ItemType>(false, false, true, false),
								new GroupFilter<ItemType>(false, false, true, false),
								new MinimalToolbarCatalog<ItemType>(false, false, false, false),
								new RangeFilter<ItemType>(true, true, true, false),
								new AuditColumnSet<ItemType>(true, true, false, false),
								new CompactColumnSet<ItemType>(true, true, false, false),
								new ReverseFilter<ItemType>(true, true, false, false),
								new CountFilter<ItemType>(true, true, false, true)
							});
				}
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new RootFilter<ItemType>(false, false, false)
							});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult b in a)
					{
						b.DisableDefaultSort = false; 
					}	
					if (ColumnSource != null)
					{
						foreach (AppendResult b in ColumnSource.Columns)
						{
							if (b is GroupMarker)
							{
								a.Add(b);
								break;
							}
						}
					}
				}
				Items = a.ToArray();		
			}
		}

		/// <summary>
		/// SecureCommandSet extends FileListView10.HiddenSort and fills Items through the same
		/// BuildColumns sequence as DefaultCommandSet, so with the sync view initialized its list
		/// includes a new ExtendedCommandSet entry.
		/// </summary>
		public class SecureCommandSet<ItemType> : FileListView10.HiddenSort<ItemType>
		{
			public SecureCommandSet()
				: base()
			{
			}

			public SecureCommandSet(bool flag1, bool flag2, bool flag4)
				: base(flag1, flag2, flag4) { }

			public SecureCommandSet(bool flag1, bool flag2, bool flag3, bool flag4)
				: base(flag1, flag2, flag3, flag4) { }

			/// <summary>
			/// Clone yields a default-constructed SecureCommandSet, and no constructor flags are
			/// forwarded.
			/// </summary>
			public override AppendResult Clone() { return new FileListView9.SecureCommandSet<ItemType>(); }

			protected override void BuildColumns()
			{
				List<AppendResult> a = new List<AppendResult>(new AppendResult[]
						{
							new FileIdSortColumn<ItemType>(false, false, false, false),
							new FileIdEqualityFilter<ItemType>(true, false, false, false),
							new FileIdOrderFilter<ItemType>(true, false, false, false),
							new FileIdGroupFilter<ItemType>(true, true, false, false)
						});
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new NameFilter<ItemType>(false, false, false, true),
								new SizeFilter<ItemType>(false, false, false, true),
								new ExtFilter<ItemType>(true, false, false, true),
								new CreateTimeFilter<ItemType>(true, true, true, false),
								new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
								new AdminToolbarCatalog<ItemType>(true, true, false, true),
								new ReportToolbarCatalog<ItemType>(false, false, true, false),
								new GroupFilter<ItemType>(false, false, true, false),
								new MinimalToolbarCatalog<ItemType>(false, false, false, false),
								new RangeFilter<ItemType>(true, true, true, false),
								new ExtendedCommandSet<ItemType>(true, true, true, false),
								new AuditColumnSet<ItemType>(true, true, false, false),
								new CompactColumnSet<ItemType>(true, true, false, false),
								new ReverseFilter<ItemType>(true, true, false, false),
								new CountFilter<ItemType>(true, true, false, true)
							});
				}
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new RootFilter<ItemType>(false, false, false)
							});
				}
				// The set's own DisableDefaultSort decides this branch, and the entries' flags are
				// only ever set to false here, never to true.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult b in a)
					{
						b.DisableDefaultSort = false; 
					}	
					if (ColumnSource != null)
					{
						foreach (AppendResult b in ColumnSource.Columns)
						{
							if (b is GroupMarker)
							{
								a.Add(b);
								break;
							}
						}
					}
				}
				Items = a.ToArray();		
			}
		}

		/// <summary>
		/// ReadOnlyCommandSet extends FileListView10.NormalSort; its constructors, Clone and
		/// BuildColumns follow the same pattern as SecureCommandSet and differ only in the base
		/// type.
		/// </summary>
		public class ReadOnlyCommandSet<ItemType> : FileListView10.NormalSort<ItemType>
		{
			public ReadOnlyCommandSet()
				: base()
			{
			}

			public ReadOnlyCommandSet(bool flag1, bool flag2, bool flag4)
				: base(flag1, flag2, flag4) { }

			public ReadOnlyCommandSet(bool flag1, bool flag2, bool flag3, bool flag4)
				: base(flag1, flag2, flag3, flag4) { }

			public override AppendResult Clone() { return new FileListView9.ReadOnlyCommandSet<ItemType>(); }

			protected override void BuildColumns()
			{
				List<AppendResult> a = new List<AppendResult>(new AppendResult[]
						{
							new FileIdSortColumn<ItemType>(false, false, false, false),
							new FileIdEqualityFilter<ItemType>(true, false, false, false),
							new FileIdOrderFilter<ItemType>(true, false, false, false),
							new FileIdGroupFilter<ItemType>(true, true, false, false)
						});
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new NameFilter<ItemType>(false, false, false, true),
								new SizeFilter<ItemType>(false, false, false, true),
								new ExtFilter<ItemType>(true, false, false, true),
								new CreateTimeFilter<ItemType>(true, true, true, false),
								new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
								new AdminToolbarCatalog<ItemType>(true, true, false, true),
								new ReportToolbarCatalog<ItemType>(false, false, true, false),
								new GroupFilter<ItemType>(false, false, true, false),
								new MinimalToolbarCatalog<ItemType>(false, false, false, false),
								new RangeFilter<ItemType>(true, true, true, false),
								new ExtendedCommandSet<ItemType>(true, true, true, false),
								new AuditColumnSet<ItemType>(true, true, false, false),
								new CompactColumnSet<ItemType>(true, true, false, false),
								new ReverseFilter<ItemType>(true, true, false, false),
								new CountFilter<ItemType>(true, true, false, true)
							});
				}
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new RootFilter<ItemType>(false, false, false)
							});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult b in a)
					{
						b.DisableDefaultSort = false; 
					}	
					if (ColumnSource != null)
					{
						// The search walks ColumnSource.Columns in its enumeration order, so which
						// marker is picked depends on that order, not on anything in this set.
						foreach (AppendResult b in ColumnSource.Columns)
						{
							if (b is GroupMarker)
							{
								a.Add(b);
								break;
							}
						}
					}
				}
				Items = a.ToArray();		
			}
		}

		/// <summary>
		/// ArchiveCommandSet extends FileListView10.NotContentIndexedFilter, whose build hook is
		/// BuildItems rather than BuildColumns; the body is the same twenty-entry assembly used by
		/// the sets above.
		/// </summary>
		public class ArchiveCommandSet<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
		{
			public ArchiveCommandSet()
				: base()
			{
			}

			public ArchiveCommandSet(bool flag1, bool flag2, bool flag4)
				: base(flag1, flag2, flag4) { }

			public ArchiveCommandSet(bool flag1, bool flag2, bool flag3, bool flag4)
				: base(flag1, flag2, flag3, flag4) { }

			/// <summary>
			/// Same default-constructed copy as the other Clone overrides.
			/// </summary>
			public override AppendResult Clone() { return new FileListView9.ArchiveCommandSet<ItemType>(); }

			/// <summary>
			/// Overrides BuildItems because that is the hook this base exposes. The method name
			/// changes, but the entries, conditions and final Items assignment match
			/// DefaultCommandSet.BuildColumns.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> a = new List<AppendResult>(new AppendResult[]
						{
							new FileIdSortColumn<ItemType>(false, false, false, false),
							new FileIdEqualityFilter<ItemType>(true, false, false, false),
							new FileIdOrderFilter<ItemType>(true, false, false, false),
							new FileIdGroupFilter<ItemType>(true, true, false, false)
						});
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new NameFilter<ItemType>(false, false, false, true),
								new SizeFilter<ItemType>(false, false, false, true),
								new ExtFilter<ItemType>(true, false, false, true),
								new CreateTimeFilter<ItemType>(true, true, true, false),
								new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
								new AdminToolbarCatalog<ItemType>(true, true, false, true),
								new ReportToolbarCatalog<ItemType>(false, false, true, false),
								new GroupFilter<ItemType>(false, false, true, false),
								new MinimalToolbarCatalog<ItemType>(false, false, false, false),
								new RangeFilter<ItemType>(true, true, true, false),
								new ExtendedCommandSet<ItemType>(true, true, true, false),
								new AuditColumnSet<ItemType>(true, true, false, false),
								new CompactColumnSet<ItemType>(true, true, false, false),
								new ReverseFilter<ItemType>(true, true, false, false),
								new CountFilter<ItemType>(true, true, false, true)
							});
				}
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new RootFilter<ItemType>(false, false, false)
							});
				}
				// With DisableDefaultSort false on this set, the loop visits all twenty entries,
				// or only four when the sync view is uninitialized, before the marker is looked
				// up.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult b in a)
					{
						b.DisableDefaultSort = false; 
					}	
					if (ColumnSource != null)
					{
						foreach (AppendResult b in ColumnSource.Columns)
						{
							if (b is GroupMarker)
							{
								a.Add(b);
								break;
							}
						}
					}
				}
				Items = a.ToArray();		
			}
		}

		/// <summary>
		/// ReportCommandSet extends FileListView10.OfflineFilter, which uses BuildItems for
		/// building and CreateInstance in place of Clone.
		/// </summary>
		public class ReportCommandSet<ItemType> : FileListView10.OfflineFilter<ItemType>
		{
			public ReportCommandSet()
				: base()
			{
			}

			public ReportCommandSet(bool flag1, bool flag2, bool flag4)
				: base(flag1, flag2, flag4) { }

			public ReportCommandSet(bool flag1, bool flag2, bool flag3, bool flag4)
				: base(flag1, flag2, flag3, flag4) { }

			/// <summary>
			/// CreateInstance does the job Clone does in the earlier sets: it returns a new
			/// ReportCommandSet from the parameterless constructor without carrying over flags.
			/// </summary>
			public override AppendResult CreateInstance() { return new FileListView9.ReportCommandSet<ItemType>(); }

			/// <summary>
			/// Builds the same list as ArchiveCommandSet.BuildItems, including the nested
			/// ExtendedCommandSet and AuditColumnSet entries.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> a = new List<AppendResult>(new AppendResult[]
						{
							new FileIdSortColumn<ItemType>(false, false, false, false),
							new FileIdEqualityFilter<ItemType>(true, false, false, false),
							new FileIdOrderFilter<ItemType>(true, false, false, false),
							new FileIdGroupFilter<ItemType>(true, true, false, false)
						});
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new NameFilter<ItemType>(false, false, false, true),
								new SizeFilter<ItemType>(false, false, false, true),
								new ExtFilter<ItemType>(true, false, false, true),
								new CreateTimeFilter<ItemType>(true, true, true, false),
								new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
								new AdminToolbarCatalog<ItemType>(true, true, false, true),
								new ReportToolbarCatalog<ItemType>(false, false, true, false),
								new GroupFilter<ItemType>(false, false, true, false),
								new MinimalToolbarCatalog<ItemType>(false, false, false, false),
								new RangeFilter<ItemType>(true, true, true, false),
								new ExtendedCommandSet<ItemType>(true, true, true, false),
								new AuditColumnSet<ItemType>(true, true, false, false),
								new CompactColumnSet<ItemType>(true, true, false, false),
								new ReverseFilter<ItemType>(true, true, false, false),
								new CountFilter<ItemType>(true, true, false, true)
							});
				}
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new RootFilter<ItemType>(false, false, false)
							});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult b in a)
					{
						b.DisableDefaultSort = false; 
					}	
					if (ColumnSource != null)
					{
						foreach (AppendResult b in ColumnSource.Columns)
						{
							if (b is GroupMarker)
							{
								a.Add(b);
								break;
							}
						}
					}
				}
				Items = a.ToArray();		
			}
		}

		/// <summary>
		/// AdminCommandSet extends FileListView10.ReparsePointFilter and pairs BuildItems with
		/// CreateInstance, like ReportCommandSet.
		/// </summary>
		public class AdminCommandSet<ItemType> : FileListView10.ReparsePointFilter<ItemType>
		{
			public AdminCommandSet()
				: base()
			{
			}

			public AdminCommandSet(bool flag1, bool flag2, bool flag4)
				: base(flag1, flag2, flag4) { }

			public AdminCommandSet(bool flag1, bool flag2, bool flag3, bool flag4)
				: base(flag1, flag2, flag3, flag4) { }

			public override AppendResult CreateInstance() { return new FileListView9.AdminCommandSet<ItemType>(); }

			/// <summary>
			/// Every entry below is created with new on each call. As a result, successive calls
			/// produce entries that share nothing with the previous Items array except the
			/// GroupMarker taken from ColumnSource.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> a = new List<AppendResult>(new AppendResult[]
						{
							new FileIdSortColumn<ItemType>(false, false, false, false),
							new FileIdEqualityFilter<ItemType>(true, false, false, false),
							new FileIdOrderFilter<ItemType>(true, false, false, false),
							new FileIdGroupFilter<ItemType>(true, true, false, false)
						});
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new NameFilter<ItemType>(false, false, false, true),
								new SizeFilter<ItemType>(false, false, false, true),
								new ExtFilter<ItemType>(true, false, false, true),
								new CreateTimeFilter<ItemType>(true, true, true, false),
								new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
								new AdminToolbarCatalog<ItemType>(true, true, false, true),
								new ReportToolbarCatalog<ItemType>(false, false, true, false),
								new GroupFilter<ItemType>(false, false, true, false),
								new MinimalToolbarCatalog<ItemType>(false, false, false, false),
								new RangeFilter<ItemType>(true, true, true, false),
								new ExtendedCommandSet<ItemType>(true, true, true, false),
								new AuditColumnSet<ItemType>(true, true, false, false),
								new CompactColumnSet<ItemType>(true, true, false, false),
								new ReverseFilter<ItemType>(true, true, false, false),
								new CountFilter<ItemType>(true, true, false, true)
							});
				}
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new RootFilter<ItemType>(false, false, false)
							});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult b in a)
					{
						b.DisableDefaultSort = false; 
					}	
					if (ColumnSource != null)
					{
						foreach (AppendResult b in ColumnSource.Columns)
						{
							if (b is GroupMarker)
							{
								a.Add(b);
								break;
							}
						}
					}
				}
				Items = a.ToArray();		
			}
		}

		/// <summary>
		/// ServerCommandSet extends FileListView10.ColumnSortChain, which pairs BuildColumns with
		/// CreateInstance; its entries match those of DefaultCommandSet.
		/// </summary>
		public class ServerCommandSet<ItemType> : FileListView10.ColumnSortChain<ItemType>
		{
			public ServerCommandSet()
				: base()
			{
			}

			public ServerCommandSet(bool flag1, bool flag2, bool flag4)
				: base(flag1, flag2, flag4) { }

			public ServerCommandSet(bool flag1, bool flag2, bool flag3, bool flag4)
				: base(flag1, flag2, flag3, flag4) { }

			public override AppendResult CreateInstance() { return new FileListView9.ServerCommandSet<ItemType>(); }

			protected override void BuildColumns()
			{
				List<AppendResult> a = new List<AppendResult>(new AppendResult[]
						{
							new FileIdSortColumn<ItemType>(false, false, false, false),
							new FileIdEqualityFilter<ItemType>(true, false, false, false),
							new FileIdOrderFilter<ItemType>(true, false, false, false),
							new FileIdGroupFilter<ItemType>(true, true, false, false)
						});
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new NameFilter<ItemType>(false, false, false, true),
								new SizeFilter<ItemType>(false, false, false, true),
								new ExtFilter<ItemType>(true, false, false, true),
								new CreateTimeFilter<ItemType>(true, true, true, false),
								new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
								new AdminToolbarCatalog<ItemType>(true, true, false, true),
								new ReportToolbarCatalog<ItemType>(false, false, true, false),
								new GroupFilter<ItemType>(false, false, true, false),
								new MinimalToolbarCatalog<ItemType>(false, false, false, false),
								new RangeFilter<ItemType>(true, true, true, false),
								new ExtendedCommandSet<ItemType>(true, true, true, false),
								new AuditColumnSet<ItemType>(true, true, false, false),
								new CompactColumnSet<ItemType>(true, true, false, false),
								new ReverseFilter<ItemType>(true, true, false, false),
								new CountFilter<ItemType>(true, true, false, true)
							});
				}
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new RootFilter<ItemType>(false, false, false)
							});
				}
				// Uninitialized trace: the list holds only the four file-id entries, this pass
				// resets those four, and a GroupMarker in ColumnSource brings the total to five.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult b in a)
					{
						b.DisableDefaultSort = false; 
					}	
					if (ColumnSource != null)
					{
						foreach (AppendResult b in ColumnSource.Columns)
						{
							if (b is GroupMarker)
							{
								a.Add(b);
								break;
							}
						}
					}
				}
				Items = a.ToArray();		
			}
		}

		/// <summary>
		/// BackupCommandSet extends FileListView10.SystemFlagColumn and follows the
		/// ServerCommandSet pattern, with BuildColumns for the list and CreateInstance for copies.
		/// </summary>
		public class BackupCommandSet<ItemType> : FileListView10.SystemFlagColumn<ItemType>
		{
			public BackupCommandSet()
				: base()
			{
			}

			public BackupCommandSet(bool flag1, bool flag2, bool flag4)
				: base(flag1, flag2, flag4) { }

			public BackupCommandSet(bool flag1, bool flag2, bool flag3, bool flag4)
				: base(flag1, flag2, flag3, flag4) { }

			/// <summary>
			/// No flags are passed, so the copy comes from the parameterless SystemFlagColumn
			/// constructor.
			/// </summary>
			public override AppendResult CreateInstance() { return new FileListView9.BackupCommandSet<ItemType>(); }

			protected override void BuildColumns()
			{
				List<AppendResult> a = new List<AppendResult>(new AppendResult[]
						{
							new FileIdSortColumn<ItemType>(false, false, false, false),
							new FileIdEqualityFilter<ItemType>(true, false, false, false),
							new FileIdOrderFilter<ItemType>(true, false, false, false),
							new FileIdGroupFilter<ItemType>(true, true, false, false)
						});
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new NameFilter<ItemType>(false, false, false, true),
								new SizeFilter<ItemType>(false, false, false, true),
								new ExtFilter<ItemType>(true, false, false, true),
								new CreateTimeFilter<ItemType>(true, true, true, false),
								new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
								new AdminToolbarCatalog<ItemType>(true, true, false, true),
								new ReportToolbarCatalog<ItemType>(false, false, true, false),
								new GroupFilter<ItemType>(false, false, true, false),
								new MinimalToolbarCatalog<ItemType>(false, false, false, false),
								new RangeFilter<ItemType>(true, true, true, false),
								new ExtendedCommandSet<ItemType>(true, true, true, false),
								new AuditColumnSet<ItemType>(true, true, false, false),
								new CompactColumnSet<ItemType>(true, true, false, false),
								new ReverseFilter<ItemType>(true, true, false, false),
								new CountFilter<ItemType>(true, true, false, true)
							});
				}
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new RootFilter<ItemType>(false, false, false)
							});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult b in a)
					{
						b.DisableDefaultSort = false; 
					}	
					if (ColumnSource != null)
					{
						foreach (AppendResult b in ColumnSource.Columns)
						{
							if (b is GroupMarker)
							{
								a.Add(b);
								break;
							}
						}
					}
				}
				Items = a.ToArray();		
			}
		}

		/// <summary>
		/// SyncCommandSet extends FileListView10.TemporaryFlagColumn and has the same shape as
		/// BackupCommandSet.
		/// </summary>
		public class SyncCommandSet<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
		{
			public SyncCommandSet()
				: base()
			{
			}

			public SyncCommandSet(bool flag1, bool flag2, bool flag4)
				: base(flag1, flag2, flag4) { }

			public SyncCommandSet(bool flag1, bool flag2, bool flag3, bool flag4)
				: base(flag1, flag2, flag3, flag4) { }

			public override AppendResult CreateInstance() { return new FileListView9.SyncCommandSet<ItemType>(); }

			protected override void BuildColumns()
			{
				List<AppendResult> a = new List<AppendResult>(new AppendResult[]
						{
							new FileIdSortColumn<ItemType>(false, false, false, false),
							new FileIdEqualityFilter<ItemType>(true, false, false, false),
							new FileIdOrderFilter<ItemType>(true, false, false, false),
							new FileIdGroupFilter<ItemType>(true, true, false, false)
						});
				// Worked count for SyncCommandSet with the sync view initialized and default sort
				// enabled: 4 file-id entries + 15 + RootFilter = 20, plus one GroupMarker if
				// ColumnSource holds one.
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new NameFilter<ItemType>(false, false, false, true),
								new SizeFilter<ItemType>(false, false, false, true),
								new ExtFilter<ItemType>(true, false, false, true),
								new CreateTimeFilter<ItemType>(true, true, true, false),
								new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
								new AdminToolbarCatalog<ItemType>(true, true, false, true),
								new ReportToolbarCatalog<ItemType>(false, false, true, false),
								new GroupFilter<ItemType>(false, false, true, false),
								new MinimalToolbarCatalog<ItemType>(false, false, false, false),
								new RangeFilter<ItemType>(true, true, true, false),
								new ExtendedCommandSet<ItemType>(true, true, true, false),
								new AuditColumnSet<ItemType>(true, true, false, false),
								new CompactColumnSet<ItemType>(true, true, false, false),
								new ReverseFilter<ItemType>(true, true, false, false),
								new CountFilter<ItemType>(true, true, false, true)
							});
				}
				if (FileSystemSyncView.IsInitialized)
				{				
					a.AddRange(new AppendResult[]
							{
								new RootFilter<ItemType>(false, false, false)
							});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult b in a)
					{
						b.DisableDefaultSort = false; 
					}	
					if (ColumnSource != null)
					{
						foreach (AppendResult b in ColumnSource.Columns)
						{
							if (b is GroupMarker)
							{
								a.Add(b);
								break;
							}
						}
					}
				}
				Items = a.ToArray();		
			}
		}

		public partial class AuditColumnSet<ItemType> : FileListView10.DateSortRule<ItemType>
		{
			/// <summary>
			/// AuditColumnSet is a partial class on FileListView10.DateSortRule and declares no
			/// build override. Every build method in this file creates one of these with the flags
			/// (true, true, false, false) inside its initialized block.
			/// </summary>
			public AuditColumnSet()
				: base()
			{
			}

			/// <summary>
			/// The three-flag overload passes flag1, flag2 and flag4 to DateSortRule's matching
			/// constructor, as the other sets do with their bases.
			/// </summary>
			public AuditColumnSet(bool flag1, bool flag2, bool flag4)
				: base(flag1, flag2, flag4) { }

			public AuditColumnSet(bool flag1, bool flag2, bool flag3, bool flag4)
				: base(flag1, flag2, flag3, flag4) { }

			/// <summary>
			/// CreateInstance returns a default-constructed AuditColumnSet and passes none of the
			/// flags that the command sets above give it, such as (true, true, false, false).
			/// </summary>
			public override AppendResult CreateInstance() { return new FileListView9.AuditColumnSet<ItemType>(); }
		}
	}
}
