#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.ComponentModel;
	using System.Data.Linq;
	using System.Windows;
	using System.Windows.Threading;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

    public partial class FileItemView:DependencyObject,IDocumentEntity,INotifyPropertyChanging,INotifyPropertyChanged {
		/// <summary>
		/// The getter reads Record2.AccessedDate. The setter writes through the
		/// AccessedDateProperty dependency property rather than a plain field, so WPF change
		/// notification and bindings on Record2 see the new value.
		/// </summary>
		public Nullable<DateTime> CreatedOn {
            get {
                return this.Record2.AccessedDate;
			}
			set {
				this.Record2.SetValue(DateSettingsView.AccessedDateProperty, value); 
			}
		}
		/// <summary>
		/// The getter reads Record2.ModifiedDate, and the setter writes through
		/// ModifiedDateProperty so that bindings on Record2 are notified.
		/// </summary>
		public Nullable<DateTime> UpdatedOn {
			get {
                return this.Record2.ModifiedDate;
			}
			set {
				this.Record2.SetValue(DateSettingsView.ModifiedDateProperty, value); 
			}
		}
		/// <summary>
		/// Only relabels the DateTimeKind and never shifts the ticks. With frm true, a Utc value is
		/// returned as is and any other kind is marked Utc, so 10:00 Local becomes 10:00 Utc. With
		/// frm false, every value comes back as Unspecified with the same clock time.
		/// </summary>
		private DateTime ConvertDateKind(DateTime dt, bool frm) {
			if (dt.Kind == DateTimeKind.Utc) {
				if (frm) {
					return dt;
				}
				else {
					return DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
				}
			}
			else {
				if (frm) {
					return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
				}
				else {
					return DateTime.SpecifyKind(dt, DateTimeKind.Unspecified);
				}
			}
		}
		/// <summary>
		/// Lifts the DateTime overload to nullable values. Null passes straight through unchanged,
		/// and a present value is relabeled as described for the other overload.
		/// </summary>
		private Nullable<DateTime> ConvertDateKind(Nullable<DateTime> dt, bool frm) {
            if (!dt.HasValue)
                return dt;
			return new Nullable<DateTime>(this.ConvertDateKind(dt.Value, frm));
		}
        /// <summary>
        /// Returns the cached page only while it exists and its Data, cast to RecordBase, is not
        /// dirty. Otherwise it looks the page up again by Description, so a page with unsaved edits
        /// is re-fetched on every read. The cast throws if Data is not a RecordBase.
        /// </summary>
        public FileSystemDataSource CurrentPage {
            get {
                if ((currentPage != null) && (!((RecordBase)(currentPage.Data)).IsDirty))
                    return currentPage;
				else {
					// The lookup result replaces the cache even when it is null, so the next read
					// searches again.
					currentPage = FileSystemSyncView.ItemSource.FindItem(Description);
					return currentPage;
				}
			}
			// Pushes the new page's Data into whichever DataContext shape is active before caching
			// it. value must not be null, because value.Data is read first.
			set {
                // The `as` casts yield null if DataContext is the other shape, and that makes the
                // assignment throw. The same rule holds for every DataContext branch below.
                if(!FileSystemSyncView.IsInitialized)
                    (DataContext as AccessKeyEntry).CurrentPage = value.Data as ActiveRecord;
                else
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).CurrentPage = value.Data as ItemContainer;
				currentPage = value;
			}
		}
        /// <summary>
        /// Always puts CurrentPage first in the result. Enumerable.Union keeps first occurrences
        /// and removes duplicates by default equality. If CurrentPage is already in AdditionalItems
        /// it appears once, and repeated entries in AdditionalItems also collapse.
        /// </summary>
        public virtual IDocumentEntity[] Children {
            get {
                IDocumentEntity[] e;
				// A null or empty AdditionalItems array skips the Union and returns a one-element
				// array.
				if ((this.AdditionalItems == null) || (this.AdditionalItems.Length == 0)) {
                    e = new IDocumentEntity[1];
                    e[0] = this.CurrentPage;
                    return e;
				}
				else {
                    e = new IDocumentEntity[1];
                    e[0] = this.CurrentPage;
                    return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Union(e, this.AdditionalItems));
				}
            }
        }
        /// <summary>
        /// Only invalidates state and writes nothing itself. For each record kind in kinds, or for
        /// every kind when kinds is null, it drops the local view so the next property read
        /// rebuilds it, and it flags the matching DataContext collection for reload. An empty array
        /// matches nothing and changes nothing.
        /// </summary>
        public virtual void Save(RecordKind[] kinds = null) {
            if ((kinds == null) || System.Linq.Enumerable.Contains(kinds,RecordKind.Value14)) {
				this.fileIdsCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsFileIdsLoaded = false;
				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).FileIdsStale = true;
                }
			}
            if ((kinds == null) || System.Linq.Enumerable.Contains(kinds,RecordKind.Value66)) {
                this.commentsLoader = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsBackupsChanged = true;
				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).BackupsStale = true;
                }
			}
            // Value14 is tested twice. The first block resets fileIdsCache and this one resets
            // pagesLoader, so saving Value14 invalidates both FileIds and Pages.
            if ((kinds == null) || System.Linq.Enumerable.Contains(kinds,RecordKind.Value14)) {
                this.pagesLoader = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsPagesLoaded = false;
				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).PagesStale = true;
                }
			}
            if ((kinds == null) || System.Linq.Enumerable.Contains(kinds,RecordKind.Value34)) {
                this.linksCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsLinksLoaded = false;
				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).LinksStale = true;
                }
			}
            if ((kinds == null) || System.Linq.Enumerable.Contains(kinds,RecordKind.Value75)) {
                this.statusesLoader = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsEntriesChanged = true;
				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).EntriesStale = true;
                }
			}

            if ((kinds == null) || System.Linq.Enumerable.Contains(kinds,RecordKind.Value39)) {
                this.dataStreamsCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsDataStreamsLoaded = false;
				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).DataStreamsStale = true;
                }
			}
            if ((kinds == null) || System.Linq.Enumerable.Contains(kinds,RecordKind.Value40)) {
                this.notesCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsNotesLoaded = false;
				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).NotesStale = true;
                }
			}
            // From here on, the kinds only flag the AccessKeyEntry shape. When IsInitialized is
            // true, only the local cache is dropped.
            if ((kinds == null) || System.Linq.Enumerable.Contains(kinds,RecordKind.Value12)) {
                this.applicationsCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsApplicationsLoaded = false;
				}

            }
            if ((kinds == null) || System.Linq.Enumerable.Contains(kinds,RecordKind.Value17)) {
                this.browseablesCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsBrowseablesLoaded = false;
				}

            }
            if ((kinds == null) || System.Linq.Enumerable.Contains(kinds,RecordKind.Value30)) {
                this.imagesCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsImagesLoaded = false;
				}

            }
            if ((kinds == null) || System.Linq.Enumerable.Contains(kinds,RecordKind.Value35)) {
                this.mediaStreamsCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsMediaStreamsLoaded = false;
				}

            }
            if ((kinds == null) || System.Linq.Enumerable.Contains(kinds,RecordKind.Value36)) {
                this.historiesLoader = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsHistoriesLoaded = false;
				}

            }
        }

            /// <summary>
            /// Unlike Save, this runs unconditionally for every collection. For most of them it
            /// also empties the AccessKeyEntry collections with Clear, or sets the FileSystemItem
            /// collections to null. Backups and Entries only get their change flags set.
            /// </summary>
            public virtual void Discard() {
                this.fileIdsCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsFileIdsLoaded = false;
                    (DataContext as AccessKeyEntry).FileIds.Clear();
				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).FileIds = null;
                }
                this.commentsLoader = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsBackupsChanged = true;

				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).Backups = null;
                }
                this.pagesLoader = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsPagesLoaded = false;
                    (DataContext as AccessKeyEntry).Pages.Clear();
				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).Pages = null;
                }
                this.linksCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsLinksLoaded = false;
                    (DataContext as AccessKeyEntry).Links.Clear();
				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).Links = null;
                }
                // In the FileSystemItem branch, Entries is marked stale rather than set to null,
                // as it is in Save.
                this.statusesLoader = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsEntriesChanged = true;

				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).EntriesStale = true;
                }

                this.dataStreamsCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsDataStreamsLoaded = false;
                    (DataContext as AccessKeyEntry).DataStreams.Clear();
				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).DataStreams = null;
                }
                this.notesCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsNotesLoaded = false;
                    (DataContext as AccessKeyEntry).Notes.Clear();
				} else {
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).Notes = null;
                }
                // Applications, Browseables, Images, MediaStreams and Histories have no
                // FileSystemItem branch, so with IsInitialized true only the local cache is
                // dropped.
                this.applicationsCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsApplicationsLoaded = false;
                    (DataContext as AccessKeyEntry).Applications.Clear();
				}
                this.browseablesCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsBrowseablesLoaded = false;
                    (DataContext as AccessKeyEntry).Browseables.Clear();
				}
                this.imagesCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsImagesLoaded = false;
                    (DataContext as AccessKeyEntry).Images.Clear();
				}
                this.mediaStreamsCache = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsMediaStreamsLoaded = false;
                    (DataContext as AccessKeyEntry).MediaStreams.Clear();
				}
                this.historiesLoader = null;
                if(!FileSystemSyncView.IsInitialized) {
                    (DataContext as AccessKeyEntry).IsHistoriesLoaded = false;
                    (DataContext as AccessKeyEntry).Histories.Clear();
				}
            }
        /// <summary>
        /// Lazy property: the first read, or any read after the cache is reset, runs LoadItems with
        /// the filter-derived or default sizes. Assigning null is the only way to reset the cache
        /// through the setter, and non-null assignments are ignored.
        /// </summary>
        public BackupPageView FileIds {
            get {
                if (this.fileIdsCache == null)
                    this.LoadItems();
                return this.fileIdsCache;
			}
            set {
                if(value == null)
                    this.fileIdsCache = null;
            }
        }

        /// <summary>
        /// Takes both sizes from the page's active filter when one exists. Otherwise it passes 20
        /// as the first argument and 50 as the second, without Refresh, so an existing cache is
        /// kept.
        /// </summary>
        public void LoadItems() {
            if(this.page != null && this.page.ActiveFilter != null)
                this.LoadItems(this.page.ActiveFilter.VisiblePageCount,this.page.ActiveFilter.CurrentPageIndex, false);
            else
                this.LoadItems(20,50, false);
		}

        /// <summary>
        /// The first argument sets both VisiblePageCount and PagesPerFetch, and the second sets
        /// CurrentPageIndex. Each is assigned only when it differs from the current value. The view
        /// is then bound to the DataContext collection and reloaded.
        /// </summary>
        public void LoadItems(int pageIndex, int pageSize, bool Refresh) {
            // Without Refresh an existing view is returned untouched, so changed sizes are ignored
            // until a refresh or a reset.
            if ((!Refresh) && (this.fileIdsCache != null))
                return;
            if(this.fileIdsCache == null)
				this.fileIdsCache = new BackupPageView();
            if(this.fileIdsCache.VisiblePageCount != pageIndex) {
                this.fileIdsCache.VisiblePageCount = pageIndex;
                this.fileIdsCache.PagesPerFetch = pageIndex;
			}
            if(this.fileIdsCache.CurrentPageIndex != pageSize)
                this.fileIdsCache.CurrentPageIndex = pageSize;
            // With Refresh, the source collection is flagged as not loaded or stale before it is
            // attached, so the Reload that follows starts from that flagged state. Each
            // DataContext shape feeds a different property on the view: FileRecords or
            // BackupRecords.
            if(!FileSystemSyncView.IsInitialized) {
                if (Refresh)
                    (DataContext as AccessKeyEntry).IsFileIdsLoaded = false;
                this.fileIdsCache.FileRecords = (DataContext as AccessKeyEntry).FileIds;
			} else {
                if (Refresh)
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).FileIdsStale = true;
                this.fileIdsCache.BackupRecords = (DataContext as Data.FileSystemVShellDB.FileSystemItem).FileIds;
            }
            // Reload runs on the calling thread, so a synchronous call does all of its loading
            // before it returns.
            this.fileIdsCache.Reload();
		}

        /// <summary>
        /// Uses the same size selection as LoadItems(), 20 and 50 when there is no active filter,
        /// and forwards the dispatcher, callback and state.
        /// </summary>
        public IAsyncResult BeginLoadItems(Dispatcher uiDispatcher, AsyncCallback callback, object stateObject) {
            if(this.page != null && this.page.ActiveFilter != null)
                return this.BeginLoadItems(this.page.ActiveFilter.VisiblePageCount,this.page.ActiveFilter.CurrentPageIndex, false, uiDispatcher, callback, stateObject);
            else
                return this.BeginLoadItems(20,50, false, uiDispatcher, callback, stateObject);
		}

        /// <summary>
        /// The FirstLoadContext carries the arguments and this owner to the background work. When a
        /// view is cached and Refresh is false, it completes synchronously instead: the callback
        /// runs on the caller's thread with a CompletedAsyncResult whose AsyncState is stateObject,
        /// and the method returns null. Callers must therefore accept a null IAsyncResult.
        /// </summary>
        public IAsyncResult BeginLoadItems(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object stateObject) {
            FirstLoadContext o = new FirstLoadContext();
            o.PageIndex = pageIndex;
            o.PageSize = pageSize;
            o.Refresh = Refresh;
            o.UiDispatcher = uiDispatcher;
            o.Callback = callback;
            o.StateObject = stateObject;
            o.Owner = this;
            if ((!Refresh) && (this.fileIdsCache != null)) {
                if (callback != null) {
                    CompletedAsyncResult d = new CompletedAsyncResult();
                    d.AsyncState = stateObject;
                    callback(d);
                }
                return null;
            }
            // The dispatcher is one field shared by every Begin method. The most recent Begin call
            // decides which dispatcher each End method marshals to.
            this.dispatcher = uiDispatcher;
            Action loader = new Action(o.Execute);
            AsyncCallback completed = new AsyncCallback(o.OnCompleted);
            // Delegate.BeginInvoke runs o.Execute on a thread pool thread, and o.OnCompleted
            // receives the completion with stateObject as its AsyncState.
            return loader.BeginInvoke(completed, stateObject);
		}

        /// <summary>
        /// Sets itemsLoadDone on whatever thread it is called from. It then finishes on the UI
        /// thread, and relies on the dispatcher being set and fileIdsCache being non-null by this
        /// point.
        /// </summary>
        public void EndLoadItems(IAsyncResult result, AsyncCallback callback) {
            this.itemsLoadDone = true;
            // Off the UI thread, it re-enters itself through a synchronous Dispatcher.Invoke. The
            // caller blocks until the reload and callback have finished on the UI thread, and the
            // done flag is set a second time.
            if(!this.dispatcher.CheckAccess()) {
                this.dispatcher.Invoke(new AsyncInvoker(EndLoadItems), new object [] {result, callback});
            }
            else {
                // Reloading here, on the dispatcher thread, lets a bound WPF view refresh from the
                // UI thread. The callback is then also invoked on that thread.
                this.fileIdsCache.Reload();
                if (callback != null)
                    callback(result);
            }
		}
        /// <summary>
        /// Lazy FileListView10 for Backups, created by LoadComments on first read. It is reset only
        /// by assigning null.
        /// </summary>
        public FileListView10 Backups {
            get {
                if (this.commentsLoader == null)
                    this.LoadComments();
                return this.commentsLoader;
			}
            set {
                if(value == null)
                    this.commentsLoader = null;
            }
        }

        public void LoadComments() {
            if(this.page != null && this.page.ActiveFilter != null)
                this.LoadComments(this.page.ActiveFilter.VisiblePageCount,this.page.ActiveFilter.CurrentPageIndex, false);
            else
                this.LoadComments(20,50, false);
		}

        /// <summary>
        /// Same flow as LoadItems, with different view members: the first argument sets
        /// VisiblePageCount and PageWindowSize, and the second sets PageSize. Refresh sets
        /// IsBackupsChanged or BackupsStale, and the records go to Records or SourceRecords
        /// depending on the DataContext shape.
        /// </summary>
        public void LoadComments(int pageIndex, int pageSize, bool Refresh) {
            if ((!Refresh) && (this.commentsLoader != null))
                return;
            if(this.commentsLoader == null)
				this.commentsLoader = new FileListView10();
            if(this.commentsLoader.VisiblePageCount != pageIndex) {
                this.commentsLoader.VisiblePageCount = pageIndex;
                this.commentsLoader.PageWindowSize = pageIndex;
			}
            if(this.commentsLoader.PageSize != pageSize)
                this.commentsLoader.PageSize = pageSize;
            if(!FileSystemSyncView.IsInitialized) {
                if (Refresh)
                    (DataContext as AccessKeyEntry).IsBackupsChanged = true;
                this.commentsLoader.Records = (DataContext as AccessKeyEntry).Backups;
			} else {
                if (Refresh)
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).BackupsStale = true;
                this.commentsLoader.SourceRecords = (DataContext as Data.FileSystemVShellDB.FileSystemItem).Backups;
            }
            this.commentsLoader.Reload();
		}

        public IAsyncResult BeginLoadComments(Dispatcher uiDispatcher, AsyncCallback callback, object stateObject) {
            if(this.page != null && this.page.ActiveFilter != null)
                return this.BeginLoadComments(this.page.ActiveFilter.VisiblePageCount,this.page.ActiveFilter.CurrentPageIndex, false, uiDispatcher, callback, stateObject);
            else
                return this.BeginLoadComments(20,50, false, uiDispatcher, callback, stateObject);
		}

        /// <summary>
        /// Mirrors BeginLoadItems with a CommentsLoadState. A cached commentsLoader without Refresh
        /// completes synchronously and returns null.
        /// </summary>
        public IAsyncResult BeginLoadComments(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object stateObject) {
            CommentsLoadState o = new CommentsLoadState();
            o.PageIndex = pageIndex;
            o.PageSize = pageSize;
            o.Refresh = Refresh;
            o.UiDispatcher = uiDispatcher;
            o.Callback = callback;
            o.StateObject = stateObject;
            o.Owner = this;
            if ((!Refresh) && (this.commentsLoader != null)) {
                if (callback != null) {
                    CompletedAsyncResult d = new CompletedAsyncResult();
                    d.AsyncState = stateObject;
                    callback(d);
                }
                return null;
            }
            this.dispatcher = uiDispatcher;
            Action loader = new Action(o.Execute);
            AsyncCallback completed = new AsyncCallback(o.OnCompleted);
            return loader.BeginInvoke(completed, stateObject);
		}

        /// <summary>
        /// Same marshaling as EndLoadItems: it sets commentsLoadDone, then reloads commentsLoader
        /// and calls the callback on the dispatcher thread.
        /// </summary>
        public void EndLoadComments(IAsyncResult result, AsyncCallback callback) {
            this.commentsLoadDone = true;
            if(!this.dispatcher.CheckAccess()) {
                this.dispatcher.Invoke(new AsyncInvoker(EndLoadComments), new object [] {result, callback});
            }
            else {
                this.commentsLoader.Reload();
                if (callback != null)
                    callback(result);
            }
		}
        /// <summary>
        /// Pages uses the same BackupPageView type as FileIds, filled by LoadPages from the Pages
        /// collection of the DataContext.
        /// </summary>
        public BackupPageView Pages {
            get {
                if (this.pagesLoader == null)
                    this.LoadPages();
                return this.pagesLoader;
			}
            set {
                if(value == null)
                    this.pagesLoader = null;
            }
        }

        public void LoadPages() {
            if(this.page != null && this.page.ActiveFilter != null)
                this.LoadPages(this.page.ActiveFilter.VisiblePageCount,this.page.ActiveFilter.CurrentPageIndex, false);
            else
                this.LoadPages(20,50, false);
		}

        /// <summary>
        /// Same steps as LoadItems, but stored in pagesLoader. Refresh clears IsPagesLoaded or sets
        /// PagesStale before the Pages collection is attached and reloaded.
        /// </summary>
        public void LoadPages(int pageIndex, int pageSize, bool Refresh) {
            if ((!Refresh) && (this.pagesLoader != null))
                return;
            if(this.pagesLoader == null)
				this.pagesLoader = new BackupPageView();
            if(this.pagesLoader.VisiblePageCount != pageIndex) {
                this.pagesLoader.VisiblePageCount = pageIndex;
                this.pagesLoader.PagesPerFetch = pageIndex;
			}
            if(this.pagesLoader.CurrentPageIndex != pageSize)
                this.pagesLoader.CurrentPageIndex = pageSize;
            if(!FileSystemSyncView.IsInitialized) {
                if (Refresh)
                    (DataContext as AccessKeyEntry).IsPagesLoaded = false;
                this.pagesLoader.FileRecords = (DataContext as AccessKeyEntry).Pages;
			} else {
                if (Refresh)
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).PagesStale = true;
                this.pagesLoader.BackupRecords = (DataContext as Data.FileSystemVShellDB.FileSystemItem).Pages;
            }
            this.pagesLoader.Reload();
		}

        public IAsyncResult BeginLoadPages(Dispatcher uiDispatcher, AsyncCallback callback, object stateObject) {
            if(this.page != null && this.page.ActiveFilter != null)
                return this.BeginLoadPages(this.page.ActiveFilter.VisiblePageCount,this.page.ActiveFilter.CurrentPageIndex, false, uiDispatcher, callback, stateObject);
            else
                return this.BeginLoadPages(20,50, false, uiDispatcher, callback, stateObject);
		}

        /// <summary>
        /// Mirrors BeginLoadItems with a PagesLoadState, including the null return and synchronous
        /// callback when a view is already cached.
        /// </summary>
        public IAsyncResult BeginLoadPages(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object stateObject) {
            PagesLoadState o = new PagesLoadState();
            o.PageIndex = pageIndex;
            o.PageSize = pageSize;
            o.Refresh = Refresh;
            o.UiDispatcher = uiDispatcher;
            o.Callback = callback;
            o.StateObject = stateObject;
            o.Owner = this;
            if ((!Refresh) && (this.pagesLoader != null)) {
                if (callback != null) {
                    CompletedAsyncResult d = new CompletedAsyncResult();
                    d.AsyncState = stateObject;
                    callback(d);
                }
                return null;
            }
            this.dispatcher = uiDispatcher;
            Action loader = new Action(o.Execute);
            AsyncCallback completed = new AsyncCallback(o.OnCompleted);
            return loader.BeginInvoke(completed, stateObject);
		}

        /// <summary>
        /// Sets pagesLoadDone, marshals to the shared dispatcher if needed, then reloads
        /// pagesLoader and invokes the callback there.
        /// </summary>
        public void EndLoadPages(IAsyncResult result, AsyncCallback callback) {
            this.pagesLoadDone = true;
            if(!this.dispatcher.CheckAccess()) {
                this.dispatcher.Invoke(new AsyncInvoker(EndLoadPages), new object [] {result, callback});
            }
            else {
                this.pagesLoader.Reload();
                if (callback != null)
                    callback(result);
            }
		}
        /// <summary>
        /// The Links getter loads through LoadTags into a FileLinkList stored in linksCache.
        /// </summary>
        public FileLinkList Links {
            get {
                if (this.linksCache == null)
                    this.LoadTags();
                return this.linksCache;
			}
            set {
                if(value == null)
                    this.linksCache = null;
            }
        }

        public void LoadTags() {
            if(this.page != null && this.page.ActiveFilter != null)
                this.LoadTags(this.page.ActiveFilter.VisiblePageCount,this.page.ActiveFilter.CurrentPageIndex, false);
            else
                this.LoadTags(20,50, false);
		}

        /// <summary>
        /// The first argument sets VisiblePageCount and PageWindowSize, and the second sets
        /// CurrentPageIndex. Refresh clears IsLinksLoaded or sets LinksStale before the Links
        /// collection is bound and reloaded.
        /// </summary>
        public void LoadTags(int pageIndex, int pageSize, bool Refresh) {
            if ((!Refresh) && (this.linksCache != null))
                return;
            if(this.linksCache == null)
				this.linksCache = new FileLinkList();
            if(this.linksCache.VisiblePageCount != pageIndex) {
                this.linksCache.VisiblePageCount = pageIndex;
                this.linksCache.PageWindowSize = pageIndex;
			}
            if(this.linksCache.CurrentPageIndex != pageSize)
                this.linksCache.CurrentPageIndex = pageSize;
            if(!FileSystemSyncView.IsInitialized) {
                if (Refresh)
                    (DataContext as AccessKeyEntry).IsLinksLoaded = false;
                this.linksCache.Records = (DataContext as AccessKeyEntry).Links;
			} else {
                if (Refresh)
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).LinksStale = true;
                this.linksCache.SourceRecords = (DataContext as Data.FileSystemVShellDB.FileSystemItem).Links;
            }
            this.linksCache.Reload();
		}

        public IAsyncResult BeginLoadTags(Dispatcher uiDispatcher, AsyncCallback callback, object stateObject) {
            if(this.page != null && this.page.ActiveFilter != null)
                return this.BeginLoadTags(this.page.ActiveFilter.VisiblePageCount,this.page.ActiveFilter.CurrentPageIndex, false, uiDispatcher, callback, stateObject);
            else
                return this.BeginLoadTags(20,50, false, uiDispatcher, callback, stateObject);
		}

        /// <summary>
        /// Mirrors BeginLoadItems with a FourthLoadContext, guarded on linksCache.
        /// </summary>
        public IAsyncResult BeginLoadTags(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object stateObject) {
            FourthLoadContext o = new FourthLoadContext();
            o.PageIndex = pageIndex;
            o.PageSize = pageSize;
            o.Refresh = Refresh;
            o.UiDispatcher = uiDispatcher;
            o.Callback = callback;
            o.StateObject = stateObject;
            o.Owner = this;
            if ((!Refresh) && (this.linksCache != null)) {
                if (callback != null) {
                    CompletedAsyncResult d = new CompletedAsyncResult();
                    d.AsyncState = stateObject;
                    callback(d);
                }
                return null;
            }
            this.dispatcher = uiDispatcher;
            Action loader = new Action(o.Execute);
            AsyncCallback completed = new AsyncCallback(o.OnCompleted);
            return loader.BeginInvoke(completed, stateObject);
		}

        /// <summary>
        /// Sets tagsLoadDone, then reloads linksCache and runs the callback on the dispatcher
        /// thread.
        /// </summary>
        public void EndLoadTags(IAsyncResult result, AsyncCallback callback) {
            this.tagsLoadDone = true;
            if(!this.dispatcher.CheckAccess()) {
                this.dispatcher.Invoke(new AsyncInvoker(EndLoadTags), new object [] {result, callback});
            }
            else {
                this.linksCache.Reload();
                if (callback != null)
                    callback(result);
            }
		}
        /// <summary>
        /// The Entries getter loads through LoadStatuses into an EntryQueryView stored in
        /// statusesLoader.
        /// </summary>
        public EntryQueryView Entries {
            get {
                if (this.statusesLoader == null)
                    this.LoadStatuses();
                return this.statusesLoader;
			}
            set {
                if(value == null)
                    this.statusesLoader = null;
            }
        }

        public void LoadStatuses() {
            if(this.page != null && this.page.ActiveFilter != null)
                this.LoadStatuses(this.page.ActiveFilter.VisiblePageCount,this.page.ActiveFilter.CurrentPageIndex, false);
            else
                this.LoadStatuses(20,50, false);
		}

        /// <summary>
        /// The first argument sets VisiblePageCount and PageWindowSize, and the second sets
        /// CurrentPageIndex. Refresh sets IsEntriesChanged or EntriesStale, and then the Entries
        /// collection is bound and reloaded.
        /// </summary>
        public void LoadStatuses(int pageIndex, int pageSize, bool Refresh) {
            if ((!Refresh) && (this.statusesLoader != null))
                return;
            if(this.statusesLoader == null)
				this.statusesLoader = new EntryQueryView();
            if(this.statusesLoader.VisiblePageCount != pageIndex) {
                this.statusesLoader.VisiblePageCount = pageIndex;
                this.statusesLoader.PageWindowSize = pageIndex;
			}
            if(this.statusesLoader.CurrentPageIndex != pageSize)
                this.statusesLoader.CurrentPageIndex = pageSize;
            if(!FileSystemSyncView.IsInitialized) {
                if (Refresh)
                    (DataContext as AccessKeyEntry).IsEntriesChanged = true;
                this.statusesLoader.Records = (DataContext as AccessKeyEntry).Entries;
			} else {
                if (Refresh)
                    (DataContext as Data.FileSystemVShellDB.FileSystemItem).EntriesStale = true;
                this.statusesLoader.SourceRecords = (DataContext as Data.FileSystemVShellDB.FileSystemItem).Entries;
            }
            this.statusesLoader.Reload();
		}

        public IAsyncResult BeginLoadStatuses(Dispatcher uiDispatcher, AsyncCallback callback, object stateObject) {
            if(this.page != null && this.page.ActiveFilter != null)
                return this.BeginLoadStatuses(this.page.ActiveFilter.VisiblePageCount,this.page.ActiveFilter.CurrentPageIndex, false, uiDispatcher, callback, stateObject);
            else
                return this.BeginLoadStatuses(20,50, false, uiDispatcher, callback, stateObject);
		}

        /// <summary>
        /// Mirrors BeginLoadItems with a FifthLoadContext, guarded on statusesLoader.
        /// </summary>
        public IAsyncResult BeginLoadStatuses(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object stateObject) {
            FifthLoadContext o = new FifthLoadContext();
            o.PageIndex = pageIndex;
            o.PageSize = pageSize;
            o.Refresh = Refresh;
            o.UiDispatcher = uiDispatcher;
            o.Callback = callback;
            o.StateObject = stateObject;
            o.Owner = this;
            if ((!Refresh) && (this.statusesLoader != null)) {
                if (callback != null) {
                    CompletedAsyncResult d = new CompletedAsyncResult();
                    d.AsyncState = stateObject;
                    callback(d);
                }
                return null;
            }
            this.dispatcher = uiDispatcher;
            Action loader = new Action(o.Execute);
            AsyncCallback completed = new AsyncCallback(o.OnCompleted);
            return loader.BeginInvoke(completed, stateObject);
		}

        /// <summary>
        /// Sets statusesLoadDone, then reloads statusesLoader and runs the callback on the
        /// dispatcher thread.
        /// </summary>
        public void EndLoadStatuses(IAsyncResult result, AsyncCallback callback) {
            this.statusesLoadDone = true;
            if(!this.dispatcher.CheckAccess()) {
                this.dispatcher.Invoke(new AsyncInvoker(EndLoadStatuses), new object [] {result, callback});
            }
            else {
                this.statusesLoader.Reload();
                if (callback != null)
                    callback(result);
            }
		}
        /// <summary>
        /// The DataStreams getter is filled by LoadLogs on first read and cached in
        /// dataStreamsCache. Assigning null resets it.
        /// </summary>
        public FileNodeDataStream DataStreams {
            get {
                if (this.dataStreamsCache == null)
                    this.LoadLogs();
                return this.dataStreamsCache;
			}
            set {
                if(value == null)
                    this.dataStreamsCache = null;
            }
        }

        /// <summary>
        /// Chooses the sizes from the active filter, or 20 and 50 without one, and does not
        /// refresh, so an existing dataStreamsCache is kept.
        /// </summary>
        public void LoadLogs() {
            if(this.page != null && this.page.ActiveFilter != null)
                this.LoadLogs(this.page.ActiveFilter.VisiblePageCount,this.page.ActiveFilter.CurrentPageIndex, false);
            else
                this.LoadLogs(20,50, false);
		}
    }
}
#pragma warning restore 1591
