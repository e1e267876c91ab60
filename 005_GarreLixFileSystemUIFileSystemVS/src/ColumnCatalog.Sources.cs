using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnCatalog
	{
		/// <summary>
		/// What a record wrapper (ColumnEntry2) holds of the query that loaded it, to fetch its record again by
		/// name once it has let it go.
		/// </summary>
		public interface EntitySource
		{
			DataRecord7 GetEntity(string name);
		}

		/// <summary>
		/// The base of this catalog's queries: the shared query base over its records, with the entry point
		/// they override (the record whose key columns filter the result) and the lookup its wrappers use. A
		/// query that does not override the entry point yields its source ordered by the context's sort chain
		/// and filtered, as the shared base does.
		/// </summary>
		public abstract class QueryOperatorBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.QueryOperatorBase<ItemType>, EntitySource where ItemType : DataRecord7
		{
			public virtual IEnumerable<ItemType> Execute(DataRecord7 record, out bool success)
			{
				return Execute((IFileEntry)null, out success);
			}

			/// <summary>
			/// The record with this name that passes the query's filter, or null.
			/// </summary>
			public DataRecord7 GetEntity(string name)
			{
				if (Source == null) return null;
				IEnumerable<ItemType> items = Source is IQueryable<ItemType>
					? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).Where(d => d.Name == name)
					: Source.Where(d => d.Name == name);
				if (FilterExpression != null)
					items = items is IQueryable<ItemType> ? ((IQueryable<ItemType>)items).Where(FilterExpression) : items.Where(FilterPredicate);
				return items.SingleOrDefault();
			}
		}

		public partial class NameFilteredQuery<ItemType>
		{
			/// <summary>
			/// The names of the columns whose keys filter the result, as in the catalog's other queries.
			/// </summary>
			protected string[] selectedNames = null;

			public NameFilteredQuery(string[] names)
			{
				this.selectedNames = names;
			}

			public override IQueryCopy Clone()
			{
				return new NameFilteredQuery<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
