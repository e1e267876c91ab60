/*
 * Builds the filtered, ordered sequence of file entries that the paged file list view shows, with
 * one query class per sort key: name, modification time or flag. Each Enumerate runs the same
 * pipeline. It orders Source by its key, lets the context's provider materialize or replace that
 * ordering, and appends a sorter for each selected tag that is not inherited and not already
 * present in Tablies. It then builds a predicate with BuildPredicate and ANDs it with
 * FilterExpression. A queryable sequence is filtered with the expression tree and any other
 * sequence with compiled delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView16 : DependencyObject, IPagedDocument
    {
        #region class FileIdSource13<ItemType>

        public partial class FileIdSource13<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Orders by Name and otherwise follows the shared pipeline; a null return always comes
            /// with Proceed set to false, so callers must check Proceed before using the result.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry Owner, out bool Proceed)
            {
                Proceed = true;
                // Ordering true means ascending. The IQueryable branch keeps the sequence
                // queryable so the later Where can pass an expression tree to the provider, and
                // the cast gives both branches one static type.
                IEnumerable<ItemType> r = QueryContext.Ordering ?
                    Source is IQueryable<ItemType> ?
                        (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderBy(d => ((IFileEntry)(d as FileRecord29)).Name) :
                        Source.OrderBy(d => ((IFileEntry)(d as FileRecord29)).Name) :
                    Source is IQueryable<ItemType> ?
                        (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderByDescending(d => ((IFileEntry)(d as FileRecord29)).Name) :
                        Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord29)).Name);
                // The provider may swap r through the ref parameter; if it clears Proceed, the
                // whole enumeration stops with null instead of an empty sequence.
                if (QueryContext.Interface != null)
                {
                    QueryContext.Interface.Provider.OrderMaterializeData<ItemType>(ref r, out Proceed);
                    if (!Proceed) return null;
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Only tags named in FilterNames are considered. Those inherited directly or
                    // through their parent add no ordering of their own.
                    foreach (var f in QueryContext.FileTags.Where(d => FilterNames.Contains(d.Name)))
                    {
                        if (f.Inherited || (f.Parent != null && f.Parent.Inherited)) continue;
                        var found = false;
                        // A tag whose name already appears in Tablies is skipped. For example,
                        // with FilterNames {"A","B"} and Tablies holding "A", only B's sorter is
                        // appended.
                        foreach (var p in QueryContext.Tablies)
                            if (p.Name == f.Name) { found = true; break; }
                        if (!found)
                        {
                            AppendResult result;
                            // The appended sorter follows the same direction as the main ordering.
                            // Only Proceed decides whether the loop goes on; the AppendResult
                            // value is not read here.
                            f.Sorter.Append<ItemType>(ref r, QueryContext.Ordering, out result, out Proceed);
                            if (!Proceed) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> Where = null;
                Func<ItemType, bool> F = null;
                Func<ItemType, bool> Fi = null;
                ParameterExpression P;
                // Reusing FilterExpression's own parameter lets its body be joined with the built
                // predicate; two bodies bound to different ParameterExpressions could not form one
                // valid lambda. Without a filter, one cached parameter named "d" is created once
                // and reused on later calls.
                if (FilterExpression != null) P = FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d");
                    P = parameter;
                }
                // BuildPredicate returns the same condition twice: Where as an expression tree for
                // queryable sources and F as a delegate for in-memory ones.
                BuildPredicate(Owner, FilterNames, P, out Where, out F, out Proceed);
                if (!Proceed) return null;
                if (FilterExpression != null)
                {
                    if (Where != null)
                    {
                        // Both conditions must hold: the bodies are ANDed under the shared
                        // parameter, and Fi mirrors that for the delegate path. When
                        // BuildPredicate gives no Where, the filter alone is used in both forms.
                        var b = Expression.AndAlso(Where.Body, FilterExpression.Body);
                        Where = Expression.Lambda<Func<ItemType, bool>>(b, P);
                        Fi = d => F(d) && FilterPredicate(d);
                    }
                    else { Where = FilterExpression; F = FilterPredicate; }
                }
                // If neither a built predicate nor FilterExpression exists, r is returned ordered
                // but unfiltered. Otherwise the delegate path prefers the combined Fi over F.
                if (Where != null) r = r is IQueryable<ItemType> ? (r as IQueryable<ItemType>).Where(Where) : r.Where(Fi ?? F);
                return r;
            }
        } // class FileIdSource13<ItemType>

        #endregion

        #region class DateQuery<ItemType>

        /// <summary>
        /// Same pipeline as FileIdSource13, but the primary key is ModifyingTime and the tag names
        /// come from the constructor.
        /// </summary>
        public class DateQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Tag names that choose which FileTags add sorters and which are passed to
            /// BuildPredicate; null or empty skips the sorter step.
            /// </summary>
            protected String[] SelectedNames = null;

            public DateQuery(string[] names)
            {
                SelectedNames = names;
            }

            /// <summary>
            /// The clone receives the same names array reference and ParameterExpr, so the two
            /// queries see the same name list.
            /// </summary>
            public override IQueryCopy CloneQuery()
            {
                return new DateQuery<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Enumerate(IFileEntry Owner, out bool Proceed)
            {
                Proceed = true;
                // Ascending Ordering puts the oldest modification time first.
                IEnumerable<ItemType> r = QueryContext.Ordering ?
                    Source is IQueryable<ItemType> ?
                        (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderBy(d => ((IFileEntry)(d as FileRecord29)).ModifyingTime) :
                        Source.OrderBy(d => ((IFileEntry)(d as FileRecord29)).ModifyingTime) :
                    Source is IQueryable<ItemType> ?
                        (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderByDescending(d => ((IFileEntry)(d as FileRecord29)).ModifyingTime) :
                        Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord29)).ModifyingTime);
                if (QueryContext.Interface != null)
                {
                    QueryContext.Interface.Provider.OrderMaterializeData<ItemType>(ref r, out Proceed);
                    if (!Proceed) return null;
                }
                // Tag sorters are appended after the time ordering, so a tag's order applies on
                // top of the primary key.
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    foreach (var f in QueryContext.FileTags.Where(d => SelectedNames.Contains(d.Name)))
                    {
                        if (f.Inherited || (f.Parent != null && f.Parent.Inherited)) continue;
                        var found = false;
                        foreach (var p in QueryContext.Tablies)
                            if (p.Name == f.Name) { found = true; break; }
                        if (!found)
                        {
                            AppendResult result;
                            f.Sorter.Append<ItemType>(ref r, QueryContext.Ordering, out result, out Proceed);
                            if (!Proceed) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> Where = null;
                Func<ItemType, bool> F = null;
                Func<ItemType, bool> Fi = null;
                ParameterExpression P;
                if (FilterExpression != null) P = FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d");
                    P = parameter;
                }
                // The selected names also feed the predicate, so they both order and filter the
                // result.
                BuildPredicate(Owner, SelectedNames, P, out Where, out F, out Proceed);
                if (!Proceed) return null;
                if (FilterExpression != null)
                {
                    if (Where != null)
                    {
                        var b = Expression.AndAlso(Where.Body, FilterExpression.Body);
                        Where = Expression.Lambda<Func<ItemType, bool>>(b, P);
                        // Fi is only set when both conditions exist; otherwise F alone, or
                        // FilterPredicate alone, drives in-memory filtering.
                        Fi = d => F(d) && FilterPredicate(d);
                    }
                    else { Where = FilterExpression; F = FilterPredicate; }
                }
                if (Where != null) r = r is IQueryable<ItemType> ? (r as IQueryable<ItemType>).Where(Where) : r.Where(Fi ?? F);
                return r;
            }
        } // class DateQuery<ItemType>

        #endregion

        #region class BoolQuery<ItemType>

        /// <summary>
        /// Same pipeline keyed on Flagged. Booleans compare false before true, so ascending
        /// Ordering lists unflagged entries first and descending lists flagged ones first.
        /// </summary>
        public class BoolQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Tag names given at construction; CloneQuery passes the same array to the copy.
            /// </summary>
            protected String[] SelectedNames = null;

            public BoolQuery(string[] names)
            {
                SelectedNames = names;
            }

            public override IQueryCopy CloneQuery()
            {
                return new BoolQuery<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Enumerate(IFileEntry Owner, out bool Proceed)
            {
                Proceed = true;
                IEnumerable<ItemType> r = QueryContext.Ordering ?
                    Source is IQueryable<ItemType> ?
                        (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderBy(d => ((IFileEntry)(d as FileRecord29)).Flagged) :
                        Source.OrderBy(d => ((IFileEntry)(d as FileRecord29)).Flagged) :
                    Source is IQueryable<ItemType> ?
                        (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderByDescending(d => ((IFileEntry)(d as FileRecord29)).Flagged) :
                        Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord29)).Flagged);
                // The provider may stop the query here, before any tag sorter or predicate is
                // built.
                if (QueryContext.Interface != null)
                {
                    QueryContext.Interface.Provider.OrderMaterializeData<ItemType>(ref r, out Proceed);
                    if (!Proceed) return null;
                }
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    foreach (var f in QueryContext.FileTags.Where(d => SelectedNames.Contains(d.Name)))
                    {
                        // Skips inherited tags and tags whose parent is inherited, as in the other
                        // query classes.
                        if (f.Inherited || (f.Parent != null && f.Parent.Inherited)) continue;
                        var found = false;
                        foreach (var p in QueryContext.Tablies)
                            if (p.Name == f.Name) { found = true; break; }
                        if (!found)
                        {
                            AppendResult result;
                            f.Sorter.Append<ItemType>(ref r, QueryContext.Ordering, out result, out Proceed);
                            if (!Proceed) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> Where = null;
                Func<ItemType, bool> F = null;
                Func<ItemType, bool> Fi = null;
                ParameterExpression P;
                if (FilterExpression != null) P = FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d");
                    P = parameter;
                }
                // A false Proceed from predicate building aborts with null even after sorters were
                // appended.
                BuildPredicate(Owner, SelectedNames, P, out Where, out F, out Proceed);
                if (!Proceed) return null;
                if (FilterExpression != null)
                {
                    if (Where != null)
                    {
                        var b = Expression.AndAlso(Where.Body, FilterExpression.Body);
                        Where = Expression.Lambda<Func<ItemType, bool>>(b, P);
                        Fi = d => F(d) && FilterPredicate(d);
                    }
                    else { Where = FilterExpression; F = FilterPredicate; }
                }
                // Queryable sources keep the expression tree so the provider can translate it;
                // other sequences use the delegates.
                if (Where != null) r = r is IQueryable<ItemType> ? (r as IQueryable<ItemType>).Where(Where) : r.Where(Fi ?? F);
                return r;
            }
        } // class BoolQuery<ItemType>

        #endregion

        #region class FileIdSource15<ItemType>

        public partial class FileIdSource15<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Names handed to the constructor; CloneQuery copies this reference and ParameterExpr
            /// into the new instance.
            /// </summary>
            protected String[] FilterNames = null;

            public FileIdSource15(string[] names)
            {
                FilterNames = names;
            }

            /// <summary>
            /// Produces a fresh FileIdSource15 over the same names and parameter expression.
            /// </summary>
            public override IQueryCopy CloneQuery()
            {
                return new FileIdSource15<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }
        } // class FileIdSource15<ItemType>

        #endregion
    } // class FileListView16
}
