/*
 * Builds the record sequence for a column layout by sorting the source on the __1673830117 key,
 * adding records from named nodes, and narrowing the result with a predicate. The sort is
 * ascending when QueryContext._566407612 is true and descending otherwise. EnumerateRecords runs
 * its steps in a fixed order: sort, pass the sequence to QueryContext._909329986 when it is set,
 * let each eligible FileNode append, build a predicate with BuildPredicate, merge it with the
 * inherited FilterExpression, and apply it. A queryable source gets expression trees, and any
 * other source gets delegates. Whenever a step reports failure through ok, the method returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Windows;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Reflection;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ColumnLayouts
    {
        /// <summary>
        /// Keeps the node names given to the constructor, which decide which FileNodes may append
        /// records and are also handed to BuildPredicate.
        /// </summary>
        public class AltKeyOrderedQuery<ItemType> : FilteredQuery<ItemType>
            where ItemType : DataEntry
        {
            /// <summary>
            /// When this is null or empty, EnumerateRecords skips the appending step. Clones
            /// receive the same array reference, not a new array.
            /// </summary>
            protected string[] IncludedNames = null;
    
            public AltKeyOrderedQuery(string[] names)
            {
                IncludedNames = names;
            }
    
            /// <summary>
            /// The object initializer copies only ParameterExpr, and the clone gets the same
            /// IncludedNames array.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new AltKeyOrderedQuery<ItemType>(IncludedNames)
                {
                    ParameterExpr = ParameterExpr
                };
            }
    
            /// <summary>
            /// ok starts true and becomes false as soon as a helper reports failure. In that case
            /// the return value is null, so callers must check ok.
            /// </summary>
            public override IEnumerable<ItemType> EnumerateRecords(DataEntry record, out bool ok)
            {
                ok = true;
                IEnumerable<ItemType> items;
                // Four branches: the flag picks ascending or descending, and the Source type picks
                // an expression tree or a delegate. For example, a List source with the flag false
                // takes the last branch and sorts descending in memory.
                if (QueryContext._566407612)
                    if (Source is IQueryable<ItemType>)
                    {
                        var query = Source.AsQueryable<ItemType>();
                        // The key selector is built by hand from the getter found through
                        // reflection, non-public included. This way a query provider receives a
                        // property access expression instead of a compiled delegate.
                        var keyParam = Expression.Parameter(typeof(ItemType), "d");
                        var keyAccess = Expression.Property(keyParam, typeof(DataEntry).GetMethod("get___1673830117", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance));
                        var keyParams = new[] { keyParam };
                        var keySelector = Expression<Func<ItemType, string>>.Lambda<Func<ItemType, string>>(keyAccess, keyParams);
                        items = query.OrderBy(keySelector);
                    }
                    else
                        items = Source
                            .OrderBy(d => d.__1673830117);
                else if (Source is IQueryable<ItemType>)
                {
                    var query = Source.AsQueryable<ItemType>();
                    var keyParam = Expression.Parameter(typeof(ItemType), "d");
                    var keyAccess = Expression.Property(keyParam, typeof(DataEntry).GetMethod("get___1673830117", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance));
                    var keyParams = new[] { keyParam };
                    var keySelector = Expression<Func<ItemType, string>>.Lambda<Func<ItemType, string>>(keyAccess, keyParams);
                    items = query.OrderByDescending(keySelector);
                }
                else
                    items = Source
                        .OrderByDescending(d => d.__1673830117);
                // When it is set, QueryContext._909329986 gets the sorted sequence by reference
                // and may replace it before any node appends. A false ok ends the method here.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632(ref items, out ok);
                    if (!ok) return null;
                }

                // Only nodes of QueryContext._976691184 whose Name appears in IncludedNames take
                // part.
                if (IncludedNames != null && IncludedNames.Length > 0)
                {
                    IEnumerable<FileNode> nodes;
                    var allNodes = QueryContext._976691184;
                    nodes = allNodes.Where(d => Enumerable.Contains(IncludedNames, d.Name));
                    var skippedNodes = QueryContext.__1125584296;
                    foreach (var node in nodes)
                    {
                        // A node is passed over when its _213761316 is true, or when its
                        // _426120368 exists and has _213761316 true. The empty branch does nothing
                        // for those nodes.
                        if (node._213761316 || (node._426120368 != null && node
                            ._426120368._213761316))
                        {
                        }
                        else
                        {
                            // Linear search by Name through QueryContext.__1125584296. For
                            // example, with names {"A","B"} and "B" in that list, only A appends.
                            var found = false;
                            foreach (var dd in skippedNodes)
                                if (dd.Name == node.Name)
                                {
                                    found = true;
                                    break;
                                }

                            if (!found)
                            {
                                // Append gets the current sequence by reference together with the
                                // same direction flag used for sorting. Nodes append in the order
                                // the filtered node list yields them.
                                node._377027632.Append(ref items, QueryContext._566407612,
                                    out var appended, out ok);
                                if (!ok) return null;
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> ftp = null;
                Func<ItemType, bool> extraFilter = null;
                Func<ItemType, bool> combinedFilter = null;
                // The predicate has to use the same parameter object as FilterExpression, because
                // the two bodies are joined with AndAlso below. An expression tree cannot bind one
                // lambda body to two different parameter objects.
                ParameterExpression predicateParam;
                if (FilterExpression != null)
                    predicateParam = FilterExpression.Parameters[0];
                else
                {
                    // Parameter is created once on first need and reused on later calls.
                    if (Parameter == null)
                        Parameter = Expression.Parameter(typeof(ItemType), "d");
                    predicateParam = Parameter;
                }
                // BuildPredicate fills ftp, which is used for queryable sequences, and
                // extraFilter, which is used for in-memory sequences.
                BuildPredicate(record, IncludedNames, predicateParam, out ftp, out extraFilter,
                    out ok);
                if (!ok) return null;
                // If BuildPredicate gave ftp, both tree bodies are AND-ed and both delegates are
                // combined in the same way. Otherwise the inherited filter is used alone in both
                // forms.
                if (FilterExpression != null)
                    if (ftp != null)
                    {
                        var combinedBody = Expression.AndAlso(ftp.Body,
                            FilterExpression.Body);
                        ftp = Expression<Func<ItemType, bool>>.Lambda<Func<ItemType, bool>>(
                            combinedBody, predicateParam);
                        combinedFilter =
                            d2 => extraFilter.Invoke(d2) &&
                                CompiledFilter.Invoke(d2);
                    }
                    else
                    {
                        ftp = FilterExpression;
                        extraFilter = CompiledFilter;
                    }

                // Without ftp, no filtering happens. The test checks items rather than Source
                // because earlier steps could have replaced items. The delegate path prefers
                // combinedFilter and falls back to extraFilter.
                if (ftp != null)
                {
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable<ItemType>()
                            .Where(ftp);
                    else
                        items = items
                            .Where(combinedFilter != null ? combinedFilter : extraFilter);
                }

                return items;
            }
        }
    }
}
