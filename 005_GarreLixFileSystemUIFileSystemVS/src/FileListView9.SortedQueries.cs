/*
 * Defines query classes nested in FileListView9 that turn a Source sequence of file entries into
 * an ordered, filtered sequence. Each Enumerate first orders Source by one fixed entry property in
 * the direction given by QueryContext, and keeps the pipeline as IQueryable when Source is one. It
 * then lets the context's sort column, plus any named column that is not excluded and not already
 * sorted, add its own sorter. Next it asks BuildPredicate for a filter over the named columns,
 * ANDs that with any preset FilterExpression, and applies the result. If any stage reports
 * failure, succeeded is false and the method returns null.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView9 : DependencyObject, IPagedDocument
	{
		public partial class NullableBoolSortedQuery<ItemType> : FileListView9.FileQueryBase<ItemType>
			where ItemType: IFileEntry
		{
			/// <summary>
			/// The stages run in a fixed order: base ordering, the context's sort column, extra
			/// column sorters, then filtering. A failure from ApplyTo, Append or BuildPredicate
			/// stops the run and yields null.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out Boolean succeeded)
			{
				IEnumerable<ItemType> items;
				IEnumerable<FileNode> selectedNodes;
				FileNode[] sortedNodes;
				Boolean alreadySorted;
				AppendResult appendResult;
				Expression<Func<ItemType, bool>> filterExpression;
				Func<ItemType, bool> combinedPredicate;
				Func<ItemType, bool> predicate;
				ParameterExpression filterParameter;
				succeeded = true;
				IEnumerable<ItemType> output;
				// The outer test picks the direction. The inner test keeps an IQueryable source
				// queryable, so the key lambda reaches its provider as an expression tree; any
				// other source is ordered in memory. The key is CompressedProperty, read through
				// FileEntry7 and IFileEntry.
				if (QueryContext.SortAscending)
				    if (Source is IQueryable<ItemType>)
				        items = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileEntry7)).CompressedProperty);
				else
				    items = Source.OrderBy(d => ((IFileEntry)(d as FileEntry7)).CompressedProperty);
				else
				    if (Source is IQueryable<ItemType>)
				        items = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileEntry7)).CompressedProperty);
				else
				    items = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry7)).CompressedProperty);
				// The active sort column may replace items through the ref parameter. If it fails,
				// the method returns before any column sorters or filters are added.
				if (QueryContext.SortColumn != null) {
				    QueryContext.SortColumn.Sorter.ApplyTo(ref items, out succeeded);
				    if (!succeeded)
				        return null;
				}
				// Only columns named in FilterNames get extra sorters. A null or empty array goes
				// straight to filtering.
				if (FilterNames != null && FilterNames.Length > 0) {
				    FileNode[] allColumns = QueryContext.AllColumns;
				    // Names match with exact, case-sensitive string equality. The loop follows
				    // AllColumns order rather than FilterNames order, and a name with no matching
				    // column is ignored.
				    selectedNodes = allColumns.Where(d => FilterNames.Contains(d.Name));
				    sortedNodes = QueryContext.SortedColumns;
				    foreach (FileNode node in selectedNodes) {
				        // A column is skipped when it or its direct parent is excluded; only one
				        // parent level is checked.
				        if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
				            continue;
				        alreadySorted = false;
				        // A linear scan by name, so a column that is already in SortedColumns is
				        // not added as a sort key a second time.
				        foreach (FileNode sorted in sortedNodes)
				            if (sorted.Name == node.Name) {
				                alreadySorted = true;
				                break;
				            }
				        if (!alreadySorted) {
				            // Sorters are appended in AllColumns order and all use the context's
				            // direction, wrapped as a nullable bool.
				            node.Sorter.Append(ref items, new Boolean? (QueryContext.SortAscending), out appendResult, out succeeded);
				            if (!succeeded)
				                return null;
				        }
				    }
				}
				filterExpression = null;
				predicate = null;
				combinedPredicate = null;
				// Reusing the preset filter's own parameter lets BuildPredicate's body and
				// FilterExpression.Body share one lambda parameter when they are joined below.
				// Without a preset filter, a parameter named d is created once and cached in
				// parameter for later calls.
				if (FilterExpression != null)
				    filterParameter = FilterExpression.Parameters[0]; else
				    filterParameter = parameter = (parameter ?? System.Linq.Expressions.Expression.Parameter(typeof (ItemType), "d"));
				// BuildPredicate returns an expression form and a delegate form of the filter for
				// the names and entry, so either kind of pipeline can be filtered.
				BuildPredicate(entry, FilterNames, filterParameter, out filterExpression, out predicate, out succeeded);
				if (!succeeded)
				    output = null; else
				{
				    // When both filters exist, their bodies are joined with AndAlso, the built
				    // filter first. Because AndAlso short-circuits, FilterExpression's body is
				    // evaluated only for items the built filter accepts, and the combined delegate
				    // keeps that same order.
				    if (FilterExpression != null) {
				        if (filterExpression != null) {
				            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), filterParameter);
				            combinedPredicate = d => predicate(d) && FilterPredicate(d);
				        }
				        else {
				            // Only the preset filter applies, so its expression and delegate are
				            // used unchanged.
				            filterExpression = FilterExpression;
				            predicate = FilterPredicate;
				        }
				    }
				    // With no filter expression, items are returned in their sorted order.
				    if (filterExpression != null) {
				        // Queryable items receive the expression so their provider can translate
				        // it. In-memory items use the combined delegate when both filters exist,
				        // and predicate otherwise.
				        if (items is IQueryable<ItemType>)
				            items = ((IQueryable<ItemType>)items).Where(filterExpression);
				        else
				            items = items.Where(combinedPredicate ?? predicate);
				    }
				    output = items;
				}
				return output;
			}
		}
		/// <summary>
		/// Runs the same pipeline as NullableBoolSortedQuery, with DeviceProperty as the base key
		/// and column names taken from the constructor.
		/// </summary>
		public class SecondarySortedQuery<ItemType> : FileListView9.FileQueryBase<ItemType>
			where ItemType: IFileEntry
		{
			/// <summary>
			/// Column names that select extra sorters and are passed to BuildPredicate; null or
			/// empty turns the extra sorters off.
			/// </summary>
			protected string[] NameFilters = null;
			/// <summary>
			/// Only the array reference is stored, so later changes to the caller's array show up
			/// in this query.
			/// </summary>
			public SecondarySortedQuery (string[] names)
			{
				this.NameFilters = names;
			}
			/// <summary>
			/// Only the same NameFilters array and ParameterExpr are passed to the new instance
			/// here.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView9.SecondarySortedQuery<ItemType>(NameFilters) { ParameterExpr = ParameterExpr };
			}
			/// <summary>
			/// The stages match NullableBoolSortedQuery.Enumerate exactly, differing only in the
			/// base key and the name source. A change to one of the three Enumerate bodies should
			/// be made in the others too.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out Boolean succeeded)
			{
				IEnumerable<ItemType> items;
				IEnumerable<FileNode> selectedNodes;
				FileNode[] sortedNodes;
				Boolean alreadySorted;
				AppendResult appendResult;
				Expression<Func<ItemType, bool>> filterExpression;
				Func<ItemType, bool> combinedPredicate;
				Func<ItemType, bool> predicate;
				ParameterExpression filterParameter;
				succeeded = true;
				IEnumerable<ItemType> output;
				// Base key is DeviceProperty. An IQueryable source stays queryable; any other
				// source is ordered with Enumerable.
				if (QueryContext.SortAscending)
				    if (Source is IQueryable<ItemType>)
				        items = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileEntry7)).DeviceProperty);
				else
				    items = Source.OrderBy(d => ((IFileEntry)(d as FileEntry7)).DeviceProperty);
				else
				    if (Source is IQueryable<ItemType>)
				        items = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileEntry7)).DeviceProperty);
				else
				    items = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry7)).DeviceProperty);
				// A failure from the active sort column ends the run with null.
				if (QueryContext.SortColumn != null) {
				    QueryContext.SortColumn.Sorter.ApplyTo(ref items, out succeeded);
				    if (!succeeded)
				        return null;
				}
				if (NameFilters != null && NameFilters.Length > 0) {
				    FileNode[] allColumns = QueryContext.AllColumns;
				    selectedNodes = allColumns.Where(d => NameFilters.Contains(d.Name));
				    sortedNodes = QueryContext.SortedColumns;
				    foreach (FileNode node in selectedNodes) {
				        // An excluded column, or a column whose direct parent is excluded, adds no
				        // sorter.
				        if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
				            continue;
				        alreadySorted = false;
				        foreach (FileNode sorted in sortedNodes)
				            if (sorted.Name == node.Name) {
				                alreadySorted = true;
				                break;
				            }
				        if (!alreadySorted) {
				            // Adds a key for a named column that is not yet in SortedColumns.
				            node.Sorter.Append(ref items, new Boolean? (QueryContext.SortAscending), out appendResult, out succeeded);
				            if (!succeeded)
				                return null;
				        }
				    }
				}
				filterExpression = null;
				predicate = null;
				combinedPredicate = null;
				// Sharing one parameter lets the two filter bodies be combined into a single
				// lambda.
				if (FilterExpression != null)
				    filterParameter = FilterExpression.Parameters[0]; else
				    filterParameter = parameter = (parameter ?? System.Linq.Expressions.Expression.Parameter(typeof (ItemType), "d"));
				// If BuildPredicate fails, null is returned with succeeded false.
				BuildPredicate(entry, NameFilters, filterParameter, out filterExpression, out predicate, out succeeded);
				if (!succeeded)
				    output = null; else
				{
				    // The built filter is evaluated before FilterExpression in both the expression
				    // form and the delegate form.
				    if (FilterExpression != null) {
				        if (filterExpression != null) {
				            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), filterParameter);
				            combinedPredicate = d => predicate(d) && FilterPredicate(d);
				        }
				        else {
				            filterExpression = FilterExpression;
				            predicate = FilterPredicate;
				        }
				    }
				    if (filterExpression != null) {
				        // The expression goes to queryables; the delegate goes to in-memory
				        // sequences.
				        if (items is IQueryable<ItemType>)
				            items = ((IQueryable<ItemType>)items).Where(filterExpression);
				        else
				            items = items.Where(combinedPredicate ?? predicate);
				    }
				    output = items;
				}
				return output;
			}
		}
		/// <summary>
		/// Runs the same pipeline with TertiaryProperty as the base ordering key.
		/// </summary>
		public class LimitSelector<ItemType> : FileListView9.FileQueryBase<ItemType>
			where ItemType: IFileEntry
		{
			/// <summary>
			/// Names selecting extra sorters and filter columns, as in SecondarySortedQuery.
			/// </summary>
			protected string[] NameFilters = null;
			public LimitSelector (string[] names)
			{
				this.NameFilters = names;
			}
			/// <summary>
			/// Only the same name array and ParameterExpr are passed to the new instance here.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView9.LimitSelector<ItemType>(NameFilters) { ParameterExpr = ParameterExpr };
			}
			/// <summary>
			/// The stages match the other Enumerate methods; only the base key differs.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out Boolean succeeded)
			{
				IEnumerable<ItemType> items;
				IEnumerable<FileNode> selectedNodes;
				FileNode[] sortedNodes;
				Boolean alreadySorted;
				AppendResult appendResult;
				Expression<Func<ItemType, bool>> filterExpression;
				Func<ItemType, bool> combinedPredicate;
				Func<ItemType, bool> predicate;
				ParameterExpression filterParameter;
				succeeded = true;
				IEnumerable<ItemType> output;
				// Base key is TertiaryProperty, ascending or descending according to QueryContext.
				if (QueryContext.SortAscending)
				    if (Source is IQueryable<ItemType>)
				        items = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileEntry7)).TertiaryProperty);
				else
				    items = Source.OrderBy(d => ((IFileEntry)(d as FileEntry7)).TertiaryProperty);
				else
				    if (Source is IQueryable<ItemType>)
				        items = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileEntry7)).TertiaryProperty);
				else
				    items = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry7)).TertiaryProperty);
				if (QueryContext.SortColumn != null) {
				    QueryContext.SortColumn.Sorter.ApplyTo(ref items, out succeeded);
				    if (!succeeded)
				        return null;
				}
				// With null or empty NameFilters, no column sorters are appended.
				if (NameFilters != null && NameFilters.Length > 0) {
				    FileNode[] allColumns = QueryContext.AllColumns;
				    selectedNodes = allColumns.Where(d => NameFilters.Contains(d.Name));
				    sortedNodes = QueryContext.SortedColumns;
				    foreach (FileNode node in selectedNodes) {
				        // Exclusion is checked on the column and on its direct parent only.
				        if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
				            continue;
				        alreadySorted = false;
				        foreach (FileNode sorted in sortedNodes)
				            if (sorted.Name == node.Name) {
				                alreadySorted = true;
				                break;
				            }
				        if (!alreadySorted) {
				            // The new key uses the same direction as the base ordering.
				            node.Sorter.Append(ref items, new Boolean? (QueryContext.SortAscending), out appendResult, out succeeded);
				            if (!succeeded)
				                return null;
				        }
				    }
				}
				filterExpression = null;
				predicate = null;
				combinedPredicate = null;
				if (FilterExpression != null)
				    filterParameter = FilterExpression.Parameters[0]; else
				    filterParameter = parameter = (parameter ?? System.Linq.Expressions.Expression.Parameter(typeof (ItemType), "d"));
				// The filter's expression and delegate come from the same names and entry.
				BuildPredicate(entry, NameFilters, filterParameter, out filterExpression, out predicate, out succeeded);
				if (!succeeded)
				    output = null; else
				{
				    if (FilterExpression != null) {
				        if (filterExpression != null) {
				            // Both bodies reuse filterParameter, so the joined lambda has a single
				            // bound parameter.
				            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), filterParameter);
				            combinedPredicate = d => predicate(d) && FilterPredicate(d);
				        }
				        else {
				            filterExpression = FilterExpression;
				            predicate = FilterPredicate;
				        }
				    }
				    if (filterExpression != null) {
				        // Queryable items take the expression; other items take the combined
				        // delegate or predicate.
				        if (items is IQueryable<ItemType>)
				            items = ((IQueryable<ItemType>)items).Where(filterExpression);
				        else
				            items = items.Where(combinedPredicate ?? predicate);
				    }
				    output = items;
				}
				return output;
			}
		}
		public partial class FlagQueryClone<ItemType> : FileListView9.FileQueryBase<ItemType>
			where ItemType: IFileEntry
		{
			/// <summary>
			/// Names given to the constructor and handed on to clones.
			/// </summary>
			protected string[] FilterNames = null;
			public FlagQueryClone (string[] names)
			{
				this.FilterNames = names;
			}
			/// <summary>
			/// Only the same name array reference and ParameterExpr are passed to the new instance
			/// here.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView9.FlagQueryClone<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
