/*
 * Keeps a paged, filterable list of file records for display. It validates filter criteria, loads
 * records from DataSource into DocumentPage objects a page at a time, and slides a window of those
 * pages (itemList) for display. Items added before any page exists wait in filterPages, which
 * ResetPages refills, FetchPage shares with page zero as its PendingItems, and CurrentPage or
 * CommitChanges drain. Queued removals sit in filterPagesBackup until CommitChanges or
 * RevertChanges. Pinned items are kept in pageCache keyed by caption text, so the same item object
 * is reused across reloads, and record changes reach observing page hosts through
 * NotifySubscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	
	public partial class FileListView8 : DependencyObject, IPagedDocument
	{
		/// <summary>
		/// Checks the changed criterion where its value must parse, then reapplies the filter; the
		/// four text criteria reapply it at once with no check. Date and number criteria take a
		/// single value unless the selected rule's options contain "range". In that case they need
		/// two comma-separated values, each of which must parse. A blank value counts as valid in
		/// both modes. For a range number filter, "2,5" is valid, while "2", "2,5,7" and "a,5" are
		/// not; an invalid value sets IsActive false and shows the error word in Display.
		/// </summary>
		private void OnFilterChanged(FilterCriterion criterion)
		{
			DateTime parsedDate;
			String[] parts;
			bool invalid;
			string part;
			long parsedNumber;
			char[] separators;
			String[] values;
			int index;
			if(criterion==addDateField)
			{
				// No rule or a non-range rule means one value, parsed with the current culture by
				// DateTime.TryParse.
				if(criterion.SelectedRule==null||!criterion.SelectedRule.Options.Contains("range"))
				{
					addDateField.IsActive=string.IsNullOrWhiteSpace(addDateField.FilterValue)||DateTime.TryParse(addDateField.FilterValue,out parsedDate);
				}
				else
				{
					if(!string.IsNullOrWhiteSpace(addDateField.FilterValue))
					{
						// Split keeps empty entries, so "5," yields two parts and then fails on
						// the empty second part.
						parts=addDateField.FilterValue.Split(separators=new char[]{','});
						if(parts.Length!=2)
							addDateField.IsActive=false;
						else
						{
							invalid=false;
							values=parts;
							for(index=0;index<values.Length;index++)
							{
								part=values[index];
								// Stops at the first part that fails to parse, so invalid stays
								// true for the result.
								invalid=!DateTime.TryParse(part,out parsedDate);
								if(invalid)
									break;
							}
							addDateField.IsActive=!invalid;
						}
					}
					else
						addDateField.IsActive=true;
				}
				// A null Display clears any earlier error text once the value becomes valid.
				addDateField.Display=addDateField.IsActive?null: UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;
				// An invalid value leaves the current filter in place; ApplyFilter runs only when
				// the criterion reports IsActive or IsEmpty.
				if(criterion.IsActive||criterion.IsEmpty)
				{
					ApplyFilter();
				}
			}
			else if(criterion==contentUrlField)
			{
				ApplyFilter();
			}
			else if(criterion==linkTitleField)
			{
				ApplyFilter();
			}
			else if(criterion==nameOfFileField)
			{
				ApplyFilter();
			}
			else if(criterion==amountFilter)
			{
				if(criterion.SelectedRule==null||!criterion.SelectedRule.Options.Contains("range"))
				{
					// Same single-value check as the date criteria but with long.TryParse, so a
					// decimal such as "1.5" fails.
					amountFilter.IsActive=string.IsNullOrWhiteSpace(amountFilter.FilterValue)||long.TryParse(amountFilter.FilterValue,out parsedNumber);
				}
				else
				{
					if(!string.IsNullOrWhiteSpace(amountFilter.FilterValue))
					{
						parts=amountFilter.FilterValue.Split(separators=new char[]{','});
						if(parts.Length!=2)
							amountFilter.IsActive=false;
						else
						{
							invalid=false;
							values=parts;
							for(index=0;index<values.Length;index++)
							{
								part=values[index];
								invalid=!long.TryParse(part,out parsedNumber);
								if(invalid)
									break;
							}
							amountFilter.IsActive=!invalid;
						}
					}
					else
						amountFilter.IsActive=true;
				}
				amountFilter.Display=amountFilter.IsActive?null: UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;
				if(criterion.IsActive||criterion.IsEmpty)
				{
					ApplyFilter();
				}
			}
			else if(criterion==fileExtField)
			{
				ApplyFilter();
			}
			else if(criterion==createTimeField)
			{
				if(criterion.SelectedRule==null||!criterion.SelectedRule.Options.Contains("range"))
				{
					createTimeField.IsActive=string.IsNullOrWhiteSpace(createTimeField.FilterValue)||DateTime.TryParse(createTimeField.FilterValue,out parsedDate);
				}
				else
				{
					if(!string.IsNullOrWhiteSpace(createTimeField.FilterValue))
					{
						parts=createTimeField.FilterValue.Split(separators=new char[]{','});
						if(parts.Length!=2)
							createTimeField.IsActive=false;
						else
						{
							invalid=false;
							values=parts;
							for(index=0;index<values.Length;index++)
							{
								part=values[index];
								invalid=!DateTime.TryParse(part,out parsedDate);
								if(invalid)
									break;
							}
							createTimeField.IsActive=!invalid;
						}
					}
					else
						createTimeField.IsActive=true;
				}
				createTimeField.Display=createTimeField.IsActive?null: UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;
				if(criterion.IsActive||criterion.IsEmpty)
				{
					ApplyFilter();
				}
			}
			else if(criterion==lastWriteField)
			{
				if(criterion.SelectedRule==null||!criterion.SelectedRule.Options.Contains("range"))
				{
					lastWriteField.IsActive=string.IsNullOrWhiteSpace(lastWriteField.FilterValue)||DateTime.TryParse(lastWriteField.FilterValue,out parsedDate);
				}
				else
				{
					if(!string.IsNullOrWhiteSpace(lastWriteField.FilterValue))
					{
						parts=lastWriteField.FilterValue.Split(separators=new char[]{','});
						if(parts.Length!=2)
							lastWriteField.IsActive=false;
						else
						{
							invalid=false;
							values=parts;
							for(index=0;index<values.Length;index++)
							{
								part=values[index];
								invalid=!DateTime.TryParse(part,out parsedDate);
								if(invalid)
									break;
							}
							lastWriteField.IsActive=!invalid;
						}
					}
					else
						lastWriteField.IsActive=true;
				}
				lastWriteField.Display=lastWriteField.IsActive?null: UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;
				if(criterion.IsActive||criterion.IsEmpty)
				{
					ApplyFilter();
				}
			}
		}
		
		public void Activate()
		{
		}
		public void Deactivate()
		{
		}
		
		/// <summary>
		/// When both ColumnSources and FileEntries are null, GetDocuments, GetAllPages and
		/// GetDisplayPages return empty arrays without fetching.
		/// </summary>
		public global::System.Collections.Generic.IEnumerable<IFileQuerySource> ColumnSources
		{
			get
			{
				return this.columnSources;
			}
			set
			{
				this.columnSources=value;
			}
		}
		public global::System.Collections.Generic.IEnumerable<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13> FileEntries
		{
			get
			{
				return this.fileSource;
			}
			set
			{
				this.fileSource=value;
			}
		}
		/// <summary>
		/// EndEdit runs before the insert check, so an item that is already inserted still has its
		/// edit ended. IsInserted keeps the same record from being queued twice when CommitChanges
		/// runs again. The as cast yields null when DataContext is not a FileRecord13.
		/// </summary>
		void QueueInsert(FolderListingItem item)
		{
			item.EndEdit();
			if(!item.IsInserted)
			{
				DataSource.InsertOnSubmit(item.DataContext as FileRecord13);
				item.IsInserted=true;
				item.ViewMode=ContentMode.Compact;
			}
		}
		/// <summary>
		/// Queues inserts for every page's PendingItems and for filterPages, then queues deletes
		/// for removed items that had been inserted; removed items never inserted are just dropped.
		/// The early return fires only when the sync view is not initialized and the data source is
		/// not editable, so either one allows the commit. Both working collections are set to null
		/// afterwards, so a second call queues only newer changes.
		/// </summary>
		public void CommitChanges(bool force)
		{
			if(!FileSystemSyncView.IsInitialized&&!this.DataSource.IsEditable)return;
			FolderListingItem item;
			foreach(var page in this.pages)
			{
				if(page.PendingItems==null||page.PendingItems.Count==0)continue;
				// Page zero's PendingItems is the same collection as filterPages, so those items
				// reach QueueInsert twice; IsInserted stops the second pass from inserting again.
				foreach(var entry in page.PendingItems)QueueInsert(entry);
			}
			if(this.filterPages!=null)foreach(var entry in this.filterPages)QueueInsert(entry);
			this.filterPages=null;
			if(this.filterPagesBackup!=null)
			{
				foreach(var entry in this.filterPagesBackup)
				{
					item=entry;
					if(item.IsInserted)this.DataSource.DeleteOnSubmit3(item.DataContext as FileRecord13);
				}
				this.filterPagesBackup=null;
			}
			FileSystemSyncView.ChangesSaved=true;
            // Lowers the static flag that LoadRecords raises while it gathers changed items.
            FileItemView.suppressNotifications = false;
		}
		
		/// <summary>
		/// Empties filterPages in place, so a page sharing it as PendingItems loses those items
		/// too.
		/// </summary>
		public void ClearPendingAdds()
		{
			if(this.filterPages!=null)this.filterPages.Clear();
		}
		/// <summary>
		/// Drops pending adds and takes every inserted, unpinned item out of its page, marking each
		/// one pinned as it goes. The matches are copied with ToArray first, because removing from
		/// page.Items while the query enumerates it would throw.
		/// </summary>
		public void RemoveDeleted()
		{
			if(this.filterPages!=null)this.filterPages.Clear();
			FolderListingItem[] removed;
			FolderListingItem item;
			foreach(var page in this.pages)
			{
				removed=(from candidate in page.Items where !candidate.IsPinned&&candidate.IsInserted select candidate).ToArray();
				foreach(var entry in removed)
				{
					item=entry;
					item.IsPinned=true;
					page.Items.Remove(item);
				}
			}
		}
		/// <summary>
		/// Undoes uncommitted work under the same early-return rule as CommitChanges. Queued
		/// removals get IsDirty cleared and the removal list is dropped. Pending items never
		/// inserted leave filterPages and each page's PendingItems, while items marked IsInserted
		/// are kept.
		/// </summary>
		public void RevertChanges(bool force)
		{			
			if(!FileSystemSyncView.IsInitialized&&!this.DataSource.IsEditable)return;
			if(this.filterPagesBackup!=null)
			{
				foreach(var entry in this.filterPagesBackup)
				{
					entry.IsDirty=false;
				}
				this.filterPagesBackup=null;
			}
			FolderListingItem[] pending;
			FolderListingItem item;
			if(this.filterPages!=null)
			{
				// Since page zero may share filterPages as its PendingItems, this pass can already
				// empty that page's list before the page loop reaches it.
				pending=(from candidate in this.filterPages where !candidate.IsInserted select candidate).ToArray();
				foreach(var entry in pending)
				{
					item=entry;
					this.filterPages.Remove(item);
				}
			}
			foreach(var page in this.pages)
			{
				if(page.PendingItems==null||page.PendingItems.Count==0)continue;
				pending=(from candidate in page.PendingItems where !candidate.IsInserted select candidate).ToArray();
				foreach(var entry in pending)
				{
					item=entry;
					page.PendingItems.Remove(item);
				}
			}
            FileItemView.suppressNotifications = false;
		}
		/// <summary>
		/// True when filterPages or any page's PendingItems holds at least one item; removals
		/// queued by QueueRemoval are reported by HasRemovals instead.
		/// </summary>
		public bool HasPendingChanges
		{
			get
			{
				if(this.filterPages!=null&&this.filterPages.Count>0)
				{
					return true;
				}
				foreach(var page in this.pages)
				{
					if(page.PendingItems==null||page.PendingItems.Count==0)continue;
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Gathers pending items from every page, then from filterPages. The Contains test skips
		/// page items that are also in filterPages, which covers page zero sharing that collection.
		/// With filterPages holding A and B and page zero sharing it, the result is A, B rather
		/// than A, B, A, B.
		/// </summary>
		public FolderListingItem[] GetAllItems()
		{
			List<FolderListingItem> result=new List<FolderListingItem>();
			FolderListingItem item;
			foreach(var page in this.pages)
			{
				if(page.PendingItems==null)continue;
				foreach(var entry in page.PendingItems)
				{
					item=entry;
					if(this.filterPages==null||!this.filterPages.Contains(item))
						result.Add(item);
				}
			}
			if(this.filterPages!=null)
			{
				foreach(var entry in this.filterPages)
				{
					item=entry;
					result.Add(item);
				}
			}
			return result.ToArray();
		}
		/// <summary>
		/// With no current page, new items wait in filterPages until some page is set as
		/// CurrentPage; otherwise they go straight into the current page. Unpinned items are added
		/// once, checked with ==, and get DataSource as their Source. A pinned item whose caption
		/// text is already in pageCache is not added; the cached item takes its DataContext
		/// instead.
		/// </summary>
		public void AddItems(FolderListingItem[] items)
		{
			if(this.CurrentPage==null)
			{
				foreach(var entry in items)
				{
					if(this.filterPages==null)this.filterPages=new ObservableCollection<FolderListingItem>();
					if(!entry.IsPinned)
					{
						if(this.filterPages.Where(existing => existing==entry).Count()==0)
						{
							entry.Source=this.DataSource;
							this.filterPages.Add(entry);
						}
					}
					else
					{
						// In this branch a newly seen pinned item is only cached, not added to
						// filterPages.
						FolderListingItem cached;
						if(!pageCache.TryGetValue(entry.Caption.ToString(),out cached))
							pageCache.Add(entry.Caption.ToString(),entry);
						else
							cached.DataContext=entry.DataContext;
					}
				}
			}
			else
			{
				foreach(var entry in items)
				{
					if(this.CurrentPage.Items==null)this.CurrentPage.Items=new ObservableCollection<FolderListingItem>();
					if(!entry.IsPinned)
					{
						if(this.CurrentPage.Items.Where(existing => existing==entry).Count()==0)
						{
							entry.Source=this.DataSource;
							this.CurrentPage.Items.Add(entry);
						}
					}
					else
					{
						FolderListingItem cached;
						if(!pageCache.TryGetValue(entry.Caption.ToString(),out cached))
						{
							pageCache.Add(entry.Caption.ToString(),entry);
							// Unlike the no-page branch, a newly cached pinned item is also shown
							// on the current page.
							this.CurrentPage.Items.Add(entry);
						}
						else
							cached.DataContext=entry.DataContext;
					}
				}
			}
		}
		/// <summary>
		/// Every item replaces whatever pageCache held under its caption text, even when its record
		/// is unchanged. DataContext must be a RecordBase, or the direct casts throw
		/// InvalidCastException. Only records whose Kind is Added, Modified or Deleted reach
		/// observers.
		/// </summary>
		public void NotifySubscribers(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FolderListingItem[] items)
		{
			IFileEntry record;
			bool isAdded,isModified,isDeleted;
			PageHost host;
			foreach(var entry in items)
			{
				record=entry.DataContext;
				if(pageCache.ContainsKey(record.Caption.ToString()))
					pageCache[record.Caption.ToString()]=entry;
				else
					pageCache.Add(record.Caption.ToString(),entry);
				entry.Source=this.DataSource;
				isAdded=((RecordBase)entry.DataContext).Kind==ChangeKind.Added;
				isModified=((RecordBase)entry.DataContext).Kind==ChangeKind.Modified;
				isDeleted=((RecordBase)entry.DataContext).Kind==ChangeKind.Deleted;
				if(isAdded||isModified||isDeleted)
				{
					// Observers are held by WeakReference; collected targets and targets that are
					// not a PageHost are skipped, and only attached hosts are told.
					foreach(WeakReference reference in this.Observers)
					{
						if(!reference.IsAlive||reference.Target==null)continue;
						host=reference.Target as PageHost;
						if(host!=null&&host.IsAttached)
						{
							if(isAdded||isModified)
							{
								if(host.CurrentPage!=null&&host.CurrentPage.IsAttached)
									host.CurrentPage.UpdateItem(entry,isAdded,isModified);
							}
							else
								host.RemoveItem(entry);
						}
					}
				}
			}
		}
		/// <summary>
		/// True only while at least one item is queued by QueueRemoval since the last commit or
		/// revert.
		/// </summary>
		public bool HasRemovals
		{
			get
			{
				return this.filterPagesBackup!=null && this.filterPagesBackup.Count>0;
			}
		}
		/// <summary>
		/// Marks an already inserted item dirty, which makes FetchPage leave it out of the pages it
		/// builds until RevertChanges clears the flag. The item is queued whether or not it was
		/// inserted, and queuing the same item twice adds it twice.
		/// </summary>
		public void QueueRemoval(FolderListingItem Item)
		{
			if(Item.IsInserted)
				Item.IsDirty=true;
			if(this.filterPagesBackup==null)this.filterPagesBackup=new ObservableCollection<FolderListingItem>();
			this.filterPagesBackup.Add(Item);
		}
		/// <summary>
		/// Can be called from any thread: off the dispatcher it re-enters itself synchronously
		/// through Dispatcher.Invoke. Each record must be a FileRecord13, or the cast throws. Added
		/// records get a fresh item; other records are matched by caption text in pageCache and
		/// skipped if absent, so changes to records never cached are ignored.
		/// </summary>
		public void LoadRecords(RecordBase[] records)
		{
			if(!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords),new object[1]{records});
			}
			else
			{
				List<FolderListingItem> changedItems=new List<FolderListingItem>();
				FileRecord13 record;
				FolderListingItem item;
				foreach(var entry in records)
				{
					record=(FileRecord13)entry;
					if(record.Kind==ChangeKind.Added)
						item=new FolderListingItem(record);
					else if(!pageCache.TryGetValue(((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)record).Caption.ToString(),out item))
						continue;
					item.IsChanged=true;
                    // Raised whenever at least one item is gathered; CommitChanges and
                    // RevertChanges lower it again.
                    FileItemView.suppressNotifications = true;
					changedItems.Add(item);
				}
				this.NotifySubscribers(changedItems.ToArray());
			}
		}
	}

    partial class FileListView8
	{
		/// <summary>
		/// Reads and writes the data source's FilterPath directly, so the Mode setter's Title=""
		/// sets that path to an empty string.
		/// </summary>
		public string Title
		{
			get
			{
				return this.DataSource.FilterPath;
			}
			set
			{
				this.DataSource.FilterPath=value;
			}
		}
		/// <summary>
		/// Setting Mode reloads from the data source at once; Reload and ReloadSource later reuse
		/// the stored rootFilter.
		/// </summary>
		public FilterExpression Mode
		{
			get
			{
				return this.rootFilter;
			}
			set
			{
				this.rootFilter=value;
				// Refresh resets pages and sets the filter, and keeps the page it builds for an
				// empty unfiltered result.
				if(value!=null)
				{
					this.Refresh(this.rootFilter);
				}
				else
				{
					this.Refresh(null);
					Title="";
				}
			}
		}
		/// <summary>
		/// Static and shared by all instances. Each set appends the new filter's text to
		/// SharedSummary: the first text becomes the summary. Later texts are joined by
		/// AndOperator.Format, with the old summary as argument 0 and the new text as argument 1,
		/// so setting A then B leaves both combined.
		/// </summary>
		public static FilterExpression SharedQuery
		{
			get
			{
				return FileListView8.sharedContext;
			}
			set
			{
				FileListView8.sharedContext=value;
                string summary=default;
				summary=FileListView10.FileQueryBase<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13>.BuildCombinedFilter(value);
                if(string.IsNullOrEmpty(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.SharedSummary))
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.SharedSummary=summary;
				else
				{
					AndOperator andOperator=new AndOperator();
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.SharedSummary=string.Format(andOperator.Format,global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.SharedSummary,summary);
				}
			}
		}
		/// <summary>
		/// Backed by the static defaultCaption field, so the value is shared across instances.
		/// </summary>
		public static string SharedSummary
		{
			get => defaultCaption;
			set => defaultCaption = value;
		}
		public string GetKeyFor(FilterExpression filter)
		{
			// Sets the shared query as a side effect; the summary is cleared first, so the
			// returned key holds only this filter.
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.SharedSummary=null;
			global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.SharedQuery=filter;
			return global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.SharedSummary;
		}
		public FileNode FindItem(string path)
		{
			return null;
		}
		public void Reload()
		{
			this.Refresh(this.rootFilter);
		}
		/// <summary>
		/// Rebuilds paging from scratch: pages are reset, the filter is applied to the data source,
		/// and the item count sets PageCount, with CurrentPageIndex used as the number of items per
		/// page. The pages themselves load later through FetchPage or TryFillPages.
		/// </summary>
		public void Refresh(FilterExpression filter)
		{
			this.ResetPages();
			this.DataSource.ApplyFilter(filter);
			this.totalCount=this.DataSource.CountItems();
			int count=totalCount;
			// An unfiltered empty source still gets one empty page; count is set to 1 so the page
			// count comes out as 1, not 0.
			if(filter==null&&totalCount==0)
			{
                DocumentPage emptyPage = new DocumentPage();
				emptyPage.PageCount=0;
				this.pages.Add(emptyPage);
				emptyPage.Items=new ObservableCollection<FolderListingItem>();
				emptyPage.RemovedItems=new ObservableCollection<FolderListingItem>();
				count=1;
			}
			// True when the count fits within one page of CurrentPageIndex items.
			isLastPageFull=this.CurrentPageIndex>=count;
			// Rounds up: 45 items at 20 per page gives 2 plus 1 for the remainder, so 3 pages,
			// while 40 items gives exactly 2.
			SetValue(PageCountProperty,count/CurrentPageIndex+(count%CurrentPageIndex>0?1:0));
		}


		/// <summary>
		/// Reapplies the root filter without clearing pages or recounting, unlike Reload.
		/// </summary>
		public void ReloadSource()
		{
			this.DataSource.ApplyFilter(this.rootFilter);
		}
		/// <summary>
		/// Unless the sync view is initialized, unpinned items from the current pages are carried
		/// into filterPages, whose earlier contents are cleared first, so they rejoin page zero or
		/// the next CurrentPage after the reload. Pinned items lose their DataContext, but their
		/// pageCache entries stay; FetchPage gives them a new DataContext when their record loads
		/// again.
		/// </summary>
		public void ResetPages()
		{
            DocumentPage.Reset();
			if(!FileSystemSyncView.IsInitialized)
			{
				if(this.filterPages==null)
					this.filterPages=new ObservableCollection<FolderListingItem>();
				else
					this.filterPages.Clear();
				FolderListingItem[] kept;
				FolderListingItem item;
				foreach(var page in this.pages)
				{
					kept=(from candidate in page.Items where !candidate.IsPinned select candidate).ToArray();
					foreach(var entry in kept)
					{
						item=entry;
						if(!this.filterPages.Contains(item))
							this.filterPages.Add(item);
					}
					foreach(var entry in page.Items)
					{
						item=entry;
						if(!this.filterPages.Contains(item))
							item.DataContext=null;
					}
				}
			}
			// Clearing isFetchComplete and the display window lets FetchPage and the window shifts
			// start again from page zero.
			this.pages.Clear();
			this.isFetchComplete=false;
			if(this.itemList!=null)this.itemList.Clear();
			this.currentPage=null;
		}
		public IPageSource GetPage(int index)
		{
            return this.PageList[index];
		}
		public DocumentPage CurrentPage
		{
			get
			{
				return currentPage;
			}
			// Moves every waiting filterPages item into the new page, skipping ones already
			// present, then nulls filterPages so later AddItems calls add to this page directly.
			// The page's Items must not be null when items are waiting.
			set
			{
				currentPage=value;
				if(value!=null)
				{
					if(this.filterPages!=null)
					{
						foreach(var entry in this.filterPages)
						{
							if(!value.Items.Contains(entry))value.Items.Add(entry);
						}
						this.filterPages=null;
					}
					value.SortColumnIndex=this.CurrentIndex;
				}
			}
		}
		public IPageSource LastPage
		{
			get
			{
				return currentPage;
			}
		}
		/// <summary>
		/// Both methods pass DataContext through an as cast, so a record of another type is passed
		/// on as null.
		/// </summary>
		public void DeleteItem(FolderListingItem item)
		{
            this.DataSource.RemoveIfLoaded(item.DataContext as FileRecord13);
		}
		public void InsertItem(FolderListingItem item)
		{
			this.DataSource.AddIfLoaded(item.DataContext as FileRecord13);
		}
		/// <summary>
		/// Loads every remaining page, then returns all page items in order. FetchPage returns true
		/// while more may remain, so isFetchComplete becomes true once it returns false. If
		/// FetchPage reports failure through ok, null is returned and the pages loaded so far stay.
		/// </summary>
		public IDocumentEntity[] GetDocuments()
		{
            if(this.columnSources == null && this.fileSource == null) return new IDocumentEntity[0];
            var items = new List<FolderListingItem>();
			var ok = true;
            while(!this.isFetchComplete && ok) this.isFetchComplete = !this.FetchPage(out ok);
			if(!ok)return null;
			foreach(var page in this.pages)items.AddRange(page.Items);
			return items.ToArray();
		}
        /// <summary>
        /// Lazily walks every page's Items; changing a page's Items during enumeration makes the
        /// enumerator throw.
        /// </summary>
        public System.Collections.Generic.IEnumerable<FolderListingItem> AllItems{get{foreach(var page in this.pages){foreach(var item in page.Items)yield return item;}yield break;}}
		/// <summary>
		/// Same flow as GetDocuments, but it fills through TryFillPages and returns the pages
		/// themselves.
		/// </summary>
		public IPageSource[] GetAllPages()
		{
            if(this.columnSources == null && this.fileSource == null) return new IPageSource[0];
            List<DocumentPage> result = new List<DocumentPage>();
			bool ok=true;
            while(!this.isFetchComplete && ok) this.isFetchComplete = !this.TryFillPages(out ok);
			if(!ok)return null;
			foreach(var page in this.pages)result.Add(page);
			return result.ToArray();
		}
        /// <summary>
        /// Moves the display window by CurrentPageIndex5 pages through ShiftPageWindow and returns
        /// a copy of DisplayPages, or null when loading fails.
        /// </summary>
        public IPageSource[] GetDisplayPages()
		{
            if(this.columnSources == null && this.fileSource == null) return new IPageSource[0];
            bool ok;
            ShiftPageWindow(CurrentPageIndex5,out ok);
			if(!ok)return null;
			List<DocumentPage> result=new List<DocumentPage>();
			foreach(var page in this.DisplayPages)result.Add(page);
			return result.ToArray();
		}
		/// <summary>
		/// Slides the display window (itemList) over pages. A positive offset loads pages as needed
		/// and replaces the window with the next offset pages. A negative offset prepends earlier
		/// pages and trims the window to maxPages. The return value is the signed number of pages
		/// actually moved, clamped to the pages that exist.
		/// </summary>
		public int ShiftPages(int offset,out bool ok)
		{
			ok=true;
			if( offset == 0) return 0;
			int start, i;
			if(offset > 0)
			{
                start = this.GetNextPageIndex();
                while((start + offset > this.pages.Count && !isFetchComplete) && ok) isFetchComplete = !FetchPage(out ok);
                if(ok == false) return 0;
                if(start + offset > this.pages.Count) offset = this.pages.Count - start;
                for(i = start; i < start + offset; i++) this.itemList.Add(this.pages[i]);
                while(offset > 0 && this.itemList.Count > offset) this.itemList.RemoveAt(0);
			    // A source with no pages still yields one empty page, so the window is not left
			    // empty.
			    if (this.pages.Count == 0)
			    {
                    DocumentPage emptyPage = new DocumentPage();
			        emptyPage.PageCount = 0;
			        this.pages.Add(emptyPage);
			        emptyPage.Items = new ObservableCollection<FolderListingItem>();
			        emptyPage.RemovedItems = new ObservableCollection<FolderListingItem>();
			        this.itemList.Add(emptyPage);
			    }
                return offset;
			}
            int index = -offset;
			// PageCount holds a page's position in pages, as FetchPage assigns it, so start is the
			// first shown page's index; the window must hold at least one page here.
			start=itemList[0].PageCount;
			// Clamped so the window cannot go before page zero. Starting at page 5 with offset -3
			// inserts pages 4, 3 and 2 at the front, keeping ascending order. Starting at page 1,
			// only page 0 is added and -1 is returned.
			if(index>start)index=start;
    		for(i=start-1;i>=start-index;i--)
			    this.itemList.Insert(0,this.pages[i]);
			
            while(this.itemList.Count>this.maxPages) this.itemList.RemoveAt(this.maxPages);
			return -index;
		}
		/// <summary>
		/// Same window movement as ShiftPages, but run on the dispatcher under a lock on this,
		/// fetching through TryFillPages and appending through AppendPages.
		/// </summary>
		public int ShiftPageWindow(int offset,out bool ok)
		{
            ok=true;
			if(offset == 0) return 0;
			int start,i;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!this.Dispatcher.CheckAccess())
			{
				bool done = true;
				// An out parameter cannot be captured by a lambda, so the result goes into done
				// and is copied back after the synchronous Invoke.
				int moved = (int)this.Dispatcher.Invoke(new Func<int>(() => ShiftPageWindow(offset, out done)));
				ok = done;
				return moved;
			}
			lock(this)
			{
				if(offset > 0)
				{
                    start = this.GetNextPageIndex();
                    while((start + offset > this.pages.Count && !isFetchComplete) && ok) isFetchComplete =!TryFillPages(out ok);
                    if(ok == false) return 0;
                    if(start + offset > this.pages.Count) offset = this.pages.Count - start;
					this.AppendPages(start,offset);
					return offset;
                }
                int index = -offset;
				start=itemList[0].PageCount;
				if(index>start)index=start;
    			for(i=start-1;i>=start-index;i--)
				this.itemList.Insert(0,this.pages[i]);
			
                while(this.itemList.Count>this.maxPages) this.itemList.RemoveAt(this.maxPages);
				return -index;
			}
		}
		/// <summary>
		/// Returns the page index just after the last shown page, or 0 when nothing is shown. It
		/// also creates itemList on first use, which the callers rely on before adding to it.
		/// </summary>
		private int GetNextPageIndex()
		{
            if(!this.Dispatcher.CheckAccess())
			{
				return(int)this.Dispatcher.Invoke(new Func<int>(GetNextPageIndex));
			}
			int start = 0;
            if (this.itemList == null)
                this.itemList = new ObservableCollection<DocumentPage>();
            else if (this.itemList.Count > 0)
                start = this.itemList[this.itemList.Count - 1].PageCount + 1;
			return start;
		}
		/// <summary>
		/// Runs on the dispatcher, appending pages from start up to start + count, then trimming
		/// the front so only the last count pages stay, as in ShiftPages.
		/// </summary>
		private void AppendPages(int start,int count)
		{
			if(!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(new Action<int,int>(AppendPages),new object[2]{start,count});
			}
			else
			{
				for(int i=start;i<start+count;i++)
					this.itemList.Add(this.pages[i]);
				while(count>0 && this.itemList.Count>count)this.itemList.RemoveAt(0);
			    if (this.pages.Count==0)
			    {
                    DocumentPage emptyPage = new DocumentPage();
			        emptyPage.PageCount = 0;
			        this.pages.Add(emptyPage);
			        emptyPage.Items = new ObservableCollection<FolderListingItem>();
			        emptyPage.RemovedItems = new ObservableCollection<FolderListingItem>();
			        this.itemList.Add(emptyPage);
			    }
			}
		}
		/// <summary>
		/// Loads up to pageLimit new pages of at most CurrentPageIndex records each, continuing
		/// after the last loaded page's last record. It returns false when there is nothing more to
		/// load: every counted page exists, a query returns nothing, or a page is shorter than
		/// minItemsPerPage. It returns true when a failure sets ok to false, or when pageLimit
		/// pages loaded while pages stays under maxPages2, so callers keep fetching.
		/// </summary>
		private bool FetchPage(out bool ok)
		{
			ok = true;
            if(this.DataSource != null)
            {
                // PageCount is the dependency property that Refresh computes, so loading stops
                // once that many pages exist.
                if(this.pages.Count == this.PageCount) return false;
                IFileEntry lastEntry = null;
                if(pages != null && pages.Count > 0)
                    lastEntry = this.pages[pages.Count - 1].LastItem.DataContext;
                int fetched = 0;
                while(fetched<this.pageLimit)
                {
                    var entries = new List<IFileEntry>();
                    var query= this.DataSource.Enumerate(lastEntry,out ok);
                    if(!ok) return true;
                    query=query.Take(this.CurrentPageIndex);
                    foreach(var record in query)entries.Add(record);
                    if(entries.Count==0) return false;
                    var newPage=new DocumentPage();
                    newPage.IsLoaded=true;
                    newPage.PageCount=this.pages.Count;
                    lastEntry=entries[entries.Count-1];
                    newPage.SortColumnIndex = this.CurrentIndex;
                    newPage.SortFlags[this.CurrentIndex]=this.IsDescending?DocumentPage.PageFlag.Descending:DocumentPage.PageFlag.Ascending;
                    newPage.Format = this.Format;
                    newPage.Document = this;
                    newPage.LastItem = new FolderListingItem(lastEntry);
                    newPage.FirstItem = new FolderListingItem(entries[0]);
                    newPage.Items=new ObservableCollection<FolderListingItem>();
					
                    foreach(var entry in entries)
                    {
                    	FolderListingItem item;
                    	// Pinned records reuse the cached item and refresh its DataContext, so the
                    	// same item object stays across reloads; the first load of a pinned record
                    	// caches the new item.
                    	if(((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entry).IsPinned)
                    	{
                    		FolderListingItem cached;
                    		if(pageCache.TryGetValue(entry.Caption.ToString(),out cached))
                    		{
                    			cached.DataContext=entry;
                    			item=cached;
                    		}
                    		else
                    		{
                    			item=new FolderListingItem(entry);
                    			pageCache.Add(entry.Caption.ToString(),item);
                    		}
                    	}
                    	else
							item=new FolderListingItem(entry);
                    	
                        item.page=newPage;
                        item.Source=this.DataSource;
                        // Dirty items, queued for removal, are kept out of the page but still get
                        // their page and Source set.
                        if(!item.IsDirty)
						    newPage.Items.Add(item);
                    }
                    // Page zero shares filterPages as PendingItems, the same collection rather
                    // than a copy, and also shows its waiting items that are not dirty or already
                    // present.
                    if(newPage.PageCount==0&&this.filterPages!=null)
                    {
                        newPage.PendingItems=this.filterPages;
                        foreach(var entry in this.filterPages)
                            if(!entry.IsDirty&&!newPage.Items.Contains(entry))
						        newPage.Items.Add(entry);
                    }
                    this.pages.Add(newPage);
                	newPage.LastEntry=lastEntry;
                    ++fetched;
                    // A short page is taken as the end of the data: with minItemsPerPage 20, a
                    // page of 12 records stops fetching.
                    if(entries.Count<this.minItemsPerPage) return false;
                }

                // Reached only after pageLimit full pages; with pageLimit 3, this reports more to
                // fetch while pages stays below maxPages2.
                return fetched == this.pageLimit && this.pages.Count < this.maxPages2;
            }
            return false;
        }
    }
}
