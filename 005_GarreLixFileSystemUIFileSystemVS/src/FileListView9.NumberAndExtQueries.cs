/*
 * Query classes nested in FileListView9 that turn a source of file entries into an ordered,
 * filtered sequence. Three of them define Enumerate, which follows the same steps each time. It
 * orders Source by one key property that it reads through reflection on IFileEntry, building an
 * expression tree when Source is IQueryable and a plain delegate otherwise. It then lets
 * QueryContext's primary sort node reorder the result, appends sort columns for matching nodes not
 * yet sorted, and applies a Where built from BuildPredicate and any FilterExpression. If any of
 * those steps fails, Enumerate returns null with ok false.
 */
using System;

using System.Collections.Generic;

using System.Linq;

using System.Linq.Expressions;

using System.Reflection;

using System.Windows;

using Expression = System.Linq.Expressions.Expression;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    
    public partial class FileListView9 : DependencyObject, IPagedDocument {
        
        public partial class ClonableFilterQuery<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : IFileEntry {
            
            /// <summary>
            /// Orders by a string key, then applies sort nodes and filters. The LINQ operators here
            /// are deferred, so a non-null return means only that setting up the query succeeded.
            /// The sort itself runs when the caller enumerates.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok) {
                ok = true;
                IEnumerable<ItemType> items;
                // An IQueryable source gets an expression tree rather than a delegate, so a query
                // provider can translate the ordering instead of running it in memory.
                if (Source is IQueryable<ItemType>) {
                    ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                    // GetMethod with an empty Type array finds the parameterless getter, including
                    // non-public ones, and Expression.Property turns it into a property access.
                    // TypeAs produces "d as FileEntry7", so the getter is invoked on that
                    // converted value.
                    MemberExpression key = Expression.Property(Expression.TypeAs(d, typeof(FileEntry7)), typeof(IFileEntry).GetMethod("get___1325259344", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0], null));
                    Expression<Func<ItemType, string>> keySelector = Expression.Lambda<Func<ItemType, string>>(key, d);
                    // When Source already implements IQueryable, AsQueryable hands back the same
                    // query, so the OrderBy call stays on the provider.
                    IQueryable<ItemType> query = Queryable.AsQueryable<ItemType>(Source);
                    // IsAscending picks the direction. With keys "b", "a", "c", ascending gives a,
                    // b, c and descending gives c, b, a.
                    if (QueryContext.IsAscending)
                        items = Queryable.OrderBy<ItemType, string>(query, keySelector);
                    else
                        items = Queryable.OrderByDescending<ItemType, string>(query, keySelector);
                }
                else {
                    // In-memory counterpart of the expression above. It uses the same as-cast, so
                    // every source item is expected to be a FileEntry7 for the key read to
                    // succeed.
                    Func<ItemType, string> keySelector = d => ((IFileEntry)((object)d as FileEntry7)).__1325259344;
                    if (QueryContext.IsAscending)
                        items = Enumerable.OrderBy<ItemType, string>(Source, keySelector);
                    else
                        items = Enumerable.OrderByDescending<ItemType, string>(Source, keySelector);
                }
                // Apply receives items by ref and may replace the sequence. A false ok stops the
                // pipeline before any filter is attached.
                if (QueryContext.PrimarySortNode != null) {
                    QueryContext.PrimarySortNode.SortColumn.Apply<ItemType>(ref items, out ok);
                    if (!ok)
                        return null;
                }
                // The filter names select nodes from QueryContext.AllNodes by exact name. A null
                // or empty filter skips the appended sorts entirely.
                if (FilterNames != null && FilterNames.Length > 0) {
                    IEnumerable<FileNode> nodes = QueryContext.AllNodes.Where(d => FilterNames.Contains(d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in nodes) {
                        // Only the node itself and its direct parent are checked for exclusion. A
                        // node is still processed when only a grandparent is excluded.
                        if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded)
                            continue;
                        bool sorted = false;
                        // The check compares names only, so any node in SortedNodes with the same
                        // name counts as already sorted. This keeps one column from being appended
                        // twice.
                        foreach (FileNode sortedNode in sortedNodes) {
                            if (sortedNode.Name == node.Name) {
                                sorted = true;
                                break;
                            }
                        }
                        if (!sorted) {
                            AppendResult result;
                            // Each appended column uses the same direction as the primary
                            // ordering. Nodes are appended in AllNodes order, so that order
                            // decides their tie-break priority.
                            node.SortColumn.Append<ItemType>(ref items, new bool?(QueryContext.IsAscending), out result, out ok);
                            if (!ok)
                                return null;
                        }
                    }
                }
                // Reusing FilterExpression's own parameter lets its body be joined with the built
                // predicate under one lambda parameter. Without this, the combined tree would
                // reference an unbound parameter.
                ParameterExpression param;
                if (FilterExpression != null)
                    param = FilterExpression.Parameters[0];
                else {
                    // The fallback parameter is created once and cached in the field, so later
                    // calls on the same instance build trees over the same ParameterExpression.
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }
                Expression<Func<ItemType, bool>> expression;
                Func<ItemType, bool> predicate;
                // BuildPredicate returns both an expression form and a delegate form of the filter
                // for the current entry, and can signal failure through ok.
                BuildPredicate(entry, FilterNames, param, out expression, out predicate, out ok);
                if (!ok)
                    return null;
                Func<ItemType, bool> combined = null;
                // There are four cases. With both filters present, they are ANDed together. With
                // only FilterExpression, it stands alone. With only the built predicate, that
                // predicate is used. With neither, no Where is added.
                if (FilterExpression != null) {
                    if (expression != null) {
                        // Example: a built predicate d => A(d) and a FilterExpression d => B(d)
                        // become d => A(d) && B(d). A(d) is evaluated first and short-circuits
                        // B(d).
                        expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), param);
                        // The delegate twin of the AND above. The in-memory path uses it because
                        // Enumerable.Where cannot take an expression tree.
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else {
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (expression != null) {
                    // This tests items rather than Source, because Apply or Append may have turned
                    // a queryable sequence into a plain enumerable. The tree is used only while it
                    // can still reach a provider.
                    if (items is IQueryable<ItemType>)
                        items = Queryable.Where<ItemType>(Queryable.AsQueryable<ItemType>(items), expression);
                    else
                        items = Enumerable.Where<ItemType>(items, combined != null ? combined : predicate);
                }
                // Returns the composed query unevaluated. Enumerating it twice runs the sort and
                // filter twice.
                return items;
            }
        }
        
        /// <summary>
        /// Orders by a long-valued key rather than a string one. Apart from the key type, its
        /// Enumerate follows the same pipeline as ClonableFilterQuery.
        /// </summary>
        public class NumberSortedQuery<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : IFileEntry {
            
            /// <summary>
            /// Names that select which QueryContext nodes get sort columns appended. The same array
            /// is also handed to BuildPredicate.
            /// </summary>
            protected string[] NameFilter = null;
            
            /// <summary>
            /// Stores the array reference as given, without copying it, so later changes to the
            /// caller's array are seen by this query.
            /// </summary>
            public NumberSortedQuery(string[] nameFilter) : 
                    base() {
                this.NameFilter = nameFilter;
            }
            
            /// <summary>
            /// The clone shares the same NameFilter array and carries over ParameterExpr. Other
            /// state is not assigned by this method.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView9.NumberSortedQuery<ItemType>(this.NameFilter) {
                    ParameterExpr = this.ParameterExpr};
            }
            
            /// <summary>
            /// Same steps as ClonableFilterQuery.Enumerate, but the initial OrderBy uses a long
            /// key. Numeric keys order by value, so 10, 3, 7 ascending gives 3, 7, 10 rather than
            /// the text order 10, 3, 7.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok) {
                ok = true;
                IEnumerable<ItemType> items;
                if (Source is IQueryable<ItemType>) {
                    ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                    // Fetches a different parameterless getter from IFileEntry. Its return type
                    // must be long, or Expression.Lambda with Func<ItemType, long> throws.
                    MemberExpression key = Expression.Property(Expression.TypeAs(d, typeof(FileEntry7)), typeof(IFileEntry).GetMethod("get___446967716", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0], null));
                    Expression<Func<ItemType, long>> keySelector = Expression.Lambda<Func<ItemType, long>>(key, d);
                    IQueryable<ItemType> query = Queryable.AsQueryable<ItemType>(Source);
                    if (QueryContext.IsAscending)
                        items = Queryable.OrderBy<ItemType, long>(query, keySelector);
                    else
                        items = Queryable.OrderByDescending<ItemType, long>(query, keySelector);
                }
                else {
                    // In-memory version of the long key. As in the tree branch, items are read
                    // through an as-cast to FileEntry7.
                    Func<ItemType, long> keySelector = d => ((IFileEntry)((object)d as FileEntry7)).__446967716;
                    if (QueryContext.IsAscending)
                        items = Enumerable.OrderBy<ItemType, long>(Source, keySelector);
                    else
                        items = Enumerable.OrderByDescending<ItemType, long>(Source, keySelector);
                }
                if (QueryContext.PrimarySortNode != null) {
                    QueryContext.PrimarySortNode.SortColumn.Apply<ItemType>(ref items, out ok);
                    if (!ok)
                        return null;
                }
                // A null or empty NameFilter skips the append stage. Each matching node that is
                // not excluded and not yet sorted by name gets a column in the current direction.
                if (NameFilter != null && NameFilter.Length > 0) {
                    IEnumerable<FileNode> nodes = QueryContext.AllNodes.Where(d => NameFilter.Contains(d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in nodes) {
                        if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded)
                            continue;
                        bool sorted = false;
                        foreach (FileNode sortedNode in sortedNodes) {
                            if (sortedNode.Name == node.Name) {
                                sorted = true;
                                break;
                            }
                        }
                        if (!sorted) {
                            AppendResult result;
                            node.SortColumn.Append<ItemType>(ref items, new bool?(QueryContext.IsAscending), out result, out ok);
                            if (!ok)
                                return null;
                        }
                    }
                }
                ParameterExpression param;
                if (FilterExpression != null)
                    param = FilterExpression.Parameters[0];
                else {
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }
                Expression<Func<ItemType, bool>> expression;
                Func<ItemType, bool> predicate;
                // NameFilter is passed on, so the same names drive both the appended sorts and the
                // predicate that BuildPredicate builds.
                BuildPredicate(entry, NameFilter, param, out expression, out predicate, out ok);
                if (!ok)
                    return null;
                Func<ItemType, bool> combined = null;
                if (FilterExpression != null) {
                    if (expression != null) {
                        expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), param);
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else {
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // Chooses the tree or the delegate by what items has become after Apply and
                // Append, as in the string-keyed queries.
                if (expression != null) {
                    if (items is IQueryable<ItemType>)
                        items = Queryable.Where<ItemType>(Queryable.AsQueryable<ItemType>(items), expression);
                    else
                        items = Enumerable.Where<ItemType>(items, combined != null ? combined : predicate);
                }
                return items;
            }
        }
        
        /// <summary>
        /// Orders by a third string key from IFileEntry, then runs the shared sort, append and
        /// filter pipeline.
        /// </summary>
        public class ExtSelector<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : IFileEntry {
            
            /// <summary>
            /// The selected node names, shared by reference with any clones made through Clone.
            /// </summary>
            protected string[] NameFilter = null;
            
            public ExtSelector(string[] nameFilter) : 
                    base() {
                this.NameFilter = nameFilter;
            }
            
            public override IQueryCopy Clone() {
                return new FileListView9.ExtSelector<ItemType>(this.NameFilter) {
                    ParameterExpr = this.ParameterExpr};
            }
            
            /// <summary>
            /// The pipeline matches the other selectors: key ordering, then the primary sort node,
            /// then columns appended for unsorted filtered nodes, then the combined Where. Any
            /// failed step returns null.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok) {
                ok = true;
                IEnumerable<ItemType> items;
                if (Source is IQueryable<ItemType>) {
                    ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                    // Same reflective lookup pattern as the other queries, with another getter
                    // name. A lookup that finds no method leaves Expression.Property with a null
                    // accessor, which throws.
                    MemberExpression key = Expression.Property(Expression.TypeAs(d, typeof(FileEntry7)), typeof(IFileEntry).GetMethod("get___1301504490", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0], null));
                    Expression<Func<ItemType, string>> keySelector = Expression.Lambda<Func<ItemType, string>>(key, d);
                    IQueryable<ItemType> query = Queryable.AsQueryable<ItemType>(Source);
                    if (QueryContext.IsAscending)
                        items = Queryable.OrderBy<ItemType, string>(query, keySelector);
                    else
                        items = Queryable.OrderByDescending<ItemType, string>(query, keySelector);
                }
                else {
                    Func<ItemType, string> keySelector = d => ((IFileEntry)((object)d as FileEntry7)).__1301504490;
                    if (QueryContext.IsAscending)
                        items = Enumerable.OrderBy<ItemType, string>(Source, keySelector);
                    else
                        items = Enumerable.OrderByDescending<ItemType, string>(Source, keySelector);
                }
                if (QueryContext.PrimarySortNode != null) {
                    QueryContext.PrimarySortNode.SortColumn.Apply<ItemType>(ref items, out ok);
                    if (!ok)
                        return null;
                }
                // Nodes whose names are in NameFilter and that are not already in SortedNodes get
                // an appended column. A node is skipped when it or its parent is excluded.
                if (NameFilter != null && NameFilter.Length > 0) {
                    IEnumerable<FileNode> nodes = QueryContext.AllNodes.Where(d => NameFilter.Contains(d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in nodes) {
                        if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded)
                            continue;
                        bool sorted = false;
                        foreach (FileNode sortedNode in sortedNodes) {
                            if (sortedNode.Name == node.Name) {
                                sorted = true;
                                break;
                            }
                        }
                        if (!sorted) {
                            AppendResult result;
                            node.SortColumn.Append<ItemType>(ref items, new bool?(QueryContext.IsAscending), out result, out ok);
                            if (!ok)
                                return null;
                        }
                    }
                }
                ParameterExpression param;
                if (FilterExpression != null)
                    param = FilterExpression.Parameters[0];
                else {
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }
                Expression<Func<ItemType, bool>> expression;
                Func<ItemType, bool> predicate;
                // Builds the entry-specific filter. With FilterExpression set, it is ANDed with
                // this result on both the queryable and in-memory paths.
                BuildPredicate(entry, NameFilter, param, out expression, out predicate, out ok);
                if (!ok)
                    return null;
                Func<ItemType, bool> combined = null;
                if (FilterExpression != null) {
                    if (expression != null) {
                        expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), param);
                        combined = d => predicate(d) && FilterPredicate(d);
                    }
                    else {
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (expression != null) {
                    if (items is IQueryable<ItemType>)
                        items = Queryable.Where<ItemType>(Queryable.AsQueryable<ItemType>(items), expression);
                    else
                        items = Enumerable.Where<ItemType>(items, combined != null ? combined : predicate);
                }
                return items;
            }
        }
        
        public partial class CreateTimeSelector<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : IFileEntry {
            
            /// <summary>
            /// Names stored for this selector. As with the sibling selectors, Clone shares the
            /// array reference.
            /// </summary>
            protected string[] NameFilter = null;
            
            /// <summary>
            /// Stores the filter array as given. A null value is accepted here.
            /// </summary>
            public CreateTimeSelector(string[] nameFilter) : 
                    base() {
                this.NameFilter = nameFilter;
            }
            
            /// <summary>
            /// The new instance receives the same NameFilter array and ParameterExpr as this one.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView9.CreateTimeSelector<ItemType>(this.NameFilter) {
                    ParameterExpr = this.ParameterExpr};
            }
        }
    }
}
