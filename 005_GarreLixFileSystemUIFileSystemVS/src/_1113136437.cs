/*
 * Builds sorted, filtered queries over file entries for the list view, in classes named for the
 * first to fourth keys. Each Enumerate shown orders Source on its key flag of FileEntry7, in the
 * direction given by QueryContext.IsAscending. The current sort column's Sorter then refines that
 * order, and sorters are appended for filter-named columns that are neither excluded nor already
 * sorted. Last, the predicate from BuildPredicate is ANDed with any FilterExpression and applied
 * with Where. An IQueryable source stays on the expression path, other sequences use delegates,
 * and any step that reports ok false makes Enumerate return null.
 */
using System;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    partial class FileListView9 {
    public partial class FirstKeyQuery<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : IFileEntry {
		/// <summary>
		/// Returns a deferred query, or null with ok false when ApplyTo, an Append or
		/// BuildPredicate fails; entry is used only by BuildPredicate.
		/// </summary>
		public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
{ IEnumerable<ItemType> items;
ok = true;
	IEnumerable<ItemType> result;
	// Direction comes from the shared QueryContext: with IsAscending false the flag order is
	// descending, and the appended column sorters below get the same direction.
	if (QueryContext.IsAscending) {
		// Using the IQueryable overload keeps the key selector an expression tree that the
		// provider can translate; the other branch sorts in memory through a delegate.
		if (Source is IQueryable<ItemType>)
			items = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderBy( (ItemType d) => (d as FileEntry7).FirstKeyFlag);
		else
			items = Source.OrderBy( (ItemType d) => (d as FileEntry7).FirstKeyFlag);
	}
	else {
		if (Source is IQueryable<ItemType>)
			items = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderByDescending( (ItemType d) => (d as FileEntry7).FirstKeyFlag);
		else
			items = Source.OrderByDescending( (ItemType d) => (d as FileEntry7).FirstKeyFlag);
	}
	// ApplyTo may replace items through ref and sets ok, so a failure here stops the pipeline
	// before any further step is built.
	if (QueryContext.SortColumn != null) {
		QueryContext.SortColumn.Sorter.ApplyTo<ItemType>( ref items, out ok );
		if (!ok) {
			return null;
		}
	}
	// Example: with FilterNames {"Size","Date"}, "Date" already in SortedColumns and Size not
	// excluded, only Size's sorter is appended.
	if (FilterNames != null && FilterNames.Length > 0) {
		FileNode[] allColumns = QueryContext.AllColumns;
		// Columns are taken in AllColumns order, so sorters are appended in that order, not in the
		// order of FilterNames.
		IEnumerable<FileNode> columns = allColumns.Where<FileNode>( (FileNode d) => FilterNames.Contains(d.Name) );
		FileNode[] sortedColumns = QueryContext.SortedColumns;
		foreach (FileNode column in columns) {
			// Only the column and its direct parent are checked for exclusion; higher ancestors
			// are not.
			if ((column.IsExcluded) || (column.Parent != null && column.Parent.IsExcluded))
				continue;
			// Matching is by Name, so a different FileNode with the same name still counts as
			// already sorted.
			bool alreadySorted = false;
			foreach (FileNode sorted in sortedColumns) {
				if (sorted.Name == column.Name) {
					alreadySorted = true;
					break;
				}
			}
			if (!alreadySorted) {
				AppendResult appendResult;
				column.Sorter.Append<ItemType>( ref items, QueryContext.IsAscending, out appendResult, out ok);
				if (!ok) {
					return null;
				}
			}
		}
	}
	System.Linq.Expressions.Expression<System.Func<ItemType,bool>> predicateExpression = null;
	System.Func<ItemType,bool> predicate = null;
	// The parameter of FilterExpression must be reused because its Body refers to that exact
	// ParameterExpression, and the lambda built below has only param. Without a FilterExpression,
	// the parameter is created once and cached for later calls.
	ParameterExpression param =  FilterExpression != null ? FilterExpression.Parameters[0] : parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
	BuildPredicate(entry, FilterNames, param, out predicateExpression, out predicate, out ok );
	if (!ok)
		result = null;
	else {
		// Both forms are kept in step so that whichever Where overload runs below sees the same
		// condition.
		if (FilterExpression != null) {
			if (predicateExpression != null) {
				BinaryExpression combined = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body);
				predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combined, new ParameterExpression[1] { param } );
				// The old delegate is copied to a local first, because a lambda that captured
				// predicate would call itself. && short-circuits, so FilterPredicate runs only on
				// entries the built predicate accepts.
				System.Func<ItemType,bool> builtPredicate = predicate;
				predicate = (ItemType d) => builtPredicate(d) && FilterPredicate(d);
			}
			else
			{
				predicateExpression = FilterExpression;
				predicate = FilterPredicate;
			}
		}
		// When neither BuildPredicate nor FilterExpression gives a condition, the sorted items are
		// returned unfiltered.
		if (predicateExpression != null)
			if (items is IQueryable<ItemType>) items = ((IQueryable<ItemType>)items).Where<ItemType>(predicateExpression); else items = items.Where<ItemType>(predicate);
		result = items;
	}
return result;
}
	}
    /// <summary>
    /// Same pipeline as FirstKeyQuery, ordered on SecondKeyFlag.
    /// </summary>
    public class SecondKeyQuery<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : IFileEntry {
		/// <summary>
		/// Column names used both to choose sorters and as input to BuildPredicate; null or empty
		/// skips the sorter step.
		/// </summary>
		protected string[] FilterNames = null;
		public SecondKeyQuery(string[] filterNames) { FilterNames = filterNames; }
		/// <summary>
		/// The clone shares the same FilterNames array rather than a copy, and carries over
		/// ParameterExpr.
		/// </summary>
		public override IQueryCopy Clone() {
		return new FileListView9.SecondKeyQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
		}
		/// <summary>
		/// ok starts true and is overwritten by each step that reports it, so its final value
		/// reflects the last step reached.
		/// </summary>
		public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
{ IEnumerable<ItemType> items;
ok = true;
	IEnumerable<ItemType> result;
	if (QueryContext.IsAscending) {
		if (Source is IQueryable<ItemType>)
			items = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderBy( (ItemType d) => (d as FileEntry7).SecondKeyFlag);
		else
			items = Source.OrderBy( (ItemType d) => (d as FileEntry7).SecondKeyFlag);
	}
	else {
		if (Source is IQueryable<ItemType>)
			items = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderByDescending( (ItemType d) => (d as FileEntry7).SecondKeyFlag);
		else
			items = Source.OrderByDescending( (ItemType d) => (d as FileEntry7).SecondKeyFlag);
	}
	if (QueryContext.SortColumn != null) {
		QueryContext.SortColumn.Sorter.ApplyTo<ItemType>( ref items, out ok );
		if (!ok) {
			return null;
		}
	}
	if (FilterNames != null && FilterNames.Length > 0) {
		FileNode[] allColumns = QueryContext.AllColumns;
		// Where keeps AllColumns order, which sets the order in which sorters are appended.
		IEnumerable<FileNode> columns = allColumns.Where<FileNode>( (FileNode d) => FilterNames.Contains(d.Name) );
		FileNode[] sortedColumns = QueryContext.SortedColumns;
		foreach (FileNode column in columns) {
			if ((column.IsExcluded) || (column.Parent != null && column.Parent.IsExcluded))
				continue;
			bool alreadySorted = false;
			foreach (FileNode sorted in sortedColumns) {
				if (sorted.Name == column.Name) {
					alreadySorted = true;
					break;
				}
			}
			if (!alreadySorted) {
				AppendResult appendResult;
				column.Sorter.Append<ItemType>( ref items, QueryContext.IsAscending, out appendResult, out ok);
				if (!ok) {
					return null;
				}
			}
		}
	}
	System.Linq.Expressions.Expression<System.Func<ItemType,bool>> predicateExpression = null;
	System.Func<ItemType,bool> predicate = null;
	// Same parameter rule as in FirstKeyQuery: the combined lambda must use the parameter that
	// FilterExpression's body already references.
	ParameterExpression param =  FilterExpression != null ? FilterExpression.Parameters[0] : parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
	BuildPredicate(entry, FilterNames, param, out predicateExpression, out predicate, out ok );
	if (!ok)
		result = null;
	else {
		if (FilterExpression != null) {
			if (predicateExpression != null) {
				BinaryExpression combined = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body);
				predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combined, new ParameterExpression[1] { param } );
				System.Func<ItemType,bool> builtPredicate = predicate;
				// builtPredicate is captured so that the new delegate does not refer back to
				// itself.
				predicate = (ItemType d) => builtPredicate(d) && FilterPredicate(d);
			}
			else
			{
				predicateExpression = FilterExpression;
				predicate = FilterPredicate;
			}
		}
		if (predicateExpression != null)
			if (items is IQueryable<ItemType>) items = ((IQueryable<ItemType>)items).Where<ItemType>(predicateExpression); else items = items.Where<ItemType>(predicate);
		result = items;
	}
