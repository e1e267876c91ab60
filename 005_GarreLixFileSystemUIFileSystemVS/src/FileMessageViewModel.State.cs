using System;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The parts of FileMessageViewModel its other files name but none holds: the dependency properties
	/// behind Description and IsReady, the window size under the name the messages (FileItem4) size
	/// their own lists by, the brackets they put around a load of their relations, the dispatcher
	/// delegates of the window moves, and the states of AddItems' duplicate tests.
	/// </summary>
	public partial class FileMessageViewModel
	{
		public static readonly DependencyProperty __1601966735Property = DependencyProperty.Register("Description", typeof(string), typeof(FileMessageViewModel), new UIPropertyMetadata(null));

		/// <summary>
		/// True while no message is loading its relations through the view (OnActivated ...
		/// OnDeactivated).
		/// </summary>
		public static readonly DependencyProperty __711777139Property = DependencyProperty.Register("IsReady", typeof(bool), typeof(FileMessageViewModel), new UIPropertyMetadata(true));

		private int activations = 0;

		/// <summary>
		/// How many pages the window shows (CurrentPageIndex4).
		/// </summary>
		public int MinGroups
		{
			get { return CurrentPageIndex4; }
			set { CurrentPageIndex4 = value; }
		}

		public void OnActivated()
		{
			if (activations++ == 0) SetValue(__711777139Property, false);
		}

		public void OnDeactivated()
		{
			if (activations == 0) return;
			if (--activations == 0) SetValue(__711777139Property, true);
		}

		private delegate int GetNextIndexDelegate();

		private delegate void ShiftPagesDelegate(int start, int count);

		/// <summary>
		/// The item AddItems is placing; an item on the target list with the same Label is the same
		/// message.
		/// </summary>
		private class ItemFilterState
		{
			public FileItem4 Item;

			public bool MatchesPageKey(FileItem4 d)
			{
				return d.Label == Item.Label;
			}
		}

		/// <summary>
		/// The same test for the items of the current page.
		/// </summary>
		private sealed class ItemFilterStateAlt : ItemFilterState
		{
		}
	}
}
