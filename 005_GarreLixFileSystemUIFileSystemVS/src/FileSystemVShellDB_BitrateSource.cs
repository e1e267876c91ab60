/*
 * Orders the entries of Source by bit rate, in the direction QueryContext.IsAscending gives, and
 * lets the user filter's sorter rework that order. It then appends the sorter of each selected
 * node that is visible and not already among the view nodes. Last, it narrows the sequence with a
 * filter built from the entry and joined to the base filter. A queryable source stays queryable,
 * so the provider receives expression trees; any other source gets delegate LINQ. A step that
 * reports failure ends the call with null.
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
        public partial class BitrateSource<ItemType>: FileQueryBase<ItemType>
            where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
			public override IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry  entry, out bool success)
            {
				IEnumerable<ItemType> result;
				IEnumerable<FileNode> selectedNodes;
				result = Source;
					
                success = true;
                
				if ( QueryContext.IsAscending )
				{
					// An IQueryable source takes the expression-tree OrderBy, so the sort stays
					// part of the provider's query instead of running in memory.
					if ( result is IQueryable<ItemType> )
					{
						var sorted = 
							result.AsQueryable().OrderBy(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry )(d as FileEntry12)).BitRate);
						
						result = sorted;
					}
					else
					{
						result = 
						result.OrderBy(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry )(d as FileEntry12)).BitRate);
					}
				}
				else
				{
					if ( result is IQueryable<ItemType> )
					{
						var sorted = 
							result.AsQueryable().OrderByDescending(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry )(d as FileEntry12)).BitRate);
						
						result = sorted;
					}
					else
					{
						result = 
						result.OrderByDescending(d=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry )(d as FileEntry12)).BitRate);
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
						// Only the node itself and its direct parent are checked for being hidden.
						if ( node.IsHidden || ( node.Parent != null && node.Parent.IsHidden ) )
							continue;
						// есть в иерархии параметров видов
						bool found = false;
						
						// Only nodes whose name is absent from сШР_ШР get their sorter appended,
						// in the same direction as the primary sort.
						foreach ( var viewNode in сШР_ШР )
						if ( viewNode.Name == node.Name )
						{
							found = true;
							break;
						}
						
						if ( !found )
						{
							AppendResult appendResult;
							node.Sorter.Append(ref result, QueryContext.IsAscending, out appendResult, out success);
							if ( !success ) return null;
						}
						
					}
				}
				
                Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combinedPredicate = null;
				// The base filter's own parameter is reused because AndAlso below joins two lambda
				// bodies under one parameter. A different ParameterExpression would leave one body
				// unbound. Without a base filter, the cached FilterParameter is used, created and
				// stored on first need.
				ParameterExpression parameter = BaseFilterExpression != null
					? BaseFilterExpression.Parameters[0]
					: FilterParameter != null
						? FilterParameter
						: FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				
                BuildFilter(entry, SelectedNames, parameter, out filterExpression, out predicate, out success);
                if ( !success ) return null;
				
				// The else belongs to the inner if. With a base filter and no built filter, the
				// base filter is used alone. With no base filter, the built filter stands
				// unchanged.
				if ( BaseFilterExpression != null )
				if ( filterExpression != null )
				{
					filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, BaseFilterExpression.Body), parameter);
					combinedPredicate = d => predicate(d) && BaseFilter(d);
				}
				else
				{
					filterExpression = BaseFilterExpression;
					predicate = BaseFilter;
				}
				
				if ( filterExpression != null )
				{
					if ( result is IQueryable<ItemType> )
					result = ((IQueryable<ItemType>)result).Where(filterExpression);
					else
					result = result.Where(combinedPredicate ?? predicate);
				}
				
				return result;
            }
        }
    }
}
