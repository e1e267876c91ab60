/*
 * Defines a generic base data source that finds one record by name, and three query sources that
 * each build a filtered, ordered sequence of records. Each EnumerateSource runs the same pipeline.
 * It orders Source by one key, ascending or descending according to QueryContext._566407612, and
 * keeps the sequence as IQueryable when Source is one so later steps stay queryable. It then lets
 * QueryContext._909329986 transform the sequence, appends contributions from the context nodes
 * named in the constructor array, and finally narrows the result with a predicate from
 * BuildExpression combined with any FilterExpression. Any step that clears succeeded makes the
 * method return null at once.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Threading;
	
	public partial class FileFilterCatalog : System.Windows.DependencyObject , IPagedDocument {
		public abstract partial class DataSource<ItemType> : FileFilterCatalog.ColumnFilterBase where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 {
			/// <summary>
			/// Returns the record whose _935924381 equals targetName and whose _52993035 is false,
			/// or default when there is none. Without GlobalFilterExpression it uses the context
			/// dictionary once FileSystemSyncView is initialized, and scans Source otherwise.
			/// SingleOrDefault throws if two records match.
			/// </summary>
			public override GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 GetFilterTerm(string targetName) {
				ItemType found = default(ItemType);
				GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer e;
				if (GlobalFilterExpression == null) {
					if (FileSystemSyncView.IsInitialized) {
						// A key found with _52993035 true is not returned here and falls through
						// to return found, which is still default.
						if (GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.__399426139._329788840.TryGetValue(targetName, out e) && !e._52993035)
							return e;
					} else
						found = this.Source.Where<ItemType>(d => ((d._935924381 == targetName) && !d._52993035)).SingleOrDefault<ItemType>();
				} else if ((this.Source as System.Linq.IQueryable<ItemType>) != null)
					found = this.Source.AsQueryable<ItemType>().Where<ItemType>(d => ((d._935924381 == targetName) && !d._52993035)).Where<ItemType>(GlobalFilterExpression).SingleOrDefault<ItemType>();
				else if (FileSystemSyncView.IsInitialized) {
					// This branch handles a GlobalFilterExpression with a non-queryable Source, so
					// the cached entry must also pass CompiledPredicate. An entry that is not an
					// ItemType is tested as default(ItemType).
					if (GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.__399426139._329788840.TryGetValue(targetName, out e) && !e._52993035 && CompiledPredicate((object)e is ItemType typed ? typed : default(ItemType)))
						return e;
				} else
					found = this.Source.Where<ItemType>(d => ((d._935924381 == targetName) && !d._52993035)).Where<ItemType>(CompiledPredicate).SingleOrDefault<ItemType>();
				// Reached by every scan branch and by a failed dictionary lookup, so found is
				// default unless a scan matched.
				return found;
			}
			/// <summary>
			/// Static fields here are shared by every instance of the same closed type
			/// DataSource&lt;ItemType&gt;, so two sources over the same ItemType see one set of
			/// values.
			/// </summary>
			private static FilterExpression DefaultKey = new FolderRefNode();
			protected static System.Collections.Generic.Dictionary<FilterExpression, System.Collections.ArrayList> ArrayListsByKey = new System.Collections.Generic.Dictionary<FilterExpression, System.Collections.ArrayList>();
			protected static System.Collections.Generic.Dictionary<string, System.Collections.ArrayList> ArrayListsByName = new System.Collections.Generic.Dictionary<string, System.Collections.ArrayList>();
			/// <summary>
			/// When set, GetFilterTerm switches to filtered lookups. The expression is used for
			/// IQueryable sources and CompiledPredicate for the others, so the two should describe
			/// the same test.
			/// </summary>
			protected static System.Linq.Expressions.Expression<System.Func<ItemType, bool>> GlobalFilterExpression = null;
			protected static System.Func<ItemType, bool> CompiledPredicate = null;
		}
		
		/// <summary>
		/// The ordering key is _935924381. Direction follows QueryContext._566407612 (true
		/// ascending, false descending), whatever the class name says.
		/// </summary>
		public class AscendingNameQuery<ItemType> : FileFilterCatalog.DataSource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 {
			/// <summary>
			/// Null or empty skips the node-append step, but the array is still passed to
			/// BuildExpression.
			/// </summary>
			protected string[] nameFilters = null;
			public AscendingNameQuery(string[] names) {
				this.nameFilters = names;
			}
			/// <summary>
			/// The copy shares the same array reference and takes over ParameterExpr, so changing
			/// the array's elements affects both objects.
			/// </summary>
			public override IQueryCopy Clone() {
				return new FileFilterCatalog.AscendingNameQuery<ItemType>(this.nameFilters) { ParameterExpr = this.ParameterExpr };
			}
			public override System.Collections.Generic.IEnumerable<ItemType> EnumerateSource(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 container, out bool succeeded) {
				System.Collections.Generic.IEnumerable<ItemType> e;
				succeeded = true;
				// Each of the four branches pairs a direction with queryable or enumerable
				// ordering, so a database-backed Source can still translate the sort.
				if (QueryContext._566407612)
					if ((this.Source as System.Linq.IQueryable<ItemType>) != null)
						e = this.Source.AsQueryable<ItemType>().OrderBy<ItemType, string>(d => d._935924381);
					else
						e = this.Source.OrderBy<ItemType, string>(d => d._935924381);
				else if ((this.Source as System.Linq.IQueryable<ItemType>) != null)
					e = this.Source.AsQueryable<ItemType>().OrderByDescending<ItemType, string>(d => d._935924381);
				else
					e = this.Source.OrderByDescending<ItemType, string>(d => d._935924381);
				if (QueryContext._909329986 != null) {
					// The transform may replace e through ref. On failure the method stops before
					// any node is appended.
					QueryContext._909329986._377027632.__1968430632(ref e, out succeeded);
					if (!succeeded)
						return null;
				}
				if (((this.nameFilters != null) && (this.nameFilters.Length > 0))) {
					var excludedNodes = QueryContext.__1125584296;
					// Nodes are picked by Name membership in nameFilters, a linear Contains per
					// node.
					var selectedNodes = QueryContext._976691184.Where(d => this.nameFilters.Contains(d.Name));
					// A node is skipped when its own _213761316 is set, or when its _426120368
					// exists and has _213761316 set.
					foreach (var node in selectedNodes)
						if (node._213761316 || ((node._426120368 != null) && node._426120368._213761316))
							continue;
						else {
						// For example, with filters {"A","B"} and an excluded list holding "B",
						// only node A reaches Append.
						bool excluded = false;
						foreach (var existing in excludedNodes)
							if (existing.Name == node.Name) {
								excluded = true;
								break;
							}
						if (!excluded) {
							AppendResult appendResult;
							// Append may replace e. It receives the same direction flag used for
							// the ordering.
							node._377027632.Append<ItemType>(ref e, QueryContext._566407612, out appendResult, out succeeded);
							if (!succeeded)
								return null;
						}
					}
				}

				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpression = null;
				System.Func<ItemType, bool> predicate = null;
				System.Func<ItemType, bool> combinedPredicate = null;
				
				// Expression trees bind by ParameterExpression identity. Reusing
				// FilterExpression's parameter lets its body be joined with the built body under
				// one lambda. Otherwise a parameter is created once and cached in
				// parameterExpression.
				System.Linq.Expressions.ParameterExpression parameter;
				if (FilterExpression != null)
					parameter = FilterExpression.Parameters[0];
				else
					parameter = parameterExpression ?? (parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));

				// BuildExpression may return a null expression. In that case e stays unfiltered
				// unless FilterExpression supplies one below.
				this.BuildExpression(container, this.nameFilters, parameter, out predicateExpression, out predicate, out succeeded);
				if (!succeeded)
					return null;
				else if (FilterExpression != null) {
					if (predicateExpression != null) {
						// The combined lambda requires both the built test and FilterExpression to
						// pass. It is used when e is queryable.
						predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body), new[] { parameter });
						// This is the delegate form of the same test for in-memory sequences. It
						// captures the local predicate and calls CompiledFilter.
						combinedPredicate = (d => (predicate(d) && this.CompiledFilter(d)));
					} else {
						// With nothing built, FilterExpression alone filters, and CompiledFilter
						// is its delegate form.
						predicateExpression = FilterExpression;
						predicate = this.CompiledFilter;
					}
				}
				if (predicateExpression != null)
					e = ((e as System.Linq.IQueryable<ItemType>) != null) ? e.AsQueryable().Where(predicateExpression) : e.Where(combinedPredicate ?? predicate);
				return e;
			}
		}
		
		/// <summary>
		/// This is the same pipeline as AscendingNameQuery, ordered by __1866732736 with the
		/// direction again taken from QueryContext._566407612.
		/// </summary>
		public class AscendingCodeQuery<ItemType> : FileFilterCatalog.DataSource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 {
			protected string[] nameFilters = null;
			public AscendingCodeQuery(string[] names) {
				this.nameFilters = names;
			}
			public override IQueryCopy Clone() {
				// Shares nameFilters with the copy and carries over ParameterExpr.
				return new FileFilterCatalog.AscendingCodeQuery<ItemType>(this.nameFilters) { ParameterExpr = this.ParameterExpr };
			}
			public override System.Collections.Generic.IEnumerable<ItemType> EnumerateSource(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 container, out bool succeeded) {
				System.Collections.Generic.IEnumerable<ItemType> e;
				succeeded = true;
				// Only the key selector differs from the name query. Everything from the transform
				// step onward matches it.
				if (QueryContext._566407612)
					if ((this.Source as System.Linq.IQueryable<ItemType>) != null)
						e = this.Source.AsQueryable<ItemType>().OrderBy<ItemType, string>(d => d.__1866732736);
					else
						e = this.Source.OrderBy<ItemType, string>(d => d.__1866732736);
				else if ((this.Source as System.Linq.IQueryable<ItemType>) != null)
					e = this.Source.AsQueryable<ItemType>().OrderByDescending<ItemType, string>(d => d.__1866732736);
				else
					e = this.Source.OrderByDescending<ItemType, string>(d => d.__1866732736);
				if (QueryContext._909329986 != null) {
					QueryContext._909329986._377027632.__1968430632(ref e, out succeeded);
					if (!succeeded)
						return null;
				}
				if (((this.nameFilters != null) && (this.nameFilters.Length > 0))) {
					var excludedNodes = QueryContext.__1125584296;
					// The same node selection, skip and exclusion rules as in the name query apply
					// here.
					var selectedNodes = QueryContext._976691184.Where(d => this.nameFilters.Contains(d.Name));
					foreach (var node in selectedNodes)
						if (node._213761316 || ((node._426120368 != null) && node._426120368._213761316))
							continue;
						else {
						bool excluded = false;
						foreach (var existing in excludedNodes)
							if (existing.Name == node.Name) {
								excluded = true;
								break;
							}
						if (!excluded) {
							AppendResult appendResult;
							node._377027632.Append<ItemType>(ref e, QueryContext._566407612, out appendResult, out succeeded);
							if (!succeeded)
								return null;
						}
					}
				}

				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpression = null;
				System.Func<ItemType, bool> predicate = null;
				System.Func<ItemType, bool> combinedPredicate = null;
				
				System.Linq.Expressions.ParameterExpression parameter;
				if (FilterExpression != null)
					parameter = FilterExpression.Parameters[0];
				else
					parameter = parameterExpression ?? (parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));

				this.BuildExpression(container, this.nameFilters, parameter, out predicateExpression, out predicate, out succeeded);
				if (!succeeded)
					return null;
				else if (FilterExpression != null) {
					if (predicateExpression != null) {
						// The built test and FilterExpression are joined with AndAlso under the
						// shared parameter.
						predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body), new[] { parameter });
						combinedPredicate = (d => (predicate(d) && this.CompiledFilter(d)));
					} else {
						predicateExpression = FilterExpression;
						predicate = this.CompiledFilter;
					}
				}
				if (predicateExpression != null)
					e = ((e as System.Linq.IQueryable<ItemType>) != null) ? e.AsQueryable().Where(predicateExpression) : e.Where(combinedPredicate ?? predicate);
				return e;
			}
		}
		/// <summary>
		/// This source orders by the nullable flag __1490582052. Under the default
		/// Nullable&lt;bool&gt; comparer in LINQ to Objects, null sorts before false and false
		/// before true when ascending.
		/// </summary>
		public class FlagOrderQuery<ItemType> : FileFilterCatalog.DataSource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 {
			/// <summary>
			/// The array plays the same role as nameFilters elsewhere: it selects context nodes and
			/// is handed to BuildExpression.
			/// </summary>
			protected string[] allowedNames = null;
			public FlagOrderQuery(string[] names) {
				this.allowedNames = names;
			}
			public override IQueryCopy Clone() {
				return new FileFilterCatalog.FlagOrderQuery<ItemType>(this.allowedNames) { ParameterExpr = this.ParameterExpr };
			}
			public override System.Collections.Generic.IEnumerable<ItemType> EnumerateSource(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 container, out bool succeeded) {
				System.Collections.Generic.IEnumerable<ItemType> e;
				succeeded = true;
				// Ascending or descending is chosen by QueryContext._566407612, as in the other
				// sources.
				if (QueryContext._566407612)
					if ((this.Source as System.Linq.IQueryable<ItemType>) != null)
						e = this.Source.AsQueryable<ItemType>().OrderBy<ItemType, System.Nullable<bool>>(d => d.__1490582052);
					else
						e = this.Source.OrderBy<ItemType, System.Nullable<bool>>(d => d.__1490582052);
				else if ((this.Source as System.Linq.IQueryable<ItemType>) != null)
					e = this.Source.AsQueryable<ItemType>().OrderByDescending<ItemType, System.Nullable<bool>>(d => d.__1490582052);
				else
					e = this.Source.OrderByDescending<ItemType, System.Nullable<bool>>(d => d.__1490582052);
				if (QueryContext._909329986 != null) {
					QueryContext._909329986._377027632.__1968430632(ref e, out succeeded);
					if (!succeeded)
						return null;
				}
				if (((this.allowedNames != null) && (this.allowedNames.Length > 0))) {
					var excludedNodes = QueryContext.__1125584296;
					// Nodes are selected by Name against allowedNames, then filtered by the same
					// skip and exclusion checks.
					var selectedNodes = QueryContext._976691184.Where(d => this.allowedNames.Contains(d.Name));
					foreach (var node in selectedNodes)
						if (node._213761316 || ((node._426120368 != null) && node._426120368._213761316))
							continue;
						else {
						bool excluded = false;
						foreach (var existing in excludedNodes)
							if (existing.Name == node.Name) {
								excluded = true;
								break;
							}
						if (!excluded) {
							AppendResult appendResult;
							// A failed Append aborts the whole enumeration with a null result.
							node._377027632.Append<ItemType>(ref e, QueryContext._566407612, out appendResult, out succeeded);
							if (!succeeded)
								return null;
						}
					}
				}

				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpression = null;
				System.Func<ItemType, bool> predicate = null;
				System.Func<ItemType, bool> combinedPredicate = null;
				
				System.Linq.Expressions.ParameterExpression parameter;
				if (FilterExpression != null)
					parameter = FilterExpression.Parameters[0];
				else
					parameter = parameterExpression ?? (parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));

				this.BuildExpression(container, this.allowedNames, parameter, out predicateExpression, out predicate, out succeeded);
				if (!succeeded)
					return null;
				else if (FilterExpression != null) {
					if (predicateExpression != null) {
						// The combination mirrors the other sources: both the built test and
						// FilterExpression must hold.
						predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body), new[] { parameter });
						combinedPredicate = (d => (predicate(d) && this.CompiledFilter(d)));
					} else {
						predicateExpression = FilterExpression;
						predicate = this.CompiledFilter;
					}
				}
				// When neither BuildExpression nor FilterExpression supplied an expression, the
				// ordered and appended sequence is returned unfiltered.
				if (predicateExpression != null)
					e = ((e as System.Linq.IQueryable<ItemType>) != null) ? e.AsQueryable().Where(predicateExpression) : e.Where(combinedPredicate ?? predicate);
				return e;
			}
		}
		public partial class FolderIdGroupSource<ItemType> : FileFilterCatalog.DataSource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 {
			/// <summary>
			/// Holds the names passed to the constructor. Clone passes the same array reference to
			/// the copy along with ParameterExpr.
			/// </summary>
			protected string[] nameFilters = null;
			public FolderIdGroupSource(string[] names) {
				this.nameFilters = names;
			}
			public override IQueryCopy Clone() {
				return new FileFilterCatalog.FolderIdGroupSource<ItemType>(this.nameFilters) { ParameterExpr = this.ParameterExpr };
			}
		}
	}
}
