/*
 * Builds the item sequences for a file list view, each ordered by a nullable Boolean key read from
 * the item as an AudioRecord. Each Enumerate sorts Source by its key, ascending or descending as
 * QueryContext.SortAscending says. It then chains the current node's sort and the sort columns of
 * the named nodes not yet applied. Last, it narrows the result with a predicate from
 * BuildPredicate, joined with FilterExpression when one is set. When Source is an IQueryable, the
 * sort and filter stay expression trees so the provider can translate them; otherwise compiled
 * delegates run in memory. Any step that reports Searched false makes Enumerate return null
 * instead of a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows;
using System.Linq.Expressions;
using System.Reflection;
using Expression = System.Linq.Expressions.Expression;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView : DependencyObject, IPagedDocument
    {
        public partial class EmptyFlagQuery<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Returns the ordered, filtered sequence, or null when a sort-chain step or
            /// BuildPredicate sets Searched to false. Callers should test Searched or null before
            /// enumerating. The steps run in a fixed order: primary key sort, current-node chain,
            /// named-node appends, then filtering. Each later step receives d by reference and
            /// extends the ordering built before it.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry  DataObject ,
                out Boolean Searched
                )
            {
                IEnumerable<ItemType>
                    d = null ;
                IEnumerable<FileNode>
                    t = null ;
                FileNode[]
                    ts = null ;
                Boolean
                    x = false ;
                AppendResult
                    y ;
                Expression<Func<ItemType, Boolean>>
                    _Predicate = null ;
                Func<ItemType, Boolean>
                    _Function = null ;
                Func<ItemType, Boolean>
                    __Function = null ;
                ParameterExpression
                    _parameter = null ;


                // Searched starts true, so a query with no current node, no names and no predicate
                // still counts as searched. Each later step may overwrite it.
                Searched =
                    true;

                // The direction flag is read once here and passed again to every Append below.
                // This keeps the primary key and the appended columns in one direction.
                if  (QueryContext.SortAscending) {
                    // Only an IQueryable source gets an expression tree, which a query provider
                    // can turn into its own ordering. For a plain enumerable, the lambda in the
                    // else branch runs in memory.
                    if  (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType>
                            _q = Source.AsQueryable();
                        ParameterExpression
                            _p = Expression.Parameter(typeof(ItemType), "d");
                        // The getter is looked up by name through reflection on IFileEntry, with
                        // public and non-public instance flags and no parameters. The property
                        // expression therefore names that interface accessor, not a member found
                        // on AudioRecord. The TypeAs node is the tree form of the as cast in the
                        // in-memory branch.
                        MemberExpression
                            _m = Expression.Property(Expression.TypeAs(_p, typeof(AudioRecord)), typeof(IFileEntry).GetMethod("get___1947635438", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));

                        // The key type is Boolean?, so with the in-memory default comparer an
                        // ascending sort puts null first, then false, then true. For keys {true,
                        // null, false}, the order is null, false, true.
                        d =
                            _q.OrderBy(Expression.Lambda<Func<ItemType, Boolean?>>(_m, _p));
                    } else
                        d =
                            Source.OrderBy<ItemType, Boolean?>(i => ((IFileEntry) ((object) i as AudioRecord)).__1947635438);
                } else {
                    // This mirrors the ascending branch step for step and differs only in using
                    // OrderByDescending. A change to the key must be made in both branches.
                    if  (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType>
                            _q = Source.AsQueryable();
                        ParameterExpression
                            _p = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression
                            _m = Expression.Property(Expression.TypeAs(_p, typeof(AudioRecord)), typeof(IFileEntry).GetMethod("get___1947635438", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));

                        d =
                            _q.OrderByDescending(Expression.Lambda<Func<ItemType, Boolean?>>(_m, _p));
                    } else
                        d =
                            Source.OrderByDescending<ItemType, Boolean?>(i => ((IFileEntry) ((object) i as AudioRecord)).__1947635438);
                }

                // ApplySortChain gets d by reference, so the current node's sort can replace the
                // ordered sequence. If it reports Searched false, the whole query is abandoned and
                // nothing is filtered.
                if (QueryContext.CurrentNode != null) {
                    QueryContext.CurrentNode.SortColumn.ApplySortChain<ItemType>(ref d, out Searched);

                    if (!Searched)
                        return null;
                }

                // A null or empty FileNames skips the extra sort columns, and the sequence keeps
                // only the sorts applied so far.
                if (this.FileNames != null &&
                    this.FileNames.Length > 0) {
                    FileNode[]
                        all = QueryContext.AllNodes;
                    // The filter is lazy and is walked once by the foreach below. The nodes come
                    // from QueryContext.AllNodes in that array's order, not in the order of
                    // FileNames.
                    t = all.Where<FileNode>
                        (n => this.FileNames.Contains(n.Name));
                    // AppliedNodes holds the nodes whose sorts are already in effect. A named node
                    // found here is skipped, so its column is not added to the chain a second
                    // time.
                    ts = QueryContext.AppliedNodes;
                    // A node is skipped if it is hidden or its direct parent is hidden. Only one
                    // level up is checked. Example: FileNames {"A","B"}, AllNodes A, B and C,
                    // AppliedNodes B, and A visible. Only A's SortColumn is appended: B is already
                    // applied and C is not named.
                    foreach  (var
                        node in t)
                        if  (!(node.IsHidden ||
                            node.Parent != null && node.Parent.IsHidden)) {
                                // x must be reset for every node, because it records whether this
                                // node's name matched any applied node.
                                x = false ;
                                foreach  (var
                                    s in ts)
                                    if  (s.Name == node.Name) {
                                        x =
                                            true;
                                        break ;
                                    }
                                if  (!x) {
                                    // Append extends d by reference, in the same direction as the
                                    // primary sort. The AppendResult y is received but not read. A
                                    // false Searched stops the query at once, leaving later named
                                    // nodes unappended.
                                    node.SortColumn.Append<ItemType>(ref d, QueryContext.SortAscending, out y , out Searched );

                                    if (!Searched)
                                        return null;
                                }
                            }
                }

                // The three predicate slots are cleared again before BuildPredicate fills them.
                // __Function is set only when two filters are combined.
                _Predicate = null;
                _Function = null;
                __Function = null;
                // When FilterExpression exists, its own parameter is reused so that
                // BuildPredicate's body and the filter body refer to one ParameterExpression.
                // AndAlso below puts both bodies under a single lambda, which needs that shared
                // parameter.
                if (FilterExpression != null)
                    _parameter =
                        FilterExpression.Parameters[0];
                else {
                    // Without a filter, the parameter is created once and kept in the parameter
                    // field. Later calls on the same query object reuse that same
                    // ParameterExpression.
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    _parameter =
                        parameter;
                }
                // BuildPredicate gets the data object, FileNames and the chosen parameter. It
                // returns an expression predicate, its delegate form, and its own Searched result,
                // which replaces the earlier value.
                BuildPredicate(DataObject,
                    FileNames,
                    _parameter,
                    out _Predicate,
                    out _Function,
                    out Searched
                    );
                if (!Searched)
                    return null;
                // There are four cases. With filter and predicate, both are combined. With a
                // filter only, the filter is used. With a predicate only, it is kept as built.
                // With neither, no Where is applied.
                if (FilterExpression != null) {
                    if (_Predicate != null) {
                        // AndAlso short-circuits, so the filter body is evaluated only for items
                        // the built predicate accepts.
                        BinaryExpression
                            _b =
                            Expression.
                            AndAlso(_Predicate.Body,
                                    FilterExpression.Body);
                        _Predicate =
                            Expression.
                            Lambda<Func<ItemType, Boolean>>
                            (_b,
                             _parameter
                            );
                        // This is the in-memory twin of the combined expression. It tests
                        // _Function first and calls FilterPredicate only on items that pass it.
                        __Function =
                            i => _Function(i) && FilterPredicate(i);
                    } else {
                        // With no built predicate, FilterExpression serves as the tree and
                        // FilterPredicate as the delegate. __Function stays null, so the coalesce
                        // below picks _Function.
                        _Predicate =
                            FilterExpression;
                        _Function =
                            FilterPredicate;
                    }
                }
                // A null _Predicate means no filter at all. The ordered sequence is then returned
                // unfiltered.
                if (_Predicate!=
                    null) {
                    // The choice rests on whether the sorted d is queryable, not on Source. A
                    // queryable chain gets the expression. Otherwise the combined delegate is used
                    // if one was built, and _Function if not.
                    if  (d is IQueryable<ItemType>) {
                        d = d.
                                AsQueryable().
                                Where(_Predicate);
                    } else
                        d = d.Where(__Function??_Function);
                }
                // The result is lazy: sorting and filtering happen when the caller enumerates it,
                // not here.
                return
                    d;
            }
        }

        /// <summary>
        /// Has the same Enumerate pipeline as the class above, but takes its primary key from
        /// another accessor. The names that feed the extra sort columns and BuildPredicate come
        /// from the constructor.
        /// </summary>
        public class OrderedByKeyTwo<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Null or empty means no named-node sort columns are appended. The array is also
            /// handed to BuildPredicate as it is.
            /// </summary>
            protected String[] FileNames = null;
            public OrderedByKeyTwo(String[] fileNames) {
                FileNames =
                    fileNames;
            }
            /// <summary>
            /// The copy receives the same FileNames array reference, not a copy of its elements.
            /// ParameterExpr is carried over so the clone keeps the source query's parameter
            /// setting.
            /// </summary>
            public override IQueryCopy Clone() {
               return
                new OrderedByKeyTwo<ItemType>(FileNames) {
                    ParameterExpr =
                        this.ParameterExpr
                };
            }
            /// <summary>
            /// Apart from the reflected getter name and the property read in the in-memory lambdas,
            /// this body is step for step the same as EmptyFlagQuery.Enumerate. A fix in one may be
            /// needed in the others.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry  DataObject ,
                out Boolean Searched
                )
            {
                IEnumerable<ItemType>
                    d = null ;
                IEnumerable<FileNode>
                    t = null ;
                FileNode[]
                    ts = null ;
                Boolean
                    x = false ;
                AppendResult
                    y ;
                Expression<Func<ItemType, Boolean>>
                    _Predicate = null ;
                Func<ItemType, Boolean>
                    _Function = null ;
                Func<ItemType, Boolean>
                    __Function = null ;
                ParameterExpression
                    _parameter = null ;


                Searched =
                    true;

                if  (QueryContext.SortAscending) {
                    if  (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType>
                            _q = Source.AsQueryable();
                        ParameterExpression
                            _p = Expression.Parameter(typeof(ItemType), "d");
                        // Here the key comes from the get___208263238 accessor. The descending
                        // branch below must name the same accessor, or the two directions would
                        // sort by different keys.
                        MemberExpression
                            _m = Expression.Property(Expression.TypeAs(_p, typeof(AudioRecord)), typeof(IFileEntry).GetMethod("get___208263238", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));

                        d =
                            _q.OrderBy(Expression.Lambda<Func<ItemType, Boolean?>>(_m, _p));
                    } else
                        d =
                            Source.OrderBy<ItemType, Boolean?>(i => ((IFileEntry) ((object) i as AudioRecord)).__208263238);
                } else {
                    if  (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType>
                            _q = Source.AsQueryable();
                        ParameterExpression
                            _p = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression
                            _m = Expression.Property(Expression.TypeAs(_p, typeof(AudioRecord)), typeof(IFileEntry).GetMethod("get___208263238", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));

                        d =
                            _q.OrderByDescending(Expression.Lambda<Func<ItemType, Boolean?>>(_m, _p));
                    } else
                        d =
                            Source.OrderByDescending<ItemType, Boolean?>(i => ((IFileEntry) ((object) i as AudioRecord)).__208263238);
                }

                if (QueryContext.CurrentNode != null) {
                    QueryContext.CurrentNode.SortColumn.ApplySortChain<ItemType>(ref d, out Searched);

                    if (!Searched)
                        return null;
                }

                // Named nodes are matched against QueryContext at each call, so the appended
                // columns follow the context's current hidden flags and applied set.
                if (this.FileNames != null &&
                    this.FileNames.Length > 0) {
                    FileNode[]
                        all = QueryContext.AllNodes;
                    t = all.Where<FileNode>
                        (n => this.FileNames.Contains(n.Name));
                    ts = QueryContext.AppliedNodes;
                    foreach  (var
                        node in t)
                        if  (!(node.IsHidden ||
                            node.Parent != null && node.Parent.IsHidden)) {
                                x = false ;
                                foreach  (var
                                    s in ts)
                                    if  (s.Name == node.Name) {
                                        x =
                                            true;
                                        break ;
                                    }
                                if  (!x) {
                                    node.SortColumn.Append<ItemType>(ref d, QueryContext.SortAscending, out y , out Searched );

                                    if (!Searched)
                                        return null;
                                }
                            }
                }

                _Predicate = null;
                _Function = null;
                __Function = null;
                if (FilterExpression != null)
                    _parameter =
                        FilterExpression.Parameters[0];
                else {
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    _parameter =
                        parameter;
                }
                BuildPredicate(DataObject,
                    FileNames,
                    _parameter,
                    out _Predicate,
                    out _Function,
                    out Searched
                    );
                if (!Searched)
                    return null;
                if (FilterExpression != null) {
                    if (_Predicate != null) {
                        BinaryExpression
                            _b =
                            Expression.
                            AndAlso(_Predicate.Body,
                                    FilterExpression.Body);
                        _Predicate =
                            Expression.
                            Lambda<Func<ItemType, Boolean>>
                            (_b,
                             _parameter
                            );
                        __Function =
                            i => _Function(i) && FilterPredicate(i);
                    } else {
                        _Predicate =
                            FilterExpression;
                        _Function =
                            FilterPredicate;
                    }
                }
                if (_Predicate!=
                    null) {
                    if  (d is IQueryable<ItemType>) {
                        d = d.
                                AsQueryable().
                                Where(_Predicate);
                    } else
                        d = d.Where(__Function??_Function);
                }
                return
                    d;
            }
        }

        /// <summary>
        /// Has the third variant of the same pipeline, differing only in the accessor used as the
        /// primary Boolean? sort key.
        /// </summary>
        public class OrderedByKeyThree<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            protected String[] FileNames = null;
            public OrderedByKeyThree(String[] fileNames) {
                FileNames =
                    fileNames;
            }
            public override IQueryCopy Clone() {
               return
                new OrderedByKeyThree<ItemType>(FileNames) {
                    ParameterExpr =
                        this.ParameterExpr
                };
            }
            /// <summary>
            /// This variant follows the same order of steps. Searched false from the sort chain,
            /// any Append or BuildPredicate still ends it with null.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry  DataObject ,
                out Boolean Searched
                )
            {
                IEnumerable<ItemType>
                    d = null ;
                IEnumerable<FileNode>
                    t = null ;
                FileNode[]
                    ts = null ;
                Boolean
                    x = false ;
                AppendResult
                    y ;
                Expression<Func<ItemType, Boolean>>
                    _Predicate = null ;
                Func<ItemType, Boolean>
                    _Function = null ;
                Func<ItemType, Boolean>
                    __Function = null ;
                ParameterExpression
                    _parameter = null ;


                Searched =
                    true;

                if  (QueryContext.SortAscending) {
                    if  (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType>
                            _q = Source.AsQueryable();
                        ParameterExpression
                            _p = Expression.Parameter(typeof(ItemType), "d");
                        // This accessor name starts with get__ followed by one underscore and the
                        // digits, unlike the two classes above. The in-memory lambdas read the
                        // matching member _575200213.
                        MemberExpression
                            _m = Expression.Property(Expression.TypeAs(_p, typeof(AudioRecord)), typeof(IFileEntry).GetMethod("get__575200213", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));

                        d =
                            _q.OrderBy(Expression.Lambda<Func<ItemType, Boolean?>>(_m, _p));
                    } else
                        d =
                            Source.OrderBy<ItemType, Boolean?>(i => ((IFileEntry) ((object) i as AudioRecord))._575200213);
                } else {
                    if  (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType>
                            _q = Source.AsQueryable();
                        ParameterExpression
                            _p = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression
                            _m = Expression.Property(Expression.TypeAs(_p, typeof(AudioRecord)), typeof(IFileEntry).GetMethod("get__575200213", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));

                        d =
                            _q.OrderByDescending(Expression.Lambda<Func<ItemType, Boolean?>>(_m, _p));
                    } else
                        d =
                            Source.OrderByDescending<ItemType, Boolean?>(i => ((IFileEntry) ((object) i as AudioRecord))._575200213);
                }

                if (QueryContext.CurrentNode != null) {
                    QueryContext.CurrentNode.SortColumn.ApplySortChain<ItemType>(ref d, out Searched);

                    if (!Searched)
                        return null;
                }

                if (this.FileNames != null &&
                    this.FileNames.Length > 0) {
                    FileNode[]
                        all = QueryContext.AllNodes;
                    t = all.Where<FileNode>
                        (n => this.FileNames.Contains(n.Name));
                    ts = QueryContext.AppliedNodes;
                    foreach  (var
                        node in t)
                        if  (!(node.IsHidden ||
                            node.Parent != null && node.Parent.IsHidden)) {
                                x = false ;
                                foreach  (var
                                    s in ts)
                                    if  (s.Name == node.Name) {
                                        x =
                                            true;
                                        break ;
                                    }
                                if  (!x) {
                                    node.SortColumn.Append<ItemType>(ref d, QueryContext.SortAscending, out y , out Searched );

                                    if (!Searched)
                                        return null;
                                }
                            }
                }

                _Predicate = null;
                _Function = null;
                __Function = null;
                if (FilterExpression != null)
                    _parameter =
                        FilterExpression.Parameters[0];
                else {
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    _parameter =
                        parameter;
                }
                BuildPredicate(DataObject,
                    FileNames,
                    _parameter,
                    out _Predicate,
                    out _Function,
                    out Searched
                    );
                if (!Searched)
                    return null;
                if (FilterExpression != null) {
                    if (_Predicate != null) {
                        BinaryExpression
                            _b =
                            Expression.
                            AndAlso(_Predicate.Body,
                                    FilterExpression.Body);
                        _Predicate =
                            Expression.
                            Lambda<Func<ItemType, Boolean>>
                            (_b,
                             _parameter
                            );
                        __Function =
                            i => _Function(i) && FilterPredicate(i);
                    } else {
                        _Predicate =
                            FilterExpression;
                        _Function =
                            FilterPredicate;
                    }
                }
                if (_Predicate!=
                    null) {
                    if  (d is IQueryable<ItemType>) {
                        d = d.
                                AsQueryable().
                                Where(_Predicate);
                    } else
                        d = d.Where(__Function??_Function);
                }
                return
                    d;
            }
        }

        public partial class FlagOneQuery<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// These names are passed to BuildPredicate by this class's pipeline, as in the classes
            /// above.
            /// </summary>
            protected String[] FileNames = null;
            public FlagOneQuery(String[] fileNames) {
                FileNames =
                    fileNames;
            }
            /// <summary>
            /// As in the other classes, the clone shares FileNames and copies ParameterExpr. Other
            /// state on the base query is left at its defaults in the new object.
            /// </summary>
            public override IQueryCopy Clone() {
               return
                new FlagOneQuery<ItemType>(FileNames) {
                    ParameterExpr =
                        this.ParameterExpr
                };
            }
        }
    }
}
