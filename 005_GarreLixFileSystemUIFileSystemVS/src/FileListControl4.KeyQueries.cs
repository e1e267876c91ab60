/*
 * Builds a lazily evaluated sequence of RecordEntry items for a given FileEntry17 through four
 * generic filter stages that differ only in the property they sort by. BuildQuery first orders
 * Source by that key, ascending or descending according to QueryContext._566407612. It then lets
 * QueryContext._909329986 reshape the result and appends steps for the named columns that qualify.
 * Last, it filters with a predicate from _147161953, joined with FilterExpression. The sequence
 * stays IQueryable when Source is, so ordering and filtering compose as expression trees;
 * otherwise delegates are used. Each step reports through the out success flag, and the first
 * failure ends the build with null.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListControl4 : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Stage that sorts by __1297394259. Its filter names decide which columns of
        /// QueryContext._976691184 add extra steps, and they are also handed to _147161953.
        /// </summary>
        public class FirstKeyQuery<ItemType>:FilterStageBase<ItemType> where ItemType : RecordEntry
        {
            /// <summary>
            /// The array is kept by reference, not copied, so later changes the caller makes to it
            /// show up in this stage and in its clones.
            /// </summary>
            public FirstKeyQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }
            /// <summary>
            /// Only FilterNames and ParameterExpr are set on the copy here, and the copy shares the
            /// same FilterNames array as this stage.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FirstKeyQuery<ItemType>(FilterNames) { ParameterExpr = this.ParameterExpr };
            }
            /// <summary>
            /// As soon as any step fails, this returns null with success false, so callers must
            /// check success before using the result. Nothing is enumerated here; the returned
            /// sequence runs only when iterated.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(FileEntry17 entry, out bool success)
            {
                IEnumerable<ItemType> result;
                // The IQueryable check picks the Queryable overload, so a provider-backed Source
                // stays composable and the key selector stays an expression tree. The Enumerable
                // overload would run everything after it in memory. When _566407612 is true the
                // order is ascending, otherwise descending.
                if (QueryContext._566407612)
                    if (Source is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)Source).OrderBy(d => d.__1297394259);
                    else
                        result = Source.OrderBy(d => d.__1297394259);
                else
                    if (Source is IQueryable<ItemType>)
                    result = ((IQueryable<ItemType>)Source).OrderByDescending(d => d.__1297394259);
                else
                    result = Source.OrderByDescending(d => d.__1297394259);
                // Starts as success, so a stage with no _909329986, no qualifying columns and a
                // successful _147161953 call reports success.
                success = true;
                if (QueryContext._909329986 != null)
                {
                    // result is passed by ref, so this call can replace the sequence. The
                    // IQueryable check before the final Where sees whatever it leaves.
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out success);
                    if (!success)
                        return default;
                }
                // With null or empty FilterNames no column steps are appended, but _147161953 is
                // still called below.
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Only columns whose Name appears in FilterNames are taken, in the order of
                    // QueryContext._976691184 rather than FilterNames. Example: FilterNames
                    // {"B","A"} against columns A, B, C yields A, then B.
                    var columns = from d in QueryContext._976691184
                                  where FilterNames.Contains(d.Name)
                                  select d;
                    var dataLoadOptions = QueryContext.__1125584296;
                    // A column is skipped when its own _213761316 is set, or when its _426120368
                    // is non-null and has _213761316 set. Example: if A has _213761316 true it
                    // adds nothing, while B with both flags clear goes on to the name check.
                    foreach (var column in columns)
                        if (!column._213761316 && !(column._426120368 != null && column._426120368._213761316))
                        {
                            var found = false;
                            // Linear search by Name in __1125584296; a column already listed there
                            // gets no Append. In the example, B is appended only if no entry there
                            // is named "B".
                            foreach (var dataLoadOption in dataLoadOptions)
                            {
                                if (dataLoadOption.Name == column.Name)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                // Append gets the same _566407612 flag that chose the sort
                                // direction and may replace result through ref. Its conditions
                                // output is not used here.
                                column._377027632.Append<ItemType>(ref result, QueryContext._566407612, out AppendResult conditions, out success);
                                if (!success)
                                    return null;
                            }
                        }
                }
                Expression<Func<ItemType, bool>> right = null;
                Func<ItemType, bool> right2 = null;
                // The parameter must be the very ParameterExpression object that
                // FilterExpression.Body refers to, because the combined lambda below declares it.
                // A lambda whose body uses a different parameter object fails when compiled or
                // translated.
                ParameterExpression _2Parameter = this.FilterExpression != null ? this.FilterExpression.Parameters[0] : null;
                // With no FilterExpression, one parameter named "d" is created on first use and
                // stored in _1860837233. Later builds of this stage then pass _147161953 the same
                // object.
                if (this.FilterExpression != null || this._1860837233 != null)
                    _2Parameter = this.FilterExpression == null ? _1860837233 : this.FilterExpression.Parameters[0];
                else
                    _2Parameter = this._1860837233 = Expression.Parameter(typeof(ItemType), "d");
                // Receives FilterNames and the shared parameter. It returns an expression form
                // (right) and a delegate form (right2) of its predicate, and right may come back
                // null.
                this._147161953(entry, FilterNames, _2Parameter, out right, out right2, out success);
                if (!success)
                    return null;
                if (this.FilterExpression != null)
                {
                    if (right != null)
                    {
                        // The generated predicate comes first in AndAlso, so FilterExpression is
                        // evaluated only for items that pass it.
                        BinaryExpression body = Expression.AndAlso(right.Body, this.FilterExpression.Body);
                        right = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { _2Parameter });
                        // right2 is copied to a local before it is reassigned. If the lambda
                        // captured right2 itself, after reassignment it would call itself and
                        // recurse without end.
                        Func<ItemType, bool> FilterPredicate = right2;
                        right2 = (d => FilterPredicate(d) && this.CompiledFilter(d));
                    }
                    else
                    {
                        // With no generated predicate, FilterExpression and CompiledFilter are
                        // used alone, as the expression and delegate forms.
                        right = this.FilterExpression;
                        right2 = this.CompiledFilter;
                    }
                }
                if (right != null)
                    result = (result is IQueryable<ItemType> ? ((IQueryable<ItemType>)result).Where(right) : result.Where(right2 ?? right2));
                return result;
            }
            /// <summary>
            /// Column names fixed when the stage is built; null or empty means no per-column steps.
            /// </summary>
            protected string[] FilterNames;
        }
        /// <summary>
        /// Same pipeline as FirstKeyQuery, but with __1718638501 as the sort key. Every later step,
        /// including how the filter is put together, matches it.
        /// </summary>
        public class SecondKeyQuery<ItemType>:FilterStageBase<ItemType> where ItemType : RecordEntry
        {
            public SecondKeyQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }
            /// <summary>
            /// The copy shares the FilterNames array and gets only ParameterExpr besides it.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new SecondKeyQuery<ItemType>(FilterNames) { ParameterExpr = this.ParameterExpr };
            }
            public override IEnumerable<ItemType> BuildQuery(FileEntry17 entry, out bool success)
            {
                IEnumerable<ItemType> result;
                // Choosing the Queryable or Enumerable OrderBy keeps a provider-backed Source
                // composable; direction again follows _566407612.
                if (QueryContext._566407612)
                    if (Source is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)Source).OrderBy(d => d.__1718638501);
                    else
                        result = Source.OrderBy(d => d.__1718638501);
                else
                    if (Source is IQueryable<ItemType>)
                    result = ((IQueryable<ItemType>)Source).OrderByDescending(d => d.__1718638501);
                else
                    result = Source.OrderByDescending(d => d.__1718638501);
                success = true;
                // A failure here yields null with success false, before any column step is
                // appended.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out success);
                    if (!success)
                        return default;
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // FilterNames only selects columns from QueryContext._976691184; it does not
                    // reorder them.
                    var columns = from d in QueryContext._976691184
                                  where FilterNames.Contains(d.Name)
                                  select d;
                    var dataLoadOptions = QueryContext.__1125584296;
                    // A column is skipped when it has _213761316 set, or its _426120368 is
                    // non-null with _213761316 set. Columns that remain are appended only when no
                    // entry in __1125584296 has their name.
                    foreach (var column in columns)
                        if (!column._213761316 && !(column._426120368 != null && column._426120368._213761316))
                        {
                            var found = false;
                            foreach (var dataLoadOption in dataLoadOptions)
                            {
                                if (dataLoadOption.Name == column.Name)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                column._377027632.Append<ItemType>(ref result, QueryContext._566407612, out AppendResult conditions, out success);
                                if (!success)
                                    return null;
                            }
                        }
                }
                Expression<Func<ItemType, bool>> right = null;
                Func<ItemType, bool> right2 = null;
                ParameterExpression _2Parameter = this.FilterExpression != null ? this.FilterExpression.Parameters[0] : null;
                // Uses FilterExpression's parameter when there is one, otherwise the cached
                // _1860837233, which is created once.
                if (this.FilterExpression != null || this._1860837233 != null)
                    _2Parameter = this.FilterExpression == null ? _1860837233 : this.FilterExpression.Parameters[0];
                else
                    _2Parameter = this._1860837233 = Expression.Parameter(typeof(ItemType), "d");
                this._147161953(entry, FilterNames, _2Parameter, out right, out right2, out success);
                if (!success)
                    return null;
                if (this.FilterExpression != null)
                {
                    if (right != null)
                    {
                        BinaryExpression body = Expression.AndAlso(right.Body, this.FilterExpression.Body);
                        right = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { _2Parameter });
                        Func<ItemType, bool> FilterPredicate = right2;
                        // The local copy keeps the new delegate from capturing the reassigned
                        // right2 and calling itself.
                        right2 = (d => FilterPredicate(d) && this.CompiledFilter(d));
                    }
                    else
                    {
                        right = this.FilterExpression;
                        right2 = this.CompiledFilter;
                    }
                }
                if (right != null)
                    result = (result is IQueryable<ItemType> ? ((IQueryable<ItemType>)result).Where(right) : result.Where(right2 ?? right2));
                return result;
            }
            protected string[] FilterNames;
        }
        /// <summary>
        /// Third variant, sorting by _1245751044; the rest of BuildQuery follows the first stage
        /// step for step.
        /// </summary>
        public class ThirdKeyQuery<ItemType>:FilterStageBase<ItemType> where ItemType : RecordEntry
        {
            public ThirdKeyQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }
            public override IQueryCopy Clone()
            {
                return new ThirdKeyQuery<ItemType>(FilterNames) { ParameterExpr = this.ParameterExpr };
            }
            /// <summary>
            /// Returns null with success false at the first failing step; otherwise returns a
            /// sequence that has not yet run.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(FileEntry17 entry, out bool success)
            {
                IEnumerable<ItemType> result;
                if (QueryContext._566407612)
                    if (Source is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)Source).OrderBy(d => d._1245751044);
                    else
                        result = Source.OrderBy(d => d._1245751044);
                else
                    if (Source is IQueryable<ItemType>)
                    result = ((IQueryable<ItemType>)Source).OrderByDescending(d => d._1245751044);
                else
                    result = Source.OrderByDescending(d => d._1245751044);
                success = true;
                if (QueryContext._909329986 != null)
                {
                    // Runs only when _909329986 is set, and may swap result for a different
                    // sequence.
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out success);
                    if (!success)
                        return default;
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    var columns = from d in QueryContext._976691184
                                  where FilterNames.Contains(d.Name)
                                  select d;
                    var dataLoadOptions = QueryContext.__1125584296;
                    // Skips flagged columns and those whose _426120368 is flagged, then appends
                    // only columns not named in __1125584296.
                    foreach (var column in columns)
                        if (!column._213761316 && !(column._426120368 != null && column._426120368._213761316))
                        {
                            var found = false;
                            foreach (var dataLoadOption in dataLoadOptions)
                            {
                                if (dataLoadOption.Name == column.Name)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                column._377027632.Append<ItemType>(ref result, QueryContext._566407612, out AppendResult conditions, out success);
                                if (!success)
                                    return null;
                            }
                        }
                }
                Expression<Func<ItemType, bool>> right = null;
                Func<ItemType, bool> right2 = null;
                ParameterExpression _2Parameter = this.FilterExpression != null ? this.FilterExpression.Parameters[0] : null;
                // Sharing the parameter with FilterExpression keeps the combined lambda's body and
                // declaration bound to one object.
                if (this.FilterExpression != null || this._1860837233 != null)
                    _2Parameter = this.FilterExpression == null ? _1860837233 : this.FilterExpression.Parameters[0];
                else
                    _2Parameter = this._1860837233 = Expression.Parameter(typeof(ItemType), "d");
                this._147161953(entry, FilterNames, _2Parameter, out right, out right2, out success);
                if (!success)
                    return null;
                if (this.FilterExpression != null)
                {
                    if (right != null)
                    {
                        BinaryExpression body = Expression.AndAlso(right.Body, this.FilterExpression.Body);
                        right = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { _2Parameter });
                        Func<ItemType, bool> FilterPredicate = right2;
                        // Capturing the local rather than right2 avoids self-recursion once right2
                        // is reassigned.
                        right2 = (d => FilterPredicate(d) && this.CompiledFilter(d));
                    }
                    else
                    {
                        right = this.FilterExpression;
                        right2 = this.CompiledFilter;
                    }
                }
                if (right != null)
                    result = (result is IQueryable<ItemType> ? ((IQueryable<ItemType>)result).Where(right) : result.Where(right2 ?? right2));
                return result;
            }
            protected string[] FilterNames;
        }
        public partial class FourthKeyQuery<ItemType>:FilterStageBase<ItemType> where ItemType : RecordEntry
        {
            /// <summary>
            /// Fourth variant, declared partial, sorting by __99687594; the constructor keeps the
            /// caller's array reference.
            /// </summary>
            public FourthKeyQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }
            public override IQueryCopy Clone()
            {
                return new FourthKeyQuery<ItemType>(FilterNames) { ParameterExpr = this.ParameterExpr };
            }
            public override IEnumerable<ItemType> BuildQuery(FileEntry17 entry, out bool success)
            {
                IEnumerable<ItemType> result;
                // Direction follows _566407612, and the overload follows whether Source is
                // IQueryable.
                if (QueryContext._566407612)
                    if (Source is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)Source).OrderBy(d => d.__99687594);
                    else
                        result = Source.OrderBy(d => d.__99687594);
                else
                    if (Source is IQueryable<ItemType>)
                    result = ((IQueryable<ItemType>)Source).OrderByDescending(d => d.__99687594);
                else
                    result = Source.OrderByDescending(d => d.__99687594);
                success = true;
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out success);
                    if (!success)
                        return default;
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    var columns = from d in QueryContext._976691184
                                  where FilterNames.Contains(d.Name)
                                  select d;
                    var dataLoadOptions = QueryContext.__1125584296;
                    foreach (var column in columns)
                        if (!column._213761316 && !(column._426120368 != null && column._426120368._213761316))
                        {
                            var found = false;
                            foreach (var dataLoadOption in dataLoadOptions)
                            {
                                if (dataLoadOption.Name == column.Name)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                // Receives the sort-direction flag and may replace result; a
                                // failure here returns null.
                                column._377027632.Append<ItemType>(ref result, QueryContext._566407612, out AppendResult conditions, out success);
                                if (!success)
                                    return null;
                            }
                        }
                }
                Expression<Func<ItemType, bool>> right = null;
                Func<ItemType, bool> right2 = null;
                ParameterExpression _2Parameter = this.FilterExpression != null ? this.FilterExpression.Parameters[0] : null;
                if (this.FilterExpression != null || this._1860837233 != null)
                    _2Parameter = this.FilterExpression == null ? _1860837233 : this.FilterExpression.Parameters[0];
                else
                    _2Parameter = this._1860837233 = Expression.Parameter(typeof(ItemType), "d");
                this._147161953(entry, FilterNames, _2Parameter, out right, out right2, out success);
                if (!success)
                    return null;
                if (this.FilterExpression != null)
                {
                    if (right != null)
                    {
                        BinaryExpression body = Expression.AndAlso(right.Body, this.FilterExpression.Body);
                        right = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { _2Parameter });
                        // The local here is named predicate, and it serves the same purpose: the
                        // new lambda must not capture right2, which is reassigned on the next
                        // line.
                        Func<ItemType, bool> predicate = right2;
                        right2 = (d => predicate(d) && this.CompiledFilter(d));
                    }
                    else
                    {
                        right = this.FilterExpression;
                        right2 = this.CompiledFilter;
                    }
                }
                // Filtering is skipped when there is no predicate; otherwise the form matches
                // whether result is still IQueryable.
                if (right != null)
                    result = (result is IQueryable<ItemType> ? ((IQueryable<ItemType>)result).Where(right) : result.Where(right2 ?? right2));
                return result;
            }
            /// <summary>
            /// Shared by reference with clones made through Clone.
            /// </summary>
            protected string[] FilterNames;
        }
    }
}
