/*
 * Three query classes turn a Source sequence of file entries into a sorted and filtered result.
 * Each BuildQuery sorts Source by one key, a bool?, a string or a DateTime?, read through
 * FileRecord23; QueryContext._566407612 picks ascending or descending. Then
 * QueryContext._909329986 may rewrite the sequence, FileNodes named in NameFilter may append more
 * rows, and the filter from _147161953 is ANDed with any stored __1510851633 expression. Each step
 * reports through ok, and a false ok makes BuildQuery return null. Clone builds a new query with
 * the same NameFilter and __1768156952.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    public partial class FileListControl2 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class BoolSortedQueryBase<ItemType> : FileListControl2.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Builds the result in a fixed order: sort, then the QueryContext._909329986 step,
            /// then NameFilter appends, then filtering. Each step takes the sequence left by the
            /// one before. The filter goes last, so it also applies to rows the earlier steps
            /// added.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> items;
                // ok starts true, so a call where no step can fail still reports success.
                ok = true;
                // A true QueryContext._566407612 gives ascending order; a false one gives
                // descending. The same flag is passed to Append below.
                if (QueryContext._566407612)
                {
                    // For an IQueryable source the sort key is built as an expression tree, so the
                    // provider gets a tree it can translate rather than a compiled delegate.
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> pSource = Source.AsQueryable();
                        ParameterExpression p = Expression.Parameter(typeof(ItemType), "d");
                        // The getter is looked up on IFileEntry with public and non-public
                        // instance flags and an empty parameter list. The property is read from
                        // the parameter cast to FileRecord23 with TypeAs, which is the tree form
                        // of the "as" operator.
                        MemberExpression pPROPERTY = Expression.Property(Expression.TypeAs(p, typeof(FileRecord23)),
                            typeof(IFileEntry).GetMethod("get___945901087", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        // The lambda is typed Func<ItemType, bool?>, which has to match the
                        // getter's return type for Expression.Lambda to accept the body.
                        items = pSource.OrderBy(Expression.Lambda<Func<ItemType, bool?>>(pPROPERTY, p));
                    }
                    else
                        items = Source.OrderBy(d => ((IFileEntry)((object)d as FileRecord23)).__945901087);
                }
                else
                {
                    // Same key as the ascending branch, sorted the other way.
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> pSource = Source.AsQueryable();
                        ParameterExpression p = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression pPROPERTY = Expression.Property(Expression.TypeAs(p, typeof(FileRecord23)),
                            typeof(IFileEntry).GetMethod("get___945901087", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        items = pSource.OrderByDescending(Expression.Lambda<Func<ItemType, bool?>>(pPROPERTY, p));
                    }
                    else
                        items = Source.OrderByDescending(d => ((IFileEntry)((object)d as FileRecord23)).__945901087);
                }

                // Runs only when QueryContext._909329986 is set. Its _377027632 gets items by ref
                // and may swap in a new sequence, which every later step then uses.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out ok);
                    // A failure here stops the build before any rows are appended or filtered, and
                    // the caller gets null.
                    if (!ok)
                        return null;
                }

                if (NameFilter != null && NameFilter.Length > 0)
                {
                    // Enumerable.Contains on the string array uses ordinal, case-sensitive
                    // equality. The Where is lazy and runs during the foreach below. Example:
                    // NameFilter {"a","b"} against nodes named a, b and c yields a and b.
                    IEnumerable<FileNode> nodes = QueryContext._976691184.Where(d => NameFilter.Contains(d.Name));
                    FileNode[] existing = QueryContext.__1125584296;
                    foreach (FileNode node in nodes)
                    {
                        // Skips a node when its own _213761316 is true, or when it has a
                        // _426120368 whose _213761316 is true. The && binds tighter than ||, so
                        // the null check guards only the second test.
                        if (node._213761316 || node._426120368 != null && node._426120368._213761316)
                            continue;

                        bool propertyExists = false;
                        // Linear scan comparing Name with ordinal ==, so the cost grows with
                        // matched nodes times existing entries. Example: if existing holds a node
                        // named b, then from the a and b above only a reaches Append.
                        foreach (FileNode other in existing)
                        {
                            if (other.Name == node.Name)
                            {
                                propertyExists = true;
                                break;
                            }
                        }

                        if (!propertyExists)
                        {
                            AppendResult appendResult;
                            // Append gets items by ref and may replace it. The sort direction flag
                            // is wrapped as bool?. A failure returns null right away, so nodes
                            // later in the loop are not processed.
                            node._377027632.Append<ItemType>(ref items, new bool?(QueryContext._566407612), out appendResult, out ok);
                            if (!ok)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                // The filter lambda and the stored __1510851633 lambda must share one
                // ParameterExpression. Otherwise the ANDed body would refer to a parameter the new
                // lambda does not declare.
                ParameterExpression parameter;
                if (__1510851633 != null)
                    parameter = __1510851633.Parameters[0];
                else
                {
                    // Created lazily and kept in _1860837233, so later builds on this instance
                    // reuse the same parameter object.
                    if (_1860837233 == null)
                        _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                    parameter = _1860837233;
                }

                // _147161953 gets the entry, NameFilter and the shared parameter, and gives back
                // an expression filter with its delegate twin. Either may be null when there is
                // nothing to filter.
                _147161953(entry, NameFilter, parameter, out filter, out predicate, out ok);
                if (!ok)
                    return null;

                if (__1510851633 != null)
                {
                    if (filter != null)
                    {
                        // Joins both bodies with short-circuit AND under the shared parameter. The
                        // delegate version, combined, chains the two predicates in the same order,
                        // so the two paths agree.
                        BinaryExpression body = Expression.AndAlso(filter.Body, __1510851633.Body);
                        filter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combined = d => predicate(d) && __1488656347(d);
                    }
                    else
                    {
                        // With no filter from _147161953, the stored expression and its delegate
                        // __1488656347 are used alone.
                        filter = __1510851633;
                        predicate = __1488656347;
                    }
                }

                // When no filter exists, items is returned unfiltered.
                if (filter != null)
                {
                    // The test looks at the current items, because the earlier ref steps may have
                    // replaced it. IQueryable sequences get the expression; others get combined
                    // when both filters were joined, and predicate otherwise.
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(filter);
                    else
                        items = items.Where(combined ?? predicate);
                }

                // A null return only ever means a failed step. A successful build returns a
                // sequence, possibly empty.
                return items;
            }
        }

        /// <summary>
        /// Same pipeline as BoolSortedQueryBase.BuildQuery, with the string-valued _1826570197 as
        /// the sort key.
        /// </summary>
        public class NameSortedQuery<ItemType> : FileListControl2.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Null or an empty array turns off the node-append step. It is still passed to
            /// _147161953.
            /// </summary>
            protected string[] NameFilter = null;

            public NameSortedQuery(string[] nameFilter)
            {
                NameFilter = nameFilter;
            }

            public override IQueryClone Clone()
            {
                // The clone holds the same NameFilter array, not a copy, so changes to the array's
                // elements show in both queries. __1768156952 is copied across.
                return new FileListControl2.NameSortedQuery<ItemType>(NameFilter)
                {
                    __1768156952 = __1768156952
                };
            }

            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> items;
                ok = true;
                // Same direction rule: true means ascending.
                if (QueryContext._566407612)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> pSource = Source.AsQueryable();
                        ParameterExpression p = Expression.Parameter(typeof(ItemType), "d");
                        // The reflected getter get__1826570197 returns a string, so the lambda is
                        // typed Func<ItemType, string>.
                        MemberExpression pPROPERTY = Expression.Property(Expression.TypeAs(p, typeof(FileRecord23)),
                            typeof(IFileEntry).GetMethod("get__1826570197", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        items = pSource.OrderBy(Expression.Lambda<Func<ItemType, string>>(pPROPERTY, p));
                    }
                    else
                        items = Source.OrderBy(d => ((IFileEntry)((object)d as FileRecord23))._1826570197);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> pSource = Source.AsQueryable();
                        ParameterExpression p = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression pPROPERTY = Expression.Property(Expression.TypeAs(p, typeof(FileRecord23)),
                            typeof(IFileEntry).GetMethod("get__1826570197", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        items = pSource.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(pPROPERTY, p));
                    }
                    else
                        items = Source.OrderByDescending(d => ((IFileEntry)((object)d as FileRecord23))._1826570197);
                }

                if (QueryContext._909329986 != null)
                {
                    // Same optional rewrite of items through QueryContext._909329986 as above. A
                    // failure returns null.
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out ok);
                    if (!ok)
                        return null;
                }

                if (NameFilter != null && NameFilter.Length > 0)
                {
                    IEnumerable<FileNode> nodes = QueryContext._976691184.Where(d => NameFilter.Contains(d.Name));
                    FileNode[] existing = QueryContext.__1125584296;
                    foreach (FileNode node in nodes)
                    {
                        // Same skip rule on _213761316 of the node or its _426120368.
                        if (node._213761316 || node._426120368 != null && node._426120368._213761316)
                            continue;

                        bool propertyExists = false;
                        foreach (FileNode other in existing)
                        {
                            if (other.Name == node.Name)
                            {
                                propertyExists = true;
                                break;
                            }
                        }

                        if (!propertyExists)
                        {
                            AppendResult appendResult;
                            // Nodes whose names are not yet in QueryContext.__1125584296 are
                            // appended in the current sort direction.
                            node._377027632.Append<ItemType>(ref items, new bool?(QueryContext._566407612), out appendResult, out ok);
                            if (!ok)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                // The parameter is shared with __1510851633 for the reason given in
                // BoolSortedQueryBase.
                if (__1510851633 != null)
                    parameter = __1510851633.Parameters[0];
                else
                {
                    if (_1860837233 == null)
                        _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                    parameter = _1860837233;
                }

                _147161953(entry, NameFilter, parameter, out filter, out predicate, out ok);
                if (!ok)
                    return null;

                if (__1510851633 != null)
                {
                    if (filter != null)
                    {
                        BinaryExpression body = Expression.AndAlso(filter.Body, __1510851633.Body);
                        filter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        // Joins the two delegates in the same order as the AndAlso body above.
                        combined = d => predicate(d) && __1488656347(d);
                    }
                    else
                    {
                        filter = __1510851633;
                        predicate = __1488656347;
                    }
                }

                if (filter != null)
                {
                    // The choice between expression and delegate uses the sequence left after the
                    // append step.
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(filter);
                    else
                        items = items.Where(combined ?? predicate);
                }

                return items;
            }
        }

        /// <summary>
        /// Same pipeline, with the DateTime? value __1124629653 as the sort key.
        /// </summary>
        public class DateSortedQuery<ItemType> : FileListControl2.QueryBase<ItemType> where ItemType : IFileEntry
        {
            protected string[] NameFilter = null;

            public DateSortedQuery(string[] nameFilter)
            {
                NameFilter = nameFilter;
            }

            public override IQueryClone Clone()
            {
                // As with NameSortedQuery, the clone shares the NameFilter array and copies
                // __1768156952.
                return new FileListControl2.DateSortedQuery<ItemType>(NameFilter)
                {
                    __1768156952 = __1768156952
                };
            }

            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> items;
                ok = true;
                if (QueryContext._566407612)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> pSource = Source.AsQueryable();
                        ParameterExpression p = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression pPROPERTY = Expression.Property(Expression.TypeAs(p, typeof(FileRecord23)),
                            typeof(IFileEntry).GetMethod("get___1124629653", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        // The key type is DateTime?, matching the return type of the
                        // get___1124629653 getter.
                        items = pSource.OrderBy(Expression.Lambda<Func<ItemType, DateTime?>>(pPROPERTY, p));
                    }
                    else
                        items = Source.OrderBy(d => ((IFileEntry)((object)d as FileRecord23)).__1124629653);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> pSource = Source.AsQueryable();
                        ParameterExpression p = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression pPROPERTY = Expression.Property(Expression.TypeAs(p, typeof(FileRecord23)),
                            typeof(IFileEntry).GetMethod("get___1124629653", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        // Descending branch, used when QueryContext._566407612 is false.
                        items = pSource.OrderByDescending(Expression.Lambda<Func<ItemType, DateTime?>>(pPROPERTY, p));
                    }
                    else
                        items = Source.OrderByDescending(d => ((IFileEntry)((object)d as FileRecord23)).__1124629653);
                }

                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out ok);
                    if (!ok)
                        return null;
                }

                if (NameFilter != null && NameFilter.Length > 0)
                {
                    // Node names are matched against NameFilter with ordinal equality, and
                    // existing names are checked with == below.
                    IEnumerable<FileNode> nodes = QueryContext._976691184.Where(d => NameFilter.Contains(d.Name));
                    FileNode[] existing = QueryContext.__1125584296;
                    foreach (FileNode node in nodes)
                    {
                        if (node._213761316 || node._426120368 != null && node._426120368._213761316)
                            continue;

                        bool propertyExists = false;
                        foreach (FileNode other in existing)
                        {
                            if (other.Name == node.Name)
                            {
                                propertyExists = true;
                                break;
                            }
                        }

                        if (!propertyExists)
                        {
                            AppendResult appendResult;
                            // Any failed Append ends the build with null.
                            node._377027632.Append<ItemType>(ref items, new bool?(QueryContext._566407612), out appendResult, out ok);
                            if (!ok)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (__1510851633 != null)
                    parameter = __1510851633.Parameters[0];
                else
                {
                    if (_1860837233 == null)
                        _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                    parameter = _1860837233;
                }

                // A false ok from _147161953 returns null before any filter is applied.
                _147161953(entry, NameFilter, parameter, out filter, out predicate, out ok);
                if (!ok)
                    return null;

                if (__1510851633 != null)
                {
                    if (filter != null)
                    {
                        BinaryExpression body = Expression.AndAlso(filter.Body, __1510851633.Body);
                        filter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        // Used only when both filters are present. Otherwise the items.Where below
                        // falls back to predicate.
                        combined = d => predicate(d) && __1488656347(d);
                    }
                    else
                    {
                        filter = __1510851633;
                        predicate = __1488656347;
                    }
                }

                if (filter != null)
                {
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(filter);
                    else
                        items = items.Where(combined ?? predicate);
                }

                return items;
            }
        }

        public partial class NullableFlagSorter<ItemType> : FileListControl2.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Null or empty turns off the node-append step in the same way as the other queries.
            /// </summary>
            protected string[] NameFilter = null;

            public NullableFlagSorter(string[] nameFilter)
            {
                NameFilter = nameFilter;
            }

            public override IQueryClone Clone()
            {
                // Returns a NullableFlagSorter with the same NameFilter array and a copied
                // __1768156952.
                return new FileListControl2.NullableFlagSorter<ItemType>(NameFilter)
                {
                    __1768156952 = __1768156952
                };
            }
        }
    }
}
