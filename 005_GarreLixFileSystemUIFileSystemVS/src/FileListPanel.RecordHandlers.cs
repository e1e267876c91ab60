/*
 * Fills pages of a paged list with wrapper items and forwards record-set notifications to writers
 * on FileSystemSyncView. AddPage, AttachItem and FindItem2 all pick their source and entity set
 * from FileSystemSyncView.IsInitialized, so that flag must not change between loading a page and
 * resolving its items. Pinned records are wrapped once and kept in itemCache, keyed by the string
 * form of their ItemId, so later loads and lookups reuse the same wrapper and only refresh its
 * Entity; SetAutoSave empties that cache. The non-ref On...Added/Changed handlers each accept one
 * set name, re-invoke themselves on the dispatcher thread when called from elsewhere, then wrap
 * the records and send them in batches to one writer.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using FolderEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2;
    using FolderItem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource;
    public partial class FileListPanel : System.Windows.DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Loads a page at most once, because IsLoaded is checked and set before any other work.
        /// The page is used as a SortableItemView, which carries the source collections and the
        /// Items list filled below.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded) return;
            SortableItemView thispage = page as SortableItemView;
            // The flag is set before the null checks, so a page whose source collection is null
            // stays marked loaded and is not filled on a later call.
            thispage.IsLoaded = true;

            List<FileChangeItem> _VItems = new List<FileChangeItem>();

            // When the sync view is not initialized, records come from Folders and are bound to
            // FileTable further down; otherwise they come from Files and are bound to FolderTable.
            // The flag is read again at the binding step, so the two choices only match if it
            // stays the same during the call.
            if (FileSystemSyncView.IsInitialized == false)
            {
                if (thispage.Folders==null)
                    return;
                // Records are gathered into one list first, so the wrapping loop below treats both
                // sources the same way.
                foreach (FileRecord8 _Item in thispage.Folders)
                {
                    _VItems.Add(_Item);
                }
            }
            else
            {
                if (thispage.Files == null)
                    return;
                // If enumerating Files throws, the warning text from StringResources is shown and
                // the records collected before the failure are kept, so the page is filled with a
                // partial list.
                try
                {
                    foreach (ApplicationRecord _Item in thispage.Files)
                    {
                        _VItems.Add(_Item);
                    }
                }
                catch
                {
                    MessageBox.Show(StringResources.ForeignObjNullWarning);
                }
            }

            FileItem13 UBn;
            // A pinned record reuses its cached wrapper, which gets the new Entity, so the same
            // object stays in any list that already holds it. An unpinned record gets a fresh
            // wrapper on every load and is never cached.
            foreach (FileChangeItem _Item in _VItems)
            {
                if ((_Item as RecordBase).IsPinned)
                {
                    if (itemCache.TryGetValue(_Item.ItemId.ToString(), out UBn))
                    {
                        UBn.Entity = _Item;
                    }
                    else
                    {
                        UBn = new FileItem13(_Item);
                        itemCache.Add(_Item.ItemId.ToString(), UBn);
                    }
                }
                else UBn = new FileItem13(_Item);
                // Every wrapper is given its page and entity set. A wrapper reported hidden is
                // still cached if pinned, but it is not added to Items.
                UBn.Page = thispage;
                if (FileSystemSyncView.IsInitialized == false)
                    UBn.EntitySet = FileTable;
                else UBn.EntitySet = FolderTable;
                if (UBn.IsHidden == false)
                    thispage.Items.Add(UBn);
            }
            
            // Focus goes to the first visible item and the anchor to the last; with a single item
            // both point to it. An empty page leaves both unchanged.
            if (thispage.Items.Count > 0)
            {
                thispage.FocusedItem = thispage.Items[0];
                thispage.AnchorItem = thispage.Items[thispage.Items.Count - 1];
            }

            // For a page with PageCount zero, pendingItems becomes its secondary view and its
            // visible wrappers are appended after the loaded ones. The Contains check skips
            // wrappers already present, for example a cached pinned wrapper that was added in the
            // loop above.
            if (thispage.PageCount == 0 && pendingItems!=null)
            {
                thispage.SecondaryView = pendingItems;

                foreach ( FileItem13 UB in pendingItems)
                {
                    UBn = UB;
                    if (UBn.IsHidden == false && thispage.Items.Contains(UBn) == false)
                        thispage.Items.Add(UBn);
                }
            }
        }

        /// <summary>
        /// Resolves itemId in the entity set chosen by the same IsInitialized rule as AddPage and
        /// binds the result to the given wrapper. If the id does not resolve, the wrapper keeps its
        /// current Entity but still receives the entity set; if the set is null, the wrapper is
        /// left untouched.
        /// </summary>
        public void AttachItem(FileItem13 item, string itemId)
        {
            FilterBase storingsets = null;
            if (FileSystemSyncView.IsInitialized == false)
                storingsets = FileTable;
            else storingsets = FolderTable;
            if (storingsets != null)
            {                
                FileChangeItem _Item = storingsets.ResolveEntity(itemId);
                if (_Item != null)
                    item.Entity = _Item;
                item.EntitySet = storingsets;
            }
        }
        /// <summary>
        /// Works like AttachItem but supplies the wrapper itself. A resolved entity is looked up in
        /// itemCache, then refreshed or created and cached, so repeated calls for one id return the
        /// same instance. Null is returned when the set is null or the id does not resolve.
        /// </summary>
        public FileItem13 FindItem2(string itemId)
        {
            FilterBase storingsets = null;
            if (FileSystemSyncView.IsInitialized == false)
                storingsets = FileTable;
            else storingsets = FolderTable;
            if (storingsets == null) return null;
            else
            {
                FileChangeItem _Item = storingsets.ResolveEntity(itemId);
                if (_Item != null)
                {
                    FileItem13 irn;
                    // The cache key comes from the resolved entity's ItemId, the same key AddPage
                    // uses, so wrappers built here and in AddPage are shared.
                    if (itemCache.TryGetValue(_Item.ItemId.ToString(), out irn))
                    {
                        irn.Entity = _Item;
                    }
                    else
                    {
                        irn = new FileItem13(_Item);
                        itemCache.Add(_Item.ItemId.ToString(), irn);
                        
                    }
                    irn.EntitySet = storingsets;
                    return irn;
                }
                else return null;
                
            }
        }
        /// <summary>
        /// Emptying itemCache means the next AddPage or FindItem2 builds new wrappers for pinned
        /// records instead of returning earlier instances.
        /// </summary>
        public void SetAutoSave(bool autoSave)
        {
            itemCache.Clear();
        }

        /// <summary>
        /// Handles added archive records for one set only; calls for any other set name return
        /// without work. From a non-UI thread the handler re-invokes itself with the same
        /// arguments, so the wrapping below runs only on the dispatcher thread.
        /// </summary>
        private void OnItemsAdded(RecordBase sender, List<ArchiveRecord> items, string setName)
        {
            if (setName != "__1106786302")
            {
                return;
            }
            if (Dispatcher.CheckAccess() != true)
            {
                // Dispatcher.Invoke blocks until the re-entrant call has finished on the UI
                // thread, so when this returns, FileEntryChanges has already received the batch.
                Dispatcher.Invoke((Delegate)new ListLoadedHandler<ArchiveRecord>(OnItemsAdded), new object[] { sender, items, setName });
                return;
            }
            {
                List<ChangeItem2> UIitems = new List<ChangeItem2>();
                ChangeItem2 UII;
                // Every added record becomes a wrapper flagged as added, and the static
                // HasAddedItems flag is raised. An empty list raises nothing.
                foreach (ArchiveRecord item in items)
                {
                    UII = new ChangeItem2(item);
                    UII.IsAdded = true;
                    ChangeItem2.HasAddedItems = true;
                    UIitems.Add(UII);
                }
                // The batch is sent only when at least one record came in, as one AddItems call.
                if (UIitems.Count > 0)
                    FileSystemSyncView.FileEntryChanges.AddItems(UIitems.ToArray());
            }
        }
        private void OnItemsAdded(RecordBase sender, ref List<ArchiveRecord> items, string setName)
        {
            if (setName != "__1106786302")
            {
                return;
            }
        }
        /// <summary>
        /// Splits changed records by IsPinned. Unpinned records become update wrappers sent through
        /// UpdateItems, and pinned records become new wrappers marked as added and sent through
        /// AddItems, with the update batch going first. Example: three records with one pinned give
        /// one UpdateItems call holding two and one AddItems call holding one.
        /// </summary>
        private void OnItemsChanged2(RecordBase sender, List<DataRecord3> items, string setName)
        {
            if (setName != "__1106786302")
            {
                return;
            }
            if (base.Dispatcher.CheckAccess() != true)
            {
                base.Dispatcher.Invoke(new ListLoadedHandler<DataRecord3>(OnItemsChanged2), new object[] { sender, items, setName });
                return;
            }
            {
                List<ChangeItem2> UIitems = new List<ChangeItem2>();
                // Because IsPinned is tested as false here and true below, every record falls into
                // exactly one of the two batches. The Where filter makes each loop enumerate items
                // on its own.
                foreach (var item in items.Where((DataRecord3 d) => ((RecordBase)d).IsPinned == false))
                {
                    ChangeItem2 UIitem = ChangeItem2.CreateForUpdate(true);
                    UIitem.Entity = item;
                    UIitems.Add(UIitem);
                }
                if (UIitems.Count > 0)
                {
                    FileSystemSyncView.FileEntryChanges.UpdateItems(UIitems.ToArray());
                    // Clearing lets the same list collect the pinned batch; the array already
                    // passed to UpdateItems still holds the update entries.
                    UIitems.Clear();
                }
                foreach (var item in items.Where((DataRecord3 d) => ((RecordBase)d).IsPinned == true))
                {
                    ChangeItem2 UII = new ChangeItem2((DataRecord)item);
                    UII.IsAdded = true;
                    ChangeItem2.HasAddedItems = true;
                    UIitems.Add(UII);
                }
                if (UIitems.Count > 0)
                    FileSystemSyncView.FileEntryChanges.AddItems(UIitems.ToArray());
            }
        }
        /// <summary>
        /// Follows the archive pattern for its own set name. Records become ListItem2 wrappers
        /// flagged IsChanged, the static AnyChanged flag is raised, and the batch goes to
        /// FileRecordWriter.
        /// </summary>
        private void OnRecordsAdded(RecordBase sender, List<FileRecord24> items, string setName)
        {
            if (setName != "__1857816256")
            {
                return;
            }
            if (Dispatcher.CheckAccess() != true)
            {
                Dispatcher.Invoke(new ListLoadedHandler<FileRecord24>(OnRecordsAdded), new object[] { sender, items, setName });
                return;
            }
            {
                List<ListItem2> UIitems = new List<ListItem2>();
                ListItem2 UII;
                foreach (FileRecord24 item in items)
                {
                    UII = new ListItem2(item);
                    UII.IsChanged = true;
                    ListItem2.AnyChanged = true;
                    UIitems.Add(UII);
                }
                if (UIitems.Count > 0)
                    FileSystemSyncView.FileRecordWriter.AddItems(UIitems.ToArray());
            }
        }
        private void OnRecordsAdded(RecordBase sender, ref List<FileRecord24> items, string setName)
        {
            if (setName != "__1857816256")
            {
                return;
            }
        }
        /// <summary>
        /// Unpinned changed records go to FileRecordWriter.UpdateItems as update wrappers created
        /// with Create(true). Pinned records are cast to FileRecordSource, wrapped, marked changed,
        /// and sent afterwards through AddItems.
        /// </summary>
        private void OnRecordsChanged(RecordBase sender, List<FolderItem> items, string setName)
        {
            if (setName != "__1857816256")
            {
                return;
            }
            if (base.Dispatcher.CheckAccess() != true)
            {
                base.Dispatcher.Invoke(new ListLoadedHandler<FolderItem>(OnRecordsChanged), new object[] { sender, items, setName });
                return;
            }
            {
                List<ListItem2> UIitems = new List<ListItem2>();
                foreach (var item in items.Where((FolderItem d) => ((RecordBase)d).IsPinned == false))
                {
                    ListItem2 UIitem = ListItem2.Create(true);
                    UIitem.Entity = item;
                    UIitems.Add(UIitem);
                }
                if (UIitems.Count > 0)
                {
                    FileSystemSyncView.FileRecordWriter.UpdateItems(UIitems.ToArray());
                    UIitems.Clear();
                }
                foreach (var item in items.Where((FolderItem d) => ((RecordBase)d).IsPinned == true))
                {
                    ListItem2 UII = new ListItem2((FileRecordSource)item);
                    UII.IsChanged = true;
                    ListItem2.AnyChanged = true;
                    UIitems.Add(UII);
                }
                if (UIitems.Count > 0)
                    FileSystemSyncView.FileRecordWriter.AddItems(UIitems.ToArray());
            }
        }
        /// <summary>
        /// Tag records for its set become FileItem6 wrappers marked dirty, IsGlobalDirty is raised,
        /// and FolderEntryWriter receives them in one AddItems call.
        /// </summary>
        private void OnTagsAdded(RecordBase sender, List<FileEntry14> items, string setName)
        {
            if (setName != "__492322991")
            {
                return;
            }
            if (Dispatcher.CheckAccess() != true)
            {
                Dispatcher.Invoke(new ListLoadedHandler<FileEntry14>(OnTagsAdded), new object[] { sender, items, setName });
                return;
            }
            {
                List<FileItem6> UIitems = new List<FileItem6>();
                FileItem6 UII;
                foreach (FileEntry14 item in items)
                {
                    UII = new FileItem6(item);
                    UII.IsDirty = true;
                    FileItem6.IsGlobalDirty = true;
                    UIitems.Add(UII);
                }
                if (UIitems.Count > 0)
                    FileSystemSyncView.FolderEntryWriter.AddItems(UIitems.ToArray());
            }
        }
        private void OnTagsAdded(RecordBase sender, ref List<FileEntry14> items, string setName)
        {
            if (setName != "__492322991")
            {
                return;
            }
        }
        /// <summary>
        /// Splits tag changes the same way. Unpinned records go through UpdateItems, then pinned
        /// records go through AddItems as dirty new wrappers. FolderEntry is the alias declared at
        /// the top for FileRecord2, the type each pinned record is cast to here.
        /// </summary>
        private void OnTagsChanged(RecordBase sender, List<FolderEntry> items, string setName)
        {
            if (setName != "__492322991")
            {
                return;
            }
            if (base.Dispatcher.CheckAccess() != true)
            {
                base.Dispatcher.Invoke(new ListLoadedHandler<FolderEntry>(OnTagsChanged), new object[] { sender, items, setName });
                return;
            }
            {
                List<FileItem6> UIitems = new List<FileItem6>();
                foreach (var item in items.Where((FolderEntry d) => ((RecordBase)d).IsPinned == false))
                {
                    FileItem6 UIitem = FileItem6.Create(true);
                    UIitem.Entity = item;
                    UIitems.Add(UIitem);
                }
                if (UIitems.Count > 0)
                {
                    FileSystemSyncView.FolderEntryWriter.UpdateItems(UIitems.ToArray());
                    UIitems.Clear();
                }
                foreach (var item in items.Where((FolderEntry d) => ((RecordBase)d).IsPinned == true))
                {
                    FileItem6 UII = new FileItem6((FileRecord2)item);
                    UII.IsDirty = true;
                    FileItem6.IsGlobalDirty = true;
                    UIitems.Add(UII);
                }
                if (UIitems.Count > 0)
                    FileSystemSyncView.FolderEntryWriter.AddItems(UIitems.ToArray());
            }
        }
        /// <summary>
        /// Notes for its set are wrapped as FileItem2 and marked dirty, AnyDirty is raised, and the
        /// batch is sent to ShareRecordWriter.
        /// </summary>
        private void OnNotesAdded(RecordBase sender, List<ForeignRecord> items, string setName)
        {
            if (setName != "_2076755406")
            {
                return;
            }
            if (Dispatcher.CheckAccess() != true)
            {
                Dispatcher.Invoke(new ListLoadedHandler<ForeignRecord>(OnNotesAdded), new object[] { sender, items, setName });
                return;
            }
            {
                List<FileItem2> UIitems = new List<FileItem2>();
                FileItem2 UII;
                foreach (ForeignRecord item in items)
                {
                    UII = new FileItem2(item);
                    UII.IsDirty = true;
                    FileItem2.AnyDirty = true;
                    UIitems.Add(UII);
                }
                if (UIitems.Count > 0)
                    FileSystemSyncView.ShareRecordWriter.AddItems(UIitems.ToArray());
            }
        }
        private void OnNotesAdded(RecordBase sender, ref List<ForeignRecord> items, string setName)
        {
            if (setName != "_2076755406")
            {
                return;
            }
        }
        /// <summary>
        /// Unpinned changed notes go to ShareRecordWriter.UpdateItems. Pinned notes are cast to
        /// AppEntry, wrapped as dirty, and sent afterwards through AddItems.
        /// </summary>
        private void OnNotesChanged(RecordBase sender, List<FileRecord28> items, string setName)
        {
            if (setName != "_2076755406")
            {
                return;
            }
            if (base.Dispatcher.CheckAccess() != true)
            {
                base.Dispatcher.Invoke(new ListLoadedHandler<FileRecord28>(OnNotesChanged), new object[] { sender, items, setName });
                return;
            }
            {
                List<FileItem2> UIitems = new List<FileItem2>();
                foreach (var item in items.Where((FileRecord28 d) => ((RecordBase)d).IsPinned == false))
                {
                    FileItem2 UIitem = FileItem2.Create(true);
                    UIitem.Entity = item;
                    UIitems.Add(UIitem);
                }
                if (UIitems.Count > 0)
                {
                    FileSystemSyncView.ShareRecordWriter.UpdateItems(UIitems.ToArray());
                    UIitems.Clear();
                }
                foreach (var item in items.Where((FileRecord28 d) => ((RecordBase)d).IsPinned == true))
                {
                    FileItem2 UII = new FileItem2((AppEntry)item);
                    UII.IsDirty = true;
                    FileItem2.AnyDirty = true;
                    UIitems.Add(UII);
                }
                if (UIitems.Count > 0)
                    FileSystemSyncView.ShareRecordWriter.AddItems(UIitems.ToArray());
            }
        }
        /// <summary>
        /// Added links are passed to TagRecordWriter.NotifyChanged rather than an AddItems call.
        /// Each wrapper is marked IsEntityChanged, and the static HasAnyEntityDataChanged flag is
        /// raised.
        /// </summary>
        private void OnLinksAdded(RecordBase sender, List<ApplicationRecord2> items, string setName)
        {
            if (setName != "__1465997938")
            {
                return;
            }
            if (Dispatcher.CheckAccess() != true)
            {
                Dispatcher.Invoke(new ListLoadedHandler<ApplicationRecord2>(OnLinksAdded), new object[] { sender, items, setName });
                return;
            }
            {
                List<FileEntry6> UIitems = new List<FileEntry6>();
                FileEntry6 UII;
                foreach (var item in items)
                {
                    UII = new FileEntry6(item);
                    UII.IsEntityChanged = true;
                    FileEntry6.HasAnyEntityDataChanged = true;
                    UIitems.Add(UII);
                }
                if (UIitems.Count > 0)
                    FileSystemSyncView.TagRecordWriter.NotifyChanged(UIitems.ToArray());
            }
        }
        private void OnLinksAdded(RecordBase sender, ref List<ApplicationRecord2> items, string setName)
        {
            if (setName != "__1465997938")
            {
                return;
            }
        }
        /// <summary>
        /// Unpinned changed links are sent through TagRecordWriter.AddEntries as wrappers from
        /// Create(true). Pinned links are cast to FileRecord10, marked changed, and sent afterwards
        /// through NotifyChanged, the same call the added handler uses.
        /// </summary>
        private void OnLinksChanged(RecordBase sender, List<DirectoryRecord> items, string setName)
        {
            if (setName != "__1465997938")
            {
                return;
            }
            if (base.Dispatcher.CheckAccess() != true)
            {
                base.Dispatcher.Invoke(new ListLoadedHandler<DirectoryRecord>(OnLinksChanged), new object[] { sender, items, setName });
                return;
            }
            {
                List<FileEntry6> UIitems = new List<FileEntry6>();
                foreach (var item in items.Where((DirectoryRecord d) => ((RecordBase)d).IsPinned == false))
                {
                    FileEntry6 UIitem = FileEntry6.Create(true);
                    UIitem.Entity = item;
                    UIitems.Add(UIitem);
                }
                if (UIitems.Count > 0)
                {
                    FileSystemSyncView.TagRecordWriter.AddEntries(UIitems.ToArray());
                    UIitems.Clear();
                }
                foreach (var item in items.Where((DirectoryRecord d) => ((RecordBase)d).IsPinned == true))
                {
                    FileEntry6 UII = new FileEntry6((FileRecord10)item);
                    UII.IsEntityChanged = true;
                    FileEntry6.HasAnyEntityDataChanged = true;
                    UIitems.Add(UII);
                }
                if (UIitems.Count > 0)
                    FileSystemSyncView.TagRecordWriter.NotifyChanged(UIitems.ToArray());
            }
        }
        /// <summary>
        /// Lock records for its set become FileItem17 wrappers flagged as added, HasAddedItems is
        /// raised, and ArchiveTree receives them in one AddItems call.
        /// </summary>
        private void OnLocksAdded(RecordBase sender, List<FileRecord16> items, string setName)
        {
            if (setName != "_312344100")
            {
                return;
            }
            if (Dispatcher.CheckAccess() != true)
            {
                Dispatcher.Invoke(new ListLoadedHandler<FileRecord16>(OnLocksAdded), new object[] { sender, items, setName });
                return;
            }
            {
                List<FileItem17> UIitems = new List<FileItem17>();
                FileItem17 UII;
                foreach (FileRecord16 item in items)
                {
                    UII = new FileItem17(item);
                    UII.IsAdded = true;
                    FileItem17.HasAddedItems = true;
                    UIitems.Add(UII);
                }
                if (UIitems.Count > 0)
                    FileSystemSyncView.ArchiveTree.AddItems(UIitems.ToArray());
            }
        }
        private void OnLocksAdded(RecordBase sender, ref List<FileRecord16> items, string setName)
        {
            if (setName != "_312344100")
            {
                return;
            }
        }
        /// <summary>
        /// Unpinned changed locks go to ArchiveTree.UpdateItems as wrappers from
        /// CreateForUpdate(true). Pinned locks are cast to DataRecord2, wrapped as added, and sent
        /// afterwards through AddItems.
        /// </summary>
        private void OnLocksChanged(RecordBase sender, List<ApplicationEntry> items, string setName)
        {
            if (setName != "_312344100")
            {
                return;
            }
            if (base.Dispatcher.CheckAccess() != true)
            {
                base.Dispatcher.Invoke(new ListLoadedHandler<ApplicationEntry>(OnLocksChanged), new object[] { sender, items, setName });
                return;
            }
            {
                List<FileItem17> UIitems = new List<FileItem17>();
                foreach (var item in items.Where((ApplicationEntry d) => ((RecordBase)d).IsPinned == false))
                {
                    FileItem17 UIitem = FileItem17.CreateForUpdate(true);
                    UIitem.Entity = item;
                    UIitems.Add(UIitem);
                }
                if (UIitems.Count > 0)
                {
                    FileSystemSyncView.ArchiveTree.UpdateItems(UIitems.ToArray());
                    UIitems.Clear();
                }
                foreach (var item in items.Where((ApplicationEntry d) => ((RecordBase)d).IsPinned == true))
                {
                    FileItem17 UII = new FileItem17((DataRecord2)item);
                    UII.IsAdded = true;
                    FileItem17.HasAddedItems = true;
                    UIitems.Add(UII);
                }
                if (UIitems.Count > 0)
                    FileSystemSyncView.ArchiveTree.AddItems(UIitems.ToArray());
            }
        }
        /// <summary>
        /// Share records for its set become EntryWrapper objects marked modified, and the static
        /// HasPendingChanges flag is raised. TaskSink receives them in one AddItems call, and
        /// nothing is sent for an empty list.
        /// </summary>
        private void OnShareAdded(RecordBase sender, List<ColumnDescriptor> items, string setName)
        {
            if (setName != "_1038799153")
            {
                return;
            }
            if (Dispatcher.CheckAccess() != true)
            {
                Dispatcher.Invoke(new ListLoadedHandler<ColumnDescriptor>(OnShareAdded), new object[] { sender, items, setName });
                return;
            }
            {
                List<EntryWrapper> UIitems = new List<EntryWrapper>();
                EntryWrapper UII;
                foreach (ColumnDescriptor item in items)
                {
                    UII = new EntryWrapper(item);
                    UII.IsModified = true;
                    EntryWrapper.HasPendingChanges = true;
                    UIitems.Add(UII);
                }
                if (UIitems.Count > 0)
                    FileSystemSyncView.TaskSink.AddItems(UIitems.ToArray());
            }
        }
        private void OnShareAdded(RecordBase sender, ref List<ColumnDescriptor> items, string setName)
        {
            if (setName != "_1038799153")
            {
                return;
            }
        }
    }
}
