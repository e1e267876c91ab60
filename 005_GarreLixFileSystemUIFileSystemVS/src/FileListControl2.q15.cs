using System.Collections;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl2
	{
		/// <summary>
		/// The entry AddItems is placing; an entry already listed with the same Caption (the key its
		/// entries are indexed by) is the same one.
		/// </summary>
		private class ItemMatcher
		{
			public FileRecord3 Target;

			public bool MatchesId(FileRecord3 d)
			{
				return d.Caption == Target.Caption;
			}
		}

		/// <summary>
		/// The same test for the entries of the target page.
		/// </summary>
		private sealed class ExistingItemMatcher : ItemMatcher
		{
		}

		/// <summary>
		/// Entries: every entry of every page, the pages loaded as the walk reaches them (as GetDocuments
		/// loads them, but one page fill at a time); a fill that does not complete ends the walk.
		/// </summary>
		private sealed class PageEnumerator : IEnumerable<FileRecord3>
		{
			public FileListControl2 Owner;

			public PageEnumerator(int state)
			{
			}

			public IEnumerator<FileRecord3> GetEnumerator()
			{
				bool completed = true;
				int walked = 0;
				while (true)
				{
					if (Owner.pages != null)
						for (; walked < Owner.pages.Count; walked++)
							foreach (FileRecord3 entry in Owner.pages[walked].Items)
								yield return entry;
					if (Owner.endReached || !completed)
						yield break;
					Owner.endReached = !Owner.TryFillPages(out completed);
				}
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	}
}
