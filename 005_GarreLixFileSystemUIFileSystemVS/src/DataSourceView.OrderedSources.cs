/*
 * Builds and runs LINQ queries over a record source that is either an IQueryable or an in-memory
 * sequence, using expression trees for the first and compiled delegates for the second. The
 * generic base keeps static state per item type: a filter lambda that AddKeyFilter widens by
 * AND-ing each new condition, its compiled predicate, and CacheByKey, which each AddKeyFilter call
 * clears. The base also counts records, finds one by label, and passes inserts, deletes and
 * association changes to the underlying table, list or entity set. Both ordered subclasses share
 * one QueryRecords pipeline: sort, run the QueryContext step, append entries for selected names,
 * then apply the filter from _147161953 AND-ed with FilterExpression.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using DataItem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7;
	public partial class DataSourceView : DependencyObject, IPagedDocument
	{
		public abstract partial class EntitySource<ItemType> : DataSourceBase
											where ItemType : DataItem
		{
			private static FilterExpression emptyKey = new FileWebUrlRefNode();
			/// <summary>
			/// Static fields of a generic class exist once per closed type, so all EntitySource
			/// instances with the same ItemType share these caches and the accumulated filter.
			/// </summary>
			protected static Dictionary<FilterExpression, ArrayList> CacheByKey = new Dictionary<FilterExpression, ArrayList>();
			protected static Dictionary<string, ArrayList> CacheByName = new Dictionary<string, ArrayList>();
			/// <summary>
			/// Conjunction of every filter passed to AddKeyFilter since the last null call; null
			/// means no key filter is active.
			/// </summary>
			protected static Expression<Func<ItemType, bool>> CachedFilterExpression = null;
			/// <summary>
			/// Compiled form of CachedFilterExpression for sources that are not IQueryable;
			/// AddKeyFilter replaces the two together.
			/// </summary>
			protected static Func<ItemType, bool> CachedFilterPredicate = null;

			/// <summary>
			/// Добавление условия выборки данных и получение его ключа
			/// </summary>
			/// <param name="filter">Условие выборки данных</param>
			/// <returns>Ключ</returns>
			static public String AddKeyFilter(FilterExpression filter)
			{
				// A null filter drops the accumulated expression, its compiled predicate and the
				// cached filters built with it, and returns an empty key.
				if (filter == null)
				{
					if (CacheByKey != null)
						CacheByKey.Clear();
					CachedFilterExpression = null;
					CachedFilterPredicate = null;
					return "";
				}
				// A non-null filter also clears CacheByKey, so no entry made before this change
				// survives it.
				if (CacheByKey != null)
					CacheByKey.Clear();

				String key;
				ParameterExpression pe;
				Expression expbody;

				if (CachedFilterExpression == null)
				{
					pe = Expression.Parameter(typeof(ItemType), "d");
					// ToExpression builds the condition against pe and returns through key the
					// string this method hands back.
					expbody = filter.ToExpression(pe, true, out key);
					CachedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(expbody, new ParameterExpression[] { pe });
					CachedFilterPredicate = CachedFilterExpression.Compile();
				}
				else
				{
					// The existing lambda's parameter is reused because a new parameter named d
					// would be a separate object, and Compile would then throw for an unbound
					// variable.
					pe = CachedFilterExpression.Parameters[0];
					expbody = filter.ToExpression(pe, true, out key);

					// After filters A then B the lambda is d => A && B; a third filter C gives d
					// => (A && B) && C.
					var exand = Expression.AndAlso(CachedFilterExpression.Body, expbody);
					CachedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(exand, new ParameterExpression[] { pe });
					CachedFilterPredicate = CachedFilterExpression.Compile();
				}

				return key;
			}
			public void RemoveCached(FilterExpression key)
			{
				CacheByKey.Remove(key);
			}

			public Int32 CountRecords()
			{
				Int32 res;

				try
				{
					// On an IQueryable branch the provider runs the count itself instead of
					// enumerating records in memory.
					if (FilterExpression == null)
					{
						if (Source is IQueryable<ItemType>)
							res = Source.AsQueryable().Select(d => d).Count();
						else
							res = Source.Select(d => d).Count();
					}
					else
					{
						// The queryable path takes the expression tree so the provider can
						// translate it; the enumerable path needs the compiled FilterPredicate.
						if (Source is IQueryable<ItemType>)
							res = Source.AsQueryable().Select(d => d).Where(FilterExpression).Count();
						else
							res = Source.Select(d => d).Where(FilterPredicate).Count();
					}
				}
				catch (Exception exc)
				{
					// Any failure is shown in a message box and reported as 0, so callers see the
					// same result as for an empty source.
					MessageBox.Show(exc.Message);
					res = 0;
				}

				return res;
			}
			/// <summary>
			/// Добавление нового элемента в набор данных
			/// </summary>
			public void InsertOnSubmit(ItemType item)
			{
				// When CanModify is false, or Source is neither a Table nor a List, the item is
				// ignored; a Table only queues the insert until changes are submitted, a List
				// changes at once.
				if (!CanModify)
					return;

				if (Source is System.Data.Linq.Table<ItemType>)
					(Source as System.Data.Linq.Table<ItemType>).InsertOnSubmit(item);
				else if (Source is List<ItemType>)
					(Source as List<ItemType>).Add(item);
			}
			/// <summary>
			/// Mirrors InsertOnSubmit; List.Remove drops only the first equal element and does
			/// nothing if none is found.
			/// </summary>
			public void DeleteOnSubmit5(ItemType item)
			{
				if (!CanModify)
					return;

				if (Source is System.Data.Linq.Table<ItemType>)
					(Source as System.Data.Linq.Table<ItemType>).DeleteOnSubmit(item);
				else if (Source is List<ItemType>)
					(Source as List<ItemType>).Remove(item);
			}
			/// <summary>
			/// Присоединение узла в качестве дочернего к текущему узлу
			/// </summary>
			public void AddToAssociation(ItemType placed)
			{
				if (Source is System.Data.Linq.EntitySet<ItemType>)
				{
					var ec = Source as System.Data.Linq.EntitySet<ItemType>;
					// Only an entity set that is already loaded or assigned is changed; otherwise
					// the call does nothing.
					if (ec.HasLoadedOrAssignedValues)
						ec.Add(placed);
				}
			}
			/// <summary>
			/// Отсоединение узла от текущего узла
			/// </summary>
			public void RemoveFromAssociation(ItemType эл)
			{
				if (Source is System.Data.Linq.EntitySet<ItemType>)
				{
					var ec = Source as System.Data.Linq.EntitySet<ItemType>;
					if (ec.HasLoadedOrAssignedValues)
						ec.Remove(эл);
				}
			}
			public override DataItem FindByKey(String label)
			{
				ItemType item = default(ItemType);

				// With no key filter only the label condition applies; when
				// FileSystemSyncView.IsInitialized is true, the two non-queryable paths return
				// null without searching.
				if (CachedFilterExpression == null)
				{
					if (FileSystemSyncView.IsInitialized)
						return null;
					item = Source.Where(d => d.Label == label && !d._52993035).SingleOrDefault();
				}
				else if (Source is IQueryable<ItemType>)
				{
					// Both conditions stay expression trees so the provider evaluates them
					// together; SingleOrDefault gives null for no match and throws if several
					// records match.
					item = Source.AsQueryable()
						.Where(d => d.Label == label && !d._52993035)
						.Where(CachedFilterExpression)
						.SingleOrDefault();
				}
				else
				{
					if (FileSystemSyncView.IsInitialized)
						return null;
					item = Source.Where(d => d.Label == label && !d._52993035).Where(CachedFilterPredicate).SingleOrDefault();
				}

				return item;
			}
		}
		
		public class NameOrderedSource<ItemType> : EntitySource<ItemType>
							where ItemType : DataItem
		{
			protected string[] SelectedNames = null;
			/// <summary>
			/// selectedNames may be null or empty, in which case QueryRecords skips the append
			/// step.
			/// </summary>
			public NameOrderedSource(string[] selectedNames) : base() { SelectedNames = selectedNames; }
			override public IQueryCopy CloneWithState()
			{
				// The clone receives the same SelectedNames array reference, not a copy, plus
				// ParameterExpr.
				return new NameOrderedSource<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
			}
			public override IEnumerable<ItemType> QueryRecords(DataItem master, out Boolean ok)
			{
				IEnumerable<ItemType> items;

				ok = true;

				// QueryContext._566407612 picks the direction: true sorts by Label ascending,
				// false descending; the IQueryable check keeps the sort inside the provider's
				// query.
				if (QueryContext._566407612)
				{
					if (Source is IQueryable<ItemType>)
						items = Source.AsQueryable().OrderBy(d => d.Label);
					else
						items = Source.OrderBy(d => d.Label);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						items = Source.AsQueryable().OrderByDescending(d => d.Label);
					else
						items = Source.OrderByDescending(d => d.Label);
				}

				if (QueryContext._909329986 != null)
				{
					// This step can replace items through ref; if it reports failure the query
					// returns null with ok false.
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out ok);
					if (ok == false)
						return null;
				}

				if (SelectedNames != null && SelectedNames.Length > 0)
				{
					// props lists nodes already present; mss keeps entries of
					// QueryContext._976691184 whose Name appears in SelectedNames.
					FileNode[] props = QueryContext.__1125584296;
					var mss = QueryContext._976691184.Where(p => SelectedNames.Contains(p.Name));

					foreach (FileNode mi in mss)
					{
						// Entries flagged by _213761316, on themselves or on their _426120368, are
						// never appended.
						if (mi._213761316 == true || (mi._426120368 != null && mi._426120368._213761316 == true))
							continue;

						// For SelectedNames {"a","b"} with a node named "a" in props, only the
						// entry named "b" reaches Append.
						Boolean isFind = false;
						foreach (FileNode prop in props)
						{
							if (prop.Name == mi.Name)
							{
								isFind = true;
								break;
							}
						}
						if (isFind == false)
						{
							AppendResult appendResult;
							// Append gets the same sort direction and may rewrite items; a failure
							// aborts with null.
							mi._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out ok);
							if (ok == false)
								return null;
						}
					}
				}

				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression pe;

				if (FilterExpression != null)
					pe = FilterExpression.Parameters[0];
				else
				{
					// The parameter is created once and kept in _1860837233, so later calls pass
					// the same ParameterExpression to _147161953.
					if (_1860837233 == null)
						_1860837233 = Expression.Parameter(typeof(ItemType), "d");
					pe = _1860837233;
				}

				// A null filterExpr from _147161953 means no extra condition for this master and
				// these names.
				_147161953(master, SelectedNames, pe, out filterExpr, out predicate, out ok);
				if (ok == false)
					return null;

				if (FilterExpression != null)
				{
					if (filterExpr != null)
					{
						// pe is the parameter passed to _147161953 and taken from
						// FilterExpression, so both bodies share it; d => X and d => Y become d =>
						// X && Y.
						var exand = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(exand, new ParameterExpression[] { pe });
						// combined is the in-memory counterpart of the merged tree and is built
						// only on this path.
						combined = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						// With no condition from _147161953, the stored filter and its predicate
						// are used unchanged.
						filterExpr = FilterExpression;
						predicate = FilterPredicate;
					}
				}

				if (filterExpr != null)
				{
					// The check is on items, not Source, because the ref calls above can replace
					// the sequence.
					if (items is IQueryable<ItemType>)
						items = items.AsQueryable().Where(filterExpr);
					else
						items = items.Where(combined != null ? combined : predicate);
				}

				// Without any filter the sorted sequence is returned as is; LINQ execution stays
				// deferred until enumeration.
				return items;
			}
		}
		/// <summary>
		/// Runs the same pipeline as NameOrderedSource; only the sort key differs.
		/// </summary>
		public class DateOrderedSource<ItemType> : EntitySource<ItemType>
					where ItemType : DataItem
		{
			protected string[] SelectedNames = null;
			public DateOrderedSource(string[] selectedNames) : base() { SelectedNames = selectedNames; }
			override public IQueryCopy CloneWithState()
			{
				return new DateOrderedSource<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
			}
			public override IEnumerable<ItemType> QueryRecords(DataItem master, out Boolean ok)
			{
				IEnumerable<ItemType> items;

				ok = true;

				// true sorts by __1976995655 ascending, false descending.
				if (QueryContext._566407612)
				{
					if (Source is IQueryable<ItemType>)
						items = Source.AsQueryable().OrderBy(d => d.__1976995655);
					else
						items = Source.OrderBy(d => d.__1976995655);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						items = Source.AsQueryable().OrderByDescending(d => d.__1976995655);
					else
						items = Source.OrderByDescending(d => d.__1976995655);
				}

				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out ok);
					if (ok == false)
						return null;
				}

				if (SelectedNames != null && SelectedNames.Length > 0)
				{
					FileNode[] props = QueryContext.__1125584296;
					var mss = QueryContext._976691184.Where(p => SelectedNames.Contains(p.Name));

					foreach (FileNode mi in mss)
					{
						if (mi._213761316 == true || (mi._426120368 != null && mi._426120368._213761316 == true))
							continue;

						Boolean isFind = false;
						foreach (FileNode prop in props)
						{
							if (prop.Name == mi.Name)
							{
								isFind = true;
								break;
							}
						}
						if (isFind == false)
						{
							AppendResult appendResult;
							mi._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out ok);
							if (ok == false)
								return null;
						}
					}
				}

				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression pe;

				if (FilterExpression != null)
					pe = FilterExpression.Parameters[0];
				else
				{
					if (_1860837233 == null)
						_1860837233 = Expression.Parameter(typeof(ItemType), "d");
					pe = _1860837233;
				}

				// Same contract as in NameOrderedSource: a false ok returns null, a null
				// filterExpr adds no condition.
				_147161953(master, SelectedNames, pe, out filterExpr, out predicate, out ok);
				if (ok == false)
					return null;

				if (FilterExpression != null)
				{
					if (filterExpr != null)
					{
						var exand = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(exand, new ParameterExpression[] { pe });
						combined = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						filterExpr = FilterExpression;
						predicate = FilterPredicate;
					}
				}

				if (filterExpr != null)
				{
					// The ref steps may have replaced items, so its type decides between the tree
					// and the delegate.
					if (items is IQueryable<ItemType>)
						items = items.AsQueryable().Where(filterExpr);
					else
						items = items.Where(combined != null ? combined : predicate);
				}

				return items;
			}
		}
		public partial class FolderColumnSource<ItemType> : EntitySource<ItemType>
					where ItemType : DataItem
		{
			protected string[] SelectedNames = null;
			public FolderColumnSource(string[] selectedNames) : base() { SelectedNames = selectedNames; }
			/// <summary>
			/// Copies SelectedNames by reference and ParameterExpr, like the other two sources.
			/// </summary>
			override public IQueryCopy CloneWithState()
			{
				return new FolderColumnSource<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
