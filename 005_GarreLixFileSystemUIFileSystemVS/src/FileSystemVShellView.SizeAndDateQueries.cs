/*
 * Builds the item sequence for a file list view by ordering a source on one key (file size, a sort
 * date or an alternate sort date), layering on sort handlers from the shared QueryContext, and
 * then filtering it. Each QueryFiles here runs the same steps in this order: the primary OrderBy
 * or OrderByDescending, the context's SortNode handler, Append for each matching column node not
 * yet sorted, and then a Where built from BuildPredicate plus any FilterExpression. IQueryable
 * sources stay queryable so that expression trees are passed on, and other sources use delegates.
 * If a step fails, the method sets succeeded to false and returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemVShellView
	{
		
		/// <summary>
		/// Orders by FileSize. The FileNames given to the constructor choose which column nodes may
		/// add more ordering, and they are also passed to BuildPredicate.
		/// </summary>
		public class SizeSortQuery<ItemType>
			:FileSystemVShellView.FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: its FileSize, the root's FileSize (__446967716).
			protected override string[] SortFields { get { return new[] { "FileSize" }; } }
			/// <summary>
			/// Null or empty skips the extra column-node ordering step, but the value is still
			/// handed to BuildPredicate.
			/// </summary>
			protected string[] FileNames = null;
			
			public SizeSortQuery(string[] fileNames)
			{
				FileNames = fileNames;
			}
			
			/// <summary>
			/// The copy holds the same FileNames array reference rather than a copy, so changes to
			/// the array's elements show in both queries.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileSystemVShellView.SizeSortQuery<ItemType>(FileNames) { ParameterExpr = ParameterExpr };
			}
			
			
			/// <summary>
			/// Callers must check succeeded: on failure the return value is null, not an empty
			/// sequence.
			/// </summary>
			public override IEnumerable<ItemType> QueryFiles(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> result = null;
				
				Expression<Func<ItemType, bool>> filterExpr = null;
				succeeded = true;
				// The direction flag is read here and passed again to each appended handler, so
				// the primary key and any extra keys follow one direction.
				if(QueryContext.SortAscending)
				{
					// Queryable.OrderBy keeps an expression tree that a query provider can
					// translate, while the Enumerable branch sorts in memory. Both key lambdas
					// cast the item to FileEntry12 before reading FileSize.
					if(Source is IQueryable<ItemType>)
					{
						result = (Source as IQueryable<ItemType>).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileEntry12)).FileSize);
					}
					else
					{
						result = Source.OrderBy(d => ((IFileEntry)(d as FileEntry12)).FileSize);
					}
				}
				else
				{
					if(Source is IQueryable<ItemType>)
					{
						result = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileEntry12)).FileSize);
					}
					else
					{
						result = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry12)).FileSize);
					}
				}
				// The sort node's handler receives the primary-ordered sequence by ref and may
				// replace it, so it runs after the primary ordering is in place.
				if(QueryContext.SortNode != null)
				{
					QueryContext.SortNode.Handler.ApplyTo(ref result, out succeeded);
					if(!succeeded)
					{
						return null;
					}
				}
				// Example: FileNames {"Name","Type"} with SortedNodes holding "Name" appends only
				// the "Type" node, and only if neither it nor its parent is disabled.
				if(FileNames != null && FileNames.Length > 0)
				{
					var nodes = from n in QueryContext.ColumnNodes
					where FileNames.Contains(n.Name)
					select n;
					var sortedNodes = QueryContext.SortedNodes;
					foreach(var node in nodes)
					{
						
						// Only the node itself and its direct parent are checked for IsDisabled.
						if(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
						{
							continue;
						}
						// Matching by Name against SortedNodes keeps a column from adding its
						// ordering a second time.
						bool alreadySorted = false;
						foreach(var sorted in sortedNodes)
						{
							if(sorted.Name == node.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						if(!alreadySorted)
						{
							node.Handler.Append(ref result, QueryContext.SortAscending, out AppendResult appendResult, out succeeded);
							if(!succeeded)
							{
								return null;
							}
						}
					}
				}
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression param;
				
				// AndAlso needs both filter bodies to use the same ParameterExpression instance to
				// form a valid lambda, so FilterExpression's own parameter is reused when there is
				// one.
				if(FilterExpression != null)
					param = FilterExpression.Parameters[0];
				else
				{
					// The parameter is created once and cached in Parameter, so later calls build
					// predicates on the same instance.
					if(Parameter == null)
						Parameter = Expression.Parameter(typeof(ItemType), "d");
					param = Parameter;
				}
				// BuildPredicate yields an expression and a matching delegate for this entry and
				// FileNames. A null expression means it adds no condition.
				BuildPredicate(entry, FileNames, param, out filterExpr, out predicate, out succeeded);
				if(!succeeded)
				{
					return null;
				}
				else
				{
					if(FilterExpression != null)
					{
						if(filterExpr != null)
						{
							// Both bodies are joined under the shared param, so the new lambda
							// requires both conditions, and the right side is evaluated only when
							// the left is true.
							var body = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
							filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, param);
							// This is the delegate twin of the joined expression, used when the
							// sequence is not queryable.
							combined = d => predicate(d) && FilterFunc(d);
						}
						else
						{
							// With no condition from BuildPredicate, the existing filter is used
							// alone in both the expression and the delegate form.
							filterExpr = FilterExpression;
							predicate = FilterFunc;
						}
					}
					// When neither filter exists, no Where is added and the result is only
					// ordered.
					if(filterExpr != null)
					{
						// The expression form lets a provider translate the filter, and the
						// delegate branch filters in memory.
						if(result is IQueryable<ItemType>)
						{
							result = (result as IQueryable<ItemType>).AsQueryable().Where(filterExpr);
						}
						else
						{
							// combined is set only when both filters exist; otherwise predicate
							// holds whichever single filter applies.
							result = result.Where(combined != null ? combined : predicate);
						}
					}
				}
				// On success this is the ordered sequence, with the handler steps and the filter
				// applied where present.
				return result;
			}
		}
		
		public partial class DateQuery<ItemType>
			:FileSystemVShellView.FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Follows the same steps as SizeSortQuery.QueryFiles, but the primary key is SortDate,
			/// read through the same FileEntry12 cast.
			/// </summary>
			public override IEnumerable<ItemType> QueryFiles(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> result = null;
				
				Expression<Func<ItemType, bool>> filterExpr = null;
				succeeded = true;
				// Ascending and descending choose OrderBy or OrderByDescending. Further keys come
				// only from the handlers below.
				if(QueryContext.SortAscending)
				{
					if(Source is IQueryable<ItemType>)
					{
						result = (Source as IQueryable<ItemType>).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileEntry12)).SortDate);
					}
					else
					{
						result = Source.OrderBy(d => ((IFileEntry)(d as FileEntry12)).SortDate);
					}
				}
				else
				{
					if(Source is IQueryable<ItemType>)
					{
						result = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileEntry12)).SortDate);
					}
					else
					{
						result = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry12)).SortDate);
					}
				}
				if(QueryContext.SortNode != null)
				{
					QueryContext.SortNode.Handler.ApplyTo(ref result, out succeeded);
					if(!succeeded)
					{
						return null;
					}
				}
				if(FileNames != null && FileNames.Length > 0)
				{
					var nodes = from n in QueryContext.ColumnNodes
					where FileNames.Contains(n.Name)
					select n;
					var sortedNodes = QueryContext.SortedNodes;
					foreach(var node in nodes)
					{
						
						if(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
						{
							continue;
						}
						bool alreadySorted = false;
						foreach(var sorted in sortedNodes)
						{
							if(sorted.Name == node.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						if(!alreadySorted)
						{
							node.Handler.Append(ref result, QueryContext.SortAscending, out AppendResult appendResult, out succeeded);
							if(!succeeded)
							{
								return null;
							}
						}
					}
				}
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression param;
				
				if(FilterExpression != null)
					param = FilterExpression.Parameters[0];
				else
				{
					if(Parameter == null)
						Parameter = Expression.Parameter(typeof(ItemType), "d");
					param = Parameter;
				}
				BuildPredicate(entry, FileNames, param, out filterExpr, out predicate, out succeeded);
				if(!succeeded)
				{
					return null;
				}
				else
				{
					if(FilterExpression != null)
					{
						if(filterExpr != null)
						{
							var body = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
							filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, param);
							combined = d => predicate(d) && FilterFunc(d);
						}
						else
						{
							filterExpr = FilterExpression;
							predicate = FilterFunc;
						}
					}
					if(filterExpr != null)
					{
						if(result is IQueryable<ItemType>)
						{
							result = (result as IQueryable<ItemType>).AsQueryable().Where(filterExpr);
						}
						else
						{
							result = result.Where(combined != null ? combined : predicate);
						}
					}
				}
				return result;
			}
		}
		
		/// <summary>
		/// Orders by AltSortDate and is otherwise built like SizeSortQuery, with its own FileNames
		/// field and Clone.
		/// </summary>
		public class AltDateSortQuery<ItemType>
			:FileSystemVShellView.FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Null or empty skips the column-node ordering step and is still passed to
			/// BuildPredicate.
			/// </summary>
			protected string[] FileNames = null;
			
			public AltDateSortQuery(string[] fileNames)
			{
				FileNames = fileNames;
			}
			
			/// <summary>
			/// The clone reuses the FileNames array reference and carries ParameterExpr over.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileSystemVShellView.AltDateSortQuery<ItemType>(FileNames) { ParameterExpr = ParameterExpr };
			}
			
			
			/// <summary>
			/// Uses the same flow as the other QueryFiles methods, keyed on AltSortDate. A failure
			/// in the sort handler, an appended column handler or BuildPredicate returns null with
			/// succeeded false.
			/// </summary>
			public override IEnumerable<ItemType> QueryFiles(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> result = null;
				Expression<Func<ItemType, bool>> filterExpr = null;
				succeeded = true;
				if(QueryContext.SortAscending)
				{
					if(Source is IQueryable<ItemType>)
					{
						result = (Source as IQueryable<ItemType>).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileEntry12)).AltSortDate);
					}
					else
					{
						result = Source.OrderBy(d => ((IFileEntry)(d as FileEntry12)).AltSortDate);
					}
				}
				else
				{
					if(Source is IQueryable<ItemType>)
					{
						result = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileEntry12)).AltSortDate);
					}
					else
					{
						result = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry12)).AltSortDate);
					}
				}
				if(QueryContext.SortNode != null)
				{
					QueryContext.SortNode.Handler.ApplyTo(ref result, out succeeded);
					if(!succeeded)
					{
						return null;
					}
				}
				if(FileNames != null && FileNames.Length > 0)
				{
					var nodes = from n in QueryContext.ColumnNodes
					where FileNames.Contains(n.Name)
					select n;
					var sortedNodes = QueryContext.SortedNodes;
					foreach(var node in nodes)
					{
						
						if(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
						{
							continue;
						}
						bool alreadySorted = false;
						foreach(var sorted in sortedNodes)
						{
							if(sorted.Name == node.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						if(!alreadySorted)
						{
							node.Handler.Append(ref result, QueryContext.SortAscending, out AppendResult appendResult, out succeeded);
							if(!succeeded)
							{
								return null;
							}
						}
					}
				}
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression param;
				
				if(FilterExpression != null)
					param = FilterExpression.Parameters[0];
				else
				{
					if(Parameter == null)
						Parameter = Expression.Parameter(typeof(ItemType), "d");
					param = Parameter;
				}
				BuildPredicate(entry, FileNames, param, out filterExpr, out predicate, out succeeded);
				if(!succeeded)
				{
					return null;
				}
				else
				{
					if(FilterExpression != null)
					{
						if(filterExpr != null)
						{
							var body = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
							filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, param);
							combined = d => predicate(d) && FilterFunc(d);
						}
						else
						{
							filterExpr = FilterExpression;
							predicate = FilterFunc;
						}
					}
					if(filterExpr != null)
					{
						if(result is IQueryable<ItemType>)
						{
							result = (result as IQueryable<ItemType>).AsQueryable().Where(filterExpr);
						}
						else
						{
							result = result.Where(combined != null ? combined : predicate);
						}
					}
				}
				return result;
			}
		}
		
		public partial class FilteredQuery<ItemType>
			:FileSystemVShellView.FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Column names for this query, set only by the constructor and shared by reference
			/// with any clone.
			/// </summary>
			protected string[] FileNames = null;
			
			public FilteredQuery(string[] fileNames)
			{
				FileNames = fileNames;
			}
			
			/// <summary>
			/// As with the other queries, the copy shares the FileNames array and takes over
			/// ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileSystemVShellView.FilteredQuery<ItemType>(FileNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
