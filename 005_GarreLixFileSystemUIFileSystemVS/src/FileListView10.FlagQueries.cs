/*
 * Four nested query classes build sorted, filtered sequences of file entries for FileListView10;
 * each class differs only in which flag sets the primary order and which name array selects extra
 * sort columns and filter terms. Enumerate orders the source by the flag, applies the context's
 * default sorter, appends sorters for named columns not already sorted, and then narrows the
 * result with a predicate from BuildPredicate, combined with any existing FilterExpression. Each
 * step works on the expression tree when the sequence is an IQueryable and on compiled delegates
 * otherwise. Any failing sorter or predicate step sets ok to false and makes Enumerate return
 * null. The lazily created parameter field is kept on the instance and reused by later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using GarreLix;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView10 : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class FilterOnlyList<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Returns a deferred sequence with nothing executed yet; ok is false and the return
			/// value null whenever a sorter or BuildPredicate reports failure, so callers must
			/// check ok before using the result.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
			{
				System.Collections.Generic.IEnumerable<ItemType> result = null;
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
				
				ok = true;
				// Booleans order false before true, so ascending puts entries whose IsReparsePoint
				// is false first and descending puts true first; every later sorter refines this
				// primary order.
				if(QueryContext.IsAscending)
				{
					// An IQueryable source gets Queryable.OrderBy so the key lambda stays an
					// expression tree that the provider can translate; other sources are sorted in
					// memory by Enumerable.OrderBy.
					if(Source is System.Linq.IQueryable<ItemType>)
					{
						result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderBy(d => d.IsReparsePoint);
					}
					else
					{
						result = Source.OrderBy(d => d.IsReparsePoint);
					}
				}
				else // сортировка по обратному условию
				{
					if(Source is System.Linq.IQueryable<ItemType>)
					{
						result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderByDescending(d => d.IsReparsePoint);
					}
					else
					{
						result = Source.OrderByDescending(d => d.IsReparsePoint);
					}
				}

				// The default sort is applied before the per-name columns, so its keys outrank
				// theirs; Apply replaces result through ref.
				if(QueryContext.DefaultSort != null)
				{
					QueryContext.DefaultSort.Sorter.Apply<ItemType>(ref result, out ok);
					if(!ok) return null;
				}
				
				if(this.FilterNames != null && this.FilterNames.Length > 0)
				{
					// A column is selected once even if its name appears more than once in
					// FilterNames, because the filter runs over Columns and only tests membership.
					var columns = QueryContext.Columns.Where(d => this.FilterNames.Contains(d.Name));
										
					var sortColumns = QueryContext.SortColumns;
					
					foreach(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode column in columns)
					{
						// A column is skipped when it or its direct parent node is excluded; only
						// one parent level is checked.
						if(column.IsExcluded || column.ParentNode != null && column.ParentNode.IsExcluded)
						{
							continue;
						}

						// Columns the user already sorts by are left alone, so appending them
						// again cannot override the direction or priority chosen in SortColumns.
						var alreadySorted = false;
						foreach(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode sortColumn in sortColumns)
						{
							if(sortColumn.Name == column.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						
						if(!alreadySorted)
						{
							// Appended columns always use the context direction, so with
							// IsAscending false every appended key sorts descending as well.
							column.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appendResult, out ok);
							if(!ok) return null;
						}
					}
				}
				
				System.Linq.Expressions.Expression<Func<ItemType, bool>> eqExpression = null;
				Func<ItemType, bool> eqPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				System.Linq.Expressions.ParameterExpression parameterExpression;
				
				// The new predicate must use the same ParameterExpression object as
				// FilterExpression, or the AndAlso body below would refer to a parameter the
				// lambda does not declare.
				if(FilterExpression != null)
				{
					parameterExpression = FilterExpression.Parameters[0];
				}
				else
				{
					// With no existing filter the parameter is created once and cached on the
					// instance, so repeated Enumerate calls build predicates over the same
					// parameter object.
					if(this.parameter == null)
					{
						this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}
					
					parameterExpression = this.parameter;
				}
				
				// BuildPredicate yields both an expression and a compiled delegate for the entry
				// and names; a null expression means it added no condition.
				BuildPredicate(entry, this.FilterNames, parameterExpression, out eqExpression, out eqPredicate, out ok);
				if(!ok) return null;
				
				if(FilterExpression != null)
				{
					// задаём условия = как И старого и нового условия
					if(eqExpression != null)
					{
						// The new condition is evaluated first and the existing filter second, so
						// AndAlso short-circuits and skips the existing filter for items the new
						// test rejects.
						System.Linq.Expressions.BinaryExpression andExpression = System.Linq.Expressions.Expression.AndAlso(eqExpression.Body, FilterExpression.Body);
						eqExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andExpression, parameterExpression);
						
						// This delegate mirrors the combined expression for in-memory sequences;
						// it captures eqPredicate and reads FilterPredicate from this instance
						// when an item is tested, not when the lambda is built.
						combinedPredicate = item => eqPredicate(item) && this.FilterPredicate(item);
					}
					else
					{
						// With no new condition the existing filter is used unchanged in both
						// expression and delegate form.
						eqExpression = FilterExpression;
						eqPredicate = FilterPredicate;
					}
				}
				
				// если задан фильтр
				if(eqExpression != null)
				{
					// The check is on result, not on Source, because the sorters above may have
					// replaced the sequence through ref.
					if(result is System.Linq.IQueryable<ItemType>)
					{
						result = Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)result).AsQueryable<ItemType>(), eqExpression);
					}
					else
					{
						// The delegate path falls back to eqPredicate when no combination was
						// built, which also covers the case where only FilterPredicate was taken
						// over.
						result = Enumerable.Where<ItemType>(result, (combinedPredicate != null ? combinedPredicate : eqPredicate));
					}
				}
				
				// Filtering after ordering keeps the sort, since Where preserves element order.
				return result;
			}
		}

		/// <summary>
		/// Same pipeline as FilterOnlyList, ordered first by IsSparseFile and driven by
		/// SecondFlagNames.
		/// </summary>
		public class SecondFlagQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Names chosen by the constructor; a null or empty array adds no sort columns, though
			/// it is still passed to BuildPredicate.
			/// </summary>
			protected string[] SecondFlagNames = null;
			
			public SecondFlagQuery(string[] names)
			{
				this.SecondFlagNames = names;
			}
			
			/// <summary>
			/// The clone shares the same names array reference and ParameterExpr; the cached
			/// parameter field is not carried over, so the clone creates its own on first use.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.SecondFlagQuery<ItemType>(this.SecondFlagNames)
				{
					ParameterExpr = this.ParameterExpr,
				};
			}
			
			/// <summary>
			/// Returns null with ok false when a sorter or BuildPredicate fails; otherwise returns
			/// an unexecuted query.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
			{
				System.Collections.Generic.IEnumerable<ItemType> result = null;
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
				
				ok = true;
				// Ascending puts entries whose IsSparseFile is false before sparse ones;
				// descending reverses that.
				if(QueryContext.IsAscending)
				{
					if(Source is System.Linq.IQueryable<ItemType>)
					{
						result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderBy(d => d.IsSparseFile);
					}
					else
					{
						result = Source.OrderBy(d => d.IsSparseFile);
					}
				}
				else // сортировка по обратному условию
				{
					if(Source is System.Linq.IQueryable<ItemType>)
					{
						result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderByDescending(d => d.IsSparseFile);
					}
					else
					{
						result = Source.OrderByDescending(d => d.IsSparseFile);
					}
				}

				if(QueryContext.DefaultSort != null)
				{
					QueryContext.DefaultSort.Sorter.Apply<ItemType>(ref result, out ok);
					if(!ok) return null;
				}
				
				// Each named column that is neither excluded nor already in SortColumns gets its
				// sorter appended in the context direction.
				if(this.SecondFlagNames != null && this.SecondFlagNames.Length > 0)
				{
					var columns = QueryContext.Columns.Where(d => this.SecondFlagNames.Contains(d.Name));
										
					var sortColumns = QueryContext.SortColumns;
					
					foreach(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode column in columns)
					{
						if(column.IsExcluded || column.ParentNode != null && column.ParentNode.IsExcluded)
						{
							continue;
						}

						var alreadySorted = false;
						foreach(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode sortColumn in sortColumns)
						{
							if(sortColumn.Name == column.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						
						if(!alreadySorted)
						{
							column.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appendResult, out ok);
							if(!ok) return null;
						}
					}
				}
				
				System.Linq.Expressions.Expression<Func<ItemType, bool>> eqExpression = null;
				Func<ItemType, bool> eqPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				System.Linq.Expressions.ParameterExpression parameterExpression;
				
				// Reusing FilterExpression's parameter keeps the combined lambda bound to one
				// parameter object.
				if(FilterExpression != null)
				{
					parameterExpression = FilterExpression.Parameters[0];
				}
				else
				{
					if(this.parameter == null)
					{
						this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}
					
					parameterExpression = this.parameter;
				}
				
				BuildPredicate(entry, this.SecondFlagNames, parameterExpression, out eqExpression, out eqPredicate, out ok);
				if(!ok) return null;
				
				// When both conditions exist, they are joined in expression form and in delegate
				// form, so both query paths filter the same way.
				if(FilterExpression != null)
				{
					// задаём условия = как И старого и нового условия
					if(eqExpression != null)
					{
						System.Linq.Expressions.BinaryExpression andExpression = System.Linq.Expressions.Expression.AndAlso(eqExpression.Body, FilterExpression.Body);
						eqExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andExpression, parameterExpression);
						
						combinedPredicate = item => eqPredicate(item) && this.FilterPredicate(item);
					}
					else
					{
						eqExpression = FilterExpression;
						eqPredicate = FilterPredicate;
					}
				}
				
				// если задан фильтр
				if(eqExpression != null)
				{
					// Queryable sequences receive the expression and in-memory ones the delegate.
					if(result is System.Linq.IQueryable<ItemType>)
					{
						result = Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)result).AsQueryable<ItemType>(), eqExpression);
					}
					else
					{
						result = Enumerable.Where<ItemType>(result, (combinedPredicate != null ? combinedPredicate : eqPredicate));
					}
				}
				
				return result;
			}
		}

		/// <summary>
		/// Same pipeline, with ThirdFlag as the primary key and ThirdFlagNames choosing the extra
		/// columns and filter terms.
		/// </summary>
		public class ThirdFlagQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			protected string[] ThirdFlagNames = null;
			
			public ThirdFlagQuery(string[] names)
			{
				this.ThirdFlagNames = names;
			}
			
			/// <summary>
			/// Copies only the names reference and ParameterExpr into a fresh instance.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ThirdFlagQuery<ItemType>(this.ThirdFlagNames)
				{
					ParameterExpr = this.ParameterExpr,
				};
			}
			
			/// <summary>
			/// The ok flag starts true and is set false only by a failing sorter or predicate step,
			/// which also returns null.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
			{
				System.Collections.Generic.IEnumerable<ItemType> result = null;
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
				
				ok = true;
				// ThirdFlag is the first and strongest sort key; the default sort and appended
				// columns only order items that have equal ThirdFlag values.
				if(QueryContext.IsAscending)
				{
					if(Source is System.Linq.IQueryable<ItemType>)
					{
						result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderBy(d => d.ThirdFlag);
					}
					else
					{
						result = Source.OrderBy(d => d.ThirdFlag);
					}
				}
				else // сортировка по обратному условию
				{
					if(Source is System.Linq.IQueryable<ItemType>)
					{
						result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderByDescending(d => d.ThirdFlag);
					}
					else
					{
						result = Source.OrderByDescending(d => d.ThirdFlag);
					}
				}

				if(QueryContext.DefaultSort != null)
				{
					QueryContext.DefaultSort.Sorter.Apply<ItemType>(ref result, out ok);
					if(!ok) return null;
				}
				
				// Skipped entirely for a null or empty ThirdFlagNames, leaving the order from the
				// flag and the default sort.
				if(this.ThirdFlagNames != null && this.ThirdFlagNames.Length > 0)
				{
					var columns = QueryContext.Columns.Where(d => this.ThirdFlagNames.Contains(d.Name));
										
					var sortColumns = QueryContext.SortColumns;
					
					foreach(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode column in columns)
					{
						if(column.IsExcluded || column.ParentNode != null && column.ParentNode.IsExcluded)
						{
							continue;
						}

						var alreadySorted = false;
						foreach(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode sortColumn in sortColumns)
						{
							if(sortColumn.Name == column.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						
						if(!alreadySorted)
						{
							column.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appendResult, out ok);
							if(!ok) return null;
						}
					}
				}
				
				System.Linq.Expressions.Expression<Func<ItemType, bool>> eqExpression = null;
				Func<ItemType, bool> eqPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				System.Linq.Expressions.ParameterExpression parameterExpression;
				
				// The parameter object is taken from the existing filter when there is one,
				// otherwise from the instance cache.
				if(FilterExpression != null)
				{
					parameterExpression = FilterExpression.Parameters[0];
				}
				else
				{
					if(this.parameter == null)
					{
						this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}
					
					parameterExpression = this.parameter;
				}
				
				// BuildPredicate receives ThirdFlagNames, so the same names decide both the
				// appended sort columns and the filter terms.
				BuildPredicate(entry, this.ThirdFlagNames, parameterExpression, out eqExpression, out eqPredicate, out ok);
				if(!ok) return null;
				
				if(FilterExpression != null)
				{
					// задаём условия = как И старого и нового условия
					if(eqExpression != null)
					{
						System.Linq.Expressions.BinaryExpression andExpression = System.Linq.Expressions.Expression.AndAlso(eqExpression.Body, FilterExpression.Body);
						eqExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andExpression, parameterExpression);
						
						combinedPredicate = item => eqPredicate(item) && this.FilterPredicate(item);
					}
					else
					{
						eqExpression = FilterExpression;
						eqPredicate = FilterPredicate;
					}
				}
				
				// если задан фильтр
				if(eqExpression != null)
				{
					// An expression only keeps provider translation while result is still an
					// IQueryable after sorting.
					if(result is System.Linq.IQueryable<ItemType>)
					{
						result = Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)result).AsQueryable<ItemType>(), eqExpression);
					}
					else
					{
						result = Enumerable.Where<ItemType>(result, (combinedPredicate != null ? combinedPredicate : eqPredicate));
					}
				}
				
				return result;
			}
		}

		public partial class FourthFlagQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Names that pick the FourthFlag query's extra sort columns and filter terms; null is
			/// allowed and skips the column step.
			/// </summary>
			protected string[] FourthFlagNames = null;
			
			public FourthFlagQuery(string[] names)
			{
				this.FourthFlagNames = names;
			}
			
			/// <summary>
			/// The clone receives the same array instance, so changing its elements affects both
			/// queries.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FourthFlagQuery<ItemType>(this.FourthFlagNames)
				{
					ParameterExpr = this.ParameterExpr,
				};
			}
			
			/// <summary>
			/// Same ordering, sorting and filtering pipeline as the classes above, keyed by
			/// FourthFlag.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
			{
				System.Collections.Generic.IEnumerable<ItemType> result = null;
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
				
				ok = true;
				// Direction comes from QueryContext.IsAscending and also applies to every column
				// appended later.
				if(QueryContext.IsAscending)
				{
					if(Source is System.Linq.IQueryable<ItemType>)
					{
						result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderBy(d => d.FourthFlag);
					}
					else
					{
						result = Source.OrderBy(d => d.FourthFlag);
					}
				}
				else // сортировка по обратному условию
				{
					if(Source is System.Linq.IQueryable<ItemType>)
					{
						result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderByDescending(d => d.FourthFlag);
					}
					else
					{
						result = Source.OrderByDescending(d => d.FourthFlag);
					}
				}

				if(QueryContext.DefaultSort != null)
				{
					QueryContext.DefaultSort.Sorter.Apply<ItemType>(ref result, out ok);
					if(!ok) return null;
				}
				
				// Columns named in FourthFlagNames are appended after the default sort, unless
				// they are excluded, their parent is excluded, or SortColumns already holds them.
				if(this.FourthFlagNames != null && this.FourthFlagNames.Length > 0)
				{
					var columns = QueryContext.Columns.Where(d => this.FourthFlagNames.Contains(d.Name));
										
					var sortColumns = QueryContext.SortColumns;
					
					foreach(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode column in columns)
					{
						if(column.IsExcluded || column.ParentNode != null && column.ParentNode.IsExcluded)
						{
							continue;
						}

						var alreadySorted = false;
						foreach(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode sortColumn in sortColumns)
						{
							if(sortColumn.Name == column.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						
						if(!alreadySorted)
						{
							column.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appendResult, out ok);
							if(!ok) return null;
						}
					}
				}
				
				System.Linq.Expressions.Expression<Func<ItemType, bool>> eqExpression = null;
				Func<ItemType, bool> eqPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				System.Linq.Expressions.ParameterExpression parameterExpression;
				
				// Both branches yield a parameter for BuildPredicate; a fresh parameter named d is
				// made only when there is no filter and no cached parameter.
				if(FilterExpression != null)
				{
					parameterExpression = FilterExpression.Parameters[0];
				}
				else
				{
					if(this.parameter == null)
					{
						this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}
					
					parameterExpression = this.parameter;
				}
				
				// A failure here returns null before any filter is attached to result.
				BuildPredicate(entry, this.FourthFlagNames, parameterExpression, out eqExpression, out eqPredicate, out ok);
				if(!ok) return null;
				
				if(FilterExpression != null)
				{
					// задаём условия = как И старого и нового условия
					if(eqExpression != null)
					{
						// The new test comes first, so the existing filter body runs only for
						// items that pass it.
						System.Linq.Expressions.BinaryExpression andExpression = System.Linq.Expressions.Expression.AndAlso(eqExpression.Body, FilterExpression.Body);
						eqExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andExpression, parameterExpression);
						
						combinedPredicate = item => eqPredicate(item) && this.FilterPredicate(item);
					}
					else
					{
						eqExpression = FilterExpression;
						eqPredicate = FilterPredicate;
					}
				}
				
				// если задан фильтр
				if(eqExpression != null)
				{
					if(result is System.Linq.IQueryable<ItemType>)
					{
						result = Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)result).AsQueryable<ItemType>(), eqExpression);
					}
					else
					{
						// combinedPredicate is set only when both a new and an existing condition
						// exist; otherwise eqPredicate holds whichever single predicate applies.
						result = Enumerable.Where<ItemType>(result, (combinedPredicate != null ? combinedPredicate : eqPredicate));
					}
				}
				
				// Deferred: sorting and filtering run only when the caller enumerates, and they
				// run against the Source as it is at that time.
				return result;
			}
		}
	}
}
