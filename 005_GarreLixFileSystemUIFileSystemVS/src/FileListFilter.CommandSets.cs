/*
 * Fills the Items array of each nested generic set inside FileListFilter with an ordered roster of
 * newly built filter, column, menu and command entries. Every set passes its enabled, visible,
 * optional and selected flags to its base class, and its Clone or CreateInstance override returns
 * a new instance of the same closed generic type. Each of the eight build overrides starts from
 * nine fixed entries. When FileSystemSyncView.IsInitialized is true, it then appends a larger
 * group and an AuditRule. Unless the set's own DisableDefaultSort is true, it clears
 * DisableDefaultSort on every entry and appends the first GroupMarker found in
 * ColumnSource.Columns. The rosters match apart from NotEmptyRule and ReferenceColumn, which each
 * leave themselves out of the conditional group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListFilter : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class DocumentCommandSet<ItemType> : FileListView10.ArchiveFilter<ItemType>
		{
			/// <summary>
			/// Passes the flags to ArchiveFilter without inspecting them. The four-flag form below
			/// puts isOptional third, the same positional order that the shown four-flag
			/// constructors in this file use.
			/// </summary>
			public DocumentCommandSet(bool isEnabled, bool isVisible, bool isSelected) : base(isEnabled, isVisible, isSelected) {}
			public DocumentCommandSet(bool isEnabled, bool isVisible, bool isOptional, bool isSelected) : base(isEnabled, isVisible, isOptional, isSelected) {}
			/// <summary>
			/// Returns a new DocumentCommandSet made with the parameterless constructor. The flags
			/// this instance was built with are not handed to the copy by this call.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListFilter.DocumentCommandSet<ItemType>();
			}
			/// <summary>
			/// Builds the roster that becomes Items. With FileSystemSyncView.IsInitialized true it
			/// holds 9 + 15 + 1 = 25 entries, or 26 if a GroupMarker is found. With the flag false
			/// only the 9 base entries remain, or 10 with a GroupMarker. Items keep the order in
			/// which they are added below.
			/// </summary>
			protected override void BuildFilters()
			{
				List<AppendResult> items;
				AppendResult item;
				// These nine base entries are present whichever way the later checks go. They are
				// constructed anew on every call, so two builds never share these objects.
				var generatedTypes = new AppendResult[] 
				{
					new FileListFilter.BaseRule<ItemType>(false, false, false, false),
					new FileListFilter.ArchiveSortOrder<ItemType>(true, false, false, true),
					new FileListFilter.DateColumn<ItemType>(true, false, false, true),
					new FileListFilter.RangeRule<ItemType>(true, false, false, true),
					new FileListFilter.ActionColumn<ItemType>(true, true, false, true),
					new FileListFilter.FolderShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.DriveShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.CutCommand<ItemType>(true, false, false, false),
					new FileListFilter.CopyCommand<ItemType>(true, false, false, false)
				};
				items = new List<AppendResult>(generatedTypes);
				// When this flag is false, both this group and the AuditRule below are skipped.
				if (FileSystemSyncView.IsInitialized)
				{
					// Fifteen conditional entries follow the base nine, so they occupy indexes 9
					// to 23. Where the constructor is shown in this file, the flags map as
					// isEnabled, isVisible, isOptional, isSelected. For example,
					// NotEmptyRule(true, true, true, false) is enabled, visible, optional and not
					// selected.
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.ArchiveShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ClipboardShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ExtendedRuleSet<ItemType>(true, false, false, true),
						new FileListFilter.LinkColumn<ItemType>(true, true, true, false),
						new FileListFilter.LegacyRuleSet<ItemType>(true, false, false, false),
						new FileListFilter.BasicRuleSet<ItemType>(true, true, false, true),
						new FileListFilter.CompactRuleSet<ItemType>(false, false, true, false),
						new FileListFilter.ChecksumColumn<ItemType>(false, false, true, false),
						new FileListFilter.HelpCommand<ItemType>(false, false, false, false),
						new FileListFilter.NotEmptyRule<ItemType>(true, true, true, false),
						new FileListFilter.ReferenceColumn<ItemType>(true, true, true, false),
						new FileListFilter.CompactColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.DetailColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.EmailRule<ItemType>(true, true, false, false),
						new FileListFilter.CloseViewCommand<ItemType>(true, true, false, true)
					});
				}
				// The same flag is checked a second time, so AuditRule is appended only after the
				// whole group above. It lands at index 24, behind 9 + 15 entries.
				if (FileSystemSyncView.IsInitialized)
				{
					// AuditRule is built with three flags rather than four.
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.AuditRule<ItemType>(false, false, false)
					});
				}
				// Both the reset loop and the GroupMarker search depend on this set's own
				// DisableDefaultSort. When it is true, every entry keeps the value its constructor
				// gave it and no marker is appended.
				if (!this.DisableDefaultSort)
				{
					// The reset runs before any GroupMarker is added, so an appended marker keeps
					// its own DisableDefaultSort value. The list must not grow inside this loop,
					// because List enumeration throws InvalidOperationException after a change.
					foreach (var entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// A null ColumnSource skips the search, and the roster is still published with
					// its reset entries.
					if (this.ColumnSource != null)
					foreach (var entityType in this.ColumnSource.Columns)
					{
						// Each column is held in an AppendResult variable and then tested by type,
						// so only GroupMarker instances qualify.
						item = entityType;
						if (item is GroupMarker)
						{
							// The marker is added as the same object found in Columns, without
							// cloning, and always as the last entry.
							items.Add(item);
							// Stopping at the first match means at most one GroupMarker is
							// appended, even when Columns holds several. When none is found,
							// nothing is added.
							break;
						}
					}
				}
				// Items is set once, from a new array, after the list is complete. Later changes
				// to the local list do not reach it.
				this.Items = items.ToArray();
			}
		}
		
        /// <summary>
        /// NotEmptyRule is also a roster set, built over AttributeSort. Its roster matches
        /// DocumentCommandSet's except that the conditional group leaves out NotEmptyRule itself.
        /// </summary>
        public class NotEmptyRule<ItemType> : FileListView10.AttributeSort<ItemType>
		{
			/// <summary>
			/// Clone uses this constructor. It passes no flags, so whatever the base parameterless
			/// constructor sets applies to the clone.
			/// </summary>
			public NotEmptyRule() {}
			public NotEmptyRule(bool isEnabled, bool isVisible, bool isSelected) : base(isEnabled, isVisible, isSelected) {}
			/// <summary>
			/// This four-flag form matches the calls in the other rosters. For example, (true,
			/// true, true, false) makes the entry enabled, visible and optional but not selected.
			/// </summary>
			public NotEmptyRule(bool isEnabled, bool isVisible, bool isOptional, bool isSelected) : base(isEnabled, isVisible, isOptional, isSelected) {}
			/// <summary>
			/// Returns a new NotEmptyRule with default flags and does not copy this instance's
			/// Items.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListFilter.NotEmptyRule<ItemType>();
			}
			/// <summary>
			/// With FileSystemSyncView.IsInitialized true the roster has 9 + 14 + 1 = 24 entries
			/// before any GroupMarker. That is one fewer than DocumentCommandSet, because this set
			/// does not list itself.
			/// </summary>
			protected override void BuildFilters()
			{
				List<AppendResult> items;
				AppendResult item;
				var generatedTypes = new AppendResult[] 
				{
					new FileListFilter.BaseRule<ItemType>(false, false, false, false),
					new FileListFilter.ArchiveSortOrder<ItemType>(true, false, false, true),
					new FileListFilter.DateColumn<ItemType>(true, false, false, true),
					new FileListFilter.RangeRule<ItemType>(true, false, false, true),
					new FileListFilter.ActionColumn<ItemType>(true, true, false, true),
					new FileListFilter.FolderShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.DriveShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.CutCommand<ItemType>(true, false, false, false),
					new FileListFilter.CopyCommand<ItemType>(true, false, false, false)
				};
				items = new List<AppendResult>(generatedTypes);
				if (FileSystemSyncView.IsInitialized)
				{
					// This group has no NotEmptyRule entry, so HelpCommand is followed directly by
					// ReferenceColumn and the group holds 14 entries.
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.ArchiveShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ClipboardShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ExtendedRuleSet<ItemType>(true, false, false, true),
						new FileListFilter.LinkColumn<ItemType>(true, true, true, false),
						new FileListFilter.LegacyRuleSet<ItemType>(true, false, false, false),
						new FileListFilter.BasicRuleSet<ItemType>(true, true, false, true),
						new FileListFilter.CompactRuleSet<ItemType>(false, false, true, false),
						new FileListFilter.ChecksumColumn<ItemType>(false, false, true, false),
						new FileListFilter.HelpCommand<ItemType>(false, false, false, false),
						new FileListFilter.ReferenceColumn<ItemType>(true, true, true, false),
						new FileListFilter.CompactColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.DetailColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.EmailRule<ItemType>(true, true, false, false),
						new FileListFilter.CloseViewCommand<ItemType>(true, true, false, true)
					});
				}
				// AuditRule therefore sits at index 23, behind 9 + 14 entries.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.AuditRule<ItemType>(false, false, false)
					});
				}
				// Setting this set's DisableDefaultSort to true leaves every entry's own value in
				// place and skips the GroupMarker append.
				if (!this.DisableDefaultSort)
				{
					// The loop clears the flag on the base, conditional and AuditRule entries
					// alike, because all of them are already in the list.
					foreach (var entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// A null ColumnSource means no marker is appended. An empty Columns has the
					// same result.
					if (this.ColumnSource != null)
					foreach (var entityType in this.ColumnSource.Columns)
					{
						item = entityType;
						if (item is GroupMarker)
						{
							// The appended marker comes from ColumnSource and is not newly built.
							items.Add(item);
							break;
						}
					}
				}
				// The finished roster replaces Items as a new array.
				this.Items = items.ToArray();
			}
		}
		
        /// <summary>
        /// WindowCommandSet fills Items through BuildColumns on the FileListView10.DefaultColumnSet
        /// base. That base is a separate type from the FileListFilter.DefaultColumnSet declared at
        /// the end of this file. Its roster and steps are the same as DocumentCommandSet's.
        /// </summary>
        public class WindowCommandSet<ItemType> : FileListView10.DefaultColumnSet<ItemType>
		{
			/// <summary>
			/// Clone uses this constructor, so a clone gets the base defaults rather than this
			/// instance's flags.
			/// </summary>
			public WindowCommandSet() {}
			public WindowCommandSet(bool isEnabled, bool isVisible, bool isSelected) : base(isEnabled, isVisible, isSelected) {}
			public WindowCommandSet(bool isEnabled, bool isVisible, bool isOptional, bool isSelected) : base(isEnabled, isVisible, isOptional, isSelected) {}
			/// <summary>
			/// Returns a new WindowCommandSet built without flags.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListFilter.WindowCommandSet<ItemType>();
			}
			/// <summary>
			/// This roster is identical to DocumentCommandSet's: 25 entries when
			/// FileSystemSyncView.IsInitialized is true and 9 when it is false, each plus an
			/// optional GroupMarker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items;
				AppendResult item;
				var generatedTypes = new AppendResult[] 
				{
					new FileListFilter.BaseRule<ItemType>(false, false, false, false),
					new FileListFilter.ArchiveSortOrder<ItemType>(true, false, false, true),
					new FileListFilter.DateColumn<ItemType>(true, false, false, true),
					new FileListFilter.RangeRule<ItemType>(true, false, false, true),
					new FileListFilter.ActionColumn<ItemType>(true, true, false, true),
					new FileListFilter.FolderShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.DriveShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.CutCommand<ItemType>(true, false, false, false),
					new FileListFilter.CopyCommand<ItemType>(true, false, false, false)
				};
				items = new List<AppendResult>(generatedTypes);
				if (FileSystemSyncView.IsInitialized)
				{
					// This group lists both NotEmptyRule and ReferenceColumn, giving 15 entries.
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.ArchiveShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ClipboardShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ExtendedRuleSet<ItemType>(true, false, false, true),
						new FileListFilter.LinkColumn<ItemType>(true, true, true, false),
						new FileListFilter.LegacyRuleSet<ItemType>(true, false, false, false),
						new FileListFilter.BasicRuleSet<ItemType>(true, true, false, true),
						new FileListFilter.CompactRuleSet<ItemType>(false, false, true, false),
						new FileListFilter.ChecksumColumn<ItemType>(false, false, true, false),
						new FileListFilter.HelpCommand<ItemType>(false, false, false, false),
						new FileListFilter.NotEmptyRule<ItemType>(true, true, true, false),
						new FileListFilter.ReferenceColumn<ItemType>(true, true, true, false),
						new FileListFilter.CompactColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.DetailColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.EmailRule<ItemType>(true, true, false, false),
						new FileListFilter.CloseViewCommand<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.AuditRule<ItemType>(false, false, false)
					});
				}
				// When this set's DisableDefaultSort is false, every entry's flag is cleared and a
				// marker may be appended.
				if (!this.DisableDefaultSort)
				{
					foreach (var entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// The search runs only when a ColumnSource is set, and it keeps only the first
					// GroupMarker.
					if (this.ColumnSource != null)
					foreach (var entityType in this.ColumnSource.Columns)
					{
						item = entityType;
						if (item is GroupMarker)
						{
							items.Add(item);
							break;
						}
					}
				}
				// Items is published only after every addition has been made.
				this.Items = items.ToArray();
			}
		}
		
        /// <summary>
        /// ReferenceColumn builds over EncryptedSort. Its roster leaves out ReferenceColumn itself,
        /// mirroring how NotEmptyRule leaves itself out.
        /// </summary>
        public class ReferenceColumn<ItemType> : FileListView10.EncryptedSort<ItemType>
		{
			/// <summary>
			/// The parameterless form is what Clone calls.
			/// </summary>
			public ReferenceColumn() {}
			public ReferenceColumn(bool isEnabled, bool isVisible, bool isSelected) : base(isEnabled, isVisible, isSelected) {}
			public ReferenceColumn(bool isEnabled, bool isVisible, bool isOptional, bool isSelected) : base(isEnabled, isVisible, isOptional, isSelected) {}
			/// <summary>
			/// Returns a new ReferenceColumn with default flags.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListFilter.ReferenceColumn<ItemType>();
			}
			/// <summary>
			/// With FileSystemSyncView.IsInitialized true the result is 24 entries, plus a
			/// GroupMarker if one is found.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items;
				AppendResult item;
				var generatedTypes = new AppendResult[] 
				{
					new FileListFilter.BaseRule<ItemType>(false, false, false, false),
					new FileListFilter.ArchiveSortOrder<ItemType>(true, false, false, true),
					new FileListFilter.DateColumn<ItemType>(true, false, false, true),
					new FileListFilter.RangeRule<ItemType>(true, false, false, true),
					new FileListFilter.ActionColumn<ItemType>(true, true, false, true),
					new FileListFilter.FolderShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.DriveShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.CutCommand<ItemType>(true, false, false, false),
					new FileListFilter.CopyCommand<ItemType>(true, false, false, false)
				};
				items = new List<AppendResult>(generatedTypes);
				if (FileSystemSyncView.IsInitialized)
				{
					// This group has no ReferenceColumn entry, so NotEmptyRule is followed
					// directly by CompactColumnSet, and the group holds 14 entries.
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.ArchiveShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ClipboardShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ExtendedRuleSet<ItemType>(true, false, false, true),
						new FileListFilter.LinkColumn<ItemType>(true, true, true, false),
						new FileListFilter.LegacyRuleSet<ItemType>(true, false, false, false),
						new FileListFilter.BasicRuleSet<ItemType>(true, true, false, true),
						new FileListFilter.CompactRuleSet<ItemType>(false, false, true, false),
						new FileListFilter.ChecksumColumn<ItemType>(false, false, true, false),
						new FileListFilter.HelpCommand<ItemType>(false, false, false, false),
						new FileListFilter.NotEmptyRule<ItemType>(true, true, true, false),
						new FileListFilter.CompactColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.DetailColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.EmailRule<ItemType>(true, true, false, false),
						new FileListFilter.CloseViewCommand<ItemType>(true, true, false, true)
					});
				}
				// AuditRule lands at index 23 here.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.AuditRule<ItemType>(false, false, false)
					});
				}
				// The flag reset and the marker search are skipped together when this set's
				// DisableDefaultSort is true.
				if (!this.DisableDefaultSort)
				{
					foreach (var entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					foreach (var entityType in this.ColumnSource.Columns)
					{
						item = entityType;
						// Only a GroupMarker is taken from Columns, and only the first one.
						if (item is GroupMarker)
						{
							items.Add(item);
							break;
						}
					}
				}
				// The complete roster becomes Items as a new array.
				this.Items = items.ToArray();
			}
		}
		
        /// <summary>
        /// SolutionCommandSet fills Items through BuildColumns on a HiddenSort base, using the full
        /// 15-entry conditional group.
        /// </summary>
        public class SolutionCommandSet<ItemType> : FileListView10.HiddenSort<ItemType>
		{
			/// <summary>
			/// Clone relies on this constructor, so clones start from the base defaults.
			/// </summary>
			public SolutionCommandSet() {}
			public SolutionCommandSet(bool isEnabled, bool isVisible, bool isSelected) : base(isEnabled, isVisible, isSelected) {}
			public SolutionCommandSet(bool isEnabled, bool isVisible, bool isOptional, bool isSelected) : base(isEnabled, isVisible, isOptional, isSelected) {}
			/// <summary>
			/// Returns a new SolutionCommandSet built with no flags.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListFilter.SolutionCommandSet<ItemType>();
			}
			/// <summary>
			/// With FileSystemSyncView.IsInitialized true this builds 25 entries; with it false it
			/// builds the base nine. Either count gains one if a GroupMarker is appended.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items;
				AppendResult item;
				var generatedTypes = new AppendResult[] 
				{
					new FileListFilter.BaseRule<ItemType>(false, false, false, false),
					new FileListFilter.ArchiveSortOrder<ItemType>(true, false, false, true),
					new FileListFilter.DateColumn<ItemType>(true, false, false, true),
					new FileListFilter.RangeRule<ItemType>(true, false, false, true),
					new FileListFilter.ActionColumn<ItemType>(true, true, false, true),
					new FileListFilter.FolderShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.DriveShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.CutCommand<ItemType>(true, false, false, false),
					new FileListFilter.CopyCommand<ItemType>(true, false, false, false)
				};
				items = new List<AppendResult>(generatedTypes);
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.ArchiveShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ClipboardShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ExtendedRuleSet<ItemType>(true, false, false, true),
						new FileListFilter.LinkColumn<ItemType>(true, true, true, false),
						new FileListFilter.LegacyRuleSet<ItemType>(true, false, false, false),
						new FileListFilter.BasicRuleSet<ItemType>(true, true, false, true),
						new FileListFilter.CompactRuleSet<ItemType>(false, false, true, false),
						new FileListFilter.ChecksumColumn<ItemType>(false, false, true, false),
						new FileListFilter.HelpCommand<ItemType>(false, false, false, false),
						new FileListFilter.NotEmptyRule<ItemType>(true, true, true, false),
						new FileListFilter.ReferenceColumn<ItemType>(true, true, true, false),
						new FileListFilter.CompactColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.DetailColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.EmailRule<ItemType>(true, true, false, false),
						new FileListFilter.CloseViewCommand<ItemType>(true, true, false, true)
					});
				}
				// This second check on the same flag keeps AuditRule behind the whole conditional
				// group.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.AuditRule<ItemType>(false, false, false)
					});
				}
				// Entries keep the DisableDefaultSort value their constructors gave them when this
				// set's flag is true.
				if (!this.DisableDefaultSort)
				{
					foreach (var entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// This step needs a non-null ColumnSource and appends at most one GroupMarker.
					if (this.ColumnSource != null)
					foreach (var entityType in this.ColumnSource.Columns)
					{
						item = entityType;
						if (item is GroupMarker)
						{
							items.Add(item);
							break;
						}
					}
				}
				// Items is replaced as a whole by the finished array.
				this.Items = items.ToArray();
			}
		}
		
        /// <summary>
        /// BuildCommandSet fills Items through BuildColumns on a NormalSort base, with the same
        /// 25-entry roster as DocumentCommandSet.
        /// </summary>
        public class BuildCommandSet<ItemType> : FileListView10.NormalSort<ItemType>
		{
			/// <summary>
			/// Clone calls this constructor without flags.
			/// </summary>
			public BuildCommandSet() {}
			public BuildCommandSet(bool isEnabled, bool isVisible, bool isSelected) : base(isEnabled, isVisible, isSelected) {}
			public BuildCommandSet(bool isEnabled, bool isVisible, bool isOptional, bool isSelected) : base(isEnabled, isVisible, isOptional, isSelected) {}
			/// <summary>
			/// Returns a new BuildCommandSet, not a copy of this instance's state.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListFilter.BuildCommandSet<ItemType>();
			}
			/// <summary>
			/// With FileSystemSyncView.IsInitialized false only the nine base entries and a
			/// possible GroupMarker are kept.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items;
				AppendResult item;
				var generatedTypes = new AppendResult[] 
				{
					new FileListFilter.BaseRule<ItemType>(false, false, false, false),
					new FileListFilter.ArchiveSortOrder<ItemType>(true, false, false, true),
					new FileListFilter.DateColumn<ItemType>(true, false, false, true),
					new FileListFilter.RangeRule<ItemType>(true, false, false, true),
					new FileListFilter.ActionColumn<ItemType>(true, true, false, true),
					new FileListFilter.FolderShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.DriveShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.CutCommand<ItemType>(true, false, false, false),
					new FileListFilter.CopyCommand<ItemType>(true, false, false, false)
				};
				items = new List<AppendResult>(generatedTypes);
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.ArchiveShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ClipboardShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ExtendedRuleSet<ItemType>(true, false, false, true),
						new FileListFilter.LinkColumn<ItemType>(true, true, true, false),
						new FileListFilter.LegacyRuleSet<ItemType>(true, false, false, false),
						new FileListFilter.BasicRuleSet<ItemType>(true, true, false, true),
						new FileListFilter.CompactRuleSet<ItemType>(false, false, true, false),
						new FileListFilter.ChecksumColumn<ItemType>(false, false, true, false),
						new FileListFilter.HelpCommand<ItemType>(false, false, false, false),
						new FileListFilter.NotEmptyRule<ItemType>(true, true, true, false),
						new FileListFilter.ReferenceColumn<ItemType>(true, true, true, false),
						new FileListFilter.CompactColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.DetailColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.EmailRule<ItemType>(true, true, false, false),
						new FileListFilter.CloseViewCommand<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.AuditRule<ItemType>(false, false, false)
					});
				}
				// The reset covers only the entries already in the list, so a marker added
				// afterwards keeps its own flag.
				if (!this.DisableDefaultSort)
				{
					foreach (var entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					foreach (var entityType in this.ColumnSource.Columns)
					{
						item = entityType;
						if (item is GroupMarker)
						{
							// A match ends the search, leaving any later GroupMarkers in Columns
							// unused.
							items.Add(item);
							break;
						}
					}
				}
				// The array built from the list becomes Items.
				this.Items = items.ToArray();
			}
		}
		
        /// <summary>
        /// DebugCommandSet fills Items through BuildItems on a NotContentIndexedFilter base, with
        /// the same 25-entry roster when FileSystemSyncView.IsInitialized is true.
        /// </summary>
        public class DebugCommandSet<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
		{
			/// <summary>
			/// This flagless constructor is the one Clone uses.
			/// </summary>
			public DebugCommandSet() {}
			public DebugCommandSet(bool isEnabled, bool isVisible, bool isSelected) : base(isEnabled, isVisible, isSelected) {}
			public DebugCommandSet(bool isEnabled, bool isVisible, bool isOptional, bool isSelected) : base(isEnabled, isVisible, isOptional, isSelected) {}
			/// <summary>
			/// Returns a new DebugCommandSet with default flags.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListFilter.DebugCommandSet<ItemType>();
			}
			/// <summary>
			/// Base entries come first, then the conditional group, then AuditRule, then at most
			/// one GroupMarker.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> items;
				AppendResult item;
				var generatedTypes = new AppendResult[] 
				{
					new FileListFilter.BaseRule<ItemType>(false, false, false, false),
					new FileListFilter.ArchiveSortOrder<ItemType>(true, false, false, true),
					new FileListFilter.DateColumn<ItemType>(true, false, false, true),
					new FileListFilter.RangeRule<ItemType>(true, false, false, true),
					new FileListFilter.ActionColumn<ItemType>(true, true, false, true),
					new FileListFilter.FolderShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.DriveShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.CutCommand<ItemType>(true, false, false, false),
					new FileListFilter.CopyCommand<ItemType>(true, false, false, false)
				};
				items = new List<AppendResult>(generatedTypes);
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.ArchiveShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ClipboardShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ExtendedRuleSet<ItemType>(true, false, false, true),
						new FileListFilter.LinkColumn<ItemType>(true, true, true, false),
						new FileListFilter.LegacyRuleSet<ItemType>(true, false, false, false),
						new FileListFilter.BasicRuleSet<ItemType>(true, true, false, true),
						new FileListFilter.CompactRuleSet<ItemType>(false, false, true, false),
						new FileListFilter.ChecksumColumn<ItemType>(false, false, true, false),
						new FileListFilter.HelpCommand<ItemType>(false, false, false, false),
						new FileListFilter.NotEmptyRule<ItemType>(true, true, true, false),
						new FileListFilter.ReferenceColumn<ItemType>(true, true, true, false),
						new FileListFilter.CompactColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.DetailColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.EmailRule<ItemType>(true, true, false, false),
						new FileListFilter.CloseViewCommand<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.AuditRule<ItemType>(false, false, false)
					});
				}
				// When this set's DisableDefaultSort is true, both the reset and the GroupMarker
				// search are skipped.
				if (!this.DisableDefaultSort)
				{
					foreach (var entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					foreach (var entityType in this.ColumnSource.Columns)
					{
						item = entityType;
						if (item is GroupMarker)
						{
							items.Add(item);
							break;
						}
					}
				}
				// Items is set once, from the finished list.
				this.Items = items.ToArray();
			}
		}
		
        /// <summary>
        /// TestCommandSet builds on an OfflineFilter base and overrides CreateInstance instead of
        /// Clone. Its roster matches DebugCommandSet's.
        /// </summary>
        public class TestCommandSet<ItemType> : FileListView10.OfflineFilter<ItemType>
		{
			/// <summary>
			/// CreateInstance relies on this parameterless constructor.
			/// </summary>
			public TestCommandSet() {}
			public TestCommandSet(bool isEnabled, bool isVisible, bool isSelected) : base(isEnabled, isVisible, isSelected) {}
			public TestCommandSet(bool isEnabled, bool isVisible, bool isOptional, bool isSelected) : base(isEnabled, isVisible, isOptional, isSelected) {}
			/// <summary>
			/// Returns a new TestCommandSet built without flags. Unlike the sets above, this one
			/// overrides CreateInstance.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListFilter.TestCommandSet<ItemType>();
			}
			/// <summary>
			/// The roster holds 25 entries with FileSystemSyncView.IsInitialized true and 9 with it
			/// false, each plus a possible GroupMarker.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> items;
				AppendResult item;
				var generatedTypes = new AppendResult[] 
				{
					new FileListFilter.BaseRule<ItemType>(false, false, false, false),
					new FileListFilter.ArchiveSortOrder<ItemType>(true, false, false, true),
					new FileListFilter.DateColumn<ItemType>(true, false, false, true),
					new FileListFilter.RangeRule<ItemType>(true, false, false, true),
					new FileListFilter.ActionColumn<ItemType>(true, true, false, true),
					new FileListFilter.FolderShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.DriveShellMenu<ItemType>(true, false, false, false),
					new FileListFilter.CutCommand<ItemType>(true, false, false, false),
					new FileListFilter.CopyCommand<ItemType>(true, false, false, false)
				};
				items = new List<AppendResult>(generatedTypes);
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.ArchiveShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ClipboardShellMenu<ItemType>(false, false, false, true),
						new FileListFilter.ExtendedRuleSet<ItemType>(true, false, false, true),
						new FileListFilter.LinkColumn<ItemType>(true, true, true, false),
						new FileListFilter.LegacyRuleSet<ItemType>(true, false, false, false),
						new FileListFilter.BasicRuleSet<ItemType>(true, true, false, true),
						new FileListFilter.CompactRuleSet<ItemType>(false, false, true, false),
						new FileListFilter.ChecksumColumn<ItemType>(false, false, true, false),
						new FileListFilter.HelpCommand<ItemType>(false, false, false, false),
						new FileListFilter.NotEmptyRule<ItemType>(true, true, true, false),
						new FileListFilter.ReferenceColumn<ItemType>(true, true, true, false),
						new FileListFilter.CompactColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.DetailColumnSet<ItemType>(true, true, false, false),
						new FileListFilter.EmailRule<ItemType>(true, true, false, false),
						new FileListFilter.CloseViewCommand<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]
					{
						new FileListFilter.AuditRule<ItemType>(false, false, false)
					});
				}
				// The same DisableDefaultSort gate as in the other sets controls both the reset
				// and the marker search.
				if (!this.DisableDefaultSort)
				{
					foreach (var entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					foreach (var entityType in this.ColumnSource.Columns)
					{
						item = entityType;
						if (item is GroupMarker)
						{
							items.Add(item);
							break;
						}
					}
				}
				// The complete array replaces Items.
				this.Items = items.ToArray();
			}
		}
		
        public partial class DefaultColumnSet<ItemType> : FileListView10.ReparsePointFilter<ItemType>
		{
			/// <summary>
			/// This FileListFilter.DefaultColumnSet builds on FileListView10.ReparsePointFilter and
			/// is a separate type from FileListView10.DefaultColumnSet, which WindowCommandSet uses
			/// as its base.
			/// </summary>
			public DefaultColumnSet() {}
			public DefaultColumnSet(bool isEnabled, bool isVisible, bool isSelected) : base(isEnabled, isVisible, isSelected) {}
			/// <summary>
			/// Passes all four flags to ReparsePointFilter in the order isEnabled, isVisible,
			/// isOptional, isSelected.
			/// </summary>
			public DefaultColumnSet(bool isEnabled, bool isVisible, bool isOptional, bool isSelected) : base(isEnabled, isVisible, isOptional, isSelected) {}
			/// <summary>
			/// Like TestCommandSet, this set overrides CreateInstance and returns a new instance
			/// built with no flags.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new FileListFilter.DefaultColumnSet<ItemType>();
			}
    }
}}
