using System;
using System.Linq;
using System.Linq.Expressions;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSearchQueries : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class FileIdColumn<ItemType> : FilteredSource<ItemType>
			where ItemType : AppEntry
		{
			public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery( AppEntry Entry, out bool Contin )
			{
				System.Collections.Generic.IEnumerable<ItemType> ret;
				
				Contin = true;
				
				if( QueryContext.SortAscending )
				{
					ret = ( Source is System.Linq.IQueryable<ItemType> ? ( System.Collections.Generic.IEnumerable<ItemType> )Source.AsQueryable().OrderBy( d => d.ApplicationId ) : Source.OrderBy( d => d.ApplicationId ) );
				}
				else
				{
					ret = ( Source is System.Linq.IQueryable<ItemType> ? ( System.Collections.Generic.IEnumerable<ItemType> )Source.AsQueryable().OrderByDescending( d => d.ApplicationId ) : Source.OrderByDescending( d => d.ApplicationId ) );
				}
				
				if( QueryContext.ThenBy != null )
				{
					QueryContext.ThenBy.Rule.ApplyChain<ItemType>( ref ret, out Contin );
					
					if( !Contin )
						return ( null );
				}
				
				if( ColumnNames != null && ColumnNames.Length > 0 )
				{
					var CurrentFields = from d in QueryContext.FilterableFields where ColumnNames.Contains( d.Name ) select d;
					var FactoryFields = QueryContext.SortFields;
					
					foreach( var CurrentField in CurrentFields )
					{
						if( CurrentField.IsAutoField )
							continue;
						
						if( CurrentField.Parent != null && CurrentField.Parent.IsAutoField )
							continue;
						
						bool ExistsInBoth = false;
						
						foreach( var FactoryField in FactoryFields )
						{
							if( FactoryField.Name == CurrentField.Name )
							{
								ExistsInBoth = true;
								break;
							}
						}
						
						if( !ExistsInBoth )
						{
							AppendResult Result;
							CurrentField.Rule.Append<ItemType>( ref ret, QueryContext.SortAscending, out Result, out Contin );
							if( !Contin )
								return ( null );
						}
					}
				}
				
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> FilterExpr = null;
				System.Func<ItemType, bool> FilterFunc = null;
				System.Func<ItemType, bool> CombinedFunc = null;
				System.Linq.Expressions.ParameterExpression Param;
				
				if( filterExpression != null )
					Param = filterExpression.Parameters[0];
				else
				{
					if( parameter == null )
						parameter = System.Linq.Expressions.Expression.Parameter( typeof( ItemType ), "d" );
					Param = parameter;
				}
				
				BuildPredicate( Entry, ColumnNames, Param, out FilterExpr, out FilterFunc, out Contin );
				
				if( !Contin )
					return ( null );
				
				if( filterExpression != null )
				{
					if( FilterExpr != null )
					{
						FilterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>( System.Linq.Expressions.Expression.AndAlso( FilterExpr.Body, filterExpression.Body ), Param );
						CombinedFunc = d => FilterFunc( d ) && filterDelegate( d );
					}
					else
					{
						FilterExpr = filterExpression;
						FilterFunc = filterDelegate;
					}
				}
				
				if( FilterExpr != null )
				{
					if( ret is System.Linq.IQueryable<ItemType> )
						ret = ret.AsQueryable().Where( FilterExpr );
					else
						ret = ret.Where( CombinedFunc != null ? CombinedFunc : FilterFunc );
				}
				
				return ( ret );
			}
		}
		
		public class ApplicationIdColumn<ItemType> : FilteredSource<ItemType>
			where ItemType : AppEntry
		{
			protected String[] FilterNames = null;
			
			public ApplicationIdColumn( String[] Names )
			{
				FilterNames = Names;
			}
			
			public override IQueryCopy Clone()
			{
				return ( new ApplicationIdColumn<ItemType>( FilterNames ) { ParameterExpr = ParameterExpr } );
			}
			
			public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery( AppEntry Entry, out bool Contin )
			{
				System.Collections.Generic.IEnumerable<ItemType> ret;
				
				Contin = true;
				
				if( QueryContext.SortAscending )
				{
					ret = ( Source is System.Linq.IQueryable<ItemType> ? ( System.Collections.Generic.IEnumerable<ItemType> )Source.AsQueryable().OrderBy( d => d.FileId ) : Source.OrderBy( d => d.FileId ) );
				}
				else
				{
					ret = ( Source is System.Linq.IQueryable<ItemType> ? ( System.Collections.Generic.IEnumerable<ItemType> )Source.AsQueryable().OrderByDescending( d => d.FileId ) : Source.OrderByDescending( d => d.FileId ) );
				}
				
				if( QueryContext.ThenBy != null )
				{
					QueryContext.ThenBy.Rule.ApplyChain<ItemType>( ref ret, out Contin );
					
					if( !Contin )
						return ( null );
				}
				
				if( FilterNames != null && FilterNames.Length > 0 )
				{
					var CurrentFields = from d in QueryContext.FilterableFields where FilterNames.Contains( d.Name ) select d;
					var FactoryFields = QueryContext.SortFields;
					
					foreach( var CurrentField in CurrentFields )
					{
						if( CurrentField.IsAutoField )
							continue;
						
						if( CurrentField.Parent != null && CurrentField.Parent.IsAutoField )
							continue;
						
						bool ExistsInBoth = false;
						
						foreach( var FactoryField in FactoryFields )
						{
							if( FactoryField.Name == CurrentField.Name )
							{
								ExistsInBoth = true;
								break;
							}
						}
						
						if( !ExistsInBoth )
						{
							AppendResult Result;
							CurrentField.Rule.Append<ItemType>( ref ret, QueryContext.SortAscending, out Result, out Contin );
							if( !Contin )
								return ( null );
						}
					}
				}
				
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> FilterExpr = null;
				System.Func<ItemType, bool> FilterFunc = null;
				System.Func<ItemType, bool> CombinedFunc = null;
				System.Linq.Expressions.ParameterExpression Param;
				
				if( filterExpression != null )
					Param = filterExpression.Parameters[0];
				else
				{
					if( parameter == null )
						parameter = System.Linq.Expressions.Expression.Parameter( typeof( ItemType ), "d" );
					Param = parameter;
				}
				
				BuildPredicate( Entry, FilterNames, Param, out FilterExpr, out FilterFunc, out Contin );
				
				if( !Contin )
					return ( null );
				
				if( filterExpression != null )
				{
					if( FilterExpr != null )
					{
						FilterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>( System.Linq.Expressions.Expression.AndAlso( FilterExpr.Body, filterExpression.Body ), Param );
						CombinedFunc = d => FilterFunc( d ) && filterDelegate( d );
					}
					else
					{
						FilterExpr = filterExpression;
						FilterFunc = filterDelegate;
					}
				}
				
				if( FilterExpr != null )
				{
					if( ret is System.Linq.IQueryable<ItemType> )
						ret = ret.AsQueryable().Where( FilterExpr );
					else
						ret = ret.Where( CombinedFunc != null ? CombinedFunc : FilterFunc );
				}
				
				return ( ret );
			}
		}
		
		public class CompositeKeyColumn<ItemType> : FilteredSource<ItemType>
			where ItemType : AppEntry
		{
			protected String[] FilterNames = null;
			
			public CompositeKeyColumn( String[] Names )
			{
				FilterNames = Names;
			}
			
			public override IQueryCopy Clone()
			{
				return ( new CompositeKeyColumn<ItemType>( FilterNames ) { ParameterExpr = ParameterExpr } );
			}
			
			public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery( AppEntry Entry, out bool Contin )
			{
				System.Collections.Generic.IEnumerable<ItemType> ret;
				
				Contin = true;
				
				if( QueryContext.SortAscending )
				{
					ret = ( Source is System.Linq.IQueryable<ItemType> ? ( System.Collections.Generic.IEnumerable<ItemType> )Source.AsQueryable().OrderBy( d => d.Size ) : Source.OrderBy( d => d.Size ) );
				}
				else
				{
					ret = ( Source is System.Linq.IQueryable<ItemType> ? ( System.Collections.Generic.IEnumerable<ItemType> )Source.AsQueryable().OrderByDescending( d => d.Size ) : Source.OrderByDescending( d => d.Size ) );
				}
				
				if( QueryContext.ThenBy != null )
				{
					QueryContext.ThenBy.Rule.ApplyChain<ItemType>( ref ret, out Contin );
					
					if( !Contin )
						return ( null );
				}
				
				if( FilterNames != null && FilterNames.Length > 0 )
				{
					var CurrentFields = from d in QueryContext.FilterableFields where FilterNames.Contains( d.Name ) select d;
					var FactoryFields = QueryContext.SortFields;
					
					foreach( var CurrentField in CurrentFields )
					{
						if( CurrentField.IsAutoField )
							continue;
						
						if( CurrentField.Parent != null && CurrentField.Parent.IsAutoField )
							continue;
						
						bool ExistsInBoth = false;
						
						foreach( var FactoryField in FactoryFields )
						{
							if( FactoryField.Name == CurrentField.Name )
							{
								ExistsInBoth = true;
								break;
							}
						}
						
						if( !ExistsInBoth )
						{
							AppendResult Result;
							CurrentField.Rule.Append<ItemType>( ref ret, QueryContext.SortAscending, out Result, out Contin );
							if( !Contin )
								return ( null );
						}
					}
				}
				
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> FilterExpr = null;
				System.Func<ItemType, bool> FilterFunc = null;
				System.Func<ItemType, bool> CombinedFunc = null;
				System.Linq.Expressions.ParameterExpression Param;
				
				if( filterExpression != null )
					Param = filterExpression.Parameters[0];
				else
				{
					if( parameter == null )
						parameter = System.Linq.Expressions.Expression.Parameter( typeof( ItemType ), "d" );
					Param = parameter;
				}
				
				BuildPredicate( Entry, FilterNames, Param, out FilterExpr, out FilterFunc, out Contin );
				
				if( !Contin )
					return ( null );
				
				if( filterExpression != null )
				{
					if( FilterExpr != null )
					{
						FilterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>( System.Linq.Expressions.Expression.AndAlso( FilterExpr.Body, filterExpression.Body ), Param );
						CombinedFunc = d => FilterFunc( d ) && filterDelegate( d );
					}
					else
					{
						FilterExpr = filterExpression;
						FilterFunc = filterDelegate;
					}
				}
				
				if( FilterExpr != null )
				{
					if( ret is System.Linq.IQueryable<ItemType> )
						ret = ret.AsQueryable().Where( FilterExpr );
					else
						ret = ret.Where( CombinedFunc != null ? CombinedFunc : FilterFunc );
				}
				
				return ( ret );
			}
		}
		
		public partial class CompositeSortColumn<ItemType> : FilteredSource<ItemType>
			where ItemType : AppEntry
		{
			protected String[] FilterNames = null;
			
			public CompositeSortColumn( String[] Names )
			{
				FilterNames = Names;
			}
			
			public override IQueryCopy Clone()
			{
				return ( new CompositeSortColumn<ItemType>( FilterNames ) { ParameterExpr = ParameterExpr } );
			}
			
			public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery( AppEntry Entry, out bool Contin )
			{
				System.Collections.Generic.IEnumerable<ItemType> ret;
				
				Contin = true;
				
				if( QueryContext.SortAscending )
				{
					ret = ( Source is System.Linq.IQueryable<ItemType> ? ( System.Collections.Generic.IEnumerable<ItemType> )Source.AsQueryable().OrderBy( d => d.Date ) : Source.OrderBy( d => d.Date ) );
				}
				else
				{
					ret = ( Source is System.Linq.IQueryable<ItemType> ? ( System.Collections.Generic.IEnumerable<ItemType> )Source.AsQueryable().OrderByDescending( d => d.Date ) : Source.OrderByDescending( d => d.Date ) );
				}
				
				if( QueryContext.ThenBy != null )
				{
					QueryContext.ThenBy.Rule.ApplyChain<ItemType>( ref ret, out Contin );
					
					if( !Contin )
						return ( null );
				}
				
				if( FilterNames != null && FilterNames.Length > 0 )
				{
					var CurrentFields = from d in QueryContext.FilterableFields where FilterNames.Contains( d.Name ) select d;
					var FactoryFields = QueryContext.SortFields;
					
					foreach( var CurrentField in CurrentFields )
					{
						if( CurrentField.IsAutoField )
							continue;
						
						if( CurrentField.Parent != null && CurrentField.Parent.IsAutoField )
							continue;
						
						bool ExistsInBoth = false;
						
						foreach( var FactoryField in FactoryFields )
						{
							if( FactoryField.Name == CurrentField.Name )
							{
								ExistsInBoth = true;
								break;
							}
						}
						
						if( !ExistsInBoth )
						{
							AppendResult Result;
							CurrentField.Rule.Append<ItemType>( ref ret, QueryContext.SortAscending, out Result, out Contin );
							if( !Contin )
								return ( null );
						}
					}
				}
				
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> FilterExpr = null;
				System.Func<ItemType, bool> FilterFunc = null;
				System.Func<ItemType, bool> CombinedFunc = null;
				System.Linq.Expressions.ParameterExpression Param;
				
				if( filterExpression != null )
					Param = filterExpression.Parameters[0];
				else
				{
					if( parameter == null )
						parameter = System.Linq.Expressions.Expression.Parameter( typeof( ItemType ), "d" );
					Param = parameter;
				}
				
				BuildPredicate( Entry, FilterNames, Param, out FilterExpr, out FilterFunc, out Contin );
				
				if( !Contin )
					return ( null );
				
				if( filterExpression != null )
				{
					if( FilterExpr != null )
					{
						FilterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>( System.Linq.Expressions.Expression.AndAlso( FilterExpr.Body, filterExpression.Body ), Param );
						CombinedFunc = d => FilterFunc( d ) && filterDelegate( d );
					}
					else
					{
						FilterExpr = filterExpression;
						FilterFunc = filterDelegate;
					}
				}
				
				if( FilterExpr != null )
				{
					if( ret is System.Linq.IQueryable<ItemType> )
						ret = ret.AsQueryable().Where( FilterExpr );
					else
						ret = ret.Where( CombinedFunc != null ? CombinedFunc : FilterFunc );
				}
				
				return ( ret );
			}
		}
	}
}
