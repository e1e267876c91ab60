using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The query and the column of the key node that FileListView2.BuildNodes makes first, as the other
	/// views' key nodes are made: the query orders the directories by their label, the column sorts on
	/// their file id (the member its name, FileID, stands for in the other views' key columns).
	/// </summary>
	public partial class FileListView2
	{
		public class PathFilterSpec<ItemType> : TableQuery<ItemType> where ItemType : DirectoryRecord2
		{
			protected string[] Keys = null;

			public PathFilterSpec(string[] keys) { Keys = keys; }

			public override IQueryCopy Copy()
			{
				return new PathFilterSpec<ItemType>(Keys) { ParameterExpr = ParameterExpr };
			}

			/// <summary>
			/// The directories of Source by label in the context's direction, then by the context's sort
			/// column, restricted to those that pass the key filter built for directory and the applied
			/// filter. Null with success false when a step fails.
			/// </summary>
			public override IEnumerable<ItemType> EnumerateMatches(DirectoryEntity directory, out bool success)
			{
				IEnumerable<ItemType> result;
				success = true;
				if (Source is IQueryable<ItemType>)
					result = QueryContext.IsAscending ? ((IQueryable<ItemType>)Source).OrderBy(d => d.Label) : ((IQueryable<ItemType>)Source).OrderByDescending(d => d.Label);
				else
					result = QueryContext.IsAscending ? Source.OrderBy(d => d.Label) : Source.OrderByDescending(d => d.Label);

				if (QueryContext.SortColumn != null)
				{
					QueryContext.SortColumn.Sorter.ApplyChain<ItemType>(ref result, out success);
					if (!success) return null;
				}

				Expression<Func<ItemType, bool>> expression;
				Func<ItemType, bool> predicate;
				ParameterExpression parameter = compiledFilter != null ? compiledFilter.Parameters[0] : (parameterExpression ?? (parameterExpression = Expression.Parameter(typeof(ItemType), "d")));
				BuildDirectoryFilter(directory, Keys, parameter, out expression, out predicate, out success);
				if (!success) return null;

				if (compiledFilter != null)
				{
					if (expression != null)
					{
						Func<ItemType, bool> keyFilter = predicate;
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, compiledFilter.Body), parameter);
						predicate = d => keyFilter(d) && compiledPredicate(d);
					}
					else
					{
						expression = compiledFilter;
						predicate = compiledPredicate;
					}
				}

				if (expression != null)
					result = result is IQueryable<ItemType> ? ((IQueryable<ItemType>)result).Where(expression) : result.Where(predicate);
				return result;
			}
		}

		public class FlagFilterSpec<ItemType> : AppendResult
		{
			public FlagFilterSpec()
			{
			}

			public FlagFilterSpec(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public override AppendResult CreateNew()
			{
				return new FlagFilterSpec<ItemType>();
			}

			public override string Name { get { return "FileID"; } }

			public override string Property { get { return "__390303800"; } }

			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
			{
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				Expression member = SortContext.CachedMemberSource ?? parameter;
				Order(ref Enum, Expression.Lambda<Func<TEntity, string>>(Expression.PropertyOrField(member, Property), parameter), ascending ?? DefaultAscending);
				result = this;
				succeeded = true;
			}

			public override void Append<TEntity>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
			{
				SortContext.CachedParameter = parameter;
				Order(ref Enum, Expression.Lambda<Func<TEntity, string>>(Expression.PropertyOrField(memberSource, Property), parameter), ascending ?? DefaultAscending);
				result = this;
				succeeded = true;
			}

			/// <summary>
			/// ThenBy on a sequence already ordered, so the earlier keys stay first; OrderBy otherwise.
			/// </summary>
			private static void Order<TEntity>(ref IEnumerable<TEntity> items, Expression<Func<TEntity, string>> key, bool ascending)
			{
				if (items is IOrderedQueryable<TEntity> && (items as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
					items = ascending ? ((IOrderedQueryable<TEntity>)items).ThenBy(key) : ((IOrderedQueryable<TEntity>)items).ThenByDescending(key);
				else if (items is IQueryable<TEntity>)
					items = ascending ? ((IQueryable<TEntity>)items).OrderBy(key) : ((IQueryable<TEntity>)items).OrderByDescending(key);
				else if (items is IOrderedEnumerable<TEntity>)
					items = ascending ? ((IOrderedEnumerable<TEntity>)items).ThenBy(key.Compile()) : ((IOrderedEnumerable<TEntity>)items).ThenByDescending(key.Compile());
				else
					items = ascending ? items.OrderBy(key.Compile()) : items.OrderByDescending(key.Compile());
			}
		}
	}
}
