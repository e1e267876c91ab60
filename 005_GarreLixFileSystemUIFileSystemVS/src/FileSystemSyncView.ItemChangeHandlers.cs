/*
 * Keeps the view's trees in step with record lists raised by the data layer, with one handler per
 * record kind, and each handler moves itself onto the UI thread before it touches a tree. Two
 * shapes recur. Two-pass handlers split a batch by IsEntityChanged: unchanged records get
 * factory-built nodes appended under the tree's current group, which is created on demand, and
 * changed records get freshly constructed nodes that are flagged and pushed through the tree's
 * update path. Index-checked handlers wrap only records whose key is absent from the DataContext
 * index or marked deleted there, attach them to the DataContext, and pass them to the tree. The
 * Changing handlers receive the list by ref and leave it untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Ink;
using System.Windows.Automation;
using System.Windows.Media.Animation;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
public partial class FileSystemSyncView : DependencyObject {

      /// <summary>
      /// Two-pass handler turning FileItem2 records into FolderNode entries of FolderTree. For
      /// example, with three records of which two are unchanged, the first pass builds two nodes
      /// and calls AddItems with a two-element array. The list is then cleared, and the second pass
      /// builds one dirty node and calls UpdateItems with a one-element array.
      /// </summary>
      void OnFolderItemsChanged(FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<FileSystem.Data.FileSystemVShellDB.FileItem2> entities, string source)
      {
         // Off the UI thread, the handler re-enters itself through Dispatcher.Invoke with the same
         // three arguments and returns. Invoke is synchronous, so the raising thread waits until
         // the UI-thread run has finished. On the UI thread CheckAccess is true and the body runs
         // directly, which is why the recursion stops after one hop.
         if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FileSystem.Data.FileSystemVShellDB.FileItem2>(OnFolderItemsChanged), sender, entities, source); return; }

         List<FileSystem.UI.FileSystemVShellDB.FolderNode> items = new List<FileSystem.UI.FileSystemVShellDB.FolderNode>();
         {
            // The append pass takes only records whose IsEntityChanged is false, and the second
            // loop takes the exact complement, so a record with a stable flag is handled by
            // exactly one pass. Where is lazy, so entities is walked once per pass.
            foreach ( FileSystem.Data.FileSystemVShellDB.FileItem2 d in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.FileItem2, bool>)(d => !((FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsEntityChanged)) /* avoid changed objects, they're loaded below */)
            {
               FileSystem.Data.FileSystemVShellDB.FileItem2 entity = d;
               // Unchanged records use the Create(true) factory and get their entity assigned
               // afterwards, while changed records below go through the constructor that takes the
               // record.
               FileSystem.UI.FileSystemVShellDB.FolderNode o = FileSystem.UI.FileSystemVShellDB.FolderNode.Create(true);
               o.Entity = entity;
               items.Add(o);
            }
         }
         // An empty first pass skips the tree call entirely, so no group is created for a batch
         // that holds only changed records.
         if (items.Count > 0)
         {
            // The tree gets a current group on first need and keeps it, so later batches append to
            // the same group instead of creating new ones.
            if (FolderTree.CurrentGroup == null) { FolderTree.CurrentGroup = new FileSystem.UI.FileSystemVShellDB.FolderGroup(); FolderTree.Groups.Add(FolderTree.CurrentGroup); }
            FolderTree.AddItems(items.ToArray());
            // The list is reused for the second pass. ToArray already handed the tree its own
            // array, so clearing here keeps appended nodes out of the UpdateItems call without
            // affecting what AddItems received.
            items.Clear();
         }

         {
            // Changed records are never appended. Each one gets a new node that goes through
            // UpdateItems, so the tree sees it as a replacement rather than an addition.
            foreach ( FileSystem.Data.FileSystemVShellDB.FileItem2 changed in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.FileItem2, bool>)(d => ((FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsEntityChanged)) /* replace all changed objects with new instances */)
            {
               FileSystem.Data.FileSystemVShellDB.FileItem2 entity = changed;
               // The record is passed through an explicit cast to DataRecord8, the type this
               // constructor takes.
               FileSystem.UI.FileSystemVShellDB.FolderNode o = new FileSystem.UI.FileSystemVShellDB.FolderNode((FileSystem.Data.FileSystemVShellDB.DataRecord8)entity);
               o.IsDirty = true;
               // The static flag is shared by every FolderNode. This code only ever sets it to
               // true, once for each changed record.
               FileSystem.UI.FileSystemVShellDB.FolderNode.AnyChangePending = true;
               items.Add(o);
            }
         }
         // Replacement nodes reach the tree only when at least one changed record was present.
         if (items.Count > 0)
            FolderTree.UpdateItems(items.ToArray());
      }

      /// <summary>
      /// Index-checked handler for EntryRecord. For example, a record whose FileKey maps in
      /// FileEntryIndex to a record with IsDeleted true counts as absent: it is wrapped, attached
      /// and registered. A key that maps to a live record is skipped. If FileEntries is null, every
      /// record is skipped and FileTree is not called.
      /// </summary>
      void OnFileItemsChanged(FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<FileSystem.Data.FileSystemVShellDB.EntryRecord> entities, string source)
      {
         if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FileSystem.Data.FileSystemVShellDB.EntryRecord>(OnFileItemsChanged), sender, entities, source); return; }

         List<FileSystem.UI.FileSystemVShellDB.FileEntry8> items = new List<FileSystem.UI.FileSystemVShellDB.FileEntry8>();
         {
            foreach ( FileSystem.Data.FileSystemVShellDB.EntryRecord e in entities)
            {
               // A record passes when the DataContext has a FileEntries table and either
               // FileEntryIndex has no entry for FileKey or the indexed record is deleted. The out
               // variable f is used only for that IsDeleted test.
               if (DataContext.FileEntries != null && (!DataContext.FileEntryIndex.TryGetValue(e.FileKey, out FileSystem.Data.FileSystemVShellDB.EntryRecord f) || f.IsDeleted) /* not contained in the DataContext's Table */)
               {
                  FileSystem.UI.FileSystemVShellDB.FileEntry8 o = new FileSystem.UI.FileSystemVShellDB.FileEntry8(e);
                  items.Add(o);
                  // The UI node is created before the record is attached, and both happen only for
                  // records that passed the index test, so the DataContext and FileTree receive
                  // the same subset.
                  DataContext.AttachFileEntry(e);
               }
            }
         }
         // These nodes go through RegisterItems, the same entry point the document handler uses
         // for its changed records.
         if (items.Count > 0)
            FileTree.RegisterItems(items.ToArray());
      }

      /// <summary>
      /// Changing hook for entry records. It could replace the list through the ref parameter but
      /// leaves it as received.
      /// </summary>
      void OnFileItemsChanging(FileSystem.Data.FileSystemVShellDB.RecordBase sender, ref List<FileSystem.Data.FileSystemVShellDB.EntryRecord> entities, string source)
      {
      }

      /// <summary>
      /// Two-pass handler turning DocumentItem records into FileEntry8 nodes of FileTree, the tree
      /// the entry handler above also feeds. Here the container is a page, and changed records are
      /// marked reloaded instead of dirty.
      /// </summary>
      void OnDocumentItemsChanged(FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<FileSystem.Data.FileSystemVShellDB.DocumentItem> entities, string source)
      {
         // Same synchronous hop to the UI thread as in every handler in this class.
         if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FileSystem.Data.FileSystemVShellDB.DocumentItem>(OnDocumentItemsChanged), sender, entities, source); return; }

         List<FileSystem.UI.FileSystemVShellDB.FileEntry8> items = new List<FileSystem.UI.FileSystemVShellDB.FileEntry8>();
         {
            // Unchanged documents are appended, and changed ones are left to the reload pass
            // below.
            foreach ( FileSystem.Data.FileSystemVShellDB.DocumentItem d in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.DocumentItem, bool>)(d => !((FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsEntityChanged)) /* avoid changed objects, they're loaded below */)
            {
               FileSystem.Data.FileSystemVShellDB.DocumentItem entity = d;
               // CreateInstance(true) builds the node first and the entity is assigned after it,
               // in the same order the other append passes use.
               FileSystem.UI.FileSystemVShellDB.FileEntry8 o = FileSystem.UI.FileSystemVShellDB.FileEntry8.CreateInstance(true);
               o.Entity = entity;
               items.Add(o);
            }
         }
         if (items.Count > 0)
         {
            // FocusedPage is created and added to PageList only when unchanged documents arrive,
            // and an existing page is reused.
            if (FileTree.FocusedPage == null) { FileTree.FocusedPage = new FileSystem.UI.FileSystemVShellDB.SortableItemList16(); FileTree.PageList.Add(FileTree.FocusedPage); }
            FileTree.AddItems(items.ToArray());
            // The list is cleared so that appended nodes are not registered a second time by the
            // reload pass.
            items.Clear();
         }

         {
            foreach ( FileSystem.Data.FileSystemVShellDB.DocumentItem changed in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.DocumentItem, bool>)(d => ((FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsEntityChanged)) /* replace all changed objects with new instances */)
            {
               FileSystem.Data.FileSystemVShellDB.DocumentItem entity = changed;
               // The constructor takes the DocumentItem directly, with no cast, unlike the other
               // replacement passes.
               FileSystem.UI.FileSystemVShellDB.FileEntry8 o = new FileSystem.UI.FileSystemVShellDB.FileEntry8(entity);
               o.IsReloaded = true;
               // ReloadPending is static and shared by every FileEntry8. This code only sets it to
               // true.
               FileSystem.UI.FileSystemVShellDB.FileEntry8.ReloadPending = true;
               items.Add(o);
            }
         }
         // Reloaded nodes go through RegisterItems rather than an update call.
         if (items.Count > 0)
            FileTree.RegisterItems(items.ToArray());
      }

      /// <summary>
      /// Index-checked handler for LinkItem keyed by LinkKey. Accepted records become LinkNode
      /// entries of ShareTree, the tree the share handler below also fills.
      /// </summary>
      void OnLinkItemsChanged(FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<FileSystem.Data.FileSystemVShellDB.LinkItem> entities, string source)
      {
         if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FileSystem.Data.FileSystemVShellDB.LinkItem>(OnLinkItemsChanged), sender, entities, source); return; }

         List<FileSystem.UI.FileSystemVShellDB.LinkNode> items = new List<FileSystem.UI.FileSystemVShellDB.LinkNode>();
         {
            foreach ( FileSystem.Data.FileSystemVShellDB.LinkItem e in entities)
            {
               // A record passes only when LinkEntries exists and LinkEntryIndex lacks LinkKey or
               // maps it to a deleted record. A null LinkEntries drops the whole batch.
               if (DataContext.LinkEntries != null && (!DataContext.LinkEntryIndex.TryGetValue(e.LinkKey, out FileSystem.Data.FileSystemVShellDB.LinkItem f) || f.IsDeleted) /* not contained in the DataContext's Table */)
               {
                  FileSystem.UI.FileSystemVShellDB.LinkNode o = new FileSystem.UI.FileSystemVShellDB.LinkNode(e);
                  items.Add(o);
                  // Only records that passed the index test are attached, which keeps the
                  // DataContext in step with the nodes sent to ShareTree.
                  DataContext.AttachLinkEntry(e);
               }
            }
         }
         // The new link nodes reach ShareTree through UpdateItems, the same call its replacement
         // pass uses, and never through AddItems.
         if (items.Count > 0)
            ShareTree.UpdateItems(items.ToArray());
      }

      /// <summary>
      /// Changing hook for link records. It leaves the ref list as received.
      /// </summary>
      void OnLinkItemsChanging(FileSystem.Data.FileSystemVShellDB.RecordBase sender, ref List<FileSystem.Data.FileSystemVShellDB.LinkItem> entities, string source)
      {
      }

      /// <summary>
      /// Two-pass handler turning ShareItem records into LinkNode entries of ShareTree, with a
      /// ShareGroup as the container that is created on demand.
      /// </summary>
      void OnShareItemsChanged(FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<FileSystem.Data.FileSystemVShellDB.ShareItem> entities, string source)
      {
         if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FileSystem.Data.FileSystemVShellDB.ShareItem>(OnShareItemsChanged), sender, entities, source); return; }

         List<FileSystem.UI.FileSystemVShellDB.LinkNode> items = new List<FileSystem.UI.FileSystemVShellDB.LinkNode>();
         {
            foreach ( FileSystem.Data.FileSystemVShellDB.ShareItem d in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.ShareItem, bool>)(d => !((FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsEntityChanged)) /* avoid changed objects, they're loaded below */)
            {
               FileSystem.Data.FileSystemVShellDB.ShareItem entity = d;
               FileSystem.UI.FileSystemVShellDB.LinkNode o = FileSystem.UI.FileSystemVShellDB.LinkNode.Create(true);
               o.Entity = entity;
               items.Add(o);
            }
         }
         if (items.Count > 0)
         {
            // The ShareGroup is created and added to Groups only the first time unchanged shares
            // arrive, and an existing group is reused.
            if (ShareTree.CurrentGroup == null) { ShareTree.CurrentGroup = new FileSystem.UI.FileSystemVShellDB.ShareGroup(); ShareTree.Groups.Add(ShareTree.CurrentGroup); }
            ShareTree.AddItems(items.ToArray());
            // The list is cleared so that nodes appended above are not sent again by UpdateItems.
            items.Clear();
         }

         {
            foreach ( FileSystem.Data.FileSystemVShellDB.ShareItem changed in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.ShareItem, bool>)(d => ((FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsEntityChanged)) /* replace all changed objects with new instances */)
            {
               FileSystem.Data.FileSystemVShellDB.ShareItem entity = changed;
               // Changed shares are converted to LinkRecord by an explicit cast for this
               // constructor.
               FileSystem.UI.FileSystemVShellDB.LinkNode o = new FileSystem.UI.FileSystemVShellDB.LinkNode((FileSystem.Data.FileSystemVShellDB.LinkRecord)entity);
               o.IsDirty = true;
               // IsGlobalDirty is static and shared by every LinkNode, including those created by
               // the link handler. This code only sets it to true.
               FileSystem.UI.FileSystemVShellDB.LinkNode.IsGlobalDirty = true;
               items.Add(o);
            }
         }
         // Replacements are sent only when at least one changed share was found.
         if (items.Count > 0)
            ShareTree.UpdateItems(items.ToArray());
      }

      /// <summary>
      /// Index-checked handler for FileRecord19. Accepted records become PrinterNode entries of
      /// PrinterTree.
      /// </summary>
      void OnPrinterItemsChanged(FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<FileSystem.Data.FileSystemVShellDB.FileRecord19> entities, string source)
      {
         if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FileSystem.Data.FileSystemVShellDB.FileRecord19>(OnPrinterItemsChanged), sender, entities, source); return; }

         List<FileSystem.UI.FileSystemVShellDB.PrinterNode> items = new List<FileSystem.UI.FileSystemVShellDB.PrinterNode>();
         {
            foreach ( FileSystem.Data.FileSystemVShellDB.FileRecord19 e in entities)
            {
               // The lookup key is read through a cast to PrinterRecord. A record passes when
               // PrinterEntries exists and the key is missing from PrinterEntryIndex or maps to a
               // deleted record.
               if (DataContext.PrinterEntries != null && (!DataContext.PrinterEntryIndex.TryGetValue(((FileSystem.Data.FileSystemVShellDB.PrinterRecord)e).PrinterKey, out FileSystem.Data.FileSystemVShellDB.FileRecord19 f) || f.IsDeleted) /* not contained in the DataContext's Table */)
               {
                  FileSystem.UI.FileSystemVShellDB.PrinterNode o = new FileSystem.UI.FileSystemVShellDB.PrinterNode(e);
                  items.Add(o);
                  // The record is attached only after its node is queued, and only for records
                  // that passed the test.
                  DataContext.AttachPrinterEntry(e);
               }
            }
         }
         // New printer nodes go through UpdateItems, the same path the replacement pass below
         // uses.
         if (items.Count > 0)
            PrinterTree.UpdateItems(items.ToArray());
      }

      /// <summary>
      /// Changing hook for printer records. It leaves the ref list as received.
      /// </summary>
      void OnPrinterItemsChanging(FileSystem.Data.FileSystemVShellDB.RecordBase sender, ref List<FileSystem.Data.FileSystemVShellDB.FileRecord19> entities, string source)
      {
      }

      /// <summary>
      /// Folder-typed records that feed the printer tree. They are added or replaced with
      /// PrinterNode, and each must be castable to PrinterRecord for the replacement pass.
      /// A FolderRecord is a Folder row, not a RecordBase, so its change flag is read where it is declared (ChangeSender).
      /// </summary>
      void OnPrinterEntriesChanged(FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<FileSystem.Data.FileSystemVShellDB.FolderRecord> entities, string source)
      {
         if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FileSystem.Data.FileSystemVShellDB.FolderRecord>(OnPrinterEntriesChanged), sender, entities, source); return; }

         List<FileSystem.UI.FileSystemVShellDB.PrinterNode> items = new List<FileSystem.UI.FileSystemVShellDB.PrinterNode>();
         {
            // The change flag is read through a cast to ChangeSender, while every other handler
            // reads it through RecordBase. The complementary filter in the second loop uses the
            // same cast, so the split stays consistent.
            foreach ( FileSystem.Data.FileSystemVShellDB.FolderRecord d in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.FolderRecord, bool>)(d => !((FileSystem.Data.FileSystemVShellDB.ChangeSender)d).IsEntityChanged)) /* avoid changed objects, they're loaded below */)
            {
               FileSystem.Data.FileSystemVShellDB.FolderRecord entity = d;
               // Create(true) builds the node and the entity is assigned afterwards, so unchanged
               // folder records need no PrinterRecord cast.
               FileSystem.UI.FileSystemVShellDB.PrinterNode o = FileSystem.UI.FileSystemVShellDB.PrinterNode.Create(true);
               o.Entity = entity;
               items.Add(o);
            }
         }
         if (items.Count > 0)
         {
            // PrinterTree's container is a SortableItemList18, created and added to Groups only
            // when unchanged records arrive.
            if (PrinterTree.CurrentGroup == null) { PrinterTree.CurrentGroup = new FileSystem.UI.FileSystemVShellDB.SortableItemList18(); PrinterTree.Groups.Add(PrinterTree.CurrentGroup); }
            PrinterTree.AddItems(items.ToArray());
            // The list is cleared so that appended nodes stay out of the UpdateItems call below.
            items.Clear();
         }

         {
            foreach ( FileSystem.Data.FileSystemVShellDB.FolderRecord changed in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.FolderRecord, bool>)(d => ((FileSystem.Data.FileSystemVShellDB.ChangeSender)d).IsEntityChanged)) /* replace all changed objects with new instances */)
            {
               FileSystem.Data.FileSystemVShellDB.FolderRecord entity = changed;
               // Only changed records go through the PrinterRecord cast this constructor needs.
               FileSystem.UI.FileSystemVShellDB.PrinterNode o = new FileSystem.UI.FileSystemVShellDB.PrinterNode((FileSystem.Data.FileSystemVShellDB.PrinterRecord)entity);
               o.IsDirty = true;
               // GlobalDirty is static and shared by every PrinterNode, including those from the
               // printer item handler. This code only sets it to true.
               FileSystem.UI.FileSystemVShellDB.PrinterNode.GlobalDirty = true;
               items.Add(o);
            }
         }
         // Replacement printer nodes reach the tree only when the changed pass produced some.
         if (items.Count > 0)
            PrinterTree.UpdateItems(items.ToArray());
      }

      /// <summary>
      /// Index-checked handler for AppEntryRecord keyed by MailKey. Accepted records become
      /// MailNode entries, handed over through ApplyItemChanges.
      /// </summary>
      void OnMailItemsChanged(FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<FileSystem.Data.FileSystemVShellDB.AppEntryRecord> entities, string source)
      {
         if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FileSystem.Data.FileSystemVShellDB.AppEntryRecord>(OnMailItemsChanged), sender, entities, source); return; }

         List<FileSystem.UI.FileSystemVShellDB.MailNode> items = new List<FileSystem.UI.FileSystemVShellDB.MailNode>();
         {
            foreach ( FileSystem.Data.FileSystemVShellDB.AppEntryRecord e in entities)
            {
               // A record passes when MailEntries exists and MailEntryIndex lacks MailKey or maps
               // it to a deleted record. Otherwise it is ignored.
               if (DataContext.MailEntries != null && (!DataContext.MailEntryIndex.TryGetValue(e.MailKey, out FileSystem.Data.FileSystemVShellDB.AppEntryRecord f) || f.IsDeleted) /* not contained in the DataContext's Table */)
               {
                  FileSystem.UI.FileSystemVShellDB.MailNode o = new FileSystem.UI.FileSystemVShellDB.MailNode(e);
                  items.Add(o);
                  // Attaching happens only for records that also got a node, so the DataContext
                  // and MailTree receive the same subset.
                  DataContext.AttachMailEntry(e);
               }
            }
         }
         // MailTree takes both new and replaced nodes through ApplyItemChanges.
         if (items.Count > 0)
            MailTree.ApplyItemChanges(items.ToArray());
      }

      /// <summary>
      /// Changing hook for mail records. It leaves the ref list as received.
      /// </summary>
      void OnMailItemsChanging(FileSystem.Data.FileSystemVShellDB.RecordBase sender, ref List<FileSystem.Data.FileSystemVShellDB.AppEntryRecord> entities, string source)
      {
      }

      /// <summary>
      /// Two-pass handler turning AppEntryLegacyRecord records into MailNode entries. Unchanged
      /// records are appended under MailTree's current page, and changed ones go through
      /// ApplyItemChanges.
      /// </summary>
      void OnMailEntriesChanged(FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord> entities, string source)
      {
         if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord>(OnMailEntriesChanged), sender, entities, source); return; }

         List<FileSystem.UI.FileSystemVShellDB.MailNode> items = new List<FileSystem.UI.FileSystemVShellDB.MailNode>();
         {
            foreach ( FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord d in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord, bool>)(d => !((FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsEntityChanged)) /* avoid changed objects, they're loaded below */)
            {
               FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord entity = d;
               FileSystem.UI.FileSystemVShellDB.MailNode o = FileSystem.UI.FileSystemVShellDB.MailNode.Create(true);
               o.Entity = entity;
               items.Add(o);
            }
         }
         if (items.Count > 0)
         {
            // CurrentPage is a FileListViewModel, created and added to Pages only when unchanged
            // records arrive.
            if (MailTree.CurrentPage == null) { MailTree.CurrentPage = new FileSystem.UI.FileSystemVShellDB.FileListViewModel(); MailTree.Pages.Add(MailTree.CurrentPage); }
            MailTree.AddItems(items.ToArray());
            // The list is cleared so that appended nodes are not applied a second time below.
            items.Clear();
         }

         {
            foreach ( FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord changed in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord, bool>)(d => ((FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsEntityChanged)) /* replace all changed objects with new instances */)
            {
               FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord entity = changed;
               // Changed legacy records are converted to MailRecord by an explicit cast for this
               // constructor.
               FileSystem.UI.FileSystemVShellDB.MailNode o = new FileSystem.UI.FileSystemVShellDB.MailNode((FileSystem.Data.FileSystemVShellDB.MailRecord)entity);
               o.IsDirty = true;
               // AnyDirty is static and shared by every MailNode. This code only sets it to true.
               FileSystem.UI.FileSystemVShellDB.MailNode.AnyDirty = true;
               items.Add(o);
            }
         }
         // The changed nodes are applied only when at least one changed record was present.
         if (items.Count > 0)
            MailTree.ApplyItemChanges(items.ToArray());
      }

      /// <summary>
      /// Index-checked handler for ApplicationRecord. Accepted records become FileChangeWrapper
      /// entries of TaskTree.
      /// </summary>
      void OnTaskItemsChanged(FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<FileSystem.Data.FileSystemVShellDB.ApplicationRecord> entities, string source)
      {
         if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FileSystem.Data.FileSystemVShellDB.ApplicationRecord>(OnTaskItemsChanged), sender, entities, source); return; }

         List<FileSystem.UI.FileSystemVShellDB.FileChangeWrapper> items = new List<FileSystem.UI.FileSystemVShellDB.FileChangeWrapper>();
         {
            foreach ( FileSystem.Data.FileSystemVShellDB.ApplicationRecord e in entities)
            {
               // TaskKey is read through a cast to FileChangeItem. A record passes when
               // TaskEntries exists and the key is missing from TaskEntryIndex or maps to a
               // deleted record.
               if (DataContext.TaskEntries != null && (!DataContext.TaskEntryIndex.TryGetValue(((FileSystem.Data.FileSystemVShellDB.FileChangeItem)e).TaskKey, out FileSystem.Data.FileSystemVShellDB.ApplicationRecord f) || f.IsDeleted) /* not contained in the DataContext's Table */)
               {
                  FileSystem.UI.FileSystemVShellDB.FileChangeWrapper o = new FileSystem.UI.FileSystemVShellDB.FileChangeWrapper(e);
                  items.Add(o);
                  // Only records that passed the test are attached, in the same order they were
                  // queued for TaskTree.
                  DataContext.AttachTaskEntry(e);
               }
            }
         }
         // New task wrappers reach TaskTree through UpdateItems, the same call its replacement
         // pass uses.
         if (items.Count > 0)
            TaskTree.UpdateItems(items.ToArray());
      }

      /// <summary>
      /// Changing hook for task records. It leaves the ref list as received.
      /// </summary>
      void OnTaskItemsChanging(FileSystem.Data.FileSystemVShellDB.RecordBase sender, ref List<FileSystem.Data.FileSystemVShellDB.ApplicationRecord> entities, string source)
      {
      }

      /// <summary>
      /// Two-pass handler turning FileRecord8 records into FileChangeWrapper entries of TaskTree.
      /// Changed records are marked modified rather than dirty.
      /// </summary>
      void OnTaskEntriesChanged(FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<FileSystem.Data.FileSystemVShellDB.FileRecord8> entities, string source)
      {
         if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FileSystem.Data.FileSystemVShellDB.FileRecord8>(OnTaskEntriesChanged), sender, entities, source); return; }

         List<FileSystem.UI.FileSystemVShellDB.FileChangeWrapper> items = new List<FileSystem.UI.FileSystemVShellDB.FileChangeWrapper>();
         {
            foreach ( FileSystem.Data.FileSystemVShellDB.FileRecord8 d in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.FileRecord8, bool>)(d => !((FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsEntityChanged)) /* avoid changed objects, they're loaded below */)
            {
               FileSystem.Data.FileSystemVShellDB.FileRecord8 entity = d;
               // CreateNew(true) is this type's factory, and the entity is assigned after
               // construction as in the other append passes.
               FileSystem.UI.FileSystemVShellDB.FileChangeWrapper o = FileSystem.UI.FileSystemVShellDB.FileChangeWrapper.CreateNew(true);
               o.Entity = entity;
               items.Add(o);
            }
         }
         if (items.Count > 0)
         {
            // TaskTree's container is a SortableItemList13, created and added to Groups only the
            // first time unchanged records arrive.
            if (TaskTree.CurrentGroup == null) { TaskTree.CurrentGroup = new FileSystem.UI.FileSystemVShellDB.SortableItemList13(); TaskTree.Groups.Add(TaskTree.CurrentGroup); }
            TaskTree.AddItems(items.ToArray());
            // The list is cleared so that appended wrappers do not reach UpdateItems.
            items.Clear();
         }

         {
            foreach ( FileSystem.Data.FileSystemVShellDB.FileRecord8 changed in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.FileRecord8, bool>)(d => ((FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsEntityChanged)) /* replace all changed objects with new instances */)
            {
               FileSystem.Data.FileSystemVShellDB.FileRecord8 entity = changed;
               // Changed records are converted to FileChangeItem by an explicit cast, the type the
               // key lookup in the task item handler also reads through.
               FileSystem.UI.FileSystemVShellDB.FileChangeWrapper o = new FileSystem.UI.FileSystemVShellDB.FileChangeWrapper((FileSystem.Data.FileSystemVShellDB.FileChangeItem)entity);
               o.IsModified = true;
               // AnyModified is static and shared by every FileChangeWrapper. This code only sets
               // it to true.
               FileSystem.UI.FileSystemVShellDB.FileChangeWrapper.AnyModified = true;
               items.Add(o);
            }
         }
         // Modified wrappers are sent only when the changed pass produced some.
         if (items.Count > 0)
            TaskTree.UpdateItems(items.ToArray());
      }

      /// <summary>
      /// Index-checked handler for CategoryRecord keyed by NoteKey. Accepted records become
      /// FileItem10 entries of NoteTree.
      /// </summary>
      void OnNoteItemsChanged(FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<FileSystem.Data.FileSystemVShellDB.CategoryRecord> entities, string source)
      {
         if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FileSystem.Data.FileSystemVShellDB.CategoryRecord>(OnNoteItemsChanged), sender, entities, source); return; }

         List<FileSystem.UI.FileSystemVShellDB.FileItem10> items = new List<FileSystem.UI.FileSystemVShellDB.FileItem10>();
         {
            foreach ( FileSystem.Data.FileSystemVShellDB.CategoryRecord e in entities)
            {
               // A record passes when NoteEntries exists and NoteEntryIndex lacks NoteKey or maps
               // it to a deleted record. A null NoteEntries drops the whole batch.
               if (DataContext.NoteEntries != null && (!DataContext.NoteEntryIndex.TryGetValue(e.NoteKey, out FileSystem.Data.FileSystemVShellDB.CategoryRecord f) || f.IsDeleted) /* not contained in the DataContext's Table */)
               {
                  FileSystem.UI.FileSystemVShellDB.FileItem10 o = new FileSystem.UI.FileSystemVShellDB.FileItem10(e);
                  items.Add(o);
                  // Attaching happens only for accepted records, matching the nodes sent to
                  // NoteTree.
                  DataContext.AttachNoteEntry(e);
               }
            }
         }
         // New note nodes go through UpdateItems, the same call used for replacements below.
         if (items.Count > 0)
            NoteTree.UpdateItems(items.ToArray());
      }

      /// <summary>
      /// Changing hook for note records. It leaves the ref list as received.
      /// </summary>
      void OnNoteItemsChanging(FileSystem.Data.FileSystemVShellDB.RecordBase sender, ref List<FileSystem.Data.FileSystemVShellDB.CategoryRecord> entities, string source)
      {
      }

      /// <summary>
      /// Two-pass handler turning CategoryLegacyRecord records into FileItem10 entries of NoteTree,
      /// with a FileSystemNode as the container that is created on demand.
      /// </summary>
      void OnNoteEntriesChanged(FileSystem.Data.FileSystemVShellDB.RecordBase sender, List<FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord> entities, string source)
      {
         if (!this.Dispatcher.CheckAccess()) { this.Dispatcher.Invoke(new FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord>(OnNoteEntriesChanged), sender, entities, source); return; }

         List<FileSystem.UI.FileSystemVShellDB.FileItem10> items = new List<FileSystem.UI.FileSystemVShellDB.FileItem10>();
         {
            foreach ( FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord d in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord, bool>)(d => !((FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsEntityChanged)) /* avoid changed objects, they're loaded below */)
            {
               FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord entity = d;
               FileSystem.UI.FileSystemVShellDB.FileItem10 o = FileSystem.UI.FileSystemVShellDB.FileItem10.Create(true);
               o.Entity = entity;
               items.Add(o);
            }
         }
         if (items.Count > 0)
         {
            // The FileSystemNode group is created and added to Groups only when unchanged records
            // arrive, and an existing group is reused.
            if (NoteTree.CurrentGroup == null) { NoteTree.CurrentGroup = new FileSystem.UI.FileSystemVShellDB.FileSystemNode(); NoteTree.Groups.Add(NoteTree.CurrentGroup); }
            NoteTree.AddItems(items.ToArray());
            // The list is cleared so that appended nodes are not sent again by the replacement
            // pass.
            items.Clear();
         }

         {
            foreach ( FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord changed in entities.Where((Func<FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord, bool>)(d => ((FileSystem.Data.FileSystemVShellDB.RecordBase)d).IsEntityChanged)) /* replace all changed objects with new instances */)
            {
               FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord entity = changed;
               // Changed legacy records are converted to FileOwner by an explicit cast for this
               // constructor.
               FileSystem.UI.FileSystemVShellDB.FileItem10 o = new FileSystem.UI.FileSystemVShellDB.FileItem10((FileSystem.Data.FileSystemVShellDB.FileOwner)entity);
               o.IsDirty = true;
               // PendingChanges is static and shared by every FileItem10, including those from the
               // note item handler. This code only sets it to true.
               FileSystem.UI.FileSystemVShellDB.FileItem10.PendingChanges = true;
               items.Add(o);
            }
         }
         // Replacement note nodes reach NoteTree only when at least one changed record was
         // present.
         if (items.Count > 0)
            NoteTree.UpdateItems(items.ToArray());
      }
}
}
