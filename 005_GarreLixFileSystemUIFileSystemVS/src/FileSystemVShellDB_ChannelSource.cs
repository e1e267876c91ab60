/*
 * Sorts Source by ChannelDate, ascending or descending, then runs the same chain as the other
 * sorters. The user filter's sorter acts first. Next come the appended sorters of visible selected
 * nodes that are missing from the view nodes. Last comes a filter built from the entry and ANDed
 * with the base filter. The names given to the constructor feed both the node lookup and
 * BuildFilter. Clone rebuilds the query from those names and ParameterExpr.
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
        public class ChannelSource<TItem>: FileQueryBase<TItem>
            where TItem: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names of the fields chosen for this query; null or empty skips the appended sorters.
            /// </summary>
            protected string[] SelectedNames;

			public ChannelSource(string[] names)
			 : base()
			{
				 SelectedNames = names;
			}
			
			public override IQueryCopy Clone()
			{
				// The clone shares the same names array, since only the reference is passed, and
				// copies ParameterExpr. Any other state comes from the base constructor alone.
				return new ChannelSource<TItem>(SelectedNames){ParameterExpr=ParameterExpr};
			}
			
			public override IEnumerable<TItem> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry  entry, out bool success)
            {
				IEnumerable<TItem> result;
				IEnumerable<FileNode> selectedNodes;
				result = Source;
					
                success = true;
                
				if ( QueryContext.IsAscending )
				{
					if ( result is IQueryable<TItem> )
					{
						var sorted = 
							result.AsQueryable().OrderBy(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry )(d as FileEntry12)).ChannelDate);
						
						result = sorted;
					}
					else
					{
						result = 
						result.OrderBy(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry )(d as FileEntry12)).ChannelDate);
					}
				}
				else
				{
					if ( result is IQueryable<TItem> )
					{
						var sorted = 
							result.AsQueryable().OrderByDescending(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry )(d as FileEntry12)).ChannelDate);
						
						result = sorted;
					}
					else
					{
						result = 
						result.OrderByDescending(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry )(d as FileEntry12)).ChannelDate);
					}
					
				}
				
				// фильтр пользователя
				if ( QueryContext.UserFilter != null )
				{
					// The user sorter replaces result through ref. On failure, the ChannelDate
					// ordering already built is discarded with the null return.
					QueryContext.UserFilter.Sorter.ApplyTo(ref result, out success);
					if ( !success ) return null;
				}
				
				// с полями
                if ( SelectedNames != null && SelectedNames.Length > 0 )
                {
					// Names match exactly through array Contains. A duplicate name in
					// SelectedNames still yields each node once, because the filter runs over
					// AllNodes.
					selectedNodes = QueryContext.AllNodes.Where(d => SelectedNames.Contains(d.Name));
					
					FileNode[] сШР_ШР = QueryContext.ViewNodes;
					
					foreach ( var node in selectedNodes )
					{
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
							// The appended sorter follows QueryContext.IsAscending, so secondary
							// keys share the primary direction.
							node.Sorter.Append(ref result, QueryContext.IsAscending, out appendResult, out success);
							if ( !success ) return null;
						}
						
					}
				}
				
                Expression<Func<TItem, bool>> filterExpression = null;
                Func<TItem, bool> predicate = null;
                Func<TItem, bool> combinedPredicate = null;
				ParameterExpression parameter = BaseFilterExpression != null
					? BaseFilterExpression.Parameters[0]
					: FilterParameter != null
						? FilterParameter
						: FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(TItem), "d");
				
                BuildFilter(entry, SelectedNames, parameter, out filterExpression, out predicate, out success);
                if ( !success ) return null;
				
				// Case trace: base and built filters both present gives one AndAlso expression
				// plus a matching delegate. Base only gives the base filter. Built only keeps it
				// unchanged. Neither leaves filterExpression null, and no Where is added.
				if ( BaseFilterExpression != null )
				if ( filterExpression != null )
				{
					filterExpression = System.Linq.Expressions.Expression.Lambda<Func<TItem, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, BaseFilterExpression.Body), parameter);
					// Delegate twin of the AndAlso expression, used when result is not queryable.
					combinedPredicate = d => predicate(d) && BaseFilter(d);
				}
				else
				{
					filterExpression = BaseFilterExpression;
					predicate = BaseFilter;
				}
				
				if ( filterExpression != null )
				{
					// Queryable sources get the expression. Others use combinedPredicate when both
					// filters exist, and predicate otherwise.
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
