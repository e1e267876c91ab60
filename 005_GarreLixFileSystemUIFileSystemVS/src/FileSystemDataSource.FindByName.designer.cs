namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	
	
	/// <summary>
	/// Enables interoperation between the Data Providers and View-Model. 
	/// </summary>
	public partial class FileSystemDataSource : global::System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		/// <summary>
		/// Pull entities from a specific collection
		/// </summary>
		public IPageSource[] FindByName(string entitySetName)
		{
			bool isSynced = true;
			System.Collections.Generic.List<IPageSource> values=null;
			switch (entitySetName) 
			{
				case "FileBackupStores":
					values = new System.Collections.Generic.List<IPageSource>();
					if ((this.FileBackupStores.CanUndo == true)) 
					{
						this.FileBackupStores.ShiftPagesLocked(this.FileBackupStores.PageWindowSize, out isSynced);
						if ((isSynced == true)) 
						{
							foreach (SortableItemList item in this.FileBackupStores.LoadedPages) 
							{
								IPageSource entity = item;
								values.Add(entity);
							}
						}
					}
					if ((isSynced == true)) 
					{
						return values.ToArray();
					}
					else 
					{
						return null;
					}
				case "FileDataFeedAgents":
					values = new System.Collections.Generic.List<IPageSource>();
					if ((this.FileDataFeedAgents.CanUndo == true)) 
					{
						this.FileDataFeedAgents.ShiftPagesLocked(this.FileDataFeedAgents.PageIndex, out isSynced);
						if ((isSynced == true)) 
						{
							foreach (SortableFileList2 item in this.FileDataFeedAgents.LoadedPages) 
							{
								IPageSource entity = item;
								values.Add(entity);
							}
						}
					}
					if ((isSynced == true)) 
					{
						return values.ToArray();
					}
					else 
					{
						return null;
					}
				case "FileNodes":
					values = new System.Collections.Generic.List<IPageSource>();
					if ((this.FileNodes.CanUndo == true)) 
					{
						this.FileNodes.LoadRange(this.FileNodes.PageIndex, out isSynced);
						if ((isSynced == true)) 
						{
							foreach (ShellItemsPanel item in this.FileNodes.LoadedPages) 
							{
								IPageSource entity = item;
								values.Add(entity);
							}
						}
					}
					if ((isSynced == true)) 
					{
						return values.ToArray();
					}
					else 
					{
						return null;
					}
				case "Ext_FileNodes":
					values = new System.Collections.Generic.List<IPageSource>();
					if ((this.ExtFileNodes.CanUndo == true)) 
					{
						this.ExtFileNodes.LoadRange(this.ExtFileNodes.PageIndex, out isSynced);
						if ((isSynced == true)) 
						{
							foreach (ShellItemsPanel item in this.ExtFileNodes.LoadedPages) 
							{
								IPageSource entity = item;
								values.Add(entity);
							}
						}
					}
					if ((isSynced == true)) 
					{
						return values.ToArray();
					}
					else 
					{
						return null;
					}
				case "Folders":
					values = new System.Collections.Generic.List<IPageSource>();
					if ((this.Folders.CanUndo == true)) 
					{
						this.Folders.MovePagesSynchronized(this.Folders.MinPages, out isSynced);
						if ((isSynced == true)) 
						{
							foreach (PageContext item in this.Folders.PageIndexes) 
							{
								IPageSource entity = item;
								values.Add(entity);
							}
						}
					}
					if ((isSynced == true)) 
					{
						return values.ToArray();
					}
					else 
					{
						return null;
					}
				case "FolderLinks":
					values = new System.Collections.Generic.List<IPageSource>();
					if ((this.FolderLinks.CanUndo == true)) 
					{
						this.FolderLinks.ShiftPagesLocked(this.FolderLinks.VisiblePageCount, out isSynced);
						if ((isSynced == true)) 
						{
							foreach (FileListModel2 item in this.FolderLinks.VisiblePages) 
							{
								IPageSource entity = item;
								values.Add(entity);
							}
						}
					}
					if ((isSynced == true)) 
					{
						return values.ToArray();
					}
					else 
					{
						return null;
					}
				case "FolderNotes":
					values = new System.Collections.Generic.List<IPageSource>();
					if ((this.FolderNotes.CanUndo == true)) 
					{
						this.FolderNotes.ShiftPagesLocked(this.FolderNotes.PageIndex, out isSynced);
						if ((isSynced == true)) 
						{
							foreach (FolderNoteItem item in this.FolderNotes.LoadedPages) 
							{
								IPageSource entity = item;
								values.Add(entity);
							}
						}
					}
					if ((isSynced == true)) 
					{
						return values.ToArray();
					}
					else 
					{
						return null;
					}
				case "FileApplications":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileApplications.CanUndo == true)) 
						{
							this.FileApplications.ShiftPagesLocked(this.FileApplications.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableGridModel item in this.FileApplications.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileBrowseables":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileBrowseables.CanUndo == true)) 
						{
							this.FileBrowseables.ShiftPagesLocked(this.FileBrowseables.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (ShellItemModel item in this.FileBrowseables.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileImages":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileImages.CanUndo == true)) 
						{
							this.FileImages.MovePagesLocked(this.FileImages.VisiblePageCount, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (ImageItem item in this.FileImages.PageRows) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileMediaStreams":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileMediaStreams.CanGoNext == true)) 
						{
							this.FileMediaStreams.ShiftPagesLocked(this.FileMediaStreams.VisiblePageCount, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableItemList6 item in this.FileMediaStreams.MatchedItems) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileMessages":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileMessages.CanUndo == true)) 
						{
							this.FileMessages.ShiftWindowLocked(this.FileMessages.PagingThreshold, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (ItemGroup item in this.FileMessages.PageIndexes) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileExecutables":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileExecutables.HasNextPage == true)) 
						{
							this.FileExecutables.ShiftWindowLocked(this.FileExecutables.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (DocumentPage2 item in this.FileExecutables.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileLibrarys":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileLibrarys.CanUndo == true)) 
						{
							this.FileLibrarys.ShiftPagesLocked(this.FileLibrarys.PageOffset, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (TreeNode3 item in this.FileLibrarys.GroupedItems) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileCustomAppDatas":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileCustomAppDatas.CanUndo == true)) 
						{
							this.FileCustomAppDatas.ShiftPagesLocked(this.FileCustomAppDatas.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (StepSequencer item in this.FileCustomAppDatas.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileMicrosoftOffices":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileMicrosoftOffices.CanUndo == true)) 
						{
							this.FileMicrosoftOffices.ScrollPagesLocked(this.FileMicrosoftOffices.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (MicrosoftOfficeItem item in this.FileMicrosoftOffices.Selection) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileWebUrls":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileWebUrls.CanUndo == true)) 
						{
							this.FileWebUrls.ShiftPagesLocked(this.FileWebUrls.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (ListingPage item in this.FileWebUrls.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileWebUrlIEs":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileWebUrlIEs.CanUndo == true)) 
						{
							this.FileWebUrlIEs.ShiftPageWindow(this.FileWebUrlIEs.CurrentPageIndex5, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (DocumentPage item in this.FileWebUrlIEs.DisplayPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileImageExifs":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileImageExifs.CanUndo == true)) 
						{
							this.FileImageExifs.ShiftPagesLocked(this.FileImageExifs.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (ImageExifItem item in this.FileImageExifs.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileVectorGraphics":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileVectorGraphics.CanUndo == true)) 
						{
							this.FileVectorGraphics.MovePagesLocked(this.FileVectorGraphics.Offset, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableList item in this.FileVectorGraphics.Groups) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileAudioStreams":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileAudioStreams.CanUndo == true)) 
						{
							this.FileAudioStreams.ShiftPagesLocked(this.FileAudioStreams.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableFileList item in this.FileAudioStreams.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileVideoStreams":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileVideoStreams.CanUndo == true)) 
						{
							this.FileVideoStreams.ShiftPagesLocked(this.FileVideoStreams.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableItemList5 item in this.FileVideoStreams.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileCustomAudioStreams":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileCustomAudioStreams.CanUndo == true)) 
						{
							this.FileCustomAudioStreams.ShiftPagesLocked(this.FileCustomAudioStreams.MinimumRows, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableListControl item in this.FileCustomAudioStreams.Groups) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileCustomVideoStreams":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileCustomVideoStreams.CanUndo == true)) 
						{
							this.FileCustomVideoStreams.ShiftPagesLocked(this.FileCustomVideoStreams.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableItemList15 item in this.FileCustomVideoStreams.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "FileEMails":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.FileEMails.CanUndo == true)) 
						{
							this.FileEMails.ShiftPagesLocked(this.FileEMails.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (EMailItem item in this.FileEMails.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileApplications":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileApplications.CanUndo == true)) 
						{
							this.ExtFileApplications.ShiftPagesLocked(this.ExtFileApplications.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableGridModel item in this.ExtFileApplications.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileBrowseables":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileBrowseables.CanUndo == true)) 
						{
							this.ExtFileBrowseables.ShiftPagesLocked(this.ExtFileBrowseables.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (ShellItemModel item in this.ExtFileBrowseables.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileImages":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileImages.CanUndo == true)) 
						{
							this.ExtFileImages.MovePagesLocked(this.ExtFileImages.VisiblePageCount, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (ImageItem item in this.ExtFileImages.PageRows) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileMediaStreams":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileMediaStreams.CanGoNext == true)) 
						{
							this.ExtFileMediaStreams.ShiftPagesLocked(this.ExtFileMediaStreams.VisiblePageCount, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableItemList6 item in this.ExtFileMediaStreams.MatchedItems) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileMessages":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileMessages.CanUndo == true)) 
						{
							this.ExtFileMessages.ShiftWindowLocked(this.ExtFileMessages.PagingThreshold, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (ItemGroup item in this.ExtFileMessages.PageIndexes) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileExecutables":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileExecutables.HasNextPage == true)) 
						{
							this.ExtFileExecutables.ShiftWindowLocked(this.ExtFileExecutables.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (DocumentPage2 item in this.ExtFileExecutables.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileLibrarys":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileLibraries.CanUndo == true)) 
						{
							this.ExtFileLibraries.ShiftPagesLocked(this.ExtFileLibraries.PageOffset, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (TreeNode3 item in this.ExtFileLibraries.GroupedItems) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileCustomAppDatas":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileCustomAppDatas.CanUndo == true)) 
						{
							this.ExtFileCustomAppDatas.ShiftPagesLocked(this.ExtFileCustomAppDatas.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (StepSequencer item in this.ExtFileCustomAppDatas.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileMicrosoftOffices":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileMicrosoftOffices.CanUndo == true)) 
						{
							this.ExtFileMicrosoftOffices.ScrollPagesLocked(this.ExtFileMicrosoftOffices.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (MicrosoftOfficeItem item in this.ExtFileMicrosoftOffices.Selection) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileWebUrls":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileWebUrls.CanUndo == true)) 
						{
							this.ExtFileWebUrls.ShiftPagesLocked(this.ExtFileWebUrls.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (ListingPage item in this.ExtFileWebUrls.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileWebUrlIEs":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileWebUrlIEs.CanUndo == true)) 
						{
							this.ExtFileWebUrlIEs.ShiftPageWindow(this.ExtFileWebUrlIEs.CurrentPageIndex5, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (DocumentPage item in this.ExtFileWebUrlIEs.DisplayPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileImageExifs":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileImageExifs.CanUndo == true)) 
						{
							this.ExtFileImageExifs.ShiftPagesLocked(this.ExtFileImageExifs.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (ImageExifItem item in this.ExtFileImageExifs.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileVectorGraphics":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileVectorGraphics.CanUndo == true)) 
						{
							this.ExtFileVectorGraphics.MovePagesLocked(this.ExtFileVectorGraphics.Offset, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableList item in this.ExtFileVectorGraphics.Groups) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileAudioStreams":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileAudioStreams.CanUndo == true)) 
						{
							this.ExtFileAudioStreams.ShiftPagesLocked(this.ExtFileAudioStreams.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableFileList item in this.ExtFileAudioStreams.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileVideoStreams":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileVideoStreams.CanUndo == true)) 
						{
							this.ExtFileVideoStreams.ShiftPagesLocked(this.ExtFileVideoStreams.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableItemList5 item in this.ExtFileVideoStreams.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileCustomAudioStreams":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileCustomAudioStreams.CanUndo == true)) 
						{
							this.ExtFileCustomAudioStreams.ShiftPagesLocked(this.ExtFileCustomAudioStreams.MinimumRows, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableListControl item in this.ExtFileCustomAudioStreams.Groups) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileCustomVideoStreams":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileCustomVideoStreams.CanUndo == true)) 
						{
							this.ExtFileCustomVideoStreams.ShiftPagesLocked(this.ExtFileCustomVideoStreams.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (SortableItemList15 item in this.ExtFileCustomVideoStreams.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Ext_FileEMails":
					if ((FileSystemSyncView.IsInitialized == true)) 
					{
						values = new System.Collections.Generic.List<IPageSource>();
						if ((this.ExtFileEMails.CanUndo == true)) 
						{
							this.ExtFileEMails.ShiftPagesLocked(this.ExtFileEMails.PageIndex, out isSynced);
							if ((isSynced == true)) 
							{
								foreach (EMailItem item in this.ExtFileEMails.LoadedPages) 
								{
									IPageSource entity = item;
									values.Add(entity);
								}
							}
						}
						if ((isSynced == true)) 
						{
							return values.ToArray();
						}
						else 
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				case "Entries":
					values = new System.Collections.Generic.List<IPageSource>();
					if ((this.Entries.CanUndo == true)) 
					{
						this.Entries.ShiftPagesLocked(this.Entries.PageIndex, out isSynced);
						if ((isSynced == true)) 
						{
							foreach (FileListView11 item in this.Entries.LoadedPages) 
							{
								IPageSource entity = item;
								values.Add(entity);
							}
						}
					}
					if ((isSynced == true)) 
					{
						return values.ToArray();
					}
					else 
					{
						return null;
					}
				default:
					return new IPageSource[0];
			}
		}
	}
}
