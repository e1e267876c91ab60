/*
 * Builds lazy, sorted and filtered sequences of file entries for FileListFilter. NameSortQuery,
 * DateSortQuery and PathSortQuery each run the same Enumerate pipeline: order Source by one key
 * member, ascending or descending according to QueryContext._566407612, pass the result through
 * QueryContext._909329986 when it is set, append the contributions of FileNode entries named in
 * FilterNames, then apply a Where built from BuildPredicate and FilterExpression. Each stage
 * reassigns the sequence or takes it by ref, so later stages wrap earlier ones and nothing runs
 * until the caller enumerates. When any stage reports failure, Enumerate returns null with
 * succeeded false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListFilter : DependencyObject, IPagedDocument
        {
        public partial class NameSortQuery<ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : IFileEntry
            {
            /// <summary>
            /// Returns a deferred query, not results. If Source is IQueryable, the sort and the
            /// filter stay expression trees for its provider to translate; otherwise they become
            /// LINQ to Objects iterators. succeeded starts true and turns false only when a stage
            /// reports failure, and then the return value is null, so callers must check the flag
            /// before using the sequence.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
                {
                succeeded = true;
                IEnumerable<ItemType> e;
                // QueryContext._566407612 true picks ascending order and false picks descending;
                // the same flag is also handed to each Append call below.
                if (QueryContext._566407612)
                    {
                    // The IQueryable test keeps OrderBy on the queryable overload, so the key
                    // lambda is captured as an expression tree instead of forcing the rows into
                    // memory. The key selector expects every item to be a FileEntry2 that converts
                    // to FileRecord29.
                    if (Source is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((FileRecord29)(d as FileEntry2))._1924989523);
                    else
                        e = Source.OrderBy(d => ((FileRecord29)(d as FileEntry2))._1924989523);
                    }
                else
                    {
                    if (Source is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((FileRecord29)(d as FileEntry2))._1924989523);
                    else
                        e = Source.OrderByDescending(d => ((FileRecord29)(d as FileEntry2))._1924989523);
                    }
                // When QueryContext._909329986 is set, its _377027632 member may replace e through
                // the ref parameter before any filtering happens; a failure there stops the whole
                // query.
                if (QueryContext._909329986 != null)
                    {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref e, out succeeded);
                    if (succeeded == false)
                        {
                        return null;
                        }
                    }

                // A null or empty FilterNames skips the whole append step.
                if (FilterNames != null && FilterNames.Length > 0)
                    {
                    // Considers each FileNode in QueryContext._976691184 whose Name occurs in
                    // FilterNames. Matching uses default string equality, so it is case-sensitive,
                    // and two nodes with the same listed name are each processed. Example:
                    // FilterNames {"A","B"} against nodes A, B and C visits A and B only.
                    foreach (FileNode o in (QueryContext._976691184).Where(d => FilterNames.Contains(d.Name)))
                        {
                        // A node is skipped when its own _213761316 flag is set, or when it has a
                        // non-null _426120368 whose _213761316 flag is set.
                        if (o._213761316 || (o._426120368 != null && o._426120368._213761316))
                            {
                            continue;
                            }
                        bool found = false;
                        // A node is also skipped when any node in QueryContext.__1125584296 has
                        // the same Name. Continuing the example, if B is listed there, only A
                        // reaches Append.
                        foreach (FileNode table in QueryContext.__1125584296)
                            {
                            if (table.Name == o.Name)
                                {
                                found = true;
                                break;
                                }
                            }
                        if (found == false)
                            {
                            // Append receives e by ref together with the sort flag, and may
                            // replace e with a sequence that includes this node's contribution.
                            // Only succeeded is checked here; the AppendResult is not read.
                            o._377027632.Append<ItemType>(ref e, QueryContext._566407612, out AppendResult result, out succeeded);
                            if (succeeded == false)
                                {
                                return null;
                                }
                            }
                        }
                    }
                Expression<Func<ItemType, bool>> expression = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                // When FilterExpression exists, its own ParameterExpression is reused.
                // BuildPredicate builds its body around param, and the two bodies are later joined
                // under one lambda, which needs a single shared parameter object. Without
                // FilterExpression, the parameter field is reused, or created as "d" and stored,
                // so repeated calls share one object.
                ParameterExpression param = FilterExpression != null ? FilterExpression.Parameters[0] : parameter = (parameter != null ? parameter : Expression.Parameter(typeof(ItemType), "d"));
                // BuildPredicate may leave expression null, and the code below handles that case;
                // a reported failure aborts with null.
                BuildPredicate(entry, FilterNames, param, out expression, out predicate, out succeeded);
                if (succeeded == false)
                    {
                    return null;
                    }
                if (FilterExpression != null)
                    {
                    if (expression != null)
                        {
                        // AndAlso tests the built predicate first and evaluates FilterExpression
                        // only for items it accepts.
                        BinaryExpression body = Expression.AndAlso(expression.Body, FilterExpression.Body);
                        expression = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { param });
                        // combined is the in-memory counterpart of the joined expression and is
                        // used only when e is not IQueryable.
                        combined = d => predicate(d) && FilterPredicate(d);
                        }
                    else
                        {
                        // With no built predicate, FilterExpression and FilterPredicate are used
                        // on their own.
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                        }
                    }
                // When neither BuildPredicate nor FilterExpression supplies a condition, e is
                // returned sorted but unfiltered.
                if (expression != null)
                    {
                    // e is tested again, rather than Source, because the _909329986 and Append
                    // steps may have replaced it. Queryable sequences get the expression tree;
                    // others get the delegate, with combined preferred when both conditions exist.
                    // Filtering after OrderBy keeps the sort order in both cases.
                    if (e is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)e).AsQueryable().Where(expression);
                    else
                        e = e.Where(combined != null ? combined : predicate);
                    }
                return e;
                }
            }

        /// <summary>
        /// Runs the same pipeline as NameSortQuery.Enumerate, keyed on FileRecord29.__702496624.
        /// </summary>
        public class DateSortQuery<ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : IFileEntry
            {
            /// <summary>
            /// Names compared against FileNode.Name in Enumerate; null leaves out the name-append
            /// step.
            /// </summary>
            protected string[] FilterNames = null;
            /// <summary>
            /// The array is stored as passed, not copied, so later changes the caller makes to it
            /// show up in this query and in its clones.
            /// </summary>
            public DateSortQuery(string[] filterNames)
                {
                FilterNames = filterNames;
                }
            /// <summary>
            /// Creates a separate query object that shares the FilterNames array and copies
            /// ParameterExpr; these are the only two values passed to it here.
            /// </summary>
            public override IQueryCopy CloneQuery()
                {
                return new FileListFilter.DateSortQuery<ItemType>(FilterNames)
                    {
                    ParameterExpr = ParameterExpr
                    };
                }
            /// <summary>
            /// Returns null with succeeded false at the first failing stage; otherwise returns a
            /// deferred sequence sorted by __702496624 and filtered as in NameSortQuery.Enumerate.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
                {
                succeeded = true;
                IEnumerable<ItemType> e;
                if (QueryContext._566407612)
                    {
                    if (Source is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((FileRecord29)(d as FileEntry2)).__702496624);
                    else
                        e = Source.OrderBy(d => ((FileRecord29)(d as FileEntry2)).__702496624);
                    }
                else
                    {
                    if (Source is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((FileRecord29)(d as FileEntry2)).__702496624);
                    else
                        e = Source.OrderByDescending(d => ((FileRecord29)(d as FileEntry2)).__702496624);
                    }
                if (QueryContext._909329986 != null)
                    {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref e, out succeeded);
                    if (succeeded == false)
                        {
                        return null;
                        }
                    }

                // The name-append step skips flagged nodes and names already present in
                // QueryContext.__1125584296, exactly as in NameSortQuery.
                if (FilterNames != null && FilterNames.Length > 0)
                    {
                    foreach (FileNode o in (QueryContext._976691184).Where(d => FilterNames.Contains(d.Name)))
                        {
                        if (o._213761316 || (o._426120368 != null && o._426120368._213761316))
                            {
                            continue;
                            }
                        bool found = false;
                        foreach (FileNode table in QueryContext.__1125584296)
                            {
                            if (table.Name == o.Name)
                                {
                                found = true;
                                break;
                                }
                            }
                        if (found == false)
                            {
                            o._377027632.Append<ItemType>(ref e, QueryContext._566407612, out AppendResult result, out succeeded);
                            if (succeeded == false)
                                {
                                return null;
                                }
                            }
                        }
                    }
                Expression<Func<ItemType, bool>> expression = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                // Sharing FilterExpression's parameter lets both bodies sit under the single
                // lambda built at the AndAlso below.
                ParameterExpression param = FilterExpression != null ? FilterExpression.Parameters[0] : parameter = (parameter != null ? parameter : Expression.Parameter(typeof(ItemType), "d"));
                BuildPredicate(entry, FilterNames, param, out expression, out predicate, out succeeded);
                if (succeeded == false)
                    {
                    return null;
                    }
                if (FilterExpression != null)
                    {
                    if (expression != null)
                        {
                        BinaryExpression body = Expression.AndAlso(expression.Body, FilterExpression.Body);
                        expression = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { param });
                        combined = d => predicate(d) && FilterPredicate(d);
                        }
                    else
                        {
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                        }
                    }
                // Queryable sequences keep the joined expression tree; in-memory ones use
                // combined, or predicate when only one condition exists.
                if (expression != null)
                    {
                    if (e is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)e).AsQueryable().Where(expression);
                    else
                        e = e.Where(combined != null ? combined : predicate);
                    }
                return e;
                }
            }

        /// <summary>
        /// Runs the same pipeline as the other sort queries, but the key is
        /// IFileEntry.__1325259344, read through a FileEntry2 cast rather than through
        /// FileRecord29.
        /// </summary>
        public class PathSortQuery<ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : IFileEntry
            {
            protected string[] FilterNames = null;
            /// <summary>
            /// Stores the given array by reference; null or empty disables the name-append step in
            /// Enumerate.
            /// </summary>
            public PathSortQuery(string[] filterNames)
                {
                FilterNames = filterNames;
                }
            /// <summary>
            /// Shares FilterNames with the new instance and copies ParameterExpr.
            /// </summary>
            public override IQueryCopy CloneQuery()
                {
                return new FileListFilter.PathSortQuery<ItemType>(FilterNames)
                    {
                    ParameterExpr = ParameterExpr
                    };
                }
            /// <summary>
            /// Follows the same failure rule: null with succeeded false at the first failing stage,
            /// otherwise a deferred sorted and filtered sequence.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
                {
                succeeded = true;
                IEnumerable<ItemType> e;
                // A true flag sorts ascending by __1325259344, a false flag sorts descending.
                if (QueryContext._566407612)
                    {
                    if (Source is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileEntry2)).__1325259344);
                    else
                        e = Source.OrderBy(d => ((IFileEntry)(d as FileEntry2)).__1325259344);
                    }
                else
                    {
                    if (Source is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileEntry2)).__1325259344);
                    else
                        e = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry2)).__1325259344);
                    }
                if (QueryContext._909329986 != null)
                    {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref e, out succeeded);
                    if (succeeded == false)
                        {
                        return null;
                        }
                    }

                // The name-append step runs only when FilterNames is non-empty.
                if (FilterNames != null && FilterNames.Length > 0)
                    {
                    foreach (FileNode o in (QueryContext._976691184).Where(d => FilterNames.Contains(d.Name)))
                        {
                        if (o._213761316 || (o._426120368 != null && o._426120368._213761316))
                            {
                            continue;
                            }
                        bool found = false;
                        foreach (FileNode table in QueryContext.__1125584296)
                            {
                            if (table.Name == o.Name)
                                {
                                found = true;
                                break;
                                }
                            }
                        if (found == false)
                            {
                            o._377027632.Append<ItemType>(ref e, QueryContext._566407612, out AppendResult result, out succeeded);
                            if (succeeded == false)
                                {
                                return null;
                                }
                            }
                        }
                    }
                Expression<Func<ItemType, bool>> expression = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                // Reuses one ParameterExpression so the AndAlso join below refers to a bound
                // parameter.
                ParameterExpression param = FilterExpression != null ? FilterExpression.Parameters[0] : parameter = (parameter != null ? parameter : Expression.Parameter(typeof(ItemType), "d"));
                BuildPredicate(entry, FilterNames, param, out expression, out predicate, out succeeded);
                if (succeeded == false)
                    {
                    return null;
                    }
                if (FilterExpression != null)
                    {
                    if (expression != null)
                        {
                        // Both conditions must hold, and the built predicate is checked first.
                        BinaryExpression body = Expression.AndAlso(expression.Body, FilterExpression.Body);
                        expression = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { param });
                        combined = d => predicate(d) && FilterPredicate(d);
                        }
                    else
                        {
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                        }
                    }
                // Picks expression-tree filtering for IQueryable and delegate filtering for
                // everything else.
                if (expression != null)
                    {
                    if (e is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)e).AsQueryable().Where(expression);
                    else
                        e = e.Where(combined != null ? combined : predicate);
                    }
                // A non-null return value still runs nothing until it is enumerated.
                return e;
                }
            }

        public partial class SizeSortQuery<ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : IFileEntry
            {
            /// <summary>
            /// Names that Enumerate matches against FileNode.Name; null by default.
            /// </summary>
            protected string[] FilterNames = null;
            /// <summary>
            /// Keeps the caller's array without copying it.
            /// </summary>
            public SizeSortQuery(string[] filterNames)
                {
                FilterNames = filterNames;
                }
            /// <summary>
            /// Copies FilterNames by reference and ParameterExpr into a new SizeSortQuery.
            /// </summary>
            public override IQueryCopy CloneQuery()
                {
                return new FileListFilter.SizeSortQuery<ItemType>(FilterNames)
                    {
                    ParameterExpr = ParameterExpr
                    };
                }
            }
        }
    }
