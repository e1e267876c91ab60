/*
 * Sorts a sequence of ItemType rows by a string member, building the LINQ key selector at run time
 * from the member name that Property returns. ApplyTo calls Append, and Append picks OrderBy or
 * ThenBy, ascending or descending, depending on whether the sequence is a query or in memory and
 * whether it is already ordered. A chained step can then sort further. The second Append overload
 * stores its parameter in SortContext, and the first overload reads it back, so both build lambdas
 * on one shared parameter. InitializeSteps fills Items with the rules of the other columns, plus
 * optional sync-view rules and a group marker.
 */
using de = System.Linq.Expressions.Expression;
using dependencyproperty = System.Windows.DependencyProperty;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemListView:global::System.Windows.DependencyObject, IPagedDocument
	{
		/// <summary>
		/// "AccountName"
		/// </summary>
		public class AccountNameSort<ItemType>:AppendResult
		{
			public AccountNameSort():base() { }
			/// <summary>
			/// The three-flag form leaves IsRequired at its default; the four-flag form below also
			/// sets it from integerParse.
			/// </summary>
			public AccountNameSort(bool renderable,bool searchable,bool searchable_advance) { IsFileAttribute=renderable;IsSet=searchable;IsNegated=searchable_advance; }
			public AccountNameSort(bool renderable,bool searchable,bool integerParse,bool searchable_advance) { IsFileAttribute=renderable;IsSet=searchable;IsRequired=integerParse;IsNegated=searchable_advance; }
			/// <summary>
			/// Returns a fresh instance with every flag at its default, not a copy of this
			/// instance's flags.
			/// </summary>
			public override AppendResult CreateInstance() { return new AccountNameSort<ItemType>(); }

			public override string Name{get{return "AccountName";}}
			public override string Property
			{
				get {return "__841572702";}
				
			}			
			public override AppendResult Next { get=>null; set{} }
			/// <summary>
			/// Append hands back this step as next. When that step's _909329986 member is set and
			/// the sort succeeded, it is applied to the already reordered sequence, so each step in
			/// the chain adds a further key.
			/// </summary>
			public override void ApplyTo<T>(ref global::System.Collections.Generic.IEnumerable<T> Enum,out bool success)
			{
				this.Append(ref Enum, out AppendResult next,out success);
				if(next._909329986!=null && success) next._909329986.ApplyTo<T>(ref Enum,out success);
			}
			/// <summary>
			/// A null direction makes the overload below fall back to DefaultAscending.
			/// </summary>
			public override void Append<T>(ref global::System.Collections.Generic.IEnumerable<T> Enum,out AppendResult next,out bool success) { this.Append(ref Enum,default(bool?),out next,out success); }
			/// <summary>
			/// dscending is true for ascending order: true selects OrderBy/ThenBy, false the
			/// Descending forms. success is set to true before any work is done, and nothing later
			/// sets it to false.
			/// </summary>
			public override void Append<T>(ref global::System.Collections.Generic.IEnumerable<T> Enum,bool? ascending,out AppendResult next,out bool success) { success=true;next=this;bool dscending=ascending.HasValue?ascending.Value:DefaultAscending;
				// Reuses a parameter cached by the overload below, so the lambda and a cached
				// member source share one ParameterExpression; compiling fails if the body uses a
				// parameter the lambda does not declare.
				global::System.Linq.Expressions.ParameterExpression parameter=SortContext.CachedParameter??de.Parameter(typeof(ItemType),"d");
				// With no cached member source, the member is read straight off the row parameter,
				// as in d.__841572702.
				de source=SortContext.CachedMemberSource??(de)parameter;
				// Expression.Lambda infers Func<ItemType,string> from the parameter and member
				// types. The cast throws InvalidCastException unless T is ItemType and the member
				// is a string, and PropertyOrField throws ArgumentException if no such member
				// exists.
				global::System.Linq.Expressions.Expression<global::System.Func<T,string>> OrderBy=(global::System.Linq.Expressions.Expression<global::System.Func<T,string>>)
				global::System.Linq.Expressions.Expression.Lambda(de.PropertyOrField(source,"__841572702"),parameter);
				// The compiled delegate serves in-memory sequences; the expression tree is kept
				// for IQueryable sources so their provider can translate it.
				global::System.Func<T,string> OrderBy_=OrderBy.Compile();
				// Many queryables implement IOrderedQueryable even when unsorted. The check
				// therefore also requires the query expression to have IOrderedQueryable type,
				// which holds after a Queryable.OrderBy or ThenBy call, and only then is the key
				// added as a secondary one.
				if(Enum is global::System.Linq.IOrderedQueryable<T> && (Enum as global::System.Linq.IQueryable<T>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<T>)){
					if(dscending) Enum=global::System.Linq.Queryable.ThenBy(Enum as global::System.Linq.IOrderedQueryable<T>,OrderBy);
					else Enum=global::System.Linq.Queryable.ThenByDescending(Enum as global::System.Linq.IOrderedQueryable<T>,OrderBy);
				}
				else if(Enum is global::System.Linq.IQueryable<T>){
					// An unordered query starts a new ordering with this member as its primary
					// key.
					if(dscending) Enum=global::System.Linq.Queryable.OrderBy(Enum as global::System.Linq.IQueryable<T>,OrderBy);
					else Enum=global::System.Linq.Queryable.OrderByDescending(Enum as global::System.Linq.IQueryable<T>,OrderBy);
				}
				else if(Enum is global::System.Linq.IOrderedEnumerable<T>){
					 // An in-memory sequence that is already sorted keeps its earlier keys and
					 // uses this member only to break ties.
					 if(dscending) Enum=global::System.Linq.Enumerable.ThenBy(Enum as global::System.Linq.IOrderedEnumerable<T>,OrderBy_);
					 else Enum=global::System.Linq.Enumerable.ThenByDescending(Enum as global::System.Linq.IOrderedEnumerable<T>,OrderBy_);
				}
				else{
					// Any other enumerable starts a fresh sort; under the default string comparer,
					// null names come before all others when ascending.
					if(dscending) Enum=global::System.Linq.Enumerable.OrderBy(Enum,OrderBy_);
					else Enum=global::System.Linq.Enumerable.OrderByDescending(Enum,OrderBy_);
				}
			}
			/// <summary>
			/// Uses the same dispatch as above, but the key is built on a parameter and member
			/// source supplied by the caller, for example a member path reached from the row.
			/// </summary>
			public override void Append<T>(global::System.Linq.Expressions.ParameterExpression ParameterExpr,global::System.Linq.Expressions.Expression memberSource,ref global::System.Collections.Generic.IEnumerable<T> Enum,bool? ascending,out AppendResult next,out bool success) { success=true;next=this;bool dscending=ascending.HasValue?ascending.Value:DefaultAscending;
					// Later calls of the overload above reuse this parameter. Only the parameter
					// is stored, so those calls take their member source from
					// SortContext.CachedMemberSource or fall back to the parameter itself.
					SortContext.CachedParameter = ParameterExpr;
					// memberSource must be built from ParameterExpr; otherwise compiling the
					// lambda fails on an undeclared parameter.
					global::System.Linq.Expressions.Expression<global::System.Func<T,string>> OrderBy=(global::System.Linq.Expressions.Expression<global::System.Func<T,string>>)
					global::System.Linq.Expressions.Expression.Lambda(de.PropertyOrField(memberSource,"__841572702"),ParameterExpr);
					global::System.Func<T,string> OrderBy_=OrderBy.Compile();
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

			/// <summary>
			/// Collects the sort rules of the other columns; this column's own rule is not among
			/// them.
			/// </summary>
			protected override void InitializeSteps()
			{
				// Starts with six entries. Example: with the sync view initialized, default sort
				// enabled and a GroupMarker in ColumnSource, Items ends with 6 + 2 + 1 = 9
				// entries.
				global::System.Collections.Generic.List<AppendResult> list=new global::System.Collections.Generic.List<AppendResult>(new AppendResult[]
				{
					new FileSystemListView.AccountIdSortRule<ItemType>(false,false,false,false),
					new FileSystemListView.DataRecoveredSortRule<ItemType>(false,false,true,false),
					new FileSystemListView.AccountQuotaSort<ItemType>(renderable:true,searchable:true,integerParse:false,searchable_advance:false),
					new FileSystemListView.IsLoggedInSort<ItemType>(renderable:true,searchable:true,integerParse:true,searchable_advance:false),
					new FileSystemListView.__1392212795<ItemType>(true,false,false,false),
					new FileSystemListView._1119549178<ItemType>(true,false,false,false)
					});
				// Both extra rules use three-flag constructors, so their IsRequired stays at its
				// default.
				if(FileSystemSyncView.IsInitialized){
					list.AddRange(new AppendResult[]
					{
						new FileSystemListView._1800962926<ItemType>(false,false,false),
						new FileSystemListView._1319706138<ItemType>(false,false,false)
					});
					
				}
									
				if(!DisableDefaultSort){
					// Turns default sorting back on for every collected rule, the sync-view pair
					// included.
					foreach(AppendResult q in list){q.DisableDefaultSort=false;}
					// Only the first GroupMarker in ColumnSource.Columns is appended, because the
					// break stops the loop there; the marker instance is the one ColumnSource
					// holds, not a new one.
					if(ColumnSource!=null){foreach(AppendResult q in ColumnSource.Columns){if(q is GroupMarker){list.Add(q);break;}}}
				}
				// Items takes an array snapshot, so later changes to list do not reach it.
				Items=list.ToArray();
			}
		}
	}
}
