/*
 * Keeps a paged, filterable catalog of item wrappers over data records.
 * FileSystemSyncView.IsInitialized picks the backing source: FileSource holds ActiveRecord rows
 * and FolderSource holds ItemContainer rows. FetchMoreRecords, or TryLoadNextPage in the
 * synchronized paths, reads pages in key order into pageItems, and MovePages or
 * MovePagesSynchronized slides a window of those pages through pageIndexes. New items wait in
 * extraItems or a page's AddedItems and removed ones in pendingItems until SubmitChanges queues
 * them on the source or RevertChanges drops them. Pinned wrappers are kept by title in itemCache2,
 * so reloads and change notifications reuse one wrapper per title.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileFilterCatalog:DependencyObject,IPagedDocument
	{
		/// <summary>
		/// Subscribes eighteen handlers to static request events of the data context. Because the
		/// events are static, they keep this instance reachable until DetachDataContextHandlers
		/// removes the same handlers. Calling this twice adds each handler twice.
		/// </summary>
		public void AttachDataContextHandlers()
		{
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FolderSourceRequested+=folderDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileSourceRequested+=fileDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.ShareSourceRequested+=shareDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.PermissionSourceRequested+=permissionDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.AuditSourceRequested+=auditDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.TagSourceRequested+=tagDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.VersionSourceRequested+=versionDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.LockSourceRequested+=lockDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.SearchSourceRequested+=searchDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.CommentSourceRequested+=commentDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.HistorySourceRequested+=historyDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.LinkSourceRequested+=linkDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.UserSourceRequested+=userDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.GroupSourceRequested+=groupDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.QuotaSourceRequested+=quotaDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.TrashSourceRequested+=trashDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.SyncSourceRequested+=syncDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.BackupSourceRequested+=backupDataSource;
		}
				/// <summary>
				/// Removes the same eighteen method groups added by AttachDataContextHandlers. A
				/// method-group delegate compares equal to the one added earlier, so each removal
				/// takes out one matching subscription.
				/// </summary>
				public void DetachDataContextHandlers()
		{
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FolderSourceRequested-=folderDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.FileSourceRequested-=fileDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.ShareSourceRequested-=shareDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.PermissionSourceRequested-=permissionDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.AuditSourceRequested-=auditDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.TagSourceRequested-=tagDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.VersionSourceRequested-=versionDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.LockSourceRequested-=lockDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.SearchSourceRequested-=searchDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.CommentSourceRequested-=commentDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.HistorySourceRequested-=historyDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.LinkSourceRequested-=linkDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.UserSourceRequested-=userDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.GroupSourceRequested-=groupDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.QuotaSourceRequested-=quotaDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.TrashSourceRequested-=trashDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.SyncSourceRequested-=syncDataSource;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.BackupSourceRequested-=backupDataSource;
		}
				/// <summary>
				/// Plain accessor for recordCache. GetDocuments, GetAllPages and GetLoadedPages
				/// return empty arrays only when both recordCache and itemCache are null.
				/// </summary>
				public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>RecordSource

		{
			get
			{
				return recordCache;
			}
			set
			{
				 recordCache=value;
			}
		}
		/// <summary>
		/// Plain accessor for itemCache, paired with RecordSource in the empty-catalog checks.
		/// </summary>
		public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>ItemSource

		{
			get
			{
				return itemCache;
			}
			set
			{
				 itemCache=value;
			}
		}
		/// <summary>
		/// Calls Prepare on every item, but inserts only items not yet persisted. The item's Data
		/// goes to FileSource as an ActiveRecord, or to FolderSource as an ItemContainer when the
		/// sync view is initialized. The as cast gives null if Data is of the other type. Setting
		/// IsPersisted makes a repeated call for the same item a no-op, so an item reached from
		/// both a page and extraItems is inserted once.
		/// </summary>
		void QueueInsert(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource item)
		{
			item.Prepare();
			if(!item.IsPersisted)
			{
				if(!FileSystemSyncView.IsInitialized)  FileSource.InsertOnSubmit((object)item.Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord);
				else FolderSource.InsertOnSubmit((object)item.Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer);
				item.IsPersisted=true;
				item.ViewMode=ContentMode.Compact;
			}
		}
		/// <summary>
		/// Does nothing when the active source cannot edit; the force flag is not read. Queues
		/// inserts from every page's AddedItems, then from extraItems, then deletes for pending
		/// removals.
		/// </summary>
		public void SubmitChanges(bool force)
		{
			if((FileSystemSyncView.IsInitialized && !FolderSource.CanEdit)||(!FileSystemSyncView.IsInitialized && !FileSource.CanEdit))
				return;
			foreach(PageContext page in pageItems)
			{
				if(page.AddedItems==null || page.AddedItems.Count==0)
					continue;
				foreach(FileSystemDataSource added in page.AddedItems)
				{
					QueueInsert(added);
				}
			}
			if (extraItems != null)
			{
				foreach(FileSystemDataSource added in extraItems)
				{
					QueueInsert(added);
				}
			}
			// Dropping extraItems makes the next AddItems without a current page start a new
			// collection. A first page that took this collection as its AddedItems in
			// FetchMoreRecords still holds it. Its items are now persisted, so QueueInsert skips
			// them later.
			extraItems=null;
			if(pendingItems!=null)
			{
				foreach(FileSystemDataSource pending in pendingItems)
				{
					GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource item=pending;
					// Only persisted items get a DeleteItem call. A removed item that was never
					// saved is simply dropped when pendingItems is cleared.
					if(item.IsPersisted)
					{
						if(!FileSystemSyncView.IsInitialized)  FileSource.DeleteItem((object)item.Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord);
						else FolderSource.DeleteItem((object)item.Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer);
					}
				}
				pendingItems=null;
			}
			// Both flags are set even when nothing was queued. This also ends the refreshing state
			// that LoadRecords turns on.
			FileSystemSyncView.ChangesSaved=true;
			FileSystemDataSource.IsRefreshing=false;
		}
		/// <summary>
		/// Clears in place rather than replacing the collection. A first page whose AddedItems is
		/// this same collection is emptied too.
		/// </summary>
		public void ClearAddedItems()
		{
			if(extraItems!=null)
				extraItems.Clear();
		}
		/// <summary>
		/// Persisted, unpinned items are taken off every page. ToArray snapshots them first,
		/// because removing from an ObservableCollection while it is being enumerated throws. Each
		/// removed item is marked pinned beforehand, so a later call on the same page passes it
		/// over.
		/// </summary>
		public void RemoveDeletedItems()
		{
			if(extraItems!=null)
				extraItems.Clear();
			foreach(PageContext page in pageItems)
			{
				GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource[] removed=page.Items.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource>(entry=>(!entry.IsPinned && entry.IsPersisted)).ToArray<GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource>();
				foreach(FileSystemDataSource item in removed)
				{
					item.IsPinned=true;
					page.Items.Remove(item);
				}
			}
		}
		/// <summary>
		/// Uses the same edit guard as SubmitChanges, and force is again unused. It undoes
		/// MarkItemRemoved by clearing IsEnabled and forgetting pendingItems. It drops only unsaved
		/// additions from extraItems and page AddedItems. Items already inserted at the source are
		/// left as they are.
		/// </summary>
		public void RevertChanges(bool force)
		{
			if((FileSystemSyncView.IsInitialized && !FolderSource.CanEdit)||(!FileSystemSyncView.IsInitialized && !FileSource.CanEdit))
				return;
			if(pendingItems!=null)
			{
				foreach(FileSystemDataSource item in pendingItems)
				{
					item.IsEnabled=false;
				}
				pendingItems=null;
			}
			if(extraItems!=null)
			{
				// The snapshot is needed because removing from extraItems while its Where
				// enumeration is running would throw.
				GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource[] unsaved=extraItems.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource>(entry=>(!entry.IsPersisted)).ToArray<GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource>();
				foreach(FileSystemDataSource candidate in unsaved)
				{
					GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource item=candidate;
					extraItems.Remove(item);
				}
			}
			foreach(PageContext page in pageItems)
			{
				if(page.AddedItems==null || page.AddedItems.Count==0)
					continue;
				GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource[] unsaved=page.AddedItems.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource>(entry=>(!entry.IsPersisted)).ToArray<GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource>();
				foreach(FileSystemDataSource candidate in unsaved)
				{
					GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource item=candidate;
					page.AddedItems.Remove(item);
				}
			}
			FileSystemDataSource.IsRefreshing=false;
		}
		/// <summary>
		/// Counts additions whether or not they are persisted, so it stays true after SubmitChanges
		/// until the collections are cleared or reset.
		/// </summary>
		public bool HasAnyItems
		{
			get
			{
				if(extraItems!=null && extraItems.Count>0)
					return true;
				foreach(PageContext page in pageItems)
				{
					if(page.AddedItems==null || page.AddedItems.Count==0)
						continue;
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Merges pending additions, checking page entries only against extraItems. Example: a page
		/// with AddedItems {A,B} and extraItems {B,C} gives A from the page, skips B there, then
		/// appends B and C, so the result is [A,B,C]. The same item in two pages' AddedItems is
		/// listed twice.
		/// </summary>
		public FileSystemDataSource[] GetAllItems()
		{
			System.Collections.Generic.List<FileSystemDataSource> result=new System.Collections.Generic.List<FileSystemDataSource>();
			foreach(PageContext page in pageItems)
			{
				if(page.AddedItems==null)
					continue;
				foreach(FileSystemDataSource added in page.AddedItems)
				{
					GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource item=added;
					if(extraItems==null || !extraItems.Contains(item))result.Add(item);
				}
			}
			if(extraItems!=null)
			{
				foreach(FileSystemDataSource extra in extraItems)
				{
					GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource item=extra;
					result.Add(item);
				}
			}
			return result.ToArray();
		}
		/// <summary>
		/// Without a current page, unpinned items are staged in extraItems; the CurrentPage setter
		/// later moves them onto a page. Unpinned items are skipped if an entry with an equal Title
		/// is already there. A pinned item whose title is in itemCache2 only copies its Data into
		/// the cached wrapper and is not added itself.
		/// </summary>
		public void AddItems(FileSystemDataSource[] items)
		{
			if(CurrentPage==null)
			{
				foreach(FileSystemDataSource item in items)
				{
					if(extraItems==null)extraItems=new System.Collections.ObjectModel.ObservableCollection<FileSystemDataSource>();
					if(!item.IsPinned)
					{
						// The Title comparison uses ==, and a count of zero means no duplicate was
						// found. The first item with a given title wins.
						if(extraItems.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource>(entry=>(entry.Title==item.Title?true:false)).Count<GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource>()==0)
						{
							if(!FileSystemSyncView.IsInitialized)item.Source=(FileSource);
							else item.Source=(FolderSource);
							extraItems.Add(item);
						}
					}
					else
					{
						FileSystemDataSource cached;
						// Without a current page, a new pinned item is only cached; it reaches a
						// page later, when FetchMoreRecords finds its record pinned.
						if(!itemCache2.TryGetValue(item.Title.ToString(),out cached))itemCache2.Add(item.Title.ToString(),item);
						else cached.Data=item.Data;
					}
				}
			}
			else
			{
				foreach(FileSystemDataSource item in items)
				{
					// Creates the page's item collection on first use, so a placeholder page with
					// null Items can still accept items.
					if(CurrentPage.Items==null)CurrentPage.Items=new System.Collections.ObjectModel.ObservableCollection<FileSystemDataSource>();
					if(!item.IsPinned)
					{
						if(CurrentPage.Items.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource>(entry=>(entry.Title==item.Title?true:false)).Count<GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource>()==0)
						{
							if(!FileSystemSyncView.IsInitialized)item.Source=(FileSource);
							else item.Source=(FolderSource);
							CurrentPage.Items.Add(item);
						}
					}
					else
					{
						FileSystemDataSource cached;
						if(!itemCache2.TryGetValue(item.Title.ToString(),out cached))
						{
							itemCache2.Add(item.Title.ToString(),item);
							// Unlike the branch with no page, a newly cached pinned item is also
							// shown on the current page.
							CurrentPage.Items.Add(item);
						}
						else cached.Data=item.Data;
					}
				}
			}
		}
		/// <summary>
		/// Each item replaces any cached wrapper with the same record title, pinned or not, and
		/// gets the active source. When its record's ChangeState is Added, Modified or Deleted, the
		/// change goes to every live, active PageHost observer. Added or Modified updates the
		/// host's active current page, and Deleted removes the item from the host. Other states are
		/// only cached.
		/// </summary>
		public void NotifyItemsChanged(FileSystemDataSource[] items)
		{
			foreach(FileSystemDataSource item in items)
			{
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record=item.Data;
				if(itemCache2.ContainsKey(record.Title.ToString()))itemCache2[record.Title.ToString()]=item;
				else itemCache2.Add(record.Title.ToString(),item);
				if(!FileSystemSyncView.IsInitialized)item.Source=(FileSource);
				else item.Source=(FolderSource);
				// Casting Data to RecordBase throws InvalidCastException for data of another type,
				// before any observer is told.
				bool added=((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Data).ChangeState==GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Added;
				bool modified=((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Data).ChangeState==GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Modified;
				bool deleted=((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)item.Data).ChangeState==GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Deleted;
				if(added || modified || deleted)
				foreach(WeakReference reference in Observers)
				{
					// Dead weak references are skipped but stay in Observers.
					if(!reference.IsAlive || reference.Target==null)continue;
					GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost host=reference.Target as GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost;
					if(host!=null && host.IsActive)
					{
						if(added || modified)
						{
							if(host.CurrentPage!=null)if(host.CurrentPage.IsActive)host.CurrentPage.UpdateItem(item,added,modified);
						}
						else host.RemoveItem(item);
					}
				}
			}
		}
		public bool HasRemovedItems
		{
			get
			{
				return (pendingItems!=null && pendingItems.Count>0);
			}
		}
		/// <summary>
		/// Only a persisted item has IsEnabled set. FetchMoreRecords leaves out enabled entries,
		/// and RevertChanges clears the flag again. Marking the same item twice lists it twice, so
		/// SubmitChanges would try to delete it twice.
		/// </summary>
		public void MarkItemRemoved(FileSystemDataSource Item)
		{
			if(Item.IsPersisted)
				Item.IsEnabled=true;
			if(pendingItems==null)pendingItems=new System.Collections.ObjectModel.ObservableCollection<FileSystemDataSource>();
			pendingItems.Add(Item);
		}
		/// <summary>
		/// Off the dispatcher thread, the call is repeated synchronously through Dispatcher.Invoke
		/// and the original call returns once it finishes. Added records get fresh wrappers, while
		/// other records must already be cached by title.
		/// </summary>
		public void LoadRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[] records)
		{
			if(!(this.Dispatcher.CheckAccess()))
			{this.Dispatcher.Invoke((Action<GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[]>)(LoadRecords),new object[]{records});return;}
			System.Collections.Generic.List<FileSystemDataSource> loaded=new System.Collections.Generic.List<FileSystemDataSource>();
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase record in records)
			{
				// Every record must be an ItemContainer; any other RecordBase throws
				// InvalidCastException here.
				// An ItemContainer is a Folder row, not a RecordBase (FileEntity stays off RecordBase under Mono), so the cast
				// goes through the folder record interface the catalog's items hold (FileRecord18); while no folder row is a
				// RecordBase, every record throws here (our choice).
				GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer container=(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18)record;
				GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource item;
				if(container.ChangeState==GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Added)
					item=new FileSystemDataSource(container);
				else
				{
					// A non-added record whose title is not cached is skipped; the other records
					// are still passed on to NotifyItemsChanged.
					if(!(itemCache2.TryGetValue(container.Title.ToString(),out item)))
						continue;
				}
				// IsRefreshing is static and stays true until SubmitChanges or RevertChanges
				// resets it. One loaded record is enough to set it.
				item.IsModified=true;
				FileSystemDataSource.IsRefreshing=true;
				loaded.Add(item);
			}
			NotifyItemsChanged(loaded.ToArray());
		}
		/// <summary>
		/// Has no field of its own: it reads and writes the FilterString of whichever source is
		/// active at the moment of the call.
		/// </summary>
		public string Title
		{
			get
			{
				if(FileSystemSyncView.IsInitialized) return FolderSource.FilterString;
				else return FileSource.FilterString;
			}
			set
			{
				if(FileSystemSyncView.IsInitialized) FolderSource.FilterString=value;
				else FileSource.FilterString=value;
			}
		}

		public FilterExpression Mode
		{
			get
			{
				return SelectionSnapshot;
			}
			set
			{
				SelectionSnapshot=value;
				// Both branches call RefreshPages, which resets the pages at its start and keeps
				// the pages it builds (such as the empty placeholder).
				if(value!=null){RefreshPages(SelectionSnapshot);}
				else{RefreshPages(null);
				// This runs after RefreshPages, so the active source's filter string ends up empty
				// whatever the refresh set.
				Title="";}
			}
		}

		/// <summary>
		/// Static, so shared by every catalog. The setter formats the filter with AppendFilter for
		/// the active record type and folds the result into SelectionKeys. The first assignment
		/// stores the text as it is. Later ones call String.Format with AndOperator.Format, the old
		/// keys and the new text. Keys therefore grow with each assignment, and nothing here resets
		/// them.
		/// </summary>
		public static FilterExpression ActiveSelection
		{
			get
			{
				return sharedFilter;
			}
			set
			{
				sharedFilter=value;
				string filterText=null;
				if(!(FileSystemSyncView.IsInitialized))
					filterText=GarreLix.FileSystem.UI.FileSystemVShellDB.FileFilterCatalog.DataSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord>.AppendFilter(value);
				else filterText=GarreLix.FileSystem.UI.FileSystemVShellDB.FileFilterCatalog.DataSource<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer>.AppendFilter(value);
				if(String.IsNullOrEmpty(SelectionKeys))SelectionKeys=filterText;
				else{GarreLix.FileSystem.UI.FileSystemVShellDB.AndOperator andOperator=new GarreLix.FileSystem.UI.FileSystemVShellDB.AndOperator();SelectionKeys=String.Format(andOperator.Format,SelectionKeys,filterText);}
			}
		}


		/// <summary>
		/// Shared across instances and only ever extended by the ActiveSelection setter, apart from
		/// direct assignment.
		/// </summary>
		public static string SelectionKeys {get;set;}

		/// <summary>
		/// Goes through the static setter, so it also replaces the shared filter and extends
		/// SelectionKeys. The returned string covers every filter set since the keys were last
		/// empty, not just this one.
		/// </summary>
		public string GetKeyFor(FilterExpression filter)
		{
			ActiveSelection=(filter);
			return SelectionKeys;
		}

		/// <summary>
		/// Looks up nothing: every name gives null.
		/// </summary>
		GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode IPagedDocument.FindItem(string name)
		{
			return null;
		}
		/// <summary>
		/// Rebuilds the pages with the stored snapshot, so a changed source is re-counted under the
		/// same filter.
		/// </summary>
		public void Reload()
		{
			this.RefreshPages(SelectionSnapshot);
		}
		/// <summary>
		/// Rebuilds from nothing: clears pages, applies the filter to the active source and takes
		/// its count. With no filter and no items, one empty placeholder page is added and treated
		/// as one item, so at least one page is reported.
		/// </summary>
		public void RefreshPages(FilterExpression filter)
		{
			ResetPages();
			if(!(FileSystemSyncView.IsInitialized))
			{
				FileSource.SetFilter(filter);
				itemCount=FileSource.CountItems();
			}
			else
			{
				FolderSource.SetFilter(filter);
				itemCount=FolderSource.CountItems();
			}
			int totalCount=itemCount;
			if(filter==null && itemCount==0)
			{
				PageContext emptyPage=new PageContext();
				emptyPage.PageCount=(0);
				pageItems.Add(emptyPage);
				emptyPage.Items=new System.Collections.ObjectModel.ObservableCollection<FileSystemDataSource>();
				emptyPage.ChangedItems=new System.Collections.ObjectModel.ObservableCollection<FileSystemDataSource>();
				totalCount=(1);
			}
			// CurrentPageIndex is used as the number of records per page, as in FetchMoreRecords'
			// Take. useParentPath is true when everything fits on one page.
			useParentPath=(CurrentPageIndex >= totalCount);
            // Ceiling division, which needs a CurrentPageIndex above zero. Example: 25 items at 10
            // per page gives 2 plus 1 for the remainder, so 3 pages. The placeholder case, 1 at
            // 10, gives 0 plus 1, so 1 page.
            SetValue(PageCountProperty, totalCount / CurrentPageIndex + (totalCount % CurrentPageIndex > 0 ? 1 : 0));
		}

		/// <summary>
		/// Reapplies the stored snapshot to the active source without clearing pages or
		/// re-counting, unlike RefreshPages.
		/// </summary>
		public void PushSelection()
		{
			if(!(FileSystemSyncView.IsInitialized))
				FileSource.SetFilter(SelectionSnapshot);
			else FolderSource.SetFilter(SelectionSnapshot);
		}
		/// <summary>
		/// In file mode, unpinned items from loaded pages are carried over into a fresh extraItems,
		/// without duplicates. Every other page item has its Data cleared. Pinned wrappers stay in
		/// itemCache2 and get Data back when FetchMoreRecords sees their records again. Resetting
		/// hasPaging lets fetching start again from the first page.
		/// </summary>
		public void ResetPages()
		{
			PageContext.Reset();
			if(!FileSystemSyncView.IsInitialized)
			{
				if(extraItems==null)extraItems=new System.Collections.ObjectModel.ObservableCollection<FileSystemDataSource>();
				else extraItems.Clear();
				foreach(PageContext page in pageItems)
				{
					GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource[] unpinned=page.Items.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource>(entry=>entry.IsPinned==false).ToArray();
					foreach(FileSystemDataSource candidate in unpinned)
					{
						GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource item=candidate;
						if(!extraItems.Contains(item))extraItems.Add(item);
					}
					foreach(FileSystemDataSource candidate in page.Items)
					{
						GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource item=candidate;
						if(!extraItems.Contains(item))
						item.Data=null;
					}
				}
			}
			pageItems.Clear();
			hasPaging=(false);
			if(pageIndexes!=null)pageIndexes.Clear();
			activeItem=null;
		}

		/// <summary>
		/// Indexes PageItems directly, with no bounds check here.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource GetPage(int index)
		{
			return (PageItems[index]);
		}

		/// <summary>
		/// Setting a page moves every staged extra item onto it, skipping ones it already holds,
		/// then drops extraItems so later AddItems calls go to the page. This needs value.Items to
		/// be non-null whenever extraItems exists. Setting null only clears the current page and
		/// keeps staged items.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.PageContext CurrentPage
		{
			get
			{
				return activeItem;
			}
			set
			{
				activeItem=(value);
				if(value!=null)
				{
					if(extraItems!=null)
					{
						foreach(FileSystemDataSource item in extraItems)
						{
							if(!value.Items.Contains(item))
								value.Items.Add(item);
						}
						extraItems=null;
					}
					value.SortKey=PageIndex;
				}
			}
		}
		/// <summary>
		/// Returns the same page as CurrentPage.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource LastPage
		{
			get
			{
				return activeItem;
			}
		}

		/// <summary>
		/// The as cast passes null when Data is not of the record type of the active source.
		/// </summary>
		public void DeleteRecord(FileSystemDataSource item)
		{
			// DeleteRecord calls RemoveFromSet and InsertRecord calls AttachToSet.
			if(!(FileSystemSyncView.IsInitialized))
				FileSource.RemoveFromSet((object)item.Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord);
			else FolderSource.RemoveFromSet((object)item.Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer);
		}

		public void InsertRecord(FileSystemDataSource item)
		{
			if(!(FileSystemSyncView.IsInitialized))
				FileSource.AttachToSet((object)item.Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord);
			else FolderSource.AttachToSet((object)item.Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer);
		}
		/// <summary>
		/// Keeps fetching until FetchMoreRecords reports no more pages or a failure, then flattens
		/// every loaded page's items. A source failure gives null, while a catalog with neither
		/// cache set gives an empty array.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[] GetDocuments()
		{
			if(recordCache==null && itemCache==null)return new GarreLix.FileSystem.UI.FileSystemVShellDB.IDocumentEntity[]{};
			System.Collections.Generic.List<FileSystemDataSource> documents=new System.Collections.Generic.List<FileSystemDataSource>();
			bool success=true;
			while(!hasPaging && success)hasPaging=!FetchMoreRecords(out success);
			if(success)
			{
				foreach(PageContext page in pageItems)
					documents.AddRange(page.Items);
				return documents.ToArray();
			}
			return null;
		}
		/// <summary>
		/// GetDocuments runs only when enumeration starts, not when the property is read, and it
		/// may fetch every remaining page.
		/// </summary>
		public IEnumerable<FileSystemDataSource> AllItems
		{
			get
			{
				foreach(FileSystemDataSource item in this.GetDocuments())
					yield return item;
			}
		}
		/// <summary>
		/// Same loop as GetDocuments but through TryLoadNextPage, and it returns the pages
		/// themselves.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] GetAllPages()
		{
			if(recordCache==null && itemCache==null)return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[]{};
			System.Collections.Generic.List<PageContext> pages=new System.Collections.Generic.List<PageContext>();
			bool success=true;
			while(!hasPaging && success)hasPaging=!TryLoadNextPage(out success);
			if(success)
			{
				foreach(PageContext page in pageItems)
					pages.Add(page);
				return pages.ToArray();
			}
			return null;
		}
		/// <summary>
		/// Moves the window forward by MinPages pages through the locked path, then returns
		/// whatever the window holds. It returns null if loading failed.
		/// </summary>
		public GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[] GetLoadedPages()
		{
			if(recordCache==null && itemCache==null)return new GarreLix.FileSystem.UI.FileSystemVShellDB.IPageSource[]{};
			bool success;
			MovePagesSynchronized(MinPages,out success);
			if(success)
			{
				System.Collections.Generic.List<PageContext> pages=new System.Collections.Generic.List<PageContext>();
				foreach(PageContext page in PageIndexes)
					pages.Add(page);
				return pages.ToArray();
			}
			return null;
		}

		/// <summary>
		/// A positive count moves forward: it fetches until the pages after the window exist,
		/// clamps count to what was loaded, appends those pages and trims the window from the front
		/// to count pages. Example: window [3,4], count 2, only 6 pages available gives start 5,
		/// count 1, window [5]. A negative count moves back: it inserts earlier pages before the
		/// first window page and cuts the window to minPages from the end.
		/// </summary>
		public int MovePages(int count,out bool success)
		{
			success=(true);
			if(count==0)return 0;
			if(count>0)
			{
				int start=GetNextPageIndex();
				while(start+count>pageItems.Count && !hasPaging && success)
					hasPaging=!FetchMoreRecords(out success);
				if(!success)return 0;
				if(start+count>pageItems.Count)
					count=pageItems.Count-start;
				for(int index=start;index<start+count;++index)
                    pageIndexes.Add(pageItems[index]);
				while(count>0 && pageIndexes.Count>count)pageIndexes.RemoveAt(0);
				// When nothing could be loaded, a placeholder page is made at index 0 so the
				// window is not empty. The count returned is then 0.
				if(pageItems.Count==0)
				{
					PageContext emptyPage=new PageContext();
					emptyPage.PageCount=(0);
					pageItems.Add(emptyPage);
					emptyPage.Items=new System.Collections.ObjectModel.ObservableCollection<FileSystemDataSource>();
					emptyPage.ChangedItems=new System.Collections.ObjectModel.ObservableCollection<FileSystemDataSource>();
                    pageIndexes.Add(emptyPage);
				}
				return count;
			}
			else
			{
				int steps=-count;
				// PageCount serves as a page's position in pageItems, which FetchMoreRecords sets.
				// This branch needs a non-empty window.
				int start=pageIndexes[0].PageCount;
				if(steps>start)steps=start;
				// Example: window starting at page 4 with count -2 inserts page 3, then page 2, in
				// front. With the window starting at page 1, steps is clamped to 1.
				for(int index=start-1;index>=start-steps;--index)
					pageIndexes.Insert(0,pageItems[index]);
				while(pageIndexes.Count>minPages)pageIndexes.RemoveAt(minPages);
				return -steps;
			}
		}
		/// <summary>
		/// Same window movement as MovePages, but the forward path uses TryLoadNextPage and
		/// AppendPages and runs under a lock on this instance.
		/// </summary>
		public int MovePagesSynchronized(int count,out bool success)
		{
			success=(true);
			if(count==0)return 0;
			// Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
			if (!Dispatcher.CheckAccess())
			{
				bool done = true;
				// An out parameter cannot be used inside a lambda, so a local receives the result
				// and is copied into success afterwards.
				int moved = (int)Dispatcher.Invoke(new Func<int>(() => MovePagesSynchronized(count, out done)));
				success = done;
				return moved;
			}
			bool lockTaken=false;
			try
			{
					// Monitor is reentrant, so a nested call on the same thread does not block.
					// The finally block releases the lock on every return path.
					System.Threading.Monitor.Enter(this,ref lockTaken);
				if(count>0)
				{
					int start=GetNextPageIndex();
					while(start+count>pageItems.Count && !hasPaging && success)
						hasPaging=!TryLoadNextPage(out success);
					if(!success)return 0;
					if(start+count>pageItems.Count)
						count=pageItems.Count-start;
					AppendPages(start,count);
					return count;
				}
				else
				{
					int steps=-count;
					int start=pageIndexes[0].PageCount;
					if(steps>start)steps=start;
					for(int index=start-1;index>=start-steps;--index)
						pageIndexes.Insert(0,pageItems[index]);
					while(pageIndexes.Count>minPages)pageIndexes.RemoveAt(minPages);
					return -steps;
				}
			}
			finally
			{
				if(lockTaken) System.Threading.Monitor.Exit(this);
			}
		}
		/// <summary>
		/// Gives the position just after the last page in the window, or 0 when the window is
		/// empty. It also creates pageIndexes on first use, which is why the forward paths call it
		/// before touching the window.
		/// </summary>
		private int GetNextPageIndex()
		{
			if(!(this.Dispatcher.CheckAccess()))
				return (int)this.Dispatcher.Invoke((new CountProvider(GetNextPageIndex)));
			int nextIndex=0;
			if(pageIndexes==null)pageIndexes=new System.Collections.ObjectModel.ObservableCollection<PageContext>();
			else if(pageIndexes.Count>0)
				nextIndex=pageIndexes[pageIndexes.Count-1].PageCount+1;
			return nextIndex;
		}
		/// <summary>
		/// Runs on the dispatcher thread and does the same append, trim and placeholder steps as
		/// the forward branch of MovePages.
		/// </summary>
		private void AppendPages(int start,int count)
		{
			if(!(this.Dispatcher.CheckAccess()))
			{this.Dispatcher.Invoke((IndexedAction)AppendPages,start,count);return;}
			for(int index=start;index<start+count;++index)
                pageIndexes.Add(pageItems[index]);
			while(count>0 && pageIndexes.Count>count)pageIndexes.RemoveAt(0);
			if(pageItems.Count==0)
			{
				PageContext emptyPage=new PageContext();
				emptyPage.PageCount=(0);
				pageItems.Add(emptyPage);
				emptyPage.Items=new System.Collections.ObjectModel.ObservableCollection<FileSystemDataSource>();
				emptyPage.ChangedItems=new System.Collections.ObjectModel.ObservableCollection<FileSystemDataSource>();
                pageIndexes.Add(emptyPage);
			}
		}

		//SERVER PAGINATION
		private bool FetchMoreRecords(out bool success)
		{
			success=(true);
			// Returns false, meaning no more pages, when the active source is missing or PageCount
			// pages are already loaded. It returns true with success false when the source cannot
			// be read, which stops the callers' loops.
			if(!(FileSystemSyncView.IsInitialized) && FileSource==null || FileSystemSyncView.IsInitialized && FolderSource==null)
				return false;
			if(pageItems.Count==PageCount)
				return false;
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 lastRecord=(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18)null;
			if(pageItems!=null && pageItems.Count>0)
				lastRecord=pageItems[pageItems.Count-1].LastRecord;
			int fetchedPages=0;
			while(fetchedPages<maxVisiblePages)
			{
				List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18> records=new List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18>();
				if(!(FileSystemSyncView.IsInitialized))
				{
					IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord> query=FileSource.EnumerateSource(lastRecord,out success);
					if(!success)return true;
					// Records with IsEnabled set are filtered out, and each page takes at most
					// CurrentPageIndex records. The query only runs in the foreach that follows.
					query=query.Where(delegate(GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord m){if(m.IsEnabled)return false;return true;}).Take(CurrentPageIndex);
					foreach(var item in query)
						records.Add(item);
				}else 
				{
					IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer> query=FolderSource.EnumerateSource(lastRecord,out success);
					if(!success)return true;
					 query=query.Where(delegate(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer m){if(m.IsEnabled)return false;return true;}).Take(CurrentPageIndex);
					 // Only the folder branch catches errors during enumeration. It shows a
					 // warning and keeps the records read before the failure.
					 try{
					foreach(var item in query)
						records.Add(item);
				}
				catch{MessageBox.Show(FileSystemVShellDB.Resources.StringResources.ForeignObjNullWarning);}
				}
				// An empty batch ends paging without adding a page.
				if(records.Count==0)return false;
				GarreLix.FileSystem.UI.FileSystemVShellDB.PageContext page=new GarreLix.FileSystem.UI.FileSystemVShellDB.PageContext();
				page.IsLoaded=true;
				// The page's PageCount is its index in pageItems, which is what MovePages uses to
				// step back.
				page.PageCount=(pageItems.Count);
				lastRecord=(records[records.Count-1]);
				page.SortKey=PageIndex;
				// The sort direction is written under the PageIndex key, matching SortKey.
				page.SortFlags[PageIndex]=(IsDescending?GarreLix.FileSystem.UI.FileSystemVShellDB.PageContext.PageFlag.Descending:GarreLix.FileSystem.UI.FileSystemVShellDB.PageContext.PageFlag.Ascending);
				page.ActiveSession=ActiveSession;
				page.Document=(this);
				// The first and last markers are new wrappers, separate from the wrappers in
				// Items.
				page.LastItem=(new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource(lastRecord));
				page.FirstItem=(new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource(records[0]));
				page.Items=new ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource>();
				foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18 record in records)
				{
					GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource entry;
					// A pinned record reuses the wrapper cached under its title and refreshes its
					// Data, which undoes ResetPages clearing it. An unpinned record always gets a
					// new wrapper.
					if(record.IsPinned==true)
					{
						if(itemCache2.TryGetValue(record.Title.ToString(),out entry))
							entry.Data=record;
						else {entry=new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource(record);itemCache2.Add(record.Title.ToString(),entry);}
					}
					else
						entry=new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource(record);
					entry.page=page;
					if(!(FileSystemSyncView.IsInitialized))entry.Source=FileSource;
					else entry.Source=FolderSource;
					// A wrapper with IsEnabled set, such as a cached one marked removed, is linked
					// to the page but not listed.
					if(!(entry.IsEnabled))
						page.Items.Add(entry);
				}
				// Only the first page takes staged additions. It shares the extraItems collection
				// as its AddedItems and lists its entries not marked removed.
				if(page.PageCount==0 && extraItems!=null)
				{
					page.AddedItems=extraItems;
					foreach(FileSystemDataSource extra in extraItems)
					{
						GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemDataSource entry=extra;
						if(!entry.IsEnabled && !page.Items.Contains(entry))
							page.Items.Add(entry);
					}
				}
				pageItems.Add(page);
				// Stored so that the next call continues after this page.
				page.LastRecord=lastRecord;
				fetchedPages++;
				// A batch shorter than pageSize is treated as the last one.
				if(records.Count<pageSize)return false;
			}
			// True only when this call filled maxVisiblePages pages and fewer than lastPageCount
			// pages are loaded, so callers keep fetching.
			return (maxVisiblePages==fetchedPages && pageItems.Count<lastPageCount);
		}
	}
}
