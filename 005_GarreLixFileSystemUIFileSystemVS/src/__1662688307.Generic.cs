/*
 * Nested query classes that turn a source sequence of file entries into an ordered, filtered
 * sequence. Each Enumerate orders Source by one text property of FileRecord29 in the direction
 * QueryContext.IsAscending gives. It then lets the group-by node's sorter reorder the result and
 * appends sorts for requested field nodes that QueryContext.SortNodes does not already hold. Last,
 * it ANDs the predicate from BuildPredicate with FilterExpression. A queryable source stays
 * queryable so the expression tree can be translated, while other sources use compiled delegates,
 * and any failing step makes Enumerate return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView16 : DependencyObject, /**/IPagedDocument
	{
		#region Sub Classes

		public partial class NameSortQuery<ItemType> : FileQueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Primary key is DisplayName, read through an as-cast to FileRecord29; the field names
			/// used for secondary sorts and filtering come from FieldNames.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
			IEnumerable<ItemType> result;

			// The IQueryable branch keeps the ordering inside the expression tree instead of
			// falling back to in-memory LINQ to Objects.
			if (QueryContext.IsAscending)
				if (this.Source is IQueryable<ItemType>)
					result = ((IQueryable<ItemType>)(this.Source)).AsQueryable().OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).DisplayName);
				else
					result = this.Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).DisplayName);
			else
				if (this.Source is IQueryable<ItemType>)
					result = ((IQueryable<ItemType>)(this.Source)).AsQueryable().OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).DisplayName);
				else
					result = this.Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).DisplayName);
				// This runs after either branch, so succeeded stays true when no group node, field
				// names or failing predicate step changes it.
				succeeded = true;

			if (QueryContext.GroupByNode != null)
			{
				// The sorter gets result by ref, so it may replace the sequence; a false succeeded
				// aborts the whole query.
				QueryContext.GroupByNode.Sorter.ApplyOrder(ref result, out succeeded);
				if (!succeeded)
					return null;
			}

			// Field nodes are walked in the order of QueryContext.AllNodes, not of FieldNames.
			// Example: with FieldNames {"Size","Date"} and "Date" already in SortNodes, only the
			// Size node's sorter is appended.
			if (FieldNames != null && FieldNames.Length > 0)
			{
				var fieldNodes = QueryContext.AllNodes.Where(d => FieldNames.Contains(d.Name));
				var sortNodes = QueryContext.SortNodes;
				foreach (var node in fieldNodes)
				{
					// A node is skipped if it or its direct parent is excluded; only one parent
					// level is checked.
					if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
						continue;
					bool alreadySorted = false;
					foreach (var sortNode in sortNodes)
						if (sortNode.Name == node.Name)
						{
							alreadySorted = true;
							break;
						}
					if (!alreadySorted)
					{
						AppendResult appendResult;
						// Each appended sorter sees the result left by the previous one, so the
						// node order sets the tie-break precedence.
						node.Sorter.Append(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
						if (!succeeded)
							return null;
					}
				}
			}

			Expression<Func<ItemType, bool>> predicateExpr = null;
			Func<ItemType, bool> predicate = null;
			// When FilterExpression exists, its own parameter must be used, because its body is
			// merged into the new lambda and would otherwise reference an unbound parameter.
			// Otherwise the cached parameter field is created once and reused across calls.
			var param = FilterExpression == null ? (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : FilterExpression.Parameters[0];
			// param is passed in so the built expression shares the parameter with
			// FilterExpression's body.
			BuildPredicate(entry, FieldNames, param, out predicateExpr, out predicate, out succeeded);
			if (!succeeded)
				return null;
			//Combine FilterExpression and the built predicate
			if (FilterExpression != null)
			{
				if (predicateExpr != null)
				{
					var body = System.Linq.Expressions.Expression.AndAlso(predicateExpr.Body, FilterExpression.Body);
					predicateExpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, param);
					// The current delegate is copied into basePredicate first; capturing predicate
					// itself would make the new delegate call itself once predicate is reassigned.
					var basePredicate = predicate;
					predicate = (Func<ItemType, bool>)delegate(ItemType d) { return basePredicate.Invoke(d) && FilterPredicate.Invoke(d); };
				}
				else
				{
					// With no built predicate, the filter stands alone in both its expression and
					// its delegate forms.
					predicateExpr = FilterExpression;
					predicate = FilterPredicate;
				}
			}
			// If both predicates are null, the ordered result is returned unfiltered.
			if (predicateExpr != null)
			{
				if (result is IQueryable<ItemType>)
					result = ((IQueryable<ItemType>)result).AsQueryable().Where(predicateExpr);
				else
					result = result.Where(predicate);
			}
			return result;
			}
		}

		/// <summary>
		/// Runs the same pipeline as NameSortQuery, but its primary key is DateText and its field
		/// names come from the constructor.
		/// </summary>
		public class DateQuery2<ItemType> : FileQueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// These names pick the field nodes for secondary sorts and are passed to
			/// BuildPredicate. When the array is null or empty, secondary sorts are skipped, but it
			/// is still handed to BuildPredicate.
			/// </summary>
			protected string[] NameFilter = null;

			public DateQuery2(string[] names)
			{
				NameFilter = names;
			}
			
			/// <summary>
			/// The copy shares the same NameFilter array and carries over ParameterExpr. No other
			/// state is set by this initializer.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new DateQuery2<ItemType>(NameFilter)
				{
					ParameterExpr = ParameterExpr
				};
			}

			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
			IEnumerable<ItemType> result;

			// DateText is a string, so the order is string order, not chronological order.
			if (QueryContext.IsAscending)
				if (this.Source is IQueryable<ItemType>)
					result = ((IQueryable<ItemType>)(this.Source)).AsQueryable().OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).DateText);
				else
					result = this.Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).DateText);
			else
				if (this.Source is IQueryable<ItemType>)
					result = ((IQueryable<ItemType>)(this.Source)).AsQueryable().OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).DateText);
				else
					result = this.Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).DateText);
				// As in NameSortQuery, success defaults to true before the optional steps.
				succeeded = true;

			if (QueryContext.GroupByNode != null)
			{
				QueryContext.GroupByNode.Sorter.ApplyOrder(ref result, out succeeded);
				if (!succeeded)
					return null;
			}

			if (NameFilter != null && NameFilter.Length > 0)
			{
				var fieldNodes = QueryContext.AllNodes.Where(d => NameFilter.Contains(d.Name));
				var sortNodes = QueryContext.SortNodes;
				foreach (var node in fieldNodes)
				{
					if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
						continue;
					bool alreadySorted = false;
					foreach (var sortNode in sortNodes)
						if (sortNode.Name == node.Name)
						{
							alreadySorted = true;
							break;
						}
					if (!alreadySorted)
					{
						AppendResult appendResult;
						node.Sorter.Append(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
						if (!succeeded)
							return null;
					}
				}
			}

			Expression<Func<ItemType, bool>> predicateExpr = null;
			Func<ItemType, bool> predicate = null;
			// The parameter rule is the same as in NameSortQuery: FilterExpression's parameter
			// wins, so the AndAlso body below stays bound.
			var param = FilterExpression == null ? (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : FilterExpression.Parameters[0];
			BuildPredicate(entry, NameFilter, param, out predicateExpr, out predicate, out succeeded);
			if (!succeeded)
				return null;
			//Combine FilterExpression and the built predicate
			if (FilterExpression != null)
			{
				if (predicateExpr != null)
				{
					var body = System.Linq.Expressions.Expression.AndAlso(predicateExpr.Body, FilterExpression.Body);
					predicateExpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, param);
					// The copy avoids a self-referencing delegate after predicate is reassigned.
					var basePredicate = predicate;
					predicate = (Func<ItemType, bool>)delegate(ItemType d) { return basePredicate.Invoke(d) && FilterPredicate.Invoke(d); };
				}
				else
				{
					predicateExpr = FilterExpression;
					predicate = FilterPredicate;
				}
			}
			if (predicateExpr != null)
			{
				if (result is IQueryable<ItemType>)
					result = ((IQueryable<ItemType>)result).AsQueryable().Where(predicateExpr);
				else
					result = result.Where(predicate);
			}
			return result;
			}
		}

		/// <summary>
		/// Same pipeline again, with SizeText as the primary key. Being text, "10 KB" sorts before
		/// "9 KB".
		/// </summary>
		public class FileIdSource1<ItemType> : FileQueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Feeds both the secondary-sort node selection and BuildPredicate, as in DateQuery2.
			/// </summary>
			protected string[] NameFilter = null;

			public FileIdSource1(string[] names)
			{
				NameFilter = names;
			}
			
			/// <summary>
			/// The clone shares the NameFilter array and copies ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileIdSource1<ItemType>(NameFilter)
				{
					ParameterExpr = ParameterExpr
				};
			}

			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
			IEnumerable<ItemType> result;

			// Ascending or descending comes from QueryContext, and the same flag is passed to
			// every appended sorter.
			if (QueryContext.IsAscending)
				if (this.Source is IQueryable<ItemType>)
					result = ((IQueryable<ItemType>)(this.Source)).AsQueryable().OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).SizeText);
				else
					result = this.Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).SizeText);
			else
				if (this.Source is IQueryable<ItemType>)
					result = ((IQueryable<ItemType>)(this.Source)).AsQueryable().OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).SizeText);
				else
					result = this.Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).SizeText);
				succeeded = true;

			if (QueryContext.GroupByNode != null)
			{
				QueryContext.GroupByNode.Sorter.ApplyOrder(ref result, out succeeded);
				if (!succeeded)
					return null;
			}

			if (NameFilter != null && NameFilter.Length > 0)
			{
				// Nodes named in NameFilter, in AllNodes order; a name with no matching node is
				// ignored.
				var fieldNodes = QueryContext.AllNodes.Where(d => NameFilter.Contains(d.Name));
				var sortNodes = QueryContext.SortNodes;
				foreach (var node in fieldNodes)
				{
					if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
						continue;
					bool alreadySorted = false;
					foreach (var sortNode in sortNodes)
						if (sortNode.Name == node.Name)
						{
							alreadySorted = true;
							break;
						}
					if (!alreadySorted)
					{
						AppendResult appendResult;
						// A failed append returns null and leaves succeeded false for the caller.
						node.Sorter.Append(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
						if (!succeeded)
							return null;
					}
				}
			}

			Expression<Func<ItemType, bool>> predicateExpr = null;
			Func<ItemType, bool> predicate = null;
			// The cached parameter is per instance, so repeated calls without a filter reuse one
			// ParameterExpression.
			var param = FilterExpression == null ? (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : FilterExpression.Parameters[0];
			BuildPredicate(entry, NameFilter, param, out predicateExpr, out predicate, out succeeded);
			if (!succeeded)
				return null;
			//Combine FilterExpression and the built predicate
			if (FilterExpression != null)
			{
				if (predicateExpr != null)
				{
					var body = System.Linq.Expressions.Expression.AndAlso(predicateExpr.Body, FilterExpression.Body);
					predicateExpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, param);
					var basePredicate = predicate;
					predicate = (Func<ItemType, bool>)delegate(ItemType d) { return basePredicate.Invoke(d) && FilterPredicate.Invoke(d); };
				}
				else
				{
					predicateExpr = FilterExpression;
					predicate = FilterPredicate;
				}
			}
			if (predicateExpr != null)
			{
				// The expression form is applied only when the result is still IQueryable;
				// otherwise the delegate is used.
				if (result is IQueryable<ItemType>)
					result = ((IQueryable<ItemType>)result).AsQueryable().Where(predicateExpr);
				else
					result = result.Where(predicate);
			}
			// The sequence is returned unevaluated, so sorting and filtering run when the caller
			// enumerates it.
			return result;
			}
		}

		public partial class FileIdSource2<ItemType> : FileQueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Holds the constructor's names. Clone passes the same array reference to the copy.
			/// </summary>
			protected string[] NameFilter = null;

			public FileIdSource2(string[] names)
			{
				NameFilter = names;
			}
			
			/// <summary>
			/// The copy gets this instance's names and ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileIdSource2<ItemType>(NameFilter)
				{
					ParameterExpr = ParameterExpr
				};
			}
		}

		#endregion Sub Classes
	}
}
