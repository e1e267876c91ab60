/*
 * Nested query sources of FileFilterCatalog that turn a Source sequence into an ordered, filtered
 * result for a given FileRecord18. Each EnumerateSource follows one path. It orders Source on a
 * key chosen by its class, ascending when QueryContext._566407612 is true and descending
 * otherwise, and lets QueryContext._909329986, if set, extend that ordering. It then appends
 * ordering for selected fields that QueryContext.__1125584296 lacks, and filters with an
 * expression built from the record by BuildExpression, merged with FilterExpression. Every step
 * reports through continueProcessing, and a false value makes the method return null at once.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Expression = System.Linq.Expressions.Expression;
    using System.Windows;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    public partial class FileFilterCatalog : DependencyObject, IPagedDocument {
        public partial class FolderIdStatusSource<ItemType> : FileFilterCatalog.DataSource<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 {

            /// <summary>Sorts the source on its date field, adds the selected sort columns and applies the filters.</summary>
            /// <param name="record">Record the filter expression is built from.</param>
            /// <param name="continueProcessing">False when the operation was cancelled; null is returned then.</param>
            public override IEnumerable<ItemType> EnumerateSource(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record, out bool continueProcessing) {
                // Holds the sequence as ordering and filtering are layered on; whether it is still
                // an IQueryable decides at the end if the filter goes in as an expression tree or
                // as a delegate.
                IEnumerable<ItemType> result;
                // Starts true so that a run in which no optional step executes still reports
                // success; each later step may overwrite it.
                continueProcessing=true;
                if(QueryContext._566407612) {
                    // An IQueryable source is ordered through Queryable.OrderBy so the key stays
                    // an expression tree a query provider can translate; a List source, for
                    // example, falls through to Enumerable.OrderBy and yields an in-memory ordered
                    // sequence instead.
                    result = ((Source as IQueryable<ItemType>)!=null) ?
                                (IEnumerable<ItemType>)(Source.AsQueryable<ItemType>().OrderBy(d => d.__2089201813)) :
                                (Source.OrderBy(d => d.__2089201813));
                } else {
                    // Same split as above but descending, taken when QueryContext._566407612 is
                    // false.
                    result = ((Source as IQueryable<ItemType>)!=null) ? 
                                (IEnumerable<ItemType>)(Source.AsQueryable<ItemType>().OrderByDescending(d => d.__2089201813)) :
                                (Source.OrderByDescending(d => d.__2089201813));
                }

                // Optional step: when QueryContext._909329986 is set, its _377027632 member
                // receives result by ref and may replace it, so the type of result can change
                // here.
                if(QueryContext._909329986 != null) {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out continueProcessing);
                    // A false value from any step ends the run with null rather than a partly
                    // built sequence.
                    if(!continueProcessing) {
                        // cancelled
                        return null;
                    }
                }

                // A null or empty SelectedNames leaves result with only the primary key and
                // whatever ordering the step above added.
                if(SelectedNames!=null && SelectedNames.Length>0)
                {
                    // Deferred query evaluated by the foreach below; candidates come out in the
                    // order of QueryContext._976691184, not of SelectedNames, and each element of
                    // it is visited at most once. Example: SelectedNames {"B","A"} over fields A,
                    // B, C visits A, then B.
                    IEnumerable<FileNode> sortableFields = 
                        from
                        field in QueryContext._976691184
                        where this.SelectedNames.Contains(field.Name)
                        select field;

                    // Fields already in the current set; a selected field whose Name matches one
                    // of them is not appended again.
                    FileNode[] currentFields = QueryContext.__1125584296;
                    foreach(FileNode fieldInType in sortableFields) {
                        // A field is skipped when its own _213761316 is true, or when it has a
                        // _426120368 whose _213761316 is true; a null _426120368 does not block
                        // it.
                        if(!fieldInType._213761316 && (fieldInType._426120368 == null || !fieldInType._426120368._213761316)) {
                            // check if this field is currently not in the current fields
                            bool fieldFound = false;
                            // Linear scan using string ==, which is ordinal and case-sensitive;
                            // break stops at the first match. Example: currentFields names {B}
                            // with selected A and B means only A reaches Append.
                            foreach(FileNode dynField in currentFields)
                            {
                                if(dynField.Name==fieldInType.Name)
                                {
                                    fieldFound=true;
                                    break;
                                }
                            }

                            // Append gets result by ref plus the same QueryContext._566407612 flag
                            // that chose the primary direction, so it builds on the ordering so
                            // far; its AppendResult output is not read afterwards.
                            if(!fieldFound) {
                                // not found, add it and apply default sorting
                                fieldInType._377027632.Append<ItemType>(ref result, QueryContext._566407612, out AppendResult appendResult, out continueProcessing);
                                if(!continueProcessing) {
                                    // cancelled
                                    return null;
                                }
                            }
                        }
                    }
                }

                // filter
                Expression<Func<ItemType, bool>> filter = null;
                // Delegate counterpart of filter, used when result is no longer an IQueryable.
                Func<ItemType, bool> entityFilter = null;
                // Set only when both a record-built filter and FilterExpression exist.
                Func<ItemType, bool> combinedFilter = null;
                // With FilterExpression present its own parameter is reused, so BuildExpression
                // emits a body over the same ParameterExpression and the two bodies can share one
                // lambda. Otherwise a parameter named d is created once and cached in
                // parameterExpression for later calls.
                ParameterExpression parameter = (FilterExpression!=null) ? FilterExpression.Parameters[0] : (parameterExpression ?? (parameterExpression=Expression.Parameter(typeof(ItemType), "d")));
                // build the filter expression from the record
                this.BuildExpression(record, SelectedNames, parameter, out filter, out entityFilter, out continueProcessing);
                // BuildExpression can cancel as well; its outputs are then discarded along with
                // the run.
                if(!continueProcessing) {
                    // cancelled
                    return null;
                }

                // Three outcomes: both filters are joined, only FilterExpression is used, or
                // without FilterExpression the record-built filter stands alone, possibly null.
                if(FilterExpression!=null)
                {
                    if(filter!=null) {
                        // combine it with the one specified in FilterExpression
                        BinaryExpression filterCombined = Expression.AndAlso(filter.Body, FilterExpression.Body);
                        // Wrapping the joined body in a lambda over parameter works because both
                        // bodies refer to that one parameter, which the choice above ensures.
                        filter = Expression.Lambda<Func<ItemType, bool>>(filterCombined, parameter);
                        // In-memory form of the joined expression; && short-circuits, so
                        // CompiledFilter runs only for items that pass entityFilter.
                        combinedFilter = e => (entityFilter(e) && CompiledFilter(e));
                    }
                    else {
                        // only the filter in FilterExpression, use that:
                        filter = FilterExpression;
                        // Points the delegate path at CompiledFilter so that an in-memory result
                        // applies the FilterExpression condition too.
                        entityFilter = CompiledFilter;
                    }
                }

                // A null filter means no condition, so result passes through unchanged.
                if(filter!=null)
                {
                    // The type is checked again here because earlier steps may have replaced
                    // result; an IQueryable takes the expression so the provider can translate it.
                    if(result is IQueryable<ItemType>) {
                        result = ((IQueryable<ItemType>)result).Where(filter);
                    } else {
                        // combinedFilter, when set, carries both conditions; otherwise
                        // entityFilter alone holds the condition.
                        result = result.Where(combinedFilter ?? entityFilter);
                    }
                }

                // The LINQ operators applied in this method are deferred, so their ordering and
                // filtering run when the caller enumerates the result.
                return result;
            }
        }


        /// <summary>
        /// Same pipeline as FolderIdStatusSource with __1918805074 as the primary ordering key.
        /// </summary>
        public class FolderIdPinSource<ItemType> : FileFilterCatalog.DataSource<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 {

            #region Class Member Declarations
            /// <summary>
            /// Names of fields to add to the ordering; null or empty skips that step in
            /// EnumerateSource.
            /// </summary>
            protected string[] SelectedNames = null;
            #endregion

            /// <summary>CTor</summary>
            /// <param name="selectedNames">Names of the fields to sort on additionally.</param>
            public FolderIdPinSource(string[] selectedNames) {
                // Stores the array reference itself, so later changes to its elements are seen by
                // this instance.
                this.SelectedNames = selectedNames;
            }

            /// <summary>Creates a copy of this instance.</summary>
            /// <returns>copy of the current instance</returns>
            public override IQueryCopy CreateCopy() {
                // The copy shares the same SelectedNames array and takes over __1768156952; no
                // other members are assigned here.
                return new FileFilterCatalog.FolderIdPinSource<ItemType>(this.SelectedNames) {
                                                        __1768156952 = this.__1768156952
                                                    };
            }

            /// <summary>Sorts the source on its size field, adds the selected sort columns and applies the filters.</summary>
            /// <param name="record">Record the filter expression is built from.</param>
            /// <param name="continueProcessing">False when the operation was cancelled; null is returned then.</param>
            public override IEnumerable<ItemType> EnumerateSource(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record, out bool continueProcessing) {
                IEnumerable<ItemType> result;
                continueProcessing=true;
                // True orders __1918805074 ascending, false descending; an IQueryable source keeps
                // the ordering as an expression tree.
                if(QueryContext._566407612) {
                    result = ((Source as IQueryable<ItemType>)!=null) ?
                                (IEnumerable<ItemType>)(Source.AsQueryable<ItemType>().OrderBy(d => d.__1918805074)) :
                                (Source.OrderBy(d => d.__1918805074));
                } else {
                    result = ((Source as IQueryable<ItemType>)!=null) ? 
                                (IEnumerable<ItemType>)(Source.AsQueryable<ItemType>().OrderByDescending(d => d.__1918805074)) :
                                (Source.OrderByDescending(d => d.__1918805074));
                }

                // When QueryContext._909329986 is null this step is skipped and continueProcessing
                // stays true.
                if(QueryContext._909329986 != null) {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out continueProcessing);
                    if(!continueProcessing) {
                        // cancelled
                        return null;
                    }
                }

                // Extra ordering columns are considered only when names were supplied.
                if(SelectedNames!=null && SelectedNames.Length>0)
                {
                    IEnumerable<FileNode> sortableFields = 
                        from
                        field in QueryContext._976691184
                        where this.SelectedNames.Contains(field.Name)
                        select field;

                    FileNode[] currentFields = QueryContext.__1125584296;
                    foreach(FileNode fieldInType in sortableFields) {
                        // A field blocked by _213761316 on itself or on its _426120368 never
                        // reaches Append.
                        if(!fieldInType._213761316 && (fieldInType._426120368 == null || !fieldInType._426120368._213761316)) {
                            // check if this field is currently not in the current fields
                            bool fieldFound = false;
                            foreach(FileNode dynField in currentFields)
                            {
                                if(dynField.Name==fieldInType.Name)
                                {
                                    fieldFound=true;
                                    break;
                                }
                            }

                            // Each Append works on the result left by the previous one, so
                            // appended columns follow the order of QueryContext._976691184.
                            if(!fieldFound) {
                                // not found, add it and apply default sorting
                                fieldInType._377027632.Append<ItemType>(ref result, QueryContext._566407612, out AppendResult appendResult, out continueProcessing);
                                if(!continueProcessing) {
                                    // cancelled
                                    return null;
                                }
                            }
                        }
                    }
                }

                // filter
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> entityFilter = null;
                Func<ItemType, bool> combinedFilter = null;
                // Sharing one parameter keeps the record-built body and the FilterExpression body
                // compatible for AndAlso.
                ParameterExpression parameter = (FilterExpression!=null) ? FilterExpression.Parameters[0] : (parameterExpression ?? (parameterExpression=Expression.Parameter(typeof(ItemType), "d")));
                // build the filter expression from the record
                this.BuildExpression(record, SelectedNames, parameter, out filter, out entityFilter, out continueProcessing);
                if(!continueProcessing) {
                    // cancelled
                    return null;
                }

                if(FilterExpression!=null)
                {
                    if(filter!=null) {
                        // combine it with the one specified in FilterExpression
                        BinaryExpression filterCombined = Expression.AndAlso(filter.Body, FilterExpression.Body);
                        filter = Expression.Lambda<Func<ItemType, bool>>(filterCombined, parameter);
                        // The closure reads entityFilter each time an item is tested, not when the
                        // lambda is created.
                        combinedFilter = e => (entityFilter(e) && CompiledFilter(e));
                    }
                    else {
                        // only the filter in FilterExpression, use that:
                        filter = FilterExpression;
                        entityFilter = CompiledFilter;
                    }
                }

                if(filter!=null)
                {
                    // Expression path for providers; the delegate path below serves in-memory
                    // sequences.
                    if(result is IQueryable<ItemType>) {
                        result = ((IQueryable<ItemType>)result).Where(filter);
                    } else {
                        result = result.Where(combinedFilter ?? entityFilter);
                    }
                }

                // Null is returned only on cancellation; otherwise a sequence is returned,
                // unfiltered when no filter exists.
                return result;
            }
        }


        /// <summary>
        /// Same pipeline as FolderIdStatusSource with _380215588 as the primary ordering key.
        /// </summary>
        public class AltDateQuery<ItemType> : FileFilterCatalog.DataSource<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 {

            #region Class Member Declarations
            /// <summary>
            /// Names of fields to add to the ordering; null or empty skips that step in
            /// EnumerateSource.
            /// </summary>
            protected string[] SelectedNames = null;
            #endregion

            /// <summary>CTor</summary>
            /// <param name="selectedNames">Names of the fields to sort on additionally.</param>
            public AltDateQuery(string[] selectedNames) {
                // Keeps the caller's array by reference rather than copying it.
                this.SelectedNames = selectedNames;
            }

            /// <summary>Creates a copy of this instance.</summary>
            /// <returns>copy of the current instance</returns>
            public override IQueryCopy CreateCopy() {
                // Clone with the shared SelectedNames array and the current __1768156952; nothing
                // else is set here.
                return new FileFilterCatalog.AltDateQuery<ItemType>(this.SelectedNames) {
                                                        __1768156952 = this.__1768156952
                                                    };
            }

            /// <summary>Sorts the source on its alternative date field, adds the selected sort columns and applies the filters.</summary>
            /// <param name="record">Record the filter expression is built from.</param>
            /// <param name="continueProcessing">False when the operation was cancelled; null is returned then.</param>
            public override IEnumerable<ItemType> EnumerateSource(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record, out bool continueProcessing) {
                IEnumerable<ItemType> result;
                continueProcessing=true;
                // True orders _380215588 ascending, false descending; a non-queryable source is
                // sorted in memory.
                if(QueryContext._566407612) {
                    result = ((Source as IQueryable<ItemType>)!=null) ?
                                (IEnumerable<ItemType>)(Source.AsQueryable<ItemType>().OrderBy(d => d._380215588)) :
                                (Source.OrderBy(d => d._380215588));
                } else {
                    result = ((Source as IQueryable<ItemType>)!=null) ? 
                                (IEnumerable<ItemType>)(Source.AsQueryable<ItemType>().OrderByDescending(d => d._380215588)) :
                                (Source.OrderByDescending(d => d._380215588));
                }

                // Runs only when QueryContext._909329986 is set; it may cancel and end the run
                // with null.
                if(QueryContext._909329986 != null) {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out continueProcessing);
                    if(!continueProcessing) {
                        // cancelled
                        return null;
                    }
                }

                // Skipped entirely for a null or empty SelectedNames.
                if(SelectedNames!=null && SelectedNames.Length>0)
                {
                    IEnumerable<FileNode> sortableFields = 
                        from
                        field in QueryContext._976691184
                        where this.SelectedNames.Contains(field.Name)
                        select field;

                    FileNode[] currentFields = QueryContext.__1125584296;
                    foreach(FileNode fieldInType in sortableFields) {
                        // Eligibility test applied per candidate before the name comparison below.
                        if(!fieldInType._213761316 && (fieldInType._426120368 == null || !fieldInType._426120368._213761316)) {
                            // check if this field is currently not in the current fields
                            bool fieldFound = false;
                            foreach(FileNode dynField in currentFields)
                            {
                                if(dynField.Name==fieldInType.Name)
                                {
                                    fieldFound=true;
                                    break;
                                }
                            }

                            // Only names absent from QueryContext.__1125584296 are appended; a
                            // cancelled Append returns null at once.
                            if(!fieldFound) {
                                // not found, add it and apply default sorting
                                fieldInType._377027632.Append<ItemType>(ref result, QueryContext._566407612, out AppendResult appendResult, out continueProcessing);
                                if(!continueProcessing) {
                                    // cancelled
                                    return null;
                                }
                            }
                        }
                    }
                }

                // filter
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> entityFilter = null;
                Func<ItemType, bool> combinedFilter = null;
                // A cached parameterExpression is reused across calls on this instance when
                // FilterExpression is absent.
                ParameterExpression parameter = (FilterExpression!=null) ? FilterExpression.Parameters[0] : (parameterExpression ?? (parameterExpression=Expression.Parameter(typeof(ItemType), "d")));
                // build the filter expression from the record
                this.BuildExpression(record, SelectedNames, parameter, out filter, out entityFilter, out continueProcessing);
                if(!continueProcessing) {
                    // cancelled
                    return null;
                }

                if(FilterExpression!=null)
                {
                    if(filter!=null) {
                        // combine it with the one specified in FilterExpression
                        BinaryExpression filterCombined = Expression.AndAlso(filter.Body, FilterExpression.Body);
                        filter = Expression.Lambda<Func<ItemType, bool>>(filterCombined, parameter);
                        // Items are tested by entityFilter first, then by CompiledFilter.
                        combinedFilter = e => (entityFilter(e) && CompiledFilter(e));
                    }
                    else {
                        // only the filter in FilterExpression, use that:
                        filter = FilterExpression;
                        entityFilter = CompiledFilter;
                    }
                }

                if(filter!=null)
                {
                    // The filter form is chosen by the current type of result, not by the type of
                    // Source.
                    if(result is IQueryable<ItemType>) {
                        result = ((IQueryable<ItemType>)result).Where(filter);
                    } else {
                        result = result.Where(combinedFilter ?? entityFilter);
                    }
                }

                // The sequence returned carries the primary ordering, any appended ordering and
                // the filter, when one exists.
                return result;
            }
        }


        public partial class DateSortedQuery<ItemType> : FileFilterCatalog.DataSource<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 {

            #region Class Member Declarations
            /// <summary>
            /// Names handed to the constructor; CreateCopy passes them on to the copy.
            /// </summary>
            protected string[] FilterNames = null;
            #endregion

            /// <summary>CTor</summary>
            /// <param name="filterNames">Names of the fields to sort on additionally.</param>
            public DateSortedQuery(string[] filterNames) {
                // Stores the array reference without copying it.
                this.FilterNames = filterNames;
            }

            /// <summary>Creates a copy of this instance.</summary>
            /// <returns>copy of the current instance</returns>
            public override IQueryCopy CreateCopy() {
                // The copy shares the FilterNames array and takes over __1768156952; no other
                // members are assigned here.
                return new FileFilterCatalog.DateSortedQuery<ItemType>(this.FilterNames) {
                                                        __1768156952 = this.__1768156952
                                                    };
            }
        }
    }
}
