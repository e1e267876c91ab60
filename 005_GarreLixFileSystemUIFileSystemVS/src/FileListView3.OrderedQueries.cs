/*
 * Builds the sorted and filtered sequences of file entries behind a paged file list. Each query
 * class sorts Source by one field of the entry (modified date, a nullable flag or a flag),
 * ascending or descending per QueryContext. It then lets the primary node's sorter rework the
 * sequence, appends the sorters of matching enabled nodes and applies the combined filter last.
 * IQueryable sources keep expression trees throughout, while other sources use delegates. A failed
 * step makes QueryFiles return null with success false.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{ 
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Windows;
	using System.Windows.Controls;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using GarreLix.FileSystem.Data;
	using GarreLix.FileSystem.UI;
	
	public partial class FileListView3 : DependencyObject, IPagedDocument
	{
		public partial class DateOrderedQuery<ItemType> : FileListView3.QueryBase<ItemType>
			where ItemType:IFileEntry
		{
			/// <summary>
			/// The steps run in a fixed order: base ordering, primary sorter, appended sorters,
			/// then filter. The filter comes last so it wraps the fully sorted sequence rather than
			/// being reordered away.
			/// </summary>
			public override IEnumerable<ItemType> QueryFiles(IFileEntry entry, out bool success)
			{
				// Starts true so that a run with no sorters and no filter failure reports success;
				// each later call overwrites it, and every null return leaves it false.
				success=true;
				
				IEnumerable<ItemType> x;
				if (QueryContext.IsAscending)
				{
				 	// Testing for IQueryable picks Queryable.OrderBy, so the key lambda stays an
				 	// expression tree a query provider can translate; the else branch sorts in
				 	// memory through Enumerable.OrderBy.
				 	if (Source is IQueryable<ItemType>) x = ((IQueryable<ItemType>)Source).OrderBy(d =>  ((IFileEntry)(d as FileEntry13)).ModifiedDate);
				 	else x = Source.OrderBy(d =>  ((IFileEntry)(d as FileEntry13)).ModifiedDate 		);
				} 
				else
				{
				 	if (Source is IQueryable<ItemType>) x = ((IQueryable<ItemType>)Source).OrderByDescending(d =>  ((IFileEntry)(d as FileEntry13)).ModifiedDate);
				 	else x = Source.OrderByDescending(d =>  ((IFileEntry)(d as FileEntry13)).ModifiedDate 		);
				}
				// Sorter.Apply receives x by ref, so it may replace the ordered sequence entirely;
				// on failure the partly built query is dropped.
				if (QueryContext.PrimaryNode != null)
				{
					QueryContext.PrimaryNode.Sorter.Apply<ItemType>(ref x, out success);
					if (!success)
					{
						return null;
					}
				}

				// A null or empty FileNames array skips appending, leaving only the base and
				// primary ordering.
				if (FileNames != null && FileNames.Length>0)
				{
					FileNode[] appliedNodes = QueryContext.AppliedNodes;
					// Every node whose Name appears in FileNames is visited, so two nodes sharing
					// a listed name are both considered.
					foreach (FileNode d in (from d in QueryContext.Nodes where FileNames.Contains(d.Name) select d))
					{
						// Only the node and its direct parent are checked; a disabled grandparent
						// does not stop the append.
						if (d.IsDisabled || d.Parent!=null && d.Parent.IsDisabled) continue;
						// The match is by name alone, so a different node with a name already in
						// AppliedNodes is also skipped.
						if (appliedNodes.Any(t => t.Name == d.Name)) continue;
						AppendResult appendResult;
						// The sort direction is passed along so appended keys follow the same
						// ascending or descending choice; appendResult is not read afterwards.
						d.Sorter.Append(ref x, QueryContext.IsAscending, out appendResult, out success);
						if (!success)
						{
							return null;
						}
					}
				}
									
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> fileFilter = null;
				Func<ItemType, bool> combinedFilter = null;
				// Reusing FilterExpression's own parameter lets its body be joined with the built
				// filter's body under one lambda; with no FilterExpression, a parameter is created
				// once and cached for later calls.
				ParameterExpression param = (FilterExpression == null) ? (cachedParameter ?? (cachedParameter = Expression.Parameter(typeof(ItemType), "d"))) : (FilterExpression.Parameters[0]);
				// BuildFilter yields both an expression form and a delegate form of the file
				// filter, built on the same param.
				BuildFilter(entry, FileNames, param, out filterExpr, out fileFilter, out success);
				if (!success) return null;
				if (FilterExpression != null)
				{
					if (filterExpr!=null)
					{
						// AndAlso keeps short-circuiting: for an entry that fails the file filter,
						// the FilterExpression body is never evaluated.
						var body = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, param);
						// This is the in-memory twin of the combined expression, used when x is
						// not IQueryable.
						combinedFilter = new Func<ItemType, bool>((d => fileFilter(d) && FilterFunc(d)));
					}
					else
					{
						// With no file filter, the caller's filter is used on its own in both
						// forms.
						filterExpr = FilterExpression;
						fileFilter = FilterFunc;
					}
				}
				if (filterExpr!=null)
				{
					// The runtime type of x decides, not Source, because the sorter steps above
					// may have replaced x.
					if (x is IQueryable<ItemType>)
						x = ((IQueryable<ItemType>)x).Where(filterExpr );
					else
						x = x.Where(combinedFilter != null?combinedFilter:fileFilter);
				}
				// With no filter at all, the sorted sequence is returned as is.
				return x;
			}
		}

		/// <summary>
		/// Follows the same pipeline as DateOrderedQuery but keys on NullableFlag; in-memory
		/// ascending order with the default comparer places null before false before true.
		/// </summary>
		public class NullableBoolOrderedQuery<ItemType> : FileListView3.QueryBase<ItemType>
			where ItemType:IFileEntry
		{
			/// <summary>
			/// Names of nodes whose sorters may be appended after the base ordering; the array is
			/// kept by reference, not copied.
			/// </summary>
			protected string[] FileNames = null;
			public NullableBoolOrderedQuery(string[] names)
			{
				FileNames=names;
			}
			/// <summary>
			/// The clone shares the same FileNames array and copies ParameterExpr; nothing else is
			/// set here.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView3.NullableBoolOrderedQuery<ItemType>(FileNames){ParameterExpr = ParameterExpr};
			}
			
			public override IEnumerable<ItemType> QueryFiles(IFileEntry entry, out bool success)
			{
				success=true;
				
				IEnumerable<ItemType> x;
				if (QueryContext.IsAscending)
				{
				 	// With an IQueryable source, how null flags order depends on the provider that
				 	// translates the tree.
				 	if (Source is IQueryable<ItemType>) x = ((IQueryable<ItemType>)Source).OrderBy(d =>  ((IFileEntry)(d as FileEntry13)).NullableFlag);
				 	else x = Source.OrderBy(d =>  ((IFileEntry)(d as FileEntry13)).NullableFlag 		);
				} 
				else
				{
				 	if (Source is IQueryable<ItemType>) x = ((IQueryable<ItemType>)Source).OrderByDescending(d =>  ((IFileEntry)(d as FileEntry13)).NullableFlag);
				 	else x = Source.OrderByDescending(d =>  ((IFileEntry)(d as FileEntry13)).NullableFlag 		);
				}
				if (QueryContext.PrimaryNode != null)
				{
					QueryContext.PrimaryNode.Sorter.Apply<ItemType>(ref x, out success);
					if (!success)
					{
						return null;
					}
				}

				if (FileNames != null && FileNames.Length>0)
				{
					FileNode[] appliedNodes = QueryContext.AppliedNodes;
					foreach (FileNode d in (from d in QueryContext.Nodes where FileNames.Contains(d.Name) select d))
					{
						if (d.IsDisabled || d.Parent!=null && d.Parent.IsDisabled) continue;
						if (appliedNodes.Any(t => t.Name == d.Name)) continue;
						AppendResult appendResult;
						d.Sorter.Append(ref x, QueryContext.IsAscending, out appendResult, out success);
						if (!success)
						{
							return null;
						}
					}
				}
									
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> fileFilter = null;
				Func<ItemType, bool> combinedFilter = null;
				ParameterExpression param = (FilterExpression == null) ? (cachedParameter ?? (cachedParameter = Expression.Parameter(typeof(ItemType), "d"))) : (FilterExpression.Parameters[0]);
				BuildFilter(entry, FileNames, param, out filterExpr, out fileFilter, out success);
				if (!success) return null;
				if (FilterExpression != null)
				{
					if (filterExpr!=null)
					{
						var body = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, param);
						combinedFilter = new Func<ItemType, bool>((d => fileFilter(d) && FilterFunc(d)));
					}
					else
					{
						filterExpr = FilterExpression;
						fileFilter = FilterFunc;
					}
				}
				if (filterExpr!=null)
				{
					if (x is IQueryable<ItemType>)
						x = ((IQueryable<ItemType>)x).Where(filterExpr );
					else
						x = x.Where(combinedFilter != null?combinedFilter:fileFilter);
				}
				return x;
			}
		}

		/// <summary>
		/// Follows the same pipeline keyed on Flag, so ascending order puts false entries before
		/// true ones.
		/// </summary>
		public class BoolOrderedQuery<ItemType> : FileListView3.QueryBase<ItemType>
			where ItemType:IFileEntry
		{
			protected string[] FileNames = null;
			public BoolOrderedQuery(string[] names)
			{
				FileNames=names;
			}
			public override IQueryCopy Clone()
			{
				// Like the other clones, the new query shares the caller's names array rather than
				// a copy.
				return new FileListView3.BoolOrderedQuery<ItemType>(FileNames){ParameterExpr = ParameterExpr};
			}
			
			public override IEnumerable<ItemType> QueryFiles(IFileEntry entry, out bool success)
			{
				success=true;
				
				IEnumerable<ItemType> x;
				if (QueryContext.IsAscending)
				{
				 	if (Source is IQueryable<ItemType>) x = ((IQueryable<ItemType>)Source).OrderBy(d =>  ((IFileEntry)(d as FileEntry13)).Flag);
				 	else x = Source.OrderBy(d =>  ((IFileEntry)(d as FileEntry13)).Flag 		);
				} 
				else
				{
				 	if (Source is IQueryable<ItemType>) x = ((IQueryable<ItemType>)Source).OrderByDescending(d =>  ((IFileEntry)(d as FileEntry13)).Flag);
				 	else x = Source.OrderByDescending(d =>  ((IFileEntry)(d as FileEntry13)).Flag 		);
				}
				if (QueryContext.PrimaryNode != null)
				{
					QueryContext.PrimaryNode.Sorter.Apply<ItemType>(ref x, out success);
					if (!success)
					{
						return null;
					}
				}

				if (FileNames != null && FileNames.Length>0)
				{
					FileNode[] appliedNodes = QueryContext.AppliedNodes;
					foreach (FileNode d in (from d in QueryContext.Nodes where FileNames.Contains(d.Name) select d))
					{
						if (d.IsDisabled || d.Parent!=null && d.Parent.IsDisabled) continue;
						if (appliedNodes.Any(t => t.Name == d.Name)) continue;
						AppendResult appendResult;
						d.Sorter.Append(ref x, QueryContext.IsAscending, out appendResult, out success);
						if (!success)
						{
							return null;
						}
					}
				}
									
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> fileFilter = null;
				Func<ItemType, bool> combinedFilter = null;
				ParameterExpression param = (FilterExpression == null) ? (cachedParameter ?? (cachedParameter = Expression.Parameter(typeof(ItemType), "d"))) : (FilterExpression.Parameters[0]);
				BuildFilter(entry, FileNames, param, out filterExpr, out fileFilter, out success);
				if (!success) return null;
				if (FilterExpression != null)
				{
					if (filterExpr!=null)
					{
						var body = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, param);
						combinedFilter = new Func<ItemType, bool>((d => fileFilter(d) && FilterFunc(d)));
					}
					else
					{
						filterExpr = FilterExpression;
						fileFilter = FilterFunc;
					}
				}
				if (filterExpr!=null)
				{
					if (x is IQueryable<ItemType>)
						x = ((IQueryable<ItemType>)x).Where(filterExpr );
					else
						x = x.Where(combinedFilter != null?combinedFilter:fileFilter);
				}
				return x;
			}
		}

		public partial class CopyableQuery2<ItemType> : FileListView3.QueryBase<ItemType>
			where ItemType:IFileEntry
		{
			/// <summary>
			/// FileNames here feeds the same append and filter steps used by the ordered queries
			/// when they are built from this class.
			/// </summary>
			protected string[] FileNames = null;
			public CopyableQuery2(string[] names)
			{
				FileNames=names;
			}
			/// <summary>
			/// The clone receives the same names array reference and the current ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView3.CopyableQuery2<ItemType>(FileNames){ParameterExpr = ParameterExpr};
			}
		}
	}
}
