#region Using Directives

using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

#endregion

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region FileListView12

	/// <summary>
	/// Holds the query types that order and filter file entries.
	/// </summary>
	public partial class FileListView12 : DependencyObject, IPagedDocument
	{
		/// <summary>
		/// Orders a collection of file entries by their nullable boolean value.
		/// </summary>
		public partial class BoolQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's IsDirectory (__1539410377).
			protected override string[] SortFields { get { return new[] { "IsDirectory" }; } }
			/// <summary>
			/// Orders the source in the current sort direction, appends the sort orders of the named nodes
			/// and applies the filters.
			/// </summary>
			/// <param name="SortDataContext"></param>
			/// <param name="Success"></param>
			/// <returns></returns>
			public override IEnumerable<ItemType> ApplyOrderAndFilter(IFileEntry SortDataContext, out bool Success)
			{
				IEnumerable<ItemType> Result = null;
				Success = true;
				// The IQueryable branch keeps the ordering as an expression tree, so LINQ to SQL
				// can translate it for the database. Other sources are ordered in memory through
				// the delegate overload.
				Result = (QueryContext.SortAscending ? (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderBy(d => (d as FileEntry15).BoolValue) :
				                  Source.OrderBy(d => (d as FileEntry15).BoolValue)) :
				                 (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderByDescending(d => (d as FileEntry15).BoolValue) :
				                  Source.OrderByDescending(d => (d as FileEntry15).BoolValue)));
				// The temporary sorter works on the already ordered result. If it fails, the whole
				// call returns null and the partial result is discarded.
				if (QueryContext.TempSorter != null)
				{
					QueryContext.TempSorter.SortManager.Sort<ItemType>(ref Result, out Success);
					if (!Success) return null;
				}
				// With no names there is nothing to append, and the primary order stands alone.
				if ((FilterNames != null) && (FilterNames.Length > 0))
				{
					IEnumerable<FileNode> SortFields =
						(from d in QueryContext.SortSupplement where FilterNames.Contains(d.Name) select d);
					FileNode[] ActiveSorters = QueryContext.ActiveSortNodes;
					foreach (var Field in SortFields)
					{
						// Virtual nodes, and nodes whose relation to their parent is virtual, get
						// no appended sort order.
						if (Field.Virtual || ((Field.RelationToParent != null) && Field.RelationToParent.Virtual)) continue;
						// A name already among the active sort nodes is not appended again, so one
						// column never gets two sort orders.
						bool ContainsField = false;
						foreach (var item in ActiveSorters)
						{
							if (item.Name == Field.Name)
							{
								ContainsField = true;
								break;
							}
						}
						if (!ContainsField)
						{
							AppendResult v;
							// Appended orders take the current direction. For example, a
							// descending primary sort gives descending secondary keys. Any failure
							// returns null.
							Field.SortManager.Append(ref Result,
								(bool?)QueryContext.SortAscending,
								out v, out Success);
							if (!Success)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> FilterExpression = null;
				Func<ItemType, bool> SortClosure = null;
				Func<ItemType, bool> CombinedClosure = null;
				ParameterExpression Parameter;
				// AndAlso below joins two lambda bodies under one parameter. Both bodies must
				// refer to the same ParameterExpression instance, so the base filter's own
				// parameter is reused whenever a base filter exists.
				if (_FilterExpression != null)
					Parameter = _FilterExpression.Parameters[0];
				else
				{
					// The default parameter is created once and cached, so repeated calls hand
					// GetFilterExpression the same parameter instance.
					if (_DefaultParameter == null)
						_DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
					Parameter = _DefaultParameter;
				}
				// The sort filter is built against the parameter chosen above. A failure ends the
				// call with null.
				GetFilterExpression(SortDataContext, FilterNames, Parameter, out FilterExpression, out SortClosure, out Success);
				if (!Success)
					return null;
				// Combine base filter and sort filter by AND condition
				if (_FilterExpression != null)
				{
					if (FilterExpression != null)
					{
						// Both filters must hold. The sort filter is tested first and the base
						// filter second.
						Expression Body = Expression.AndAlso(FilterExpression.Body, _FilterExpression.Body);
						FilterExpression = Expression.Lambda<Func<ItemType, bool>>(Body, Parameter);
						// This delegate mirrors the combined expression for the in-memory path, so
						// both paths accept the same entries.
						CombinedClosure = (d => SortClosure(d) && _SortClosure(d));
					}
					else
					{
						// With no sort filter, the base filter and its delegate are used alone.
						FilterExpression = _FilterExpression;
						SortClosure = _SortClosure;
					}
				}
				if (FilterExpression != null)
				{
					// A database query gets the expression so the filter runs on the server. An
					// in-memory sequence gets the combined delegate, or the single one when
					// nothing was combined.
					if (Result is IQueryable<ItemType>) Result = (Result as IQueryable<ItemType>).Where(FilterExpression);
					else Result = Result.Where(CombinedClosure ?? SortClosure);
				}
				return Result;
			}
		}

		/// <summary>
		/// Orders a collection of file entries by their nullable flag value.
		/// </summary>
		public class FlagQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			/// <summary>
			/// Create a new instance.
			/// </summary>
			/// <param name="SortFields">The names of the nodes whose sort orders are appended to the result.
			/// </param>
			public FlagQuery(string[] SortFields)
			{
				// The array is stored by reference. A null or empty array means no secondary sort
				// orders are appended.
				FilterNames = SortFields;
			}

			/// <summary>
			/// Creates a copy of this object.
			/// </summary>
			/// <returns></returns>
			public override IQueryCopy CreateCopy()
			{
				// The copy shares the same name array, not a clone of it, and carries the
				// parameter expression over.
				return new FlagQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			/// <summary>
			/// Orders the source in the current sort direction, appends the sort orders of the named nodes
			/// and applies the filters.
			/// </summary>
			/// <param name="SortDataContext"></param>
			/// <param name="Success"></param>
			/// <returns></returns>
			public override IEnumerable<ItemType> ApplyOrderAndFilter(IFileEntry SortDataContext, out bool Success)
			{
				IEnumerable<ItemType> Result = null;
				Success = true;
				// The IQueryable branch keeps the flag ordering translatable for the database.
				// Other sources are ordered in memory.
				Result = (QueryContext.SortAscending ? (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderBy(d => (d as FileEntry15).FlagValue) :
				                  Source.OrderBy(d => (d as FileEntry15).FlagValue)) :
				                 (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderByDescending(d => (d as FileEntry15).FlagValue) :
				                  Source.OrderByDescending(d => (d as FileEntry15).FlagValue)));
				if (QueryContext.TempSorter != null)
				{
					QueryContext.TempSorter.SortManager.Sort<ItemType>(ref Result, out Success);
					if (!Success) return null;
				}
				// Named nodes add secondary orders after the flag ordering. Names already actively
				// sorted and virtual nodes are skipped.
				if ((FilterNames != null) && (FilterNames.Length > 0))
				{
					IEnumerable<FileNode> SortFields =
						(from d in QueryContext.SortSupplement where FilterNames.Contains(d.Name) select d);
					FileNode[] ActiveSorters = QueryContext.ActiveSortNodes;
					foreach (var Field in SortFields)
					{
						if (Field.Virtual || ((Field.RelationToParent != null) && Field.RelationToParent.Virtual)) continue;
						bool ContainsField = false;
						foreach (var item in ActiveSorters)
						{
							if (item.Name == Field.Name)
							{
								ContainsField = true;
								break;
							}
						}
						if (!ContainsField)
						{
							AppendResult v;
							Field.SortManager.Append(ref Result,
								(bool?)QueryContext.SortAscending,
								out v, out Success);
							if (!Success)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> FilterExpression = null;
				Func<ItemType, bool> SortClosure = null;
				Func<ItemType, bool> CombinedClosure = null;
				ParameterExpression Parameter;
				// The base filter's parameter is reused so that AndAlso can join both bodies under
				// one parameter.
				if (_FilterExpression != null)
					Parameter = _FilterExpression.Parameters[0];
				else
				{
					if (_DefaultParameter == null)
						_DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
					Parameter = _DefaultParameter;
				}
				GetFilterExpression(SortDataContext, FilterNames, Parameter, out FilterExpression, out SortClosure, out Success);
				if (!Success)
					return null;
				// Combine base filter and sort filter by AND condition
				if (_FilterExpression != null)
				{
					if (FilterExpression != null)
					{
						// Both filters must hold. The sort filter is tested first.
						Expression Body = Expression.AndAlso(FilterExpression.Body, _FilterExpression.Body);
						FilterExpression = Expression.Lambda<Func<ItemType, bool>>(Body, Parameter);
						CombinedClosure = (d => SortClosure(d) && _SortClosure(d));
					}
					else
					{
						FilterExpression = _FilterExpression;
						SortClosure = _SortClosure;
					}
				}
				if (FilterExpression != null)
				{
					// A database query receives the expression. An in-memory sequence receives the
					// matching delegate.
					if (Result is IQueryable<ItemType>) Result = (Result as IQueryable<ItemType>).Where(FilterExpression);
					else Result = Result.Where(CombinedClosure ?? SortClosure);
				}
				return Result;
			}
		}

		/// <summary>
		/// Orders a collection of file entries by their text value.
		/// </summary>
		public class TextQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			/// <summary>
			/// Create a new instance.
			/// </summary>
			/// <param name="SortFields">The names of the nodes whose sort orders are appended to the result.
			/// </param>
			public TextQuery(string[] SortFields)
			{
				FilterNames = SortFields;
			}

			/// <summary>
			/// Creates a copy of this object.
			/// </summary>
			/// <returns></returns>
			public override IQueryCopy CreateCopy()
			{
				// The copy shares the same name array and carries the parameter expression over.
				return new TextQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

			/// <summary>
			/// Orders the source in the current sort direction, appends the sort orders of the named nodes
			/// and applies the filters.
			/// </summary>
			/// <param name="SortDataContext"></param>
			/// <param name="Success"></param>
			/// <returns></returns>
			public override IEnumerable<ItemType> ApplyOrderAndFilter(IFileEntry SortDataContext, out bool Success)
			{
				IEnumerable<ItemType> Result = null;
				Success = true;
				// The IQueryable branch keeps the text ordering translatable for the database.
				// Other sources are ordered in memory.
				Result = (QueryContext.SortAscending ? (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderBy(d => (d as FileEntry15).TextValue) :
				                  Source.OrderBy(d => (d as FileEntry15).TextValue)) :
				                 (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)(Source as IQueryable<ItemType>).OrderByDescending(d => (d as FileEntry15).TextValue) :
				                  Source.OrderByDescending(d => (d as FileEntry15).TextValue)));
				if (QueryContext.TempSorter != null)
				{
					QueryContext.TempSorter.SortManager.Sort<ItemType>(ref Result, out Success);
					if (!Success) return null;
				}
				// Named nodes add secondary orders after the text ordering. Names already actively
				// sorted and virtual nodes are skipped.
				if ((FilterNames != null) && (FilterNames.Length > 0))
				{
					IEnumerable<FileNode> SortFields =
						(from d in QueryContext.SortSupplement where FilterNames.Contains(d.Name) select d);
					FileNode[] ActiveSorters = QueryContext.ActiveSortNodes;
					foreach (var Field in SortFields)
					{
						if (Field.Virtual || ((Field.RelationToParent != null) && Field.RelationToParent.Virtual)) continue;
						bool ContainsField = false;
						foreach (var item in ActiveSorters)
						{
							if (item.Name == Field.Name)
							{
								ContainsField = true;
								break;
							}
						}
						if (!ContainsField)
						{
							AppendResult v;
							Field.SortManager.Append(ref Result,
								(bool?)QueryContext.SortAscending,
								out v, out Success);
							if (!Success)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> FilterExpression = null;
				Func<ItemType, bool> SortClosure = null;
				Func<ItemType, bool> CombinedClosure = null;
				ParameterExpression Parameter;
				// The base filter's parameter is reused so that AndAlso can join both bodies under
				// one parameter.
				if (_FilterExpression != null)
					Parameter = _FilterExpression.Parameters[0];
				else
				{
					if (_DefaultParameter == null)
						_DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
					Parameter = _DefaultParameter;
				}
				GetFilterExpression(SortDataContext, FilterNames, Parameter, out FilterExpression, out SortClosure, out Success);
				if (!Success)
					return null;
				// Combine base filter and sort filter by AND condition
				if (_FilterExpression != null)
				{
					if (FilterExpression != null)
					{
						// Both filters must hold. The sort filter is tested first.
						Expression Body = Expression.AndAlso(FilterExpression.Body, _FilterExpression.Body);
						FilterExpression = Expression.Lambda<Func<ItemType, bool>>(Body, Parameter);
						CombinedClosure = (d => SortClosure(d) && _SortClosure(d));
					}
					else
					{
						FilterExpression = _FilterExpression;
						SortClosure = _SortClosure;
					}
				}
				if (FilterExpression != null)
				{
					// A database query receives the expression. An in-memory sequence receives the
					// matching delegate.
					if (Result is IQueryable<ItemType>) Result = (Result as IQueryable<ItemType>).Where(FilterExpression);
					else Result = Result.Where(CombinedClosure ?? SortClosure);
				}
				return Result;
			}
		}

		/// <summary>
		/// Orders a collection of file entries by their date value.
		/// </summary>
		public partial class DateOrderedFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] FilterNames = null;

			/// <summary>
			/// Create a new instance.
			/// </summary>
			/// <param name="SortFields">The names of the nodes whose sort orders are appended to the result.
			/// </param>
			public DateOrderedFilter(string[] SortFields)
			{
				FilterNames = SortFields;
			}

			/// <summary>
			/// Creates a copy of this object.
			/// </summary>
			/// <returns></returns>
			public override IQueryCopy CreateCopy()
			{
				// The copy shares the same name array and carries the parameter expression over.
				return new DateOrderedFilter<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
		}
	}

	#endregion
}
