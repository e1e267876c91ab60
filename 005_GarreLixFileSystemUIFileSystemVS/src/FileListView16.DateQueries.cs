/*
 * Builds lazily evaluated, sorted and filtered item sequences for a file list view. Each Enumerate
 * shown first orders Source by one nullable key read from the item as FileRecord29. That key is
 * built as an expression tree when Source is IQueryable and as a delegate otherwise, in the
 * direction QueryContext.IsAscending gives. It then lets the primary sort's sorter extend the
 * ordering and appends sorters of enabled, non-excluded sort nodes whose names match the query's
 * name array. Finally it applies a Where built by BuildPredicate, ANDed with FilterExpression when
 * one is set. A failing step returns null with success false, and Clone copies the name array
 * reference and ParameterExpr into a new instance.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListView16 : System.Windows.DependencyObject, IPagedDocument {
        public partial class ModifiedDateQuery<ItemType> : FileListView16.FileQueryBase<ItemType>  where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Returns a deferred query, so nothing runs against Source until the caller enumerates
            /// the result. Here entry is passed on only to BuildPredicate. Callers must test
            /// success, because each failure path returns null rather than a partly built sequence.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate( GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
            	// Each later step overwrites success through its own out argument, and the first
            	// false ends the method.
            	success = true;
                // Orders Source by the nullable DateTime __2089201813. For an IQueryable source
                // the key is an expression tree: the item is converted with TypeAs to
                // FileRecord29, then read through the IFileEntry getter found by reflection. This
                // is needed because Queryable.OrderBy takes an Expression that a provider can
                // translate. Other sources get the same key as a delegate through
                // Enumerable.OrderBy. If the accessor name string is not found, GetMethod yields
                // null and Expression.Property throws, so renaming the property means changing
                // that string in both direction branches.
                System.Collections.Generic.IEnumerable<ItemType> e; if(QueryContext.IsAscending)
				       if(Source is System.Linq.IQueryable<ItemType>) {System.Linq.IQueryable<ItemType> q = (System.Linq.Queryable.AsQueryable<ItemType>(Source)); System.Linq.Expressions.ParameterExpression p0 = (System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")); System.Linq.Expressions.MemberExpression member = (System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression.TypeAs(p0, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___2089201813", (((System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) | System.Reflection.BindingFlags.Instance)), null, (new System.Type[] {  }), null))); System.Linq.Expressions.ParameterExpression[] parameterExpressions = new System.Linq.Expressions.ParameterExpression[1]; parameterExpressions[0] = p0; e = (System.Linq.Queryable.OrderBy<ItemType, System.Nullable<System.DateTime>>(q, (System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(member, parameterExpressions)))); }
					   else
				       e = (System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<System.DateTime>>(Source, new System.Func<ItemType, System.Nullable<System.DateTime>>((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)).__2089201813)));
			        else
				       if(Source is System.Linq.IQueryable<ItemType>) {System.Linq.IQueryable<ItemType> q = (System.Linq.Queryable.AsQueryable<ItemType>(Source)); System.Linq.Expressions.ParameterExpression p0 = (System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")); System.Linq.Expressions.MemberExpression member = (System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression.TypeAs(p0, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___2089201813", (((System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) | System.Reflection.BindingFlags.Instance)), null, (new System.Type[] {  }), null))); System.Linq.Expressions.ParameterExpression[] parameterExpressions = new System.Linq.Expressions.ParameterExpression[1]; parameterExpressions[0] = p0; e = (System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(q, (System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(member, parameterExpressions)))); }
					   else
				       e = (System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(Source, new System.Func<ItemType, System.Nullable<System.DateTime>>((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)).__2089201813)));
                // The primary sort's sorter may replace e through ref. Next, each node in
                // QueryContext.SortNodes whose Name occurs in ModifiedFilterNames gets its sorter
                // appended. A node is skipped if it or its direct parent is disabled, or if an
                // ExcludedNodes entry has the same name. Example: names {"a","b"}, nodes a
                // (enabled), b (parent disabled) and c, no exclusions, so only a's sorter is
                // appended and c never matches. Names compare with case-sensitive ordinal
                // equality. A null or empty name array skips this step, and appendResult is
                // discarded.
                if(QueryContext.PrimarySort != null) { QueryContext.PrimarySort.Sorter.ApplyChain<ItemType>(ref e, out success); if(!success) return null; } if(ModifiedFilterNames != null && ModifiedFilterNames.Length > 0) {System.Collections.Generic.IEnumerable<FileNode> incs = System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes, (FileNode d) => System.Linq.Enumerable.Contains<string>(ModifiedFilterNames, d.Name)); FileNode[] excls = QueryContext.ExcludedNodes; foreach(var inc in incs) {if(!inc.IsDisabled && !(inc.Parent != null && inc.Parent.IsDisabled)) {bool isExcl = false; foreach(var excl in excls)if(excl.Name == inc.Name) {isExcl = true; break;} if(!isExcl) {AppendResult appendResult; inc.Sorter.Append<ItemType>(ref e, new bool?(QueryContext.IsAscending), out appendResult, out success); if(!success) return null;}}}}
                // The predicate parameter is FilterExpression's own parameter when a filter
                // exists. Otherwise it is the parameter member, created on first use and reused
                // afterwards. BuildPredicate must get this same ParameterExpression instance,
                // because the next step joins both bodies under one lambda. A body that refers to
                // a different parameter object would fail when the tree is compiled or translated.
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> where = null; System.Func<ItemType, bool> wName = null; System.Linq.Expressions.ParameterExpression filterParam = (this.FilterExpression != null) ? this.FilterExpression.Parameters[0] : (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))); this.BuildPredicate(entry, ModifiedFilterNames, filterParam, out where, out wName, out success); if(!success) return null;
				// With a FilterExpression, both forms of the predicate are combined. The tree uses
				// AndAlso with BuildPredicate's condition first, so the filter body is evaluated
				// only when that condition holds. The delegate wraps the previous wName with
				// FilterPredicate. wBase holds the old delegate because a lambda capturing wName
				// itself would see the reassigned variable and call itself. If BuildPredicate
				// produced no tree, the filter alone is used.
				if(this.FilterExpression != null) {if(where != null) {System.Linq.Expressions.Expression exp = (System.Linq.Expressions.Expression.AndAlso(where.Body, this.FilterExpression.Body)); System.Linq.Expressions.ParameterExpression[] parameterExpressions = new System.Linq.Expressions.ParameterExpression[1]; parameterExpressions[0] = filterParam; where = (System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(exp, parameterExpressions)); System.Func<ItemType, bool> wBase = wName; wName = (d) => wBase(d) && this.FilterPredicate(d);} else {where = this.FilterExpression; wName = this.FilterPredicate;}}
				// The filter form follows e's type after the sort chain, not Source's type: an
				// IQueryable keeps the tree, and anything else uses the delegate. Where applied
				// after OrderBy keeps the order. With no predicate at all, the sorted sequence is
				// returned unfiltered.
				if(where != null) {if(e is System.Linq.IQueryable<ItemType>) e = System.Linq.Queryable.Where<ItemType>((e as System.Linq.IQueryable<ItemType>), where); else e = System.Linq.Enumerable.Where<ItemType>(e, wName); }return e;
            }
        }
        /// <summary>
        /// Same pipeline as ModifiedDateQuery.Enumerate, but the main key is the nullable long
        /// __1918805074 and the names come from NameFilter given at construction.
        /// </summary>
        public class FileIdSource21<ItemType> : FileListView16.FileQueryBase<ItemType>  where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Names of the sort nodes whose sorters Enumerate appends, also handed to
            /// BuildPredicate; null or empty turns the append step off.
            /// </summary>
            protected string[] NameFilter = null;
            /// <summary>
            /// Keeps the caller's array itself, not a copy, so later changes to that array show up
            /// in this query.
            /// </summary>
            public FileIdSource21(string[] names): base() { NameFilter = names;}
            /// <summary>
            /// The clone shares the same NameFilter array and carries over ParameterExpr; no other
            /// member is set by this initializer.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() { return (new FileListView16.FileIdSource21<ItemType>(NameFilter) {ParameterExpr = ParameterExpr});}
            /// <summary>
            /// Returns null with success false on the first failing step; otherwise returns a
            /// deferred, sorted and possibly filtered sequence.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate( GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
            	success = true;
                // Sorts by __1918805074 through the get___1918805074 accessor. With in-memory
                // sorting, null keys come first when ascending and last when descending, following
                // the default Nullable comparer.
                System.Collections.Generic.IEnumerable<ItemType> e; if(QueryContext.IsAscending)
				       if(Source is System.Linq.IQueryable<ItemType>) {System.Linq.IQueryable<ItemType> q = (System.Linq.Queryable.AsQueryable<ItemType>(Source)); System.Linq.Expressions.ParameterExpression p0 = (System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")); System.Linq.Expressions.MemberExpression member = (System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression.TypeAs(p0, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1918805074", (((System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) | System.Reflection.BindingFlags.Instance)), null, (new System.Type[] {  }), null))); System.Linq.Expressions.ParameterExpression[] parameterExpressions = new System.Linq.Expressions.ParameterExpression[1]; parameterExpressions[0] = p0; e = (System.Linq.Queryable.OrderBy<ItemType, System.Nullable<long>>(q, (System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<long>>>(member, parameterExpressions)))); }
					   else
				       e = (System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<long>>(Source, new System.Func<ItemType, System.Nullable<long>>((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)).__1918805074)));
			        else
				       if(Source is System.Linq.IQueryable<ItemType>) {System.Linq.IQueryable<ItemType> q = (System.Linq.Queryable.AsQueryable<ItemType>(Source)); System.Linq.Expressions.ParameterExpression p0 = (System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")); System.Linq.Expressions.MemberExpression member = (System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression.TypeAs(p0, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1918805074", (((System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) | System.Reflection.BindingFlags.Instance)), null, (new System.Type[] {  }), null))); System.Linq.Expressions.ParameterExpression[] parameterExpressions = new System.Linq.Expressions.ParameterExpression[1]; parameterExpressions[0] = p0; e = (System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<long>>(q, (System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<long>>>(member, parameterExpressions)))); }
					   else
				       e = (System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<long>>(Source, new System.Func<ItemType, System.Nullable<long>>((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)).__1918805074)));
                // Same chain and append rules as in ModifiedDateQuery, driven by NameFilter; a
                // node listed twice in SortNodes has its sorter appended twice.
                if(QueryContext.PrimarySort != null) { QueryContext.PrimarySort.Sorter.ApplyChain<ItemType>(ref e, out success); if(!success) return null; } if(NameFilter != null && NameFilter.Length > 0) {System.Collections.Generic.IEnumerable<FileNode> incs = System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes, (FileNode d) => System.Linq.Enumerable.Contains<string>(NameFilter, d.Name)); FileNode[] excls = QueryContext.ExcludedNodes; foreach(var inc in incs) {if(!inc.IsDisabled && !(inc.Parent != null && inc.Parent.IsDisabled)) {bool isExcl = false; foreach(var excl in excls)if(excl.Name == inc.Name) {isExcl = true; break;} if(!isExcl) {AppendResult appendResult; inc.Sorter.Append<ItemType>(ref e, new bool?(QueryContext.IsAscending), out appendResult, out success); if(!success) return null;}}}}
                // filterParam has to be the parameter that FilterExpression already uses, so the
                // combined lambda below has one consistent parameter.
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> where = null; System.Func<ItemType, bool> wName = null; System.Linq.Expressions.ParameterExpression filterParam = (this.FilterExpression != null) ? this.FilterExpression.Parameters[0] : (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))); this.BuildPredicate(entry, NameFilter, filterParam, out where, out wName, out success); if(!success) return null;
				// AndAlso keeps BuildPredicate's condition first, and the delegate form mirrors it
				// so both paths filter alike.
				if(this.FilterExpression != null) {if(where != null) {System.Linq.Expressions.Expression exp = (System.Linq.Expressions.Expression.AndAlso(where.Body, this.FilterExpression.Body)); System.Linq.Expressions.ParameterExpression[] parameterExpressions = new System.Linq.Expressions.ParameterExpression[1]; parameterExpressions[0] = filterParam; where = (System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(exp, parameterExpressions)); System.Func<ItemType, bool> wBase = wName; wName = (d) => wBase(d) && this.FilterPredicate(d);} else {where = this.FilterExpression; wName = this.FilterPredicate;}}
				// e may have stopped being IQueryable after the sorter calls, so the branch is
				// chosen on e and not on Source.
				if(where != null) {if(e is System.Linq.IQueryable<ItemType>) e = System.Linq.Queryable.Where<ItemType>((e as System.Linq.IQueryable<ItemType>), where); else e = System.Linq.Enumerable.Where<ItemType>(e, wName); }return e;
            }
        }
        /// <summary>
        /// Same pipeline again, with the nullable DateTime _380215588 as the main sort key.
        /// </summary>
        public class CreatedDateQuery<ItemType> : FileListView16.FileQueryBase<ItemType>  where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Null or empty skips the append step, and is passed as is to BuildPredicate.
            /// </summary>
            protected string[] NameFilter = null;
            /// <summary>
            /// The array is shared with the caller, not copied.
            /// </summary>
            public CreatedDateQuery(string[] names): base() { NameFilter = names;}
            /// <summary>
            /// Clone keeps the NameFilter reference and ParameterExpr, so original and copy see the
            /// same name array.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() { return (new FileListView16.CreatedDateQuery<ItemType>(NameFilter) {ParameterExpr = ParameterExpr});}
            /// <summary>
            /// Callers must check success before using the result, because failures return null.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate( GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
            	success = true;
                // Key access goes through get__380215588 on IFileEntry in the tree branch and
                // through the same property in the delegate branch, so both paths sort by one
                // value.
                System.Collections.Generic.IEnumerable<ItemType> e; if(QueryContext.IsAscending)
				       if(Source is System.Linq.IQueryable<ItemType>) {System.Linq.IQueryable<ItemType> q = (System.Linq.Queryable.AsQueryable<ItemType>(Source)); System.Linq.Expressions.ParameterExpression p0 = (System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")); System.Linq.Expressions.MemberExpression member = (System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression.TypeAs(p0, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__380215588", (((System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) | System.Reflection.BindingFlags.Instance)), null, (new System.Type[] {  }), null))); System.Linq.Expressions.ParameterExpression[] parameterExpressions = new System.Linq.Expressions.ParameterExpression[1]; parameterExpressions[0] = p0; e = (System.Linq.Queryable.OrderBy<ItemType, System.Nullable<System.DateTime>>(q, (System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(member, parameterExpressions)))); }
					   else
				       e = (System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<System.DateTime>>(Source, new System.Func<ItemType, System.Nullable<System.DateTime>>((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))._380215588)));
			        else
				       if(Source is System.Linq.IQueryable<ItemType>) {System.Linq.IQueryable<ItemType> q = (System.Linq.Queryable.AsQueryable<ItemType>(Source)); System.Linq.Expressions.ParameterExpression p0 = (System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")); System.Linq.Expressions.MemberExpression member = (System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression.TypeAs(p0, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__380215588", (((System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) | System.Reflection.BindingFlags.Instance)), null, (new System.Type[] {  }), null))); System.Linq.Expressions.ParameterExpression[] parameterExpressions = new System.Linq.Expressions.ParameterExpression[1]; parameterExpressions[0] = p0; e = (System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(q, (System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.DateTime>>>(member, parameterExpressions)))); }
					   else
				       e = (System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(Source, new System.Func<ItemType, System.Nullable<System.DateTime>>((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))._380215588)));
                // A failure in ApplyChain or in any Append stops the method at once, leaving
                // success false and returning null.
                if(QueryContext.PrimarySort != null) { QueryContext.PrimarySort.Sorter.ApplyChain<ItemType>(ref e, out success); if(!success) return null; } if(NameFilter != null && NameFilter.Length > 0) {System.Collections.Generic.IEnumerable<FileNode> incs = System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes, (FileNode d) => System.Linq.Enumerable.Contains<string>(NameFilter, d.Name)); FileNode[] excls = QueryContext.ExcludedNodes; foreach(var inc in incs) {if(!inc.IsDisabled && !(inc.Parent != null && inc.Parent.IsDisabled)) {bool isExcl = false; foreach(var excl in excls)if(excl.Name == inc.Name) {isExcl = true; break;} if(!isExcl) {AppendResult appendResult; inc.Sorter.Append<ItemType>(ref e, new bool?(QueryContext.IsAscending), out appendResult, out success); if(!success) return null;}}}}
                // BuildPredicate receives the names and the shared parameter; its false result
                // ends the method with null.
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> where = null; System.Func<ItemType, bool> wName = null; System.Linq.Expressions.ParameterExpression filterParam = (this.FilterExpression != null) ? this.FilterExpression.Parameters[0] : (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))); this.BuildPredicate(entry, NameFilter, filterParam, out where, out wName, out success); if(!success) return null;
				// Without a BuildPredicate tree, FilterExpression and FilterPredicate are used
				// unchanged.
				if(this.FilterExpression != null) {if(where != null) {System.Linq.Expressions.Expression exp = (System.Linq.Expressions.Expression.AndAlso(where.Body, this.FilterExpression.Body)); System.Linq.Expressions.ParameterExpression[] parameterExpressions = new System.Linq.Expressions.ParameterExpression[1]; parameterExpressions[0] = filterParam; where = (System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(exp, parameterExpressions)); System.Func<ItemType, bool> wBase = wName; wName = (d) => wBase(d) && this.FilterPredicate(d);} else {where = this.FilterExpression; wName = this.FilterPredicate;}}
				// Returns the sorted sequence, filtered only when some predicate was produced.
				if(where != null) {if(e is System.Linq.IQueryable<ItemType>) e = System.Linq.Queryable.Where<ItemType>((e as System.Linq.IQueryable<ItemType>), where); else e = System.Linq.Enumerable.Where<ItemType>(e, wName); }return e;
            }
        }
        public partial class AccessedDateQuery<ItemType> : FileListView16.FileQueryBase<ItemType>  where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Holds the names this query matches against sort nodes; shared with clones.
            /// </summary>
            protected string[] NameFilter = null;
            /// <summary>
            /// Stores the given array reference directly; null is allowed and disables name-based
            /// appends.
            /// </summary>
            public AccessedDateQuery(string[] names): base() { NameFilter = names;}
            /// <summary>
            /// The new instance shares NameFilter and takes over ParameterExpr from this one.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() { return (new FileListView16.AccessedDateQuery<ItemType>(NameFilter) {ParameterExpr = ParameterExpr});}
        }
    }
}
