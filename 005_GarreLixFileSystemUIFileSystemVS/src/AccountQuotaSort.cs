/*
 * Sorts ItemType rows by a nullable long member, building the key selector from the member name
 * that Property returns. ApplyTo runs Append and then any chained step. Append chooses between
 * Queryable and Enumerable and between starting and extending an ordering, so repeated calls stack
 * keys. The parameter-taking overload caches its parameter in SortContext for later calls.
 * InitializeSteps lists the rules of the other columns, adding sync-view rules and one group
 * marker when their conditions hold.
 */
using de = System.Linq.Expressions.Expression;
using dependencyproperty = System.Windows.DependencyProperty;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemListView:global::System.Windows.DependencyObject, IPagedDocument
	{
		/// <summary>
		/// "AccountQuota"
		/// </summary>
		public class AccountQuotaSort<ItemType>:AppendResult
		{
			public AccountQuotaSort():base() { }
			/// <summary>
			/// IsRequired is not touched here, so it keeps whatever the base type sets.
			/// </summary>
			public AccountQuotaSort(bool renderable,bool searchable,bool searchable_advance) { IsFileAttribute=renderable;IsSet=searchable;IsNegated=searchable_advance; }
			public AccountQuotaSort(bool renderable,bool searchable,bool integerParse,bool searchable_advance) { IsFileAttribute=renderable;IsSet=searchable;IsRequired=integerParse;IsNegated=searchable_advance; }
			/// <summary>
			/// The new instance starts with default flags and does not copy the flags set on this
			/// one.
			/// </summary>
			public override AppendResult CreateInstance() { return new AccountQuotaSort<ItemType>(); }

			public override string Name{get{return "AccountQuota";}}
			public override string Property
			{
				get {return "_1828660823";}
				
			}			
			public override AppendResult Next { get=>null; set{} }
			/// <summary>
			/// next is this step; continuing through its _909329986 member happens only after a
			/// successful Append, and that step receives the sequence as already reordered here.
			/// </summary>
			public override void ApplyTo<T>(ref global::System.Collections.Generic.IEnumerable<T> Enum,out bool success)
			{
				this.Append(ref Enum, out AppendResult next,out success);
				if(next._909329986!=null && success) next._909329986.ApplyTo<T>(ref Enum,out success);
			}
			/// <summary>
			/// Leaves the direction null, which the overload below resolves to DefaultAscending.
			/// </summary>
			public override void Append<T>(ref global::System.Collections.Generic.IEnumerable<T> Enum,out AppendResult next,out bool success) { this.Append(ref Enum,default(bool?),out next,out success); }
			/// <summary>
			/// Ascending is chosen when ascending is true, or when it is null and DefaultAscending
			/// is true; dscending carries that choice.
			/// </summary>
			public override void Append<T>(ref global::System.Collections.Generic.IEnumerable<T> Enum,bool? ascending,out AppendResult next,out bool success) { success=true;next=this;bool dscending=ascending.HasValue?ascending.Value:DefaultAscending;
				// The cached parameter is used when present so that it matches any cached member
				// source built on it.
				global::System.Linq.Expressions.ParameterExpression parameter=SortContext.CachedParameter??de.Parameter(typeof(ItemType),"d");
				// Falls back to reading the member directly from the row parameter.
				de source=SortContext.CachedMemberSource??(de)parameter;
				// The member must be exactly long?; for a plain long member, Lambda infers
				// Func<ItemType,long>, and the cast throws InvalidCastException.
				global::System.Linq.Expressions.Expression<global::System.Func<T,long?>> OrderBy=(global::System.Linq.Expressions.Expression<global::System.Func<T,long?>>)
				global::System.Linq.Expressions.Expression.Lambda(de.PropertyOrField(source,"_1828660823"),parameter);
				// Compilation runs on every call, even when the queryable branches use only the
				// expression tree.
				global::System.Func<T,long?> OrderBy_=OrderBy.Compile();
				// Checking Expression.Type rather than the runtime interface alone separates a
				// query that was really ordered from one whose class merely implements
				// IOrderedQueryable; ThenBy is used only for the former.
				if(Enum is global::System.Linq.IOrderedQueryable<T> && (Enum as global::System.Linq.IQueryable<T>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<T>)){
					if(dscending) Enum=global::System.Linq.Queryable.ThenBy(Enum as global::System.Linq.IOrderedQueryable<T>,OrderBy);
					else Enum=global::System.Linq.Queryable.ThenByDescending(Enum as global::System.Linq.IOrderedQueryable<T>,OrderBy);
				}
				else if(Enum is global::System.Linq.IQueryable<T>){
					// Starts a new ordering on the query; LINQ to Objects places null quotas first
					// when ascending, but a query provider may order them differently.
					if(dscending) Enum=global::System.Linq.Queryable.OrderBy(Enum as global::System.Linq.IQueryable<T>,OrderBy);
					else Enum=global::System.Linq.Queryable.OrderByDescending(Enum as global::System.Linq.IQueryable<T>,OrderBy);
				}
				else if(Enum is global::System.Linq.IOrderedEnumerable<T>){
					 // Keeps the earlier in-memory order and ranks ties by quota.
					 if(dscending) Enum=global::System.Linq.Enumerable.ThenBy(Enum as global::System.Linq.IOrderedEnumerable<T>,OrderBy_);
					 else Enum=global::System.Linq.Enumerable.ThenByDescending(Enum as global::System.Linq.IOrderedEnumerable<T>,OrderBy_);
				}
				else{
					// For a plain enumerable, the default comparer for long? puts null before any
					// value, so ascending order on { 5, null, 2 } gives { null, 2, 5 }.
					if(dscending) Enum=global::System.Linq.Enumerable.OrderBy(Enum,OrderBy_);
					else Enum=global::System.Linq.Enumerable.OrderByDescending(Enum,OrderBy_);
				}
			}
			/// <summary>
			/// The caller supplies the parameter and member source, so the key can be read from an
			/// expression other than the bare row.
			/// </summary>
			public override void Append<T>(global::System.Linq.Expressions.ParameterExpression ParameterExpr,global::System.Linq.Expressions.Expression memberSource,ref global::System.Collections.Generic.IEnumerable<T> Enum,bool? ascending,out AppendResult next,out bool success) { success=true;next=this;bool dscending=ascending.HasValue?ascending.Value:DefaultAscending;
					// Only the parameter is cached; calls of the overload above pair it with
					// SortContext.CachedMemberSource or with the parameter itself.
					SortContext.CachedParameter = ParameterExpr;
					global::System.Linq.Expressions.Expression<global::System.Func<T,long?>> OrderBy=(global::System.Linq.Expressions.Expression<global::System.Func<T,long?>>)
					global::System.Linq.Expressions.Expression.Lambda(de.PropertyOrField(memberSource,"_1828660823"),ParameterExpr);
					global::System.Func<T,long?> OrderBy_=OrderBy.Compile();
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
			/// Lists the other columns' rules; AccountQuotaSort itself is left out.
			/// </summary>
			protected override void InitializeSteps()
			{
				// Here AccountNameSort is built with searchable false, while the other entries
				// take the flags written beside them.
				global::System.Collections.Generic.List<AppendResult> list=new global::System.Collections.Generic.List<AppendResult>(new AppendResult[]
				{
					new FileSystemListView.AccountIdSortRule<ItemType>(false,false,false,false),
					new FileSystemListView.DataRecoveredSortRule<ItemType>(false,false,true,false),
					new FileSystemListView.AccountNameSort<ItemType>(renderable:true,searchable:false,integerParse:false,searchable_advance:false),
					new FileSystemListView.IsLoggedInSort<ItemType>(renderable:true,searchable:true,integerParse:true,searchable_advance:false),
					new FileSystemListView.__1392212795<ItemType>(true,false,false,false),
					new FileSystemListView._1119549178<ItemType>(true,false,false,false)
					});
				// The two extra rules are added only once FileSystemSyncView reports that it is
				// initialized.
				if(FileSystemSyncView.IsInitialized){
					list.AddRange(new AppendResult[]
					{
						new FileSystemListView._1800962926<ItemType>(false,false,false),
						new FileSystemListView._1319706138<ItemType>(false,false,false)
					});
					
				}
									
				if(!DisableDefaultSort){
					// Clears DisableDefaultSort on each rule in the list at this point, so the
					// group marker appended below is not changed.
					foreach(AppendResult q in list){q.DisableDefaultSort=false;}
					// A null ColumnSource skips the lookup; otherwise the scan stops at the first
					// GroupMarker, so at most one is added.
					if(ColumnSource!=null){foreach(AppendResult q in ColumnSource.Columns){if(q is GroupMarker){list.Add(q);break;}}}
				}
				// Replaces Items with the finished list as an array.
				Items=list.ToArray();
			}
		}
	}
}
