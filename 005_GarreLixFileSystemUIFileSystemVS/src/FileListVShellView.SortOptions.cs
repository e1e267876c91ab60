/*
 * Adds sort keys to a sequence of file-list items, one key per option, choosing between
 * query-provider ordering and in-memory ordering. Each option builds a lambda that reads one
 * member by name, either from the item parameter or from a cached member source, and applies it.
 * It uses OrderBy or OrderByDescending when no ordering exists yet, and ThenBy or ThenByDescending
 * when one does, so options applied in turn give primary, secondary and later keys. The
 * explicit-parameter Append overload stores the caller's parameter in SortContext.CachedParameter,
 * and the short overloads reuse it, so every option's lambda can share one parameter. ApplyChain
 * walks Successor links, and CreateChain fills Items with the sibling options plus optional row
 * and group entries.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public partial class FileListVShellView : System.Windows.DependencyObject, IPagedDocument {
		public partial class ApplicationIdSortOptions<ItemType> : AppendResult {
			/// <summary>
			/// Adds a string key read from member __390303800, and a null ascending falls back to
			/// DefaultAscending. It always sets proceed to true and nextFilter to this instance, so
			/// a caller following nextFilter continues from here.
			/// </summary>
			public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? ascending, out AppendResult nextFilter, out bool proceed) {
				proceed = true;
				nextFilter = this; // Next Filter
				bool d = ascending ?? DefaultAscending;
				System.Linq.Expressions.Expression<System.Func<TItem, string>> e;
				// Reuses the parameter cached by the explicit-parameter overload, so lambdas built
				// by different options share one ParameterExpression. With no cache, a fresh
				// parameter of type ItemType named d is created.
				System.Linq.Expressions.ParameterExpression parameter = (SortContext.CachedParameter == null)?System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"):SortContext.CachedParameter;
				// When SortContext.CachedMemberSource is set, the member is read from that
				// expression instead of the bare parameter, while the lambda still takes the
				// parameter as its input.
				if(SortContext.CachedMemberSource == null){ e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__390303800"), parameter) as System.Linq.Expressions.Expression<System.Func<TItem, string>>; } else { e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__390303800"), parameter) as System.Linq.Expressions.Expression<System.Func<TItem, string>>; }
				// The compiled delegate serves the in-memory branches, while the expression tree
				// itself goes to Queryable so a query provider can translate it.
				System.Func<TItem, string> o = e.Compile();
				// Testing the expression type matters because sources such as AsQueryable results
				// implement IOrderedQueryable before any OrderBy. Only after Queryable.OrderBy or
				// ThenBy is the query's Expression typed IOrderedQueryable<TItem>, so ThenBy runs
				// only when an ordering really exists.
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)) {
					// Already ordered, so this key becomes a tie-breaker under the earlier keys
					// instead of replacing them.
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<TItem>) {
					// Unordered query, so this starts a new ordering and this key is the primary
					// one. The result then passes the test above when the next option runs.
					if (d) Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<TItem>) {
					// A sequence from an earlier Enumerable.OrderBy gets a secondary key through
					// the compiled delegate.
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(o); else Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(o);
				} else {
					// Plain enumerable such as a List<TItem>: with ascending null and
					// DefaultAscending true this becomes OrderBy(o), and the returned
					// IOrderedEnumerable sends the next option to the ThenBy branch.
					if (d) Enum = Enum.OrderBy(o); else Enum = Enum.OrderByDescending(o);
				}
			}
			/// <summary>
			/// Same key as the overload above, but the member is read from the caller's source
			/// expression. The caller's parameter is stored for later short-form calls on any
			/// option.
			/// </summary>
			public override void Append<TItem>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? ascending, out AppendResult nextFilter, out bool proceed) {
				proceed = true;
				nextFilter = this; // Next Filter
				bool d = ascending ?? DefaultAscending;
				// Only the parameter is cached here; CachedMemberSource is not touched.
				SortContext.CachedParameter = parameter;
				// No cache lookup happens here, so source must be built over parameter; otherwise
				// Compile fails because the body refers to a parameter the lambda does not
				// declare.
				System.Linq.Expressions.Expression<System.Func<TItem, string>> e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "__390303800"), parameter) as System.Linq.Expressions.Expression<System.Func<TItem, string>>;
				System.Func<TItem, string> f = e.Compile();
				// The Queryable tests come before the generic fallback because every
				// IQueryable<TItem> is also an IEnumerable<TItem>; testing the other way round
				// would sort query sequences in memory.
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)) {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(f); else Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(f);
				} else {
					// An empty sequence also takes this branch. Ordering is deferred, so f runs
					// only when the result is enumerated.
					if (d) Enum = Enum.OrderBy(f); else Enum = Enum.OrderByDescending(f);
				}
			}
			/// <summary>
			/// Fills Items with the alternative options beside this one, and this type itself is
			/// not in the list. The four base entries are always present, two row options join when
			/// FileSystemSyncView.IsInitialized, and at most one GroupMarker column is appended, so
			/// Items ends with four to seven entries.
			/// </summary>
			protected override void CreateChain() {
				// For the Composite types the four flags map in order to IsFileAttribute, IsSet,
				// IsRequired and IsNegated, so the descending entry is the only one here with
				// IsRequired true.
				System.Collections.Generic.List<AppendResult> d = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new FileIdSortOptions<ItemType>(false, false, false, false),
					new CompositeSortOptions<ItemType>(true, true, false, false),
					new CompositeAscendingSortOptions<ItemType>(true, false, false, false),
					new CompositeDescendingSortOptions<ItemType>(true, true, true, false)
				});
				// Row-level options are added only when FileSystemSyncView reports it is
				// initialized, and they use a three-argument constructor.
				if (FileSystemSyncView.IsInitialized) {
					d.AddRange(new AppendResult[] { new FileRowSortOptions<ItemType>(false, false, false), new ApplicationRowSortOptions<ItemType>(false, false, false) });
				}
				// When this option's DisableDefaultSort is false, every gathered entry is forced
				// to false as well, overriding whatever its constructor left.
				if (!DisableDefaultSort) {
					foreach (AppendResult item in d) item.DisableDefaultSort = false;
					if (ColumnSource != null) {
						// Only the first GroupMarker found is added, and break ends the scan. For
						// example, columns A, G1, B, G2, where G1 and G2 are GroupMarkers, add
						// only G1, and the column object itself goes into the list.
						foreach (AppendResult y in ColumnSource.Columns) {
							if (y is GroupMarker) {
								d.Add(y);
								break;
							}
						}
					}
				}
				// A new array replaces Items on each call, so repeated calls rebuild the list
				// rather than accumulate entries.
				Items = d.ToArray();
			}
		}
		/// <summary>
		/// Sort option keyed on the nullable double member __1486825202, with its own chain walk
		/// and sibling list.
		/// </summary>
		public class CompositeSortOptions<ItemType> : AppendResult {
			public CompositeSortOptions() : base() { }
			/// <summary>
			/// This three-flag form leaves IsRequired at the value the base type gives it.
			/// </summary>
			public CompositeSortOptions(bool isFileAttribute, bool isSet, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
			public CompositeSortOptions(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }
			/// <summary>
			/// Returns a fresh instance whose flags stay at the base defaults, whatever this
			/// instance's settings are.
			/// </summary>
			public override AppendResult CreateEmpty() { return new CompositeSortOptions<ItemType>(); }
			/// <summary>
			/// Name is a fixed label string, separate from Property, which holds the member name
			/// used in the key lambdas.
			/// </summary>
			public override string Name { get { return "AssocWeight"; } }
			public override string Property { get { return "__1486825202"; } }
			/// <summary>
			/// Next always reads null and ignores assignment, so chaining goes through Successor in
			/// ApplyChain instead.
			/// </summary>
			public override AppendResult Next { get { return null; } set { } }
			/// <summary>
			/// Applies this key, then recurses into Successor. Because Append always yields
			/// nextFilter as this and proceed as true, the walk continues while each Successor is
			/// non-null and adds one key per link.
			/// </summary>
			public override void ApplyChain<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out bool proceed) {
				AppendResult next; this.Append<TItem>(ref Enum, out next, out proceed);
				if (next.Successor != null) if (proceed) next.Successor.ApplyChain<TItem>(ref Enum, out proceed);
			}
			/// <summary>
			/// Passes a null ascending, so DefaultAscending decides the direction.
			/// </summary>
			public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult nextFilter, out bool proceed) {
				this.Append<TItem>(ref Enum, default(bool?), out nextFilter, out proceed);
			}
			public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? ascending, out AppendResult nextFilter, out bool proceed) {
				proceed = true;
				nextFilter = this; // Next Filter
				bool d = ascending ?? DefaultAscending;
				System.Linq.Expressions.Expression<System.Func<TItem, double?>> e;
				System.Linq.Expressions.ParameterExpression parameter = (SortContext.CachedParameter == null)?System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"):SortContext.CachedParameter;
				if(SortContext.CachedMemberSource == null){ e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1486825202"), parameter) as System.Linq.Expressions.Expression<System.Func<TItem, double?>>; } else { e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1486825202"), parameter) as System.Linq.Expressions.Expression<System.Func<TItem, double?>>; }
				// In memory, the default comparer puts null before every number when ascending.
				// For example, keys 2.5, null and 1.0 sort as null, 1.0, 2.5, and descending
				// reverses them.
				System.Func<TItem, double?> o = e.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)) {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(o); else Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(o);
				} else {
					if (d) Enum = Enum.OrderBy(o); else Enum = Enum.OrderByDescending(o);
				}
			}
			/// <summary>
			/// Seeds SortContext.CachedParameter before building the key from source. The short
			/// Append overloads of all four options here read that cache, so calling this first
			/// makes their lambdas agree on one parameter.
			/// </summary>
			public override void Append<TItem>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? ascending, out AppendResult nextFilter, out bool proceed) {
				proceed = true;
				nextFilter = this; // Next Filter
				bool d = ascending ?? DefaultAscending;
				SortContext.CachedParameter = parameter;
				System.Linq.Expressions.Expression<System.Func<TItem, double?>> e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "__1486825202"), parameter) as System.Linq.Expressions.Expression<System.Func<TItem, double?>>;
				System.Func<TItem, double?> f = e.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)) {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(f); else Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(f);
				} else {
					if (d) Enum = Enum.OrderBy(f); else Enum = Enum.OrderByDescending(f);
				}
			}
			/// <summary>
			/// Same sibling list as the other options, with ApplicationIdSortOptions in place of
			/// this type, so the list again leaves out the option that builds it.
			/// </summary>
			protected override void CreateChain() {
				System.Collections.Generic.List<AppendResult> d = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new FileIdSortOptions<ItemType>(false, false, false, false),
					new ApplicationIdSortOptions<ItemType>(false, false, false, false),
					new CompositeAscendingSortOptions<ItemType>(true, false, false, false),
					new CompositeDescendingSortOptions<ItemType>(true, true, true, false)
				});
				if (FileSystemSyncView.IsInitialized) {
					d.AddRange(new AppendResult[] { new FileRowSortOptions<ItemType>(false, false, false), new ApplicationRowSortOptions<ItemType>(false, false, false) });
				}
				// When default sorting is allowed, the same reset and single-GroupMarker rule
				// apply here as in the other CreateChain methods.
				if (!DisableDefaultSort) {
					foreach (AppendResult item in d) item.DisableDefaultSort = false;
					if (ColumnSource != null) {
						foreach (AppendResult y in ColumnSource.Columns) {
							if (y is GroupMarker) {
								d.Add(y);
								break;
							}
						}
					}
				}
				// Overwrites Items rather than adding to it.
				Items = d.ToArray();
			}
		}
		/// <summary>
		/// Sort option keyed on the string member __433524127. Its direction comes only from the
		/// ascending argument or DefaultAscending.
		/// </summary>
		public class CompositeAscendingSortOptions<ItemType> : AppendResult {
			public CompositeAscendingSortOptions() : base() { }
			public CompositeAscendingSortOptions(bool isFileAttribute, bool isSet, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
			public CompositeAscendingSortOptions(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }
			public override AppendResult CreateEmpty() { return new CompositeAscendingSortOptions<ItemType>(); }
			public override string Name { get { return "CmdLineParameters"; } }
			public override string Property { get { return "__433524127"; } }
			/// <summary>
			/// Next is inert here too, and only Successor drives the chain.
			/// </summary>
			public override AppendResult Next { get { return null; } set { } }
			/// <summary>
			/// Same chain walk as the other options: one key per link until Successor is null.
			/// </summary>
			public override void ApplyChain<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out bool proceed) {
				AppendResult next; this.Append<TItem>(ref Enum, out next, out proceed);
				if (next.Successor != null) if (proceed) next.Successor.ApplyChain<TItem>(ref Enum, out proceed);
			}
			public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult nextFilter, out bool proceed) {
				this.Append<TItem>(ref Enum, default(bool?), out nextFilter, out proceed);
			}
			public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? ascending, out AppendResult nextFilter, out bool proceed) {
				proceed = true;
				nextFilter = this; // Next Filter
				bool d = ascending ?? DefaultAscending;
				System.Linq.Expressions.Expression<System.Func<TItem, string>> e;
				System.Linq.Expressions.ParameterExpression parameter = (SortContext.CachedParameter == null)?System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"):SortContext.CachedParameter;
				if(SortContext.CachedMemberSource == null){ e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__433524127"), parameter) as System.Linq.Expressions.Expression<System.Func<TItem, string>>; } else { e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__433524127"), parameter) as System.Linq.Expressions.Expression<System.Func<TItem, string>>; }
				// In memory, string keys use the default string comparer, which is
				// culture-sensitive, and null strings sort before non-null ones when ascending.
				System.Func<TItem, string> o = e.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)) {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(o); else Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(o);
				} else {
					if (d) Enum = Enum.OrderBy(o); else Enum = Enum.OrderByDescending(o);
				}
			}
			public override void Append<TItem>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? ascending, out AppendResult nextFilter, out bool proceed) {
				proceed = true;
				nextFilter = this; // Next Filter
				bool d = ascending ?? DefaultAscending;
				// Overwrites any parameter cached by an earlier option, so the last
				// explicit-parameter call decides what later short-form calls use.
				SortContext.CachedParameter = parameter;
				System.Linq.Expressions.Expression<System.Func<TItem, string>> e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "__433524127"), parameter) as System.Linq.Expressions.Expression<System.Func<TItem, string>>;
				System.Func<TItem, string> f = e.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)) {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(f); else Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(f);
				} else {
					if (d) Enum = Enum.OrderBy(f); else Enum = Enum.OrderByDescending(f);
				}
			}
			/// <summary>
			/// Sibling list without this type; here CompositeSortOptions carries IsSet true, and
			/// CompositeDescendingSortOptions is again the only entry with IsRequired true.
			/// </summary>
			protected override void CreateChain() {
				System.Collections.Generic.List<AppendResult> d = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
					new FileIdSortOptions<ItemType>(false, false, false, false),
					new ApplicationIdSortOptions<ItemType>(false, false, false, false),
					new CompositeSortOptions<ItemType>(true, true, false, false),
					new CompositeDescendingSortOptions<ItemType>(true, true, true, false)
				});
				if (FileSystemSyncView.IsInitialized) {
					d.AddRange(new AppendResult[] { new FileRowSortOptions<ItemType>(false, false, false), new ApplicationRowSortOptions<ItemType>(false, false, false) });
				}
				// Default sorting enabled: entries are reset and the first GroupMarker column is
				// added.
				if (!DisableDefaultSort) {
					foreach (AppendResult item in d) item.DisableDefaultSort = false;
					if (ColumnSource != null) {
						foreach (AppendResult y in ColumnSource.Columns) {
							if (y is GroupMarker) {
								d.Add(y);
								break;
							}
						}
					}
				}
				// The array order follows the list: the four base entries, then the row options,
				// then the GroupMarker.
				Items = d.ToArray();
			}
		}
		public partial class CompositeDescendingSortOptions<ItemType> : AppendResult {
			/// <summary>
			/// The parameterless form is what CreateEmpty uses, leaving every flag at the base
			/// default.
			/// </summary>
			public CompositeDescendingSortOptions() : base() { }
			public CompositeDescendingSortOptions(bool isFileAttribute, bool isSet, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
			public CompositeDescendingSortOptions(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }
			public override AppendResult CreateEmpty() { return new CompositeDescendingSortOptions<ItemType>(); }
			/// <summary>
			/// Name is fixed text, and the key itself is the nullable bool member _889596124,
			/// written with a single leading underscore unlike the other Property values.
			/// </summary>
			public override string Name { get { return "RunAsAdmin"; } }
			public override string Property { get { return "_889596124"; } }
			public override AppendResult Next { get { return null; } set { } }
			/// <summary>
			/// Applies this key and, while proceed holds and Successor is set, passes the reordered
			/// sequence on.
			/// </summary>
			public override void ApplyChain<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out bool proceed) {
				AppendResult next; this.Append<TItem>(ref Enum, out next, out proceed);
				if (next.Successor != null) if (proceed) next.Successor.ApplyChain<TItem>(ref Enum, out proceed);
			}
			public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult nextFilter, out bool proceed) {
				this.Append<TItem>(ref Enum, default(bool?), out nextFilter, out proceed);
			}
			public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? ascending, out AppendResult nextFilter, out bool proceed) {
				proceed = true;
				nextFilter = this; // Next Filter
				bool d = ascending ?? DefaultAscending;
				System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>> e;
				System.Linq.Expressions.ParameterExpression parameter = (SortContext.CachedParameter == null)?System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"):SortContext.CachedParameter;
				if(SortContext.CachedMemberSource == null){ e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "_889596124"), parameter) as System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>>; } else { e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_889596124"), parameter) as System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>>; }
				// In memory, nullable bool keys order null, then false, then true when ascending,
				// so with DefaultAscending true, false values come ahead of true values.
				System.Func<TItem, System.Nullable<bool>> o = e.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)) {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(o); else Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(o);
				} else {
					if (d) Enum = Enum.OrderBy(o); else Enum = Enum.OrderByDescending(o);
				}
			}
			/// <summary>
			/// Explicit-parameter form: source must be built over parameter, and the stored
			/// parameter is then shared with every option's short-form Append.
			/// </summary>
			public override void Append<TItem>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression source, ref System.Collections.Generic.IEnumerable<TItem> Enum, bool? ascending, out AppendResult nextFilter, out bool proceed) {
				proceed = true;
				nextFilter = this; // Next Filter
				bool d = ascending ?? DefaultAscending;
				SortContext.CachedParameter = parameter;
				System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>> e = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "_889596124"), parameter) as System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>>;
				// Only the in-memory branches use f, while the query branches hand e to the
				// provider.
				System.Func<TItem, System.Nullable<bool>> f = e.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)) {
					if (d) Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(e); else Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(e);
				} else if (Enum is System.Linq.IQueryable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(e); else Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(e);
				} else if (Enum is System.Linq.IOrderedEnumerable<TItem>) {
					if (d) Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(f); else Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(f);
				} else {
					if (d) Enum = Enum.OrderBy(f); else Enum = Enum.OrderByDescending(f);
				}
			}
		}
	}
}
