using System;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemVShellView
	{
		/// <summary>
		/// The query base's filter parts under the names the view's own queries (FlagOneQuery ... DateQuery,
		/// PrimarySortedFilter ... ClonableSortedFilter) read them by: the lambda parameter their filters are
		/// built over when there is no filter to take it from, the compiled form of the filter, the parameter a
		/// clone carries over, and the key filter's build.
		/// </summary>
		public abstract partial class FileQueryBase<ItemType>
		{
			protected ParameterExpression _whereParameter { get { return DefaultParameter; } set { DefaultParameter = value; } }
			protected Func<ItemType, bool> __funcWhere { get { return FilterPredicate; } set { FilterPredicate = value; } }
			protected Func<ItemType, bool> BaseDelegate { get { return FilterPredicate; } set { FilterPredicate = value; } }
			public ParameterExpression ParentFilter { get { return ParameterExpr; } set { ParameterExpr = value; } }
			public ParameterExpression AggregatedNodeContainer { get { return ParameterExpr; } set { ParameterExpr = value; } }

			protected void BuildWherePredicate(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded)
			{
				CriterionCopmarer_Where(entity, keys, parameter, out expression, out predicate, out succeeded);
			}
		}
	}
}
