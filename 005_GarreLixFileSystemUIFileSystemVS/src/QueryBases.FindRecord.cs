using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public abstract partial class QueryBase<ItemType>
	{
		/// <summary>
		/// The file entry of Source with the given label that passes the applied filter, as the items that
		/// keep the query (FileListView10.ColumnFilter) find their record again; null when none.
		/// </summary>
		public override IFileEntry FindRecord(string label)
		{
			if (Source == null)
				return null;
			IEnumerable<ItemType> items = Source;
			if (FilterExpression != null)
				items = Source is IQueryable<ItemType> ? ((IQueryable<ItemType>)Source).Where(FilterExpression) : Source.Where((Func<ItemType, bool>)ExtraFilter);
			return items.AsEnumerable().OfType<IFileEntry>().SingleOrDefault(d => d.Label == label);
		}
	}
}
