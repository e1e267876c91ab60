/*
 * Keeps the pending edits of a backup store view and turns them into insert and delete operations
 * on one of two data sources. FileSystemSyncView.IsInitialized chooses the source throughout:
 * DbStoreSource with ItemTag entities when set, FileStoreSource with ItemDetail entities
 * otherwise. New items collect in addedItems or in each page's SecondarySortedItems, and deletions
 * collect in deletedItems. CommitInserts or RollbackChanges then resolves those lists. Incoming
 * records from the data context go through LoadRecords and NotifyItemChanges, which refresh
 * itemCache and push each change to the attached page hosts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Media;
using System.Collections.ObjectModel;
using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileBackupStoreView
    {
        /// <summary>
        /// Public delegate field, null until a caller assigns it.
        /// </summary>
        public ItemWatchedHandler ItemAdded = null;
        /// <summary>
        /// Created lazily by Slots, so it stays null until that property is first read.
        /// </summary>
        FilterCriterion[] slots = null;
        EntriesLoadedHandler entriesLoadedHandler;
        EntriesLoadingHandler entriesLoadingHandler;
        EntriesChangedHandler entriesChangedHandler;
        /// <summary>
        /// The three handler delegates are built once here and kept in fields, so UnsubscribeEvents
        /// removes exactly the instances SubscribeEvents added; call the two methods in pairs.
        /// </summary>
        public FileBackupStoreView()
        {
            FileSystemPrefix = "FileSys";
            Name = "FileBackupStore " + StringResources.Table;
            BackupStoreTitle = "FileBackupStore";
            entriesLoadedHandler = new EntriesLoadedHandler(OnEntriesLoaded);
            entriesLoadingHandler = new EntriesLoadingHandler(OnEntriesLoading);
            entriesChangedHandler = new EntriesChangedHandler(OnEntriesChanged);
            // SortableItemList.Reset is called before the page collection is created, so each new
            // view starts from a reset list state and an empty set of pages.
            SortableItemList.Reset();
            pages = new ObservableCollection<SortableItemList>();
        }
        /// <summary>
        /// Replaces nodes on every call. The first node goes only into keyNodes, not into nodes; it
        /// is passed to the projected, selected and column sources as their key node. With
        /// IsInitialized false only two nodes are built, and includeCurrentTable has no effect.
        /// </summary>
        public void LoadEntries(bool includeCurrentTable = false)
        {
            nodes = new List<FileNode>();
            List<FileNode> keyNodes = new List<FileNode>();
            FileNode node;
            string[] keys;
            if (FileSystemSyncView.IsInitialized)
            {
                // ItemTag branch: used when the sync view is initialized, matching the
                // DbStoreSource used elsewhere in this class.
                node = new FileNode(new FileBackupStoreView.KeyFilterSource<ItemTag>(new string[0]), new FileBackupStoreView.StoreIdOrdering<ItemTag>(false, false, false), 0);
                keyNodes.Add(node);
                keys = new string[] { "StoreID" };
                node = new FileNode(new FileBackupStoreView.ActiveFilterSource<ItemTag>(keys), new FileBackupStoreView.IsActiveOrdering<ItemTag>(false, false, false), 2, true);
                nodes.Add(node);
                keys = new string[] { "StoreID" };
                node = new FileNode(new FileBackupStoreView.RootNameSource<ItemTag>(keys), new FileBackupStoreView.RootNameOrdering<ItemTag>(true, false, false), 3);
                nodes.Add(node);
                // keyNodes.ToArray() gives each source its own array, which holds the single key
                // node built above.
                nodes.Add(new FileNode(new FileBackupStoreView.ProjectedSource<ItemTag>(keyNodes.ToArray()), new FileBackupStoreView.DomainRefOrdering<ItemTag>(false, false, false), 4));
                nodes.Add(new FileNode(new FileBackupStoreView.SelectedSource<ItemTag>(keyNodes.ToArray()), new FileBackupStoreView.FolderRefOrdering<ItemTag>(false, false, false), 5));
                // The optional sixth node is added last, so nodes holds either four or five
                // entries in this branch.
                if (includeCurrentTable)
                    nodes.Add(new FileNode(new FileBackupStoreView.ColumnItemsSource(keyNodes.ToArray()), new FileBackupStoreView.CurrentTableOrdering<ItemTag>(), 6));
            }
            else
            {
                // ItemDetail branch for the file store source; only the active filter and root
                // name nodes reach nodes here.
                node = new FileNode(new FileBackupStoreView.KeyFilterSource<ItemDetail>(new string[0]), new FileBackupStoreView.StoreIdOrdering<ItemDetail>(false, false, false), 0);
                keyNodes.Add(node);
                keys = new string[] { "StoreID" };
                node = new FileNode(new FileBackupStoreView.ActiveFilterSource<ItemDetail>(keys), new FileBackupStoreView.IsActiveOrdering<ItemDetail>(false, false, false), 2, true);
                nodes.Add(node);
                keys = new string[] { "StoreID" };
                node = new FileNode(new FileBackupStoreView.RootNameSource<ItemDetail>(keys), new FileBackupStoreView.RootNameOrdering<ItemDetail>(true, false, false), 3);
                nodes.Add(node);
            }
        }
        public bool IsDirty
        {
            get { return false; }
        }
        public FilterCriterion[] Slots
        {
            // Never returns null: the first read stores an empty array and later reads return that
            // same instance.
            get { if (slots == null) slots = new FilterCriterion[0]; return slots; }
        }
        Action changed;
        /// <summary>
        /// Callback raised after the filter mode changes in ApplyFilterText and Flush; null means
        /// nobody is notified.
        /// </summary>
        public Action Changed
        {
            get { return changed; }
            set { changed = value; }
        }
        private void ApplyFilterText()
        {
            string filterText = "";
            if (!String.IsNullOrWhiteSpace(filterText))
            {
                // Trailing spaces and ampersands are trimmed so that a dangling conjunction at the
                // end is not parsed as a token.
                filterText = filterText.TrimEnd(" &".ToCharArray());
                StoreQueryNode root = new StoreQueryNode();
                FilterExpression current = root;
                List<QueryToken> allTokens = new List<QueryToken>();
                List<QueryToken> tokens = null;
                QueryToken startToken = new RootToken();
                int position = 0;
                int consumed = 0;
                QueryParser.SkipWhitespace(0, filterText, null, true, ref consumed);
                position += consumed;
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                bool failed = false;
                int depth;
                // The loop ends when the text is used up, a parse fails, or the last token has no
                // successor expression. position moves to the offset of the last token returned
                // plus the count consumed; for example, a last token at offset 10 with 4 consumed
                // resumes at 14.
                while (position < filterText.Length && !failed && current != null)
                {
                    if (!current.ParseToken(position, filterText, startToken, out consumed, out tokens, out depth))
                    {
                        failed = true;
                        // Clearing root makes the check below fail, so a partly parsed filter
                        // never replaces Mode.
                        root = null;
                    }
                    else
                    {
                        allTokens.AddRange(tokens);
                        position = tokens[tokens.Count - 1].Offset + consumed;
                        current = failed ? null : tokens[0].Successor;
                    }
                }
                // Only a complete parse that ends back on the root and leaves it active is
                // accepted. The previous Mode is dropped from the active source's filter cache
                // before it is replaced.
                if (root != null && current == root && root.IsActive)
                {
                    if (Mode != null)
                    {
                        if (!FileSystemSyncView.IsInitialized)
                            FileStoreSource.RemoveCachedFilter(Mode);
                        else
                            DbStoreSource.RemoveCachedFilter(Mode);
                    }
                    Mode = root;
                }
            }
            else
                Mode = null;
            // Raised in every case, including when the parse failed and Mode was left unchanged.
            if (Changed != null)
                Changed();
        }
        public void Flush()
        {
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
            // Clears the filter mode and notifies listeners, the same as an empty filter text
            // does.
            Mode = null;
            if (Changed != null) Changed();
        }
        public void SubscribeEvents()
        {
            FileSystemVShellDataContext.EntriesLoaded += entriesLoadedHandler;
            FileSystemVShellDataContext.EntriesLoading += entriesLoadingHandler;
            FileSystemVShellDataContext.EntriesChanged += entriesChangedHandler;
        }
        public void UnsubscribeEvents()
        {
            FileSystemVShellDataContext.EntriesLoaded -= entriesLoadedHandler;
            FileSystemVShellDataContext.EntriesLoading -= entriesLoadingHandler;
            FileSystemVShellDataContext.EntriesChanged -= entriesChangedHandler;
        }
        /// <summary>
        /// Plain backing fields; neither property does anything beyond storing the assigned
        /// sequence.
        /// </summary>
        System.Collections.Generic.IEnumerable<ItemDetail> fileItemSource = null;
        public System.Collections.Generic.IEnumerable<ItemDetail> FileItemSource { get { return fileItemSource; } set { fileItemSource = value; } }
        System.Collections.Generic.IEnumerable<ItemTag> itemSourceNodes = null;
        public System.Collections.Generic.IEnumerable<ItemTag> ItemSourceNodes { get { return itemSourceNodes; } set { itemSourceNodes = value; } }
        /// <summary>
        /// IsHidden marks an item whose entity is already queued for insert. It is set right after
        /// the InsertOnSubmit call, so a repeated CommitInserts does not queue the same item twice.
        /// The values are copied to the entity even when the item is already queued.
        /// </summary>
        void InsertItem(FileItem8 item)
        {
            item.CopyValuesToEntity();
            if (!item.IsHidden)
            {
                if (!FileSystemSyncView.IsInitialized)
                    FileStoreSource.InsertOnSubmit(item.Entity as ItemDetail);
                else
                    DbStoreSource.InsertOnSubmit(item.Entity as ItemTag);
                item.IsHidden = true;
                item.ViewMode = ContentMode.Compact;
            }
        }
        /// <summary>
        /// Does nothing unless the active source is editable. Otherwise it queues page items and
        /// added items for insert, then queues deletions only for deleted items whose entity was
        /// already queued (IsHidden). It clears both pending lists and marks the changes as saved.
        /// The entries in SecondarySortedItems stay in place.
        /// </summary>
        public void CommitInserts(bool submit)
        {
            if ((FileSystemSyncView.IsInitialized && !DbStoreSource.IsEditable) || (!FileSystemSyncView.IsInitialized && !FileStoreSource.IsEditable))
                return;
            FileItem8 editedItem;
            foreach (SortableItemList page in pages)
            {
                if (page.SecondarySortedItems == null || page.SecondarySortedItems.Count == 0) continue;
                foreach (FileItem8 edited in page.SecondarySortedItems)
                {
                    InsertItem(edited);
                }
            }
            if (addedItems != null)
            {
                foreach (FileItem8 added in addedItems)
                {
                    InsertItem(added);
                }
            }
            // addedItems is cleared after its items are queued, so they are not queued again; page
            // lists keep their items and rely on IsHidden instead.
            addedItems = null;
            if (deletedItems != null)
            {
                foreach (FileItem8 deleted in deletedItems)
                {
                    editedItem = deleted;
                    // A deleted item that was never queued for insert has no entity in the store,
                    // so there is nothing to delete and it is just dropped with the list.
                    if (editedItem.IsHidden)
                    {
                        if (!FileSystemSyncView.IsInitialized)
                            FileStoreSource.DeleteOnSubmit(editedItem.Entity as ItemDetail);
                        else
                            DbStoreSource.DeleteOnSubmit(editedItem.Entity as ItemTag);
                    }
                }
                deletedItems = null;
            }
            // Both flags are set even when there was nothing to commit.
            FileSystemSyncView.ChangesSaved = true;
            FileItem8.AnyModified = false;
        }
        /// <summary>
        /// Pending deletes are tracked apart from HasChanges, which looks only at added and page
        /// items.
        /// </summary>
        public bool HasPendingDeletes
        {
            get
            {
                return deletedItems != null && deletedItems.Count > 0;
            }
        }
        public void ClearAddedItems()
        {
            if (addedItems != null) addedItems.Clear();
        }
        /// <summary>
        /// Also empties addedItems. On each page it removes every item that is queued (IsHidden)
        /// but not pinned, and marks it pinned as it goes. The ToArray snapshot lets the page
        /// collection be changed while walking the matches.
        /// </summary>
        public void RemoveDeletedItems()
        {
            if (addedItems != null) addedItems.Clear();
            foreach (SortableItemList page in pages)
            {
                FileItem8[] removedItems = page.Items.Where(d => !d.IsPinned && d.IsHidden).ToArray();
                foreach (FileItem8 removed in removedItems)
                {
                    removed.IsPinned = true;
                    page.Items.Remove(removed);
                }
            }
        }
        /// <summary>
        /// Does nothing unless the active source is editable. Otherwise it clears the delete flag
        /// set by MarkForDelete and forgets the delete list. It then drops every added or page item
        /// that was not yet queued for insert. Items already queued (IsHidden) stay in their lists.
        /// </summary>
        public void RollbackChanges(bool submit)
        {
            if ((FileSystemSyncView.IsInitialized && !DbStoreSource.IsEditable) || (!FileSystemSyncView.IsInitialized && !FileStoreSource.IsEditable))
                return;
            if (deletedItems != null)
            {
                foreach (FileItem8 deleted in deletedItems)
                {
                    deleted._52993035 = false;
                }
                deletedItems = null;
            }
            FileItem8[] removedItems;
            FileItem8 item;
            if (addedItems != null)
            {
                // Items are selected into an array first, because removing from addedItems while
                // enumerating it directly would throw.
                removedItems = addedItems.Where(d => !d.IsHidden).ToArray();
                foreach (FileItem8 removed in removedItems)
                {
                    item = removed;
                    addedItems.Remove(item);
                }
            }
            foreach (SortableItemList page in pages)
            {
                if (page.SecondarySortedItems == null || page.SecondarySortedItems.Count == 0) continue;
                removedItems = page.SecondarySortedItems.Where(d => !d.IsHidden).ToArray();
                foreach (FileItem8 removed in removedItems)
                {
                    item = removed;
                    page.SecondarySortedItems.Remove(item);
                }
            }
            FileItem8.AnyModified = false;
        }
        /// <summary>
        /// True as soon as addedItems or any page's SecondarySortedItems has an entry; the loop
        /// returns on the first non-empty page.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                if (addedItems != null && addedItems.Count > 0) return true;
                foreach (SortableItemList page in pages)
                {
                    if (page.SecondarySortedItems == null || page.SecondarySortedItems.Count == 0) continue;
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Page items come first, then added items. An item that is in both is left out of the page
        /// pass, so it appears once, at the end. Pages whose secondary list is null are skipped.
        /// </summary>
        public FileItem8[] GetAllItems()
        {
            System.Collections.Generic.List<FileItem8> allItems = new System.Collections.Generic.List<FileItem8>();
            FileItem8 item;
            foreach (SortableItemList page in pages)
            {
                if (page.SecondarySortedItems == null) continue;
                foreach (FileItem8 pageItem in page.SecondarySortedItems)
                {
                    item = pageItem;
                    if (addedItems == null || !addedItems.Contains(item))
                        allItems.Add(item);
                }
            }
            if (addedItems != null)
            {
                foreach (FileItem8 added in addedItems)
                {
                    item = added;
                    allItems.Add(item);
                }
            }
            return allItems.ToArray();
        }
        /// <summary>
        /// With no current page, items go to addedItems; otherwise they go to the current page's
        /// Items, and each target collection is created on first use. Unpinned items are matched by
        /// their _1422317499 value, so if two items in one batch share a value, only the first is
        /// added. Pinned items go through itemCache instead.
        /// </summary>
        public void AddItems(FileItem8[] items)
        {
            if (CurrentPage == null)
            {
                FileItem8[] batch = items;
                for (int index = 0; index < batch.Length; index++)
                {
                    var newItem = batch[index];
                    if (addedItems == null) addedItems = new ObservableCollection<FileItem8>();
                    if (!newItem.IsPinned)
                    {
                        // Duplicate check against items already pending; the parent context is
                        // assigned only to items that are actually added.
                        if (addedItems.Where(d => d._1422317499 == newItem._1422317499).Count() == 0)
                        {
                            if (!FileSystemSyncView.IsInitialized)
                                newItem.ParentContextValue = FileStoreSource;
                            else
                                newItem.ParentContextValue = DbStoreSource;
                            addedItems.Add(newItem);
                        }
                    }
                    else
                    {
                        FileItem8 cached;
                        // Pinned items are cached by the string form of _1422317499. When an entry
                        // for the key already exists, only its Entity is replaced, and the new
                        // item object is discarded.
                        if (!itemCache.TryGetValue(newItem._1422317499.ToString(), out cached))
                            itemCache.Add(newItem._1422317499.ToString(), newItem);
                        else
                            cached.Entity = newItem.Entity;
                    }
                }
            }
            else
            {
                FileItem8[] batch = items;
                for (int index = 0; index < batch.Length; index++)
                {
                    var newItem = batch[index];
                    if (CurrentPage.Items == null)
                        CurrentPage.Items = new ObservableCollection<FileItem8>();
                    if (!newItem.IsPinned)
                    {
                        if (CurrentPage.Items.Where(d => d._1422317499 == newItem._1422317499).Count() == 0)
                        {
                            if (!FileSystemSyncView.IsInitialized)
                                newItem.ParentContextValue = FileStoreSource;
                            else
                                newItem.ParentContextValue = DbStoreSource;
                            CurrentPage.Items.Add(newItem);
                        }
                    }
                    else
                    {
                        FileItem8 cached;
                        if (!itemCache.TryGetValue(newItem._1422317499.ToString(), out cached))
                        {
                            itemCache.Add(newItem._1422317499.ToString(), newItem);
                            // Unlike the no-page branch, a pinned item that is new to the cache is
                            // also shown on the current page.
                            CurrentPage.Items.Add(newItem);
                        }
                        else
                            cached.Entity = newItem.Entity;
                    }
                }
            }
        }
        /// <summary>
        /// Each item replaces or creates its itemCache entry and gets the active source as its
        /// parent context. When its entity kind is Inserted, Updated or Deleted, the change is sent
        /// to every attached PageHost still alive among Observers. Inserts and updates go to the
        /// host's attached current page, and deletes go to the host itself.
        /// </summary>
        public void NotifyItemChanges(FileItem8[] items)
        {
            ItemSummary data;
            foreach (FileItem8 changedItem in items)
            {
                data = changedItem.Entity;
                if (itemCache.ContainsKey(data._1422317499.ToString()))
                    itemCache[data._1422317499.ToString()] = changedItem;
                else
                    itemCache.Add(data._1422317499.ToString(), changedItem);
                if (!FileSystemSyncView.IsInitialized)
                    changedItem.ParentContextValue = FileStoreSource;
                else
                    changedItem.ParentContextValue = DbStoreSource;
                bool inserted = changedItem.Entity.Kind == ChangeKind.Inserted;
                bool updated = changedItem.Entity.Kind == ChangeKind.Updated;
                bool deleted = changedItem.Entity.Kind == ChangeKind.Deleted;
                if (inserted || updated || deleted)
                {
                    foreach (WeakReference observer in Observers)
                    {
                        // Observers holds weak references, so hosts that were garbage collected
                        // are skipped rather than kept alive by this list.
                        if (!observer.IsAlive || observer.Target == null) continue;
                        var host = observer.Target as PageHost;
                        if (host != null && host.IsAttached)
                        {
                            if (inserted || updated)
                            {
                                if (host.CurrentPage != null && host.CurrentPage.IsAttached)
                                    host.CurrentPage.UpdateItem(changedItem, inserted, updated);
                            }
                            else
                                host.RemoveItem(changedItem);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The flag is set only on items already queued for insert (IsHidden), but every item is
        /// added to deletedItems. Calling this twice with one item lists it twice.
        /// </summary>
        public void MarkForDelete(FileItem8 Item)
        {
            if (Item.IsHidden)
                Item._52993035 = true;
            if (deletedItems == null)
                deletedItems = new ObservableCollection<FileItem8>();
            deletedItems.Add(Item);
        }
        public void LoadRecords(RecordBase[] records)
        {
            // Called off the UI thread, the method re-enters itself on the dispatcher thread with
            // Invoke, which blocks until that call is done, and then returns.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
                return;
            }
            System.Collections.Generic.List<FileItem8> updatedItems = new System.Collections.Generic.List<FileItem8>();
            ItemTag tag;
            FileItem8 item;
            foreach (RecordBase record in records)
            {
                // Every record is cast to ItemTag, so a record of any other type throws here.
                tag = (ItemTag)record;
                // Inserted records always get a new FileItem8. Other kinds only update an item
                // already in itemCache, and records with no cache entry are skipped.
                if (tag.Kind == ChangeKind.Inserted)
                    item = new FileItem8(tag);
                else if (!itemCache.TryGetValue(tag._1422317499.ToString(), out item))
                    continue;
                item.IsModified = true;
                // The global modified flag is set once any record passes; CommitInserts and
                // RollbackChanges reset it.
                FileItem8.AnyModified = true;
                updatedItems.Add(item);
            }
            this.NotifyItemChanges(updatedItems.ToArray());
        }
    }
}
