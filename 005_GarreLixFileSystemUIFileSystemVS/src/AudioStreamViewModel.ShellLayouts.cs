/*
 * Builds the ordered lists of AppendResult entries that a family of nested generic layout and rule
 * classes publish through Items. Each class overrides one build hook of its base. Every hook
 * starts from the same four entries. While FileSystemSyncView.IsInitialized is true, it adds a
 * larger shared set and then a trailing ExitMenuItem. Unless DisableDefaultSort is set, it clears
 * DisableDefaultSort on each built entry and appends the first GroupMarker found in
 * ColumnSource.Columns. The lists differ only in which shared type they leave out, because no list
 * holds an instance of the class that builds it.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class AudioStreamViewModel : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class ExtendedShellLayout<ItemType> : FileListView10.CreateTimeSort<ItemType>
		{
			
			/// <summary>
			/// Worked count: with IsInitialized false the result is the 4 base entries. With it
			/// true and DisableDefaultSort true, it is 4 + 14 + 1 = 19. With DisableDefaultSort
			/// false and a GroupMarker in ColumnSource.Columns, it is 20.
			/// </summary>
			protected override void InitializeSteps()
			{
				// The four base entries are added first and nothing is inserted before them, so
				// they always hold indices 0 to 3 in Items, whatever the flags read below.
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[]
				{
					new DefaultRule<ItemType>(false, false, false, false),
					new CommandItem<ItemType>(true, false, false, false),
					new ExtendedProfileRules<ItemType>(true, false, false, false),
					new AdvancedProfileRules<ItemType>(true, true, false, false)
				});
				// When FileSystemSyncView.IsInitialized is false, neither the shared entries nor
				// ExitMenuItem is added, and the list keeps only the base entries.
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new FileHashSortRule<ItemType>(false, false, false, true),
						new FileRules<ItemType>(false, false, false, true),
						new ArchiveRules<ItemType>(true, false, false, true),
						new FileSecuritySortRule<ItemType>(true, true, true, false),
						new FileLocationSortRule<ItemType>(true, false, false, false),
						new FileCompressionSortRule<ItemType>(false, false, true, false),
						new AccessColumn<ItemType>(false, false, true, false),
						new AboutMenuItem<ItemType>(false, false, false, false),
						new DetailShellLayout<ItemType>(true, true, true, false),
						new CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AccountMenuItem<ItemType>(true, true, false, false),
						new FileRatingSortRule<ItemType>(true, true, false, false),
						new FileCommentSortRule<ItemType>(true, true, false, false),
						new CompactColumnSet<ItemType>(true, true, false, true)
					});
				}
				// This second check on the same flag runs after the shared block, so ExitMenuItem
				// lands after every shared entry and before any GroupMarker. It is the only entry
				// built with the three-flag constructor.
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new ExitMenuItem<ItemType>(false, false, false)
					});
				}
				// The entries are reset only when DisableDefaultSort is false here. When it is
				// true, each entry keeps the DisableDefaultSort value its constructor left, and no
				// GroupMarker is appended.
				if (false == DisableDefaultSort)
				{
					foreach (AppendResult TColumn in columns)
					{
						// This runs before the GroupMarker is added, so the marker taken from
						// ColumnSource keeps its own DisableDefaultSort value.
						TColumn.DisableDefaultSort = false;
					}
					// A null ColumnSource skips the marker step and leaves the list exactly as
					// built above.
					if (null != ColumnSource)
					{
						foreach (AppendResult TColumn in ColumnSource.Columns)
						{
							// Only the first GroupMarker is taken, and the break ends the scan, so
							// later markers are ignored. If ColumnSource.Columns holds none,
							// nothing is appended.
							if (TColumn is GroupMarker)
							{
								columns.Add(TColumn);
								break;
							}
						}
					}
				}
				// Items is replaced by an array made from the list, so later changes to the local
				// list do not reach it.
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Builds its list in InitializeChain. Its own type never appears in the shared set, so all
		/// 15 shared entries are listed, ExtendedShellLayout among them.
		/// </summary>
		public class CompactShellLayout<ItemType> : FileListView10.IsDirectorySort<ItemType>
		{
			#region Constructor
			public CompactShellLayout()
				: base()
			{
			}
			
			/// <summary>
			/// The three-flag form forwards option1, option2 and option4 to the matching base
			/// constructor and passes no option3.
			/// </summary>
			public CompactShellLayout(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}
			
			public CompactShellLayout(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}
			#endregion
			
			/// <summary>
			/// Returns a fresh instance made with the parameterless constructor, so the option
			/// flags given to this instance's constructor are not passed to the clone.
			/// </summary>
			public override AppendResult Clone()
			{
				return new CompactShellLayout<ItemType>();
			}
			
			/// <summary>
			/// With IsInitialized true and DisableDefaultSort true, this yields 4 + 15 + 1 = 20
			/// entries. A GroupMarker found while DisableDefaultSort is false makes it 21.
			/// </summary>
			protected override void InitializeChain()
			{
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[]
				{
					new DefaultRule<ItemType>(false, false, false, false),
					new CommandItem<ItemType>(true, false, false, false),
					new ExtendedProfileRules<ItemType>(true, false, false, false),
					new AdvancedProfileRules<ItemType>(true, true, false, false)
				});
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new FileHashSortRule<ItemType>(false, false, false, true),
						new FileRules<ItemType>(false, false, false, true),
						new ArchiveRules<ItemType>(true, false, false, true),
						new FileSecuritySortRule<ItemType>(true, true, true, false),
						new FileLocationSortRule<ItemType>(true, false, false, false),
						new ExtendedShellLayout<ItemType>(true, true, false, true),
						new FileCompressionSortRule<ItemType>(false, false, true, false),
						new AccessColumn<ItemType>(false, false, true, false),
						new AboutMenuItem<ItemType>(false, false, false, false),
						new DetailShellLayout<ItemType>(true, true, true, false),
						new CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AccountMenuItem<ItemType>(true, true, false, false),
						new FileRatingSortRule<ItemType>(true, true, false, false),
						new FileCommentSortRule<ItemType>(true, true, false, false),
						new CompactColumnSet<ItemType>(true, true, false, true)
					});
				}
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new ExitMenuItem<ItemType>(false, false, false)
					});
				}
				if (false == DisableDefaultSort)
				{
					foreach (AppendResult TColumn in columns)
					{
						TColumn.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
					{
						foreach (AppendResult TColumn in ColumnSource.Columns)
						{
							if (TColumn is GroupMarker)
							{
								columns.Add(TColumn);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Builds in InitializeChain and leaves FileCompressionSortRule out of its shared block.
		/// This gives 14 shared entries, with AccessColumn directly after ExtendedShellLayout.
		/// </summary>
		public class FileCompressionSortRule<ItemType> : FileListView10.FileExistsFilter<ItemType>
		{
			#region Constructor
			public FileCompressionSortRule()
				: base()
			{
			}
			
			public FileCompressionSortRule(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}
			
			public FileCompressionSortRule(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}
			#endregion
			
			/// <summary>
			/// As in the sibling classes, the clone starts from the parameterless constructor and
			/// takes none of this instance's constructor flags.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileCompressionSortRule<ItemType>();
			}
			
			/// <summary>
			/// With IsInitialized true, DisableDefaultSort false and a GroupMarker present, Items
			/// ends up with 4 + 14 + 1 + 1 = 20 entries.
			/// </summary>
			protected override void InitializeChain()
			{
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[]
				{
					new DefaultRule<ItemType>(false, false, false, false),
					new CommandItem<ItemType>(true, false, false, false),
					new ExtendedProfileRules<ItemType>(true, false, false, false),
					new AdvancedProfileRules<ItemType>(true, true, false, false)
				});
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new FileHashSortRule<ItemType>(false, false, false, true),
						new FileRules<ItemType>(false, false, false, true),
						new ArchiveRules<ItemType>(true, false, false, true),
						new FileSecuritySortRule<ItemType>(true, true, true, false),
						new FileLocationSortRule<ItemType>(true, false, false, false),
						new ExtendedShellLayout<ItemType>(true, true, false, true),
						new AccessColumn<ItemType>(false, false, true, false),
						new AboutMenuItem<ItemType>(false, false, false, false),
						new DetailShellLayout<ItemType>(true, true, true, false),
						new CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AccountMenuItem<ItemType>(true, true, false, false),
						new FileRatingSortRule<ItemType>(true, true, false, false),
						new FileCommentSortRule<ItemType>(true, true, false, false),
						new CompactColumnSet<ItemType>(true, true, false, true)
					});
				}
				// After the 4 base entries and 14 shared entries fill indices 0 to 17,
				// ExitMenuItem takes index 18 here.
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new ExitMenuItem<ItemType>(false, false, false)
					});
				}
				if (false == DisableDefaultSort)
				{
					foreach (AppendResult TColumn in columns)
					{
						TColumn.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
					{
						foreach (AppendResult TColumn in ColumnSource.Columns)
						{
							if (TColumn is GroupMarker)
							{
								columns.Add(TColumn);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Builds in InitializeChain and omits AccessColumn, so AboutMenuItem follows
		/// FileCompressionSortRule directly in the shared block.
		/// </summary>
		public class AccessColumn<ItemType> : FileListView10.CreatedSort<ItemType>
		{
			#region Constructor
			public AccessColumn()
				: base()
			{
			}
			
			public AccessColumn(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}
			
			public AccessColumn(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}
			#endregion
			
			public override AppendResult Clone()
			{
				return new AccessColumn<ItemType>();
			}
			
			/// <summary>
			/// With IsInitialized false, the list stays at the four base entries. It gains at most
			/// one GroupMarker, and only when DisableDefaultSort is false and ColumnSource holds
			/// one.
			/// </summary>
			protected override void InitializeChain()
			{
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[]
				{
					new DefaultRule<ItemType>(false, false, false, false),
					new CommandItem<ItemType>(true, false, false, false),
					new ExtendedProfileRules<ItemType>(true, false, false, false),
					new AdvancedProfileRules<ItemType>(true, true, false, false)
				});
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new FileHashSortRule<ItemType>(false, false, false, true),
						new FileRules<ItemType>(false, false, false, true),
						new ArchiveRules<ItemType>(true, false, false, true),
						new FileSecuritySortRule<ItemType>(true, true, true, false),
						new FileLocationSortRule<ItemType>(true, false, false, false),
						new ExtendedShellLayout<ItemType>(true, true, false, true),
						new FileCompressionSortRule<ItemType>(false, false, true, false),
						new AboutMenuItem<ItemType>(false, false, false, false),
						new DetailShellLayout<ItemType>(true, true, true, false),
						new CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AccountMenuItem<ItemType>(true, true, false, false),
						new FileRatingSortRule<ItemType>(true, true, false, false),
						new FileCommentSortRule<ItemType>(true, true, false, false),
						new CompactColumnSet<ItemType>(true, true, false, true)
					});
				}
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new ExitMenuItem<ItemType>(false, false, false)
					});
				}
				if (false == DisableDefaultSort)
				{
					// The reset loop covers only the entries built above, never the rest of
					// ColumnSource.Columns.
					foreach (AppendResult TColumn in columns)
					{
						TColumn.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
					{
						foreach (AppendResult TColumn in ColumnSource.Columns)
						{
							if (TColumn is GroupMarker)
							{
								columns.Add(TColumn);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Builds its list in the BuildFilters hook instead of InitializeChain and omits
		/// AboutMenuItem from its shared block.
		/// </summary>
		public class AboutMenuItem<ItemType> : FileListView10.AccessedSort<ItemType>
		{
			#region Constructor
			public AboutMenuItem()
				: base()
			{
			}
			
			public AboutMenuItem(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}
			
			public AboutMenuItem(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}
			#endregion
			
			public override AppendResult Clone()
			{
				return new AboutMenuItem<ItemType>();
			}
			
			/// <summary>
			/// The order of appends fixes the indices. When IsInitialized is true: base entries 0
			/// to 3, shared entries 4 to 17, ExitMenuItem 18, and a GroupMarker, if appended, 19.
			/// </summary>
			protected override void BuildFilters()
			{
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[]
				{
					new DefaultRule<ItemType>(false, false, false, false),
					new CommandItem<ItemType>(true, false, false, false),
					new ExtendedProfileRules<ItemType>(true, false, false, false),
					new AdvancedProfileRules<ItemType>(true, true, false, false)
				});
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new FileHashSortRule<ItemType>(false, false, false, true),
						new FileRules<ItemType>(false, false, false, true),
						new ArchiveRules<ItemType>(true, false, false, true),
						new FileSecuritySortRule<ItemType>(true, true, true, false),
						new FileLocationSortRule<ItemType>(true, false, false, false),
						new ExtendedShellLayout<ItemType>(true, true, false, true),
						new FileCompressionSortRule<ItemType>(false, false, true, false),
						new AccessColumn<ItemType>(false, false, true, false),
						new DetailShellLayout<ItemType>(true, true, true, false),
						new CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AccountMenuItem<ItemType>(true, true, false, false),
						new FileRatingSortRule<ItemType>(true, true, false, false),
						new FileCommentSortRule<ItemType>(true, true, false, false),
						new CompactColumnSet<ItemType>(true, true, false, true)
					});
				}
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new ExitMenuItem<ItemType>(false, false, false)
					});
				}
				if (false == DisableDefaultSort)
				{
					foreach (AppendResult TColumn in columns)
					{
						TColumn.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
					{
						// ColumnSource.Columns is scanned in its own enumeration order, so that
						// order decides which GroupMarker is chosen when several exist.
						foreach (AppendResult TColumn in ColumnSource.Columns)
						{
							if (TColumn is GroupMarker)
							{
								columns.Add(TColumn);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Builds in BuildFilters. Its own type is not in the shared set, so all 15 shared entries
		/// are listed.
		/// </summary>
		public class WideShellLayout<ItemType> : FileListView10.ArchiveFilter<ItemType>
		{
			#region Constructor
			public WideShellLayout()
				: base()
			{
			}
			
			public WideShellLayout(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}
			
			public WideShellLayout(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}
			#endregion
			
			public override AppendResult Clone()
			{
				// The clone comes from the parameterless constructor and carries none of the
				// option flags passed to this instance.
				return new WideShellLayout<ItemType>();
			}
			
			/// <summary>
			/// With IsInitialized true, the indices are: base entries 0 to 3, shared entries 4 to
			/// 18, ExitMenuItem 19, and GroupMarker 20 if appended.
			/// </summary>
			protected override void BuildFilters()
			{
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[]
				{
					new DefaultRule<ItemType>(false, false, false, false),
					new CommandItem<ItemType>(true, false, false, false),
					new ExtendedProfileRules<ItemType>(true, false, false, false),
					new AdvancedProfileRules<ItemType>(true, true, false, false)
				});
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new FileHashSortRule<ItemType>(false, false, false, true),
						new FileRules<ItemType>(false, false, false, true),
						new ArchiveRules<ItemType>(true, false, false, true),
						new FileSecuritySortRule<ItemType>(true, true, true, false),
						new FileLocationSortRule<ItemType>(true, false, false, false),
						new ExtendedShellLayout<ItemType>(true, true, false, true),
						new FileCompressionSortRule<ItemType>(false, false, true, false),
						new AccessColumn<ItemType>(false, false, true, false),
						new AboutMenuItem<ItemType>(false, false, false, false),
						new DetailShellLayout<ItemType>(true, true, true, false),
						new CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AccountMenuItem<ItemType>(true, true, false, false),
						new FileRatingSortRule<ItemType>(true, true, false, false),
						new FileCommentSortRule<ItemType>(true, true, false, false),
						new CompactColumnSet<ItemType>(true, true, false, true)
					});
				}
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new ExitMenuItem<ItemType>(false, false, false)
					});
				}
				if (false == DisableDefaultSort)
				{
					foreach (AppendResult TColumn in columns)
					{
						TColumn.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
					{
						foreach (AppendResult TColumn in ColumnSource.Columns)
						{
							if (TColumn is GroupMarker)
							{
								// The marker is appended after the reset loop, so it is the last
								// entry and keeps its own DisableDefaultSort value.
								columns.Add(TColumn);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Builds in BuildFilters and omits DetailShellLayout, so CompactDetailShellLayout follows
		/// AboutMenuItem directly in the shared block.
		/// </summary>
		public class DetailShellLayout<ItemType> : FileListView10.AttributeSort<ItemType>
		{
			#region Constructor
			public DetailShellLayout()
				: base()
			{
			}
			
			public DetailShellLayout(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}
			
			public DetailShellLayout(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}
			#endregion
			
			public override AppendResult Clone()
			{
				return new DetailShellLayout<ItemType>();
			}
			
			/// <summary>
			/// With IsInitialized true and DisableDefaultSort true, Items holds 4 + 14 + 1 = 19
			/// entries and takes nothing from ColumnSource.
			/// </summary>
			protected override void BuildFilters()
			{
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[]
				{
					new DefaultRule<ItemType>(false, false, false, false),
					new CommandItem<ItemType>(true, false, false, false),
					new ExtendedProfileRules<ItemType>(true, false, false, false),
					new AdvancedProfileRules<ItemType>(true, true, false, false)
				});
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new FileHashSortRule<ItemType>(false, false, false, true),
						new FileRules<ItemType>(false, false, false, true),
						new ArchiveRules<ItemType>(true, false, false, true),
						new FileSecuritySortRule<ItemType>(true, true, true, false),
						new FileLocationSortRule<ItemType>(true, false, false, false),
						new ExtendedShellLayout<ItemType>(true, true, false, true),
						new FileCompressionSortRule<ItemType>(false, false, true, false),
						new AccessColumn<ItemType>(false, false, true, false),
						new AboutMenuItem<ItemType>(false, false, false, false),
						new CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AccountMenuItem<ItemType>(true, true, false, false),
						new FileRatingSortRule<ItemType>(true, true, false, false),
						new FileCommentSortRule<ItemType>(true, true, false, false),
						new CompactColumnSet<ItemType>(true, true, false, true)
					});
				}
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new ExitMenuItem<ItemType>(false, false, false)
					});
				}
				if (false == DisableDefaultSort)
				{
					foreach (AppendResult TColumn in columns)
					{
						TColumn.DisableDefaultSort = false;
					}
					// A null ColumnSource only skips the marker scan; the reset loop above has
					// already run.
					if (null != ColumnSource)
					{
						foreach (AppendResult TColumn in ColumnSource.Columns)
						{
							if (TColumn is GroupMarker)
							{
								columns.Add(TColumn);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Builds in BuildColumns. Its own type is not in the shared set, so all 15 shared entries
		/// are listed.
		/// </summary>
		public class WideDetailShellLayout<ItemType> : FileListView10.DefaultColumnSet<ItemType>
		{
			#region Constructor
			public WideDetailShellLayout()
				: base()
			{
			}
			
			public WideDetailShellLayout(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}
			
			public WideDetailShellLayout(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}
			#endregion
			
			public override AppendResult Clone()
			{
				return new WideDetailShellLayout<ItemType>();
			}
			
			/// <summary>
			/// If IsInitialized is false and DisableDefaultSort is true, Items holds exactly the
			/// four base entries and nothing from ColumnSource.
			/// </summary>
			protected override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[]
				{
					new DefaultRule<ItemType>(false, false, false, false),
					new CommandItem<ItemType>(true, false, false, false),
					new ExtendedProfileRules<ItemType>(true, false, false, false),
					new AdvancedProfileRules<ItemType>(true, true, false, false)
				});
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new FileHashSortRule<ItemType>(false, false, false, true),
						new FileRules<ItemType>(false, false, false, true),
						new ArchiveRules<ItemType>(true, false, false, true),
						new FileSecuritySortRule<ItemType>(true, true, true, false),
						new FileLocationSortRule<ItemType>(true, false, false, false),
						new ExtendedShellLayout<ItemType>(true, true, false, true),
						new FileCompressionSortRule<ItemType>(false, false, true, false),
						new AccessColumn<ItemType>(false, false, true, false),
						new AboutMenuItem<ItemType>(false, false, false, false),
						new DetailShellLayout<ItemType>(true, true, true, false),
						new CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AccountMenuItem<ItemType>(true, true, false, false),
						new FileRatingSortRule<ItemType>(true, true, false, false),
						new FileCommentSortRule<ItemType>(true, true, false, false),
						new CompactColumnSet<ItemType>(true, true, false, true)
					});
				}
				// ExitMenuItem follows the 15 shared entries, so it sits at index 19 when
				// IsInitialized is true.
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new ExitMenuItem<ItemType>(false, false, false)
					});
				}
				if (false == DisableDefaultSort)
				{
					foreach (AppendResult TColumn in columns)
					{
						TColumn.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
					{
						foreach (AppendResult TColumn in ColumnSource.Columns)
						{
							if (TColumn is GroupMarker)
							{
								columns.Add(TColumn);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Builds in BuildColumns and omits CompactDetailShellLayout, so AccountMenuItem follows
		/// DetailShellLayout directly in the shared block.
		/// </summary>
		public class CompactDetailShellLayout<ItemType> : FileListView10.EncryptedSort<ItemType>
		{
			#region Constructor
			public CompactDetailShellLayout()
				: base()
			{
			}
			
			public CompactDetailShellLayout(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}
			
			public CompactDetailShellLayout(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}
			#endregion
			
			public override AppendResult Clone()
			{
				return new CompactDetailShellLayout<ItemType>();
			}
			
			/// <summary>
			/// With IsInitialized true and DisableDefaultSort true, this yields 4 + 14 + 1 = 19
			/// entries. A GroupMarker found while DisableDefaultSort is false makes it 20.
			/// </summary>
			protected override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[]
				{
					new DefaultRule<ItemType>(false, false, false, false),
					new CommandItem<ItemType>(true, false, false, false),
					new ExtendedProfileRules<ItemType>(true, false, false, false),
					new AdvancedProfileRules<ItemType>(true, true, false, false)
				});
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new FileHashSortRule<ItemType>(false, false, false, true),
						new FileRules<ItemType>(false, false, false, true),
						new ArchiveRules<ItemType>(true, false, false, true),
						new FileSecuritySortRule<ItemType>(true, true, true, false),
						new FileLocationSortRule<ItemType>(true, false, false, false),
						new ExtendedShellLayout<ItemType>(true, true, false, true),
						new FileCompressionSortRule<ItemType>(false, false, true, false),
						new AccessColumn<ItemType>(false, false, true, false),
						new AboutMenuItem<ItemType>(false, false, false, false),
						new DetailShellLayout<ItemType>(true, true, true, false),
						new AccountMenuItem<ItemType>(true, true, false, false),
						new FileRatingSortRule<ItemType>(true, true, false, false),
						new FileCommentSortRule<ItemType>(true, true, false, false),
						new CompactColumnSet<ItemType>(true, true, false, true)
					});
				}
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new ExitMenuItem<ItemType>(false, false, false)
					});
				}
				if (false == DisableDefaultSort)
				{
					foreach (AppendResult TColumn in columns)
					{
						TColumn.DisableDefaultSort = false;
					}
					// The marker step needs a non-null ColumnSource. Without one, the list ends at
					// ExitMenuItem or at the base entries.
					if (null != ColumnSource)
					{
						foreach (AppendResult TColumn in ColumnSource.Columns)
						{
							if (TColumn is GroupMarker)
							{
								columns.Add(TColumn);
								break;
							}
						}
					}
				}
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Builds in BuildColumns. Its own type is not in the shared set, so all 15 shared entries
		/// are listed.
		/// </summary>
		public class FullShellLayout<ItemType> : FileListView10.HiddenSort<ItemType>
		{
			#region Constructor
			public FullShellLayout()
				: base()
			{
			}
			
			public FullShellLayout(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}
			
			public FullShellLayout(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}
			#endregion
			
			public override AppendResult Clone()
			{
				return new FullShellLayout<ItemType>();
			}
			
			/// <summary>
			/// With IsInitialized true, DisableDefaultSort false and a GroupMarker present, Items
			/// holds 4 + 15 + 1 + 1 = 21 entries.
			/// </summary>
			protected override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> columns = new System.Collections.Generic.List<AppendResult>(new AppendResult[]
				{
					new DefaultRule<ItemType>(false, false, false, false),
					new CommandItem<ItemType>(true, false, false, false),
					new ExtendedProfileRules<ItemType>(true, false, false, false),
					new AdvancedProfileRules<ItemType>(true, true, false, false)
				});
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new FileHashSortRule<ItemType>(false, false, false, true),
						new FileRules<ItemType>(false, false, false, true),
						new ArchiveRules<ItemType>(true, false, false, true),
						new FileSecuritySortRule<ItemType>(true, true, true, false),
						new FileLocationSortRule<ItemType>(true, false, false, false),
						new ExtendedShellLayout<ItemType>(true, true, false, true),
						new FileCompressionSortRule<ItemType>(false, false, true, false),
						new AccessColumn<ItemType>(false, false, true, false),
						new AboutMenuItem<ItemType>(false, false, false, false),
						new DetailShellLayout<ItemType>(true, true, true, false),
						new CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AccountMenuItem<ItemType>(true, true, false, false),
						new FileRatingSortRule<ItemType>(true, true, false, false),
						new FileCommentSortRule<ItemType>(true, true, false, false),
						new CompactColumnSet<ItemType>(true, true, false, true)
					});
				}
				if (true == FileSystemSyncView.IsInitialized)
				{
					columns.AddRange(new AppendResult[]
					{
						new ExitMenuItem<ItemType>(false, false, false)
					});
				}
				if (false == DisableDefaultSort)
				{
					foreach (AppendResult TColumn in columns)
					{
						TColumn.DisableDefaultSort = false;
					}
					if (null != ColumnSource)
					{
						foreach (AppendResult TColumn in ColumnSource.Columns)
						{
							if (TColumn is GroupMarker)
							{
								columns.Add(TColumn);
								break;
							}
						}
					}
				}
				// Items is replaced by an array made from the finished list, so entries added to
				// the local list after this line would not appear in it.
				Items = columns.ToArray();
			}
		}
	}
}
#pragma warning restore 1591
