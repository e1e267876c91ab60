using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ShellDataQuery
	{
		/// <summary>
		/// What a file-handler wrapper (FileChangeWrapper) holds of the query that loaded it, to load its
		/// record again by ID once it has let it go.
		/// </summary>
		public interface EntityStore
		{
			FileChangeItem LoadEntity(string id);
		}

		/// <summary>
		/// The base of this view's queries (FileNameSortFilter, ProfileNameSortFilter, ColumnSelection): the
		/// shared query base over the file-handler records, with the entry point they override, which takes
		/// the record whose key columns filter the result, and the record lookup its wrappers use.
		/// </summary>
		public abstract class _1084730206<ItemType> : QueryBase<ItemType>, EntityStore where ItemType : FileChangeItem
		{
			public abstract IEnumerable<ItemType> Execute(FileChangeItem current, out bool success);

			/// <summary>
			/// The record with this ID that is not deleted and passes the query's filter, or null.
			/// </summary>
			public FileChangeItem LoadEntity(string id)
			{
				if (Source == null) return null;
				IEnumerable<ItemType> items = Source is IQueryable<ItemType>
					? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).Where(d => d.ID == id && !d.IsDeleted)
					: Source.Where(d => d.ID == id && !d.IsDeleted);
				if (FilterExpression != null)
					items = items is IQueryable<ItemType> ? ((IQueryable<ItemType>)items).Where(FilterExpression) : items.Where(FilterPredicate);
				return items.SingleOrDefault();
			}
		}

		public partial class FileNameSortFilter<ItemType>
		{
			/// <summary>
			/// The names of the columns whose keys filter the result and which sort it after the file name,
			/// as in ProfileNameSortFilter.
			/// </summary>
			protected string[] filterNames = null;

			public FileNameSortFilter(string[] names)
			{
				filterNames = names;
			}

			public override IQueryCopy Clone()
			{
				return new FileNameSortFilter<ItemType>(filterNames) { ParameterExpr = ParameterExpr };
			}
		}

		public partial class DataAppNameSortCriterion<ItemType>
		{
			/// <summary>
			/// Orders by the data application name (Property) as ApplIdSortCriterion orders by its key: a null
			/// direction takes DefaultAscending, an ordered sequence gets a secondary key.
			/// </summary>
			public override void Append<T1>(ref IEnumerable<T1> Enum, bool? ascending, out AppendResult next, out bool success)
			{
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				Order(parameter, SortContext.CachedMemberSource ?? parameter, ref Enum, ascending, out next, out success);
			}

			public override void Append<T1>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<T1> Enum, bool? ascending, out AppendResult next, out bool success)
			{
				SortContext.CachedParameter = parameter;
				Order(parameter, memberSource, ref Enum, ascending, out next, out success);
			}

			private void Order<T1>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<T1> Enum, bool? ascending, out AppendResult next, out bool success)
			{
				success = true;
				next = this;
				bool isOrderBy = ascending.HasValue ? ascending.Value : DefaultAscending;
				Expression<Func<T1, string>> orderExpression = Expression.Lambda(Expression.PropertyOrField(memberSource, Property), parameter) as Expression<Func<T1, string>>;
				Func<T1, string> compiledExpr = orderExpression.Compile();
				if (Enum is IOrderedQueryable<T1> && (Enum as IQueryable<T1>).Expression.Type == typeof(IOrderedQueryable<T1>))
					Enum = isOrderBy ? (Enum as IOrderedQueryable<T1>).ThenBy(orderExpression) : (Enum as IOrderedQueryable<T1>).ThenByDescending(orderExpression);
				else if (Enum is IQueryable<T1>)
					Enum = isOrderBy ? (Enum as IQueryable<T1>).OrderBy(orderExpression) : (Enum as IQueryable<T1>).OrderByDescending(orderExpression);
				else if (Enum is IOrderedEnumerable<T1>)
					Enum = isOrderBy ? (Enum as IOrderedEnumerable<T1>).ThenBy(compiledExpr) : (Enum as IOrderedEnumerable<T1>).ThenByDescending(compiledExpr);
				else
					Enum = isOrderBy ? Enum.OrderBy(compiledExpr) : Enum.OrderByDescending(compiledExpr);
			}
		}
	}
}
