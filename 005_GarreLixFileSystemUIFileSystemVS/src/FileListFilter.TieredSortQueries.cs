/*
 * Builds ordered and filtered item sequences for a file list by chaining several steps onto one
 * sequence. Each query first orders Source by its own FileEntry2 member, ascending or descending
 * per QueryContext.IsAscending. It then applies the context's primary sort, appends sorts for
 * requested nodes not yet applied, and finally filters with a predicate joined to
 * FilterExpression. The expression-tree path is used when the sequence is IQueryable; otherwise
 * the delegate path is used. A failed step sets succeeded to false and returns null, so callers
 * must check the flag before using the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

using System.Windows;
using System.Windows.Controls;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListFilter : DependencyObject, IPagedDocument
	{
		public partial class DefaultQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Orders by _865653210 first, so later sorts from ApplySort and Append refine this
			/// base order rather than replace it.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				succeeded = true;
				IEnumerable<ItemType> e;
				if (QueryContext.IsAscending)
				{
					// Queryable.OrderBy keeps the query as an expression tree for the provider;
					// Enumerable.OrderBy would force in-memory evaluation.
					if (Source is IQueryable<ItemType>)
						e = Source.AsQueryable().OrderBy(d => (d as FileEntry2)._865653210);
					else
						e = Source.OrderBy(d => (d as FileEntry2)._865653210);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						e = Source.AsQueryable().OrderByDescending(d => (d as FileEntry2)._865653210);
					else
						e = Source.OrderByDescending(d => (d as FileEntry2)._865653210);
				}
				if (QueryContext.PrimarySort != null)
				{
					// The handler may replace e through the ref parameter; its output flag
					// overwrites the true set above.
					QueryContext.PrimarySort.SortHandler.ApplySort<ItemType>(ref e, out succeeded);
					if (!succeeded)
						return null;
				}
				if (RequestedNames != null && RequestedNames.Length > 0)
				{
					// Picks nodes from AllNodes whose Name is in RequestedNames; a requested name
					// with no matching node is ignored.
					IEnumerable<FileNode> requested = QueryContext.AllNodes.Where(d => RequestedNames.Contains(d.Name));
					FileNode[] applied = QueryContext.AppliedNodes;
					foreach (FileNode p in requested)
					{
						// Fixed nodes, and children of fixed nodes, never get an appended sort.
						if (p.IsFixed || p.Parent != null && p.Parent.IsFixed)
							continue;
						bool found = false;
						// Compares by Name, not reference. Example: with requested ["A","B"] and
						// applied holding a node named "A", only B's handler calls Append.
						foreach (FileNode t in applied)
						{
							if (t.Name == p.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult result;
							// The AppendResult output is not read; only succeeded decides whether
							// to continue.
							p.SortHandler.Append<ItemType>(ref e, QueryContext.IsAscending, out result, out succeeded);
							if (!succeeded)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expr;
				Func<ItemType, bool> predicate;
				Func<ItemType, bool> combined = null;
				ParameterExpression param;
				if (FilterExpression != null)
					param = FilterExpression.Parameters[0];
				else
				{
					// Created once and cached in the parameter field, so later calls without a
					// FilterExpression reuse the same ParameterExpression.
					if (parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					param = parameter;
				}
				// Fills expr, predicate and succeeded for this entry and names, bound to param.
				BuildPredicate(entry, RequestedNames, param, out expr, out predicate, out succeeded);
				if (!succeeded)
					return null;
				// FilterExpression's own parameter is passed to BuildPredicate, so both bodies
				// refer to one ParameterExpression. Expression trees bind parameters by object
				// identity, and a separate parameter would leave FilterExpression.Body unbound
				// inside the AndAlso lambda.
				if (FilterExpression != null)
				{
					if (expr != null)
					{
						expr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expr.Body, FilterExpression.Body), param);
						// Delegate counterpart of the AndAlso lambda above, used only on the
						// in-memory path.
						combined = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						// With no built expression, the filter alone is applied, in both
						// expression and delegate form.
						expr = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				// A null expr here means neither BuildPredicate nor FilterExpression gave a
				// condition, so e is returned unfiltered.
				if (expr != null)
				{
					if (e is IQueryable<ItemType>)
						e = e.AsQueryable().Where(expr);
					else
						e = e.Where(combined ?? predicate);
				}
				return e;
			}
		}

		/// <summary>
		/// Same pipeline as DefaultQuery.Enumerate, except the base order key is _332149393 and the
		/// names come from the constructor.
		/// </summary>
		public class SecondarySortQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			protected string[] RequestedNames = null;

			public SecondarySortQuery(string[] names)
			{
				RequestedNames = names;
			}

			public override IQueryCopy Clone()
			{
				// The clone shares the same names array and copies ParameterExpr.
				return new SecondarySortQuery<ItemType>(RequestedNames) { ParameterExpr = ParameterExpr };
			}

			/// <summary>
			/// Steps, ordering and failure handling match DefaultQuery.Enumerate.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				succeeded = true;
				IEnumerable<ItemType> e;
				if (QueryContext.IsAscending)
				{
					if (Source is IQueryable<ItemType>)
						e = Source.AsQueryable().OrderBy(d => (d as FileEntry2)._332149393);
					else
						e = Source.OrderBy(d => (d as FileEntry2)._332149393);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						e = Source.AsQueryable().OrderByDescending(d => (d as FileEntry2)._332149393);
					else
						e = Source.OrderByDescending(d => (d as FileEntry2)._332149393);
				}
				if (QueryContext.PrimarySort != null)
				{
					QueryContext.PrimarySort.SortHandler.ApplySort<ItemType>(ref e, out succeeded);
					if (!succeeded)
						return null;
				}
				if (RequestedNames != null && RequestedNames.Length > 0)
				{
					IEnumerable<FileNode> requested = QueryContext.AllNodes.Where(d => RequestedNames.Contains(d.Name));
					FileNode[] applied = QueryContext.AppliedNodes;
					foreach (FileNode p in requested)
					{
						if (p.IsFixed || p.Parent != null && p.Parent.IsFixed)
							continue;
						bool found = false;
						foreach (FileNode t in applied)
						{
							if (t.Name == p.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult result;
							p.SortHandler.Append<ItemType>(ref e, QueryContext.IsAscending, out result, out succeeded);
							if (!succeeded)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expr;
				Func<ItemType, bool> predicate;
				Func<ItemType, bool> combined = null;
				ParameterExpression param;
				if (FilterExpression != null)
					param = FilterExpression.Parameters[0];
				else
				{
					if (parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					param = parameter;
				}
				BuildPredicate(entry, RequestedNames, param, out expr, out predicate, out succeeded);
				if (!succeeded)
					return null;
				if (FilterExpression != null)
				{
					if (expr != null)
					{
						expr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expr.Body, FilterExpression.Body), param);
						combined = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						expr = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if (expr != null)
				{
					if (e is IQueryable<ItemType>)
						e = e.AsQueryable().Where(expr);
					else
						e = e.Where(combined ?? predicate);
				}
				return e;
			}
		}

		/// <summary>
		/// Same pipeline again, with _2141031626 as the base order key.
		/// </summary>
		public class TertiarySortQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			protected string[] RequestedNames = null;

			public TertiarySortQuery(string[] names)
			{
				RequestedNames = names;
			}

			public override IQueryCopy Clone()
			{
				// As with SecondarySortQuery, the names array is shared, not copied.
				return new TertiarySortQuery<ItemType>(RequestedNames) { ParameterExpr = ParameterExpr };
			}

			/// <summary>
			/// Follows DefaultQuery.Enumerate step for step, so a change to one pipeline needs the
			/// same change in the other two.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				succeeded = true;
				IEnumerable<ItemType> e;
				if (QueryContext.IsAscending)
				{
					if (Source is IQueryable<ItemType>)
						e = Source.AsQueryable().OrderBy(d => (d as FileEntry2)._2141031626);
					else
						e = Source.OrderBy(d => (d as FileEntry2)._2141031626);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						e = Source.AsQueryable().OrderByDescending(d => (d as FileEntry2)._2141031626);
					else
						e = Source.OrderByDescending(d => (d as FileEntry2)._2141031626);
				}
				if (QueryContext.PrimarySort != null)
				{
					QueryContext.PrimarySort.SortHandler.ApplySort<ItemType>(ref e, out succeeded);
					if (!succeeded)
						return null;
				}
				if (RequestedNames != null && RequestedNames.Length > 0)
				{
					IEnumerable<FileNode> requested = QueryContext.AllNodes.Where(d => RequestedNames.Contains(d.Name));
					FileNode[] applied = QueryContext.AppliedNodes;
					foreach (FileNode p in requested)
					{
						if (p.IsFixed || p.Parent != null && p.Parent.IsFixed)
							continue;
						bool found = false;
						foreach (FileNode t in applied)
						{
							if (t.Name == p.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult result;
							p.SortHandler.Append<ItemType>(ref e, QueryContext.IsAscending, out result, out succeeded);
							if (!succeeded)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expr;
				Func<ItemType, bool> predicate;
				Func<ItemType, bool> combined = null;
				ParameterExpression param;
				if (FilterExpression != null)
					param = FilterExpression.Parameters[0];
				else
				{
					if (parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					param = parameter;
				}
				BuildPredicate(entry, RequestedNames, param, out expr, out predicate, out succeeded);
				if (!succeeded)
					return null;
				if (FilterExpression != null)
				{
					if (expr != null)
					{
						expr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expr.Body, FilterExpression.Body), param);
						combined = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						expr = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if (expr != null)
				{
					if (e is IQueryable<ItemType>)
						e = e.AsQueryable().Where(expr);
					else
						e = e.Where(combined ?? predicate);
				}
				return e;
			}
		}

		public partial class NameSortQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Set only through the constructor.
			/// </summary>
			protected string[] FilterNames = null;

			public NameSortQuery(string[] names)
			{
				FilterNames = names;
			}

			public override IQueryCopy Clone()
			{
				// The clone receives the same FilterNames reference, and ParameterExpr is carried
				// over.
				return new NameSortQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
