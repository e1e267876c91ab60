using System.Collections;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemVShellView
	{
		/// <summary>
		/// The item AddItems is placing; a row already listed with the same Caption (the key its
		/// items are indexed by) is the same one.
		/// </summary>
		private class TargetIdFilter
		{
			public DirectoryItem Target;

			public bool MatchesTargetId(DirectoryItem d)
			{
				return d.Caption == Target.Caption;
			}
		}

		/// <summary>
		/// The same test for the items of the current page.
		/// </summary>
		private sealed class TargetIdFilterAlt
		{
			public DirectoryItem Target;

			public bool MatchesTargetIdAlt(DirectoryItem d)
			{
				return d.Caption == Target.Caption;
			}
		}

		/// <summary>
		/// AllItems: every item of every page, the pages loaded as the walk reaches them (as GetDocuments
		/// loads them, but one page at a time); a load that does not succeed ends the walk.
		/// </summary>
		private sealed class ItemsEnumerator : IEnumerable<DirectoryItem>
		{
			public FileSystemVShellView owner;

			public ItemsEnumerator(int state)
			{
			}

			public IEnumerator<DirectoryItem> GetEnumerator()
			{
				bool succeeded = true;
				int walked = 0;
				while (true)
				{
					if (owner.rows != null)
						for (; walked < owner.rows.Count; walked++)
							foreach (DirectoryItem item in owner.rows[walked].Items)
								yield return item;
					if (owner.isPaged || !succeeded)
						yield break;
					owner.isPaged = !owner.LoadNextPage(out succeeded);
				}
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	}
}
