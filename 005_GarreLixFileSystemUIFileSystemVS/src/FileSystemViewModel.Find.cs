/*
 * Maps a section name onto one of this view model's page collections and returns page sources from
 * it, in two ways. Find can bind the chosen collection to a PageHost as its DataSource, then reads
 * that collection's current pages, and for most names then calls OnUnloaded on the current folder
 * of Page. FindByName leaves the host and Page alone: it asks the collection to load or shift, and
 * copies the resulting entries into a new array. Every name starting with Ext_File is served only
 * while FileSystemSyncView.IsInitialized is true, and otherwise yields null. Both methods return
 * an empty array for a name that matches no case, so callers must tell apart three results: pages,
 * null and empty.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemViewModel : System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the page sources of the collection selected by name. The match is the C# string
        /// switch, an ordinal and case-sensitive comparison, so "filelinks" or a null name matches
        /// nothing and reaches the empty-array return at the end. A null host is allowed and only
        /// skips the DataSource binding; the pages are read and returned either way. For example,
        /// Find(null, "FileLinks", false) returns FileLinks.GetVisiblePages() and leaves every host
        /// untouched.
        /// </summary>
        public IPageSource[] Find(PageHost host, string name, bool Refresh)
        {
            // The case labels are the names callers pass, and they are not always the property
            // they select. "AccessSecuritys" selects AccessSecurities, "FolderEntrys" selects
            // FolderEntries and "Files" selects Files2. The label strings must keep their exact
            // spelling for existing callers to keep matching.
            switch (name)
            {
                // This case and the nine after it, through FolderLinks, have no initialization
                // gate. Each one binds the host, reads GetVisiblePages and then notifies the
                // current folder, in that order.
                case "AccessSecuritys":
                    {
                        // The binding comes before the read. If GetVisiblePages throws, the host
                        // has already been switched to AccessSecurities and the exception leaves
                        // this method with no pages returned.
                        if (host != null)
                            host.DataSource = this.AccessSecurities;

                        IPageSource[] pages;
                        // The array from GetVisiblePages is returned as it is. This method neither
                        // copies nor filters it, so whatever that method returns, including null
                        // or an empty array, reaches the caller unchanged.
                        pages = this.AccessSecurities.GetVisiblePages();

                        // OnUnloaded runs only after the host binding and the read, so the current
                        // folder is notified once the pages are in hand. When Page is null the
                        // call is skipped and the pages are still returned.
                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                // Ext_AccessSecuritys and Ext_Folder_FileNodes carry the Ext_ prefix but are not
                // checked against FileSystemSyncView.IsInitialized. Only the Ext_File names
                // further down are gated.
                case "Ext_AccessSecuritys":
                    {
                        // ExtAccessSecurities is a separate collection from AccessSecurities.
                        // Binding one leaves the other as it was, and the host shows only the last
                        // collection bound.
                        if (host != null)
                            host.DataSource = this.ExtAccessSecurities;

                        IPageSource[] pages;
                        pages = this.ExtAccessSecurities.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                // Selects ExtFolderFileNodes with the same bind, read and notify order. FindByName
                // treats this collection differently: it calls LoadRange and adds the entries as
                // ShellItemsPanel values.
                case "Ext_Folder_FileNodes":
                    {
                        if (host != null)
                            host.DataSource = this.ExtFolderFileNodes;

                        IPageSource[] pages;
                        pages = this.ExtFolderFileNodes.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                // For example, Find(host, "FileBackupDomains", true) sets host.DataSource to
                // FileBackupDomains, returns FileBackupDomains.GetVisiblePages(), and calls
                // Page.CurrentFolder.OnUnloaded() when Page is set.
                case "FileBackupDomains":
                    {
                        if (host != null)
                            host.DataSource = this.FileBackupDomains;

                        IPageSource[] pages;
                        pages = this.FileBackupDomains.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                // FileDataFeedAgents follows the ungated pattern: the bind is skipped only for a
                // null host, and the notification is skipped only for a null Page.
                case "FileDataFeedAgents":
                    {
                        if (host != null)
                            host.DataSource = this.FileDataFeedAgents;

                        IPageSource[] pages;
                        pages = this.FileDataFeedAgents.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                // FileLinks, like the other cases, returns from inside its block, so control never
                // falls through into the next label.
                case "FileLinks":
                    {
                        if (host != null)
                            host.DataSource = this.FileLinks;

                        IPageSource[] pages;
                        pages = this.FileLinks.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                // The label is "FolderEntrys", while the property it selects is FolderEntries.
                case "FolderEntrys":
                    {
                        if (host != null)
                            host.DataSource = this.FolderEntries;

                        IPageSource[] pages;
                        pages = this.FolderEntries.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                // The label ends in a triple s, "FolderEntryAccesss", and must be passed exactly
                // so to select FolderEntryAccesses.
                case "FolderEntryAccesss":
                    {
                        if (host != null)
                            host.DataSource = this.FolderEntryAccesses;

                        IPageSource[] pages;
                        pages = this.FolderEntryAccesses.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                // FolderEntryNotes is bound and read in the same order as the cases above. The
                // pages come from GetVisiblePages.
                case "FolderEntryNotes":
                    {
                        if (host != null)
                            host.DataSource = this.FolderEntryNotes;

                        IPageSource[] pages;
                        pages = this.FolderEntryNotes.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                // FolderLinks is the last case without a gate. Every case from here down to
                // Ext_FileEMails first checks FileSystemSyncView.IsInitialized.
                case "FolderLinks":
                    {
                        if (host != null)
                            host.DataSource = this.FolderLinks;

                        IPageSource[] pages;
                        pages = this.FolderLinks.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                case "Ext_FileApplications":
                    // The check reads FileSystemSyncView.IsInitialized afresh on each call. When
                    // it is false the method returns null at once: the host keeps its previous
                    // DataSource, ExtFileApplications is not read, and OnUnloaded is not called.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileApplications;

                        IPageSource[] pages;
                        pages = this.ExtFileApplications.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    // This case returns null rather than an empty array. That lets a caller tell a
                    // gated, not-yet-initialized name apart from an unknown one, which gets an
                    // empty array.
                    return null;
                // Ext_FileBrowseables, when the gate is open, runs the same bind, read and notify
                // steps as the ungated cases.
                case "Ext_FileBrowseables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileBrowseables;

                        IPageSource[] pages;
                        pages = this.ExtFileBrowseables.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // Ext_FileImages is gated like its neighbours. Its pages come from a different
                // method from the rest.
                case "Ext_FileImages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileImages;

                        IPageSource[] pages;
                        // For this collection the pages come from GetSelectedPages, not
                        // GetVisiblePages. The caller receives whatever that method returns for
                        // ExtFileImages.
                        pages = this.ExtFileImages.GetSelectedPages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // ExtFileMediaStreams is read with GetVisiblePages. In FindByName the same
                // collection is the one gated on CanGoNext and enumerated through MatchedItems.
                case "Ext_FileMediaStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileMediaStreams;

                        IPageSource[] pages;
                        pages = this.ExtFileMediaStreams.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // Ext_FileMessages returns null while the sync view is not initialized. Otherwise
                // it binds ExtFileMessages and returns its pages.
                case "Ext_FileMessages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileMessages;

                        IPageSource[] pages;
                        // ExtFileMessages supplies its pages through GetWindowPages, one of
                        // several getter methods used across these cases.
                        pages = this.ExtFileMessages.GetWindowPages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // Ext_FileExecutables is gated on FileSystemSyncView.IsInitialized like the other
                // Ext_File names.
                case "Ext_FileExecutables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileExecutables;

                        IPageSource[] pages;
                        // ExtFileExecutables is read with GetLoadedPages, the same getter the
                        // Folders case uses.
                        pages = this.ExtFileExecutables.GetLoadedPages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // The label is spelled "Ext_FileLibrarys", and it selects ExtFileLibraries.
                case "Ext_FileLibrarys":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileLibraries;

                        IPageSource[] pages;
                        pages = this.ExtFileLibraries.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // ExtFileCustomAppDatas is bound and read with GetVisiblePages once the gate
                // passes.
                case "Ext_FileCustomAppDatas":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileCustomAppDatas;

                        IPageSource[] pages;
                        pages = this.ExtFileCustomAppDatas.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // ExtFileMicrosoftOffices follows the standard gated sequence: check the gate,
                // bind the host, read GetVisiblePages, then notify the current folder.
                case "Ext_FileMicrosoftOffices":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileMicrosoftOffices;

                        IPageSource[] pages;
                        pages = this.ExtFileMicrosoftOffices.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // Ext_FileWebUrls and Ext_FileWebUrlIEs are separate labels that select separate
                // collections.
                case "Ext_FileWebUrls":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileWebUrls;

                        IPageSource[] pages;
                        pages = this.ExtFileWebUrls.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                case "Ext_FileWebUrlIEs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileWebUrlIEs;

                        IPageSource[] pages;
                        // ExtFileWebUrlIEs hands back its pages through GetDisplayPages rather
                        // than GetVisiblePages.
                        pages = this.ExtFileWebUrlIEs.GetDisplayPages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // ExtFileImageExifs is bound and read only while the gate is open. With the gate
                // closed the result is null.
                case "Ext_FileImageExifs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileImageExifs;

                        IPageSource[] pages;
                        pages = this.ExtFileImageExifs.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // ExtFileVectorGraphics returns its visible pages. In FindByName, by contrast, it
                // is enumerated through Groups.
                case "Ext_FileVectorGraphics":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileVectorGraphics;

                        IPageSource[] pages;
                        pages = this.ExtFileVectorGraphics.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // ExtFileAudioStreams and ExtFileCustomAudioStreams are distinct collections
                // selected by distinct labels.
                case "Ext_FileAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileAudioStreams;

                        IPageSource[] pages;
                        pages = this.ExtFileAudioStreams.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // ExtFileVideoStreams follows the same gated bind, read and notify order.
                case "Ext_FileVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileVideoStreams;

                        IPageSource[] pages;
                        pages = this.ExtFileVideoStreams.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // ExtFileCustomAudioStreams is read with GetVisiblePages. FindByName instead
                // passes it MinimumRows and enumerates its Groups.
                case "Ext_FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileCustomAudioStreams;

                        IPageSource[] pages;
                        pages = this.ExtFileCustomAudioStreams.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // ExtFileCustomVideoStreams follows the gated pattern unchanged.
                case "Ext_FileCustomVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileCustomVideoStreams;

                        IPageSource[] pages;
                        pages = this.ExtFileCustomVideoStreams.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // Ext_FileEMails is the last gated case. As with the others, a closed gate yields
                // null and leaves the host and current folder untouched.
                case "Ext_FileEMails":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (host != null)
                            host.DataSource = this.ExtFileEMails;

                        IPageSource[] pages;
                        pages = this.ExtFileEMails.GetVisiblePages();

                        if (this.Page != null)
                            this.Page.CurrentFolder.OnUnloaded();

                        return pages;
                    }
                    return null;
                // "Files" selects Files2. Unlike the cases above, this case never calls
                // Page.CurrentFolder.OnUnloaded, so Page is not consulted at all. It is also not
                // gated on initialization.
                case "Files":
                    {
                        if (host != null)
                            host.DataSource = this.Files2;

                        IPageSource[] pages;
                        pages = this.Files2.GetVisiblePages();

                        return pages;
                    }
                // Folders is ungated and, like Files, skips the current-folder notification. Its
                // pages come from GetLoadedPages.
                case "Folders":
                    {
                        if (host != null)
                            host.DataSource = this.Folders;

                        IPageSource[] pages;
                        pages = this.Folders.GetLoadedPages();

                        return pages;
                    }
            }

            // Reached only when name matches no label, which includes a null name. A new
            // zero-length array is returned, never null, and neither the host nor Page is touched.
            return new IPageSource[0];
        }

        /// <summary>
        /// Builds a fresh array of page sources for the named collection without binding any host.
        /// Each case checks a guard property on the collection. Only when the guard is true does it
        /// call a load or shift method that reports success through an out flag, and then it copies
        /// that collection's entries. Results: the copied entries on success, null when the load
        /// reports failure or an Ext_File gate is closed, an empty array when the guard is false,
        /// and an empty array for an unknown name.
        /// </summary>
        public IPageSource[] FindByName(string name)
        {
            // loaded starts true so that a false guard returns an empty array, not null. For
            // example, if FileLinks.CanUndo is false, no load runs, items stays empty, and loaded
            // ? items.ToArray() : null gives a zero-length array.
            bool loaded = true;
            // These locals are shared by every case, but only one case runs per call. Each case
            // that uses items assigns it a new list before use, so nothing carries over between
            // calls.
            System.Collections.Generic.List<IPageSource> items;
            IPageSource item;
            // panel is typed ShellItemsPanel and is used only by the Ext_Folder_FileNodes and
            // Files cases. Its entries are converted to ShellItemsPanel and then added to a List
            // of IPageSource, so ShellItemsPanel must be implicitly convertible to IPageSource.
            ShellItemsPanel panel;
            // Uses the same case-sensitive labels as Find. Note, though, that the guard, the load
            // method, its argument and the enumerated property differ from case to case.
            switch (name)
            {
                case "AccessSecuritys":
                    {
                        // A new list is made for each call, and ToArray copies it into a new
                        // array. The caller owns the result, and later changes to the collection
                        // do not alter it.
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        // This case is guarded by CanGoNext, not CanUndo. When it is false, loaded
                        // keeps its initial true and the return gives an empty array.
                        if (this.AccessSecurities.CanGoNext)
                        {
                            {
                                // LoadWindow overwrites loaded through the out parameter, here
                                // with AccessSecurities.PageWindow as the argument. Whatever it
                                // reports decides between the copied entries and null.
                                this.AccessSecurities.LoadWindow(this.AccessSecurities.PageWindow, out loaded);

                                if (loaded)
                                {
                                    // Entries come from SubGroups, not from the collection's
                                    // pages, and each one is assigned to item. That assignment
                                    // requires each entry to convert implicitly to IPageSource.
                                    foreach (var entry in this.AccessSecurities.SubGroups)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        // When loaded is false the list is discarded and null is returned, even if
                        // it is empty. For example, a guard of true with a load reporting false
                        // gives null, while a load reporting true with three SubGroups gives an
                        // array of three.
                        return loaded ? items.ToArray() : null;
                    }
                // ExtAccessSecurities uses the same CanGoNext, LoadWindow(PageWindow) and
                // SubGroups shape as AccessSecurities, and it is not gated on initialization.
                case "Ext_AccessSecuritys":
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtAccessSecurities.CanGoNext)
                        {
                            {
                                this.ExtAccessSecurities.LoadWindow(this.ExtAccessSecurities.PageWindow, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtAccessSecurities.SubGroups)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                // ExtFolderFileNodes is guarded by CanUndo and loaded with
                // LoadRange(VisiblePageCount). Its VisiblePages entries pass through panel, as
                // ShellItemsPanel, before being added.
                case "Ext_Folder_FileNodes":
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFolderFileNodes.CanUndo)
                        {
                            {
                                this.ExtFolderFileNodes.LoadRange(this.ExtFolderFileNodes.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFolderFileNodes.VisiblePages)
                                    {
                                        // The assignment to panel needs each entry to convert to
                                        // ShellItemsPanel, and the Add then needs ShellItemsPanel
                                        // to convert to IPageSource.
                                        panel = entry;
                                        items.Add(panel);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                // This is the common shape for most remaining cases: the CanUndo guard, then
                // ShiftWindowLocked with VisiblePageCount and loaded as its out flag, then a copy
                // of VisiblePages.
                case "FileBackupDomains":
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.FileBackupDomains.CanUndo)
                        {
                            {
                                // The out flag from ShiftWindowLocked replaces the initial true,
                                // so from this point the result depends only on what this call
                                // reports.
                                this.FileBackupDomains.ShiftWindowLocked(this.FileBackupDomains.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.FileBackupDomains.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                // FileDataFeedAgents uses the common CanUndo, ShiftWindowLocked(VisiblePageCount)
                // and VisiblePages shape.
                case "FileDataFeedAgents":
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.FileDataFeedAgents.CanUndo)
                        {
                            {
                                this.FileDataFeedAgents.ShiftWindowLocked(this.FileDataFeedAgents.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.FileDataFeedAgents.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                // FileLinks uses the common shape. When CanUndo is true but the shift reports
                // false, the result is null.
                case "FileLinks":
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.FileLinks.CanUndo)
                        {
                            {
                                this.FileLinks.ShiftWindowLocked(this.FileLinks.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.FileLinks.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                // The "FolderEntrys" label selects FolderEntries, which is shifted by its
                // VisiblePageCount before its VisiblePages are copied.
                case "FolderEntrys":
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.FolderEntries.CanUndo)
                        {
                            {
                                this.FolderEntries.ShiftWindowLocked(this.FolderEntries.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.FolderEntries.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                // FolderEntryAccesses is shifted by PageWindow instead of VisiblePageCount, and
                // its VisiblePages are then copied.
                case "FolderEntryAccesss":
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.FolderEntryAccesses.CanUndo)
                        {
                            {
                                this.FolderEntryAccesses.ShiftWindowLocked(this.FolderEntryAccesses.PageWindow, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.FolderEntryAccesses.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                case "FolderEntryNotes":
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.FolderEntryNotes.CanUndo)
                        {
                            {
                                this.FolderEntryNotes.ShiftWindowLocked(this.FolderEntryNotes.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.FolderEntryNotes.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                // FolderLinks calls ShiftPagesLocked instead of ShiftWindowLocked, still with
                // VisiblePageCount.
                case "FolderLinks":
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.FolderLinks.CanUndo)
                        {
                            {
                                this.FolderLinks.ShiftPagesLocked(this.FolderLinks.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.FolderLinks.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                case "Ext_FileApplications":
                    // From here to Ext_FileEMails a closed FileSystemSyncView gate returns null
                    // before any list is made. That null looks the same to the caller as a failed
                    // load.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileApplications.CanUndo)
                        {
                            {
                                this.ExtFileApplications.ShiftWindowLocked(this.ExtFileApplications.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileApplications.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileBrowseables follows the common CanUndo,
                // ShiftWindowLocked(VisiblePageCount) and VisiblePages shape behind the gate.
                case "Ext_FileBrowseables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileBrowseables.CanUndo)
                        {
                            {
                                this.ExtFileBrowseables.ShiftWindowLocked(this.ExtFileBrowseables.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileBrowseables.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileImages calls MovePagesLocked with VisiblePageCount and copies PageRows
                // rather than VisiblePages.
                case "Ext_FileImages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileImages.CanUndo)
                        {
                            {
                                this.ExtFileImages.MovePagesLocked(this.ExtFileImages.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileImages.PageRows)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileMediaStreams is guarded by CanGoNext, shifted by VisiblePageCount, and
                // copies MatchedItems.
                case "Ext_FileMediaStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileMediaStreams.CanGoNext)
                        {
                            {
                                this.ExtFileMediaStreams.ShiftWindowLocked(this.ExtFileMediaStreams.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileMediaStreams.MatchedItems)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileMessages is shifted by PagingThreshold and copies PageIndexes. Each index
                // entry must still convert to IPageSource for the assignment to item.
                case "Ext_FileMessages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileMessages.CanUndo)
                        {
                            {
                                this.ExtFileMessages.ShiftWindowLocked(this.ExtFileMessages.PagingThreshold, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileMessages.PageIndexes)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileExecutables is guarded by HasNextPage, shifted by its PageIndex, and
                // copies LoadedPages. A false HasNextPage gives an empty array.
                case "Ext_FileExecutables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileExecutables.HasNextPage)
                        {
                            {
                                this.ExtFileExecutables.ShiftWindowLocked(this.ExtFileExecutables.PageIndex, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileExecutables.LoadedPages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // The "Ext_FileLibrarys" label selects ExtFileLibraries. ShiftPagesLocked runs
                // with PageOffset, and the entries come from GroupedItems.
                case "Ext_FileLibrarys":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileLibraries.CanUndo)
                        {
                            {
                                this.ExtFileLibraries.ShiftPagesLocked(this.ExtFileLibraries.PageOffset, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileLibraries.GroupedItems)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileCustomAppDatas uses the common shape behind the initialization gate.
                case "Ext_FileCustomAppDatas":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileCustomAppDatas.CanUndo)
                        {
                            {
                                this.ExtFileCustomAppDatas.ShiftWindowLocked(this.ExtFileCustomAppDatas.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileCustomAppDatas.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileMicrosoftOffices calls ScrollPagesLocked with PageIndex and copies
                // Selection, so the result holds the entries of Selection after that call.
                case "Ext_FileMicrosoftOffices":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileMicrosoftOffices.CanUndo)
                        {
                            {
                                this.ExtFileMicrosoftOffices.ScrollPagesLocked(this.ExtFileMicrosoftOffices.PageIndex, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileMicrosoftOffices.Selection)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileWebUrls uses the common CanUndo, ShiftWindowLocked(VisiblePageCount) and
                // VisiblePages shape.
                case "Ext_FileWebUrls":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileWebUrls.CanUndo)
                        {
                            {
                                this.ExtFileWebUrls.ShiftWindowLocked(this.ExtFileWebUrls.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileWebUrls.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileWebUrlIEs calls ShiftPageWindow with CurrentPageIndex5 and copies
                // DisplayPages. This pairs with Find, which reads it through GetDisplayPages.
                case "Ext_FileWebUrlIEs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileWebUrlIEs.CanUndo)
                        {
                            {
                                this.ExtFileWebUrlIEs.ShiftPageWindow(this.ExtFileWebUrlIEs.CurrentPageIndex5, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileWebUrlIEs.DisplayPages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileImageExifs uses the common shape. A closed gate, a failed shift, or a
                // false CanUndo give null, null and an empty array respectively.
                case "Ext_FileImageExifs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileImageExifs.CanUndo)
                        {
                            {
                                this.ExtFileImageExifs.ShiftWindowLocked(this.ExtFileImageExifs.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileImageExifs.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileVectorGraphics calls MovePagesLocked with Offset and copies Groups rather
                // than VisiblePages.
                case "Ext_FileVectorGraphics":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileVectorGraphics.CanUndo)
                        {
                            {
                                this.ExtFileVectorGraphics.MovePagesLocked(this.ExtFileVectorGraphics.Offset, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileVectorGraphics.Groups)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileAudioStreams uses the common shape behind the gate.
                case "Ext_FileAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileAudioStreams.CanUndo)
                        {
                            {
                                this.ExtFileAudioStreams.ShiftWindowLocked(this.ExtFileAudioStreams.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileAudioStreams.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileVideoStreams uses the common shape behind the gate.
                case "Ext_FileVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileVideoStreams.CanUndo)
                        {
                            {
                                this.ExtFileVideoStreams.ShiftWindowLocked(this.ExtFileVideoStreams.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileVideoStreams.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileCustomAudioStreams is shifted by MinimumRows and copies Groups.
                case "Ext_FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileCustomAudioStreams.CanUndo)
                        {
                            {
                                this.ExtFileCustomAudioStreams.ShiftWindowLocked(this.ExtFileCustomAudioStreams.MinimumRows, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileCustomAudioStreams.Groups)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileCustomVideoStreams keeps the common VisiblePageCount and VisiblePages
                // pairing, unlike its audio counterpart above.
                case "Ext_FileCustomVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileCustomVideoStreams.CanUndo)
                        {
                            {
                                this.ExtFileCustomVideoStreams.ShiftWindowLocked(this.ExtFileCustomVideoStreams.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileCustomVideoStreams.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // ExtFileEMails is the last gated case and uses the common shape.
                case "Ext_FileEMails":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.ExtFileEMails.CanUndo)
                        {
                            {
                                this.ExtFileEMails.ShiftWindowLocked(this.ExtFileEMails.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.ExtFileEMails.VisiblePages)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                    else
                        return null;
                // The "Files" label selects Files2. It is not gated, calls LoadRange with
                // VisiblePageCount, and adds its VisiblePages through the ShellItemsPanel local
                // panel, as the Ext_Folder_FileNodes case does.
                case "Files":
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.Files2.CanUndo)
                        {
                            {
                                this.Files2.LoadRange(this.Files2.VisiblePageCount, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.Files2.VisiblePages)
                                    {
                                        panel = entry;
                                        items.Add(panel);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
                // Folders is not gated. It calls MovePagesSynchronized with MinPages and copies
                // PageIndexes.
                case "Folders":
                    {
                        items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource>();

                        if (this.Folders.CanUndo)
                        {
                            {
                                this.Folders.MovePagesSynchronized(this.Folders.MinPages, out loaded);

                                if (loaded)
                                {
                                    foreach (var entry in this.Folders.PageIndexes)
                                    {
                                        item = entry;
                                        items.Add(item);
                                    }
                                }
                            }
                        }
                        return loaded ? items.ToArray() : null;
                    }
            }

            // Reached only for a name that matches no label, including null. It returns a new
            // zero-length array and never null, so an unknown name can be told apart from a failed
            // load or a closed gate.
            return new IPageSource[0];
        }

    }
}
