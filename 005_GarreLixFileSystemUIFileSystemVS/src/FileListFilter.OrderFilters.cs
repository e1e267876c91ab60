using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListFilter
	{
		public partial class AscendingFilter<ItemType> : FileListFilter.FileQueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/**
			 * <summary>
			 * Проецирует коллекцию объектов типа {ItemType}
			 * на все объекты которых распространяется действие LINQ
			 * объекта-коллекции {Source} и применяет к ней данные фильтра.
			 * </summary>
			 * <param name="entry">
			 * Сущность, по данным которой строится фильтр
			 * </param>
			 * <param name="success">
			 * Успешность выполнения этой функции
			 * </param>
			 * <returns>
			 * Объединение объектов коллекции {Source} и заполенной данными
			 * данного фильтра коллекции {ItemType}
			 * </returns>
			 */
			public override IEnumerable<ItemType> Enumerate(
				GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
				out bool success)
			{
				IEnumerable<ItemType> dt = Source;
				success = true;
				// The direction comes from the shared query context, so this step and every field
				// appended below sort the same way.
				if(QueryContext.SortAscending)
				{
					// Queryable.OrderBy keeps the sort in the expression tree, so LINQ to SQL can
					// turn it into part of the query. Enumerable.OrderBy would sort in memory
					// after every row has been read.
					if(Source is IQueryable<ItemType>)
						dt = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).FirstFlag);
					else dt = dt.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).FirstFlag);
				}
				else
				{
					if(Source is IQueryable<ItemType>)
						dt = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).FirstFlag);
					else dt = dt.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).FirstFlag);
				}
				// The parent operator runs after this step's own ordering, so its work is applied
				// on top of the sorted sequence. If it fails, the method returns null and success
				// stays false.
				if(QueryContext.Parent != null)
				{
					QueryContext.Parent.Operator.Apply<ItemType>(ref dt, out success);
					if(!success)
						return null;
				}
				// A null or empty name list skips all field appending, and only the primary flag
				// ordering and the filter are applied.
				if(ExcludedNames != null && ExcludedNames.Length > 0)
				{
					FileNode[] pcfs = QueryContext.Fields;
					foreach(FileNode property in pcfs.Where(d => ExcludedNames.Contains(d.Name)))
					{
						// A field is skipped when it or its base node is excluded, so excluding a
						// base node also drops every field built on it.
						if(property.IsExcluded || (property.BaseNode != null && property.BaseNode.IsExcluded))
						{
							continue;
						}
						var alreadyApplied = false;
						// Fields whose name is already in AppliedFields are not appended again, so
						// each name adds at most one ordering. For example, with names {"A","B"}
						// and "A" already applied, only "B" is appended.
						foreach(FileNode pcfn in QueryContext.AppliedFields)
						{
							if(pcfn.Name == property.Name)
							{
								alreadyApplied = true;
								break;
							}
						}
						if(!alreadyApplied)
						{
							AppendResult appended;
							// Each Append works on dt by reference and may replace it. The first
							// failure stops the loop and returns null.
							property.Operator.Append<ItemType>(ref dt, QueryContext.SortAscending, out appended, out success);
							if(!success)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression lambdaParameter;
				// The predicate has to be built over the same ParameterExpression as
				// FilterExpression. Otherwise AndAlso below would join two bodies that use
				// different parameters, and the lambda could not be compiled or translated.
				if(FilterExpression != null)
					lambdaParameter = FilterExpression.Parameters[0];
				else
				{
					// The parameter is created once and stored in the field, so later calls on
					// this instance reuse the same ParameterExpression.
					if(parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					lambdaParameter = parameter;
				}
				// BuildPredicate may set filterExpr to null, meaning that entry and the names add
				// no condition.
				BuildPredicate(entry, ExcludedNames, lambdaParameter, out filterExpr, out predicate, out success);
				if(!success)
					return null;
				if(FilterExpression != null)
				{
					if(filterExpr != null)
					{
						// Both bodies share lambdaParameter, so they can be joined into one lambda
						// that LINQ to SQL can translate as a single condition.
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpr.Body, FilterExpression.Body), lambdaParameter);
						// This in-memory twin of the joined expression keeps the delegate path
						// giving the same result as the expression path.
						combined = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						// With no condition of its own, the step falls back to the external filter
						// alone, in both its expression and its delegate form.
						filterExpr = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				// When neither side supplies a condition, no Where is added and the sorted
				// sequence is returned unfiltered.
				if(filterExpr != null)
				{
					// This tests dt rather than Source because the parent operator or an appended
					// field may have changed its type. combined is only set when both conditions
					// exist, otherwise predicate alone applies.
					if(dt is IQueryable<ItemType>)
						dt = dt.AsQueryable().Where(filterExpr);
					else dt = dt.Where(combined ?? predicate);
				}
				// The result is deferred, so sorting and filtering run only when the caller
				// enumerates it.
				return dt;
			}
		}
	}

	partial class FileListFilter
	{
		/// <summary>
		/// This class follows the same steps as AscendingFilter but orders by SecondFlag.
		/// </summary>
		public class DescendingFilter<ItemType> : FileListFilter.FileQueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			protected string[] ExcludedNames = null;
			/**
			 * <summary>
			 * Класс, экземпляры которого проецируют коллекцию объектов типа {ItemType}
			 * на все объекты которых распространяется действие LINQ объекта-коллекции {Source} и применяет к ней данные фильтра.
			 * Конструктор класса.
			 * </summary>
			 * <param name="names">
			 * Имена (идентификаторы, т.е. синонимы) свойств сущности типа
			 * {IFileEntry},
			 * оператор сравнения которых нужно проверить
			 * </param>
			 */
			public DescendingFilter(
				string[] names)
			: base()
			{
				// The array is kept by reference and not copied, so later changes by the caller
				// affect this filter.
				ExcludedNames = names;
			}

			/// <summary>
			/// The copy shares the same name array and ParameterExpr. Source, the context and the
			/// cached parameter are not carried over.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListFilter.DescendingFilter<ItemType>(ExcludedNames)
				{
					ParameterExpr = ParameterExpr
				};
			}

			/**
			 * <summary>
			 * Проецирует коллекцию объектов типа {ItemType}
			 * на все объекты которых распространяется действие LINQ
			 * объекта-коллекции {Source} и применяет к ней данные фильтра.
			 * </summary>
			 * <param name="entry">
			 * Сущность, по данным которой строится фильтр
			 * </param>
			 * <param name="success">
			 * Успешность выполнения этой функции
			 * </param>
			 * <returns>
			 * Объединение объектов коллекции {Source} и заполенной данными
			 * данного фильтра коллекции {ItemType}
			 * </returns>
			 */
			public override IEnumerable<ItemType> Enumerate(
				GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
				out bool success)
			{
				IEnumerable<ItemType> dt = Source;
				success = true;
				if(QueryContext.SortAscending)
				{
					if(Source is IQueryable<ItemType>)
						dt = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).SecondFlag);
					else dt = dt.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).SecondFlag);
				}
				else
				{
					if(Source is IQueryable<ItemType>)
						dt = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).SecondFlag);
					else dt = dt.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).SecondFlag);
				}
				// The parent operator is applied after the SecondFlag ordering. On failure the
				// method returns null.
				if(QueryContext.Parent != null)
				{
					QueryContext.Parent.Operator.Apply<ItemType>(ref dt, out success);
					if(!success)
						return null;
				}
				if(ExcludedNames != null && ExcludedNames.Length > 0)
				{
					FileNode[] pcfs = QueryContext.Fields;
					foreach(FileNode property in pcfs.Where(d => ExcludedNames.Contains(d.Name)))
					{
						if(property.IsExcluded || (property.BaseNode != null && property.BaseNode.IsExcluded))
						{
							continue;
						}
						var alreadyApplied = false;
						// Already applied names are skipped so no field is appended twice.
						foreach(FileNode pcfn in QueryContext.AppliedFields)
						{
							if(pcfn.Name == property.Name)
							{
								alreadyApplied = true;
								break;
							}
						}
						if(!alreadyApplied)
						{
							AppendResult appended;
							property.Operator.Append<ItemType>(ref dt, QueryContext.SortAscending, out appended, out success);
							if(!success)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression lambdaParameter;
				// The predicate and FilterExpression must share one parameter for the AndAlso join
				// below.
				if(FilterExpression != null)
					lambdaParameter = FilterExpression.Parameters[0];
				else
				{
					if(parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					lambdaParameter = parameter;
				}
				BuildPredicate(entry, ExcludedNames, lambdaParameter, out filterExpr, out predicate, out success);
				if(!success)
					return null;
				if(FilterExpression != null)
				{
					if(filterExpr != null)
					{
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpr.Body, FilterExpression.Body), lambdaParameter);
						combined = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						filterExpr = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if(filterExpr != null)
				{
					// dt is tested here because earlier steps may have replaced the sequence.
					if(dt is IQueryable<ItemType>)
						dt = dt.AsQueryable().Where(filterExpr);
					else dt = dt.Where(combined ?? predicate);
				}
				return dt;
			}
		}
	}

	partial class FileListFilter
	{
		/// <summary>
		/// This class follows the same steps as AscendingFilter but orders by ThirdFlag.
		/// </summary>
		public class SortedFilter<ItemType> : FileListFilter.FileQueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			protected string[] ExcludedNames = null;
			/**
			 * <summary>
			 * Класс, экземпляры которого проецируют коллекцию объектов типа {ItemType}
			 * на все объекты которых распространяется действие LINQ объекта-коллекции {Source} и применяет к ней данные фильтра.
			 * Конструктор класса.
			 * </summary>
			 * <param name="names">
			 * Имена (идентификаторы, т.е. синонимы) свойств сущности типа
			 * {IFileEntry},
			 * оператор сравнения которых нужно проверить
			 * </param>
			 */
			public SortedFilter(
				string[] names)
			: base()
			{
				// The array is kept by reference, so the caller and this filter share it.
				ExcludedNames = names;
			}

			/// <summary>
			/// The copy shares the name array and ParameterExpr, and nothing else is copied.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListFilter.SortedFilter<ItemType>(ExcludedNames)
				{
					ParameterExpr = ParameterExpr
				};
			}

			/**
			 * <summary>
			 * Проецирует коллекцию объектов типа {ItemType}
			 * на все объекты которых распространяется действие LINQ
			 * объекта-коллекции {Source} и применяет к ней данные фильтра.
			 * </summary>
			 * <param name="entry">
			 * Сущность, по данным которой строится фильтр
			 * </param>
			 * <param name="success">
			 * Успешность выполнения этой функции
			 * </param>
			 * <returns>
			 * Объединение объектов коллекции {Source} и заполенной данными
			 * данного фильтра коллекции {ItemType}
			 * </returns>
			 */
			public override IEnumerable<ItemType> Enumerate(
				GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
				out bool success)
			{
				IEnumerable<ItemType> dt = Source;
				success = true;
				if(QueryContext.SortAscending)
				{
					if(Source is IQueryable<ItemType>)
						dt = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).ThirdFlag);
					else dt = dt.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).ThirdFlag);
				}
				else
				{
					if(Source is IQueryable<ItemType>)
						dt = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).ThirdFlag);
					else dt = dt.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).ThirdFlag);
				}
				// The parent operator is applied after the ThirdFlag ordering. On failure the
				// method returns null.
				if(QueryContext.Parent != null)
				{
					QueryContext.Parent.Operator.Apply<ItemType>(ref dt, out success);
					if(!success)
						return null;
				}
				if(ExcludedNames != null && ExcludedNames.Length > 0)
				{
					FileNode[] pcfs = QueryContext.Fields;
					foreach(FileNode property in pcfs.Where(d => ExcludedNames.Contains(d.Name)))
					{
						if(property.IsExcluded || (property.BaseNode != null && property.BaseNode.IsExcluded))
						{
							continue;
						}
						var alreadyApplied = false;
						// Already applied names are skipped so no field is appended twice.
						foreach(FileNode pcfn in QueryContext.AppliedFields)
						{
							if(pcfn.Name == property.Name)
							{
								alreadyApplied = true;
								break;
							}
						}
						if(!alreadyApplied)
						{
							AppendResult appended;
							property.Operator.Append<ItemType>(ref dt, QueryContext.SortAscending, out appended, out success);
							if(!success)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression lambdaParameter;
				// The predicate and FilterExpression must share one parameter for the AndAlso join
				// below.
				if(FilterExpression != null)
					lambdaParameter = FilterExpression.Parameters[0];
				else
				{
					if(parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					lambdaParameter = parameter;
				}
				BuildPredicate(entry, ExcludedNames, lambdaParameter, out filterExpr, out predicate, out success);
				if(!success)
					return null;
				if(FilterExpression != null)
				{
					if(filterExpr != null)
					{
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpr.Body, FilterExpression.Body), lambdaParameter);
						combined = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						filterExpr = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if(filterExpr != null)
				{
					// dt is tested here because earlier steps may have replaced the sequence.
					if(dt is IQueryable<ItemType>)
						dt = dt.AsQueryable().Where(filterExpr);
					else dt = dt.Where(combined ?? predicate);
				}
				return dt;
			}
		}
	}

	partial class FileListFilter
	{
		public partial class PlainFilter<ItemType> : FileListFilter.FileQueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// These are the field names whose operators this filter appends and passes to
			/// BuildPredicate.
			/// </summary>
			protected string[] ExcludedNames = null;
			/**
			 * <summary>
			 * Класс, экземпляры которого проецируют коллекцию объектов типа {ItemType}
			 * на все объекты которых распространяется действие LINQ объекта-коллекции {Source} и применяет к ней данные фильтра.
			 * Конструктор класса.
			 * </summary>
			 * <param name="names">
			 * Имена (идентификаторы, т.е. синонимы) свойств сущности типа
			 * {IFileEntry},
			 * оператор сравнения которых нужно проверить
			 * </param>
			 */
			public PlainFilter(
				string[] names)
			: base()
			{
				// The array is kept by reference and not copied.
				ExcludedNames = names;
			}

			/// <summary>
			/// The copy shares the name array and ParameterExpr only.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListFilter.PlainFilter<ItemType>(ExcludedNames)
				{
					ParameterExpr = ParameterExpr
				};
			}
		}
	}
}
