/*
 * Keeps a paged, filterable list of file entries in step with a data query and its pending edits.
 * Filter criteria are reset or validated, and valid changes trigger RebuildFilter. New entries are
 * held in filteredItems until a TargetPage exists, and removals wait in removalQueue.
 * CommitPendingEntries hands both to FileQuery, while RollbackChanges discards them. RefreshPages
 * always runs ResetPages before reapplying the filter and recounting. The ShiftPages methods slide
 * a window (groupedItems) over the loaded pages, fetching more pages as needed and marshalling
 * list edits onto the Dispatcher thread.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	public partial class FileListControl2 : DependencyObject, IPagedDocument {

		/// <summary>
		/// Resets eleven filter criteria to blank, active and empty, with
		/// FilterCriterion.SuppressNotifications held on around the resets. Setting Mode to null
		/// then runs RefreshPages(null) and clears Title, and Changed is raised only after that
		/// refresh.
		/// </summary>
		public void Flush() {
			FilterCriterion.SuppressNotifications = true;
			AppTitle.FilterValue = "";
			appTitleField.SelectedRule = null;
			appTitleField.IsActive = true;
			appTitleField.IsEmpty = true;
			AppVersion.FilterValue = "";
			appVersionField.SelectedRule = null;
			appVersionField.IsActive = true;
			appVersionField.IsEmpty = true;
			AppProducer.FilterValue = "";
			appProducerField.SelectedRule = null;
			appProducerField.IsActive = true;
			appProducerField.IsEmpty = true;
			AppRuntimeType.FilterValue = "";
			appRuntimeTypeField.SelectedRule = null;
			appRuntimeTypeField.IsActive = true;
			appRuntimeTypeField.IsEmpty = true;
			AppRuntimeVersion.FilterValue = "";
			appRuntimeVersionField.SelectedRule = null;
			appRuntimeVersionField.IsActive = true;
			appRuntimeVersionField.IsEmpty = true;
			AppTargetFramework.FilterValue = "";
			appTargetFrameworkField.SelectedRule = null;
			appTargetFrameworkField.IsActive = true;
			appTargetFrameworkField.IsEmpty = true;
			CommentFilter.FilterValue = "";
			commentFilter.SelectedRule = null;
			commentFilter.IsActive = true;
			commentFilter.IsEmpty = true;
			FileSize.FilterValue = "";
			fileSizeField.SelectedRule = null;
			fileSizeField.IsActive = true;
			fileSizeField.IsEmpty = true;
			FileExt.FilterValue = "";
			fileExtField.SelectedRule = null;
			fileExtField.IsActive = true;
			fileExtField.IsEmpty = true;
			CreateTime.FilterValue = "";
			createTimeField.SelectedRule = null;
			createTimeField.IsActive = true;
			createTimeField.IsEmpty = true;
			DateRangeFilter.FilterValue = "";
			dateRangeFilter.SelectedRule = null;
			dateRangeFilter.IsActive = true;
			dateRangeFilter.IsEmpty = true;
			FilterCriterion.SuppressNotifications = false;
			Mode = null;
			if (Changed != null)
				Changed();
		}

		/// <summary>
		/// The seven text-style criteria rebuild unconditionally. Size and date criteria first
		/// check FilterValue, then set IsActive and the error Display, and rebuild only when the
		/// result is active or empty.
		/// </summary>
		private void ValidateFilter(FilterCriterion criterion) {
			if (criterion == appTitleField) {
				RebuildFilter();
			} else if (criterion == appVersionField) {
				RebuildFilter();
			} else if (criterion == appProducerField) {
				RebuildFilter();
			} else if (criterion == appRuntimeTypeField) {
				RebuildFilter();
			} else if (criterion == appRuntimeVersionField) {
				RebuildFilter();
			} else if (criterion == appTargetFrameworkField) {
				RebuildFilter();
			} else if (criterion == commentFilter) {
				RebuildFilter();
			} else if (criterion == fileSizeField) {
				long size;
				// Without a rule whose name contains "range" (a case-sensitive match), a single
				// value is expected: blank or "1024" is valid, "1k" is not.
				if (criterion.SelectedRule == null || !criterion.SelectedRule.RuleName.Contains("range")) {
					fileSizeField.IsActive = string.IsNullOrWhiteSpace(fileSizeField.FilterValue) || long.TryParse(fileSizeField.FilterValue, out size);
				} else if (!string.IsNullOrWhiteSpace(fileSizeField.FilterValue)) {
					// The range form needs exactly two comma-separated numbers: "100,2000" is
					// valid, "100" gives one part and "100,x" fails parsing, so both are invalid.
					string[] parts = fileSizeField.FilterValue.Split(',');
					if (parts.Length != 2) {
						fileSizeField.IsActive = false;
					} else {
						bool invalid = false;
						foreach (string part in parts) {
							invalid = !long.TryParse(part, out size);
							if (invalid)
								break;
						}
						fileSizeField.IsActive = !invalid;
					}
				} else {
					fileSizeField.IsActive = true;
				}
				// A valid value clears Display, and an invalid one shows the shared error word
				// instead.
				fileSizeField.Display = fileSizeField.IsActive ? null : Resources.StringResources.QueryValueErrorMsgWord;
				// A non-empty value that failed validation leaves the current filter as it was.
				if (criterion.IsActive || criterion.IsEmpty) {
					RebuildFilter();
				}
			} else if (criterion == fileExtField) {
				RebuildFilter();
			} else if (criterion == createTimeField) {
				DateTime time;
				if (criterion.SelectedRule == null || !criterion.SelectedRule.RuleName.Contains("range")) {
					// DateTime.TryParse uses the current culture, so the accepted date formats
					// follow the user's settings.
					createTimeField.IsActive = string.IsNullOrWhiteSpace(createTimeField.FilterValue) || DateTime.TryParse(createTimeField.FilterValue, out time);
				} else if (!string.IsNullOrWhiteSpace(createTimeField.FilterValue)) {
					string[] parts = createTimeField.FilterValue.Split(',');
					if (parts.Length != 2) {
						createTimeField.IsActive = false;
					} else {
						bool invalid = false;
						foreach (string part in parts) {
							invalid = !DateTime.TryParse(part, out time);
							if (invalid)
								break;
						}
						createTimeField.IsActive = !invalid;
					}
				} else {
					createTimeField.IsActive = true;
				}
				createTimeField.Display = createTimeField.IsActive ? null : Resources.StringResources.QueryValueErrorMsgWord;
				if (criterion.IsActive || criterion.IsEmpty) {
					RebuildFilter();
				}
			} else if (criterion == dateRangeFilter) {
				DateTime time;
				if (criterion.SelectedRule == null || !criterion.SelectedRule.RuleName.Contains("range")) {
					// Same single-value or two-part range validation as createTimeField, applied
					// to dateRangeFilter.
					dateRangeFilter.IsActive = string.IsNullOrWhiteSpace(dateRangeFilter.FilterValue) || DateTime.TryParse(dateRangeFilter.FilterValue, out time);
				} else if (!string.IsNullOrWhiteSpace(dateRangeFilter.FilterValue)) {
					string[] parts = dateRangeFilter.FilterValue.Split(',');
					if (parts.Length != 2) {
						dateRangeFilter.IsActive = false;
					} else {
						bool invalid = false;
						foreach (string part in parts) {
							invalid = !DateTime.TryParse(part, out time);
							if (invalid)
								break;
						}
						dateRangeFilter.IsActive = !invalid;
					}
				} else {
					dateRangeFilter.IsActive = true;
				}
				dateRangeFilter.Display = dateRangeFilter.IsActive ? null : Resources.StringResources.QueryValueErrorMsgWord;
				if (criterion.IsActive || criterion.IsEmpty) {
					RebuildFilter();
				}
			}
		}

		/// <summary>
		/// The events are static on FileSystemVShellDataContext, so these handlers keep this
		/// instance reachable until UnsubscribeFromContext removes them. Subscribing twice adds
		/// each handler twice.
		/// </summary>
		public void SubscribeToContext() {
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileLoaded += fileLoader;
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.ExportChanged += deleteHandler;
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.ImportChanged += reloadHandler;
		}

		public void UnsubscribeFromContext() {
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileLoaded -= fileLoader;
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.ExportChanged -= deleteHandler;
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.ImportChanged -= reloadHandler;
		}

		public IEnumerable<FolderEntry2> SummaryRows {
			get {
				return folderSource;
			}
			set {
				folderSource = value;
			}
		}

		public IEnumerable<FileRecord23> RecordRows {
			get {
				return fileSource;
			}
			set {
				fileSource = value;
			}
		}

		/// <summary>
		/// Commits the edit first. An entry not yet persisted is queued with InsertOnSubmit and
		/// flagged IsPersisted, so a later commit won't queue it again.
		/// </summary>
		void QueueInsert(FileRecord3 entry) {
			entry.CommitEdit();
			if (!entry.IsPersisted) {
				FileQuery.InsertOnSubmit(entry.DataContext as FileRecord23);
				entry.IsPersisted = true;
				entry.ViewMode = ContentMode.Compact;
			}
		}

		/// <summary>
		/// Does nothing unless the sync view is initialized or the query is editable. Inserts are
		/// queued for page entries, then for unassigned entries, and finally deletions are queued.
		/// </summary>
		public void CommitPendingEntries(bool isSync) {
			if (!FileSystemSyncView.IsInitialized && !FileQuery.IsEditable)
				return;

			foreach (TreeNode3 page in pages) {
				if (page.SortedItems == null || page.SortedItems.Count == 0)
					continue;
				foreach (FileRecord3 entry in page.SortedItems)
					QueueInsert(entry);
			}
			// The unassigned added entries are queued for insert here; entries already placed on
			// pages were handled by the loop above.
			if (filteredItems != null) {
				foreach (FileRecord3 entry in filteredItems)
					QueueInsert(entry);
			}
			filteredItems = null;
			if (removalQueue != null) {
				foreach (FileRecord3 entry in removalQueue) {
					// Entries that were never persisted have nothing to delete and are dropped
					// with the queue.
					if (entry.IsPersisted)
						FileQuery.DeleteOnSubmit3(entry.DataContext as FileRecord23);
				}
				removalQueue = null;
			}
			FileSystemSyncView.ChangesSaved = true;
			FileItemView.suppressNotifications = false;
		}

		public void ClearOrphanEntries() {
			if (filteredItems != null)
				filteredItems.Clear();
		}

		/// <summary>
		/// Removes persisted but not accepted entries from every page and marks them accepted. The
		/// ToArray snapshot is needed because removing from Items while enumerating it would throw.
		/// </summary>
		public void RemoveDeletedEntries() {
			if (filteredItems != null)
				filteredItems.Clear();

			foreach (TreeNode3 page in pages) {
				FileRecord3[] removed = page.Items.Where(d => !d.IsAccepted && d.IsPersisted).ToArray();
				foreach (FileRecord3 entry in removed) {
					entry.IsAccepted = true;
					page.Items.Remove(entry);
				}
			}
		}

		/// <summary>
		/// Clears IsDirty on queued removals and discards never-persisted entries from both the
		/// unassigned list and page SortedItems. Persisted entries stay in place.
		/// </summary>
		public void RollbackChanges(bool isSync) {
			if (!FileSystemSyncView.IsInitialized && !FileQuery.IsEditable)
				return;

			if (removalQueue != null) {
				foreach (FileRecord3 entry in removalQueue) {
					entry.IsDirty = false;
				}
				removalQueue = null;
			}
			if (filteredItems != null) {
				FileRecord3[] added = filteredItems.Where(d => !d.IsPersisted).ToArray();
				foreach (FileRecord3 entry in added) {
					filteredItems.Remove(entry);
				}
			}
			foreach (TreeNode3 page in pages) {
				if (page.SortedItems == null || page.SortedItems.Count == 0)
					continue;
				FileRecord3[] added = page.SortedItems.Where(d => !d.IsPersisted).ToArray();
				foreach (FileRecord3 entry in added) {
					page.SortedItems.Remove(entry);
				}
			}
			FileItemView.suppressNotifications = false;
		}

		/// <summary>
		/// True if there is any unassigned entry or any page with a non-empty SortedItems, whether
		/// or not those items are saved.
		/// </summary>
		public bool HasPendingChanges {
			get {
				if (filteredItems != null && filteredItems.Count > 0)
					return true;
				foreach (TreeNode3 page in pages) {
					if (page.SortedItems != null && page.SortedItems.Count > 0)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Page entries come first and unassigned entries last. Skipping page entries that are also
		/// in filteredItems means an entry held in both places is listed once.
		/// </summary>
		public FileRecord3[] GetAllEntries() {
			List<FileRecord3> entries = new List<FileRecord3>();
			foreach (TreeNode3 page in pages) {
				if (page.SortedItems == null)
					continue;
				foreach (FileRecord3 entry in page.SortedItems) {
					if (filteredItems == null || !filteredItems.Contains(entry))
						entries.Add(entry);
				}
			}
			if (filteredItems != null) {
				foreach (FileRecord3 entry in filteredItems) {
					entries.Add(entry);
				}
			}
			return entries.ToArray();
		}

		/// <summary>
		/// Without a TargetPage, unaccepted entries go to filteredItems, and accepted ones are only
		/// registered in entriesByKey by caption. With a TargetPage, they go to its Items. An
		/// accepted entry whose caption is already known only copies its DataContext onto the
		/// existing one.
		/// </summary>
		public void AddEntries(FileRecord3[] entries) {
			FileRecord3 existing;
			if (TargetPage == null) {
				ItemMatcher matcher = new ItemMatcher();
				Func<FileRecord3, bool> matches = new Func<FileRecord3, bool>(matcher.MatchesId);
				foreach (FileRecord3 entry in entries) {
					// Target must be set before each Where call, because the matches delegate
					// compares items against it.
					matcher.Target = entry;
					if (filteredItems == null)
						filteredItems = new ObservableCollection<FileRecord3>();
					if (!entry.IsAccepted) {
						if (filteredItems.Where(matches).Count() == 0) {
							entry.Query = FileQuery;
							filteredItems.Add(entry);
						}
					} else if (!entriesByKey.TryGetValue(entry.Caption.ToString(), out existing)) {
						entriesByKey.Add(entry.Caption.ToString(), entry);
					} else {
						existing.DataContext = entry.DataContext;
					}
				}
			} else {
				ExistingItemMatcher matcher = new ExistingItemMatcher();
				Func<FileRecord3, bool> matches = new Func<FileRecord3, bool>(matcher.MatchesId);
				foreach (FileRecord3 entry in entries) {
					matcher.Target = entry;
					if (TargetPage.Items == null)
						TargetPage.Items = new ObservableCollection<FileRecord3>();
					if (!entry.IsAccepted) {
						if (TargetPage.Items.Where(matches).Count() == 0) {
							entry.Query = FileQuery;
							TargetPage.Items.Add(entry);
						}
					} else if (!entriesByKey.TryGetValue(entry.Caption.ToString(), out existing)) {
						entriesByKey.Add(entry.Caption.ToString(), entry);
						TargetPage.Items.Add(entry);
					} else {
						existing.DataContext = entry.DataContext;
					}
				}
			}
		}

		/// <summary>
		/// Upserts each entry in entriesByKey, keyed by its DataContext caption, and attaches
		/// FileQuery. Only Added, Modified or Deleted records are pushed to the loaded PageHost
		/// observers that are still alive.
		/// </summary>
		public void NotifyEntriesChanged(FileRecord3[] entries) {
			IFileEntry data;
			bool added, modified, deleted;
			PageHost host;
			foreach (FileRecord3 entry in entries) {
				data = entry.DataContext;
				if (entriesByKey.ContainsKey(data.Caption.ToString()))
					entriesByKey[data.Caption.ToString()] = entry;
				else
					entriesByKey.Add(data.Caption.ToString(), entry);
				entry.Query = FileQuery;
				added = ((RecordBase)entry.DataContext).ChangeState == ChangeKind.Added;
				modified = ((RecordBase)entry.DataContext).ChangeState == ChangeKind.Modified;
				deleted = ((RecordBase)entry.DataContext).ChangeState == ChangeKind.Deleted;
				if (added || modified || deleted) {
					// Observers are weak references, so hosts that have been collected or unloaded
					// are skipped rather than updated.
					foreach (WeakReference reference in Observers) {
						if (!reference.IsAlive || reference.Target == null)
							continue;
						host = reference.Target as PageHost;
						if (host != null && host.IsLoaded) {
							// Added or modified entries are updated only on a loaded TargetPage,
							// while deleted entries are removed through the host itself.
							if (added || modified) {
								if (host.TargetPage != null && host.TargetPage.IsLoaded)
									host.TargetPage.UpdateItem(entry, added, modified);
							} else {
								host.RemoveItem(entry);
							}
						}
					}
				}
			}
		}

		public bool HasRemovals {
			get {
				return removalQueue != null && removalQueue.Count > 0;
			}
		}

		/// <summary>
		/// Every item is queued, with no duplicate check, but only persisted items are flagged
		/// dirty, since only those get DeleteOnSubmit3 at commit.
		/// </summary>
		public void QueueRemoval(FileRecord3 Item) {
			if (Item.IsPersisted)
				Item.IsDirty = true;
			if (removalQueue == null)
				removalQueue = new ObservableCollection<FileRecord3>();
			removalQueue.Add(Item);
		}

		/// <summary>
		/// Re-enters itself on the Dispatcher thread and blocks until done. The foreach casts each
		/// record to FileRecord23, which throws for any other type.
		/// </summary>
		public void LoadRecords(RecordBase[] records) {
			if (!this.Dispatcher.CheckAccess()) {
				this.Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
				return;
			}

			List<FileRecord3> loaded = new List<FileRecord3>();
			FileRecord3 entry;
			foreach (FileRecord23 file in records) {
				if (file.ChangeState == ChangeKind.Added) {
					// Added records get a new wrapper, while other records reuse the wrapper
					// already registered under their caption.
					entry = new FileRecord3(file);
				} else if (!entriesByKey.TryGetValue(((IFileEntry)file).Caption.ToString(), out entry)) {
					// An unknown non-added record is skipped; the other entries are still sent to
					// NotifyEntriesChanged.
					continue;
				}
				entry.IsUpdated = true;
				// Notifications stay suppressed until CommitPendingEntries or RollbackChanges
				// turns them back on.
				FileItemView.suppressNotifications = true;
				loaded.Add(entry);
			}
			NotifyEntriesChanged(loaded.ToArray());
		}

		public string Title {
			get {
				return FileQuery.FilterPath;
			}
			set {
				FileQuery.FilterPath = value;
			}
		}

		/// <summary>
		/// Every set refreshes the pages, and a null value also clears Title.
		/// </summary>
		public FilterExpression Mode {
			get {
				return PendingFilter;
			}
			set {
				PendingFilter = value;
				if (value != null) {
					RefreshPages(PendingFilter);
				} else {
					RefreshPages(null);
					Title = "";
				}
			}
		}

		/// <summary>
		/// Each set appends the keys built from the value to the static DisplayNames, joined with
		/// the AndOperator's format, so repeated sets accumulate. For example, "A" followed by keys
		/// "B" gives Format(combine.Format, "A", "B").
		/// </summary>
		public static FilterExpression ActiveRoot {
			get {
				return activeRoot;
			}
			set {
				activeRoot = value;
				string keys = null;
				keys = FileListView10.FileQueryBase<FileRecord23>.BuildCombinedFilter(value);

				if (string.IsNullOrEmpty(DisplayNames)) {
					DisplayNames = keys;
				} else {
					AndOperator combine = new AndOperator();
					DisplayNames = string.Format(combine.Format, DisplayNames, keys);
				}
			}
		}

		public static string DisplayNames {
			get { return displayNameText; }
			set { displayNameText = value; }
		}

		/// <summary>
		/// Changes shared static state, and the returned text includes the keys from every earlier
		/// call.
		/// </summary>
		public string GetKeyFor(FilterExpression expression) {
			ActiveRoot = expression;
			return DisplayNames;
		}

		public FileNode FindItem(string name) {
			return null;
		}

		public void Reload() {
			RefreshPages(PendingFilter);
		}

		/// <summary>
		/// ResetPages runs first, then the filter is applied and counted. With no filter and no
		/// items, a placeholder page makes count 1. PageCount is the ceiling of count /
		/// CurrentPageIndex: 25 items with CurrentPageIndex 10 give 2 + 1 = 3. CurrentPageIndex
		/// must be non-zero, or the division throws.
		/// </summary>
		public void RefreshPages(FilterExpression filter) {
			ResetPages();

			FileQuery.ApplyFilter(filter);
			renderedCount = FileQuery.CountItems();
			int count = renderedCount;
			if (filter == null && renderedCount == 0) {
				TreeNode3 emptyPage = new TreeNode3();
				emptyPage.PageCount = 0;
				pages.Add(emptyPage);
				emptyPage.Items = new ObservableCollection<FileRecord3>();
				emptyPage.FilteredItems = new ObservableCollection<FileRecord3>();
				count = 1;
			}
			isLastPage = CurrentPageIndex >= count;
			SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
		}

		/// <summary>
		/// Reapplies the filter without resetting pages or recounting.
		/// </summary>
		public void ReloadRecords() {
			FileQuery.ApplyFilter(PendingFilter);
		}

		/// <summary>
		/// When the sync view isn't initialized, unaccepted entries from all pages are gathered
		/// into filteredItems, and every other entry has its DataContext set to null. Then the
		/// pages, the window and the end flag are all cleared.
		/// </summary>
		public void ResetPages() {
			TreeNode3.Reset();
			if (!FileSystemSyncView.IsInitialized) {
				if (filteredItems == null)
					filteredItems = new ObservableCollection<FileRecord3>();
				else
					filteredItems.Clear();

				foreach (TreeNode3 page in pages) {
					FileRecord3[] kept = page.Items.Where(d => !d.IsAccepted).ToArray();
					foreach (FileRecord3 entry in kept) {
						if (!filteredItems.Contains(entry))
							filteredItems.Add(entry);
					}
					foreach (FileRecord3 entry in page.Items) {
						if (!filteredItems.Contains(entry))
							entry.DataContext = null;
					}
				}
			}
			pages.Clear();
			endReached = false;
			if (groupedItems != null)
				groupedItems.Clear();
			currentPage2 = null;
		}

		public IPageSource GetPage(int index) {
			return Items[index];
		}

		/// <summary>
		/// Setting a page moves the unassigned entries into its Items, skipping duplicates, and
		/// nulls filteredItems, so later AddEntries calls target this page.
		/// </summary>
		public TreeNode3 TargetPage {
			get {
				return currentPage2;
			}
			set {
				currentPage2 = value;
				if (value != null) {
					if (filteredItems != null) {
						foreach (FileRecord3 entry in filteredItems) {
							if (!value.Items.Contains(entry))
								value.Items.Add(entry);
						}
						filteredItems = null;
					}
					value.ToggleIndex = CurrentIndex;
				}
			}
		}

		public IPageSource LastPage {
			get {
				return currentPage2;
			}
		}

		public void AddRecord(FileRecord3 record) {
			FileQuery.AddIfLoaded(record.DataContext as FileRecord23);
		}

		public void DeleteRecord(FileRecord3 record) {
			FileQuery.RemoveIfLoaded(record.DataContext as FileRecord23);
		}

		/// <summary>
		/// Fills pages until the end is reached or a fill reports incomplete. It returns null when
		/// incomplete, which is distinct from the empty array returned when there is no source.
		/// </summary>
		public IDocumentEntity[] GetDocuments() {
			if (folderSource == null && fileSource == null)
				return new IDocumentEntity[0];

			List<FileRecord3> documents = new List<FileRecord3>();
			bool completed = true;
			while (!endReached && completed)
				endReached = !TryFillPages(out completed);
			if (completed) {
				foreach (TreeNode3 page in pages)
					documents.AddRange(page.Items);
				return documents.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Each read returns a new PageEnumerator bound to this control.
		/// </summary>
		public IEnumerable<FileRecord3> Entries {
			get {
				PageEnumerator enumerator = new PageEnumerator(-2);
				enumerator.Owner = this;
				return enumerator;
			}
		}

		/// <summary>
		/// Same loop as GetDocuments, but it uses TryProbePages and returns the pages themselves.
		/// </summary>
		public IPageSource[] GetAllPages() {
			if (folderSource == null && fileSource == null)
				return new IPageSource[0];

			List<TreeNode3> result = new List<TreeNode3>();
			bool completed = true;
			while (!endReached && completed)
				endReached = !TryProbePages(out completed);
			if (completed) {
				foreach (TreeNode3 page in pages)
					result.Add(page);
				return result.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Moves the window by PageOffset under the lock and returns a snapshot of it. An offset of
		/// 0 returns the current window unchanged.
		/// </summary>
		public IPageSource[] GetVisiblePages() {
			if (folderSource == null && fileSource == null)
				return new IPageSource[0];

			bool completed;
			ShiftPagesLocked(PageOffset, out completed);
			if (completed) {
				List<TreeNode3> visible = new List<TreeNode3>();
				foreach (TreeNode3 page in GroupedItems)
					visible.Add(page);
				return visible.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Going forward, the next count pages replace the window: a window of pages 0–2 with count
		/// 2 adds pages 3 and 4, then trims to 3–4. Going back, up to start pages are inserted at
		/// the front: a window starting at page 5 with -3 gains pages 2–4 and is capped at
		/// maxWindowSize. It returns the signed number of pages moved.
		/// </summary>
		public int ShiftPages(int count, out bool completed) {
			completed = true;
			if (count == 0)
				return 0;

			int start;
			if (count > 0) {
				start = GetWindowStart();
				while (start + count > pages.Count && !endReached && completed)
					endReached = !TryFillPages(out completed);
				if (!completed)
					return 0;
				if (start + count > pages.Count)
					count = pages.Count - start;
				for (int i = start; i < start + count; i++)
					groupedItems.Add(pages[i]);
				while (count > 0 && groupedItems.Count > count)
					groupedItems.RemoveAt(0);
				// An empty result still leaves a single placeholder page in both pages and the
				// window.
				if (pages.Count == 0) {
					TreeNode3 emptyPage = new TreeNode3();
					emptyPage.PageCount = 0;
					pages.Add(emptyPage);
					emptyPage.Items = new ObservableCollection<FileRecord3>();
					emptyPage.FilteredItems = new ObservableCollection<FileRecord3>();
					groupedItems.Add(emptyPage);
				}
				return count;
			}

			int back = -count;
			// Shifting backward needs a non-empty window, because the first window page supplies
			// the start index.
			start = groupedItems[0].PageCount;
			if (back > start)
				back = start;
			for (int i = start - 1; i >= start - back; i--)
				groupedItems.Insert(0, pages[i]);
			while (groupedItems.Count > maxWindowSize)
				groupedItems.RemoveAt(maxWindowSize);
			return -back;
		}

		/// <summary>
		/// Same shift logic as ShiftPages, but it fetches with TryProbePages and edits the window
		/// through FillWindow and ShiftWindowBack.
		/// </summary>
		public int ShiftPagesLocked(int count, out bool completed) {
			completed = true;
			if (count == 0)
				return 0;

			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess()) {
				bool done = true;
				// The out parameter can't be used inside a lambda, so the local done carries the
				// result back.
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => ShiftPagesLocked(count, out done)));
				completed = done;
				return moved;
			}
			lock (this) {
				int start;
				if (count > 0) {
					start = GetWindowStart();
					while (start + count > pages.Count && !endReached && completed)
						endReached = !TryProbePages(out completed);
					if (!completed)
						return 0;
					if (start + count > pages.Count)
						count = pages.Count - start;
					FillWindow(start, count);
					return count;
				}

				int back = -count;
				start = groupedItems[0].PageCount;
				if (back > start)
					back = start;
				ShiftWindowBack(start, back);
				return -back;
			}
		}

		private void ShiftWindowBack(int start, int back) {
			if (!this.Dispatcher.CheckAccess()) {
				this.Dispatcher.Invoke(new Action<int, int>(ShiftWindowBack), new object[] { start, back });
				return;
			}

			for (int i = start - 1; i >= start - back; i--)
				groupedItems.Insert(0, pages[i]);
			while (groupedItems.Count > maxWindowSize)
				groupedItems.RemoveAt(maxWindowSize);
		}

		/// <summary>
		/// Creates the window lazily and returns the index one past its last page: a last PageCount
		/// of 4 gives 5.
		/// </summary>
		private int GetWindowStart() {
			if (!this.Dispatcher.CheckAccess()) {
				return (int)this.Dispatcher.Invoke(new ComputeCountDelegate(GetWindowStart), null);
			}
			int index = 0;
			if (groupedItems == null)
				groupedItems = new ObservableCollection<TreeNode3>();
			else if (groupedItems.Count > 0)
				index = groupedItems[groupedItems.Count - 1].PageCount + 1;
			return index;
		}

		/// <summary>
		/// Appends pages from start, then trims from the front so that only the last count pages
		/// remain. An empty page list gets a placeholder page.
		/// </summary>
		private void FillWindow(int start, int count) {
			if (!this.Dispatcher.CheckAccess()) {
				this.Dispatcher.Invoke(new InsertPageDelegate(FillWindow), new object[] { start, count });
				return;
			}

			for (int i = start; i < start + count; i++)
				groupedItems.Add(pages[i]);
			while (count > 0 && groupedItems.Count > count)
				groupedItems.RemoveAt(0);
			if (pages.Count == 0) {
				TreeNode3 emptyPage = new TreeNode3();
				emptyPage.PageCount = 0;
				pages.Add(emptyPage);
				emptyPage.Items = new ObservableCollection<FileRecord3>();
				emptyPage.FilteredItems = new ObservableCollection<FileRecord3>();
				groupedItems.Add(emptyPage);
			}
		}
	}
}
#pragma warning restore 1591
