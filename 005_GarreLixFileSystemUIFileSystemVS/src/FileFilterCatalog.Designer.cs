namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Data.Linq.Mapping;
    using System.Data.Linq;
    using System.ComponentModel;
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using Expression = System.Linq.Expressions.Expression;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    public partial class FileFilterCatalog : System.Windows.DependencyObject, IPagedDocument
    {
        public class DefaultRowRule<ItemType> : AppendResult
        {
            public DefaultRowRule()
                : base()
            { }

            public DefaultRowRule(Boolean isFileAttribute, Boolean isSet, Boolean isNegated)
                : base()
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }

            public DefaultRowRule(Boolean isFileAttribute, Boolean isSet, Boolean isRequired, Boolean isNegated)
                : base()
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }

            public override AppendResult Clone()
            {
                return new FileFilterCatalog.DefaultRowRule<ItemType>();
            }

            public override String Name
            {
                get
                {
                    return "FolderID";
                }
            }

            public override String Property
            {
                get
                {
                    return "_935924381";
                }
            }

            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }

            public override void ApplyTo<TElement>(ref IEnumerable<TElement> Enum, out Boolean success)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out success);
                if (result.Successor != null && success)
                    result.Successor.ApplyTo(ref Enum, out success);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out Boolean success)
            {
                Append(ref Enum, null, out result, out success);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, Boolean? ascending, out AppendResult result, out Boolean success)
            {
                success = true;
                result = this;

                Boolean tmpBool = (ascending.HasValue) ? (ascending.Value) : (this.DefaultAscending);

                var param = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression<Func<TElement, String>> lam =
                    (SortContext.CachedMemberSource != null) ?
                    Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_935924381"), param) as Expression<Func<TElement, String>> :
                    Expression.Lambda(Expression.PropertyOrField(param, "_935924381"), param) as Expression<Func<TElement, String>>;

                Func<TElement, String> funLam = lam.Compile();

                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (tmpBool)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(lam);
                    else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(lam);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (tmpBool)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(lam);
                    else Enum = (Enum as IQueryable<TElement>).OrderByDescending(lam);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (tmpBool)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(funLam);
                    else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(funLam);
                }
                else
                {
                    if (tmpBool)
                        Enum = Enum.OrderBy(funLam);
                    else Enum = Enum.OrderByDescending(funLam);
                }
            }

            public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, Boolean? ascending, out AppendResult result, out Boolean success)
            {
                success = true;
                result = this;

                Boolean tmpBool = (ascending.HasValue) ? (ascending.Value) : (this.DefaultAscending);
                SortContext.CachedParameter = parameter.Type == typeof(ItemType) ? parameter : null;
                Expression<Func<TElement, String>> lam = Expression.Lambda(Expression.PropertyOrField(source, "_935924381"), parameter) as Expression<Func<TElement, String>>;
                Func<TElement, String> funLam = lam.Compile();

                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (tmpBool)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(lam);
                    else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(lam);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (tmpBool)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(lam);
                    else Enum = (Enum as IQueryable<TElement>).OrderByDescending(lam);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (tmpBool)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(funLam);
                    else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(funLam);
                }
                else
                {
                    if (tmpBool)
                        Enum = Enum.OrderBy(funLam);
                    else Enum = Enum.OrderByDescending(funLam);
                }
            }

            protected override void BuildSteps()
            {
                List<AppendResult> steps = new List<AppendResult>() {
                    new FileFilterCatalog.DisplayNameColumn<ItemType>(false, false, false, false)
                    , new FileFilterCatalog.BackupRootColumn<ItemType>(true, true, true, false)
                    , new FileFilterCatalog.BytesUnderColumn<ItemType>(true, true, false, false)
                    , new FileFilterCatalog.FolderIdFilterRule<ItemType>(true, true, false, false)
                    , new FileFilterCatalog.FolderExistsColumn<ItemType>(false, false, true, false)
                    , new FileFilterCatalog.CreateTimeColumn<ItemType>(true, true, false, false)
                    , new FileFilterCatalog.FolderIdLinkRule<ItemType>(false, false, false, false)
                    , new FileFilterCatalog.FolderIdMarkRule<ItemType>(true, true, true, false)
                    , new FileFilterCatalog.FolderIdStatusRule<ItemType>(true, true, false, false)
                    , new FileFilterCatalog.FolderIdPinRule<ItemType>(true, true, false, false)
                    , new FileFilterCatalog.CompositeSortColumn<ItemType>(true, true, false, false)
                    , new FileFilterCatalog.FolderIdHideRule<ItemType>(true, true, false, false)
                };

                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[] { new FileFilterCatalog.ChildListRule<ItemType>(true, false, false), new FileFilterCatalog.ChildTreeRule<ItemType>(true, false, false) });
                }

                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        AppendResult item = step;
                        item.DisableDefaultSort = false;
                    }

                    if (SortSource != null)
                        foreach (AppendResult c in SortSource.Criteria)
                        {
                            AppendResult item = c;
                            if (item is GroupMarker)
                            {
                                steps.Add(item);
                                break;
                            }
                        }
                }

                this.Items = steps.ToArray();
            }
        }

        public class ChildTreeSource<ItemType> : DataSource<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18
        {
            public override string Key
            {
                get
                {
                    return "_980449272";
                }
            }

            public override string DisplayName
            {
                get
                {
                    return "_2012052030";
                }
            }

            protected FileNode[] SortColumns = null;

            public ChildTreeSource(FileNode[] sortColumns)
                : base()
            {
                this.SortColumns = sortColumns;
            }

            public override IQueryCopy Clone()
            {
                return new FileFilterCatalog.ChildTreeSource<ItemType>(this.SortColumns) { ParameterExpr = this.ParameterExpr };
            }

            public override IEnumerable<ItemType> EnumerateSource(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record, out Boolean success)
            {
                IEnumerable<ItemType> ret;
                AppendResult appended;
                Expression<Func<ItemType, Boolean>> where = null;
                Func<ItemType, Boolean> func = null;
                Func<ItemType, Boolean> combined = null;
                ParameterExpression param;
                success = true;

                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        ParameterExpression identityParam = Expression.Parameter(typeof(ItemType), "d");
                        ret = (Source as IQueryable<ItemType>).AsQueryable().Select(Expression.Lambda<Func<ItemType, ItemType>>(identityParam, new ParameterExpression[] { identityParam }));
                    }
                    else
                    {
                        ret = Source.Select(d => d);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        ParameterExpression identityParam = Expression.Parameter(typeof(ItemType), "d");
                        ret = (Source as IQueryable<ItemType>).AsQueryable().Select(Expression.Lambda<Func<ItemType, ItemType>>(identityParam, new ParameterExpression[] { identityParam }));
                    }
                    else
                    {
                        ret = Source.Select(d => d);
                    }
                }

                QueryContext.SortColumn.Append<ItemType>(ref ret, QueryContext.IsAscending, out appended, out success);
                if (!success)
                    return null;

                if (appended != null && appended.Successor != null)
                {
                    appended.Successor.ApplyTo(ref ret, out success);
                    if (!success)
                        return null;
                }

                if (SortColumns != null && SortColumns.Length > 0)
                {
                    foreach (FileNode column in SortColumns)
                    {
                        column.SortColumn.Append<ItemType>(ref ret, QueryContext.IsAscending, out appended, out success);
                        if (!success)
                            return null;
                    }
                }

                if (FilterExpression != null)
                {
                    param = FilterExpression.Parameters[0];
                }
                else
                {
                    if (parameterExpression == null)
                        parameterExpression = Expression.Parameter(typeof(ItemType), "d");
                    param = parameterExpression;
                }

                List<String> names = new List<String>();
                if (SortColumns != null)
                {
                    foreach (FileNode column in SortColumns)
                        names.Add(column.Name);
                }

                this.BuildExpression(record, names.ToArray(), param, out where, out func, out success);
                if (!success)
                    return null;

                if (FilterExpression != null)
                {
                    if (where != null)
                    {
                        var body = Expression.AndAlso(where.Body, FilterExpression.Body);
                        where = Expression.Lambda<Func<ItemType, Boolean>>(body, new ParameterExpression[] { param });

                        combined = d => func(d) && CompiledFilter(d);
                    }
                    else
                    {
                        where = FilterExpression;
                        func = CompiledFilter;
                    }
                }

                if (where != null)
                {
                    if (ret is IQueryable<ItemType>)
                    {
                        ret = ((IQueryable<ItemType>)ret).AsQueryable().Where(where);
                    }
                    else
                    {
                        ret = ret.Where(combined != null ? combined : func);
                    }
                }

                return ret;
            }
        }

        public class ChildListSource<ItemType> : DataSource<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18
        {
            public override string Key
            {
                get
                {
                    return "_2012052030";
                }
            }

            public override string DisplayName
            {
                get
                {
                    return "_2012052030";
                }
            }

            protected FileNode[] SortColumns = null;

            public ChildListSource(FileNode[] sortColumns)
                : base()
            {
                this.SortColumns = sortColumns;
            }

            public override IQueryCopy Clone()
            {
                return new FileFilterCatalog.ChildListSource<ItemType>(this.SortColumns) { ParameterExpr = this.ParameterExpr };
            }

            public override IEnumerable<ItemType> EnumerateSource(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record, out Boolean success)
            {
                IEnumerable<ItemType> ret;
                AppendResult appended;
                Expression<Func<ItemType, Boolean>> where = null;
                Func<ItemType, Boolean> func = null;
                Func<ItemType, Boolean> combined = null;
                ParameterExpression param;
                success = true;

                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        ParameterExpression identityParam = Expression.Parameter(typeof(ItemType), "d");
                        ret = (Source as IQueryable<ItemType>).AsQueryable().Select(Expression.Lambda<Func<ItemType, ItemType>>(identityParam, new ParameterExpression[] { identityParam }));
                    }
                    else
                    {
                        ret = Source.Select(d => d);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        ParameterExpression identityParam = Expression.Parameter(typeof(ItemType), "d");
                        ret = (Source as IQueryable<ItemType>).AsQueryable().Select(Expression.Lambda<Func<ItemType, ItemType>>(identityParam, new ParameterExpression[] { identityParam }));
                    }
                    else
                    {
                        ret = Source.Select(d => d);
                    }
                }

                QueryContext.SortColumn.Append<ItemType>(ref ret, QueryContext.IsAscending, out appended, out success);
                if (!success)
                    return null;

                if (appended != null && appended.Successor != null)
                {
                    appended.Successor.ApplyTo(ref ret, out success);
                    if (!success)
                        return null;
                }

                if (SortColumns != null && SortColumns.Length > 0)
                {
                    foreach (FileNode column in SortColumns)
                    {
                        column.SortColumn.Append<ItemType>(ref ret, QueryContext.IsAscending, out appended, out success);
                        if (!success)
                            return null;
                    }
                }

                if (FilterExpression != null)
                {
                    param = FilterExpression.Parameters[0];
                }
                else
                {
                    if (parameterExpression == null)
                        parameterExpression = Expression.Parameter(typeof(ItemType), "d");
                    param = parameterExpression;
                }

                List<String> names = new List<String>();
                if (SortColumns != null)
                {
                    foreach (FileNode column in SortColumns)
                        names.Add(column.Name);
                }

                this.BuildExpression(record, names.ToArray(), param, out where, out func, out success);
                if (!success)
                    return null;

                if (FilterExpression != null)
                {
                    if (where != null)
                    {
                        var body = Expression.AndAlso(where.Body, FilterExpression.Body);
                        where = Expression.Lambda<Func<ItemType, Boolean>>(body, new ParameterExpression[] { param });

                        combined = d => func(d) && CompiledFilter(d);
                    }
                    else
                    {
                        where = FilterExpression;
                        func = CompiledFilter;
                    }
                }

                if (where != null)
                {
                    if (ret is IQueryable<ItemType>)
                    {
                        ret = ((IQueryable<ItemType>)ret).AsQueryable().Where(where);
                    }
                    else
                    {
                        ret = ret.Where(combined != null ? combined : func);
                    }
                }

                return ret;
            }
        }

        public partial class DisplayNameColumn<ItemType> : AppendResult
        {
            public DisplayNameColumn()
                : base()
            { }

            public DisplayNameColumn(Boolean isFileAttribute, Boolean isSet, Boolean isNegated)
                : base()
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }

            public DisplayNameColumn(Boolean isFileAttribute, Boolean isSet, Boolean isRequired, Boolean isNegated)
                : base()
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }

            public override AppendResult Clone()
            {
                return new FileFilterCatalog.DisplayNameColumn<ItemType>();
            }

            public override String Name
            {
                get
                {
                    return "FolderName";
                }
            }

            public override String Property
            {
                get
                {
                    return "__1866732736";
                }
            }

            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }

            public override void ApplyTo<TElement>(ref IEnumerable<TElement> Enum, out Boolean success)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out success);
                if (result.Successor != null && success)
                    result.Successor.ApplyTo(ref Enum, out success);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out Boolean success)
            {
                Append(ref Enum, null, out result, out success);
            }
        }
    }

    public partial class FileFilterCatalog
    {
        public partial class DateSortedQuery<ItemType> : DataSource<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18
        {
            public override IEnumerable<ItemType> EnumerateSource(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record, out Boolean success)
            {
                IEnumerable<ItemType> ret;
                AppendResult appended;
                Expression<Func<ItemType, Boolean>> where = null;
                Func<ItemType, Boolean> func = null;
                Func<ItemType, Boolean> combined = null;
                ParameterExpression param;
                success = true;

                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        ret = (Source as IQueryable<ItemType>).AsQueryable().OrderBy(d => d._1879829469);
                    }
                    else
                    {
                        ret = Source.OrderBy(d => d._1879829469);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        ret = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(d => d._1879829469);
                    }
                    else
                    {
                        ret = Source.OrderByDescending(d => d._1879829469);
                    }
                }

                if (QueryContext.Successor != null)
                {
                    QueryContext.Successor.SortColumn.ApplyTo(ref ret, out success);
                    if (!success)
                        return null;
                }

                if (FilterNames != null && FilterNames.Length > 0)
                {
                    IEnumerable<FileNode> allFolders = QueryContext.Columns.Where(d => FilterNames.Contains(d.Name));
                    FileNode[] selFolders = QueryContext.SelectedColumns;

                    foreach (FileNode df in allFolders)
                    {
                        if (df.IsExcluded || (df.Parent != null && df.Parent.IsExcluded))
                            continue;

                        bool isFind = false;

                        foreach (FileNode df2 in selFolders)
                        {
                            if (df2.Name == df.Name)
                            {
                                isFind = true;
                                break;
                            }
                        }

                        if (!isFind)
                            df.SortColumn.Append<ItemType>(ref ret, QueryContext.IsAscending, out appended, out success);

                        if (!success)
                            return null;
                    }
                }

                where = null;
                func = null;
                combined = null;

                if (FilterExpression != null)
                {
                    param = FilterExpression.Parameters[0];
                }
                else
                {
                    if (parameterExpression == null)
                        parameterExpression = Expression.Parameter(typeof(ItemType), "d");
                    param = parameterExpression;
                }

                this.BuildExpression(record, FilterNames, param, out where, out func, out success);
                if (!success)
                    return null;

                if (FilterExpression != null)
                {
                    if (where != null)
                    {
                        var body = Expression.AndAlso(where.Body, FilterExpression.Body);
                        where = Expression.Lambda<Func<ItemType, Boolean>>(body, new ParameterExpression[] { param });

                        combined = d => func(d) && CompiledFilter(d);
                    }
                    else
                    {
                        where = FilterExpression;
                        func = CompiledFilter;
                    }
                }

                if (where != null)
                {
                    if (ret is IQueryable<ItemType>)
                    {
                        ret = ((IQueryable<ItemType>)ret).AsQueryable().Where(where);
                    }
                    else
                    {
                        ret = ret.Where(combined != null ? combined : func);
                    }
                }

                return ret;
            }
        }
    }
}
