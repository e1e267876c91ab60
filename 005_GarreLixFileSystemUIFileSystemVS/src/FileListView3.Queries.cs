using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The four queries of FileListView3's row list that no file holds (rows 22 to 25). Each orders the
	/// records by the member its column in BuildRows sorts on: last access (WideColumnLayout), last stay
	/// (ReducedColumnLayout), last visit (AltColumnLayout) and last write (MinimalColumnLayout).
	/// </summary>
	public partial class FileListView3
	{
		public abstract partial class QueryBase<ItemType>
		{
			/// <summary>
			/// The pipeline of the view's queries (MarkedNamesQuery): order Source by key in the context's
			/// direction, then by the context's sort node, append the named columns not yet applied, and
			/// keep the records that pass the key filter built for entity and the applied filter. Null with
			/// succeeded false when a step fails.
			/// </summary>
			protected IEnumerable<ItemType> QueryOrdered<TKey>(IFileEntry entity, string[] names, Expression<Func<ItemType, TKey>> key, out bool succeeded)
			{
				IEnumerable<ItemType> result;
				succeeded = true;
				if (Source is IQueryable<ItemType>)
					result = QueryContext.IsAscending ? ((IQueryable<ItemType>)Source).OrderBy(key) : ((IQueryable<ItemType>)Source).OrderByDescending(key);
				else
					result = QueryContext.IsAscending ? Source.OrderBy(key.Compile()) : Source.OrderByDescending(key.Compile());

				if (QueryContext.SortNode != null)
				{
					QueryContext.SortNode.Sorter.Apply<ItemType>(ref result, out succeeded);
					if (!succeeded) return null;
				}

				if (names != null && names.Length > 0)
				{
					foreach (FileNode node in QueryContext.AllNodes.Where(d => names.Contains(d.Name)))
					{
						if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
							continue;
						if (QueryContext.AppliedNodes.Any(d => d.Name == node.Name))
							continue;
						AppendResult appended;
						node.Sorter.Append(ref result, new bool?(QueryContext.IsAscending), out appended, out succeeded);
						if (!succeeded) return null;
					}
				}

				Expression<Func<ItemType, bool>> expression;
				Func<ItemType, bool> predicate;
				ParameterExpression param = FilterExpression != null ? FilterExpression.Parameters[0] : (FilterParameter ?? (FilterParameter = Expression.Parameter(typeof(ItemType), "d")));
				BuildPredicate(entity, names, param, out expression, out predicate, out succeeded);
				if (!succeeded) return null;

				if (FilterExpression != null)
				{
					if (expression != null)
					{
						Func<ItemType, bool> keyFilter = predicate;
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), param);
						predicate = d => keyFilter(d) && FilterFunc(d);
					}
					else
					{
						expression = FilterExpression;
						predicate = FilterFunc;
					}
				}

				if (expression != null)
					result = result is IQueryable<ItemType> ? ((IQueryable<ItemType>)result).Where(expression) : result.Where(predicate);
				return result;
			}
		}

		public abstract partial class QueryBase<ItemType>
		{
			/// <summary>
			/// The record of Source with the given label that passes the applied filter, which BindItem and
			/// FindItem load an item's record by: the expression for a query source, the compiled predicate
			/// in memory.
			/// </summary>
			public override IFileEntry FindRecord(string label)
			{
				if (Source == null)
					return null;
				if (FilterExpression == null)
					return Source.Where(d => d.Label == label).SingleOrDefault();
				if (Source is IQueryable<ItemType>)
					return Source.AsQueryable().Where(d => d.Label == label).Where(FilterExpression).SingleOrDefault();
				return Source.Where(d => d.Label == label).Where(FilterPredicate).SingleOrDefault();
			}

			/// <summary>
			/// The view hands its previous filter settings to its source before it replaces them: the
			/// query drops the filter it compiled from them.
			/// </summary>
			public void __476859310(FilterExpression settings)
			{
				RemoveFilter(settings);
			}
		}

		/// <summary>
		/// The row query that BuildRows makes over the key rows: the nodes whose columns it appends after
		/// the primary criterion and whose names its key filter takes.
		/// </summary>
		public partial class FilteredQuery<ItemType>
		{
			protected FileNode[] SortKeys = null;

			public FilteredQuery(FileNode[] sortKeys)
			{
				SortKeys = sortKeys;
			}

			public override IQueryCopy Clone()
			{
				return new FilteredQuery<ItemType>(SortKeys) { ParameterExpr = ParameterExpr };
			}
		}

		public class __1979695339<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] Names = null;

			public __1979695339(string[] names) { Names = names; }

			public override IQueryCopy Clone()
			{
				return new __1979695339<ItemType>(Names) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Query(IFileEntry entity, out bool succeeded)
			{
				return QueryOrdered(entity, Names, d => ((IFileEntry)(d as FileEntry13)).__2089201813, out succeeded);
			}
		}

		public class _1956431619<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] Names = null;

			public _1956431619(string[] names) { Names = names; }

			public override IQueryCopy Clone()
			{
				return new _1956431619<ItemType>(Names) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Query(IFileEntry entity, out bool succeeded)
			{
				return QueryOrdered(entity, Names, d => ((IFileEntry)(d as FileEntry13)).__1918805074, out succeeded);
			}
		}

		public class __630146182<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] Names = null;

			public __630146182(string[] names) { Names = names; }

			public override IQueryCopy Clone()
			{
				return new __630146182<ItemType>(Names) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Query(IFileEntry entity, out bool succeeded)
			{
				return QueryOrdered(entity, Names, d => ((IFileEntry)(d as FileEntry13))._380215588, out succeeded);
			}
		}

		public class __1069848242<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] Names = null;

			public __1069848242(string[] names) { Names = names; }

			public override IQueryCopy Clone()
			{
				return new __1069848242<ItemType>(Names) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Query(IFileEntry entity, out bool succeeded)
			{
				return QueryOrdered(entity, Names, d => ((IFileEntry)(d as FileEntry13))._1879829469, out succeeded);
			}
		}
	}
}
