using System;
using System.Collections;
using System.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileFilterCatalog
	{
		/// <summary>
		/// The parts of the item iterator that FileFilterCatalog.ChildRules.designer.cs does not hold: its start state,
		/// the non-generic Current and the clean-up of the page and item cursors that MoveNext leaves open
		/// (state 1: walking the pages, 2 and 3: walking a page's items).
		/// </summary>
		private sealed partial class ItemEnumerator
		{
			public ItemEnumerator(int state)
			{
				this.state = state;
				initialThreadId = Thread.CurrentThread.ManagedThreadId;
			}

			object IEnumerator.Current
			{
				get { return current; }
			}

			void IDisposable.Dispose()
			{
				switch (state)
				{
					case 1:
						DisposeSourceCursor();
						break;
					case 2:
					case 3:
						try
						{
							DisposeItemCursor();
						}
						finally
						{
							DisposeSourceCursor();
						}
						break;
				}
			}

			private void DisposeItemCursor()
			{
				state = 1;
				if (ItemCursor != null) ItemCursor.Dispose();
			}

			private void DisposeSourceCursor()
			{
				state = -1;
				if (pageCursor != null) pageCursor.Dispose();
			}
		}
	}
}
