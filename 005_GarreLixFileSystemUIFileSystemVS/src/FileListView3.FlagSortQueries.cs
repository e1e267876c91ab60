/*
 * Builds sorted and filtered item sequences for a file list view. Each query class orders its
 * Source by one key property read through FileEntry13, then passes that ordering to the primary
 * sort handler and to the handlers of named, visible, non-fixed columns, and finally narrows it
 * with a filter. A Source that is an IQueryable gets expression trees that its provider can
 * translate, while any other Source gets delegates run in memory. Every step reports through
 * succeeded, and a false value stops the build with null. The Clone methods carry the name array
 * and ParameterExpr into a new instance.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    public partial class FileListView3 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class FirstFlagSortQuery<ItemType> : FileListView3.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Steps run in a fixed order: key sort on _1216886533, then the primary sort handler,
            /// then per-column appends, then the filter. The method returns null with succeeded
            /// false as soon as a handler or BuildFilter fails.
            /// </summary>
            public override global::System.Collections.Generic.IEnumerable<ItemType> BuildQuery(IFileEntry context, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> result;
                System.Collections.Generic.IEnumerable<FileNode> fields;
                FileNode[] fixedFields;
                bool exist;
                AppendResult appendResult;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> condition;
                System.Func<ItemType, bool> combined;
                System.Linq.Expressions.ParameterExpression parameter;
                System.Func<ItemType, bool> filter = null;

                // Starts true so that a build with no primary sort, no filter names and a
                // successful BuildFilter reports success; later steps overwrite it.
                succeeded = true;

                if (QueryContext.Ascending)
                {
                    // This test decides whether the key goes in as an expression tree that a query
                    // provider can translate, or as a delegate run in memory.
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression rowParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // Builds d => (d as FileEntry13)._1216886533 by finding the parameterless
                        // getter get__1216886533 on IFileEntry through reflection, with public and
                        // non-public instance flags. Expression.Lambda requires the body type to
                        // match bool?, so the property must yield bool?.
                        System.Linq.Expressions.MemberExpression property = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(rowParameter, typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get__1216886533", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new System.Type[] { }, null));
                        result = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(property, new System.Linq.Expressions.ParameterExpression[] { rowParameter }));
                    }
                    else
                    {
                        // The in-memory path reads the same key through the IFileEntry interface
                        // after converting d to FileEntry13, so both paths sort on one value.
                        result = System.Linq.Enumerable.OrderBy(Source, (ItemType d) => ((IFileEntry)((object)d as FileEntry13))._1216886533);
                    }
                }
                else
                {
                    // Mirrors the ascending branch, using OrderByDescending in place of OrderBy.
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression rowParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression property = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(rowParameter, typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get__1216886533", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new System.Type[] { }, null));
                        result = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(property, new System.Linq.Expressions.ParameterExpression[] { rowParameter }));
                    }
                    else
                    {
                        result = System.Linq.Enumerable.OrderByDescending(Source, (ItemType d) => ((IFileEntry)((object)d as FileEntry13))._1216886533);
                    }
                }

                // The primary sort handler receives the already key-sorted result by reference and
                // may replace it. A failure here aborts the build with null.
                if (QueryContext.PrimarySort != null)
                {
                    QueryContext.PrimarySort.Handler.ApplyTo<ItemType>(ref result, out succeeded);
                    if (succeeded == false)
                        return null;
                }

                // Column names add extra orderings. For example, with FilterNames {"A","B"},
                // AllColumns A, B and C, and fixed column B, both A and B are selected, but only A
                // reaches Append because B matches a fixed column by name.
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Matching uses exact Name equality through Contains. The Where is lazy, so it
                    // runs when the foreach enumerates it, and the columns come out in AllColumns
                    // order.
                    fields = System.Linq.Enumerable.Where((System.Collections.Generic.IEnumerable<FileNode>)QueryContext.AllColumns, (FileNode d) => ((System.Collections.Generic.IEnumerable<string>)FilterNames).Contains(d.Name));
                    fixedFields = QueryContext.FixedColumns;

                    foreach (FileNode f in fields)
                    {
                        // A column is skipped when it or its direct parent is hidden. Only one
                        // parent level is checked.
                        if (f.IsHidden || (f.Parent != null && f.Parent.IsHidden))
                            continue;

                        exist = false;

                        // Linear search by name over FixedColumns. A match means the column is
                        // already fixed and gets no extra ordering.
                        foreach (FileNode ft in fixedFields)
                        {
                            if (ft.Name == f.Name)
                            {
                                exist = true;
                                break;
                            }
                        }

                        if (exist == false)
                        {
                            // Each appended ordering follows QueryContext.Ascending, so it takes
                            // the same direction as the key sort. Appends happen in AllColumns
                            // order.
                            f.Handler.Append<ItemType>(ref result, QueryContext.Ascending, out appendResult, out succeeded);
                            if (succeeded == false)
                                return null;
                        }
                    }
                }

                // Reset before BuildFilter fills them. combined stays null unless both a built
                // condition and FilterExpression exist.
                condition = null;
                filter = null;
                combined = null;

                // The parameter is chosen before BuildFilter so that the condition it builds
                // shares one ParameterExpression with FilterExpression. Without this, the AndAlso
                // below would put a parameter into the lambda body that the lambda does not
                // declare.
                if (FilterExpression != null)
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    // Created once and then reused by later builds on this instance, so repeated
                    // builds share one parameter object.
                    if (DefaultParameter == null)
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }

                // BuildFilter returns both an expression form and a delegate form of its
                // condition. The condition may come back null, which the checks below treat as no
                // built filter.
                BuildFilter(context, FilterNames, parameter, out condition, out filter, out succeeded);
                if (succeeded == false)
                    return null;

                // There are three outcomes. With FilterExpression and a built condition, the two
                // are joined with AND. With FilterExpression alone, it is used as is with
                // CompiledFilter. Without FilterExpression, BuildFilter's output stands alone.
                if (FilterExpression != null)
                {
                    if (condition != null)
                    {
                        condition = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(condition.Body, FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] { parameter });
                        // The delegate mirrors the AndAlso: filter runs first, and CompiledFilter
                        // runs only when filter returns true.
                        combined = (ItemType d) => filter(d) && CompiledFilter(d);
                    }
                    else
                    {
                        condition = FilterExpression;
                        filter = CompiledFilter;
                    }
                }

                // When there is no condition, no Where is added and the sorted result is returned
                // unfiltered.
                if (condition != null)
                {
                    // The test uses result rather than Source because ApplyTo and Append take
                    // result by reference and may have replaced it. A queryable gets the
                    // expression; anything else gets combined if it is set, otherwise filter.
                    if (result is System.Linq.IQueryable<ItemType>)
                        result = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(result), condition);
                    else
                        result = System.Linq.Enumerable.Where(result, combined != null ? combined : filter);
                }

                return result;
            }
        }

        /// <summary>
        /// Runs the same pipeline as FirstFlagSortQuery, but the key is the bool? property
        /// __945901087.
        /// </summary>
        public class SecondFlagSortQuery<ItemType> : FileListView3.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Names of columns that get extra orderings and that are passed to BuildFilter. A null
            /// or empty array skips the per-column appends.
            /// </summary>
            protected global::System.String[] FilterNames = null;

            public SecondFlagSortQuery(global::System.String[] filterNames)
            {
                FilterNames = filterNames;
            }

            /// <summary>
            /// The clone receives the same FilterNames array reference, so element changes are seen
            /// by both instances, along with ParameterExpr. Nothing else is copied here.
            /// </summary>
            public override IQueryCopy Clone()
            {
                SecondFlagSortQuery<ItemType> o = new SecondFlagSortQuery<ItemType>(FilterNames);
                o.ParameterExpr = this.ParameterExpr;
                return o;
            }

            public override global::System.Collections.Generic.IEnumerable<ItemType> BuildQuery(IFileEntry context, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> result;
                System.Collections.Generic.IEnumerable<FileNode> fields;
                FileNode[] fixedFields;
                bool exist;
                AppendResult appendResult;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> condition;
                System.Func<ItemType, bool> combined;
                System.Linq.Expressions.ParameterExpression parameter;
                System.Func<ItemType, bool> filter = null;

                succeeded = true;

                // QueryContext.Ascending sets the direction for both the key sort and every
                // appended column.
                if (QueryContext.Ascending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression rowParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The getter get___945901087 is found by reflection on IFileEntry, and the
                        // lambda is typed bool? to match it.
                        System.Linq.Expressions.MemberExpression property = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(rowParameter, typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get___945901087", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new System.Type[] { }, null));
                        result = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(property, new System.Linq.Expressions.ParameterExpression[] { rowParameter }));
                    }
                    else
                    {
                        // Used when Source is not an IQueryable. Reads __945901087 through
                        // IFileEntry after converting d to FileEntry13.
                        result = System.Linq.Enumerable.OrderBy(Source, (ItemType d) => ((IFileEntry)((object)d as FileEntry13)).__945901087);
                    }
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression rowParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression property = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(rowParameter, typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get___945901087", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new System.Type[] { }, null));
                        result = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(property, new System.Linq.Expressions.ParameterExpression[] { rowParameter }));
                    }
                    else
                    {
                        result = System.Linq.Enumerable.OrderByDescending(Source, (ItemType d) => ((IFileEntry)((object)d as FileEntry13)).__945901087);
                    }
                }

                // Runs after the key sort, on the same result reference, and stops the build with
                // null if the handler reports failure.
                if (QueryContext.PrimarySort != null)
                {
                    QueryContext.PrimarySort.Handler.ApplyTo<ItemType>(ref result, out succeeded);
                    if (succeeded == false)
                        return null;
                }

                if (FilterNames != null && FilterNames.Length > 0)
                {
                    fields = System.Linq.Enumerable.Where((System.Collections.Generic.IEnumerable<FileNode>)QueryContext.AllColumns, (FileNode d) => ((System.Collections.Generic.IEnumerable<string>)FilterNames).Contains(d.Name));
                    fixedFields = QueryContext.FixedColumns;

                    foreach (FileNode f in fields)
                    {
                        // Hidden columns, or columns under a hidden parent, add no ordering.
                        if (f.IsHidden || (f.Parent != null && f.Parent.IsHidden))
                            continue;

                        exist = false;

                        foreach (FileNode ft in fixedFields)
                        {
                            if (ft.Name == f.Name)
                            {
                                exist = true;
                                break;
                            }
                        }

                        if (exist == false)
                        {
                            // A column whose name is not among the fixed columns is appended here,
                            // in the current sort direction.
                            f.Handler.Append<ItemType>(ref result, QueryContext.Ascending, out appendResult, out succeeded);
                            if (succeeded == false)
                                return null;
                        }
                    }
                }

                condition = null;
                filter = null;
                combined = null;

                // Reuses FilterExpression's own parameter when it exists, so the joined lambda
                // below stays bound to one parameter.
                if (FilterExpression != null)
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if (DefaultParameter == null)
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }

                BuildFilter(context, FilterNames, parameter, out condition, out filter, out succeeded);
                if (succeeded == false)
                    return null;

                if (FilterExpression != null)
                {
                    if (condition != null)
                    {
                        // The combined body is BuildFilter's condition AND FilterExpression,
                        // evaluated left to right with short-circuiting.
                        condition = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(condition.Body, FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] { parameter });
                        combined = (ItemType d) => filter(d) && CompiledFilter(d);
                    }
                    else
                    {
                        condition = FilterExpression;
                        filter = CompiledFilter;
                    }
                }

                if (condition != null)
                {
                    // A queryable result is filtered by the expression tree; otherwise the
                    // delegate, combined or filter, is applied in memory.
                    if (result is System.Linq.IQueryable<ItemType>)
                        result = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(result), condition);
                    else
                        result = System.Linq.Enumerable.Where(result, combined != null ? combined : filter);
                }

                // The sequence comes back sorted and filtered, and succeeded is still true at this
                // point.
                return result;
            }
        }

        /// <summary>
        /// Same pipeline keyed on the string property _1826570197. In memory, Enumerable.OrderBy
        /// compares strings with Comparer&lt;string&gt;.Default, which puts null first: keys "b",
        /// null, "a" sort ascending as null, "a", "b". A query provider may compare strings by its
        /// own rules.
        /// </summary>
        public class TextSortQuery<ItemType> : FileListView3.QueryBase<ItemType> where ItemType : IFileEntry
        {
            protected global::System.String[] FilterNames = null;

            /// <summary>
            /// Stores the given array reference as is; a null array leads to no per-column appends.
            /// </summary>
            public TextSortQuery(global::System.String[] filterNames)
            {
                FilterNames = filterNames;
            }

            public override IQueryCopy Clone()
            {
                // The new instance shares FilterNames and copies ParameterExpr.
                TextSortQuery<ItemType> o = new TextSortQuery<ItemType>(FilterNames);
                o.ParameterExpr = this.ParameterExpr;
                return o;
            }

            public override global::System.Collections.Generic.IEnumerable<ItemType> BuildQuery(IFileEntry context, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> result;
                System.Collections.Generic.IEnumerable<FileNode> fields;
                FileNode[] fixedFields;
                bool exist;
                AppendResult appendResult;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> condition;
                System.Func<ItemType, bool> combined;
                System.Linq.Expressions.ParameterExpression parameter;
                System.Func<ItemType, bool> filter = null;

                succeeded = true;

                if (QueryContext.Ascending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression rowParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression property = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(rowParameter, typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get__1826570197", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new System.Type[] { }, null));
                        // The lambda is typed string here, unlike the bool? key of the two flag
                        // queries, so the getter must return string.
                        result = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(property, new System.Linq.Expressions.ParameterExpression[] { rowParameter }));
                    }
                    else
                    {
                        result = System.Linq.Enumerable.OrderBy(Source, (ItemType d) => ((IFileEntry)((object)d as FileEntry13))._1826570197);
                    }
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression rowParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression property = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(rowParameter, typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get__1826570197", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new System.Type[] { }, null));
                        result = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(property, new System.Linq.Expressions.ParameterExpression[] { rowParameter }));
                    }
                    else
                    {
                        // Descending in-memory sort on the same string key, read through
                        // IFileEntry after converting to FileEntry13.
                        result = System.Linq.Enumerable.OrderByDescending(Source, (ItemType d) => ((IFileEntry)((object)d as FileEntry13))._1826570197);
                    }
                }

                if (QueryContext.PrimarySort != null)
                {
                    QueryContext.PrimarySort.Handler.ApplyTo<ItemType>(ref result, out succeeded);
                    if (succeeded == false)
                        return null;
                }

                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Selects every column in AllColumns whose Name appears in FilterNames; names
                    // that match no column add nothing.
                    fields = System.Linq.Enumerable.Where((System.Collections.Generic.IEnumerable<FileNode>)QueryContext.AllColumns, (FileNode d) => ((System.Collections.Generic.IEnumerable<string>)FilterNames).Contains(d.Name));
                    fixedFields = QueryContext.FixedColumns;

                    foreach (FileNode f in fields)
                    {
                        if (f.IsHidden || (f.Parent != null && f.Parent.IsHidden))
                            continue;

                        exist = false;

                        foreach (FileNode ft in fixedFields)
                        {
                            if (ft.Name == f.Name)
                            {
                                exist = true;
                                break;
                            }
                        }

                        if (exist == false)
                        {
                            // If the handler reports failure, the whole build returns null.
                            f.Handler.Append<ItemType>(ref result, QueryContext.Ascending, out appendResult, out succeeded);
                            if (succeeded == false)
                                return null;
                        }
                    }
                }

                condition = null;
                filter = null;
                combined = null;

                if (FilterExpression != null)
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if (DefaultParameter == null)
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }

                // The same FilterNames that chose the extra orderings also go to BuildFilter along
                // with context.
                BuildFilter(context, FilterNames, parameter, out condition, out filter, out succeeded);
                if (succeeded == false)
                    return null;

                if (FilterExpression != null)
                {
                    if (condition != null)
                    {
                        condition = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(condition.Body, FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] { parameter });
                        combined = (ItemType d) => filter(d) && CompiledFilter(d);
                    }
                    else
                    {
                        condition = FilterExpression;
                        filter = CompiledFilter;
                    }
                }

                if (condition != null)
                {
                    // Filtering is added last, so it applies to the fully ordered result.
                    if (result is System.Linq.IQueryable<ItemType>)
                        result = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(result), condition);
                    else
                        result = System.Linq.Enumerable.Where(result, combined != null ? combined : filter);
                }

                return result;
            }
        }

        public partial class DateOrderedQuery<ItemType> : FileListView3.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Names passed in at construction; the constructor and Clone both carry this array
            /// through unchanged.
            /// </summary>
            protected global::System.String[] FileNames = null;

            public DateOrderedQuery(global::System.String[] fileNames)
            {
                FileNames = fileNames;
            }

            public override IQueryCopy Clone()
            {
                // Builds the copy from the same FileNames reference and then sets ParameterExpr,
                // so the clone shares both values with this instance.
                DateOrderedQuery<ItemType> o = new DateOrderedQuery<ItemType>(FileNames);
                o.ParameterExpr = this.ParameterExpr;
                return o;
            }
        }
    }
}
