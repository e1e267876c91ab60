using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	partial class FileFilterCatalog
	{
		public partial class PlainQuery<ItemType>
		{
			/// <summary>
			/// The plain query of the catalog: it leaves the source in its own order (no column of its own
			/// comes first), then applies the catalog's usual steps (sort chain, named columns, filter).
			/// Returns null on failure.
			/// </summary>
			public override IEnumerable<ItemType> EnumerateSource(FileRecord18 filterRecord, out bool succeeded)
			{
				IEnumerable<ItemType> items = Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).Select(d => d) : Source.Select(d => d);
				return ContinueEnumeration(items, filterRecord, FilterNames, out succeeded);
			}
		}
	}
}
