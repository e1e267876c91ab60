using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The lookup by key that the record finders make in a context's cache bag (StreamCache.TryGetValue(key,
	/// out cached)): the cached record whose EntityKey is key and that is of the kind asked for.
	/// </summary>
	public static class CacheLookup
	{
		public static bool TryGetValue<TItem, TFound>(this IEnumerable<TItem> cache, string key, out TFound found)
			where TItem : ScriptibleEntity
			where TFound : class
		{
			found = cache == null || key == null ? null : cache.Where(d => d != null && d.EntityKey == key).OfType<TFound>().FirstOrDefault();
			return found != null;
		}
	}
}
