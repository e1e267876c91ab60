/*
 * Builds the file-list queries that order entries by file name, full path or last write time. Each
 * Enumerate runs the same pipeline: base ordering, an optional reorder by the context's sort node,
 * appends from the selected nodes' handlers, and then a filter. When the source is an IQueryable,
 * every step stays an IQueryable, so ordering and filtering are composed as expression trees;
 * otherwise they run as in-memory LINQ over compiled delegates. Any step that reports failure ends
 * the call with null and succeeded set to false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

using GarreLix.FileSystem.Data.FileSystemVShellDB;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListFilter: DependencyObject, IPagedDocument
	{
		public partial class NameFilterQuery<ItemType>: FileQueryBase<ItemType> where ItemType: IFileEntry
		{
			/// <summary>
			/// Gets its result as a deferred sequence ordered by FileName. Nothing is enumerated
			/// here, so a caller sees the data only when it iterates the returned value.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				succeeded= true;

				IEnumerable<ItemType> d= Source;

				// QueryContext.IsAscending picks the direction. The same flag is later handed to
				// each node's Append, so appended results follow the base order's direction.
				if (QueryContext.IsAscending)
					if (d is IQueryable<ItemType>)
						d= ((IQueryable<ItemType>) d).OrderBy( (ItemType s) => (s as FileEntry2).FileName );
					else
						d= d.OrderBy( (ItemType s) => (s as FileEntry2).FileName );
				else
					if (d is IQueryable<ItemType>)
						d= ((IQueryable<ItemType>) d).OrderByDescending( (ItemType s) => (s as FileEntry2).FileName );
					else
						d= d.OrderByDescending( (ItemType s) => (s as FileEntry2).FileName );

				// Sort
				if (QueryContext.SortNode!= null)
				{
					// The handler gets d by reference and may replace it with its own ordering; a
					// failed sort aborts the whole query.
					QueryContext.SortNode.Handler.Sort(ref d, out succeeded);
					if (! succeeded)
						return null;
				}

				// Append
				if (SelectedNames!= null  &&  SelectedNames.Length> 0)
					foreach (FileNode node in QueryContext.Nodes.Where( (FileNode n) => SelectedNames.Contains(n.Name) ))
						if (node.IsDisabled || (node.Parent!= null  &&  node.Parent.IsDisabled))
							continue;
						else
						{
							// A selected node whose name already appears in AppliedNodes is
							// skipped, so its handler is not appended a second time. A disabled
							// node, or one whose direct parent is disabled, was skipped just
							// above.
							bool skip= false;
							foreach (FileNode applied in QueryContext.AppliedNodes)
								if (applied.Name== node.Name)
								{
									skip= true;
									break;
								}
							if (skip)
								continue;
							AppendResult processResult;
							// Append also gets d by reference, so each enabled node builds on the
							// sequence left by the node before it, in the order QueryContext.Nodes
							// yields them.
							node.Handler.Append<ItemType>(ref d, QueryContext.IsAscending, out processResult, out succeeded);

							if (! succeeded)
								return null;
						}

				// Filter
				Expression<Func<ItemType, bool>> projection= null;
				Func<ItemType, bool> predicate= null;
				Func<ItemType, bool> acceptPredicate= null;
				ParameterExpression param;

				// Combining two lambda bodies with AndAlso only works if both refer to the same
				// ParameterExpression. So when a FilterExpression exists, its own parameter is
				// reused; otherwise one parameter named d is created once and cached in the
				// parameter field.
				if (FilterExpression!= null)
					param= FilterExpression.Parameters[0];
				else
					param= parameter ?? (parameter= Expression.Parameter(typeof (ItemType), "d"));
				// BuildPredicate yields an expression form (projection) for IQueryable sources and
				// a delegate form (predicate) for in-memory ones; either may come back null when
				// there is nothing to filter.
				BuildPredicate(entry, SelectedNames, param, out projection, out predicate, out succeeded);
				if (! succeeded)
					return null;
				if (FilterExpression!= null)
				{
					if (projection!= null)
					{
						// With both a built projection and a FilterExpression, an item must pass
						// both. For example, projection x => A and filter x => B become x => A &&
						// B, and acceptPredicate mirrors this for the in-memory path.
						projection= Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(projection.Body, FilterExpression.Body), param);
						acceptPredicate= (ItemType item) => predicate(item) && FilterPredicate(item);
					}
					else
					{
						// Only the external filter exists, so it is used as is in both its
						// expression and delegate forms.
						projection= FilterExpression;
						predicate= FilterPredicate;
					}
				}
				// A null projection means no filter of either kind, and d is returned with only
				// ordering and appends applied.
				if (projection!= null)
					if (d is IQueryable<ItemType>)
						d= ((IQueryable<ItemType>) d).Where(projection);
					else
						d= d.Where(acceptPredicate ?? predicate);

				return d;
			}
		}

		public class PathSortedQuery<ItemType>: FileQueryBase<ItemType> where ItemType: IFileEntry
		{
			/// <summary>
			/// Names of the nodes whose handlers are appended during Enumerate; they are also
			/// passed to BuildPredicate.
			/// </summary>
			protected string[] SelectedNames= null;

			public PathSortedQuery(string[] names): base()
			{
				SelectedNames= names;
			}

			/// <summary>
			/// The copy shares the same names array reference and carries over ParameterExpr, so
			/// later changes to the array are seen by both instances.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new PathSortedQuery<ItemType>(SelectedNames)
					   {
						   ParameterExpr= ParameterExpr
					   };
			}

			/// <summary>
			/// Same pipeline as the name query, but the base order is by FilePath; the filter and
			/// append steps behave identically.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				succeeded= true;

				IEnumerable<ItemType> d= Source;

				if (QueryContext.IsAscending)
					if (d is IQueryable<ItemType>)
						d= ((IQueryable<ItemType>) d).OrderBy( (ItemType s) => (s as FileEntry2).FilePath );
					else
						d= d.OrderBy( (ItemType s) => (s as FileEntry2).FilePath );
				else
					if (d is IQueryable<ItemType>)
						d= ((IQueryable<ItemType>) d).OrderByDescending( (ItemType s) => (s as FileEntry2).FilePath );
					else
						d= d.OrderByDescending( (ItemType s) => (s as FileEntry2).FilePath );

				// Sort
				if (QueryContext.SortNode!= null)
				{
					QueryContext.SortNode.Handler.Sort(ref d, out succeeded);
					if (!succeeded)
						return null;
				}
				
				// Append
				if (SelectedNames!= null && SelectedNames.Length > 0)
					foreach (FileNode node in QueryContext.Nodes.Where( (FileNode n) => SelectedNames.Contains(n.Name) ))
						if (node.IsDisabled || (node.Parent!= null && node.Parent.IsDisabled))
							continue;
						else
						{
							bool skip= false;
							foreach (FileNode applied in QueryContext.AppliedNodes)
								if (applied.Name== node.Name)
								{
									skip= true;
									break;
								}
							if (skip)
								continue;
							AppendResult processResult;
							node.Handler.Append<ItemType>(ref d, QueryContext.IsAscending, out processResult, out succeeded);

							if (!succeeded)
								return null;
						}

				// Filter
				Expression<Func<ItemType, bool>> projection= null;
				Func<ItemType, bool> predicate= null;
				Func<ItemType, bool> acceptPredicate= null;
				ParameterExpression param;

				// The external filter's parameter takes priority, so the combined lambda built
				// below stays valid against its body.
				if (FilterExpression!= null)
					param= FilterExpression.Parameters[0];
				else
					param= parameter ?? (parameter= Expression.Parameter(typeof (ItemType), "d"));
				BuildPredicate(entry, SelectedNames, param, out projection, out predicate, out succeeded);
				if (! succeeded)
					return null;
				if (FilterExpression!= null)
				{
					if (projection!= null)
					{
						projection= Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(projection.Body, FilterExpression.Body), param);
						acceptPredicate= (ItemType item) => predicate(item) && FilterPredicate(item);
					}
					else
					{
						projection= FilterExpression;
						predicate= FilterPredicate;
					}
				}
				// For an IQueryable source the filter stays an expression tree; for an in-memory
				// one the combined delegate is preferred over the plain predicate when it exists.
				if (projection!= null)
					if (d is IQueryable<ItemType>)
						d= ((IQueryable<ItemType>) d).Where(projection);
					else
						d= d.Where(acceptPredicate ?? predicate);

				return d;
			}
		}

		public class DateSortedQuery<ItemType>: FileQueryBase<ItemType> where ItemType: IFileEntry
		{
			/// <summary>
			/// Selected node names; the append step and BuildPredicate use them in the same way as
			/// in the path query.
			/// </summary>
			protected string[] SelectedNames= null;

			public DateSortedQuery(string[] names): base()
			{
				SelectedNames= names;
			}

			public override IQueryCopy Clone()
			{
				return new DateSortedQuery<ItemType>(SelectedNames)
					   {
						   ParameterExpr= ParameterExpr
					   };
			}

			/// <summary>
			/// Same pipeline, with the base order by LastWriteTime, so ascending puts the oldest
			/// writes first.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				succeeded= true;

				IEnumerable<ItemType> d= Source;

				if (QueryContext.IsAscending)
					if (d is IQueryable<ItemType>)
						d= ((IQueryable<ItemType>) d).OrderBy( (ItemType s) => (s as FileEntry2).LastWriteTime );
					else
						d= d.OrderBy( (ItemType s) => (s as FileEntry2).LastWriteTime );
				else
					if (d is IQueryable<ItemType>)
						d= ((IQueryable<ItemType>) d).OrderByDescending( (ItemType s) => (s as FileEntry2).LastWriteTime );
					else
						d= d.OrderByDescending( (ItemType s) => (s as FileEntry2).LastWriteTime );

				// Sort
				if (QueryContext.SortNode!= null)
				{
					// A sort node, when set, gets the chance to replace the date ordering before
					// any appends run.
					QueryContext.SortNode.Handler.Sort(ref d, out succeeded);
					if (! succeeded)
						return null;
				}

				// Append
				if (SelectedNames!= null  &&  SelectedNames.Length> 0)
					foreach (FileNode node in QueryContext.Nodes.Where( (FileNode n) => SelectedNames.Contains(n.Name) ))
						if (node.IsDisabled || (node.Parent!= null  &&  node.Parent.IsDisabled))
							continue;
						else
						{
							bool skip= false;
							foreach (FileNode applied in QueryContext.AppliedNodes)
								if (applied.Name== node.Name)
								{
									skip= true;
									break;
								}
							if (skip)
								continue;
							AppendResult processResult;
							node.Handler.Append<ItemType>(ref d, QueryContext.IsAscending, out processResult, out succeeded);

							if (! succeeded)
								return null;
						}

				// Filter
				Expression<Func<ItemType, bool>> projection= null;
				Func<ItemType, bool> predicate= null;
				Func<ItemType, bool> acceptPredicate= null;
				ParameterExpression param;

				if (FilterExpression!= null)
					param= FilterExpression.Parameters[0];
				else
					param= parameter ?? (parameter= Expression.Parameter(typeof (ItemType), "d"));
				// On failure the method returns null without applying the filter, and succeeded
				// stays false for the caller.
				BuildPredicate(entry, SelectedNames, param, out projection, out predicate, out succeeded);
				if (! succeeded)
					return null;
				if (FilterExpression!= null)
				{
					if (projection!= null)
					{
						projection= Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(projection.Body, FilterExpression.Body), param);
						acceptPredicate= (ItemType item) => predicate(item) && FilterPredicate(item);
					}
					else
					{
						projection= FilterExpression;
						predicate= FilterPredicate;
					}
				}
				if (projection!= null)
					if (d is IQueryable<ItemType>)
						d= ((IQueryable<ItemType>) d).Where(projection);
					else
						d= d.Where(acceptPredicate ?? predicate);

				return d;
			}
		}

		public partial class DefaultQuery<ItemType>: FileQueryBase<ItemType> where ItemType: IFileEntry
		{
			/// <summary>
			/// Names given at construction; Clone passes them on unchanged.
			/// </summary>
			protected string[] RequestedNames= null;

			public DefaultQuery(string[] names): base()
			{
				RequestedNames= names;
			}

			/// <summary>
			/// The clone shares the RequestedNames array and copies ParameterExpr, matching the
			/// other query types' Clone.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new DefaultQuery<ItemType>(RequestedNames)
					   {
						   ParameterExpr= ParameterExpr
					   };
			}
		}
	}
}
