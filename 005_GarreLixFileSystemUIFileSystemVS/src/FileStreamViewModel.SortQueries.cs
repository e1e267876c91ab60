/*
 * Builds sort queries over certificate entries: each QueryItems orders Source by one member, lets
 * QueryContext adjust the sequence, appends items for the nodes named in the query, and then
 * narrows the result with a predicate. IntSortQuery, TimeSpanSortQuery and NameSortQuery run the
 * same steps and differ only in the key they order by. The direction comes from
 * QueryContext._566407612, which also goes to each Append call. A failing step sets success to
 * false and returns null. Queryable sources get expression trees so their provider can translate
 * them, and other sources get compiled delegates.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileStreamViewModel
    {
        public partial class CombinedFilterQuery<ItemType> :
            FileStreamViewModel.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateEntry
        {
        }
        public partial class BasicFileQuery<ItemType> :
            FileStreamViewModel.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateEntry
        {
            /// <summary>
            /// Names given to the constructor; the reference is stored as is, so the caller and
            /// this query share one array.
            /// </summary>
            protected string[] requestedNames = null;
            
            public BasicFileQuery(string[] names)
            {
                requestedNames = names;
            }

            /// <summary>
            /// The copy gets the same names array and the same ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                var copy = new FileStreamViewModel.BasicFileQuery<ItemType>(requestedNames);
                copy.ParameterExpr = ParameterExpr;
                return copy;
            }
        }
        /// <summary>
        /// Sorts by the nullable int member __1467036747, then appends items for the named nodes
        /// and filters.
        /// </summary>
        public class IntSortQuery<ItemType> :
            FileStreamViewModel.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateEntry
        {
            /// <summary>
            /// Node names whose items are appended; null or empty skips the append step, but the
            /// value still goes to BuildPredicate.
            /// </summary>
            protected string[] selectedNames = null;
            
            public IntSortQuery(string[] names)
            {
                selectedNames = names;
            }

            /// <summary>
            /// The clone shares the names array with this query, because the constructor keeps the
            /// reference it is given.
            /// </summary>
            public override IQueryCopy Clone()
            {
                var copy = new FileStreamViewModel.IntSortQuery<ItemType>(selectedNames);
                copy.ParameterExpr = ParameterExpr;
                return copy;
            }

            /// <summary>
            /// Returns null with success false as soon as any step fails, so callers must check
            /// success before using the result. The standard LINQ operators used here are deferred,
            /// so they only shape the sequence and do not read it.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> QueryItems(GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateRecord record, out bool success)
            {
                System.Collections.Generic.IEnumerable<ItemType> items;
                // Starts as true; only a failing step below sets it to false.
                success = true;
                // True sorts ascending and false sorts descending. In LINQ to Objects, null keys
                // sort lowest: keys 3, null, 1 give null, 1, 3 ascending and 3, 1, null
                // descending.
                if (QueryContext._566407612)
                {
                    // Passing an expression tree keeps the query on the source's provider; the
                    // delegate overload would pull the data into memory.
                    if (Source is System.Linq.IQueryable<ItemType> ascendingQuery)
                    {
                        items = ascendingQuery.OrderBy((System.Linq.Expressions.Expression<System.Func<ItemType, int?>>)(d => (d.__1467036747)));
                    }
                    else
                    {
                        items = Source.OrderBy((System.Func<ItemType, int?>)(d => (d.__1467036747)));
                    }
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType> descendingQuery)
                    {
                        items = descendingQuery.OrderByDescending((System.Linq.Expressions.Expression<System.Func<ItemType, int?>>)(d => (d.__1467036747)));
                    }
                    else
                    {
                        items = Source.OrderByDescending((System.Func<ItemType, int?>)(d => (d.__1467036747)));
                    }
                }
                // When set, this object can change the ordered sequence in place through the ref
                // parameter, before any append or filter.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out success);
                    if (!success)
                    {
                        return null;
                    }
                }
                // Only nodes from QueryContext._976691184 whose Name is in selectedNames are
                // looked at; names that match no node are ignored.
                if (this.selectedNames != null && this.selectedNames.Length > 0)
                {
                    System.Collections.Generic.IEnumerable<FileNode> GroupingProperty = QueryContext._976691184.Where((d) => (this.selectedNames.Contains(d.Name)));
                    FileNode[] ParentProperty = QueryContext.__1125584296;
                    foreach (var Property in GroupingProperty)
                    {
                        // Skips a node when its own _213761316 is true, or when it has a
                        // _426120368 whose _213761316 is true.
                        if ((Property._213761316) || ((Property._426120368 != null) && (Property._426120368._213761316)))
                        {
                            continue;
                        }
                        // Matching is by Name, not by reference. For example, with names {"a","b"}
                        // and a node named "b" in __1125584296, only node "a" reaches Append.
                        var IsChild = false;
                        foreach (var Parent in ParentProperty)
                        {
                            if (Parent.Name == Property.Name)
                            {
                                IsChild = true;
                                break;
                            }
                        }
                        if (!IsChild)
                        {
                            // Gets the sorted sequence and the same direction flag used for the
                            // sort; appendResult is not read here. One failing node stops the
                            // whole query.
                            Property._377027632.Append<ItemType>(ref items, new Nullable<bool>(QueryContext._566407612), out AppendResult appendResult, out success);
                            if (!success)
                            {
                                return null;
                            }
                        }
                    }
                }
                // predicateExpression serves queryable sources; localPredicate or
                // combinedPredicate serves in-memory ones.
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpression = null;
                System.Func<ItemType, bool> localPredicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                {
                    System.Linq.Expressions.ParameterExpression arguments;
                    // Reusing FilterExpression's own parameter lets its body join the built
                    // predicate in one lambda; bodies built on different parameter objects would
                    // not bind in the new lambda.
                    if (FilterExpression != null)
                    {
                        arguments = FilterExpression.Parameters[0];
                    }
                    else
                    {
                        // Created once and cached in the field, so later calls pass the same
                        // parameter object to BuildPredicate.
                        arguments = parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                    }
                    // Builds from the record and the selected names; it may give no predicate, in
                    // which case only FilterExpression (if any) filters.
                    BuildPredicate(record, selectedNames, arguments, out predicateExpression, out localPredicate, out success);
                    if (!success)
                    {
                        return null;
                    }
                    // With both predicates present, an item must pass both; with only
                    // FilterExpression, it alone is used.
                    if (FilterExpression != null)
                    {
                        if (predicateExpression != null)
                        {
                            var combinedBody = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body);
                            predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combinedBody, arguments);
                            // The in-memory version of the same AND, kept apart so localPredicate
                            // still holds the built predicate alone.
                            combinedPredicate = (System.Func<ItemType, bool>)(d => localPredicate(d) && FilterPredicate(d));
                        }
                        else
                        {
                            // No built predicate, so FilterExpression and FilterPredicate stand
                            // alone.
                            predicateExpression = FilterExpression;
                            localPredicate = FilterPredicate;
                        }
                    }
                    if (predicateExpression != null)
                    {
                        // Queryable sources get the expression so filtering stays with the
                        // provider.
                        if (items is System.Linq.IQueryable<ItemType> filteredQuery)
                        {
                            items = System.Linq.Queryable.Where(filteredQuery, predicateExpression);
                        }
                        else
                        {
                            // combinedPredicate is set only when both predicates exist; otherwise
                            // localPredicate holds the one that applies.
                            items = items.Where(combinedPredicate ?? localPredicate);
                        }
                    }
                    // If no predicate exists at all, the sorted sequence and its appended items
                    // come back unfiltered.
                    return items;
                }
            }
        }
        /// <summary>
        /// Same steps as IntSortQuery, but orders by the nullable TimeSpan member _1675596880.
        /// </summary>
        public class TimeSpanSortQuery<ItemType> :
            FileStreamViewModel.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateEntry
        {
            /// <summary>
            /// A null or empty array skips the append step; the value is still passed on to
            /// BuildPredicate.
            /// </summary>
            protected string[] selectedNames = null;
            
            public TimeSpanSortQuery(string[] names)
            {
                selectedNames = names;
            }

            /// <summary>
            /// Copies the names reference and ParameterExpr into a new query of the same type.
            /// </summary>
            public override IQueryCopy Clone()
            {
                var copy = new FileStreamViewModel.TimeSpanSortQuery<ItemType>(selectedNames);
                copy.ParameterExpr = ParameterExpr;
                return copy;
            }

            /// <summary>
            /// Returns null with success false on the first failing step. Otherwise it gives the
            /// ordered, appended and possibly filtered sequence.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> QueryItems(GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateRecord record, out bool success)
            {
                System.Collections.Generic.IEnumerable<ItemType> items;
                success = true;
                if (QueryContext._566407612)
                {
                    if (Source is System.Linq.IQueryable<ItemType> ascendingQuery)
                    {
                        // In LINQ to Objects, null durations sort first when ascending: 00:05,
                        // null, 00:01 gives null, 00:01, 00:05.
                        items = ascendingQuery.OrderBy((System.Linq.Expressions.Expression<System.Func<ItemType, System.TimeSpan?>>)(d => (d._1675596880)));
                    }
                    else
                    {
                        items = Source.OrderBy((System.Func<ItemType, System.TimeSpan?>)(d => (d._1675596880)));
                    }
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType> descendingQuery)
                    {
                        items = descendingQuery.OrderByDescending((System.Linq.Expressions.Expression<System.Func<ItemType, System.TimeSpan?>>)(d => (d._1675596880)));
                    }
                    else
                    {
                        items = Source.OrderByDescending((System.Func<ItemType, System.TimeSpan?>)(d => (d._1675596880)));
                    }
                }
                // Runs after the sort and before the appends, so it sees the ordered sequence.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out success);
                    if (!success)
                    {
                        return null;
                    }
                }
                // Nodes are picked by name from QueryContext._976691184; each survivor is checked
                // against __1125584296 by Name.
                if (this.selectedNames != null && this.selectedNames.Length > 0)
                {
                    System.Collections.Generic.IEnumerable<FileNode> GroupingProperty = QueryContext._976691184.Where((d) => (this.selectedNames.Contains(d.Name)));
                    FileNode[] ParentProperty = QueryContext.__1125584296;
                    foreach (var Property in GroupingProperty)
                    {
                        if ((Property._213761316) || ((Property._426120368 != null) && (Property._426120368._213761316)))
                        {
                            continue;
                        }
                        var IsChild = false;
                        foreach (var Parent in ParentProperty)
                        {
                            if (Parent.Name == Property.Name)
                            {
                                IsChild = true;
                                break;
                            }
                        }
                        if (!IsChild)
                        {
                            // The direction flag is passed along, so the appended part follows the
                            // same true or false setting as the sort.
                            Property._377027632.Append<ItemType>(ref items, new Nullable<bool>(QueryContext._566407612), out AppendResult appendResult, out success);
                            if (!success)
                            {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpression = null;
                System.Func<ItemType, bool> localPredicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                {
                    System.Linq.Expressions.ParameterExpression arguments;
                    if (FilterExpression != null)
                    {
                        arguments = FilterExpression.Parameters[0];
                    }
                    else
                    {
                        arguments = parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                    }
                    // The parameter passed here is the one FilterExpression's body uses, when that
                    // expression exists.
                    BuildPredicate(record, selectedNames, arguments, out predicateExpression, out localPredicate, out success);
                    if (!success)
                    {
                        return null;
                    }
                    if (FilterExpression != null)
                    {
                        if (predicateExpression != null)
                        {
                            var combinedBody = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body);
                            predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combinedBody, arguments);
                            // Evaluates the built predicate first; FilterPredicate runs only for
                            // items that pass it.
                            combinedPredicate = (System.Func<ItemType, bool>)(d => localPredicate(d) && FilterPredicate(d));
                        }
                        else
                        {
                            predicateExpression = FilterExpression;
                            localPredicate = FilterPredicate;
                        }
                    }
                    if (predicateExpression != null)
                    {
                        if (items is System.Linq.IQueryable<ItemType> filteredQuery)
                        {
                            items = System.Linq.Queryable.Where(filteredQuery, predicateExpression);
                        }
                        else
                        {
                            // Used only when the sequence is not queryable, for example when
                            // Source was an in-memory collection.
                            items = items.Where(combinedPredicate ?? localPredicate);
                        }
                    }
                    return items;
                }
            }
        }
        /// <summary>
        /// Same steps as IntSortQuery, but orders by the string member _773793236.
        /// </summary>
        public class NameSortQuery<ItemType> :
            FileStreamViewModel.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateEntry
        {
            protected string[] selectedNames = null;
            
            public NameSortQuery(string[] names)
            {
                selectedNames = names;
            }

            /// <summary>
            /// The clone's names array is the same object as this query's.
            /// </summary>
            public override IQueryCopy Clone()
            {
                var copy = new FileStreamViewModel.NameSortQuery<ItemType>(selectedNames);
                copy.ParameterExpr = ParameterExpr;
                return copy;
            }

            /// <summary>
            /// On success, gives the sorted sequence with appended node items, narrowed by the
            /// built predicate and FilterExpression where present.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> QueryItems(GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateRecord record, out bool success)
            {
                System.Collections.Generic.IEnumerable<ItemType> items;
                success = true;
                if (QueryContext._566407612)
                {
                    if (Source is System.Linq.IQueryable<ItemType> ascendingQuery)
                    {
                        // In memory, strings compare with the default culture-aware comparer and
                        // null sorts first when ascending; a queryable provider may order them by
                        // its own rules.
                        items = ascendingQuery.OrderBy((System.Linq.Expressions.Expression<System.Func<ItemType, string>>)(d => (d._773793236)));
                    }
                    else
                    {
                        items = Source.OrderBy((System.Func<ItemType, string>)(d => (d._773793236)));
                    }
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType> descendingQuery)
                    {
                        items = descendingQuery.OrderByDescending((System.Linq.Expressions.Expression<System.Func<ItemType, string>>)(d => (d._773793236)));
                    }
                    else
                    {
                        items = Source.OrderByDescending((System.Func<ItemType, string>)(d => (d._773793236)));
                    }
                }
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out success);
                    if (!success)
                    {
                        return null;
                    }
                }
                if (this.selectedNames != null && this.selectedNames.Length > 0)
                {
                    // A node is considered when its Name appears anywhere in selectedNames;
                    // repeated names in the array do not repeat a node.
                    System.Collections.Generic.IEnumerable<FileNode> GroupingProperty = QueryContext._976691184.Where((d) => (this.selectedNames.Contains(d.Name)));
                    FileNode[] ParentProperty = QueryContext.__1125584296;
                    foreach (var Property in GroupingProperty)
                    {
                        if ((Property._213761316) || ((Property._426120368 != null) && (Property._426120368._213761316)))
                        {
                            continue;
                        }
                        var IsChild = false;
                        foreach (var Parent in ParentProperty)
                        {
                            if (Parent.Name == Property.Name)
                            {
                                IsChild = true;
                                break;
                            }
                        }
                        if (!IsChild)
                        {
                            // Any failing Append makes the whole query return null, even after
                            // earlier appends succeeded.
                            Property._377027632.Append<ItemType>(ref items, new Nullable<bool>(QueryContext._566407612), out AppendResult appendResult, out success);
                            if (!success)
                            {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpression = null;
                System.Func<ItemType, bool> localPredicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                {
                    System.Linq.Expressions.ParameterExpression arguments;
                    if (FilterExpression != null)
                    {
                        arguments = FilterExpression.Parameters[0];
                    }
                    else
                    {
                        arguments = parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                    }
                    BuildPredicate(record, selectedNames, arguments, out predicateExpression, out localPredicate, out success);
                    if (!success)
                    {
                        return null;
                    }
                    if (FilterExpression != null)
                    {
                        if (predicateExpression != null)
                        {
                            // The AND puts the built predicate first, so it is checked before the
                            // FilterExpression body.
                            var combinedBody = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body);
                            predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combinedBody, arguments);
                            combinedPredicate = (System.Func<ItemType, bool>)(d => localPredicate(d) && FilterPredicate(d));
                        }
                        else
                        {
                            predicateExpression = FilterExpression;
                            localPredicate = FilterPredicate;
                        }
                    }
                    if (predicateExpression != null)
                    {
                        if (items is System.Linq.IQueryable<ItemType> filteredQuery)
                        {
                            items = System.Linq.Queryable.Where(filteredQuery, predicateExpression);
                        }
                        else
                        {
                            // Falls back to localPredicate when there was no FilterExpression or
                            // no built predicate.
                            items = items.Where(combinedPredicate ?? localPredicate);
                        }
                    }
                    // Returns the sequence without reading it; it is evaluated when the caller
                    // enumerates it.
                    return items;
                }
            }
        }

    }
}
