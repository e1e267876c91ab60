/*
 * Fills the Items array of several nested generic classes inside AudioStreamViewModel with an
 * ordered list of sibling entries. Each class passes its flag arguments to a base constructor and
 * overrides a factory method that returns a new instance of its own type. Every class except
 * CommandItem also overrides one build method, and all of these follow the same steps. The build
 * starts with a DefaultRule and adds four further groups, each only while
 * FileSystemSyncView.IsInitialized is true (MainToolbarItems adds its first group without that
 * check). If this instance's DisableDefaultSort is false, it then sets that flag to false on every
 * collected entry and appends the first GroupMarker found in ColumnSource.Columns. Each list names
 * the other classes but leaves out its own type.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Windows;
    using System.Linq;
    using System.Collections.Generic;

    public partial class AudioStreamViewModel : DependencyObject, IPagedDocument
    {
public partial class FileNameSortGroup<ItemType> : FileListView.AudioAuthorSortColumn<ItemType>
{
    /// <summary>
    /// The four flags go to the base constructor in the order enabled, sortable, readOnly, visible.
    /// The sibling lists call FileNameSortGroup(true, false, false, true), so that instance gets
    /// enabled=true, sortable=false, readOnly=false and visible=true.
    /// </summary>
    public FileNameSortGroup(bool enabled, bool sortable, bool readOnly, bool visible)
    : base( enabled,  sortable,  readOnly,  visible)
    {
    }
    
    
            /// <summary>
            /// Returns a new FileNameSortGroup created with no arguments. None of the flags given
            /// to this instance are carried over, so the result starts from its own construction
            /// rather than being a copy.
            /// </summary>
            public override AppendResult CreateNew() 
            {
                 return new AudioStreamViewModel.FileNameSortGroup<ItemType>();
            }

            /// <summary>
            /// Builds Items from scratch on every run from a local list, so nothing from an earlier
            /// run is kept. When IsInitialized is true at every check, the four gated blocks add 8,
            /// 3, 15 and 1 entries after the DefaultRule, for 28 in total, or 29 if a GroupMarker
            /// is found. When it is false, only the DefaultRule remains, giving 1 entry, or 2 with
            /// a marker.
            /// </summary>
            protected override void BuildColumns()
            {
                    // The DefaultRule goes in first, with all four flags false and no condition.
                    // Items therefore always holds at least this entry at index 0.
                    var children = new List<AppendResult>
                    {
                        new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
                    };

                    // First gated group of eight entries, at indexes 1 to 8. Each gated block
                    // reads IsInitialized separately when it is reached, so the list reflects the
                    // flag's value at each of those moments.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        // CompressedRule(true, true, false, true) passes enabled, sortable and
                        // visible as true and readOnly as false. The EncryptedRule two lines below
                        // differs only by visible=false, and FileNameSortGroup's own type is
                        // absent from this group.
                        children.AddRange(new AppendResult[]
                        {
                            new AudioStreamViewModel.FileDateSortGroup<ItemType>(true, false, false, true),
                            new AudioStreamViewModel.EditMenuItem<ItemType>(true, false, false, true),
                            new AudioStreamViewModel.FileTypeSortGroup<ItemType>(true, false, false, true),
                            new AudioStreamViewModel.CompressedRule<ItemType>(true, true, false, true),
                            new AudioStreamViewModel.EncryptedRule<ItemType>(true, true, false, false),
                            new AudioStreamViewModel.ExecutableRule<ItemType>(true, false, false, false),
                            new AudioStreamViewModel.FileAccessedSortRule<ItemType>(true, true, false, false),
                            new AudioStreamViewModel.FileOwnerSortRule<ItemType>(true, false, false, true),
                        });
                    }

                    // Second gated group of three entries. When the first group also ran, they sit
                    // at indexes 9 to 11, after the eight entries above.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        children.AddRange(new AppendResult[]
                        {
                            new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
                            new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
                            new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
                        });
                    }

                    // Largest gated group, with fifteen entries. When both earlier groups ran,
                    // they occupy indexes 12 to 26, so any code that depends on positions must
                    // account for all the earlier groups.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        children.AddRange(new AppendResult[]
                        {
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

                    // ExitMenuItem is the last built entry and the only one here created with
                    // three arguments. When every block ran, it sits at index 27, just before any
                    // GroupMarker.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        children.AddRange(new AppendResult[]
                        {
                            new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false) ,
                        });
                    }

                    // The flag-setting and marker steps run only when this instance's own
                    // DisableDefaultSort is false. When it is true, each child keeps the flag
                    // value its constructor gave it, and no GroupMarker is appended.
                    if(!DisableDefaultSort)
                    {
                        // This loop runs over the collected entries before the marker search. Any
                        // GroupMarker taken from ColumnSource is added afterwards, so this loop
                        // never sets its flag.
                        foreach(var c in children)
                        {
                            var node = c;
                            node.DisableDefaultSort = false;
                        }

                        // When ColumnSource is null, the marker search is skipped and Items holds
                        // exactly the built entries.
                        if(ColumnSource != null)
                        {
                            // Scans ColumnSource.Columns in order and stops at the first
                            // GroupMarker. Later markers are ignored, and if there is none,
                            // nothing is added.
                            foreach(var c in ColumnSource.Columns)
                            {
                                var node = c;
                                if(node is GroupMarker)
                                {
                                    // Placed after every built entry, so when a marker is present
                                    // it is always the last element of Items.
                                    children.Add(node);
                                    break;
                                }
                            }
                        }
                    }
                    // ToArray makes a new array from the list, which replaces the previous Items
                    // value. Later changes to the local list would not reach it.
                    Items = children.ToArray();
            }
}

/// <summary>
/// Derives from FileListView.AudioLengthSortColumn and rebuilds its children in BuildColumns with
/// the same steps as FileNameSortGroup. The difference is that FileNameSortGroup appears in its
/// first group and CompressedRule does not.
/// </summary>
public class CompressedRule<ItemType> : FileListView.AudioLengthSortColumn<ItemType>
{
    /// <summary>
    /// Constructor with no arguments, used by CreateNew. No flags are passed, so the base's own
    /// parameterless constructor sets the starting state.
    /// </summary>
    public CompressedRule()
    {
    }
    /// <summary>
    /// Three-flag form that passes enabled, sortable and visible with no readOnly value, so the
    /// matching base overload decides that value.
    /// </summary>
    public CompressedRule(bool enabled, bool sortable, bool  visible)
    : base( enabled,  sortable,  visible)
    {
    }

    /// <summary>
    /// Four-flag form used by the sibling lists, for example CompressedRule(true, true, false,
    /// true), which sets readOnly to false and the other three flags to true.
    /// </summary>
    public CompressedRule(bool enabled, bool sortable, bool readOnly, bool visible)
    : base( enabled,  sortable, readOnly, visible)
    {
    }

    /// <summary>
    /// Returns a new CompressedRule created with no flags, not a copy of this instance.
    /// </summary>
    public override AppendResult CreateNew() 
    {
         return new AudioStreamViewModel.CompressedRule<ItemType>();
    }

    /// <summary>
    /// Uses the same steps and counts as FileNameSortGroup: 28 entries when IsInitialized holds at
    /// every check, 29 when a GroupMarker is appended, and 1 or 2 when it does not hold.
    /// </summary>
    protected override void BuildColumns()
    {
        var children = new List<AppendResult>
        {
            new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
        };

        if (FileSystemSyncView.IsInitialized)
        {
            // FileNameSortGroup(true, false, false, true) takes index 4, right after
            // FileTypeSortGroup. The other seven entries keep the same order they have in
            // FileNameSortGroup's list.
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.FileDateSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.EditMenuItem<ItemType>(true, false, false, true),
                new AudioStreamViewModel.FileTypeSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.FileNameSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.EncryptedRule<ItemType>(true, true, false, false),
                new AudioStreamViewModel.ExecutableRule<ItemType>(true, false, false, false),
                new AudioStreamViewModel.FileAccessedSortRule<ItemType>(true, true, false, false),
                new AudioStreamViewModel.FileOwnerSortRule<ItemType>(true, false, false, true),
            });
        }

        // Adds the same three entries in the same order as the other lists, at indexes 9 to 11
        // after a full first group.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
                new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
                new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
            });
        }

        // The fifteen-entry group is identical to the one in FileNameSortGroup, so indexes 12 to
        // 26 hold the same types in both lists.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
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

        // The closing ExitMenuItem is added under the same condition as the other gated groups.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false) ,
            });
        }

        // Only when DisableDefaultSort on this CompressedRule is false are the children set to
        // false and the marker appended.
        if(!DisableDefaultSort)
        {
            foreach(var c in children)
            {
                var node = c;
                node.DisableDefaultSort = false;
            }

            if(ColumnSource != null)
            {
                // Takes only the first GroupMarker in ColumnSource.Columns, and only when
                // ColumnSource is not null.
                foreach(var c in ColumnSource.Columns)
                {
                    var node = c;
                    if(node is GroupMarker)
                    {
                        children.Add(node);
                        break;
                    }
                }
            }
        }
        // Replaces Items with a new array of the collected entries.
        Items = children.ToArray();
    }
}

/// <summary>
/// Derives from FileListView.AudioTrackNumberSortColumn. It builds its children in an override
/// named InitializeRules, which follows the same steps as the BuildColumns overrides above.
/// </summary>
public class EncryptedRule<ItemType> : FileListView.AudioTrackNumberSortColumn<ItemType>
{
    /// <summary>
    /// Constructor with no arguments, used by CreateNew. The base's parameterless constructor sets
    /// the starting state.
    /// </summary>
    public EncryptedRule()
    {
    }
    /// <summary>
    /// Three-flag form; readOnly is not passed, so the base overload decides it.
    /// </summary>
    public EncryptedRule(bool enabled, bool sortable, bool  visible)
    : base( enabled,  sortable,  visible)
    {
    }

    /// <summary>
    /// Four-flag form in the order enabled, sortable, readOnly, visible. The sibling lists call it
    /// as EncryptedRule(true, true, false, false), which sets visible to false.
    /// </summary>
    public EncryptedRule(bool enabled, bool sortable, bool readOnly, bool visible)
    : base( enabled,  sortable, readOnly, visible)
    {
    }

    /// <summary>
    /// Returns a new EncryptedRule created with no arguments; none of this instance's flags are
    /// copied.
    /// </summary>
    public override AppendResult CreateNew() 
    {
         return new AudioStreamViewModel.EncryptedRule<ItemType>();
    }

    /// <summary>
    /// Rebuilds Items with the same count rules: 1 entry when no gate passes, 28 when all pass, and
    /// one more whenever a GroupMarker is appended.
    /// </summary>
    protected override void InitializeRules()
    {
        var children = new List<AppendResult>
        {
            new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
        };

        if (FileSystemSyncView.IsInitialized)
        {
            // In this first group, CompressedRule(true, true, false, true) sits at index 5 and
            // EncryptedRule is left out, so ExecutableRule moves up to index 6.
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.FileDateSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.EditMenuItem<ItemType>(true, false, false, true),
                new AudioStreamViewModel.FileTypeSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.FileNameSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.CompressedRule<ItemType>(true, true, false, true),
                new AudioStreamViewModel.ExecutableRule<ItemType>(true, false, false, false),
                new AudioStreamViewModel.FileAccessedSortRule<ItemType>(true, true, false, false),
                new AudioStreamViewModel.FileOwnerSortRule<ItemType>(true, false, false, true),
            });
        }

        // The second group is unchanged from the other lists.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
                new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
                new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
            });
        }

        // The third group is unchanged from the other lists, holding fifteen entries.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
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

        // ExitMenuItem closes the gated entries here as well.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false) ,
            });
        }

        // This instance's own DisableDefaultSort decides whether the children are set to false and
        // whether the marker step runs.
        if(!DisableDefaultSort)
        {
            foreach(var c in children)
            {
                var node = c;
                node.DisableDefaultSort = false;
            }

            if(ColumnSource != null)
            {
                // Only the first GroupMarker is taken; the break ends the scan as soon as one is
                // added.
                foreach(var c in ColumnSource.Columns)
                {
                    var node = c;
                    if(node is GroupMarker)
                    {
                        children.Add(node);
                        break;
                    }
                }
            }
        }
        // Items receives a new array of the collected entries.
        Items = children.ToArray();
    }
}

/// <summary>
/// Derives from FileListView.AlbumAuthorSortRule. Its factory override is named CreateEmpty and its
/// build override InitializeRules; the sibling lists create it with the four-flag form.
/// </summary>
public class ExecutableRule<ItemType> : FileListView.AlbumAuthorSortRule<ItemType>
{
    /// <summary>
    /// Constructor with no arguments, used by CreateEmpty.
    /// </summary>
    public ExecutableRule()
    {
    }
    /// <summary>
    /// Three-flag form, passing enabled, sortable and visible only.
    /// </summary>
    public ExecutableRule(bool enabled, bool sortable, bool  visible)
    : base( enabled,  sortable,  visible)
    {
    }

    /// <summary>
    /// Four-flag form. ExecutableRule(true, false, false, false) in the sibling lists sets
    /// enabled=true and sortable, readOnly and visible to false.
    /// </summary>
    public ExecutableRule(bool enabled, bool sortable, bool readOnly, bool visible)
    : base( enabled,  sortable, readOnly, visible)
    {
    }

    /// <summary>
    /// Returns a new ExecutableRule with no flags set from this instance.
    /// </summary>
    public override AppendResult CreateEmpty() 
    {
         return new AudioStreamViewModel.ExecutableRule<ItemType>();
    }

    /// <summary>
    /// Follows the same steps as the other build overrides, so when every gate passes and no marker
    /// exists, Items holds 28 entries.
    /// </summary>
    protected override void InitializeRules()
    {
        var children = new List<AppendResult>
        {
            new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
        };

        if (FileSystemSyncView.IsInitialized)
        {
            // This first group lists both CompressedRule and EncryptedRule, at indexes 5 and 6,
            // and leaves out ExecutableRule, so FileAccessedSortRule moves up to index 7.
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.FileDateSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.EditMenuItem<ItemType>(true, false, false, true),
                new AudioStreamViewModel.FileTypeSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.FileNameSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.CompressedRule<ItemType>(true, true, false, true),
                new AudioStreamViewModel.EncryptedRule<ItemType>(true, true, false, false),
                new AudioStreamViewModel.FileAccessedSortRule<ItemType>(true, true, false, false),
                new AudioStreamViewModel.FileOwnerSortRule<ItemType>(true, false, false, true),
            });
        }

        // The second group is the same three entries.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
                new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
                new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
            });
        }

        // The third group is the same fifteen entries.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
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

        // ExitMenuItem is added last under the same condition.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false) ,
            });
        }

        // When DisableDefaultSort is true on this instance, the children are left as built and no
        // marker is looked for.
        if(!DisableDefaultSort)
        {
            foreach(var c in children)
            {
                var node = c;
                node.DisableDefaultSort = false;
            }

            // A null ColumnSource skips the marker step without error.
            if(ColumnSource != null)
            {
                foreach(var c in ColumnSource.Columns)
                {
                    var node = c;
                    if(node is GroupMarker)
                    {
                        children.Add(node);
                        break;
                    }
                }
            }
        }
        // Items is replaced with a new array.
        Items = children.ToArray();
    }
}

/// <summary>
/// Derives from FileListView.BitRateSortRule and uses the CreateEmpty/InitializeRules pair.
/// </summary>
public class FileAccessedSortRule<ItemType> : FileListView.BitRateSortRule<ItemType>
{
    /// <summary>
    /// Constructor with no arguments, used by CreateEmpty.
    /// </summary>
    public FileAccessedSortRule()
    {
    }
    /// <summary>
    /// Three-flag form; readOnly is not passed.
    /// </summary>
    public FileAccessedSortRule(bool enabled, bool sortable, bool  visible)
    : base( enabled,  sortable,  visible)
    {
    }

    /// <summary>
    /// Four-flag form. The sibling lists call FileAccessedSortRule(true, true, false, false), which
    /// sets enabled and sortable to true and readOnly and visible to false.
    /// </summary>
    public FileAccessedSortRule(bool enabled, bool sortable, bool readOnly, bool visible)
    : base( enabled,  sortable, readOnly, visible)
    {
    }

    /// <summary>
    /// Returns a new FileAccessedSortRule created with no arguments.
    /// </summary>
    public override AppendResult CreateEmpty() 
    {
         return new AudioStreamViewModel.FileAccessedSortRule<ItemType>();
    }

    /// <summary>
    /// Same steps again: 28 entries when every gate passes, 29 with a marker.
    /// </summary>
    protected override void InitializeRules()
    {
        var children = new List<AppendResult>
        {
            new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
        };

        if (FileSystemSyncView.IsInitialized)
        {
            // ExecutableRule is at index 7 here, and FileOwnerSortRule follows at index 8 because
            // FileAccessedSortRule leaves out its own type.
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.FileDateSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.EditMenuItem<ItemType>(true, false, false, true),
                new AudioStreamViewModel.FileTypeSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.FileNameSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.CompressedRule<ItemType>(true, true, false, true),
                new AudioStreamViewModel.EncryptedRule<ItemType>(true, true, false, false),
                new AudioStreamViewModel.ExecutableRule<ItemType>(true, false, false, false),
                new AudioStreamViewModel.FileOwnerSortRule<ItemType>(true, false, false, true),
            });
        }

        // The second group is unchanged.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
                new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
                new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
            });
        }

        // The third group is unchanged, adding fifteen entries.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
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

        // Closing ExitMenuItem entry.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false) ,
            });
        }

        // Children are set to false only when this instance's DisableDefaultSort is false.
        if(!DisableDefaultSort)
        {
            foreach(var c in children)
            {
                var node = c;
                node.DisableDefaultSort = false;
            }

            if(ColumnSource != null)
            {
                // The scan stops at the first GroupMarker in ColumnSource.Columns.
                foreach(var c in ColumnSource.Columns)
                {
                    var node = c;
                    if(node is GroupMarker)
                    {
                        children.Add(node);
                        break;
                    }
                }
            }
        }
        // New array assigned to Items.
        Items = children.ToArray();
    }
}

/// <summary>
/// Derives from FileListView.PropertySortColumn. It pairs the factory name CreateEmpty with the
/// build name BuildColumns.
/// </summary>
public class FileOwnerSortRule<ItemType> : FileListView.PropertySortColumn<ItemType>
{
    /// <summary>
    /// Constructor with no arguments, used by CreateEmpty.
    /// </summary>
    public FileOwnerSortRule()
    {
    }
    /// <summary>
    /// Three-flag form; readOnly is not passed.
    /// </summary>
    public FileOwnerSortRule(bool enabled, bool sortable, bool  visible)
    : base( enabled,  sortable,  visible)
    {
    }

    /// <summary>
    /// Four-flag form. FileOwnerSortRule(true, false, false, true) in the sibling lists sets
    /// enabled and visible to true and sortable and readOnly to false.
    /// </summary>
    public FileOwnerSortRule(bool enabled, bool sortable, bool readOnly, bool visible)
    : base( enabled,  sortable, readOnly, visible)
    {
    }

    /// <summary>
    /// Returns a new FileOwnerSortRule created with no arguments.
    /// </summary>
    public override AppendResult CreateEmpty() 
    {
         return new AudioStreamViewModel.FileOwnerSortRule<ItemType>();
    }

    /// <summary>
    /// Same steps as the other build methods, so 28 or 29 entries when IsInitialized holds and 1 or
    /// 2 when it does not.
    /// </summary>
    protected override void BuildColumns()
    {
        var children = new List<AppendResult>
        {
            new AudioStreamViewModel.DefaultRule<ItemType>(false, false, false, false),
        };

        if (FileSystemSyncView.IsInitialized)
        {
            // The first group ends with FileAccessedSortRule at index 8, since FileOwnerSortRule
            // leaves out its own type.
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.FileDateSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.EditMenuItem<ItemType>(true, false, false, true),
                new AudioStreamViewModel.FileTypeSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.FileNameSortGroup<ItemType>(true, false, false, true),
                new AudioStreamViewModel.CompressedRule<ItemType>(true, true, false, true),
                new AudioStreamViewModel.EncryptedRule<ItemType>(true, true, false, false),
                new AudioStreamViewModel.ExecutableRule<ItemType>(true, false, false, false),
                new AudioStreamViewModel.FileAccessedSortRule<ItemType>(true, true, false, false),
            });
        }

        // The second group is unchanged.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
                new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
                new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
            });
        }

        // The third group is unchanged.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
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

        // Closing ExitMenuItem entry.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false) ,
            });
        }

        // Whether the children are set to false and the marker is added depends on this instance's
        // own DisableDefaultSort.
        if(!DisableDefaultSort)
        {
            foreach(var c in children)
            {
                var node = c;
                node.DisableDefaultSort = false;
            }

            if(ColumnSource != null)
            {
                // Takes the first GroupMarker only.
                foreach(var c in ColumnSource.Columns)
                {
                    var node = c;
                    if(node is GroupMarker)
                    {
                        children.Add(node);
                        break;
                    }
                }
            }
        }
        // Items replaced with a new array.
        Items = children.ToArray();
    }
}

/// <summary>
/// Derives from FileListView9.MediaUriSortColumn and uses the CreateInstance/InitializeColumns
/// pair. No sibling list includes it.
/// </summary>
public class MainToolbarItems<ItemType> : FileListView9.MediaUriSortColumn<ItemType>
{
    /// <summary>
    /// Constructor with no arguments, used by CreateInstance.
    /// </summary>
    public MainToolbarItems()
    {
    }
    /// <summary>
    /// Three-flag form; readOnly is not passed.
    /// </summary>
    public MainToolbarItems(bool enabled, bool sortable, bool  visible)
    : base( enabled,  sortable,  visible)
    {
    }

    /// <summary>
    /// Four-flag form in the order enabled, sortable, readOnly, visible.
    /// </summary>
    public MainToolbarItems(bool enabled, bool sortable, bool readOnly, bool visible)
    : base( enabled,  sortable, readOnly, visible)
    {
    }

    /// <summary>
    /// Returns a new MainToolbarItems created with no arguments.
    /// </summary>
    public override AppendResult CreateInstance() 
    {
         return new AudioStreamViewModel.MainToolbarItems<ItemType>();
    }

    /// <summary>
    /// Unlike the other build methods, this adds its first ten entries without checking
    /// IsInitialized. Items therefore holds at least 10 entries, or 11 with a marker, and 29 or 30
    /// when every gate passes.
    /// </summary>
    protected override void InitializeColumns()
    {
        // The DefaultRule and the nine class entries go in together and unconditionally. Every
        // sibling class defined above appears here, since this list does not need to leave out any
        // of them.
        var children = new List<AppendResult>
            {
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
            };

        // The gated blocks start here, adding the same three entries at indexes 10 to 12.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.CommandItem<ItemType>(true, false, false, false),
                new AudioStreamViewModel.ExtendedProfileRules<ItemType>(true, false, false, false),
                new AudioStreamViewModel.AdvancedProfileRules<ItemType>(true, true, false, false),
            });
        }

        // The fifteen-entry group, at indexes 13 to 27 when the previous block ran.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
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

        // ExitMenuItem lands at index 28 when every gate passes.
        if (FileSystemSyncView.IsInitialized)
        {
            children.AddRange(new AppendResult[]
            {
                new AudioStreamViewModel.ExitMenuItem<ItemType>(false, false, false) ,
            });
        }

        // The flag step and the marker step run only when this instance's DisableDefaultSort is
        // false, and they then also cover the ten unconditional entries.
        if(!DisableDefaultSort)
        {
            foreach(var c in children)
            {
                var node = c;
                node.DisableDefaultSort = false;
            }

            if(ColumnSource != null)
            {
                // The first GroupMarker found is appended after index 28, and the scan stops
                // there.
                foreach(var c in ColumnSource.Columns)
                {
                    var node = c;
                    if(node is GroupMarker)
                    {
                        children.Add(node);
                        break;
                    }
                }
            }
        }
        // Items receives a new array of the collected entries.
        Items = children.ToArray();
    }
}

public partial class CommandItem<ItemType> : FileListView9.FileIdEqualityFilter<ItemType>
{
    /// <summary>
    /// Constructor with no arguments, used by CreateInstance. CommandItem overrides no build method
    /// in this code, so its children come from whatever the base class provides.
    /// </summary>
    public CommandItem()
    {
    }
    /// <summary>
    /// Three-flag form; readOnly is not passed.
    /// </summary>
    public CommandItem(bool enabled, bool sortable, bool  visible)
    : base( enabled,  sortable,  visible)
    {
    }

    /// <summary>
    /// Four-flag form. The sibling lists call CommandItem(true, false, false, false), which sets
    /// only enabled to true.
    /// </summary>
    public CommandItem(bool enabled, bool sortable, bool readOnly, bool visible)
    : base( enabled,  sortable, readOnly, visible)
    {
    }

    /// <summary>
    /// Returns a new CommandItem created with no arguments, not a copy of this instance.
    /// </summary>
    public override AppendResult CreateInstance() 
    {
         return new AudioStreamViewModel.CommandItem<ItemType>();
    }
}
    }
}
