/*
 * Four nested query types build a sorted, optionally filtered sequence of DataRecord items from
 * Source, and differ mainly in the member they sort on and where their list of names comes from.
 * GetRecords runs the same pipeline in each type: it orders the records, lets
 * QueryContext._909329986 chain onto the sequence, and appends sequences from selected FileNode
 * entries that QueryContext.__1125584296 does not already hold. It then ANDs the BuildFilter
 * result with FilterExpression and applies it with Where. Any failed step sets succeeded to false
 * and returns null, so callers must check succeeded before using the result. When Source is
 * IQueryable, every step stays in expression form for the provider; otherwise delegates run in
 * memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Linq.Expressions;
using System.Collections;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemShellView : DependencyObject, IPagedDocument
	{
		#region NameSortedQuery

		public partial class NameSortedQuery<ItemType> : FileSystemShellView.FileQueryBase<ItemType> where ItemType : DataRecord
		{
			/// <summary>
			/// Builds a deferred sequence ordered by __189434894, using ColumnNames as its name
			/// list; no record is read until the caller enumerates the result.
			/// </summary>
			public override IEnumerable<ItemType> GetRecords(DataRecord filterRecord, out bool succeeded)
			{
				succeeded = true;
				IEnumerable<ItemType> d;
				// When QueryContext._566407612 is true the order is ascending, otherwise
				// descending, and the same flag is later passed to each Append call.
				if (QueryContext._566407612)
				{
					// An IQueryable source keeps the ordering as an expression so its provider can
					// translate it; other sources are sorted in memory when the result is
					// enumerated.
					if (Source is IQueryable<ItemType>)
						d = Source.AsQueryable().OrderBy(r => r.__189434894);
					else
						d = Source.OrderBy(r => r.__189434894);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						d = Source.AsQueryable().OrderByDescending(r => r.__189434894);
					else
						d = Source.OrderByDescending(r => r.__189434894);
				}
				// AppendChain may replace d through the ref parameter, so every later step works
				// on the chained sequence.
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.AppendChain<ItemType>(ref d, out succeeded);
					// A failed chain aborts the pipeline; null is returned together with succeeded
					// set to false.
					if (!succeeded) { return null; }
				}
				// With a null or empty name list, no nodes are appended and the method goes
				// straight to filtering.
				if ((ColumnNames != null) && (ColumnNames.Length > 0))
				{
					IEnumerable<FileNode> selectedNodes = QueryContext._976691184.Where(IsSelected);
					FileNode[] currentNodes = QueryContext.__1125584296;
					foreach (FileNode node in selectedNodes)
					{
						// A node is skipped when its own _213761316 flag is set, or when its
						// _426120368 exists and has that flag set.
						if (node._213761316 || (node._426120368 != null && node._426120368._213761316))
						{
							continue;
						}
						bool found = false;
						// Ordinal, case-sensitive scan for a node with the same Name; a match
						// means the node is already current and needs no append.
						foreach (FileNode current in currentNodes)
						{
							if (current.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						// Example: names {"a","b"}, nodes a, b and c, and current nodes {b}. Node
						// c is not selected, b is found among the current nodes, so only a's
						// Append runs.
						if (!found)
						{
							AppendResult result;
							node._377027632.Append<ItemType>(ref d, QueryContext._566407612, out result, out succeeded);
							if (!succeeded) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> filter = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression parameter;
				// Reusing FilterExpression's own parameter lets BuildFilter's body and
				// FilterExpression's body reference one ParameterExpression, which AndAlso needs
				// when both become a single lambda.
				if (FilterExpression != null)
				{
					parameter = FilterExpression.Parameters[0];
				}
				else
				{
					// The fallback parameter is created once and kept in parameterExpression, so
					// repeated calls build expressions over the same instance.
					if (parameterExpression == null)
						parameterExpression = Expression.Parameter(typeof(ItemType), "d");
					parameter = parameterExpression;
				}
				// BuildFilter yields an expression and its matching delegate; either may be null
				// when nothing needs filtering.
				BuildFilter(filterRecord, ColumnNames, parameter, out expression, out filter, out succeeded);
				if (!succeeded) return null;

				if (FilterExpression != null)
				{
					if (expression != null)
					{
						// Both bodies are joined under the shared parameter. This works only
						// because the parameter was taken from FilterExpression above.
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), parameter);
						// In-memory counterpart of the joined expression: FilterPredicate runs
						// only for records that pass filter.
						combined = r => filter(r) && FilterPredicate(r);
					}
					else
					{
						// With no filter from BuildFilter, FilterExpression and FilterPredicate
						// are used alone.
						expression = FilterExpression;
						filter = FilterPredicate;
					}
				}
				// With no expression at all, d is returned unfiltered.
				if (expression != null)
				{
					// Queryable sequences get the expression form. Others get combined when both
					// filters exist, or else the single delegate.
					if (d is IQueryable<ItemType>)
						d = d.AsQueryable().Where(expression);
					else
						d = d.Where(combined ?? filter);
				}
				return d;
			}
			/// <summary>
			/// Membership test against ColumnNames using ordinal string equality.
			/// </summary>
			private bool IsSelected(FileNode d) => ColumnNames.Contains(d.Name);
		}

		#endregion

		#region TitleSortedQuery

		/// <summary>
		/// Same pipeline as NameSortedQuery, but it sorts on __390303800 and takes its name list
		/// from the constructor.
		/// </summary>
		public class TitleSortedQuery<ItemType> : FileSystemShellView.FileQueryBase<ItemType> where ItemType : DataRecord
		{
			protected string[] SelectedNames = null;
			/// <summary>
			/// The array is stored by reference, so later changes to its elements by the caller
			/// affect which nodes are selected.
			/// </summary>
			public TitleSortedQuery(string[] names)
			{
				SelectedNames = names;
			}
			/// <summary>
			/// The copy gets the same names array and __1768156952 value; other state is not copied
			/// here.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new TitleSortedQuery<ItemType>(SelectedNames)
				{
					__1768156952 = __1768156952
				};
			}
			/// <summary>
			/// Differs from the other GetRecords bodies only in the sort member and in using
			/// SelectedNames.
			/// </summary>
			public override IEnumerable<ItemType> GetRecords(DataRecord filterRecord, out bool succeeded)
			{
				succeeded = true;
				IEnumerable<ItemType> d;
				if (QueryContext._566407612)
				{
					if (Source is IQueryable<ItemType>)
						d = Source.AsQueryable().OrderBy(r => r.__390303800);
					else
						d = Source.OrderBy(r => r.__390303800);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						d = Source.AsQueryable().OrderByDescending(r => r.__390303800);
					else
						d = Source.OrderByDescending(r => r.__390303800);
				}
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.AppendChain<ItemType>(ref d, out succeeded);
					if (!succeeded) { return null; }
				}
				// Null or empty SelectedNames skips the append step.
				if ((SelectedNames != null) && (SelectedNames.Length > 0))
				{
					IEnumerable<FileNode> selectedNodes = QueryContext._976691184.Where(IsSelected);
					FileNode[] currentNodes = QueryContext.__1125584296;
					foreach (FileNode node in selectedNodes)
					{
						if (node._213761316 || (node._426120368 != null && node._426120368._213761316))
						{
							continue;
						}
						bool found = false;
						foreach (FileNode current in currentNodes)
						{
							if (current.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult result;
							// Append may replace d and reports failure through succeeded, which
							// ends the method with null.
							node._377027632.Append<ItemType>(ref d, QueryContext._566407612, out result, out succeeded);
							if (!succeeded) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> filter = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression parameter;
				if (FilterExpression != null)
				{
					parameter = FilterExpression.Parameters[0];
				}
				else
				{
					if (parameterExpression == null)
						parameterExpression = Expression.Parameter(typeof(ItemType), "d");
					parameter = parameterExpression;
				}
				// SelectedNames is passed to BuildFilter, which receives ColumnNames in
				// NameSortedQuery.
				BuildFilter(filterRecord, SelectedNames, parameter, out expression, out filter, out succeeded);
				if (!succeeded) return null;

				if (FilterExpression != null)
				{
					if (expression != null)
					{
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), parameter);
						combined = r => filter(r) && FilterPredicate(r);
					}
					else
					{
						expression = FilterExpression;
						filter = FilterPredicate;
					}
				}
				if (expression != null)
				{
					if (d is IQueryable<ItemType>)
						d = d.AsQueryable().Where(expression);
					else
						d = d.Where(combined ?? filter);
				}
				// The result stays deferred; ordering and filtering run when the caller enumerates
				// it.
				return d;
			}
			private bool IsSelected(FileNode d) => SelectedNames.Contains(d.Name);
		}

		#endregion

		#region SizeSortedQuery

		/// <summary>
		/// Same pipeline as TitleSortedQuery, sorting on __1486825202 instead.
		/// </summary>
		public class SizeSortedQuery<ItemType> : FileSystemShellView.FileQueryBase<ItemType> where ItemType : DataRecord
		{
			protected string[] SelectedNames = null;
			public SizeSortedQuery(string[] names)
			{
				SelectedNames = names;
			}
			/// <summary>
			/// The copy is built with the same names array and __1768156952 value.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new SizeSortedQuery<ItemType>(SelectedNames)
				{
					__1768156952 = __1768156952
				};
			}
			public override IEnumerable<ItemType> GetRecords(DataRecord filterRecord, out bool succeeded)
			{
				succeeded = true;
				IEnumerable<ItemType> d;
				// The direction comes from the same QueryContext flag that the Append calls below
				// receive.
				if (QueryContext._566407612)
				{
					if (Source is IQueryable<ItemType>)
						d = Source.AsQueryable().OrderBy(r => r.__1486825202);
					else
						d = Source.OrderBy(r => r.__1486825202);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						d = Source.AsQueryable().OrderByDescending(r => r.__1486825202);
					else
						d = Source.OrderByDescending(r => r.__1486825202);
				}
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.AppendChain<ItemType>(ref d, out succeeded);
					if (!succeeded) { return null; }
				}
				if ((SelectedNames != null) && (SelectedNames.Length > 0))
				{
					IEnumerable<FileNode> selectedNodes = QueryContext._976691184.Where(IsSelected);
					FileNode[] currentNodes = QueryContext.__1125584296;
					foreach (FileNode node in selectedNodes)
					{
						if (node._213761316 || (node._426120368 != null && node._426120368._213761316))
						{
							continue;
						}
						bool found = false;
						foreach (FileNode current in currentNodes)
						{
							if (current.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult result;
							// Each unmatched selected node appends its own sequence in turn, so d
							// grows one append per such node.
							node._377027632.Append<ItemType>(ref d, QueryContext._566407612, out result, out succeeded);
							if (!succeeded) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> filter = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression parameter;
				if (FilterExpression != null)
				{
					parameter = FilterExpression.Parameters[0];
				}
				else
				{
					if (parameterExpression == null)
						parameterExpression = Expression.Parameter(typeof(ItemType), "d");
					parameter = parameterExpression;
				}
				// The filter is built over the parameter chosen just above, keeping it joinable
				// with FilterExpression.
				BuildFilter(filterRecord, SelectedNames, parameter, out expression, out filter, out succeeded);
				if (!succeeded) return null;

				if (FilterExpression != null)
				{
					if (expression != null)
					{
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), parameter);
						combined = r => filter(r) && FilterPredicate(r);
					}
					else
					{
						expression = FilterExpression;
						filter = FilterPredicate;
					}
				}
				if (expression != null)
				{
					if (d is IQueryable<ItemType>)
						d = d.AsQueryable().Where(expression);
					else
						d = d.Where(combined ?? filter);
				}
				return d;
			}
			private bool IsSelected(FileNode d) => SelectedNames.Contains(d.Name);
		}

		#endregion

		#region DateSortedQuery

		public partial class DateSortedQuery<ItemType> : FileSystemShellView.FileQueryBase<ItemType> where ItemType : DataRecord
		{
			/// <summary>
			/// Names passed to the constructor; null disables the append step in GetRecords.
			/// </summary>
			protected string[] SelectedNames = null;
			public DateSortedQuery(string[] names)
			{
				SelectedNames = names;
			}
			/// <summary>
			/// The copy gets the same names array and __1768156952 value.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new DateSortedQuery<ItemType>(SelectedNames)
				{
					__1768156952 = __1768156952
				};
			}
			/// <summary>
			/// Sorts on __433524127; the remaining steps match the other query types.
			/// </summary>
			public override IEnumerable<ItemType> GetRecords(DataRecord filterRecord, out bool succeeded)
			{
				succeeded = true;
				IEnumerable<ItemType> d;
				if (QueryContext._566407612)
				{
					if (Source is IQueryable<ItemType>)
						d = Source.AsQueryable().OrderBy(r => r.__433524127);
					else
						d = Source.OrderBy(r => r.__433524127);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						d = Source.AsQueryable().OrderByDescending(r => r.__433524127);
					else
						d = Source.OrderByDescending(r => r.__433524127);
				}
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.AppendChain<ItemType>(ref d, out succeeded);
					if (!succeeded) { return null; }
				}
				if ((SelectedNames != null) && (SelectedNames.Length > 0))
				{
					IEnumerable<FileNode> selectedNodes = QueryContext._976691184.Where(IsSelected);
					FileNode[] currentNodes = QueryContext.__1125584296;
					foreach (FileNode node in selectedNodes)
					{
						if (node._213761316 || (node._426120368 != null && node._426120368._213761316))
						{
							continue;
						}
						bool found = false;
						foreach (FileNode current in currentNodes)
						{
							if (current.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult result;
							node._377027632.Append<ItemType>(ref d, QueryContext._566407612, out result, out succeeded);
							if (!succeeded) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> filter = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression parameter;
				if (FilterExpression != null)
				{
					parameter = FilterExpression.Parameters[0];
				}
				else
				{
					if (parameterExpression == null)
						parameterExpression = Expression.Parameter(typeof(ItemType), "d");
					parameter = parameterExpression;
				}
				// Failure here also returns null with succeeded false, after any appends have
				// already been applied to d.
				BuildFilter(filterRecord, SelectedNames, parameter, out expression, out filter, out succeeded);
				if (!succeeded) return null;

				if (FilterExpression != null)
				{
					if (expression != null)
					{
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), parameter);
						combined = r => filter(r) && FilterPredicate(r);
					}
					else
					{
						expression = FilterExpression;
						filter = FilterPredicate;
					}
				}
				if (expression != null)
				{
					if (d is IQueryable<ItemType>)
						d = d.AsQueryable().Where(expression);
					else
						d = d.Where(combined ?? filter);
				}
				return d;
			}
			/// <summary>
			/// Ordinal membership test; a node whose Name is missing from SelectedNames is never
			/// appended.
			/// </summary>
			private bool IsSelected(FileNode d) => SelectedNames.Contains(d.Name);
		}

		#endregion

	}
}
