/*
 * Builds ordered and filtered item sequences for a file list view. Three query classes first sort
 * the source by one file property (file name, extension or type name). They then add the active
 * node's sort rule, then the sort rules of named nodes that are visible and not yet applied, and
 * finally a filter that joins BuildFilter's result with the query's own FilterExpression. When the
 * source is IQueryable, every step stays an expression tree; otherwise the code falls back to
 * in-memory delegates. Any failing step sets ok to false and makes Query return null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using AD=GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListView15: DependencyObject, IPagedDocument {

        public partial class NameSortedItems<ItemType>: QueryBase<ItemType> where ItemType: AD.IFileEntry {
            // Its own order, first in a page's continuation: its FileName, the root's FileID (__390303800).
            protected override string[] SortFields { get { return new[] { "FileID" }; } }

            /// <summary>
            /// Produces the name-ordered sequence. The order of steps matters: the primary OrderBy
            /// comes first, so the rules applied or appended after it act on an already ordered
            /// sequence.
            /// </summary>
            public override IEnumerable<ItemType> Query(AD.IFileEntry manager, out bool ok) {
                IEnumerable<ItemType> IEnum;

                ok= true;

                if( QueryContext.Ascending) {
                    // Casting to IQueryable makes the lambda an expression tree that the query
                    // provider can translate. The else branch sorts in memory with
                    // Enumerable.OrderBy.
                    if( Source is IQueryable<ItemType> )
                        IEnum= ((IQueryable<ItemType>)Source).OrderBy(d => (d as AD.FileItem).FileName);
                    else
                        IEnum= Source.OrderBy(d => (d as AD.FileItem).FileName);
                }
                else {
                    if( Source is IQueryable<ItemType> )
                        IEnum= ((IQueryable<ItemType>)Source).OrderByDescending(d => (d as AD.FileItem).FileName);
                    else
                        IEnum= Source.OrderByDescending(d => (d as AD.FileItem).FileName);
                }            

                // The active node's rule takes IEnum by ref, so it may replace the sequence. It is
                // applied before any named node's rule.
                if( QueryContext.ActiveNode != null) {
                    QueryContext.ActiveNode.SortRule.Apply(ref IEnum, out ok);
                    if( ok== false)
                        return null;
                }

                // A null or empty Names array skips the whole node-rule pass.
                if( Names!=null && Names.Length>=1) {
                    IEnumerable<FileNode> matchingNodes= QueryContext.Nodes.Where(d=> Names.Contains(d.Name) 
                    );

                    FileNode[] appliedNodes= QueryContext.AppliedNodes;
                    foreach( FileNode node in matchingNodes) {
                        // A node is skipped if it is hidden or if its direct parent is hidden.
                        // Only one level of parent is checked.
                        if( node.IsHidden || node.Parent!=null && node.Parent.IsHidden)
                            continue;

                        // Matches by Name against AppliedNodes. For example, with Names {"A","B"}
                        // and "A" already applied, only B's rule is appended, so no rule is added
                        // twice.
                        bool found= false;
                        foreach( FileNode applied in appliedNodes) {
                            if( applied.Name== node.Name) {
                                found= true;
                                break;
                            }
                        }
                        if( found==false) {
                            // Rules are appended in the order QueryContext.Nodes yields them, all
                            // using the same Ascending flag as the primary sort. The first failure
                            // aborts the query.
                            node.SortRule.Append<ItemType>(ref IEnum, QueryContext.Ascending, out AppendResult appendResult, out ok);
                            if( ok== false)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filterExpression= null;
                Func<ItemType, bool> combined= null;
                ParameterExpression parameter;
                // If FilterExpression exists, its own parameter is reused so that the joined
                // AndAlso body refers to a single parameter. Otherwise DefaultParameter is created
                // once and cached on the instance for later calls.
                if( this.FilterExpression == null)
                    parameter= DefaultParameter ?? (DefaultParameter= Expression.Parameter(typeof(ItemType), "d"));
                else
                    parameter= this.FilterExpression.Parameters[0];

                // BuildFilter may return a null expression. The code after it treats null as
                // meaning no filter of its own.
                BuildFilter(manager, Names, parameter, out filterExpression, out Func<ItemType, bool> predicate, out ok);

                if( ok== false)
                    return null;

                // When both filters exist, the expression bodies are joined with AndAlso. The
                // delegate form checks predicate first and, by short-circuiting, calls FilterFunc
                // only for items that pass it. When only FilterExpression exists, it and
                // FilterFunc are used as they are.
                if( this.FilterExpression != null) {
                    if( filterExpression != null) {
                        Expression body= Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body);
                        filterExpression= Expression.Lambda<Func<ItemType, bool>>( body, parameter);

                        combined= d => predicate(d) && this.FilterFunc(d);
                    }
                    else {
                        filterExpression= this.FilterExpression;
                        predicate= this.FilterFunc;
                    }
                }

                // If no filter exists in either form, the sequence stays unfiltered. IEnum is
                // still IQueryable only if the sort steps kept it queryable; otherwise the
                // delegate is used, the combined one when both filters are present.
                if( filterExpression != null)
                    if( IEnum is IQueryable<ItemType> )
                        IEnum= ((IQueryable<ItemType>)IEnum).Where( filterExpression);
                    else
                        IEnum= IEnum.Where( (Func<ItemType, bool>)(combined== null ? predicate : combined));

                // OrderBy and Where are deferred operators, so these steps do not read items from
                // the source themselves.
                return IEnum;
            }

        }

        /// <summary>
        /// Runs the same pipeline as the name query, but the primary key is Extension and the query
        /// holds its own Names field.
        /// </summary>
        public class ExtensionSortedItems<ItemType>: QueryBase<ItemType> where ItemType: AD.IFileEntry {
            // Its own order, first in a page's continuation: its Extension, the root's FileExt (__1301504490).
            protected override string[] SortFields { get { return new[] { "FileExt" }; } }
            /// <summary>
            /// The node names whose sort rules may be appended. They are also passed to
            /// BuildFilter. Null or empty turns the node pass off.
            /// </summary>
            protected String[] Names= null;

            public ExtensionSortedItems(String[] names) {
                Names= names;
            }

            /// <summary>
            /// The copy receives the same Names array reference and ParameterExpr; any other state
            /// keeps its default.
            /// </summary>
            public override IQueryCopy Clone() {
                return new ExtensionSortedItems<ItemType>(Names) { ParameterExpr= ParameterExpr };
            }

            /// <summary>
            /// Orders by Extension, then applies the active node's rule, the pending named-node
            /// rules and the filter, in that order.
            /// </summary>
            public override IEnumerable<ItemType> Query(AD.IFileEntry manager, out bool ok) {
                IEnumerable<ItemType> IEnum;

                ok= true;

                if( QueryContext.Ascending) {
                    if( Source is IQueryable<ItemType> )
                        IEnum= ((IQueryable<ItemType>)Source).OrderBy(d => (d as AD.FileItem).Extension);
                    else
                        IEnum= Source.OrderBy(d => (d as AD.FileItem).Extension);
                }
                else {
                    if( Source is IQueryable<ItemType> )
                        IEnum= ((IQueryable<ItemType>)Source).OrderByDescending(d => (d as AD.FileItem).Extension);
                    else
                        IEnum= Source.OrderByDescending(d => (d as AD.FileItem).Extension);
                }

                if( QueryContext.ActiveNode != null) {
                    QueryContext.ActiveNode.SortRule.Apply(ref IEnum, out ok);
                    if( ok== false)
                        return null;
                }

                // Names decides both which nodes take part and, through BuildFilter, the filter
                // that follows.
                if( Names!=null && Names.Length>=1) {
                    IEnumerable<FileNode> selectedNodes= QueryContext.Nodes.Where(d=> Names.Contains(d.Name));

                    FileNode[] appliedNodes= QueryContext.AppliedNodes;
                    foreach( FileNode node in selectedNodes) {
                        if( node.IsHidden || node.Parent!=null && node.Parent.IsHidden)
                            continue;

                        bool alreadyApplied= false;
                        foreach( FileNode applied in appliedNodes) {
                            if( applied.Name== node.Name) {
                                alreadyApplied= true;
                                break;
                            }
                        }
                        // Only nodes not already in AppliedNodes have their rule appended. Their
                        // Append uses the query's current Ascending setting.
                        if( alreadyApplied==false) {
                            node.SortRule.Append<ItemType>(ref IEnum, QueryContext.Ascending, out AppendResult appendResult, out ok);
                            if( ok== false)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filterExpression= null;
                Func<ItemType, bool> combined= null;
                ParameterExpression parameter;
                // The condition is written the other way round from the name query, but the
                // parameter is chosen the same way.
                if( this.FilterExpression != null)
                    parameter= this.FilterExpression.Parameters[0];
                else
                    parameter= DefaultParameter ?? (DefaultParameter= Expression.Parameter(typeof(ItemType), "d"));

                BuildFilter(manager, Names, parameter, out filterExpression, out Func<ItemType, bool> predicate, out ok);
                if( ok== false)
                    return null;

                // The branches are swapped compared with the name query, but the outcome is the
                // same: either the two filters are joined, or FilterExpression and FilterFunc are
                // used alone.
                if( this.FilterExpression != null) {
                    if( filterExpression == null) {
                        filterExpression= this.FilterExpression;
                        predicate= this.FilterFunc;
                    }
                    else {
                        filterExpression= Expression.Lambda<Func<ItemType, bool>>(
                            Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body), parameter);
                        combined= d => predicate(d) && this.FilterFunc(d);
                    }
                }

                // The null-coalescing operator picks the joined delegate when it exists and
                // otherwise falls back to predicate.
                if( filterExpression != null) {
                    if( IEnum is IQueryable<ItemType> )
                        IEnum= ((IQueryable<ItemType>)IEnum).Where( filterExpression);
                    else
                        IEnum= IEnum.Where( combined ?? predicate);
                }

                return IEnum;
            }

        }

        /// <summary>
        /// Uses the same pipeline keyed on TypeName, with the same handling of node rules and
        /// filters.
        /// </summary>
        public class TypeSortedItems<ItemType>: QueryBase<ItemType> where ItemType: AD.IFileEntry {
            // Its own order, first in a page's continuation: its TypeName, the root's MimeType (_1826570197).
            protected override string[] SortFields { get { return new[] { "MimeType" }; } }
            protected String[] Names= null;

            /// <summary>
            /// Stores the names used for node selection and for BuildFilter.
            /// </summary>
            public TypeSortedItems(String[] names) {
                Names= names;
            }

            /// <summary>
            /// Copies Names by reference together with ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone() {
                return new TypeSortedItems<ItemType>(Names) { ParameterExpr= ParameterExpr };
            }

            /// <summary>
            /// Orders by TypeName, ascending or descending according to QueryContext.Ascending,
            /// before any rule or filter is added.
            /// </summary>
            public override IEnumerable<ItemType> Query(AD.IFileEntry manager, out bool ok) {
                IEnumerable<ItemType> IEnum;

                ok= true;

                if( QueryContext.Ascending) {
                    if( Source is IQueryable<ItemType> )
                        IEnum= ((IQueryable<ItemType>)Source).OrderBy(d => (d as AD.FileItem).TypeName);
                    else
                        IEnum= Source.OrderBy(d => (d as AD.FileItem).TypeName);
                }
                else {
                    if( Source is IQueryable<ItemType> )
                        IEnum= ((IQueryable<ItemType>)Source).OrderByDescending(d => (d as AD.FileItem).TypeName);
                    else
                        IEnum= Source.OrderByDescending(d => (d as AD.FileItem).TypeName);
                }            

                if( QueryContext.ActiveNode != null) {
                    QueryContext.ActiveNode.SortRule.Apply(ref IEnum, out ok);
                    if( ok== false)
                        return null;
                }

                // Nodes are matched against Names with Contains, so each node whose name appears
                // is considered once per query, however often that name is repeated in Names.
                if( Names!=null && Names.Length>=1) {
                    IEnumerable<FileNode> matchingNodes= QueryContext.Nodes.Where(d=> Names.Contains(d.Name) 
                    );

                    FileNode[] appliedNodes= QueryContext.AppliedNodes;
                    foreach( FileNode node in matchingNodes) {
                        if( node.IsHidden || node.Parent!=null && node.Parent.IsHidden)
                            continue;

                        bool found= false;
                        foreach( FileNode applied in appliedNodes) {
                            if( applied.Name== node.Name) {
                                found= true;
                                break;
                            }
                        }
                        if( found==false) {
                            node.SortRule.Append<ItemType>(ref IEnum, QueryContext.Ascending, out AppendResult appendResult, out ok);
                            if( ok== false)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filterExpression= null;
                Func<ItemType, bool> combined= null;
                ParameterExpression parameter;
                // Reusing FilterExpression's parameter keeps the two lambda bodies bound to one
                // parameter when they are joined.
                if( this.FilterExpression == null)
                    parameter= DefaultParameter ?? (DefaultParameter= Expression.Parameter(typeof(ItemType), "d"));
                else
                    parameter= this.FilterExpression.Parameters[0];

                BuildFilter(manager, Names, parameter, out filterExpression, out Func<ItemType, bool> predicate, out ok);

                if( ok== false)
                    return null;

                // With two filters, an item must satisfy both. When only FilterExpression is set,
                // it replaces the empty result from BuildFilter.
                if( this.FilterExpression != null) {
                    if( filterExpression != null) {
                        Expression body= Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body);
                        filterExpression= Expression.Lambda<Func<ItemType, bool>>( body, parameter);

                        combined= d => predicate(d) && this.FilterFunc(d);
                    }
                    else {
                        filterExpression= this.FilterExpression;
                        predicate= this.FilterFunc;
                    }
                }

                // The expression form goes to the provider, and the delegate form is used for an
                // in-memory sequence.
                if( filterExpression != null)
                    if( IEnum is IQueryable<ItemType> )
                        IEnum= ((IQueryable<ItemType>)IEnum).Where( filterExpression);
                    else
                        IEnum= IEnum.Where( (Func<ItemType, bool>)(combined== null ? predicate : combined));

                return IEnum;
            }

        }

        public partial class DoubleSortQuery<ItemType>: QueryBase<ItemType> where ItemType: AD.IFileEntry {
            /// <summary>
            /// Names passed in at construction. Clone hands them to the new instance.
            /// </summary>
            protected String[] FilterNames= null;

            /// <summary>
            /// Only stores the names; this constructor builds no ordering or filtering.
            /// </summary>
            public DoubleSortQuery(String[] names) {
                FilterNames= names;
            }

            /// <summary>
            /// The copy shares the FilterNames array and ParameterExpr with this instance.
            /// </summary>
            public override IQueryCopy Clone() {
                return new DoubleSortQuery<ItemType>(FilterNames) { ParameterExpr= ParameterExpr };
            }
        }
    }
}
