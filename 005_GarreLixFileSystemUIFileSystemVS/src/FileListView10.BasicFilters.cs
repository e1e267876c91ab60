/*
 * Builds deferred LINQ pipelines that sort and filter file entries for a list view, on either
 * IQueryable or plain IEnumerable sources. DateOrderingFilter orders by a nullable date member and
 * PassThroughFilter by the context's primary sort column; each then adds secondary keys as ThenBy
 * steps and finally a Where clause from BuildPredicate, optionally AND-ed with FilterExpression.
 * BasicFilter and DateSort are single-key sort steps: each Append call picks OrderBy or ThenBy by
 * inspecting the sequence it receives, and ApplyAll walks the NextSort chain. Sort steps share
 * SortContext's cached parameter, so the overload that writes it affects later calls. Any step
 * reporting failure through its out flag makes Enumerate return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView10
	{
		public partial class DateOrderingFilter<ItemType> : FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Sorts Source by the _1879829469 date, adds the NextSort chain and NameFilters
			/// columns as further keys, then filters. The result is deferred: no sorting or
			/// filtering runs until the caller enumerates it.
			/// </summary>
			public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry Datasource, out global::System.Boolean IsSucceed)
			{
				// Every stage reassigns this variable, and sort steps receive it by ref so they
				// can replace it with their wrapped query.
				global::System.Collections.Generic.IEnumerable<ItemType> TempEnum;
				
				// Set before any branch so the out parameter is assigned on every path; later
				// calls overwrite it with their own result.
				IsSucceed = true;
				// Nullable<DateTime> keys compare with null lowest, so ascending puts entries
				// without a date first and descending puts them last.
				if (QueryContext.IsAscending)
				{
					// OrderBy
					if (this.Source is global::System.Linq.IQueryable<ItemType>)
					{
						// On a source that already implements IQueryable<ItemType>, AsQueryable
						// returns that same object, so this only gives it the static type
						// Queryable needs.
						global::System.Linq.IQueryable<ItemType> SourceToOrder = global::System.Linq.Queryable.AsQueryable<ItemType>(this.Source);
						var dateParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// The getter is looked up on IFileEntry, not on ItemType, with public and
						// non-public instance flags and an empty parameter-type array so only the
						// parameterless accessor matches. If no such getter exists,
						// Expression.Property throws.
						global::System.Linq.Expressions.Expression dateProperty = global::System.Linq.Expressions.Expression.Property(dateParameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1879829469", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public, null, new global::System.Type[0] { }, null));
						// The same ParameterExpression must appear both in the body and in the
						// lambda's parameter list, otherwise the lambda cannot bind the variable.
						global::System.Linq.Expressions.ParameterExpression[] orderParameters = new global::System.Linq.Expressions.ParameterExpression[]{	dateParameter,};
						// Queryable.OrderBy keeps the key as an expression tree so a query
						// provider can translate it; its result is an IOrderedQueryable, so later
						// Append calls chain ThenBy.
						TempEnum = global::System.Linq.Queryable.OrderBy<ItemType, global::System.Nullable<global::System.DateTime>>(SourceToOrder, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, global::System.Nullable<global::System.DateTime>>>(dateProperty, orderParameters));
					}
					else
					{
						// For in-memory sources a compiled lambda reads the same member directly;
						// the result is an IOrderedEnumerable, which later steps detect to add
						// ThenBy.
						TempEnum = global::System.Linq.Enumerable.OrderBy<ItemType, global::System.Nullable<global::System.DateTime>>(this.Source, (ItemType d) => d._1879829469);
					}
				}
				else
				{
					// OrderByDescending
					if (this.Source is global::System.Linq.IQueryable<ItemType>)
					{
						// Mirrors the ascending branch exactly, differing only in the direction of
						// the sort.
						global::System.Linq.IQueryable<ItemType> SourceToOrder = global::System.Linq.Queryable.AsQueryable<ItemType>(this.Source);
						var dateParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						global::System.Linq.Expressions.Expression dateProperty = global::System.Linq.Expressions.Expression.Property(dateParameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1879829469", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public, null, new global::System.Type[0] { }, null));
						global::System.Linq.Expressions.ParameterExpression[] orderParameters = new global::System.Linq.Expressions.ParameterExpression[]{	dateParameter,};
						TempEnum = global::System.Linq.Queryable.OrderByDescending<ItemType, global::System.Nullable<global::System.DateTime>>(SourceToOrder, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, global::System.Nullable<global::System.DateTime>>>(dateProperty, orderParameters));
					}
					else
					{
						// Descending in-memory sort; entries with a null date end up after all
						// dated entries.
						TempEnum = global::System.Linq.Enumerable.OrderByDescending<ItemType, global::System.Nullable<global::System.DateTime>>(this.Source, (ItemType d) => d._1879829469);
					}
				}

				// Secondary keys from the context's next sort are applied right after the date
				// key, so they only break ties in the date.
				if (QueryContext.NextSort != null)
				{
					// ApplyAll walks that sort's own NextSort chain, adding one key per link in
					// order.
					QueryContext.NextSort.SortColumn.ApplyAll<ItemType>(ref TempEnum, out IsSucceed);
					// On failure the partly built query is discarded and null is returned, the
					// same contract as every other failure exit here.
					if (!IsSucceed)
						return null;
				}

				// Null and empty NameFilters both skip this block, so no extra keys are added.
				if (this.NameFilters != null && this.NameFilters.Length > 0)
				{
					// Read once before the loop; every candidate column is checked against this
					// same snapshot.
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] existingNodes = QueryContext.ExistingNodes;
					// Keys are added in the order of QueryContext.Columns, not the order of
					// NameFilters. A name listed twice in NameFilters still matches each column
					// once, but two columns sharing a name would both be appended.
					foreach (var sd in QueryContext.Columns.Where((d) => this.NameFilters.Contains(d.Name)))
					{
						// A column is skipped when it or its ColumnSource is marked excluded.
						if (sd.IsExcluded || (sd.ColumnSource != null && sd.ColumnSource.IsExcluded))
							continue;

						// Linear scan by Name; a column already present in ExistingNodes gets no
						// extra key.
						bool find = false;
						foreach (var dd in existingNodes)
						{
							if (dd.Name == sd.Name)
							{
								find = true;
								break;
							}
						}

						// Only columns not found in ExistingNodes reach here; each becomes a
						// ThenBy in the context's direction. Example: Columns A, B, C with
						// NameFilters {C, A} and A existing gives one extra key, C.
						if (!find)
						{
							// ThenBy
							global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended;
							// The AppendResult handed back is not used here; only the updated
							// sequence and the success flag matter.
							sd.SortColumn.Append<ItemType>(ref TempEnum, QueryContext.IsAscending, out appended, out IsSucceed);
							if (!IsSucceed)
								return null;	
						}
					}
				}

				// whereExpression drives the Queryable path and the decision to filter at all;
				// predicate and combinedPredicate drive the in-memory path.
				global::System.Linq.Expressions.Expression<global::System.Func<ItemType, global::System.Boolean>> whereExpression = null;
				global::System.Func<ItemType, global::System.Boolean>
					predicate = null;
				global::System.Func<ItemType, global::System.Boolean> combinedPredicate = null;
				// Every predicate body must refer to one shared parameter so the bodies can be
				// joined by AndAlso under a single lambda.
				global::System.Linq.Expressions.ParameterExpression itemParameter;
				// When FilterExpression exists its own parameter is reused, so BuildPredicate
				// builds its body over the same variable.
				if (FilterExpression != null)
					itemParameter = FilterExpression.Parameters[0];
				else
				{
					// Otherwise a parameter is created lazily once and kept in the field, so later
					// calls reuse the same instance.
					if (parameter == null)
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					itemParameter = parameter;
				}
				// BuildPredicate gets the data source and the raw NameFilters, which may be null
				// here, and returns an expression and a delegate built over itemParameter.
				this.BuildPredicate(Datasource, this.NameFilters, itemParameter, out whereExpression, out predicate, out IsSucceed);
				if (!IsSucceed)
				{
					return null;
				}
				else
				{
					if (FilterExpression != null)
					{
						if (whereExpression != null)
						{
							// The built condition comes first and FilterExpression second; AndAlso
							// short-circuits, so the second is not evaluated for items the first
							// rejects.
							System.Linq.Expressions.Expression combinedBody = global::System.Linq.Expressions.Expression.AndAlso(whereExpression.Body, FilterExpression.Body);
							System.Linq.Expressions.ParameterExpression[] lambdaParameters = new System.Linq.Expressions.ParameterExpression[]{	itemParameter,};
							whereExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, global::System.Boolean>>(combinedBody, lambdaParameters);
							// The delegate form evaluates the two conditions in the same order as
							// the expression, so both paths give the same result.
							combinedPredicate = d => predicate(d) && this.FilterPredicate(d);
						}
						else
						{
							// With no condition from BuildPredicate, FilterExpression and
							// FilterPredicate are used alone, replacing the delegate from
							// BuildPredicate.
							whereExpression = FilterExpression;
							predicate = FilterPredicate;
						}
					}

					// Filtering is keyed on whereExpression: if it is null no Where is added, even
					// when a delegate exists. Where keeps the order set above, so filtering after
					// sorting does not disturb it.
					if (whereExpression != null)
						if (TempEnum is System.Linq.IQueryable<ItemType>)
							TempEnum = global::System.Linq.Queryable.Where<ItemType>(global::System.Linq.Queryable.AsQueryable<ItemType>(TempEnum), whereExpression);
						else
							TempEnum = global::System.Linq.Enumerable.Where<ItemType>(TempEnum, combinedPredicate != null ? combinedPredicate : predicate);

					// Sorted and filtered sequence; both in-memory and queryable forms still run
					// only when enumerated.
					return TempEnum;
				}
			}
		}

		public class PassThroughFilter<ItemType> : FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Fixed key string for this filter kind; every instance returns the same value.
			/// </summary>
			public override string FilterKey
			{
				get { return "_2012052030"; }
			}
			
			public override string FilterLabel
			{
				get { return "__67917807"; }
			}

             /// <summary>
             /// One array serves twice: its entries become ThenBy keys and their names feed
             /// BuildPredicate. The constructor stores the caller's array reference, so later
             /// changes to it are seen here.
             /// </summary>
             protected global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] SelectedColumns = null;

             /// <summary>
             /// Provides a constructor which must be initialized with the specified object properties .
             /// </summary>
             /// <param name="columns">The columns to sort and filter by.</param>
             public PassThroughFilter(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] columns)
             {
                 SelectedColumns = columns;
             }

             /// <summary>
             /// Creates new instance of the filter
             /// </summary>
             public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
             {
                 // The clone receives the same SelectedColumns array instance and this filter's
                 // ParameterExpr.
                 return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.PassThroughFilter<ItemType>(SelectedColumns) {ParameterExpr = this.ParameterExpr};
             }

             /// <summary>
             /// Returns a new query object fitered.
             /// </summary>
             /// <param name="Datasource">The datasource object for load data.</param>
             /// <param name="IsSucceed">When this method returns, contains sucsess flag.</param>
             /// <returns>A new query result.</returns>
             public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry Datasource, out global::System.Boolean IsSucceed)
			{
				// Reassigned by each stage; sort steps take it by ref and may replace it.
				global::System.Collections.Generic.IEnumerable<ItemType> TempEnum;
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended;

				// load object
				IsSucceed = true;

				// The identity Select is there for its result type. Its result carries no ordering,
				// so the first Append below starts a fresh OrderBy instead of a ThenBy on
				// whatever order the source already had.
				if (this.Source is global::System.Linq.IQueryable<ItemType>)
				{
					// Queryable identity projection; its expression type is plain
					// IQueryable<ItemType>, which the sort steps read as unordered.
					global::System.Linq.IQueryable<ItemType> queryableSource = global::System.Linq.Queryable.AsQueryable<ItemType>(this.Source);
					var itemParam = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					var selectBody = itemParam;
					var selectParameters = new global::System.Linq.Expressions.ParameterExpression[]{	itemParam,};
					TempEnum = global::System.Linq.Queryable.Select<ItemType, ItemType>(queryableSource,
					    global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, ItemType>>(selectBody, selectParameters));

				}
				else
				{
					// In-memory identity projection; an Enumerable.Select result is not an
					// IOrderedEnumerable, so the first sort step starts a new OrderBy.
					TempEnum = global::System.Linq.Enumerable.Select<ItemType, ItemType>(this.Source, (ItemType d) => d);
				}

				// OrderBy
				QueryContext.SortColumn.Sorter.Append<ItemType>(ref TempEnum, QueryContext.IsAscending, out appended, out IsSucceed);
				// The primary key comes from QueryContext.SortColumn's Sorter in the context's
				// direction; a failure aborts with null.
				if (!IsSucceed)
					return null;

				// Keys chained behind the primary sort are taken from the AppendResult it
				// returned, then applied as ThenBy steps through ApplyAll.
				if (appended != null && appended.NextSort != null)
				{
					appended.NextSort.ApplyAll<ItemType>(ref TempEnum, out IsSucceed);
					if (!IsSucceed)
						return null;
				}

				// Each selected column then adds one ThenBy in array order and in the context's
				// direction. No check is made against the primary column, so the same column may
				// appear as a key twice.
				if (SelectedColumns != null && SelectedColumns.Length > 0)
				{
					foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode s in SelectedColumns)
					{
						// ThenBy
						s.SortColumn.Append<ItemType>(ref TempEnum, QueryContext.IsAscending, out appended, out IsSucceed);
						// Any failing column aborts the whole query with null.
						if (!IsSucceed)
							return null;
					}
				}

				global::System.Linq.Expressions.Expression<global::System.Func<ItemType, global::System.Boolean>> whereExpression = null;
				global::System.Func<ItemType, global::System.Boolean>
					predicate = null;
				global::System.Func<ItemType, global::System.Boolean> combinedPredicate = null;
				global::System.Linq.Expressions.ParameterExpression itemParameter;
				// As in DateOrderingFilter, predicate bodies share one parameter:
				// FilterExpression's own if it exists, otherwise the lazily cached field.
				if (FilterExpression != null)
					itemParameter = FilterExpression.Parameters[0];
				else
				{
					if (parameter == null)
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					itemParameter = parameter;
				}
				// Names are gathered in SelectedColumns order; a null array yields an empty array
				// rather than null for BuildPredicate.
				System.Collections.Generic.List<string> lnames = new System.Collections.Generic.List<string>();
				if (SelectedColumns != null)
					foreach (var n in SelectedColumns)
						lnames.Add(n.Name);
				this.BuildPredicate(Datasource, lnames.ToArray(), itemParameter, out whereExpression, out predicate, out IsSucceed);
				if (!IsSucceed)
				{
					return null;
				}
				else
				{
					if (FilterExpression != null)
					{
						if (whereExpression != null)
						{
							// Built condition first, FilterExpression second, joined under the one
							// shared parameter; the delegate below keeps that order.
							System.Linq.Expressions.Expression combinedBody = global::System.Linq.Expressions.Expression.AndAlso(whereExpression.Body, FilterExpression.Body);
							System.Linq.Expressions.ParameterExpression[] lambdaParameters = new System.Linq.Expressions.ParameterExpression[]{	itemParameter,};
							whereExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, global::System.Boolean>>(combinedBody, lambdaParameters);
							combinedPredicate = d => predicate(d) && this.FilterPredicate(d);
						}
						else
						{
							// No built condition, so FilterExpression and FilterPredicate are used
							// alone.
							whereExpression = FilterExpression;
							predicate = FilterPredicate;
						}
					}

					// A Where is added only when an expression exists; the queryable path gets the
					// expression and the in-memory path gets the matching delegate.
					if (whereExpression != null)
						if (TempEnum is System.Linq.IQueryable<ItemType>)
							TempEnum = global::System.Linq.Queryable.Where<ItemType>(global::System.Linq.Queryable.AsQueryable<ItemType>(TempEnum), whereExpression);
						else
							TempEnum = global::System.Linq.Enumerable.Where<ItemType>(TempEnum, combinedPredicate != null ? combinedPredicate : predicate);

					return TempEnum;
				}
			}
		}

		/// <summary>
		/// One sort key on the member __390303800, reported under the Name "FileID". It can start
		/// or extend an ordering and passes the rest of the chain on through NextSort.
		/// </summary>
		public class BasicFilter<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		{
			/// <summary>
			/// Leaves every flag at its default; this is the form CreateEmpty returns.
			/// </summary>
			public BasicFilter()
			{
			}

			/// <summary>
			/// Sets three flags and leaves IsRequired at its default.
			/// </summary>
			public BasicFilter(global::System.Boolean isFileAttribute , global::System.Boolean isSet , global::System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public BasicFilter(global::System.Boolean isFileAttribute , global::System.Boolean isSet, global::System.Boolean isRequired , global::System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateEmpty()
            {
                // Fresh instance with default flags, not a copy of this one.
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.BasicFilter<ItemType>();
            }			

			public override global::System.String Name
			{
				get { return "FileID"; }
			}
			
			public override global::System.String Property
			{
				get { return "__390303800"; }
			}
			
			/// <summary>
			/// Next is always null and assignments are ignored, so chaining through Next stops
			/// here; ApplyAll continues through NextSort instead.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next
			{
				get { return null; }
				set { }
			}
			
			public override void ApplyAll<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out global::System.Boolean succeeded)
			{
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended;
				// Append always reports this instance as the result, so appended.NextSort is this
				// step's own NextSort. The recursion adds one key per link until NextSort is null
				// or a step fails, so the chain must not loop back on itself.
				this.Append<TElement>(ref Enum, out appended, out succeeded);
				if (appended.NextSort != null && succeeded)
					appended.NextSort.ApplyAll<TElement>(ref Enum, out succeeded);
			}

			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out global::System.Boolean succeeded)
			{
				// Passing null for ascending makes the next overload fall back to
				// DefaultAscending.
				Append<TElement>(ref Enum, null/* inherit */, out result, out succeeded);
			}

			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, global::System.Boolean? ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out global::System.Boolean succeeded)
			{
				succeeded = true;
				result = this;
				// An explicit direction overrides DefaultAscending; null means use the default.
				global::System.Boolean IsAsc = ascending.HasValue ? ascending.Value : DefaultAscending;
				// The parameter cached by the explicit overload below is reused if present, so
				// keys from both overloads refer to the same variable.
				System.Linq.Expressions.ParameterExpression itemParameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				// Without a cached member source the property is read directly from the parameter.
				System.Linq.Expressions.Expression memberSource = SortContext.CachedMemberSource ?? itemParameter;
				// PropertyOrField resolves the member by name at runtime and throws if the type
				// lacks it. The non-generic Lambda infers Func over the parameter's type and the
				// member's type; the as cast gives a non-null result only when that equals
				// Func<TElement, string>.
				System.Linq.Expressions.Expression<System.Func<TElement, string>> keyExpression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__390303800"), itemParameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				// The compiled delegate serves the in-memory branches; the queryable branches take
				// the expression itself.
				var keySelector = keyExpression.Compile();
				// Many query objects implement IOrderedQueryable even when unordered, so the
				// expression's static type is also checked. Queryable.OrderBy and ThenBy produce
				// IOrderedQueryable<T>, while Select or Where produce IQueryable<T>. Example:
				// after OrderBy this adds ThenBy; after the identity Select it falls through and
				// starts a fresh OrderBy.
				if (Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>))
				{
					if (IsAsc)
						Enum = global::System.Linq.Queryable.ThenBy<TElement, string>(Enum as global::System.Linq.IOrderedQueryable<TElement>, keyExpression);
					else
						Enum = global::System.Linq.Queryable.ThenByDescending<TElement, string>(Enum as global::System.Linq.IOrderedQueryable<TElement>, keyExpression);
				}
				else if (Enum is global::System.Linq.IQueryable<TElement>)
				{
					// A queryable with no trailing ordering: this key becomes the primary sort and
					// drops any earlier order.
					if (IsAsc)
						Enum = global::System.Linq.Queryable.OrderBy<TElement, string>(Enum as global::System.Linq.IQueryable<TElement>, keyExpression);
					else
						Enum = global::System.Linq.Queryable.OrderByDescending<TElement, string>(Enum as global::System.Linq.IQueryable<TElement>, keyExpression);
				}
				else if (Enum is global::System.Linq.IOrderedEnumerable<TElement>)
				{
					// An in-memory ordered sequence gets a ThenBy; string keys here use
					// Comparer<string>.Default, which compares by the current culture.
					if (IsAsc)
						Enum = global::System.Linq.Enumerable.ThenBy<TElement, string>(Enum as global::System.Linq.IOrderedEnumerable<TElement>, keySelector);
					else
						Enum = global::System.Linq.Enumerable.ThenByDescending<TElement, string>(Enum as global::System.Linq.IOrderedEnumerable<TElement>, keySelector);
				}
				else
				{
					// Any other sequence, such as a list or a Select result, starts a new ordering
					// on this key.
					if (IsAsc)
						Enum = global::System.Linq.Enumerable.OrderBy<TElement, string>(Enum, keySelector);
					else
						Enum = global::System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, keySelector);
				}
			}

			/// <summary>
			/// Same key and branch logic as the overload above, but with caller-supplied parameter
			/// and member source, which lets the key read through a nested member expression.
			/// </summary>
			public override void Append<TElement>(global::System.Linq.Expressions.ParameterExpression parameter, global::System.Linq.Expressions.Expression memberSource, ref global::System.Collections.Generic.IEnumerable<TElement> Enum, global::System.Boolean? ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out global::System.Boolean succeeded)
			{
				succeeded = true;
				result = this;
				global::System.Boolean IsAsc = ascending.HasValue ? ascending.Value : DefaultAscending;

				// Writes the parameter into SortContext, so later calls of the cached overload
				// reuse it. CachedMemberSource is left as it was.
				SortContext.CachedParameter = parameter;
				// The lambda binds to the supplied parameter, so memberSource must be built over
				// that same parameter.
				System.Linq.Expressions.Expression<System.Func<TElement, string>> keyExpression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__390303800"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				var keySelector = keyExpression.Compile();
				if (Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>))
				{
					if (IsAsc)
						Enum = global::System.Linq.Queryable.ThenBy<TElement, string>(Enum as global::System.Linq.IOrderedQueryable<TElement>, keyExpression);
					else
						Enum = global::System.Linq.Queryable.ThenByDescending<TElement, string>(Enum as global::System.Linq.IOrderedQueryable<TElement>, keyExpression);
				}
				else if (Enum is global::System.Linq.IQueryable<TElement>)
				{
					if (IsAsc)
						Enum = global::System.Linq.Queryable.OrderBy<TElement, string>(Enum as global::System.Linq.IQueryable<TElement>, keyExpression);
					else
						Enum = global::System.Linq.Queryable.OrderByDescending<TElement, string>(Enum as global::System.Linq.IQueryable<TElement>, keyExpression);
				}
				else if (Enum is global::System.Linq.IOrderedEnumerable<TElement>)
				{
					if (IsAsc)
						Enum = global::System.Linq.Enumerable.ThenBy<TElement, string>(Enum as global::System.Linq.IOrderedEnumerable<TElement>, keySelector);
					else
						Enum = global::System.Linq.Enumerable.ThenByDescending<TElement, string>(Enum as global::System.Linq.IOrderedEnumerable<TElement>, keySelector);
				}
				else
				{
					if (IsAsc)
						Enum = global::System.Linq.Enumerable.OrderBy<TElement, string>(Enum, keySelector);
					else
						Enum = global::System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, keySelector);
				}
			}
			
			/// <summary>
			/// Fills Items with the sort steps of this column's default chain. The base list holds
			/// 15 steps; an enabled sync view adds ArchiveSort, and when default sorting is on, the
			/// first GroupMarker from ColumnSource follows. Items therefore holds 15, 16 or 17
			/// entries in that order.
			/// </summary>
			protected override void BuildSortChain()
			{
				List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> TempFieldNames;
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult TempArg;
				TempFieldNames = new System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]{
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSort<ItemType>(false , false , false , true),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.HiddenFilter<ItemType>(false , false , false , true),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FolderFilter<ItemType>(true , false , false , true),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ExtensionSort<ItemType>(true , true , true , false),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ArchiveFilter2<ItemType>(true , false , false , false),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CreateTimeSort<ItemType>(true , true , false , true),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FileExistsFilter<ItemType>(false , false , true , false),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CreatedSort<ItemType>(false , false , true , false),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.AccessedSort<ItemType>(false , false , false , false),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.AttributeSort<ItemType>(true , true , true , false),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.EncryptedSort<ItemType>(true , true, true , false),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSortRule<ItemType>(true , true , false , false),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CompressedFilter<ItemType>(true , true , false , false),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ChecksumSort<ItemType>(true , true , false , false),
					new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.LastWriteRule<ItemType>(true , true , false , true),
				});
				// The extra ArchiveSort uses the three-flag constructor and is appended after the
				// base list.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsEnabled)
				{
					TempFieldNames.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]{	new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ArchiveSort<ItemType>(false , false , false),
					});
				}

				// When default sorting is disabled, Items still gets the list, but the flags are
				// not reset and no GroupMarker is added.
				if (!this.DisableDefaultSort)
				{
					foreach (var field in TempFieldNames)
					{
						TempArg = field;
						// TempArg refers to the list element itself, so this sets
						// DisableDefaultSort on the step stored in the list.
						TempArg.DisableDefaultSort = false;
					}

					if (this.ColumnSource != null)
					{
						// Only the first GroupMarker among the columns is added; the loop stops
						// right after it, and later markers are ignored.
						foreach (var column in this.ColumnSource.Columns)
						{
							TempArg = column;
							if (TempArg is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
							{
								TempFieldNames.Add(TempArg);
								break;
							}
						}
					}
				}

				// Items receives a new array, so later changes to the temporary list do not reach
				// it.
				this.Items = TempFieldNames.ToArray();
			}
		}

		public partial class DateSort<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		{
			/// <summary>
			/// Sort step keyed on __1325259344 and reported under the Name "NameOfFile"; its Append
			/// logic matches BasicFilter, differing only in the member read.
			/// </summary>
			public DateSort()
			{
			}

			/// <summary>
			/// Sets three flags and leaves IsRequired at its default.
			/// </summary>
			public DateSort(global::System.Boolean isFileAttribute , global::System.Boolean isSet , global::System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public DateSort(global::System.Boolean isFileAttribute , global::System.Boolean isSet, global::System.Boolean isRequired , global::System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

            public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateEmpty()
            {
                // Returns a new DateSort with default flags.
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSort<ItemType>();
            }			

			public override global::System.String Name
			{
				get { return "NameOfFile"; }
			}
			
			public override global::System.String Property
			{
				get { return "__1325259344"; }
			}
			
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next
			{
				// Always null with an ignored setter, so this step never chains through Next.
				get { return null; }
				set { }
			}
			
			public override void ApplyAll<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out global::System.Boolean succeeded)
			{
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended;
				// The result is always this instance, so the recursion follows this step's own
				// NextSort chain until it ends or fails.
				this.Append<TElement>(ref Enum, out appended, out succeeded);
				if (appended.NextSort != null && succeeded)
					appended.NextSort.ApplyAll<TElement>(ref Enum, out succeeded);
			}

			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out global::System.Boolean succeeded)
			{
				// Null direction means DefaultAscending decides.
				Append<TElement>(ref Enum, null/* inherit */, out result, out succeeded);
			}

			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, global::System.Boolean? ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out global::System.Boolean succeeded)
			{
				succeeded = true;
				result = this;
				// An explicit direction wins; otherwise DefaultAscending decides.
				global::System.Boolean IsAsc = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Reuses any parameter cached in SortContext so that keys from different steps
				// share one variable.
				System.Linq.Expressions.ParameterExpression itemParameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				System.Linq.Expressions.Expression memberSource = SortContext.CachedMemberSource ?? itemParameter;
				// Resolves __1325259344 by name on the member source; the as cast gives a non-null
				// result only when the inferred delegate type is Func<TElement, string>.
				System.Linq.Expressions.Expression<System.Func<TElement, string>> keyExpression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1325259344"), itemParameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				var keySelector = keyExpression.Compile();
				// ThenBy only when the query's last operator was an ordering, detected through the
				// expression's static type as in BasicFilter.
				if (Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>))
				{
					if (IsAsc)
						Enum = global::System.Linq.Queryable.ThenBy<TElement, string>(Enum as global::System.Linq.IOrderedQueryable<TElement>, keyExpression);
					else
						Enum = global::System.Linq.Queryable.ThenByDescending<TElement, string>(Enum as global::System.Linq.IOrderedQueryable<TElement>, keyExpression);
				}
				else if (Enum is global::System.Linq.IQueryable<TElement>)
				{
					// An unordered queryable starts a new primary ordering on this key.
					if (IsAsc)
						Enum = global::System.Linq.Queryable.OrderBy<TElement, string>(Enum as global::System.Linq.IQueryable<TElement>, keyExpression);
					else
						Enum = global::System.Linq.Queryable.OrderByDescending<TElement, string>(Enum as global::System.Linq.IQueryable<TElement>, keyExpression);
				}
				else if (Enum is global::System.Linq.IOrderedEnumerable<TElement>)
				{
					// An in-memory ordered sequence gets a culture-sensitive string ThenBy.
					if (IsAsc)
						Enum = global::System.Linq.Enumerable.ThenBy<TElement, string>(Enum as global::System.Linq.IOrderedEnumerable<TElement>, keySelector);
					else
						Enum = global::System.Linq.Enumerable.ThenByDescending<TElement, string>(Enum as global::System.Linq.IOrderedEnumerable<TElement>, keySelector);
				}
				else
				{
					// Any other sequence starts a fresh ordering on this key.
					if (IsAsc)
						Enum = global::System.Linq.Enumerable.OrderBy<TElement, string>(Enum, keySelector);
					else
						Enum = global::System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, keySelector);
				}
			}

			/// <summary>
			/// Explicit-parameter overload: caches the parameter for later calls and builds the key
			/// from the supplied member source.
			/// </summary>
			public override void Append<TElement>(global::System.Linq.Expressions.ParameterExpression parameter, global::System.Linq.Expressions.Expression memberSource, ref global::System.Collections.Generic.IEnumerable<TElement> Enum, global::System.Boolean? ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out global::System.Boolean succeeded)
			{
				succeeded = true;
				result = this;
				global::System.Boolean IsAsc = ascending.HasValue ? ascending.Value : DefaultAscending;

				// Overwrites the parameter shared through SortContext; later cached-overload calls
				// of any step will bind to it.
				SortContext.CachedParameter = parameter;
				System.Linq.Expressions.Expression<System.Func<TElement, string>> keyExpression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1325259344"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				var keySelector = keyExpression.Compile();
				// Same four-way choice as above: ordered queryable, unordered queryable, ordered
				// sequence, then any other sequence.
				if (Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>))
				{
					if (IsAsc)
						Enum = global::System.Linq.Queryable.ThenBy<TElement, string>(Enum as global::System.Linq.IOrderedQueryable<TElement>, keyExpression);
					else
						Enum = global::System.Linq.Queryable.ThenByDescending<TElement, string>(Enum as global::System.Linq.IOrderedQueryable<TElement>, keyExpression);
				}
				else if (Enum is global::System.Linq.IQueryable<TElement>)
				{
					if (IsAsc)
						Enum = global::System.Linq.Queryable.OrderBy<TElement, string>(Enum as global::System.Linq.IQueryable<TElement>, keyExpression);
					else
						Enum = global::System.Linq.Queryable.OrderByDescending<TElement, string>(Enum as global::System.Linq.IQueryable<TElement>, keyExpression);
				}
				else if (Enum is global::System.Linq.IOrderedEnumerable<TElement>)
				{
					if (IsAsc)
						Enum = global::System.Linq.Enumerable.ThenBy<TElement, string>(Enum as global::System.Linq.IOrderedEnumerable<TElement>, keySelector);
					else
						Enum = global::System.Linq.Enumerable.ThenByDescending<TElement, string>(Enum as global::System.Linq.IOrderedEnumerable<TElement>, keySelector);
				}
				else
				{
					if (IsAsc)
						Enum = global::System.Linq.Enumerable.OrderBy<TElement, string>(Enum, keySelector);
					else
						Enum = global::System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, keySelector);
				}
			}
		}
	}
}
