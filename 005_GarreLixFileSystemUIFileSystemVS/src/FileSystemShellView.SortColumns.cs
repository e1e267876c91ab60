/*
 * Orders sequences of items by one fixed member per step (Label, Size, Path2 or IsSelected),
 * adding each step's key to whatever ordering the sequence already has. Each step builds a lambda
 * over its member with System.Linq.Expressions. It hands the expression tree to IQueryable sources
 * and a compiled delegate to in-memory sequences. It uses ThenBy when the input is already ordered
 * and OrderBy otherwise. The steps share SortContext: the parameter-and-instance Append overload
 * stores its parameter there, and the simpler overload reuses that parameter and any
 * CachedMemberSource. ApplyTo runs a step and passes the sequence on to its Successor while
 * proceed stays true, and the BuildColumnList overrides gather sibling steps, optional extra nodes
 * and one GroupMarker into Items.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public partial class FileSystemShellView:System.Windows.DependencyObject, IPagedDocument {
		#region FileIdSortStep
		#region FileIdSortStep
		public partial class FileIdSortStep<ItemType>:global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult {
			#region Append
			/// <summary>
			/// Adds an ordering on the item's Label to Enum in place and always reports proceed as
			/// true with this step as the result. The key exists both as an expression tree, for
			/// providers that translate queries, and as a compiled delegate, for LINQ to Objects.
			/// </summary>
			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? sortAscending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out bool proceed) {
				proceed=true;
				result=this;
				// A null sortAscending falls back to DefaultAscending; true or false overrides it,
				// so passing false sorts descending even when DefaultAscending is true.
				bool ascending=sortAscending.HasValue?sortAscending.Value:DefaultAscending;
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>> keyExpression;
				global::System.Linq.Expressions.ParameterExpression parameter;
				// Reuses the parameter cached by the parameter-and-instance overload so keys from
				// successive steps share one ParameterExpression; otherwise it makes a fresh
				// ItemType parameter named d, which is not stored back into SortContext.
				if(SortContext.CachedParameter==null) parameter=global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else parameter=SortContext.CachedParameter;
				global::System.Func<TElement, string> keySelector;
				// With no cached member source the key reads Label straight from the parameter;
				// otherwise Label is read off the cached source expression while the lambda still
				// takes the parameter. The as cast yields a lambda only when the inferred delegate
				// type is exactly Func<TElement, string>, which needs the parameter's type to be
				// TElement and Label to be a string; otherwise keyExpression is null.
				if(SortContext.CachedMemberSource==null)
					keyExpression = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(parameter, "Label"), new global::System.Linq.Expressions.ParameterExpression[] { parameter }) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>;
				else
					keyExpression = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "Label"), new global::System.Linq.Expressions.ParameterExpression[] { parameter }) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>;
				// Only the two in-memory branches below use this delegate; the queryable branches
				// pass keyExpression so the provider sees the member access rather than opaque
				// code.
				keySelector = (keyExpression).Compile();
				// Treats a query as already sorted only when its expression's static type is
				// IOrderedQueryable<TElement>, which is what Queryable.OrderBy and ThenBy return.
				// A root query that merely implements IOrderedQueryable fails this test and falls
				// through to a fresh OrderBy.
				if(Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>)) {
					// ThenBy keeps the earlier keys and only breaks their ties by Label, so this
					// step acts as a secondary sort.
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression); else Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IQueryable<TElement>) {
					// An unsorted queryable gets Label as its primary key, and the result stays
					// queryable so later steps take the ThenBy branch above.
					if(ascending) Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderBy(keyExpression); else Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IOrderedEnumerable<TElement>) {
					// The input was already sorted by LINQ to Objects, so Label becomes a
					// tie-breaker; Enumerable ordering is stable, so items equal on every key keep
					// their input order.
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector); else Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
				} else {
					// Any other sequence, including an empty one, gets a new in-memory ordering;
					// nothing is evaluated until Enum is enumerated.
					if(ascending) Enum = Enum.OrderBy(keySelector); else Enum = Enum.OrderByDescending(keySelector);
				}
			}
			#endregion
			#region Append
			/// <summary>
			/// Same Label ordering as the other overload, but the caller supplies both the lambda
			/// parameter and the expression Label is read from.
			/// </summary>
			public override void Append<TElement>(global::System.Linq.Expressions.ParameterExpression parameter, global::System.Linq.Expressions.Expression instance, ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? sortAscending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out bool proceed) {
				proceed=true;
				result=this;
				bool ascending=sortAscending.HasValue?sortAscending.Value:DefaultAscending;
				// Side effect that outlives the call: later calls of the simpler overload on steps
				// that see this SortContext reuse this parameter instead of creating their own.
				SortContext.CachedParameter=parameter;
				// PropertyOrField throws ArgumentException when instance's type has no Label
				// member; the as cast again needs the inferred delegate type to be exactly
				// Func<TElement, string>.
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>> keyExpression = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(instance, "Label"), new global::System.Linq.Expressions.ParameterExpression[] { parameter }) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>;
				global::System.Func<TElement, string> keySelector = (keyExpression).Compile();
				// Same four-way dispatch as above: an ordered query or ordered sequence takes
				// ThenBy, anything else takes OrderBy.
				if(Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>)) {
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression); else Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IQueryable<TElement>) {
					if(ascending) Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderBy(keyExpression); else Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IOrderedEnumerable<TElement>) {
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector); else Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
				} else {
					if(ascending) Enum = Enum.OrderBy(keySelector); else Enum = Enum.OrderByDescending(keySelector);
				}
			}
			#endregion
			#region BuildColumnList
			/// <summary>
			/// Fills Items with the steps that sit beside this one. These are four fixed sibling
			/// steps, two more when FileSystemSyncView.IsInitialized is true, and, while default
			/// sorting is enabled, the first GroupMarker in ColumnSource.Columns. FileIdSortStep
			/// itself is left out of its own list.
			/// </summary>
			protected override void BuildColumnList() {
				System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> steps;
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result;
				// The order of this array is the order of Items; for the column types whose
				// constructors appear here, the four flags set IsFileAttribute, IsSet, IsRequired
				// and IsNegated in that order.
				steps = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(
					new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
						 new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.ApplicationIdSortStep<ItemType>(false, false, false, false)
						,new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.AssocWeightColumn<ItemType>(true, true, false, false)
						,new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.CmdLineParametersColumn<ItemType>(true, false, false, false)
						,new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.PipelineBuilder<ItemType>(true, true, true, false)
					}
				);
				// The two extra nodes, giving six entries before any marker, are added only once
				// FileSystemSyncView reports it is initialized.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					steps.AddRange(new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
						 new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.DataProcApplicationRefNode<ItemType>(false, false, false)
						,new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.FileCustomAudioStreamRefNode<ItemType>(false, false, false)
				});
				// Only while this step's own default sort is enabled does it switch the collected
				// steps' default sort on and look for a marker; otherwise Items holds just the
				// four or six steps with whatever DisableDefaultSort they were built with.
				if(!DisableDefaultSort) {
					foreach(global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult step in steps) {
						result=step;
						// Copies this step's enabled default sort onto every collected step,
						// including the two conditional nodes.
						result.DisableDefaultSort=false;
					}
					// A null ColumnSource simply skips the marker lookup.
					if(ColumnSource!=null) {
						foreach(global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult column in ColumnSource.Columns) {
							result=column;
							// The break makes this add at most one marker, the first GroupMarker
							// in column order; later ones are ignored. The same object from
							// ColumnSource.Columns is added.
							if(result is GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
								steps.Add(result);
								break;
							}
						}
					}
				}
				// Items becomes a new array, so later changes to the local list do not reach it.
				// Example: sync view initialized and a marker present gives 4 + 2 + 1 = 7 entries.
				Items = steps.ToArray<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>();
			}
			#endregion
		}
		#endregion
		#endregion
		#region AssocWeightColumn
		#region AssocWeightColumn
		/// <summary>
		/// Sort step keyed on the nullable double member Size and reported under the name
		/// AssocWeight. Apart from the member and key type, its Append overloads work like
		/// FileIdSortStep's, and ApplyTo chains it to a Successor.
		/// </summary>
		public class AssocWeightColumn<ItemType>:global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult {
			#region AssocWeightColumn
			/// <summary>
			/// Leaves every flag at its default; CreateEmpty relies on this form.
			/// </summary>
			public AssocWeightColumn() { }
			/// <summary>
			/// Three-flag form; IsRequired keeps its default.
			/// </summary>
			public AssocWeightColumn(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Full form used by BuildColumnList, where (true, true, false, false) sets only
			/// IsFileAttribute and IsSet.
			/// </summary>
			public AssocWeightColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			#endregion
			#region CreateEmpty
			/// <summary>
			/// Returns a new blank step of the same column and ItemType; none of this instance's
			/// flags are passed to it.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateEmpty() {
				return (new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.AssocWeightColumn<ItemType>());
			}
			#endregion
			#region Name
			/// <summary>
			/// The column identifier differs from the member actually sorted on, which Property
			/// gives.
			/// </summary>
			public override string Name {
				get {
					return ("AssocWeight");
				}
			}
			#endregion
			#region Property
			/// <summary>
			/// Matches the member name hard-coded in both Append overloads; those overloads do not
			/// read this property.
			/// </summary>
			public override string Property {
				get {
					return ("Size");
				}
			}
			#endregion
			#region Next
			/// <summary>
			/// Always null, and the setter discards any value; ApplyTo chains through Successor
			/// instead.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {
				get {
					return (null);
				}
				set {
				}
			}
			#endregion
			#region ApplyTo
			/// <summary>
			/// Applies this step in the default direction, then recurses into Successor with the
			/// same Enum if proceed is still true. For a chain of steps like these, A then B then C
			/// on an unsorted source, the result is OrderBy(A).ThenBy(B).ThenBy(C), and proceed
			/// ends as the last visited step's value.
			/// </summary>
			public override void ApplyTo<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed) {
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result;
				Append(ref Enum, out result, out proceed);
				// result is this step, since the Append overloads set it so; the condition means
				// continue only when a successor exists and proceed is true.
				if(!((result.Successor==null)||(!proceed))) result.Successor.ApplyTo(ref Enum, out proceed);
			}
			#endregion
			#region Append
			/// <summary>
			/// Passes a null direction, so DefaultAscending decides.
			/// </summary>
			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out bool proceed) {
				Append<TElement>(ref Enum, null, out result, out proceed);
			}
			#endregion
			#region Append
			/// <summary>
			/// Size ordering with double? keys; LINQ to Objects puts nulls first when ascending, so
			/// sizes {5, null, 2} become {null, 2, 5} ascending and {5, 2, null} descending.
			/// </summary>
			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? sortAscending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out bool proceed) {
				proceed=true;
				result=this;
				bool ascending=sortAscending.HasValue?sortAscending.Value:DefaultAscending;
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, double?>> keyExpression;
				global::System.Linq.Expressions.ParameterExpression parameter;
				// Same cached-parameter rule as the Label step: reuse the shared parameter if set,
				// else make a local ItemType parameter named d.
				if(SortContext.CachedParameter==null) parameter=global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else parameter=SortContext.CachedParameter;
				global::System.Func<TElement, double?> keySelector;
				// Size must be exactly double?, and the parameter's type TElement, for the as cast
				// to produce a lambda; a plain double member infers a Func returning double and
				// leaves keyExpression null.
				if(SortContext.CachedMemberSource==null)
					keyExpression = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(parameter, "Size"), new global::System.Linq.Expressions.ParameterExpression[] { parameter }) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, double?>>;
				else
					keyExpression = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "Size"), new global::System.Linq.Expressions.ParameterExpression[] { parameter }) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, double?>>;
				keySelector = (keyExpression).Compile();
				// For an already-ordered query, Size becomes a secondary key after the earlier
				// OrderBy or ThenBy keys.
				if(Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>)) {
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression); else Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IQueryable<TElement>) {
					if(ascending) Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderBy(keyExpression); else Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IOrderedEnumerable<TElement>) {
					// For an already-sorted in-memory sequence, Size breaks ties among items equal
					// on the earlier keys.
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector); else Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
				} else {
					if(ascending) Enum = Enum.OrderBy(keySelector); else Enum = Enum.OrderByDescending(keySelector);
				}
			}
			#endregion
			#region Append
			/// <summary>
			/// Parameter-and-instance form for Size; it caches the parameter in SortContext just as
			/// the Label step does.
			/// </summary>
			public override void Append<TElement>(global::System.Linq.Expressions.ParameterExpression parameter, global::System.Linq.Expressions.Expression instance, ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? sortAscending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out bool proceed) {
				proceed=true;
				result=this;
				bool ascending=sortAscending.HasValue?sortAscending.Value:DefaultAscending;
				SortContext.CachedParameter=parameter;
				// Size is resolved on instance's type, so PropertyOrField throws ArgumentException
				// if that type has no such member.
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, double?>> keyExpression = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(instance, "Size"), new global::System.Linq.Expressions.ParameterExpression[] { parameter }) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, double?>>;
				global::System.Func<TElement, double?> keySelector = (keyExpression).Compile();
				if(Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>)) {
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression); else Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IQueryable<TElement>) {
					if(ascending) Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderBy(keyExpression); else Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IOrderedEnumerable<TElement>) {
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector); else Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
				} else {
					if(ascending) Enum = Enum.OrderBy(keySelector); else Enum = Enum.OrderByDescending(keySelector);
				}
			}
			#endregion
			#region BuildColumnList
			/// <summary>
			/// Builds Items the same way as FileIdSortStep, but the fixed list has FileIdSortStep
			/// in place of AssocWeightColumn, so again the step's own type is left out.
			/// </summary>
			protected override void BuildColumnList() {
				System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> steps;
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result;
				steps = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(
					new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
						 new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.ApplicationIdSortStep<ItemType>(false, false, false, false)
						,new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.FileIdSortStep<ItemType>(false, false, false, false)
						,new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.CmdLineParametersColumn<ItemType>(true, false, false, false)
						,new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.PipelineBuilder<ItemType>(true, true, true, false)
					}
				);
				// Adds the same two conditional nodes as the Label step, giving six steps before
				// any marker.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					steps.AddRange(new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
						 new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.DataProcApplicationRefNode<ItemType>(false, false, false)
						,new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.FileCustomAudioStreamRefNode<ItemType>(false, false, false)
				});
				// A disabled default sort on this step skips both the propagation and the marker
				// lookup.
				if(!DisableDefaultSort) {
					foreach(global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult step in steps) {
						result=step;
						result.DisableDefaultSort=false;
					}
					if(ColumnSource!=null) {
						foreach(global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult column in ColumnSource.Columns) {
							result=column;
							// Stops at the first GroupMarker, so at most one is appended.
							if(result is GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
								steps.Add(result);
								break;
							}
						}
					}
				}
				// Example: sync view not initialized but a marker present gives 4 + 1 = 5 entries.
				Items = steps.ToArray<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>();
			}
			#endregion
		}
		#endregion
		#endregion
		#region CmdLineParametersColumn
		#region CmdLineParametersColumn
		/// <summary>
		/// Sort step keyed on the string member Path2 and reported under the name
		/// CmdLineParameters; it follows the same Append, ApplyTo and BuildColumnList pattern as
		/// AssocWeightColumn.
		/// </summary>
		public class CmdLineParametersColumn<ItemType>:global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult {
			#region CmdLineParametersColumn
			public CmdLineParametersColumn() { }
			public CmdLineParametersColumn(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public CmdLineParametersColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			#endregion
			#region CreateEmpty
			/// <summary>
			/// A blank copy built with the parameterless constructor; no flags carry over.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateEmpty() {
				return (new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.CmdLineParametersColumn<ItemType>());
			}
			#endregion
			#region Name
			public override string Name {
				get {
					return ("CmdLineParameters");
				}
			}
			#endregion
			#region Property
			public override string Property {
				get {
					// Same member name as the literal used by both Append overloads below.
					return ("Path2");
				}
			}
			#endregion
			#region Next
			/// <summary>
			/// Always null, and writes are discarded; chaining goes through Successor.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {
				get {
					return (null);
				}
				set {
				}
			}
			#endregion
			#region ApplyTo
			/// <summary>
			/// Runs this step in the default direction and continues to Successor only while
			/// proceed is true.
			/// </summary>
			public override void ApplyTo<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed) {
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result;
				Append(ref Enum, out result, out proceed);
				if(!((result.Successor==null)||(!proceed))) result.Successor.ApplyTo(ref Enum, out proceed);
			}
			#endregion
			#region Append
			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out bool proceed) {
				Append<TElement>(ref Enum, null, out result, out proceed);
			}
			#endregion
			#region Append
			/// <summary>
			/// Path2 ordering with string keys; in LINQ to Objects the default comparer is
			/// culture-sensitive and places null before any string, so {b, null, a} ascending gives
			/// {null, a, b}.
			/// </summary>
			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? sortAscending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out bool proceed) {
				proceed=true;
				result=this;
				bool ascending=sortAscending.HasValue?sortAscending.Value:DefaultAscending;
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>> keyExpression;
				global::System.Linq.Expressions.ParameterExpression parameter;
				// Reuses the shared parameter from SortContext when one has been cached.
				if(SortContext.CachedParameter==null) parameter=global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else parameter=SortContext.CachedParameter;
				global::System.Func<TElement, string> keySelector;
				// The as cast yields a lambda only if Path2 is a string and the parameter's type
				// is TElement; a cached member source changes where Path2 is read from, not the
				// lambda's parameter.
				if(SortContext.CachedMemberSource==null)
					keyExpression = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(parameter, "Path2"), new global::System.Linq.Expressions.ParameterExpression[] { parameter }) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>;
				else
					keyExpression = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "Path2"), new global::System.Linq.Expressions.ParameterExpression[] { parameter }) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>;
				keySelector = (keyExpression).Compile();
				// The expression's static type has to be IOrderedQueryable<TElement> before ThenBy
				// is used; otherwise the query gets a fresh OrderBy.
				if(Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>)) {
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression); else Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IQueryable<TElement>) {
					if(ascending) Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderBy(keyExpression); else Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IOrderedEnumerable<TElement>) {
					// Already-sorted in-memory input keeps its earlier keys and gains Path2 as a
					// tie-breaker.
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector); else Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
				} else {
					if(ascending) Enum = Enum.OrderBy(keySelector); else Enum = Enum.OrderByDescending(keySelector);
				}
			}
			#endregion
			#region Append
			/// <summary>
			/// Parameter-and-instance form for Path2; it writes the parameter to
			/// SortContext.CachedParameter before building the key.
			/// </summary>
			public override void Append<TElement>(global::System.Linq.Expressions.ParameterExpression parameter, global::System.Linq.Expressions.Expression instance, ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? sortAscending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out bool proceed) {
				proceed=true;
				result=this;
				bool ascending=sortAscending.HasValue?sortAscending.Value:DefaultAscending;
				SortContext.CachedParameter=parameter;
				// PropertyOrField throws ArgumentException if instance's type lacks Path2.
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>> keyExpression = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(instance, "Path2"), new global::System.Linq.Expressions.ParameterExpression[] { parameter }) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>;
				global::System.Func<TElement, string> keySelector = (keyExpression).Compile();
				if(Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>)) {
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression); else Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IQueryable<TElement>) {
					if(ascending) Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderBy(keyExpression); else Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IOrderedEnumerable<TElement>) {
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector); else Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
				} else {
					if(ascending) Enum = Enum.OrderBy(keySelector); else Enum = Enum.OrderByDescending(keySelector);
				}
			}
			#endregion
			#region BuildColumnList
			/// <summary>
			/// Builds Items as the other steps do, with the fixed list holding
			/// ApplicationIdSortStep, FileIdSortStep, AssocWeightColumn and PipelineBuilder, which
			/// leaves out CmdLineParametersColumn itself.
			/// </summary>
			protected override void BuildColumnList() {
				System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> steps;
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result;
				steps = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(
					new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
						 new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.ApplicationIdSortStep<ItemType>(false, false, false, false)
						,new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.FileIdSortStep<ItemType>(false, false, false, false)
						,new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.AssocWeightColumn<ItemType>(true, true, false, false)
						,new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.PipelineBuilder<ItemType>(true, true, true, false)
					}
				);
				// The two conditional nodes join only after FileSystemSyncView is initialized.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
					steps.AddRange(new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {
						 new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.DataProcApplicationRefNode<ItemType>(false, false, false)
						,new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.FileCustomAudioStreamRefNode<ItemType>(false, false, false)
				});
				// Propagation and marker lookup happen only while this step's default sort is
				// enabled.
				if(!DisableDefaultSort) {
					foreach(global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult step in steps) {
						result=step;
						result.DisableDefaultSort=false;
					}
					if(ColumnSource!=null) {
						foreach(global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult column in ColumnSource.Columns) {
							result=column;
							if(result is GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker) {
								steps.Add(result);
								break;
							}
						}
					}
				}
				// Up to seven entries: four fixed, two conditional, one marker.
				Items = steps.ToArray<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>();
			}
			#endregion
		}
		#endregion
		#endregion
		#region PipelineBuilder
		#region PipelineBuilder
		public partial class PipelineBuilder<ItemType>:global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult {
			#region PipelineBuilder
			/// <summary>
			/// Leaves every flag at its default; CreateEmpty uses this form.
			/// </summary>
			public PipelineBuilder() { }
			public PipelineBuilder(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Full form used by the BuildColumnList overrides, where (true, true, true, false)
			/// sets IsFileAttribute, IsSet and IsRequired.
			/// </summary>
			public PipelineBuilder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			#endregion
			#region CreateEmpty
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateEmpty() {
				return (new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemShellView.PipelineBuilder<ItemType>());
			}
			#endregion
			#region Name
			/// <summary>
			/// Reported as RunAsAdmin, while the key actually sorted on is the bool? member
			/// IsSelected given by Property.
			/// </summary>
			public override string Name {
				get {
					return ("RunAsAdmin");
				}
			}
			#endregion
			#region Property
			public override string Property {
				get {
					return ("IsSelected");
				}
			}
			#endregion
			#region Next
			/// <summary>
			/// Always null, and the setter ignores its value.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {
				get {
					return (null);
				}
				set {
				}
			}
			#endregion
			#region ApplyTo
			/// <summary>
			/// Applies this step, then recurses into Successor while proceed is true, adding a
			/// further ThenBy for each step like these.
			/// </summary>
			public override void ApplyTo<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed) {
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result;
				Append(ref Enum, out result, out proceed);
				if(!((result.Successor==null)||(!proceed))) result.Successor.ApplyTo(ref Enum, out proceed);
			}
			#endregion
			#region Append
			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out bool proceed) {
				Append<TElement>(ref Enum, null, out result, out proceed);
			}
			#endregion
			#region Append
			/// <summary>
			/// IsSelected ordering with bool? keys; in LINQ to Objects ascending puts null, then
			/// false, then true, so {true, null, false} becomes {null, false, true}.
			/// </summary>
			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? sortAscending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out bool proceed) {
				proceed=true;
				result=this;
				bool ascending=sortAscending.HasValue?sortAscending.Value:DefaultAscending;
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, bool?>> keyExpression;
				global::System.Linq.Expressions.ParameterExpression parameter;
				// Shared parameter if one is cached, else a local ItemType parameter named d.
				if(SortContext.CachedParameter==null) parameter=global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else parameter=SortContext.CachedParameter;
				global::System.Func<TElement, bool?> keySelector;
				// IsSelected must be exactly bool? for the as cast to yield Func<TElement, bool?>;
				// a plain bool member would leave keyExpression null.
				if(SortContext.CachedMemberSource==null)
					keyExpression = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(parameter, "IsSelected"), new global::System.Linq.Expressions.ParameterExpression[] { parameter }) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, bool?>>;
				else
					keyExpression = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "IsSelected"), new global::System.Linq.Expressions.ParameterExpression[] { parameter }) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, bool?>>;
				keySelector = (keyExpression).Compile();
				// Only a query already shaped by OrderBy or ThenBy gets IsSelected as a secondary
				// key.
				if(Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>)) {
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression); else Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IQueryable<TElement>) {
					if(ascending) Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderBy(keyExpression); else Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IOrderedEnumerable<TElement>) {
					// Stable in-memory tie-break on IsSelected after the earlier keys.
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector); else Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
				} else {
					if(ascending) Enum = Enum.OrderBy(keySelector); else Enum = Enum.OrderByDescending(keySelector);
				}
			}
			#endregion
			#region Append
			/// <summary>
			/// Parameter-and-instance form for IsSelected; like the other steps it caches the
			/// parameter for later simple-overload calls.
			/// </summary>
			public override void Append<TElement>(global::System.Linq.Expressions.ParameterExpression parameter, global::System.Linq.Expressions.Expression instance, ref global::System.Collections.Generic.IEnumerable<TElement> Enum, bool? sortAscending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out bool proceed) {
				proceed=true;
				result=this;
				bool ascending=sortAscending.HasValue?sortAscending.Value:DefaultAscending;
				SortContext.CachedParameter=parameter;
				// IsSelected is read from instance, whose type must expose it, or PropertyOrField
				// throws ArgumentException.
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, bool?>> keyExpression = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(instance, "IsSelected"), new global::System.Linq.Expressions.ParameterExpression[] { parameter }) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, bool?>>;
				global::System.Func<TElement, bool?> keySelector = (keyExpression).Compile();
				// Same dispatch as the other overload: ordered query, plain query, ordered
				// sequence, anything else.
				if(Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>)) {
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression); else Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IQueryable<TElement>) {
					if(ascending) Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderBy(keyExpression); else Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
				} else if(Enum is global::System.Linq.IOrderedEnumerable<TElement>) {
					if(ascending) Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector); else Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
				} else {
					// Unordered or empty in-memory input starts a new deferred ordering on
					// IsSelected.
					if(ascending) Enum = Enum.OrderBy(keySelector); else Enum = Enum.OrderByDescending(keySelector);
				}
			}
			#endregion
		}
		#endregion
		#endregion
	}
}
