/*
 * Pushes batches of changed or deleted data records into the change lists of the sync view. Every
 * handler first re-runs itself on the UI thread, so all list and page changes happen on that
 * thread. Change handlers split a batch by IsPinned: unpinned records go in as new rows, after
 * creating a current page if there is none, and pinned records are wrapped as dirty rows and sent
 * as updates. Delete handlers keep a record only when the DataContext has no live copy of it,
 * remove it there, and report the removed rows to the matching list. Every handler passes its list
 * as a single array.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Windows;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System;
    
    
    public partial class FileSystemSyncView : DependencyObject
    {
        /// <summary>
        /// Turns a batch of ApplicationRecordAlt records into FileChangeRecord rows for
        /// FileApplier. sender and NameEntitySet are only passed along when the call is re-sent to
        /// the UI thread. An empty list falls through both passes and makes no calls.
        /// </summary>
        private void ApplyFileChanges2(RecordBase sender, List<ApplicationRecordAlt> SourceEntitySetList, string NameEntitySet)
        {
            // CheckAccess is false on any thread other than the one that owns this
            // DependencyObject, so work from a background loader is routed through the Dispatcher
            // first.
            if (! this.Dispatcher.CheckAccess())
            {
                // Dispatcher.Invoke is synchronous: the calling thread waits while the UI thread
                // runs this same method with the same three arguments, where CheckAccess is then
                // true and the body runs.
                this.Dispatcher.Invoke(new ListLoadedHandler<ApplicationRecordAlt>(this.ApplyFileChanges2), new object[] {
                            sender, 
                            SourceEntitySetList, 
                            NameEntitySet});
                // Without this return the body would run a second time on the background thread,
                // adding every record twice and touching UI-bound lists from the wrong thread.
                return;
            }
            // else...
            List<FileChangeRecord> ModifiedRecords = new List< FileChangeRecord >();
            ApplicationRecordAlt Source;
            FileChangeRecord LinqInterfaceRecord;
            // First pass: unpinned records become fresh rows from Create(true), with the source
            // record attached as Entity. Pinned records are skipped here and handled by the second
            // loop.
            foreach (ApplicationRecordAlt Source_loopVariable in SourceEntitySetList.Where(d => ! d.IsPinned))
            {
                Source = Source_loopVariable;
                LinqInterfaceRecord = FileChangeRecord.Create(true);
                LinqInterfaceRecord.Entity = Source;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            // The page and the add call happen only when there is at least one new row, so a batch
            // of only pinned records never creates an empty page.
            if (ModifiedRecords.Count > 0)
            {
                // A current page is created and registered in Pages on first use only. Later
                // batches reuse it, so two batches of 3 and 2 unpinned records give one page, not
                // two.
                if (FileChanges.CurrentPage == null)
                {
                    FileChanges.CurrentPage = new SortableGridModel();
                    FileChanges.Pages.Add(FileChanges.CurrentPage);
                }
                // ToArray hands the applier a separate array, so the list can be cleared and
                // reused below without changing what was added.
                FileApplier.AddItems(ModifiedRecords.ToArray());
                // The list is reused for the pinned pass. Without Clear, the rows just added would
                // also be sent to UpdateItems.
                ModifiedRecords.Clear();
            }
            // Second pass: pinned records wrap the existing record through the constructor rather
            // than Create, since they stand for rows to refresh rather than new ones.
            foreach (ApplicationRecordAlt Source_loopVariable in SourceEntitySetList.Where(d => d.IsPinned))
            {
                Source = Source_loopVariable;
                LinqInterfaceRecord = new FileChangeRecord(Source);
                LinqInterfaceRecord.IsDirty = true;
                // AnyDirty is set through the type, so it is shared by all FileChangeRecord rows.
                // It becomes true as soon as one pinned record is seen and is not cleared here.
                FileChangeRecord.AnyDirty = true;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            // Updates go out after additions, so with 2 unpinned and 1 pinned record FileApplier
            // gets AddItems with 2 rows, then UpdateItems with 1.
            if (ModifiedRecords.Count > 0)
                FileApplier.UpdateItems(ModifiedRecords.ToArray());
        }
        
        /// <summary>
        /// Same two-pass flow as ApplyFileChanges2, for AudioRecordAlt records, using ListItem
        /// rows, the PartChanges page list and PartApplier.
        /// </summary>
        private void ApplyPartChanges(RecordBase sender, List<AudioRecordAlt> SourceEntitySetList, string NameEntitySet)
        {
            if (! this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<AudioRecordAlt>(this.ApplyPartChanges), new object[] {
                            sender, 
                            SourceEntitySetList, 
                            NameEntitySet});
                return;
            }
            // else...
            List<ListItem> ModifiedRecords = new List< ListItem >();
            AudioRecordAlt Source;
            ListItem LinqInterfaceRecord;
            // Testing != true here and == true in the second loop splits the list so each record
            // lands in exactly one pass. If IsPinned is nullable, a null value counts as unpinned.
            foreach (AudioRecordAlt Source_loopVariable in SourceEntitySetList.Where(d => d.IsPinned != true))
            {
                Source = Source_loopVariable;
                LinqInterfaceRecord = ListItem.Create(true);
                LinqInterfaceRecord.Entity = Source;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            if (ModifiedRecords.Count > 0)
            {
                if (PartChanges.CurrentPage == null)
                {
                    PartChanges.CurrentPage = new SortableFileList();
                    PartChanges.Pages.Add(PartChanges.CurrentPage);
                }
                PartApplier.AddSelectedItems(ModifiedRecords.ToArray());
                ModifiedRecords.Clear();
            }
            // Pinned records are refreshed through RefreshItems rather than added.
            foreach (AudioRecordAlt Source_loopVariable in SourceEntitySetList.Where(d => d.IsPinned == true))
            {
                Source = Source_loopVariable;
                // The ListItem constructor takes a FileRecord22, so each AudioRecordAlt goes
                // through an explicit conversion, which throws at run time if a record cannot be
                // converted.
                LinqInterfaceRecord = new ListItem((FileRecord22)Source);
                LinqInterfaceRecord.IsDirty = true;
                // HasPendingChanges is shared across ListItem and stays true once any pinned part
                // record has been applied.
                ListItem.HasPendingChanges = true;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            if (ModifiedRecords.Count > 0)
                PartApplier.RefreshItems(ModifiedRecords.ToArray());
        }
        
        /// <summary>
        /// Reports item deletions to FolderChanges and drops them from the DataContext. A record
        /// counts as deleted when the DataContext has no entry under its ItemId or holds one marked
        /// IsDeleted.
        /// </summary>
        private void ApplyItemDeletes(RecordBase sender, List<Data.FileSystemVShellDB.ItemEntry> SourceEntitySetList, string NameEntitySet)
        {
            if (! this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<Data.FileSystemVShellDB.ItemEntry>(this.ApplyItemDeletes), new object[] {
                            sender, 
                            SourceEntitySetList, 
                            NameEntitySet});
                return;
            }
            // else...
            List<NodeUpdate> DeletedRecords = new List< NodeUpdate >();
            Data.FileSystemVShellDB.ItemEntry Existing;
            NodeUpdate LinqInterfaceRecord;
            foreach (Data.FileSystemVShellDB.ItemEntry Source in SourceEntitySetList)
            {
                // If ItemEntries is null, the whole condition is false and nothing is removed or
                // reported. Example: with ids 5 and 7 in the batch, where 5 is indexed and live
                // and 7 is missing, only 7 is wrapped and removed.
                if (DataContext.ItemEntries != null && (! DataContext.ItemEntryIndex.TryGetValue(Source.ItemId, out Existing) || Existing.IsDeleted))
                {
                    LinqInterfaceRecord = new NodeUpdate(Source);
                    DeletedRecords.Add(LinqInterfaceRecord);
                    // The removal comes after the lookup, so the index check above sees the
                    // DataContext state before this batch's removals.
                    DataContext.RemoveItemEntry(Source);
                }
            }
            // Deletions reach the list through NotifyItemsUpdated, the same call ApplyItemChanges
            // uses for pinned updates. No page is created on this path.
            if (DeletedRecords.Count > 0)
                FolderChanges.NotifyItemsUpdated(DeletedRecords.ToArray());
        }
        
        private void IgnoreItemDeletes(RecordBase sender, ref List<Data.FileSystemVShellDB.ItemEntry> SourceEntitySetList, string NameEntitySet)
        {
        }
        
        /// <summary>
        /// Two-pass change flow for EntryChangeArgs, producing NodeUpdate rows for FolderChanges.
        /// Here the page property is ParentPage and the row flag is IsUpdated.
        /// </summary>
        private void ApplyItemChanges(RecordBase sender, List<EntryChangeArgs> SourceEntitySetList, string NameEntitySet)
        {
            if (! this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<EntryChangeArgs>(this.ApplyItemChanges), new object[] {
                            sender, 
                            SourceEntitySetList, 
                            NameEntitySet});
                return;
            }
            // else...
            List<NodeUpdate> ModifiedRecords = new List< NodeUpdate >();
            EntryChangeArgs Source;
            NodeUpdate LinqInterfaceRecord;
            // Unpinned change records become new NodeUpdate rows, with the record attached through
            // Record rather than Entity.
            foreach (EntryChangeArgs Source_loopVariable in SourceEntitySetList.Where(d => ! d.IsPinned))
            {
                Source = Source_loopVariable;
                LinqInterfaceRecord = NodeUpdate.Create(true);
                LinqInterfaceRecord.Record = Source;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            if (ModifiedRecords.Count > 0)
            {
                // The FileIdItem page is created once and added to Pages. Later batches with new
                // rows reuse it.
                if (FolderChanges.ParentPage == null)
                {
                    FolderChanges.ParentPage = new FileIdItem();
                    FolderChanges.Pages.Add(FolderChanges.ParentPage);
                }
                // New rows are added through FolderChanges itself. The other change handlers pass
                // theirs to a separate applier.
                FolderChanges.AddItems(ModifiedRecords.ToArray());
                ModifiedRecords.Clear();
            }
            // Pinned records are sent as updates after the additions, through NotifyItemsUpdated.
            foreach (EntryChangeArgs Source_loopVariable in SourceEntitySetList.Where(d => d.IsPinned))
            {
                Source = Source_loopVariable;
                LinqInterfaceRecord = new NodeUpdate(Source);
                LinqInterfaceRecord.IsUpdated = true;
                // IsModified is shared across NodeUpdate and stays true once any pinned entry
                // change is seen.
                NodeUpdate.IsModified = true;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            if (ModifiedRecords.Count > 0)
                FolderChanges.NotifyItemsUpdated(ModifiedRecords.ToArray());
        }
        
        /// <summary>
        /// Same delete rule as ApplyItemDeletes, for DomainRecord records, looked up by LinkId and
        /// reported as LinkChangeRecord rows.
        /// </summary>
        private void ApplyLinkDeletes(RecordBase sender, List<DomainRecord> SourceEntitySetList, string NameEntitySet)
        {
            if (! this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<DomainRecord>(this.ApplyLinkDeletes), new object[] {
                            sender, 
                            SourceEntitySetList, 
                            NameEntitySet});
                return;
            }
            // else...
            List<LinkChangeRecord> DeletedRecords = new List< LinkChangeRecord >();
            DomainRecord Existing;
            LinkChangeRecord LinqInterfaceRecord;
            foreach (DomainRecord Source in SourceEntitySetList)
            {
                // A null DomainRecords collection skips the index lookup and leaves the record in
                // place. Only missing or IsDeleted entries pass.
                if (DataContext.DomainRecords != null && (! DataContext.DomainRecordIndex.TryGetValue(Source.LinkId, out Existing) || Existing.IsDeleted))
                {
                    LinqInterfaceRecord = new LinkChangeRecord(Source);
                    DeletedRecords.Add(LinqInterfaceRecord);
                    DataContext.RemoveDomainRecord(Source);
                }
            }
            // Deleted links go through LinkApplier.UpdateItems, the same call used for pinned link
            // changes, rather than a separate delete call.
            if (DeletedRecords.Count > 0)
                LinkApplier.UpdateItems(DeletedRecords.ToArray());
        }
        
        private void IgnoreLinkDeletes(RecordBase sender, ref List<DomainRecord> SourceEntitySetList, string NameEntitySet)
        {
        }
        
        /// <summary>
        /// Two-pass change flow for DomainRecordAlt records. Unlike the other change handlers, both
        /// the current page and the row calls go through LinkApplier.
        /// </summary>
        private void ApplyLinkChanges(RecordBase sender, List<DomainRecordAlt> SourceEntitySetList, string NameEntitySet)
        {
            if (! this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<DomainRecordAlt>(this.ApplyLinkChanges), new object[] {
                            sender, 
                            SourceEntitySetList, 
                            NameEntitySet});
                return;
            }
            // else...
            List<LinkChangeRecord> ModifiedRecords = new List< LinkChangeRecord >();
            DomainRecordAlt Source;
            LinkChangeRecord LinqInterfaceRecord;
            foreach (DomainRecordAlt Source_loopVariable in SourceEntitySetList.Where(d => ! d.IsPinned))
            {
                Source = Source_loopVariable;
                LinqInterfaceRecord = LinkChangeRecord.Create(true);
                LinqInterfaceRecord.Entity = Source;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            if (ModifiedRecords.Count > 0)
            {
                // A ShellItemGroup is created as the current page only when LinkApplier has none
                // and the batch holds at least one unpinned record.
                if (LinkApplier.CurrentPage == null)
                {
                    LinkApplier.CurrentPage = new ShellItemGroup();
                    LinkApplier.Pages.Add(LinkApplier.CurrentPage);
                }
                LinkApplier.AddItems(ModifiedRecords.ToArray());
                ModifiedRecords.Clear();
            }
            foreach (DomainRecordAlt Source_loopVariable in SourceEntitySetList.Where(d => d.IsPinned))
            {
                Source = Source_loopVariable;
                // Pinned records are converted to LinkInfo before wrapping. An explicit conversion
                // that fails throws InvalidCastException and stops the rest of the batch.
                LinqInterfaceRecord = new LinkChangeRecord((LinkInfo)Source);
                LinqInterfaceRecord.IsDirty = true;
                // PendingSave is shared across LinkChangeRecord and is set once per pinned record.
                // It is never reset here.
                LinkChangeRecord.PendingSave = true;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            if (ModifiedRecords.Count > 0)
                LinkApplier.UpdateItems(ModifiedRecords.ToArray());
        }
        
        /// <summary>
        /// Same delete rule for ItemTag records, keyed by SummaryId, with removed tags reported to
        /// ShareChanges as FileItem8 rows.
        /// </summary>
        private void ApplyShareDeletes(RecordBase sender, List<ItemTag> SourceEntitySetList, string NameEntitySet)
        {
            if (! this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<ItemTag>(this.ApplyShareDeletes), new object[] {
                            sender, 
                            SourceEntitySetList, 
                            NameEntitySet});
                return;
            }
            // else...
            List<FileItem8> DeletedRecords = new List< FileItem8 >();
            ItemTag Existing;
            FileItem8 LinqInterfaceRecord;
            foreach (ItemTag Source in SourceEntitySetList)
            {
                // When ItemTags is null no tag is treated as deleted. Otherwise a SummaryId absent
                // from ItemTagIndex, or mapped to an IsDeleted tag, qualifies.
                if (DataContext.ItemTags != null && (! DataContext.ItemTagIndex.TryGetValue(Source.SummaryId, out Existing) || Existing.IsDeleted))
                {
                    LinqInterfaceRecord = new FileItem8(Source);
                    DeletedRecords.Add(LinqInterfaceRecord);
                    DataContext.RemoveItemTag(Source);
                }
            }
            // ApplyShareChanges reports its pinned rows through the same NotifyItemChanges call.
            if (DeletedRecords.Count > 0)
                ShareChanges.NotifyItemChanges(DeletedRecords.ToArray());
        }
        
        private void IgnoreShareDeletes(RecordBase sender, ref List<ItemTag> SourceEntitySetList, string NameEntitySet)
        {
        }
        
        /// <summary>
        /// Two-pass change flow for ItemDetail records, producing FileItem8 rows on ShareChanges.
        /// This is the same row type ApplyShareDeletes uses, so both feed one list.
        /// </summary>
        private void ApplyShareChanges(RecordBase sender, List<ItemDetail> SourceEntitySetList, string NameEntitySet)
        {
            if (! this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<ItemDetail>(this.ApplyShareChanges), new object[] {
                            sender, 
                            SourceEntitySetList, 
                            NameEntitySet});
                return;
            }
            // else...
            List<FileItem8> ModifiedRecords = new List< FileItem8 >();
            ItemDetail Source;
            FileItem8 LinqInterfaceRecord;
            foreach (ItemDetail Source_loopVariable in SourceEntitySetList.Where(d => ! d.IsPinned))
            {
                Source = Source_loopVariable;
                LinqInterfaceRecord = FileItem8.Create(true);
                LinqInterfaceRecord.Entity = Source;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            if (ModifiedRecords.Count > 0)
            {
                // A SortableItemList page is added only on the first batch that has unpinned
                // details.
                if (ShareChanges.CurrentPage == null)
                {
                    ShareChanges.CurrentPage = new SortableItemList();
                    ShareChanges.Pages.Add(ShareChanges.CurrentPage);
                }
                ShareChanges.AddItems(ModifiedRecords.ToArray());
                ModifiedRecords.Clear();
            }
            foreach (ItemDetail Source_loopVariable in SourceEntitySetList.Where(d => d.IsPinned))
            {
                Source = Source_loopVariable;
                // Pinned details are converted to ItemSummary for the FileItem8 constructor, then
                // flagged IsModified and, on the shared AnyModified flag, for the whole type.
                LinqInterfaceRecord = new FileItem8((ItemSummary)Source);
                LinqInterfaceRecord.IsModified = true;
                FileItem8.AnyModified = true;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            if (ModifiedRecords.Count > 0)
                ShareChanges.NotifyItemChanges(ModifiedRecords.ToArray());
        }
        
        /// <summary>
        /// Two-pass change flow for FileEntry18 records, producing ShareEntryChangeRecord rows. The
        /// page lives on ShareEntryChanges, while rows are sent to ShareEntryApplier.
        /// </summary>
        private void ApplyShareEntryChanges(RecordBase sender, List<FileEntry18> SourceEntitySetList, string NameEntitySet)
        {
            if (! this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<FileEntry18>(this.ApplyShareEntryChanges), new object[] {
                            sender, 
                            SourceEntitySetList, 
                            NameEntitySet});
                return;
            }
            // else...
            List<ShareEntryChangeRecord> ModifiedRecords = new List< ShareEntryChangeRecord >();
            FileEntry18 Source;
            ShareEntryChangeRecord LinqInterfaceRecord;
            foreach (FileEntry18 Source_loopVariable in SourceEntitySetList.Where(d => ! d.IsPinned))
            {
                Source = Source_loopVariable;
                LinqInterfaceRecord = ShareEntryChangeRecord.Create(true);
                LinqInterfaceRecord.Entity = Source;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            if (ModifiedRecords.Count > 0)
            {
                // A ShellItemModel page is created on ShareEntryChanges when none exists, before
                // any rows go to ShareEntryApplier.
                if (ShareEntryChanges.CurrentPage == null)
                {
                    ShareEntryChanges.CurrentPage = new ShellItemModel();
                    ShareEntryChanges.Pages.Add(ShareEntryChanges.CurrentPage);
                }
                // The applier gets a copy of the rows, so clearing the list afterwards does not
                // change the added items.
                ShareEntryApplier.AddItems(ModifiedRecords.ToArray());
                ModifiedRecords.Clear();
            }
            foreach (FileEntry18 Source_loopVariable in SourceEntitySetList.Where(d => d.IsPinned))
            {
                Source = Source_loopVariable;
                // Pinned entries are converted to ShareInfoB before wrapping and flagged modified,
                // both on the row and on the shared GlobalModified flag.
                LinqInterfaceRecord = new ShareEntryChangeRecord((ShareInfoB)Source);
                LinqInterfaceRecord.IsModified = true;
                ShareEntryChangeRecord.GlobalModified = true;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            if (ModifiedRecords.Count > 0)
                ShareEntryApplier.UpdateItems(ModifiedRecords.ToArray());
        }
        
        /// <summary>
        /// Two-pass change flow for FileIdOnlyRecord records, producing FileItem5 rows. The page is
        /// set on FolderEntryChanges, while rows go through FolderApplier.
        /// </summary>
        private void ApplyFolderChanges2(RecordBase sender, List<FileIdOnlyRecord> SourceEntitySetList, string NameEntitySet)
        {
            if (! this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<FileIdOnlyRecord>(this.ApplyFolderChanges2), new object[] {
                            sender, 
                            SourceEntitySetList, 
                            NameEntitySet});
                return;
            }
            // else...
            List<FileItem5> ModifiedRecords = new List< FileItem5 >();
            FileIdOnlyRecord Source;
            FileItem5 LinqInterfaceRecord;
            // Uses != true and == true like ApplyPartChanges, so the two passes cover every record
            // once. New rows come from New(true), with the record attached through Source.
            foreach (FileIdOnlyRecord Source_loopVariable in SourceEntitySetList.Where(d => d.IsPinned != true))
            {
                Source = Source_loopVariable;
                LinqInterfaceRecord = FileItem5.New(true);
                LinqInterfaceRecord.Source = Source;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            if (ModifiedRecords.Count > 0)
            {
                if (FolderEntryChanges.CurrentPage == null)
                {
                    // The first batch with unpinned records installs a StepSequencer as the
                    // current page of FolderEntryChanges.
                    FolderEntryChanges.CurrentPage = new StepSequencer();
                    FolderEntryChanges.Pages.Add(FolderEntryChanges.CurrentPage);
                }
                FolderApplier.AddItems(ModifiedRecords.ToArray());
                ModifiedRecords.Clear();
            }
            foreach (FileIdOnlyRecord Source_loopVariable in SourceEntitySetList.Where(d => d.IsPinned == true))
            {
                Source = Source_loopVariable;
                // Pinned records are converted to FileMetadata for the constructor and marked
                // PropertyUpdatedForced before going to UpdateItems.
                LinqInterfaceRecord = new FileItem5((FileMetadata)Source);
                LinqInterfaceRecord.PropertyUpdatedForced = true;
                // This flag is set through the type, so it is shared by every FileItem5 and stays
                // set after the first pinned record.
                FileItem5.PropertyUpdatedForcedSettedByDataContext = true;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            if (ModifiedRecords.Count > 0)
                FolderApplier.UpdateItems(ModifiedRecords.ToArray());
        }
        
        /// <summary>
        /// Removes archive records that are missing or marked deleted in the DataContext and
        /// reports them to FileEntryChanges as ChangeItem2 rows. Unlike the other delete handlers,
        /// it finds the existing record by scanning the collection rather than through a keyed
        /// index.
        /// </summary>
        private void ApplyFileDeletes(RecordBase sender, List<ArchiveRecord> SourceEntitySetList, string NameEntitySet)
        {
            if (! this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<ArchiveRecord>(this.ApplyFileDeletes), new object[] {
                            sender, 
                            SourceEntitySetList, 
                            NameEntitySet});
                return;
            }
            // else...
            List<ChangeItem2> DeletedRecords = new List< ChangeItem2 >();
            ArchiveRecord Existing;
            ChangeItem2 LinqInterfaceRecord;
            // One ItemFinder is shared by every step of the loop. Its Target field carries the
            // record that the predicate compares against.
            ItemFinder Finder = new ItemFinder();
            // The delegate is bound to Finder once, so whatever Target holds when the predicate
            // runs decides the match.
            Func<ArchiveRecord, bool> Predicate = new Func<ArchiveRecord, bool>(Finder.Matches);
            foreach (ArchiveRecord Source_loopVariable in SourceEntitySetList)
            {
                // Target has to be set before the query below runs. Where is lazy and runs the
                // predicate only inside SingleOrDefault on this same step.
                Finder.Target = Source_loopVariable;
                // Enumerating a ConcurrentBag walks a moment-in-time snapshot, so removals made
                // later in this loop are seen on the next step's scan, not in the current one.
                ConcurrentBag<ArchiveRecord> Records = DataContext.ArchiveRecords;
                // Each record costs a full scan of the bag, so 100 deletes against 1,000 archive
                // records mean 100,000 predicate calls. SingleOrDefault returns null when nothing
                // matches and throws InvalidOperationException when two or more records match.
                Existing = Records.Where(Predicate).SingleOrDefault();
                // A null result or a match marked IsDeleted counts as gone. A live match keeps the
                // record, and nothing is reported for it.
                if (Existing == null || Existing.IsDeleted)
                {
                    LinqInterfaceRecord = new ChangeItem2(Finder.Target);
                    DeletedRecords.Add(LinqInterfaceRecord);
                    // Target still holds the current batch record here, so that instance is passed
                    // to RemoveArchiveRecord, not the match found in the bag.
                    DataContext.RemoveArchiveRecord(Finder.Target);
                }
            }
            // Deletions are reported through NotifyChanged, the same call ApplyFileRecordChanges
            // uses for pinned updates.
            if (DeletedRecords.Count > 0)
                FileEntryChanges.NotifyChanged(DeletedRecords.ToArray());
        }
        
        private void IgnoreFileDeletes(RecordBase sender, ref List<ArchiveRecord> SourceEntitySetList, string NameEntitySet)
        {
        }
        
        /// <summary>
        /// Two-pass change flow for DataRecord3 records into ChangeItem2 rows on FileEntryChanges.
        /// It shares that list and row type with ApplyFileDeletes.
        /// </summary>
        private void ApplyFileRecordChanges(RecordBase sender, List<DataRecord3> SourceEntitySetList, string NameEntitySet)
        {
            if (! this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<DataRecord3>(this.ApplyFileRecordChanges), new object[] {
                            sender, 
                            SourceEntitySetList, 
                            NameEntitySet});
                return;
            }
            // else...
            List<ChangeItem2> ModifiedRecords = new List< ChangeItem2 >();
            DataRecord3 Source;
            ChangeItem2 LinqInterfaceRecord;
            foreach (DataRecord3 Source_loopVariable in SourceEntitySetList.Where(d => ! d.IsPinned))
            {
                Source = Source_loopVariable;
                LinqInterfaceRecord = ChangeItem2.New(true);
                LinqInterfaceRecord.Source = Source;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            if (ModifiedRecords.Count > 0)
            {
                if (FileEntryChanges.CurrentPage == null)
                {
                    FileEntryChanges.CurrentPage = new SortableListModel();
                    // The new SortableListModel page is registered in Groups rather than Pages,
                    // and it is created only when CurrentPage is null.
                    FileEntryChanges.Groups.Add(FileEntryChanges.CurrentPage);
                }
                FileEntryChanges.AddItems(ModifiedRecords.ToArray());
                ModifiedRecords.Clear();
            }
            foreach (DataRecord3 Source_loopVariable in SourceEntitySetList.Where(d => d.IsPinned))
            {
                Source = Source_loopVariable;
                // Pinned records are passed to the constructor unconverted and marked
                // PropertyUpdatedForced, along with the shared ChangeItem2 flag.
                LinqInterfaceRecord = new ChangeItem2(Source);
                LinqInterfaceRecord.PropertyUpdatedForced = true;
                ChangeItem2.PropertyUpdatedForcedSettedByDataContext = true;
                ModifiedRecords.Add(LinqInterfaceRecord);
            }
            // Forced updates go out only after any new rows have been added and the list cleared,
            // so no row appears in both calls.
            if (ModifiedRecords.Count > 0)
                FileEntryChanges.NotifyChanged(ModifiedRecords.ToArray());
        }
    }
}
