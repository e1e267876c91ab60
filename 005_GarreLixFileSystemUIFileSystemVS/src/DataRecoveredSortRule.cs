/*
 * Sorts ItemType rows by a boolean member, building the key selector at run time from the member
 * name "__538537694". Both Append overloads use the same four-way dispatch: an ordered query gets
 * ThenBy, any other query OrderBy, an ordered in-memory sequence ThenBy, and anything else
 * OrderBy, each in the chosen direction. The overload that takes a parameter stores it in
 * SortContext, and the other overload reads it back. InitializeSteps gathers the other columns'
 * sort rules into Items.
 */
using de = System.Linq.Expressions.Expression;
using dependencyproperty = System.Windows.DependencyProperty;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemListView:global::System.Windows.DependencyObject, IPagedDocument
	{
		public partial class DataRecoveredSortRule<ItemType>:AppendResult
		{
			/// <summary>
			/// success is set to true up front and next to this; dscending is true when the order
			/// should be ascending.
			/// </summary>
			public override void Append<T>(ref global::System.Collections.Generic.IEnumerable<T> Enum,bool? ascending,out AppendResult next,out bool success) { success=true;next=this;bool dscending=ascending.HasValue?ascending.Value:DefaultAscending;
				// A cached parameter keeps the lambda consistent with a cached member source built
				// on it.
				global::System.Linq.Expressions.ParameterExpression parameter=SortContext.CachedParameter??de.Parameter(typeof(ItemType),"d");
				// Without a cached source, the member is read from the row parameter itself.
				de source=SortContext.CachedMemberSource??(de)parameter;
				// The member must be a non-nullable bool and T must be ItemType; otherwise the
				// cast of the inferred lambda throws InvalidCastException.
				global::System.Linq.Expressions.Expression<global::System.Func<T,bool>> OrderBy=(global::System.Linq.Expressions.Expression<global::System.Func<T,bool>>)
				global::System.Linq.Expressions.Expression.Lambda(de.PropertyOrField(source,"__538537694"),parameter);
				// Compiled for the in-memory branches; the queryable branches pass the expression
				// tree instead.
				global::System.Func<T,bool> OrderBy_=OrderBy.Compile();
				// Requires the query expression itself to be typed IOrderedQueryable, which is the
				// case after Queryable.OrderBy or ThenBy, before treating the query as already
				// sorted.
				if(Enum is global::System.Linq.IOrderedQueryable<T> && (Enum as global::System.Linq.IQueryable<T>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<T>)){
					if(dscending) Enum=global::System.Linq.Queryable.ThenBy(Enum as global::System.Linq.IOrderedQueryable<T>,OrderBy);
					else Enum=global::System.Linq.Queryable.ThenByDescending(Enum as global::System.Linq.IOrderedQueryable<T>,OrderBy);
				}
				else if(Enum is global::System.Linq.IQueryable<T>){
					// An unsorted query gets this flag as its first key.
					if(dscending) Enum=global::System.Linq.Queryable.OrderBy(Enum as global::System.Linq.IQueryable<T>,OrderBy);
					else Enum=global::System.Linq.Queryable.OrderByDescending(Enum as global::System.Linq.IQueryable<T>,OrderBy);
				}
				else if(Enum is global::System.Linq.IOrderedEnumerable<T>){
					 // Rows already ordered in memory keep that order, and this flag only
					 // separates ties.
					 if(dscending) Enum=global::System.Linq.Enumerable.ThenBy(Enum as global::System.Linq.IOrderedEnumerable<T>,OrderBy_);
					 else Enum=global::System.Linq.Enumerable.ThenByDescending(Enum as global::System.Linq.IOrderedEnumerable<T>,OrderBy_);
				}
				else{
					// Ascending puts false before true, so rows { true, false, true } become {
					// false, true, true }.
					if(dscending) Enum=global::System.Linq.Enumerable.OrderBy(Enum,OrderBy_);
					else Enum=global::System.Linq.Enumerable.OrderByDescending(Enum,OrderBy_);
				}
			}
			/// <summary>
			/// Builds the key on the caller's parameter and member source and otherwise dispatches
			/// exactly as the overload above.
			/// </summary>
			public override void Append<T>(global::System.Linq.Expressions.ParameterExpression ParameterExpr,global::System.Linq.Expressions.Expression memberSource,ref global::System.Collections.Generic.IEnumerable<T> Enum,bool? ascending,out AppendResult next,out bool success) { success=true;next=this;bool dscending=ascending.HasValue?ascending.Value:DefaultAscending;
					// Caches only the parameter; the member source is not stored, so later calls
					// of the other overload read it from SortContext.CachedMemberSource or use the
					// parameter.
					SortContext.CachedParameter = ParameterExpr;
					// Compilation fails unless memberSource is built on ParameterExpr, because
					// that is the only parameter the lambda declares.
					global::System.Linq.Expressions.Expression<global::System.Func<T,bool>> OrderBy=(global::System.Linq.Expressions.Expression<global::System.Func<T,bool>>)
					global::System.Linq.Expressions.Expression.Lambda(de.PropertyOrField(memberSource,"__538537694"),ParameterExpr);
					global::System.Func<T,bool> OrderBy_=OrderBy.Compile();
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
			/// Lists the other columns' rules, leaving out this one.
			/// </summary>
			protected override void InitializeSteps()
			{
				// AccountIdSortRule and the two name-numbered rules take positional flags; the
				// others name theirs.
				global::System.Collections.Generic.List<AppendResult> list=new global::System.Collections.Generic.List<AppendResult>(new AppendResult[]
				{
					new FileSystemListView.AccountIdSortRule<ItemType>(false,false,false,false),
					new FileSystemListView.AccountNameSort<ItemType>(renderable:true,searchable:false,integerParse:false,searchable_advance:false),
					new FileSystemListView.AccountQuotaSort<ItemType>(renderable:true,searchable:true,integerParse:false,searchable_advance:false),
					new FileSystemListView.IsLoggedInSort<ItemType>(renderable:true,searchable:true,integerParse:true,searchable_advance:false),
					new FileSystemListView.__1392212795<ItemType>(true,false,false,false),
					new FileSystemListView._1119549178<ItemType>(true,false,false,false)
					});
				// The two sync-view rules are added only when FileSystemSyncView is initialized.
				if(FileSystemSyncView.IsInitialized){
					list.AddRange(new AppendResult[]
					{
						new FileSystemListView._1800962926<ItemType>(false,false,false),
						new FileSystemListView._1319706138<ItemType>(false,false,false)
					});
					
				}
									
				if(!DisableDefaultSort){
					// Every rule in the list gets DisableDefaultSort cleared, whether or not the
					// sync-view rules were added.
					foreach(AppendResult q in list){q.DisableDefaultSort=false;}
					// Appends only the first GroupMarker found in ColumnSource.Columns, and
					// nothing when ColumnSource is null or holds none.
					if(ColumnSource!=null){foreach(AppendResult q in ColumnSource.Columns){if(q is GroupMarker){list.Add(q);break;}}}
				}
				// Items receives a copy of the list as an array.
				Items=list.ToArray();
			}
		}
	}
}
