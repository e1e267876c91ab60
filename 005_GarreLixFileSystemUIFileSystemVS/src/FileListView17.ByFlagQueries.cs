/*
 * Nested query classes of FileListView17 turn Source into an ordered, filtered sequence of file
 * entries. Each Enumerate first orders by one bool? property of FileEntry9, ascending or
 * descending per QueryContext.SortAscending. It builds an expression tree when Source is
 * IQueryable and uses a compiled lambda otherwise. The primary column's sorter and any named,
 * non-excluded, not-yet-applied columns then add their orderings to the same sequence, which is
 * finally narrowed by BuildPredicate's condition joined to any FilterExpression. The three ByFlag
 * Enumerate bodies differ only in the property they order by, and a false ok from any step makes
 * Enumerate return null.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView17 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class ByFlagFirstQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {

            /// <summary>
            /// The ordering and Where steps added here are deferred LINQ operators, so they run
            /// when the caller enumerates, or when a provider executes the query. ok starts true
            /// and is overwritten by each sorter call and by BuildPredicate. The first false makes
            /// the method return null, so callers must check ok or the null before using the
            /// result.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> dt;
                {
                    System.Collections.Generic.IEnumerable<ItemType> e;
                    {
                        ok = true;
                        // Ascending OrderBy on a bool? key puts null first, then false, then true.
                        // For example, keys {true, null, false} come out as null, false, true, and
                        // the descending branch gives true, false, null.
                        if (QueryContext.SortAscending)
                        {
                            // The key selector is built as an expression tree in this branch so a
                            // query provider can translate it instead of running it in memory.
                            if (Source is System.Linq.IQueryable<ItemType>)
                            {
                                // AsQueryable returns the same instance when it already is an
                                // IQueryable<ItemType>, so this only retypes Source.
                                var dmy = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                                var exe = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                // The key is d as FileEntry9 followed by the IFileEntry property
                                // whose getter is found by name through reflection. NonPublic is
                                // in the binding flags, so a non-public getter is found too, and
                                // if GetMethod returns null, Expression.Property throws.
                                var exp = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(exe, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__226531243", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[] {}, null));
                                // The lambda is typed to return bool?, so Expression.Lambda only
                                // accepts the body if the property's type is exactly a nullable
                                // bool.
                                var ord = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(exp, exe);
                                e = dmy.OrderBy(ord);
                            }
                            else
                            {
                                // For an in-memory source, a compiled lambda reads the same
                                // property by casting d to FileEntry9 and then to IFileEntry.
                                e = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9))._226531243);
                            }
                        }
                        else
                        {
                            // This mirrors the ascending branch, using OrderByDescending for both
                            // the query and the in-memory forms.
                            if (Source is System.Linq.IQueryable<ItemType>)
                            {
                                var dmy = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                                var exe = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                var exp = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(exe, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__226531243", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[] {}, null));
                                var ord = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(exp, exe);
                                e = dmy.OrderByDescending(ord);
                            }
                            else
                            {
                                e = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9))._226531243);
                            }
                        }
                        // The primary column's sorter receives the ordered sequence by ref and may
                        // replace it with a new one. A false ok abandons the query with null.
                        if (null != QueryContext.PrimaryColumn)
                        {
                            {
                                QueryContext.PrimaryColumn.Sorter.ApplyTo<ItemType>(ref e, out ok);
                                if (!ok)
                                {
                                    return null;
                                }
                            }
                        }
                        // Columns are only appended when a name list is given, so a null or empty
                        // FileNames skips this whole step.
                        if (null != FileNames && 0 < FileNames.Length)
                        {
                            System.Collections.Generic.IEnumerable<FileNode> f;
                            {
                                // This picks columns from AllColumns whose Name equals an entry of
                                // FileNames. Contains uses default string equality, so matching is
                                // case sensitive, and the explicit FileNode range type inserts a
                                // Cast, so each element must be a FileNode. Results come in
                                // AllColumns order, not FileNames order.
                                f = (from FileNode d in QueryContext.AllColumns
                                     where (System.Linq.Enumerable.Contains(FileNames, d.Name))
                                     select d);
                            }
                            {
                                foreach (var p in f)
                                {
                                    // A column is skipped when it or its direct parent is
                                    // excluded. Only one parent level is checked.
                                    if ((p.IsExcluded || ((null != p.Parent && p.Parent.IsExcluded))))
                                    {
                                        continue;
                                    }
                                    // s records whether a column with the same Name is already in
                                    // AppliedColumns, which keeps that column from adding its
                                    // ordering a second time. The scan is linear, so the cost is
                                    // candidates times applied columns.
                                    bool s = false;
                                    {
                                        var o = QueryContext.AppliedColumns;
                                        foreach (var t in o)
                                        {
                                            if ((t.Name == p.Name))
                                            {
                                                {
                                                    s = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (!s)
                                    {
                                        AppendResult v;
                                        // Append adds this column's ordering to e in the current
                                        // direction. The AppendResult is not read, and a false ok
                                        // ends the query with null.
                                        p.Sorter.Append<ItemType>(ref e, QueryContext.SortAscending, out v, out ok);
                                        if (!ok)
                                        {
                                            return null;
                                        }
                                    }
                                }
                            }
                        }
                        {
                            // x is the expression form and predicate the delegate form of the
                            // filter. Both are kept because e may still be an IQueryable or may be
                            // an in-memory sequence.
                            System.Linq.Expressions.Expression<System.Func<ItemType, bool>> x = null;
                            System.Func<ItemType, bool> predicate = null;
                            {
                                System.Func<ItemType, bool> ar = null;
                                // When FilterExpression exists, its own parameter is passed on so
                                // the body from BuildPredicate and FilterExpression's body share
                                // one ParameterExpression and can be merged. A fresh parameter
                                // would leave the merged lambda referring to an unbound variable.
                                // Otherwise one parameter is created on first use and cached in
                                // the parameter field.
                                var as_ = ((null != FilterExpression) ? FilterExpression.Parameters[0] : (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))));
                                // BuildPredicate may leave x null, which means it adds no
                                // condition of its own. A false ok returns null before any filter
                                // is applied.
                                BuildPredicate(entry, FileNames, as_, out x, out predicate, out ok);
                                if (!ok)
                                {
                                    return null;
                                }
                                if ((null != FilterExpression))
                                {
                                    if ((null != x))
                                    {
                                        // The two conditions are joined with short-circuit
                                        // AndAlso, so an item must pass both. For example, if x is
                                        // false for an item, FilterExpression's body is not
                                        // evaluated for it.
                                        var by = System.Linq.Expressions.Expression.AndAlso(x.Body, FilterExpression.Body);
                                        x = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(by, as_);
                                        // The delegate form matches the expression:
                                        // FilterPredicate runs only when predicate returns true.
                                        // The closure captures the local predicate, which is not
                                        // reassigned later on this path.
                                        ar = (ItemType d) => predicate.Invoke(d) && FilterPredicate.Invoke(d);
                                    }
                                    else
                                    {
                                        // With no condition from BuildPredicate, the external
                                        // filter is used unchanged in both forms.
                                        x = FilterExpression;
                                        predicate = FilterPredicate;
                                    }
                                }
                                // When neither BuildPredicate nor FilterExpression gives a
                                // condition, e keeps its ordering and is returned unfiltered.
                                if ((null != x))
                                {
                                    // An IQueryable receives the expression so the provider
                                    // evaluates it. An in-memory sequence receives the combined
                                    // delegate ar when one was built, and predicate otherwise.
                                    e = ((e is System.Linq.IQueryable<ItemType>) ? ((System.Linq.IQueryable<ItemType>)e).AsQueryable().Where(x) : e.Where(ar ?? predicate));
                                }
                            }
                            // dt is only reached when the last ok, set by BuildPredicate, was
                            // true.
                            dt = e;
                        }
                    }
                }
                return dt;
            }
        }
        /// <summary>
        /// This class orders by a different bool? property of FileEntry9 and otherwise runs the
        /// same sorting, appending and filtering steps. Its name list decides which columns are
        /// appended and is also handed to BuildPredicate.
        /// </summary>
        public class ByFlagSecondQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {

            /// <summary>
            /// The default is null, and a null or empty array turns off column appending in
            /// Enumerate.
            /// </summary>
            protected string[] FileNames = null;

            /// <summary>
            /// The array reference is stored as given, so the caller's array is shared and later
            /// changes to it affect this query.
            /// </summary>
            public ByFlagSecondQuery(string[] names) {
                FileNames = names;
            }

            /// <summary>
            /// The copy shares this instance's FileNames array and ParameterExpr. No other state is
            /// copied by this method.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView17.ByFlagSecondQuery<ItemType>(FileNames){ParameterExpr = this.ParameterExpr};
            }

            /// <summary>
            /// The steps match ByFlagFirstQuery.Enumerate, and only the ordering property differs.
            /// A null result with ok false means a sorter or BuildPredicate failed.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> dt;
                {
                    System.Collections.Generic.IEnumerable<ItemType> e;
                    {
                        ok = true;
                        if (QueryContext.SortAscending)
                        {
                            if (Source is System.Linq.IQueryable<ItemType>)
                            {
                                var dmy = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                                var exe = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                // The getter name used here must match the property read in the
                                // in-memory branch, or the IQueryable and in-memory paths would
                                // order by different keys.
                                var exp = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(exe, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1947635438", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[] {}, null));
                                var ord = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(exp, exe);
                                e = dmy.OrderBy(ord);
                            }
                            else
                            {
                                // For in-memory data the same property is read through a
                                // FileEntry9 cast, and a bool? key sorts null, then false, then
                                // true.
                                e = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__1947635438);
                            }
                        }
                        else
                        {
                            if (Source is System.Linq.IQueryable<ItemType>)
                            {
                                var dmy = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                                var exe = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                var exp = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(exe, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1947635438", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[] {}, null));
                                var ord = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(exp, exe);
                                e = dmy.OrderByDescending(ord);
                            }
                            else
                            {
                                e = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__1947635438);
                            }
                        }
                        // The primary column sorter works on the already flag-ordered sequence,
                        // and a failure here returns null before any column is appended.
                        if (null != QueryContext.PrimaryColumn)
                        {
                            {
                                QueryContext.PrimaryColumn.Sorter.ApplyTo<ItemType>(ref e, out ok);
                                if (!ok)
                                {
                                    return null;
                                }
                            }
                        }
                        // A null or empty name list leaves e with only the flag ordering and the
                        // primary sorter.
                        if (null != FileNames && 0 < FileNames.Length)
                        {
                            System.Collections.Generic.IEnumerable<FileNode> f;
                            {
                                f = (from FileNode d in QueryContext.AllColumns
                                     where (System.Linq.Enumerable.Contains(FileNames, d.Name))
                                     select d);
                            }
                            {
                                foreach (var p in f)
                                {
                                    // Columns that are excluded, or whose direct parent is
                                    // excluded, add no ordering.
                                    if ((p.IsExcluded || ((null != p.Parent && p.Parent.IsExcluded))))
                                    {
                                        continue;
                                    }
                                    bool s = false;
                                    {
                                        var o = QueryContext.AppliedColumns;
                                        foreach (var t in o)
                                        {
                                            if ((t.Name == p.Name))
                                            {
                                                {
                                                    s = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (!s)
                                    {
                                        AppendResult v;
                                        // This is only reached for a column whose Name is not yet
                                        // in AppliedColumns, and its ordering follows the current
                                        // SortAscending setting.
                                        p.Sorter.Append<ItemType>(ref e, QueryContext.SortAscending, out v, out ok);
                                        if (!ok)
                                        {
                                            return null;
                                        }
                                    }
                                }
                            }
                        }
                        {
                            System.Linq.Expressions.Expression<System.Func<ItemType, bool>> x = null;
                            System.Func<ItemType, bool> predicate = null;
                            {
                                System.Func<ItemType, bool> ar = null;
                                // Reusing FilterExpression's parameter lets the two bodies merge
                                // into one lambda, and otherwise the cached parameter field is
                                // used.
                                var as_ = ((null != FilterExpression) ? FilterExpression.Parameters[0] : (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))));
                                BuildPredicate(entry, FileNames, as_, out x, out predicate, out ok);
                                if (!ok)
                                {
                                    return null;
                                }
                                if ((null != FilterExpression))
                                {
                                    if ((null != x))
                                    {
                                        var by = System.Linq.Expressions.Expression.AndAlso(x.Body, FilterExpression.Body);
                                        x = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(by, as_);
                                        ar = (ItemType d) => predicate.Invoke(d) && FilterPredicate.Invoke(d);
                                    }
                                    else
                                    {
                                        x = FilterExpression;
                                        predicate = FilterPredicate;
                                    }
                                }
                                if ((null != x))
                                {
                                    // The expression form serves IQueryable sequences, and the
                                    // delegate form serves in-memory ones.
                                    e = ((e is System.Linq.IQueryable<ItemType>) ? ((System.Linq.IQueryable<ItemType>)e).AsQueryable().Where(x) : e.Where(ar ?? predicate));
                                }
                            }
                            dt = e;
                        }
                    }
                }
                return dt;
            }
        }
        /// <summary>
        /// This class orders by a third bool? property of FileEntry9 and then applies the same
        /// sorter, column and filter steps as the other two ByFlag classes.
        /// </summary>
        public class ByFlagThirdQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {

            /// <summary>
            /// A null or empty value disables column appending, as in the other ByFlag classes.
            /// </summary>
            protected string[] FileNames = null;

            /// <summary>
            /// The caller's array reference is kept rather than copied.
            /// </summary>
            public ByFlagThirdQuery(string[] names) {
                FileNames = names;
            }

            /// <summary>
            /// The clone shares the FileNames array and the ParameterExpr of this instance.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView17.ByFlagThirdQuery<ItemType>(FileNames){ParameterExpr = this.ParameterExpr};
            }

            /// <summary>
            /// Returns null with ok false as soon as a sorter or BuildPredicate fails, and
            /// otherwise returns the ordered and filtered sequence.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> dt;
                {
                    System.Collections.Generic.IEnumerable<ItemType> e;
                    {
                        ok = true;
                        if (QueryContext.SortAscending)
                        {
                            if (Source is System.Linq.IQueryable<ItemType>)
                            {
                                var dmy = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                                var exe = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                // This getter name must stay in step with the property read in the
                                // in-memory branch below.
                                var exp = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(exe, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___208263238", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[] {}, null));
                                var ord = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(exp, exe);
                                e = dmy.OrderBy(ord);
                            }
                            else
                            {
                                // With descending order the bool? keys come out true, false, null,
                                // and with ascending order null, false, true.
                                e = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__208263238);
                            }
                        }
                        else
                        {
                            if (Source is System.Linq.IQueryable<ItemType>)
                            {
                                var dmy = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                                var exe = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                var exp = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(exe, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___208263238", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[] {}, null));
                                var ord = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(exp, exe);
                                e = dmy.OrderByDescending(ord);
                            }
                            else
                            {
                                e = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__208263238);
                            }
                        }
                        // Only when a primary column is set does its sorter get a chance to
                        // reshape e.
                        if (null != QueryContext.PrimaryColumn)
                        {
                            {
                                QueryContext.PrimaryColumn.Sorter.ApplyTo<ItemType>(ref e, out ok);
                                if (!ok)
                                {
                                    return null;
                                }
                            }
                        }
                        // Named columns are matched against AllColumns with case-sensitive string
                        // equality.
                        if (null != FileNames && 0 < FileNames.Length)
                        {
                            System.Collections.Generic.IEnumerable<FileNode> f;
                            {
                                f = (from FileNode d in QueryContext.AllColumns
                                     where (System.Linq.Enumerable.Contains(FileNames, d.Name))
                                     select d);
                            }
                            {
                                foreach (var p in f)
                                {
                                    // Exclusion is checked on the column and its direct parent
                                    // only.
                                    if ((p.IsExcluded || ((null != p.Parent && p.Parent.IsExcluded))))
                                    {
                                        continue;
                                    }
                                    bool s = false;
                                    {
                                        var o = QueryContext.AppliedColumns;
                                        foreach (var t in o)
                                        {
                                            if ((t.Name == p.Name))
                                            {
                                                {
                                                    s = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (!s)
                                    {
                                        AppendResult v;
                                        // Append may replace e through the ref parameter, and its
                                        // AppendResult is ignored.
                                        p.Sorter.Append<ItemType>(ref e, QueryContext.SortAscending, out v, out ok);
                                        if (!ok)
                                        {
                                            return null;
                                        }
                                    }
                                }
                            }
                        }
                        {
                            System.Linq.Expressions.Expression<System.Func<ItemType, bool>> x = null;
                            System.Func<ItemType, bool> predicate = null;
                            {
                                System.Func<ItemType, bool> ar = null;
                                // Sharing one parameter between BuildPredicate's body and
                                // FilterExpression's body is what makes the AndAlso merge valid.
                                var as_ = ((null != FilterExpression) ? FilterExpression.Parameters[0] : (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))));
                                BuildPredicate(entry, FileNames, as_, out x, out predicate, out ok);
                                if (!ok)
                                {
                                    return null;
                                }
                                if ((null != FilterExpression))
                                {
                                    if ((null != x))
                                    {
                                        var by = System.Linq.Expressions.Expression.AndAlso(x.Body, FilterExpression.Body);
                                        x = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(by, as_);
                                        ar = (ItemType d) => predicate.Invoke(d) && FilterPredicate.Invoke(d);
                                    }
                                    else
                                    {
                                        x = FilterExpression;
                                        predicate = FilterPredicate;
                                    }
                                }
                                if ((null != x))
                                {
                                    // When x is null no Where is added, so the result carries
                                    // ordering only.
                                    e = ((e is System.Linq.IQueryable<ItemType>) ? ((System.Linq.IQueryable<ItemType>)e).AsQueryable().Where(x) : e.Where(ar ?? predicate));
                                }
                            }
                            dt = e;
                        }
                    }
                }
                return dt;
            }
        }
        public partial class ColumnOneQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {

            /// <summary>
            /// The name list stays null unless the constructor sets it.
            /// </summary>
            protected string[] FileNames = null;

            /// <summary>
            /// The array reference is stored without copying, so the caller and this query share
            /// it.
            /// </summary>
            public ColumnOneQuery(string[] names) {
                FileNames = names;
            }

            /// <summary>
            /// The copy keeps the same FileNames array and ParameterExpr. This method copies no
            /// other state.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView17.ColumnOneQuery<ItemType>(FileNames){ParameterExpr = this.ParameterExpr};
            }
        }
    }
}
