/*
 * Builds the ordered, filtered entry sequences behind a paged file list. The numeric, text and
 * long query classes each order their Source by one value of the entry, in the direction
 * QueryContext.SortAscending gives. The context's primary column and any further named columns
 * then add their own sort steps. After ordering, a filter built from the entry and the column
 * names is joined with any preset FilterExpression and applied. A false succeeded from any sorter
 * or from the filter builder stops the build with null, and Duplicate copies the column names and
 * ParameterExpr into a new query.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;

	public partial class FileListView6 : DependencyObject, IPagedDocument
	{
		public partial class NumericSortedQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: its NumericValue, the root's MediaRating (__592675569).
			protected override string[] SortFields { get { return new[] { "MediaRating" }; } }
			/// <summary>
			/// The steps run in a fixed order: base ordering, the primary column's sorter, appended
			/// column sorters, then filtering. Where keeps the order it is given, so filtering last
			/// leaves the sort intact.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out Boolean succeeded)
			{
				IEnumerable<ItemType> dt;
				if (QueryContext.SortAscending)
				{
					// An IQueryable source gets the expression-tree OrderBy so a provider can
					// translate it. Any other source is ordered in memory with the delegate form.
					// The lambda reaches NumericValue through an `as FileEntry10` conversion and
					// then a cast to FileEntry7.
					if (Source is IQueryable<ItemType>)
						dt = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).NumericValue);
					else
						dt = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).NumericValue);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						dt = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).NumericValue);
					else
						dt = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).NumericValue);
				}
				succeeded = true;
				if (QueryContext.PrimaryColumn != null)
				{
					// Apply takes dt by ref and may replace the sequence with its own ordered
					// version. A false succeeded ends the build with null.
					QueryContext.PrimaryColumn.Sorter.Apply<ItemType>(ref dt, out succeeded);
					if (!succeeded)
						return null;
				}

				if (ColumnNames != null && ColumnNames.Length > 0)
				{
					var fd = QueryContext.Columns;
					// This keeps only the context columns whose Name is in ColumnNames. For
					// example, names {"A","B"} over columns A, B and C leave A and B, in the order
					// of QueryContext.Columns.
					var fdf = fd.Where(d => ColumnNames.Contains(d.Name));
					var exe = QueryContext.AppliedColumns;
					foreach (var fld in fdf)
					{
						// A column is skipped when it is hidden or when its parent node is hidden.
						if (fld.IsHidden || (fld.ParentNode != null && fld.ParentNode.IsHidden))
							continue;
						var found = false;
						// This is a linear search of AppliedColumns by Name, so that no column
						// already applied gets a second sort step appended.
						foreach (var nature in exe)
							if (nature.Name == fld.Name)
							{
								found = true;
								break;
							}
						if (found)
							continue;

						AppendResult appendResult;
						// Only succeeded is checked here, and appendResult is not used afterwards.
						fld.Sorter.Append<ItemType>(ref dt, QueryContext.SortAscending, out appendResult, out succeeded);
						if (!succeeded)
							return null;
					}
				}

				System.Linq.Expressions.Expression<Func<ItemType, Boolean>> exp = null;
				Func<ItemType, Boolean> func = null;
				Func<ItemType, Boolean> combined = null;
				System.Linq.Expressions.ParameterExpression parameter;
				// The filter is built on FilterExpression's own parameter so that both lambda
				// bodies refer to one ParameterExpression. That is what lets AndAlso join them
				// under a single lambda. Without a preset filter, the cached DefaultParameter
				// plays that role.
				if (FilterExpression != null)
					parameter = FilterExpression.Parameters[0];
				else
				{
					// The parameter is created on first use and then reused by later builds of
					// this query.
					if (DefaultParameter == null)
						DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					parameter = DefaultParameter;
				}
				BuildFilterExpression(entry, ColumnNames, parameter, out exp, out func, out succeeded);
				if (!succeeded)
					return null;
				if (FilterExpression != null)
				{
					if (exp != null)
					{
						// Both filters are joined twice: once as an expression for queryable
						// sources, and once as the delegate combined, which short-circuits the
						// same way for in-memory sources.
						exp = System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(System.Linq.Expressions.Expression.AndAlso(exp.Body, FilterExpression.Body), parameter);
						combined = d => func(d) && FilterFunc(d);
					}
					else {
						// If BuildFilterExpression produced nothing, the preset filter is used
						// alone in both its expression and delegate forms.
						exp = FilterExpression;
						func = FilterFunc;
					}
				}
				// If there is no filter at all, dt is returned unfiltered. For example, with a
				// preset filter plus a built one, a queryable dt gets the AndAlso lambda, while an
				// in-memory dt gets combined. With only a built filter, combined stays null and
				// func is used.
				if (exp != null)
					if (dt is IQueryable<ItemType>)
						dt = (dt as IQueryable<ItemType>).Where(exp); else dt = dt.Where(combined ?? func);
				return dt;
			}
		}
		;
		/// <summary>
		/// Same build path as the numeric query, but the base order is TextValue, and the column
		/// names come from the constructor.
		/// </summary>
		public class TextSortedQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// This feeds both the appended sort step and BuildFilterExpression. When it is null or
			/// empty, no column sorters are appended, but it is still passed to the filter builder.
			/// </summary>
			protected String[] ColumnNames = null;

			public TextSortedQuery(string[] columnNames)
			{
				ColumnNames = columnNames;
			}

			/// <summary>
			/// Only the column names and ParameterExpr are carried over by this method. The new
			/// query shares the same names array rather than a copy of it.
			/// </summary>
			public override IQueryCopy Duplicate()
			{
				return new TextSortedQuery<ItemType>(ColumnNames)
				{ParameterExpr = this.ParameterExpr}
				;
			}

			public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out Boolean succeeded)
			{
				IEnumerable<ItemType> dt;
				if (QueryContext.SortAscending)
				{
					// TextValue is read through an `as FileEntry10` conversion followed by a cast
					// to IFileEntry.
					if (Source is IQueryable<ItemType>)
						dt = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).TextValue);
					else
						dt = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).TextValue);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						dt = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).TextValue);
					else
						dt = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).TextValue);
				}
				succeeded = true;
				if (QueryContext.PrimaryColumn != null)
				{
					// As in the numeric query, the primary sorter runs before any appended columns
					// and may replace dt.
					QueryContext.PrimaryColumn.Sorter.Apply<ItemType>(ref dt, out succeeded);
					if (!succeeded)
						return null;
				}

				if (ColumnNames != null && ColumnNames.Length > 0)
				{
					var fd = QueryContext.Columns;
					var fdf = fd.Where(d => ColumnNames.Contains(d.Name));
					var exe = QueryContext.AppliedColumns;
					foreach (var fld in fdf)
					{
						if (fld.IsHidden || (fld.ParentNode != null && fld.ParentNode.IsHidden))
							continue;
						var found = false;
						foreach (var nature in exe)
							if (nature.Name == fld.Name)
							{
								found = true;
								break;
							}
						if (found)
							continue;

						AppendResult appendResult;
						// Each visible column that is not already applied appends its sort in the
						// current direction. The first failure aborts the build.
						fld.Sorter.Append<ItemType>(ref dt, QueryContext.SortAscending, out appendResult, out succeeded);
						if (!succeeded)
							return null;
					}
				}

				System.Linq.Expressions.Expression<Func<ItemType, Boolean>> exp = null;
				Func<ItemType, Boolean> func = null;
				Func<ItemType, Boolean> combined = null;
				System.Linq.Expressions.ParameterExpression parameter;
				if (FilterExpression != null)
					parameter = FilterExpression.Parameters[0];
				else
				{
					if (DefaultParameter == null)
						DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					parameter = DefaultParameter;
				}
				// The parameter chosen above must be the one passed here, so that the built body
				// and FilterExpression.Body can share a lambda.
				BuildFilterExpression(entry, ColumnNames, parameter, out exp, out func, out succeeded);
				if (!succeeded)
					return null;
				if (FilterExpression != null)
				{
					if (exp != null)
					{
						exp = System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(System.Linq.Expressions.Expression.AndAlso(exp.Body, FilterExpression.Body), parameter);
						combined = d => func(d) && FilterFunc(d);
					}
					else {
						exp = FilterExpression;
						func = FilterFunc;
					}
				}
				if (exp != null)
					if (dt is IQueryable<ItemType>)
						dt = (dt as IQueryable<ItemType>).Where(exp); else dt = dt.Where(combined ?? func);
				return dt;
			}
		}
		;
		/// <summary>
		/// Same build path again, with IntegerValue as the base sort key.
		/// </summary>
		public class LongSortedQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// The names select which context columns add sort steps and go to
			/// BuildFilterExpression along with the entry.
			/// </summary>
			protected String[] ColumnNames = null;

			public LongSortedQuery(string[] columnNames)
			{
				ColumnNames = columnNames;
			}

			public override IQueryCopy Duplicate()
			{
				return new LongSortedQuery<ItemType>(ColumnNames)
				{ParameterExpr = this.ParameterExpr}
				;
			}

			public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out Boolean succeeded)
			{
				IEnumerable<ItemType> dt;
				if (QueryContext.SortAscending)
				{
					// IntegerValue is read through the same `as FileEntry10` conversion and cast
					// to IFileEntry used by the text query.
					if (Source is IQueryable<ItemType>)
						dt = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).IntegerValue);
					else
						dt = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).IntegerValue);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						dt = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).IntegerValue);
					else
						dt = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10)).IntegerValue);
				}
				succeeded = true;
				if (QueryContext.PrimaryColumn != null)
				{
					QueryContext.PrimaryColumn.Sorter.Apply<ItemType>(ref dt, out succeeded);
					if (!succeeded)
						return null;
				}

				if (ColumnNames != null && ColumnNames.Length > 0)
				{
					var fd = QueryContext.Columns;
					var fdf = fd.Where(d => ColumnNames.Contains(d.Name));
					var exe = QueryContext.AppliedColumns;
					foreach (var fld in fdf)
					{
						if (fld.IsHidden || (fld.ParentNode != null && fld.ParentNode.IsHidden))
							continue;
						var found = false;
						foreach (var nature in exe)
							if (nature.Name == fld.Name)
							{
								found = true;
								break;
							}
						if (found)
							continue;

						AppendResult appendResult;
						// Appended sorts follow the context's SortAscending, the same direction as
						// the base order.
						fld.Sorter.Append<ItemType>(ref dt, QueryContext.SortAscending, out appendResult, out succeeded);
						if (!succeeded)
							return null;
					}
				}

				System.Linq.Expressions.Expression<Func<ItemType, Boolean>> exp = null;
				Func<ItemType, Boolean> func = null;
				Func<ItemType, Boolean> combined = null;
				System.Linq.Expressions.ParameterExpression parameter;
				if (FilterExpression != null)
					parameter = FilterExpression.Parameters[0];
				else
				{
					if (DefaultParameter == null)
						DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					parameter = DefaultParameter;
				}
				// A false succeeded from the filter builder discards the ordered sequence and
				// returns null.
				BuildFilterExpression(entry, ColumnNames, parameter, out exp, out func, out succeeded);
				if (!succeeded)
					return null;
				if (FilterExpression != null)
				{
					if (exp != null)
					{
						exp = System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(System.Linq.Expressions.Expression.AndAlso(exp.Body, FilterExpression.Body), parameter);
						combined = d => func(d) && FilterFunc(d);
					}
					else {
						exp = FilterExpression;
						func = FilterFunc;
					}
				}
				if (exp != null)
					if (dt is IQueryable<ItemType>)
						dt = (dt as IQueryable<ItemType>).Where(exp); else dt = dt.Where(combined ?? func);
				return dt;
			}
		}
		;
		public partial class NameOrderedQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Column names kept for this query and handed on unchanged by Duplicate.
			/// </summary>
			protected String[] ColumnNames = null;

			public NameOrderedQuery(string[] columnNames)
			{
				ColumnNames = columnNames;
			}

			/// <summary>
			/// The copy is given the same column names and ParameterExpr as this query.
			/// </summary>
			public override IQueryCopy Duplicate()
			{
				return new NameOrderedQuery<ItemType>(ColumnNames)
				{ParameterExpr = this.ParameterExpr}
				;
			}
		}
		;

	}
}

#pragma warning restore 1591
