/*
 * Splits POP messages into pages (FolderSlot groups) of GroupSize messages, newest first, and
 * shows a window of up to VisibleCount pages in VisibleItems. LoadMessages rebuilds the pages and
 * resets the window to the start. The next and previous commands move the window by VisibleCount
 * pages through the private StartIndex, whose setter refills VisibleItems and selects the first
 * page shown. Changing GroupSize regroups the existing messages without reloading them. Each
 * message is given a selection callback that keeps SelectedCount in step, and each page gets this
 * object as its ParentList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;
using NS.MVVM;
using System.Windows;
using System.Collections;
namespace Galrilix.Network.Emails.ViewModels {
	/// <summary>
	/// A model created for screen view purposes, showing messages in pages of groups
	/// </summary>
	public class PagedViewModel
	: DependencyObject {
		#region === Field ===
		/// <summary>
		/// Plain fields that mirror the dependency properties; the GroupSize setter compares
		/// against groupSize to decide whether to regroup.
		/// </summary>
		int visibleCount = 20;
		int groupSize = 20;
		private ObservableCollection<FolderSlot> visibleItems = null;
		#endregion
		#region === Display Properties
		/// <summary>Max Item on each page</summary>
		public static readonly DependencyProperty VisibleCountProperty = DependencyProperty.Register("VisibleCount", typeof(int), typeof(PagedViewModel),
					new UIPropertyMetadata(20,
			new PropertyChangedCallback((d, e) => (d as PagedViewModel).VisibleCount = (int)e.NewValue)));
		/// <summary>
		/// The dependency property callback calls this setter, and the setter calls SetValue only
		/// when the stored value differs. A change from a binding or from code therefore passes
		/// through here once without looping. The paging code uses this value as the number of
		/// pages placed in VisibleItems.
		/// </summary>
		public int VisibleCount {
			get { return (int)GetValue(VisibleCountProperty); }
			set {if (VisibleCount != value) SetValue(VisibleCountProperty, value);
				if (visibleCount != value) {
					visibleCount = value;
				}
			}
		}
		/// <summary>Max Item on each row</summary>
		public static readonly DependencyProperty GroupSizeProperty = DependencyProperty.Register("GroupSize", typeof(int), typeof(PagedViewModel),
					new UIPropertyMetadata(20,
			new PropertyChangedCallback((d, e) => (d as PagedViewModel).GroupSize = (int)e.NewValue)));
		public int GroupSize {
			get { return (int)GetValue(GroupSizeProperty); }
			set {if (GroupSize != value) SetValue(GroupSizeProperty, value);
				if (groupSize != value) {
					groupSize = value;
					// Regrouping happens only for sizes of 10 or more; a smaller value is stored
					// but leaves the pages unchanged. Messages move in their current order into
					// fresh slots. With 45 messages and a size of 20, j reaches 20 twice, so the
					// slots hold 20, 20 and 5.
					if (groupSize >= 10) {
						ObservableCollection<FolderSlot> grps = new ObservableCollection<FolderSlot>();
						int j = 0;
						int grpide = 0;
						FolderSlot curgrp = new FolderSlot();
						grps.Add(curgrp); curgrp.Index = grpide++;
						// The first new slot is selected before the old pages are replaced, so the
						// selection moves to the new first slot.
						SelectedPage = curgrp;
						curgrp.IsSelected = true;
						//steal the items in the list for reformat
						foreach (FolderSlot g in Pages) {
							foreach (PopMessage i in g.Messages) {
								if (j == groupSize) {
									curgrp = new FolderSlot();
									curgrp.Index = grpide++;
									grps.Add(curgrp);
									j = 0;
								}
								j++;
								curgrp.Messages.Add(i);
							}
						}
						// Assigning through Pages moves the change handler and sets ParentList on
						// each new slot; VisibleItems is not refilled here.
						Pages = grps;
					}
				}
			}
		}
		#endregion
		#region === Display States
		public static readonly DependencyProperty SelectedCountProperty = DependencyProperty.Register("SelectedCount", typeof(int), typeof(PagedViewModel),
					new UIPropertyMetadata(0));
		public int SelectedCount { get { return (int)GetValue(SelectedCountProperty); } set { SetValue(SelectedCountProperty, value);  } }
		public static readonly DependencyProperty HighlightedCountProperty = DependencyProperty.Register("HighlightedCount", typeof(int), typeof(PagedViewModel),
					new UIPropertyMetadata(0));
		public int HighlightedCount { get { return (int)GetValue(HighlightedCountProperty); } set { SetValue(HighlightedCountProperty, value); } }

		public ObservableCollection<FolderSlot> VisibleItems {
			get { if (visibleItems == null) visibleItems = new ObservableCollection<FolderSlot>(); return visibleItems; }
			set { visibleItems = value; }
		}

		private int startIndex = -1;
		/// <summary>Start Index of Item</summary>
		private int StartIndex {
			get {
				return startIndex;
			}
			// A new start index refills VisibleItems with up to VisibleCount pages beginning there
			// and selects the first of them; an index outside the pages, such as -1, empties it.
			// For example, with 7 pages, a VisibleCount of 5 and an index of 5, pages 5 and 6 are
			// shown.
			set {
				if (startIndex != value) {
					startIndex = value;
					if (startIndex >= 0 && startIndex < Pages.Count) {
						VisibleItems.Clear();
						for (int k = 0; k < VisibleCount && k + StartIndex < Pages.Count; k++)
							VisibleItems.Add(Pages[k + StartIndex]);
						SelectedPage = VisibleItems[0];
					} else VisibleItems.Clear();
				}
			}
		}
		public static readonly DependencyProperty SelectedPageProperty = DependencyProperty.Register("SelectedPage", typeof(FolderSlot), typeof(PagedViewModel),
			new UIPropertyMetadata((object)null, new PropertyChangedCallback((d, e) => (d as PagedViewModel).SelectedPage = e.NewValue as FolderSlot)));
		public FolderSlot SelectedPage {
			get { return (FolderSlot)GetValue(SelectedPageProperty); }
			// Setting a page also marks it selected; the previous page's IsSelected is not cleared
			// here.
			set { if (SelectedPage != value) SetValue(SelectedPageProperty, value);
				if (value != null)
					value.IsSelected = true;
			}
		}
		#endregion
		#region === Support classes ===
		private ObservableCollection<FolderSlot> pages = null;
		private NotifyCollectionChangedEventHandler pagesChangedHandler = null;
		/// <summary>
		/// The getter creates the collection lazily with the handler attached. The setter detaches
		/// the handler from the old collection, or builds it if the getter never ran, then attaches
		/// it to the new collection and sets ParentList on its existing slots.
		/// </summary>
		public ObservableCollection<FolderSlot> Pages {
			get {
				if (pages == null) {
					pages = new ObservableCollection<FolderSlot>();
					pagesChangedHandler = new NotifyCollectionChangedEventHandler(OnPagesChanged);
					pages.CollectionChanged += pagesChangedHandler;
				}
				return pages;
			} set {
				if (pages != value) {
					if (pages != null) pages.CollectionChanged -= pagesChangedHandler;
					else pagesChangedHandler = new NotifyCollectionChangedEventHandler(OnPagesChanged);
					pages = value;
					if (pages != null) {
						pages.CollectionChanged += pagesChangedHandler;
						foreach (FolderSlot sic in pages)
							sic.ParentList = this;
					}
				}
			}
		}
		/// <summary>
		/// Slots added later get this object as their ParentList; removed slots keep theirs.
		/// </summary>
		private void OnPagesChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if (e.NewItems != null)
				foreach (FolderSlot sic in e.NewItems)
					sic.ParentList = this;
		}
		#endregion
		#region === Commands ===
		private ICommand nextPageCommand = null;
		public ICommand NextPageCommand {
			get {
				return nextPageCommand ?? new RelayCommand(
					(GoToNextPage),
					(CanGoToNextPage));
			}
		}
		/// <summary>
		/// The else branch moves StartIndex to at least Pages.Count, which empties VisibleItems.
		/// </summary>
		public void GoToNextPage() {
			if (StartIndex + VisibleCount < Pages.Count)
				StartIndex += VisibleCount;
			else
				StartIndex += Pages.Count;
		}
		public bool CanGoToNextPage() {
			return StartIndex + VisibleCount < Pages.Count;
		}
		//
		private ICommand previousPageCommand = null;
		public ICommand PreviousPageCommand {
			get {
				return previousPageCommand ?? new RelayCommand(
					(GoToPreviousPage),
					(CanGoToPreviousPage));
			}
		}
		/// <summary>
		/// Steps back one window, stopping at 0 when fewer than VisibleCount pages lie before the
		/// start.
		/// </summary>
		public void GoToPreviousPage() {
			if (StartIndex >= VisibleCount)
				StartIndex -= VisibleCount;
			else
				StartIndex = 0;
		}
		public bool CanGoToPreviousPage() {
			return StartIndex > 0;
		}
		#region Select All
		private ICommand selectAllCommand = null;
		public ICommand SelectAllCommand {
			get {
				// Select all, deselect all and toggle act only on the messages of SelectedPage.
				return selectAllCommand ?? new RelayCommand(
					delegate() {
						foreach (PopMessage n in SelectedPage.Messages) {
							n.IsSelected = true;
						}
					}
					, delegate() { return true; }
					);
			}
		}
		#endregion
		#region Deselect All
		private ICommand deselectAllCommand = null;
		public ICommand DeselectAllCommand {
			get {
				return deselectAllCommand ?? new RelayCommand(
					delegate() {
						foreach (PopMessage n in SelectedPage.Messages) {
							n.IsSelected = false;
						}
					}
					, delegate() { return true; }
					);
			}
		}
		#endregion
		#region Toggle Selection
		private ICommand toggleSelectionCommand = null;
		public ICommand ToggleSelectionCommand {
			get {
				return toggleSelectionCommand ?? new RelayCommand(
					delegate() {
						foreach (PopMessage n in SelectedPage.Messages) {
							n.IsSelected = !n.IsSelected;
						}
					}
					, delegate() { return true; }
					);
			}
		}
		#endregion
		#endregion
		#region === Data Service ===
		public void LoadMessages(IEnumerable<PopMessage> messages) {
			// Setting -1 empties VisibleItems so that it is not rebuilt while the pages are
			// filled; setting 0 at the end fills it once from the new pages.
			StartIndex = -1; // stop the list update.
			Pages.Clear();
			#region Date Sort
			int j = 0;
			int grpide = 0;
			FolderSlot curgrp = new FolderSlot();
			Pages.Add(curgrp); curgrp.Index = grpide++;
			// Null messages are skipped and the rest are sorted newest first. Each message gets
			// OnMessageSelectionChanged, and a new slot starts every GroupSize messages. With no
			// messages, one empty slot remains, so page 0 still exists.
			foreach (var na in from x in messages
							   where x != null
							   orderby x.Date descending
							   select x) {
				na.SelectionChanged = OnMessageSelectionChanged;
				if (j == GroupSize) {
					curgrp = new FolderSlot();
					curgrp.Index = grpide++;
					Pages.Add(curgrp);
					j = 0;
				}
				j++;
				curgrp.Messages.Add(na);
			}
			#endregion
			StartIndex = 0; // turn on list update.
		}

		/// <summary>
		/// Record selection, that increse or decrease the number of selected item.
		/// </summary>
		/// <param name="message">The message to examine.</param>
		private void OnMessageSelectionChanged(PopMessage message) {
			// Adds or subtracts one per reported change, so the count is right only if each report
			// matches a real flip of IsSelected.
			if (message.IsSelected)
				SelectedCount += 1;
			else
				SelectedCount -= 1;
		}
		#endregion
	}
}
