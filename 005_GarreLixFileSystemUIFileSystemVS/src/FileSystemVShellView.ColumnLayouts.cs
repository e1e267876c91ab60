/*
 * Defines generic column layouts for the file list of FileSystemVShellView, and a group-marker
 * column that forwards sorting to a chained column. Each layout that builds a list fills its Items
 * array in one override. It adds four columns that are always present. While
 * FileSystemSyncView.IsInitialized is true, it also adds a long block of further columns and a
 * GroupLayout. When default sorting is not disabled, it then appends the first GroupMarker found
 * in ColumnSource.Columns. Several of those columns are layouts from this file, and each
 * list-building layout leaves its own type out of its list. CurrentTableColumn holds no columns;
 * its Append overloads hand the enum, sort direction and parameter expression to whatever Next
 * points at, and ApplyTo then runs the returned column's Continuation.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

#endregion

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    #region FileSystemVShellView

    public partial class FileSystemVShellView : DependencyObject, IPagedDocument {

        #region DefaultColumnLayout

        public partial class DefaultColumnLayout<ItemType> : FileListView10.TemporaryFlagColumn<ItemType> {

            /// <summary>
            /// Builds the column set in a fixed order and publishes it through Items in one
            /// assignment at the end of this method. Counting: with IsInitialized false and a
            /// GroupMarker found, Items gets 4 + 1 = 5 entries. With IsInitialized true it gets 4 +
            /// 15 + 1 GroupLayout + 1 marker = 21, or 20 when DisableDefaultSort is set or no
            /// marker exists.
            /// </summary>
            protected override void BuildColumns() {
                List<AppendResult> columns;
                AppendResult column;

                // The four leading columns do not depend on sync state, so a layout built before
                // FileSystemSyncView is initialized still has them.
                columns = new List<AppendResult>(new AppendResult[]{
                                 new BasicMenuItem<ItemType>(false,false,false,false),
                                 new AttrLayout<ItemType>(true,false,false,false),
                                 new ActionMenuItem<ItemType>(true,false,false,false),
                                 new ComboColumn<ItemType>(true,true,false,false)
} );
                // These columns are added only when FileSystemSyncView reports it is initialized
                // at build time; nothing in this method revisits the list if the flag turns true
                // later.
                if(FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[]{
                                                                     new ArchiveShellItem<ItemType>(false,false,false,true),
                                                                     new ContextMenuItem<ItemType>(false,false,false,true),
                                                                     new CheckedMenuItem<ItemType>(true,false,false,true),
                                                                     new CompactShellRules<ItemType>(true,true,true,false),
                                                                     new BitrateLayout<ItemType>(true,false,false,false),
                                                                     new ChannelLayout<ItemType>(true,true,false,true),
                                                                     new ExportMenuEntry<ItemType>(false,false,true,false),
                                                                     new CodecLayout<ItemType>(false,false,true,false),
                                                                     new ArchiveMenuEntry<ItemType>(false,false,false,false),
                                                                     new DeferredShellItem<ItemType>(true,true,true,false),
                                                                     new CompactShellView<ItemType>(true,true,true,false),
                                                                     new ExtendedColumnLayout<ItemType>(true,true,false,false),
                                                                     new CompactColumnLayout<ItemType>(true,true,false,false),
                                                                     new DiscLayout<ItemType>(true,true,false,false),
                                                                     new ExtendedShellItem<ItemType>(true,true,false,true)
});
                // GroupLayout goes after the sync-dependent block and before any carried-over
                // marker, under a second read of the same flag; it is the only column here built
                // with the three-flag constructor.
                if(FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[]{new GroupLayout<ItemType>(false,false,false)});
                // When the layout allows default sorting, every column in the list, GroupLayout
                // included, has its own DisableDefaultSort forced to false, whatever value it held
                // after construction. When the layout disables it, the columns keep their own
                // values and no marker is carried over.
                if(!DisableDefaultSort) {
                    foreach(AppendResult item in columns){
                        column=item;
                        column.DisableDefaultSort=false;
                    }
                    // A null ColumnSource is allowed and simply skips the carry-over, leaving the
                    // list as built above.
                    if(ColumnSource!=null) {
                        foreach(AppendResult existing in ColumnSource.Columns){
                            column=existing;
                            // Only the first GroupMarker is taken, and the same object is appended
                            // rather than a new one, so it is shared between ColumnSource.Columns
                            // and this layout's Items.
                            if(column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                // ToArray snapshots the list, so later changes to the local list would not reach
                // Items.
                Items=columns.ToArray();
            }
        }

        #endregion

        #region ExtendedColumnLayout

        /// <summary>
        /// Layout whose BuildColumns repeats the default list but without an ExtendedColumnLayout
        /// entry, so building it never constructs another ExtendedColumnLayout.
        /// </summary>
        public class ExtendedColumnLayout<ItemType> : FileListView10.DateSortRule<ItemType> {

            public ExtendedColumnLayout():base(){}
            /// <summary>
            /// The three-flag overload passes no flag3 and leaves that value to the base class.
            /// </summary>
            public ExtendedColumnLayout(bool flag1,bool flag2,bool flag4):base(flag1,flag2,flag4){}
            public ExtendedColumnLayout(bool flag1,bool flag2,bool flag3,bool flag4):base(flag1,flag2,flag3,flag4){}
            /// <summary>
            /// Factory returning a fresh layout through the parameterless constructor, so flags
            /// given to the other constructors are not carried into the new instance by this
            /// method.
            /// </summary>
            public override AppendResult CreateInstance() {return new ExtendedColumnLayout<ItemType>();}
            protected override void BuildColumns() {
                List<AppendResult> columns;
                AppendResult column;

                columns = new List<AppendResult>(new AppendResult[]{
                                 new BasicMenuItem<ItemType>(false,false,false,false),
                                 new AttrLayout<ItemType>(true,false,false,false),
                                 new ActionMenuItem<ItemType>(true,false,false,false),
                                 new ComboColumn<ItemType>(true,true,false,false)
} );
                // Same sync-dependent block as DefaultColumnLayout minus ExtendedColumnLayout: 14
                // columns instead of 15, so a fully populated build yields at most 4 + 14 + 1 + 1
                // = 20 entries.
                if(FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[]{
                                                                     new ArchiveShellItem<ItemType>(false,false,false,true),
                                                                     new ContextMenuItem<ItemType>(false,false,false,true),
                                                                     new CheckedMenuItem<ItemType>(true,false,false,true),
                                                                     new CompactShellRules<ItemType>(true,true,true,false),
                                                                     new BitrateLayout<ItemType>(true,false,false,false),
                                                                     new ChannelLayout<ItemType>(true,true,false,true),
                                                                     new ExportMenuEntry<ItemType>(false,false,true,false),
                                                                     new CodecLayout<ItemType>(false,false,true,false),
                                                                     new ArchiveMenuEntry<ItemType>(false,false,false,false),
                                                                     new DeferredShellItem<ItemType>(true,true,true,false),
                                                                     new CompactShellView<ItemType>(true,true,true,false),
                                                                     new CompactColumnLayout<ItemType>(true,true,false,false),
                                                                     new DiscLayout<ItemType>(true,true,false,false),
                                                                     new ExtendedShellItem<ItemType>(true,true,false,true)
});
                if(FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[]{new GroupLayout<ItemType>(false,false,false)});
                if(!DisableDefaultSort) {
                    foreach(AppendResult item in columns){
                        column=item;
                        column.DisableDefaultSort=false;
                    }
                    if(ColumnSource!=null) {
                        foreach(AppendResult existing in ColumnSource.Columns){
                            column=existing;
                            if(column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items=columns.ToArray();
            }
        }

        #endregion

        #region CompactColumnLayout

        /// <summary>
        /// Compact variant with identical build steps; CompactColumnLayout is left out of its own
        /// list while ExtendedColumnLayout is kept.
        /// </summary>
        public class CompactColumnLayout<ItemType> : FileListView10.CompressedFilter<ItemType> {

            public CompactColumnLayout():base(){}
            public CompactColumnLayout(bool flag1,bool flag2,bool flag4):base(flag1,flag2,flag4){}
            public CompactColumnLayout(bool flag1,bool flag2,bool flag3,bool flag4):base(flag1,flag2,flag3,flag4){}
            /// <summary>
            /// This class overrides CreateNew rather than CreateInstance; like the factory above,
            /// it returns an instance built with default flags.
            /// </summary>
            public override AppendResult CreateNew() {return new CompactColumnLayout<ItemType>();}
            protected override void BuildColumns() {
                List<AppendResult> columns;
                AppendResult column;

                columns = new List<AppendResult>(new AppendResult[]{
                                 new BasicMenuItem<ItemType>(false,false,false,false),
                                 new AttrLayout<ItemType>(true,false,false,false),
                                 new ActionMenuItem<ItemType>(true,false,false,false),
                                 new ComboColumn<ItemType>(true,true,false,false)
} );
                if(FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[]{
                                                                     new ArchiveShellItem<ItemType>(false,false,false,true),
                                                                     new ContextMenuItem<ItemType>(false,false,false,true),
                                                                     new CheckedMenuItem<ItemType>(true,false,false,true),
                                                                     new CompactShellRules<ItemType>(true,true,true,false),
                                                                     new BitrateLayout<ItemType>(true,false,false,false),
                                                                     new ChannelLayout<ItemType>(true,true,false,true),
                                                                     new ExportMenuEntry<ItemType>(false,false,true,false),
                                                                     new CodecLayout<ItemType>(false,false,true,false),
                                                                     new ArchiveMenuEntry<ItemType>(false,false,false,false),
                                                                     new DeferredShellItem<ItemType>(true,true,true,false),
                                                                     new CompactShellView<ItemType>(true,true,true,false),
                                                                     new ExtendedColumnLayout<ItemType>(true,true,false,false),
                                                                     new DiscLayout<ItemType>(true,true,false,false),
                                                                     new ExtendedShellItem<ItemType>(true,true,false,true)
});
                if(FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[]{new GroupLayout<ItemType>(false,false,false)});
                if(!DisableDefaultSort) {
                    foreach(AppendResult item in columns){
                        column=item;
                        column.DisableDefaultSort=false;
                    }
                    if(ColumnSource!=null) {
                        foreach(AppendResult existing in ColumnSource.Columns){
                            column=existing;
                            if(column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items=columns.ToArray();
            }
        }

        #endregion

        #region DiscLayout

        /// <summary>
        /// Disc variant: the list omits DiscLayout itself and keeps ExtendedColumnLayout and
        /// CompactColumnLayout, each constructed fresh on every build.
        /// </summary>
        public class DiscLayout<ItemType> : FileListView10.ChecksumSort<ItemType> {

            public DiscLayout():base(){}
            public DiscLayout(bool flag1,bool flag2,bool flag4):base(flag1,flag2,flag4){}
            public DiscLayout(bool flag1,bool flag2,bool flag3,bool flag4):base(flag1,flag2,flag3,flag4){}
            public override AppendResult CreateNew() {return new DiscLayout<ItemType>();}
            protected override void BuildColumns() {
                List<AppendResult> columns;
                AppendResult column;

                columns = new List<AppendResult>(new AppendResult[]{
                                 new BasicMenuItem<ItemType>(false,false,false,false),
                                 new AttrLayout<ItemType>(true,false,false,false),
                                 new ActionMenuItem<ItemType>(true,false,false,false),
                                 new ComboColumn<ItemType>(true,true,false,false)
} );
                if(FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[]{
                                                                     new ArchiveShellItem<ItemType>(false,false,false,true),
                                                                     new ContextMenuItem<ItemType>(false,false,false,true),
                                                                     new CheckedMenuItem<ItemType>(true,false,false,true),
                                                                     new CompactShellRules<ItemType>(true,true,true,false),
                                                                     new BitrateLayout<ItemType>(true,false,false,false),
                                                                     new ChannelLayout<ItemType>(true,true,false,true),
                                                                     new ExportMenuEntry<ItemType>(false,false,true,false),
                                                                     new CodecLayout<ItemType>(false,false,true,false),
                                                                     new ArchiveMenuEntry<ItemType>(false,false,false,false),
                                                                     new DeferredShellItem<ItemType>(true,true,true,false),
                                                                     new CompactShellView<ItemType>(true,true,true,false),
                                                                     new ExtendedColumnLayout<ItemType>(true,true,false,false),
                                                                     new CompactColumnLayout<ItemType>(true,true,false,false),
                                                                     new ExtendedShellItem<ItemType>(true,true,false,true)
});
                if(FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[]{new GroupLayout<ItemType>(false,false,false)});
                if(!DisableDefaultSort) {
                    foreach(AppendResult item in columns){
                        column=item;
                        column.DisableDefaultSort=false;
                    }
                    if(ColumnSource!=null) {
                        foreach(AppendResult existing in ColumnSource.Columns){
                            column=existing;
                            if(column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items=columns.ToArray();
            }
        }

        #endregion

        #region ExtendedShellItem

        /// <summary>
        /// Derives from LastWriteRule and fills Items from BuildSteps rather than BuildColumns. Its
        /// list is the default one without ExtendedShellItem, which in the other layouts sits last
        /// in the sync-dependent block.
        /// </summary>
        public class ExtendedShellItem<ItemType> : FileListView10.LastWriteRule<ItemType> {

            public ExtendedShellItem():base(){}
            public ExtendedShellItem(bool flag1,bool flag2,bool flag4):base(flag1,flag2,flag4){}
            public ExtendedShellItem(bool flag1,bool flag2,bool flag3,bool flag4):base(flag1,flag2,flag3,flag4){}
            public override AppendResult CreateNew() {return new ExtendedShellItem<ItemType>();}
            /// <summary>
            /// Follows the same order as the other layouts: fixed columns, sync-dependent columns,
            /// GroupLayout, flag reset, then the first GroupMarker from ColumnSource.
            /// </summary>
            protected override void BuildSteps() {
                List<AppendResult> columns;
                AppendResult column;

                columns = new List<AppendResult>(new AppendResult[]{
                                 new BasicMenuItem<ItemType>(false,false,false,false),
                                 new AttrLayout<ItemType>(true,false,false,false),
                                 new ActionMenuItem<ItemType>(true,false,false,false),
                                 new ComboColumn<ItemType>(true,true,false,false)
} );
                if(FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[]{
                                                                     new ArchiveShellItem<ItemType>(false,false,false,true),
                                                                     new ContextMenuItem<ItemType>(false,false,false,true),
                                                                     new CheckedMenuItem<ItemType>(true,false,false,true),
                                                                     new CompactShellRules<ItemType>(true,true,true,false),
                                                                     new BitrateLayout<ItemType>(true,false,false,false),
                                                                     new ChannelLayout<ItemType>(true,true,false,true),
                                                                     new ExportMenuEntry<ItemType>(false,false,true,false),
                                                                     new CodecLayout<ItemType>(false,false,true,false),
                                                                     new ArchiveMenuEntry<ItemType>(false,false,false,false),
                                                                     new DeferredShellItem<ItemType>(true,true,true,false),
                                                                     new CompactShellView<ItemType>(true,true,true,false),
                                                                     new ExtendedColumnLayout<ItemType>(true,true,false,false),
                                                                     new CompactColumnLayout<ItemType>(true,true,false,false),
                                                                     new DiscLayout<ItemType>(true,true,false,false)
});
                if(FileSystemSyncView.IsInitialized) columns.AddRange(new AppendResult[]{new GroupLayout<ItemType>(false,false,false)});
                if(!DisableDefaultSort) {
                    foreach(AppendResult item in columns){
                        column=item;
                        column.DisableDefaultSort=false;
                    }
                    if(ColumnSource!=null) {
                        foreach(AppendResult existing in ColumnSource.Columns){
                            column=existing;
                            if(column is GroupMarker) {
                                columns.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items=columns.ToArray();
            }
        }

        #endregion

        #region GroupLayout

        /// <summary>
        /// Builds no column list of its own and customises only how new instances and clones are
        /// made.
        /// </summary>
        public class GroupLayout<ItemType> : FileListView10.ArchiveSort<ItemType> {

            /// <summary>
            /// There is no four-flag constructor, which matches the three-flag calls used for
            /// GroupLayout in every list above.
            /// </summary>
            public GroupLayout():base(){}
            public GroupLayout(bool flag1,bool flag2,bool flag4):base(flag1,flag2,flag4){}
            public override AppendResult CreateNew() {return new GroupLayout<ItemType>();}
            /// <summary>
            /// Clones through the base, then gives the clone the same set value as this instance.
            /// The as-cast needs base.CloneWithSet to return a GroupLayout&lt;ItemType&gt;; any
            /// other type makes the cast null and the assignment throws NullReferenceException.
            /// </summary>
            public override AppendResult CloneWithSet() {AppendResult clone=base.CloneWithSet();(clone as GroupLayout<ItemType>).set=set;return clone;}
        }

        #endregion

        #region CurrentTableColumn

        /// <summary>
        /// Group-only marker column: it builds no columns and passes every sort request on to the
        /// column held in Next.
        /// </summary>
        public class CurrentTableColumn<ItemType> : GroupMarker {

            /// <summary>
            /// ColumnKey and Property return fixed strings rather than values derived from
            /// ItemType, so every CurrentTableColumn&lt;T&gt; reports the same key whatever T is.
            /// </summary>
            public override string ColumnKey {get {return "__1040545276";}}

            /// <summary>
            /// Marks the instance as group-only at construction, before any Append call can run on
            /// it.
            /// </summary>
            public CurrentTableColumn() {
				this.IsGroupOnly=true;
            }

            public override string Name {get {return "CurrentTable";}} 
            public override string Property {get {return "__1879299157";}} 

            /// <summary>
            /// Head of the forwarding chain. While null, the Append overloads leave Enum untouched,
            /// return result null and proceed true.
            /// </summary>
            private AppendResult nextColumn=null;
            public override AppendResult Next {get{return nextColumn;}set{nextColumn=value;}}

            /// <summary>
            /// Returns a new marker whose Next is null, so the chain link is not carried into the
            /// new instance.
            /// </summary>
            public override AppendResult CreateInstance() {return new CurrentTableColumn<ItemType>();}

            /// <summary>
            /// Runs one Append with no sort direction. If Append produced a column with a
            /// Continuation and proceed is still true, that continuation processes the same Enum
            /// and overwrites proceed. Example: with Next null, last is null, and ApplyTo returns
            /// with Enum unchanged and proceed true.
            /// </summary>
            public override void ApplyTo<TElement>(ref IEnumerable<TElement>Enum,out bool proceed) {
				AppendResult last;
				Append<TElement>(ref Enum,out last,out proceed);
				// The proceed check means a chained column that reports false stops its
				// continuation from running.
				if(last!=null&&last.Continuation!=null&&proceed) last.Continuation.ApplyTo<TElement>(ref Enum,out proceed);
            }


            /// <summary>
            /// Convenience overload that passes null for sortAscending; the next overload forwards
            /// that null unchanged to Next.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement>Enum,out AppendResult result,out bool proceed) {
				Append<TElement>(ref Enum,null,out result,out proceed);
            }

            /// <summary>
            /// proceed and result are assigned first, so both out parameters are set even when Next
            /// is null.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement>Enum,Nullable<bool>sortAscending,out AppendResult result,out bool proceed) {
                proceed=true;
				result=null;
				if(Next!=null){
					// Next is given this marker's own parameter expression, so the chained column
					// works against the same lambda parameter as the marker.
					Next.SortContext.ParameterExpr=SortContext.ParameterExpr;
					// Next's cached expression is cleared right after its parameter is replaced,
					// so nothing cached before this hand-off remains on Next when it appends.
					Next.SortContext.CachedExpression=null;
					Next.Append<TElement>(ref Enum,sortAscending,out result,out proceed);
				}
            }

            /// <summary>
            /// Variant that takes the parameter from the caller instead of from SortContext. Next
            /// is then driven through its sortAscending overload, exactly as in the overload above.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter,System.Linq.Expressions.Expression expression,ref IEnumerable<TElement>Enum,Nullable<bool>sortAscending,out AppendResult result,out bool proceed) {
                proceed=true;
				result=null;
				if(Next!=null){
					// The caller's parameter, not this marker's SortContext, becomes Next's
					// parameter expression.
					Next.SortContext.ParameterExpr=parameter;
					Next.SortContext.CachedExpression=null;
					Next.Append<TElement>(ref Enum,sortAscending,out result,out proceed);
				}
            }

			/// <summary>
			/// Builds nothing, so a CurrentTableColumn contributes no columns of its own to any
			/// layout.
			/// </summary>
			protected override void BuildColumns() {}
		}

		#endregion

        /// <summary>
        /// Private delegate types for callbacks that return a SortableListControl, return a count,
        /// act on a start and end index, or act on one control.
        /// </summary>
        private delegate SortableListControl ItemProvider();
        private delegate int CountProvider();
        private delegate void RangeAction(int start,int end);
        private delegate void ItemAction(SortableListControl control);
	}

    #endregion
}
