using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnCatalog2
	{
		/// <summary>
		/// What an EXIF row's view model (FileEntryViewModel4) holds of the query that loaded it, to load its
		/// record again by file id once it has let it go.
		/// </summary>
		public interface FolderContext
		{
			FileRecord20 LoadFileEntity(string fileId);
		}

		/// <summary>
		/// The base of the catalog's queries (ColumnSortQuery, ColumnSortQueryVariant): the shared query base
		/// over the EXIF records, with the entry point they override (the record whose key columns filter the
		/// result) and the lookup its view models use. A query that does not override the entry point yields its
		/// source ordered by the context's sort chain and filtered, as the shared base does.
		/// </summary>
		public abstract class QueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.QueryBase<ItemType>, FolderContext where ItemType : FileRecord20
		{
			public virtual IEnumerable<ItemType> Apply(FileRecord20 record, out bool succeeded)
			{
				return Apply((IFileEntry)null, out succeeded);
			}

			/// <summary>
			/// The record with this file id that passes the query's filter, or null.
			/// </summary>
			public FileRecord20 LoadFileEntity(string fileId)
			{
				if (Source == null) return null;
				IEnumerable<ItemType> items = Source is IQueryable<ItemType>
					? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).Where(d => d.FileId == fileId)
					: Source.Where(d => d.FileId == fileId);
				if (FilterExpression != null)
					items = items is IQueryable<ItemType> ? ((IQueryable<ItemType>)items).Where(FilterExpression) : items.Where(FilterPredicate);
				return items.SingleOrDefault();
			}
		}
	}
}
