/*
 * Nested query classes of FileListView17 turn a source sequence of file entries into an ordered,
 * filtered sequence. The three sort-keyed queries run the same pipeline in Enumerate. First they
 * order Source by one attribute (file size, last write time or creation time) in the QueryContext
 * direction. Next come the primary node's sort chain, extra sorters for named sort nodes, and a
 * predicate from BuildPredicate combined with FilterExpression. Each step picks the Queryable or
 * the Enumerable operator to match the sequence it receives, and any reported failure ends the
 * call with null.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows;
	using System.Windows.Controls;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using System.Windows.Controls.Primitives;
	using System.ComponentModel.Design;

	public partial class FileListView17 : DependencyObject, IPagedDocument
	{
		public partial class NameFilteredSizeQuery<ItemType>: FileListView17.QueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// The result is a deferred query, so no entry is read until the caller enumerates it;
			/// on failure succeeded is false and null is returned.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> result;
				succeeded=true;
				// Testing Source for IQueryable keeps a queryable source as an expression tree its
				// provider can translate, rather than running the sort in memory. The key lambda
				// casts each item to FileEntry9 to reach FileSize.
				if (QueryContext.SortAscending)
					if(this.Source as System.Linq.IQueryable<ItemType> != null)
						result= System.Linq.Queryable.AsQueryable(this.Source).OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).FileSize);
					else
						result=System.Linq.Enumerable.OrderBy(this.Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).FileSize);
				else
					if(this.Source as System.Linq.IQueryable<ItemType> != null)
						result= System.Linq.Queryable.AsQueryable(this.Source).OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).FileSize);
					else
						result=System.Linq.Enumerable.OrderByDescending(this.Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).FileSize)
				;
				// The primary node's chain is applied right after the base ordering; ApplyChain
				// takes result by ref and may replace the sequence.
				if(QueryContext.PrimaryNode!=null)
				{
					QueryContext.PrimaryNode.Sorter.ApplyChain(ref result, out succeeded);
					if(!succeeded)
						return null;
				}
				// A null or empty FileNames skips the extra sort keys entirely.
				if(FileNames!=null&&FileNames.Length>0)
				{
					// Order follows SortNodes, not FileNames; only nodes whose Name appears in
					// FileNames are kept.
					IEnumerable<FileNode> sortNodes=QueryContext.SortNodes.Where(d => FileNames.Contains(d.Name));
					FileNode[] groupNodes=QueryContext.GroupNodes;
					foreach (FileNode node in sortNodes)
					{
						// A node is skipped if it or its direct parent is disabled; only one
						// parent level is checked.
						if(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
							continue;
						// Nodes that share a name with a group node get no extra sorter; with sort
						// nodes A and B and group node B, only A is appended.
						bool found=false;
						foreach(FileNode groupNode in groupNodes)
						{
							if(groupNode.Name==node.Name)
							{
								found=true;
								break;
							}
						}
						if(!found)
						{
							// Append takes result by ref and the same direction flag; appendResult
							// is not read afterward.
							node.Sorter.Append(ref result, QueryContext.SortAscending, out AppendResult appendResult, out succeeded);
							if(!succeeded)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, Boolean> predicate = null;
				// When FilterExpression is set, its own parameter is reused so both bodies in the
				// AndAlso below refer to one ParameterExpression. Otherwise a parameter named d is
				// created once and cached in the parameter field.
				ParameterExpression parameterExpr = FilterExpression == null ? (parameter == null? parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : parameter) : FilterExpression.Parameters[0];
				// BuildPredicate yields an expression for the queryable branch and a delegate for
				// the in-memory branch; either may come back null.
				BuildPredicate(entry, FileNames, parameterExpr, out expression, out predicate, out succeeded);
				if(!succeeded)
					return null;
				if (FilterExpression != null)
				{
					if (expression != null)
					{
						// Joining the bodies under one parameter keeps a single lambda. The
						// delegate is combined separately so both branches filter alike.
						expression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body), parameterExpr);
						// The current delegate is copied to a local first; a lambda that referred
						// to predicate itself would call its own new value and recurse.
						Func<ItemType, Boolean> basePredicate = predicate;
						predicate = d => basePredicate(d) && FilterPredicate(d);
					}
					else
					{
						// With no built predicate, the filter alone is used.
						expression = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				// If no expression was produced at all, result is returned sorted but unfiltered.
				if (expression != null)
				{
					// Result is tested here rather than Source because the sort steps could have
					// changed its kind.
					if(result as System.Linq.IQueryable<ItemType> != null)
						result = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(result), expression);
					else
						result = System.Linq.Enumerable.Where(result, predicate);
				}
				return result;
			}
		}
		/// <summary>
		/// Runs the same pipeline keyed on LastWriteTime, with the names given to the constructor
		/// in place of FileNames.
		/// </summary>
		public class ModifiedDateQuery<ItemType>: FileListView17.QueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Null or empty means no extra sort nodes; the same array is also passed to
			/// BuildPredicate.
			/// </summary>
			protected String[] NameFilter = null;
			public ModifiedDateQuery(String[] names)
			{
				this.NameFilter=names;
			}
			/// <summary>
			/// Only the name array reference and ParameterExpr carry over; both copies share one
			/// array, so changing its elements affects both.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView17.ModifiedDateQuery<ItemType>(this.NameFilter){ParameterExpr=this.ParameterExpr};
			}
			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> result;
				succeeded=true;
				// Ascending or descending LastWriteTime is the first sort key, and later sorters
				// are layered on top.
				if (QueryContext.SortAscending)
					if(this.Source as System.Linq.IQueryable<ItemType> != null)
						result= System.Linq.Queryable.AsQueryable(this.Source).OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).LastWriteTime);
					else
						result=System.Linq.Enumerable.OrderBy(this.Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).LastWriteTime);
				else
					if(this.Source as System.Linq.IQueryable<ItemType> != null)
						result= System.Linq.Queryable.AsQueryable(this.Source).OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).LastWriteTime);
					else
						result=System.Linq.Enumerable.OrderByDescending(this.Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).LastWriteTime)
				;
				if(QueryContext.PrimaryNode!=null)
				{
					QueryContext.PrimaryNode.Sorter.ApplyChain(ref result, out succeeded);
					if(!succeeded)
						return null;
				}
				// Sort nodes are appended only when names were given.
				if(NameFilter!=null&&NameFilter.Length>0)
				{
					IEnumerable<FileNode> sortNodes=QueryContext.SortNodes.Where(d => NameFilter.Contains(d.Name));
					FileNode[] groupNodes=QueryContext.GroupNodes;
					foreach (FileNode node in sortNodes)
					{
						if(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
							continue;
						bool found=false;
						foreach(FileNode groupNode in groupNodes)
						{
							if(groupNode.Name==node.Name)
							{
								found=true;
								break;
							}
						}
						if(!found)
						{
							node.Sorter.Append(ref result, QueryContext.SortAscending, out AppendResult appendResult, out succeeded);
							if(!succeeded)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, Boolean> predicate = null;
				// The same parameter choice as in the other queries keeps the filter body and the
				// built expression on one parameter.
				ParameterExpression parameterExpr = FilterExpression == null ? (parameter == null? parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : parameter) : FilterExpression.Parameters[0];
				BuildPredicate(entry, NameFilter, parameterExpr, out expression, out predicate, out succeeded);
				if(!succeeded)
					return null;
				if (FilterExpression != null)
				{
					if (expression != null)
					{
						expression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body), parameterExpr);
						Func<ItemType, Boolean> basePredicate = predicate;
						predicate = d => basePredicate(d) && FilterPredicate(d);
					}
					else
					{
						expression = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				// With no expression, the date-sorted result is returned unfiltered.
				if (expression != null)
				{
					if(result as System.Linq.IQueryable<ItemType> != null)
						result = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(result), expression);
					else
						result = System.Linq.Enumerable.Where(result, predicate);
				}
				return result;
			}
		}
		/// <summary>
		/// Runs the same pipeline keyed on CreationTime; its fields and cloning match the
		/// modified-date query.
		/// </summary>
		public class CreatedDateQuery<ItemType>: FileListView17.QueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			protected String[] NameFilter = null;
			public CreatedDateQuery(String[] names)
			{
				this.NameFilter=names;
			}
			/// <summary>
			/// The clone shares the NameFilter array and copies ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView17.CreatedDateQuery<ItemType>(this.NameFilter){ParameterExpr=this.ParameterExpr};
			}
			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> result;
				succeeded=true;
				// CreationTime gives the first sort key, in the QueryContext direction.
				if (QueryContext.SortAscending)
					if(this.Source as System.Linq.IQueryable<ItemType> != null)
						result= System.Linq.Queryable.AsQueryable(this.Source).OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).CreationTime);
					else
						result=System.Linq.Enumerable.OrderBy(this.Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).CreationTime);
				else
					if(this.Source as System.Linq.IQueryable<ItemType> != null)
						result= System.Linq.Queryable.AsQueryable(this.Source).OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).CreationTime);
					else
						result=System.Linq.Enumerable.OrderByDescending(this.Source, d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).CreationTime)
				;
				if(QueryContext.PrimaryNode!=null)
				{
					QueryContext.PrimaryNode.Sorter.ApplyChain(ref result, out succeeded);
					if(!succeeded)
						return null;
				}
				// Extra sorters come only from named sort nodes that are not also group nodes.
				if(NameFilter!=null&&NameFilter.Length>0)
				{
					IEnumerable<FileNode> sortNodes=QueryContext.SortNodes.Where(d => NameFilter.Contains(d.Name));
					FileNode[] groupNodes=QueryContext.GroupNodes;
					foreach (FileNode node in sortNodes)
					{
						if(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
							continue;
						bool found=false;
						foreach(FileNode groupNode in groupNodes)
						{
							if(groupNode.Name==node.Name)
							{
								found=true;
								break;
							}
						}
						if(!found)
						{
							node.Sorter.Append(ref result, QueryContext.SortAscending, out AppendResult appendResult, out succeeded);
							if(!succeeded)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, Boolean> predicate = null;
				// Reusing FilterExpression's parameter lets its body be joined with the built one.
				ParameterExpression parameterExpr = FilterExpression == null ? (parameter == null? parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : parameter) : FilterExpression.Parameters[0];
				BuildPredicate(entry, NameFilter, parameterExpr, out expression, out predicate, out succeeded);
				if(!succeeded)
					return null;
				if (FilterExpression != null)
				{
					if (expression != null)
					{
						expression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body), parameterExpr);
						Func<ItemType, Boolean> basePredicate = predicate;
						predicate = d => basePredicate(d) && FilterPredicate(d);
					}
					else
					{
						expression = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				// The predicate is applied only when BuildPredicate or FilterExpression produced
				// one.
				if (expression != null)
				{
					if(result as System.Linq.IQueryable<ItemType> != null)
						result = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(result), expression);
					else
						result = System.Linq.Enumerable.Where(result, predicate);
				}
				return result;
			}
		}
		public partial class ItemListQuery<ItemType>: FileListView17.QueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// The label is a fixed string and does not depend on Criteria.
			/// </summary>
			public override String FilterLabel{get{return "__1505500569";}}
			/// <summary>
			/// Criteria holds the node array given to the constructor, stored as is.
			/// </summary>
			protected FileNode[] Criteria = null;
			public ItemListQuery(FileNode[] nodes)
			{
				this.Criteria=nodes;
			}
			/// <summary>
			/// The clone receives the same Criteria array reference, not a copy, along with
			/// ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView17.ItemListQuery<ItemType>(this.Criteria){ParameterExpr=this.ParameterExpr};
			}
		}
	}
}
#pragma warning restore 1591
