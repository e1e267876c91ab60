namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListFilter : global::System.Windows.DependencyObject, IPagedDocument {
        public partial class BoolSortedQuery<ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry example, out System.Boolean success) {
                global::System.Collections.Generic.IEnumerable<ItemType> result;
                success = true;
                if (QueryContext.SortAscending) {
                    if (Source is global::System.Linq.IQueryable<ItemType>) {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable(Source);
                        global::System.Linq.Expressions.ParameterExpression sortParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        global::System.Linq.Expressions.MemberExpression sortKey = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1614066864", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new global::System.Type[] { }, null));
                        result = global::System.Linq.Queryable.OrderBy(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, global::System.Nullable<System.Boolean>>>(sortKey, new global::System.Linq.Expressions.ParameterExpression[] { sortParameter }));
                    }
                    else
                        result = global::System.Linq.Enumerable.OrderBy(Source, new global::System.Func<ItemType, global::System.Nullable<System.Boolean>>((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::System.Object)d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2))._1614066864));
                }
                else {
                    if (Source is global::System.Linq.IQueryable<ItemType>) {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable(Source);
                        global::System.Linq.Expressions.ParameterExpression sortParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        global::System.Linq.Expressions.MemberExpression sortKey = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1614066864", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new global::System.Type[] { }, null));
                        result = global::System.Linq.Queryable.OrderByDescending(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, global::System.Nullable<System.Boolean>>>(sortKey, new global::System.Linq.Expressions.ParameterExpression[] { sortParameter }));
                    }
                    else
                        result = global::System.Linq.Enumerable.OrderByDescending(Source, new global::System.Func<ItemType, global::System.Nullable<System.Boolean>>((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::System.Object)d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2))._1614066864));
                }
                if (QueryContext.CurrentNode != null) {
                    QueryContext.CurrentNode.Sorter.ApplySort<ItemType>(ref result, out success);
                    if (!success)
                        return null;
                }
                if (FieldNames != null && FieldNames.Length > 0) {
                    global::System.Collections.Generic.IEnumerable<FileNode> fields = global::System.Linq.Enumerable.Where(QueryContext.AllFields, (FileNode d) => global::System.Linq.Enumerable.Contains(FieldNames, d.Name));
                    FileNode[] sortedFields = QueryContext.SortedFields;
                    foreach (FileNode field in fields) {
                        if (field.IsExcluded || (field.Parent != null && field.Parent.IsExcluded))
                            continue;

                        System.Boolean alreadySorted = false;
                        foreach (FileNode sorted in sortedFields) {
                            if (sorted.Name == field.Name) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            field.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out success);
                            if (!success)
                                return null;
                        }
                    }
                }
                global::System.Linq.Expressions.Expression<global::System.Func<ItemType, System.Boolean>> filterExpression = null;
                global::System.Func<ItemType, System.Boolean> predicate = null;
                global::System.Func<ItemType, System.Boolean> combinedPredicate = null;
                global::System.Linq.Expressions.ParameterExpression lambdaParameter;
                if (FilterExpression != null)
                    lambdaParameter = FilterExpression.Parameters[0];
                else {
                    if (parameter == null)
                        parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    lambdaParameter = parameter;
                }
                BuildPredicate(example, FieldNames, lambdaParameter, out filterExpression, out predicate, out success);
                if (!success)
                    return null;
                if (FilterExpression != null) {
                    if (filterExpression != null) {
                        global::System.Linq.Expressions.BinaryExpression body = global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, System.Boolean>>(body, new global::System.Linq.Expressions.ParameterExpression[] { lambdaParameter });
                        combinedPredicate = (ItemType d) => predicate(d) && FilterPredicate(d);
                    }
                    else {
                        filterExpression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filterExpression != null) {
                    if (result is global::System.Linq.IQueryable<ItemType>)
                        result = global::System.Linq.Queryable.Where(global::System.Linq.Queryable.AsQueryable(result), filterExpression);
                    else
                        result = global::System.Linq.Enumerable.Where(result, (combinedPredicate != null) ? combinedPredicate : predicate);
                }
                return result;
            }
        }
        public class DateSortedQuery2<ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            protected global::System.String[] FieldNames = null;
            public DateSortedQuery2(global::System.String[] fieldNames) {
                FieldNames = fieldNames;
            }
            public override IQueryCopy Clone() {
                return new FileListFilter.DateSortedQuery2<ItemType>(FieldNames) { ParameterExpr = ParameterExpr };
            }
            public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry example, out System.Boolean success) {
                global::System.Collections.Generic.IEnumerable<ItemType> result;
                success = true;
                if (QueryContext.SortAscending) {
                    if (Source is global::System.Linq.IQueryable<ItemType>) {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable(Source);
                        global::System.Linq.Expressions.ParameterExpression sortParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        global::System.Linq.Expressions.MemberExpression sortKey = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___2089201813", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new global::System.Type[] { }, null));
                        result = global::System.Linq.Queryable.OrderBy(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, global::System.Nullable<global::System.DateTime>>>(sortKey, new global::System.Linq.Expressions.ParameterExpression[] { sortParameter }));
                    }
                    else
                        result = global::System.Linq.Enumerable.OrderBy(Source, new global::System.Func<ItemType, global::System.Nullable<global::System.DateTime>>((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::System.Object)d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).__2089201813));
                }
                else {
                    if (Source is global::System.Linq.IQueryable<ItemType>) {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable(Source);
                        global::System.Linq.Expressions.ParameterExpression sortParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        global::System.Linq.Expressions.MemberExpression sortKey = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___2089201813", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new global::System.Type[] { }, null));
                        result = global::System.Linq.Queryable.OrderByDescending(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, global::System.Nullable<global::System.DateTime>>>(sortKey, new global::System.Linq.Expressions.ParameterExpression[] { sortParameter }));
                    }
                    else
                        result = global::System.Linq.Enumerable.OrderByDescending(Source, new global::System.Func<ItemType, global::System.Nullable<global::System.DateTime>>((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::System.Object)d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).__2089201813));
                }
                if (QueryContext.CurrentNode != null) {
                    QueryContext.CurrentNode.Sorter.ApplySort<ItemType>(ref result, out success);
                    if (!success)
                        return null;
                }
                if (FieldNames != null && FieldNames.Length > 0) {
                    global::System.Collections.Generic.IEnumerable<FileNode> fields = global::System.Linq.Enumerable.Where(QueryContext.AllFields, (FileNode d) => global::System.Linq.Enumerable.Contains(FieldNames, d.Name));
                    FileNode[] sortedFields = QueryContext.SortedFields;
                    foreach (FileNode field in fields) {
                        if (field.IsExcluded || (field.Parent != null && field.Parent.IsExcluded))
                            continue;

                        System.Boolean alreadySorted = false;
                        foreach (FileNode sorted in sortedFields) {
                            if (sorted.Name == field.Name) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            field.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out success);
                            if (!success)
                                return null;
                        }
                    }
                }
                global::System.Linq.Expressions.Expression<global::System.Func<ItemType, System.Boolean>> filterExpression = null;
                global::System.Func<ItemType, System.Boolean> predicate = null;
                global::System.Func<ItemType, System.Boolean> combinedPredicate = null;
                global::System.Linq.Expressions.ParameterExpression lambdaParameter;
                if (FilterExpression != null)
                    lambdaParameter = FilterExpression.Parameters[0];
                else {
                    if (parameter == null)
                        parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    lambdaParameter = parameter;
                }
                BuildPredicate(example, FieldNames, lambdaParameter, out filterExpression, out predicate, out success);
                if (!success)
                    return null;
                if (FilterExpression != null) {
                    if (filterExpression != null) {
                        global::System.Linq.Expressions.BinaryExpression body = global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, System.Boolean>>(body, new global::System.Linq.Expressions.ParameterExpression[] { lambdaParameter });
                        combinedPredicate = (ItemType d) => predicate(d) && FilterPredicate(d);
                    }
                    else {
                        filterExpression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filterExpression != null) {
                    if (result is global::System.Linq.IQueryable<ItemType>)
                        result = global::System.Linq.Queryable.Where(global::System.Linq.Queryable.AsQueryable(result), filterExpression);
                    else
                        result = global::System.Linq.Enumerable.Where(result, (combinedPredicate != null) ? combinedPredicate : predicate);
                }
                return result;
            }
        }
        public class NumberSortedQuery<ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            protected global::System.String[] FieldNames = null;
            public NumberSortedQuery(global::System.String[] fieldNames) {
                FieldNames = fieldNames;
            }
            public override IQueryCopy Clone() {
                return new FileListFilter.NumberSortedQuery<ItemType>(FieldNames) { ParameterExpr = ParameterExpr };
            }
            public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry example, out System.Boolean success) {
                global::System.Collections.Generic.IEnumerable<ItemType> result;
                success = true;
                if (QueryContext.SortAscending) {
                    if (Source is global::System.Linq.IQueryable<ItemType>) {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable(Source);
                        global::System.Linq.Expressions.ParameterExpression sortParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        global::System.Linq.Expressions.MemberExpression sortKey = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1918805074", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new global::System.Type[] { }, null));
                        result = global::System.Linq.Queryable.OrderBy(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, global::System.Nullable<System.Int64>>>(sortKey, new global::System.Linq.Expressions.ParameterExpression[] { sortParameter }));
                    }
                    else
                        result = global::System.Linq.Enumerable.OrderBy(Source, new global::System.Func<ItemType, global::System.Nullable<System.Int64>>((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::System.Object)d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).__1918805074));
                }
                else {
                    if (Source is global::System.Linq.IQueryable<ItemType>) {
                        global::System.Linq.IQueryable<ItemType> queryable = global::System.Linq.Queryable.AsQueryable(Source);
                        global::System.Linq.Expressions.ParameterExpression sortParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        global::System.Linq.Expressions.MemberExpression sortKey = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1918805074", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new global::System.Type[] { }, null));
                        result = global::System.Linq.Queryable.OrderByDescending(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, global::System.Nullable<System.Int64>>>(sortKey, new global::System.Linq.Expressions.ParameterExpression[] { sortParameter }));
                    }
                    else
                        result = global::System.Linq.Enumerable.OrderByDescending(Source, new global::System.Func<ItemType, global::System.Nullable<System.Int64>>((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((global::System.Object)d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).__1918805074));
                }
                if (QueryContext.CurrentNode != null) {
                    QueryContext.CurrentNode.Sorter.ApplySort<ItemType>(ref result, out success);
                    if (!success)
                        return null;
                }
                if (FieldNames != null && FieldNames.Length > 0) {
                    global::System.Collections.Generic.IEnumerable<FileNode> fields = global::System.Linq.Enumerable.Where(QueryContext.AllFields, (FileNode d) => global::System.Linq.Enumerable.Contains(FieldNames, d.Name));
                    FileNode[] sortedFields = QueryContext.SortedFields;
                    foreach (FileNode field in fields) {
                        if (field.IsExcluded || (field.Parent != null && field.Parent.IsExcluded))
                            continue;

                        System.Boolean alreadySorted = false;
                        foreach (FileNode sorted in sortedFields) {
                            if (sorted.Name == field.Name) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            field.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out success);
                            if (!success)
                                return null;
                        }
                    }
                }
                global::System.Linq.Expressions.Expression<global::System.Func<ItemType, System.Boolean>> filterExpression = null;
                global::System.Func<ItemType, System.Boolean> predicate = null;
                global::System.Func<ItemType, System.Boolean> combinedPredicate = null;
                global::System.Linq.Expressions.ParameterExpression lambdaParameter;
                if (FilterExpression != null)
                    lambdaParameter = FilterExpression.Parameters[0];
                else {
                    if (parameter == null)
                        parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    lambdaParameter = parameter;
                }
                BuildPredicate(example, FieldNames, lambdaParameter, out filterExpression, out predicate, out success);
                if (!success)
                    return null;
                if (FilterExpression != null) {
                    if (filterExpression != null) {
                        global::System.Linq.Expressions.BinaryExpression body = global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, System.Boolean>>(body, new global::System.Linq.Expressions.ParameterExpression[] { lambdaParameter });
                        combinedPredicate = (ItemType d) => predicate(d) && FilterPredicate(d);
                    }
                    else {
                        filterExpression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filterExpression != null) {
                    if (result is global::System.Linq.IQueryable<ItemType>)
                        result = global::System.Linq.Queryable.Where(global::System.Linq.Queryable.AsQueryable(result), filterExpression);
                    else
                        result = global::System.Linq.Enumerable.Where(result, (combinedPredicate != null) ? combinedPredicate : predicate);
                }
                return result;
            }
        }
        public partial class DateOrderedQuery<ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            protected global::System.String[] FieldNames = null;
            public DateOrderedQuery(global::System.String[] fieldNames) {
                FieldNames = fieldNames;
            }
            public override IQueryCopy Clone() {
                return new FileListFilter.DateOrderedQuery<ItemType>(FieldNames) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
