/*
 * Reconciles per-application tracking records for one file-system node against that node's current
 * child applications. Each provider class diffs existing items by the pair of node ID and
 * application ID, and reuses an entry from a shared store bag when one exists. It creates new
 * records for applications that have no entry and flags records whose application is gone as
 * deleted. Every entry that needs persisting is reported through the caller's changes list, and
 * the result is always set to Success. The remaining overrides forward their arguments unchanged
 * to a private VShellDataProvider3 instance.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.VShell.DataProviders
{
    /// <summary>
    /// Sync provider for SyncItem records. Its own code handles only SyncItems and SkipItems; every
    /// ApplyChange override is a one-line pass-through to innerProvider.
    /// </summary>
    public class EntitySyncProvider:GarreLix.FileSystem.Data.FileSystemVShellDB.SyncProviderBase
    {
/// <summary>
/// Makes items hold one live SyncItem for each application returned by DataContext.GetChildren for
/// source, and appends every new or newly deleted item to changes. Example: items holds live app1,
/// deleted app2 and live app3, and the children are app1, app2 and app4. Then app1 is kept, the
/// deleted app2 entry is swapped for a new one, and app4 is taken from the bag or created. app3 is
/// flagged deleted. changes receives the new app2, app4 (only if it was created) and app3.
/// </summary>
public override void SyncItems(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemSourceContext source,System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.SyncItem> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.SyncItem> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
                // A snapshot copy, so items can be modified inside the loop. Whatever is still in
                // this list after the loop matched no child application.
                List<SyncItem> remaining = new List<SyncItem>(items);
                
                // Iterates over the children, not over items, so the Add and Remove calls on items
                // below cannot disturb this enumeration.
                foreach (AppEntry app in DataContext.GetChildren(((GarreLix.FileSystem.Data.FileSystemVShellDB.NodeSelector)(source))))
                {
                    SyncItem item;
                    
                    // SingleOrDefault throws if items holds two entries for the same node and
                    // application pair, so at most one per pair may exist. This branch handles
                    // both no entry and an entry flagged deleted, while a live match falls to the
                    // else branch.
                    if ((item = items.Where(new Func<SyncItem, bool>((d) => { return d.NodeID == ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileFields)(source)).NodeID && d.AppID == ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationInfo)(app)).ID; })).SingleOrDefault()) == null || item.IsDeleted)
                    {
                        // A non-null item here must be flagged deleted. It is dropped from both
                        // collections so that a replacement can take its place, and it is not
                        // added to changes.
                        if (!(item == null))
                        {
                            remaining.Remove(item);
                            items.Remove(item);
                        }
                        else
                        {
                            // Only reached when items had no entry at all. The store-wide bag is
                            // searched for an entry created elsewhere for the same node and
                            // application.
                            ConcurrentBag<SyncItem> bag = FileSystemVShellDataContext.EntryStore.SyncItemBag;
                            
                            // The match rule is the same as the lookup in items. SingleOrDefault
                            // again throws if the bag holds duplicates for the pair.
                            item = bag.Where(new Func<SyncItem, bool>((d) => { return d.NodeID == ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileFields)(source)).NodeID && d.AppID == ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationInfo)(app)).ID; })).SingleOrDefault();
                        }
                        // True for a missing bag entry and also for the deleted entry just removed
                        // from items, whose reference is still held in item, so either way a fresh
                        // record is built.
                        if (item == null || item.IsDeleted)
                        {                            
                            // A new record starts inactive with weight 0. It is flagged both new
                            // and changed and is linked to the source node and the application
                            // objects as well as their IDs.
                            item = new SyncItem();
                            item.IsNew = true;
                            item.IsChanged = true;
                            item.NodeID = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileFields)(source)).NodeID;
                            item.AppID = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationInfo)(app)).ID;
                            item.Weight = 0;
                            item.IsActive = false;       
                            item.SourceNode = (source);
                            item.App = (app);   
                            // Only newly created records go to changes. A live entry reused from
                            // the bag is attached to items below without being reported.
                            changes.Add(item);
                        }
                        // This runs for both a reused bag entry and a newly created one, so after
                        // each pass of the branch items holds exactly one live entry for this
                        // application.
                        items.Add(item);
                    }
                    else
                    {
                        // A live match needs no change. Removing it from the snapshot only keeps
                        // it from being flagged deleted below.
                        remaining.Remove(item);
                    }
                }
                
                // These entries belong to applications that are no longer children of the node. An
                // entry that was already flagged deleted and has no matching child ends up here
                // too and is reported again.
                foreach (SyncItem leftover in remaining)
                {
                    leftover.IsDeleted = true;
                    changes.Add(leftover);
                }
                // No failure result is produced here. Exceptions from the lookups propagate
                // without ever setting result.
                result = HandlingResult.Success;
        }
/// <summary>
/// Leaves items and changes untouched and only reports Success.
/// </summary>
public override void SkipItems(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemSourceContext source,ref System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.SyncItem> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.SyncItem> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
                result = HandlingResult.Success;
        }
/// <summary>
/// Passes source, items, changes and result straight to innerProvider.PrepareFileNodes, so the
/// result comes entirely from that call.
/// </summary>
public override void ApplyChangeItems(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.PrepareFileNodes(source,items,changes,ref result);
        }
/// <summary>
/// Passing items by ref lets innerProvider replace the caller's EntitySet reference itself. The
/// non-ByRef variants can only modify the set they were given.
/// </summary>
public override void ApplyChangeItemsByRef(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,ref System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.PrepareFileNodesByRef(source,ref items,changes,ref result);
        }
/// <summary>
/// Forwards to innerProvider.SyncBackupFolderEntries with no added logic.
/// </summary>
public override void ApplyChangeItemsCopy(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SyncBackupFolderEntries(source,items,changes,ref result);
        }
public override void ApplyChangeItemsCopyByRef(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,ref System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SyncBackupFolderEntriesByRef(source,ref items,changes,ref result);
        }
/// <summary>
/// Forwards to innerProvider.SkipFolderSync with no added logic.
/// </summary>
public override void ApplyChangeCategories(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeCategory> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeCategory> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SkipFolderSync(source,items,changes,ref result);
        }
public override void ApplyChangeCategoriesByRef(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,ref System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeCategory> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeCategory> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SkipFolderSyncByRef(source,ref items,changes,ref result);
        }
/// <summary>
/// Forwards to innerProvider.SyncFileEntries with no added logic.
/// </summary>
public override void ApplyChangeRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeRecord> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeRecord> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SyncFileEntries(source,items,changes,ref result);
        }
public override void ApplyChangeRecordsByRef(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,ref System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeRecord> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeRecord> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SyncFileEntriesByRef(source,ref items,changes,ref result);
        }
/// <summary>
/// Forwards to innerProvider.SyncNoteItems with no added logic.
/// </summary>
public override void ApplyChangeGroups(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.NoteItem> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.NoteItem> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SyncNoteItems(source,items,changes,ref result);
        }
public override void ApplyChangeGroupsByRef(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,ref System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.NoteItem> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.NoteItem> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SyncNoteItemsByRef(source,ref items,changes,ref result);
        }
        /// <summary>
        /// One instance is created per provider object and shared by all of its forwarding
        /// overrides.
        /// </summary>
        VShellDataProvider3 innerProvider = new VShellDataProvider3();
    }
    /// <summary>
    /// Same reconciliation as EntitySyncProvider, applied to ShareItem records for a folder node.
    /// It uses the share bag and sets FolderNode instead of SourceNode.
    /// </summary>
    public class ShareSyncProvider:GarreLix.FileSystem.Data.FileSystemVShellDB.ShareSyncProviderBase
    {
/// <summary>
/// Makes items hold one live ShareItem for each child application of the folder node. New records
/// and records for applications that are gone are appended to changes, following the same steps and
/// edge cases as SyncItems.
/// </summary>
public override void ShareItems(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNodeSelector source,System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
                // This snapshot collects the entries that no child application claims and so must
                // be flagged deleted at the end.
                List<ShareItem> remaining = new List<ShareItem>(items);
                
                foreach (AppEntry app in DataContext.GetChildren(source))
                {
                    ShareItem item;
                    
                    // Node and application IDs are read through ShareItemState casts. A duplicate
                    // pair in items makes SingleOrDefault throw.
                    if ((item = items.Where(new Func<ShareItem, bool>((d) => { return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItemState)(d)).NodeID == ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileFields)(source)).NodeID && ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItemState)(d)).AppID == ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationInfo)(app)).ID; })).SingleOrDefault()) == null || item.IsDeleted)
                    {
                        if (!(item == null))
                        {
                            remaining.Remove(item);
                            items.Remove(item);
                        }
                        else
                        {
                            // Reached only when items has no entry for the pair. It checks the
                            // store-wide ShareItemBag for one created elsewhere.
                            ConcurrentBag<ShareItem> bag = FileSystemVShellDataContext.EntryStore.ShareItemBag;
                            
                            item = bag.Where(new Func<ShareItem, bool>((d) => { return ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItemState)(d)).NodeID == ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileFields)(source)).NodeID && ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItemState)(d)).AppID == ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationInfo)(app)).ID; })).SingleOrDefault();
                        }
                        // Replaces both a missing entry and a deleted one removed from items. The
                        // fields are set through the ScriptibleEntity and ShareItemState casts.
                        if (item == null || item.IsDeleted)
                        {                            
                            item = new ShareItem();
                            item.IsNew = true;
                            ((GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity)(item)).IsChanged = true;
                            ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItemState)(item)).NodeID = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileFields)(source)).NodeID;
                            ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItemState)(item)).AppID = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationInfo)(app)).ID;
                            ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItemState)(item)).Weight = 0;
                            ((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItemState)(item)).IsActive = false;       
                            // Links the record to the folder node itself as well as storing its
                            // NodeID.
                            item.FolderNode = (source);
                            item.App = (app);   
                            changes.Add(item);
                        }
                        // A reused bag entry is attached here without being reported in changes,
                        // the same as in SyncItems.
                        items.Add(item);
                    }
                    else
                    {
                        remaining.Remove(item);
                    }
                }
                
                // Marks every entry whose application is no longer a child of the folder as
                // deleted and reports it.
                foreach (ShareItem leftover in remaining)
                {
                    leftover.IsDeleted = true;
                    changes.Add(leftover);
                }
                result = HandlingResult.Success;
        }
/// <summary>
/// Only sets result to Success and changes nothing.
/// </summary>
public override void SkipShareItems(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderNodeSelector source,ref System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
                result = HandlingResult.Success;
        }
/// <summary>
/// The Share forwarding overrides call the same innerProvider methods, in the same pairs, as the
/// EntitySyncProvider overrides.
/// </summary>
public override void ShareApplyChangeItems(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.PrepareFileNodes(source,items,changes,ref result);
        }
/// <summary>
/// The by-ref items argument lets innerProvider replace the caller's EntitySet.
/// </summary>
public override void ShareApplyChangeItemsByRef(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,ref System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.PrepareFileNodesByRef(source,ref items,changes,ref result);
        }
public override void ShareApplyChangeItemsCopy(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SyncBackupFolderEntries(source,items,changes,ref result);
        }
public override void ShareApplyChangeItemsCopyByRef(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,ref System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.BackupEntry> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SyncBackupFolderEntriesByRef(source,ref items,changes,ref result);
        }
public override void ShareApplyChangeCategories(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeCategory> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeCategory> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SkipFolderSync(source,items,changes,ref result);
        }
public override void ShareApplyChangeCategoriesByRef(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,ref System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeCategory> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeCategory> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SkipFolderSyncByRef(source,ref items,changes,ref result);
        }
public override void ShareApplyChangeRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeRecord> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeRecord> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SyncFileEntries(source,items,changes,ref result);
        }
public override void ShareApplyChangeRecordsByRef(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,ref System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeRecord> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeRecord> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SyncFileEntriesByRef(source,ref items,changes,ref result);
        }
public override void ShareApplyChangeGroups(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.NoteItem> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.NoteItem> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SyncNoteItems(source,items,changes,ref result);
        }
public override void ShareApplyChangeGroupsByRef(GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeSourceContext source,ref System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.NoteItem> items,System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.NoteItem> changes,ref GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
            innerProvider.SyncNoteItemsByRef(source,ref items,changes,ref result);
        }
        /// <summary>
        /// A separate VShellDataProvider3 instance, not shared with EntitySyncProvider.
        /// </summary>
        VShellDataProvider3 innerProvider = new VShellDataProvider3();
    }
}
