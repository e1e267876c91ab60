/*
 * Builds LINQ queries over child file records for several bindings and supplies sort criteria
 * keyed on a string property. Each binding's ReadRecords starts from Source, layers orderings (the
 * record flag, the context's sort option and its successor, then per-column sort options), asks
 * BuildFilter for a filter tied to the given record and ANDs it with any FilterExpression before
 * calling Where. Queryable sources keep expression trees so a LINQ provider can translate them,
 * while plain enumerables get compiled delegates. The sort classes choose OrderBy or ThenBy
 * depending on whether the sequence is already ordered. ReadRecords reports failure through ok and
 * returns null in that case, so callers must check ok before using the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class CustomImageHandler : DependencyObject, IPagedDocument
    {
        public partial class CompositeKeyLookupBinding<ItemType> : CustomImageHandler.QuerySource<ItemType> where ItemType : FileRecord2
        {
        }
        /// <summary>
        /// Orders the records by their flag, then by the selected columns, and applies the key filter.
        /// </summary>
        public class CompositeKeyGroupBinding<ItemType> : CustomImageHandler.QuerySource<ItemType> where ItemType : FileRecord2
        {
            /// <summary>
            /// Names of the columns to add as extra sort keys and to pass to BuildFilter; null or
            /// empty skips the extra sorting but still runs the filter step.
            /// </summary>
            protected string[] ColumnNames = null;

            public CompositeKeyGroupBinding(string[] columnNames)
            {
                ColumnNames = columnNames;
            }

            /// <summary>
            /// The copy shares the same ColumnNames array and carries over ParameterExpr, so
            /// changing the array's contents affects both instances.
            /// </summary>
            public override IColumnBinding Clone()
            {
                return new CustomImageHandler.CompositeKeyGroupBinding<ItemType>(ColumnNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Ordering is built in three layers, each added only if the previous step succeeded:
            /// IsFlagged first, then the context successor's sort option, then the selected
            /// columns. The key filter is applied last. On any failure it returns null with ok
            /// false.
            /// </summary>
            public override IEnumerable<ItemType> ReadRecords(FileRecord2 record, out bool ok)
            {
                ok = true;
                IEnumerable<ItemType> query;
                // The primary key is IsFlagged, and its direction follows the context's
                // IsAscending flag. Queryable sources are kept queryable so that later Where calls
                // can receive an expression tree.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                        query = from d in Source.AsQueryable() orderby d.IsFlagged select d;
                    else
                        query = from d in Source orderby d.IsFlagged select d;
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        query = from d in Source.AsQueryable() orderby d.IsFlagged descending select d;
                    else
                        query = from d in Source orderby d.IsFlagged descending select d;
                }
                // The successor's sort option is applied as a whole chain through ApplyTo. A
                // failure there stops the read before any column sort or filter is added.
                if (QueryContext.Successor != null)
                {
                    QueryContext.Successor.SortOption.ApplyTo<ItemType>(ref query, out ok);
                    if (!ok)
                        return null;
                }
                if (ColumnNames != null && ColumnNames.Length > 0)
                {
                    // Only the context's columns whose names appear in ColumnNames are considered,
                    // in the order of QueryContext.Columns rather than the order of ColumnNames.
                    IEnumerable<FileNode> selected = QueryContext.Columns.Where(c => ColumnNames.Contains(c.Name));
                    FileNode[] ordered = QueryContext.OrderedColumns;
                    foreach (FileNode column in selected)
                    {
                        // Key columns, and columns whose source is a key, are never appended as
                        // sort keys here.
                        if (column.IsKey || column.ColumnSource != null && column.ColumnSource.IsKey)
                            continue;
                        // A column that already appears by name in OrderedColumns is skipped, so
                        // it is not sorted twice. For example, with ColumnNames {"A","B"}, where A
                        // is a key and B is already ordered, nothing is appended.
                        bool found = false;
                        foreach (FileNode done in ordered)
                        {
                            if (done.Name == column.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        // Each appended column uses the context's direction. Append receives the
                        // query by ref and replaces it with an OrderBy or ThenBy form.
                        if (!found)
                        {
                            IColumnOptions appended;
                            column.SortOption.Append<ItemType>(ref query, QueryContext.IsAscending, out appended, out ok);
                            if (!ok)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression param;
                // When a FilterExpression exists, its own parameter is reused so that the combined
                // AndAlso body refers to a single bound parameter. A fresh parameter would leave
                // FilterExpression's body pointing at an unbound one. Otherwise a cached parameter
                // is created once, lazily, and reused on later reads.
                if (FilterExpression != null)
                    param = FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }
                // BuildFilter produces both an expression form and a delegate form of the
                // record-based filter. A null filter means it adds no condition.
                BuildFilter(record, ColumnNames, param, out filter, out predicate, out ok);
                if (!ok)
                    return null;
                // Merging rules: with both filters, the expression bodies are ANDed and a combined
                // delegate runs both. With only FilterExpression, its expression and
                // CompiledFilter are used. With only the built filter, it is used unchanged.
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        // AndAlso short-circuits, so FilterExpression's condition is checked only
                        // for records that pass the built filter. The combined delegate keeps the
                        // same order.
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), param);
                        combined = d => predicate(d) && CompiledFilter(d);
                    }
                    else
                    {
                        filter = FilterExpression;
                        predicate = CompiledFilter;
                    }
                }
                // If neither filter exists, the query is returned with ordering only. Queryable
                // queries get the expression for provider translation, and enumerables get the
                // delegate.
                if (filter != null)
                {
                    if (query is IQueryable<ItemType>)
                        query = query.AsQueryable().Where(filter);
                    else
                        query = query.Where(combined ?? predicate);
                }
                // The result is a deferred query, so nothing runs until the caller enumerates it.
                return query;
            }
        }
        /// <summary>
        /// Lists the child records ordered by the context's sort option and the given columns, then applies the key filter.
        /// </summary>
        public class ChildrenBinding<ItemType> : CustomImageHandler.QuerySource<ItemType> where ItemType : FileRecord2
        {
            public override string DisplayName
            {
                get
                {
                    return "__1107162288";
                }
            }

            public override string Description
            {
                get
                {
                    return "__467003715";
                }
            }

            /// <summary>
            /// Column nodes whose sort options are appended in array order and whose names feed
            /// BuildFilter.
            /// </summary>
            protected FileNode[] ColumnNames = null;

            public ChildrenBinding(FileNode[] columnNames)
            {
                ColumnNames = columnNames;
            }

            /// <summary>
            /// The copy shares the ColumnNames array and copies ParameterExpr.
            /// </summary>
            public override IColumnBinding Clone()
            {
                return new CustomImageHandler.ChildrenBinding<ItemType>(ColumnNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Unlike CompositeKeyGroupBinding, there is no IsFlagged key here. The context's own
            /// sort option starts the ordering, its successor follows, and then every column in
            /// ColumnNames is appended with no key or duplicate checks.
            /// </summary>
            public override IEnumerable<ItemType> ReadRecords(FileRecord2 record, out bool ok)
            {
                ok = true;
                IEnumerable<ItemType> query;
                // The identity query only gives the later steps a typed sequence. The
                // queryable-or-enumerable nature of Source is kept.
                if (Source is IQueryable<ItemType>)
                    query = from d in Source.AsQueryable() select d;
                else
                    query = from d in Source select d;
                IColumnOptions appended;
                // Append reports the option it appended. Its Successor, if any, is then applied as
                // a chain.
                QueryContext.SortOption.Append<ItemType>(ref query, QueryContext.IsAscending, out appended, out ok);
                if (!ok)
                    return null;
                if (appended != null && appended.Successor != null)
                {
                    appended.Successor.ApplyTo<ItemType>(ref query, out ok);
                    if (!ok)
                        return null;
                }
                // Every listed column is appended in the context's direction, even a column
                // already used by the context's sort option.
                if (ColumnNames != null && ColumnNames.Length > 0)
                {
                    foreach (FileNode column in ColumnNames)
                    {
                        column.SortOption.Append<ItemType>(ref query, QueryContext.IsAscending, out appended, out ok);
                        if (!ok)
                            return null;
                    }
                }
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression param;
                if (FilterExpression != null)
                    param = FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }
                // Column names are collected in array order for BuildFilter. A null ColumnNames
                // gives an empty array, not null.
                List<string> names = new List<string>();
                if (ColumnNames != null)
                {
                    foreach (FileNode column in ColumnNames)
                        names.Add(column.Name);
                }
                BuildFilter(record, names.ToArray(), param, out filter, out predicate, out ok);
                if (!ok)
                    return null;
                // The filter merging follows the same rules as in CompositeKeyGroupBinding: an AND
                // of both filters, or whichever one exists.
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), param);
                        combined = d => predicate(d) && CompiledFilter(d);
                    }
                    else
                    {
                        filter = FilterExpression;
                        predicate = CompiledFilter;
                    }
                }
                // Queryable sequences get the expression tree, and enumerable ones get the
                // combined delegate when both filters exist, otherwise the single predicate.
                if (filter != null)
                {
                    if (query is IQueryable<ItemType>)
                        query = query.AsQueryable().Where(filter);
                    else
                        query = query.Where(combined ?? predicate);
                }
                return query;
            }
        }
        /// <summary>
        /// Lists the child records ordered by the context's sort option and the given columns, then applies the key filter.
        /// </summary>
        public class ChildrenListBinding<ItemType> : CustomImageHandler.QuerySource<ItemType> where ItemType : FileRecord2
        {
            public override string DisplayName
            {
                get
                {
                    return "__1505500569";
                }
            }

            public override string Description
            {
                get
                {
                    return "__467003715";
                }
            }

            protected FileNode[] ColumnNames = null;

            public ChildrenListBinding(FileNode[] columnNames)
            {
                ColumnNames = columnNames;
            }

            public override IColumnBinding Clone()
            {
                return new CustomImageHandler.ChildrenListBinding<ItemType>(ColumnNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Apart from its display name, this reading path is step for step the same as
            /// ChildrenBinding.ReadRecords: the context sort option and its successor, the column
            /// sorts, then the record filter merged with FilterExpression.
            /// </summary>
            public override IEnumerable<ItemType> ReadRecords(FileRecord2 record, out bool ok)
            {
                ok = true;
                IEnumerable<ItemType> query;
                if (Source is IQueryable<ItemType>)
                    query = from d in Source.AsQueryable() select d;
                else
                    query = from d in Source select d;
                IColumnOptions appended;
                // A failure here returns null before any column sort or filter is added.
                QueryContext.SortOption.Append<ItemType>(ref query, QueryContext.IsAscending, out appended, out ok);
                if (!ok)
                    return null;
                if (appended != null && appended.Successor != null)
                {
                    appended.Successor.ApplyTo<ItemType>(ref query, out ok);
                    if (!ok)
                        return null;
                }
                if (ColumnNames != null && ColumnNames.Length > 0)
                {
                    foreach (FileNode column in ColumnNames)
                    {
                        column.SortOption.Append<ItemType>(ref query, QueryContext.IsAscending, out appended, out ok);
                        if (!ok)
                            return null;
                    }
                }
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression param;
                if (FilterExpression != null)
                    param = FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }
                // A null ColumnNames leaves an empty name list, so BuildFilter still runs with no
                // column names.
                List<string> names = new List<string>();
                if (ColumnNames != null)
                {
                    foreach (FileNode column in ColumnNames)
                        names.Add(column.Name);
                }
                BuildFilter(record, names.ToArray(), param, out filter, out predicate, out ok);
                if (!ok)
                    return null;
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), param);
                        combined = d => predicate(d) && CompiledFilter(d);
                    }
                    else
                    {
                        filter = FilterExpression;
                        predicate = CompiledFilter;
                    }
                }
                // When neither filter exists, the ordered query is returned unfiltered.
                if (filter != null)
                {
                    if (query is IQueryable<ItemType>)
                        query = query.AsQueryable().Where(filter);
                    else
                        query = query.Where(combined ?? predicate);
                }
                return query;
            }
        }
        /// <summary>
        /// Sorts an enumerable or queryable sequence by the application identifier.
        /// </summary>
        public class ApplicationIdSort<ItemType> : IColumnOptions
        {
            public ApplicationIdSort()
            {
            }

            /// <summary>
            /// These flags are stored on the option. The overload without isRequired leaves
            /// IsRequired at its default.
            /// </summary>
            public ApplicationIdSort(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public ApplicationIdSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// The clone is built with the parameterless constructor, so the flags set by the other
            /// constructors are not carried over.
            /// </summary>
            public override IColumnOptions Clone()
            {
                return new CustomImageHandler.ApplicationIdSort<ItemType>();
            }

            public override string Name
            {
                get
                {
                    return "ApplicationID";
                }
            }

            public override string Property
            {
                get
                {
                    return "Name2";
                }
            }

            /// <summary>
            /// This option reports no next option and ignores assignments. Chaining goes through
            /// Successor instead.
            /// </summary>
            public override IColumnOptions Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }

            /// <summary>
            /// The option appends itself, then hands the sequence to its Successor chain, but only
            /// while ok is still true.
            /// </summary>
            public override void ApplyTo<TElement>(ref IEnumerable<TElement> Enum, out bool ok)
            {
                IColumnOptions result;
                Append<TElement>(ref Enum, out result, out ok);
                if (result.Successor != null && ok)
                    result.Successor.ApplyTo<TElement>(ref Enum, out ok);
            }

            /// <summary>
            /// Passing null for the direction makes the overload below fall back to
            /// DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out IColumnOptions result, out bool ok)
            {
                Append<TElement>(ref Enum, null, out result, out ok);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out IColumnOptions result, out bool ok)
            {
                ok = true;
                result = this;
                // A null direction means DefaultAscending. For example, with ascending null and
                // DefaultAscending true, OrderBy or ThenBy is chosen rather than the descending
                // forms.
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                ParameterExpression param;
                // A parameter cached by the overload that takes a parameter expression is reused,
                // so the key refers to the same parameter as the other expressions built there.
                if (SortContext.CachedParameter == null)
                    param = Expression.Parameter(typeof(ItemType), "d");
                else
                    param = SortContext.CachedParameter;
                Expression<Func<TElement, string>> keyExpression;
                // The key reads Name2 from the parameter itself, or from a cached member source
                // built on that parameter. The cast to Expression<Func<TElement,string>> only
                // succeeds when the parameter's type is TElement and Name2 is a string.
                if (SortContext.CachedMemberSource == null)
                    keyExpression = Expression.Lambda(Expression.PropertyOrField(param, "Name2"), param) as Expression<Func<TElement, string>>;
                else
                    keyExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "Name2"), param) as Expression<Func<TElement, string>>;
                // The compiled delegate is used only on the enumerable paths. The queryable paths
                // pass the expression so the provider can translate it.
                Func<TElement, string> key = keyExpression.Compile();
                // Being an IOrderedQueryable is not proof of ordering, because the object returned
                // by AsQueryable() also implements it. Checking that the expression's static type
                // is IOrderedQueryable confirms an OrderBy or ThenBy is already present, so ThenBy
                // can extend it.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    IOrderedQueryable<TElement> ordered = (IOrderedQueryable<TElement>)Enum;
                    if (isAscending)
                        Enum = ordered.ThenBy(keyExpression);
                    else
                        Enum = ordered.ThenByDescending(keyExpression);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    IQueryable<TElement> queryable = (IQueryable<TElement>)Enum;
                    if (isAscending)
                        Enum = queryable.OrderBy(keyExpression);
                    else
                        Enum = queryable.OrderByDescending(keyExpression);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    // An already-ordered enumerable keeps its earlier keys, and Name2 becomes a
                    // secondary key.
                    IOrderedEnumerable<TElement> ordered = (IOrderedEnumerable<TElement>)Enum;
                    if (isAscending)
                        Enum = ordered.ThenBy(key);
                    else
                        Enum = ordered.ThenByDescending(key);
                }
                else
                {
                    // For an unordered enumerable, this key becomes the primary ordering.
                    if (isAscending)
                        Enum = Enum.OrderBy(key);
                    else
                        Enum = Enum.OrderByDescending(key);
                }
            }

            /// <summary>
            /// Builds the Name2 key from the given parameter and member source rather than the
            /// cached ones. It uses the same OrderBy or ThenBy selection and the same
            /// DefaultAscending fallback as the overload above.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameterExpr, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out IColumnOptions result, out bool ok)
            {
                ok = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Caching the parameter lets later calls to the other Append overload build keys
                // on this same parameter.
                SortContext.CachedParameter = parameterExpr;
                // The member source must be an expression over parameterExpr, or the lambda would
                // reference an unbound parameter.
                Expression<Func<TElement, string>> keyExpression = Expression.Lambda(Expression.PropertyOrField(memberSource, "Name2"), new ParameterExpression[] { parameterExpr }) as Expression<Func<TElement, string>>;
                Func<TElement, string> key = keyExpression.Compile();
                // The already-ordered test matches the overload above: only a queryable whose
                // expression is typed IOrderedQueryable gets ThenBy.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    IOrderedQueryable<TElement> ordered = (IOrderedQueryable<TElement>)Enum;
                    if (isAscending)
                        Enum = ordered.ThenBy(keyExpression);
                    else
                        Enum = ordered.ThenByDescending(keyExpression);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    IQueryable<TElement> queryable = (IQueryable<TElement>)Enum;
                    if (isAscending)
                        Enum = queryable.OrderBy(keyExpression);
                    else
                        Enum = queryable.OrderByDescending(keyExpression);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    IOrderedEnumerable<TElement> ordered = (IOrderedEnumerable<TElement>)Enum;
                    if (isAscending)
                        Enum = ordered.ThenBy(key);
                    else
                        Enum = ordered.ThenByDescending(key);
                }
                else
                {
                    if (isAscending)
                        Enum = Enum.OrderBy(key);
                    else
                        Enum = Enum.OrderByDescending(key);
                }
            }

            /// <summary>
            /// The criteria are listed in a fixed order. Application-state entries are added only
            /// once FileSystemSyncView is initialized.
            /// </summary>
            protected override void BuildCriteria()
            {
                // The four base criteria are always present and come first.
                List<IColumnOptions> criteria = new List<IColumnOptions>(new IColumnOptions[]
                {
                    new CustomImageHandler.FileIdSort<ItemType>(false, false, false, false),
                    new CustomImageHandler.AssocWeightCriterion<ItemType>(true, true, false, false),
                    new CustomImageHandler.CmdLineParametersCriterion<ItemType>(true, false, false, false),
                    new CustomImageHandler.CompositeStep<ItemType>(true, true, true, false)
                });
                // When the view is initialized, two more criteria follow. For example, an
                // initialized view with a GroupMarker in ColumnSource yields seven items, while an
                // uninitialized view with default sorting disabled yields four.
                if (FileSystemSyncView.IsInitialized)
                {
                    criteria.AddRange(new IColumnOptions[]
                    {
                        new CustomImageHandler.ApplicationRefStep<ItemType>(false, false, false),
                        new CustomImageHandler.ChildListOptions<ItemType>(false, false, false)
                    });
                }
                // Unless default sorting is disabled here, every criterion has default sorting
                // re-enabled. Only the first GroupMarker from the column source is added, after
                // all the other criteria.
                if (!DisableDefaultSort)
                {
                    foreach (IColumnOptions criterion in criteria)
                        criterion.DisableDefaultSort = false;
                    if (ColumnSource != null)
                    {
                        foreach (IColumnOptions column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                criteria.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced as a whole, so any earlier criteria list is discarded on each
                // build.
                Items = criteria.ToArray();
            }
        }
        /// <summary>
        /// Sorts an enumerable or queryable sequence by the file identifier.
        /// </summary>
        public partial class FileIdSort<ItemType> : IColumnOptions
        {
            public FileIdSort()
            {
            }

            public FileIdSort(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public FileIdSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Like ApplicationIdSort, the clone uses the parameterless constructor and drops the
            /// flags.
            /// </summary>
            public override IColumnOptions Clone()
            {
                return new CustomImageHandler.FileIdSort<ItemType>();
            }

            public override string Name
            {
                get
                {
                    return "FileID";
                }
            }

            /// <summary>
            /// The sort key for this option is the Label property, while its Name is FileID.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "Label";
                }
            }

            public override IColumnOptions Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }

            /// <summary>
            /// The option appends itself, then applies its Successor chain only if appending
            /// succeeded.
            /// </summary>
            public override void ApplyTo<TElement>(ref IEnumerable<TElement> Enum, out bool ok)
            {
                IColumnOptions result;
                Append<TElement>(ref Enum, out result, out ok);
                if (result.Successor != null && ok)
                    result.Successor.ApplyTo<TElement>(ref Enum, out ok);
            }

            /// <summary>
            /// Passing null for the direction leaves the choice to the overload that takes a
            /// direction.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out IColumnOptions result, out bool ok)
            {
                Append<TElement>(ref Enum, null, out result, out ok);
            }
        }
    }
}
