/*
 * Orders a file-entry sequence and filters it for a list view, one query class per sort key:
 * modified date, file name or file size. Each Enumerate sorts Source in the direction given by
 * QueryContext.SortAscending, then hands the ordered sequence to the next sort handler in
 * QueryContext, appends requested columns not yet appended, and finally applies a Where built by
 * BuildPredicate, joined with FilterExpression when one is set. Every helper reports through the
 * shared proceed flag, and a false value makes Enumerate stop at once and return null.
 * FileIdSource11 only carries its name filter and its cloning.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView16 : global::System.Windows.DependencyObject, IPagedDocument
	{
		public partial class DateSortedQuery<T> : FileListView16.FileQueryBase<T>
			where T : IFileEntry
		{
			/// <summary>
			/// Works the same way as the FileIdSource classes below, but sorts on ModifiedDate and
			/// takes the column names from selectedNames rather than from a constructor argument.
			/// </summary>
			public override global::System.Collections.Generic.IEnumerable<T> Enumerate(IFileEntry currentContext, out bool proceed)
			{ 
				proceed = true;
				IEnumerable<T> result;
				
				if (QueryContext.SortAscending)
				{
					// Keeping the IQueryable path means the ordering stays an expression tree that
					// a query provider can translate; otherwise it runs in memory as a delegate.
					if (Source is IQueryable<T>)
						result = ((IQueryable<T>)Source).AsQueryable().OrderBy(d => (d as FileRecord29).ModifiedDate);
					else
						result = Source.OrderBy(d => (d as FileRecord29).ModifiedDate);
				}
				else
				{
					if (Source is IQueryable<T>)
						result = ((IQueryable<T>)Source).AsQueryable().OrderByDescending(d => (d as FileRecord29).ModifiedDate);
					else
						result = Source.OrderByDescending(d => (d as FileRecord29).ModifiedDate);
				}
				
				// if there are any ordering methods after the current one,
				// apply them to the data 
				if (QueryContext.NextSort != null)
				{
					// The next handler gets the sequence by ref, so it may replace it with a
					// further-ordered one. A false proceed means the caller gets null and must
					// check the flag.
					QueryContext.NextSort.Handler.ApplyChain<T>(ref result, out proceed);
					if (!proceed)
						return null;
				}
				
				// append the selected columns that are not appended yet
				if (selectedNames != null && selectedNames.Length > 0)
				{
					FileNode[] defaultDemandingProperties = QueryContext.AllColumns;
					FileNode[] appendedProps = QueryContext.AppendedColumns;
					// Only nodes from AllColumns whose Name appears in selectedNames are visited,
					// so a name listed twice in selectedNames still yields one visit per matching
					// node.
					foreach (FileNode i in defaultDemandingProperties.Where(d => selectedNames.Contains(d.Name)))
					{
						// Because && binds tighter than ||, this skips a column that has
						// dependencies itself, or whose index property exists and has
						// dependencies.
						if (i._HasDependencies || i._IndexProperty != null && i._IndexProperty._HasDependencies)
							continue;
						
						bool found = false;
						// This is a linear match by name against the columns QueryContext already
						// lists as appended; the array is read once before the loop.
						foreach (FileNode si in appendedProps)
						{
							if (si.Name == i.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult attr;
							// Append may rewrite result by ref and receives the sort direction;
							// its AppendResult is not used here.
							i.Handler.Append<T>(ref result, QueryContext.SortAscending, out attr, out proceed);
							if (!proceed)
								return null;
						}
					}
				}
				
				Expression<Func<T, bool>> predicate = null;
				Func<T, bool> predicateFunc = null;
				Func<T, bool> combinedFunc = null;
				
				// Reusing FilterExpression's own parameter matters because its body refers to that
				// exact ParameterExpression, and AndAlso below merges bodies under one lambda.
				// Without a filter, a parameter named d is created once and cached in the
				// parameter field.
				var lambdaParameter = FilterExpression != null ? FilterExpression.Parameters[0] : parameter ?? (parameter = Expression.Parameter(typeof(T), "d"));
				
				// BuildPredicate may return a null predicate, meaning no condition of its own. The
				// delegate it returns is used only on the in-memory path.
				BuildPredicate(currentContext, selectedNames, lambdaParameter, out predicate, out predicateFunc, out proceed);
				
				if (!proceed)
					return null;
				
				if (FilterExpression != null)
				{
					if (predicate != null)
					{
						// The merged body evaluates the built predicate first and short-circuits,
						// so the filter body runs only for rows that pass it.
						var pbody = Expression.AndAlso(predicate.Body, FilterExpression.Body);
						predicate = Expression.Lambda<Func<T, bool>>(pbody, lambdaParameter);
						// This is the in-memory twin of the merged expression, keeping the same
						// order and short-circuit.
						combinedFunc = d => predicateFunc(d) && FilterPredicate(d);
					}
					else
					{
						// With no built predicate, the filter alone is used, both as an expression
						// and as the compiled FilterPredicate.
						predicate = FilterExpression;
						predicateFunc = FilterPredicate;
					}
				}
				
				// The choice follows what result is after the chain and appends, not what Source
				// was. For example, with no FilterExpression and a null predicate from
				// BuildPredicate, the sequence is returned ordered but unfiltered.
				if (predicate != null) 
				   result = result is IQueryable<T> ? ((IQueryable<T>)result).AsQueryable().Where(predicate) : result.Where(combinedFunc ?? predicateFunc);
				// The OrderBy and Where steps here are deferred, so the sorting and filtering run
				// when the caller enumerates.
				return result;
			}
			
		} // DateSortedQuery<T>
		
		/// <summary>
		/// Runs the same pipeline as DateSortedQuery, keyed on FileName read through IFileEntry,
		/// with the column names passed to the constructor.
		/// </summary>
		public class FileIdSource9<T> : FileListView16.FileQueryBase<T>
			where T : IFileEntry
		{
			/// <summary>
			/// Column names used both to pick columns to append and as input to BuildPredicate.
			/// Null or empty skips appending, but BuildPredicate is still called.
			/// </summary>
			protected string[] FilterNames = null;
			
			public FileIdSource9(string[] attribnamefilters) { FilterNames = attribnamefilters; }
			
			public override IQueryCopy Clone()
			{ 
				// The clone shares the same FilterNames array instance, so changing its elements
				// affects both queries. ParameterExpr is carried over as well.
				return new FileListView16.FileIdSource9<T>(FilterNames) { ParameterExpr = ParameterExpr };
			}
			
			public override IEnumerable<T> Enumerate(IFileEntry currentContext, out bool proceed)
			{ 
				proceed = true;
				IEnumerable<T> result;
				
				if (QueryContext.SortAscending)
				{
					if (Source is IQueryable<T>)
						result = ((IQueryable<T>)Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord29)).FileName);
					else
						result = Source.OrderBy(d => ((IFileEntry)(d as FileRecord29)).FileName);
				}
				else
				{
					if (Source is IQueryable<T>)
						result = ((IQueryable<T>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord29)).FileName);
					else
						result = Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord29)).FileName);
				}
				
				if (QueryContext.NextSort != null)
				{
					// The same contract as in DateSortedQuery applies: the chain may replace
					// result, and false ends Enumerate with null.
					QueryContext.NextSort.Handler.ApplyChain<T>(ref result, out proceed);
					if (!proceed)
						return null;
				}
				
				// append the selected columns that are not appended yet
				if (FilterNames != null && FilterNames.Length > 0)
				{
					FileNode[] defaultDemandingProperties = QueryContext.AllColumns;
					FileNode[] appendedProps = QueryContext.AppendedColumns;
					foreach (FileNode i in defaultDemandingProperties.Where(d => FilterNames.Contains(d.Name)))
					{
						if (i._HasDependencies || i._IndexProperty != null && i._IndexProperty._HasDependencies)
							continue;
						
						bool found = false;
						foreach (FileNode si in appendedProps)
						{
							if (si.Name == i.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult attr;
							i.Handler.Append<T>(ref result, QueryContext.SortAscending, out attr, out proceed);
							if (!proceed)
								return null;
						}
					}
				}
				
				Expression<Func<T, bool>> predicate = null;
				Func<T, bool> predicateFunc = null;
				Func<T, bool> combinedFunc = null;
				
				// Shares the parameter with FilterExpression for the same reason as above, so the
				// merged lambda has one parameter.
				var lambdaParameter = FilterExpression != null ? FilterExpression.Parameters[0] : parameter ?? (parameter = Expression.Parameter(typeof(T), "d"));
				
				BuildPredicate(currentContext, FilterNames, lambdaParameter, out predicate, out predicateFunc, out proceed);
				
				if (!proceed)
					return null;
				
				if (FilterExpression != null)
				{
					if (predicate != null)
					{
						var pbody = Expression.AndAlso(predicate.Body, FilterExpression.Body);
						predicate = Expression.Lambda<Func<T, bool>>(pbody, lambdaParameter);
						combinedFunc = d => predicateFunc(d) && FilterPredicate(d);
					}
					else
					{
						predicate = FilterExpression;
						predicateFunc = FilterPredicate;
					}
				}
				
				if (predicate != null) 
				   result = result is IQueryable<T> ? ((IQueryable<T>)result).AsQueryable().Where(predicate) : result.Where(combinedFunc ?? predicateFunc);
				return result;
			}
			
		} // FileIdSource9<T>
		
		/// <summary>
		/// Works like FileIdSource9, but the key is FileSize, so entries order numerically rather
		/// than by name.
		/// </summary>
		public class FileIdSource10<T> : FileListView16.FileQueryBase<T>
			where T : IFileEntry
		{
			protected string[] FilterNames = null;
			
			public FileIdSource10(string[] attribnamefilters) { FilterNames = attribnamefilters; }
			
			public override IQueryCopy Clone()
			{ 
				// As in FileIdSource9, the clone shares the filter array and copies ParameterExpr.
				return new FileListView16.FileIdSource10<T>(FilterNames) { ParameterExpr = ParameterExpr };
			}
			
			public override IEnumerable<T> Enumerate(IFileEntry currentContext, out bool proceed)
			{ 
				proceed = true;
				IEnumerable<T> result;
				
				if (QueryContext.SortAscending)
				{
					if (Source is IQueryable<T>)
						result = ((IQueryable<T>)Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord29)).FileSize);
					else
						result = Source.OrderBy(d => ((IFileEntry)(d as FileRecord29)).FileSize);
				}
				else
				{
					if (Source is IQueryable<T>)
						result = ((IQueryable<T>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord29)).FileSize);
					else
						result = Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord29)).FileSize);
				}
				
				if (QueryContext.NextSort != null)
				{
					QueryContext.NextSort.Handler.ApplyChain<T>(ref result, out proceed);
					if (!proceed)
						return null;
				}
				
				// append the selected columns that are not appended yet
				if (FilterNames != null && FilterNames.Length > 0)
				{
					FileNode[] defaultDemandingProperties = QueryContext.AllColumns;
					FileNode[] appendedProps = QueryContext.AppendedColumns;
					foreach (FileNode i in defaultDemandingProperties.Where(d => FilterNames.Contains(d.Name)))
					{
						if (i._HasDependencies || i._IndexProperty != null && i._IndexProperty._HasDependencies)
							continue;
						
						bool found = false;
						foreach (FileNode si in appendedProps)
						{
							if (si.Name == i.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult attr;
							i.Handler.Append<T>(ref result, QueryContext.SortAscending, out attr, out proceed);
							if (!proceed)
								return null;
						}
					}
				}
				
				Expression<Func<T, bool>> predicate = null;
				Func<T, bool> predicateFunc = null;
				Func<T, bool> combinedFunc = null;
				
				var lambdaParameter = FilterExpression != null ? FilterExpression.Parameters[0] : parameter ?? (parameter = Expression.Parameter(typeof(T), "d"));
				
				// FilterNames is passed as given, including null, and BuildPredicate decides what
				// a missing list means for the filter.
				BuildPredicate(currentContext, FilterNames, lambdaParameter, out predicate, out predicateFunc, out proceed);
				
				if (!proceed)
					return null;
				
				if (FilterExpression != null)
				{
					if (predicate != null)
					{
						var pbody = Expression.AndAlso(predicate.Body, FilterExpression.Body);
						predicate = Expression.Lambda<Func<T, bool>>(pbody, lambdaParameter);
						combinedFunc = d => predicateFunc(d) && FilterPredicate(d);
					}
					else
					{
						predicate = FilterExpression;
						predicateFunc = FilterPredicate;
					}
				}
				
				// The queryable branch uses the expression so it can be translated. The other
				// branch prefers combinedFunc, which is set only when both conditions exist.
				if (predicate != null) 
				   result = result is IQueryable<T> ? ((IQueryable<T>)result).AsQueryable().Where(predicate) : result.Where(combinedFunc ?? predicateFunc);
				return result;
			}
			
		} // FileIdSource10<T>
		
		public partial class FileIdSource11<ItemType> : FileListView16.FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Holds the same kind of name filter as the other sources, set once through the
			/// constructor.
			/// </summary>
			protected string[] FilterNames = null;
			
			public FileIdSource11(string[] attribnamefilters) { FilterNames = attribnamefilters; }
			
			public override IQueryCopy Clone()
			{ 
				// Keeps the concrete generic type in the copy, so the clone enumerates the same
				// way as the original.
				return new FileListView16.FileIdSource11<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
			
		} // FileIdSource11<T>
	
	} // FileListView16
	
} //end of root namespace logic
