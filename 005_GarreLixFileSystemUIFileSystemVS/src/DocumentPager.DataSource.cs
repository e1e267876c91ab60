/*
 * Builds the filters and record queries behind a paged document's data sources. SetCriteria ANDs
 * each new criteria onto one static CombinedFilter for each ItemType and clears the shared cache.
 * ApplyCriteria then builds each instance's FilterExpression, FilterText and FilterPredicate on
 * top of CombinedFilter, caching the results per criteria. ReadRecords in the two subclasses
 * orders the source, lets context node handlers sort and append, then applies BuildFilter's
 * condition ANDed with FilterExpression. Queryable sources get expression trees that the provider
 * can translate; in-memory sources get compiled delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Data.Linq;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class DocumentPager : DependencyObject, IPagedDocument
	{
		public abstract partial class DataSource<ItemType> : QueryBase where ItemType : FolderEntry5
		{
			/// <summary>
			/// Cached entries are ArrayLists holding the expression, the text and the predicate at
			/// indexes 0, 1 and 2. A cache hit restores all three without rebuilding.
			/// forceResetOfStates rebuilds the entry and replaces any existing one.
			/// </summary>
			public void ApplyCriteria(FilterExpression criteria, bool forceResetOfStates)
			{
				CurrentCriteria = criteria;
				System.Collections.ArrayList storage;
				// A Dictionary rejects null keys, so null criteria is cached under the shared
				// emptyCriteria key.
				FilterExpression key = criteria != null ? 
				criteria : emptyCriteria;

				if (forceResetOfStates
					||
					!CriteriaCache.TryGetValue(key, out storage)
					)
				{
					storage = new System.Collections.ArrayList();
				Expression<Func<ItemType, bool>> filterExpressionStrictOnSelf;

					if (criteria != null)
						{
							// Reusing CombinedFilter's parameter lets both bodies go into one
							// lambda, since a lambda's body must reference that lambda's own
							// ParameterExpression instance.
							ParameterExpression parameterExp =  
								CombinedFilter == null ? Expression.Parameter(typeof(ItemType), "d") : CombinedFilter.Parameters[0];
							var filter = criteria.ToExpression(parameterExp, out FilterText); 
							filterExpressionStrictOnSelf = Expression.Lambda<Func<ItemType, bool>>(filter, parameterExp);
						}
						else
						{
							filterExpressionStrictOnSelf = null;
							
						}
						// Three cases follow: no combined filter (own filter only, possibly null
						// with a null predicate), both filters, or only the combined filter.
						if (CombinedFilter == null)
						{
							FilterExpression = filterExpressionStrictOnSelf;
							FilterPredicate = FilterExpression == null ? null : FilterExpression.Compile();
						}
						else if (filterExpressionStrictOnSelf != null)
						{
							var parameterExp = CombinedFilter.Parameters[0];
							// CombinedFilter only restricts hidden items: for IsHidden false, Not
							// gives true and OrElse short-circuits to true; for IsHidden true,
							// CombinedFilter.Body decides.
							var binaryExpr = Expression.OrElse(
								Expression.Not(Expression.PropertyOrField(parameterExp, "IsHidden")),
								CombinedFilter.Body
								);
							FilterExpression = Expression.Lambda<Func<ItemType, bool>>(
								Expression.AndAlso(
								binaryExpr, filterExpressionStrictOnSelf.Body), parameterExp);

							FilterPredicate = FilterExpression.Compile();
						}
						else
						{
							var parameterExp = CombinedFilter.Parameters[0];
							var binaryExpr = Expression.OrElse(
								Expression.Not(Expression.PropertyOrField(parameterExp, "IsHidden")),
								CombinedFilter.Body
								);
							FilterExpression =  Expression.Lambda<Func<ItemType, bool>>(
								binaryExpr, parameterExp); 
							FilterPredicate = FilterExpression.Compile();
						}
						// Add order must match the indexes read back in the cache-hit branch.
						storage.Add(FilterExpression);
						storage.Add(FilterText);
						storage.Add(FilterPredicate);
						// Without forcing, this branch is reached only after TryGetValue missed,
						// so Add finds the key absent. When forcing, the key may exist and Add
						// would throw ArgumentException, so the indexer overwrites it.
						if (!forceResetOfStates || !CriteriaCache.ContainsKey(key))
							CriteriaCache.Add(key, storage);
						else
							CriteriaCache[key] = storage;


				}
				else
				{
					FilterExpression = storage[0] as Expression<Func<ItemType, bool>>;
					FilterText = storage[1] as string;
					FilterPredicate = storage[2] as Func<ItemType, bool>;
				}
				LastCriteria = criteria;
			}
			
			/// <summary>
			/// Each call ANDs the new criteria onto the existing CombinedFilter: after criteria A
			/// then B the filter is A &amp;&amp; B, shared by every instance of this ItemType. Null
			/// criteria resets both static filters and returns an empty string. Otherwise it
			/// returns the clause text produced by ToExpression.
			/// </summary>
			public static string SetCriteria(FilterExpression criteria)
			{
				if (criteria == null)
				{
					if (CriteriaCache != null)
						CriteriaCache.Clear();
					CombinedFilter = null;
					CombinedPredicate = null;
					return "";
				}
				// Cached ApplyCriteria entries embed the previous CombinedFilter, so they are
				// discarded before it changes.
				if (CriteriaCache != null)
					CriteriaCache.Clear();

				string lastlinqWhereOwnClause;
				ParameterExpression parameterExp;
				Expression filter;

				if (CombinedFilter ==null)
				{
					parameterExp = Expression.Parameter(typeof(ItemType), "d");
					filter = criteria.ToExpression(parameterExp, true, out lastlinqWhereOwnClause);
					CombinedFilter = Expression.Lambda<Func<ItemType, bool>>(filter, parameterExp);
					CombinedPredicate = CombinedFilter.Compile();
				}
				else
				{
					// Keeping the existing parameter lets the old body and the new filter share
					// one parameter in the AndAlso.
					parameterExp = CombinedFilter.Parameters[0];
					filter = criteria.ToExpression(parameterExp, true, out lastlinqWhereOwnClause);
					var andExp = Expression.AndAlso(CombinedFilter.Body, filter);
					CombinedFilter = Expression.Lambda<Func<ItemType, bool>>(andExp, parameterExp);
					CombinedPredicate = CombinedFilter.Compile();
				}
				
				return lastlinqWhereOwnClause;
			}
			
			public void RemoveCached(FilterExpression key)
			{
				// Dictionary.Remove returns false for a missing key, so removing an uncached
				// criteria does nothing.
				CriteriaCache.Remove(key);
			}
			/// <summary>
			/// Queryable sources receive the expression tree so the provider can count remotely;
			/// other sources run the compiled FilterPredicate in memory. Any exception is shown in
			/// a message box and 0 is returned, the same value as an empty result.
			/// </summary>
			public int CountMatches()
			{
				try{
				return
					
					FilterExpression == null
					?
					Source is IQueryable<ItemType> ?
Source.AsQueryable().Select(d => d).Count()
: 
Source.Select(d=>d).Count()
					:
					Source is IQueryable<ItemType> ?
Source.AsQueryable().Select(d => d).Where(FilterExpression).Count() : Source.Select(d=>d).Where(FilterPredicate).Count()
					;
}
catch(Exception e)
{
	MessageBox.Show(e.Message);
				return 0;

}
			}
			/// <summary>
			/// A Table only queues the insert until its DataContext submits changes, while a List
			/// gains the item immediately. Other source types are ignored.
			/// </summary>
			public void InsertOnSubmit(ItemType _entity)
			{
				if (IsQueryableSource)
				{
					if (Source is Table<ItemType>)
						(Source as Table<ItemType>).InsertOnSubmit(_entity);
					else if (Source is System.Collections.Generic.List<ItemType>)
						(Source as System.Collections.Generic.List<ItemType>).Add(_entity);
				}
			}
			/// <summary>
			/// List.Remove drops the first equal item and does nothing when the item is absent.
			/// </summary>
			public void DeleteOnSubmit17(ItemType _entity)
			{
				if (IsQueryableSource)
				{
					if (Source is Table<ItemType>)
						(Source as Table<ItemType>).DeleteOnSubmit(_entity);
					else if (Source is System.Collections.Generic.List<ItemType>)
						(Source as System.Collections.Generic.List<ItemType>).Remove(_entity);
				}
			}
			/// <summary>
			/// Nothing is added while the EntitySet has neither loaded nor assigned values.
			/// </summary>
			public void AddToEntitySet(ItemType _entity)
			{
				if (Source is System.Data.Linq.EntitySet<ItemType>)
				{
					var source = Source as System.Data.Linq.EntitySet<ItemType>;
					if (source.HasLoadedOrAssignedValues)
						source.Add(_entity);
				}
			}
			public void RemoveFromEntitySet(ItemType _entity)
			{
				if (Source is System.Data.Linq.EntitySet<ItemType>)
				{
					var source = Source as System.Data.Linq.EntitySet<ItemType>;
					if (source.HasLoadedOrAssignedValues)
						source.Remove(_entity);
				}
			}
			/// <summary>
			/// Finds the single non-path entry with this Label, restricted by CombinedFilter when
			/// one is set. SingleOrDefault gives null when nothing matches and throws when several
			/// entries match. When FileSystemSyncView.IsInitialized and the search would run in
			/// memory, null is returned without searching.
			/// </summary>
			public override FolderEntry5 FindRecord(string label)
			{
			ItemType result = default (ItemType);
			if (CombinedFilter == null)
			{
				if (FileSystemSyncView.IsInitialized)
					return null;
				result = Source.Where(d => d.Label == label && !d._IsPath).SingleOrDefault();
			}
			else if (Source is IQueryable<ItemType>)
				result = Source.AsQueryable().Where(d => d.Label == label && !d._IsPath).Where(CombinedFilter).SingleOrDefault();
			else
			{
				if (FileSystemSyncView.IsInitialized)
					return null;
				result = Source.Where(d => d.Label == label && !d._IsPath).Where(CombinedPredicate).SingleOrDefault();
			}
				return result;
			}

			/// <summary>
			/// Key used in CriteriaCache whenever ApplyCriteria receives null criteria.
			/// </summary>
			private static FilterExpression emptyCriteria = new ExtendedFileCriteria();
			/// <summary>
			/// These statics are shared by every instance with the same ItemType, so SetCriteria
			/// affects all of them.
			/// </summary>
			protected static Dictionary<FilterExpression, System.Collections.ArrayList> CriteriaCache = new Dictionary<FilterExpression, System.Collections.ArrayList>();
			protected static Dictionary<string, System.Collections.ArrayList> TextCache = new Dictionary<string, System.Collections.ArrayList>();
			/// <summary>
			/// Accumulated by SetCriteria. Its parameter is reused by ApplyCriteria so that both
			/// filters can share one lambda.
			/// </summary>
			protected static Expression<Func<ItemType, bool>> CombinedFilter = null;
			/// <summary>
			/// Compiled from CombinedFilter and replaced whenever CombinedFilter is, for searches
			/// over in-memory sources.
			/// </summary>
			protected static Func<ItemType, bool> CombinedPredicate = null;
		}
		/// <summary>
		/// Data source whose base ordering is by Label. FilterNames chooses which context nodes may
		/// append to the query and which are passed to BuildFilter.
		/// </summary>
		public class EmptyKeyFields<TEntity> : DataSource<TEntity> where TEntity : FolderEntry5
		{
			
			protected string[] FilterNames = null;

			public EmptyKeyFields(string[] filterNames){ FilterNames = filterNames;}

			public override IQueryCopy Clone()
			{
				// The clone receives the same FilterNames array and ParameterExpr here.
				return new EmptyKeyFields<TEntity>(FilterNames){ ParameterExpr = ParameterExpr };
			}

			/// <summary>
			/// Returns null with succeeded false as soon as a sort handler, an append handler or
			/// BuildFilter fails. Otherwise it returns the ordered, extended and filtered sequence.
			/// </summary>
			public override IEnumerable<TEntity> ReadRecords(FolderEntry5 root, out bool succeeded)
			{

				IEnumerable<TEntity> source;
				AppendResult appendResult;

				succeeded = true;

				if (QueryContext.IsAscending)
				{
					
					// Staying on IQueryable keeps the ordering in the provider's query instead of
					// sorting in memory.
					if(Source is System.Linq.IQueryable<TEntity>)
					source = Source.AsQueryable().OrderBy(d=>d.Label);
					else
						source = Source.OrderBy(d=>d.Label);
				}
				else
				{
					if(Source is System.Linq.IQueryable<TEntity>)
					source = Source.AsQueryable().OrderByDescending(d=>d.Label);
					else
						source = Source.OrderByDescending(d=>d.Label);
				}

				if(QueryContext.SortNode != null )
				{
					// The handler takes the source by ref so it can replace the sequence with a
					// re-sorted one.
					QueryContext.SortNode.Handler.ApplySort<TEntity>(ref source, out succeeded);
					if (!succeeded) return null;

				}

				if (FilterNames != null && FilterNames.Length > 0)
				{
					// Example: with FilterNames {"A","B"} and AppliedNodes holding a node named
					// "A", only B's handler appends, and only if neither B nor its parent is
					// locked.
					IEnumerable<FileNode> cached = from dsc in QueryContext.Nodes where FilterNames.Contains(dsc.Name) select dsc;
					var filteringOn = QueryContext.AppliedNodes;
					foreach (var item in cached)
					{
						if (item.IsLocked || (item.Parent != null && item.Parent.IsLocked)) continue;
						bool allreadyMapped2 = false;
						foreach (FileNode fasSm in filteringOn)
						{
							if (fasSm.Name == item.Name)
							{
								allreadyMapped2 = true; break;
							}
						}
						if (!allreadyMapped2)
						{
							item.Handler.Append<TEntity>(ref source, QueryContext.IsAscending, out appendResult, out succeeded);
							if (!succeeded) return null;
						}
					}
				}


				Expression<Func<TEntity, bool>> condition = null;
				Func<TEntity, bool> condition_ = null;
				Func<TEntity, bool> forceLambda = null;
				ParameterExpression parameterExp;
				// Using FilterExpression's parameter lets BuildFilter's condition be ANDed with
				// it. Otherwise a rootParameter is created once and reused.
				if (FilterExpression != null)
					parameterExp = FilterExpression.Parameters[0];
				else
				{
					if (rootParameter == null)
						rootParameter = Expression.Parameter(typeof(TEntity), "d");
					parameterExp = rootParameter;
				}
				BuildFilter(root, FilterNames, parameterExp, out condition, out condition_, out succeeded);
				if (!succeeded) return null;
				if (FilterExpression != null)
				{

					if (condition != null)
					{

						// Both representations are combined: the expression for queryable sources,
						// and forceLambda for in-memory ones, which calls BuildFilter's delegate
						// and then FilterPredicate.
						var binaryExpr = Expression.AndAlso(
							condition.Body,
							FilterExpression.Body
							);
						condition = Expression.Lambda<Func<TEntity, bool>>(
							binaryExpr, parameterExp);
						forceLambda = (compasExpression) =>
						{
							return condition_(compasExpression)
							&& FilterPredicate(compasExpression);
						}
												;
					}
					else
					{
						condition = FilterExpression;
						condition_ = FilterPredicate;
					}
				}

				// forceLambda is set only when both filters exist; otherwise the single delegate
				// in condition_ is used.
				if (condition != null)
					if (source is IQueryable<TEntity>)
						source = source.AsQueryable().Where(condition);
					else
						source = source.Where(forceLambda??condition_);

				return source;
				
			}
		}
		/// <summary>
		/// Same pipeline as EmptyKeyFields, except the base ordering is by Flag before handlers
		/// sort and append.
		/// </summary>
		public class FlagSortedQuery<TEntity> : DataSource<TEntity> where TEntity : FolderEntry5
		{
			
			protected string[] FilterNames = null;

			public FlagSortedQuery(string[] filterNames){ FilterNames = filterNames;}

			public override IQueryCopy Clone()
			{
				return new FlagSortedQuery<TEntity>(FilterNames){ ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<TEntity> ReadRecords(FolderEntry5 root, out bool succeeded)
			{

				IEnumerable<TEntity> source;
				AppendResult appendResult;

				succeeded = true;

				if (QueryContext.IsAscending)
				{
					
					// Entries with equal Flag values keep whatever secondary order the handlers or
					// the provider give them.
					if(Source is System.Linq.IQueryable<TEntity>)
					source = Source.AsQueryable().OrderBy(d=>d.Flag);
					else
						source = Source.OrderBy(d=>d.Flag);
				}
				else
				{
					if(Source is System.Linq.IQueryable<TEntity>)
					source = Source.AsQueryable().OrderByDescending(d=>d.Flag);
					else
						source = Source.OrderByDescending(d=>d.Flag);
				}

				if(QueryContext.SortNode != null )
				{
					QueryContext.SortNode.Handler.ApplySort<TEntity>(ref source, out succeeded);
					if (!succeeded) return null;

				}

				if (FilterNames != null && FilterNames.Length > 0)
				{
					IEnumerable<FileNode> cached = from dsc in QueryContext.Nodes where FilterNames.Contains(dsc.Name) select dsc;
					var filteringOn = QueryContext.AppliedNodes;
					foreach (var item in cached)
					{
						if (item.IsLocked || (item.Parent != null && item.Parent.IsLocked)) continue;
						bool allreadyMapped2 = false;
						foreach (FileNode fasSm in filteringOn)
						{
							if (fasSm.Name == item.Name)
							{
								allreadyMapped2 = true; break;
							}
						}
						if (!allreadyMapped2)
						{
							item.Handler.Append<TEntity>(ref source, QueryContext.IsAscending, out appendResult, out succeeded);
							if (!succeeded) return null;
						}
					}
				}


				Expression<Func<TEntity, bool>> condition = null;
				Func<TEntity, bool> condition_ = null;
				Func<TEntity, bool> forceLambda = null;
				ParameterExpression parameterExp;
				if (FilterExpression != null)
					parameterExp = FilterExpression.Parameters[0];
				else
				{
					if (rootParameter == null)
						rootParameter = Expression.Parameter(typeof(TEntity), "d");
					parameterExp = rootParameter;
				}
				// BuildFilter returns an expression and a delegate for the same condition, so
				// either can be used depending on the source.
				BuildFilter(root, FilterNames, parameterExp, out condition, out condition_, out succeeded);
				if (!succeeded) return null;
				if (FilterExpression != null)
				{

					if (condition != null)
					{

						var binaryExpr = Expression.AndAlso(
							condition.Body,
							FilterExpression.Body
							);
						condition = Expression.Lambda<Func<TEntity, bool>>(
							binaryExpr, parameterExp);
						forceLambda = (compasExpression) =>
						{
							return condition_(compasExpression)
							&& FilterPredicate(compasExpression);
						}
												;
					}
					else
					{
						condition = FilterExpression;
						condition_ = FilterPredicate;
					}
				}

				if (condition != null)
					if (source is IQueryable<TEntity>)
						source = source.AsQueryable().Where(condition);
					else
						source = source.Where(forceLambda??condition_);

				return source;
				
			}
		}
	}

}
