/*
 * Three nested query classes each sort a sequence of file entries by one property and then filter
 * it: DateOrderedQuery uses a nullable DateTime, NullableBoolSortQuery a nullable Boolean, and
 * BoolSortQuery a Boolean. Each Enumerate sorts Source ascending or descending according to
 * QueryContext._566407612. It builds an expression tree when Source is IQueryable so the provider
 * can translate the sort, and a delegate otherwise. Next, QueryContext._909329986 and each
 * selected FileNode not already in QueryContext.__1125584296 may extend the query through ref
 * calls, and then the predicate from BuildPredicate is joined with FilterExpression and applied
 * with Where. Whenever a stage reports failure, the method returns null with succeeded false, and
 * GroupSelector only keeps names and clones itself.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Windows;
using GarreLix.FileSystem.Data;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView9
    {
        public partial class DateOrderedQuery<ItemType> : FileListView9.FileQueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Returns the sorted and filtered query for entry, or null once any stage clears
            /// succeeded. The LINQ operators applied here are deferred, so the source is not read
            /// until the caller enumerates the result.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> query;
                AppendResult appendResult;
                // Starts true so that a run with no optional stage reports success; only the ref
                // calls and BuildPredicate below can set it to false.
                succeeded = true;
                // A true flag sorts ascending and a false flag descending; the same flag is handed
                // to every Append call further down as a nullable Boolean.
                if (QueryContext._566407612)
                {

                    // Tests for IQueryable<ItemType> so that a provider-backed source keeps its
                    // sort as an expression tree the provider can translate, while an in-memory
                    // source gets a compiled delegate.
                    if ((System.Object)Source as System.Linq.IQueryable<ItemType> != null)
                    {
                        // AsQueryable hands back the same object when it already implements
                        // IQueryable<ItemType>, so this is a typed view of Source.
                        System.Linq.IQueryable<ItemType> queryable = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>();
                        System.Linq.Expressions.ParameterExpression p;
                        // Builds d => (d as FileEntry7).__1124629653 as a tree, with the getter
                        // looked up by reflection on IFileEntry (instance, public or non-public,
                        // no parameters). Lambda<Func<ItemType, DateTime?>> requires the property
                        // body to be of type DateTime?, otherwise it throws when the tree is
                        // built.
                        query = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<System.DateTime>>(queryable, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(
                                System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1124629653", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)),
                                new System.Linq.Expressions.ParameterExpression[] { p }
                                ));
                    }
                    else
                    {
                        // In-memory counterpart of the tree above: each element is cast to
                        // FileEntry7 and read through IFileEntry, giving the same key.
                        query = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<System.DateTime>>(Source, (ItemType d) =>
                        {
                            return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).__1124629653;
                        });
                    }
                }
                else
                {
                    // Same two paths as the ascending branch, using OrderByDescending on the same
                    // key.
                    if ((System.Object)Source as System.Linq.IQueryable<ItemType> != null)
                    {
                        System.Linq.IQueryable<ItemType> queryable = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>();
                        System.Linq.Expressions.ParameterExpression p;
                        query = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(queryable, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(
                                System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1124629653", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)),
                                new System.Linq.Expressions.ParameterExpression[] { p }
                                ));
                    }
                    else
                    {
                        query = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(Source, (ItemType d) =>
                        {
                            return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).__1124629653;
                        });
                    }
                }
                // When QueryContext._909329986 is set, its _377027632 may replace the query
                // through ref; a false result stops here, before any names or filters are added.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref query, out succeeded);
                    if (!succeeded) return null;
                }
                // Runs only for a non-empty name list; a null or empty FileNames skips straight to
                // filtering.
                if (FileNames != null && FileNames.Length > 0)
                {
                    FileNode[] allNodes = QueryContext._976691184;
                    // Selects the nodes of QueryContext._976691184 whose Name appears in
                    // FileNames. Contains uses default string equality, so the match is exact and
                    // case-sensitive, and the selection runs lazily inside the foreach below.
                    System.Collections.Generic.IEnumerable<FileNode> selectedNodes = System.Linq.Enumerable.Where<FileNode>(allNodes, (FileNode d) =>
                    {
                        return System.Linq.Enumerable.Contains(FileNames, d.Name);
                    });
                    // Nodes already in this list are matched by name and not appended again.
                    FileNode[] sortNodes = QueryContext.__1125584296;
                    foreach (FileNode d in selectedNodes)
                    {
                        // Skips a node whose _213761316 is true, or whose _426120368 exists and
                        // has _213761316 true. The null test keeps a node without _426120368 from
                        // throwing.
                        if (d._213761316 || (d._426120368 != null && d._426120368._213761316)) continue;
                        System.Boolean found = false;
                        // Linear name search: with n selected nodes and m sort nodes this makes up
                        // to n times m comparisons, so 3 selected against 4 sort nodes is at most
                        // 12.
                        foreach (FileNode e in sortNodes)
                        {
                            if (e.Name == d.Name)
                            {
                                found = true; break;
                            }
                        }
                        if (!found)
                        {
                            // Example: FileNames {"a","b"}, _976691184 holding a, b and c, and
                            // __1125584296 holding a. Only b reaches this call, so b's _377027632
                            // appends to the query once, given the sort direction.
                            d._377027632.Append<ItemType>(ref query, new System.Boolean?(QueryContext._566407612), out appendResult, out succeeded);
                            // Stops at the first failing node, so later nodes are not appended and
                            // the partly built query is discarded.
                            if (!succeeded) return null;
                        }
                    }

                }

                // Three forms of the filter are kept: a tree for IQueryable, the delegate from
                // BuildPredicate, and a delegate that also calls FilterPredicate when both filters
                // exist.
                System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> predicateExpression = null;
                System.Func<ItemType, System.Boolean> combinedPredicate = null;
                System.Func<ItemType, System.Boolean> predicate = null;

                System.Linq.Expressions.ParameterExpression param;
                // Reusing the filter's own parameter lets its body and the built predicate share
                // one ParameterExpression inside the joined lambda, as long as BuildPredicate
                // builds on the param it is given.
                if (FilterExpression != null)
                {
                    param = FilterExpression.Parameters[0];
                }
                else
                {
                    // With no filter, the parameter field is created on first need and reused by
                    // later calls.
                    if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }

                // Gives BuildPredicate the entry, the names and the chosen parameter. Its tree may
                // come back null, and the branches below handle that case.
                BuildPredicate(entry, FileNames, param, out predicateExpression, out predicate, out succeeded);
                if (!succeeded) return null;

                // Four outcomes: no filter keeps BuildPredicate's result; only a filter uses
                // FilterExpression and FilterPredicate; both join with AndAlso; neither leaves the
                // query unfiltered.
                if (FilterExpression != null)
                {
                    if (predicateExpression != null)
                    {
                        // AndAlso evaluates the built predicate first and skips
                        // FilterExpression.Body when that predicate is false.
                        System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body);
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(body, new System.Linq.Expressions.ParameterExpression[] { param });

                        // Delegate mirror of the joined tree for in-memory queries, with the same
                        // short-circuit order; it captures predicate, which is not reassigned in
                        // this branch.
                        combinedPredicate = (ItemType d) =>
                            {
                                return predicate(d) && FilterPredicate(d);
                            };
                    }
                    else
                    {
                        predicateExpression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }

                // Picks Where by the query's current type rather than Source's, because the ref
                // calls above can replace the query.
                if (predicateExpression != null)
                {
                    // An IQueryable gets the tree. Otherwise the joined delegate is used when both
                    // filters exist, and the single delegate when only one does.
                    if (query is System.Linq.IQueryable<ItemType>)
                        query = System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)(query)).AsQueryable<ItemType>(), predicateExpression);
                    else
                        query = System.Linq.Enumerable.Where<ItemType>(query, combinedPredicate != null ? combinedPredicate : predicate);
                }


                // The result has had every optional stage applied in this order: sort, _909329986,
                // name appends, filter.
                return query;
            }
        }
        /// <summary>
        /// Sorts by the nullable Boolean __1539410377. In the in-memory path the default comparer
        /// places null before false and false before true when ascending, and reverses that when
        /// descending.
        /// </summary>
        public class NullableBoolSortQuery<ItemType> : FileListView9.FileQueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names whose nodes may extend the query in Enumerate; a null or empty array disables
            /// that step.
            /// </summary>
            protected string[] FileNames = null;

            /// <summary>
            /// Stores the array reference as given, so later changes to the caller's array are seen
            /// by Enumerate.
            /// </summary>
            public NullableBoolSortQuery(string[] names)
            {
                FileNames = names;
            }

            /// <summary>
            /// The copy shares the same FileNames array and takes this ParameterExpr; only these
            /// two are set here.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new NullableBoolSortQuery<ItemType>(FileNames) { ParameterExpr = ParameterExpr };

            }
            /// <summary>
            /// Same pipeline as DateOrderedQuery.Enumerate; only the key and its type differ.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> query;
                AppendResult appendResult;
                succeeded = true;
                // A true flag sorts ascending, and the same value is passed to each Append below.
                if (QueryContext._566407612)
                {

                    if ((System.Object)Source as System.Linq.IQueryable<ItemType> != null)
                    {
                        System.Linq.IQueryable<ItemType> queryable = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>();
                        System.Linq.Expressions.ParameterExpression p;
                        // The tree's key type is Boolean?, so the looked-up getter __1539410377
                        // must return a nullable Boolean for Lambda to accept the body.
                        query = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<System.Boolean>>(queryable, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(
                                System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1539410377", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)),
                                new System.Linq.Expressions.ParameterExpression[] { p }
                                ));
                    }
                    else
                    {
                        // Delegate path for sources that are not IQueryable, reading the same
                        // property through FileEntry7.
                        query = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<System.Boolean>>(Source, (ItemType d) =>
                        {
                            return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).__1539410377;
                        });
                    }
                }
                else
                {
                    if ((System.Object)Source as System.Linq.IQueryable<ItemType> != null)
                    {
                        System.Linq.IQueryable<ItemType> queryable = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>();
                        System.Linq.Expressions.ParameterExpression p;
                        query = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<System.Boolean>>(queryable, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(
                                System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1539410377", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)),
                                new System.Linq.Expressions.ParameterExpression[] { p }
                                ));
                    }
                    else
                    {
                        query = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<System.Boolean>>(Source, (ItemType d) =>
                        {
                            return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).__1539410377;
                        });
                    }
                }
                // Lets _909329986's _377027632 replace the query through ref; failure returns null
                // at once.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref query, out succeeded);
                    if (!succeeded) return null;
                }
                // A null or empty name list skips the append stage.
                if (FileNames != null && FileNames.Length > 0)
                {
                    FileNode[] allNodes = QueryContext._976691184;
                    System.Collections.Generic.IEnumerable<FileNode> selectedNodes = System.Linq.Enumerable.Where<FileNode>(allNodes, (FileNode d) =>
                    {
                        return System.Linq.Enumerable.Contains(FileNames, d.Name);
                    });
                    FileNode[] sortNodes = QueryContext.__1125584296;
                    foreach (FileNode d in selectedNodes)
                    {
                        // Nodes flagged by _213761316, on themselves or on a non-null _426120368,
                        // are left out of appending.
                        if (d._213761316 || (d._426120368 != null && d._426120368._213761316)) continue;
                        System.Boolean found = false;
                        foreach (FileNode e in sortNodes)
                        {
                            if (e.Name == d.Name)
                            {
                                found = true; break;
                            }
                        }
                        if (!found)
                        {
                            // Appends only nodes whose name is absent from __1125584296, so a name
                            // is appended at most once per selected node.
                            d._377027632.Append<ItemType>(ref query, new System.Boolean?(QueryContext._566407612), out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }

                }

                System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> predicateExpression = null;
                System.Func<ItemType, System.Boolean> combinedPredicate = null;
                System.Func<ItemType, System.Boolean> predicate = null;

                System.Linq.Expressions.ParameterExpression param;
                // The parameter comes from FilterExpression when one exists so that the joined
                // tree has a single parameter.
                if (FilterExpression != null)
                {
                    param = FilterExpression.Parameters[0];
                }
                else
                {
                    if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }

                // A false succeeded from BuildPredicate ends the call before any Where is applied.
                BuildPredicate(entry, FileNames, param, out predicateExpression, out predicate, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null)
                {
                    if (predicateExpression != null)
                    {
                        System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body);
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(body, new System.Linq.Expressions.ParameterExpression[] { param });

                        combinedPredicate = (ItemType d) =>
                            {
                                return predicate(d) && FilterPredicate(d);
                            };
                    }
                    else
                    {
                        predicateExpression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }

                // Where is chosen by the query's current type, because the ref calls may have
                // swapped it.
                if (predicateExpression != null)
                {
                    if (query is System.Linq.IQueryable<ItemType>)
                        query = System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)(query)).AsQueryable<ItemType>(), predicateExpression);
                    else
                        query = System.Linq.Enumerable.Where<ItemType>(query, combinedPredicate != null ? combinedPredicate : predicate);
                }


                // Null only on failure; otherwise the deferred, sorted and filtered query.
                return query;
            }
        }
        /// <summary>
        /// Sorts by the non-nullable Boolean _1278711427; ascending puts false before true, and
        /// descending puts true first.
        /// </summary>
        public class BoolSortQuery<ItemType> : FileListView9.FileQueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Same role as in NullableBoolSortQuery: names whose nodes may be appended in
            /// Enumerate.
            /// </summary>
            protected string[] FileNames = null;

            /// <summary>
            /// Keeps the caller's array reference without copying.
            /// </summary>
            public BoolSortQuery(string[] names)
            {
                FileNames = names;
            }

            public override IQueryCopy Clone()
            {
                // The clone shares the FileNames array with this instance and carries
                // ParameterExpr over.
                return new BoolSortQuery<ItemType>(FileNames) { ParameterExpr = ParameterExpr };

            }
            /// <summary>
            /// Same stages as the other two Enumerate methods, keyed on a plain Boolean.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> query;
                AppendResult appendResult;
                succeeded = true;
                // The flag chooses OrderBy when true and OrderByDescending when false, and it is
                // also forwarded to Append.
                if (QueryContext._566407612)
                {

                    if ((System.Object)Source as System.Linq.IQueryable<ItemType> != null)
                    {
                        System.Linq.IQueryable<ItemType> queryable = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>();
                        System.Linq.Expressions.ParameterExpression p;
                        // Because the key type is Boolean, the reflected getter _1278711427 must
                        // return a non-nullable Boolean, or Lambda throws when the tree is built.
                        query = System.Linq.Queryable.OrderBy<ItemType, System.Boolean>(queryable, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(
                                System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1278711427", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)),
                                new System.Linq.Expressions.ParameterExpression[] { p }
                                ));
                    }
                    else
                    {
                        // Delegate path reading the same Boolean through a FileEntry7 cast.
                        query = System.Linq.Enumerable.OrderBy<ItemType, System.Boolean>(Source, (ItemType d) =>
                        {
                            return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))._1278711427;
                        });
                    }
                }
                else
                {
                    if ((System.Object)Source as System.Linq.IQueryable<ItemType> != null)
                    {
                        System.Linq.IQueryable<ItemType> queryable = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>();
                        System.Linq.Expressions.ParameterExpression p;
                        query = System.Linq.Queryable.OrderByDescending<ItemType, System.Boolean>(queryable, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(
                                System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1278711427", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, new Type[] { }, null)),
                                new System.Linq.Expressions.ParameterExpression[] { p }
                                ));
                    }
                    else
                    {
                        query = System.Linq.Enumerable.OrderByDescending<ItemType, System.Boolean>(Source, (ItemType d) =>
                        {
                            return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((d) as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))._1278711427;
                        });
                    }
                }
                // An optional rewrite by _909329986's _377027632; a false result returns null.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref query, out succeeded);
                    if (!succeeded) return null;
                }
                // Skipped when FileNames is null or empty.
                if (FileNames != null && FileNames.Length > 0)
                {
                    FileNode[] allNodes = QueryContext._976691184;
                    System.Collections.Generic.IEnumerable<FileNode> selectedNodes = System.Linq.Enumerable.Where<FileNode>(allNodes, (FileNode d) =>
                    {
                        return System.Linq.Enumerable.Contains(FileNames, d.Name);
                    });
                    FileNode[] sortNodes = QueryContext.__1125584296;
                    foreach (FileNode d in selectedNodes)
                    {
                        // Excludes nodes flagged by _213761316 directly or through a non-null
                        // _426120368.
                        if (d._213761316 || (d._426120368 != null && d._426120368._213761316)) continue;
                        System.Boolean found = false;
                        foreach (FileNode e in sortNodes)
                        {
                            if (e.Name == d.Name)
                            {
                                found = true; break;
                            }
                        }
                        if (!found)
                        {
                            // Called only for selected nodes missing from __1125584296; the first
                            // failure ends the method.
                            d._377027632.Append<ItemType>(ref query, new System.Boolean?(QueryContext._566407612), out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }

                }

                System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> predicateExpression = null;
                System.Func<ItemType, System.Boolean> combinedPredicate = null;
                System.Func<ItemType, System.Boolean> predicate = null;

                System.Linq.Expressions.ParameterExpression param;
                if (FilterExpression != null)
                {
                    param = FilterExpression.Parameters[0];
                }
                else
                {
                    // Lazily creates and then reuses the shared parameter when no filter supplies
                    // one.
                    if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    param = parameter;
                }

                // Builds the entry predicate on param so that it can be joined with the filter
                // body.
                BuildPredicate(entry, FileNames, param, out predicateExpression, out predicate, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null)
                {
                    if (predicateExpression != null)
                    {
                        // Joins both bodies under the shared param; the built predicate runs first
                        // and short-circuits.
                        System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body);
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(body, new System.Linq.Expressions.ParameterExpression[] { param });

                        combinedPredicate = (ItemType d) =>
                            {
                                return predicate(d) && FilterPredicate(d);
                            };
                    }
                    else
                    {
                        predicateExpression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }

                if (predicateExpression != null)
                {
                    // Only an IQueryable query receives the tree; any other sequence gets a
                    // delegate.
                    if (query is System.Linq.IQueryable<ItemType>)
                        query = System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)(query)).AsQueryable<ItemType>(), predicateExpression);
                    else
                        query = System.Linq.Enumerable.Where<ItemType>(query, combinedPredicate != null ? combinedPredicate : predicate);
                }


                // Returns the deferred query; nothing has been enumerated yet.
                return query;
            }
        }

        public partial class GroupSelector<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names stored for use by other parts of the class; only the constructor and Clone
            /// here touch them.
            /// </summary>
            protected string[] FileNames = null;

            /// <summary>
            /// Keeps the array reference as given.
            /// </summary>
            public GroupSelector(string[] names)
            {
                FileNames = names;
            }

            /// <summary>
            /// Builds a new selector that shares the same FileNames array and ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new GroupSelector<ItemType>(FileNames) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
