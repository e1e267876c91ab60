/*
 * Keeps the column filter criteria, the pending record edits and a sliding window of loaded pages
 * for a paged file list. ResetState and ValidateCriterion decide when UpdateFilter runs. Items
 * added while no page is active wait in changedItems and are moved onto the next page assigned to
 * ActivePage. CommitChanges and DiscardChanges settle those adds, the page AddedItems lists and
 * the items collected by MarkForUpdate. Refresh rebuilds pages from ItemSourceRoot, and the
 * ShiftWindow methods move pageMarkers over pages, loading more pages until the source reports it
 * is exhausted. Records are matched to their items through itemCache, keyed by the text of their
 * Caption.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    public partial class FileListView3 : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Returns every column's FilterValue to an empty string and each paired criterion to no
        /// rule, active and empty, in a fixed order of pairs.
        /// </summary>
        public void ResetState()
        {
            // The static SuppressNotifications flag is raised for all the resets below and lowered
            // again before CurrentSettings is cleared, so the refresh that follows runs with it
            // off.
            FilterCriterion.SuppressNotifications = true;
            this.AppTitleColumn.FilterValue = "";
            this.codeFilter.SelectedRule = null;
            this.codeFilter.IsActive = true;
            this.codeFilter.IsEmpty = true;
            this.AppVersionColumn.FilterValue = "";
            this.nameFilter.SelectedRule = null;
            this.nameFilter.IsActive = true;
            this.nameFilter.IsEmpty = true;
            this.AppProducerColumn.FilterValue = "";
            this.ownerFilter.SelectedRule = null;
            this.ownerFilter.IsActive = true;
            this.ownerFilter.IsEmpty = true;
            this.AppRuntimeTypeColumn.FilterValue = "";
            this.pathFilter.SelectedRule = null;
            this.pathFilter.IsActive = true;
            this.pathFilter.IsEmpty = true;
            this.AppRuntimeVersionColumn.FilterValue = "";
            this.typeFilter.SelectedRule = null;
            this.typeFilter.IsActive = true;
            this.typeFilter.IsEmpty = true;
            this.AppTargetFrameworkColumn.FilterValue = "";
            this.statusFilter.SelectedRule = null;
            this.statusFilter.IsActive = true;
            this.statusFilter.IsEmpty = true;
            this.NameOfFileColumn.FilterValue = "";
            this.tagFilter.SelectedRule = null;
            this.tagFilter.IsActive = true;
            this.tagFilter.IsEmpty = true;
            this.FileSizeColumn.FilterValue = "";
            this.sizeFilter.SelectedRule = null;
            this.sizeFilter.IsActive = true;
            this.sizeFilter.IsEmpty = true;
            this.FileExtColumn.FilterValue = "";
            this.flagFilter.SelectedRule = null;
            this.flagFilter.IsActive = true;
            this.flagFilter.IsEmpty = true;
            this.CreateTimeColumn.FilterValue = "";
            this.dateFilter.SelectedRule = null;
            this.dateFilter.IsActive = true;
            this.dateFilter.IsEmpty = true;
            this.LastWriteColumn.FilterValue = "";
            this.modifiedDateFilter.SelectedRule = null;
            this.modifiedDateFilter.IsActive = true;
            this.modifiedDateFilter.IsEmpty = true;
            FilterCriterion.SuppressNotifications = false;
            // Going through the property setter runs Refresh(null) and sets Caption2 to an empty
            // string before Cleared is raised.
            this.CurrentSettings = null;
            // The event is null when nothing has subscribed, so it is raised only when it has
            // handlers.
            if (this.Cleared != null)
            {
                this.Cleared();
            }
        }

        /// <summary>
        /// The code, name, owner, path, type, status, tag and flag criteria update the filter on
        /// any change. The size, date and modified-date criteria first check their FilterValue, set
        /// IsActive and Display from the result, and update the filter only when the criterion is
        /// active or empty.
        /// </summary>
        private void ValidateCriterion(FilterCriterion criterion)
        {
            if (criterion == this.codeFilter)
            {
                this.UpdateFilter();
            }
            else if (criterion == this.nameFilter)
            {
                this.UpdateFilter();
            }
            else if (criterion == this.ownerFilter)
            {
                this.UpdateFilter();
            }
            else if (criterion == this.pathFilter)
            {
                this.UpdateFilter();
            }
            else if (criterion == this.typeFilter)
            {
                this.UpdateFilter();
            }
            else if (criterion == this.statusFilter)
            {
                this.UpdateFilter();
            }
            else if (criterion == this.tagFilter)
            {
                this.UpdateFilter();
            }
            else
            {
                string[] e;
                long d;
                string o;
                bool f;
                string[] v;
                if (criterion == this.sizeFilter)
                {
                    // Without a "range" option a single value is expected: it is valid when blank
                    // or when long.TryParse accepts it, so "abc" turns the criterion inactive.
                    if ((criterion.SelectedRule == null) || !criterion.SelectedRule.Options.Contains("range"))
                    {
                        this.sizeFilter.IsActive = string.IsNullOrWhiteSpace(this.sizeFilter.FilterValue) || long.TryParse(this.sizeFilter.FilterValue, out d);
                    }
                    else if (!string.IsNullOrWhiteSpace(this.sizeFilter.FilterValue))
                    {
                        // A range must split on commas into exactly two parts that both parse:
                        // "10,20" passes, "10" and "10,20,30" fail the count check, and "10,"
                        // fails because its empty second part does not parse.
                        char[] cb = new char[] { ',' };
                        e = this.sizeFilter.FilterValue.Split(cb);
                        if (e.Length != 2)
                        {
                            this.sizeFilter.IsActive = false;
                        }
                        else
                        {
                            f = false;
                            v = e;
                            for (int i = 0; i < v.Length; i++)
                            {
                                o = v[i];
                                // f records the first part that fails; breaking leaves it true, so
                                // IsActive becomes false.
                                f = !long.TryParse(o, out d);
                                if (f)
                                {
                                    break;
                                }
                            }
                            this.sizeFilter.IsActive = !f;
                        }
                    }
                    else
                    {
                        // A blank range value is accepted and leaves the criterion active.
                        this.sizeFilter.IsActive = true;
                    }
                    // An invalid value shows the error word from the resources; a valid one clears
                    // Display back to null.
                    this.sizeFilter.Display = !this.sizeFilter.IsActive ? StringResources.QueryValueErrorMsgWord : null;
                    // IsEmpty is not set here, so a criterion that is inactive and not empty skips
                    // UpdateFilter and the earlier filter stays in effect.
                    if (criterion.IsActive || criterion.IsEmpty)
                    {
                        this.UpdateFilter();
                    }
                }
                else if (criterion == this.flagFilter)
                {
                    this.UpdateFilter();
                }
                else if (criterion == this.dateFilter)
                {
                    // Same rules as the size criterion, with DateTime.TryParse and the current
                    // culture deciding which date texts are valid.
                    if ((criterion.SelectedRule == null) || !criterion.SelectedRule.Options.Contains("range"))
                    {
                        DateTime date;
                        this.dateFilter.IsActive = string.IsNullOrWhiteSpace(this.dateFilter.FilterValue) || DateTime.TryParse(this.dateFilter.FilterValue, out date);
                    }
                    else if (!string.IsNullOrWhiteSpace(this.dateFilter.FilterValue))
                    {
                        // A date text that itself contains a comma splits into extra parts and
                        // fails the two-part check.
                        char[] cb = new char[] { ',' };
                        e = this.dateFilter.FilterValue.Split(cb);
                        if (e.Length != 2)
                        {
                            this.dateFilter.IsActive = false;
                        }
                        else
                        {
                            f = false;
                            DateTime date;
                            v = e;
                            for (int i = 0; i < v.Length; i++)
                            {
                                o = v[i];
                                f = !DateTime.TryParse(o, out date);
                                if (f)
                                {
                                    break;
                                }
                            }
                            this.dateFilter.IsActive = !f;
                        }
                    }
                    else
                    {
                        this.dateFilter.IsActive = true;
                    }
                    this.dateFilter.Display = !this.dateFilter.IsActive ? StringResources.QueryValueErrorMsgWord : null;
                    if (criterion.IsActive || criterion.IsEmpty)
                    {
                        this.UpdateFilter();
                    }
                }
                else if (criterion == this.modifiedDateFilter)
                {
                    // Same validation as the date criterion, applied to the modified-date value.
                    if ((criterion.SelectedRule == null) || !criterion.SelectedRule.Options.Contains("range"))
                    {
                        DateTime date;
                        this.modifiedDateFilter.IsActive = string.IsNullOrWhiteSpace(this.modifiedDateFilter.FilterValue) || DateTime.TryParse(this.modifiedDateFilter.FilterValue, out date);
                    }
                    else if (!string.IsNullOrWhiteSpace(this.modifiedDateFilter.FilterValue))
                    {
                        char[] cb = new char[] { ',' };
                        e = this.modifiedDateFilter.FilterValue.Split(cb);
                        if (e.Length != 2)
                        {
                            this.modifiedDateFilter.IsActive = false;
                        }
                        else
                        {
                            f = false;
                            DateTime date;
                            v = e;
                            for (int i = 0; i < v.Length; i++)
                            {
                                o = v[i];
                                f = !DateTime.TryParse(o, out date);
                                if (f)
                                {
                                    break;
                                }
                            }
                            this.modifiedDateFilter.IsActive = !f;
                        }
                    }
                    else
                    {
                        this.modifiedDateFilter.IsActive = true;
                    }
                    this.modifiedDateFilter.Display = !this.modifiedDateFilter.IsActive ? StringResources.QueryValueErrorMsgWord : null;
                    if (criterion.IsActive || criterion.IsEmpty)
                    {
                        this.UpdateFilter();
                    }
                }
            }
        }

        /// <summary>
        /// The events are static, so after this call the data context holds references to this
        /// instance's handlers until UnsubscribeEvents removes them. Calling this twice adds each
        /// handler twice, and each unsubscribe call removes one copy.
        /// </summary>
        public void SubscribeEvents()
        {
            FileSystemVShellDataContext.DataChanged += this.dataChangedHandler;
            FileSystemVShellDataContext.DataRefreshed += this.dataRefreshHandler;
            FileSystemVShellDataContext.DataSaved += this.dataSavedHandler;
            FileSystemVShellDataContext.AlertChanged += this.dataDeletedHandler;
            FileSystemVShellDataContext.DataInserted += this.dataInsertedHandler;
            FileSystemVShellDataContext.DataUpdated += this.dataUpdatedHandler;
        }

        public void UnsubscribeEvents()
        {
            FileSystemVShellDataContext.DataChanged -= this.dataChangedHandler;
            FileSystemVShellDataContext.DataRefreshed -= this.dataRefreshHandler;
            FileSystemVShellDataContext.DataSaved -= this.dataSavedHandler;
            FileSystemVShellDataContext.AlertChanged -= this.dataDeletedHandler;
            FileSystemVShellDataContext.DataInserted -= this.dataInsertedHandler;
            FileSystemVShellDataContext.DataUpdated -= this.dataUpdatedHandler;
        }

        /// <summary>
        /// GetChangedRecords, GetPages and GetLoadedPages return empty arrays when both this and
        /// ItemsSource are null.
        /// </summary>
        public IEnumerable<DirectoryRecord2> ItemSource
        {
            get
            {
                return this.sources;
            }
            set
            {
                this.sources = value;
            }
        }

        public IEnumerable<FileEntry13> ItemsSource
        {
            get
            {
                return this.recordSources;
            }
            set
            {
                this.recordSources = value;
            }
        }

        /// <summary>
        /// EndEdit ends any open edit before the item is looked at. Only items not yet persisted
        /// are queued for insertion, and they are then flagged persisted, so a second call for the
        /// same item queues nothing.
        /// </summary>
        private void QueueInsert(ArchiveItem it_x)
        {
            it_x.EndEdit();
            if (!it_x.IsPersisted)
            {
                // The as-cast passes null when DataContext is not a FileEntry13.
                this.ItemSourceRoot.InsertOnSubmit(it_x.DataContext as FileEntry13);
                it_x.IsPersisted = true;
                it_x.ViewMode = ContentMode.Compact;
            }
        }

        /// <summary>
        /// Queues inserts for every page's AddedItems and for changedItems, then deletions for the
        /// persisted items in pendingItems. An item that sits both in a page's AddedItems and in
        /// changedItems is inserted once, because QueueInsert skips items already persisted.
        /// </summary>
        public void CommitChanges(bool submit)
        {
            // Does nothing when the sync view is not initialized and the root is not editable; the
            // same check guards DiscardChanges.
            if (!FileSystemSyncView.IsInitialized && !this.ItemSourceRoot.IsEditable)
            {
                return;
            }
            foreach (DocumentPage2 set in this.pages)
            {
                if ((set.AddedItems != null) && (set.AddedItems.Count != 0))
                {
                    foreach (ArchiveItem it_x in set.AddedItems)
                    {
                        this.QueueInsert(it_x);
                    }
                }
            }
            if (this.changedItems != null)
            {
                foreach (ArchiveItem it_x in this.changedItems)
                {
                    this.QueueInsert(it_x);
                }
            }
            // changedItems is dropped while page AddedItems lists are kept; their items are now
            // persisted, so committing again does not insert them twice.
            this.changedItems = null;
            if (this.pendingItems != null)
            {
                foreach (ArchiveItem it in this.pendingItems)
                {
                    // Items never persisted have nothing stored to delete and are only dropped
                    // along with the list.
                    if (it.IsPersisted)
                    {
                        this.ItemSourceRoot.DeleteOnSubmit3(it.DataContext as FileEntry13);
                    }
                }
                this.pendingItems = null;
            }
            // Sets ChangesSaved and clears suppressNotifications, which RefreshRecords sets to
            // true.
            FileSystemSyncView.ChangesSaved = true;
            FileItemView.suppressNotifications = false;
        }

        /// <summary>
        /// Clears the pending adds but keeps the collection instance, unlike CommitChanges, which
        /// sets it to null.
        /// </summary>
        public void ClearPendingAdds()
        {
            if (this.changedItems != null)
            {
                this.changedItems.Clear();
            }
        }

        /// <summary>
        /// Takes every persisted, not yet detached item off each page and marks it detached;
        /// unsaved new items stay on their pages.
        /// </summary>
        public void RemoveMarkedItems()
        {
            if (this.changedItems != null)
            {
                this.changedItems.Clear();
            }
            foreach (DocumentPage2 set_x in this.pages)
            {
                // The matches are copied to an array first because removing from an
                // ObservableCollection while enumerating it throws.
                ArchiveItem[] array = Enumerable.ToArray<ArchiveItem>(Enumerable.Where<ArchiveItem>(set_x.Items, it_x => !it_x.IsDetached && it_x.IsPersisted));
                foreach (ArchiveItem it in array)
                {
                    it.IsDetached = true;
                    set_x.Items.Remove(it);
                }
            }
        }

        /// <summary>
        /// Undoes edits that were never saved: marked items lose their dirty flag and the mark
        /// list, and never-persisted items are dropped from changedItems and from each page's
        /// AddedItems. Persisted items stay in those lists.
        /// </summary>
        public void DiscardChanges(bool submit)
        {
            if (!FileSystemSyncView.IsInitialized && !this.ItemSourceRoot.IsEditable)
            {
                return;
            }
            if (this.pendingItems != null)
            {
                foreach (ArchiveItem it in this.pendingItems)
                {
                    it.IsDirty = false;
                }
                this.pendingItems = null;
            }
            if (this.changedItems != null)
            {
                // A snapshot is taken before removing, for the same reason as in
                // RemoveMarkedItems.
                foreach (ArchiveItem it in Enumerable.ToArray<ArchiveItem>(Enumerable.Where<ArchiveItem>(this.changedItems, it_x => !it_x.IsPersisted)))
                {
                    this.changedItems.Remove(it);
                }
            }
            foreach (DocumentPage2 set_x in this.pages)
            {
                if ((set_x.AddedItems != null) && (set_x.AddedItems.Count != 0))
                {
                    foreach (ArchiveItem it in Enumerable.ToArray<ArchiveItem>(Enumerable.Where<ArchiveItem>(set_x.AddedItems, it_x => !it_x.IsPersisted)))
                    {
                        set_x.AddedItems.Remove(it);
                    }
                }
            }
            FileItemView.suppressNotifications = false;
        }

        /// <summary>
        /// Counts any entry in changedItems or in a page's AddedItems, persisted or not, so
        /// committed adds still make this true.
        /// </summary>
        public bool HasItems
        {
            get
            {
                if ((this.changedItems != null) && (this.changedItems.Count > 0))
                {
                    return true;
                }
                foreach (DocumentPage2 set_x in this.pages)
                {
                    if ((set_x.AddedItems != null) && (set_x.AddedItems.Count != 0))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Page adds come first, then changedItems, and page adds already in changedItems are
        /// skipped so they appear only once: pages holding A and B with changedItems B and C give
        /// A, B, C. The same item on two pages is not merged.
        /// </summary>
        public ArchiveItem[] GetAllRecords()
        {
            List<ArchiveItem> list = new List<ArchiveItem>();
            foreach (DocumentPage2 set_x in this.pages)
            {
                if (set_x.AddedItems != null)
                {
                    foreach (ArchiveItem it in set_x.AddedItems)
                    {
                        if ((this.changedItems == null) || !this.changedItems.Contains(it))
                        {
                            list.Add(it);
                        }
                    }
                }
            }
            if (this.changedItems != null)
            {
                foreach (ArchiveItem it in this.changedItems)
                {
                    list.Add(it);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// With no active page, items are held in changedItems until a page is assigned to
        /// ActivePage. Otherwise they go straight onto that page's Items.
        /// </summary>
        public void AddRecords(ArchiveItem[] items)
        {
            if (this.ActivePage == null)
            {
                foreach (ArchiveItem it_x in items)
                {
                    if (this.changedItems == null)
                    {
                        this.changedItems = new ObservableCollection<ArchiveItem>();
                    }
                    // Attached items are added once, compared by reference, and get ItemSourceRoot
                    // as their QuerySource.
                    if (!it_x.IsDetached)
                    {
                        if (this.changedItems.Where<ArchiveItem>(it => it == it_x).Count<ArchiveItem>() == 0)
                        {
                            it_x.QuerySource = this.ItemSourceRoot;
                            this.changedItems.Add(it_x);
                        }
                    }
                    else
                    {
                        // Detached items are matched by caption text: an unknown caption is
                        // cached, and a known one only copies the new DataContext onto the cached
                        // item. Here the new item is cached but not added to changedItems.
                        ArchiveItem it;
                        if (!itemCache.TryGetValue(it_x.Caption.ToString(), out it))
                        {
                            itemCache.Add(it_x.Caption.ToString(), it_x);
                        }
                        else
                        {
                            it.DataContext = it_x.DataContext;
                        }
                    }
                }
            }
            else
            {
                foreach (ArchiveItem it_x in items)
                {
                    if (this.ActivePage.Items == null)
                    {
                        this.ActivePage.Items = new ObservableCollection<ArchiveItem>();
                    }
                    if (!it_x.IsDetached)
                    {
                        if (this.ActivePage.Items.Where<ArchiveItem>(it => it == it_x).Count<ArchiveItem>() == 0)
                        {
                            it_x.QuerySource = this.ItemSourceRoot;
                            this.ActivePage.Items.Add(it_x);
                        }
                    }
                    else
                    {
                        // Here a newly cached detached item is also put on the page. A second
                        // detached item with the same caption only replaces the first one's
                        // DataContext.
                        ArchiveItem it;
                        if (!itemCache.TryGetValue(it_x.Caption.ToString(), out it))
                        {
                            itemCache.Add(it_x.Caption.ToString(), it_x);
                            this.ActivePage.Items.Add(it_x);
                        }
                        else
                        {
                            it.DataContext = it_x.DataContext;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores each item in itemCache under its caption text, where a later item with the same
        /// caption replaces an earlier one. It then forwards inserts, updates and deletes to every
        /// live, attached PageHost in ObservedViews. Other change kinds only update the cache.
        /// </summary>
        public void ApplyRecordChanges(ArchiveItem[] items)
        {
            foreach (ArchiveItem it in items)
            {
                IFileEntry entry = it.DataContext;
                if (itemCache.ContainsKey(entry.Caption.ToString()))
                {
                    itemCache[entry.Caption.ToString()] = it;
                }
                else
                {
                    itemCache.Add(entry.Caption.ToString(), it);
                }
                it.QuerySource = this.ItemSourceRoot;
                // The direct casts require each DataContext to be a RecordBase and throw
                // otherwise.
                bool inserted = ((RecordBase)it.DataContext).ChangeType == ChangeKind.Inserted;
                bool updated = ((RecordBase)it.DataContext).ChangeType == ChangeKind.Updated;
                bool deleted = ((RecordBase)it.DataContext).ChangeType == ChangeKind.Deleted;
                if ((inserted || updated) || deleted)
                {
                    foreach (WeakReference reference in this.ObservedViews)
                    {
                        // Dead weak references and targets that are not attached PageHosts are
                        // skipped.
                        if (reference.IsAlive && (reference.Target != null))
                        {
                            PageHost target = reference.Target as PageHost;
                            if ((target != null) && target.IsAttached)
                            {
                                // Inserts and updates go to the host's active page when it is
                                // attached, and continue skips RemoveItem; only deletions reach
                                // RemoveItem.
                                if (inserted || updated)
                                {
                                    if ((target.ActivePage != null) && target.ActivePage.IsAttached)
                                    {
                                        target.ActivePage.ApplyItemChange(it, inserted, updated);
                                    }
                                    continue;
                                }
                                target.RemoveItem(it);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks only at the items collected by MarkForUpdate, not at pending adds.
        /// </summary>
        public bool HasPendingChanges
        {
            get
            {
                return ((this.pendingItems != null) && (this.pendingItems.Count > 0));
            }
        }

        /// <summary>
        /// Only persisted items are flagged dirty, but every item is appended to pendingItems.
        /// There is no duplicate check, so an item marked twice appears twice.
        /// </summary>
        public void MarkForUpdate(ArchiveItem Item)
        {
            if (Item.IsPersisted)
            {
                Item.IsDirty = true;
            }
            if (this.pendingItems == null)
            {
                this.pendingItems = new ObservableCollection<ArchiveItem>();
            }
            this.pendingItems.Add(Item);
        }

        /// <summary>
        /// Builds items for changed records on the dispatcher thread and hands them to
        /// ApplyRecordChanges. Inserted records get a new ArchiveItem, while other records reuse
        /// the cached item for their caption and are skipped when none is cached.
        /// </summary>
        public void RefreshRecords(RecordBase[] records)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                // Invoke is synchronous, so the caller returns only after the dispatcher thread
                // has run the whole method.
                this.Dispatcher.Invoke(this.RefreshRecords, new object[] { records });
            }
            else
            {
                ArchiveItem cd;
                List<ArchiveItem> list = new List<ArchiveItem>();
                // The typed foreach casts each RecordBase to FileEntry13 and throws for records of
                // another type.
                foreach (FileEntry13 entry in records)
                {
                    if (entry.ChangeType == ChangeKind.Inserted)
                    {
                        cd = new ArchiveItem(entry);
                    }
                    else if (!itemCache.TryGetValue(((IFileEntry)entry).Caption.ToString(), out cd))
                    {
                        continue;
                    }
                    cd.IsChanged = true;
                    // The flag stays set after this method returns; CommitChanges and
                    // DiscardChanges clear it.
                    FileItemView.suppressNotifications = true;
                    list.Add(cd);
                }
                this.ApplyRecordChanges(list.ToArray());
            }
        }

        /// <summary>
        /// Reads and writes the root's FilterPath directly, with no value kept here.
        /// </summary>
        public string Caption2
        {
            get
            {
                return this.ItemSourceRoot.FilterPath;
            }
            set
            {
                this.ItemSourceRoot.FilterPath = value;
            }
        }

        /// <summary>
        /// Assigning the same filter again still triggers a full refresh.
        /// </summary>
        public FilterExpression CurrentSettings
        {
            get
            {
                return this.currentSettings;
            }
            set
            {
                this.currentSettings = value;
                // Both branches refresh, which clears the pages first and keeps any placeholder
                // page it adds.
                if (value != null)
                {
                    this.Refresh(this.currentSettings);
                }
                else
                {
                    this.Refresh(null);
                    this.Caption2 = "";
                }
            }
        }

        /// <summary>
        /// The label is static and shared by every instance. Each assignment builds text from the
        /// new filter and appends it to LabelText: the first becomes the text itself, and later
        /// ones are joined through AndOperator's Format, with the old text as argument 0 and the
        /// new one as argument 1. ResetState does not clear it, so the text keeps growing.
        /// </summary>
        public static FilterExpression LabelSource
        {
            get
            {
                return labelSource;
            }
            set
            {
                labelSource = value;
                string s = null;
                s = FileListView10.FileQueryBase<FileEntry13>.BuildCombinedFilter(value);
                if (string.IsNullOrEmpty(LabelText))
                {
                    LabelText = s;
                }
                else
                {
                    AndOperator e = new AndOperator();
                    LabelText = string.Format(e.Format, LabelText, s);
                }
            }
        }

        public static string LabelText
        {
            get => 
                labelText;
            set => 
                labelText = value;
        }

        /// <summary>
        /// Returns the whole accumulated label, not just the text built from this filter.
        /// </summary>
        public string ApplyLabel(FilterExpression filter)
        {
            LabelSource = filter;
            return LabelText;
        }

        public FileNode LookupEntry(string key)
        {
            return null;
        }

        /// <summary>
        /// Rebuilds the pages with the filter already stored in CurrentSettings.
        /// </summary>
        public void Refresh()
        {
            this.Refresh(this.currentSettings);
        }

        /// <summary>
        /// Clears the pages, filters and counts the root, and publishes the page count as a ceiling
        /// division: 45 items at PageSize 20 give 2 + 1 = 3 pages, and 40 items give 2. PageSize
        /// must not be zero.
        /// </summary>
        public void Refresh(FilterExpression filter)
        {
            this.ClearPages();
            this.ItemSourceRoot.ApplyFilter(filter);
            this.loadedCount = this.ItemSourceRoot.CountItems();
            int count = this.loadedCount;
            // With no filter and no items, one empty placeholder page is added and count becomes
            // 1, so one page is reported. loadedCount keeps the real 0. A filter that matches
            // nothing yields 0 pages and no placeholder.
            if ((filter == null) && (this.loadedCount == 0))
            {
                DocumentPage2 item = new DocumentPage2();
                item.PageCount = 0;
                this.pages.Add(item);
                item.Items = new ObservableCollection<ArchiveItem>();
                item.SelectedItems = new ObservableCollection<ArchiveItem>();
                count = 1;
            }
            this.atLastPage = this.PageSize >= count;
            base.SetValue(PageCountProperty, count / this.PageSize + ((count % this.PageSize) > 0 ? 1 : 0));
        }

        /// <summary>
        /// Reapplies the current filter to the root without clearing pages or recounting them.
        /// </summary>
        public void SyncTable()
        {
            this.ItemSourceRoot.ApplyFilter(this.currentSettings);
        }

        /// <summary>
        /// Empties pages, the window and the current page, and clears sourceExhausted so later
        /// loads start again. When the sync view is not initialized, the attached items on the old
        /// pages are first gathered into changedItems so the next page assigned to ActivePage gets
        /// them.
        /// </summary>
        public void ClearPages()
        {
            DocumentPage2.Reset();
            if (!FileSystemSyncView.IsInitialized)
            {
                // changedItems is emptied before being refilled, so earlier pending adds survive
                // only if they were also on a page.
                if (this.changedItems == null)
                {
                    this.changedItems = new ObservableCollection<ArchiveItem>();
                }
                else
                {
                    this.changedItems.Clear();
                }
                foreach (DocumentPage2 set_x in this.pages)
                {
                    ArchiveItem[] array = Enumerable.ToArray<ArchiveItem>(Enumerable.Where<ArchiveItem>(set_x.Items, it_x => !it_x.IsDetached));
                    foreach (ArchiveItem it in array)
                    {
                        if (!this.changedItems.Contains(it))
                        {
                            this.changedItems.Add(it);
                        }
                    }
                    // Items left out, which are the detached ones, lose their DataContext.
                    foreach (ArchiveItem it in set_x.Items)
                    {
                        if (!this.changedItems.Contains(it))
                        {
                            it.DataContext = null;
                        }
                    }
                }
            }
            this.pages.Clear();
            this.sourceExhausted = false;
            if (this.pageMarkers != null)
            {
                this.pageMarkers.Clear();
            }
            this.currentPage = null;
        }

        public IPageSource GetPage(int index)
        {
            return this.Pages[index];
        }

        /// <summary>
        /// Setting a page moves every pending item from changedItems into its Items, skipping those
        /// already present, and then sets changedItems to null so later AddRecords calls go to this
        /// page. A null value leaves changedItems as it is.
        /// </summary>
        public DocumentPage2 ActivePage
        {
            get
            {
                return this.currentPage;
            }
            set
            {
                this.currentPage = value;
                if (value != null)
                {
                    if (this.changedItems != null)
                    {
                        foreach (ArchiveItem it in this.changedItems)
                        {
                            if (!value.Items.Contains(it))
                            {
                                value.Items.Add(it);
                            }
                        }
                        this.changedItems = null;
                    }
                    // The page takes the current PageOffset whenever a non-null page is set.
                    value.PageOffset = this.PageOffset;
                }
            }
        }

        public IPageSource CurrentPage
        {
            get
            {
                return this.currentPage;
            }
        }

        /// <summary>
        /// The as-cast passes null when DataContext is not a FileEntry13; AttachRecord does the
        /// same.
        /// </summary>
        public void DeleteRecord(ArchiveItem item)
        {
            this.ItemSourceRoot.RemoveIfLoaded(item.DataContext as FileEntry13);
        }

        public void AttachRecord(ArchiveItem item)
        {
            this.ItemSourceRoot.AddIfLoaded(item.DataContext as FileEntry13);
        }

        /// <summary>
        /// Loads pages until the source is exhausted or a load fails, then returns every item on
        /// every page. No source gives an empty array and a failed load gives null. sourceExhausted
        /// stays set, so later calls skip loading until ClearPages.
        /// </summary>
        public IDocumentEntity[] GetChangedRecords()
        {
            if ((this.sources == null) && (this.recordSources == null))
            {
                return new IDocumentEntity[0];
            }
            List<ArchiveItem> list = new List<ArchiveItem>();
            bool loaded = true;
            while (!this.sourceExhausted && loaded)
            {
                this.sourceExhausted = !this.TryLoadNextPages(out loaded);
            }
            if (loaded)
            {
                foreach (DocumentPage2 set in this.pages)
                {
                    list.AddRange(set.Items);
                }
                return list.ToArray();
            }
            return null;
        }

        /// <summary>
        /// The iterator runs lazily, so it reads pages as they are when enumerated, not when the
        /// property is read.
        /// </summary>
        public IEnumerable<ArchiveItem> AllItems
        {
            get
            {
                foreach (DocumentPage2 page in this.pages)
                    foreach (ArchiveItem item in page.Items)
                        yield return item;
            }
        }

        /// <summary>
        /// Works like GetChangedRecords but loads through TryLoadPages and returns the pages
        /// themselves.
        /// </summary>
        public IPageSource[] GetPages()
        {
            if ((this.sources == null) && (this.recordSources == null))
            {
                return new IPageSource[0];
            }
            List<DocumentPage2> list = new List<DocumentPage2>();
            bool flag = true;
            while (!this.sourceExhausted && flag)
            {
                this.sourceExhausted = !this.TryLoadPages(out flag);
            }
            if (flag)
            {
                foreach (DocumentPage2 set in this.pages)
                {
                    list.Add(set);
                }
                return list.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Moves the window by PageIndex pages, which does nothing when PageIndex is 0, and returns
        /// LoadedPages, or null when loading failed.
        /// </summary>
        public IPageSource[] GetLoadedPages()
        {
            if ((this.sources == null) && (this.recordSources == null))
            {
                return new IPageSource[0];
            }
            bool flag;
            this.ShiftWindowLocked(this.PageIndex, out flag);
            if (flag)
            {
                List<DocumentPage2> list = new List<DocumentPage2>();
                foreach (DocumentPage2 set in this.LoadedPages)
                {
                    list.Add(set);
                }
                return list.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Moves the window of pageMarkers over pages and returns how far it moved: negative
        /// backward, positive forward, 0 when nothing moved or loading failed. A marker's PageCount
        /// is used as its position in pages.
        /// </summary>
        public int ShiftWindow(int count, out bool succeeded)
        {
            succeeded = true;
            if (count == 0)
            {
                return 0;
            }
            // Backward: the move is limited to the first marker's position, and earlier pages are
            // inserted at the front one by one. A window starting at page 5 moved by -2 inserts
            // page 4 then page 3, giving 3, 4, 5 and so on, and the tail is trimmed to
            // visibleCount. This branch reads pageMarkers[0], so it needs at least one marker.
            if (count <= 0)
            {
                count = -count;
                int first = this.pageMarkers[0].PageCount;
                if (count > first)
                {
                    count = first;
                }
                int index = first - 1;
                while (index >= (first - count))
                {
                    this.pageMarkers.Insert(0, this.pages[index]);
                    index--;
                }
                while (this.pageMarkers.Count > this.visibleCount)
                {
                    this.pageMarkers.RemoveAt(this.visibleCount);
                }
                return -count;
            }
            // Forward: the window begins just after the last marker, and pages are loaded until
            // enough exist, the source is exhausted or a load fails. A failed load returns 0 and
            // leaves the markers unchanged.
            int start = this.GetWindowStart();
            while (((start + count) > this.pages.Count) && (!this.sourceExhausted && succeeded))
            {
                this.sourceExhausted = !this.TryLoadNextPages(out succeeded);
            }
            if (!succeeded)
            {
                return 0;
            }
            // The move is cut to the pages that exist: from start 4 with 6 pages, a request for 5
            // becomes 2.
            if ((start + count) > this.pages.Count)
            {
                count = this.pages.Count - start;
            }
            for (int i = start; i < (start + count); i++)
            {
                this.pageMarkers.Add(this.pages[i]);
            }
            // Markers are dropped from the front until only the newly appended ones remain:
            // markers 0, 1 with count 2 become 2, 3. When count is 0 nothing is appended or
            // dropped.
            while (count > 0 && this.pageMarkers.Count > count)
            {
                this.pageMarkers.RemoveAt(0);
            }
            // With no pages at all, a placeholder page is created and shown so the window is never
            // left without a page.
            if (this.pages.Count == 0)
            {
                DocumentPage2 item = new DocumentPage2();
                item.PageCount = 0;
                this.pages.Add(item);
                item.Items = new ObservableCollection<ArchiveItem>();
                item.SelectedItems = new ObservableCollection<ArchiveItem>();
                this.pageMarkers.Add(item);
            }
            return count;
        }

        /// <summary>
        /// Same window movement as ShiftWindow, but run on the dispatcher thread under a lock on
        /// this instance. It loads through TryLoadPages and appends through FillWindow.
        /// </summary>
        public int ShiftWindowLocked(int count, out bool succeeded)
        {
            succeeded = true;
            if (count == 0)
            {
                return 0;
            }
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!this.Dispatcher.CheckAccess())
            {
                bool done = true;
                // Invoke blocks until the delegate finishes, so done holds its final value when it
                // is copied to succeeded.
                int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => ShiftWindowLocked(count, out done)));
                succeeded = done;
                return moved;
            }
            lock (this)
            {
                if (count <= 0)
                {
                    count = -count;
                    int first = this.pageMarkers[0].PageCount;
                    if (count > first)
                    {
                        count = first;
                    }
                    int index = first - 1;
                    while (index >= (first - count))
                    {
                        this.pageMarkers.Insert(0, this.pages[index]);
                        index--;
                    }
                    while (this.pageMarkers.Count > this.visibleCount)
                    {
                        this.pageMarkers.RemoveAt(this.visibleCount);
                    }
                    return -count;
                }
                int start = this.GetWindowStart();
                while (((start + count) > this.pages.Count) && (!this.sourceExhausted && succeeded))
                {
                    this.sourceExhausted = !this.TryLoadPages(out succeeded);
                }
                if (!succeeded)
                {
                    return 0;
                }
                if ((start + count) > this.pages.Count)
                {
                    count = this.pages.Count - start;
                }
                this.FillWindow(start, count);
                return count;
            }
        }

        /// <summary>
        /// Returns the position after the last marker's PageCount, or 0 when there are no markers.
        /// It creates pageMarkers on first use so callers can add to it, and runs on the dispatcher
        /// thread.
        /// </summary>
        private int GetWindowStart()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                return (int) this.Dispatcher.Invoke(new Func<int>(this.GetWindowStart), null);
            }
            int start = 0;
            if (this.pageMarkers == null)
            {
                this.pageMarkers = new ObservableCollection<DocumentPage2>();
            }
            else if (this.pageMarkers.Count > 0)
            {
                start = this.pageMarkers[this.pageMarkers.Count - 1].PageCount + 1;
            }
            return start;
        }

        /// <summary>
        /// Appends pages start to start+count-1 to the window, keeps only those when count is
        /// positive, and adds a placeholder page when pages is empty. It runs synchronously on the
        /// dispatcher thread; start+count must not go past the pages that exist.
        /// </summary>
        private void FillWindow(int start, int count)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action<int, int>(this.FillWindow), new object[] { start, count });
            }
            else
            {
                for (int i = start; i < (start + count); i++)
                {
                    this.pageMarkers.Add(this.pages[i]);
                }
                while (count > 0 && this.pageMarkers.Count > count)
                {
                    this.pageMarkers.RemoveAt(0);
                }
                if (this.pages.Count == 0)
                {
                    DocumentPage2 item = new DocumentPage2();
                    item.PageCount = 0;
                    this.pages.Add(item);
                    item.Items = new ObservableCollection<ArchiveItem>();
                    item.SelectedItems = new ObservableCollection<ArchiveItem>();
                    this.pageMarkers.Add(item);
                }
            }
        }
    }
}
