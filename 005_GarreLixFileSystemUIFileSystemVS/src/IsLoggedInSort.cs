/*
 * Sorts ItemType rows by a nullable boolean member, building the key selector from the member name
 * that Property returns. ApplyTo runs Append on the sequence and then any step chained through
 * _909329986. Append adds the key as a first or further ordering, through Queryable for queries or
 * Enumerable for in-memory sequences. The overload that takes a parameter caches it in
 * SortContext, and the simpler overload reuses it.
 */
using de = System.Linq.Expressions.Expression;
using dependencyproperty = System.Windows.DependencyProperty;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemListView:global::System.Windows.DependencyObject, IPagedDocument
	{
		/// <summary>
		/// "IsLoggedIn"
		/// </summary>
		public partial class IsLoggedInSort<ItemType>:AppendResult
		{
			public IsLoggedInSort():base() { }
			/// <summary>
			/// The parameter names do not match the properties they set: renderable goes to
			/// IsFileAttribute and searchable_advance to IsNegated; IsRequired is left unset.
			/// </summary>
			public IsLoggedInSort(bool renderable,bool searchable,bool searchable_advance) { IsFileAttribute=renderable;IsSet=searchable;IsNegated=searchable_advance; }
			public IsLoggedInSort(bool renderable,bool searchable,bool integerParse,bool searchable_advance) { IsFileAttribute=renderable;IsSet=searchable;IsRequired=integerParse;IsNegated=searchable_advance; }
			/// <summary>
			/// Gives a new rule with default flags, independent of this instance's settings.
			/// </summary>
			public override AppendResult CreateInstance() { return new IsLoggedInSort<ItemType>(); }

			public override string Name{get{return "IsLoggedIn";}}
			public override string Property
			{
				get {return "__1722053398";}
				
			}			
			public override AppendResult Next { get=>null; set{} }
			/// <summary>
			/// Chains sorting: the step returned by Append is this one, and its _909329986 member,
			/// when set, sorts the same sequence further after a success.
			/// </summary>
			public override void ApplyTo<T>(ref global::System.Collections.Generic.IEnumerable<T> Enum,out bool success)
			{
				this.Append(ref Enum, out AppendResult next,out success);
				if(next._909329986!=null && success) next._909329986.ApplyTo<T>(ref Enum,out success);
			}
			/// <summary>
			/// Delegates with a null direction so that DefaultAscending decides the order.
			/// </summary>
			public override void Append<T>(ref global::System.Collections.Generic.IEnumerable<T> Enum,out AppendResult next,out bool success) { this.Append(ref Enum,default(bool?),out next,out success); }
			/// <summary>
			/// dscending is true for ascending order, taken from the argument or from
			/// DefaultAscending when the argument is null.
			/// </summary>
			public override void Append<T>(ref global::System.Collections.Generic.IEnumerable<T> Enum,bool? ascending,out AppendResult next,out bool success) { success=true;next=this;bool dscending=ascending.HasValue?ascending.Value:DefaultAscending;
				// The cached parameter is preferred so that it matches a cached member source.
				global::System.Linq.Expressions.ParameterExpression parameter=SortContext.CachedParameter??de.Parameter(typeof(ItemType),"d");
				// Falls back to the row parameter when no member source is cached.
				de source=SortContext.CachedMemberSource??(de)parameter;
				// The member must be typed bool?, and T must be ItemType, or the cast from the
				// inferred lambda fails.
				global::System.Linq.Expressions.Expression<global::System.Func<T,bool?>> OrderBy=(global::System.Linq.Expressions.Expression<global::System.Func<T,bool?>>)
				global::System.Linq.Expressions.Expression.Lambda(de.PropertyOrField(source,"__1722053398"),parameter);
				// Compiled on each call for use by the Enumerable branches.
				global::System.Func<T,bool?> OrderBy_=OrderBy.Compile();
				// Only a query whose expression is typed IOrderedQueryable, as after an OrderBy or
				// ThenBy call, gets a secondary key.
				if(Enum is global::System.Linq.IOrderedQueryable<T> && (Enum as global::System.Linq.IQueryable<T>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<T>)){
					if(dscending) Enum=global::System.Linq.Queryable.ThenBy(Enum as global::System.Linq.IOrderedQueryable<T>,OrderBy);
					else Enum=global::System.Linq.Queryable.ThenByDescending(Enum as global::System.Linq.IOrderedQueryable<T>,OrderBy);
				}
				else if(Enum is global::System.Linq.IQueryable<T>){
					// An unordered query starts a new ordering on this flag.
					if(dscending) Enum=global::System.Linq.Queryable.OrderBy(Enum as global::System.Linq.IQueryable<T>,OrderBy);
					else Enum=global::System.Linq.Queryable.OrderByDescending(Enum as global::System.Linq.IQueryable<T>,OrderBy);
				}
				else if(Enum is global::System.Linq.IOrderedEnumerable<T>){
					 // An already ordered in-memory sequence uses this flag to break ties between
					 // rows that earlier keys left equal.
					 if(dscending) Enum=global::System.Linq.Enumerable.ThenBy(Enum as global::System.Linq.IOrderedEnumerable<T>,OrderBy_);
					 else Enum=global::System.Linq.Enumerable.ThenByDescending(Enum as global::System.Linq.IOrderedEnumerable<T>,OrderBy_);
				}
				else{
					// Ascending order in memory puts null first, then false, then true: { true,
					// null, false } becomes { null, false, true }.
					if(dscending) Enum=global::System.Linq.Enumerable.OrderBy(Enum,OrderBy_);
					else Enum=global::System.Linq.Enumerable.OrderByDescending(Enum,OrderBy_);
				}
			}
			/// <summary>
			/// Same dispatch, with the parameter and member source supplied by the caller.
			/// </summary>
			public override void Append<T>(global::System.Linq.Expressions.ParameterExpression ParameterExpr,global::System.Linq.Expressions.Expression memberSource,ref global::System.Collections.Generic.IEnumerable<T> Enum,bool? ascending,out AppendResult next,out bool success) { success=true;next=this;bool dscending=ascending.HasValue?ascending.Value:DefaultAscending;
					// Later calls of the other overload reuse this parameter; the member source is
					// not cached here.
					SortContext.CachedParameter = ParameterExpr;
					global::System.Linq.Expressions.Expression<global::System.Func<T,bool?>> OrderBy=(global::System.Linq.Expressions.Expression<global::System.Func<T,bool?>>)
					global::System.Linq.Expressions.Expression.Lambda(de.PropertyOrField(memberSource,"__1722053398"),ParameterExpr);
					global::System.Func<T,bool?> OrderBy_=OrderBy.Compile();
					if(Enum is global::System.Linq.IOrderedQueryable<T> && (Enum as global::System.Linq.IQueryable<T>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<T>)){
						if(dscending) Enum=global::System.Linq.Queryable.ThenBy(Enum as global::System.Linq.IOrderedQueryable<T>,OrderBy);
						else Enum=global::System.Linq.Queryable.ThenByDescending(Enum as global::System.Linq.IOrderedQueryable<T>,OrderBy);
					}
					else if(Enum is global::System.Linq.IQueryable<T>){
						if(dscending) Enum=global::System.Linq.Queryable.OrderBy(Enum as global::System.Linq.IQueryable<T>,OrderBy);
						else Enum=global::System.Linq.Queryable.OrderByDescending(Enum as global::System.Linq.IQueryable<T>,OrderBy);
					}
					else if(Enum is global::System.Linq.IOrderedEnumerable<T>){
						 if(dscending) Enum=global::System.Linq.Enumerable.ThenBy(Enum as global::System.Linq.IOrderedEnumerable<T>,OrderBy_);
						 else Enum=global::System.Linq.Enumerable.ThenByDescending(Enum as global::System.Linq.IOrderedEnumerable<T>,OrderBy_);
					}
					else{
						if(dscending) Enum=global::System.Linq.Enumerable.OrderBy(Enum,OrderBy_);
						else Enum=global::System.Linq.Enumerable.OrderByDescending(Enum,OrderBy_);
					}
			}
		}
	}
}
