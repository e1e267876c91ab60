/*
 * Builds, for a family of generic rule classes nested in AudioStreamViewModel, the ordered list of
 * AppendResult children that each one stores in Items. Every builder follows the same path: a
 * fixed leading group of rules, then more groups that are appended only while
 * FileSystemSyncView.IsInitialized reads true, then an optional pass. That pass runs unless the
 * owner's DisableDefaultSort is set; it clears DisableDefaultSort on every child and appends the
 * first GroupMarker found in ColumnSource.Columns. The lists name one another's classes, but no
 * list names the class that builds it. Each Clone-style override returns a fresh instance made
 * with the parameterless constructor.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	
	public partial class AudioStreamViewModel : System.Windows.DependencyObject, IPagedDocument {
		
		public partial class CommandItem<ItemType> : FileListView9.FileIdEqualityFilter<ItemType> {
			
			/// <summary>
			/// Fills Items for CommandItem. With IsInitialized true the list holds 10 + 2 + 15 + 1
			/// = 28 rules, or 29 if a GroupMarker is appended; with it false only the first 10
			/// remain, or 11 with a marker. Each call constructs new child objects, so a second
			/// call replaces Items with a different set of instances rather than reusing the old
			/// ones.
			/// </summary>
			protected override void InitializeChildren() {
				// Working buffer only: Items receives an array copy at the end, so nothing done to
				// this list afterwards reaches Items.
				System.Collections.Generic.List<AppendResult> _UIBindingList;
				// Holds the current element in both loops below; it is reassigned on every pass
				// and carries no meaning once the method returns.
				AppendResult _row;

				// Leading group, added whatever IsInitialized reads, so DefaultRule is always
				// element 0 and the list is never empty. Order here is the order in Items. The
				// four booleans go positionally to each child's base constructor, where their
				// meaning is set.
				_UIBindingList = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
					new AudioStreamViewModel.FileDateSortGroup<ItemType>(true, false, false, true),
					new AudioStreamViewModel.EditMenuItem<ItemType>(true, false, false, true),
					new AudioStreamViewModel.FileTypeSortGroup<ItemType>(true, false, false, true),
					new AudioStreamViewModel.FileNameSortGroup<ItemType>(true, false, false, true),
					new AudioStreamViewModel.CompressedRule<ItemType>(true, true, false, true),
					new AudioStreamViewModel.EncryptedRule<ItemType>(true, true, false, false),
					new AudioStreamViewModel.ExecutableRule<ItemType>(true, false, false, false),
					new AudioStreamViewModel.FileAccessedSortRule<ItemType>(true, true, false, false),
					new AudioStreamViewModel.FileOwnerSortRule<ItemType>(true, false, false, true),
				});

				// IsInitialized is read anew at each of the three checks rather than once, so each
				// group depends on the value at the moment it is read.
				if (FileSystemSyncView.IsInitialized) {

					// Puts the two profile rule classes at positions 10 and 11, straight after the
					// leading ten.
					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
						new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
					});
				}

				if (FileSystemSyncView.IsInitialized) {

					// Fifteen rules that take positions 12 to 26 when every group is added;
					// FileHashSortRule, FileRules, FileCompressionSortRule, AccessColumn and
					// AboutMenuItem get false as their first flag, the rest true.
					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.FileHashSortRule<ItemType>(false, false, false, true),
						new AudioStreamViewModel.FileRules<ItemType>(false, false, false, true),
						new AudioStreamViewModel.ArchiveRules<ItemType>(true, false, false, true),
						new AudioStreamViewModel.FileSecuritySortRule<ItemType>(true, true, true, false),
						new AudioStreamViewModel.FileLocationSortRule<ItemType>(true, false, false, false),
						new AudioStreamViewModel.ExtendedShellLayout<ItemType>(true, true, false, true),
						new AudioStreamViewModel.FileCompressionSortRule<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AccessColumn<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AboutMenuItem<ItemType>(false, false, false, false),
						new AudioStreamViewModel.DetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.AccountMenuItem<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileRatingSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileCommentSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.CompactColumnSet<ItemType>(true, true, false, true),
					});
				}

				if (FileSystemSyncView.IsInitialized) {

					// ExitMenuItem is the only child built with the three-flag constructor; when
					// present it is the last rule built from constructors, position 27 here.
					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false),
					});
				}

				// The pass runs only when this owner's DisableDefaultSort is false. When it is
				// true, children keep whatever their constructors left and no GroupMarker is
				// appended.
				if (!DisableDefaultSort) {
					foreach (AppendResult _row2 in _UIBindingList) {
						_row = _row2;
						// Sets the flag to false on every child built above, so an owner with
						// default sorting enabled hands the same state to all of its children.
						_row.DisableDefaultSort = false;
					}

					// A null ColumnSource skips the search and adds no marker. Otherwise Columns
					// is scanned in order and only the first GroupMarker is taken; the break ends
					// the scan. Example: Columns of [A, M1, B, M2], with M1 and M2 as markers,
					// appends M1 alone, after ExitMenuItem.
					if (ColumnSource != null) foreach (AppendResult row2 in ColumnSource.Columns) {
						_row = row2;
						if (_row is GroupMarker)
						{
							// The marker appended is the same object held in Columns, not a new
							// instance like the other children.
							_UIBindingList.Add(_row);
							break;
						}
					}
				}

				// Publishes the finished order; the array is a copy, so Items and the local list
				// are separate from here on.
				Items = _UIBindingList.ToArray();
			}
		}
		
		/// <summary>
		/// Rule group derived from FileListView9.FileIdOrderFilter whose children match
		/// CommandItem's list, except that CommandItem takes the slot that ExtendedProfileRules
		/// holds there.
		/// </summary>
		public class ExtendedProfileRules<ItemType> : FileListView9.FileIdOrderFilter<ItemType> {
			
			/// <summary>
			/// Used by CreateCopy; it passes no flags, so the base keeps its own initial values.
			/// </summary>
			public ExtendedProfileRules() {
			}
			
			/// <summary>
			/// Forwards option1, option2 and option4 to the base's three-flag constructor; no
			/// option3 is passed on this path.
			/// </summary>
			public ExtendedProfileRules(bool option1, bool option2, bool option4) : 
					base(option1, option2, option4) {
			}
			
			/// <summary>
			/// Forwards all four flags in order to the matching base constructor.
			/// </summary>
			public ExtendedProfileRules(bool option1, bool option2, bool option3, bool option4) : 
					base(option1, option2, option3, option4) {
			}
			
			/// <summary>
			/// The copy is made with the parameterless constructor, so it does not receive the flag
			/// values this instance was built with.
			/// </summary>
			public override AppendResult CreateCopy() {
				return new AudioStreamViewModel.ExtendedProfileRules<ItemType>();
			}
			
			/// <summary>
			/// Same three stages as CommandItem's builder. With IsInitialized true the counts are
			/// again 10 + 2 + 15 + 1 = 28, plus one possible GroupMarker.
			/// </summary>
			protected override void InitializeChildren() {
				System.Collections.Generic.List<AppendResult> _UIBindingList;
				AppendResult _row;

				_UIBindingList = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
					new AudioStreamViewModel.FileDateSortGroup<ItemType>(true, false, false, true),
					new AudioStreamViewModel.EditMenuItem<ItemType>(true, false, false, true),
					new AudioStreamViewModel.FileTypeSortGroup<ItemType>(true, false, false, true),
					new AudioStreamViewModel.FileNameSortGroup<ItemType>(true, false, false, true),
					new AudioStreamViewModel.CompressedRule<ItemType>(true, true, false, true),
					new AudioStreamViewModel.EncryptedRule<ItemType>(true, true, false, false),
					new AudioStreamViewModel.ExecutableRule<ItemType>(true, false, false, false),
					new AudioStreamViewModel.FileAccessedSortRule<ItemType>(true, true, false, false),
					new AudioStreamViewModel.FileOwnerSortRule<ItemType>(true, false, false, true),
				});

				if (FileSystemSyncView.IsInitialized) {

					// CommandItem fills position 10 here, followed by AdvancedProfileRules at 11.
					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
						new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
					});
				}

				if (FileSystemSyncView.IsInitialized) {

					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.FileHashSortRule<ItemType>(false, false, false, true),
						new AudioStreamViewModel.FileRules<ItemType>(false, false, false, true),
						new AudioStreamViewModel.ArchiveRules<ItemType>(true, false, false, true),
						new AudioStreamViewModel.FileSecuritySortRule<ItemType>(true, true, true, false),
						new AudioStreamViewModel.FileLocationSortRule<ItemType>(true, false, false, false),
						new AudioStreamViewModel.ExtendedShellLayout<ItemType>(true, true, false, true),
						new AudioStreamViewModel.FileCompressionSortRule<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AccessColumn<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AboutMenuItem<ItemType>(false, false, false, false),
						new AudioStreamViewModel.DetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.AccountMenuItem<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileRatingSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileCommentSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.CompactColumnSet<ItemType>(true, true, false, true),
					});
				}

				if (FileSystemSyncView.IsInitialized) {

					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false),
					});
				}

				// Normalising pass and marker search, applied only while this owner's
				// DisableDefaultSort is false.
				if (!DisableDefaultSort) {
					foreach (AppendResult _row2 in _UIBindingList) {
						_row = _row2;
						_row.DisableDefaultSort = false;
					}

					// Takes at most one GroupMarker from Columns, the first in order, and appends
					// it last.
					if (ColumnSource != null) foreach (AppendResult row2 in ColumnSource.Columns) {
						_row = row2;
						if (_row is GroupMarker)
						{
							_UIBindingList.Add(_row);
							break;
						}
					}
				}

				// Items ends with the marker when one was found, otherwise with ExitMenuItem or,
				// if IsInitialized was false, with FileOwnerSortRule.
				Items = _UIBindingList.ToArray();
			}
		}
		
		/// <summary>
		/// Rule group derived from FileListView9.FileIdGroupFilter; its second group holds
		/// CommandItem and ExtendedProfileRules, the two profile-level classes other than itself.
		/// </summary>
		public class AdvancedProfileRules<ItemType> : FileListView9.FileIdGroupFilter<ItemType> {
			
			public AdvancedProfileRules() {
			}
			
			/// <summary>
			/// Three-flag path: option1, option2 and option4 reach the base, with no option3.
			/// </summary>
			public AdvancedProfileRules(bool option1, bool option2, bool option4) : 
					base(option1, option2, option4) {
			}
			
			public AdvancedProfileRules(bool option1, bool option2, bool option3, bool option4) : 
					base(option1, option2, option3, option4) {
			}
			
			/// <summary>
			/// Returns an unconfigured instance from the parameterless constructor, not one built
			/// with this object's flags.
			/// </summary>
			public override AppendResult CreateCopy() {
				return new AudioStreamViewModel.AdvancedProfileRules<ItemType>();
			}
			
			/// <summary>
			/// Builds 28 children when IsInitialized is true throughout, 10 when it is false, plus
			/// one GroupMarker in either case if the pass runs and Columns holds one.
			/// </summary>
			protected override void InitializeChildren() {
				System.Collections.Generic.List<AppendResult> _UIBindingList;
				AppendResult _row;

				_UIBindingList = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
					new AudioStreamViewModel.FileDateSortGroup<ItemType>(true, false, false, true),
					new AudioStreamViewModel.EditMenuItem<ItemType>(true, false, false, true),
					new AudioStreamViewModel.FileTypeSortGroup<ItemType>(true, false, false, true),
					new AudioStreamViewModel.FileNameSortGroup<ItemType>(true, false, false, true),
					new AudioStreamViewModel.CompressedRule<ItemType>(true, true, false, true),
					new AudioStreamViewModel.EncryptedRule<ItemType>(true, true, false, false),
					new AudioStreamViewModel.ExecutableRule<ItemType>(true, false, false, false),
					new AudioStreamViewModel.FileAccessedSortRule<ItemType>(true, true, false, false),
					new AudioStreamViewModel.FileOwnerSortRule<ItemType>(true, false, false, true),
				});

				if (FileSystemSyncView.IsInitialized) {

					// Both classes here are built with flags true, false, false, false, so they
					// match the first four flags of ExtendedProfileRules in the other lists.
					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
						new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
					});
				}

				if (FileSystemSyncView.IsInitialized) {

					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.FileHashSortRule<ItemType>(false, false, false, true),
						new AudioStreamViewModel.FileRules<ItemType>(false, false, false, true),
						new AudioStreamViewModel.ArchiveRules<ItemType>(true, false, false, true),
						new AudioStreamViewModel.FileSecuritySortRule<ItemType>(true, true, true, false),
						new AudioStreamViewModel.FileLocationSortRule<ItemType>(true, false, false, false),
						new AudioStreamViewModel.ExtendedShellLayout<ItemType>(true, true, false, true),
						new AudioStreamViewModel.FileCompressionSortRule<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AccessColumn<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AboutMenuItem<ItemType>(false, false, false, false),
						new AudioStreamViewModel.DetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.AccountMenuItem<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileRatingSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileCommentSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.CompactColumnSet<ItemType>(true, true, false, true),
					});
				}

				if (FileSystemSyncView.IsInitialized) {

					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false),
					});
				}

				// Skipped entirely when DisableDefaultSort is true, leaving the constructor-set
				// flags and no marker.
				if (!DisableDefaultSort) {
					foreach (AppendResult _row2 in _UIBindingList) {
						_row = _row2;
						_row.DisableDefaultSort = false;
					}

					if (ColumnSource != null) foreach (AppendResult row2 in ColumnSource.Columns) {
						_row = row2;
						if (_row is GroupMarker)
						{
							_UIBindingList.Add(_row);
							break;
						}
					}
				}

				// Stores the built order; later edits to Columns do not change this array.
				Items = _UIBindingList.ToArray();
			}
		}
		
		/// <summary>
		/// Sort rule derived from FileListView10.DateSort. Its builder, BuildFolderRules, starts
		/// from a shorter leading group of four that already includes the three profile rule
		/// classes.
		/// </summary>
		public class FileHashSortRule<ItemType> : FileListView10.DateSort<ItemType> {
			
			public FileHashSortRule() {
			}
			
			/// <summary>
			/// Passes option1, option2 and option4 to the base; option3 has no parameter here.
			/// </summary>
			public FileHashSortRule(bool option1, bool option2, bool option4) : 
					base(option1, option2, option4) {
			}
			
			public FileHashSortRule(bool option1, bool option2, bool option3, bool option4) : 
					base(option1, option2, option3, option4) {
			}
			
			/// <summary>
			/// CreateEmpty returns a new instance from the parameterless constructor, so no flags
			/// are carried over.
			/// </summary>
			public override AppendResult CreateEmpty() {
				return new AudioStreamViewModel.FileHashSortRule<ItemType>();
			}
			
			/// <summary>
			/// With IsInitialized true the list holds 4 + 14 + 1 = 19 rules, since the fifteen-rule
			/// group loses FileHashSortRule itself; with it false only the four leading rules
			/// remain. A GroupMarker may add one more.
			/// </summary>
			protected override void BuildFolderRules() {
				System.Collections.Generic.List<AppendResult> _UIBindingList;
				AppendResult _row;

				// The four leading rules are always present: DefaultRule at 0, then CommandItem,
				// ExtendedProfileRules and AdvancedProfileRules.
				_UIBindingList = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
					new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
					new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
					new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
				});

				if (FileSystemSyncView.IsInitialized) {

					// FileRules starts this group because FileHashSortRule, which leads it in the
					// other lists, is left out here.
					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.FileRules<ItemType>(false, false, false, true),
						new AudioStreamViewModel.ArchiveRules<ItemType>(true, false, false, true),
						new AudioStreamViewModel.FileSecuritySortRule<ItemType>(true, true, true, false),
						new AudioStreamViewModel.FileLocationSortRule<ItemType>(true, false, false, false),
						new AudioStreamViewModel.ExtendedShellLayout<ItemType>(true, true, false, true),
						new AudioStreamViewModel.FileCompressionSortRule<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AccessColumn<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AboutMenuItem<ItemType>(false, false, false, false),
						new AudioStreamViewModel.DetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.AccountMenuItem<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileRatingSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileCommentSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.CompactColumnSet<ItemType>(true, true, false, true),
					});
				}

				// Separate read of IsInitialized; when true, ExitMenuItem goes at position 18.
				if (FileSystemSyncView.IsInitialized) {

					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false),
					});
				}

				// Children only get DisableDefaultSort cleared when this rule's own flag is false.
				if (!DisableDefaultSort) {
					foreach (AppendResult _row2 in _UIBindingList) {
						_row = _row2;
						_row.DisableDefaultSort = false;
					}

					// Without a ColumnSource no marker is appended. With one, the scan stops at
					// the first GroupMarker.
					if (ColumnSource != null) foreach (AppendResult row2 in ColumnSource.Columns) {
						_row = row2;
						if (_row is GroupMarker)
						{
							_UIBindingList.Add(_row);
							break;
						}
					}
				}

				// Items is the array form of the list, in build order.
				Items = _UIBindingList.ToArray();
			}
		}
		
		/// <summary>
		/// Filter derived from FileListView10.HiddenFilter whose children are built in
		/// BuildFileRules and cloned through CloneFileRules.
		/// </summary>
		public class FileRules<ItemType> : FileListView10.HiddenFilter<ItemType> {
			
			public FileRules() {
			}
			
			/// <summary>
			/// Three-flag constructor; option3 is not forwarded.
			/// </summary>
			public FileRules(bool option1, bool option2, bool option4) : 
					base(option1, option2, option4) {
			}
			
			public FileRules(bool option1, bool option2, bool option3, bool option4) : 
					base(option1, option2, option3, option4) {
			}
			
			/// <summary>
			/// The clone comes from the parameterless constructor and does not carry this
			/// instance's flags.
			/// </summary>
			public override AppendResult CloneFileRules() {
				return new AudioStreamViewModel.FileRules<ItemType>();
			}
			
			/// <summary>
			/// Counts match FileHashSortRule's builder: 4 leading rules, 14 in the middle group and
			/// ExitMenuItem, 19 in all when IsInitialized is true, plus one possible marker.
			/// </summary>
			protected override void BuildFileRules() {
				System.Collections.Generic.List<AppendResult> _UIBindingList;
				AppendResult _row;

				_UIBindingList = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
					new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
					new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
					new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
				});

				if (FileSystemSyncView.IsInitialized) {

					// FileHashSortRule leads this group, and FileRules is absent because it is the
					// class doing the building.
					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.FileHashSortRule<ItemType>(false, false, false, true),
						new AudioStreamViewModel.ArchiveRules<ItemType>(true, false, false, true),
						new AudioStreamViewModel.FileSecuritySortRule<ItemType>(true, true, true, false),
						new AudioStreamViewModel.FileLocationSortRule<ItemType>(true, false, false, false),
						new AudioStreamViewModel.ExtendedShellLayout<ItemType>(true, true, false, true),
						new AudioStreamViewModel.FileCompressionSortRule<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AccessColumn<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AboutMenuItem<ItemType>(false, false, false, false),
						new AudioStreamViewModel.DetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.AccountMenuItem<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileRatingSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileCommentSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.CompactColumnSet<ItemType>(true, true, false, true),
					});
				}

				if (FileSystemSyncView.IsInitialized) {

					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false),
					});
				}

				// When DisableDefaultSort is true the children keep their constructor values and
				// no marker is added.
				if (!DisableDefaultSort) {
					foreach (AppendResult _row2 in _UIBindingList) {
						_row = _row2;
						_row.DisableDefaultSort = false;
					}

					// The first GroupMarker in Columns is appended as the same object, then the
					// scan stops.
					if (ColumnSource != null) foreach (AppendResult row2 in ColumnSource.Columns) {
						_row = row2;
						if (_row is GroupMarker)
						{
							_UIBindingList.Add(_row);
							break;
						}
					}
				}

				// Replaces Items with a fresh array on every call.
				Items = _UIBindingList.ToArray();
			}
		}
		
		/// <summary>
		/// Filter derived from FileListView10.FolderFilter that builds its children in
		/// BuildArchiveRules.
		/// </summary>
		public class ArchiveRules<ItemType> : FileListView10.FolderFilter<ItemType> {
			
			public ArchiveRules() {
			}
			
			/// <summary>
			/// Forwards option1, option2 and option4; option3 is not taken.
			/// </summary>
			public ArchiveRules(bool option1, bool option2, bool option4) : 
					base(option1, option2, option4) {
			}
			
			public ArchiveRules(bool option1, bool option2, bool option3, bool option4) : 
					base(option1, option2, option3, option4) {
			}
			
			/// <summary>
			/// Returns a new ArchiveRules made with no flags, independent of this instance's
			/// settings.
			/// </summary>
			public override AppendResult CloneArchiveRules() {
				return new AudioStreamViewModel.ArchiveRules<ItemType>();
			}
			
			/// <summary>
			/// Yields 19 rules when IsInitialized is true, 4 when it is false, each plus an
			/// optional GroupMarker.
			/// </summary>
			protected override void BuildArchiveRules() {
				System.Collections.Generic.List<AppendResult> _UIBindingList;
				AppendResult _row;

				_UIBindingList = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
					new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
					new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
					new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
				});

				if (FileSystemSyncView.IsInitialized) {

					// Same as the fifteen-rule group elsewhere minus ArchiveRules, so FileRules is
					// followed directly by FileSecuritySortRule.
					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.FileHashSortRule<ItemType>(false, false, false, true),
						new AudioStreamViewModel.FileRules<ItemType>(false, false, false, true),
						new AudioStreamViewModel.FileSecuritySortRule<ItemType>(true, true, true, false),
						new AudioStreamViewModel.FileLocationSortRule<ItemType>(true, false, false, false),
						new AudioStreamViewModel.ExtendedShellLayout<ItemType>(true, true, false, true),
						new AudioStreamViewModel.FileCompressionSortRule<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AccessColumn<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AboutMenuItem<ItemType>(false, false, false, false),
						new AudioStreamViewModel.DetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.AccountMenuItem<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileRatingSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileCommentSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.CompactColumnSet<ItemType>(true, true, false, true),
					});
				}

				if (FileSystemSyncView.IsInitialized) {

					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false),
					});
				}

				// Only an owner with DisableDefaultSort false normalises its children and looks
				// for a marker.
				if (!DisableDefaultSort) {
					foreach (AppendResult _row2 in _UIBindingList) {
						_row = _row2;
						_row.DisableDefaultSort = false;
					}

					if (ColumnSource != null) foreach (AppendResult row2 in ColumnSource.Columns) {
						_row = row2;
						if (_row is GroupMarker)
						{
							_UIBindingList.Add(_row);
							break;
						}
					}
				}

				// The resulting array always starts with DefaultRule.
				Items = _UIBindingList.ToArray();
			}
		}
		
		/// <summary>
		/// Sort rule derived from FileListView10.ExtensionSort that builds its children in
		/// BuildSecureFolderRules and clones through CloneSecureFolderRules.
		/// </summary>
		public class FileSecuritySortRule<ItemType> : FileListView10.ExtensionSort<ItemType> {
			
			public FileSecuritySortRule() {
			}
			
			/// <summary>
			/// option1, option2 and option4 go to the base; there is no option3 parameter.
			/// </summary>
			public FileSecuritySortRule(bool option1, bool option2, bool option4) : 
					base(option1, option2, option4) {
			}
			
			public FileSecuritySortRule(bool option1, bool option2, bool option3, bool option4) : 
					base(option1, option2, option3, option4) {
			}
			
			/// <summary>
			/// The clone is built with the parameterless constructor, so this instance's flags are
			/// not copied.
			/// </summary>
			public override AppendResult CloneSecureFolderRules() {
				return new AudioStreamViewModel.FileSecuritySortRule<ItemType>();
			}
			
			/// <summary>
			/// 4 + 14 + 1 = 19 children when IsInitialized is true; the middle group lacks
			/// FileSecuritySortRule, so ArchiveRules is followed by FileLocationSortRule.
			/// </summary>
			protected override void BuildSecureFolderRules() {
				System.Collections.Generic.List<AppendResult> _UIBindingList;
				AppendResult _row;

				_UIBindingList = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
					new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
					new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
					new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
				});

				if (FileSystemSyncView.IsInitialized) {

					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.FileHashSortRule<ItemType>(false, false, false, true),
						new AudioStreamViewModel.FileRules<ItemType>(false, false, false, true),
						new AudioStreamViewModel.ArchiveRules<ItemType>(true, false, false, true),
						new AudioStreamViewModel.FileLocationSortRule<ItemType>(true, false, false, false),
						new AudioStreamViewModel.ExtendedShellLayout<ItemType>(true, true, false, true),
						new AudioStreamViewModel.FileCompressionSortRule<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AccessColumn<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AboutMenuItem<ItemType>(false, false, false, false),
						new AudioStreamViewModel.DetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.AccountMenuItem<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileRatingSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileCommentSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.CompactColumnSet<ItemType>(true, true, false, true),
					});
				}

				if (FileSystemSyncView.IsInitialized) {

					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false),
					});
				}

				// Clears DisableDefaultSort on all children and appends one GroupMarker, but only
				// while this owner's flag is false.
				if (!DisableDefaultSort) {
					foreach (AppendResult _row2 in _UIBindingList) {
						_row = _row2;
						_row.DisableDefaultSort = false;
					}

					if (ColumnSource != null) foreach (AppendResult row2 in ColumnSource.Columns) {
						_row = row2;
						if (_row is GroupMarker)
						{
							_UIBindingList.Add(_row);
							break;
						}
					}
				}

				// Stores the finished list as an array.
				Items = _UIBindingList.ToArray();
			}
		}
		
		/// <summary>
		/// Rule chain derived from FileListView10.SortChain. Since no list names NetworkRules, its
		/// own list keeps the full fifteen-rule middle group.
		/// </summary>
		public class NetworkRules<ItemType> : FileListView10.SortChain<ItemType> {
			
			public NetworkRules() {
			}
			
			/// <summary>
			/// Three-flag form; option3 is not forwarded.
			/// </summary>
			public NetworkRules(bool option1, bool option2, bool option4) : 
					base(option1, option2, option4) {
			}
			
			public NetworkRules(bool option1, bool option2, bool option3, bool option4) : 
					base(option1, option2, option3, option4) {
			}
			
			/// <summary>
			/// Returns a new NetworkRules from the parameterless constructor, without this
			/// instance's flags.
			/// </summary>
			public override AppendResult CloneNetworkRules() {
				return new AudioStreamViewModel.NetworkRules<ItemType>();
			}
			
			/// <summary>
			/// The largest of the four-rule builders: 4 + 15 + 1 = 20 children when IsInitialized
			/// is true, 4 when false, each plus an optional GroupMarker.
			/// </summary>
			protected override void InitializeSteps() {
				System.Collections.Generic.List<AppendResult> _UIBindingList;
				AppendResult _row;

				_UIBindingList = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
					new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
					new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
					new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
				});

				if (FileSystemSyncView.IsInitialized) {

					// FileSecuritySortRule is the only rule in this group built with three true
					// flags before a false one.
					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.FileHashSortRule<ItemType>(false, false, false, true),
						new AudioStreamViewModel.FileRules<ItemType>(false, false, false, true),
						new AudioStreamViewModel.ArchiveRules<ItemType>(true, false, false, true),
						new AudioStreamViewModel.FileSecuritySortRule<ItemType>(true, true, true, false),
						new AudioStreamViewModel.FileLocationSortRule<ItemType>(true, false, false, false),
						new AudioStreamViewModel.ExtendedShellLayout<ItemType>(true, true, false, true),
						new AudioStreamViewModel.FileCompressionSortRule<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AccessColumn<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AboutMenuItem<ItemType>(false, false, false, false),
						new AudioStreamViewModel.DetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.AccountMenuItem<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileRatingSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileCommentSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.CompactColumnSet<ItemType>(true, true, false, true),
					});
				}

				if (FileSystemSyncView.IsInitialized) {

					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false),
					});
				}

				// Runs only when this chain's DisableDefaultSort is false.
				if (!DisableDefaultSort) {
					foreach (AppendResult _row2 in _UIBindingList) {
						_row = _row2;
						_row.DisableDefaultSort = false;
					}

					// Appends at most one GroupMarker, the first in Columns, and only when
					// ColumnSource is not null.
					if (ColumnSource != null) foreach (AppendResult row2 in ColumnSource.Columns) {
						_row = row2;
						if (_row is GroupMarker)
						{
							_UIBindingList.Add(_row);
							break;
						}
					}
				}

				// Items gets a new array each time the steps are built.
				Items = _UIBindingList.ToArray();
			}
		}
		
		/// <summary>
		/// Rule derived from FileListView10.ArchiveFilter2; it overrides Clone and builds its
		/// children in InitializeSteps.
		/// </summary>
		public class FileLocationSortRule<ItemType> : FileListView10.ArchiveFilter2<ItemType> {
			
			public FileLocationSortRule() {
			}
			
			/// <summary>
			/// Passes option1, option2 and option4 to the base constructor; option3 is not used
			/// here.
			/// </summary>
			public FileLocationSortRule(bool option1, bool option2, bool option4) : 
					base(option1, option2, option4) {
			}
			
			public FileLocationSortRule(bool option1, bool option2, bool option3, bool option4) : 
					base(option1, option2, option3, option4) {
			}
			
			/// <summary>
			/// The clone is built with no flags, so it starts from the base's own initial values.
			/// </summary>
			public override AppendResult Clone() {
				return new AudioStreamViewModel.FileLocationSortRule<ItemType>();
			}
			
			/// <summary>
			/// 19 children when IsInitialized is true; the middle group lacks FileLocationSortRule,
			/// so FileSecuritySortRule is followed by ExtendedShellLayout.
			/// </summary>
			protected override void InitializeSteps() {
				System.Collections.Generic.List<AppendResult> _UIBindingList;
				AppendResult _row;

				_UIBindingList = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
					new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
					new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
					new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
				});

				if (FileSystemSyncView.IsInitialized) {

					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.FileHashSortRule<ItemType>(false, false, false, true),
						new AudioStreamViewModel.FileRules<ItemType>(false, false, false, true),
						new AudioStreamViewModel.ArchiveRules<ItemType>(true, false, false, true),
						new AudioStreamViewModel.FileSecuritySortRule<ItemType>(true, true, true, false),
						new AudioStreamViewModel.ExtendedShellLayout<ItemType>(true, true, false, true),
						new AudioStreamViewModel.FileCompressionSortRule<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AccessColumn<ItemType>(false, false, true, false),
						new AudioStreamViewModel.AboutMenuItem<ItemType>(false, false, false, false),
						new AudioStreamViewModel.DetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.CompactDetailShellLayout<ItemType>(true, true, true, false),
						new AudioStreamViewModel.AccountMenuItem<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileRatingSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.FileCommentSortRule<ItemType>(true, true, false, false),
						new AudioStreamViewModel.CompactColumnSet<ItemType>(true, true, false, true),
					});
				}

				if (FileSystemSyncView.IsInitialized) {

					_UIBindingList.AddRange(new AppendResult[] {
						new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false),
					});
				}

				// The same guarded pass: clear the child flags, then append the first GroupMarker
				// from ColumnSource.Columns if any.
				if (!DisableDefaultSort) {
					foreach (AppendResult _row2 in _UIBindingList) {
						_row = _row2;
						_row.DisableDefaultSort = false;
					}

					if (ColumnSource != null) foreach (AppendResult row2 in ColumnSource.Columns) {
						_row = row2;
						if (_row is GroupMarker)
						{
							_UIBindingList.Add(_row);
							break;
						}
					}
				}

				// Items takes the array copy of the finished list.
				Items = _UIBindingList.ToArray();
			}
		}
		
		public partial class ExtendedShellLayout<ItemType> : FileListView10.CreateTimeSort<ItemType> {
			
			/// <summary>
			/// Parameterless constructor, which Clone uses; no flags reach the base.
			/// </summary>
			public ExtendedShellLayout() {
			}
			
			/// <summary>
			/// Forwards option1, option2 and option4 to FileListView10.CreateTimeSort; option3 is
			/// not passed.
			/// </summary>
			public ExtendedShellLayout(bool option1, bool option2, bool option4) : 
					base(option1, option2, option4) {
			}
			
			/// <summary>
			/// Forwards all four flags in order; the other lists use this form to build
			/// ExtendedShellLayout.
			/// </summary>
			public ExtendedShellLayout(bool option1, bool option2, bool option3, bool option4) : 
					base(option1, option2, option3, option4) {
			}
			
			/// <summary>
			/// Returns a new ExtendedShellLayout from the parameterless constructor, so the copy
			/// does not share this instance's flags.
			/// </summary>
			public override AppendResult Clone() {
				return new AudioStreamViewModel.ExtendedShellLayout<ItemType>();
			}
		}
	}
}
