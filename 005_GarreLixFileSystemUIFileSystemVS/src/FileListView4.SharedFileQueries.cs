/*
 * Three nested query classes turn Source into a sorted and filtered sequence. In each class,
 * BuildQuery sorts by one FileEntry5 member and then lets QueryContext._909329986 rewrite the
 * sequence. It then appends results from the named nodes in QueryContext._976691184 and finally
 * applies a Where filter. That filter joins the output of _147161953 with the stored
 * __1510851633/__1488656347 pair. If any step reports ok as false, BuildQuery stops and returns
 * null. FlagFirstQuery holds only a name filter and its Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView4
    {
        public partial class FlagOrderedQueryD<ItemType> : FileListView4.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsHidden (_226531243).
            protected override string[] SortFields { get { return new[] { "IsHidden" }; } }
            /// <summary>
            /// Returns null with ok false when a step fails, so callers must check ok before using
            /// the result. Each step reassigns e, so later steps build on earlier ones.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> e;
                ok = true;

                // A true QueryContext._566407612 sorts ascending and false sorts descending. The
                // same flag is passed to every Append call below, so appended results use the same
                // direction.
                if(QueryContext._566407612)
                {
                    // When Source is an IQueryable, the Queryable overload keeps the sort as an
                    // expression tree a provider can translate. The Enumerable overload in the
                    // else branch would sort in memory.
                    if (Source is IQueryable<ItemType>)
                        e = (Source as IQueryable<ItemType>).AsQueryable().OrderBy(d => (d as FileEntry5)._226531243); // IQueryable
                    else 
                        e = Source.OrderBy(d => (d as FileEntry5)._226531243);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        e = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(d => (d as FileEntry5)._226531243); // IQueryable
                    else
                        e = Source.OrderByDescending(d => (d as FileEntry5)._226531243);
                }

                // The hook receives e by ref and may replace the sequence. Its ok result is
                // checked before anything else runs.
                if(QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref e, out ok);
                    if(!ok)
                        return null;
                }

                // A null or empty Names skips the append step entirely.
                if(Names != null && Names.Length > 0)
                {
                    var q = QueryContext._976691184.Where(d => Names.Contains(d.Name));
                    var l = QueryContext.__1125584296;
                    foreach(var node in q)
                    {
                        // A node is skipped when its own _213761316 is set. It is also skipped
                        // when it has a _426120368 whose _213761316 is set.
                        if(!node._213761316 && (node._426120368 == null || !node._426120368._213761316))
                        {
                            bool isNew = false;
                            // isNew becomes true when __1125584296 already holds an entry with
                            // this node's Name. A matching name therefore blocks the append below.
                            foreach(var p in l)
                                if(p.Name == node.Name)
                                {
                                    isNew = true;
                                    break;
                                }
                            // Only nodes whose name is absent from __1125584296 reach Append. For
                            // example, with Names {"a","b"} and "a" already listed, only "b" is
                            // appended.
                            if(!isNew)
                            {
                                AppendResult v;
                                // Append may replace e by ref. The AppendResult in v is not used
                                // afterwards.
                                node._377027632.Append<ItemType>(ref e, QueryContext._566407612, out v, out ok);
                                if(!ok)
                                    return null;
                            }
                        }
                    }
                }

                Expression<Func<ItemType, bool>> h = null;
                Func<ItemType, bool> f = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression param;
                // The parameter comes from the stored lambda when there is one. This way the body
                // built by _147161953 and __1510851633.Body refer to the same ParameterExpression.
                // Joining bodies built on different parameters would leave one of them unbound.
                if(__1510851633 != null)
                    param = __1510851633.Parameters[0];
                else
                {
                    // The parameter is created once and cached in _1860837233, so later BuildQuery
                    // calls reuse the same instance.
                    if(_1860837233 == null)
                        _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                    param = _1860837233;
                }
                // Produces both an expression form h and a delegate form f of the filter from
                // entry and Names. A false ok aborts the whole query.
                _147161953(entry, Names, param, out h, out f, out ok);
                if(!ok)
                    return null;
                // The stored filter exists as an expression (__1510851633) and as a delegate
                // (__1488656347). Both forms are merged so each execution path below has a
                // matching one.
                if(__1510851633 != null)
                {
                    if(h != null)
                    {
                        // Valid only because both bodies share param. The merged lambda requires
                        // both conditions.
                        h = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(h.Body, __1510851633.Body), new ParameterExpression[]{param});
                        // This delegate mirrors the merged expression for the in-memory path.
                        combined = d => f(d) && __1488656347(d);
                    }
                    else
                    {
                        // With no filter from _147161953, the stored pair is used unchanged.
                        h = __1510851633;
                        f = __1488656347;
                    }
                }
                
                // When h is still null, no Where is added and e keeps only the sort and appends.
                if(h != null)
                {
                    // Example: with an IQueryable, an h from _147161953 and a stored __1510851633,
                    // the provider receives one Where joined by AndAlso. With an in-memory
                    // sequence the same case runs f(d) && __1488656347(d). When there is no stored
                    // filter, only f is used.
                    if(e is IQueryable<ItemType>)
                        e = (e as IQueryable<ItemType>).AsQueryable().Where(h);
                    else 
                        e = e.Where(combined ?? f);
                }

                return e;
            }
        }

        public class ArchivedFileQuery<ItemType> : FileListView4.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsNormal (__1947635438).
            protected override string[] SortFields { get { return new[] { "IsNormal" }; } }
            /// <summary>
            /// The names selecting which nodes of QueryContext._976691184 are appended. They are
            /// also passed to _147161953.
            /// </summary>
            protected string[] Names = null;

            /// <summary>
            /// The array is stored as given, so a null or empty array turns off the append step.
            /// </summary>
            public ArchivedFileQuery(string[] names)
            {
                Names = names;
            }

            /// <summary>
            /// Returns a new query of the same type.
            /// </summary>
            public override IQueryCopy Clone()
            {
                // The clone shares the same Names array reference. Apart from that array, the
                // initializer carries over only __1768156952.
                return new ArchivedFileQuery<ItemType>(Names){__1768156952 = __1768156952};
            }

            /// <summary>
            /// Same pipeline as FlagOrderedQueryD.BuildQuery; only the sort key differs
            /// (__1947635438).
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> e;
                ok = true;

                if(QueryContext._566407612)
                {
                    if (Source is IQueryable<ItemType>)
                        e = (Source as IQueryable<ItemType>).AsQueryable().OrderBy(d => (d as FileEntry5).__1947635438); // IQueryable
                    else 
                        e = Source.OrderBy(d => (d as FileEntry5).__1947635438);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        e = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(d => (d as FileEntry5).__1947635438); // IQueryable
                    else
                        e = Source.OrderByDescending(d => (d as FileEntry5).__1947635438);
                }

                // A false ok from this hook ends the query with null.
                if(QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref e, out ok);
                    if(!ok)
                        return null;
                }

                if(Names != null && Names.Length > 0)
                {
                    var q = QueryContext._976691184.Where(d => Names.Contains(d.Name));
                    var l = QueryContext.__1125584296;
                    foreach(var node in q)
                    {
                        // Nodes flagged by _213761316, or whose _426120368 is flagged, are never
                        // appended.
                        if(!node._213761316 && (node._426120368 == null || !node._426120368._213761316))
                        {
                            bool isNew = false;
                            foreach(var p in l)
                                if(p.Name == node.Name)
                                {
                                    isNew = true;
                                    break;
                                }
                            // Append runs only for names not already present in __1125584296.
                            if(!isNew)
                            {
                                AppendResult v;
                                node._377027632.Append<ItemType>(ref e, QueryContext._566407612, out v, out ok);
                                if(!ok)
                                    return null;
                            }
                        }
                    }
                }

                Expression<Func<ItemType, bool>> h = null;
                Func<ItemType, bool> f = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression param;
                // The parameter is shared with __1510851633 so the AndAlso below joins bodies over
                // one parameter.
                if(__1510851633 != null)
                    param = __1510851633.Parameters[0];
                else
                {
                    if(_1860837233 == null)
                        _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                    param = _1860837233;
                }
                _147161953(entry, Names, param, out h, out f, out ok);
                if(!ok)
                    return null;
                if(__1510851633 != null)
                {
                    if(h != null)
                    {
                        // Both conditions must hold in the merged expression used by query
                        // providers.
                        h = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(h.Body, __1510851633.Body), new ParameterExpression[]{param});
                        combined = d => f(d) && __1488656347(d);
                    }
                    else
                    {
                        h = __1510851633;
                        f = __1488656347;
                    }
                }
                
                if(h != null)
                {
                    // An IQueryable sequence takes the expression h. Any other sequence takes the
                    // delegate, preferring combined when both filters exist.
                    if(e is IQueryable<ItemType>)
                        e = (e as IQueryable<ItemType>).AsQueryable().Where(h);
                    else 
                        e = e.Where(combined ?? f);
                }

                return e;
            }
        }

        public class SharedFileQuery<ItemType> : FileListView4.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsNotContentIndexed (__208263238).
            protected override string[] SortFields { get { return new[] { "IsNotContentIndexed" }; } }
            /// <summary>
            /// Names chooses the appended nodes and feeds _147161953.
            /// </summary>
            protected string[] Names = null;

            public SharedFileQuery(string[] names)
            {
                Names = names;
            }

            /// <summary>
            /// Returns a new query of the same type.
            /// </summary>
            public override IQueryCopy Clone()
            {
                // The Names array is shared rather than copied, and __1768156952 is carried
                // across.
                return new SharedFileQuery<ItemType>(Names){__1768156952 = __1768156952};
            }

            /// <summary>
            /// Same steps as the other BuildQuery methods, with __208263238 as the sort key.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> e;
                ok = true;

                if(QueryContext._566407612)
                {
                    if (Source is IQueryable<ItemType>)
                        e = (Source as IQueryable<ItemType>).AsQueryable().OrderBy(d => (d as FileEntry5).__208263238); // IQueryable
                    else 
                        e = Source.OrderBy(d => (d as FileEntry5).__208263238);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        e = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(d => (d as FileEntry5).__208263238); // IQueryable
                    else
                        e = Source.OrderByDescending(d => (d as FileEntry5).__208263238);
                }

                // The hook may rewrite e by ref. A failure returns null before any append.
                if(QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref e, out ok);
                    if(!ok)
                        return null;
                }

                if(Names != null && Names.Length > 0)
                {
                    var q = QueryContext._976691184.Where(d => Names.Contains(d.Name));
                    var l = QueryContext.__1125584296;
                    foreach(var node in q)
                    {
                        // A node counts only when neither it nor its _426120368 has _213761316
                        // set.
                        if(!node._213761316 && (node._426120368 == null || !node._426120368._213761316))
                        {
                            bool isNew = false;
                            foreach(var p in l)
                                if(p.Name == node.Name)
                                {
                                    isNew = true;
                                    break;
                                }
                            // A name already in __1125584296 is not appended a second time.
                            if(!isNew)
                            {
                                AppendResult v;
                                node._377027632.Append<ItemType>(ref e, QueryContext._566407612, out v, out ok);
                                if(!ok)
                                    return null;
                            }
                        }
                    }
                }

                Expression<Func<ItemType, bool>> h = null;
                Func<ItemType, bool> f = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression param;
                // Taking the parameter from __1510851633 lets its body and the new body be
                // combined in one lambda.
                if(__1510851633 != null)
                    param = __1510851633.Parameters[0];
                else
                {
                    if(_1860837233 == null)
                        _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                    param = _1860837233;
                }
                _147161953(entry, Names, param, out h, out f, out ok);
                if(!ok)
                    return null;
                if(__1510851633 != null)
                {
                    if(h != null)
                    {
                        // The merged expression requires both the _147161953 filter and the stored
                        // filter.
                        h = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(h.Body, __1510851633.Body), new ParameterExpression[]{param});
                        combined = d => f(d) && __1488656347(d);
                    }
                    else
                    {
                        h = __1510851633;
                        f = __1488656347;
                    }
                }
                
                if(h != null)
                {
                    // An IQueryable sequence gets the translatable expression. Other sequences get
                    // the equivalent delegate.
                    if(e is IQueryable<ItemType>)
                        e = (e as IQueryable<ItemType>).AsQueryable().Where(h);
                    else 
                        e = e.Where(combined ?? f);
                }

                return e;
            }
        }

        public partial class FlagFirstQuery<ItemType> : FileListView4.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// The names supplied at construction, stored as given, including null.
            /// </summary>
            protected string[] NameFilter = null;

            public FlagFirstQuery(string[] names)
            {
                NameFilter = names;
            }

            public override IQueryCopy Clone()
            {
                // The clone shares NameFilter by reference and copies __1768156952.
                return new FlagFirstQuery<ItemType>(NameFilter){__1768156952 = __1768156952};
            }
        }
    } 
}
