using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnSorting
	{
		/// <summary>
		/// The query that only filters: the source, in its own order, narrowed to the rows that match the
		/// record's keys of the named columns and the query's own filter, the two joined into one lambda for a
		/// queryable source and into one predicate (PredicateScope) for a list (our choice, from its name and
		/// its closure in _g.i.cs).
		/// </summary>
		public partial class CombinedFilter<ItemType>
		{
			protected string[] RequestedNames = null;

			public CombinedFilter(string[] names) : base()
			{
				RequestedNames = names;
			}

			public override IQueryCopy Copy()
			{
				return new CombinedFilter<ItemType>(RequestedNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Apply(DataRecord record, out bool success)
			{
				ParameterExpression parameter;
				if (filterExpression != null) parameter = filterExpression.Parameters[0];
				else
				{
					if (defaultParameter == null) defaultParameter = Expression.Parameter(typeof(ItemType), "d");
					parameter = defaultParameter;
				}
				Expression<Func<ItemType, bool>> filter;
				Func<ItemType, bool> predicate;
				BuildPredicate(record, RequestedNames, parameter, out filter, out predicate, out success);
				if (!success) return null;
				Func<ItemType, bool> combined = null;
				if (filterExpression != null)
				{
					if (filter != null)
					{
						filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, filterExpression.Body), parameter);
						combined = new PredicateScope { Predicate = predicate, Owner = this }.Matches;
					}
					else
					{
						filter = filterExpression;
						predicate = compiledFilter;
					}
				}
				if (filter == null) return Source;
				if (Source is IQueryable<ItemType>) return ((IQueryable<ItemType>)Source).Where(filter);
				return Source.Where(combined ?? predicate);
			}
		}
	}
}
