/*
 * Each nested class here runs one step of a paged load for FileSystemDataSource. Execute takes a
 * monitor lock on the owning data source and then does one of two things: it ends the load at once
 * with an already-completed result, or it rebuilds one view object on the UI dispatcher, copies
 * paging numbers into it and gives it a filtered query over the owner's FileNodes. Complete later
 * forwards the real async result to the owner's matching End method. The nine classes differ only
 * in the owner flag, view field, End method and item type they use. Callers fill the fields, call
 * Execute, then Complete; the per-instance skipped flag makes the End method run at most once
 * between the two calls.
 */
using System;
using System.Windows;
using System.Linq;
using System.ComponentModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  public partial class FileSystemDataSource : System.Windows.DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
  {
    private sealed partial class FolderLoadState2
    {
      /// <summary>
      /// Set true only on the short-circuit path of Execute, where EndLoadFolders2 has already run
      /// with a completed result; Complete reads it so End is not called again. It starts false, so
      /// a Complete without a prior short-circuit forwards its result.
      /// </summary>
      bool folders2Skipped;
      public void Execute()
      {
        // The flag is cleared before the lock is taken, so the check below sees true only if other
        // code set it between this write and lock acquisition.
        acah.foldersEnded = false;
        // lockTaken becomes true only once Monitor.Enter actually holds the lock, so the finally
        // never exits a monitor that was not entered.
        bool lockTaken = false;
        FileSystemDataSource lockTarget = null;
        try
        {
          // Assigning lockTarget inside the call ties the released object to the one entered, even
          // if acah is reassigned meanwhile.
          System.Threading.Monitor.Enter(lockTarget = acah, ref lockTaken);
          if (acah.foldersEnded)
          {
            // Builds a completed result carrying the caller's State so the callback still receives
            // it, marks the load skipped and ends it immediately while still holding the lock.
            CompletedAsyncResult result = new CompletedAsyncResult();
            result.AsyncState = State;
            folders2Skipped = true;
            acah.EndLoadFolders2(result, Callback);
            return;
          }
          // Invoke is synchronous: this thread waits, holding the lock, until ResetResult has
          // replaced fileBrowseables on the UI thread, so the paging writes below land on the
          // fresh object rather than the previous load's.
          UiDispatcher.Invoke(new Action(ResetResult));
          // Each paging value is written only when it differs from the new object's current value.
          if (!(acah.fileBrowseables.PageIndex == PageIndex))
          {
            acah.fileBrowseables.PageIndex = PageIndex;
            acah.fileBrowseables.PageWindow = PageIndex;
          }
          if (!(acah.fileBrowseables.PageSize == PageSize)) acah.fileBrowseables.PageSize = PageSize;
          // When FileSystemSyncView is not initialized, no item source is assigned for this load.
          if (FileSystemSyncView.IsInitialized)
          {
            // Where and Select build a deferred query. Nothing is enumerated here; it is read
            // whenever ItemsSource is enumerated, outside this lock. Example: FileNodes
            // [FileRecord31 A, other B, FileRecord31 C] yields A then C. If Data is not an
            // ItemContainer, the cast gives null and the member access throws, and the finally
            // still releases the lock.
            acah.fileBrowseables.ItemsSource = (acah.Data as ItemContainer).FileNodes.Where(IsItem).Select(AsItem);
          }
        }
        finally
        {
          if (lockTaken) System.Threading.Monitor.Exit(lockTarget);
        }
      }
      /// <summary>
      /// Called when the async work finishes; forwards ar to EndLoadFolders2 unless Execute already
      /// ended the load.
      /// </summary>
      public void Complete(System.IAsyncResult ar)
      {
        if (!folders2Skipped) acah.EndLoadFolders2(ar, Callback);
      }
      private void ResetResult()
      {
        // Runs on the UI thread through Invoke in Execute; the previous instance is replaced, not
        // cleared.
        acah.fileBrowseables = new FileColumns();
      }
      /// <summary>
      /// `is` is false for null, so null nodes are filtered out as well.
      /// </summary>
      private static bool IsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d is FileRecord31;
      }
      /// <summary>
      /// Returns null for other types, but Execute applies it only after IsItem, so the query never
      /// yields null.
      /// </summary>
      private static FileRecord31 AsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d as FileRecord31;
      }
    }
    /// <summary>
    /// Same flow as the folder step, keyed on filesEnded and EndLoadFiles; it rebuilds fileImages
    /// as a FileListView17 and exposes FileEntry9 nodes through DataSource.
    /// </summary>
    private sealed class FileLoadState2
    {
      /// <summary>
      /// Owner is both the object locked in Execute and the target of every flag, view and End
      /// call.
      /// </summary>
      public FileSystemDataSource Owner;
      public int PageIndex;
      public int PageSize;
      /// <summary>
      /// Dispatcher whose thread must run ResetResult; Execute blocks on it while holding Owner's
      /// lock.
      /// </summary>
      public System.Windows.Threading.Dispatcher UiDispatcher;
      /// <summary>
      /// Callback and State pass through to EndLoadFiles; on the short-circuit path State travels
      /// inside the completed result.
      /// </summary>
      public System.AsyncCallback Callback;
      public object State;
      /// <summary>
      /// True once Execute has ended the load itself; read by Complete.
      /// </summary>
      bool filesSkipped;
      public void Execute()
      {
        Owner.filesEnded = false;
        bool lockTaken = false;
        FileSystemDataSource lockTarget = null;
        try
        {
          System.Threading.Monitor.Enter(lockTarget = Owner, ref lockTaken);
          if (Owner.filesEnded)
          {
            CompletedAsyncResult result = new CompletedAsyncResult();
            result.AsyncState = State;
            filesSkipped = true;
            Owner.EndLoadFiles(result, Callback);
            return;
          }
          // The new FileListView17 must exist before the paging writes, or they would go to the
          // previous view.
          UiDispatcher.Invoke(new Action(ResetResult));
          if (!(Owner.fileImages.VisiblePageCount == PageIndex))
          {
            Owner.fileImages.VisiblePageCount = PageIndex;
            Owner.fileImages.PageWindow = PageIndex;
          }
          if (!(Owner.fileImages.CurrentPageIndex == PageSize)) Owner.fileImages.CurrentPageIndex = PageSize;
          if (FileSystemSyncView.IsInitialized)
          {
            // Deferred query over FileEntry9 nodes, enumerated later by whoever reads DataSource.
            Owner.fileImages.DataSource = (Owner.Data as ItemContainer).FileNodes.Where(IsItem).Select(AsItem);
          }
        }
        finally
        {
          if (lockTaken) System.Threading.Monitor.Exit(lockTarget);
        }
      }
      public void Complete(System.IAsyncResult ar)
      {
        // Skipped loads were already ended in Execute, so only a normal load reaches EndLoadFiles
        // here.
        if (!filesSkipped) Owner.EndLoadFiles(ar, Callback);
      }
      private void ResetResult()
      {
        Owner.fileImages = new FileListView17();
      }
      private static bool IsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d is Data.FileSystemVShellDB.FileEntry9;
      }
      private static Data.FileSystemVShellDB.FileEntry9 AsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d as Data.FileSystemVShellDB.FileEntry9;
      }
    }
    /// <summary>
    /// Link step: keyed on linksEnded and EndLoadLinks, rebuilds fileMediaStreams as a
    /// FileListView9 and exposes FileEntry7 nodes through FileRecords.
    /// </summary>
    private sealed class LinkLoadState2
    {
      public FileSystemDataSource Owner;
      public int PageIndex;
      public int PageSize;
      public System.Windows.Threading.Dispatcher UiDispatcher;
      public System.AsyncCallback Callback;
      public object State;
      bool linksSkipped;
      public void Execute()
      {
        Owner.linksEnded = false;
        bool lockTaken = false;
        FileSystemDataSource lockTarget = null;
        try
        {
          System.Threading.Monitor.Enter(lockTarget = Owner, ref lockTaken);
          if (Owner.linksEnded)
          {
            CompletedAsyncResult result = new CompletedAsyncResult();
            result.AsyncState = State;
            linksSkipped = true;
            Owner.EndLoadLinks(result, Callback);
            return;
          }
          // Replaces fileMediaStreams synchronously on the UI thread before any paging value is
          // applied.
          UiDispatcher.Invoke(new Action(ResetResult));
          if (!(Owner.fileMediaStreams.VisiblePageCount == PageIndex))
          {
            Owner.fileMediaStreams.VisiblePageCount = PageIndex;
            Owner.fileMediaStreams.PageWindowSize = PageIndex;
          }
          if (!(Owner.fileMediaStreams.PageSize == PageSize)) Owner.fileMediaStreams.PageSize = PageSize;
          if (FileSystemSyncView.IsInitialized)
          {
            // Only FileEntry7 nodes pass; the cast in AsItem then never yields null.
            Owner.fileMediaStreams.FileRecords = (Owner.Data as ItemContainer).FileNodes.Where(IsItem).Select(AsItem);
          }
        }
        finally
        {
          if (lockTaken) System.Threading.Monitor.Exit(lockTarget);
        }
      }
      public void Complete(System.IAsyncResult ar)
      {
        // Forwards ar to EndLoadLinks unless the short-circuit already ended the load.
        if (!linksSkipped) Owner.EndLoadLinks(ar, Callback);
      }
      private void ResetResult()
      {
        Owner.fileMediaStreams = new FileListView9();
      }
      private static bool IsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d is FileEntry7;
      }
      private static FileEntry7 AsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d as FileEntry7;
      }
    }
    /// <summary>
    /// Share step: keyed on sharesEnded and EndLoadShares, rebuilds fileMessages as a
    /// FileListView16 and exposes FileRecord29 nodes through CustomSource.
    /// </summary>
    private sealed class ShareLoadState
    {
      public FileSystemDataSource Owner;
      public int PageIndex;
      public int PageSize;
      public System.Windows.Threading.Dispatcher UiDispatcher;
      public System.AsyncCallback Callback;
      public object State;
      bool sharesSkipped;
      public void Execute()
      {
        Owner.sharesEnded = false;
        bool lockTaken = false;
        FileSystemDataSource lockTarget = null;
        try
        {
          System.Threading.Monitor.Enter(lockTarget = Owner, ref lockTaken);
          if (Owner.sharesEnded)
          {
            CompletedAsyncResult result = new CompletedAsyncResult();
            result.AsyncState = State;
            sharesSkipped = true;
            Owner.EndLoadShares(result, Callback);
            return;
          }
          // Waits for the UI thread to install the new FileListView16 before the PagingThreshold
          // and PagingStep writes.
          UiDispatcher.Invoke(new Action(ResetResult));
          if (!(Owner.fileMessages.PagingThreshold == PageIndex))
          {
            Owner.fileMessages.PagingThreshold = PageIndex;
            Owner.fileMessages.PagingStep = PageIndex;
          }
          if (!(Owner.fileMessages.CurrentPageIndex == PageSize)) Owner.fileMessages.CurrentPageIndex = PageSize;
          if (FileSystemSyncView.IsInitialized)
          {
            // Deferred; filters to FileRecord29 and is enumerated only when CustomSource is read.
            Owner.fileMessages.CustomSource = (Owner.Data as ItemContainer).FileNodes.Where(IsItem).Select(AsItem);
          }
        }
        finally
        {
          if (lockTaken) System.Threading.Monitor.Exit(lockTarget);
        }
      }
      public void Complete(System.IAsyncResult ar)
      {
        // Ends the share load with the real result only if Execute did not do so.
        if (!sharesSkipped) Owner.EndLoadShares(ar, Callback);
      }
      private void ResetResult()
      {
        Owner.fileMessages = new FileListView16();
      }
      private static bool IsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d is FileRecord29;
      }
      private static FileRecord29 AsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d as FileRecord29;
      }
    }
    /// <summary>
    /// Same pattern keyed on usersEnded and EndLoadUsers; rebuilds fileExecutables as a
    /// FileListView3 and exposes FileEntry13 nodes through ItemsSource.
    /// </summary>
    private sealed class DrivePageState
    {
      public FileSystemDataSource Owner;
      public int PageIndex;
      public int PageSize;
      public System.Windows.Threading.Dispatcher UiDispatcher;
      public System.AsyncCallback Callback;
      public object State;
      bool usersSkipped;
      public void Execute()
      {
        Owner.usersEnded = false;
        bool lockTaken = false;
        FileSystemDataSource lockTarget = null;
        try
        {
          System.Threading.Monitor.Enter(lockTarget = Owner, ref lockTaken);
          if (Owner.usersEnded)
          {
            CompletedAsyncResult result = new CompletedAsyncResult();
            result.AsyncState = State;
            usersSkipped = true;
            Owner.EndLoadUsers(result, Callback);
            return;
          }
          // fileExecutables is replaced on the UI thread first, so the comparisons below check the
          // new object's values.
          UiDispatcher.Invoke(new Action(ResetResult));
          if (!(Owner.fileExecutables.PageIndex == PageIndex))
          {
            Owner.fileExecutables.PageIndex = PageIndex;
            Owner.fileExecutables.PageWindow = PageIndex;
          }
          if (!(Owner.fileExecutables.PageSize == PageSize)) Owner.fileExecutables.PageSize = PageSize;
          if (FileSystemSyncView.IsInitialized)
          {
            // Only FileEntry13 nodes reach ItemsSource, in FileNodes order.
            Owner.fileExecutables.ItemsSource = (Owner.Data as ItemContainer).FileNodes.Where(IsItem).Select(AsItem);
          }
        }
        finally
        {
          if (lockTaken) System.Threading.Monitor.Exit(lockTarget);
        }
      }
      public void Complete(System.IAsyncResult ar)
      {
        // EndLoadUsers runs here only for loads that were not short-circuited.
        if (!usersSkipped) Owner.EndLoadUsers(ar, Callback);
      }
      private void ResetResult()
      {
        Owner.fileExecutables = new FileListView3();
      }
      private static bool IsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d is FileEntry13;
      }
      private static FileEntry13 AsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d as FileEntry13;
      }
    }
    /// <summary>
    /// Same pattern keyed on tagsEnded and EndLoadTags2; rebuilds fileLibraries as a
    /// FileListControl2 and exposes FileRecord23 nodes through RecordRows.
    /// </summary>
    private sealed class PrinterPageState
    {
      public FileSystemDataSource Owner;
      public int PageIndex;
      public int PageSize;
      public System.Windows.Threading.Dispatcher UiDispatcher;
      public System.AsyncCallback Callback;
      public object State;
      bool tags2Skipped;
      public void Execute()
      {
        Owner.tagsEnded = false;
        bool lockTaken = false;
        FileSystemDataSource lockTarget = null;
        try
        {
          System.Threading.Monitor.Enter(lockTarget = Owner, ref lockTaken);
          if (Owner.tagsEnded)
          {
            CompletedAsyncResult result = new CompletedAsyncResult();
            result.AsyncState = State;
            tags2Skipped = true;
            Owner.EndLoadTags2(result, Callback);
            return;
          }
          // Synchronous UI-thread reset of fileLibraries, done before PageOffset and PageSpan are
          // set.
          UiDispatcher.Invoke(new Action(ResetResult));
          if (!(Owner.fileLibraries.PageOffset == PageIndex))
          {
            Owner.fileLibraries.PageOffset = PageIndex;
            Owner.fileLibraries.PageSpan = PageIndex;
          }
          if (!(Owner.fileLibraries.CurrentPageIndex == PageSize)) Owner.fileLibraries.CurrentPageIndex = PageSize;
          if (FileSystemSyncView.IsInitialized)
          {
            // Deferred FileRecord23 query, evaluated whenever RecordRows is enumerated.
            Owner.fileLibraries.RecordRows = (Owner.Data as ItemContainer).FileNodes.Where(IsItem).Select(AsItem);
          }
        }
        finally
        {
          if (lockTaken) System.Threading.Monitor.Exit(lockTarget);
        }
      }
      public void Complete(System.IAsyncResult ar)
      {
        // Avoids a second EndLoadTags2 after the short-circuit path.
        if (!tags2Skipped) Owner.EndLoadTags2(ar, Callback);
      }
      private void ResetResult()
      {
        Owner.fileLibraries = new FileListControl2();
      }
      private static bool IsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d is FileRecord23;
      }
      private static FileRecord23 AsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d as FileRecord23;
      }
    }
    /// <summary>
    /// Same pattern keyed on notesEnded and EndLoadNotes2; rebuilds fileCustomAppData as a
    /// FileListView4 and exposes FileEntry5 nodes through ItemsSource.
    /// </summary>
    private sealed class NetworkPageState
    {
      public FileSystemDataSource Owner;
      public int PageIndex;
      public int PageSize;
      public System.Windows.Threading.Dispatcher UiDispatcher;
      public System.AsyncCallback Callback;
      public object State;
      bool notes2Skipped;
      public void Execute()
      {
        Owner.notesEnded = false;
        bool lockTaken = false;
        FileSystemDataSource lockTarget = null;
        try
        {
          System.Threading.Monitor.Enter(lockTarget = Owner, ref lockTaken);
          if (Owner.notesEnded)
          {
            CompletedAsyncResult result = new CompletedAsyncResult();
            result.AsyncState = State;
            notes2Skipped = true;
            Owner.EndLoadNotes2(result, Callback);
            return;
          }
          // The new FileListView4 is created on the UI thread and must be in place before the
          // paging writes.
          UiDispatcher.Invoke(new Action(ResetResult));
          if (!(Owner.fileCustomAppData.PageIndex == PageIndex))
          {
            Owner.fileCustomAppData.PageIndex = PageIndex;
            Owner.fileCustomAppData.PageWindow = PageIndex;
          }
          if (!(Owner.fileCustomAppData.PageSize == PageSize)) Owner.fileCustomAppData.PageSize = PageSize;
          if (FileSystemSyncView.IsInitialized)
          {
            // Only FileEntry5 nodes pass the filter.
            Owner.fileCustomAppData.ItemsSource = (Owner.Data as ItemContainer).FileNodes.Where(IsItem).Select(AsItem);
          }
        }
        finally
        {
          if (lockTaken) System.Threading.Monitor.Exit(lockTarget);
        }
      }
      public void Complete(System.IAsyncResult ar)
      {
        // Forwards to EndLoadNotes2 only when Execute did not end the load itself.
        if (!notes2Skipped) Owner.EndLoadNotes2(ar, Callback);
      }
      private void ResetResult()
      {
        Owner.fileCustomAppData = new FileListView4();
      }
      private static bool IsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d is FileEntry5;
      }
      private static FileEntry5 AsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d as FileEntry5;
      }
    }
    /// <summary>
    /// Same pattern keyed on attachmentsEnded and EndLoadAttachments2; rebuilds
    /// fileMicrosoftOffices as a FileListView13 and exposes FileEntry4 nodes through SourceRecords.
    /// </summary>
    private sealed class AttachmentLoadState2
    {
      public FileSystemDataSource Owner;
      public int PageIndex;
      public int PageSize;
      public System.Windows.Threading.Dispatcher UiDispatcher;
      public System.AsyncCallback Callback;
      public object State;
      bool attachments2Skipped;
      public void Execute()
      {
        Owner.attachmentsEnded = false;
        bool lockTaken = false;
        FileSystemDataSource lockTarget = null;
        try
        {
          System.Threading.Monitor.Enter(lockTarget = Owner, ref lockTaken);
          if (Owner.attachmentsEnded)
          {
            CompletedAsyncResult result = new CompletedAsyncResult();
            result.AsyncState = State;
            attachments2Skipped = true;
            Owner.EndLoadAttachments2(result, Callback);
            return;
          }
          // fileMicrosoftOffices is swapped on the UI thread before PageIndex, PageGap and
          // CurrentPageIndex are compared and set.
          UiDispatcher.Invoke(new Action(ResetResult));
          if (!(Owner.fileMicrosoftOffices.PageIndex == PageIndex))
          {
            Owner.fileMicrosoftOffices.PageIndex = PageIndex;
            Owner.fileMicrosoftOffices.PageGap = PageIndex;
          }
          if (!(Owner.fileMicrosoftOffices.CurrentPageIndex == PageSize)) Owner.fileMicrosoftOffices.CurrentPageIndex = PageSize;
          if (FileSystemSyncView.IsInitialized)
          {
            // Deferred FileEntry4 query; it is evaluated later, outside the lock.
            Owner.fileMicrosoftOffices.SourceRecords = (Owner.Data as ItemContainer).FileNodes.Where(IsItem).Select(AsItem);
          }
        }
        finally
        {
          if (lockTaken) System.Threading.Monitor.Exit(lockTarget);
        }
      }
      public void Complete(System.IAsyncResult ar)
      {
        // Skipped loads already reached EndLoadAttachments2 in Execute.
        if (!attachments2Skipped) Owner.EndLoadAttachments2(ar, Callback);
      }
      private void ResetResult()
      {
        Owner.fileMicrosoftOffices = new FileListView13();
      }
      private static bool IsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d is Data.FileSystemVShellDB.FileEntry4;
      }
      private static Data.FileSystemVShellDB.FileEntry4 AsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        return d as Data.FileSystemVShellDB.FileEntry4;
      }
    }
    private sealed partial class AccountsLoadState
    {
      /// <summary>
      /// Same fields and flow as the other steps, keyed on accountsEnded and EndLoadAccounts; the
      /// view is fileWebUrls.
      /// </summary>
      public FileSystemDataSource Owner;
      public int PageIndex;
      public int PageSize;
      public System.Windows.Threading.Dispatcher UiDispatcher;
      public System.AsyncCallback Callback;
      public object State;
      bool accountsSkipped;
      public void Execute()
      {
        Owner.accountsEnded = false;
        bool lockTaken = false;
        FileSystemDataSource lockTarget = null;
        try
        {
          System.Threading.Monitor.Enter(lockTarget = Owner, ref lockTaken);
          if (Owner.accountsEnded)
          {
            CompletedAsyncResult result = new CompletedAsyncResult();
            result.AsyncState = State;
            accountsSkipped = true;
            Owner.EndLoadAccounts(result, Callback);
            return;
          }
          // Installs a new FileListControl synchronously before the PageIndex, PageWindow and
          // TakeCount writes.
          UiDispatcher.Invoke(new Action(ResetResult));
          if (!(Owner.fileWebUrls.PageIndex == PageIndex))
          {
            Owner.fileWebUrls.PageIndex = PageIndex;
            Owner.fileWebUrls.PageWindow = PageIndex;
          }
          if (!(Owner.fileWebUrls.TakeCount == PageSize)) Owner.fileWebUrls.TakeCount = PageSize;
          if (FileSystemSyncView.IsInitialized)
          {
            // Uses an inline cast instead of an AsItem method; because IsItem runs first, `as
            // FileRecord7` never yields null here.
            Owner.fileWebUrls.ItemsSource = (Owner.Data as ItemContainer).FileNodes.Where(IsItem).Select((Data.FileSystemVShellDB.FileSystemItem d) => d as FileRecord7);
          }
        }
        finally
        {
          if (lockTaken) System.Threading.Monitor.Exit(lockTarget);
        }
      }
      public void Complete(System.IAsyncResult ar)
      {
        // Forwards to EndLoadAccounts unless Execute already ended the load with a completed
        // result.
        if (!accountsSkipped) Owner.EndLoadAccounts(ar, Callback);
      }
      private void ResetResult()
      {
        Owner.fileWebUrls = new FileListControl();
      }
      private static bool IsItem(Data.FileSystemVShellDB.FileSystemItem d)
      {
        // The only type test for the account query; null nodes fail it and are dropped.
        return d is FileRecord7;
      }
    }
  }
}
