/*
 * Sorts Source by each entry's IsFlagged value, then passes the ordered sequence through the user
 * filter's sorter. It appends the sorters of selected visible nodes that the view nodes lack.
 * Finally it filters the result with BuildFilter's output joined to the base filter. Expression
 * trees are kept for IQueryable sources and delegates are used otherwise. Every failing step
 * returns null with success false. Clone recreates the query from its names and ParameterExpr.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    partial class 
    FileSystemVShellView
    {
        // отдам ключ сортировки
        public class FlagSortQuery<TItem>: FileQueryBase<TItem>
            where TItem: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Selected field names, used to pick nodes from AllNodes and passed to BuildFilter.
            /// </summary>
            protected string[] SelectedNames;

			public FlagSortQuery(string[] names)
			 : base()
			{
				 SelectedNames = names;
			}
			
			public override IQueryCopy Clone()
			{
				// Only the names reference and ParameterExpr carry over to the copy.
				return new FlagSortQuery<TItem>(SelectedNames){ParameterExpr=ParameterExpr};
			}
			
			public override IEnumerable<TItem> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry  entry, out bool success)
            {
				IEnumerable<TItem> result;
				IEnumerable<FileNode> selectedNodes;
				result = Source;
					
                success = true;
                
				// IsAscending picks OrderBy or OrderByDescending. The same flag later sets the
				// direction of each appended sorter.
				if ( QueryContext.IsAscending )
				{
					if ( result is IQueryable<TItem> )
					{
						var sorted = 
							result.AsQueryable().OrderBy(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry )(d as FileEntry12)).IsFlagged);
						
						result = sorted;
					}
					else
					{
						result = 
						result.OrderBy(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry )(d as FileEntry12)).IsFlagged);
					}
				}
				else
				{
					if ( result is IQueryable<TItem> )
					{
						var sorted = 
							result.AsQueryable().OrderByDescending(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry )(d as FileEntry12)).IsFlagged);
						
						result = sorted;
					}
					else
					{
						result = 
						result.OrderByDescending(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry )(d as FileEntry12)).IsFlagged);
					}
					
				}
				
				// фильтр пользователя
				if ( QueryContext.UserFilter != null )
				{
					QueryContext.UserFilter.Sorter.ApplyTo(ref result, out success);
					if ( !success ) return null;
				}
				
				// с полями
                if ( SelectedNames != null && SelectedNames.Length > 0 )
                {
					selectedNodes = QueryContext.AllNodes.Where(d => SelectedNames.Contains(d.Name));
					
					FileNode[] сШР_ШР = QueryContext.ViewNodes;
					
					foreach ( var node in selectedNodes )
					{
						// A node is skipped if it or its immediate parent is hidden; grandparents
						// are not checked.
						if ( node.IsHidden || ( node.Parent != null && node.Parent.IsHidden ) )
							continue;
						// есть в иерархии параметров видов
						bool found = false;
						
						foreach ( var viewNode in сШР_ШР )
						if ( viewNode.Name == node.Name )
						{
							found = true;
							break;
						}
						
						if ( !found )
						{
							AppendResult appendResult;
							// Each appended sorter adds its key after the ones already on result,
							// in the order selectedNodes yields the nodes.
							node.Sorter.Append(ref result, QueryContext.IsAscending, out appendResult, out success);
							if ( !success ) return null;
						}
						
					}
				}
				
                Expression<Func<TItem, bool>> filterExpression = null;
                Func<TItem, bool> predicate = null;
                Func<TItem, bool> combinedPredicate = null;
				// The parameter must match the base filter's own, so that both bodies can share it
				// inside one lambda.
				ParameterExpression parameter = BaseFilterExpression != null
					? BaseFilterExpression.Parameters[0]
					: FilterParameter != null
						? FilterParameter
						: FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d");
				
                // BuildFilter supplies the same condition twice: as an expression for queryable
                // sources and as a delegate for in-memory ones.
                BuildFilter(entry, SelectedNames, parameter, out filterExpression, out predicate, out success);
                if ( !success ) return null;
				
				if ( BaseFilterExpression != null )
				if ( filterExpression != null )
				{
					filterExpression = System.Linq.Expressions.Expression.Lambda<Func<TItem, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, BaseFilterExpression.Body), parameter);
					combinedPredicate = d => predicate(d) && BaseFilter(d);
				}
				else
				{
					filterExpression = BaseFilterExpression;
					// Wrapping BaseFilter in a lambda means it is looked up each time an item is
					// tested.
					predicate = d => BaseFilter(d);
				}
				
				if ( filterExpression != null )
				{
					// A queryable result gets the combined expression, so the provider evaluates
					// the filter.
					if ( result is IQueryable<TItem> )
					result = ((IQueryable<TItem>)result).Where(filterExpression);
					else
					result = result.Where(combinedPredicate ?? predicate);
				}
				
				return result;
            }
        }
    }
}
