/*
 * Builds the ordered column lists that FileListView7's column sets publish as Items, and defines a
 * grouping column that passes sorting on to a chained column. DefaultColumnSet and ArchiveColumn
 * fill their lists the same way. Each starts with a fixed core of entries and adds more when
 * FileSystemSyncView.IsInitialized is true. Unless default sorting is disabled, each then turns
 * default sort back on for every entry and appends the first GroupMarker found in ColumnSource.
 * ExtraColumn carries its set over when cloned, and CurrentTableColumn holds no columns of its own
 * but hands the parameter expression and sort direction to its Next column and follows result
 * continuations.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Media.Animation;
    
    public partial class FileListView7 : DependencyObject, IPagedDocument {
        
        public partial class DefaultColumnSet<ItemType> : FileListView10.ChecksumSort<ItemType> {
            /// <summary>
            /// The resulting Items array keeps insertion order and holds 9 entries when the view is
            /// not initialized, or 24 when it is (9 core, 14 more, then ExtraColumn). One more
            /// entry follows if a group marker is appended.
            /// </summary>
            protected override void BuildColumns() {
                List<AppendResult> d;
                AppendResult e;
                // These nine core entries are present in every case; each constructor gets its
                // four flag values exactly as written here.
                d = new List<AppendResult>(new AppendResult[] { new FileListView7.FileIdSorter<ItemType>(false, false, false, false), new FileListView7.FileColumnSet<ItemType>(true, false, false, false), new FileListView7.DateColumn<ItemType>(true, false, false, false), new FileListView7.ShellSizeField<ItemType>(true, false, false, false), new FileListView7.OwnerColumn<ItemType>(true, true, false, false), new FileListView7.AttributesColumn<ItemType>(true, false, false, false), new FileListView7.PathColumn<ItemType>(true, false, false, false), new FileListView7.ShellPathField<ItemType>(true, true, false, false), new FileListView7.ShellTagField<ItemType>(true, true, false, false) });
                // ArchiveColumn is the last entry of this block, and ArchiveColumn.BuildSteps
                // lists DefaultColumnSet in the same position, so each set names the other.
                if (FileSystemSyncView.IsInitialized) {
                    List<AppendResult> v = d;
                    v.AddRange(new AppendResult[] { new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true), new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true), new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true), new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false), new FileListView7.CodeCommandSet<ItemType>(true, false, false, false), new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true), new FileListView7.ChecksumColumn<ItemType>(false, false, true, false), new FileListView7.CatalogVariantA<ItemType>(false, false, true, false), new FileListView7.CatalogVariantB<ItemType>(false, false, false, false), new FileListView7.CatalogVariantD<ItemType>(true, true, true, false), new FileListView7.CatalogVariantF<ItemType>(true, true, true, false), new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false), new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false), new FileListView7.ArchiveColumn<ItemType>(true, true, false, true) });
                }
                // This is a separate check on the same flag, so ExtraColumn lands after the 14
                // entries above and before any group marker.
                if (FileSystemSyncView.IsInitialized) {
                    List<AppendResult> x = d;
                    x.AddRange(new AppendResult[] { new FileListView7.ExtraColumn<ItemType>(false, false, false) });
                }
                // When this set disables default sorting, every entry keeps the value its
                // constructor gave it and no group marker is taken from ColumnSource.
                if (!this.DisableDefaultSort) {
                    foreach (AppendResult o in d) {
                        e = o;
                        e.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        // Only the first GroupMarker in ColumnSource.Columns is used; the break
                        // ends the scan. The same instance from ColumnSource is appended last, and
                        // if there is none the list stays unchanged.
                        foreach (AppendResult ar in this.ColumnSource.Columns) {
                            e = ar;
                            if ((e is GroupMarker)) {
                                d.Add(e);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced with a new array on each build rather than changed in place.
                this.Items = d.ToArray();
            }
        }
        
        /// <summary>
        /// ArchiveColumn builds the same step list as DefaultColumnSet's column list, except that
        /// the 23rd entry is a DefaultColumnSet instead of an ArchiveColumn.
        /// </summary>
        public class ArchiveColumn<ItemType> : FileListView10.LastWriteRule<ItemType> {
            
            public ArchiveColumn() {
            }
            
            public ArchiveColumn(bool primaryFlag, bool secondaryFlag, bool finalFlag) : 
                    base(primaryFlag, secondaryFlag, finalFlag) {
            }
            
            public ArchiveColumn(bool primaryFlag, bool secondaryFlag, bool tertiaryFlag, bool finalFlag) : 
                    base(primaryFlag, secondaryFlag, tertiaryFlag, finalFlag) {
            }
            
            /// <summary>
            /// The new instance comes from the parameterless constructor, so the flag values of
            /// this instance are not passed on.
            /// </summary>
            public override AppendResult CreateNew() {
                return new FileListView7.ArchiveColumn<ItemType>();
            }
            
            /// <summary>
            /// Follows the same order and rules as DefaultColumnSet.BuildColumns: 9 core entries,
            /// 14 more plus ExtraColumn when initialized, then an optional first GroupMarker from
            /// ColumnSource.
            /// </summary>
            protected override void BuildSteps() {
                List<AppendResult> d;
                AppendResult e;
                d = new List<AppendResult>(new AppendResult[] { new FileListView7.FileIdSorter<ItemType>(false, false, false, false), new FileListView7.FileColumnSet<ItemType>(true, false, false, false), new FileListView7.DateColumn<ItemType>(true, false, false, false), new FileListView7.ShellSizeField<ItemType>(true, false, false, false), new FileListView7.OwnerColumn<ItemType>(true, true, false, false), new FileListView7.AttributesColumn<ItemType>(true, false, false, false), new FileListView7.PathColumn<ItemType>(true, false, false, false), new FileListView7.ShellPathField<ItemType>(true, true, false, false), new FileListView7.ShellTagField<ItemType>(true, true, false, false) });
                if (FileSystemSyncView.IsInitialized) {
                    List<AppendResult> v = d;
                    v.AddRange(new AppendResult[] { new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true), new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true), new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true), new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false), new FileListView7.CodeCommandSet<ItemType>(true, false, false, false), new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true), new FileListView7.ChecksumColumn<ItemType>(false, false, true, false), new FileListView7.CatalogVariantA<ItemType>(false, false, true, false), new FileListView7.CatalogVariantB<ItemType>(false, false, false, false), new FileListView7.CatalogVariantD<ItemType>(true, true, true, false), new FileListView7.CatalogVariantF<ItemType>(true, true, true, false), new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false), new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false), new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false) });
                }
                if (FileSystemSyncView.IsInitialized) {
                    List<AppendResult> x = d;
                    x.AddRange(new AppendResult[] { new FileListView7.ExtraColumn<ItemType>(false, false, false) });
                }
                if (!this.DisableDefaultSort) {
                    foreach (AppendResult o in d) {
                        e = o;
                        e.DisableDefaultSort = false;
                    }
                    if ((this.ColumnSource != null)) {
                        foreach (AppendResult ar in this.ColumnSource.Columns) {
                            e = ar;
                            if ((e is GroupMarker)) {
                                d.Add(e);
                                break;
                            }
                        }
                    }
                }
                this.Items = d.ToArray();
            }
        }
        
        /// <summary>
        /// ExtraColumn is built with three flags instead of four and adds only cloning that keeps
        /// its set.
        /// </summary>
        public class ExtraColumn<ItemType> : FileListView10.ArchiveSort<ItemType> {
            
            public ExtraColumn() {
            }
            
            public ExtraColumn(bool primaryFlag, bool secondaryFlag, bool finalFlag) : 
                    base(primaryFlag, secondaryFlag, finalFlag) {
            }
            
            public override AppendResult CreateNew() {
                return new FileListView7.ExtraColumn<ItemType>();
            }
            
            /// <summary>
            /// The base clone is made first, then this instance's set is copied onto it, so the
            /// clone refers to the same set.
            /// </summary>
            public override AppendResult CloneWithSet() {
                AppendResult d;
                d = base.CloneWithSet();
                ((FileListView7.ExtraColumn<ItemType>)(d)).set = this.set;
                return d;
            }
        }
        
        /// <summary>
        /// CurrentTableColumn is a group marker that sorts nothing itself and forwards each Append
        /// to the column in Next.
        /// </summary>
        public class CurrentTableColumn<ItemType> : GroupMarker {
            
            private AppendResult nextColumn = null;
            
            public CurrentTableColumn() {
                // Marks this column for grouping only, set once at construction.
                this.IsGroupOnly = true;
            }
            
            /// <summary>
            /// Fixed key strings are returned as they are; anything matching on TableKey or
            /// Property depends on these exact values.
            /// </summary>
            public override string TableKey {
                get {
                    return "_95289348";
                }
            }
            
            public override string Name {
                get {
                    return "CurrentTable";
                }
            }
            
            public override string Property {
                get {
                    return "__1879299157";
                }
            }
            
            /// <summary>
            /// Next links to the column that does the work; while it is null, every Append returns
            /// a null result with proceed set to true.
            /// </summary>
            public override AppendResult Next {
                get {
                    return this.nextColumn;
                }
                set {
                    this.nextColumn = value;
                }
            }
            
            public override AppendResult CreateInstance() {
                return new FileListView7.CurrentTableColumn<ItemType>();
            }
            
            /// <summary>
            /// Example: when Append returns result R with proceed true and R.Continuation is C,
            /// traversal goes on with C.Traverse using the same, possibly replaced, Enum. If R or C
            /// is null, or proceed is false, it stops here.
            /// </summary>
            public override void Traverse<T>(ref IEnumerable<T> Enum, out bool proceed) {
                AppendResult d;
                this.Append(ref Enum, out d, out proceed);
                if (((((d != null) 
                            && (d.Continuation != null)) 
                            && proceed) 
                            == true)) {
                    d.Continuation.Traverse<T>(ref Enum, out proceed);
                }
            }
            
            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool proceed) {
                // A null direction is passed on to the directional overload unchanged.
                this.Append(ref Enum, default(bool?), out result, out proceed);
            }
            
            public override void Append<T>(ref IEnumerable<T> Enum, bool? direction, out AppendResult result, out bool proceed) {
                // These defaults mean a missing Next ends the chain quietly instead of stopping
                // the traversal.
                proceed = true;
                result = null;
                if ((this.Next != null)) {
                    // Next gets this column's parameter expression, and its cached expression is
                    // cleared so it cannot reuse one built for an earlier parameter.
                    this.Next.SortContext.ParameterExpr = this.SortContext.ParameterExpr;
                    this.Next.SortContext.CachedExpression = null;
                    // Enum is passed by reference, so Next can replace the sequence the caller
                    // sees.
                    this.Next.Append(ref Enum, direction, out result, out proceed);
                }
            }
            
            /// <summary>
            /// Works like the overload above, except that Next gets the parameter passed in here
            /// instead of this column's own.
            /// </summary>
            public override void Append<T>(ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref IEnumerable<T> Enum, bool? direction, out AppendResult result, out bool proceed) {
                proceed = true;
                result = null;
                if ((this.Next != null)) {
                    this.Next.SortContext.ParameterExpr = parameter;
                    this.Next.SortContext.CachedExpression = null;
                    this.Next.Append(ref Enum, direction, out result, out proceed);
                }
            }
            
            /// <summary>
            /// Left empty because this column has no child columns to build.
            /// </summary>
            protected override void BuildColumns() {
            }
        }
        
        /// <summary>
        /// These delegate types are private to FileListView7, so only code nested in it can declare
        /// values of them.
        /// </summary>
        private delegate SortableList ItemProvider();
        
        private delegate int CountGetter();
        
        private delegate void IndexAction(int index, int length);
        
        private delegate void ItemAction(SortableList item);
    }
}
