/*
 * Pages file-search results out of one of two record sources: ForeignSource when
 * FileSystemSyncView.IsInitialized is true, RecordSource otherwise. Reload sets the filter, counts
 * the matches and derives PageCount, and pages are then pulled on demand, each query anchored on
 * the DataSource of the last loaded page. LoadNextPages builds FileItem2 wrappers at once, while
 * FetchNextPages only stores the record sequence on the page for AddPage(IPageSource) to turn into
 * items later. The groups collection holds every loaded page in order, and secondaryGroups is a
 * window over it that MoveWindow and MoveLoadedWindow shift forward or back. Pinned records share
 * wrappers through a static key lookup, and unpinned items carried over by ClearPages are merged
 * into page zero or into the next CurrentPage.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
   using System;
   using System.Collections;
   using System.Collections.Generic;

   using System.Linq;
   using System.Linq.Expressions;
   using System.Windows;
   using System.Windows.Input;

   using System.Collections.ObjectModel;

   using GarreLix.FileSystem.Data.FileSystemVShellDB;

   public partial class FileSearchQueries : DependencyObject, IPagedDocument
   {
      #region CustomCommand

      /// <summary>
      /// Routed command identifiers for page navigation, registered with FileSearchQueries as owner
      /// type.
      /// </summary>
      public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FileSearchQueries));

      public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FileSearchQueries));

      public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(FileSearchQueries));

      public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(FileSearchQueries));

      public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileSearchQueries));

      #endregion

      public static readonly DependencyProperty KeyPrefixProperty = DependencyProperty.Register("KeyPrefix", typeof(string), typeof(FileSearchQueries), new UIPropertyMetadata((object)null));

      public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileSearchQueries), new UIPropertyMetadata((object)null));

      public static readonly DependencyProperty FilterTextProperty = DependencyProperty.Register("FilterText", typeof(string), typeof(FileSearchQueries), new UIPropertyMetadata((object)null));

      /// <summary>
      /// The change callback copies each new value into the PageCount member, which LoadNextPages
      /// and FetchNextPages compare against groups.Count to stop loading.
      /// </summary>
      public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileSearchQueries), new UIPropertyMetadata(0, (o, e) =>
      {
         (o as FileSearchQueries).PageCount = (int)e.NewValue;
      }));

      /// <summary>
      /// Defaults to true; each new page records Ascending or Descending for SelectedNodeLevel from
      /// this value.
      /// </summary>
      public static readonly DependencyProperty AscendingProperty = DependencyProperty.Register("Ascending", typeof(bool), typeof(FileSearchQueries), new UIPropertyMetadata(true));

      private static FilterExpression currentRoot = null;

      /// <summary>
      /// Static, so shared by every FileSearchQueries instance; maps the key Name2 + ":" + Label
      /// (for example "a:b") to one FileItem2, so a pinned entry keeps the same wrapper across
      /// reloads until SetAutoSave clears it.
      /// </summary>
      private static Dictionary<string, FileItem2> itemLookup = new Dictionary<string, FileItem2>();

      /// <summary>
      /// CurrentPageIndex serves as the page size here: with 45 matches and CurrentPageIndex 20, 45
      /// / 20 = 2 plus 1 for the remainder 5 gives PageCount 3.
      /// </summary>
      public void Reload(FilterExpression filter)
      {
         // Runs first so items on the old pages are moved into pendingItems before the new filter
         // is applied.
         ClearPages();
         if (!FileSystemSyncView.IsInitialized)
         {
            RecordSource.SetFilter(filter);
            currentTotal = RecordSource.CountMatches();
         }
         else
         {
            ForeignSource.SetFilter(filter);
            currentTotal = ForeignSource.CountMatches();
         }
         // A local copy, so the empty-result case below can count one page without changing
         // currentTotal.
         int total = currentTotal;
         // With no filter and no matches, a single empty page is added and total becomes 1, so
         // PageCount comes out as 1 rather than 0.
         if (filter == null && currentTotal == 0)
         {
            SortableItemList7 page = new SortableItemList7();
            page.PageCount = 0;
            groups.Add(page);
            page.Items = new ObservableCollection<FileItem2>();
            page.SortedItems = new ObservableCollection<FileItem2>();
            total = 1;
         }
         // True when the whole count fits within one page size, for example 15 matches with
         // CurrentPageIndex 20.
         hasMore = CurrentPageIndex >= total;
         SetValue(PageCountProperty, total / CurrentPageIndex + (total % CurrentPageIndex > 0 ? 1 : 0));
      }

      /// <summary>
      /// Unlike Reload, this only passes Filter to the active source; it neither clears pages nor
      /// recounts, so PageCount stays as it was.
      /// </summary>
      public void ApplyFilter()
      {
         if (!FileSystemSyncView.IsInitialized)
            RecordSource.SetFilter(Filter);
         else
            ForeignSource.SetFilter(Filter);
      }

      /// <summary>
      /// After this call groups is empty, so the next load passes a null anchor and starts from the
      /// first record again.
      /// </summary>
      public void ClearPages()
      {
         SortableItemList7.Reset();
         if (!FileSystemSyncView.IsInitialized)
         {
            // Only in RecordSource mode are items carried over; pendingItems is reused if it
            // already exists, so a second ClearPages replaces the earlier set.
            if (pendingItems == null)
               pendingItems = new ObservableCollection<FileItem2>();
            else
               pendingItems.Clear();
            foreach (SortableItemList7 page in groups)
            {
               FileItem2[] unpinned = page.Items.Where(d => !d.IsPinned).ToArray();
               foreach (FileItem2 item in unpinned)
               {
                  // The Contains check keeps an item that appears on several pages from being
                  // queued twice.
                  if (!pendingItems.Contains(item))
                     pendingItems.Add(item);
               }
               // Items that were not queued, which here means the pinned ones, lose their entity;
               // a later load restores it through itemLookup.
               foreach (FileItem2 item in page.Items)
               {
                  if (!pendingItems.Contains(item))
                     item.Entity = null;
               }
            }
         }
         groups.Clear();
         // Reset so that GetDocuments, GetAllPages and the window moves will fetch again.
         sourceExhausted = false;
         if (secondaryGroups != null)
            secondaryGroups.Clear();
         currentPage = null;
      }

      /// <summary>
      /// Reads Groups directly and loads nothing, so the page at index must already have been
      /// fetched.
      /// </summary>
      public IPageSource GetPage(int index)
      {
         return Groups[index];
      }

      public SortableItemList7 CurrentPage
      {
         get
         {
            return currentPage;
         }
         set
         {
            // Pending items are merged only into the first non-null page assigned after
            // ClearPages; pendingItems is then dropped so later assignments do not add them again.
            currentPage = value;
            if (value != null)
            {
               if (pendingItems != null)
               {
                  foreach (FileItem2 item in pendingItems)
                  {
                     if (!value.Items.Contains(item))
                        value.Items.Add(item);
                  }
                  pendingItems = null;
               }
               value.SortColumn = SelectedNodeLevel;
            }
         }
      }

      /// <summary>
      /// Returns the same field as CurrentPage, not the final entry of groups.
      /// </summary>
      public IPageSource LastPage
      {
         get
         {
            return currentPage;
         }
      }

      public void AddForeignItem(FileItem2 item)
      {
         // The record is cast with as, so a record that is not a ForeignRecord reaches AddToSet as
         // null.
         ForeignSource.AddToSet(item.Record as ForeignRecord);
      }

      public void RemoveForeignItem(FileItem2 item)
      {
         ForeignSource.RemoveFromSet(item.Record as ForeignRecord);
      }

      /// <summary>
      /// Returns an empty array when primarySource and secondarySource are both null, and null when
      /// a query reports failure; otherwise it returns every item from every page.
      /// </summary>
      public IDocumentEntity[] GetDocuments()
      {
         if (primarySource == null && secondarySource == null)
            return new IDocumentEntity[0];
         List<FileItem2> items = new List<FileItem2>();
         bool ok = true;
         // LoadNextPages returns true while more pages may follow, so its negation marks the
         // source exhausted; on a failed query it returns true with ok false, and the loop ends
         // through ok.
         while (!sourceExhausted && ok)
            sourceExhausted = !LoadNextPages(out ok);
         if (!ok)
            return null;
         foreach (SortableItemList7 page in groups)
            items.AddRange(page.Items);
         return items.ToArray();
      }

      /// <summary>
      /// Deferred: groups is read while the result is enumerated, not when the property is read.
      /// </summary>
      public IEnumerable<FileItem2> AllItems
      {
         get
         {
            foreach (SortableItemList7 page in groups)
            {
               foreach (FileItem2 item in page.Items)
                  yield return item;
            }
         }
      }

      /// <summary>
      /// Uses FetchNextPages, so the pages it returns may still hold only their stored record
      /// sequence until AddPage(IPageSource) fills Items.
      /// </summary>
      public IPageSource[] GetAllPages()
      {
         if (primarySource == null && secondarySource == null)
            return new IPageSource[0];
         List<SortableItemList7> pages = new List<SortableItemList7>();
         bool ok = true;
         while (!sourceExhausted && ok)
            sourceExhausted = !FetchNextPages(out ok);
         if (!ok)
            return null;
         foreach (SortableItemList7 page in groups)
            pages.Add(page);
         return pages.ToArray();
      }

      /// <summary>
      /// Moves the loaded window forward by PageIndex pages, then returns a snapshot of
      /// SecondaryGroups as an array.
      /// </summary>
      public IPageSource[] GetWindowPages()
      {
         if (primarySource == null && secondarySource == null)
            return new IPageSource[0];
         bool ok;
         MoveLoadedWindow(PageIndex, out ok);
         if (!ok)
            return null;
         List<SortableItemList7> pages = new List<SortableItemList7>();
         foreach (SortableItemList7 page in SecondaryGroups)
            pages.Add(page);
         return pages.ToArray();
      }

      /// <summary>
      /// Shifts the window by count pages and returns the signed distance actually moved, after
      /// clipping to what is available.
      /// </summary>
      public int MoveWindow(int count, out bool ok)
      {
         ok = true;
         if (count == 0)
            return 0;
         int start;
         if (count > 0)
         {
            // Forward moves start at the page after the window's last one: if the window ends at
            // page 4, start is 5.
            start = GetWindowEnd();
            while (start + count > groups.Count && !sourceExhausted && ok)
               sourceExhausted = !LoadNextPages(out ok);
            if (!ok)
               return 0;
            // Example: window ending at page 4, count 3, start 5, but only 7 pages exist, so count
            // becomes 2 and pages 5 and 6 are appended.
            if (start + count > groups.Count)
               count = groups.Count - start;
            for (int i = start; i < start + count; i++)
               secondaryGroups.Add(groups[i]);
            // When pages were appended, the window keeps only the last count pages, so its size
            // becomes the distance moved.
            while (count > 0 && secondaryGroups.Count > count)
               secondaryGroups.RemoveAt(0);
            // With no pages at all, an empty page zero is added so the window is never left empty.
            if (groups.Count == 0)
            {
               SortableItemList7 page = new SortableItemList7();
               page.PageCount = 0;
               groups.Add(page);
               page.Items = new ObservableCollection<FileItem2>();
               page.SortedItems = new ObservableCollection<FileItem2>();
               secondaryGroups.Add(page);
            }
            return count;
         }
         else
         {
            int back = -count;
            // Backward moves need at least one page in the window; the first page's index limits
            // how far back it can go.
            start = secondaryGroups[0].PageCount;
            if (back > start)
               back = start;
            // Example: window [5,6], count -3 gives back 3; pages 4, 3 and 2 are inserted at the
            // front, giving [2,3,4,5,6].
            for (int i = start - 1; i >= start - back; i--)
               secondaryGroups.Insert(0, groups[i]);
            // Pages are dropped from the end, so with maxWindowSize 4 the window [2,3,4,5,6]
            // becomes [2,3,4,5] and the method returns -3.
            while (secondaryGroups.Count > maxWindowSize)
               secondaryGroups.RemoveAt(maxWindowSize);
            return -back;
         }
      }

      /// <summary>
      /// Same contract as MoveWindow, but it fetches pages through FetchNextPages and appends them
      /// through InsertPages.
      /// </summary>
      public int MoveLoadedWindow(int count, out bool ok)
      {
         ok = true;
         if (count == 0)
            return 0;
         // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
         if (!this.Dispatcher.CheckAccess())
         {
            bool done = true;
            // The result and the ok flag come back from the dispatcher call; ok is copied out
            // through the local done.
            int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => MoveLoadedWindow(count, out done)));
            ok = done;
            return moved;
         }
         lock (this)
         {
            int start;
            if (count > 0)
            {
               start = GetWindowEnd();
               while (start + count > groups.Count && !sourceExhausted && ok)
                  sourceExhausted = !FetchNextPages(out ok);
               if (!ok)
                  return 0;
               if (start + count > groups.Count)
                  count = groups.Count - start;
               InsertPages(start, count);
               return count;
            }
            int back = -count;
            start = secondaryGroups[0].PageCount;
            if (back > start)
               back = start;
            for (int i = start - 1; i >= start - back; i--)
               secondaryGroups.Insert(0, groups[i]);
            while (secondaryGroups.Count > maxWindowSize)
               secondaryGroups.RemoveAt(maxWindowSize);
            return -back;
         }
      }

      /// <summary>
      /// Gives the index just after the window's last page, for example 5 when that page has
      /// PageCount 4, or 0 when the window is empty; secondaryGroups is created on first use.
      /// </summary>
      private int GetWindowEnd()
      {
         if (!this.Dispatcher.CheckAccess())
         {
            // From another thread the computation is repeated synchronously on the dispatcher
            // thread, where the window is changed.
            return (int)this.Dispatcher.Invoke(new ComputeIndexDelegate(GetWindowEnd), null);
         }
         int end = 0;
         if (secondaryGroups == null)
            secondaryGroups = new ObservableCollection<SortableItemList7>();
         else if (secondaryGroups.Count > 0)
            end = secondaryGroups[secondaryGroups.Count - 1].PageCount + 1;
         return end;
      }

      /// <summary>
      /// Appends groups[start] through groups[start + count - 1] to the window on the dispatcher
      /// thread, then trims it from the front to the count just added.
      /// </summary>
      private void InsertPages(int start, int count)
      {
         if (!this.Dispatcher.CheckAccess())
         {
            this.Dispatcher.Invoke(new InsertPagesDelegate(InsertPages), new object[] { start, count });
            return;
         }
         for (int i = start; i < start + count; i++)
            secondaryGroups.Add(groups[i]);
         while (count > 0 && secondaryGroups.Count > count)
            secondaryGroups.RemoveAt(0);
         if (groups.Count == 0)
         {
            SortableItemList7 page = new SortableItemList7();
            page.PageCount = 0;
            groups.Add(page);
            page.Items = new ObservableCollection<FileItem2>();
            page.SortedItems = new ObservableCollection<FileItem2>();
            secondaryGroups.Add(page);
         }
      }

      /// <summary>
      /// Loads up to fetchPageLimit pages and builds their items at once; returns true when more
      /// may follow and false when there is no active source, PageCount pages are already loaded, a
      /// query yields nothing, or a short page arrives.
      /// </summary>
      private bool LoadNextPages(out bool ok)
      {
         ok = true;
         if (FileSystemSyncView.IsInitialized && ForeignSource == null || !FileSystemSyncView.IsInitialized && RecordSource == null)
            return false;
         if (groups.Count == PageCount)
            return false;
         // The last loaded page's final entry is the anchor for the next query; it stays null when
         // nothing is loaded yet.
         AppEntry last = null;
         if (groups != null && groups.Count > 0)
            last = groups[groups.Count - 1].DataSource;
         int loaded = 0;
         while (loaded < fetchPageLimit)
         {
            List<AppEntry> entries = new List<AppEntry>();
            if (!FileSystemSyncView.IsInitialized)
            {
               IEnumerable<FileRecord28> records = RecordSource.BuildQuery(last, out ok);
               if (!ok)
                  return true;
               // Deleted records are filtered out before Take, so each page holds up to
               // CurrentPageIndex live records.
               records = records.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
               foreach (FileRecord28 record in records)
                  entries.Add(record);
            }
            else
            {
               IEnumerable<ForeignRecord> records = ForeignSource.BuildQuery(last, out ok);
               if (!ok)
                  return true;
               records = records.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
               // If enumeration throws, a warning is shown and the entries read before the failure
               // still form the page.
               try
               {
                  foreach (ForeignRecord record in records)
                     entries.Add(record);
               }
               catch
               {
                  MessageBox.Show(Resources.StringResources.ForeignObjNullWarning);
               }
            }
            if (entries.Count == 0)
               return false;
            SortableItemList7 page = new SortableItemList7();
            page.IsLoaded = true;
            page.PageCount = groups.Count;
            last = entries[entries.Count - 1];
            page.SortColumn = SelectedNodeLevel;
            page.PreviousSortDirections[SelectedNodeLevel] = Ascending ? SortableItemList7.SortDirection.Ascending : SortableItemList7.SortDirection.Descending;
            page.ItemAdded = SelectionOwner;
            page.ColumnSort = this;
            page.LastItem = new FileItem2(last);
            page.FirstItem = new FileItem2(entries[0]);
            page.Items = new ObservableCollection<FileItem2>();
            FileItem2 item;
            foreach (AppEntry entry in entries)
            {
               // Pinned entries reuse their wrapper from itemLookup and get the fresh entry; other
               // entries always get a new wrapper.
               if (((RecordBase)entry).IsPinned)
               {
                  string key = entry.Name2.ToString() + ":" + entry.Label.ToString();
                  if (itemLookup.TryGetValue(key, out item))
                     item.Entity = entry;
                  else
                  {
                     item = new FileItem2(entry);
                     itemLookup.Add(key, item);
                  }
               }
               else
                  item = new FileItem2(entry);
               item.page = page;
               if (!FileSystemSyncView.IsInitialized)
                  item.Owner = RecordSource;
               else
                  item.Owner = ForeignSource;
               // Deleted items still get their page and owner set, but are not added to Items.
               if (!item.IsDeleted)
                  page.Items.Add(item);
            }
            // Only page zero takes the items carried over by ClearPages; SortedItemsAlt points to
            // that same collection.
            if (page.PageCount == 0 && pendingItems != null)
            {
               page.SortedItemsAlt = pendingItems;
               foreach (FileItem2 pending in pendingItems)
               {
                  if (!pending.IsDeleted && !page.Items.Contains(pending))
                     page.Items.Add(pending);
               }
            }
            groups.Add(page);
            page.DataSource = last;
            loaded++;
            // A page shorter than minPageItems is taken to mean the source has no more records.
            if (entries.Count < minPageItems)
               return false;
         }
         // Example: with fetchPageLimit 3 and three full pages loaded, it returns true unless
         // groups has reached maxPageTotal.
         return loaded == fetchPageLimit && groups.Count < maxPageTotal;
      }

      /// <summary>
      /// Same loop and return rules as LoadNextPages, but each page only keeps its filtered query,
      /// and items are built later by AddPage(IPageSource).
      /// </summary>
      private bool FetchNextPages(out bool ok)
      {
         ok = true;
         if (FileSystemSyncView.IsInitialized && ForeignSource == null || !FileSystemSyncView.IsInitialized && RecordSource == null)
            return false;
         if (groups.Count == PageCount)
            return false;
         AppEntry last = null;
         if (groups != null && groups.Count > 0)
            last = groups[groups.Count - 1].DataSource;
         int loaded = 0;
         while (loaded < fetchPageLimit)
         {
            int count = 0;
            SortableItemList7 page = CreatePage();
            if (!FileSystemSyncView.IsInitialized)
            {
               IEnumerable<FileRecord28> records = RecordSource.BuildQuery(last, out ok);
               if (!ok)
                  return true;
               records = records.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
               // An empty query ends loading with false before any page is added.
               if (records.FirstOrDefault() == null)
                  return false;
               // The page keeps the sequence itself, not a list of its records, so AddPage
               // enumerates it again later.
               page.DataGroups = records;
               // This pass only finds the last record for the next anchor and counts records for
               // the short-page check.
               foreach (FileRecord28 record in records)
               {
                  last = record;
                  count++;
               }
            }
            else
            {
               IEnumerable<ForeignRecord> records = ForeignSource.BuildQuery(last, out ok);
               if (!ok)
                  return true;
               records = records.Where(d => !((RecordBase)d).IsDeleted).Take(CurrentPageIndex);
               if (records.FirstOrDefault() == null)
                  return false;
               page.DataItems = records;
               foreach (ForeignRecord record in records)
               {
                  last = record;
                  count++;
               }
            }
            // AddPage sets PageCount from groups.Count, so page indexes follow the order pages are
            // added.
            AddPage(page);
            page.DataSource = last;
            loaded++;
            if (count < minPageItems)
               return false;
         }
         return loaded == fetchPageLimit && groups.Count < maxPageTotal;
      }

      /// <summary>
      /// The page object is created on the dispatcher thread when called from another thread.
      /// </summary>
      private SortableItemList7 CreatePage()
      {
         if (!this.Dispatcher.CheckAccess())
         {
            return (SortableItemList7)this.Dispatcher.Invoke(new CreatePageDelegate(CreatePage), null);
         }
         return new SortableItemList7();
      }

      /// <summary>
      /// Sets up index, sort column and direction, handlers and an empty Items collection on the
      /// dispatcher thread, then appends the page to groups.
      /// </summary>
      private void AddPage(SortableItemList7 page)
      {
         if (!this.Dispatcher.CheckAccess())
         {
            this.Dispatcher.Invoke(new AttachPageDelegate(AddPage), new object[] { page });
            return;
         }
         page.PageCount = groups.Count;
         page.SortColumn = SelectedNodeLevel;
         page.PreviousSortDirections[SelectedNodeLevel] = Ascending ? SortableItemList7.SortDirection.Ascending : SortableItemList7.SortDirection.Descending;
         page.ItemAdded = SelectionOwner;
         page.ColumnSort = this;
         page.Items = new ObservableCollection<FileItem2>();
         groups.Add(page);
      }

      /// <summary>
      /// Builds the items of a page made by FetchNextPages; a page already marked loaded is
      /// skipped.
      /// </summary>
      public void AddPage(IPageSource page)
      {
         if (page.IsLoaded)
            return;
         SortableItemList7 list = page as SortableItemList7;
         // IsLoaded is set before the data check, so a page without a stored sequence is marked
         // loaded and never tried again.
         list.IsLoaded = true;
         List<AppEntry> entries = new List<AppEntry>();
         if (!FileSystemSyncView.IsInitialized)
         {
            if (list.DataGroups == null)
               return;
            foreach (FileRecord28 record in list.DataGroups)
               entries.Add(record);
         }
         else
         {
            if (list.DataItems == null)
               return;
            try
            {
               foreach (ForeignRecord record in list.DataItems)
                  entries.Add(record);
            }
            catch
            {
               MessageBox.Show(Resources.StringResources.ForeignObjNullWarning);
            }
         }
         FileItem2 item;
         // Wrappers are made as in LoadNextPages: pinned entries go through itemLookup, deleted
         // ones are left out of Items.
         foreach (AppEntry entry in entries)
         {
            if (((RecordBase)entry).IsPinned)
            {
               string key = entry.Name2.ToString() + ":" + entry.Label.ToString();
               if (itemLookup.TryGetValue(key, out item))
                  item.Entity = entry;
               else
               {
                  item = new FileItem2(entry);
                  itemLookup.Add(key, item);
               }
            }
            else
               item = new FileItem2(entry);
            item.page = list;
            if (!FileSystemSyncView.IsInitialized)
               item.Owner = RecordSource;
            else
               item.Owner = ForeignSource;
            if (!item.IsDeleted)
               list.Items.Add(item);
         }
         // FirstItem and LastItem reuse the page's own wrappers; an empty page keeps its earlier
         // values.
         if (list.Items.Count > 0)
         {
            list.FirstItem = list.Items[0];
            list.LastItem = list.Items[list.Items.Count - 1];
         }
         if (list.PageCount == 0 && pendingItems != null)
         {
            list.SortedItemsAlt = pendingItems;
            foreach (FileItem2 pending in pendingItems)
            {
               if (!pending.IsDeleted && !list.Items.Contains(pending))
                  list.Items.Add(pending);
            }
         }
      }

      /// <summary>
      /// Looks the entry up in the active source; the entity is replaced only when found, but the
      /// owner is set whenever a source exists.
      /// </summary>
      public void BindItem(FileItem2 item, string applicationId, string fileId)
      {
         EntryLookup lookup = null;
         if (!FileSystemSyncView.IsInitialized)
            lookup = RecordSource;
         else
            lookup = ForeignSource;
         if (lookup != null)
         {
            AppEntry entry = lookup.FindEntry(applicationId, fileId);
            if (entry != null)
               item.Entity = entry;
            item.Owner = lookup;
         }
      }

      /// <summary>
      /// Returns null when there is no active source or no entry; otherwise the wrapper is stored
      /// in itemLookup whether or not the entry is pinned, so later loads of a pinned entry with
      /// the same key reuse it.
      /// </summary>
      public FileItem2 FindItem(string applicationId, string fileId)
      {
         EntryLookup lookup = null;
         if (!FileSystemSyncView.IsInitialized)
            lookup = RecordSource;
         else
            lookup = ForeignSource;
         if (lookup == null)
            return null;
         AppEntry entry = lookup.FindEntry(applicationId, fileId);
         if (entry == null)
            return null;
         FileItem2 item;
         string key = entry.Name2.ToString() + ":" + entry.Label.ToString();
         if (itemLookup.TryGetValue(key, out item))
            item.Entity = entry;
         else
         {
            item = new FileItem2(entry);
            itemLookup.Add(key, item);
         }
         item.Owner = lookup;
         return item;
      }

      /// <summary>
      /// Replaces ShareRecordWriter with a new instance; when commitChanges is false
      /// ForeignRecordBag is set to null, otherwise every item on the loaded pages is committed and
      /// has Filters cleared before HasChanges is reset.
      /// </summary>
      public void SetAutoSave(bool commitChanges)
      {
         FileSystemSyncView.ShareRecordWriter = new FileSearchQueries();
         if (!commitChanges)
            FileSystemVShellDataContext.Instance.ForeignRecordBag = null;
         else
         {
            foreach (FileItem2 item in AllItems)
            {
               item.Commit();
               item.Filters = null;
            }
            FileSystemVShellDataContext.Instance.HasChanges = false;
         }
         // itemLookup is cleared in both branches, so later loads create new wrappers.
         itemLookup.Clear();
      }

      /// <summary>
      /// Abstract source base adding FindEntry; QueryKey and QueryLabel both return one fixed
      /// constant.
      /// </summary>
      public abstract class EntryLookup : IQueryCopy
      {
         public abstract AppEntry FindEntry(string applicationId, string fileId);

         public override string QueryKey
         {
            get
            {
               return "_1271818273";
            }
         }

         public override string QueryLabel
         {
            get
            {
               return "_1271818273";
            }
         }

         protected EntryLookup()
         {
         }
      }

      /// <summary>
      /// Query copy over a FileNode array whose filter is always null.
      /// </summary>
      public class ArrayProvider : IQueryCopy
      {
         public override string QueryKey
         {
            get
            {
               return "_1271818273";
            }
         }

         public override string QueryLabel
         {
            get
            {
               return "_1271818273";
            }
         }

         public override FilterExpression CreateFilter()
         {
            return null;
         }

         private FileNode[] nodes = null;

         public ArrayProvider(FileNode[] nodes)
         {
            this.nodes = nodes;
         }

         public override IQueryCopy Clone()
         {
            return new ArrayProvider(nodes) { ParameterExpr = ParameterExpr };
         }

         /// <summary>
         /// Reports a complete path of empty text and adds one to depth.
         /// </summary>
         public override string GetFieldPath(RecordBase item, string Name, ref int depth, ref bool isFirst, out bool isComplete, out bool ok)
         {
            ok = true;
            isComplete = true;
            depth = depth + 1;
            return "";
         }

         public override string GetFieldPath(RecordBase item, FileNode node, ref int depth, ref bool isFirst, out bool isComplete, out bool ok)
         {
            // One is added to depth per level before the call goes to the parent node's
            // SortContext, so ParentNode must not be null.
            depth = depth + 1;
            return node.ParentNode.SortContext.GetFieldPath(item, node.ParentNode, ref depth, ref isFirst, out isComplete, out ok);
         }

         public override string GetFieldPath(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isFirst, out bool isComplete, out bool ok)
         {
            depth = depth + 1;
            return node.ParentNode.SortContext.GetFieldPath(item, node.ParentNode, Prefix, ref depth, ref isFirst, out isComplete, out ok);
         }
      }

      public abstract partial class FilteredSource<ItemType> : EntryLookup where ItemType : AppEntry
      {
         /// <summary>
         /// Implementations return the records for one query and report failure through ok; the
         /// loaders pass null when no page is loaded yet.
         /// </summary>
         public abstract IEnumerable<ItemType> BuildQuery(AppEntry anchor, out bool ok);

         public IEnumerable<ItemType> Source = null;

         protected ParameterExpression parameter = null;

         protected FilterExpression activeFilter = null;

         protected FilterExpression lastFilter = null;

         protected Expression<Func<ItemType, bool>> filterExpression = null;

         protected Func<ItemType, bool> filterDelegate = null;

         public string cacheKey = "";

         public FilteredSource()
         {
         }

         /// <summary>
         /// True only when Source is an IQueryable or a List of ItemType.
         /// </summary>
         public bool CanWrite
         {
            get
            {
               return Source is IQueryable<ItemType> || Source is List<ItemType>;
            }
         }

         /// <summary>
         /// Each call returns a new DefaultFilterKey, used by BuildPredicate as the root to parse
         /// into.
         /// </summary>
         public override FilterExpression CreateFilter()
         {
            return new DefaultFilterKey();
         }

         /// <summary>
         /// With a null anchor the outputs stay null and ok stays true; otherwise the anchor's key
         /// string is parsed into a filter and compiled into a predicate.
         /// </summary>
         protected virtual void BuildPredicate(AppEntry anchor, string[] Keys, ParameterExpression d, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool ok)
         {
            ok = true;
            expression = null;
            predicate = null;
            if (anchor != null)
            {
               string keyValues = GetKeyString(anchor, Keys, out ok);
               if (!ok)
                  return;
               // Cache key example: Name2 "x", Label "y" and key values "k" give "x_y_(k)".
               string cacheName = anchor.Name2 + "_" + anchor.Label + "_(" + keyValues + ")";
               ArrayList cached = null;
               // The cache entry holds expression, predicate and parameter in that order, and is
               // reused only when the same ParameterExpression instance is passed; otherwise it is
               // rebuilt.
               if (!NameCache.TryGetValue(cacheName, out cached) || (cached[2] as ParameterExpression) != d)
               {
                  FilterExpression root = CreateFilter();
                  FilterExpression filter = ParseFilter(root, keyValues);
                  // Compiling happens only when ParseFilter returns the root itself; in any other
                  // case the outputs stay null.
                  if (filter != null && object.ReferenceEquals(root, filter))
                  {
                     // The anchor is embedded as a constant, so each compiled predicate belongs to
                     // one anchor.
                     ConstantExpression anchorValue = System.Linq.Expressions.Expression.Constant(anchor);
                     string text;
                     System.Linq.Expressions.Expression body = filter.ToExpression(d, anchorValue, false, out text);
                     expression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { d });
                     predicate = expression.Compile();
                     if (cached == null)
                     {
                        cached = new ArrayList();
                        cached.Add(expression);
                        cached.Add(predicate);
                        cached.Add(d);
                        NameCache.Add(cacheName, cached);
                     }
                     else
                     {
                        // A stale entry built for another parameter is overwritten in place.
                        cached[0] = expression;
                        cached[1] = predicate;
                        cached[2] = d;
                     }
                  }
               }
               else
               {
                  expression = cached[0] as Expression<Func<ItemType, bool>>;
                  predicate = cached[1] as Func<ItemType, bool>;
               }
            }
         }
      }
   }
}
