/*
 * Builds ordered and filtered record sequences for a column catalog, and defines sort steps that
 * each add one ordering key. Each query's Apply first sorts its source by a fixed record key, in
 * the direction given by QueryContext.IsAscending. It then lets the lead column's sorter chain add
 * its keys, and after that appends sorters for the selected columns that are not yet among the
 * sorted columns. Last, it filters with the output of BuildFilter, joined with any
 * FilterExpression. A stage that reports failure makes Apply return null. The sort steps choose
 * between OrderBy and ThenBy and between expression and delegate forms, so queryable sources keep
 * expression trees throughout.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ColumnCatalog2 : System.Windows.DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Query whose base ordering is PrimarySortKey; the other ordering keys and the filter are
        /// layered on top of it in Apply.
        /// </summary>
        public class ColumnSortQuery<ItemType> : QueryBase<ItemType> where ItemType : FileRecord20
        {
            /// <summary>
            /// When this is null or empty, Apply skips the selected-column stage; the same array is
            /// also handed to BuildFilter.
            /// </summary>
            protected string[] SelectedNames = null;

            public ColumnSortQuery(string[] selectedNames)
            {
                SelectedNames = selectedNames;
            }

            public override IQueryCopy Clone()
            {
                // The copy gets the same array reference and the same ParameterExpr, so the clone
                // filters and sorts by the same selected names.
                return new ColumnSortQuery<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// The record is used only by BuildFilter; the ordering stages depend on Source and
            /// QueryContext alone.
            /// </summary>
            public override IEnumerable<ItemType> Apply(FileRecord20 record, out bool succeeded)
            {
                IEnumerable<ItemType> result;
                succeeded = true;
                if (QueryContext.IsAscending)
                {
                    // Branching on IQueryable keeps the Queryable operator, so the key stays an
                    // expression tree a LINQ provider can translate; in-memory sources use the
                    // Enumerable operator with a delegate.
                    if (Source is IQueryable<ItemType>)
                        result = Source.AsQueryable().OrderBy(d => d.PrimarySortKey);
                    else
                        result = Source.OrderBy(d => d.PrimarySortKey);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        result = Source.AsQueryable().OrderByDescending(d => d.PrimarySortKey);
                    else
                        result = Source.OrderByDescending(d => d.PrimarySortKey);
                }
                // Result is already ordered at this point, so sorters such as FileIdSortStep.Order
                // extend it with ThenBy rather than starting a new ordering.
                if (QueryContext.LeadColumn != null)
                {
                    QueryContext.LeadColumn.Sorter.AppendChain(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    // A column is kept when its Name appears in SelectedNames; each check scans
                    // the array.
                    IEnumerable<FileNode> selected = QueryContext.Columns.Where(d => SelectedNames.Contains(d.Name));
                    FileNode[] sorted = QueryContext.SortedColumns;
                    foreach (FileNode column in selected)
                    {
                        // Because && binds tighter than ||, a column is skipped when it is
                        // disabled itself, or when it has a source and that source is disabled.
                        if (column.IsDisabled || column.ColumnSource != null && column.ColumnSource.IsDisabled)
                            continue;
                        // The name check against SortedColumns stops a column from being ordered
                        // twice; with SelectedNames {"A","B"} and "B" already sorted, only A's
                        // sorter is appended.
                        bool found = false;
                        foreach (FileNode sortedColumn in sorted)
                        {
                            if (sortedColumn.Name == column.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult last;
                            // The query's direction is passed explicitly, so appended columns
                            // follow IsAscending rather than each sorter's own default; the
                            // returned last step is not used here.
                            column.Sorter.Append(ref result, new bool?(QueryContext.IsAscending), out last, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                // The filter's parameter must be the same ParameterExpression object that any
                // FilterExpression body uses, or the joined lambda would reference an unbound
                // parameter.
                ParameterExpression parameter;
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    // Created lazily and stored, so later Apply calls on this query reuse one
                    // parameter instead of making a new one each time.
                    if (DefaultParameter == null)
                        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                // BuildFilter supplies the same condition twice: as an expression for queryable
                // sources and as a delegate for in-memory ones; either may come back null.
                BuildFilter(record, SelectedNames, parameter, out filter, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        // Joining the two bodies with AndAlso under one lambda is valid only
                        // because parameter was taken from FilterExpression itself.
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
                        // Delegate form of the same conjunction, used when the result is not
                        // queryable; it calls predicate first, so FilterPredicate runs only for
                        // items that pass it.
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        // With no filter from BuildFilter, the query's own filter is used alone,
                        // in both its forms.
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // When neither source produced a filter, the ordered sequence is returned without
                // filtering.
                if (filter != null)
                {
                    if (result is IQueryable<ItemType>)
                        result = result.AsQueryable().Where(filter);
                    else
                        result = result.Where(combined != null ? combined : predicate);
                }
                return result;
            }
        }

        /// <summary>
        /// Same pipeline as ColumnSortQuery, except that the base ordering uses SecondarySortKey
        /// instead of PrimarySortKey.
        /// </summary>
        public class ColumnSortQueryVariant<ItemType> : QueryBase<ItemType> where ItemType : FileRecord20
        {
            protected string[] SelectedNames = null;

            public ColumnSortQueryVariant(string[] selectedNames)
            {
                SelectedNames = selectedNames;
            }

            public override IQueryCopy Clone()
            {
                // Like ColumnSortQuery.Clone, this shares the selected-names array and
                // ParameterExpr with the original.
                return new ColumnSortQueryVariant<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Apply(FileRecord20 record, out bool succeeded)
            {
                IEnumerable<ItemType> result;
                succeeded = true;
                if (QueryContext.IsAscending)
                {
                    // SecondarySortKey is the one point where this class differs from
                    // ColumnSortQuery; every later stage matches.
                    if (Source is IQueryable<ItemType>)
                        result = Source.AsQueryable().OrderBy(d => d.SecondarySortKey);
                    else
                        result = Source.OrderBy(d => d.SecondarySortKey);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        result = Source.AsQueryable().OrderByDescending(d => d.SecondarySortKey);
                    else
                        result = Source.OrderByDescending(d => d.SecondarySortKey);
                }
                if (QueryContext.LeadColumn != null)
                {
                    QueryContext.LeadColumn.Sorter.AppendChain(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // Selected columns already in SortedColumns, or disabled directly or through their
                // source, get no sorter, just as in ColumnSortQuery.
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    IEnumerable<FileNode> selected = QueryContext.Columns.Where(d => SelectedNames.Contains(d.Name));
                    FileNode[] sorted = QueryContext.SortedColumns;
                    foreach (FileNode column in selected)
                    {
                        if (column.IsDisabled || column.ColumnSource != null && column.ColumnSource.IsDisabled)
                            continue;
                        bool found = false;
                        foreach (FileNode sortedColumn in sorted)
                        {
                            if (sortedColumn.Name == column.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult last;
                            column.Sorter.Append(ref result, new bool?(QueryContext.IsAscending), out last, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    if (DefaultParameter == null)
                        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                // Filter construction and joining follow ColumnSortQuery exactly, including reuse
                // of FilterExpression's parameter.
                BuildFilter(record, SelectedNames, parameter, out filter, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filter != null)
                {
                    if (result is IQueryable<ItemType>)
                        result = result.AsQueryable().Where(filter);
                    else
                        result = result.Where(combined != null ? combined : predicate);
                }
                return result;
            }
        }

        /// <summary>
        /// Sort step named "FileID" that orders items by their string Label member.
        /// </summary>
        public class FileIdSortStep<ItemType> : AppendResult
        {
            public FileIdSortStep()
            {
            }

            /// <summary>
            /// This three-flag form leaves IsRequired at its default value.
            /// </summary>
            public FileIdSortStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public FileIdSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateInstance()
            {
                return new FileIdSortStep<ItemType>();
            }

            public override string Name
            {
                get { return "FileID"; }
            }

            public override string Property
            {
                get { return "Label"; }
            }

            /// <summary>
            /// Always reads as null and ignores assignment; chaining goes through Successor
            /// instead, as AppendChain shows.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Applies this step's ordering, then continues with the successor's own chain, but
            /// only while each stage succeeds; last is always this step here.
            /// </summary>
            public override void AppendChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult last;
                this.Append<TElement>(ref Enum, out last, out succeeded);
                if (last.Successor != null && succeeded)
                    last.Successor.AppendChain<TElement>(ref Enum, out succeeded);
            }

            /// <summary>
            /// A null override makes the main overload fall back to DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded)
            {
                this.Append<TElement>(ref Enum, null, out last, out succeeded);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascendingOverride, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = this;
                bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                ParameterExpression parameter;
                // Reuses the parameter stored by the explicit-parameter overload when there is
                // one, so keys from several steps can share a parameter.
                if (SortContext.CachedParameter == null)
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                else
                    parameter = SortContext.CachedParameter;
                Expression<Func<TElement, string>> keyExpression;
                // When a member source is cached, Label is read from that expression rather than
                // from the parameter itself, and the lambda still binds parameter.
                if (SortContext.CachedMemberSource == null)
                    keyExpression = Expression.Lambda(Expression.PropertyOrField(parameter, "Label"), parameter) as Expression<Func<TElement, string>>;
                else
                    keyExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "Label"), parameter) as Expression<Func<TElement, string>>;
                // Compiled on every call; only the non-queryable branches of Order use this
                // delegate.
                Func<TElement, string> keySelector = keyExpression.Compile();
                Order(ref Enum, ascending, keyExpression, keySelector);
            }

            /// <summary>
            /// The caller supplies both the parameter and the expression Label is read from;
            /// storing the parameter lets later calls to the other overload reuse it.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascendingOverride, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = this;
                bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TElement, string>> keyExpression = Expression.Lambda(Expression.PropertyOrField(source, "Label"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
                Func<TElement, string> keySelector = keyExpression.Compile();
                Order(ref Enum, ascending, keyExpression, keySelector);
            }

            /// <summary>
            /// Picks one of four operators, depending on whether the sequence is queryable and
            /// whether it is already ordered, so an earlier ordering is extended rather than
            /// replaced.
            /// </summary>
            private static void Order<TElement>(ref IEnumerable<TElement> Enum, bool ascending, Expression<Func<TElement, string>> keyExpression, Func<TElement, string> keySelector)
            {
                // The interface test alone is not enough: AsQueryable can wrap an unordered
                // sequence in a type that implements IOrderedQueryable. Checking that the
                // expression's type is IOrderedQueryable confirms that the last operator was an
                // actual OrderBy or ThenBy.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (ascending)
                        Enum = Queryable.ThenBy(Enum as IOrderedQueryable<TElement>, keyExpression);
                    else
                        Enum = Queryable.ThenByDescending(Enum as IOrderedQueryable<TElement>, keyExpression);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    // Queryable but not yet ordered: this key becomes the primary ordering.
                    if (ascending)
                        Enum = Queryable.OrderBy(Enum as IQueryable<TElement>, keyExpression);
                    else
                        Enum = Queryable.OrderByDescending(Enum as IQueryable<TElement>, keyExpression);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    // An in-memory ordered sequence gets the delegate key as its next tie-breaker.
                    if (ascending)
                        Enum = Enumerable.ThenBy(Enum as IOrderedEnumerable<TElement>, keySelector);
                    else
                        Enum = Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TElement>, keySelector);
                }
                else
                {
                    // Starts a fresh in-memory ordering; Enumerable.OrderBy is stable, so items
                    // with equal labels keep their earlier relative order.
                    if (ascending)
                        Enum = Enumerable.OrderBy(Enum, keySelector);
                    else
                        Enum = Enumerable.OrderByDescending(Enum, keySelector);
                }
            }

            /// <summary>
            /// Builds this step's Items: a fixed base list, followed by further steps added only
            /// when FileSystemSyncView.IsInitialized. All three guarded blocks test the same flag,
            /// so they are added together or not at all.
            /// </summary>
            protected override void BuildSortSteps()
            {
                // Each constructor takes the flag values in the order isFileAttribute, isSet,
                // isRequired, isNegated, matching this class's own four-argument constructor.
                List<AppendResult> steps = new List<AppendResult>(new AppendResult[]
                {
                    new CameraModelSortStep<ItemType>(true, false, false, false),
                    new CameraManufacturerColumn<ItemType>(true, false, false, false),
                    new GpsAltitudeColumn<ItemType>(true, false, false, false),
                    new AttributesColumn<ItemType>(true, false, false, false),
                    new ExposureBiasColumn<ItemType>(true, false, false, false),
                    new DefaultColumnSet<ItemType>(true, false, false, false),
                    new FocalLengthColumn<ItemType>(true, false, false, false),
                    new GpsLongitudeRefColumn<ItemType>(true, false, false, false),
                    new GpsTimeStampColumn<ItemType>(true, false, false, false)
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[]
                    {
                        new EditMenuItem<ItemType>(true, false, false, false),
                        new LensColumn<ItemType>(true, false, false, false),
                        new ExposureColumn<ItemType>(true, false, false, false),
                        new ApertureColumn<ItemType>(true, true, false, false),
                        new IsoColumn<ItemType>(true, false, false, false),
                        new ExportMenuItem<ItemType>(true, false, false, false),
                        new PrintMenuItem<ItemType>(true, true, false, false),
                        new CloseMenuItem<ItemType>(true, true, false, false)
                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[]
                    {
                        new DateTakenColumn<ItemType>(false, false, false, true),
                        new FileSizeColumn<ItemType>(false, false, false, true),
                        new BookmarkItem<ItemType>(true, false, false, true),
                        new ExtendedNameColumn<ItemType>(true, true, true, false),
                        new ExtendedDateColumn<ItemType>(true, false, false, false),
                        new ExtendedSizeColumn<ItemType>(true, true, false, true),
                        new ExtendedTypeColumn<ItemType>(false, false, true, false),
                        new ArtistColumn<ItemType>(false, false, true, false),
                        new CopyrightColumn<ItemType>(false, false, false, false),
                        new CompactLayout<ItemType>(true, true, true, false),
                        new PreviewColumn<ItemType>(true, true, true, false),
                        new ChecksumColumn<ItemType>(true, true, false, false),
                        new ColumnItem<ItemType>(true, true, false, false),
                        new LabelColumn<ItemType>(true, true, false, false),
                        new ArchiveColumn<ItemType>(true, true, false, true)
                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    // The single entry here uses the three-flag constructor, so its IsRequired
                    // stays at its default.
                    steps.AddRange(new AppendResult[]
                    {
                        new CopyableViewColumn<ItemType>(false, false, false)
                    });
                }
                // With default sorting enabled, every collected step has DisableDefaultSort
                // cleared. Then at most one GroupMarker from the column source is added: the loop
                // breaks on the first one.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                        step.DisableDefaultSort = false;
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                steps.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced as a whole by a new array, so repeated calls do not add to an
                // earlier list.
                Items = steps.ToArray();
            }
        }

        public partial class CameraModelSortStep<ItemType> : AppendResult
        {
            public CameraModelSortStep()
            {
            }

            /// <summary>
            /// Mirrors FileIdSortStep: the three-flag form leaves IsRequired at its default.
            /// </summary>
            public CameraModelSortStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public CameraModelSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateInstance()
            {
                return new CameraModelSortStep<ItemType>();
            }

            public override string Name
            {
                get { return "CameraModel"; }
            }

            public override string Property
            {
                get { return "__1907284182"; }
            }

            /// <summary>
            /// As in FileIdSortStep, Next always reads as null and drops assignments; the chain is
            /// followed through Successor.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Applies this step, then hands the sequence to the successor's chain only if this
            /// step succeeded.
            /// </summary>
            public override void AppendChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult last;
                this.Append<TElement>(ref Enum, out last, out succeeded);
                if (last.Successor != null && succeeded)
                    last.Successor.AppendChain<TElement>(ref Enum, out succeeded);
            }

            /// <summary>
            /// Forwards to the overload that takes a direction override, passing null for the
            /// override.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded)
            {
                this.Append<TElement>(ref Enum, null, out last, out succeeded);
            }
        }
    }
}