return result;
}
	}
    /// <summary>
    /// Third variant, ordered on ThirdKeyFlag; every later step matches the second key query.
    /// </summary>
    public class ThirdKeyQuery<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : IFileEntry {
		protected string[] FilterNames = null;
		public ThirdKeyQuery(string[] filterNames) { FilterNames = filterNames; }
		/// <summary>
		/// As in the other clones, FilterNames is passed by reference and ParameterExpr is copied
		/// over.
		/// </summary>
		public override IQueryCopy Clone() {
		return new FileListView9.ThirdKeyQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
		}
		public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
{ IEnumerable<ItemType> items;
ok = true;
	IEnumerable<ItemType> result;
	// The flag ordering comes first, so ApplyTo and the appended sorters work on an already
	// ordered sequence.
	if (QueryContext.IsAscending) {
		if (Source is IQueryable<ItemType>)
			items = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderBy( (ItemType d) => (d as FileEntry7).ThirdKeyFlag);
		else
			items = Source.OrderBy( (ItemType d) => (d as FileEntry7).ThirdKeyFlag);
	}
	else {
		if (Source is IQueryable<ItemType>)
			items = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>().OrderByDescending( (ItemType d) => (d as FileEntry7).ThirdKeyFlag);
		else
			items = Source.OrderByDescending( (ItemType d) => (d as FileEntry7).ThirdKeyFlag);
	}
	if (QueryContext.SortColumn != null) {
		QueryContext.SortColumn.Sorter.ApplyTo<ItemType>( ref items, out ok );
		if (!ok) {
			return null;
		}
	}
	if (FilterNames != null && FilterNames.Length > 0) {
		FileNode[] allColumns = QueryContext.AllColumns;
		IEnumerable<FileNode> columns = allColumns.Where<FileNode>( (FileNode d) => FilterNames.Contains(d.Name) );
		FileNode[] sortedColumns = QueryContext.SortedColumns;
		foreach (FileNode column in columns) {
			if ((column.IsExcluded) || (column.Parent != null && column.Parent.IsExcluded))
				continue;
			bool alreadySorted = false;
			foreach (FileNode sorted in sortedColumns) {
				if (sorted.Name == column.Name) {
					alreadySorted = true;
					break;
				}
			}
			if (!alreadySorted) {
				AppendResult appendResult;
				column.Sorter.Append<ItemType>( ref items, QueryContext.IsAscending, out appendResult, out ok);
				if (!ok) {
					return null;
				}
			}
		}
	}
	System.Linq.Expressions.Expression<System.Func<ItemType,bool>> predicateExpression = null;
	System.Func<ItemType,bool> predicate = null;
	ParameterExpression param =  FilterExpression != null ? FilterExpression.Parameters[0] : parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
	// A failure here gives a null result, even though the sorting above succeeded.
	BuildPredicate(entry, FilterNames, param, out predicateExpression, out predicate, out ok );
	if (!ok)
		result = null;
	else {
		if (FilterExpression != null) {
			if (predicateExpression != null) {
				BinaryExpression combined = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body);
				predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combined, new ParameterExpression[1] { param } );
				System.Func<ItemType,bool> builtPredicate = predicate;
				predicate = (ItemType d) => builtPredicate(d) && FilterPredicate(d);
			}
			else
			{
				predicateExpression = FilterExpression;
				predicate = FilterPredicate;
			}
		}
		if (predicateExpression != null)
			if (items is IQueryable<ItemType>) items = ((IQueryable<ItemType>)items).Where<ItemType>(predicateExpression); else items = items.Where<ItemType>(predicate);
		result = items;
	}
return result;
}
	}
    public partial class FourthKeyQuery<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : IFileEntry {
		/// <summary>
		/// Set only through the constructor here; Clone hands the same array to the copy.
		/// </summary>
		protected string[] FilterNames = null;
		public FourthKeyQuery(string[] filterNames) { FilterNames = filterNames; }
		/// <summary>
		/// Builds a new FourthKeyQuery over the same FilterNames and ParameterExpr.
		/// </summary>
		public override IQueryCopy Clone() {
		return new FileListView9.FourthKeyQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
		}
	}
}
}
