/*
 * Holds one numbered page of file entries and keeps up to two other views of them in step with the
 * master Items collection. Every collection assigned through its property gets one shared change
 * handler: edits to a separate visible or alternate list are copied into Items, and changes to
 * Items itself parent or unparent the entries. Toggle resets a view back to Items and can flip the
 * selected index's toggle state after saving the old one. Each new instance takes the next value
 * of a static counter as its PageCount, which Reset restarts.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class SelectableItem : DependencyObject, IPageSource
	{
		/// <summary>
		/// Created once in the constructor and reused, so the same delegate instance can later be
		/// removed with -= when a collection is replaced.
		/// </summary>
		private NotifyCollectionChangedEventHandler collectionChangedHandler;

		#region Properties
		public int PageCount
		{
			#region Accessor
			// A DependencyObject may only be read on the thread that owns it, so from any other
			// thread the read is marshalled through Dispatcher.Invoke.
			get
			{
				DispatcherOperationCallback getter = new DispatcherOperationCallback(delegate(object arg)
				{
					return (int)GetValue(PageCountProperty);
				});
				if (!this.Dispatcher.CheckAccess())
				{
					return (int)this.Dispatcher.Invoke(getter, new object[1]);
				}
				else
				{
					return (int)getter(null);
				}
			}
			set
			{
				this.SetValue(PageCountProperty, value);
			}
			#endregion Accessor
		} // int PageCount
		#region RowIndex
		public string DisplayNumber
		{
			#region Accessor
			get
			{
				// Gives the one-based form of PageCount; for the first instance PageCount is 0, so
				// this returns "1".
				return ((this.PageCount + 1).ToString());
			}
			set
			{
				// This is so that the XAML can call it in One-way mode.
			}
			#endregion Accessor
		} // string DisplayNumber

		public string Caption
		{
			#region Accessor
			get
			{
				return (string)GetValue(CaptionProperty);
			}
			set
			{
				SetValue(CaptionProperty, value);
			} 
			#endregion Accessor
		} // string
		#endregion RowIndex

		public bool IsLoaded
		{
			get
			{
				return isLoaded;
			}
			set
			{
				isLoaded = value;
			}
		} // bool IsLoaded
		public PagedFileView State
		{
			get
			{
				return state;
			}
			set
			{
				state = value;
			}
		} // PagedFileView
		#endregion Properties

		#region NonDP
		public ObservableCollection<FileItem5> Items
		{
			get 
			{
				return items;
			}
			set
			{
				ReplaceCollection(ref items, value);
			} 
		}
		public ObservableCollection<FileItem5> VisibleItems
		{
			get 
			{
				return visibleItems;
			}
			set
			{
				ReplaceCollection(ref visibleItems, value);
			} 
		}
		public ObservableCollection<FileItem5> AlternateItems
		{
			get 
			{
				return alternateItems;
			}
			set
			{
				ReplaceCollection(ref alternateItems, value);
			} 
		}
		/// <summary>
		/// Detaches the shared handler from the old collection before attaching it to the new one,
		/// so a replaced collection stops reporting here; assigning the same collection again
		/// changes nothing and adds no second subscription.
		/// </summary>
		private void ReplaceCollection(ref ObservableCollection<FileItem5> target, ObservableCollection<FileItem5> newValue)
		{
			bool changed = (target != newValue);
			if ((target != null) && changed)
			{
				target.CollectionChanged -= collectionChangedHandler;
			} 
			if (changed)
			{
				target = newValue;
				if (target != null)
				{
					target.CollectionChanged += collectionChangedHandler;
				} 
			} 
		}
		/// <summary>
		/// Mirrors edits made to the visible or alternate list into Items, only when those lists
		/// are separate collections from Items, and parents or unparents entries that enter or
		/// leave Items.
		/// </summary>
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// A view counts as separate unless it is the very same object as Items; a null visible
			// list with a non-null Items also counts as separate.
			bool isSeparateView = (items != visibleItems) || (alternateItems != null && items != alternateItems);
			bool fromItems = (sender == items);
			FileItem5 item;
			if (e.NewItems != null)
			{
				foreach (object newItem in e.NewItems)
				{
					item = (FileItem5)newItem;
					if (isSeparateView && !fromItems)
					{
						// Adding to Items raises Items' own CollectionChanged, which re-enters
						// this method with fromItems true; there no mirroring happens, so the loop
						// stops, and the entry is parented then.
						this.Items.Add(item); 
						#region ColumnTemplates
						if (ItemAdded != null) ItemAdded(
							this, 
							item);

						#endregion ColumnTemplates
					} 
					#region SetParent
					// Only additions to Items itself parent an entry, as only removals from Items
					// unparent it.
					if (fromItems)
					{
						item.SetParent();
					}
					#endregion SetParent
				} // foreach
			}
			if (e.OldItems != null)
			{
				foreach (object oldItem in e.OldItems)
				{
					item = (FileItem5)oldItem;
					if (isSeparateView && !fromItems)
					{
						// Removing from Items re-enters this handler from Items, which unparents
						// the entry.
						this.Items.Remove(item); 
					} 
					#region Unparent
					if (fromItems)
					{
						item.Unparent();
					}
					#endregion Unparent
				}
			}
		} // CollectionChanged
		#endregion NonDP
		#region Functions
		public bool CanSelect(int index)
		{
			return true;
		}
		public ObservableCollection<FileItem5> Toggle(bool toggle)
		{
			return Toggle(toggle, false);
		}
		public ObservableCollection<FileItem5> Toggle(bool toggle, bool alternate)
		{
			IEnumerable<FileItem5> sorted = null;
			// An index of -1 means nothing is selected: the chosen view is only reset to Items and
			// no toggle state changes.
			if (SelectedIndex == -1)
			{
				if (!alternate)
				{
					// The property call detaches the shared handler from a separate view; the
					// field is then set straight to items, since assigning items through the
					// property would subscribe it a second time and each change to Items would run
					// the handler twice.
					if (visibleItems != items) VisibleItems = null;
					visibleItems = items;
				} 
				else
				{
					if (alternateItems != items) AlternateItems = null;
					alternateItems = items;
				} 
			} 
			else
			{
				ToggleState currentState;
				if (toggle)
				{
					currentState = toggleStates[SelectedIndex];
				} 
				else
				{
					currentState = SavedToggleStates[SelectedIndex];
				} 
				if (!alternate)
				{
					if (visibleItems != items) VisibleItems = null;
					visibleItems = items;
				} 
				else
				{
					if (alternateItems != items) AlternateItems = null;
					alternateItems = items;
				} 
				if (toggle)
				{
					// The old state is saved before the flip, so a later call with toggle false
					// reads it from SavedToggleStates; for example Off is saved and the current
					// state becomes On.
					SavedToggleStates[SelectedIndex] = toggleStates[SelectedIndex];
					if (toggleStates[SelectedIndex] == ToggleState.Off)
					{
						toggleStates[SelectedIndex] = ToggleState.On;
					} 
					else
					{
						toggleStates[SelectedIndex] = ToggleState.Off;
					} 
				} // Atomic
			} 
			if (sorted != null)
			{
				if (!alternate)
				{
					if (visibleItems == items) visibleItems = null;
					VisibleItems = new ObservableCollection<FileItem5>(sorted.ToList());
					return visibleItems;
				} 
				else
				{
					if (alternateItems == items) alternateItems = null;
					AlternateItems = new ObservableCollection<FileItem5>(sorted.ToList());
					return alternateItems;
				} 
			} 
			else
			{
				return null;
			}
		}
		public void RefreshAll()
		{
			foreach (FileItem5 item in items)
			{
				item.Refresh();
			}
		}

		#endregion Functions

		private bool isLoaded = false;
		public QueueHandler ItemAdded = null;
		public FileItem5 SelectedItem = null;
		/// <summary>
		/// -1 stands for no selection; other values index toggleStates and SavedToggleStates.
		/// </summary>
		public int SelectedIndex = -1;
		private PagedFileView state = null;
		public enum ToggleState : int
		{
			Off = 0,
			On = 1,
			// PagedFileView keeps each page's sort direction in the same states (a toggle turns
			// ascending to descending as it turns Off to On).
			Ascending = Off,
			Descending = On
		}
		public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileIdOnlyRecord> Records = null;
		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileMetadata Metadata = null;
		private SelectableItem.ToggleState[] toggleStates = new ToggleState[0];
		public SelectableItem.ToggleState[] SavedToggleStates = new ToggleState[0];
		private ObservableCollection<FileItem5> items = null;
		private ObservableCollection<FileItem5> visibleItems = null;
		private ObservableCollection<FileItem5> alternateItems = null;
		public FileItem5 FirstItem = null;
		public FileItem5 LastItem = null;

		public SelectableItem()
		{
			// The handler must exist before Items is assigned below, or ReplaceCollection would
			// attach nothing to the new collection.
			collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);
			Items = new ObservableCollection<FileItem5>();
			// Post-increment: the first instance gets 0 and the counter moves to 1, so the next
			// instance gets 1.
			PageCount = instanceCounter++;
		}
		/// <summary>
		/// Only affects instances created afterwards; existing ones keep their PageCount.
		/// </summary>
		public static void Reset()
		{
			instanceCounter = 0;
		}
		public void LoadPages()
		{
			// Clear's Reset carries no OldItems, so every entry is unparented here first.
			foreach (FileItem5 item in Items) item.Unparent();
			Items.Clear();
		}
		public IDocumentEntity[] GetPages()
		{
			// ToArray copies the entries into a new array, so later changes to Items do not show
			// in the returned pages.
			return Items.ToArray();
		}

		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(SelectableItem), new UIPropertyMetadata(0));
		public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(SelectableItem), new UIPropertyMetadata(null));
		private static int instanceCounter = 0;
	} 
}
