/*
 * Nested generic queries over file-change records, each reading its records from Source. The
 * shared base resolves a single record by key, either from the global cached-record dictionary or
 * from Source, optionally narrowed by a static combined filter. EmptyNodeQuery, FieldQuery and
 * PathQuery build a list in EnumerateSource. They sort by Key, FieldValue or PathValue, apply
 * QueryContext.SortNode, append named nodes not yet applied, then AND the built filter with
 * CurrentExpression. Any failing step sets succeeded to false and returns null. Static fields
 * belong to each closed ItemType, so every instance with the same ItemType shares them.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
public partial class FileListPanel : System.Windows.DependencyObject, IPagedDocument {
public abstract partial class CachedQueryBase<ItemType> : FileListPanel.FilterBase where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase, global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem {
/// <summary>
/// Returns the live record for key, or null. The cache is used only when the sync view is
/// initialized and Source is not IQueryable while a filter is set. Otherwise Source is scanned, and
/// a duplicate key makes SingleOrDefault throw InvalidOperationException.
/// </summary>
public override global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem ResolveEntity(string key) {
        ItemType d = null;
        // CombinedFilter is static, so it reflects whatever was last assigned for this ItemType,
        // not per instance.
        if (FileListPanel.CachedQueryBase<ItemType>.CombinedFilter == null) {
            if (FileSystemSyncView.IsInitialized) {
                // A missing or deleted cache entry does not fall back to Source; d stays null and
                // null is returned.
                if (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.Default.CachedRecords.TryGetValue(key, out global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord e) && !e.IsDeleted) {
                    return e;
                }
            } else {
// Non-queryable or uninitialized path: a linear scan of Source that skips deleted records.
d = (from r in this.Source where (((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem)r).Key == key) && (!r.IsDeleted) select r).SingleOrDefault();
            }
        } else {
            // A queryable source gets both conditions as expressions, so its provider can
            // translate them; the cache is bypassed here even when the sync view is initialized.
            if (this.Source is System.Linq.IQueryable<ItemType> as1) {
d = as1.Where(r => (((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem)r).Key == key) && (!r.IsDeleted)).Where(FileListPanel.CachedQueryBase<ItemType>.CombinedFilter).SingleOrDefault();
            } else {
                if (FileSystemSyncView.IsInitialized) {
                    // A single cached object can't be filtered by an Expression, so the Func form
                    // CombinedPredicate is called on it directly.
                    if (global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.Default.CachedRecords.TryGetValue(key, out global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord e) && !e.IsDeleted && FileListPanel.CachedQueryBase<ItemType>.CombinedPredicate(e as ItemType)) {
                        return e;
                    }
                } else {
d = (from r in this.Source where (((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem)r).Key == key) && (!r.IsDeleted) select r).SingleOrDefault();
                }
            }
        }
        // Null whenever no branch found a matching, undeleted record.
        return d;
    }
/// <summary>
/// Static, so created once per closed ItemType and shared by all its query instances.
/// </summary>
static FilterExpression keyComparer = new ApplicationNode();
/// <summary>
/// Shared across instances of the same ItemType, keyed by filter expression.
/// </summary>
protected static System.Collections.Generic.Dictionary<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression, System.Collections.ArrayList> EntriesByKey = new System.Collections.Generic.Dictionary<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression, System.Collections.ArrayList>();
protected static System.Collections.Generic.Dictionary<string, System.Collections.ArrayList> EntriesByName = new System.Collections.Generic.Dictionary<string, System.Collections.ArrayList>();
/// <summary>
/// Null means ResolveEntity applies no extra filter; the expression form is used for IQueryable
/// sources.
/// </summary>
static protected System.Linq.Expressions.Expression<System.Func<ItemType, bool>> CombinedFilter = default(System.Linq.Expressions.Expression<System.Func<ItemType, bool>>);
/// <summary>
/// Delegate checked against cached records in ResolveEntity when CombinedFilter is set.
/// </summary>
static protected System.Func<ItemType, bool> CombinedPredicate = default(System.Func<ItemType, bool>);
}
/// <summary>
/// Query ordered by Key, with named nodes appended and a filter built from the current record.
/// </summary>
public class EmptyNodeQuery<ItemType> : FileListPanel.CachedQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase, global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem {
/// <summary>
/// Names of nodes to append and to pass to BuildFilter; null or empty skips the append stage.
/// </summary>
protected string[] filterNames = null;
public  EmptyNodeQuery(string[] names) {
filterNames = names;
}
    /// <summary>
    /// The copy shares the same names array reference and carries ParameterExpr over.
    /// </summary>
    public override IQueryCopy CreateCopy() {
        return new FileListPanel.EmptyNodeQuery<ItemType>(this.filterNames) {
            ParameterExpr = this.ParameterExpr
        };
    }
    /// <summary>
    /// The order of stages matters: the base ordering comes first, so SortNode and appended
    /// operations act on an already ordered sequence.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<ItemType> EnumerateSource(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem current, out bool succeeded) {
        System.Collections.Generic.IEnumerable<ItemType> d;
        succeeded = true;
        // Keeping the IQueryable branch lets a provider translate the ordering; the other branch
        // sorts in memory.
        if (QueryContext.SortAscending) {
            if (this.Source is System.Linq.IQueryable<ItemType> as1) {
d = as1.OrderBy(r => r.Key);
            } else {
d = this.Source.OrderBy(r => r.Key);
            }
        } else {
            if (this.Source is System.Linq.IQueryable<ItemType> as2) {
d = as2.OrderByDescending(r => r.Key);
            } else {
d = this.Source.OrderByDescending(r => r.Key);
            }
        }
        if (QueryContext.SortNode != null) {
            // ApplyTo receives d by ref and may replace it; on failure the whole result is null.
            QueryContext.SortNode.Operation.ApplyTo<ItemType>(ref d, out succeeded);
            if (!succeeded) {
                return null;
            }
        }
        if (this.filterNames != null && this.filterNames.Length > 0) {
            AppendResult appendResult;
            // Lazily filtered, so nodes come in AllNodes order, not filterNames order, and two
            // nodes with the same name are both visited.
            var selectedNodes = from r in QueryContext.AllNodes where this.filterNames.Contains(r.Name) select r;
            FileNode[] appliedNodes = QueryContext.AppliedNodes;
            foreach (FileNode fileNode in selectedNodes) {
                // Only the node and its direct parent are checked for hidden; a hidden grandparent
                // does not exclude it.
                if (fileNode.IsHidden || ((fileNode.Parent != null) && fileNode.Parent.IsHidden)) continue;
                var found = false;
                // Skips names already applied, so an operation isn't appended twice. For example,
                // with filterNames {"A","B"} and applied {"A"}, only B is appended.
                foreach (FileNode applied in appliedNodes) {
                    if (applied.Name == fileNode.Name) {
                        found = true;
                        break;
                    }
                }
                if (!found) {
// appendResult is not read after this call; only succeeded decides whether to go on.
fileNode.Operation.Append<ItemType>(ref d, QueryContext.SortAscending, out appendResult, out succeeded);
                    if (!succeeded) {
                        return null;
                    }
                }
            }
        }
        System.Linq.Expressions.Expression<System.Func<ItemType, bool>> typeCondition = null;
        System.Func<ItemType, bool> extraPredicate = null;
        System.Func<ItemType, bool> combined = null;
        System.Linq.Expressions.ParameterExpression e;
        // The new filter must use the same ParameterExpression as CurrentExpression so the joined
        // bodies bind to one lambda parameter. RootParameter is made once and reused.
        if (this.CurrentExpression != null) {
            e = this.CurrentExpression.Parameters[0];
        } else {
            if (RootParameter == null) {
                RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
            }
            e = RootParameter;
        }
        // BuildFilter returns both an expression and a delegate form of the condition.
        this.BuildFilter(current, this.filterNames, e, out typeCondition, out extraPredicate, out succeeded);
        if (!succeeded) {
            return null;
        }
        if (this.CurrentExpression != null) {
            if (typeCondition != null) {
                // Expression form: the new condition AND the current one, rewrapped as a lambda
                // over the shared parameter e.
                System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(typeCondition.Body, this.CurrentExpression.Body);
                typeCondition = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] {
                    e
                });
// Delegate form kept in step with the expression, for sources that aren't IQueryable.
combined = r => extraPredicate(r) && this.CurrentPredicate(r);
            } else {
                // With no new condition, the current expression and predicate are used unchanged.
                typeCondition = this.CurrentExpression;
                extraPredicate = this.CurrentPredicate;
            }
        }
        // If no condition exists at all, d is returned just sorted and appended.
        if (typeCondition != null) {
            if (d is System.Linq.IQueryable<ItemType>) {
                // Queryable sources take the expression so the provider can run it.
                d = ((System.Linq.IQueryable<ItemType>)(d)).Where(typeCondition);
            } else {
                // combined is set only when both conditions were joined; otherwise the single
                // predicate applies.
                d = d.Where(combined != null ? combined : extraPredicate);
            }
        }
        return d;
    }
}
/// <summary>
/// Same pipeline as EmptyNodeQuery, but the base order is by FieldValue.
/// </summary>
public class FieldQuery<ItemType> : FileListPanel.CachedQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase, global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem {
/// <summary>
/// Node names for the append stage and BuildFilter; null or empty skips appending.
/// </summary>
protected string[] filterNames = null;
public  FieldQuery(string[] names) {
filterNames = names;
}
    /// <summary>
    /// The copy keeps this array reference and ParameterExpr.
    /// </summary>
    public override IQueryCopy CreateCopy() {
        return new FileListPanel.FieldQuery<ItemType>(this.filterNames) {
            ParameterExpr = this.ParameterExpr
        };
    }
    public override System.Collections.Generic.IEnumerable<ItemType> EnumerateSource(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem current, out bool succeeded) {
        System.Collections.Generic.IEnumerable<ItemType> d;
        succeeded = true;
        if (QueryContext.SortAscending) {
            if (this.Source is System.Linq.IQueryable<ItemType> as1) {
// Only the sort key differs from EmptyNodeQuery; later stages can reorder the result.
d = as1.OrderBy(r => r.FieldValue);
            } else {
d = this.Source.OrderBy(r => r.FieldValue);
            }
        } else {
            if (this.Source is System.Linq.IQueryable<ItemType> as2) {
d = as2.OrderByDescending(r => r.FieldValue);
            } else {
d = this.Source.OrderByDescending(r => r.FieldValue);
            }
        }
        if (QueryContext.SortNode != null) {
            // SortNode may replace d; on failure null is returned.
            QueryContext.SortNode.Operation.ApplyTo<ItemType>(ref d, out succeeded);
            if (!succeeded) {
                return null;
            }
        }
        if (this.filterNames != null && this.filterNames.Length > 0) {
            AppendResult appendResult;
            var selectedNodes = from r in QueryContext.AllNodes where this.filterNames.Contains(r.Name) select r;
            FileNode[] appliedNodes = QueryContext.AppliedNodes;
            foreach (FileNode fileNode in selectedNodes) {
                // Nodes hidden directly, or under a hidden parent, add nothing.
                if (fileNode.IsHidden || ((fileNode.Parent != null) && fileNode.Parent.IsHidden)) continue;
                var found = false;
                foreach (FileNode applied in appliedNodes) {
                    if (applied.Name == fileNode.Name) {
                        found = true;
                        break;
                    }
                }
                if (!found) {
// Appended only when no applied node has the same name.
fileNode.Operation.Append<ItemType>(ref d, QueryContext.SortAscending, out appendResult, out succeeded);
                    if (!succeeded) {
                        return null;
                    }
                }
            }
        }
        System.Linq.Expressions.Expression<System.Func<ItemType, bool>> typeCondition = null;
        System.Func<ItemType, bool> extraPredicate = null;
        System.Func<ItemType, bool> combined = null;
        System.Linq.Expressions.ParameterExpression e;
        // Reuses CurrentExpression's parameter so the ANDed bodies share one binding.
        if (this.CurrentExpression != null) {
            e = this.CurrentExpression.Parameters[0];
        } else {
            if (RootParameter == null) {
                RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
            }
            e = RootParameter;
        }
        this.BuildFilter(current, this.filterNames, e, out typeCondition, out extraPredicate, out succeeded);
        if (!succeeded) {
            return null;
        }
        if (this.CurrentExpression != null) {
            if (typeCondition != null) {
                // Joins the built condition with CurrentExpression under parameter e.
                System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(typeCondition.Body, this.CurrentExpression.Body);
                typeCondition = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] {
                    e
                });
combined = r => extraPredicate(r) && this.CurrentPredicate(r);
            } else {
                typeCondition = this.CurrentExpression;
                extraPredicate = this.CurrentPredicate;
            }
        }
        // Expression for IQueryable data, delegate for in-memory data.
        if (typeCondition != null) {
            if (d is System.Linq.IQueryable<ItemType>) {
                d = ((System.Linq.IQueryable<ItemType>)(d)).Where(typeCondition);
            } else {
                d = d.Where(combined != null ? combined : extraPredicate);
            }
        }
        return d;
    }
}
/// <summary>
/// Same pipeline again, ordered by PathValue.
/// </summary>
public class PathQuery<ItemType> : FileListPanel.CachedQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase, global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem {
/// <summary>
/// Names of nodes to append; also passed to BuildFilter.
/// </summary>
protected string[] filterNames = null;
public  PathQuery(string[] names) {
filterNames = names;
}
    /// <summary>
    /// Shares the names array and copies ParameterExpr.
    /// </summary>
    public override IQueryCopy CreateCopy() {
        return new FileListPanel.PathQuery<ItemType>(this.filterNames) {
            ParameterExpr = this.ParameterExpr
        };
    }
    public override System.Collections.Generic.IEnumerable<ItemType> EnumerateSource(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem current, out bool succeeded) {
        System.Collections.Generic.IEnumerable<ItemType> d;
        succeeded = true;
        if (QueryContext.SortAscending) {
            if (this.Source is System.Linq.IQueryable<ItemType> as1) {
// PathValue is the base sort key for both directions.
d = as1.OrderBy(r => r.PathValue);
            } else {
d = this.Source.OrderBy(r => r.PathValue);
            }
        } else {
            if (this.Source is System.Linq.IQueryable<ItemType> as2) {
d = as2.OrderByDescending(r => r.PathValue);
            } else {
d = this.Source.OrderByDescending(r => r.PathValue);
            }
        }
        if (QueryContext.SortNode != null) {
            // A failing SortNode stops the query with a null result.
            QueryContext.SortNode.Operation.ApplyTo<ItemType>(ref d, out succeeded);
            if (!succeeded) {
                return null;
            }
        }
        if (this.filterNames != null && this.filterNames.Length > 0) {
            AppendResult appendResult;
            var selectedNodes = from r in QueryContext.AllNodes where this.filterNames.Contains(r.Name) select r;
            FileNode[] appliedNodes = QueryContext.AppliedNodes;
            foreach (FileNode fileNode in selectedNodes) {
                // Skipped when the node or its direct parent is hidden.
                if (fileNode.IsHidden || ((fileNode.Parent != null) && fileNode.Parent.IsHidden)) continue;
                var found = false;
                foreach (FileNode applied in appliedNodes) {
                    if (applied.Name == fileNode.Name) {
                        found = true;
                        break;
                    }
                }
                if (!found) {
// Each unapplied, visible node appends its operation in the current sort direction.
fileNode.Operation.Append<ItemType>(ref d, QueryContext.SortAscending, out appendResult, out succeeded);
                    if (!succeeded) {
                        return null;
                    }
                }
            }
        }
        System.Linq.Expressions.Expression<System.Func<ItemType, bool>> typeCondition = null;
        System.Func<ItemType, bool> extraPredicate = null;
        System.Func<ItemType, bool> combined = null;
        System.Linq.Expressions.ParameterExpression e;
        // Picks the parameter shared by the current and the new filter.
        if (this.CurrentExpression != null) {
            e = this.CurrentExpression.Parameters[0];
        } else {
            if (RootParameter == null) {
                RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
            }
            e = RootParameter;
        }
        this.BuildFilter(current, this.filterNames, e, out typeCondition, out extraPredicate, out succeeded);
        if (!succeeded) {
            return null;
        }
        if (this.CurrentExpression != null) {
            if (typeCondition != null) {
                // The built condition ANDed with the current expression.
                System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(typeCondition.Body, this.CurrentExpression.Body);
                typeCondition = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] {
                    e
                });
combined = r => extraPredicate(r) && this.CurrentPredicate(r);
            } else {
                typeCondition = this.CurrentExpression;
                extraPredicate = this.CurrentPredicate;
            }
        }
        if (typeCondition != null) {
            if (d is System.Linq.IQueryable<ItemType>) {
                d = ((System.Linq.IQueryable<ItemType>)(d)).Where(typeCondition);
            } else {
                // The joined delegate if present, else the single predicate.
                d = d.Where(combined != null ? combined : extraPredicate);
            }
        }
        return d;
    }
}
public partial class FourthQuery<ItemType> : FileListPanel.CachedQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase, global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem {
/// <summary>
/// Names kept for copying; CreateCopy passes them to the new instance.
/// </summary>
protected string[] Names = null;
public  FourthQuery(string[] names) {
Names = names;
}
    /// <summary>
    /// The copy keeps the same Names reference and ParameterExpr.
    /// </summary>
    public override IQueryCopy CreateCopy() {
        return new FileListPanel.FourthQuery<ItemType>(this.Names) {
            ParameterExpr = this.ParameterExpr
        };
    }
}
}
}
