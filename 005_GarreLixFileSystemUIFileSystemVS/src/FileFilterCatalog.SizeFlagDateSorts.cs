/*
 * Defines four catalog data sources that each turn Source into a sorted, filtered sequence, keyed
 * first on FileSize, AltSize, Flag or Date, in the direction given by QueryContext.IsAscending.
 * EnumerateSource follows one fixed order. It sorts by the key, lets the current sort node's
 * column act on the result, and appends columns for named nodes that are visible and not already
 * active. It then applies a filter from BuildExpression, joined with any FilterExpression. When
 * Source is an IQueryable, every step stays on expression trees so a query provider can translate
 * them; otherwise it uses delegates. A failure at any step returns null with success false.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	
	public partial class FileFilterCatalog : System.Windows.DependencyObject, IPagedDocument {
		
		public partial class FolderIdGroupSource<ItemType> : FileFilterCatalog.DataSource<ItemType>
		where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 {
			/// <summary>
			/// Builds the sequence lazily, so no record is read here. The caller enumerates the
			/// result, and a null return always comes with success set to false.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> EnumerateSource(
						GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 filterRecord, out bool success) {
				System.Collections.Generic.IEnumerable<ItemType> d;
				System.Collections.Generic.IEnumerable<FileNode> e;
				FileNode[] f;
				bool p;
				AppendResult t;
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> v;
				System.Func<ItemType, bool> x;
				System.Linq.Expressions.ParameterExpression ar;
				// Starts true so that a run with no sort node, no matching names and a successful
				// build reports success.
				success = true;
				if (QueryContext.IsAscending) {
					// The IQueryable branch passes a lambda expression that a provider can
					// translate, while the in-memory branch needs a compiled delegate instead.
					if (Source is System.Linq.IQueryable<ItemType>) {
						d = System.Linq.Queryable.OrderBy<ItemType, long?>(System.Linq.Queryable.AsQueryable<ItemType>(Source), r => r.FileSize);
					}
					else {
						// In memory, Comparer<long?>.Default puts records with a null FileSize
						// before all sized ones, and OrderByDescending moves them to the end.
						d = System.Linq.Enumerable.OrderBy<ItemType, long?>(Source, SelectSizeAscending);
					}
				}
				else {
					if (Source is System.Linq.IQueryable<ItemType>) {
						d = System.Linq.Queryable.OrderByDescending<ItemType, long?>(System.Linq.Queryable.AsQueryable<ItemType>(Source), r => r.FileSize);
					}
					else {
						d = System.Linq.Enumerable.OrderByDescending<ItemType, long?>(Source, SelectSizeDescending);
					}
				}
				// d goes by ref so the current sort node's column can replace the ordered
				// sequence. Its failure aborts the run before any name columns are appended.
				if (QueryContext.CurrentSortNode != null) {
					QueryContext.CurrentSortNode.Column.ApplyTo<ItemType>(
						ref d, out success);
					if (!success) return null;
				}
				// For example, with nameFilters {"Size","Owner"}, AllNodes {Size, Owner, Tag} and
				// ActiveNodes {Size}, only Owner gets its column appended, provided neither it nor
				// its parent is hidden.
				if (nameFilters != null && nameFilters.Length > 0) {
					e = System.Linq.Enumerable.Where<FileNode>(QueryContext.AllNodes, MatchesSizeName);
					f = QueryContext.ActiveNodes;
					foreach (FileNode o in e) {
						// Skips a hidden node, and also a node whose direct parent is hidden. Only
						// one level of parent is checked.
						if (o.IsHidden ||
								o.Parent != null
										&& o.Parent.IsHidden) continue;
						p = false;
						// Linear scan that matches active nodes by Name with ordinal string
						// equality, not by reference. A node with the same name as an active one
						// is never appended twice.
						foreach (FileNode s in f) {
							if (s.Name == o.Name) {
								p = true;
								break;
							}
						}
						if (!p) {
							// Every appended column gets the same direction as the primary key.
							// Each node from AllNodes that passes the checks is appended in
							// enumeration order, including nodes that share a name.
							o.Column.Append<ItemType>(ref d, 
									new System.Nullable<bool>(QueryContext.IsAscending), out t, out success);
							if (!success) return null;
						}
					}
				}
				v = null;
				System.Func<ItemType, bool> predicate = null;
				x = null;
				// Reuses the parameter inside FilterExpression because its Body refers to that
				// exact instance. A new parameter would leave the combined lambda with an unbound
				// variable. Without a FilterExpression, one parameter is created on first use and
				// cached in parameterExpression for later calls.
				ar = (FilterExpression != null)
						? FilterExpression.Parameters[0]
						: (parameterExpression ?? (parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				BuildExpression(filterRecord, nameFilters, ar, out v, out predicate, out success);
				if (!success) return null;
				if (FilterExpression != null) {
					if (v != null) {
						// The built filter comes first, so AndAlso short-circuits and skips
						// FilterExpression for records it rejects.
						var body = System.Linq.Expressions.Expression.AndAlso(v.Body, FilterExpression.Body);
						v = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, ar);
						// Delegate twin of the combined expression, used only on the in-memory
						// path below.
						x = ex => predicate(ex)
										&& CompiledFilter(ex);
					}
					else {
						// Only the catalog's own filter applies here, both as an expression and as
						// the compiled CompiledFilter delegate.
						v = FilterExpression;
						predicate = CompiledFilter;
					}
				}
				if (v != null) {
					// The choice depends on what d is after sorting and appending, not on Source.
					// A column that replaced d can therefore switch the filtering between
					// expression and delegate form.
					if (d is System.Linq.IQueryable<ItemType>)
						d = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(d), v);
					else d = System.Linq.Enumerable.Where<ItemType>(d, x ?? predicate);
				}
				return d;
			}
			/// <summary>
			/// The ascending and descending selectors return the same key. The direction comes only
			/// from OrderBy versus OrderByDescending.
			/// </summary>
			private static long? SelectSizeAscending(ItemType d) {
				long? dG;
				dG=d.FileSize;
				return dG;
			}
			private static long? SelectSizeDescending(ItemType d) {
				long? dG;
				dG=d.FileSize;
				return dG;
			}
			/// <summary>
			/// Array Contains uses default string equality, so the match is case-sensitive and
			/// exact.
			/// </summary>
			private bool MatchesSizeName(FileNode d) {
				return System.Linq.Enumerable.Contains<string>(nameFilters, d.Name);
			}
		}
		
		/// <summary>
		/// Same pipeline as the size source, with AltSize as the primary key. Its name list is set
		/// once in the constructor and may be null, which skips the name step.
		/// </summary>
		public class AltSizeSortQuery<ItemType> : FileFilterCatalog.DataSource<ItemType>
		where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 {
			protected string[] nameFilters = null;
			public AltSizeSortQuery(string[] names)
			: base() {
				nameFilters = names;
			}
			/// <summary>
			/// The copy shares the same nameFilters array instance and takes over ParameterExpr.
			/// Whatever else the base constructor sets starts fresh.
			/// </summary>
			public override QueryCopy Clone() {
				AltSizeSortQuery<ItemType> x = new FileFilterCatalog.AltSizeSortQuery<ItemType>(nameFilters);
				x.ParameterExpr = ParameterExpr;
				return x;
			}
			public override System.Collections.Generic.IEnumerable<ItemType> EnumerateSource(
						GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 filterRecord, out bool success) {
				System.Collections.Generic.IEnumerable<ItemType> d;
				System.Collections.Generic.IEnumerable<FileNode> e;
				FileNode[] f;
				bool p;
				AppendResult t;
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> v;
				System.Func<ItemType, bool> x;
				System.Linq.Expressions.ParameterExpression ar;
				success = true;
				if (QueryContext.IsAscending) {
					if (Source is System.Linq.IQueryable<ItemType>) {
						// Records with a null AltSize sort first in ascending order.
						d = System.Linq.Queryable.OrderBy<ItemType, long?>(System.Linq.Queryable.AsQueryable<ItemType>(Source), r => r.AltSize);
					}
					else {
						d = System.Linq.Enumerable.OrderBy<ItemType, long?>(Source, SelectAltSizeAscending);
					}
				}
				else {
					if (Source is System.Linq.IQueryable<ItemType>) {
						d = System.Linq.Queryable.OrderByDescending<ItemType, long?>(System.Linq.Queryable.AsQueryable<ItemType>(Source), r => r.AltSize);
					}
					else {
						d = System.Linq.Enumerable.OrderByDescending<ItemType, long?>(Source, SelectAltSizeDescending);
					}
				}
				if (QueryContext.CurrentSortNode != null) {
					QueryContext.CurrentSortNode.Column.ApplyTo<ItemType>(
						ref d, out success);
					if (!success) return null;
				}
				if (nameFilters != null && nameFilters.Length > 0) {
					// Only nodes whose Name is listed in nameFilters are considered for appending.
					e = System.Linq.Enumerable.Where<FileNode>(QueryContext.AllNodes, MatchesAltSizeName);
					f = QueryContext.ActiveNodes;
					foreach (FileNode o in e) {
						if (o.IsHidden ||
								o.Parent != null
										&& o.Parent.IsHidden) continue;
						p = false;
						foreach (FileNode s in f) {
							if (s.Name == o.Name) {
								p = true;
								break;
							}
						}
						if (!p) {
							// A failed append stops the whole run and discards d.
							o.Column.Append<ItemType>(ref d, 
									new System.Nullable<bool>(QueryContext.IsAscending), out t, out success);
							if (!success) return null;
						}
					}
				}
				v = null;
				System.Func<ItemType, bool> predicate = null;
				x = null;
				ar = (FilterExpression != null)
						? FilterExpression.Parameters[0]
						: (parameterExpression ?? (parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				// nameFilters is passed on too, so the built filter sees the same names as the
				// column step.
				BuildExpression(filterRecord, nameFilters, ar, out v, out predicate, out success);
				if (!success) return null;
				if (FilterExpression != null) {
					if (v != null) {
						var body = System.Linq.Expressions.Expression.AndAlso(v.Body, FilterExpression.Body);
						v = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, ar);
						x = ex => predicate(ex)
										&& CompiledFilter(ex);
					}
					else {
						v = FilterExpression;
						predicate = CompiledFilter;
					}
				}
				if (v != null) {
					if (d is System.Linq.IQueryable<ItemType>)
						d = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(d), v);
					else d = System.Linq.Enumerable.Where<ItemType>(d, x ?? predicate);
				}
				// Ordered and possibly filtered sequence, still deferred.
				return d;
			}
			/// <summary>
			/// The descending twin below is identical.
			/// </summary>
			private static long? SelectAltSizeAscending(ItemType d) {
				long? dG;
				dG=d.AltSize;
				return dG;
			}
			private static long? SelectAltSizeDescending(ItemType d) {
				long? dG;
				dG=d.AltSize;
				return dG;
			}
			private bool MatchesAltSizeName(FileNode d) {
				return System.Linq.Enumerable.Contains<string>(nameFilters, d.Name);
			}
		}
		
		/// <summary>
		/// Sorts on the nullable Flag. Comparer&lt;bool?&gt;.Default orders null before false
		/// before true when ascending, and the reverse when descending.
		/// </summary>
		public class FlagSortQuery<ItemType> : FileFilterCatalog.DataSource<ItemType>
		where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 {
			protected string[] nameFilters = null;
			public FlagSortQuery(string[] names)
			: base() {
				nameFilters = names;
			}
			/// <summary>
			/// Clone keeps the same name array and ParameterExpr, as the other sources do.
			/// </summary>
			public override QueryCopy Clone() {
				FlagSortQuery<ItemType> x = new FileFilterCatalog.FlagSortQuery<ItemType>(nameFilters);
				x.ParameterExpr = ParameterExpr;
				return x;
			}
			public override System.Collections.Generic.IEnumerable<ItemType> EnumerateSource(
						GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 filterRecord, out bool success) {
				System.Collections.Generic.IEnumerable<ItemType> d;
				System.Collections.Generic.IEnumerable<FileNode> e;
				FileNode[] f;
				bool p;
				AppendResult t;
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> v;
				System.Func<ItemType, bool> x;
				System.Linq.Expressions.ParameterExpression ar;
				success = true;
				if (QueryContext.IsAscending) {
					if (Source is System.Linq.IQueryable<ItemType>) {
						d = System.Linq.Queryable.OrderBy<ItemType, bool?>(System.Linq.Queryable.AsQueryable<ItemType>(Source), r => r.Flag);
					}
					else {
						d = System.Linq.Enumerable.OrderBy<ItemType, bool?>(Source, SelectFlagAscending);
					}
				}
				else {
					if (Source is System.Linq.IQueryable<ItemType>) {
						// The provider receives Flag as a key expression and decides the null
						// ordering itself, which can differ from the in-memory rule.
						d = System.Linq.Queryable.OrderByDescending<ItemType, bool?>(System.Linq.Queryable.AsQueryable<ItemType>(Source), r => r.Flag);
					}
					else {
						d = System.Linq.Enumerable.OrderByDescending<ItemType, bool?>(Source, SelectFlagDescending);
					}
				}
				if (QueryContext.CurrentSortNode != null) {
					QueryContext.CurrentSortNode.Column.ApplyTo<ItemType>(
						ref d, out success);
					if (!success) return null;
				}
				if (nameFilters != null && nameFilters.Length > 0) {
					e = System.Linq.Enumerable.Where<FileNode>(QueryContext.AllNodes, MatchesFlagName);
					f = QueryContext.ActiveNodes;
					foreach (FileNode o in e) {
						if (o.IsHidden ||
								o.Parent != null
										&& o.Parent.IsHidden) continue;
						p = false;
						foreach (FileNode s in f) {
							if (s.Name == o.Name) {
								p = true;
								break;
							}
						}
						if (!p) {
							// Columns are appended after the current sort node has been applied,
							// so they act on a sequence it has already shaped.
							o.Column.Append<ItemType>(ref d, 
									new System.Nullable<bool>(QueryContext.IsAscending), out t, out success);
							if (!success) return null;
						}
					}
				}
				v = null;
				System.Func<ItemType, bool> predicate = null;
				x = null;
				ar = (FilterExpression != null)
						? FilterExpression.Parameters[0]
						: (parameterExpression ?? (parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				// A failed build leaves d unused and returns null.
				BuildExpression(filterRecord, nameFilters, ar, out v, out predicate, out success);
				if (!success) return null;
				if (FilterExpression != null) {
					if (v != null) {
						var body = System.Linq.Expressions.Expression.AndAlso(v.Body, FilterExpression.Body);
						v = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, ar);
						x = ex => predicate(ex)
										&& CompiledFilter(ex);
					}
					else {
						v = FilterExpression;
						predicate = CompiledFilter;
					}
				}
				if (v != null) {
					// An IQueryable keeps the expression form v, and any other sequence gets the
					// delegate.
					if (d is System.Linq.IQueryable<ItemType>)
						d = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(d), v);
					else d = System.Linq.Enumerable.Where<ItemType>(d, x ?? predicate);
				}
				return d;
			}
			/// <summary>
			/// Both Flag selectors return the same value.
			/// </summary>
			private static bool? SelectFlagAscending(ItemType d) {
				bool? dG;
				dG=d.Flag;
				return dG;
			}
			private static bool? SelectFlagDescending(ItemType d) {
				bool? dG;
				dG=d.Flag;
				return dG;
			}
			private bool MatchesFlagName(FileNode d) {
				return System.Linq.Enumerable.Contains<string>(nameFilters, d.Name);
			}
		}
		
		public partial class DateSortQuery<ItemType> : FileFilterCatalog.DataSource<ItemType>
		where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 {
			/// <summary>
			/// Plays the role of nameFilters in the other sources. Null or empty skips the name
			/// step.
			/// </summary>
			protected string[] FilterNames = null;
			public DateSortQuery(string[] names)
			: base() {
				FilterNames = names;
			}
			/// <summary>
			/// The copy shares FilterNames by reference.
			/// </summary>
			public override QueryCopy Clone() {
				DateSortQuery<ItemType> x = new FileFilterCatalog.DateSortQuery<ItemType>(FilterNames);
				x.ParameterExpr = ParameterExpr;
				return x;
			}
			/// <summary>
			/// Same pipeline keyed on the nullable Date, in memory as in the query.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> EnumerateSource(
						GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 filterRecord, out bool success) {
				System.Collections.Generic.IEnumerable<ItemType> d;
				System.Collections.Generic.IEnumerable<FileNode> e;
				FileNode[] f;
				bool p;
				AppendResult t;
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> v;
				System.Func<ItemType, bool> x;
				System.Linq.Expressions.ParameterExpression ar;
				success = true;
				if (QueryContext.IsAscending) {
					if (Source is System.Linq.IQueryable<ItemType>) {
						d = System.Linq.Queryable.OrderBy<ItemType, System.DateTime?>(System.Linq.Queryable.AsQueryable<ItemType>(Source), r => r.Date);
					}
					else {
						// Uses inline lambdas instead of static selectors. A null Date sorts first
						// ascending and last descending.
						d = System.Linq.Enumerable.OrderBy<ItemType, System.DateTime?>(Source, r => r.Date);
					}
				}
				else {
					if (Source is System.Linq.IQueryable<ItemType>) {
						d = System.Linq.Queryable.OrderByDescending<ItemType, System.DateTime?>(System.Linq.Queryable.AsQueryable<ItemType>(Source), r => r.Date);
					}
					else {
						d = System.Linq.Enumerable.OrderByDescending<ItemType, System.DateTime?>(Source, r => r.Date);
					}
				}
				if (QueryContext.CurrentSortNode != null) {
					QueryContext.CurrentSortNode.Column.ApplyTo<ItemType>(
						ref d, out success);
					if (!success) return null;
				}
				if (FilterNames != null && FilterNames.Length > 0) {
					// Reads FilterNames on each call, so a change to the array between runs
					// changes which nodes match.
					e = System.Linq.Enumerable.Where<FileNode>(QueryContext.AllNodes, n => System.Linq.Enumerable.Contains<string>(FilterNames, n.Name));
					f = QueryContext.ActiveNodes;
					foreach (FileNode o in e) {
						if (o.IsHidden ||
								o.Parent != null
										&& o.Parent.IsHidden) continue;
						p = false;
						foreach (FileNode s in f) {
							if (s.Name == o.Name) {
								p = true;
								break;
							}
						}
						if (!p) {
							o.Column.Append<ItemType>(ref d, 
									new System.Nullable<bool>(QueryContext.IsAscending), out t, out success);
							if (!success) return null;
						}
					}
				}
				v = null;
				System.Func<ItemType, bool> predicate = null;
				x = null;
				ar = (FilterExpression != null)
						? FilterExpression.Parameters[0]
						: (parameterExpression ?? (parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				// Receives FilterNames where the other sources pass nameFilters.
				BuildExpression(filterRecord, FilterNames, ar, out v, out predicate, out success);
				if (!success) return null;
				if (FilterExpression != null) {
					if (v != null) {
						var body = System.Linq.Expressions.Expression.AndAlso(v.Body, FilterExpression.Body);
						v = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, ar);
						x = ex => predicate(ex)
										&& CompiledFilter(ex);
					}
					else {
						v = FilterExpression;
						predicate = CompiledFilter;
					}
				}
				if (v != null) {
					if (d is System.Linq.IQueryable<ItemType>)
						d = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(d), v);
					else d = System.Linq.Enumerable.Where<ItemType>(d, x ?? predicate);
				}
				// Deferred result; the sorting and filtering run only when the caller enumerates
				// it.
				return d;
			}
		}
	}
}
#pragma warning restore 1591
