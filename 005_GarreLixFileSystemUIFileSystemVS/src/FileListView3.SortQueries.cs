/*
 * Builds the item sequences that a file list view shows, each ordered by one key (name, size or
 * date) read from FileEntry13, then passed through node rules and a filter. Every BuildQuery here
 * runs the same pipeline: order the source, let the context's root node rule rewrite the sequence,
 * append the rules of selected, enabled nodes not already applied, then narrow the result with the
 * filter from BuildFilter, joined with BaseFilter when one is set. Sequences that implement
 * IQueryable get the sort and filter as expression trees, and in-memory sequences get compiled
 * delegates. When any step reports failure, BuildQuery returns null with success false. The size,
 * date and copyable queries keep the names they were built with and pass them on when cloned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region Helpers
    public partial class FileListView3 : System.Windows.DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
    {
        #region Element
        public partial class NameSortQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region base
            /// <summary>
            /// Orders by NameKey and uses the inherited Paths as the selected names. On success,
            /// the success flag holds BuildFilter's outcome. OrderBy and Where are deferred, so
            /// these calls do not read Source themselves.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, 
                out bool success)
            {
                IEnumerable<ItemType> dt;

                // success starts true, so with no root node and no selected names, only
                // BuildFilter can set it false.
                success = true;

                IEnumerable<ItemType> d;

                // The sort comes first, so the root rule, appended rules and filter all receive
                // the ordered sequence. A queryable Source gets the OrderBy as an expression its
                // provider can translate. Otherwise Enumerable sorts in memory, and the cast to
                // FileEntry13 there needs each item to be one.
                if (QueryContext.Ascending)
                    if (Source is IQueryable<ItemType>)
                        d = (Source as IQueryable<ItemType>).AsQueryable<ItemType>().OrderBy(d0 => 
                            (d0 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).NameKey);
                    else d = Source.OrderBy(d0 => (d0 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).NameKey);
                else
                    if (Source is IQueryable<ItemType>)
                        d = (Source as IQueryable<ItemType>).AsQueryable<ItemType>().OrderByDescending(d0 => 
                            (d0 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).NameKey);
                    else d = Source.OrderByDescending(d0 => (d0 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).NameKey);

                if (QueryContext.RootNode != null)
                {
                    // The rule gets d by ref and may replace it, which is why later steps test d
                    // and not Source for IQueryable.
                    QueryContext.RootNode.Rule.Apply<ItemType>(ref d, out success);

                    if (!success)
                    {
                        dt = default(IEnumerable<ItemType>);

                        return dt;
                    }
                }

                // Example: Paths {"a","b"} with a node named "a" already in AppliedNodes appends
                // only b's rule. A null or empty Paths skips this block entirely.
                if (Paths != null && Paths.Length > 0)
                {
                    IEnumerable<FileSystemVShellDB.FileNode> df = QueryContext.Nodes.Where(d0 => Paths.Contains(d0.Name));

                    // AppliedNodes is read once and not added to in the loop, so two nodes in
                    // Nodes that share a selected name both have their rules appended.
                    FileSystemVShellDB.FileNode[] cd = QueryContext.AppliedNodes;

                    foreach (FileSystemVShellDB.FileNode f in df)
                    {
                        // && binds tighter than ||, so a node is skipped when it is disabled or
                        // when its direct parent exists and is disabled. The parent's own parent
                        // is not checked.
                        if (f.IsDisabled || f.Parent!=null && f.Parent.IsDisabled)
                            continue;

                        bool ca = false;

                        // Nodes are matched by Name only, through a linear scan of the applied
                        // nodes.
                        foreach (FileSystemVShellDB.FileNode f1 in cd)
                            if (f1.Name == f.Name)
                            {
                                ca = true;

                                break;
                            }

                        if (ca)
                            continue;

                        FileSystemVShellDB.AppendResult fg;

                        // The sort direction is passed so the rule can add its items in the same
                        // order as the sequence it extends.
                        f.Rule.Append<ItemType>(ref d, QueryContext.Ascending, out fg, out success);

                        if (!success)
                        {
                            dt = default(IEnumerable<ItemType>);

                            return dt;
                        }
                    }
                }

                // ez is the expression form for queryable sequences and jk the delegate form for
                // in-memory ones. yxz1 holds the delegate joined with BaseFilterPredicate when
                // both filters exist.
                Expression<Func<ItemType, bool>> ez = null;
                Func<ItemType, bool> jk = null;
                Func<ItemType, bool> yxz1 = null;

                ParameterExpression ParameterExpressionD2;

                // BaseFilter's Body refers to this exact ParameterExpression object. The own
                // filter must be built on it so the AndAlso lambda below has no unbound parameter,
                // which would fail when the expression is compiled or translated.
                if (BaseFilter != null)

                    ParameterExpressionD2 = BaseFilter.Parameters[0];
                else
                {
                    // Created once and kept in the field, so repeated BuildQuery calls give
                    // BuildFilter the same parameter object.
                    if (cachedParameter==null)
                        cachedParameter = Expression.Parameter(typeof(ItemType), "d");

                    ParameterExpressionD2 = cachedParameter;
                }

                // BuildFilter gets the entry, the selected names and the parameter. The code below
                // treats a null ez as meaning it produced no filter of its own.
                BuildFilter(entry, Paths, ParameterExpressionD2, out ez, out jk, out success);

                if (!success)
                {
                    dt = default(IEnumerable<ItemType>);

                    return dt;
                }

                // Cases: own filter and base filter give their AND; only the base gives the base;
                // only the own filter is used as is; neither leaves ez null and no Where is added.
                if (BaseFilter != null)
                {
                    if (ez != null)
                    {
                        ez = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(
                            ez.Body,
                            BaseFilter.Body),
                            ParameterExpressionD2);

                        // The delegate path is joined separately from the expression. It runs jk
                        // first and calls BaseFilterPredicate only for items jk accepts.
                        yxz1 = d1 => jk(d1) && BaseFilterPredicate(d1);
                    }
                    else
                    {
                        // yxz1 stays null on this branch, so the ?? below falls back to jk, which
                        // is now BaseFilterPredicate.
                        ez = BaseFilter;

                        jk = BaseFilterPredicate;
                    }
                }

                // Only a non-null ez triggers filtering, and the delegate is used only then. The
                // choice tests d, since rules may have replaced the queryable source with an
                // in-memory sequence.
                if (ez != null)
                    d = d is IQueryable<ItemType> ? (d as IQueryable<ItemType>).AsQueryable<ItemType>().Where(ez) : d.Where(yxz1 ?? jk);

                dt = d;

                return dt;
            }

            #endregion
        }
        #endregion

        #region Element Type

        #region String Type

        #region Orthogonal Column String Type

        public class SizeSortQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region base
            /// <summary>
            /// Names of the nodes whose rules are appended and that are passed to BuildFilter. Null
            /// or empty skips node appending.
            /// </summary>
            protected string[] SelectedNames = null;
            #endregion

            #region Specialized
            public SizeSortQuery(string[] names)
            {
                // The array reference is stored, not copied, so later changes to the caller's
                // array are seen by this query.
                SelectedNames = names;
            }

            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                // The clone shares the same SelectedNames array with this query and carries over
                // ParameterExpr.
                return new FileListView3.SizeSortQuery<ItemType>(SelectedNames)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            /// <summary>
            /// Same pipeline as the name query, ordered by SizeKey and using SelectedNames where
            /// that query uses Paths.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
                out bool success)
            {
                IEnumerable<ItemType> dt;

                success = true;

                IEnumerable<ItemType> d;

                // Ascending false sorts by SizeKey from largest to smallest, through the provider
                // or in memory as in the name query.
                if (QueryContext.Ascending)
                    if (Source is IQueryable<ItemType>)
                        d = (Source as IQueryable<ItemType>).AsQueryable<ItemType>().OrderBy(d0 => 
                            (d0 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).SizeKey);
                    else d = Source.OrderBy(d0 => (d0 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).SizeKey);
                else
                    if (Source is IQueryable<ItemType>)
                        d = (Source as IQueryable<ItemType>).AsQueryable<ItemType>().OrderByDescending(d0 => 
                            (d0 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).SizeKey);
                    else d = Source.OrderByDescending(d0 => (d0 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).SizeKey);

                if (QueryContext.RootNode != null)
                {
                    // A failure reported by the root rule ends the query before any node rule is
                    // appended.
                    QueryContext.RootNode.Rule.Apply<ItemType>(ref d, out success);

                    if (!success)
                    {
                        dt = default(IEnumerable<ItemType>);

                        return dt;
                    }
                }

                // Nodes named in SelectedNames are appended unless disabled, under a disabled
                // parent, or already among the applied nodes.
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    IEnumerable<FileSystemVShellDB.FileNode> df = QueryContext.Nodes.Where(d0 => SelectedNames.Contains(d0.Name));

                    FileSystemVShellDB.FileNode[] cd = QueryContext.AppliedNodes;

                    foreach (FileSystemVShellDB.FileNode f in df)
                    {
                        if (f.IsDisabled || f.Parent!=null && f.Parent.IsDisabled)
                            continue;

                        bool ca = false;

                        foreach (FileSystemVShellDB.FileNode f1 in cd)
                            if (f1.Name == f.Name)
                            {
                                ca = true;

                                break;
                            }

                        if (ca)
                            continue;

                        FileSystemVShellDB.AppendResult fg;

                        // Any appended rule that fails ends the query with null, even if earlier
                        // rules already changed d.
                        f.Rule.Append<ItemType>(ref d, QueryContext.Ascending, out fg, out success);

                        if (!success)
                        {
                            dt = default(IEnumerable<ItemType>);

                            return dt;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> ez = null;
                Func<ItemType, bool> jk = null;
                Func<ItemType, bool> yxz1 = null;

                ParameterExpression ParameterExpressionD2;

                // BaseFilter's parameter is reused so its body and the own filter can share one
                // lambda.
                if (BaseFilter != null)

                    ParameterExpressionD2 = BaseFilter.Parameters[0];
                else
                {
                    if (cachedParameter==null)
                        cachedParameter = Expression.Parameter(typeof(ItemType), "d");

                    ParameterExpressionD2 = cachedParameter;
                }

                // The size query passes its own SelectedNames to BuildFilter, so the same names
                // drive both node appending and filtering.
                BuildFilter(entry, SelectedNames, ParameterExpressionD2, out ez, out jk, out success);

                if (!success)
                {
                    dt = default(IEnumerable<ItemType>);

                    return dt;
                }

                if (BaseFilter != null)
                {
                    if (ez != null)
                    {
                        ez = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(
                            ez.Body,
                            BaseFilter.Body),
                            ParameterExpressionD2);

                        yxz1 = d1 => jk(d1) && BaseFilterPredicate(d1);
                    }
                    else
                    {
                        ez = BaseFilter;

                        jk = BaseFilterPredicate;
                    }
                }

                // When ez came only from BaseFilter, jk is BaseFilterPredicate and yxz1 is null,
                // so the in-memory path filters by the base predicate alone.
                if (ez != null)
                    d = d is IQueryable<ItemType> ? (d as IQueryable<ItemType>).AsQueryable<ItemType>().Where(ez) : d.Where(yxz1 ?? jk);

                dt = d;

                return dt;
            }
            #endregion
        }

        public class DateSortQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region base
            protected string[] SelectedNames = null;
            #endregion

            #region Specialized
            public DateSortQuery(string[] names)
            {
                // The reference is kept as is, and Clone hands the same array to the copy.
                SelectedNames = names;
            }

            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                // The copy shares SelectedNames with this query and carries over ParameterExpr, so
                // both build the same query from the same context.
                return new FileListView3.DateSortQuery<ItemType>(SelectedNames)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            /// <summary>
            /// Same pipeline as the size query, ordered by DateKey.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
                out bool success)
            {
                IEnumerable<ItemType> dt;

                success = true;

                IEnumerable<ItemType> d;

                // Ascending false orders by DateKey from the largest value to the smallest.
                if (QueryContext.Ascending)
                    if (Source is IQueryable<ItemType>)
                        d = (Source as IQueryable<ItemType>).AsQueryable<ItemType>().OrderBy(d0 => 
                            (d0 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).DateKey);
                    else d = Source.OrderBy(d0 => (d0 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).DateKey);
                else
                    if (Source is IQueryable<ItemType>)
                        d = (Source as IQueryable<ItemType>).AsQueryable<ItemType>().OrderByDescending(d0 => 
                            (d0 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).DateKey);
                    else d = Source.OrderByDescending(d0 => (d0 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).DateKey);

                if (QueryContext.RootNode != null)
                {
                    QueryContext.RootNode.Rule.Apply<ItemType>(ref d, out success);

                    if (!success)
                    {
                        dt = default(IEnumerable<ItemType>);

                        return dt;
                    }
                }

                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    IEnumerable<FileSystemVShellDB.FileNode> df = QueryContext.Nodes.Where(d0 => SelectedNames.Contains(d0.Name));

                    FileSystemVShellDB.FileNode[] cd = QueryContext.AppliedNodes;

                    foreach (FileSystemVShellDB.FileNode f in df)
                    {
                        if (f.IsDisabled || f.Parent!=null && f.Parent.IsDisabled)
                            continue;

                        bool ca = false;

                        foreach (FileSystemVShellDB.FileNode f1 in cd)
                            if (f1.Name == f.Name)
                            {
                                ca = true;

                                break;
                            }

                        if (ca)
                            continue;

                        FileSystemVShellDB.AppendResult fg;

                        // The rule gets the current direction so its items follow the DateKey
                        // order chosen above.
                        f.Rule.Append<ItemType>(ref d, QueryContext.Ascending, out fg, out success);

                        if (!success)
                        {
                            dt = default(IEnumerable<ItemType>);

                            return dt;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> ez = null;
                Func<ItemType, bool> jk = null;
                Func<ItemType, bool> yxz1 = null;

                ParameterExpression ParameterExpressionD2;

                if (BaseFilter != null)

                    ParameterExpressionD2 = BaseFilter.Parameters[0];
                else
                {
                    if (cachedParameter==null)
                        cachedParameter = Expression.Parameter(typeof(ItemType), "d");

                    ParameterExpressionD2 = cachedParameter;
                }

                // A false success from BuildFilter ends the query even though sorting and rule
                // appending already ran on d.
                BuildFilter(entry, SelectedNames, ParameterExpressionD2, out ez, out jk, out success);

                if (!success)
                {
                    dt = default(IEnumerable<ItemType>);

                    return dt;
                }

                if (BaseFilter != null)
                {
                    if (ez != null)
                    {
                        ez = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(
                            ez.Body,
                            BaseFilter.Body),
                            ParameterExpressionD2);

                        yxz1 = d1 => jk(d1) && BaseFilterPredicate(d1);
                    }
                    else
                    {
                        ez = BaseFilter;

                        jk = BaseFilterPredicate;
                    }
                }

                // The expression goes to the provider for queryable sequences, and the compiled
                // delegate is used for in-memory ones.
                if (ez != null)
                    d = d is IQueryable<ItemType> ? (d as IQueryable<ItemType>).AsQueryable<ItemType>().Where(ez) : d.Where(yxz1 ?? jk);

                dt = d;

                return dt;
            }
            #endregion
        }

        #endregion

        #region Other/Heterogenous Column String Type

        public partial class CopyableQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region base
            /// <summary>
            /// Names kept for this query. Clone passes them to the copy.
            /// </summary>
            protected string[] SelectedNames = null;
            #endregion

            #region Specialized
            public CopyableQuery(string[] names)
            {
                // The caller's array is kept by reference.
                SelectedNames = names;
            }

            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                // Builds a copy of the same type with the same names array and ParameterExpr.
                return new FileListView3.CopyableQuery<ItemType>(SelectedNames)
                {
                    ParameterExpr = ParameterExpr
                };
            }
            #endregion
        }

        #endregion

        #endregion

        #endregion
    }
    #endregion
}
