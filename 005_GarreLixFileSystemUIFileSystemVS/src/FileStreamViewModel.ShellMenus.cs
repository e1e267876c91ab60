/*
 * Builds, for each of several generic step types nested in FileStreamViewModel, an ordered array
 * of AppendResult entries that is stored in Items. Each build override starts with the same four
 * entries. It adds a longer block of sibling step types and then a ColumnSortStep19 only when
 * FileSystemSyncView.IsInitialized is true. When the instance's DisableDefaultSort is false, it
 * clears DisableDefaultSort on every collected entry and appends the first GroupMarker found in
 * ColumnSource.Columns. The types differ in their FileListView10 base, the name of the build
 * override, and which sibling the middle block leaves out; each also overrides CreateInstance or
 * Clone to return a new instance from the parameterless constructor.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Media.TextFormatting;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Linq.Expressions;

	public partial class FileStreamViewModel : DependencyObject, IPagedDocument {

				public partial class ColumnSortStep06<ItemType> : FileListView10.FolderFilter<ItemType> {
					/// <summary>
					/// Forwards the four flags to the FolderFilter base in the same order and does
					/// nothing else.
					/// </summary>
					public ColumnSortStep06(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __pDeleted, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __pDeleted, __lazyLoadingEnabled) {
					}

					/// <summary>
					/// Returns a new ColumnSortStep06 built with no arguments, so the four flags
					/// given to this instance are not carried over to the new one.
					/// </summary>
					public override AppendResult CreateInstance(){
						return new ColumnSortStep06<ItemType>();
					}

					/// <summary>
					/// The list built here leaves out ColumnSortStep06 itself; compared with the
					/// 15-entry middle block in ExpandedShellMenu, only this type is missing.
					/// Example: with IsInitialized true, DisableDefaultSort false and a GroupMarker
					/// in ColumnSource.Columns, the result is 4 base entries + 14 + 1
					/// ColumnSortStep19 + 1 marker = 20 items. With IsInitialized false and
					/// ColumnSource null, the result is 4.
					/// </summary>
					protected override void BuildItems()
					{
						// These four entries are added whatever FileSystemSyncView.IsInitialized
						// says, so Items never holds fewer than four steps.
						List<AppendResult> __sqls=new List<AppendResult>(new AppendResult[] {
										 new DefaultColumnSet<ItemType>( false, false, false, false)
										,new ColumnSortStep01<ItemType>( true, false, false, false)
										,new ColumnSortStep02<ItemType>( true, false, false, false)
										,new ColumnSortStep03<ItemType>( true, true, false, false)
										});
						// The middle block is added only when the flag is true; otherwise the list
						// stays at the four base entries.
						if(FileSystemSyncView.IsInitialized){
							// Order in this array becomes the order in Items. For types declared
							// in this file, the flags follow the four-argument constructors, so
							// AlternateShellMenu here gets __pSysDelRecord, __pAddCompanyFilter
							// and __pDeleted true and __lazyLoadingEnabled false.
							List<AppendResult> __sqls2=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep04<ItemType>( false, false, false, true)
										,new ColumnSortStep05<ItemType>( false, false, false, true)
										,new AlternateShellMenu<ItemType>( true, true, true, false)
										,new ColumnSortStep08<ItemType>( true, false, false, false)
										,new AccessColumn<ItemType>( true, true, false, true)
										,new ColumnSortStep10<ItemType>( false, false, true, false)
										,new ColumnSortStep11<ItemType>( false, false, true, false)
										,new BasicShellMenu<ItemType>( false, false, false, false)
										,new ColumnSortStep13<ItemType>( true, true, true, false)
										,new ColumnSortStep14<ItemType>( true, true, true, false)
										,new ColumnSortStep15<ItemType>( true, true, false, false)
										,new ColumnSortStep16<ItemType>( true, true, false, false)
										,new ColumnSortStep17<ItemType>( true, true, false, false)
										,new ArchiveLayout<ItemType>( true, true, false, true)
										});
							// AddRange keeps the array order and places these 14 entries right
							// after the base four, at indexes 4 through 17.
							__sqls.AddRange(__sqls2);
						}
						// IsInitialized is read again here instead of reusing the result above.
						// ColumnSortStep19 goes in only if the flag is true at this point, and
						// when both checks pass it always follows the middle block.
						if(FileSystemSyncView.IsInitialized){
							// ColumnSortStep19 is the only entry built with three flag arguments
							// instead of four.
							List<AppendResult> __sqls3=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep19<ItemType>( false, false, false)
										});
							__sqls.AddRange(__sqls3);
						}
						// When this instance's DisableDefaultSort is true, the whole block is
						// skipped. The entries keep whatever DisableDefaultSort their construction
						// gave them, and no GroupMarker is appended.
						if(!DisableDefaultSort) {
							foreach(AppendResult o in __sqls){
								AppendResult s=o;
								// Setting false on every entry makes each step match this
								// instance, which has default sorting on.
								s.DisableDefaultSort=false;
							}
							// Scans the columns in order and appends only the first GroupMarker,
							// so it lands after every step. A null ColumnSource, or one with no
							// marker, adds nothing.
							if(ColumnSource!=null) foreach(AppendResult o in ColumnSource.Columns) {
								if(o is GroupMarker) {
									__sqls.Add(o);
									// The break keeps the list at one GroupMarker at most, even
									// when the columns hold several.
									break;
								}
							}
						}
						// Items gets a new array built from the list, replacing any earlier array.
						// Later changes to the local list do not reach Items.
						Items=__sqls.ToArray();
					}
				}

				/// <summary>
				/// A step type on the ExtensionSort base with parameterless, three-flag and
				/// four-flag constructors. Its build method matches ColumnSortStep06's in every
				/// step except the middle block.
				/// </summary>
				public class AlternateShellMenu<ItemType> : FileListView10.ExtensionSort<ItemType> {
					public AlternateShellMenu() {
					}

					/// <summary>
					/// The three-flag form calls the base with no __pDeleted argument.
					/// </summary>
					public AlternateShellMenu(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __lazyLoadingEnabled) {
					}

					public AlternateShellMenu(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __pDeleted, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __pDeleted, __lazyLoadingEnabled) {
					}

					/// <summary>
					/// The new instance comes from the parameterless constructor, so this
					/// instance's flags are not copied.
					/// </summary>
					public override AppendResult CreateInstance(){
						return new AlternateShellMenu<ItemType>();
					}

					/// <summary>
					/// The middle block leaves out AlternateShellMenu and includes ColumnSortStep06
					/// with the flags true, false, false, true. The counts match ColumnSortStep06:
					/// 19 steps when both IsInitialized checks pass, or 20 with a GroupMarker.
					/// </summary>
					protected override void BuildItems()
					{
						List<AppendResult> __sqls=new List<AppendResult>(new AppendResult[] {
										 new DefaultColumnSet<ItemType>( false, false, false, false)
										,new ColumnSortStep01<ItemType>( true, false, false, false)
										,new ColumnSortStep02<ItemType>( true, false, false, false)
										,new ColumnSortStep03<ItemType>( true, true, false, false)
										});
						if(FileSystemSyncView.IsInitialized){
							// Fourteen entries in a fixed order. Moving one changes its position
							// in Items and so its place in the sequence.
							List<AppendResult> __sqls2=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep04<ItemType>( false, false, false, true)
										,new ColumnSortStep05<ItemType>( false, false, false, true)
										,new ColumnSortStep06<ItemType>( true, false, false, true)
										,new ColumnSortStep08<ItemType>( true, false, false, false)
										,new AccessColumn<ItemType>( true, true, false, true)
										,new ColumnSortStep10<ItemType>( false, false, true, false)
										,new ColumnSortStep11<ItemType>( false, false, true, false)
										,new BasicShellMenu<ItemType>( false, false, false, false)
										,new ColumnSortStep13<ItemType>( true, true, true, false)
										,new ColumnSortStep14<ItemType>( true, true, true, false)
										,new ColumnSortStep15<ItemType>( true, true, false, false)
										,new ColumnSortStep16<ItemType>( true, true, false, false)
										,new ColumnSortStep17<ItemType>( true, true, false, false)
										,new ArchiveLayout<ItemType>( true, true, false, true)
										});
							__sqls.AddRange(__sqls2);
						}
						if(FileSystemSyncView.IsInitialized){
							List<AppendResult> __sqls3=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep19<ItemType>( false, false, false)
										});
							__sqls.AddRange(__sqls3);
						}
						// Skipped entirely when default sorting is disabled here, which also means
						// no GroupMarker is appended.
						if(!DisableDefaultSort) {
							foreach(AppendResult o in __sqls){
								AppendResult s=o;
								s.DisableDefaultSort=false;
							}
							// Only the first GroupMarker in ColumnSource.Columns is taken, and it
							// always goes last.
							if(ColumnSource!=null) foreach(AppendResult o in ColumnSource.Columns) {
								if(o is GroupMarker) {
									__sqls.Add(o);
									break;
								}
							}
						}
						// Any earlier Items array is replaced by this new one.
						Items=__sqls.ToArray();
					}
				}

				/// <summary>
				/// A step type on the SortChain base whose build override is named InitializeSteps.
				/// Unlike the other build methods here, its middle block lists all 15 sibling
				/// types, including both ColumnSortStep06 and AlternateShellMenu.
				/// </summary>
				public class ExpandedShellMenu<ItemType> : FileListView10.SortChain<ItemType> {
					public ExpandedShellMenu() {
					}

					public ExpandedShellMenu(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __lazyLoadingEnabled) {
					}

					public ExpandedShellMenu(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __pDeleted, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __pDeleted, __lazyLoadingEnabled) {
					}

					/// <summary>
					/// Uses the parameterless constructor, so the flags of this instance are
					/// dropped in the new one.
					/// </summary>
					public override AppendResult CreateInstance(){
						return new ExpandedShellMenu<ItemType>();
					}

					/// <summary>
					/// Example: with IsInitialized true, the list holds 4 + 15 + 1 = 20 steps. That
					/// becomes 21 when DisableDefaultSort is false and ColumnSource.Columns
					/// contains a GroupMarker. With IsInitialized false, it holds 4 or 5.
					/// </summary>
					protected override void InitializeSteps()
					{
						List<AppendResult> __sqls=new List<AppendResult>(new AppendResult[] {
										 new DefaultColumnSet<ItemType>( false, false, false, false)
										,new ColumnSortStep01<ItemType>( true, false, false, false)
										,new ColumnSortStep02<ItemType>( true, false, false, false)
										,new ColumnSortStep03<ItemType>( true, true, false, false)
										});
						if(FileSystemSyncView.IsInitialized){
							// This is the longest middle block in the file: 15 entries, at indexes
							// 4 through 18 once added.
							List<AppendResult> __sqls2=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep04<ItemType>( false, false, false, true)
										,new ColumnSortStep05<ItemType>( false, false, false, true)
										,new ColumnSortStep06<ItemType>( true, false, false, true)
										,new AlternateShellMenu<ItemType>( true, true, true, false)
										,new ColumnSortStep08<ItemType>( true, false, false, false)
										,new AccessColumn<ItemType>( true, true, false, true)
										,new ColumnSortStep10<ItemType>( false, false, true, false)
										,new ColumnSortStep11<ItemType>( false, false, true, false)
										,new BasicShellMenu<ItemType>( false, false, false, false)
										,new ColumnSortStep13<ItemType>( true, true, true, false)
										,new ColumnSortStep14<ItemType>( true, true, true, false)
										,new ColumnSortStep15<ItemType>( true, true, false, false)
										,new ColumnSortStep16<ItemType>( true, true, false, false)
										,new ColumnSortStep17<ItemType>( true, true, false, false)
										,new ArchiveLayout<ItemType>( true, true, false, true)
										});
							__sqls.AddRange(__sqls2);
						}
						// This second read of IsInitialized decides ColumnSortStep19 on its own,
						// independently of the check above.
						if(FileSystemSyncView.IsInitialized){
							List<AppendResult> __sqls3=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep19<ItemType>( false, false, false)
										});
							__sqls.AddRange(__sqls3);
						}
						// The same default-sort step as the other build methods: entries are
						// cleared and a GroupMarker may be appended.
						if(!DisableDefaultSort) {
							foreach(AppendResult o in __sqls){
								AppendResult s=o;
								s.DisableDefaultSort=false;
							}
							if(ColumnSource!=null) foreach(AppendResult o in ColumnSource.Columns) {
								if(o is GroupMarker) {
									__sqls.Add(o);
									break;
								}
							}
						}
						// Replaces Items with the assembled array.
						Items=__sqls.ToArray();
					}
				}

				/// <summary>
				/// A step type on the ArchiveFilter2 base. It overrides Clone rather than
				/// CreateInstance, and its InitializeSteps list leaves out ColumnSortStep08.
				/// </summary>
				public class ColumnSortStep08<ItemType> : FileListView10.ArchiveFilter2<ItemType> {
					public ColumnSortStep08() {
					}

					public ColumnSortStep08(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __lazyLoadingEnabled) {
					}

					public ColumnSortStep08(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __pDeleted, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __pDeleted, __lazyLoadingEnabled) {
					}

					/// <summary>
					/// Returns a fresh ColumnSortStep08 from the parameterless constructor, without
					/// this instance's flags.
					/// </summary>
					public override AppendResult Clone(){
						return new ColumnSortStep08<ItemType>();
					}

					/// <summary>
					/// The middle block has 14 entries: ColumnSortStep08 is missing, while
					/// ColumnSortStep06 and AlternateShellMenu are both present. When IsInitialized
					/// holds, AlternateShellMenu sits at index 7 and AccessColumn at index 8.
					/// </summary>
					protected override void InitializeSteps()
					{
						List<AppendResult> __sqls=new List<AppendResult>(new AppendResult[] {
										 new DefaultColumnSet<ItemType>( false, false, false, false)
										,new ColumnSortStep01<ItemType>( true, false, false, false)
										,new ColumnSortStep02<ItemType>( true, false, false, false)
										,new ColumnSortStep03<ItemType>( true, true, false, false)
										});
						// Without IsInitialized, only the base four and a possible GroupMarker
						// remain.
						if(FileSystemSyncView.IsInitialized){
							List<AppendResult> __sqls2=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep04<ItemType>( false, false, false, true)
										,new ColumnSortStep05<ItemType>( false, false, false, true)
										,new ColumnSortStep06<ItemType>( true, false, false, true)
										,new AlternateShellMenu<ItemType>( true, true, true, false)
										,new AccessColumn<ItemType>( true, true, false, true)
										,new ColumnSortStep10<ItemType>( false, false, true, false)
										,new ColumnSortStep11<ItemType>( false, false, true, false)
										,new BasicShellMenu<ItemType>( false, false, false, false)
										,new ColumnSortStep13<ItemType>( true, true, true, false)
										,new ColumnSortStep14<ItemType>( true, true, true, false)
										,new ColumnSortStep15<ItemType>( true, true, false, false)
										,new ColumnSortStep16<ItemType>( true, true, false, false)
										,new ColumnSortStep17<ItemType>( true, true, false, false)
										,new ArchiveLayout<ItemType>( true, true, false, true)
										});
							__sqls.AddRange(__sqls2);
						}
						if(FileSystemSyncView.IsInitialized){
							List<AppendResult> __sqls3=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep19<ItemType>( false, false, false)
										});
							__sqls.AddRange(__sqls3);
						}
						// When this instance disables default sorting, the nested steps keep their
						// own DisableDefaultSort values.
						if(!DisableDefaultSort) {
							foreach(AppendResult o in __sqls){
								AppendResult s=o;
								s.DisableDefaultSort=false;
							}
							if(ColumnSource!=null) foreach(AppendResult o in ColumnSource.Columns) {
								if(o is GroupMarker) {
									__sqls.Add(o);
									break;
								}
							}
						}
						// Replaces Items with a new array built from the list.
						Items=__sqls.ToArray();
					}
				}

				/// <summary>
				/// A step type on the CreateTimeSort base. Its InitializeSteps list leaves out
				/// AccessColumn and otherwise matches the 15-entry block.
				/// </summary>
				public class AccessColumn<ItemType> : FileListView10.CreateTimeSort<ItemType> {
					public AccessColumn() {
					}

					public AccessColumn(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __lazyLoadingEnabled) {
					}

					public AccessColumn(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __pDeleted, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __pDeleted, __lazyLoadingEnabled) {
					}

					/// <summary>
					/// Clone ignores the current flags and returns an instance from the
					/// parameterless constructor.
					/// </summary>
					public override AppendResult Clone(){
						return new AccessColumn<ItemType>();
					}

					/// <summary>
					/// Example: with IsInitialized true and DisableDefaultSort true, the result is
					/// 4 + 14 + 1 = 19 items. No GroupMarker is added, even when ColumnSource has
					/// one.
					/// </summary>
					protected override void InitializeSteps()
					{
						List<AppendResult> __sqls=new List<AppendResult>(new AppendResult[] {
										 new DefaultColumnSet<ItemType>( false, false, false, false)
										,new ColumnSortStep01<ItemType>( true, false, false, false)
										,new ColumnSortStep02<ItemType>( true, false, false, false)
										,new ColumnSortStep03<ItemType>( true, true, false, false)
										});
						if(FileSystemSyncView.IsInitialized){
							// ColumnSortStep08 sits at index 8 here, directly before
							// ColumnSortStep10, because AccessColumn is left out.
							List<AppendResult> __sqls2=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep04<ItemType>( false, false, false, true)
										,new ColumnSortStep05<ItemType>( false, false, false, true)
										,new ColumnSortStep06<ItemType>( true, false, false, true)
										,new AlternateShellMenu<ItemType>( true, true, true, false)
										,new ColumnSortStep08<ItemType>( true, false, false, false)
										,new ColumnSortStep10<ItemType>( false, false, true, false)
										,new ColumnSortStep11<ItemType>( false, false, true, false)
										,new BasicShellMenu<ItemType>( false, false, false, false)
										,new ColumnSortStep13<ItemType>( true, true, true, false)
										,new ColumnSortStep14<ItemType>( true, true, true, false)
										,new ColumnSortStep15<ItemType>( true, true, false, false)
										,new ColumnSortStep16<ItemType>( true, true, false, false)
										,new ColumnSortStep17<ItemType>( true, true, false, false)
										,new ArchiveLayout<ItemType>( true, true, false, true)
										});
							__sqls.AddRange(__sqls2);
						}
						if(FileSystemSyncView.IsInitialized){
							List<AppendResult> __sqls3=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep19<ItemType>( false, false, false)
										});
							__sqls.AddRange(__sqls3);
						}
						// This branch is the only place a GroupMarker can enter the list.
						if(!DisableDefaultSort) {
							foreach(AppendResult o in __sqls){
								AppendResult s=o;
								s.DisableDefaultSort=false;
							}
							if(ColumnSource!=null) foreach(AppendResult o in ColumnSource.Columns) {
								if(o is GroupMarker) {
									__sqls.Add(o);
									break;
								}
							}
						}
						// Items is set once, at the end, after all additions.
						Items=__sqls.ToArray();
					}
				}

				/// <summary>
				/// A step type on the IsDirectorySort base whose build override is named
				/// InitializeChain. Like ExpandedShellMenu, it lists all 15 sibling types in the
				/// middle block.
				/// </summary>
				public class WideShellMenu<ItemType> : FileListView10.IsDirectorySort<ItemType> {
					public WideShellMenu() {
					}

					public WideShellMenu(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __lazyLoadingEnabled) {
					}

					public WideShellMenu(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __pDeleted, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __pDeleted, __lazyLoadingEnabled) {
					}

					/// <summary>
					/// Returns a new WideShellMenu made with no arguments.
					/// </summary>
					public override AppendResult Clone(){
						return new WideShellMenu<ItemType>();
					}

					/// <summary>
					/// Example: with IsInitialized true, the list holds 20 steps before the
					/// GroupMarker check, the same as ExpandedShellMenu.
					/// </summary>
					protected override void InitializeChain()
					{
						List<AppendResult> __sqls=new List<AppendResult>(new AppendResult[] {
										 new DefaultColumnSet<ItemType>( false, false, false, false)
										,new ColumnSortStep01<ItemType>( true, false, false, false)
										,new ColumnSortStep02<ItemType>( true, false, false, false)
										,new ColumnSortStep03<ItemType>( true, true, false, false)
										});
						if(FileSystemSyncView.IsInitialized){
							// All 15 siblings appear here, so no type is left out of this block.
							List<AppendResult> __sqls2=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep04<ItemType>( false, false, false, true)
										,new ColumnSortStep05<ItemType>( false, false, false, true)
										,new ColumnSortStep06<ItemType>( true, false, false, true)
										,new AlternateShellMenu<ItemType>( true, true, true, false)
										,new ColumnSortStep08<ItemType>( true, false, false, false)
										,new AccessColumn<ItemType>( true, true, false, true)
										,new ColumnSortStep10<ItemType>( false, false, true, false)
										,new ColumnSortStep11<ItemType>( false, false, true, false)
										,new BasicShellMenu<ItemType>( false, false, false, false)
										,new ColumnSortStep13<ItemType>( true, true, true, false)
										,new ColumnSortStep14<ItemType>( true, true, true, false)
										,new ColumnSortStep15<ItemType>( true, true, false, false)
										,new ColumnSortStep16<ItemType>( true, true, false, false)
										,new ColumnSortStep17<ItemType>( true, true, false, false)
										,new ArchiveLayout<ItemType>( true, true, false, true)
										});
							__sqls.AddRange(__sqls2);
						}
						if(FileSystemSyncView.IsInitialized){
							List<AppendResult> __sqls3=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep19<ItemType>( false, false, false)
										});
							__sqls.AddRange(__sqls3);
						}
						// The default-sort handling is the same as in the other build methods.
						if(!DisableDefaultSort) {
							foreach(AppendResult o in __sqls){
								AppendResult s=o;
								s.DisableDefaultSort=false;
							}
							if(ColumnSource!=null) foreach(AppendResult o in ColumnSource.Columns) {
								if(o is GroupMarker) {
									__sqls.Add(o);
									break;
								}
							}
						}
						// Items receives the final array.
						Items=__sqls.ToArray();
					}
				}

				/// <summary>
				/// A step type on the FileExistsFilter base. Its InitializeChain list leaves out
				/// ColumnSortStep10.
				/// </summary>
				public class ColumnSortStep10<ItemType> : FileListView10.FileExistsFilter<ItemType> {
					public ColumnSortStep10() {
					}

					public ColumnSortStep10(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __lazyLoadingEnabled) {
					}

					public ColumnSortStep10(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __pDeleted, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __pDeleted, __lazyLoadingEnabled) {
					}

					/// <summary>
					/// Clone returns a fresh instance without this instance's flags.
					/// </summary>
					public override AppendResult Clone(){
						return new ColumnSortStep10<ItemType>();
					}

					/// <summary>
					/// The middle block has 14 entries: ColumnSortStep10 is missing, so
					/// AccessColumn at index 9 is followed directly by ColumnSortStep11 at index
					/// 10.
					/// </summary>
					protected override void InitializeChain()
					{
						List<AppendResult> __sqls=new List<AppendResult>(new AppendResult[] {
										 new DefaultColumnSet<ItemType>( false, false, false, false)
										,new ColumnSortStep01<ItemType>( true, false, false, false)
										,new ColumnSortStep02<ItemType>( true, false, false, false)
										,new ColumnSortStep03<ItemType>( true, true, false, false)
										});
						if(FileSystemSyncView.IsInitialized){
							List<AppendResult> __sqls2=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep04<ItemType>( false, false, false, true)
										,new ColumnSortStep05<ItemType>( false, false, false, true)
										,new ColumnSortStep06<ItemType>( true, false, false, true)
										,new AlternateShellMenu<ItemType>( true, true, true, false)
										,new ColumnSortStep08<ItemType>( true, false, false, false)
										,new AccessColumn<ItemType>( true, true, false, true)
										,new ColumnSortStep11<ItemType>( false, false, true, false)
										,new BasicShellMenu<ItemType>( false, false, false, false)
										,new ColumnSortStep13<ItemType>( true, true, true, false)
										,new ColumnSortStep14<ItemType>( true, true, true, false)
										,new ColumnSortStep15<ItemType>( true, true, false, false)
										,new ColumnSortStep16<ItemType>( true, true, false, false)
										,new ColumnSortStep17<ItemType>( true, true, false, false)
										,new ArchiveLayout<ItemType>( true, true, false, true)
										});
							__sqls.AddRange(__sqls2);
						}
						if(FileSystemSyncView.IsInitialized){
							List<AppendResult> __sqls3=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep19<ItemType>( false, false, false)
										});
							__sqls.AddRange(__sqls3);
						}
						// A GroupMarker is appended only when default sorting is on and
						// ColumnSource is non-null.
						if(!DisableDefaultSort) {
							foreach(AppendResult o in __sqls){
								AppendResult s=o;
								s.DisableDefaultSort=false;
							}
							if(ColumnSource!=null) foreach(AppendResult o in ColumnSource.Columns) {
								if(o is GroupMarker) {
									__sqls.Add(o);
									break;
								}
							}
						}
						// Replaces Items with the assembled array.
						Items=__sqls.ToArray();
					}
				}

				/// <summary>
				/// A step type on the CreatedSort base. Its InitializeChain list leaves out
				/// ColumnSortStep11.
				/// </summary>
				public class ColumnSortStep11<ItemType> : FileListView10.CreatedSort<ItemType> {
					public ColumnSortStep11() {
					}

					public ColumnSortStep11(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __lazyLoadingEnabled) {
					}

					public ColumnSortStep11(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __pDeleted, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __pDeleted, __lazyLoadingEnabled) {
					}

					/// <summary>
					/// Clone uses the parameterless constructor, so flags are not copied.
					/// </summary>
					public override AppendResult Clone(){
						return new ColumnSortStep11<ItemType>();
					}

					/// <summary>
					/// The middle block has 14 entries, with ColumnSortStep10 followed directly by
					/// BasicShellMenu. Example: with IsInitialized false and a GroupMarker present,
					/// Items holds 5 entries.
					/// </summary>
					protected override void InitializeChain()
					{
						List<AppendResult> __sqls=new List<AppendResult>(new AppendResult[] {
										 new DefaultColumnSet<ItemType>( false, false, false, false)
										,new ColumnSortStep01<ItemType>( true, false, false, false)
										,new ColumnSortStep02<ItemType>( true, false, false, false)
										,new ColumnSortStep03<ItemType>( true, true, false, false)
										});
						if(FileSystemSyncView.IsInitialized){
							List<AppendResult> __sqls2=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep04<ItemType>( false, false, false, true)
										,new ColumnSortStep05<ItemType>( false, false, false, true)
										,new ColumnSortStep06<ItemType>( true, false, false, true)
										,new AlternateShellMenu<ItemType>( true, true, true, false)
										,new ColumnSortStep08<ItemType>( true, false, false, false)
										,new AccessColumn<ItemType>( true, true, false, true)
										,new ColumnSortStep10<ItemType>( false, false, true, false)
										,new BasicShellMenu<ItemType>( false, false, false, false)
										,new ColumnSortStep13<ItemType>( true, true, true, false)
										,new ColumnSortStep14<ItemType>( true, true, true, false)
										,new ColumnSortStep15<ItemType>( true, true, false, false)
										,new ColumnSortStep16<ItemType>( true, true, false, false)
										,new ColumnSortStep17<ItemType>( true, true, false, false)
										,new ArchiveLayout<ItemType>( true, true, false, true)
										});
							__sqls.AddRange(__sqls2);
						}
						if(FileSystemSyncView.IsInitialized){
							List<AppendResult> __sqls3=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep19<ItemType>( false, false, false)
										});
							__sqls.AddRange(__sqls3);
						}
						// Skipped when DisableDefaultSort is true on this instance.
						if(!DisableDefaultSort) {
							foreach(AppendResult o in __sqls){
								AppendResult s=o;
								s.DisableDefaultSort=false;
							}
							if(ColumnSource!=null) foreach(AppendResult o in ColumnSource.Columns) {
								if(o is GroupMarker) {
									__sqls.Add(o);
									break;
								}
							}
						}
						// Items receives the final array.
						Items=__sqls.ToArray();
					}
				}

				/// <summary>
				/// A step type on the AccessedSort base whose build override is named BuildFilters.
				/// Its list leaves out BasicShellMenu.
				/// </summary>
				public class BasicShellMenu<ItemType> : FileListView10.AccessedSort<ItemType> {
					public BasicShellMenu() {
					}

					public BasicShellMenu(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __lazyLoadingEnabled) {
					}

					public BasicShellMenu(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __pDeleted, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __pDeleted, __lazyLoadingEnabled) {
					}

					/// <summary>
					/// Clone returns a new BasicShellMenu from the parameterless constructor.
					/// </summary>
					public override AppendResult Clone(){
						return new BasicShellMenu<ItemType>();
					}

					/// <summary>
					/// The middle block has 14 entries, with ColumnSortStep11 followed directly by
					/// ColumnSortStep13. The totals match the other 14-entry types: 19, or 20 with
					/// a GroupMarker.
					/// </summary>
					protected override void BuildFilters()
					{
						List<AppendResult> __sqls=new List<AppendResult>(new AppendResult[] {
										 new DefaultColumnSet<ItemType>( false, false, false, false)
										,new ColumnSortStep01<ItemType>( true, false, false, false)
										,new ColumnSortStep02<ItemType>( true, false, false, false)
										,new ColumnSortStep03<ItemType>( true, true, false, false)
										});
						if(FileSystemSyncView.IsInitialized){
							List<AppendResult> __sqls2=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep04<ItemType>( false, false, false, true)
										,new ColumnSortStep05<ItemType>( false, false, false, true)
										,new ColumnSortStep06<ItemType>( true, false, false, true)
										,new AlternateShellMenu<ItemType>( true, true, true, false)
										,new ColumnSortStep08<ItemType>( true, false, false, false)
										,new AccessColumn<ItemType>( true, true, false, true)
										,new ColumnSortStep10<ItemType>( false, false, true, false)
										,new ColumnSortStep11<ItemType>( false, false, true, false)
										,new ColumnSortStep13<ItemType>( true, true, true, false)
										,new ColumnSortStep14<ItemType>( true, true, true, false)
										,new ColumnSortStep15<ItemType>( true, true, false, false)
										,new ColumnSortStep16<ItemType>( true, true, false, false)
										,new ColumnSortStep17<ItemType>( true, true, false, false)
										,new ArchiveLayout<ItemType>( true, true, false, true)
										});
							__sqls.AddRange(__sqls2);
						}
						if(FileSystemSyncView.IsInitialized){
							List<AppendResult> __sqls3=new List<AppendResult>(new AppendResult[] {
										 new ColumnSortStep19<ItemType>( false, false, false)
										});
							__sqls.AddRange(__sqls3);
						}
						// The default-sort handling is the same as in the other build methods:
						// entries are cleared, then at most one GroupMarker is appended.
						if(!DisableDefaultSort) {
							foreach(AppendResult o in __sqls){
								AppendResult s=o;
								s.DisableDefaultSort=false;
							}
							if(ColumnSource!=null) foreach(AppendResult o in ColumnSource.Columns) {
								if(o is GroupMarker) {
									__sqls.Add(o);
									break;
								}
							}
						}
						// Replaces Items with the assembled array.
						Items=__sqls.ToArray();
					}
				}

				public partial class DefaultShellMenu<ItemType> : FileListView10.ArchiveFilter<ItemType> {
					/// <summary>
					/// Calls the ArchiveFilter base's parameterless constructor, which Clone relies
					/// on.
					/// </summary>
					public DefaultShellMenu() {
					}

					/// <summary>
					/// The three-flag form passes no __pDeleted argument to the base.
					/// </summary>
					public DefaultShellMenu(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __lazyLoadingEnabled) {
					}

					/// <summary>
					/// Forwards all four flags to the base in the same order.
					/// </summary>
					public DefaultShellMenu(Boolean __pSysDelRecord, Boolean __pAddCompanyFilter, Boolean __pDeleted, Boolean __lazyLoadingEnabled) :
						base(__pSysDelRecord, __pAddCompanyFilter, __pDeleted, __lazyLoadingEnabled) {
					}

					/// <summary>
					/// Returns a new DefaultShellMenu made with no arguments, so this instance's
					/// flags are not carried over.
					/// </summary>
					public override AppendResult Clone(){
						return new DefaultShellMenu<ItemType>();
					}
				}
    }
}
