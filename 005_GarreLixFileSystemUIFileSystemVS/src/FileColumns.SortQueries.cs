/*
 * Builds a lazily composed LINQ query over file entries: the source is ordered by one key, then
 * refined by grouping and extra column orderings, then filtered. Each BuildQuery runs the same
 * order of steps: primary sort, the grouping column's Apply, an Append for each requested column
 * that is not a link and not a preset, and finally one Where built from BuildCondition and the
 * optional FilterExpression. When the source is an IQueryable the sort key and filter are
 * expression trees, so the query provider can translate them; otherwise they are compiled
 * delegates run in memory. The query classes share QueryContext, Source, FilterExpression,
 * FilterFunc and DefaultParameter from QueryBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

using SD = System.Diagnostics;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileColumns
    : DependencyObject, IPagedDocument
    {
        public partial class FlagSortQuery<ItemType>
        : FileColumns.QueryBase<ItemType>
        where ItemType : IFileEntry
        {
            /// <summary>
            /// Returns null with succeeded false as soon as grouping, an appended column or
            /// BuildCondition reports failure; otherwise returns the composed query with succeeded
            /// true. The sort key here is the nullable Boolean member __945901087, and the
            /// requested column names come from FileNames.
            /// </summary>
            public override IEnumerable<ItemType>
            BuildQuery
            (IFileEntry entry, out Boolean succeeded)
            {
                // Organizing is the query under construction: each step below wraps the previous
                // value rather than starting again.
                IEnumerable<ItemType> Organizing = null;
                Expression<Func<ItemType, Boolean>> Condition = null;
                Func<ItemType, Boolean> ConditionFunc = null;
                Func<ItemType, Boolean> CombinedFunc = null;
                ParameterExpression Parameterized = null;
                succeeded = true;

                // Ascending sorts with the default comparer for Boolean?, which puts null first,
                // then false, then true; the else branch gives the reverse order.
                if (QueryContext.Ascending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        // The key is built as a tree rather than a lambda so it stays
                        // translatable: the getter get___945901087 is looked up on IFileEntry, and
                        // Expression.Property resolves it to the property it reads. The empty Type
                        // array matches only the parameterless overload, and the flags include
                        // NonPublic so the lookup also finds a getter that is not public.
                        var vParam = Expression.Parameter(typeof(ItemType), "d");
                        var keyProperty = Expression.Property(
                            Expression.TypeAs(vParam, typeof(FileRecord31)),
                            typeof(IFileEntry).GetMethod("get___945901087",
                            System.Reflection.BindingFlags.Public |
                            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                            null, new Type[] { }, null
                            )
                            );
                        // The lambda's result type has to be exactly Boolean? to match the
                        // property, or Expression.Lambda throws ArgumentException.
                        Organizing = Source.AsQueryable()
                        .OrderBy(Expression.Lambda<Func<ItemType, Boolean?>>(keyProperty, vParam));
                    }
                    else
                    {
                        // In memory, every item is expected to be a FileRecord31. The as-cast
                        // yields null for any other type, and reading the member through the
                        // IFileEntry cast then throws NullReferenceException.
                        Organizing = Source
                        .OrderBy(d => ((IFileEntry)((object)d as FileRecord31)).__945901087);
                    }
                }
                else
                {
                    // Descending branch; it mirrors the ascending one step for step, with only
                    // OrderByDescending differing.
                    if (Source is IQueryable<ItemType>)
                    {
                        var vParam = Expression.Parameter(typeof(ItemType), "d");
                        var keyProperty = Expression.Property(
                            Expression.TypeAs(vParam, typeof(FileRecord31)),
                            typeof(IFileEntry).GetMethod("get___945901087",
                            System.Reflection.BindingFlags.Public |
                            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                            null, new Type[] { }, null
                            )
                            );
                        Organizing = Source.AsQueryable()
                        .OrderByDescending(Expression.Lambda<Func<ItemType, Boolean?>>(keyProperty, vParam));
                    }
                    else
                    {
                        Organizing = Source
                        .OrderByDescending(d => ((IFileEntry)((object)d as FileRecord31)).__945901087);
                    }
                }
                // Grouping is applied after the primary sort, and Apply can replace Organizing
                // through the ref argument.
                if (QueryContext.GroupingNode != null)
                {
                    QueryContext.GroupingNode.Column.Apply<ItemType>(ref Organizing, out succeeded);
                    if (succeeded == false)
                    return null;
                }
                // A null or empty name list skips the extra orderings entirely.
                if (FileNames != null && FileNames.Length > 0)
                {
                    FileNode[] AllColumns = QueryContext.AllColumns;
                    // The order of the requested columns follows AllColumns, not FileNames, and a
                    // name repeated in FileNames still selects its column once. For example,
                    // FileNames {"B","A"} with AllColumns [A,B,C] appends A and then B.
                    var RequestedColumns =
                        AllColumns.Where(d => FileNames.Contains(d.Name));
                    FileNode[] PresetColumns = QueryContext.PresetColumns;
                    foreach (var RequestedColumn in RequestedColumns)
                    {
                        // Because && binds tighter than ||, this skips a column that is itself a
                        // link, or one whose non-null target is a link.
                        if (RequestedColumn.IsLink ||
                        RequestedColumn.LinkTarget != null &&
                        RequestedColumn.LinkTarget.IsLink) continue;
                        // Matching is by exact, case-sensitive name; a requested column that
                        // shares a name with any preset column is not appended.
                        Boolean IsPreset = false;
                        foreach (var PresetColumn in PresetColumns)
                        {
                            if (PresetColumn.Name == RequestedColumn.Name)
                            {
                                IsPreset = true;
                                break;
                            }
                        }
                        if (IsPreset == false)
                        {
                            AppendResult appendResult;
                            // Each appended ordering uses the same direction as the primary sort.
                            // appendResult is received but not read here.
                            RequestedColumn.Column.Append<ItemType>
                            (
                            ref Organizing, QueryContext.Ascending,
                            out appendResult,
                            out succeeded
                            );
                            if (succeeded == false)
                            return null;
                        }
                    }
                }

                // The condition built next must use the same ParameterExpression as
                // FilterExpression, because its body is joined to FilterExpression.Body by
                // AndAlso. Two bodies built over different parameters would leave one of them
                // unbound when the lambda is compiled or translated.
                if (FilterExpression != null)
                Parameterized = FilterExpression.Parameters[0];
                else
                {
                    // DefaultParameter is created once and kept, so later calls reuse the same
                    // parameter object.
                    if (DefaultParameter == null)
                    DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    Parameterized = DefaultParameter;
                }
                // BuildCondition supplies both forms of the condition: an expression for the
                // queryable path and a delegate for the in-memory path.
                BuildCondition(entry, FileNames, Parameterized, out Condition, out ConditionFunc, out succeeded);
                if (succeeded == false)
                return null;
                // When both filters exist, they are joined with a short-circuit AND in both forms.
                // If BuildCondition gives no condition, FilterExpression alone becomes the
                // condition.
                if (FilterExpression != null)
                {
                    if (Condition != null)
                    {
                        var Combined =
                        Expression.AndAlso(Condition.Body, FilterExpression.Body);
                        Condition = Expression.Lambda<Func<ItemType, Boolean>>
                        (Combined, Parameterized);
                        // The lambda captures ConditionFunc as it is at this point, which is the
                        // delegate from BuildCondition and not the combined one.
                        CombinedFunc = (d) => ConditionFunc(d) && FilterFunc(d);
                    }
                    else
                    {
                        Condition = FilterExpression;
                        ConditionFunc = FilterFunc;
                    }
                }
                // With no condition and no FilterExpression, the sorted query is returned
                // unfiltered.
                if (Condition != null)
                {
                    // The type test is made on Organizing as it stands now, so an earlier Apply or
                    // Append decides which form is used. The in-memory path prefers the combined
                    // delegate whenever one was built.
                    if (Organizing is IQueryable<ItemType>)
                    Organizing = Organizing.AsQueryable()
                    .Where(Condition);
                    else Organizing = Organizing.Where(CombinedFunc ?? ConditionFunc);
                }
                // The LINQ operators used in this method are deferred, so they do not enumerate
                // Source here.
                return Organizing;
            }
        }

        /// <summary>
        /// Sorts by the String member _1826570197 and takes the requested column names from its own
        /// NameFilter; the steps after the sort are the same as in FlagSortQuery.
        /// </summary>
        public class NameSortQuery<ItemType>
        : FileColumns.QueryBase<ItemType>
        where ItemType : IFileEntry
        {
            /// <summary>
            /// This field also serves as the name list that BuildCondition receives.
            /// </summary>
            protected String[] NameFilter = null;

            /// <summary>
            /// Stores the array reference it is given, and null is allowed; later changes to that
            /// array show up in the query.
            /// </summary>
            public NameSortQuery(String[] names)
            {
                NameFilter = names;
            }

            /// <summary>
            /// The copy shares the same NameFilter array and gets ParameterExpr from the
            /// initializer; no other QueryBase state is set here.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileColumns.NameSortQuery<ItemType>(this.NameFilter) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Returns null with succeeded false on the first failing step, otherwise the deferred
            /// query.
            /// </summary>
            public override IEnumerable<ItemType>
            BuildQuery
            (IFileEntry entry, out Boolean succeeded)
            {
                IEnumerable<ItemType> Organizing = null;
                Expression<Func<ItemType, Boolean>> Condition = null;
                Func<ItemType, Boolean> ConditionFunc = null;
                Func<ItemType, Boolean> CombinedFunc = null;
                ParameterExpression Parameterized = null;
                succeeded = true;

                if (QueryContext.Ascending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var vParam = Expression.Parameter(typeof(ItemType), "d");
                        var keyProperty = Expression.Property(
                            Expression.TypeAs(vParam, typeof(FileRecord31)),
                            typeof(IFileEntry).GetMethod("get__1826570197",
                            System.Reflection.BindingFlags.Public |
                            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                            null, new Type[] { }, null
                            )
                            );
                        // In LINQ to Objects, the default string comparer is culture-sensitive and
                        // sorts null before any string. A queryable provider applies its own
                        // collation instead.
                        Organizing = Source.AsQueryable()
                        .OrderBy(Expression.Lambda<Func<ItemType, String>>(keyProperty, vParam));
                    }
                    else
                    {
                        // The same FileRecord31 precondition as the flag sort applies here: any
                        // other item type makes the member access throw.
                        Organizing = Source
                        .OrderBy(d => ((IFileEntry)((object)d as FileRecord31))._1826570197);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var vParam = Expression.Parameter(typeof(ItemType), "d");
                        var keyProperty = Expression.Property(
                            Expression.TypeAs(vParam, typeof(FileRecord31)),
                            typeof(IFileEntry).GetMethod("get__1826570197",
                            System.Reflection.BindingFlags.Public |
                            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                            null, new Type[] { }, null
                            )
                            );
                        Organizing = Source.AsQueryable()
                        .OrderByDescending(Expression.Lambda<Func<ItemType, String>>(keyProperty, vParam));
                    }
                    else
                    {
                        Organizing = Source
                        .OrderByDescending(d => ((IFileEntry)((object)d as FileRecord31))._1826570197);
                    }
                }
                if (QueryContext.GroupingNode != null)
                {
                    QueryContext.GroupingNode.Column.Apply<ItemType>(ref Organizing, out succeeded);
                    if (succeeded == false)
                    return null;
                }
                // The requested names select columns for secondary ordering; links and presets are
                // skipped as in FlagSortQuery.
                if (NameFilter != null && NameFilter.Length > 0)
                {
                    FileNode[] AllColumns = QueryContext.AllColumns;
                    var RequestedColumns =
                        AllColumns.Where(d => NameFilter.Contains(d.Name));
                    FileNode[] PresetColumns = QueryContext.PresetColumns;
                    foreach (var RequestedColumn in RequestedColumns)
                    {
                        if (RequestedColumn.IsLink ||
                        RequestedColumn.LinkTarget != null &&
                        RequestedColumn.LinkTarget.IsLink) continue;
                        Boolean IsPreset = false;
                        foreach (var PresetColumn in PresetColumns)
                        {
                            if (PresetColumn.Name == RequestedColumn.Name)
                            {
                                IsPreset = true;
                                break;
                            }
                        }
                        if (IsPreset == false)
                        {
                            AppendResult appendResult;
                            RequestedColumn.Column.Append<ItemType>
                            (
                            ref Organizing, QueryContext.Ascending,
                            out appendResult,
                            out succeeded
                            );
                            if (succeeded == false)
                            return null;
                        }
                    }
                }

                // The shared parameter keeps the expression bodies joined below bound to one
                // lambda parameter.
                if (FilterExpression != null)
                Parameterized = FilterExpression.Parameters[0];
                else
                {
                    if (DefaultParameter == null)
                    DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    Parameterized = DefaultParameter;
                }
                BuildCondition(entry, NameFilter, Parameterized, out Condition, out ConditionFunc, out succeeded);
                if (succeeded == false)
                return null;
                if (FilterExpression != null)
                {
                    if (Condition != null)
                    {
                        var Combined =
                        Expression.AndAlso(Condition.Body, FilterExpression.Body);
                        Condition = Expression.Lambda<Func<ItemType, Boolean>>
                        (Combined, Parameterized);
                        CombinedFunc = (d) => ConditionFunc(d) && FilterFunc(d);
                    }
                    else
                    {
                        Condition = FilterExpression;
                        ConditionFunc = FilterFunc;
                    }
                }
                if (Condition != null)
                {
                    if (Organizing is IQueryable<ItemType>)
                    Organizing = Organizing.AsQueryable()
                    .Where(Condition);
                    else Organizing = Organizing.Where(CombinedFunc ?? ConditionFunc);
                }
                return Organizing;
            }
        }

        /// <summary>
        /// Sorts by the DateTime? member __1124629653. Entries with no date come first in ascending
        /// order and last in descending order when sorted in memory.
        /// </summary>
        public class DateSortQuery<ItemType>
        : FileColumns.QueryBase<ItemType>
        where ItemType : IFileEntry
        {
            /// <summary>
            /// Passed both to the column selection and to BuildCondition.
            /// </summary>
            protected String[] NameFilter = null;

            /// <summary>
            /// Keeps the caller's array reference as given.
            /// </summary>
            public DateSortQuery(String[] names)
            {
                NameFilter = names;
            }

            /// <summary>
            /// Like NameSortQuery.Clone, this carries over only the name array and ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileColumns.DateSortQuery<ItemType>(this.NameFilter) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType>
            BuildQuery
            (IFileEntry entry, out Boolean succeeded)
            {
                IEnumerable<ItemType> Organizing = null;
                Expression<Func<ItemType, Boolean>> Condition = null;
                Func<ItemType, Boolean> ConditionFunc = null;
                Func<ItemType, Boolean> CombinedFunc = null;
                ParameterExpression Parameterized = null;
                succeeded = true;

                if (QueryContext.Ascending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var vParam = Expression.Parameter(typeof(ItemType), "d");
                        var keyProperty = Expression.Property(
                            Expression.TypeAs(vParam, typeof(FileRecord31)),
                            typeof(IFileEntry).GetMethod("get___1124629653",
                            System.Reflection.BindingFlags.Public |
                            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                            null, new Type[] { }, null
                            )
                            );
                        // The lambda has to be typed DateTime? to match the property type exactly,
                        // or Expression.Lambda throws.
                        Organizing = Source.AsQueryable()
                        .OrderBy(Expression.Lambda<Func<ItemType, DateTime?>>(keyProperty, vParam));
                    }
                    else
                    {
                        // The cast through object lets the as-operator apply to the generic
                        // ItemType; the result is null for items that are not FileRecord31.
                        Organizing = Source
                        .OrderBy(d => ((IFileEntry)((object)d as FileRecord31)).__1124629653);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var vParam = Expression.Parameter(typeof(ItemType), "d");
                        var keyProperty = Expression.Property(
                            Expression.TypeAs(vParam, typeof(FileRecord31)),
                            typeof(IFileEntry).GetMethod("get___1124629653",
                            System.Reflection.BindingFlags.Public |
                            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                            null, new Type[] { }, null
                            )
                            );
                        Organizing = Source.AsQueryable()
                        .OrderByDescending(Expression.Lambda<Func<ItemType, DateTime?>>(keyProperty, vParam));
                    }
                    else
                    {
                        Organizing = Source
                        .OrderByDescending(d => ((IFileEntry)((object)d as FileRecord31)).__1124629653);
                    }
                }
                if (QueryContext.GroupingNode != null)
                {
                    QueryContext.GroupingNode.Column.Apply<ItemType>(ref Organizing, out succeeded);
                    if (succeeded == false)
                    return null;
                }
                if (NameFilter != null && NameFilter.Length > 0)
                {
                    FileNode[] AllColumns = QueryContext.AllColumns;
                    var RequestedColumns =
                        AllColumns.Where(d => NameFilter.Contains(d.Name));
                    FileNode[] PresetColumns = QueryContext.PresetColumns;
                    foreach (var RequestedColumn in RequestedColumns)
                    {
                        if (RequestedColumn.IsLink ||
                        RequestedColumn.LinkTarget != null &&
                        RequestedColumn.LinkTarget.IsLink) continue;
                        Boolean IsPreset = false;
                        foreach (var PresetColumn in PresetColumns)
                        {
                            if (PresetColumn.Name == RequestedColumn.Name)
                            {
                                IsPreset = true;
                                break;
                            }
                        }
                        if (IsPreset == false)
                        {
                            AppendResult appendResult;
                            RequestedColumn.Column.Append<ItemType>
                            (
                            ref Organizing, QueryContext.Ascending,
                            out appendResult,
                            out succeeded
                            );
                            if (succeeded == false)
                            return null;
                        }
                    }
                }

                if (FilterExpression != null)
                Parameterized = FilterExpression.Parameters[0];
                else
                {
                    if (DefaultParameter == null)
                    DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    Parameterized = DefaultParameter;
                }
                // A failure here discards all the ordering built so far and returns null.
                BuildCondition(entry, NameFilter, Parameterized, out Condition, out ConditionFunc, out succeeded);
                if (succeeded == false)
                return null;
                if (FilterExpression != null)
                {
                    if (Condition != null)
                    {
                        var Combined =
                        Expression.AndAlso(Condition.Body, FilterExpression.Body);
                        Condition = Expression.Lambda<Func<ItemType, Boolean>>
                        (Combined, Parameterized);
                        CombinedFunc = (d) => ConditionFunc(d) && FilterFunc(d);
                    }
                    else
                    {
                        Condition = FilterExpression;
                        ConditionFunc = FilterFunc;
                    }
                }
                if (Condition != null)
                {
                    if (Organizing is IQueryable<ItemType>)
                    Organizing = Organizing.AsQueryable()
                    .Where(Condition);
                    else Organizing = Organizing.Where(CombinedFunc ?? ConditionFunc);
                }
                return Organizing;
            }
        }

        public partial class FlagFilterQuery<ItemType>
        : FileColumns.QueryBase<ItemType>
        where ItemType : IFileEntry
        {
            /// <summary>
            /// Holds the names given to the constructor, for use by the other members of this
            /// query.
            /// </summary>
            protected String[] NameFilter = null;

            /// <summary>
            /// Null or an empty array is accepted; nothing is checked here.
            /// </summary>
            public FlagFilterQuery(String[] names)
            {
                NameFilter = names;
            }

            /// <summary>
            /// The clone shares the same NameFilter array, so a change to that array affects both
            /// queries.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileColumns.FlagFilterQuery<ItemType>(this.NameFilter) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
