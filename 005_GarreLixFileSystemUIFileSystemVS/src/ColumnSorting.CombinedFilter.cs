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
		/// record's keys of the named columns and the query's own filter (PageFilter.FilterByKeys; our choice,
		/// from its name).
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
				return FilterByKeys(record, RequestedNames, Source, out success);
			}
		}
	}
}
