/*
 * Builds ordered and filtered sequences of file entries for the query view. The name, path and
 * extension query classes each order Source by one field of FileRecord26, ascending or descending
 * as QueryContext.Ascending says, and keep the IQueryable form when Source has it so the whole
 * chain stays an expression. The current node's sorter then runs, then the sorters of included
 * nodes named in FilterNames append further keys. Last, the condition from BuildFilterCondition is
 * joined with FilteringParameter and applied with Where. Any step that sets Continue to false
 * makes ApplyQuery return null at once.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileQueryView : DependencyObject, IPagedDocument
	{
		public partial class NameSortQuery<ItemType> : FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Primary key is Name; the later sorter and filter steps work on the ordered sequence
			/// that this step produces.
			/// </summary>
			public override IEnumerable<ItemType> ApplyQuery(Data.FileSystemVShellDB.IFileEntry entry, out bool Continue)
			{
				IEnumerable<ItemType> resultsSource;
				Continue = true;
				if (QueryContext.Ascending)
				{
					// Sorting through AsQueryable keeps an expression tree that a query provider
					// can translate; a plain enumerable is sorted in memory with a compiled
					// delegate instead.
					if (Source is IQueryable<ItemType>)
						resultsSource = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileRecord26).Name);
					else
						resultsSource = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileRecord26).Name);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						resultsSource = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileRecord26).Name);
					else
						resultsSource = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileRecord26).Name);
				}
				// The current node's sorter goes first and may replace resultsSource through ref,
				// so the named sorters below append to its result.
				if (QueryContext.CurrentNode != null)
				{
					QueryContext.CurrentNode.Sorter.ApplySort(ref resultsSource, out Continue);
					if (!Continue)
						return null;
				}
				// Null or empty FilterNames adds no extra sort keys; each included node whose name
				// is listed appends one key in the order IncludedNodes yields them.
				if (FilterNames != null && FilterNames.Length > 0)
				{
					var namedComponents = QueryContext.IncludedNodes.Where(d => FilterNames.Contains(d.Name));
					var globalExceptions = QueryContext.ExcludedNodes;
					foreach (var item in namedComponents)
					{
						// A node that is virtual, or whose owner is virtual, adds no key.
						if (item.IsVirtual || (item.Owner != null && item.Owner.IsVirtual))
							continue;
						bool excepted = false;
						// Matches by name only, so an included node "Size" is skipped when any
						// excluded node is also called "Size", even a different instance.
						foreach (var exceptionComponent in globalExceptions)
						{
							if (exceptionComponent.Name == item.Name)
							{
								excepted = true;
								break;
							}
						}
						if (!excepted)
						{
							SortCriterion criterion;
							// The returned criterion is not used here; only the changed sequence
							// and the Continue flag matter.
							item.Sorter.Append(ref resultsSource, QueryContext.Ascending, out criterion, out Continue);
							if (!Continue)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filterClause = null;
				Func<ItemType, bool> filterPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				// The filter parameter must be the same ParameterExpression that
				// FilteringParameter's body refers to, or the combined lambda below would hold an
				// unbound parameter.
				ParameterExpression resultsSourceParameter;
				if (FilteringParameter != null)
					resultsSourceParameter = FilteringParameter.Parameters[0];
				else
				{
					// Created once and cached on the instance, so later calls build filters over
					// the same parameter.
					if (DefaultParameter == null)
						DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
					resultsSourceParameter = DefaultParameter;
				}
				// Passing FilterNames lets the filter match the named sort keys; a false Continue
				// aborts before any Where is added.
				BuildFilterCondition(entry, FilterNames, resultsSourceParameter, out filterClause, out filterPredicate, out Continue);
				if (!Continue)
					return null;
				if (FilteringParameter != null)
				{
					if (filterClause != null)
					{
						// Both bodies share resultsSourceParameter, so AndAlso yields one valid
						// lambda; the delegate form is joined the same way for in-memory sources.
						var fc = Expression.AndAlso(filterClause.Body, FilteringParameter.Body);
						filterClause = Expression.Lambda<Func<ItemType, bool>>(fc, resultsSourceParameter);
						combinedPredicate = d => filterPredicate(d) && FilteringPredicate(d);
					}
					else
					{
						// With no built clause, the external filter alone is used in both
						// expression and delegate form.
						filterClause = FilteringParameter;
						filterPredicate = FilteringPredicate;
					}
				}
				if (filterClause != null)
				{
					// IQueryable sources take the expression; others take combinedPredicate when
					// both filters exist, else the single predicate.
					if (resultsSource is IQueryable<ItemType>)
						resultsSource = resultsSource.AsQueryable().Where(filterClause);
					else
						resultsSource = resultsSource.Where(combinedPredicate ?? filterPredicate);
				}
				// The sequence is deferred: no sorting or filtering runs until the caller
				// enumerates it.
				return resultsSource;
			}
		}

		/// <summary>
		/// Same pipeline as the name query, with Path as the primary sort key.
		/// </summary>
		public class SecondaryKeySortQuery<ItemType> : FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Names of nodes whose sorters append secondary keys and which BuildFilterCondition
			/// receives; null or empty adds no named keys.
			/// </summary>
			protected string[] FilterNames = null;

			public SecondaryKeySortQuery(string[] names)
			{
				FilterNames = names;
			}

			/// <summary>
			/// The copy shares the same names array and ParameterExpr rather than copying them, so
			/// changing array elements affects both.
			/// </summary>
			public override IFileQueryState Clone()
			{
				return new SecondaryKeySortQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			/// <summary>
			/// Steps and abort rules match the name query; only the first key differs.
			/// </summary>
			public override IEnumerable<ItemType> ApplyQuery(Data.FileSystemVShellDB.IFileEntry entry, out bool Continue)
			{
				IEnumerable<ItemType> resultsSource;
				Continue = true;
				if (QueryContext.Ascending)
				{
					if (Source is IQueryable<ItemType>)
						resultsSource = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileRecord26).Path);
					else
						resultsSource = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileRecord26).Path);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						resultsSource = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileRecord26).Path);
					else
						resultsSource = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileRecord26).Path);
				}
				// Runs after the Path ordering so the node's sort is laid on top of it.
				if (QueryContext.CurrentNode != null)
				{
					QueryContext.CurrentNode.Sorter.ApplySort(ref resultsSource, out Continue);
					if (!Continue)
						return null;
				}
				// Excluded-node checks are by name, as in the name query.
				if (FilterNames != null && FilterNames.Length > 0)
				{
					var namedComponents = QueryContext.IncludedNodes.Where(d => FilterNames.Contains(d.Name));
					var globalExceptions = QueryContext.ExcludedNodes;
					foreach (var item in namedComponents)
					{
						if (item.IsVirtual || (item.Owner != null && item.Owner.IsVirtual))
							continue;
						bool excepted = false;
						foreach (var exceptionComponent in globalExceptions)
						{
							if (exceptionComponent.Name == item.Name)
							{
								excepted = true;
								break;
							}
						}
						if (!excepted)
						{
							SortCriterion criterion;
							item.Sorter.Append(ref resultsSource, QueryContext.Ascending, out criterion, out Continue);
							if (!Continue)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filterClause = null;
				Func<ItemType, bool> filterPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression resultsSourceParameter;
				// Reusing FilteringParameter's parameter keeps the AndAlso below well formed.
				if (FilteringParameter != null)
					resultsSourceParameter = FilteringParameter.Parameters[0];
				else
				{
					if (DefaultParameter == null)
						DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
					resultsSourceParameter = DefaultParameter;
				}
				BuildFilterCondition(entry, FilterNames, resultsSourceParameter, out filterClause, out filterPredicate, out Continue);
				if (!Continue)
					return null;
				if (FilteringParameter != null)
				{
					if (filterClause != null)
					{
						var fc = Expression.AndAlso(filterClause.Body, FilteringParameter.Body);
						filterClause = Expression.Lambda<Func<ItemType, bool>>(fc, resultsSourceParameter);
						combinedPredicate = d => filterPredicate(d) && FilteringPredicate(d);
					}
					else
					{
						filterClause = FilteringParameter;
						filterPredicate = FilteringPredicate;
					}
				}
				// Nothing is filtered when neither BuildFilterCondition nor FilteringParameter
				// gives a clause.
				if (filterClause != null)
				{
					if (resultsSource is IQueryable<ItemType>)
						resultsSource = resultsSource.AsQueryable().Where(filterClause);
					else
						resultsSource = resultsSource.Where(combinedPredicate ?? filterPredicate);
				}
				return resultsSource;
			}
		}

		/// <summary>
		/// Same pipeline with Extension as the primary key.
		/// </summary>
		public class ThirdKeySortQuery<ItemType> : FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry
		{
			protected string[] FilterNames = null;

			/// <summary>
			/// Names are stored as given, null included; ApplyQuery treats null like an empty list.
			/// </summary>
			public ThirdKeySortQuery(string[] names)
			{
				FilterNames = names;
			}

			/// <summary>
			/// Shares FilterNames and ParameterExpr with the clone.
			/// </summary>
			public override IFileQueryState Clone()
			{
				return new ThirdKeySortQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> ApplyQuery(Data.FileSystemVShellDB.IFileEntry entry, out bool Continue)
			{
				IEnumerable<ItemType> resultsSource;
				Continue = true;
				// Direction comes from the shared QueryContext, so every query on one context
				// sorts the same way.
				if (QueryContext.Ascending)
				{
					if (Source is IQueryable<ItemType>)
						resultsSource = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileRecord26).Extension);
					else
						resultsSource = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileRecord26).Extension);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						resultsSource = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileRecord26).Extension);
					else
						resultsSource = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileRecord26).Extension);
				}
				if (QueryContext.CurrentNode != null)
				{
					QueryContext.CurrentNode.Sorter.ApplySort(ref resultsSource, out Continue);
					if (!Continue)
						return null;
				}
				if (FilterNames != null && FilterNames.Length > 0)
				{
					// Only included nodes whose names appear in FilterNames can add keys.
					var namedComponents = QueryContext.IncludedNodes.Where(d => FilterNames.Contains(d.Name));
					var globalExceptions = QueryContext.ExcludedNodes;
					foreach (var item in namedComponents)
					{
						if (item.IsVirtual || (item.Owner != null && item.Owner.IsVirtual))
							continue;
						bool excepted = false;
						foreach (var exceptionComponent in globalExceptions)
						{
							if (exceptionComponent.Name == item.Name)
							{
								excepted = true;
								break;
							}
						}
						// A node that is not excluded appends its key; one that returns Continue
						// false stops the whole query with null.
						if (!excepted)
						{
							SortCriterion criterion;
							item.Sorter.Append(ref resultsSource, QueryContext.Ascending, out criterion, out Continue);
							if (!Continue)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filterClause = null;
				Func<ItemType, bool> filterPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression resultsSourceParameter;
				if (FilteringParameter != null)
					resultsSourceParameter = FilteringParameter.Parameters[0];
				else
				{
					// Lazily created parameter, shared by later calls on this instance.
					if (DefaultParameter == null)
						DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
					resultsSourceParameter = DefaultParameter;
				}
				BuildFilterCondition(entry, FilterNames, resultsSourceParameter, out filterClause, out filterPredicate, out Continue);
				if (!Continue)
					return null;
				if (FilteringParameter != null)
				{
					if (filterClause != null)
					{
						// Both filters must hold for an entry to be kept.
						var fc = Expression.AndAlso(filterClause.Body, FilteringParameter.Body);
						filterClause = Expression.Lambda<Func<ItemType, bool>>(fc, resultsSourceParameter);
						combinedPredicate = d => filterPredicate(d) && FilteringPredicate(d);
					}
					else
					{
						filterClause = FilteringParameter;
						filterPredicate = FilteringPredicate;
					}
				}
				if (filterClause != null)
				{
					if (resultsSource is IQueryable<ItemType>)
						resultsSource = resultsSource.AsQueryable().Where(filterClause);
					else
						resultsSource = resultsSource.Where(combinedPredicate ?? filterPredicate);
				}
				// Returned unevaluated; enumeration runs the sort and filter.
				return resultsSource;
			}
		}

		public partial class LongKeySortQuery<ItemType> : FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Names of nodes whose sorters add keys and which are passed to filter building.
			/// </summary>
			protected string[] FilterNames = null;

			public LongKeySortQuery(string[] names)
			{
				// Stores the array reference as given.
				FilterNames = names;
			}

			public override IFileQueryState Clone()
			{
				// Clone shares the names array and ParameterExpr with this instance.
				return new LongKeySortQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
