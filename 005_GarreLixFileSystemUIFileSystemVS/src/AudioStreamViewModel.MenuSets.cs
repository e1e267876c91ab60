/*
 * Builds menu and rule sets as nested generic types of AudioStreamViewModel, each one a thin
 * subclass of a FileListView10 base type. Each constructor passes its flags to the base, and each
 * factory override returns a fresh parameterless instance of the same type. Most types also
 * override a build step (BuildColumns or BuildItems) that assembles the same list of rule objects.
 * The list has a fixed head of four entries, a larger block that depends on
 * FileSystemSyncView.IsInitialized, and an ExitMenuItem. It may then take the first GroupMarker
 * from ColumnSource. The result goes into the inherited Items array.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region Database Tables
	public partial class AudioStreamViewModel : DependencyObject , IPagedDocument {
		/// <summary>
		/// Full set of entries over the NormalSort base; its build override is BuildColumns and its
		/// factory override is Clone.
		/// </summary>
		public class FullMenuSet< ItemType > : FileListView10.NormalSort< ItemType >{
			public FullMenuSet() : base() {}
			/// <summary>
			/// Three-flag overload; the parameters are named flag1, flag2 and flag4 and go
			/// unchanged to the matching base constructor, so the base chooses what the missing
			/// third flag becomes.
			/// </summary>
			public FullMenuSet(bool flag1, bool flag2, bool flag4) : base( flag1,  flag2,  flag4) {	}
			public FullMenuSet(bool flag1, bool flag2, bool flag3, bool flag4) : base( flag1,  flag2,  flag3,  flag4)  {}
			/// <summary>
			/// Uses the parameterless constructor, so any flags given to this instance are not
			/// carried into the returned one.
			/// </summary>
			public override AppendResult Clone() {
				return new FullMenuSet< ItemType >();
			}
			protected override void BuildColumns() { 
				// These four entries are always present, whatever the sync view state, and they
				// keep this order at the head of Items.
				List<AppendResult> rules = new List<AppendResult> {new DefaultRule< ItemType >(false, false, false,false),new CommandItem< ItemType >(true, false, false,false),new ExtendedProfileRules< ItemType >(true, false, false,false),new AdvancedProfileRules< ItemType >(true, true, false,false)}; 
				// Fifteen more entries are added only when the sync view reports initialized;
				// otherwise the set holds just the four head entries, plus the optional group
				// marker.
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new FileHashSortRule< ItemType >(false, false, false,true),new FileRules< ItemType >(false, false, false,true),new ArchiveRules< ItemType >(true, false, false,true),new FileSecuritySortRule< ItemType >(true, true, true,false),new FileLocationSortRule< ItemType >(true, false, false,false),new ExtendedShellLayout< ItemType >(true, true, false,true),new FileCompressionSortRule< ItemType >(false, false, true,false),new AccessColumn< ItemType >(false, false, true,false),new AboutMenuItem< ItemType >(false, false, false,false),new DetailShellLayout< ItemType >(true, true, true,false),new CompactDetailShellLayout< ItemType >(true, true, true,false),new AccountMenuItem< ItemType >(true, true, false,false),new FileRatingSortRule< ItemType >(true, true, false,false),new FileCommentSortRule< ItemType >(true, true, false,false),new CompactColumnSet< ItemType >(true, true, false,true)});}
				// ExitMenuItem takes the three-flag constructor and follows the fifteen
				// conditional entries, so when present it is the last rule before any group
				// marker.
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new ExitMenuItem< ItemType >(false, false, false)});}
				// When this set has DisableDefaultSort true, the loop below is skipped. Entries
				// keep whatever DisableDefaultSort their constructors gave them, and no group
				// marker is taken from ColumnSource.
				if(!this.DisableDefaultSort) {
					foreach (AppendResult entry in rules) {
						AppendResult item = entry;
						// The flag is cleared on every entry in rules, including the four head
						// entries, so a set that allows default sorting passes that to each
						// member.
						item.DisableDefaultSort = false;
					}
					// With no ColumnSource the list ends at the rules built above; this null check
					// is the only guard before Columns is enumerated.
					if(ColumnSource!=null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							AppendResult item = column;
							// Only the first GroupMarker in ColumnSource.Columns is appended, and
							// the break stops the scan. With Columns [A, g1, g2], only g1 is
							// added; with no GroupMarker, nothing is added.
							if(item is GroupMarker) { rules.Add(item); break; }
						}
					}
				}
				// Worked count: initialized, sorting allowed and one marker found gives 4 + 15 + 1
				// + 1 = 21 items; not initialized gives 4 + 1 = 5. ToArray makes a new array, so
				// rules is not tied to Items afterwards.
				Items = rules.ToArray ();
			}
		} // END CLASS FullMenuSet
		/// <summary>
		/// Same entry list as FullMenuSet but over the NotContentIndexedFilter base, filled through
		/// BuildItems rather than BuildColumns.
		/// </summary>
		public class CompactMenuSet< ItemType > : FileListView10.NotContentIndexedFilter< ItemType >{
			public CompactMenuSet() : base() {}
			public CompactMenuSet(bool flag1, bool flag2, bool flag4) : base( flag1,  flag2,  flag4) {	}
			public CompactMenuSet(bool flag1, bool flag2, bool flag3, bool flag4) : base( flag1,  flag2,  flag3,  flag4)  {}
			/// <summary>
			/// Returns a new CompactMenuSet built with the parameterless constructor, not a copy of
			/// this one's flags.
			/// </summary>
			public override AppendResult Clone() {
				return new CompactMenuSet< ItemType >();
			}
			/// <summary>
			/// Same steps and ordering as FullMenuSet.BuildColumns: four head entries, fifteen
			/// conditional ones, ExitMenuItem, then the optional first GroupMarker.
			/// </summary>
			protected override void BuildItems() { 
				List<AppendResult> rules = new List<AppendResult> {new DefaultRule< ItemType >(false, false, false,false),new CommandItem< ItemType >(true, false, false,false),new ExtendedProfileRules< ItemType >(true, false, false,false),new AdvancedProfileRules< ItemType >(true, true, false,false)}; 
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new FileHashSortRule< ItemType >(false, false, false,true),new FileRules< ItemType >(false, false, false,true),new ArchiveRules< ItemType >(true, false, false,true),new FileSecuritySortRule< ItemType >(true, true, true,false),new FileLocationSortRule< ItemType >(true, false, false,false),new ExtendedShellLayout< ItemType >(true, true, false,true),new FileCompressionSortRule< ItemType >(false, false, true,false),new AccessColumn< ItemType >(false, false, true,false),new AboutMenuItem< ItemType >(false, false, false,false),new DetailShellLayout< ItemType >(true, true, true,false),new CompactDetailShellLayout< ItemType >(true, true, true,false),new AccountMenuItem< ItemType >(true, true, false,false),new FileRatingSortRule< ItemType >(true, true, false,false),new FileCommentSortRule< ItemType >(true, true, false,false),new CompactColumnSet< ItemType >(true, true, false,true)});}
				// Reached only when IsInitialized is true, which keeps ExitMenuItem after the
				// conditional block rather than after the head entries.
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new ExitMenuItem< ItemType >(false, false, false)});}
				if(!this.DisableDefaultSort) {
					foreach (AppendResult entry in rules) {
						AppendResult item = entry;
						item.DisableDefaultSort = false;
					}
					if(ColumnSource!=null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							AppendResult item = column;
							// The break caps the appended markers at one, even when Columns holds
							// several GroupMarker instances.
							if(item is GroupMarker) { rules.Add(item); break; }
						}
					}
				}
				// Items receives the finished array; with sorting disabled it ends at
				// ExitMenuItem, or at AdvancedProfileRules when the sync view is not initialized.
				Items = rules.ToArray ();
			}
		} // END CLASS CompactMenuSet
		/// <summary>
		/// Over the OfflineFilter base; its factory override is CreateInstance rather than Clone,
		/// with the same parameterless result.
		/// </summary>
		public class ReadOnlyMenuSet< ItemType > : FileListView10.OfflineFilter< ItemType >{
			public ReadOnlyMenuSet() : base() {}
			public ReadOnlyMenuSet(bool flag1, bool flag2, bool flag4) : base( flag1,  flag2,  flag4) {	}
			public ReadOnlyMenuSet(bool flag1, bool flag2, bool flag3, bool flag4) : base( flag1,  flag2,  flag3,  flag4)  {}
			/// <summary>
			/// The new instance starts from default flags; a caller that needs the same flags must
			/// use one of the flag constructors instead.
			/// </summary>
			public override AppendResult CreateInstance() {
				return new ReadOnlyMenuSet< ItemType >();
			}
			/// <summary>
			/// Builds the same twenty possible rules as the sets above, in the same order, before
			/// the optional group marker.
			/// </summary>
			protected override void BuildItems() { 
				List<AppendResult> rules = new List<AppendResult> {new DefaultRule< ItemType >(false, false, false,false),new CommandItem< ItemType >(true, false, false,false),new ExtendedProfileRules< ItemType >(true, false, false,false),new AdvancedProfileRules< ItemType >(true, true, false,false)}; 
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new FileHashSortRule< ItemType >(false, false, false,true),new FileRules< ItemType >(false, false, false,true),new ArchiveRules< ItemType >(true, false, false,true),new FileSecuritySortRule< ItemType >(true, true, true,false),new FileLocationSortRule< ItemType >(true, false, false,false),new ExtendedShellLayout< ItemType >(true, true, false,true),new FileCompressionSortRule< ItemType >(false, false, true,false),new AccessColumn< ItemType >(false, false, true,false),new AboutMenuItem< ItemType >(false, false, false,false),new DetailShellLayout< ItemType >(true, true, true,false),new CompactDetailShellLayout< ItemType >(true, true, true,false),new AccountMenuItem< ItemType >(true, true, false,false),new FileRatingSortRule< ItemType >(true, true, false,false),new FileCommentSortRule< ItemType >(true, true, false,false),new CompactColumnSet< ItemType >(true, true, false,true)});}
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new ExitMenuItem< ItemType >(false, false, false)});}
				if(!this.DisableDefaultSort) {
					foreach (AppendResult entry in rules) {
						AppendResult item = entry;
						item.DisableDefaultSort = false;
					}
					if(ColumnSource!=null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							AppendResult item = column;
							if(item is GroupMarker) { rules.Add(item); break; }
						}
					}
				}
				// Up to 21 entries reach Items here as in FullMenuSet, since the list and the
				// marker step are the same.
				Items = rules.ToArray ();
			}
		} // END CLASS ReadOnlyMenuSet
		/// <summary>
		/// Over the ReparsePointFilter base, with CreateInstance and BuildItems overrides and the
		/// same rule list.
		/// </summary>
		public class ExtendedMenuSet< ItemType > : FileListView10.ReparsePointFilter< ItemType >{
			public ExtendedMenuSet() : base() {}
			public ExtendedMenuSet(bool flag1, bool flag2, bool flag4) : base( flag1,  flag2,  flag4) {	}
			public ExtendedMenuSet(bool flag1, bool flag2, bool flag3, bool flag4) : base( flag1,  flag2,  flag3,  flag4)  {}
			public override AppendResult CreateInstance() {
				return new ExtendedMenuSet< ItemType >();
			}
			/// <summary>
			/// The head entries are created first, so their order is fixed whatever the later
			/// checks decide.
			/// </summary>
			protected override void BuildItems() { 
				List<AppendResult> rules = new List<AppendResult> {new DefaultRule< ItemType >(false, false, false,false),new CommandItem< ItemType >(true, false, false,false),new ExtendedProfileRules< ItemType >(true, false, false,false),new AdvancedProfileRules< ItemType >(true, true, false,false)}; 
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new FileHashSortRule< ItemType >(false, false, false,true),new FileRules< ItemType >(false, false, false,true),new ArchiveRules< ItemType >(true, false, false,true),new FileSecuritySortRule< ItemType >(true, true, true,false),new FileLocationSortRule< ItemType >(true, false, false,false),new ExtendedShellLayout< ItemType >(true, true, false,true),new FileCompressionSortRule< ItemType >(false, false, true,false),new AccessColumn< ItemType >(false, false, true,false),new AboutMenuItem< ItemType >(false, false, false,false),new DetailShellLayout< ItemType >(true, true, true,false),new CompactDetailShellLayout< ItemType >(true, true, true,false),new AccountMenuItem< ItemType >(true, true, false,false),new FileRatingSortRule< ItemType >(true, true, false,false),new FileCommentSortRule< ItemType >(true, true, false,false),new CompactColumnSet< ItemType >(true, true, false,true)});}
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new ExitMenuItem< ItemType >(false, false, false)});}
				if(!this.DisableDefaultSort) {
					foreach (AppendResult entry in rules) {
						AppendResult item = entry;
						item.DisableDefaultSort = false;
					}
					if(ColumnSource!=null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							AppendResult item = column;
							// A GroupMarker is appended only inside the default-sort branch, so
							// sets that disable default sorting never receive one.
							if(item is GroupMarker) { rules.Add(item); break; }
						}
					}
				}
				// Assigning Items replaces the previous array rather than adding to it.
				Items = rules.ToArray ();
			}
		} // END CLASS ExtendedMenuSet
		/// <summary>
		/// Over the ColumnSortChain base; like FullMenuSet it overrides BuildColumns, and like
		/// ReadOnlyMenuSet it uses CreateInstance.
		/// </summary>
		public class RestrictedMenuSet< ItemType > : FileListView10.ColumnSortChain< ItemType >{
			public RestrictedMenuSet() : base() {}
			public RestrictedMenuSet(bool flag1, bool flag2, bool flag4) : base( flag1,  flag2,  flag4) {	}
			public RestrictedMenuSet(bool flag1, bool flag2, bool flag3, bool flag4) : base( flag1,  flag2,  flag3,  flag4)  {}
			public override AppendResult CreateInstance() {
				return new RestrictedMenuSet< ItemType >();
			}
			/// <summary>
			/// Same construction as the other sets; the base type and this override's name are all
			/// that differ.
			/// </summary>
			protected override void BuildColumns() { 
				List<AppendResult> rules = new List<AppendResult> {new DefaultRule< ItemType >(false, false, false,false),new CommandItem< ItemType >(true, false, false,false),new ExtendedProfileRules< ItemType >(true, false, false,false),new AdvancedProfileRules< ItemType >(true, true, false,false)}; 
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new FileHashSortRule< ItemType >(false, false, false,true),new FileRules< ItemType >(false, false, false,true),new ArchiveRules< ItemType >(true, false, false,true),new FileSecuritySortRule< ItemType >(true, true, true,false),new FileLocationSortRule< ItemType >(true, false, false,false),new ExtendedShellLayout< ItemType >(true, true, false,true),new FileCompressionSortRule< ItemType >(false, false, true,false),new AccessColumn< ItemType >(false, false, true,false),new AboutMenuItem< ItemType >(false, false, false,false),new DetailShellLayout< ItemType >(true, true, true,false),new CompactDetailShellLayout< ItemType >(true, true, true,false),new AccountMenuItem< ItemType >(true, true, false,false),new FileRatingSortRule< ItemType >(true, true, false,false),new FileCommentSortRule< ItemType >(true, true, false,false),new CompactColumnSet< ItemType >(true, true, false,true)});}
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new ExitMenuItem< ItemType >(false, false, false)});}
				if(!this.DisableDefaultSort) {
					foreach (AppendResult entry in rules) {
						AppendResult item = entry;
						item.DisableDefaultSort = false;
					}
					// The marker scan depends on ColumnSource at the time of the build; a null
					// source leaves the list at 20 or 5 entries.
					if(ColumnSource!=null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							AppendResult item = column;
							if(item is GroupMarker) { rules.Add(item); break; }
						}
					}
				}
				// Counts match FullMenuSet: 21 at most, 4 at least when not initialized and
				// default sorting is disabled.
				Items = rules.ToArray ();
			}
		} // END CLASS RestrictedMenuSet
		/// <summary>
		/// Over the SystemFlagColumn base, with CreateInstance and BuildColumns overrides and the
		/// shared rule list.
		/// </summary>
		public class AdminMenuSet< ItemType > : FileListView10.SystemFlagColumn< ItemType >{
			public AdminMenuSet() : base() {}
			public AdminMenuSet(bool flag1, bool flag2, bool flag4) : base( flag1,  flag2,  flag4) {	}
			public AdminMenuSet(bool flag1, bool flag2, bool flag3, bool flag4) : base( flag1,  flag2,  flag3,  flag4)  {}
			public override AppendResult CreateInstance() {
				return new AdminMenuSet< ItemType >();
			}
			/// <summary>
			/// The four-flag constructors below receive literal flags per entry; this set passes no
			/// flags of its own into them.
			/// </summary>
			protected override void BuildColumns() { 
				List<AppendResult> rules = new List<AppendResult> {new DefaultRule< ItemType >(false, false, false,false),new CommandItem< ItemType >(true, false, false,false),new ExtendedProfileRules< ItemType >(true, false, false,false),new AdvancedProfileRules< ItemType >(true, true, false,false)}; 
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new FileHashSortRule< ItemType >(false, false, false,true),new FileRules< ItemType >(false, false, false,true),new ArchiveRules< ItemType >(true, false, false,true),new FileSecuritySortRule< ItemType >(true, true, true,false),new FileLocationSortRule< ItemType >(true, false, false,false),new ExtendedShellLayout< ItemType >(true, true, false,true),new FileCompressionSortRule< ItemType >(false, false, true,false),new AccessColumn< ItemType >(false, false, true,false),new AboutMenuItem< ItemType >(false, false, false,false),new DetailShellLayout< ItemType >(true, true, true,false),new CompactDetailShellLayout< ItemType >(true, true, true,false),new AccountMenuItem< ItemType >(true, true, false,false),new FileRatingSortRule< ItemType >(true, true, false,false),new FileCommentSortRule< ItemType >(true, true, false,false),new CompactColumnSet< ItemType >(true, true, false,true)});}
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new ExitMenuItem< ItemType >(false, false, false)});}
				if(!this.DisableDefaultSort) {
					foreach (AppendResult entry in rules) {
						AppendResult item = entry;
						item.DisableDefaultSort = false;
					}
					if(ColumnSource!=null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							AppendResult item = column;
							// If the first GroupMarker found is the only column, it is still
							// appended and the loop ends at once.
							if(item is GroupMarker) { rules.Add(item); break; }
						}
					}
				}
				Items = rules.ToArray ();
			}
		} // END CLASS AdminMenuSet
		/// <summary>
		/// Over the TemporaryFlagColumn base, with the same factory and build pattern as
		/// AdminMenuSet.
		/// </summary>
		public class ReviewMenuSet< ItemType > : FileListView10.TemporaryFlagColumn< ItemType >{
			public ReviewMenuSet() : base() {}
			public ReviewMenuSet(bool flag1, bool flag2, bool flag4) : base( flag1,  flag2,  flag4) {	}
			public ReviewMenuSet(bool flag1, bool flag2, bool flag3, bool flag4) : base( flag1,  flag2,  flag3,  flag4)  {}
			public override AppendResult CreateInstance() {
				return new ReviewMenuSet< ItemType >();
			}
			/// <summary>
			/// The conditional block here also includes AccountMenuItem and FileRatingSortRule,
			/// which are themselves rule sets of this kind.
			/// </summary>
			protected override void BuildColumns() { 
				List<AppendResult> rules = new List<AppendResult> {new DefaultRule< ItemType >(false, false, false,false),new CommandItem< ItemType >(true, false, false,false),new ExtendedProfileRules< ItemType >(true, false, false,false),new AdvancedProfileRules< ItemType >(true, true, false,false)}; 
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new FileHashSortRule< ItemType >(false, false, false,true),new FileRules< ItemType >(false, false, false,true),new ArchiveRules< ItemType >(true, false, false,true),new FileSecuritySortRule< ItemType >(true, true, true,false),new FileLocationSortRule< ItemType >(true, false, false,false),new ExtendedShellLayout< ItemType >(true, true, false,true),new FileCompressionSortRule< ItemType >(false, false, true,false),new AccessColumn< ItemType >(false, false, true,false),new AboutMenuItem< ItemType >(false, false, false,false),new DetailShellLayout< ItemType >(true, true, true,false),new CompactDetailShellLayout< ItemType >(true, true, true,false),new AccountMenuItem< ItemType >(true, true, false,false),new FileRatingSortRule< ItemType >(true, true, false,false),new FileCommentSortRule< ItemType >(true, true, false,false),new CompactColumnSet< ItemType >(true, true, false,true)});}
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new ExitMenuItem< ItemType >(false, false, false)});}
				if(!this.DisableDefaultSort) {
					foreach (AppendResult entry in rules) {
						AppendResult item = entry;
						item.DisableDefaultSort = false;
					}
					if(ColumnSource!=null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							AppendResult item = column;
							if(item is GroupMarker) { rules.Add(item); break; }
						}
					}
				}
				// Items ends with the ExitMenuItem or the taken group marker, whichever was added
				// last.
				Items = rules.ToArray ();
			}
		} // END CLASS ReviewMenuSet
		/// <summary>
		/// Unlike the sets above, this type appears inside their lists, and its own list leaves out
		/// an AccountMenuItem entry.
		/// </summary>
		public class AccountMenuItem< ItemType > : FileListView10.DateSortRule< ItemType >{
			public AccountMenuItem() : base() {}
			public AccountMenuItem(bool flag1, bool flag2, bool flag4) : base( flag1,  flag2,  flag4) {	}
			public AccountMenuItem(bool flag1, bool flag2, bool flag3, bool flag4) : base( flag1,  flag2,  flag3,  flag4)  {}
			/// <summary>
			/// Returns a default AccountMenuItem; the flags the outer sets pass to AccountMenuItem
			/// are not carried into this result.
			/// </summary>
			public override AppendResult CreateInstance() {
				return new AccountMenuItem< ItemType >();
			}
			protected override void BuildColumns() { 
				List<AppendResult> rules = new List<AppendResult> {new DefaultRule< ItemType >(false, false, false,false),new CommandItem< ItemType >(true, false, false,false),new ExtendedProfileRules< ItemType >(true, false, false,false),new AdvancedProfileRules< ItemType >(true, true, false,false)}; 
				// Fourteen conditional entries here, because AccountMenuItem is absent;
				// FileRatingSortRule and FileCommentSortRule still follow CompactDetailShellLayout
				// directly.
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new FileHashSortRule< ItemType >(false, false, false,true),new FileRules< ItemType >(false, false, false,true),new ArchiveRules< ItemType >(true, false, false,true),new FileSecuritySortRule< ItemType >(true, true, true,false),new FileLocationSortRule< ItemType >(true, false, false,false),new ExtendedShellLayout< ItemType >(true, true, false,true),new FileCompressionSortRule< ItemType >(false, false, true,false),new AccessColumn< ItemType >(false, false, true,false),new AboutMenuItem< ItemType >(false, false, false,false),new DetailShellLayout< ItemType >(true, true, true,false),new CompactDetailShellLayout< ItemType >(true, true, true,false),new FileRatingSortRule< ItemType >(true, true, false,false),new FileCommentSortRule< ItemType >(true, true, false,false),new CompactColumnSet< ItemType >(true, true, false,true)});}
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new ExitMenuItem< ItemType >(false, false, false)});}
				if(!this.DisableDefaultSort) {
					foreach (AppendResult entry in rules) {
						AppendResult item = entry;
						item.DisableDefaultSort = false;
					}
					if(ColumnSource!=null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							AppendResult item = column;
							if(item is GroupMarker) { rules.Add(item); break; }
						}
					}
				}
				// Worked count: initialized, sorting allowed and one marker found gives 4 + 14 + 1
				// + 1 = 20 items, one fewer than the full sets.
				Items = rules.ToArray ();
			}
		} // END CLASS AccountMenuItem
		/// <summary>
		/// Over the CompressedFilter base; its factory override is CreateNew, and its list leaves
		/// out a FileRatingSortRule entry.
		/// </summary>
		public class FileRatingSortRule< ItemType > : FileListView10.CompressedFilter< ItemType >{
			public FileRatingSortRule() : base() {}
			public FileRatingSortRule(bool flag1, bool flag2, bool flag4) : base( flag1,  flag2,  flag4) {	}
			public FileRatingSortRule(bool flag1, bool flag2, bool flag3, bool flag4) : base( flag1,  flag2,  flag3,  flag4)  {}
			/// <summary>
			/// Parameterless construction, as in the other factories, so flags are not copied
			/// across.
			/// </summary>
			public override AppendResult CreateNew() {
				return new FileRatingSortRule< ItemType >();
			}
			protected override void BuildColumns() { 
				List<AppendResult> rules = new List<AppendResult> {new DefaultRule< ItemType >(false, false, false,false),new CommandItem< ItemType >(true, false, false,false),new ExtendedProfileRules< ItemType >(true, false, false,false),new AdvancedProfileRules< ItemType >(true, true, false,false)}; 
				// Fourteen entries as in AccountMenuItem, but here AccountMenuItem is kept and
				// FileRatingSortRule is the one left out.
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new FileHashSortRule< ItemType >(false, false, false,true),new FileRules< ItemType >(false, false, false,true),new ArchiveRules< ItemType >(true, false, false,true),new FileSecuritySortRule< ItemType >(true, true, true,false),new FileLocationSortRule< ItemType >(true, false, false,false),new ExtendedShellLayout< ItemType >(true, true, false,true),new FileCompressionSortRule< ItemType >(false, false, true,false),new AccessColumn< ItemType >(false, false, true,false),new AboutMenuItem< ItemType >(false, false, false,false),new DetailShellLayout< ItemType >(true, true, true,false),new CompactDetailShellLayout< ItemType >(true, true, true,false),new AccountMenuItem< ItemType >(true, true, false,false),new FileCommentSortRule< ItemType >(true, true, false,false),new CompactColumnSet< ItemType >(true, true, false,true)});}
				if(FileSystemSyncView.IsInitialized) {rules.AddRange(new AppendResult[]{new ExitMenuItem< ItemType >(false, false, false)});}
				if(!this.DisableDefaultSort) {
					foreach (AppendResult entry in rules) {
						AppendResult item = entry;
						item.DisableDefaultSort = false;
					}
					if(ColumnSource!=null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							AppendResult item = column;
							if(item is GroupMarker) { rules.Add(item); break; }
						}
					}
				}
				// At most 20 entries reach Items, the same count as AccountMenuItem, though the
				// two lists differ by which self-type is absent.
				Items = rules.ToArray ();
			}
		} // END CLASS FileRatingSortRule
		public partial class FileCommentSortRule< ItemType > : FileListView10.ChecksumSort< ItemType >{
			/// <summary>
			/// Over the ChecksumSort base; this declaration forwards the flag constructors and
			/// supplies CreateNew, and declares no build override.
			/// </summary>
			public FileCommentSortRule() : base() {}
			public FileCommentSortRule(bool flag1, bool flag2, bool flag4) : base( flag1,  flag2,  flag4) {	}
			public FileCommentSortRule(bool flag1, bool flag2, bool flag3, bool flag4) : base( flag1,  flag2,  flag3,  flag4)  {}
			/// <summary>
			/// Returns a default FileCommentSortRule, matching the factory pattern of
			/// FileRatingSortRule.
			/// </summary>
			public override AppendResult CreateNew() {
				return new FileCommentSortRule< ItemType >();
			}
		} // END CLASS FileCommentSortRule
	}
	#endregion
}
