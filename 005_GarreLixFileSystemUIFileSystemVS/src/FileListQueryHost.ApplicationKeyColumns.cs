using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListQueryHost : DependencyObject, IPagedDocument
	{
		public partial class ColumnQuerySource<ItemType> : DataSourceHolder<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10
		{
			public override IEnumerable<ItemType> ExecuteQuery(
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10 filter
				, out bool ok
				)
			{
				ok = true;
				IEnumerable<ItemType> ret;
				if (QueryContext.IsAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						var ascQuery = (Source as IQueryable<ItemType>);
						var ascParam = Expression.Parameter(typeof(ItemType), "d");
						var ascProperty = Expression.Property(ascParam, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10).GetMethod("get___189434894",
							BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{
							}
							, null));
						ret = ascQuery.OrderBy(Expression.Lambda<Func<ItemType, string>>(ascProperty, ascParam));
					}
					else
					{
						ret = Source.OrderBy(d => d.__189434894);
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						var descQuery = (Source as IQueryable<ItemType>);
						var descParam = Expression.Parameter(typeof(ItemType), "d");
						var descProperty = Expression.Property(descParam, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10).GetMethod("get___189434894",
							BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{
							}
							, null));
						ret = descQuery.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(descProperty, descParam));
					}
					else
					{
						ret = Source.OrderByDescending(d => d.__189434894);
					}
				}
				if(QueryContext.CurrentSortNode != null){
					QueryContext.CurrentSortNode.SortCriterion.ApplyChain<ItemType>(ref ret, out ok);
					if (!ok) return null;
				}
				if (ColumnNames != null && ColumnNames.Length > 0)
				{
					var selectedNodes = QueryContext.ColumnNodes.Where(d => ColumnNames.Contains(d.Name));
					var sortNodes = QueryContext.SortNodes;
					AppendResult appendResult;
					foreach(var next in selectedNodes){
						if((next.IsExcluded || (next.Parent != null && next.Parent.IsExcluded))){
							continue;
						}
						var alreadySorted = false;
						foreach (var sortNode in sortNodes)
						{
							if (sortNode.Name == next.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						if (!alreadySorted)
						{
							next.SortCriterion.Append(ref ret, QueryContext.IsAscending, out appendResult, out ok);
							if (!ok) return null;
						}
					}
				}
				#region Filter Desktop and Enumerable
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> filterFunc = null;
				Func<ItemType, bool> combinedFunc = null;
				ParameterExpression predicateParam = null;
				if (FilterExpression != null) predicateParam = FilterExpression.Parameters[0]; else
				{
					if (parameterExpression == null) parameterExpression = Expression.Parameter(typeof(ItemType), "d");
					predicateParam = parameterExpression;
				}
				BuildPredicate(filter, ColumnNames, predicateParam, out filterExpr, out filterFunc, out ok);
				if (!ok) return null;
				if (FilterExpression != null)
				{
					if (filterExpr != null)
					{
						Expression combinedBody = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(combinedBody, predicateParam);
						combinedFunc = d => filterFunc(d) && FilterDelegate(d);
					}
					else
					{
						filterExpr = FilterExpression;
						filterFunc = FilterDelegate;
					}
				}
				if (filterExpr != null)
				{
					if (ret is IQueryable<ItemType>) ret = (ret as IQueryable<ItemType>).Where(filterExpr);
					else ret = ret.Where(combinedFunc != null ? combinedFunc : filterFunc);
				}
				#endregion
				return ret;
			}
		}
		public class ApplicationIdKeyColumn<ItemType> : DataSourceHolder<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10
		{
			protected string[] selectedNames = null;
			public ApplicationIdKeyColumn(string[] names)
			{
				selectedNames = names;
			}
			public override IQueryCopy CreateCopy(){
				return new ApplicationIdKeyColumn<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}
			public override IEnumerable<ItemType> ExecuteQuery(
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10 filter
				, out bool ok
				)
			{
				ok = true;
				IEnumerable<ItemType> ret;
				if (QueryContext.IsAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						var ascQuery = (Source as IQueryable<ItemType>);
						var ascParam = Expression.Parameter(typeof(ItemType), "d");
						var ascProperty = Expression.Property(ascParam, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10).GetMethod("get___390303800",
							BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{
							}
							, null));
						ret = ascQuery.OrderBy(Expression.Lambda<Func<ItemType, string>>(ascProperty, ascParam));
					}
					else
					{
						ret = Source.OrderBy(d => d.__390303800);
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						var descQuery = (Source as IQueryable<ItemType>);
						var descParam = Expression.Parameter(typeof(ItemType), "d");
						var descProperty = Expression.Property(descParam, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10).GetMethod("get___390303800",
							BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{
							}
							, null));
						ret = descQuery.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(descProperty, descParam));
					}
					else
					{
						ret = Source.OrderByDescending(d => d.__390303800);
					}
				}
				if(QueryContext.CurrentSortNode != null){
					QueryContext.CurrentSortNode.SortCriterion.ApplyChain<ItemType>(ref ret, out ok);
					if (!ok) return null;
				}
				if (selectedNames != null && selectedNames.Length > 0)
				{
					var selectedNodes = QueryContext.ColumnNodes.Where(d => selectedNames.Contains(d.Name));
					var sortNodes = QueryContext.SortNodes;
					AppendResult appendResult;
					foreach(var next in selectedNodes){
						if((next.IsExcluded || (next.Parent != null && next.Parent.IsExcluded))){
							continue;
						}
						var alreadySorted = false;
						foreach (var sortNode in sortNodes)
						{
							if (sortNode.Name == next.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						if (!alreadySorted)
						{
							next.SortCriterion.Append(ref ret, QueryContext.IsAscending, out appendResult, out ok);
							if (!ok) return null;
						}
					}
				}
				#region Filter Desktop and Enumerable
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> filterFunc = null;
				Func<ItemType, bool> combinedFunc = null;
				ParameterExpression predicateParam = null;
				if (FilterExpression != null) predicateParam = FilterExpression.Parameters[0]; else
				{
					if (parameterExpression == null) parameterExpression = Expression.Parameter(typeof(ItemType), "d");
					predicateParam = parameterExpression;
				}
				BuildPredicate(filter, selectedNames, predicateParam, out filterExpr, out filterFunc, out ok);
				if (!ok) return null;
				if (FilterExpression != null)
				{
					if (filterExpr != null)
					{
						Expression combinedBody = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(combinedBody, predicateParam);
						combinedFunc = d => filterFunc(d) && FilterDelegate(d);
					}
					else
					{
						filterExpr = FilterExpression;
						filterFunc = FilterDelegate;
					}
				}
				if (filterExpr != null)
				{
					if (ret is IQueryable<ItemType>) ret = (ret as IQueryable<ItemType>).Where(filterExpr);
					else ret = ret.Where(combinedFunc != null ? combinedFunc : filterFunc);
				}
				#endregion
				return ret;
			}
		}
		public class ApplicationAndFileKeyColumn<ItemType> : DataSourceHolder<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10
		{
			protected string[] selectedNames = null;
			public ApplicationAndFileKeyColumn(string[] names)
			{
				selectedNames = names;
			}
			public override IQueryCopy CreateCopy(){
				return new ApplicationAndFileKeyColumn<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}
			public override IEnumerable<ItemType> ExecuteQuery(
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10 filter
				, out bool ok
				)
			{
				ok = true;
				IEnumerable<ItemType> ret;
				if (QueryContext.IsAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						var ascQuery = (Source as IQueryable<ItemType>);
						var ascParam = Expression.Parameter(typeof(ItemType), "d");
						var ascProperty = Expression.Property(ascParam, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10).GetMethod("get___1486825202",
							BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{
							}
							, null));
						ret = ascQuery.OrderBy(Expression.Lambda<Func<ItemType, double?>>(ascProperty, ascParam));
					}
					else
					{
						ret = Source.OrderBy(d => d.__1486825202);
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						var descQuery = (Source as IQueryable<ItemType>);
						var descParam = Expression.Parameter(typeof(ItemType), "d");
						var descProperty = Expression.Property(descParam, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10).GetMethod("get___1486825202",
							BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{
							}
							, null));
						ret = descQuery.OrderByDescending(Expression.Lambda<Func<ItemType, double?>>(descProperty, descParam));
					}
					else
					{
						ret = Source.OrderByDescending(d => d.__1486825202);
					}
				}
				if(QueryContext.CurrentSortNode != null){
					QueryContext.CurrentSortNode.SortCriterion.ApplyChain<ItemType>(ref ret, out ok);
					if (!ok) return null;
				}
				if (selectedNames != null && selectedNames.Length > 0)
				{
					var selectedNodes = QueryContext.ColumnNodes.Where(d => selectedNames.Contains(d.Name));
					var sortNodes = QueryContext.SortNodes;
					AppendResult appendResult;
					foreach(var next in selectedNodes){
						if((next.IsExcluded || (next.Parent != null && next.Parent.IsExcluded))){
							continue;
						}
						var alreadySorted = false;
						foreach (var sortNode in sortNodes)
						{
							if (sortNode.Name == next.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						if (!alreadySorted)
						{
							next.SortCriterion.Append(ref ret, QueryContext.IsAscending, out appendResult, out ok);
							if (!ok) return null;
						}
					}
				}
				#region Filter Desktop and Enumerable
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> filterFunc = null;
				Func<ItemType, bool> combinedFunc = null;
				ParameterExpression predicateParam = null;
				if (FilterExpression != null) predicateParam = FilterExpression.Parameters[0]; else
				{
					if (parameterExpression == null) parameterExpression = Expression.Parameter(typeof(ItemType), "d");
					predicateParam = parameterExpression;
				}
				BuildPredicate(filter, selectedNames, predicateParam, out filterExpr, out filterFunc, out ok);
				if (!ok) return null;
				if (FilterExpression != null)
				{
					if (filterExpr != null)
					{
						Expression combinedBody = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(combinedBody, predicateParam);
						combinedFunc = d => filterFunc(d) && FilterDelegate(d);
					}
					else
					{
						filterExpr = FilterExpression;
						filterFunc = FilterDelegate;
					}
				}
				if (filterExpr != null)
				{
					if (ret is IQueryable<ItemType>) ret = (ret as IQueryable<ItemType>).Where(filterExpr);
					else ret = ret.Where(combinedFunc != null ? combinedFunc : filterFunc);
				}
				#endregion
				return ret;
			}
		}
		public partial class CompositeKeyColumn<ItemType> : DataSourceHolder<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10
		{
			protected string[] selectedNames = null;
			public CompositeKeyColumn(string[] names)
			{
				selectedNames = names;
			}
			public override IQueryCopy CreateCopy(){
				return new CompositeKeyColumn<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}
			public override IEnumerable<ItemType> ExecuteQuery(
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10 filter
				, out bool ok
				)
			{
				ok = true;
				IEnumerable<ItemType> ret;
				if (QueryContext.IsAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						var ascQuery = (Source as IQueryable<ItemType>);
						var ascParam = Expression.Parameter(typeof(ItemType), "d");
						var ascProperty = Expression.Property(ascParam, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10).GetMethod("get___433524127",
							BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{
							}
							, null));
						ret = ascQuery.OrderBy(Expression.Lambda<Func<ItemType, string>>(ascProperty, ascParam));
					}
					else
					{
						ret = Source.OrderBy(d => d.__433524127);
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						var descQuery = (Source as IQueryable<ItemType>);
						var descParam = Expression.Parameter(typeof(ItemType), "d");
						var descProperty = Expression.Property(descParam, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord10).GetMethod("get___433524127",
							BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{
							}
							, null));
						ret = descQuery.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(descProperty, descParam));
					}
					else
					{
						ret = Source.OrderByDescending(d => d.__433524127);
					}
				}
				if(QueryContext.CurrentSortNode != null){
					QueryContext.CurrentSortNode.SortCriterion.ApplyChain<ItemType>(ref ret, out ok);
					if (!ok) return null;
				}
				if (selectedNames != null && selectedNames.Length > 0)
				{
					var selectedNodes = QueryContext.ColumnNodes.Where(d => selectedNames.Contains(d.Name));
					var sortNodes = QueryContext.SortNodes;
					AppendResult appendResult;
					foreach(var next in selectedNodes){
						if((next.IsExcluded || (next.Parent != null && next.Parent.IsExcluded))){
							continue;
						}
						var alreadySorted = false;
						foreach (var sortNode in sortNodes)
						{
							if (sortNode.Name == next.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						if (!alreadySorted)
						{
							next.SortCriterion.Append(ref ret, QueryContext.IsAscending, out appendResult, out ok);
							if (!ok) return null;
						}
					}
				}
				#region Filter Desktop and Enumerable
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> filterFunc = null;
				Func<ItemType, bool> combinedFunc = null;
				ParameterExpression predicateParam = null;
				if (FilterExpression != null) predicateParam = FilterExpression.Parameters[0]; else
				{
					if (parameterExpression == null) parameterExpression = Expression.Parameter(typeof(ItemType), "d");
					predicateParam = parameterExpression;
				}
				BuildPredicate(filter, selectedNames, predicateParam, out filterExpr, out filterFunc, out ok);
				if (!ok) return null;
				if (FilterExpression != null)
				{
					if (filterExpr != null)
					{
						Expression combinedBody = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(combinedBody, predicateParam);
						combinedFunc = d => filterFunc(d) && FilterDelegate(d);
					}
					else
					{
						filterExpr = FilterExpression;
						filterFunc = FilterDelegate;
					}
				}
				if (filterExpr != null)
				{
					if (ret is IQueryable<ItemType>) ret = (ret as IQueryable<ItemType>).Where(filterExpr);
					else ret = ret.Where(combinedFunc != null ? combinedFunc : filterFunc);
				}
				#endregion
				return ret;
			}
		}
	}
}
