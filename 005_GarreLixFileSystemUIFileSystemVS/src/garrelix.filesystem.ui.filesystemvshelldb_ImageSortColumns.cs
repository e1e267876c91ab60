/*
 * Builds sortable column lists for a file list view, and chains group-marker nodes through an
 * enumerable sort. Each of the three column-set classes fills Items in its build override by the
 * same recipe. It adds nine fixed columns, then fourteen more plus one AdvancedMenuItem when
 * FileSystemSyncView.IsInitialized is true. Unless the set's own DisableDefaultSort is set, it
 * then clears that flag on every collected column and appends the first GroupMarker found in
 * ColumnSource. Each set lists the other two sets among its fourteen extra entries but never an
 * instance of its own type, and CurrentTableNode passes Append and Advance calls to its Next node
 * after handing it a parameter expression.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Data.Linq;
using GarreLix.FileSystem.UI;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region ImageSortColumns
    public partial class ImageSortColumns : DependencyObject , IPagedDocument
    {
        public partial class DefaultColumnSet<ItemType> : FileListView10.CompressedFilter<ItemType>
        {
            /// <summary>
            /// Rebuilds the column list from scratch on every call and replaces Items with it, so
            /// earlier Items contents are not kept. For example, with sync uninitialized and
            /// default sort enabled, Items holds 9 columns, or 10 when ColumnSource has a
            /// GroupMarker; with sync initialized it holds 24, or 25 with the marker.
            /// </summary>
            protected override void BuildColumns()
            {
                // These nine entries are added unconditionally and come first, and ToArray keeps
                // this order in Items. Here only DefaultSortColumn gets false as its first
                // argument.
                var columns = new AppendResult[]
                {
                    new ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                    new ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                    new ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                    new ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                    new ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                    new ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                    new ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                    new ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                    new ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false),
                }.ToList();
                // The fourteen extra columns are added only once the sync view is initialized.
                // This block includes AuditColumnSet and DesktopEntry but no DefaultColumnSet, so
                // building this set never constructs another instance of its own type here.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                        new ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                        new ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                        new ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                        new ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                        new ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                        new ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                        new ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                        new ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                        new ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                        new ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                        new ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                        new ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                        new ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true),
                    }
                    );
                // A separate check on the same flag appends AdvancedMenuItem after all other built
                // columns. It is the only entry built with three arguments, because
                // AdvancedMenuItem declares no four-argument constructor.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false),
                    }
                    );
                // When this set's DisableDefaultSort is true, the whole block is skipped. The
                // built columns then keep whatever DisableDefaultSort value they already have, and
                // no group marker is appended.
                if (!DisableDefaultSort)
                {
                    foreach (var column in columns)
                    {
                        // Clears the flag on every built column, so default sorting is enabled
                        // down the whole list whenever it is enabled on the set itself.
                        column.DisableDefaultSort = false;
                    }

                    // The null check guards only the scan; without a ColumnSource the list ends
                    // with the built columns.
                    if (ColumnSource != null)
                    foreach (AppendResult entry in ColumnSource.Columns)
                    {
                         // The marker is added after the flag loop, so its own DisableDefaultSort
                         // is left as it was. The object from ColumnSource is added itself, not a
                         // new instance from CreateNew or CreateInstance.
                         if (entry is GroupMarker)
                         {
                             columns.Add(entry); 
                             // Stops at the first GroupMarker, so at most one marker is appended
                             // even if ColumnSource holds several.
                             break;
                         }
                    }
                }
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builds the same recipe as DefaultColumnSet, except that its sync-only block lists
        /// DefaultColumnSet where DefaultColumnSet lists AuditColumnSet. The resulting sizes are
        /// the same: 9 to 25 entries.
        /// </summary>
        public class AuditColumnSet<ItemType> : FileListView10.ChecksumSort<ItemType>
        {
            public AuditColumnSet() {}
            /// <summary>
            /// Both parameterized constructors forward their flags to the base type unchanged and
            /// in the same order. The parameterless constructor is the one CreateNew uses.
            /// </summary>
            public AuditColumnSet(bool _961226753, bool _796512723, bool _184368197):
                base(_961226753, _796512723, _184368197)
            {}
            public AuditColumnSet(bool _961226753, bool _796512723, bool __568028342, bool _184368197):
                base(_961226753, _796512723, __568028342, _184368197)
            {}
            /// <summary>
            /// The new instance comes from the parameterless constructor, so it is not given the
            /// flag values passed to this instance's constructor.
            /// </summary>
            public override AppendResult CreateNew()
            {
                var res = new ImageSortColumns.AuditColumnSet<ItemType>();
                return res;
            }
            protected override void BuildColumns()
            {
                var columns = new AppendResult[]
                {
                    new ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                    new ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                    new ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                    new ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                    new ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                    new ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                    new ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                    new ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                    new ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false),
                }.ToList();
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                        new ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                        new ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                        new ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                        new ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                        new ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                        new ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                        new ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                        new ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                        new ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                        new ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                        new ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                        new ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                        new ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true),
                    }
                    );
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false),
                    }
                    );
                // As in DefaultColumnSet, the flag reset and the marker lookup happen only when
                // default sort is enabled on this set.
                if (!DisableDefaultSort)
                {
                    foreach (var column in columns)
                    {
                        column.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    foreach (AppendResult entry in ColumnSource.Columns)
                    {
                         if (entry is GroupMarker)
                         {
                             columns.Add(entry); 
                             break;
                         }
                    }
                }
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Overrides BuildSteps rather than BuildColumns, but fills Items by the same recipe. Its
        /// sync-only block holds both other column sets and no DesktopEntry.
        /// </summary>
        public class DesktopEntry<ItemType> : FileListView10.LastWriteRule<ItemType>
        {
            public DesktopEntry() {}
            public DesktopEntry(bool _961226753, bool _796512723, bool _184368197):
                base(_961226753, _796512723, _184368197)
            {}
            public DesktopEntry(bool _961226753, bool _796512723, bool __568028342, bool _184368197):
                base(_961226753, _796512723, __568028342, _184368197)
            {}
            /// <summary>
            /// Like the other sets, it yields a parameterless instance of the same generic type, so
            /// ItemType carries over while the constructor flags do not.
            /// </summary>
            public override AppendResult CreateNew()
            {
                var res = new ImageSortColumns.DesktopEntry<ItemType>();
                return res;
            }
            protected override void BuildSteps()
            {
                var columns = new AppendResult[]
                {
                    new ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),
                    new ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),
                    new ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),
                    new ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),
                    new ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),
                    new ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),
                    new ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),
                    new ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),
                    new ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false),
                }.ToList();
                // With sync initialized this block adds 14 entries, giving 9 + 14 + 1 = 24 built
                // columns before any group marker.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),
                        new ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),
                        new ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),
                        new ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),
                        new ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),
                        new ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),
                        new ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),
                        new ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),
                        new ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),
                        new ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),
                        new ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),
                        new ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),
                        new ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),
                        new ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),
                    }
                    );
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false),
                    }
                    );
                if (!DisableDefaultSort)
                {
                    foreach (var column in columns)
                    {
                        column.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    foreach (AppendResult entry in ColumnSource.Columns)
                    {
                         if (entry is GroupMarker)
                         {
                             columns.Add(entry); 
                             break;
                         }
                    }
                }
                // Items is assigned on every path through the method, so after a call it matches
                // the IsInitialized and DisableDefaultSort values read during that call.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// A column entry used at the end of each set's list. Its cloning sets the set field on the
        /// clone after the base clone is made.
        /// </summary>
        public class AdvancedMenuItem<ItemType> : FileListView10.ArchiveSort<ItemType>
        {
            public AdvancedMenuItem() {}
            public AdvancedMenuItem(bool _961226753, bool _796512723, bool _184368197):
                base(_961226753, _796512723, _184368197)
            {}
            public override AppendResult CreateNew()
            {
                var res = new ImageSortColumns.AdvancedMenuItem<ItemType>();
                return res;
            }
            public override AppendResult CloneWithSet()
            {
                // The cast requires base.CloneWithSet to return an AdvancedMenuItem of the same
                // ItemType; any other type throws InvalidCastException here.
                var res = (ImageSortColumns.AdvancedMenuItem<ItemType>)(base.CloneWithSet());
                // Assigns this instance's set to the clone after the base call, so the clone ends
                // with this value whatever the base clone put there.
                res.set = set;
                return res;
            }
        }
        /// <summary>
        /// A group marker that acts as a link in a sort chain. It builds no columns and adds
        /// nothing to the ordering itself; it only passes the enumerable and a parameter expression
        /// on to Next.
        /// </summary>
        public class CurrentTableNode<ItemType>: GroupMarker
        {
            public override string DisplayGroup {
                get
                {
                    // Every instance reports the same constant here, and Name and Property are
                    // likewise fixed for the type.
                    return "_934635677";
                }
            }
            /// <summary>
            /// Backing field for Next. It starts null and CreateInstance does not copy it, so a new
            /// node stays unlinked until Next is assigned.
            /// </summary>
            AppendResult nextNode = null;
            public CurrentTableNode()
            {
                // Marks the node as group-only at construction, including nodes made through
                // CreateInstance.
                IsGroupOnly = true;
            }
            public override string Name 
            {
                get
                {
                    return "CurrentTable";
                }
            }
            public override string Property 
            {
                get
                {
                    return "__1879299157";
                }
            }
            /// <summary>
            /// Reads and writes nextNode with no check. Assigning null detaches the rest of the
            /// chain, after which Append leaves the enumerable untouched.
            /// </summary>
            public override AppendResult Next { get=>nextNode;
                set
                {
                    nextNode = value;
                }
            }
            /// <summary>
            /// Returns a new unlinked node of the same ItemType; this node's Next is not carried
            /// over.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                var res = new ImageSortColumns.CurrentTableNode<ItemType>();
                return res;
            }
            /// <summary>
            /// Runs one Append on this node. Only when a result comes back, M_R_T is true and that
            /// result has a Continuation does it let the continuation advance the same ref
            /// enumerable, which Append may already have replaced.
            /// </summary>
            public override void Advance<TSource>(ref IEnumerable<TSource> Enum, out bool M_R_T )
            {
                AppendResult result;
                this.Append<TSource>(ref Enum, out result, out M_R_T );
                // Example: with Next null, Append sets result to null, so no continuation runs,
                // Enum comes back as passed in and M_R_T is true.
                if (result != null && M_R_T && result.Continuation != null)
                    result.Continuation.Advance<TSource>(ref Enum, out M_R_T );

            }
             
            /// <summary>
            /// Forwards with descending set to null, so Next receives no sort direction.
            /// </summary>
            public override void Append<TSource>(ref IEnumerable<TSource> Enum, out AppendResult result, out bool M_R_T )
            {
                this.Append<TSource>(ref Enum, null, out result, out M_R_T);
            }
            public override void Append<TSource>(ref IEnumerable<TSource> Enum, Boolean? descending, out AppendResult result, out bool M_R_T )
            {
                // Both outputs are assigned before the null check, as out parameters must be on
                // every path. With no Next the caller gets true and null.
                M_R_T = true; 
                result = null;
                if (Next!= null)
                {
                    // Next receives this node's parameter expression, so what it builds is bound
                    // to the same parameter as the node above it.
                    Next.SortContext.ParameterExpr = SortContext.ParameterExpr;
                    // The cached expression is cleared right after the parameter is replaced, so
                    // Next cannot reuse an expression built around an earlier parameter.
                    Next.SortContext.CachedExpression = null;
                    Next.Append<TSource>(ref Enum, descending, out result, out M_R_T);
                }
            }
            /// <summary>
            /// Forwards exactly like the overload above, except that Next receives ControlParam
            /// instead of this node's own parameter expression.
            /// </summary>
            public override void Append<TSource>(ParameterExpression ControlParam, System.Linq.Expressions.Expression select, ref IEnumerable<TSource> Enum, Boolean? descending, out AppendResult result, out bool M_R_T )
            {
                M_R_T = true; 
                result = null;
                if (Next!= null)
                {
                    Next.SortContext.ParameterExpr = ControlParam;
                    Next.SortContext.CachedExpression = null;
                    Next.Append<TSource>(ref Enum, descending, out result, out M_R_T);
                }
            }

            /// <summary>
            /// Left empty because the node has no columns of its own to build.
            /// </summary>
            protected override void BuildColumns()
            {
            }
        }

        /// <summary>
        /// Parameterless producer of a SortableItemList12; each invocation runs whichever method
        /// the delegate instance is bound to.
        /// </summary>
        private delegate SortableItemList12 ItemSource();

        private delegate int CountGetter();

        /// <summary>
        /// Receives an index and a count together in a single call and returns nothing.
        /// </summary>
        private delegate void IndexHandler(int index, int count);

        private delegate void ItemHandler(SortableItemList12 items);
    }
}
    #endregion
