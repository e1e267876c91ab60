using System.Collections;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemVShellView
	{
		/// <summary>
		/// The lambda parts the column shares with its chain (its SortContext), under the name it keeps
		/// its key parameter and member source in, as the other views' columns read theirs.
		/// </summary>
		public partial class BasicMenuItem<ItemType>
		{
			protected SortContext SourceTemplate { get { return SortContext; } }
		}

		/// <summary>
		/// The match AddItems tests a page's or the pending rows' items with: the item already listed for
		/// the same record, found by the caption the view indexes its items by (itemsByKey).
		/// </summary>
		private sealed class TargetIdFilter
		{
			public DirectoryItem Target;

			public bool MatchesTargetId(DirectoryItem item)
			{
				return item.Caption == Target.Caption;
			}
		}

		private sealed class TargetIdFilterAlt
		{
			public DirectoryItem Target;

			public bool MatchesTargetIdAlt(DirectoryItem item)
			{
				return item.Caption == Target.Caption;
			}
		}

		/// <summary>
		/// AllItems: every page's items once all pages are loaded (GetDocuments), read when enumerated.
		/// The state it is made with is the iterator's "not yet enumerated" (-2).
		/// </summary>
		private sealed class ItemsEnumerator : IEnumerable<DirectoryItem>
		{
			public FileSystemVShellView owner;

			public ItemsEnumerator(int state)
			{
			}

			public IEnumerator<DirectoryItem> GetEnumerator()
			{
				IDocumentEntity[] documents = owner.GetDocuments();
				if (documents == null) yield break;
				foreach (IDocumentEntity document in documents)
					yield return (DirectoryItem)document;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	}
}
