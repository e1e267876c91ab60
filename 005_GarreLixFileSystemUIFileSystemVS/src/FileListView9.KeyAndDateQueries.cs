/*
 * Defines query state classes nested in FileListView9 that turn a source sequence of file entries
 * into an ordered, joined and filtered sequence. Each Enumerate runs the same pipeline. It orders
 * Source by one nullable key read through FileEntry7, ascending or descending per
 * QueryContext._566407612. It then lets QueryContext._909329986 adjust the sequence, appends
 * results from named FileNode joins not already present, and finally applies a predicate from
 * BuildPredicate combined with FilterExpression. IQueryable sources stay IQueryable through
 * Queryable methods and expression trees, other sequences use Enumerable with delegates, and any
 * failing step sets success false and returns null.
 */
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel.Design;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView9 : DependencyObject, IPagedDocument
    {
        #region FourthKeyQuery Class
        /// <summary>
        /// Data Query State for querying against a DataContext
        /// </summary>
        /// <typeparam name="ItemType"></typeparam>
        public partial class FourthKeyQuery<ItemType> : FileListView9.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Performs search, order, and filter actions
            /// </summary>
            /// <returns></returns>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entity, out bool success)
            {
                // rValue is replaced at each stage, so every later step works on the output of the
                // one before it.
                IEnumerable<ItemType> rValue = null;
                success = true;

                // apply ordering / ascending / descending
                if (QueryContext._566407612)
                {
                    // Testing Source for IQueryable lets a query provider translate the ordering,
                    // since Queryable.OrderBy receives the lambda as an expression tree while
                    // Enumerable.OrderBy compiles it to a delegate. With a bool? key the ascending
                    // order is null, false, true.
                    if (Source is System.Linq.IQueryable<ItemType>)
                        rValue = System.Linq.Queryable.OrderBy<ItemType,global::System.Nullable<global::System.Boolean>>(((System.Linq.IQueryable<ItemType>)Source), (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)))._1349288798);
                    else
                        rValue = System.Linq.Enumerable.OrderBy<ItemType,global::System.Nullable<global::System.Boolean>>(Source, (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)))._1349288798);
                }               
                else
                {
                    // Descending uses the same key and the same IQueryable split, so keys {false,
                    // null, true} come out as true, false, null.
                    if (Source is System.Linq.IQueryable<ItemType>)
                        rValue = System.Linq.Queryable.OrderByDescending<ItemType,global::System.Nullable<global::System.Boolean>>(((System.Linq.IQueryable<ItemType>)Source), (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)))._1349288798);
                    else
                        rValue = System.Linq.Enumerable.OrderByDescending<ItemType,global::System.Nullable<global::System.Boolean>>(Source, (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)))._1349288798);
                }

                if (QueryContext._909329986!=null)
                {
                    // rValue is passed by ref, so this call may replace the ordered sequence. Its
                    // success flag overwrites the initial true, and false ends the pipeline with
                    // null, so callers must test success instead of relying on an empty sequence.
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref rValue,out success);
                    if (!success)
                    {
                        return null;
                    }
                }

                if (this.FilterNames != null && this.FilterNames.Length>0)
                {
                    // Picks the FileNodes in QueryContext._976691184 whose Name is in FilterNames.
                    // The query is deferred and runs in the foreach below, so a name listed twice
                    // in FilterNames still matches each node once.
                    var join_flag = from d in QueryContext._976691184
                                    where this.FilterNames.Contains(d.Name)
                                    select d;

                    // Nodes whose names already appear in this array count as already joined; the
                    // array is read once and scanned for every candidate.
                    FileNode[] array = QueryContext.__1125584296;
                    bool check_flag;
                    AppendResult calc;
                    foreach (FileNode join_item in join_flag)
                    {
                        // A candidate is skipped when its own _213761316 is set, or when its
                        // _426120368 exists and has _213761316 set; a null _426120368 does not
                        // cause a skip.
                        if (join_item._213761316 || (join_item._426120368 != null && join_item._426120368._213761316))
                            continue;

                        check_flag = false;
                        // Linear name match: with FilterNames {"A", "B"} and an array holding a
                        // node named "A", only node "B" reaches Append. String == makes the
                        // comparison ordinal and case-sensitive.
                        foreach (FileNode item in array)
                        {
                            if (item.Name == join_item.Name)
                            {
                                check_flag = true;
                                break;
                            }
                        }
                        if (!check_flag)
                        {
                            // Append gets the current sequence by ref plus the same direction flag
                            // used for ordering. A false success returns null even when earlier
                            // nodes were already appended.
                            join_item._377027632.Append<ItemType>(ref rValue, (QueryContext._566407612), out calc, out success);
                            if (!success)
                                return null;
                        }

                    }
                }

                // pred is the expression-tree form used for IQueryable results, localPredicate the
                // delegate form for in-memory results, and pred_1 the delegate combination with
                // FilterPredicate when both parts exist.
                System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> pred = null;
                global::System.Func<ItemType, bool> localPredicate = null;
                global::System.Func<ItemType, bool> pred_1 = null;
                // The parameter must be the one FilterExpression already uses, because its Body is
                // later merged with the built predicate under one lambda; any other
                // ParameterExpression would leave that body bound to a parameter the lambda does
                // not declare. Without FilterExpression, the cached parameter field is reused, or
                // created once as "d" and stored.
                System.Linq.Expressions.ParameterExpression param = (null==FilterExpression ? (null==parameter ? (parameter = Expression.Parameter(typeof(ItemType), "d")) : parameter) : FilterExpression.Parameters[0]);
                // BuildPredicate receives the entity, the filter names and the shared parameter,
                // and returns both predicate forms. Its success flag overwrites any earlier value.
                BuildPredicate(entity, FilterNames, param, out pred, out localPredicate, out success);
                
                if (!success)
                    return null;

                if (null != FilterExpression)
                {
                    // combine with the filter expression
                    if (null != pred)
                    {
                        // Both bodies refer to param, so AndAlso yields one lambda of the form d
                        // => built && filter. Because AndAlso short-circuits, the filter body is
                        // skipped for items the built predicate rejects.
                        pred = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(System.Linq.Expressions.Expression.AndAlso(pred.Body, FilterExpression.Body), param);
                        // Delegate counterpart of the combined tree, used when the result is not
                        // IQueryable.
                        pred_1 = (ItemType d) => localPredicate.Invoke(d) && FilterPredicate.Invoke(d);
                    }
                    else
                    {
                        // With no built predicate, only the filter is applied, in both its tree
                        // and delegate forms.
                        pred = FilterExpression;
                        localPredicate = FilterPredicate;
                    }
                }

                if (null != pred)
                {
                    // This tests rValue rather than Source, because the earlier steps may have
                    // replaced the sequence; Where keeps the order set above.
                    if (rValue is global::System.Linq.IQueryable<ItemType>)
                        rValue = System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)(rValue)), pred);
                    else
                        rValue = System.Linq.Enumerable.Where<ItemType>(rValue, pred_1 == null ? localPredicate : pred_1);
                }
                // Ordering and filtering are deferred, so the query runs only when the result is
                // enumerated. When there is neither a built predicate nor FilterExpression, the
                // ordered and possibly appended sequence is returned unfiltered.
                return rValue;
            }

            
        }
        #endregion 
        #region SecondaryFlagQuery Class
        /// <summary>
        /// The System.Boolean Data Query state object for querying against an EntitySet
        /// </summary>
        /// <typeparam name="ItemType"></typeparam>
        public class SecondaryFlagQuery<ItemType> : FileListView9.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// The names of the filters to join
            /// </summary>
            protected string[] FilterNames = null;
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="filterNames"></param>
            public SecondaryFlagQuery(string[] filterNames) { FilterNames = filterNames; }

            /// <summary>
            /// Clones the state object
            /// </summary>
            /// <returns></returns>
            public override IQueryCopy Clone()
            {
                // The clone shares the same FilterNames array instance rather than a copy, so
                // changing its elements affects both objects; apart from that, only ParameterExpr
                // is set here.
                return new SecondaryFlagQuery<ItemType>(this.FilterNames) { ParameterExpr =ParameterExpr };
            }

            /// <summary>
            ///  Performs search, order, and filter actions
            /// </summary>
            /// <returns></returns>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entity, out bool success)
            {
                // Same pipeline as FourthKeyQuery.Enumerate; only the ordering key differs,
                // _1614066864 instead of _1349288798.
                IEnumerable<ItemType> rValue = null;
                success = true;

                // apply ordering / ascending / descending
                if (QueryContext._566407612)
                {
                    // Ascending by the bool? key _1614066864 gives null first, then false, then
                    // true, whichever of Queryable or Enumerable runs it.
                    if (Source is System.Linq.IQueryable<ItemType>)
                        rValue = System.Linq.Queryable.OrderBy<ItemType,global::System.Nullable<global::System.Boolean>>(((System.Linq.IQueryable<ItemType>)Source), (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)))._1614066864);
                    else
                        rValue = System.Linq.Enumerable.OrderBy<ItemType,global::System.Nullable<global::System.Boolean>>(Source, (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)))._1614066864);
                }               
                else
                {
                    // Descending reverses that order to true, false, null.
                    if (Source is System.Linq.IQueryable<ItemType>)
                        rValue = System.Linq.Queryable.OrderByDescending<ItemType,global::System.Nullable<global::System.Boolean>>(((System.Linq.IQueryable<ItemType>)Source), (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)))._1614066864);
                    else
                        rValue = System.Linq.Enumerable.OrderByDescending<ItemType,global::System.Nullable<global::System.Boolean>>(Source, (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)))._1614066864);
                }

                if (QueryContext._909329986!=null)
                {
                    // A false success here stops before any join or filtering is attempted.
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref rValue,out success);
                    if (!success)
                    {
                        return null;
                    }
                }

                // A null or empty FilterNames skips the join stage entirely, leaving the ordered
                // sequence as it is.
                if (this.FilterNames != null && this.FilterNames.Length>0)
                {
                    var join_flag = from d in QueryContext._976691184
                                    where this.FilterNames.Contains(d.Name)
                                    select d;

                    FileNode[] array = QueryContext.__1125584296;
                    bool check_flag;
                    AppendResult calc;
                    foreach (FileNode join_item in join_flag)
                    {
                        // Nodes flagged by _213761316, on themselves or on a non-null _426120368,
                        // are never appended.
                        if (join_item._213761316 || (join_item._426120368 != null && join_item._426120368._213761316))
                            continue;

                        check_flag = false;
                        foreach (FileNode item in array)
                        {
                            if (item.Name == join_item.Name)
                            {
                                check_flag = true;
                                break;
                            }
                        }
                        // Only names missing from QueryContext.__1125584296 are appended, so a
                        // node already listed there is not added again.
                        if (!check_flag)
                        {
                            join_item._377027632.Append<ItemType>(ref rValue, (QueryContext._566407612), out calc, out success);
                            if (!success)
                                return null;
                        }

                    }
                }

                System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> pred = null;
                global::System.Func<ItemType, bool> localPredicate = null;
                global::System.Func<ItemType, bool> pred_1 = null;
                // The parameter is taken from FilterExpression when present, so the AndAlso merge
                // below stays bound to a single parameter.
                System.Linq.Expressions.ParameterExpression param = (null==FilterExpression ? (null==parameter ? (parameter = Expression.Parameter(typeof(ItemType), "d")) : parameter) : FilterExpression.Parameters[0]);
                BuildPredicate(entity, FilterNames, param, out pred, out localPredicate, out success);
                
                if (!success)
                    return null;

                if (null != FilterExpression)
                {
                    // combine with the filter expression
                    if (null != pred)
                    {
                        // The combined tree requires both the built predicate and FilterExpression
                        // to hold for an item to pass.
                        pred = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(System.Linq.Expressions.Expression.AndAlso(pred.Body, FilterExpression.Body), param);
                        pred_1 = (ItemType d) => localPredicate.Invoke(d) && FilterPredicate.Invoke(d);
                    }
                    else
                    {
                        pred = FilterExpression;
                        localPredicate = FilterPredicate;
                    }
                }

                if (null != pred)
                {
                    // Queryable.Where keeps the tree for provider translation; the delegate path
                    // prefers pred_1 and falls back to localPredicate.
                    if (rValue is global::System.Linq.IQueryable<ItemType>)
                        rValue = System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)(rValue)), pred);
                    else
                        rValue = System.Linq.Enumerable.Where<ItemType>(rValue, pred_1 == null ? localPredicate : pred_1);
                }
                return rValue;
            }
        }
        #endregion 
        #region DateQuery Class
        /// <summary>
        /// The System.DateTime Data Query state object for querying against an EntitySet
        /// </summary>
        /// <typeparam name="ItemType"></typeparam>
        public class DateQuery<ItemType> : FileListView9.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// The names of the filters to join
            /// </summary>
            protected string[] FilterNames = null;
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="filterNames"></param>
            public DateQuery(string[] filterNames) { FilterNames = filterNames; }

            /// <summary>
            /// Clones the state object
            /// </summary>
            /// <returns></returns>
            public override IQueryCopy Clone()
            {
                // The clone shares the FilterNames array and carries over ParameterExpr; no other
                // state is set in this initializer.
                return new DateQuery<ItemType>(this.FilterNames) { ParameterExpr =ParameterExpr };
            }

            /// <summary>
            /// Performs the search, filter, order by actions
            /// </summary>
            /// <returns></returns>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entity, out bool success)
            {
                // Same pipeline as the other query classes, ordered by the DateTime? key
                // __2089201813.
                IEnumerable<ItemType> rValue = null;
                success = true;

                // apply ordering / ascending / descending
                if (QueryContext._566407612)
                {
                    // Ascending with DateTime? puts null dates first, then earlier before later:
                    // keys {t2, null, t1} with t1 < t2 come out as null, t1, t2.
                    if (Source is System.Linq.IQueryable<ItemType>)
                        rValue = System.Linq.Queryable.OrderBy<ItemType,global::System.Nullable<global::System.DateTime>>(((System.Linq.IQueryable<ItemType>)Source), (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))).__2089201813);
                    else
                        rValue = System.Linq.Enumerable.OrderBy<ItemType,global::System.Nullable<global::System.DateTime>>(Source, (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))).__2089201813);
                }               
                else
                {
                    // Descending gives latest first and null dates last: t2, t1, null.
                    if (Source is System.Linq.IQueryable<ItemType>)
                        rValue = System.Linq.Queryable.OrderByDescending<ItemType,global::System.Nullable<global::System.DateTime>>(((System.Linq.IQueryable<ItemType>)Source), (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))).__2089201813);
                    else
                        rValue = System.Linq.Enumerable.OrderByDescending<ItemType,global::System.Nullable<global::System.DateTime>>(Source, (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))).__2089201813);
                }

                if (QueryContext._909329986!=null)
                {
                    // May replace rValue in place; when it reports failure, the null return tells
                    // callers that no usable sequence was produced.
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref rValue,out success);
                    if (!success)
                    {
                        return null;
                    }
                }

                // Join stage: named FileNodes not yet in QueryContext.__1125584296 contribute
                // their results through Append.
                if (this.FilterNames != null && this.FilterNames.Length>0)
                {
                    var join_flag = from d in QueryContext._976691184
                                    where this.FilterNames.Contains(d.Name)
                                    select d;

                    FileNode[] array = QueryContext.__1125584296;
                    bool check_flag;
                    AppendResult calc;
                    foreach (FileNode join_item in join_flag)
                    {
                        // Candidates flagged by _213761316, directly or through their _426120368,
                        // are left out of the join.
                        if (join_item._213761316 || (join_item._426120368 != null && join_item._426120368._213761316))
                            continue;

                        check_flag = false;
                        foreach (FileNode item in array)
                        {
                            if (item.Name == join_item.Name)
                            {
                                check_flag = true;
                                break;
                            }
                        }
                        // check_flag stays false only when no array entry has the same Name, and
                        // only then does Append run.
                        if (!check_flag)
                        {
                            join_item._377027632.Append<ItemType>(ref rValue, (QueryContext._566407612), out calc, out success);
                            if (!success)
                                return null;
                        }

                    }
                }

                System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> pred = null;
                global::System.Func<ItemType, bool> localPredicate = null;
                global::System.Func<ItemType, bool> pred_1 = null;
                // Reusing or creating the shared parameter keeps repeated Enumerate calls on one
                // instance bound to the same ParameterExpression when no FilterExpression exists.
                System.Linq.Expressions.ParameterExpression param = (null==FilterExpression ? (null==parameter ? (parameter = Expression.Parameter(typeof(ItemType), "d")) : parameter) : FilterExpression.Parameters[0]);
                BuildPredicate(entity, FilterNames, param, out pred, out localPredicate, out success);
                
                if (!success)
                    return null;

                if (null != FilterExpression)
                {
                    // combine with the filter expression
                    if (null != pred)
                    {
                        // Merges the two bodies under param; without that shared parameter the
                        // lambda could not be built or translated.
                        pred = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(System.Linq.Expressions.Expression.AndAlso(pred.Body, FilterExpression.Body), param);
                        pred_1 = (ItemType d) => localPredicate.Invoke(d) && FilterPredicate.Invoke(d);
                    }
                    else
                    {
                        pred = FilterExpression;
                        localPredicate = FilterPredicate;
                    }
                }

                if (null != pred)
                {
                    // The branch depends on the final rValue type, which earlier steps may have
                    // changed from the type of Source.
                    if (rValue is global::System.Linq.IQueryable<ItemType>)
                        rValue = System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)(rValue)), pred);
                    else
                        rValue = System.Linq.Enumerable.Where<ItemType>(rValue, pred_1 == null ? localPredicate : pred_1);
                }
                // Deferred result; nothing has been filtered or sorted until the caller enumerates
                // it.
                return rValue;
            }
        }
        #endregion 
        #region DistinctSelector Class
        /// <summary>
        /// The System.Int64 Data Query state object for querying against an EntitySet
        /// </summary>
        /// <typeparam name="ItemType"></typeparam>
        public partial class DistinctSelector<ItemType> : FileListView9.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// The names of the filters to join
            /// </summary>
            protected string[] NameFilters = null;
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="filterNames"></param>
            public DistinctSelector(string[] filterNames) { NameFilters = filterNames; }

            /// <summary>
            /// Clones the state object
            /// </summary>
            /// <returns></returns>
            public override IQueryCopy Clone()
            {
                // The clone reuses the same NameFilters array and copies ParameterExpr; no other
                // fields are assigned here.
                return new DistinctSelector<ItemType>(this.NameFilters) { ParameterExpr =ParameterExpr };
            }
        }
        #endregion 
    }

}
