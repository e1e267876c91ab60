/*
 * Four column sources each build an ordered, filtered query per call to EnumerateEntries, and
 * differ only in the key they first order Source by: AppKey, FileKey, NumericValue or TertiaryKey.
 * Each call orders Source in the direction QueryContext.SortAscending gives and lets
 * QueryContext.SortColumn's sorter rework that order. It then appends sorters for the visible
 * columns named in FilterValues that QueryContext.SortedColumns does not already hold. Next it
 * asks BuildFilter for an expression and a delegate over one shared parameter, joins them with
 * PredicateExpression, and filters IQueryable sources by expression and other sources by delegate.
 * If a sorter or BuildFilter reports false, the method returns null with result false.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI
{
	namespace FileSystemVShellDB
	{
		using System;
		using System.Collections.Generic;
		using System.Data.Linq;
		using System.Linq;
		using System.Linq.Expressions;
		using Expression = System.Linq.Expressions.Expression;
		using System.Windows;
		using GarreLix.FileSystem.Data.FileSystemVShellDB;
		public partial class FileSystemQuery : System.Windows.DependencyObject, IPagedDocument
		{
			public partial class FileIdColumn<ItemType> : DataSourceBase<ItemType> where ItemType : AppEntry
			{
				/// <summary>
				/// Returns the ordered and filtered query, or null when a sorter or BuildFilter
				/// sets result to false; result starts true, so a call that passes every step
				/// reports success.
				/// </summary>
				public override IEnumerable<ItemType> EnumerateEntries(AppEntry entry, out bool result)
				{
					IEnumerable<ItemType> query;
					IEnumerable<FileNode> ntvc;
					FileNode[] nna;
					bool els;
					AppendResult rs;
					result = true;

					// The IQueryable check keeps the ordering as an expression tree that the query
					// provider can translate; any other source is ordered in memory by
					// Enumerable.OrderBy.
					if (QueryContext.SortAscending)
					{
						if (Source is IQueryable<ItemType>)
			query = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy<ItemType, string>((d) => d.AppKey);
		else
			query = ((IEnumerable<ItemType>)Source).OrderBy((d) => d.AppKey);
					}
					else
					{
						if (Source is IQueryable<ItemType>)
			query = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending<ItemType, string>((d) => d.AppKey);
		else
			query = ((IEnumerable<ItemType>)Source).OrderByDescending((d) => d.AppKey);
					}					
					if (QueryContext.SortColumn != null)
					{
						// ApplyTo takes the query by ref so the sort column's sorter can replace
						// it; on false the partial query is dropped and null returned.
						QueryContext.SortColumn.Sorter.ApplyTo<ItemType>(ref query, out result);
						if (!result)
							return null;
					}
	
					if (FilterValues != null && FilterValues.Length > 0)
					{
						// Picks the context columns whose Name appears in FilterValues; a name
						// with no matching column is ignored.
						ntvc = QueryContext.Columns.Where((d) => FilterValues.Contains(d.Name));
						nna = QueryContext.SortedColumns;

						foreach (FileNode nv in ntvc)
						{
							// A column is skipped when it or its direct parent is hidden; hiding
							// further up the tree is not checked here.
							if (nv.IsHidden || (nv.Parent != null && nv.Parent.IsHidden))
								continue;

							els = false;
	
							// Linear scan by name over the already sorted columns, e.g. with
							// FilterValues {"Size", "Name"} and SortedColumns holding Name, only
							// the Size sorter is appended, so no sorted column gets a second key.
							foreach (FileNode n in nna)
							{
								if (n.Name == nv.Name)
								{
									els = true;
					
									break;
								}
							}

							if (!els)
							{
								// Append gets the same SortAscending flag as the base ordering, so
								// appended keys run in the same direction.
								nv.Sorter.Append<ItemType>(ref query, QueryContext.SortAscending, out rs, out result);
								if (!result)
									return null;
							}
						}
					}
								
					Expression<Func<ItemType, bool>> predicate = null;
					Func<ItemType, bool> intf = null;
					Func<ItemType, bool> combined = null;
					
					// Uses PredicateExpression's own parameter when there is one, else a parameter
					// created once and cached in parameterExpression; BuildFilter must build over
					// this same parameter so both bodies can be joined into one lambda below.
					ParameterExpression parameter = PredicateExpression != null ?
						PredicateExpression.Parameters[0] :
						(parameterExpression ?? (parameterExpression = Expression.Parameter(typeof(ItemType), "d")));

					// BuildFilter yields an expression tree (predicate) and a delegate (intf), so
					// either kind of query can be filtered.
					BuildFilter(entry, FilterValues, parameter, out predicate, out intf, out result);

					if (!result)
						return null;

					if (PredicateExpression != null)
					{
						if (predicate != null)
						{
							// Both bodies refer to the one shared parameter, which makes the
							// joined lambda valid; combined is its in-memory twin and tests the
							// filter first, skipping CompiledPredicate when the filter fails.
							BinaryExpression andexpr = Expression.AndAlso(predicate.Body, PredicateExpression.Body);
							predicate = Expression.Lambda<Func<ItemType, bool>>(andexpr, new ParameterExpression[] { parameter });
							combined = (d) => intf(d) && CompiledPredicate(d);
						}
						else
						{
							// With no filter from BuildFilter, PredicateExpression and its
							// compiled form stand alone.
							predicate = PredicateExpression;
							intf = CompiledPredicate;
						}
					}

					// When BuildFilter gives no filter and PredicateExpression is null, predicate
					// stays null and the query comes back unfiltered.
					if (predicate != null)
					{
						// The check runs on the current query, which the sorters may have
						// replaced; the delegate path takes combined when both filters exist, else
						// intf.
						if (query is IQueryable<ItemType>)
							query = ((IQueryable<ItemType>)query).AsQueryable().Where(predicate);
						else
							query = query.Where(combined ?? intf);
					}

					return query;
				}
			}
					
			/// <summary>
			/// Same pipeline as FileIdColumn, with FileKey as the base order key.
			/// </summary>
			public class AppIdColumn<ItemType> : DataSourceBase<ItemType> where ItemType : AppEntry
			{
				
				/// <summary>
				/// Column names that drive both the appended sorters and BuildFilter; null or empty
				/// skips the append step but is still passed to BuildFilter.
				/// </summary>
				protected string[] FilterValues = null;
				
				public AppIdColumn(string[] filterValues)
				{
					this.FilterValues = filterValues;
				}

				/// <summary>
				/// The copy shares the same FilterValues array and carries ParameterExpr over.
				/// </summary>
				public override QueryTemplate Clone()
				{
					return new AppIdColumn<ItemType>(this.FilterValues) { ParameterExpr = ParameterExpr };
				}
				
				public override IEnumerable<ItemType> EnumerateEntries(AppEntry entry, out bool result)
				{
					IEnumerable<ItemType> query;
					IEnumerable<FileNode> ntvc;
					FileNode[] nna;
					bool els;
					AppendResult rs;
					result = true;

					if (QueryContext.SortAscending)
					{
						// Base order here is the FileKey string.
						if (Source is IQueryable<ItemType>)
			query = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy<ItemType, string>((d) => d.FileKey);
		else
			query = ((IEnumerable<ItemType>)Source).OrderBy((d) => d.FileKey);
					}
					else
					{
						if (Source is IQueryable<ItemType>)
			query = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending<ItemType, string>((d) => d.FileKey);
		else
			query = ((IEnumerable<ItemType>)Source).OrderByDescending((d) => d.FileKey);
					}					
					if (QueryContext.SortColumn != null)
					{
						QueryContext.SortColumn.Sorter.ApplyTo<ItemType>(ref query, out result);
						if (!result)
							return null;
					}
	
					if (FilterValues != null && FilterValues.Length > 0)
					{
						// Names are matched by exact string equality via Contains on the array.
						ntvc = QueryContext.Columns.Where((d) => FilterValues.Contains(d.Name));
						nna = QueryContext.SortedColumns;

						foreach (FileNode nv in ntvc)
						{
							if (nv.IsHidden || (nv.Parent != null && nv.Parent.IsHidden))
								continue;

							els = false;
	
							foreach (FileNode n in nna)
							{
								if (n.Name == nv.Name)
								{
									els = true;
					
									break;
								}
							}

							if (!els)
							{
								nv.Sorter.Append<ItemType>(ref query, QueryContext.SortAscending, out rs, out result);
								if (!result)
									return null;
							}
						}
					}
								
					Expression<Func<ItemType, bool>> predicate = null;
					Func<ItemType, bool> intf = null;
					Func<ItemType, bool> combined = null;
					
					ParameterExpression parameter = PredicateExpression != null ?
						PredicateExpression.Parameters[0] :
						(parameterExpression ?? (parameterExpression = Expression.Parameter(typeof(ItemType), "d")));

					// BuildFilter receives this instance's FilterValues and the shared parameter;
					// on false the method returns null.
					BuildFilter(entry, FilterValues, parameter, out predicate, out intf, out result);

					if (!result)
						return null;

					if (PredicateExpression != null)
					{
						if (predicate != null)
						{
							BinaryExpression andexpr = Expression.AndAlso(predicate.Body, PredicateExpression.Body);
							predicate = Expression.Lambda<Func<ItemType, bool>>(andexpr, new ParameterExpression[] { parameter });
							combined = (d) => intf(d) && CompiledPredicate(d);
						}
						else
						{
							predicate = PredicateExpression;
							intf = CompiledPredicate;
						}
					}

					if (predicate != null)
					{
						if (query is IQueryable<ItemType>)
							query = ((IQueryable<ItemType>)query).AsQueryable().Where(predicate);
						else
							query = query.Where(combined ?? intf);
					}

					// The OrderBy and Where steps are deferred, so they run only when a caller
					// enumerates the returned query.
					return query;
				}
			}
					
			/// <summary>
			/// Same pipeline as FileIdColumn, with the nullable double NumericValue as the base
			/// order key.
			/// </summary>
			public class CompositeKeyColumn<ItemType> : DataSourceBase<ItemType> where ItemType : AppEntry
			{
				
				/// <summary>
				/// Column names that drive both the appended sorters and BuildFilter.
				/// </summary>
				protected string[] FilterValues = null;
				
				public CompositeKeyColumn(string[] filterValues)
				{
					this.FilterValues = filterValues;
				}

				public override QueryTemplate Clone()
				{
					// The copy shares the same FilterValues array and carries ParameterExpr over.
					return new CompositeKeyColumn<ItemType>(this.FilterValues) { ParameterExpr = ParameterExpr };
				}
				
				public override IEnumerable<ItemType> EnumerateEntries(AppEntry entry, out bool result)
				{
					IEnumerable<ItemType> query;
					IEnumerable<FileNode> ntvc;
					FileNode[] nna;
					bool els;
					AppendResult rs;
					result = true;

					if (QueryContext.SortAscending)
					{
						// In memory, the default comparer for double? puts null entries before
						// every value when ascending and after them when descending.
						if (Source is IQueryable<ItemType>)
			query = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy<ItemType, double?>((d) => d.NumericValue);
		else
			query = ((IEnumerable<ItemType>)Source).OrderBy((d) => d.NumericValue);
					}
					else
					{
						if (Source is IQueryable<ItemType>)
			query = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending<ItemType, double?>((d) => d.NumericValue);
		else
			query = ((IEnumerable<ItemType>)Source).OrderByDescending((d) => d.NumericValue);
					}					
					if (QueryContext.SortColumn != null)
					{
						QueryContext.SortColumn.Sorter.ApplyTo<ItemType>(ref query, out result);
						if (!result)
							return null;
					}
	
					if (FilterValues != null && FilterValues.Length > 0)
					{
						ntvc = QueryContext.Columns.Where((d) => FilterValues.Contains(d.Name));
						nna = QueryContext.SortedColumns;

						foreach (FileNode nv in ntvc)
						{
							if (nv.IsHidden || (nv.Parent != null && nv.Parent.IsHidden))
								continue;

							els = false;
	
							foreach (FileNode n in nna)
							{
								if (n.Name == nv.Name)
								{
									els = true;
					
									break;
								}
							}

							if (!els)
							{
								// Only the visible, not yet sorted columns get a sorter here; a
								// false result abandons the query.
								nv.Sorter.Append<ItemType>(ref query, QueryContext.SortAscending, out rs, out result);
								if (!result)
									return null;
							}
						}
					}
								
					Expression<Func<ItemType, bool>> predicate = null;
					Func<ItemType, bool> intf = null;
					Func<ItemType, bool> combined = null;
					
					ParameterExpression parameter = PredicateExpression != null ?
						PredicateExpression.Parameters[0] :
						(parameterExpression ?? (parameterExpression = Expression.Parameter(typeof(ItemType), "d")));

					BuildFilter(entry, FilterValues, parameter, out predicate, out intf, out result);

					if (!result)
						return null;

					if (PredicateExpression != null)
					{
						if (predicate != null)
						{
							// The filter body comes first in AndAlso, so it is evaluated before
							// PredicateExpression.
							BinaryExpression andexpr = Expression.AndAlso(predicate.Body, PredicateExpression.Body);
							predicate = Expression.Lambda<Func<ItemType, bool>>(andexpr, new ParameterExpression[] { parameter });
							combined = (d) => intf(d) && CompiledPredicate(d);
						}
						else
						{
							predicate = PredicateExpression;
							intf = CompiledPredicate;
						}
					}

					if (predicate != null)
					{
						if (query is IQueryable<ItemType>)
							query = ((IQueryable<ItemType>)query).AsQueryable().Where(predicate);
						else
							query = query.Where(combined ?? intf);
					}

					// Returns the query or, when an earlier step failed, null with result false.
					return query;
				}
			}
					
			public partial class CompositeKeyLookup<ItemType> : DataSourceBase<ItemType> where ItemType : AppEntry
			{
				
				/// <summary>
				/// Column names that drive both the appended sorters and BuildFilter.
				/// </summary>
				protected string[] FilterValues = null;
				
				public CompositeKeyLookup(string[] filterValues)
				{
					this.FilterValues = filterValues;
				}

				public override QueryTemplate Clone()
				{
					// The copy shares the same FilterValues array and carries ParameterExpr over.
					return new CompositeKeyLookup<ItemType>(this.FilterValues) { ParameterExpr = ParameterExpr };
				}
				
				public override IEnumerable<ItemType> EnumerateEntries(AppEntry entry, out bool result)
				{
					IEnumerable<ItemType> query;
					IEnumerable<FileNode> ntvc;
					FileNode[] nna;
					bool els;
					AppendResult rs;
					result = true;

					if (QueryContext.SortAscending)
					{
						// Base order here is the TertiaryKey string.
						if (Source is IQueryable<ItemType>)
			query = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy<ItemType, string>((d) => d.TertiaryKey);
		else
			query = ((IEnumerable<ItemType>)Source).OrderBy((d) => d.TertiaryKey);
					}
					else
					{
						if (Source is IQueryable<ItemType>)
			query = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending<ItemType, string>((d) => d.TertiaryKey);
		else
			query = ((IEnumerable<ItemType>)Source).OrderByDescending((d) => d.TertiaryKey);
					}					
					if (QueryContext.SortColumn != null)
					{
						QueryContext.SortColumn.Sorter.ApplyTo<ItemType>(ref query, out result);
						if (!result)
							return null;
					}
	
					if (FilterValues != null && FilterValues.Length > 0)
					{
						ntvc = QueryContext.Columns.Where((d) => FilterValues.Contains(d.Name));
						nna = QueryContext.SortedColumns;

						foreach (FileNode nv in ntvc)
						{
							if (nv.IsHidden || (nv.Parent != null && nv.Parent.IsHidden))
								continue;

							els = false;
	
							foreach (FileNode n in nna)
							{
								if (n.Name == nv.Name)
								{
									els = true;
					
									break;
								}
							}

							if (!els)
							{
								// The same direction flag is passed, so appended sorts follow the
								// TertiaryKey order's direction.
								nv.Sorter.Append<ItemType>(ref query, QueryContext.SortAscending, out rs, out result);
								if (!result)
									return null;
							}
						}
					}
								
					Expression<Func<ItemType, bool>> predicate = null;
					Func<ItemType, bool> intf = null;
					Func<ItemType, bool> combined = null;
					
					ParameterExpression parameter = PredicateExpression != null ?
						PredicateExpression.Parameters[0] :
						(parameterExpression ?? (parameterExpression = Expression.Parameter(typeof(ItemType), "d")));

					BuildFilter(entry, FilterValues, parameter, out predicate, out intf, out result);

					if (!result)
						return null;

					if (PredicateExpression != null)
					{
						if (predicate != null)
						{
							BinaryExpression andexpr = Expression.AndAlso(predicate.Body, PredicateExpression.Body);
							predicate = Expression.Lambda<Func<ItemType, bool>>(andexpr, new ParameterExpression[] { parameter });
							combined = (d) => intf(d) && CompiledPredicate(d);
						}
						else
						{
							predicate = PredicateExpression;
							intf = CompiledPredicate;
						}
					}

					if (predicate != null)
					{
						// An IQueryable query gets the expression so the provider can translate
						// the filter; otherwise the delegate runs in memory.
						if (query is IQueryable<ItemType>)
							query = ((IQueryable<ItemType>)query).AsQueryable().Where(predicate);
						else
							query = query.Where(combined ?? intf);
					}

					// The query is returned unexecuted, so callers must check result before using
					// it, since it is null on failure.
					return query;
				}
			}
					
			#pragma warning restore 1591
		}
	}
}
#pragma warning restore 1591
