/*
 * Query classes nested in FileListView that order a list of file entries by flag, date or size,
 * then narrow the ordered sequence with filters. Each Enumerate starts from Source, sorted in the
 * direction set by QueryContext.SortAscending. It then runs the current node's sorter chain and
 * appends the sorters of named nodes not yet applied. Last, it ANDs the predicate from
 * BuildPredicate with any FilterExpression. A queryable source stays an expression-tree query,
 * while an in-memory one is filtered with compiled delegates, and any failed step makes Enumerate
 * return null with succeeded false.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Threading;
	using System.Windows.Controls;
	using System.Linq;
	using System.Linq.Expressions;
	using Microsoft.Win32;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using Expression = System.Linq.Expressions.Expression;

	public partial class FileListView : DependencyObject, IPagedDocument
	{
		public partial class FlagSortedQuery2<ItemType> : FileListView.FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			#region Override of the Method that returns the resultset

			/// <summary>
			/// Sorts Source by FileFlag, chains node sorters and filters, and returns the sequence
			/// unexecuted, since LINQ defers evaluation until the caller enumerates it.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate( IFileEntry entry, out bool succeeded )
			{
				IEnumerable<ItemType> result;

				succeeded = true;

				// The sort direction follows the shared QueryContext, so the appended sorters
				// further down get the same flag and sort the same way.
				if( QueryContext.SortAscending )
				{
					// An IQueryable source gets Queryable.OrderBy with an expression tree, so a
					// provider can translate the ordering; any other source falls back to
					// in-memory Enumerable.OrderBy.
					if( Source is IQueryable<ItemType> )
						result = ( (IQueryable<ItemType>)Source ).AsQueryable().OrderBy( d => ( (IFileEntry)( d as AudioRecord ) ).FileFlag );
					else result = Source.OrderBy( d => ( (IFileEntry)( d as AudioRecord ) ).FileFlag );
				}
				else
				{
					if( Source is IQueryable<ItemType> )
						result = ( (IQueryable<ItemType>)Source ).AsQueryable().OrderByDescending( d => ( (IFileEntry)( d as AudioRecord ) ).FileFlag );
					else result = Source.OrderByDescending( d => ( (IFileEntry)( d as AudioRecord ) ).FileFlag );
				}

				// The current node's sorter chain runs before the name-filtered nodes are
				// appended; a failure stops the query at once.
				if( QueryContext.CurrentNode != null )
				{
					QueryContext.CurrentNode.Sorter.ApplyChain( ref result, out succeeded );
					if( succeeded == false )
						return null;
				}

				// Only nodes whose Name appears in nameFilter are considered; a null or empty
				// filter skips the whole step.
				if( nameFilter != default( String[] ) && nameFilter.Length > 0 )
				{
					FileNode[] allNodes = QueryContext.Nodes;
					IEnumerable<FileNode> selectedNodes = allNodes.Where( d => nameFilter.Contains( d.Name ) );
					FileNode[] appliedNodes = QueryContext.AppliedNodes;
					foreach( FileNode node in selectedNodes )
					{
						// A node is skipped when it, or its direct parent, is disabled;
						// grandparents are not checked.
						if( node.IsDisabled || ( node.Parent != default( FileNode ) && node.Parent.IsDisabled ) )
							continue;

						Boolean alreadyApplied = false;
						// Applied nodes are matched by Name, not by reference. With filter
						// {"A","B"} and "A" already applied, only "B" gets its sorter appended.
						foreach( FileNode appliedNode in appliedNodes )
						{
							if( appliedNode.Name == node.Name )
							{
								alreadyApplied = true;
								break;
							}
						}
						if( alreadyApplied == false )
						{
							AppendResult appendResult;
							// Append extends result in place through ref; appendResult is received
							// but not read afterwards.
							node.Sorter.Append( ref result, QueryContext.SortAscending, out appendResult, out succeeded );
							if( succeeded == false )
								return null;
						}
					}
				}

				Expression<Func<ItemType, Boolean>> predicateExpression = default( Expression<Func<ItemType, Boolean>> );
				Func<ItemType, Boolean> filter = default( Func<ItemType, Boolean> );
				Func<ItemType, Boolean> combinedFilter = default( Func<ItemType, Boolean> );
				// The parameter must be the very ParameterExpression used in FilterExpression's
				// body, so that both bodies can be ANDed under one lambda. Without a
				// FilterExpression, the parameter field is created once and reused.
				ParameterExpression parameterExpression = ( FilterExpression != default( Expression<Func<ItemType, Boolean>> ) ) ? FilterExpression.Parameters[0] : parameter ?? ( parameter = Expression.Parameter( typeof( ItemType ), "d" ) );

				// BuildPredicate produces both an expression tree and a matching delegate, so the
				// same filter can serve a queryable and an in-memory result.
				BuildPredicate( entry, nameFilter, parameterExpression, out predicateExpression, out filter, out succeeded );

				if( succeeded == false )
					return null;

				if( FilterExpression != default( Expression<Func<ItemType, Boolean>> ) )
				{
					if( predicateExpression != default( Expression<Func<ItemType, Boolean>> ) )
					{
						// Both bodies refer to parameterExpression, which is why the rebuilt
						// lambda stays valid. AndAlso short-circuits, so FilterExpression's body
						// is evaluated only when the built predicate holds.
						BinaryExpression combinedBody = Expression.AndAlso( predicateExpression.Body, FilterExpression.Body );
						predicateExpression = Expression.Lambda<Func<ItemType, Boolean>>( combinedBody, parameterExpression );
						// The delegate twin of the combined tree, used only when result is not
						// IQueryable.
						combinedFilter = ( d ) => filter( d ) && FilterPredicate( d );
					}
					else
					{
						// With no built predicate, the stored filter alone is applied, as both an
						// expression and a delegate.
						predicateExpression = FilterExpression;
						filter = FilterPredicate;
					}
				}

				if( predicateExpression != default( Expression<Func<ItemType, Boolean>> ) )
				{
					// The branch tests result rather than Source, because ApplyChain or Append may
					// have replaced the sequence. combinedFilter wins over filter when both exist.
					if( result is IQueryable<ItemType> )
						result = ( (IQueryable<ItemType>)result ).AsQueryable().Where( predicateExpression );
					else result = result.Where( combinedFilter ?? filter );
				}

				return result;
			}

			#endregion

		}

		/// <summary>
		/// Same pipeline as the flag query, but the sort key is FileDate and the node names come
		/// from the constructor.
		/// </summary>
		public class DateSortedQuery<ItemType> : FileListView.FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Node names passed to the constructor and used both to pick nodes and as input to
			/// BuildPredicate; may be null.
			/// </summary>
			protected string[] names = null;

			public DateSortedQuery( string[] filterNames ):
				base()
			{
				names = filterNames;
			}

			#region Overrides

			/// <summary>
			/// The copy gets the same names array reference, not a copy of it, and carries over
			/// ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView.DateSortedQuery<ItemType>( names ) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate( IFileEntry entry, out bool succeeded )
			{
				IEnumerable<ItemType> result;

				succeeded = true;

				// FileDate is read by treating each item as an AudioRecord and then as an
				// IFileEntry.
				if( QueryContext.SortAscending )
				{
					if( Source is IQueryable<ItemType> )
						result = ( (IQueryable<ItemType>)Source ).AsQueryable().OrderBy( d => ( (IFileEntry)( d as AudioRecord ) ).FileDate );
					else result = Source.OrderBy( d => ( (IFileEntry)( d as AudioRecord ) ).FileDate );
				}
				else
				{
					if( Source is IQueryable<ItemType> )
						result = ( (IQueryable<ItemType>)Source ).AsQueryable().OrderByDescending( d => ( (IFileEntry)( d as AudioRecord ) ).FileDate );
					else result = Source.OrderByDescending( d => ( (IFileEntry)( d as AudioRecord ) ).FileDate );
				}

				if( QueryContext.CurrentNode != null )
				{
					// The sorter chain is applied before any named node is appended; on failure
					// null is returned and succeeded stays false.
					QueryContext.CurrentNode.Sorter.ApplyChain( ref result, out succeeded );
					if( succeeded == false )
						return null;
				}

				// Same node-selection rule as the flag query: the node is enabled, its parent is
				// enabled and its name is not yet applied.
				if( names != default( String[] ) && names.Length > 0 )
				{
					FileNode[] allNodes = QueryContext.Nodes;
					IEnumerable<FileNode> selectedNodes = allNodes.Where( d => names.Contains( d.Name ) );
					FileNode[] appliedNodes = QueryContext.AppliedNodes;
					foreach( FileNode node in selectedNodes )
					{
						if( node.IsDisabled || ( node.Parent != default( FileNode ) && node.Parent.IsDisabled ) )
							continue;

						Boolean alreadyApplied = false;
						foreach( FileNode appliedNode in appliedNodes )
						{
							if( appliedNode.Name == node.Name )
							{
								alreadyApplied = true;
								break;
							}
						}
						if( alreadyApplied == false )
						{
							AppendResult appendResult;
							node.Sorter.Append( ref result, QueryContext.SortAscending, out appendResult, out succeeded );
							if( succeeded == false )
								return null;
						}
					}
				}

				Expression<Func<ItemType, Boolean>> predicateExpression = default( Expression<Func<ItemType, Boolean>> );
				Func<ItemType, Boolean> filter = default( Func<ItemType, Boolean> );
				Func<ItemType, Boolean> combinedFilter = default( Func<ItemType, Boolean> );
				// The parameter is reused from FilterExpression when one exists, so the two lambda
				// bodies can be merged below.
				ParameterExpression parameterExpression = ( FilterExpression != default( Expression<Func<ItemType, Boolean>> ) ) ? FilterExpression.Parameters[0] : parameter ?? ( parameter = Expression.Parameter( typeof( ItemType ), "d" ) );

				BuildPredicate( entry, names, parameterExpression, out predicateExpression, out filter, out succeeded );

				if( succeeded == false )
					return null;

				if( FilterExpression != default( Expression<Func<ItemType, Boolean>> ) )
				{
					if( predicateExpression != default( Expression<Func<ItemType, Boolean>> ) )
					{
						// Merges the built predicate with the stored filter under the shared
						// parameter.
						BinaryExpression combinedBody = Expression.AndAlso( predicateExpression.Body, FilterExpression.Body );
						predicateExpression = Expression.Lambda<Func<ItemType, Boolean>>( combinedBody, parameterExpression );
						combinedFilter = ( d ) => filter( d ) && FilterPredicate( d );
					}
					else
					{
						predicateExpression = FilterExpression;
						filter = FilterPredicate;
					}
				}

				if( predicateExpression != default( Expression<Func<ItemType, Boolean>> ) )
				{
					// Re-checked on result because the sorters may have turned a queryable
					// sequence into an in-memory one, or the other way.
					if( result is IQueryable<ItemType> )
						result = ( (IQueryable<ItemType>)result ).AsQueryable().Where( predicateExpression );
					else result = result.Where( combinedFilter ?? filter );
				}

				return result;
			}

			#endregion

		}

		/// <summary>
		/// Same pipeline again with FileSize as the sort key; only the key selector differs from
		/// the date query.
		/// </summary>
		public class SizeSortedQuery<ItemType> : FileListView.FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Names of the nodes whose sorters may be appended after the size ordering.
			/// </summary>
			protected string[] names = null;

			public SizeSortedQuery( string[] filterNames ):
				base()
			{
				names = filterNames;
			}

			#region Overrides

			/// <summary>
			/// Makes a new size query over the same names array and copies ParameterExpr; other
			/// state keeps its default.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView.SizeSortedQuery<ItemType>( names ) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate( IFileEntry entry, out bool succeeded )
			{
				IEnumerable<ItemType> result;

				succeeded = true;

				// For example, with SortAscending false, sizes 10, 300 and 42 come out as 300, 42,
				// 10 before any appended sorter runs.
				if( QueryContext.SortAscending )
				{
					if( Source is IQueryable<ItemType> )
						result = ( (IQueryable<ItemType>)Source ).AsQueryable().OrderBy( d => ( (IFileEntry)( d as AudioRecord ) ).FileSize );
					else result = Source.OrderBy( d => ( (IFileEntry)( d as AudioRecord ) ).FileSize );
				}
				else
				{
					if( Source is IQueryable<ItemType> )
						result = ( (IQueryable<ItemType>)Source ).AsQueryable().OrderByDescending( d => ( (IFileEntry)( d as AudioRecord ) ).FileSize );
					else result = Source.OrderByDescending( d => ( (IFileEntry)( d as AudioRecord ) ).FileSize );
				}

				if( QueryContext.CurrentNode != null )
				{
					// Runs the current node's chain on the size-ordered sequence, passing it by
					// ref so it can be replaced.
					QueryContext.CurrentNode.Sorter.ApplyChain( ref result, out succeeded );
					if( succeeded == false )
						return null;
				}

				if( names != default( String[] ) && names.Length > 0 )
				{
					FileNode[] allNodes = QueryContext.Nodes;
					IEnumerable<FileNode> selectedNodes = allNodes.Where( d => names.Contains( d.Name ) );
					FileNode[] appliedNodes = QueryContext.AppliedNodes;
					foreach( FileNode node in selectedNodes )
					{
						if( node.IsDisabled || ( node.Parent != default( FileNode ) && node.Parent.IsDisabled ) )
							continue;

						Boolean alreadyApplied = false;
						foreach( FileNode appliedNode in appliedNodes )
						{
							if( appliedNode.Name == node.Name )
							{
								alreadyApplied = true;
								break;
							}
						}
						if( alreadyApplied == false )
						{
							AppendResult appendResult;
							node.Sorter.Append( ref result, QueryContext.SortAscending, out appendResult, out succeeded );
							if( succeeded == false )
								return null;
						}
					}
				}

				Expression<Func<ItemType, Boolean>> predicateExpression = default( Expression<Func<ItemType, Boolean>> );
				Func<ItemType, Boolean> filter = default( Func<ItemType, Boolean> );
				Func<ItemType, Boolean> combinedFilter = default( Func<ItemType, Boolean> );
				// Reuses FilterExpression's parameter, or else the cached parameter field,
				// creating it on first use.
				ParameterExpression parameterExpression = ( FilterExpression != default( Expression<Func<ItemType, Boolean>> ) ) ? FilterExpression.Parameters[0] : parameter ?? ( parameter = Expression.Parameter( typeof( ItemType ), "d" ) );

				BuildPredicate( entry, names, parameterExpression, out predicateExpression, out filter, out succeeded );

				if( succeeded == false )
					return null;

				if( FilterExpression != default( Expression<Func<ItemType, Boolean>> ) )
				{
					if( predicateExpression != default( Expression<Func<ItemType, Boolean>> ) )
					{
						BinaryExpression combinedBody = Expression.AndAlso( predicateExpression.Body, FilterExpression.Body );
						predicateExpression = Expression.Lambda<Func<ItemType, Boolean>>( combinedBody, parameterExpression );
						combinedFilter = ( d ) => filter( d ) && FilterPredicate( d );
					}
					else
					{
						predicateExpression = FilterExpression;
						filter = FilterPredicate;
					}
				}

				// Nothing is filtered when neither BuildPredicate nor FilterExpression supplied a
				// predicate.
				if( predicateExpression != default( Expression<Func<ItemType, Boolean>> ) )
				{
					if( result is IQueryable<ItemType> )
						result = ( (IQueryable<ItemType>)result ).AsQueryable().Where( predicateExpression );
					else result = result.Where( combinedFilter ?? filter );
				}

				return result;
			}

			#endregion

		}

		public partial class FirstDateQuery<ItemType> : FileListView.FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Filter names stored by the constructor and handed on by Clone.
			/// </summary>
			protected string[] NameFilter = null;

			public FirstDateQuery( string[] filterNames ):
				base()
			{
				NameFilter = filterNames;
			}

			#region Overrides

			/// <summary>
			/// Builds a new FirstDateQuery from the same filter array and copies ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView.FirstDateQuery<ItemType>( NameFilter ) { ParameterExpr = ParameterExpr };
			}
			#endregion

		}
	}
}
