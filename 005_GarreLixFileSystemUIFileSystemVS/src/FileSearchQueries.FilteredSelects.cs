namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSearchQueries : System.Windows.DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
    {
        #region Sorting and filtering classes.

        /// <summary>
        /// CompositeGroupColumn orders the entries by their nullable flag, then by those requested columns
        /// that are neither sortable nor already sorted, and applies the filter.
        /// </summary>
        public class CompositeGroupColumn<ItemType> : FilteredSource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry
        {
            protected string[] fieldNames = null;

            public CompositeGroupColumn(string[] passedArray)
            {
                fieldNames = passedArray;
            }

            public override IQueryCopy Clone()
            {
                return new CompositeGroupColumn<ItemType>(fieldNames) { ParameterExpr = this.ParameterExpr };

            }


            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> tempEnum;

                System.Collections.Generic.IEnumerable<FileNode> requestedColumns;

                FileNode[] appliedColumns = null;

                bool alreadyApplied = false;

                AppendResult appendResult;

                succeeded = true;

                if (QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> queryableSource = System.Linq.Queryable.AsQueryable<ItemType>(Source);

                        System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        System.Linq.Expressions.MemberExpression flagAccess = System.Linq.Expressions.Expression.Property(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry).GetMethod("get__889596124", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null));

                        tempEnum = System.Linq.Queryable.OrderBy(queryableSource, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(flagAccess, new[] { itemParameter }));
                    }
                    else
                    {
                        System.Collections.Generic.IEnumerable<ItemType> typedToBeOrderedEnumerable = Source;

                        tempEnum = System.Linq.Enumerable.OrderBy(typedToBeOrderedEnumerable, d => d._889596124);
                    }
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> queryableSource = System.Linq.Queryable.AsQueryable<ItemType>(Source);

                        System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        System.Linq.Expressions.MemberExpression flagAccess = System.Linq.Expressions.Expression.Property(itemParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry).GetMethod("get__889596124", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Type.EmptyTypes, null));

                        tempEnum = System.Linq.Queryable.OrderByDescending(queryableSource, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(flagAccess, new[] { itemParameter }));
                    }
                    else
                    {
                        System.Collections.Generic.IEnumerable<ItemType> typedToBeOrderedEnumerable = Source;

                        tempEnum = System.Linq.Enumerable.OrderByDescending(typedToBeOrderedEnumerable, d => d._889596124);
                    }
                }

                if (QueryContext.Chained != null)
                {
                    QueryContext.Chained.Sorter.ApplyChain<ItemType>(ref tempEnum, out succeeded);
                    if (!succeeded) return null;
                }

                if (fieldNames != null && fieldNames.Length > 0)
                {
                    requestedColumns = System.Linq.Enumerable.Where(QueryContext.Columns, d => System.Linq.Enumerable.Contains(fieldNames, d.Name));

                    appliedColumns = QueryContext.AppliedColumns;

                    foreach (FileNode cp in requestedColumns)
                    {
                        if (cp.IsSortable || (cp.ColumnSource != null && cp.ColumnSource.IsSortable))
                            continue;

                        alreadyApplied = false;

                        foreach (FileNode gcp in appliedColumns)
                            if (gcp.Name == cp.Name)
                            {
                                alreadyApplied = true;
                                break;
                            }

                        if (!alreadyApplied)
                        {
                            cp.Sorter.Append<ItemType>(ref tempEnum,
                                QueryContext.IsAscending,
                                out appendResult,
                                out succeeded);

                            if (!succeeded) return null;
                        }
                    }
                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
                System.Linq.Expressions.ParameterExpression filterParameter = filterExpression != null ? filterExpression.Parameters[0] : parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));

                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;

                BuildPredicate(entry, fieldNames, filterParameter, out filterExpr, out predicate, out succeeded);

                if (!succeeded) return null;

                if (filterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        System.Linq.Expressions.BinaryExpression bothConditions = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, filterExpression.Body);

                        filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(bothConditions, new[] { filterParameter });

                        combinedPredicate = d => (predicate(d) && this.filterDelegate(d));
                    }
                    else
                    {
                        filterExpr = filterExpression;
                        predicate = filterDelegate;
                    }
                }

                if (filterExpr != null)
                    if (tempEnum is System.Linq.IQueryable<ItemType>)
                        tempEnum = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(tempEnum), filterExpr);
                    else
                        tempEnum = System.Linq.Enumerable.Where(tempEnum, combinedPredicate != null ? combinedPredicate : predicate);

                return tempEnum;
            }

        }

        /// <summary>
        /// NameFilteredSelect sorts by the default column, its chained steps and the given columns, and applies the filter.
        /// </summary>
        public class NameFilteredSelect<ItemType> : FilteredSource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry
        {
            public override string QueryKey { get { return "__1107162288"; } }
            public override string QueryLabel { get { return "_1271818273"; } }

            protected FileNode[] fieldNames = null;

            public NameFilteredSelect(FileNode[] passedArray)
            {
                fieldNames = passedArray;
            }

            public override IQueryCopy Clone()
            {
                return new NameFilteredSelect<ItemType>(fieldNames) { ParameterExpr = this.ParameterExpr };
            }

            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> tempEnum;

                AppendResult appendResult = null;

                succeeded = true;

                if (QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> queryableSource = System.Linq.Queryable.AsQueryable<ItemType>(Source);

                        System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        System.Linq.Expressions.ParameterExpression selectBody = itemParameter;

                        tempEnum = System.Linq.Queryable.Select(queryableSource, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, ItemType>>(selectBody, new[] { itemParameter }));
                    }
                    else
                        tempEnum = System.Linq.Enumerable.Select(Source, (ItemType d) => { return d; });
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> queryableSource = System.Linq.Queryable.AsQueryable<ItemType>(Source);

                        System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        System.Linq.Expressions.ParameterExpression selectBody = itemParameter;

                        tempEnum = System.Linq.Queryable.Select(queryableSource, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, ItemType>>(selectBody, new[] { itemParameter }));
                    }
                    else
                        tempEnum = System.Linq.Enumerable.Select(Source, (ItemType d) => { return d; });
                }

                QueryContext.Sorter.Append<ItemType>(ref tempEnum,
                    QueryContext.IsAscending,
                    out appendResult,
                    out succeeded);
                if (!succeeded) return null;

                if (appendResult != null && appendResult.Chained != null)
                {
                    appendResult.Chained.ApplyChain<ItemType>(ref tempEnum, out succeeded);
                    if (!succeeded) return null;
                }

                if (fieldNames != null && fieldNames.Length > 0)
                    foreach (FileNode gcop in fieldNames)
                    {

                        gcop.Sorter.Append<ItemType>(ref tempEnum,
                            QueryContext.IsAscending,
                            out appendResult,
                            out succeeded);

                        if (!succeeded) return null;
                    }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
                System.Linq.Expressions.ParameterExpression filterParameter = filterExpression != null ? filterExpression.Parameters[0] : parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));

                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;

                System.Collections.Generic.List<string> columnNames = new System.Collections.Generic.List<string>();
                if (fieldNames != null) foreach (FileNode gcdr in fieldNames) columnNames.Add(gcdr.Name);
                BuildPredicate(entry, columnNames.ToArray(), filterParameter, out filterExpr, out predicate, out succeeded);

                if (!succeeded) return null;

                if (filterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        System.Linq.Expressions.BinaryExpression bothConditions = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, filterExpression.Body);

                        filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(bothConditions, new[] { filterParameter });

                        combinedPredicate = d => (predicate(d) && this.filterDelegate(d));
                    }
                    else
                    {
                        filterExpr = filterExpression;
                        predicate = filterDelegate;
                    }
                }

                if (filterExpr != null)
                    if (tempEnum is System.Linq.IQueryable<ItemType>)
                        tempEnum = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(tempEnum), filterExpr);
                    else
                        tempEnum = System.Linq.Enumerable.Where(tempEnum, combinedPredicate != null ? combinedPredicate : predicate);

                return tempEnum;
            }
        }

        /// <summary>
        /// AltNameFilteredSelect sorts by the default column, its chained steps and the given columns, and applies the filter.
        /// </summary>
        public class AltNameFilteredSelect<ItemType> : FilteredSource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry
        {
            public override string QueryKey { get { return "__472904811"; } }
            public override string QueryLabel { get { return "_1271818273"; } }
            protected FileNode[] fieldNames = null;

            public AltNameFilteredSelect(FileNode[] passedArray)
            {
                fieldNames = passedArray;
            }

            public override IQueryCopy Clone()
            {
                return new AltNameFilteredSelect<ItemType>(fieldNames) { ParameterExpr = this.ParameterExpr };
            }


            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> tempEnum;

                AppendResult appendResult = null;

                succeeded = true;

                if (QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> queryableSource = System.Linq.Queryable.AsQueryable<ItemType>(Source);

                        System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        System.Linq.Expressions.ParameterExpression selectBody = itemParameter;

                        tempEnum = System.Linq.Queryable.Select(queryableSource, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, ItemType>>(selectBody, new[] { itemParameter }));
                    }
                    else
                        tempEnum = System.Linq.Enumerable.Select(Source, (ItemType d) => { return d; });
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> queryableSource = System.Linq.Queryable.AsQueryable<ItemType>(Source);

                        System.Linq.Expressions.ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        System.Linq.Expressions.ParameterExpression selectBody = itemParameter;

                        tempEnum = System.Linq.Queryable.Select(queryableSource, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, ItemType>>(selectBody, new[] { itemParameter }));
                    }
                    else
                        tempEnum = System.Linq.Enumerable.Select(Source, (ItemType d) => { return d; });
                }

                QueryContext.Sorter.Append<ItemType>(ref tempEnum,
                    QueryContext.IsAscending,
                    out appendResult,
                    out succeeded);
                if (!succeeded) return null;

                if (appendResult != null && appendResult.Chained != null)
                {
                    appendResult.Chained.ApplyChain<ItemType>(ref tempEnum, out succeeded);
                    if (!succeeded) return null;
                }

                if (fieldNames != null && fieldNames.Length > 0)
                    foreach (FileNode gcop in fieldNames)
                    {
                        gcop.Sorter.Append<ItemType>(ref tempEnum,
                            QueryContext.IsAscending,
                            out appendResult,
                            out succeeded);

                        if (!succeeded) return null;
                    }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
                System.Linq.Expressions.ParameterExpression filterParameter = filterExpression != null ? filterExpression.Parameters[0] : parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));

                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;

                System.Collections.Generic.List<string> columnNames = new System.Collections.Generic.List<string>();
                if (fieldNames != null) foreach (FileNode gcdr in fieldNames) columnNames.Add(gcdr.Name);

                BuildPredicate(entry, columnNames.ToArray(), filterParameter, out filterExpr, out predicate, out succeeded);
                if (!succeeded) return null;

                if (filterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        System.Linq.Expressions.BinaryExpression bothConditions = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, filterExpression.Body);
                        filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(bothConditions, new[] { filterParameter });
                        combinedPredicate = d => (predicate(d) && this.filterDelegate(d));
                    }
                    else
                    {
                        filterExpr = filterExpression;
                        predicate = filterDelegate;
                    }
                }

                if (filterExpr != null)
                    if (tempEnum is System.Linq.IQueryable<ItemType>)
                        tempEnum = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(tempEnum), filterExpr);
                    else
                        tempEnum = System.Linq.Enumerable.Where(tempEnum, combinedPredicate != null ? combinedPredicate : predicate);

                return tempEnum;
            }
        }

        /// <summary>
        /// ApplicationFilter is used to specify sorting according to ApplicationID column.
        /// </summary>
        public class ApplicationFilter<ItemType> : AppendResult
        {
            public ApplicationFilter() { }

            public ApplicationFilter(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated;
            }

            public ApplicationFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated;
            }

            public override AppendResult CloneStep()
            {
                return new ApplicationFilter<ItemType>();
            }

            public override string Name { get { return "ApplicationID"; } }
            public override string Property { get { return "__189434894"; } }
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult last;
                this.Append<TElement>(ref Enum,
                    out last,
                    out succeeded);

                if (last.Chained != null && succeeded)
                    last.Chained.ApplyChain<TElement>(ref Enum, out succeeded);
            }

            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded)
            {
                Append<TElement>(ref Enum,
                    null,
                    out last,
                    out succeeded);
            }

            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = this;

                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

                System.Linq.Expressions.ParameterExpression sortParameter = SortContext.CachedParameter != null ? SortContext.CachedParameter : System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                System.Linq.Expressions.Expression keySource = SortContext.CachedMemberSource;
                if (keySource == null) keySource = sortParameter;

                System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(keySource, "__189434894"), new[] { sortParameter }) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                System.Func<TElement, string> keyGetter = keySelector.Compile();
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                    if (isAscending)
                        Enum = System.Linq.Queryable.ThenBy((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
                    else
                        Enum = System.Linq.Queryable.ThenByDescending((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
                else if (Enum is System.Linq.IQueryable<TElement>)
                    if (isAscending)
                        Enum = System.Linq.Queryable.OrderBy((Enum as System.Linq.IQueryable<TElement>), keySelector);
                    else
                        Enum = System.Linq.Queryable.OrderByDescending((Enum as System.Linq.IQueryable<TElement>), keySelector);
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                    if (isAscending)
                        Enum = System.Linq.Enumerable.ThenBy((Enum as System.Linq.IOrderedEnumerable<TElement>), keyGetter);
                    else
                        Enum = System.Linq.Enumerable.ThenByDescending((Enum as System.Linq.IOrderedEnumerable<TElement>), keyGetter);
                else
                {
                    if (isAscending)
                        Enum = System.Linq.Enumerable.OrderBy(Enum, keyGetter);
                    else
                        Enum = System.Linq.Enumerable.OrderByDescending(Enum, keyGetter);
                }
            }

            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = this;

                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

                SortContext.CachedParameter = parameter;

                System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "__189434894"), new[] { parameter }) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
                System.Func<TElement, string> keyGetter = keySelector.Compile();
                if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
                    if (isAscending)
                        Enum = System.Linq.Queryable.ThenBy((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
                    else
                        Enum = System.Linq.Queryable.ThenByDescending((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
                else if (Enum is System.Linq.IQueryable<TElement>)
                    if (isAscending)
                        Enum = System.Linq.Queryable.OrderBy((Enum as System.Linq.IQueryable<TElement>), keySelector);
                    else
                        Enum = System.Linq.Queryable.OrderByDescending((Enum as System.Linq.IQueryable<TElement>), keySelector);
                else if (Enum is System.Linq.IOrderedEnumerable<TElement>)
                    if (isAscending)
                        Enum = System.Linq.Enumerable.ThenBy((Enum as System.Linq.IOrderedEnumerable<TElement>), keyGetter);
                    else
                        Enum = System.Linq.Enumerable.ThenByDescending((Enum as System.Linq.IOrderedEnumerable<TElement>), keyGetter);
                else
                {
                    if (isAscending)
                        Enum = System.Linq.Enumerable.OrderBy(Enum, keyGetter);
                    else
                        Enum = System.Linq.Enumerable.OrderByDescending(Enum, keyGetter);
                }
            }

            protected override void BuildSortChain()
            {
                AppendResult step;
                System.Collections.Generic.List<AppendResult> steps = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                    new ApplicationIdFilter<ItemType>(false, false, false, false),new AssocWeightSortRule<ItemType>(true, true, false, false),new CmdLineParametersSortRule<ItemType>(true, false, false, false),new CompositeFilter<ItemType>(true, true, true, false)});
                if (FileSystemSyncView.IsEnabled)
                    steps.AddRange(new AppendResult[] {
                        new ApplicationRefFilter<ItemType>(false, false, false),new RowFilter<ItemType>(false, false, false)});
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult gct in steps)
                    {
                        step = gct;
                        step.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult gcop in ColumnSource.Columns)
                        {
                            step = gcop;
                            if (step is GroupMarker)
                            {
                                steps.Add(step);
                                break;
                            }
                        }
                    }
                }
                Items = steps.ToArray();
            }
        }

        /// <summary>
        /// ApplicationIdFilter is used to specify sorting according to FileID column.
        /// </summary>
        public partial class ApplicationIdFilter<ItemType> : AppendResult
        {
            public ApplicationIdFilter() { }

            public ApplicationIdFilter(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated;
            }

            public ApplicationIdFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated;
            }

            public override AppendResult CloneStep()
            {
                return new ApplicationIdFilter<ItemType>();
            }

            public override string Name { get { return "FileID"; } }
            public override string Property { get { return "__390303800"; } }
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult last;
                this.Append<TElement>(ref Enum,
                    out last,
                    out succeeded);

                if (last.Chained != null && succeeded)
                    last.Chained.ApplyChain<TElement>(ref Enum, out succeeded);
            }

            public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded)
            {
                Append<TElement>(ref Enum,
                    null,
                    out last,
                    out succeeded);
            }
        }
        #endregion
    }
}
