/*
 * Sorts sequences of items by one nullable boolean member, with each nested sort class tied to a
 * single member name. Every Append overload builds a lambda that reads that member by name through
 * Expression.PropertyOrField. It then uses Queryable operators with the expression tree for
 * IQueryable input, or Enumerable operators with the compiled delegate otherwise. Apply runs
 * Append and then follows NextInChain while each step succeeds, so chained sorts add further keys.
 * The Append overload that takes a parameter writes SortContext.CachedParameter, which the simpler
 * overload reads, so call order decides which parameter later lambdas use.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	
	public partial class FileFilterCatalog : global::System.Windows.DependencyObject, IPagedDocument
	{
		public partial class DefaultSortSet<ItemType> : AppendResult
		{
			/// <summary>
			/// Order by __1947635438 true/false.
			/// </summary>
			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum
				, bool? Ascending
				, 
				out AppendResult Result
				, out bool Success)
			{
				// Here Success is always true and Result is always this instance, so no failure is
				// reported through them; an unknown member name makes PropertyOrField throw
				// instead.
				Success = true;
				Result = this;
				// A null Ascending falls back to DefaultAscending, while true or false overrides
				// it for this call only.
				bool asc = Ascending != null ? Ascending.Value : 
					DefaultAscending
				;
				global::System.Func<TItem, bool?> Expr;
				// Reuses the parameter stored by the parameter-taking overload, so this lambda can
				// share it with an outer expression.
				global::System.Linq.Expressions.ParameterExpression Param = SortContext.CachedParameter;
			
				// CachedParameter is null before any parameter-taking call, or after one whose
				// parameter type was not ItemType; a fresh ItemType parameter named d is made
				// then.
				if (Param == null)
				{
					Param = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				}
			
				global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>> Lambda;
				
				// With no CachedMemberSource the member is read straight off the item, as d =>
				// d.__1947635438; otherwise it is read off the cached source while Param stays the
				// lambda parameter, so for Compile to succeed that source may only use Param.
				if(SortContext.CachedMemberSource == null)
				{
					// Expression.Lambda infers Func<ItemType, member type> from the body, so the
					// as cast yields a lambda only when the member is exactly bool? and TItem is
					// ItemType; otherwise Lambda is null and Compile throws.
					Lambda = 
						global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(Param, "__1947635438") 
							, Param) as global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>>
					;

					// The compiled delegate serves the in-memory branches, and the queryable
					// branches take the tree itself so a query provider can translate it.
					Expr = Lambda.Compile();
				}
				else
				{
					Lambda = 
						global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1947635438") 
							, Param) as global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>>
					;

					Expr = Lambda.Compile();
				}
			
				
				// A query can implement IOrderedQueryable before any ordering, so the expression's
				// static type is checked too. It equals IOrderedQueryable<TItem> only after
				// OrderBy, ThenBy or a descending form, and only then may ThenBy add a secondary
				// key.
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
				    // Example with values true, null, false: the default bool? comparer puts null
				    // lowest, so ascending yields null, false, true and descending yields true,
				    // false, null.
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(Lambda);
				}
				else if (Enum is System.Linq.IQueryable<TItem>)
				{
				    // Any other query starts a fresh primary ordering; an earlier order on it is
				    // not kept as a higher key.
				    if (asc)
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(Lambda);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TItem>)
				{
				    // An ordered in-memory sequence gets this member as a further key, so it only
				    // breaks ties left by earlier keys.
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(Expr);
				    else
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(Expr);
				}
				else
				{
				    // A plain sequence starts a new ordering, and because the LINQ to Objects sort
				    // is stable, items with equal values keep their input order.
				    if (asc)
				        Enum = Enum.OrderBy(Expr);
				    else
				        Enum = Enum.OrderByDescending(Expr);
				}
				
			}
			
			/// <summary>
			/// Builds the same ordering over a caller-given parameter and source expression, so the
			/// member can be read from something other than the item itself.
			/// </summary>
			public override void Append<TItem>(
				System.Linq.Expressions.ParameterExpression ParameterExpr
				, System.Linq.Expressions.Expression Source
				, ref System.Collections.Generic.IEnumerable<TItem> Enum
				, bool? Ascending
				, 
				out AppendResult Result
				, out bool Success)
			{
				Success = true;
				Result = this;
				bool asc = Ascending != null ? Ascending.Value : 
					DefaultAscending
				;
				// The parameter is stored for later calls of the simpler overload when its type is
				// ItemType and cleared otherwise, so a mismatched parameter never reaches a lambda
				// built on ItemType; this call itself uses ParameterExpr directly.
				SortContext.CachedParameter = ParameterExpr.Type == typeof(ItemType) ? ParameterExpr : null;
				
				// PropertyOrField looks up __1947635438 on Source's type, and the cast succeeds
				// under the same bool? and TItem conditions as in the simpler overload.
				var Lambda = 
					global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(Source, "__1947635438") 
						, ParameterExpr) as global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>>
				;
				var Expr = Lambda.Compile();
				
				// Same four-way choice as above: ThenBy on a truly ordered query, OrderBy on other
				// queries, ThenBy on ordered sequences, OrderBy otherwise.
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(Lambda);
				}
				else if (Enum is System.Linq.IQueryable<TItem>)
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(Lambda);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TItem>)
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(Expr);
				    else
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(Expr);
				}
				else
				{
				    if (asc)
				        Enum = Enum.OrderBy(Expr);
				    else
				        Enum = Enum.OrderByDescending(Expr);
				}
			}
			
			
			#region ExtendedMoveName
			/// <summary>
			/// Fills Items with the rule objects this sort offers: thirteen fixed rules in a set
			/// order, two child rules added only when FileSystemSyncView is initialized, then at
			/// most one grouping column; list order becomes the order of Items.
			/// </summary>
			protected override void BuildDescriptors()
			{
				// Each rule gets four flags. For FolderIdMarkRule, whose constructor is shown
				// below, they are isFileAttribute, isSet, isRequired and isNegated, so it is built
				// with the first three true and isNegated false.
				var Rules = (new global::System.Collections.Generic.List<AppendResult>(new AppendResult[]{ 
					new FileFilterCatalog.DefaultRowRule<ItemType>(false, false, false, 
						false),
					new FileFilterCatalog.DisplayNameColumn<ItemType>(false, false, false, 
						false),
					new FileFilterCatalog.BackupRootColumn<ItemType>(true, true, true, 
						false),
					new FileFilterCatalog.BytesUnderColumn<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderIdFilterRule<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderExistsColumn<ItemType>(false, false, true, 
						false),
					new FileFilterCatalog.CreateTimeColumn<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderIdLinkRule<ItemType>(false, false, false, 
						false),
					new FileFilterCatalog.FolderIdMarkRule<ItemType>(true, true, true, 
						false),
					new FileFilterCatalog.FolderIdStatusRule<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderIdPinRule<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.CompositeSortColumn<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderIdHideRule<ItemType>(true, true, false, 
						false),
				}));
				
				// The two child rules depend on FileSystemSyncView.IsInitialized at the moment
				// this runs; if it is false then, Items lacks them for this build.
				if(FileSystemSyncView.IsInitialized)
				{
					
					Rules.AddRange(new AppendResult[]{ 
						new FileFilterCatalog.ChildListRule<ItemType>(true, 
							false, false),
						new FileFilterCatalog.ChildTreeRule<ItemType>(true, 
							false, false),
					});
				}
				
				
				#region moveback
				
				// Only when this sort has default sorting enabled is that setting pushed down to
				// every rule and a group column searched for; otherwise the rules keep whatever
				// DisableDefaultSort their construction left.
				if (!DisableDefaultSort)
				{
					foreach(var Efi in Rules)
					{
						Efi.DisableDefaultSort = false;
					}
					
					if(ColumnSource != null)
					{
						// Only the first GroupMarker in ColumnSource.Columns is appended, after
						// all other rules; a null ColumnSource, or one without a GroupMarker, adds
						// nothing. The typed foreach casts each column to AppendResult, so a
						// column of another type throws InvalidCastException.
						foreach(AppendResult Efi in ColumnSource.Columns)
						{
							if(Efi is GroupMarker)
							{
								Rules.Add(Efi);
								break;
							}
						}
					}
				}
				#endregion
				
				// Items is replaced rather than extended, so calling this again yields the full
				// set once and not duplicates.
				Items = Rules.ToArray();
			}
			#endregion
		}
		
		/// <summary>
		/// Sort key for the member __208263238, shown under the name IsNotContentIndexed; it orders
		/// by a bool? member like the other nested sorts and chains through NextInChain.
		/// </summary>
		public class NotContentIndexedSort<ItemType> : 
			AppendResult
		{
			/// <summary>
			/// Leaves every flag at its default value; Clone relies on this constructor.
			/// </summary>
			public NotContentIndexedSort() { }
			
			/// <summary>
			/// The three-flag form leaves IsRequired at its default value.
			/// </summary>
			public NotContentIndexedSort(bool isFileAttribute
				, bool isSet
				, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public NotContentIndexedSort(bool isFileAttribute
				, bool isSet
				, bool isRequired
				, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			/// <summary>
			/// The clone comes from the parameterless constructor, so it starts with default flags
			/// rather than copies of IsFileAttribute, IsSet, IsRequired and IsNegated.
			/// </summary>
			public override AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileFilterCatalog.NotContentIndexedSort<ItemType>();
			}
			
			public override string Name
			{
				get
				{
					return "IsNotContentIndexed"
					;
				}
			}
			
			/// <summary>
			/// Returns the same member name that the Append overloads pass to PropertyOrField, so a
			/// rename must change both.
			/// </summary>
			public override string Property
			{
				get
				{
					return "__208263238"
					;
				}
			}
			
			/// <summary>
			/// Next always reads null and ignores writes, so chaining goes only through
			/// NextInChain, which Apply follows.
			/// </summary>
			public override AppendResult Next
			{
				get
				{
					return null
					;
				}
				set
				{}
			}
			
			/// <summary>
			/// Applies this sort in its default direction, then passes the reordered sequence on
			/// down the chain; the chain stops at the first step whose Success is false.
			/// </summary>
			public override void Apply<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum
				, 
				out bool Success)
			{
				AppendResult Result;
				Append(ref Enum, 
				out Result, 
				out Success);
				
				// Result is this instance, so this follows this sort's own NextInChain; when the
				// next link is one of these sorts, it receives an already ordered Enum and adds
				// its key with ThenBy.
				if(Result.NextInChain != null && Success )
					Result.NextInChain.Apply(ref Enum, 
					out Success);
			}
			
			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum
				, 
				out AppendResult Result
				, out bool Success)
			{
				// Passing null for Ascending makes the overload below use DefaultAscending.
				Append(ref Enum, 
				 default(bool?)
					, 
				out Result, 
				out Success);
			}
			
			/// <summary>
			/// Order by __208263238 true/false.
			/// </summary>
			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum
				, bool? Ascending
				, 
				out AppendResult Result
				, out bool Success)
			{
				Success = true;
				Result = this;
				bool asc = Ascending != null ? Ascending.Value : 
					DefaultAscending
				;
				global::System.Func<TItem, bool?> Expr;
				// Same steps as in DefaultSortSet, here over __208263238: the cached parameter is
				// reused if present, otherwise a new one named d is made.
				global::System.Linq.Expressions.ParameterExpression Param = SortContext.CachedParameter;
			
				if (Param == null)
				{
					Param = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				}
			
				global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>> Lambda;
				
				// The member is read off the item unless CachedMemberSource is set, in which case
				// it is read off that source with Param kept as the lambda parameter.
				if(SortContext.CachedMemberSource == null)
				{
					Lambda = 
						global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(Param, "__208263238") 
							, Param) as global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>>
					;

					Expr = Lambda.Compile();
				}
				else
				{
					Lambda = 
						global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__208263238") 
							, Param) as global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>>
					;

					Expr = Lambda.Compile();
				}
			
				
				// The expression-type test separates queries already ordered, which take ThenBy,
				// from ones that merely implement IOrderedQueryable.
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(Lambda);
				}
				else if (Enum is System.Linq.IQueryable<TItem>)
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(Lambda);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TItem>)
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(Expr);
				    else
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(Expr);
				}
				else
				{
				    // For example, values null, true, false in ascending order become null, false,
				    // true, with ties keeping their input order.
				    if (asc)
				        Enum = Enum.OrderBy(Expr);
				    else
				        Enum = Enum.OrderByDescending(Expr);
				}
				
			}
			
			public override void Append<TItem>(
				System.Linq.Expressions.ParameterExpression ParameterExpr
				, System.Linq.Expressions.Expression Source
				, ref System.Collections.Generic.IEnumerable<TItem> Enum
				, bool? Ascending
				, 
				out AppendResult Result
				, out bool Success)
			{
				Success = true;
				Result = this;
				bool asc = Ascending != null ? Ascending.Value : 
					DefaultAscending
				;
				// Overwrites SortContext.CachedParameter, which the simpler Append overload reads
				// on later calls, or clears it when the parameter is not of type ItemType.
				SortContext.CachedParameter = ParameterExpr.Type == typeof(ItemType) ? ParameterExpr : null;
				
				// Source must expose __208263238 as a bool? for the cast to yield a lambda.
				var Lambda = 
					global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(Source, "__208263238") 
						, ParameterExpr) as global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>>
				;
				var Expr = Lambda.Compile();
				
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(Lambda);
				}
				else if (Enum is System.Linq.IQueryable<TItem>)
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(Lambda);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TItem>)
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(Expr);
				    else
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(Expr);
				}
				else
				{
				    if (asc)
				        Enum = Enum.OrderBy(Expr);
				    else
				        Enum = Enum.OrderByDescending(Expr);
				}
			}
			
			
			#region ExtendedMoveName
			/// <summary>
			/// Builds the same descriptor list as DefaultSortSet: thirteen fixed rules, the two
			/// child rules only after FileSystemSyncView is initialized, and at most one
			/// GroupMarker.
			/// </summary>
			protected override void BuildDescriptors()
			{
				var Rules = (new global::System.Collections.Generic.List<AppendResult>(new AppendResult[]{ 
					new FileFilterCatalog.DefaultRowRule<ItemType>(false, false, false, 
						false),
					new FileFilterCatalog.DisplayNameColumn<ItemType>(false, false, false, 
						false),
					new FileFilterCatalog.BackupRootColumn<ItemType>(true, true, true, 
						false),
					new FileFilterCatalog.BytesUnderColumn<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderIdFilterRule<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderExistsColumn<ItemType>(false, false, true, 
						false),
					new FileFilterCatalog.CreateTimeColumn<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderIdLinkRule<ItemType>(false, false, false, 
						false),
					new FileFilterCatalog.FolderIdMarkRule<ItemType>(true, true, true, 
						false),
					new FileFilterCatalog.FolderIdStatusRule<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderIdPinRule<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.CompositeSortColumn<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderIdHideRule<ItemType>(true, true, false, 
						false),
				}));
				
				if(FileSystemSyncView.IsInitialized)
				{
					
					Rules.AddRange(new AppendResult[]{ 
						new FileFilterCatalog.ChildListRule<ItemType>(true, 
							false, false),
						new FileFilterCatalog.ChildTreeRule<ItemType>(true, 
							false, false),
					});
				}
				
				
				#region moveback
				
				// The enabled default-sort setting is pushed down to each rule only when this
				// sort's own DisableDefaultSort is false.
				if (!DisableDefaultSort)
				{
					foreach(var Efi in Rules)
					{
						Efi.DisableDefaultSort = false;
					}
					
					if(ColumnSource != null)
					{
						// The search stops at the first GroupMarker, so later ones are never
						// added.
						foreach(AppendResult Efi in ColumnSource.Columns)
						{
							if(Efi is GroupMarker)
							{
								Rules.Add(Efi);
								break;
							}
						}
					}
				}
				#endregion
				
				Items = Rules.ToArray();
			}
			#endregion
		}
		
		/// <summary>
		/// Sort key for the member _575200213, shown under the name IsOffline, with the same Apply,
		/// Append and BuildDescriptors flow as the other sorts.
		/// </summary>
		public class OfflineSort<ItemType> : 
			AppendResult
		{
			/// <summary>
			/// Used by Clone, so a cloned OfflineSort starts with default flags.
			/// </summary>
			public OfflineSort() { }
			
			public OfflineSort(bool isFileAttribute
				, bool isSet
				, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			/// <summary>
			/// The four-flag form also sets IsRequired, which the three-flag form leaves at its
			/// default.
			/// </summary>
			public OfflineSort(bool isFileAttribute
				, bool isSet
				, bool isRequired
				, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			public override AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileFilterCatalog.OfflineSort<ItemType>();
			}
			
			public override string Name
			{
				get
				{
					return "IsOffline"
					;
				}
			}
			
			public override string Property
			{
				get
				{
					return "_575200213"
					;
				}
			}
			
			/// <summary>
			/// Next is fixed at null; only NextInChain links this sort to a following one.
			/// </summary>
			public override AppendResult Next
			{
				get
				{
					return null
					;
				}
				set
				{}
			}
			
			public override void Apply<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum
				, 
				out bool Success)
			{
				AppendResult Result;
				Append(ref Enum, 
				out Result, 
				out Success);
				
				// Success from this sort's own Append is true here, so the next link always runs
				// when NextInChain is set.
				if(Result.NextInChain != null && Success )
					Result.NextInChain.Apply(ref Enum, 
					out Success);
			}
			
			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum
				, 
				out AppendResult Result
				, out bool Success)
			{
				Append(ref Enum, 
				 default(bool?)
					, 
				out Result, 
				out Success);
			}
			
			/// <summary>
			/// Order by _575200213 true/false.
			/// </summary>
			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum
				, bool? Ascending
				, 
				out AppendResult Result
				, out bool Success)
			{
				Success = true;
				Result = this;
				bool asc = Ascending != null ? Ascending.Value : 
					DefaultAscending
				;
				global::System.Func<TItem, bool?> Expr;
				// A parameter cached by an earlier parameter-taking call is reused; otherwise a
				// fresh one of ItemType is made.
				global::System.Linq.Expressions.ParameterExpression Param = SortContext.CachedParameter;
			
				if (Param == null)
				{
					Param = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				}
			
				global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>> Lambda;
				
				// Without CachedMemberSource the lambda is d => d._575200213; with it, the member
				// comes from that cached expression.
				if(SortContext.CachedMemberSource == null)
				{
					Lambda = 
						global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(Param, "_575200213") 
							, Param) as global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>>
					;

					Expr = Lambda.Compile();
				}
				else
				{
					Lambda = 
						global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_575200213") 
							, Param) as global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>>
					;

					Expr = Lambda.Compile();
				}
			
				
				// Only a query whose last operator was an ordering gets ThenBy; others restart
				// ordering with OrderBy.
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(Lambda);
				}
				else if (Enum is System.Linq.IQueryable<TItem>)
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(Lambda);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TItem>)
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(Expr);
				    else
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(Expr);
				}
				else
				{
				    if (asc)
				        Enum = Enum.OrderBy(Expr);
				    else
				        Enum = Enum.OrderByDescending(Expr);
				}
				
			}
			
			public override void Append<TItem>(
				System.Linq.Expressions.ParameterExpression ParameterExpr
				, System.Linq.Expressions.Expression Source
				, ref System.Collections.Generic.IEnumerable<TItem> Enum
				, bool? Ascending
				, 
				out AppendResult Result
				, out bool Success)
			{
				Success = true;
				Result = this;
				bool asc = Ascending != null ? Ascending.Value : 
					DefaultAscending
				;
				// This write affects the parameter chosen by later calls of the simpler overload.
				SortContext.CachedParameter = ParameterExpr.Type == typeof(ItemType) ? ParameterExpr : null;
				
				var Lambda = 
					global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(Source, "_575200213") 
						, ParameterExpr) as global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>>
				;
				var Expr = Lambda.Compile();
				
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(Lambda);
				}
				else if (Enum is System.Linq.IQueryable<TItem>)
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(Lambda);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TItem>)
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(Expr);
				    else
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(Expr);
				}
				else
				{
				    if (asc)
				        Enum = Enum.OrderBy(Expr);
				    else
				        Enum = Enum.OrderByDescending(Expr);
				}
			}
			
			
			#region ExtendedMoveName
			protected override void BuildDescriptors()
			{
				// Same fixed rule list as the other sorts; a change in order here changes the
				// order of Items.
				var Rules = (new global::System.Collections.Generic.List<AppendResult>(new AppendResult[]{ 
					new FileFilterCatalog.DefaultRowRule<ItemType>(false, false, false, 
						false),
					new FileFilterCatalog.DisplayNameColumn<ItemType>(false, false, false, 
						false),
					new FileFilterCatalog.BackupRootColumn<ItemType>(true, true, true, 
						false),
					new FileFilterCatalog.BytesUnderColumn<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderIdFilterRule<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderExistsColumn<ItemType>(false, false, true, 
						false),
					new FileFilterCatalog.CreateTimeColumn<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderIdLinkRule<ItemType>(false, false, false, 
						false),
					new FileFilterCatalog.FolderIdMarkRule<ItemType>(true, true, true, 
						false),
					new FileFilterCatalog.FolderIdStatusRule<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderIdPinRule<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.CompositeSortColumn<ItemType>(true, true, false, 
						false),
					new FileFilterCatalog.FolderIdHideRule<ItemType>(true, true, false, 
						false),
				}));
				
				if(FileSystemSyncView.IsInitialized)
				{
					
					Rules.AddRange(new AppendResult[]{ 
						new FileFilterCatalog.ChildListRule<ItemType>(true, 
							false, false),
						new FileFilterCatalog.ChildTreeRule<ItemType>(true, 
							false, false),
					});
				}
				
				
				#region moveback
				
				if (!DisableDefaultSort)
				{
					foreach(var Efi in Rules)
					{
						Efi.DisableDefaultSort = false;
					}
					
					if(ColumnSource != null)
					{
						foreach(AppendResult Efi in ColumnSource.Columns)
						{
							if(Efi is GroupMarker)
							{
								Rules.Add(Efi);
								break;
							}
						}
					}
				}
				#endregion
				
				Items = Rules.ToArray();
			}
			#endregion
		}
		
		public partial class FolderIdMarkRule<ItemType> : 
			AppendResult
		{
			/// <summary>
			/// Sorts by the member IsReadOnly, which is both its Name and its Property, unlike the
			/// sorts above whose member names differ from their names.
			/// </summary>
			public FolderIdMarkRule() { }
			
			public FolderIdMarkRule(bool isFileAttribute
				, bool isSet
				, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			/// <summary>
			/// The four flags match the argument order BuildDescriptors uses, so there this rule
			/// has isFileAttribute, isSet and isRequired true and isNegated false.
			/// </summary>
			public FolderIdMarkRule(bool isFileAttribute
				, bool isSet
				, bool isRequired
				, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			/// <summary>
			/// Returns a fresh rule with default flags rather than this instance's flags.
			/// </summary>
			public override AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileFilterCatalog.FolderIdMarkRule<ItemType>();
			}
			
			public override string Name
			{
				get
				{
					return "IsReadOnly"
					;
				}
			}
			
			public override string Property
			{
				get
				{
					return "IsReadOnly"
					;
				}
			}
			
			/// <summary>
			/// Writes to Next are discarded, and reads always give null.
			/// </summary>
			public override AppendResult Next
			{
				get
				{
					return null
					;
				}
				set
				{}
			}
			
			/// <summary>
			/// Runs this rule in its default direction, then the rest of the chain while Success
			/// stays true.
			/// </summary>
			public override void Apply<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum
				, 
				out bool Success)
			{
				AppendResult Result;
				Append(ref Enum, 
				out Result, 
				out Success);
				
				if(Result.NextInChain != null && Success )
					Result.NextInChain.Apply(ref Enum, 
					out Success);
			}
			
			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum
				, 
				out AppendResult Result
				, out bool Success)
			{
				Append(ref Enum, 
				 default(bool?)
					, 
				out Result, 
				out Success);
			}
			
			/// <summary>
			/// Order by IsReadOnly true/false.
			/// </summary>
			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum
				, bool? Ascending
				, 
				out AppendResult Result
				, out bool Success)
			{
				// Success is set to true before any work, so a failing expression build shows up
				// as an exception and not as a false Success.
				Success = true;
				Result = this;
				bool asc = Ascending != null ? Ascending.Value : 
					DefaultAscending
				;
				global::System.Func<TItem, bool?> Expr;
				// Shares the cached parameter with any earlier parameter-taking call on this
				// context, or makes a fresh ItemType parameter named d.
				global::System.Linq.Expressions.ParameterExpression Param = SortContext.CachedParameter;
			
				if (Param == null)
				{
					Param = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				}
			
				global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>> Lambda;
				
				// A set CachedMemberSource makes the key IsReadOnly read off that source;
				// otherwise it is read off the item, and IsReadOnly must be a bool? for the cast
				// to yield a lambda.
				if(SortContext.CachedMemberSource == null)
				{
					Lambda = 
						global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(Param, "IsReadOnly") 
							, Param) as global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>>
					;

					Expr = Lambda.Compile();
				}
				else
				{
					Lambda = 
						global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "IsReadOnly") 
							, Param) as global::System.Linq.Expressions.Expression<global::System.Func<TItem, bool?>>
					;

					Expr = Lambda.Compile();
				}
			
				
				// A truly ordered query gets IsReadOnly as a secondary key; other queries are
				// ordered by it from scratch.
				if (Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IOrderedQueryable<TItem>).ThenByDescending(Lambda);
				}
				else if (Enum is System.Linq.IQueryable<TItem>)
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderBy(Lambda);
				    else
				        Enum = (Enum as System.Linq.IQueryable<TItem>).OrderByDescending(Lambda);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TItem>)
				{
				    if (asc)
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenBy(Expr);
				    else
				        Enum = (Enum as System.Linq.IOrderedEnumerable<TItem>).ThenByDescending(Expr);
				}
				else
				{
				    // A plain sequence is sorted stably, so with ascending order, null values come
				    // first, then false, then true, and equal items keep their order.
				    if (asc)
				        Enum = Enum.OrderBy(Expr);
				    else
				        Enum = Enum.OrderByDescending(Expr);
				}
				
			}
		}
	}
}
