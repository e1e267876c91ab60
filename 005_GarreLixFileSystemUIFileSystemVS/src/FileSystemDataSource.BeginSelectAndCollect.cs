/*
 * Routes a named entity set through a two-step paged load: BeginSelect starts an asynchronous load
 * and Collect hands back the loaded entities. Both methods switch on the same set-name strings, so
 * a set name only works if it appears, spelled identically, in both switches. BeginSelect reads
 * the page index and size from the PageHost, can discard the cached set so the load starts fresh,
 * and marks the page document as loading. Collect binds the set to the view, takes its entities
 * and clears the loading state. Most sets are gated on FileSystemSyncView.IsInitialized, and for
 * those both methods return null when it is false.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB 
{
  public partial class FileSystemDataSource : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged {

    /// <summary>
    /// Starts the load for one set and returns the IAsyncResult of the Begin method it delegates
    /// to. It returns null when the set name is unknown, or when the set is gated and
    /// FileSystemSyncView is not yet initialized. The view argument is dereferenced for PageIndex
    /// and PageSize in every matched case, so it must not be null here, unlike in Collect.
    /// dispatcher, callback and state pass through unchanged to the chosen Begin method.
    /// </summary>
    public System.IAsyncResult BeginSelect(PageHost view, String setName, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) {
      // A C# switch on a string compares ordinally and case-sensitively, so "fileNodes" or a name
      // with a trailing space falls to the default. A null setName also reaches the default,
      // because no case matches null.
      switch (setName) {
      case "FileBackupStores": {
          // page is a field of this object, distinct from the view parameter. When it is set, its
          // document is put into the loading state here and taken out of it by the matching case
          // in Collect, so calls for a set should come in that order.
          if (page != null) page.Document.StartLoading();
          // Refresh clears the cached backing field before the load starts, so the Begin method
          // sees no cached set. When Refresh is false the field is left as it is, and the same
          // flag is still passed on to the Begin method.
          if (Refresh) this.fileBackupStores = null;
          // Example: a view on PageIndex 2 with PageSize 50 and Refresh true yields
          // BeginLoadDocuments(2, 50, true, dispatcher, callback, state). The cache clear and the
          // loading flag both happen before this call, so they are in place before any work the
          // Begin method starts.
          return this.BeginLoadDocuments(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
        }
      // The Begin method each case calls is fixed by its body rather than by the set name. Here
      // "FileDataFeedAgents" goes to BeginRefreshDocuments, and further down "Folders" goes to
      // BeginLoadAttachments, so check the case itself before assuming which loader runs.
      case "FileDataFeedAgents": {
          if (page != null) page.Document.StartLoading();
          if (Refresh) this.fileDataFeedAgents = null;
          return this.BeginRefreshDocuments(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
        }
      // The first seven cases run regardless of FileSystemSyncView.IsInitialized. From
      // FileApplications on, every set except Entries is gated.
      case "FileNodes": {
          if (page != null) page.Document.StartLoading();
          if (Refresh) this.fileNodes = null;
          return this.BeginLoadFolders(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
        }
      case "Ext_FileNodes": {
          if (page != null) page.Document.StartLoading();
          if (Refresh) this.extFileNodes = null;
          return this.BeginLoadFiles(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
        }
      case "Folders": {
          if (page != null) page.Document.StartLoading();
          if (Refresh) this.folders = null;
          return this.BeginLoadAttachments(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
        }
      case "FolderLinks": {
          if (page != null) page.Document.StartLoading();
          if (Refresh) this.folderLinks = null;
          return this.BeginLoadComments(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
        }
      case "FolderNotes": {
          if (page != null) page.Document.StartLoading();
          if (Refresh) this.folderNotes = null;
          return this.BeginLoadTags(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
        }
      // From here every file-type set, plain and Ext_, follows the same gated pattern: the
      // initialization check, then the loading flag, then the optional cache clear, then the Begin
      // call.
      case "FileApplications": {
          // The initialization check comes first, so when it fails nothing is changed: the page is
          // not marked as loading, and the cached field survives even if Refresh is true.
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileApplications = null;
            // FileApplications is loaded by BeginLoadLinks. The loader receives the same page
            // index, page size and Refresh flag as in every other case; only the target method
            // differs.
            return this.BeginLoadLinks(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          // Returning null instead of an IAsyncResult means the caller gets no handle, and the
          // callback is not handed to any Begin method. A caller must check for null before using
          // the result.
          return null;
        }
      case "FileBrowseables": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileBrowseables = null;
            return this.BeginLoadFoldersPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileImages": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileImages = null;
            return this.BeginLoadFilesPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileMediaStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileMediaStreams = null;
            return this.BeginLoadLinksPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileMessages": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileMessages = null;
            return this.BeginLoadSharesPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileExecutables": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileExecutables = null;
            return this.BeginLoadUsersPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      // The case label is spelled "FileLibrarys" while the field it clears is fileLibraries. The
      // label must keep this exact spelling to stay in step with the matching case in Collect.
      case "FileLibrarys": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileLibraries = null;
            return this.BeginLoadTagsPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      // The set name is the plural "FileCustomAppDatas" but the field cleared is
      // fileCustomAppData. As with every case, only the string label decides which branch runs.
      case "FileCustomAppDatas": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileCustomAppData = null;
            return this.BeginLoadNotesPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileMicrosoftOffices": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileMicrosoftOffices = null;
            return this.BeginLoadAttachmentsPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileWebUrls": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileWebUrls = null;
            return this.BeginLoadAccounts(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileWebUrlIEs": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileWebUrlIEs = null;
            return this.BeginLoadDatabases(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileImageExifs": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileImageExifs = null;
            return this.BeginLoadTables(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileVectorGraphics": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileVectorGraphics = null;
            return this.BeginLoadViews(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileAudioStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileAudioStreams = null;
            return this.BeginLoadProcedures(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileVideoStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileVideoStreams = null;
            return this.BeginLoadTriggers(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileCustomAudioStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileCustomAudioStreams = null;
            return this.BeginLoadIndexes(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileCustomVideoStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileCustomVideoStreams = null;
            return this.BeginLoadColumns(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "FileEMails": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.fileEMails = null;
            // From FileEMails onward, each Begin method carries the set's own name, for example
            // BeginLoadFileEMails. In the earlier cases the loader's name does not follow the set
            // name.
            return this.BeginLoadFileEMails(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      // The Ext_ cases mirror the plain file-type cases one for one. Each has its own cached field
      // and its own Begin method, and each passes the view's PageIndex and PageSize exactly as the
      // plain cases do.
      case "Ext_FileApplications": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileApplications = null;
            return this.BeginLoadExtFileApplications(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileBrowseables": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileBrowseables = null;
            return this.BeginLoadExtFileBrowseables(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileImages": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileImages = null;
            return this.BeginLoadExtFileImages(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileMediaStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileMediaStreams = null;
            return this.BeginLoadExtFileMediaStreams(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileMessages": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileMessages = null;
            return this.BeginLoadExtFileMessages(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileExecutables": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileExecutables = null;
            return this.BeginLoadExtFileExecutables(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileLibrarys": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileLibraries = null;
            return this.BeginLoadExtFileLibraries(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileCustomAppDatas": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileCustomAppData = null;
            return this.BeginLoadExtFileCustomAppDatas(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileMicrosoftOffices": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileMicrosoftOffices = null;
            return this.BeginLoadExtFileMicrosoftOffices(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileWebUrls": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileWebUrls = null;
            return this.BeginLoadExtFileWebUrls(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileWebUrlIEs": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileWebUrlIEs = null;
            return this.BeginLoadExtFileWebUrlIEs(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileImageExifs": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileImageExifs = null;
            return this.BeginLoadExtFileImageExifs(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileVectorGraphics": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileVectorGraphics = null;
            return this.BeginLoadExtFileVectorGraphics(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileAudioStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileAudioStreams = null;
            return this.BeginLoadExtFileAudioStreams(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileVideoStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileVideoStreams = null;
            return this.BeginLoadExtFileVideoStreams(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileCustomAudioStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileCustomAudioStreams = null;
            return this.BeginLoadExtFileCustomAudioStreams(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileCustomVideoStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileCustomVideoStreams = null;
            return this.BeginLoadExtFileCustomVideoStreams(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      case "Ext_FileEMails": {
          if (FileSystemSyncView.IsInitialized) {
            if (this.page != null) this.page.Document.StartLoading();
            if (Refresh) this.extFileEMails = null;
            return this.BeginLoadExtFileEMails(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
          }
          return null;
        }
      // Entries differs from every other case: it does not mark the page as loading and is not
      // gated. Refresh clears it through the Entries property rather than a backing field, so any
      // logic in that property's setter runs too.
      case "Entries": {
          if (Refresh) this.Entries = null;
          // Because no StartLoading happens here, the Entries case in Collect likewise makes no
          // StopLoading call. This keeps the loading state balanced for this set.
          return this.BeginLoadNotes(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
        }
      // Unknown set names start nothing and return null, leaving the page's loading state and all
      // cached sets untouched.
      default:
        return null;
      }
    }

    /// <summary>
    /// Finishes a load started by BeginSelect for the same set name: it points the view at the set,
    /// pulls the set's entities as an array and ends the page's loading state. Unlike BeginSelect,
    /// view may be null here, in which case only the entities are returned.
    /// </summary>
    public IDocumentEntity[] Collect(PageHost view, String setName, bool Refresh) {
      // Collect does not check whether the load begun by BeginSelect has completed; it reads each
      // set as it stands at the moment of the call.
      switch (setName) {
      case "FileBackupStores": {
          // Collect reads the FileBackupStores property, whereas BeginSelect cleared the
          // fileBackupStores field. Assigning it to SourceSet ties the view to the same set whose
          // entities are returned below.
          if (view != null) view.SourceSet = this.FileBackupStores;
          // The entities are taken before StopLoading, so the page still shows as loading while
          // GetDocuments runs. If GetDocuments throws, StopLoading is skipped and the page stays
          // in the loading state.
          IDocumentEntity[] d = this.FileBackupStores.GetDocuments();
          // StopLoading ends the state that BeginSelect set with StartLoading for this set. It is
          // skipped when page is null, matching the guard used there.
          if (page != null) page.Document.StopLoading();
          return d;
        }
      case "FileDataFeedAgents": {
          if (view != null) view.SourceSet = this.FileDataFeedAgents;
          IDocumentEntity[] d = this.FileDataFeedAgents.GetDocuments();
          if (page != null) page.Document.StopLoading();
          return d;
        }
      case "FileNodes": {
          // Continuing the earlier pattern, "FileNodes" was loaded in BeginSelect by
          // BeginLoadFolders, and here the view is bound to the FileNodes property before its
          // entities are read.
          if (view != null) view.SourceSet = this.FileNodes;
          IDocumentEntity[] d = this.FileNodes.GetDocuments();
          if (page != null) page.Document.StopLoading();
          return d;
        }
      case "Ext_FileNodes": {
          if (view != null) view.SourceSet = this.ExtFileNodes;
          IDocumentEntity[] d = this.ExtFileNodes.GetDocuments();
          if (page != null) page.Document.StopLoading();
          return d;
        }
      case "Folders": {
          if (view != null) view.SourceSet = this.Folders;
          IDocumentEntity[] d = this.Folders.GetDocuments();
          if (page != null) page.Document.StopLoading();
          return d;
        }
      case "FolderLinks": {
          if (view != null) view.SourceSet = this.FolderLinks;
          IDocumentEntity[] d = this.FolderLinks.GetDocuments();
          if (page != null) page.Document.StopLoading();
          return d;
        }
      case "FolderNotes": {
          if (view != null) view.SourceSet = this.FolderNotes;
          IDocumentEntity[] d = this.FolderNotes.GetDocuments();
          if (page != null) page.Document.StopLoading();
          return d;
        }
      // As in BeginSelect, the gate is checked first. When FileSystemSyncView is not initialized,
      // Collect returns null rather than an empty array, and it neither sets SourceSet nor calls
      // StopLoading.
      case "FileApplications": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileApplications;
            IDocumentEntity[] d = this.FileApplications.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          // A caller that iterates the result must handle null from gated sets as well as the
          // empty array returned for unknown names.
          return null;
        }
      case "FileBrowseables": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileBrowseables;
            IDocumentEntity[] d = this.FileBrowseables.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileImages": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileImages;
            IDocumentEntity[] d = this.FileImages.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileMediaStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileMediaStreams;
            IDocumentEntity[] d = this.FileMediaStreams.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileMessages": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileMessages;
            IDocumentEntity[] d = this.FileMessages.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileExecutables": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileExecutables;
            // This case takes its entities from GetChangedRecords() instead of GetDocuments(),
            // unlike the neighbouring cases. Keep this in mind when comparing results across sets.
            IDocumentEntity[] d = this.FileExecutables.GetChangedRecords();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileLibrarys": {
          if (FileSystemSyncView.IsInitialized) {
            // The plain FileLibrarys case reads the FileLibrarys property, while the
            // Ext_FileLibrarys case below reads ExtFileLibraries. Each name must match the member
            // as it is declared.
            if (view != null) view.SourceSet = this.FileLibrarys;
            IDocumentEntity[] d = this.FileLibrarys.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileCustomAppDatas": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileCustomAppDatas;
            IDocumentEntity[] d = this.FileCustomAppDatas.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileMicrosoftOffices": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileMicrosoftOffices;
            IDocumentEntity[] d = this.FileMicrosoftOffices.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileWebUrls": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileWebUrls;
            IDocumentEntity[] d = this.FileWebUrls.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileWebUrlIEs": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileWebUrlIEs;
            IDocumentEntity[] d = this.FileWebUrlIEs.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileImageExifs": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileImageExifs;
            IDocumentEntity[] d = this.FileImageExifs.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileVectorGraphics": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileVectorGraphics;
            IDocumentEntity[] d = this.FileVectorGraphics.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileAudioStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileAudioStreams;
            IDocumentEntity[] d = this.FileAudioStreams.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileVideoStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileVideoStreams;
            IDocumentEntity[] d = this.FileVideoStreams.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileCustomAudioStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileCustomAudioStreams;
            IDocumentEntity[] d = this.FileCustomAudioStreams.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileCustomVideoStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileCustomVideoStreams;
            IDocumentEntity[] d = this.FileCustomVideoStreams.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "FileEMails": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.FileEMails;
            IDocumentEntity[] d = this.FileEMails.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      // Ext_ cases read the Ext-prefixed properties, so Ext_FileApplications binds the view to
      // ExtFileApplications and not to FileApplications.
      case "Ext_FileApplications": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileApplications;
            IDocumentEntity[] d = this.ExtFileApplications.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileBrowseables": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileBrowseables;
            IDocumentEntity[] d = this.ExtFileBrowseables.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileImages": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileImages;
            IDocumentEntity[] d = this.ExtFileImages.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileMediaStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileMediaStreams;
            IDocumentEntity[] d = this.ExtFileMediaStreams.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileMessages": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileMessages;
            IDocumentEntity[] d = this.ExtFileMessages.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileExecutables": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileExecutables;
            // Like the plain FileExecutables case, Ext_FileExecutables takes its entities from
            // GetChangedRecords() rather than GetDocuments().
            IDocumentEntity[] d = this.ExtFileExecutables.GetChangedRecords();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileLibrarys": {
          if (FileSystemSyncView.IsInitialized) {
            // The set name keeps the "Librarys" spelling while the property read is
            // ExtFileLibraries, matching the field that BeginSelect clears for this set.
            if (view != null) view.SourceSet = this.ExtFileLibraries;
            IDocumentEntity[] d = this.ExtFileLibraries.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileCustomAppDatas": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileCustomAppDatas;
            IDocumentEntity[] d = this.ExtFileCustomAppDatas.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileMicrosoftOffices": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileMicrosoftOffices;
            IDocumentEntity[] d = this.ExtFileMicrosoftOffices.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileWebUrls": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileWebUrls;
            IDocumentEntity[] d = this.ExtFileWebUrls.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileWebUrlIEs": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileWebUrlIEs;
            IDocumentEntity[] d = this.ExtFileWebUrlIEs.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileImageExifs": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileImageExifs;
            IDocumentEntity[] d = this.ExtFileImageExifs.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileVectorGraphics": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileVectorGraphics;
            IDocumentEntity[] d = this.ExtFileVectorGraphics.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileAudioStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileAudioStreams;
            IDocumentEntity[] d = this.ExtFileAudioStreams.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileVideoStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileVideoStreams;
            IDocumentEntity[] d = this.ExtFileVideoStreams.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileCustomAudioStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileCustomAudioStreams;
            IDocumentEntity[] d = this.ExtFileCustomAudioStreams.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileCustomVideoStreams": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileCustomVideoStreams;
            IDocumentEntity[] d = this.ExtFileCustomVideoStreams.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      case "Ext_FileEMails": {
          if (FileSystemSyncView.IsInitialized) {
            if (view != null) view.SourceSet = this.ExtFileEMails;
            IDocumentEntity[] d = this.ExtFileEMails.GetDocuments();
            if (page != null) page.Document.StopLoading();
            return d;
          }
          return null;
        }
      // Entries is neither gated nor tied to the loading state. It binds the view and returns the
      // entities directly, with no StopLoading call.
      case "Entries": {
          if (view != null) view.SourceSet = this.Entries;
          // If GetDocuments throws here, no loading state is left behind, since BeginSelect never
          // started one for Entries.
          return this.Entries.GetDocuments();
        }
      default:
        // Unknown or null set names yield an empty array, with no view binding and no StopLoading
        // call. This default differs from BeginSelect's default, which returns null.
        return new IDocumentEntity[0];
      }
    }

  }

}
