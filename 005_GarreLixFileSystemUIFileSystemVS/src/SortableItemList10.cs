/*
 * Defines four routed commands owned by ShellCommands16, plus a page-like list of FileItemDto
 * entries that can expose filtered and sorted views of itself. Items is the master collection;
 * FilteredItems and SortedItems either point at the same collection or hold separate copies built
 * by Sort. One handler, moved between collections by SetCollection, copies additions and removals
 * made on a separate view back into Items, and calls Attach or Detach on entries that enter or
 * leave Items. Each new instance takes its PageCount from a static counter, which Reset sets back
 * to zero.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/* ------------------------------------------------------------------------------------------ */
	#region "FUNCTION - ShellCommands16 - CommandBase"

	public class ShellCommands16 : CommandBase<DirectoryItem>
	{
		private ShellCommands16(EntityHandler<DirectoryItem> exe, EntityFilter<DirectoryItem> prob)
			: base(exe, prob)
		{
		}

		private ShellCommands16(EntityHandler<DirectoryItem> exe, EntityFilter<DirectoryItem> prob, params EntityMatcher<DirectoryItem>[] validators)
			: base(exe, prob, validators)
		{
		}

		/// <summary>
		/// The commands have no handlers here, and the constructors are private, so the class is
		/// used only for these static fields.
		/// </summary>
		public static readonly RoutedCommand FirstCommand = new RoutedCommand("FirstCommand", typeof(ShellCommands16));
		public static readonly RoutedCommand SecondCommand = new RoutedCommand("SecondCommand", typeof(ShellCommands16));
		public static readonly RoutedCommand ThirdCommand = new RoutedCommand("ThirdCommand", typeof(ShellCommands16));
		public static readonly RoutedCommand FourthCommand = new RoutedCommand("FourthCommand", typeof(ShellCommands16));
	}

	#endregion // FUNCTION - ShellCommands16 - CommandBase
	/* ------------------------------------------------------------------------------------------ */

	/* ------------------------------------------------------------------------------------------ */
	#region "FUNCTION - SortableItemList10 - SortableItemList10"

	public class SortableItemList10 : System.Windows.DependencyObject, IPageSource
	{
		/* ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- */

		private bool isLoaded = false;
		public bool IsLoaded { get { return isLoaded; } set { isLoaded = value; } }

		public GridHandler ItemAdded = null;

		public FileItemDto SelectedItem = null;

		/* ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- */

		public static readonly DependencyProperty PageCountProperty = System.Windows.DependencyProperty.Register("PageCount",
								 typeof(Int32),
								 typeof(SortableItemList10),
								 new UIPropertyMetadata(default(Int32)));
		public Int32 PageCount
		{
			set
			{
				SetValue(PageCountProperty, value);
			}
			get
			{
				// Reads from another thread are marshalled through Invoke onto the thread that
				// owns the object, because reading a dependency property from another thread
				// throws.
				if (!Dispatcher.CheckAccess())
					return (Int32)Dispatcher.Invoke(new Func<Int32>(() => (Int32)GetValue(PageCountProperty)));

				return (Int32)GetValue(PageCountProperty);
			}
		}

		/// <summary>
		/// Shows the zero-based PageCount as one-based, so the first instance after Reset displays
		/// "1". The setter ignores its value.
		/// </summary>
		public String DisplayNumber { get { return (PageCount + 1).ToString(); } set { } }

		public static readonly DependencyProperty LabelProperty = System.Windows.DependencyProperty.Register("Label",
								 typeof(String),
								 typeof(SortableItemList10),
								 new UIPropertyMetadata(default(String)));
		public String Label
		{
			set
			{
				SetValue(LabelProperty, value);
			}
			get
			{
				return (String)GetValue(LabelProperty);
			}
		}

		/* ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- */

		private AudioStreamViewModel container = null;
		public AudioStreamViewModel Container { get { return container; } set { container = value; } }

		/* ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- */

		public enum SortDirection { Ascending, Descending }
		/// <summary>
		/// Both arrays have one element, so only SortIndex 0 keeps its own direction; any higher
		/// index sorts ascending.
		/// </summary>
		private SortDirection[] sortDirections = { SortDirection.Ascending };
		public SortDirection[] previousSortDirections = { SortDirection.Ascending };

		/// <summary>
		/// A SortIndex of -1 means no sort, and Sort then makes both views point at Items.
		/// </summary>
		public Int32 SortIndex = (-1);

		/* ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- */

		public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity> DataSource = null;

		/* ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- */

		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord12 DataInfo = null;

		/* ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- */

		private System.Collections.ObjectModel.ObservableCollection<FileItemDto> items = null;
		public System.Collections.ObjectModel.ObservableCollection<FileItemDto> Items { get { return items; } set { SetCollection(ref items, value); } }

		private System.Collections.ObjectModel.ObservableCollection<FileItemDto> filteredItems = null;

		private System.Collections.ObjectModel.ObservableCollection<FileItemDto> sortedItems = null;

		public System.Collections.ObjectModel.ObservableCollection<FileItemDto> FilteredItems { get { return filteredItems; } set { SetCollection(ref filteredItems, value); } }
		public System.Collections.ObjectModel.ObservableCollection<FileItemDto> SortedItems { get { return sortedItems; } set { SetCollection(ref sortedItems, value); } }

		/// <summary>
		/// Moves the shared handler from the old collection to the new one. Assigning the
		/// collection a field already holds does nothing, so no collection is ever subscribed
		/// twice.
		/// </summary>
		private void
		SetCollection(
			ref System.Collections.ObjectModel.ObservableCollection<FileItemDto> field,
			System.Collections.ObjectModel.ObservableCollection<FileItemDto> newValue
			)
		{
			Boolean changed = (field != newValue);

			if ((field != null) && (changed))
				field.CollectionChanged -= collectionChangedHandler;

			if (changed)
			{
				field = newValue;

				if (field != null)
					field.CollectionChanged += collectionChangedHandler;
			}
		}

		/* ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- */

		public FileItemDto CurrentItem = null;
		public FileItemDto PreviousItem = null;

		/* ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- */
		// Collection Changed - Event related delegate.
		private System.Collections.Specialized.NotifyCollectionChangedEventHandler collectionChangedHandler = null;

		/// <summary>
		/// When the filtered or sorted list is a separate collection, additions and removals made on
		/// it are copied into Items. Changes made directly on Items are not copied anywhere.
		/// </summary>
		private void
		OnCollectionChanged(
			object sender,
			System.Collections.Specialized.NotifyCollectionChangedEventArgs e
			)
		{
			Boolean isSeparateView, isFromItems;

			// A view counts as separate only when it is a different collection from Items, and a
			// null SortedItems is not treated as separate.
			isSeparateView = (items != filteredItems) || (sortedItems != null && items != sortedItems);
			isFromItems = (sender == items);

			if (e.NewItems != null)
			{
				foreach (FileItemDto i in e.NewItems)
				{
					if (true == isSeparateView && !isFromItems)
					{
						// Adding to Items raises Items' own event, and that nested call attaches
						// the entry. ItemAdded is raised only after that.
						items.Add(i);

						if (ItemAdded != null)
							ItemAdded(this, i);
					}

					// Items are attached whenever they enter Items, as they are detached whenever
					// they leave Items.
					if (isFromItems)
						i.Attach();
				}
			}

			if (e.OldItems != null)
			{
				foreach (FileItemDto i in e.OldItems)
				{
					if ((true == isSeparateView) && (!isFromItems))
						items.Remove(i);

					if (true == isFromItems)
						i.Detach();
				}
			}
		}

		/* ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- */

		private static Int32 instanceCounter = 0;

		/* Constructor */
		public
		SortableItemList10()
			: base()
		{
			// Must run before Items is assigned. Otherwise SetCollection would subscribe a null
			// handler and the new Items would get no notifications.
			collectionChangedHandler = this.OnCollectionChanged;
			Items = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>();

			// The counter is static and never decremented, so instances are numbered 0, 1, 2 in
			// creation order until Reset is called.
			PageCount = (instanceCounter++);
		}

		/* Function Reset - Static Function */
		public static void Reset()
		{
			instanceCounter = 0;
		}

		public void LoadPages()
		{
			// Clear raises a Reset notification whose OldItems is null, so OnCollectionChanged
			// would detach nothing. The entries are therefore detached here, first.
			foreach (FileItemDto item in Items) item.Detach();
			Items.Clear();
		}

		public IDocumentEntity[] GetPages()
		{
			IEnumerable<FileItemDto> pageItems;

			pageItems = this.Items;

			return pageItems.ToArray();
		}

		public Boolean CanSelectIndex(Int32 index)
		{
			return true;
		}

		public void RefreshItems()
		{
			foreach (FileItemDto rti in items)
			{
				rti.Refresh();
			}
		}

		public System.Collections.ObjectModel.ObservableCollection<FileItemDto> Sort(
			Boolean toggle)
		{
			return Sort(toggle, false);
		}

		/// <summary>
		/// With secondary false the result goes to FilteredItems, and with secondary true it goes
		/// to SortedItems. The method returns the new collection, or null when no sort was applied.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<FileItemDto> Sort(
			Boolean toggle,
			Boolean secondary)
		{
			IEnumerable<FileItemDto> result = null;

			if (SortIndex == (-1))
			{
				if (secondary == false)
					{ if (filteredItems != items) FilteredItems = null; filteredItems = items; }
				else
					{ if (sortedItems != items) SortedItems = null; sortedItems = items; }
			}
			else
			{
				// With toggle set, this uses the current direction, which is flipped below.
				// Without toggle it reuses the direction last applied. Example: the first toggle
				// sorts ascending and flips to descending, the next toggle sorts descending, and a
				// later non-toggle call sorts descending again.
				var direction = (SortIndex >= sortDirections.Length) ? (SortDirection.Ascending) : ((toggle == true) ? (sortDirections[SortIndex]) : (previousSortDirections[SortIndex]));

				switch (SortIndex)
				{
					case 0:
						if (direction == SortDirection.Ascending)
						{
							// The primary view keeps flagged or pinned entries, and the secondary
							// view keeps unflagged ones, so an unflagged pinned entry appears in
							// both.
							result = items.Where(d => ((secondary && !d.IsFlagged) || (!secondary && (d.IsFlagged || d.IsPinned)))).OrderBy(d => d.SortKey);
						}
						else
						{
							result = items.Where(d => ((secondary && !d.IsFlagged) || (!secondary && (d.IsFlagged || d.IsPinned)))).OrderByDescending(d => d.SortKey);
						}

						break;
					default:
						if (secondary == false)
							{ if (filteredItems != items) FilteredItems = null; filteredItems = items; }
						else
							{ if (sortedItems != items) SortedItems = null; sortedItems = items; }

						break;
				}
			}

			if ((toggle == true) && (SortIndex >= 0) && (SortIndex < sortDirections.Length))
			{
				// Records the direction just used, so a following non-toggle call repeats it
				// rather than the flipped one.
				previousSortDirections[SortIndex] = sortDirections[SortIndex];
				if (sortDirections[SortIndex] == SortDirection.Ascending)
					sortDirections[SortIndex] = SortDirection.Descending;
				else
					sortDirections[SortIndex] = SortDirection.Ascending;
			}

			if (result != null)
			{
				if (secondary == false)
				{
					// Clearing the field first keeps SetCollection from removing the handler from
					// Items when the field was only an alias for it.
					if (filteredItems == items)
						filteredItems = null;
					FilteredItems = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>(result.ToList<FileItemDto>());
					return filteredItems;
				}
				else
				{
					if (sortedItems == items)
						sortedItems = null;
					SortedItems = new System.Collections.ObjectModel.ObservableCollection<FileItemDto>(result.ToList<FileItemDto>());
					return sortedItems;
				}
			}
			else
				return null;
		}
	}

	#endregion // FUNCTION - SortableItemList10 - SortableItemList10
	/* ------------------------------------------------------------------------------------------ */
}
