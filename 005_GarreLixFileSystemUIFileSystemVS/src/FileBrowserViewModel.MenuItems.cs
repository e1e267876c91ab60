/*
 * Builds, for each nested menu type, the ordered array of AppendResult steps that the type exposes
 * through its Items property. Every step-building override follows one path: it starts with a
 * FileIdSort step. When FileSystemSyncView.IsInitialized is set, it appends a fixed run of sibling
 * menu, builder and column-set steps, then an ExtraMenuItem. Unless this instance's
 * DisableDefaultSort is set, it then clears that flag on every collected step and appends the
 * first GroupMarker found in ColumnSource.Columns. The types differ in the base they extend, the
 * name of the hook they override, and whether they leave themselves out of their own sibling run.
 * Each Clone returns a fresh instance made by the parameterless constructor.
 */
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileBrowserViewModel : DependencyObject, IPagedDocument
    {
        public partial class ShellDbRootMenu<ItemType> : FileListView10.SortChain<ItemType>
        {
            /// <summary>
            /// Rebuilds Items from a new list on every call, so nothing from an earlier Items
            /// survives. With FileSystemSyncView.IsInitialized false the result is FileIdSort
            /// alone, plus one GroupMarker if one is found. With it true the list holds 1 + 15 + 1
            /// = 17 steps, and 18 once a GroupMarker is added. ShellDbRootMenu is not itself one of
            /// the fifteen sibling types, so its run contains all of them.
            /// </summary>
            protected override void InitializeSteps()
            {
                // The list starts with one element, so FileIdSort is the only step present in
                // every outcome and always sits at index 0.
                global::System.Collections.Generic.List<AppendResult> steps = new global::System.Collections.Generic.List<AppendResult>
                        {
                            // All four options are passed by name and are all false for this
                            // leading step. Because every option is a bool, swapping two
                            // positional values would still compile, so the named form is what
                            // keeps each value tied to its option.
                            new FileIdSort<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false)
                        };
                // The sibling run depends on FileSystemSyncView.IsInitialized as read at the
                // moment this override runs. The same instance can therefore end up with a
                // one-step or a seventeen-step Items, depending on when the override is called
                // relative to that initialization.
                if (FileSystemSyncView.IsInitialized)
                {
                    // AddRange keeps the listed order, and that order carries straight into Items:
                    // Open, Copy, Paste, Rename, Delete, Properties, NewFolder, NewFile, SendTo,
                    // Share, DirectoryMenuBuilder, ComputerMenuBuilder, ExtendedColumnSet, Pin,
                    // ArchivedColumnSet.
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            // Each entry carries its own fixed options. Open and Copy set only
                            // exclude_sys_last_checked. Paste adds auto_renumber. Rename, Share
                            // and DirectoryMenuBuilder set auto_renumber, include_full_path and
                            // include_implicit_hardlink_chain_steps but not
                            // exclude_sys_last_checked. NewFolder and NewFile set only
                            // include_implicit_hardlink_chain_steps.
                            new OpenMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new CopyMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new PasteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new RenameMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DeleteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PropertiesMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new NewFolderMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new NewFileMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new SendToMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ShareMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DirectoryMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new ComputerMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ExtendedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PinMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ArchivedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true)
                        });
                }
                // ExtraMenuItem is appended in its own block after the main run. Whenever it is
                // present it therefore follows ArchivedColumnSet and precedes any GroupMarker
                // added below.
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            // ExtraMenuItem uses a different three-option constructor, taking
                            // file_name, full_path and exclude_sys_last_checked, and all three are
                            // false here.
                            new ExtraMenuItem<ItemType>(file_name: false, full_path: false, exclude_sys_last_checked: false)
                        });
                }
                // Guarded by this instance's own DisableDefaultSort. When that flag is true, the
                // child steps keep whatever flag their constructors gave them and no GroupMarker
                // is looked up or appended.
                if (!this.DisableDefaultSort)
                {
                    // Clears DisableDefaultSort on each collected step, including FileIdSort and
                    // ExtraMenuItem, so this instance's enabled default sort carries down to every
                    // child. The loop runs before the GroupMarker lookup, so a marker appended
                    // afterwards keeps the flag it has in ColumnSource.
                    foreach (AppendResult step in steps)
                    {
                        // current holds the same reference as the list entry, so the assignment
                        // below changes the step object that ends up in Items.
                        AppendResult current = step;
                        current.DisableDefaultSort = false;
                    }
                    // With no ColumnSource the marker lookup is skipped. Items then ends with
                    // ExtraMenuItem, or consists of FileIdSort alone when FileSystemSyncView was
                    // not initialized.
                    if (this.ColumnSource != null)
                    {
                        // Walks ColumnSource.Columns in its own order. For example, with Columns
                        // holding a plain column, marker m1, another column, then marker m2, only
                        // m1 is appended. An empty Columns appends nothing.
                        foreach (AppendResult column in this.ColumnSource.Columns)
                        {
                            AppendResult candidate = column;
                            // A type test rather than a cast, so columns of any other type are
                            // passed over without throwing.
                            if (candidate is GroupMarker)
                            {
                                // The marker is added as the very object ColumnSource holds, with
                                // no Clone call, so that object is shared between ColumnSource and
                                // this Items array.
                                steps.Add(candidate);
                                // The break limits the result to at most one GroupMarker. Without
                                // it, every marker in Columns would be appended, in Columns order.
                                break;
                            }
                        }
                    }
                }
                // ToArray copies the list into a new array, so Items keeps the order built above
                // and later changes to the local list cannot reach it.
                this.Items = steps.ToArray();
            }
        }



        /// <summary>
        /// Extends FileListView10.ArchiveFilter2. Its step builder leaves DeleteMenuItem out of its
        /// own sibling run, so that run has fourteen entries instead of fifteen.
        /// </summary>
        public class DeleteMenuItem<ItemType> : FileListView10.ArchiveFilter2<ItemType>
        {
            /// <summary>
            /// Leaves all four options at whatever the base type sets by default. Clone builds its
            /// result through this constructor.
            /// </summary>
            public DeleteMenuItem()
            {
            }

            /// <summary>
            /// Forwards auto_renumber, include_full_path and include_implicit_hardlink_chain_steps
            /// to the base unchanged, leaving exclude_sys_last_checked to the base.
            /// </summary>
            public DeleteMenuItem(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps)
            {
            }

            /// <summary>
            /// The four-option form is the one every step builder in this file calls, by name, when
            /// it creates a DeleteMenuItem child. Those calls pass auto_renumber true and the other
            /// three options false.
            /// </summary>
            public DeleteMenuItem(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps, bool exclude_sys_last_checked)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked)
            {
            }

            /// <summary>
            /// Returns a new DeleteMenuItem from the parameterless constructor, so the result does
            /// not carry over the options or the Items of the instance being cloned.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileBrowserViewModel.DeleteMenuItem<ItemType>();
            }

            /// <summary>
            /// Performs the same build sequence as ShellDbRootMenu. With FileSystemSyncView
            /// initialized it yields 1 + 14 + 1 = 16 steps, or 17 with a GroupMarker, because
            /// DeleteMenuItem is not in its own run.
            /// </summary>
            protected override void InitializeSteps()
            {
                global::System.Collections.Generic.List<AppendResult> steps = new global::System.Collections.Generic.List<AppendResult>
                        {
                            new FileIdSort<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false)
                        };
                // In this run, Rename is followed directly by Properties, the position where
                // DeleteMenuItem sits in the runs of the other types.
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new OpenMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new CopyMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new PasteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new RenameMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new PropertiesMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new NewFolderMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new NewFileMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new SendToMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ShareMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DirectoryMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new ComputerMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ExtendedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PinMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ArchivedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true)
                        });
                }
                // ExtraMenuItem is again appended as the last conditional step, ahead of any
                // GroupMarker.
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new ExtraMenuItem<ItemType>(file_name: false, full_path: false, exclude_sys_last_checked: false)
                        });
                }
                // When DisableDefaultSort is clear, the fourteen siblings, FileIdSort and
                // ExtraMenuItem all have their flag cleared, giving sixteen objects when
                // initialized.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        AppendResult current = step;
                        current.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                    {
                        // Only the first GroupMarker in ColumnSource.Columns is taken, exactly as
                        // in the other builders.
                        foreach (AppendResult column in this.ColumnSource.Columns)
                        {
                            AppendResult candidate = column;
                            if (candidate is GroupMarker)
                            {
                                steps.Add(candidate);
                                break;
                            }
                        }
                    }
                }
                // The 16- or 17-element array replaces any earlier Items wholesale.
                this.Items = steps.ToArray();
            }
        }



        /// <summary>
        /// Extends FileListView10.CreateTimeSort. Its builder leaves PropertiesMenuItem out of its
        /// own sibling run.
        /// </summary>
        public class PropertiesMenuItem<ItemType> : FileListView10.CreateTimeSort<ItemType>
        {
            /// <summary>
            /// Keeps the base defaults for every option and is the constructor Clone uses.
            /// </summary>
            public PropertiesMenuItem()
            {
            }

            /// <summary>
            /// Passes the three options straight to the base, which sets exclude_sys_last_checked
            /// itself.
            /// </summary>
            public PropertiesMenuItem(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps)
            {
            }

            /// <summary>
            /// The step builders create PropertiesMenuItem through this constructor with
            /// auto_renumber, include_full_path and exclude_sys_last_checked true and
            /// include_implicit_hardlink_chain_steps false.
            /// </summary>
            public PropertiesMenuItem(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps, bool exclude_sys_last_checked)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked)
            {
            }

            /// <summary>
            /// Produces a default-constructed PropertiesMenuItem rather than a copy of this
            /// instance's options.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileBrowserViewModel.PropertiesMenuItem<ItemType>();
            }

            /// <summary>
            /// With FileSystemSyncView initialized the count is 1 + 14 + 1 = 16, or 17 with a
            /// GroupMarker. The FileIdSort-only case gives 1, or 2 with a marker.
            /// </summary>
            protected override void InitializeSteps()
            {
                global::System.Collections.Generic.List<AppendResult> steps = new global::System.Collections.Generic.List<AppendResult>
                        {
                            new FileIdSort<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false)
                        };
                // This run goes from DeleteMenuItem straight to NewFolderMenuItem, skipping the
                // Properties slot.
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new OpenMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new CopyMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new PasteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new RenameMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DeleteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new NewFolderMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new NewFileMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new SendToMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ShareMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DirectoryMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new ComputerMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ExtendedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PinMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ArchivedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true)
                        });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new ExtraMenuItem<ItemType>(file_name: false, full_path: false, exclude_sys_last_checked: false)
                        });
                }
                // The flag propagation and the marker lookup below apply only while this
                // PropertiesMenuItem's own DisableDefaultSort is false.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        AppendResult current = step;
                        current.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                    {
                        foreach (AppendResult column in this.ColumnSource.Columns)
                        {
                            AppendResult candidate = column;
                            if (candidate is GroupMarker)
                            {
                                steps.Add(candidate);
                                break;
                            }
                        }
                    }
                }
                // Items becomes the finished array, with FileIdSort first and any GroupMarker
                // last.
                this.Items = steps.ToArray();
            }
        }



        /// <summary>
        /// Extends FileListView10.IsDirectorySort and fills the InitializeChain hook, with the same
        /// build sequence as the other types.
        /// </summary>
        public class ShellDbMenuVariantC<ItemType> : FileListView10.IsDirectorySort<ItemType>
        {
            /// <summary>
            /// Default construction leaves all four options to the base. Clone relies on this.
            /// </summary>
            public ShellDbMenuVariantC()
            {
            }

            /// <summary>
            /// Three-option pass-through to the IsDirectorySort base.
            /// </summary>
            public ShellDbMenuVariantC(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps)
            {
            }

            /// <summary>
            /// Four-option pass-through. None of the step lists in this file creates a
            /// ShellDbMenuVariantC child.
            /// </summary>
            public ShellDbMenuVariantC(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps, bool exclude_sys_last_checked)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked)
            {
            }

            /// <summary>
            /// Returns a fresh ShellDbMenuVariantC with default options, not a copy of this one.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileBrowserViewModel.ShellDbMenuVariantC<ItemType>();
            }

            /// <summary>
            /// Because ShellDbMenuVariantC is not one of the listed siblings, its run holds all
            /// fifteen entries. When initialized this gives 1 + 15 + 1 = 17 steps, or 18 with a
            /// GroupMarker.
            /// </summary>
            protected override void InitializeChain()
            {
                global::System.Collections.Generic.List<AppendResult> steps = new global::System.Collections.Generic.List<AppendResult>
                        {
                            new FileIdSort<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false)
                        };
                // The full fifteen-entry run is appended only under
                // FileSystemSyncView.IsInitialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Every sibling type from Open to ArchivedColumnSet appears here, including
                    // DeleteMenuItem and PropertiesMenuItem.
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new OpenMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new CopyMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new PasteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new RenameMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DeleteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PropertiesMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new NewFolderMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new NewFileMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new SendToMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ShareMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DirectoryMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new ComputerMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ExtendedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PinMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ArchivedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true)
                        });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new ExtraMenuItem<ItemType>(file_name: false, full_path: false, exclude_sys_last_checked: false)
                        });
                }
                // When this instance's DisableDefaultSort is true, the method skips straight to
                // building Items, so the result has no GroupMarker.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        AppendResult current = step;
                        current.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                    {
                        // Columns is enumerated only up to the first GroupMarker, so a long column
                        // list costs no more than reaching that marker.
                        foreach (AppendResult column in this.ColumnSource.Columns)
                        {
                            AppendResult candidate = column;
                            if (candidate is GroupMarker)
                            {
                                steps.Add(candidate);
                                break;
                            }
                        }
                    }
                }
                // The finished array replaces Items in a single assignment.
                this.Items = steps.ToArray();
            }
        }



        /// <summary>
        /// Extends FileListView10.FileExistsFilter and overrides InitializeChain. Its builder
        /// leaves NewFolderMenuItem out of its own run.
        /// </summary>
        public class NewFolderMenuItem<ItemType> : FileListView10.FileExistsFilter<ItemType>
        {
            /// <summary>
            /// Parameterless form used by Clone; every option keeps the base default.
            /// </summary>
            public NewFolderMenuItem()
            {
            }

            /// <summary>
            /// Forwards three options to the FileExistsFilter base.
            /// </summary>
            public NewFolderMenuItem(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps)
            {
            }

            /// <summary>
            /// The builders create NewFolderMenuItem through this constructor with only
            /// include_implicit_hardlink_chain_steps set to true.
            /// </summary>
            public NewFolderMenuItem(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps, bool exclude_sys_last_checked)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked)
            {
            }

            /// <summary>
            /// Gives back a default NewFolderMenuItem, so options set on this instance are not part
            /// of the clone.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileBrowserViewModel.NewFolderMenuItem<ItemType>();
            }

            /// <summary>
            /// With FileSystemSyncView initialized this produces 1 + 14 + 1 = 16 steps, or 17 with
            /// a GroupMarker.
            /// </summary>
            protected override void InitializeChain()
            {
                global::System.Collections.Generic.List<AppendResult> steps = new global::System.Collections.Generic.List<AppendResult>
                        {
                            new FileIdSort<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false)
                        };
                if (FileSystemSyncView.IsInitialized)
                {
                    // Here PropertiesMenuItem is followed directly by NewFileMenuItem, the spot
                    // NewFolderMenuItem fills in the other runs.
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new OpenMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new CopyMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new PasteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new RenameMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DeleteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PropertiesMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new NewFileMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new SendToMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ShareMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DirectoryMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new ComputerMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ExtendedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PinMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ArchivedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true)
                        });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new ExtraMenuItem<ItemType>(file_name: false, full_path: false, exclude_sys_last_checked: false)
                        });
                }
                // The same DisableDefaultSort guard as in every builder decides both the flag
                // propagation and the marker lookup.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        AppendResult current = step;
                        current.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                    {
                        foreach (AppendResult column in this.ColumnSource.Columns)
                        {
                            AppendResult candidate = column;
                            if (candidate is GroupMarker)
                            {
                                steps.Add(candidate);
                                break;
                            }
                        }
                    }
                }
                // Items ends up with FileIdSort first and, when present, ExtraMenuItem and then
                // the GroupMarker last.
                this.Items = steps.ToArray();
            }
        }



        /// <summary>
        /// Extends FileListView10.CreatedSort. Its InitializeChain leaves NewFileMenuItem out of
        /// its own run.
        /// </summary>
        public class NewFileMenuItem<ItemType> : FileListView10.CreatedSort<ItemType>
        {
            /// <summary>
            /// Default constructor; Clone's result comes from here.
            /// </summary>
            public NewFileMenuItem()
            {
            }

            /// <summary>
            /// Passes three options through to the CreatedSort base.
            /// </summary>
            public NewFileMenuItem(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps)
            {
            }

            /// <summary>
            /// The builders use this form with include_implicit_hardlink_chain_steps true and the
            /// other three options false, the same pattern as NewFolderMenuItem.
            /// </summary>
            public NewFileMenuItem(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps, bool exclude_sys_last_checked)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked)
            {
            }

            /// <summary>
            /// Creates a default NewFileMenuItem rather than copying the current one.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileBrowserViewModel.NewFileMenuItem<ItemType>();
            }

            /// <summary>
            /// When initialized the count is 16 steps, rising to 17 if ColumnSource supplies a
            /// GroupMarker.
            /// </summary>
            protected override void InitializeChain()
            {
                global::System.Collections.Generic.List<AppendResult> steps = new global::System.Collections.Generic.List<AppendResult>
                        {
                            new FileIdSort<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false)
                        };
                if (FileSystemSyncView.IsInitialized)
                {
                    // NewFolderMenuItem is followed directly by SendToMenuItem here, since
                    // NewFileMenuItem does not list itself.
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new OpenMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new CopyMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new PasteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new RenameMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DeleteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PropertiesMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new NewFolderMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new SendToMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ShareMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DirectoryMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new ComputerMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ExtendedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PinMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ArchivedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true)
                        });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new ExtraMenuItem<ItemType>(file_name: false, full_path: false, exclude_sys_last_checked: false)
                        });
                }
                // Clearing the children's flag happens only while this NewFileMenuItem's default
                // sort is enabled.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        AppendResult current = step;
                        current.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                    {
                        foreach (AppendResult column in this.ColumnSource.Columns)
                        {
                            AppendResult candidate = column;
                            if (candidate is GroupMarker)
                            {
                                steps.Add(candidate);
                                break;
                            }
                        }
                    }
                }
                // The array built here fully replaces Items.
                this.Items = steps.ToArray();
            }
        }



        /// <summary>
        /// Extends FileListView10.AccessedSort and fills the BuildFilters hook. Its run leaves
        /// SendToMenuItem out.
        /// </summary>
        public class SendToMenuItem<ItemType> : FileListView10.AccessedSort<ItemType>
        {
            /// <summary>
            /// Default constructor used by Clone.
            /// </summary>
            public SendToMenuItem()
            {
            }

            /// <summary>
            /// Three-option pass-through to AccessedSort.
            /// </summary>
            public SendToMenuItem(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps)
            {
            }

            /// <summary>
            /// Every builder that lists SendToMenuItem creates it here with all four options false.
            /// </summary>
            public SendToMenuItem(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps, bool exclude_sys_last_checked)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked)
            {
            }

            /// <summary>
            /// Returns a new SendToMenuItem with base-default options.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileBrowserViewModel.SendToMenuItem<ItemType>();
            }

            /// <summary>
            /// Runs the shared build sequence under the BuildFilters name. When initialized it
            /// gives 1 + 14 + 1 = 16 steps, or 17 with a GroupMarker.
            /// </summary>
            protected override void BuildFilters()
            {
                global::System.Collections.Generic.List<AppendResult> steps = new global::System.Collections.Generic.List<AppendResult>
                        {
                            new FileIdSort<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false)
                        };
                if (FileSystemSyncView.IsInitialized)
                {
                    // NewFileMenuItem is followed directly by ShareMenuItem, the SendTo slot being
                    // absent.
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new OpenMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new CopyMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new PasteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new RenameMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DeleteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PropertiesMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new NewFolderMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new NewFileMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new ShareMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DirectoryMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new ComputerMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ExtendedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PinMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ArchivedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true)
                        });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new ExtraMenuItem<ItemType>(file_name: false, full_path: false, exclude_sys_last_checked: false)
                        });
                }
                // The DisableDefaultSort of this SendToMenuItem, not of its children, decides
                // whether the propagation and the lookup run.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        AppendResult current = step;
                        current.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                    {
                        foreach (AppendResult column in this.ColumnSource.Columns)
                        {
                            AppendResult candidate = column;
                            if (candidate is GroupMarker)
                            {
                                steps.Add(candidate);
                                break;
                            }
                        }
                    }
                }
                // Items is set once, at the end, from the complete list.
                this.Items = steps.ToArray();
            }
        }



        /// <summary>
        /// Extends FileListView10.ArchiveFilter, not ArchiveFilter2, and overrides BuildFilters.
        /// Its run holds all fifteen siblings.
        /// </summary>
        public class ShellDbMenuVariantG<ItemType> : FileListView10.ArchiveFilter<ItemType>
        {
            /// <summary>
            /// Default constructor; Clone uses it.
            /// </summary>
            public ShellDbMenuVariantG()
            {
            }

            /// <summary>
            /// Forwards three options to ArchiveFilter.
            /// </summary>
            public ShellDbMenuVariantG(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps)
            {
            }

            /// <summary>
            /// Four-option pass-through. ShellDbMenuVariantG is not created as a child by any
            /// builder in this file.
            /// </summary>
            public ShellDbMenuVariantG(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps, bool exclude_sys_last_checked)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked)
            {
            }

            /// <summary>
            /// Fresh ShellDbMenuVariantG with default options.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileBrowserViewModel.ShellDbMenuVariantG<ItemType>();
            }

            /// <summary>
            /// Not being a listed sibling, this type gets the full run: 17 steps when initialized,
            /// or 18 with a GroupMarker.
            /// </summary>
            protected override void BuildFilters()
            {
                global::System.Collections.Generic.List<AppendResult> steps = new global::System.Collections.Generic.List<AppendResult>
                        {
                            new FileIdSort<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false)
                        };
                if (FileSystemSyncView.IsInitialized)
                {
                    // Full fifteen-entry run, identical in order and options to the one in
                    // ShellDbRootMenu.
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new OpenMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new CopyMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new PasteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new RenameMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DeleteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PropertiesMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new NewFolderMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new NewFileMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new SendToMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ShareMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DirectoryMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new ComputerMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ExtendedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PinMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ArchivedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true)
                        });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new ExtraMenuItem<ItemType>(file_name: false, full_path: false, exclude_sys_last_checked: false)
                        });
                }
                // The same guard as in the other builders decides whether DisableDefaultSort is
                // cleared on the steps and whether a GroupMarker is appended.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        AppendResult current = step;
                        current.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                    {
                        foreach (AppendResult column in this.ColumnSource.Columns)
                        {
                            AppendResult candidate = column;
                            if (candidate is GroupMarker)
                            {
                                steps.Add(candidate);
                                break;
                            }
                        }
                    }
                }
                // Items receives the finished array.
                this.Items = steps.ToArray();
            }
        }



        /// <summary>
        /// Extends FileListView10.AttributeSort. Its BuildFilters leaves ShareMenuItem out of its
        /// own run.
        /// </summary>
        public class ShareMenuItem<ItemType> : FileListView10.AttributeSort<ItemType>
        {
            /// <summary>
            /// Default constructor used by Clone.
            /// </summary>
            public ShareMenuItem()
            {
            }

            /// <summary>
            /// Three-option pass-through to AttributeSort.
            /// </summary>
            public ShareMenuItem(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps)
            {
            }

            /// <summary>
            /// The builders create ShareMenuItem here with auto_renumber, include_full_path and
            /// include_implicit_hardlink_chain_steps true and exclude_sys_last_checked false.
            /// </summary>
            public ShareMenuItem(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps, bool exclude_sys_last_checked)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked)
            {
            }

            /// <summary>
            /// Creates a default ShareMenuItem; the options of this instance are not copied.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileBrowserViewModel.ShareMenuItem<ItemType>();
            }

            /// <summary>
            /// With FileSystemSyncView initialized this yields 16 steps, or 17 with a GroupMarker.
            /// </summary>
            protected override void BuildFilters()
            {
                global::System.Collections.Generic.List<AppendResult> steps = new global::System.Collections.Generic.List<AppendResult>
                        {
                            new FileIdSort<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false)
                        };
                if (FileSystemSyncView.IsInitialized)
                {
                    // SendToMenuItem is followed directly by DirectoryMenuBuilder in this run.
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new OpenMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new CopyMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new PasteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new RenameMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DeleteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PropertiesMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new NewFolderMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new NewFileMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new SendToMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new DirectoryMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new ComputerMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ExtendedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PinMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ArchivedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true)
                        });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new ExtraMenuItem<ItemType>(file_name: false, full_path: false, exclude_sys_last_checked: false)
                        });
                }
                // Propagation and the marker lookup run only while this ShareMenuItem's
                // DisableDefaultSort is false.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        AppendResult current = step;
                        current.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                    {
                        foreach (AppendResult column in this.ColumnSource.Columns)
                        {
                            AppendResult candidate = column;
                            if (candidate is GroupMarker)
                            {
                                steps.Add(candidate);
                                break;
                            }
                        }
                    }
                }
                // Items gets the complete array in one assignment.
                this.Items = steps.ToArray();
            }
        }



        /// <summary>
        /// Extends FileListView10.DefaultColumnSet and overrides BuildColumns. Its run holds all
        /// fifteen siblings.
        /// </summary>
        public class ShellDbMenuVariantI<ItemType> : FileListView10.DefaultColumnSet<ItemType>
        {
            /// <summary>
            /// Default constructor; Clone uses it.
            /// </summary>
            public ShellDbMenuVariantI()
            {
            }

            /// <summary>
            /// Forwards three options to DefaultColumnSet.
            /// </summary>
            public ShellDbMenuVariantI(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps)
            {
            }

            /// <summary>
            /// The third parameter here is suppressDefaultExclusion and the fourth is
            /// include_implicit_hardlink_chain_steps. Both are forwarded in that position order,
            /// unlike the other types, whose third and fourth parameters are
            /// include_implicit_hardlink_chain_steps and exclude_sys_last_checked.
            /// </summary>
            public ShellDbMenuVariantI(bool auto_renumber, bool include_full_path, bool suppressDefaultExclusion, bool include_implicit_hardlink_chain_steps)
                : base(auto_renumber, include_full_path, suppressDefaultExclusion, include_implicit_hardlink_chain_steps)
            {
            }

            /// <summary>
            /// Returns a new ShellDbMenuVariantI built with default options.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileBrowserViewModel.ShellDbMenuVariantI<ItemType>();
            }

            /// <summary>
            /// The same build sequence under the BuildColumns name, giving 17 steps when
            /// initialized and 18 with a GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                global::System.Collections.Generic.List<AppendResult> steps = new global::System.Collections.Generic.List<AppendResult>
                        {
                            new FileIdSort<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false)
                        };
                if (FileSystemSyncView.IsInitialized)
                {
                    // The full fifteen-entry run, in the same order as the other full runs.
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new OpenMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new CopyMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new PasteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new RenameMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DeleteMenuItem<ItemType>(auto_renumber: true, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PropertiesMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true),
                            new NewFolderMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new NewFileMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new SendToMenuItem<ItemType>(auto_renumber: false, include_full_path: false, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ShareMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new DirectoryMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: true, exclude_sys_last_checked: false),
                            new ComputerMenuBuilder<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ExtendedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new PinMenuItem<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: false),
                            new ArchivedColumnSet<ItemType>(auto_renumber: true, include_full_path: true, include_implicit_hardlink_chain_steps: false, exclude_sys_last_checked: true)
                        });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new global::System.Collections.Generic.List<AppendResult>
                        {
                            new ExtraMenuItem<ItemType>(file_name: false, full_path: false, exclude_sys_last_checked: false)
                        });
                }
                // The same DisableDefaultSort guard controls both the child-flag loop and the
                // GroupMarker lookup.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        AppendResult current = step;
                        current.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                    {
                        foreach (AppendResult column in this.ColumnSource.Columns)
                        {
                            AppendResult candidate = column;
                            if (candidate is GroupMarker)
                            {
                                steps.Add(candidate);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced by the finished array.
                this.Items = steps.ToArray();
            }
        }



        public partial class DirectoryMenuBuilder<ItemType> : FileListView10.EncryptedSort<ItemType>
        {
            /// <summary>
            /// DirectoryMenuBuilder extends FileListView10.EncryptedSort. This parameterless
            /// constructor leaves its options to that base and supplies Clone's result.
            /// </summary>
            public DirectoryMenuBuilder()
            {
            }

            /// <summary>
            /// Forwards three options to EncryptedSort.
            /// </summary>
            public DirectoryMenuBuilder(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps)
            {
            }

            /// <summary>
            /// The step builders in this file use this form with auto_renumber, include_full_path
            /// and include_implicit_hardlink_chain_steps true and exclude_sys_last_checked false.
            /// </summary>
            public DirectoryMenuBuilder(bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps, bool exclude_sys_last_checked)
                : base(auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked)
            {
            }

            /// <summary>
            /// Returns a fresh DirectoryMenuBuilder from the parameterless constructor, not a copy
            /// of this instance's options.
            /// </summary>
            public override AppendResult Clone()
            {
                return new FileBrowserViewModel.DirectoryMenuBuilder<ItemType>();
            }
        }
    }
}
