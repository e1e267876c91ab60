/*
 * Orders file entries by primary flag, secondary flag or display name, then adds further sort keys
 * and an optional filter. Each Enumerate sorts Source in the direction set by
 * QueryContext.IsAscending, then applies the current node's sorter chain. It then appends sorters
 * for the named nodes that are not excluded and not shared with a parent node, and finally narrows
 * the results with a predicate from BuildPredicate, joined with FilterExpression. A queryable
 * source stays an expression tree throughout, and any failed step ends with success false and a
 * null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Microsoft.Win32;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView7 : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class FlagSortedQuery<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Sorts by PrimaryFlag and uses the FilterNames array both to choose which nodes add
			/// sorters and as input to BuildPredicate.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
			{
				// Starts true because each later step can set it false, and the method then
				// returns null rather than partly ordered results.
				success = true;
				IEnumerable<ItemType> results;
				if (QueryContext.IsAscending)
				{
					// Keeping the IQueryable form keeps the ordering as an expression tree, so the
					// final filter can also go through Queryable.Where as an expression instead of
					// a compiled delegate.
					if (Source is IQueryable<ItemType>)
						results = Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).PrimaryFlag);
					else
						results = Source.OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).PrimaryFlag);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						results = Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).PrimaryFlag);
					else
						results = Source.OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).PrimaryFlag);
				}
				// ApplyChain takes results by ref and may replace the sequence with one that
				// carries further ordering.
				if (QueryContext.CurrentNode != null)
				{
					QueryContext.CurrentNode.Sorter.ApplyChain<ItemType>(ref results, out success);
					if (!success) return null;
				}
				if (FilterNames != null && FilterNames.Length > 0)
				{
					// The nodes are visited in the order of QueryContext.Nodes, not of
					// FilterNames, and a name repeated in FilterNames does not repeat a node,
					// because Contains only tests membership.
					var order = QueryContext.Nodes.Where(d => FilterNames.Contains(d.Name));
					var parentOrder = QueryContext.ParentNodes;
					foreach (var d in order)
					{
						// Only the node itself and its direct parent are checked for exclusion; a
						// grandparent that is excluded does not skip the node.
						if (d.IsExcluded || (d.Parent != null && d.Parent.IsExcluded)) continue;
						bool shared = false;
						// The match is by name alone, so a parent node with the same name counts
						// as shared even if it is a different object.
						foreach (var p in parentOrder)
						{
							if (p.Name == d.Name)
							{
								shared = true;
								break;
							}
						}
						if (!shared)
						{
							AppendResult appendResult;
							// IsAscending is passed on so that each appended key follows the
							// direction of the main sort.
							d.Sorter.Append<ItemType>(ref results, QueryContext.IsAscending, out appendResult, out success);
							if (!success) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expression;
				Func<ItemType, bool> predicate;
				Func<ItemType, bool> combinedPredicate;
				expression = null;
				predicate = null;
				combinedPredicate = null;
				// If a filter expression exists, its own parameter is reused so that both bodies
				// point at one ParameterExpression when they are joined. Otherwise a parameter
				// named "d" is made once and cached in the parameter field.
				ParameterExpression param = (FilterExpression != null) ? FilterExpression.Parameters[0] : (parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d")));
				BuildPredicate(entry, FilterNames, param, out expression, out predicate, out success);
				if (!success) return null;
				if (FilterExpression != null)
				{
					if (expression != null)
					{
						// For example, a built d => A(d) and a filter d => B(d) become d => A(d)
						// && B(d) over the shared parameter.
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), new ParameterExpression[] { param });
						// This is the in-memory form of the same join. It short-circuits, so
						// FilterPredicate runs only for entries that predicate accepts.
						combinedPredicate = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						// With no built condition, the filter alone serves both the queryable path
						// and the delegate path.
						expression = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				// A null expression leaves results unfiltered. Otherwise queryable results get the
				// expression, and other results get combinedPredicate when it is set, or else
				// predicate.
				return results = (expression != null) ? ((results is IQueryable<ItemType>) ? Queryable.Where<ItemType>(results.AsQueryable(), expression) : Enumerable.Where<ItemType>(results, combinedPredicate ?? predicate)) : results;
			}
		}
		/// <summary>
		/// Works in the same steps as FlagSortedQuery, but sorts by SecondaryFlag and takes its
		/// names from the constructor.
		/// </summary>
		public class SecondaryFlagQuery<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
		{
			#region Constructor
			/// <summary>
			/// A null or empty array skips the appended node sorters, and BuildPredicate receives
			/// it as given.
			/// </summary>
			protected string[] requestedNames = null;
			public SecondaryFlagQuery(string[] names)
			{
				requestedNames = names;
			}
			public override IQueryCopy Clone()
			{
				// The clone shares the same names array reference and carries over ParameterExpr,
				// so a change to the array's contents shows in both queries.
				return new FileListView7.SecondaryFlagQuery<ItemType>(requestedNames) { ParameterExpr = base.ParameterExpr };
			}
			#endregion
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
			{
				success = true;
				IEnumerable<ItemType> results;
				// The sort key is SecondaryFlag, read through a cast to FileEntry3, so elements of
				// any other type cast to null before the property is read.
				if (QueryContext.IsAscending)
				{
					if (Source is IQueryable<ItemType>)
						results = Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).SecondaryFlag);
					else
						results = Source.OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).SecondaryFlag);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						results = Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).SecondaryFlag);
					else
						results = Source.OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).SecondaryFlag);
				}
				if (QueryContext.CurrentNode != null)
				{
					QueryContext.CurrentNode.Sorter.ApplyChain<ItemType>(ref results, out success);
					if (!success) return null;
				}
				if (requestedNames != null && requestedNames.Length > 0)
				{
					// As in the primary flag query, node order comes from QueryContext.Nodes, and
					// a node whose name also appears among ParentNodes is skipped below.
					var order = QueryContext.Nodes.Where(d => requestedNames.Contains(d.Name));
					var parentOrder = QueryContext.ParentNodes;
					foreach (var d in order)
					{
						if (d.IsExcluded || (d.Parent != null && d.Parent.IsExcluded)) continue;
						bool shared = false;
						foreach (var p in parentOrder)
						{
							if (p.Name == d.Name)
							{
								shared = true;
								break;
							}
						}
						if (!shared)
						{
							AppendResult appendResult;
							d.Sorter.Append<ItemType>(ref results, QueryContext.IsAscending, out appendResult, out success);
							if (!success) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expression;
				Func<ItemType, bool> predicate;
				Func<ItemType, bool> combinedPredicate;
				expression = null;
				predicate = null;
				combinedPredicate = null;
				// The parameter is chosen the same way as in the primary flag query, so the joined
				// lambda at the end stays bound to one parameter.
				ParameterExpression param = (FilterExpression != null) ? FilterExpression.Parameters[0] : (parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d")));
				BuildPredicate(entry, requestedNames, param, out expression, out predicate, out success);
				if (!success) return null;
				if (FilterExpression != null)
				{
					if (expression != null)
					{
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), new ParameterExpression[] { param });
						combinedPredicate = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						expression = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				return results = (expression != null) ? ((results is IQueryable<ItemType>) ? Queryable.Where<ItemType>(results.AsQueryable(), expression) : Enumerable.Where<ItemType>(results, combinedPredicate ?? predicate)) : results;
			}
		}
		/// <summary>
		/// Orders entries by DisplayName and otherwise takes the same steps as the flag queries.
		/// </summary>
		public class NameQuery<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
		{
			#region Constructor
			protected string[] requestedNames = null;
			public NameQuery(string[] names)
			{
				requestedNames = names;
			}
			public override IQueryCopy Clone()
			{
				// Like the other clones, it passes the same requestedNames reference and copies
				// ParameterExpr.
				return new FileListView7.NameQuery<ItemType>(requestedNames) { ParameterExpr = base.ParameterExpr };
			}
			#endregion
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
			{
				success = true;
				IEnumerable<ItemType> results;
				// The direction flag picks OrderBy or OrderByDescending here, and it is passed on
				// again to each appended node sorter.
				if (QueryContext.IsAscending)
				{
					if (Source is IQueryable<ItemType>)
						results = Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).DisplayName);
					else
						results = Source.OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).DisplayName);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						results = Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).DisplayName);
					else
						results = Source.OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).DisplayName);
				}
				if (QueryContext.CurrentNode != null)
				{
					QueryContext.CurrentNode.Sorter.ApplyChain<ItemType>(ref results, out success);
					if (!success) return null;
				}
				// With no requested names, only the DisplayName sort, the current node's chain and
				// any predicate or filter apply.
				if (requestedNames != null && requestedNames.Length > 0)
				{
					var order = QueryContext.Nodes.Where(d => requestedNames.Contains(d.Name));
					var parentOrder = QueryContext.ParentNodes;
					foreach (var d in order)
					{
						if (d.IsExcluded || (d.Parent != null && d.Parent.IsExcluded)) continue;
						bool shared = false;
						foreach (var p in parentOrder)
						{
							if (p.Name == d.Name)
							{
								shared = true;
								break;
							}
						}
						if (!shared)
						{
							AppendResult appendResult;
							d.Sorter.Append<ItemType>(ref results, QueryContext.IsAscending, out appendResult, out success);
							if (!success) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expression;
				Func<ItemType, bool> predicate;
				Func<ItemType, bool> combinedPredicate;
				expression = null;
				predicate = null;
				combinedPredicate = null;
				ParameterExpression param = (FilterExpression != null) ? FilterExpression.Parameters[0] : (parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d")));
				BuildPredicate(entry, requestedNames, param, out expression, out predicate, out success);
				if (!success) return null;
				if (FilterExpression != null)
				{
					if (expression != null)
					{
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), new ParameterExpression[] { param });
						combinedPredicate = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						expression = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				// When both a built condition and a filter exist, an in-memory entry must pass
				// both, and a queryable one gets the single combined expression.
				return results = (expression != null) ? ((results is IQueryable<ItemType>) ? Queryable.Where<ItemType>(results.AsQueryable(), expression) : Enumerable.Where<ItemType>(results, combinedPredicate ?? predicate)) : results;
			}
		}
		public partial class DateQuery<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
		{
			#region Constructor
			/// <summary>
			/// Holds the names given to the constructor, and the clone passes on the same array
			/// reference.
			/// </summary>
			protected string[] FilterNames = null;
			public DateQuery(string[] names)
			{
				FilterNames = names;
			}
			public override IQueryCopy Clone()
			{
				return new FileListView7.DateQuery<ItemType>(FilterNames) { ParameterExpr = base.ParameterExpr };
			}
			#endregion
		}
	}
}
