/*
 * Builds sorted and filtered item sequences for several nested query types of the file list view.
 * Each ApplyQuery first orders the source by one FileRecord13 property. It then lets the context's
 * primary field adjust that ordering and appends sort steps for requested fields that are not
 * sorted yet. Finally it applies a filter from CreateArrayFiltersTree, joined with the query's own
 * FilterExpression when one is set. A queryable source stays IQueryable throughout, so its
 * provider gets expression trees; any other source is handled by LINQ to Objects delegates. If any
 * step fails, succeeded is false and the method returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {

    public partial class FileListView8 : System.Windows.DependencyObject, IPagedDocument {

        public partial class FileIdOwnerQuery<ItemType> : FileListView8.FileQueryBase<ItemType> where ItemType : IFileEntry {
            /// <summary>
            /// Callers must test succeeded before using the result, because each failing sort or
            /// filter step makes this return null. The returned sequence is deferred, so no sorting
            /// or filtering runs until it is enumerated.
            /// </summary>
            public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool succeeded) {
                succeeded = true;
                IEnumerable<ItemType> sorted;
                // SortAscending picks OrderBy or OrderByDescending on SortKey. The IQueryable test
                // keeps a queryable source as an expression tree its provider can translate, while
                // other sources are sorted in memory.
                if (QueryContext.SortAscending) {
                    if (Source is IQueryable<ItemType>)
                        sorted = Queryable.OrderBy(Source.AsQueryable(), d => (d as FileRecord13).SortKey);
                    else
                        sorted = Enumerable.OrderBy(Source, d => (d as FileRecord13).SortKey);
                } else {
                    if (Source is IQueryable<ItemType>)
                        sorted = Queryable.OrderByDescending(Source.AsQueryable(), d => (d as FileRecord13).SortKey);
                    else
                        sorted = Enumerable.OrderByDescending(Source, d => (d as FileRecord13).SortKey);
                }
                // The ordering is passed by ref so the primary field's sort step can extend or
                // replace it. If that step fails, the query stops before any field sort steps run.
                if (QueryContext.PrimaryField != null) {
                    QueryContext.PrimaryField.SortStep.ApplyOrdering<ItemType>(ref sorted, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // Fields are visited in AllFields order, not in the order of Names. A null or
                // empty Names adds no extra sort steps but is still passed to
                // CreateArrayFiltersTree below.
                if (Names != null && Names.Length > 0) {
                    var candidates = QueryContext.AllFields.Where(d => Names.Contains(d.Name));
                    var existing = QueryContext.SortedFields;
                    foreach (var field in candidates) {
                        // A field is skipped when it or its direct parent is excluded; only one
                        // parent level is checked.
                        if (field.IsExcluded || (field.Parent != null && field.Parent.IsExcluded))
                            continue;
                        // Matching by name keeps a field that is already in SortedFields from
                        // being sorted twice. Example: with Names {"A","B"} and "A" already
                        // sorted, only B's step is appended.
                        var found = false;
                        foreach (var other in existing) {
                            if (other.Name == field.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            AppendResult result;
                            // Each appended step uses the context's SortAscending, so every added
                            // key runs in the same direction as the base key.
                            field.SortStep.Append<ItemType>(ref sorted, QueryContext.SortAscending, out result, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> expr = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                // The filter tree must use the same ParameterExpression as FilterExpression,
                // because the AndAlso below merges both bodies under one lambda. A different
                // parameter object would leave that lambda with an unbound parameter. Without a
                // FilterExpression, DefaultParameter is created once and reused on later calls.
                if (FilterExpression != null) {
                    parameter = FilterExpression.Parameters[0];
                } else {
                    if (DefaultParameter == null)
                        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                // This yields the array filter both as an expression and as a delegate. A null
                // expr means no array filter applies.
                CreateArrayFiltersTree(entry, Names, parameter, out expr, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                // When both filters exist, the tree joins them with AndAlso and the delegate path
                // with an && closure, so both paths test the array filter first. When only
                // FilterExpression exists, it is used alone in both forms.
                if (FilterExpression != null) {
                    if (expr != null) {
                        Expression body = Expression.AndAlso(expr.Body, FilterExpression.Body);
                        expr = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combined = d => predicate(d) && FilterFunc(d);
                    } else {
                        expr = FilterExpression;
                        predicate = FilterFunc;
                    }
                }
                // The queryable test looks at sorted rather than Source, because a sort step may
                // have changed what sorted holds. When expr is null no Where is added and the
                // ordering is returned unfiltered.
                if (expr != null) {
                    if (sorted is IQueryable<ItemType>)
                        sorted = Queryable.Where(sorted.AsQueryable(), expr);
                    else
                        sorted = Enumerable.Where(sorted, combined != null ? combined : predicate);
                }
                return sorted;
            }
        }

        /// <summary>
        /// Runs the same pipeline as FileIdOwnerQuery, but its base ordering key is
        /// ArchiveProperty.
        /// </summary>
        public class BoolSortedQuery<ItemType> : FileListView8.FileQueryBase<ItemType> where ItemType : IFileEntry {
            /// <summary>
            /// Names choose which fields get extra sort steps and are handed to the array filter
            /// builder.
            /// </summary>
            protected string[] Names = null;

            public BoolSortedQuery(string[] names) {
                Names = names;
            }

            /// <summary>
            /// The copy refers to the same Names array and takes over ParameterExpr; this
            /// initializer sets no other members.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView8.BoolSortedQuery<ItemType>(Names) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool succeeded) {
                succeeded = true;
                IEnumerable<ItemType> sorted;
                // The base ordering is on ArchiveProperty, in the direction given by
                // SortAscending, and stays queryable when Source is.
                if (QueryContext.SortAscending) {
                    if (Source is IQueryable<ItemType>)
                        sorted = Queryable.OrderBy(Source.AsQueryable(), d => (d as FileRecord13).ArchiveProperty);
                    else
                        sorted = Enumerable.OrderBy(Source, d => (d as FileRecord13).ArchiveProperty);
                } else {
                    if (Source is IQueryable<ItemType>)
                        sorted = Queryable.OrderByDescending(Source.AsQueryable(), d => (d as FileRecord13).ArchiveProperty);
                    else
                        sorted = Enumerable.OrderByDescending(Source, d => (d as FileRecord13).ArchiveProperty);
                }
                if (QueryContext.PrimaryField != null) {
                    // A failing primary sort step returns null before any field steps or filters
                    // are added.
                    QueryContext.PrimaryField.SortStep.ApplyOrdering<ItemType>(ref sorted, out succeeded);
                    if (!succeeded)
                        return null;
                }
                if (Names != null && Names.Length > 0) {
                    var candidates = QueryContext.AllFields.Where(d => Names.Contains(d.Name));
                    var existing = QueryContext.SortedFields;
                    foreach (var field in candidates) {
                        // Excluded fields, and fields whose direct parent is excluded, get no sort
                        // step.
                        if (field.IsExcluded || (field.Parent != null && field.Parent.IsExcluded))
                            continue;
                        var found = false;
                        foreach (var other in existing) {
                            if (other.Name == field.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            AppendResult result;
                            field.SortStep.Append<ItemType>(ref sorted, QueryContext.SortAscending, out result, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> expr = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                // The filter and FilterExpression share one parameter so their bodies can be
                // merged into a single lambda.
                if (FilterExpression != null) {
                    parameter = FilterExpression.Parameters[0];
                } else {
                    if (DefaultParameter == null)
                        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                CreateArrayFiltersTree(entry, Names, parameter, out expr, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                if (FilterExpression != null) {
                    if (expr != null) {
                        Expression body = Expression.AndAlso(expr.Body, FilterExpression.Body);
                        expr = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combined = d => predicate(d) && FilterFunc(d);
                    } else {
                        expr = FilterExpression;
                        predicate = FilterFunc;
                    }
                }
                if (expr != null) {
                    // A queryable sequence is filtered through the merged tree; otherwise the
                    // combined delegate, or the lone predicate, is used.
                    if (sorted is IQueryable<ItemType>)
                        sorted = Queryable.Where(sorted.AsQueryable(), expr);
                    else
                        sorted = Enumerable.Where(sorted, combined != null ? combined : predicate);
                }
                return sorted;
            }
        }

        /// <summary>
        /// Runs the same pipeline again, but its base ordering key is CompressedProperty.
        /// </summary>
        public class FileIdVersionQuery<ItemType> : FileListView8.FileQueryBase<ItemType> where ItemType : IFileEntry {
            protected string[] Names = null;

            public FileIdVersionQuery(string[] names) {
                Names = names;
            }

            public override IQueryCopy Clone() {
                // Like the other clones, this shares the Names array and copies only
                // ParameterExpr.
                return new FileListView8.FileIdVersionQuery<ItemType>(Names) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool succeeded) {
                succeeded = true;
                IEnumerable<ItemType> sorted;
                // CompressedProperty is the first key; primary and appended field steps build on
                // this ordering.
                if (QueryContext.SortAscending) {
                    if (Source is IQueryable<ItemType>)
                        sorted = Queryable.OrderBy(Source.AsQueryable(), d => (d as FileRecord13).CompressedProperty);
                    else
                        sorted = Enumerable.OrderBy(Source, d => (d as FileRecord13).CompressedProperty);
                } else {
                    if (Source is IQueryable<ItemType>)
                        sorted = Queryable.OrderByDescending(Source.AsQueryable(), d => (d as FileRecord13).CompressedProperty);
                    else
                        sorted = Enumerable.OrderByDescending(Source, d => (d as FileRecord13).CompressedProperty);
                }
                if (QueryContext.PrimaryField != null) {
                    QueryContext.PrimaryField.SortStep.ApplyOrdering<ItemType>(ref sorted, out succeeded);
                    if (!succeeded)
                        return null;
                }
                if (Names != null && Names.Length > 0) {
                    var candidates = QueryContext.AllFields.Where(d => Names.Contains(d.Name));
                    var existing = QueryContext.SortedFields;
                    foreach (var field in candidates) {
                        if (field.IsExcluded || (field.Parent != null && field.Parent.IsExcluded))
                            continue;
                        var found = false;
                        // This inner scan compares names only, so a sorted field with the same
                        // name blocks the append even if it is a different object.
                        foreach (var other in existing) {
                            if (other.Name == field.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            AppendResult result;
                            field.SortStep.Append<ItemType>(ref sorted, QueryContext.SortAscending, out result, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> expr = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                // DefaultParameter is created on first use and kept, so later calls build filters
                // on the same parameter.
                if (FilterExpression != null) {
                    parameter = FilterExpression.Parameters[0];
                } else {
                    if (DefaultParameter == null)
                        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                CreateArrayFiltersTree(entry, Names, parameter, out expr, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                if (FilterExpression != null) {
                    if (expr != null) {
                        Expression body = Expression.AndAlso(expr.Body, FilterExpression.Body);
                        expr = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combined = d => predicate(d) && FilterFunc(d);
                    } else {
                        expr = FilterExpression;
                        predicate = FilterFunc;
                    }
                }
                if (expr != null) {
                    // Here too the queryable test is on sorted, since the sort steps may have
                    // changed the sequence type.
                    if (sorted is IQueryable<ItemType>)
                        sorted = Queryable.Where(sorted.AsQueryable(), expr);
                    else
                        sorted = Enumerable.Where(sorted, combined != null ? combined : predicate);
                }
                return sorted;
            }
        }

        public partial class DescriptorQueryOne<ItemType> : FileListView8.FileQueryBase<ItemType> where ItemType : IFileEntry {
            /// <summary>
            /// These names are stored by the constructor and passed on unchanged by Clone.
            /// </summary>
            protected string[] Names = null;

            public DescriptorQueryOne(string[] names) {
                Names = names;
            }

            /// <summary>
            /// The clone shares the same Names array and carries over ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView8.DescriptorQueryOne<ItemType>(Names) { ParameterExpr = ParameterExpr };
            }
        }

    }
}
