using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The members of IDocumentEntity that the folder item lacked, in the shape of the family's entity
	/// wrappers (FileItem4, FileItemView): its read-only flag, the documents of its relations, the hosts of
	/// its relations (one a relation, keyed by the names its selectors switch on), the mirror of FindByName
	/// and Commit.
	/// </summary>
	public partial class FileSystemDataSource
	{
		public virtual bool IsReadOnly2
		{
			get { return true; }
		}

		/// <summary>
		/// The documents of every relation; reading them loads the ones not built yet. The relations that
		/// FindByName answers only once the sync view is initialized are left out before that.
		/// </summary>
		public virtual IDocumentEntity[] Siblings
		{
			get
			{
				List<IPagedDocument> documents = new List<IPagedDocument> {
					FileBackupStores, FileDataFeedAgents, FileNodes, ExtFileNodes, Folders, FolderLinks, FolderNotes, Entries
				};
				if (FileSystemSyncView.IsInitialized)
					documents.AddRange(new IPagedDocument[] {
						FileApplications, FileBrowseables, FileImages, FileMediaStreams, FileMessages, FileExecutables, FileLibrarys,
						FileCustomAppDatas, FileMicrosoftOffices, FileWebUrls, FileWebUrlIEs, FileImageExifs, FileVectorGraphics,
						FileAudioStreams, FileVideoStreams, FileCustomAudioStreams, FileCustomVideoStreams, FileEMails,
						ExtFileApplications, ExtFileBrowseables, ExtFileImages, ExtFileMediaStreams, ExtFileMessages,
						ExtFileExecutables, ExtFileLibraries, ExtFileCustomAppDatas, ExtFileMicrosoftOffices, ExtFileWebUrls,
						ExtFileWebUrlIEs, ExtFileImageExifs, ExtFileVectorGraphics, ExtFileAudioStreams, ExtFileVideoStreams,
						ExtFileCustomAudioStreams, ExtFileCustomVideoStreams, ExtFileEMails
					});
				List<IDocumentEntity> result = new List<IDocumentEntity>();
				foreach (IPagedDocument document in documents)
					result.AddRange(document.GetDocuments());
				return result.ToArray();
			}
		}

		private static readonly string[] relationNames = {
			"FileBackupStores", "FileDataFeedAgents", "FileNodes", "Ext_FileNodes", "Folders", "FolderLinks",
			"FolderNotes", "Entries"
		};

		private static readonly string[] initializedRelationNames = {
			"FileApplications", "FileBrowseables", "FileImages", "FileMediaStreams", "FileMessages", "FileExecutables",
			"FileLibrarys", "FileCustomAppDatas", "FileMicrosoftOffices", "FileWebUrls", "FileWebUrlIEs",
			"FileImageExifs", "FileVectorGraphics", "FileAudioStreams", "FileVideoStreams", "FileCustomAudioStreams",
			"FileCustomVideoStreams", "FileEMails", "Ext_FileApplications", "Ext_FileBrowseables", "Ext_FileImages",
			"Ext_FileMediaStreams", "Ext_FileMessages", "Ext_FileExecutables", "Ext_FileLibrarys",
			"Ext_FileCustomAppDatas", "Ext_FileMicrosoftOffices", "Ext_FileWebUrls", "Ext_FileWebUrlIEs",
			"Ext_FileImageExifs", "Ext_FileVectorGraphics", "Ext_FileAudioStreams", "Ext_FileVideoStreams",
			"Ext_FileCustomAudioStreams", "Ext_FileCustomVideoStreams", "Ext_FileEMails"
		};

		private PageHost[] filters = null;

		/// <summary>
		/// One host a relation, built once, as FileItem4's: the host's identifier is the name the selectors
		/// switch on. Only null is taken, and it has the hosts built again.
		/// </summary>
		public virtual PageHost[] Filters
		{
			get
			{
				if (filters == null)
				{
					List<PageHost> hosts = new List<PageHost>();
					IEnumerable<string> names = FileSystemSyncView.IsInitialized ? relationNames.Concat(initializedRelationNames) : relationNames;
					foreach (string name in names)
					{
						PageHost host = FileSystemSyncView.ViewFactory == null ? new PageHost() : FileSystemSyncView.ViewFactory.Create();
						host.Kind = RecordKind.All;
						host.DefaultKind = RecordKind.All;
						host.Identifier = name;
						host.IsDefault = false;
						hosts.Add(host);
					}
					filters = hosts.ToArray();
				}
				return filters;
			}
			set
			{
				if (value == null)
					filters = null;
			}
		}

		/// <summary>
		/// The mirror of FindByName: the relation's window moves back by the same step. Null when the move
		/// fails, and for the relations FindByName answers only once the sync view is initialized, before
		/// that; no pages when the window is at the start or the name is unknown.
		/// </summary>
		public IPageSource[] FindByPath(string entitySetName)
		{
			bool isSynced = true;
			switch (entitySetName)
			{
				case "FileBackupStores":
					if (!((IPagedDocument)this.FileBackupStores).CanRedo) return new IPageSource[0];
					this.FileBackupStores.ShiftPagesLocked(-this.FileBackupStores.PageWindowSize, out isSynced);
					return isSynced ? this.FileBackupStores.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "FileDataFeedAgents":
					if (!((IPagedDocument)this.FileDataFeedAgents).CanRedo) return new IPageSource[0];
					this.FileDataFeedAgents.ShiftPagesLocked(-this.FileDataFeedAgents.PageIndex, out isSynced);
					return isSynced ? this.FileDataFeedAgents.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "FileNodes":
					if (!((IPagedDocument)this.FileNodes).CanRedo) return new IPageSource[0];
					this.FileNodes.LoadRange(-this.FileNodes.PageIndex, out isSynced);
					return isSynced ? this.FileNodes.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileNodes":
					if (!((IPagedDocument)this.ExtFileNodes).CanRedo) return new IPageSource[0];
					this.ExtFileNodes.LoadRange(-this.ExtFileNodes.PageIndex, out isSynced);
					return isSynced ? this.ExtFileNodes.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "Folders":
					if (!((IPagedDocument)this.Folders).CanRedo) return new IPageSource[0];
					this.Folders.MovePagesSynchronized(-this.Folders.MinPages, out isSynced);
					return isSynced ? this.Folders.PageIndexes.Cast<IPageSource>().ToArray() : null;
				case "FolderLinks":
					if (!((IPagedDocument)this.FolderLinks).CanRedo) return new IPageSource[0];
					this.FolderLinks.ShiftPagesLocked(-this.FolderLinks.VisiblePageCount, out isSynced);
					return isSynced ? this.FolderLinks.VisiblePages.Cast<IPageSource>().ToArray() : null;
				case "FolderNotes":
					if (!((IPagedDocument)this.FolderNotes).CanRedo) return new IPageSource[0];
					this.FolderNotes.ShiftPagesLocked(-this.FolderNotes.PageIndex, out isSynced);
					return isSynced ? this.FolderNotes.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "FileApplications":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileApplications).CanRedo) return new IPageSource[0];
					this.FileApplications.ShiftPagesLocked(-this.FileApplications.PageIndex, out isSynced);
					return isSynced ? this.FileApplications.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "FileBrowseables":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileBrowseables).CanRedo) return new IPageSource[0];
					this.FileBrowseables.ShiftPagesLocked(-this.FileBrowseables.PageIndex, out isSynced);
					return isSynced ? this.FileBrowseables.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "FileImages":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileImages).CanRedo) return new IPageSource[0];
					this.FileImages.MovePagesLocked(-this.FileImages.VisiblePageCount, out isSynced);
					return isSynced ? this.FileImages.PageRows.Cast<IPageSource>().ToArray() : null;
				case "FileMediaStreams":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileMediaStreams).CanRedo) return new IPageSource[0];
					this.FileMediaStreams.ShiftPagesLocked(-this.FileMediaStreams.VisiblePageCount, out isSynced);
					return isSynced ? this.FileMediaStreams.MatchedItems.Cast<IPageSource>().ToArray() : null;
				case "FileMessages":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileMessages).CanRedo) return new IPageSource[0];
					this.FileMessages.ShiftWindowLocked(-this.FileMessages.PagingThreshold, out isSynced);
					return isSynced ? this.FileMessages.PageIndexes.Cast<IPageSource>().ToArray() : null;
				case "FileExecutables":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileExecutables).CanRedo) return new IPageSource[0];
					this.FileExecutables.ShiftWindowLocked(-this.FileExecutables.PageIndex, out isSynced);
					return isSynced ? this.FileExecutables.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "FileLibrarys":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileLibrarys).CanRedo) return new IPageSource[0];
					this.FileLibrarys.ShiftPagesLocked(-this.FileLibrarys.PageOffset, out isSynced);
					return isSynced ? this.FileLibrarys.GroupedItems.Cast<IPageSource>().ToArray() : null;
				case "FileCustomAppDatas":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileCustomAppDatas).CanRedo) return new IPageSource[0];
					this.FileCustomAppDatas.ShiftPagesLocked(-this.FileCustomAppDatas.PageIndex, out isSynced);
					return isSynced ? this.FileCustomAppDatas.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "FileMicrosoftOffices":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileMicrosoftOffices).CanRedo) return new IPageSource[0];
					this.FileMicrosoftOffices.ScrollPagesLocked(-this.FileMicrosoftOffices.PageIndex, out isSynced);
					return isSynced ? this.FileMicrosoftOffices.Selection.Cast<IPageSource>().ToArray() : null;
				case "FileWebUrls":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileWebUrls).CanRedo) return new IPageSource[0];
					this.FileWebUrls.ShiftPagesLocked(-this.FileWebUrls.PageIndex, out isSynced);
					return isSynced ? this.FileWebUrls.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "FileWebUrlIEs":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileWebUrlIEs).CanRedo) return new IPageSource[0];
					this.FileWebUrlIEs.ShiftPageWindow(-this.FileWebUrlIEs.CurrentPageIndex5, out isSynced);
					return isSynced ? this.FileWebUrlIEs.DisplayPages.Cast<IPageSource>().ToArray() : null;
				case "FileImageExifs":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileImageExifs).CanRedo) return new IPageSource[0];
					this.FileImageExifs.ShiftPagesLocked(-this.FileImageExifs.PageIndex, out isSynced);
					return isSynced ? this.FileImageExifs.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "FileVectorGraphics":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileVectorGraphics).CanRedo) return new IPageSource[0];
					this.FileVectorGraphics.MovePagesLocked(-this.FileVectorGraphics.Offset, out isSynced);
					return isSynced ? this.FileVectorGraphics.Groups.Cast<IPageSource>().ToArray() : null;
				case "FileAudioStreams":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileAudioStreams).CanRedo) return new IPageSource[0];
					this.FileAudioStreams.ShiftPagesLocked(-this.FileAudioStreams.PageIndex, out isSynced);
					return isSynced ? this.FileAudioStreams.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "FileVideoStreams":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileVideoStreams).CanRedo) return new IPageSource[0];
					this.FileVideoStreams.ShiftPagesLocked(-this.FileVideoStreams.PageIndex, out isSynced);
					return isSynced ? this.FileVideoStreams.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "FileCustomAudioStreams":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileCustomAudioStreams).CanRedo) return new IPageSource[0];
					this.FileCustomAudioStreams.ShiftPagesLocked(-this.FileCustomAudioStreams.MinimumRows, out isSynced);
					return isSynced ? this.FileCustomAudioStreams.Groups.Cast<IPageSource>().ToArray() : null;
				case "FileCustomVideoStreams":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileCustomVideoStreams).CanRedo) return new IPageSource[0];
					this.FileCustomVideoStreams.ShiftPagesLocked(-this.FileCustomVideoStreams.PageIndex, out isSynced);
					return isSynced ? this.FileCustomVideoStreams.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "FileEMails":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.FileEMails).CanRedo) return new IPageSource[0];
					this.FileEMails.ShiftPagesLocked(-this.FileEMails.PageIndex, out isSynced);
					return isSynced ? this.FileEMails.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileApplications":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileApplications).CanRedo) return new IPageSource[0];
					this.ExtFileApplications.ShiftPagesLocked(-this.ExtFileApplications.PageIndex, out isSynced);
					return isSynced ? this.ExtFileApplications.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileBrowseables":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileBrowseables).CanRedo) return new IPageSource[0];
					this.ExtFileBrowseables.ShiftPagesLocked(-this.ExtFileBrowseables.PageIndex, out isSynced);
					return isSynced ? this.ExtFileBrowseables.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileImages":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileImages).CanRedo) return new IPageSource[0];
					this.ExtFileImages.MovePagesLocked(-this.ExtFileImages.VisiblePageCount, out isSynced);
					return isSynced ? this.ExtFileImages.PageRows.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileMediaStreams":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileMediaStreams).CanRedo) return new IPageSource[0];
					this.ExtFileMediaStreams.ShiftPagesLocked(-this.ExtFileMediaStreams.VisiblePageCount, out isSynced);
					return isSynced ? this.ExtFileMediaStreams.MatchedItems.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileMessages":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileMessages).CanRedo) return new IPageSource[0];
					this.ExtFileMessages.ShiftWindowLocked(-this.ExtFileMessages.PagingThreshold, out isSynced);
					return isSynced ? this.ExtFileMessages.PageIndexes.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileExecutables":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileExecutables).CanRedo) return new IPageSource[0];
					this.ExtFileExecutables.ShiftWindowLocked(-this.ExtFileExecutables.PageIndex, out isSynced);
					return isSynced ? this.ExtFileExecutables.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileLibrarys":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileLibraries).CanRedo) return new IPageSource[0];
					this.ExtFileLibraries.ShiftPagesLocked(-this.ExtFileLibraries.PageOffset, out isSynced);
					return isSynced ? this.ExtFileLibraries.GroupedItems.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileCustomAppDatas":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileCustomAppDatas).CanRedo) return new IPageSource[0];
					this.ExtFileCustomAppDatas.ShiftPagesLocked(-this.ExtFileCustomAppDatas.PageIndex, out isSynced);
					return isSynced ? this.ExtFileCustomAppDatas.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileMicrosoftOffices":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileMicrosoftOffices).CanRedo) return new IPageSource[0];
					this.ExtFileMicrosoftOffices.ScrollPagesLocked(-this.ExtFileMicrosoftOffices.PageIndex, out isSynced);
					return isSynced ? this.ExtFileMicrosoftOffices.Selection.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileWebUrls":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileWebUrls).CanRedo) return new IPageSource[0];
					this.ExtFileWebUrls.ShiftPagesLocked(-this.ExtFileWebUrls.PageIndex, out isSynced);
					return isSynced ? this.ExtFileWebUrls.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileWebUrlIEs":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileWebUrlIEs).CanRedo) return new IPageSource[0];
					this.ExtFileWebUrlIEs.ShiftPageWindow(-this.ExtFileWebUrlIEs.CurrentPageIndex5, out isSynced);
					return isSynced ? this.ExtFileWebUrlIEs.DisplayPages.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileImageExifs":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileImageExifs).CanRedo) return new IPageSource[0];
					this.ExtFileImageExifs.ShiftPagesLocked(-this.ExtFileImageExifs.PageIndex, out isSynced);
					return isSynced ? this.ExtFileImageExifs.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileVectorGraphics":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileVectorGraphics).CanRedo) return new IPageSource[0];
					this.ExtFileVectorGraphics.MovePagesLocked(-this.ExtFileVectorGraphics.Offset, out isSynced);
					return isSynced ? this.ExtFileVectorGraphics.Groups.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileAudioStreams":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileAudioStreams).CanRedo) return new IPageSource[0];
					this.ExtFileAudioStreams.ShiftPagesLocked(-this.ExtFileAudioStreams.PageIndex, out isSynced);
					return isSynced ? this.ExtFileAudioStreams.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileVideoStreams":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileVideoStreams).CanRedo) return new IPageSource[0];
					this.ExtFileVideoStreams.ShiftPagesLocked(-this.ExtFileVideoStreams.PageIndex, out isSynced);
					return isSynced ? this.ExtFileVideoStreams.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileCustomAudioStreams":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileCustomAudioStreams).CanRedo) return new IPageSource[0];
					this.ExtFileCustomAudioStreams.ShiftPagesLocked(-this.ExtFileCustomAudioStreams.MinimumRows, out isSynced);
					return isSynced ? this.ExtFileCustomAudioStreams.Groups.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileCustomVideoStreams":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileCustomVideoStreams).CanRedo) return new IPageSource[0];
					this.ExtFileCustomVideoStreams.ShiftPagesLocked(-this.ExtFileCustomVideoStreams.PageIndex, out isSynced);
					return isSynced ? this.ExtFileCustomVideoStreams.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "Ext_FileEMails":
					if (!FileSystemSyncView.IsInitialized) return null;
					if (!((IPagedDocument)this.ExtFileEMails).CanRedo) return new IPageSource[0];
					this.ExtFileEMails.ShiftPagesLocked(-this.ExtFileEMails.PageIndex, out isSynced);
					return isSynced ? this.ExtFileEMails.LoadedPages.Cast<IPageSource>().ToArray() : null;
				case "Entries":
					if (!((IPagedDocument)this.Entries).CanRedo) return new IPageSource[0];
					this.Entries.ShiftPagesLocked(-this.Entries.PageIndex, out isSynced);
					return isSynced ? this.Entries.LoadedPages.Cast<IPageSource>().ToArray() : null;
				default:
					return new IPageSource[0];
			}
		}

		/// <summary>
		/// Marks the item's record as changed, for the next save; nothing is saved here.
		/// </summary>
		public virtual void Commit()
		{
			((RecordBase)Data).IsDirty = true;
		}
	}
}
