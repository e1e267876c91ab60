/*
 * Keeps a view model in step with the entity it wraps and fills its paged child collections. A
 * nested change-state object copies a changed entity member into the matching dependency property
 * and then raises PropertyChanged. Small updater objects each carry one value and write it back
 * into the entity, setting the owner's isDirty field and the static IsInitialized flag. Each
 * loader object carries paging numbers, a refresh flag, a dispatcher and an async callback:
 * Execute builds a fresh collection view model on the dispatcher thread, sets its paging values
 * and points it at one of the source's child collections, and OnCompleted hands the result to the
 * owner's matching End method. The static FileSystemSyncView.IsInitialized decides which source
 * type is read and which collection property receives it.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Windows;
	
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	public partial class FileSystemViewModel : global::System.Windows.DependencyObject, IDocumentEntity, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		private sealed partial class PropertyChangeState
		{
			/// <summary>
			/// Synchronizes the dependency property of the changed data member and raises the change event.
			/// </summary>
			public void ApplyPropertyChange(object v)
			{
				// Each case compares the dependency property's current value with the entity
				// member and calls SetValue only on a difference, so nothing is written when the
				// two already agree. String compares use value equality, and nullable compares
				// treat two nulls as equal and a null against a value as different.
				switch (ChangeArgs.PropertyName)
				{
					case "Name":
						// Of all the cases, only the name case also overwrites a backing field,
						// nameField, so that field matches the entity after the sync.
						if ((global::System.String)Owner.GetValue(FileSystemViewModel.NameProperty) != Owner.Entity.Name)
						{
							Owner.SetValue(FileSystemViewModel.NameProperty, Owner.Entity.Name);
							// Forcibly update the field value
							Owner.nameField = Owner.Entity.Name;
						}
						break;
					case "Path":
						if ((global::System.String)Owner.GetValue(FileSystemViewModel.PathProperty) != Owner.Entity.Path)
						{
							Owner.SetValue(FileSystemViewModel.PathProperty, Owner.Entity.Path);
						}
						break;
					case "Owner":
						if ((global::System.String)Owner.GetValue(FileSystemViewModel.OwnerProperty) != Owner.Entity.Owner)
						{
							Owner.SetValue(FileSystemViewModel.OwnerProperty, Owner.Entity.Owner);
						}
						break;
					case "Description2":
						if ((global::System.String)Owner.GetValue(FileSystemViewModel.Description2Property) != Owner.Entity.Description2)
						{
							Owner.SetValue(FileSystemViewModel.Description2Property, Owner.Entity.Description2);
						}
						break;
					case "Caption":
						if ((global::System.String)Owner.GetValue(FileSystemViewModel.CaptionProperty) != Owner.Entity.Caption)
						{
							Owner.SetValue(FileSystemViewModel.CaptionProperty, Owner.Entity.Caption);
						}
						break;
					case "Comment":
						if ((global::System.String)Owner.GetValue(FileSystemViewModel.CommentProperty) != Owner.Entity.Comment)
						{
							Owner.SetValue(FileSystemViewModel.CommentProperty, Owner.Entity.Comment);
						}
						break;
					case "Rank":
						// Rank is the one non-nullable value here; the stored dependency property
						// value is unboxed to Int32 before the compare.
						if ((global::System.Int32)Owner.GetValue(FileSystemViewModel.RankProperty) != Owner.Entity.Rank)
						{
							Owner.SetValue(FileSystemViewModel.RankProperty, Owner.Entity.Rank);
						}
						break;
					case "Subject":
						if ((global::System.String)Owner.GetValue(FileSystemViewModel.SubjectProperty) != Owner.Entity.Subject)
						{
							Owner.SetValue(FileSystemViewModel.SubjectProperty, Owner.Entity.Subject);
						}
						break;
					case "Modified":
						// NormalizeKind is called with true twice, once for the test and once for
						// the value written, so the dependency property is compared against the
						// same normalized form it stores.
						if ((global::System.Nullable<global::System.DateTime>)Owner.GetValue(FileSystemViewModel.ModifiedDateProperty) !=
								Owner.NormalizeKind(Owner.Entity.Modified, true))
						{
							Owner.SetValue(FileSystemViewModel.ModifiedDateProperty, Owner.NormalizeKind(Owner.Entity.Modified, true));
						}
						break;
					case "Description":
						// An entity change reported as Description is mirrored into
						// LocationProperty, not into a property of the same name.
						if ((global::System.String)Owner.GetValue(FileSystemViewModel.LocationProperty) != Owner.Entity.Description)
						{
							Owner.SetValue(FileSystemViewModel.LocationProperty, Owner.Entity.Description);
						}
						break;
					case "Score":
						if ((global::System.Nullable<global::System.Double>)Owner.GetValue(FileSystemViewModel.ScoreProperty) != Owner.Entity.Score)
						{
							Owner.SetValue(FileSystemViewModel.ScoreProperty, Owner.Entity.Score);
						}
						break;
					case "Length":
						if ((global::System.Nullable<global::System.Int64>)Owner.GetValue(FileSystemViewModel.LengthProperty) != Owner.Entity.Length)
						{
							Owner.SetValue(FileSystemViewModel.LengthProperty, Owner.Entity.Length);
						}
						break;
					case "AllocatedSize":
						if ((global::System.Nullable<global::System.Int64>)Owner.GetValue(FileSystemViewModel.AllocatedSizeProperty) != Owner.Entity.AllocatedSize)
						{
							Owner.SetValue(FileSystemViewModel.AllocatedSizeProperty, Owner.Entity.AllocatedSize);
						}
						break;
					// Parent, and any property name not listed, skips the dependency property sync
					// but still reaches the event below.
					case "Parent":
						break;
					default:
						break;
				}
				// Raise any relevant event
				if (Owner.PropertyChanged != null)
				{
					// The sender is Data, not Owner, and the original ChangeArgs are passed on, so
					// listeners see the same property name that drove the switch; nothing is
					// raised when no handler is attached.
					Owner.PropertyChanged(Data, ChangeArgs);
				}
			}
		}

		/// <summary>
		/// Carries one Caption value for a deferred write: the caller fills Owner and value, then
		/// calls SetPrimaryText, whose object argument is not read.
		/// </summary>
		private sealed class PrimaryTextUpdater
		{
			public FileSystemViewModel Owner;
			/// <summary>
			/// Must be set before SetPrimaryText runs, because the method reads this field rather
			/// than its argument.
			/// </summary>
			public string value;

			public void SetPrimaryText(object v)
			{
				// A write happens only when Caption differs, so passing the same value again
				// leaves isDirty and IsInitialized as they were; a change sets both to true, and
				// nothing here sets them back.
				if (Owner.Entity.Caption != value)
				{
					Owner.Entity.Caption = value;
					Owner.isDirty = true;
					// IsInitialized is static, so a change made through any instance sets it for
					// every FileSystemViewModel.
					FileSystemViewModel.IsInitialized = true;
				}
			}
		}

		/// <summary>
		/// Same pattern as the caption updater, but it writes the entity's Comment.
		/// </summary>
		private sealed class SecondaryTextUpdater
		{
			public FileSystemViewModel Owner;
			public string value;

			public void SetSecondaryText(object v)
			{
				if (Owner.Entity.Comment != value)
				{
					Owner.Entity.Comment = value;
					Owner.isDirty = true;
					FileSystemViewModel.IsInitialized = true;
				}
			}
		}

		/// <summary>
		/// Same pattern, writing the entity's Rank with a plain int compare.
		/// </summary>
		private sealed class CountUpdater
		{
			public FileSystemViewModel Owner;
			public int value;

			public void SetCount(object v)
			{
				if (Owner.Entity.Rank != value)
				{
					Owner.Entity.Rank = value;
					Owner.isDirty = true;
					FileSystemViewModel.IsInitialized = true;
				}
			}
		}

		/// <summary>
		/// Same pattern, writing the entity's Subject.
		/// </summary>
		private sealed class StatusTextUpdater
		{
			public FileSystemViewModel Owner;
			public string value;

			public void SetStatusText(object v)
			{
				if (Owner.Entity.Subject != value)
				{
					Owner.Entity.Subject = value;
					Owner.isDirty = true;
					FileSystemViewModel.IsInitialized = true;
				}
			}
		}

		/// <summary>
		/// Carries a nullable date for the entity's Modified member.
		/// </summary>
		private sealed class DateUpdater
		{
			public FileSystemViewModel Owner;
			public global::System.Nullable<global::System.DateTime> value;

			public void SetDate(object v)
			{
				// The null-aware test writes when exactly one side is null, or when both have
				// values that differ. For example, an entity value of null with a set value makes
				// HasValue differ and the write happens, while two nulls skip it.
				if (Owner.Entity.Modified.HasValue != value.HasValue ||
						(value.HasValue && Owner.Entity.Modified.Value != value.Value))
				{
					// The test uses the raw value, but the stored value is NormalizeKind(value,
					// false), the opposite flag from the true used when Modified is copied into
					// the dependency property.
					Owner.Entity.Modified = Owner.NormalizeKind(value, false);
					Owner.isDirty = true;
					FileSystemViewModel.IsInitialized = true;
				}
			}
		}

		/// <summary>
		/// Same pattern, writing the entity's Description.
		/// </summary>
		private sealed class NoteUpdater
		{
			public FileSystemViewModel Owner;
			public string value;

			public void SetNote(object v)
			{
				if (Owner.Entity.Description != value)
				{
					Owner.Entity.Description = value;
					Owner.isDirty = true;
					FileSystemViewModel.IsInitialized = true;
				}
			}
		}

		/// <summary>
		/// Writes the entity's Score as given, with no normalization, using the same null-aware
		/// test as the date updater.
		/// </summary>
		private sealed class ScoreUpdater
		{
			public FileSystemViewModel Owner;
			public global::System.Nullable<global::System.Double> value;

			public void SetScore(object v)
			{
				if (Owner.Entity.Score.HasValue != value.HasValue ||
						(value.HasValue && Owner.Entity.Score.Value != value.Value))
				{
					Owner.Entity.Score = value;
					Owner.isDirty = true;
					FileSystemViewModel.IsInitialized = true;
				}
			}
		}

		/// <summary>
		/// Writes the entity's Length member, using the same null-aware test on nullable longs.
		/// </summary>
		private sealed class TimestampUpdater
		{
			public FileSystemViewModel Owner;
			public global::System.Nullable<global::System.Int64> value;

			public void SetTimestamp(object v)
			{
				if (Owner.Entity.Length.HasValue != value.HasValue ||
						(value.HasValue && Owner.Entity.Length.Value != value.Value))
				{
					Owner.Entity.Length = value;
					Owner.isDirty = true;
					FileSystemViewModel.IsInitialized = true;
				}
			}
		}

		/// <summary>
		/// Writes the entity's AllocatedSize member with the same null-aware test.
		/// </summary>
		private sealed class ModifiedTimeUpdater
		{
			public FileSystemViewModel Owner;
			public global::System.Nullable<global::System.Int64> value;

			public void SetModifiedTime(object v)
			{
				if (Owner.Entity.AllocatedSize.HasValue != value.HasValue ||
						(value.HasValue && Owner.Entity.AllocatedSize.Value != value.Value))
				{
					Owner.Entity.AllocatedSize = value;
					Owner.isDirty = true;
					FileSystemViewModel.IsInitialized = true;
				}
			}
		}

		/// <summary>
		/// Carries one paged load of the source's AccessSecurities into accessSecurities: the
		/// caller fills the public fields and runs Execute, and OnCompleted forwards a completion
		/// to EndLoadPagedQuery.
		/// </summary>
		private sealed class ViewStateLoader
		{
			public FileSystemViewModel Owner;
			public int RowIndex;
			public int ColumnIndex;
			public bool Refresh;
			public global::System.Windows.Threading.Dispatcher Dispatcher;
			public global::System.AsyncCallback Callback;
			public object State;

			/// <summary>
			/// Set only on Execute's early exit, so that OnCompleted does not end the operation a
			/// second time.
			/// </summary>
			bool pagedQuerySkipped;
			public void Execute()
			{
				// The flag is cleared before the lock is taken and read again inside it, so only a
				// true value written elsewhere after this line leads to the early exit.
				Owner.pagedQueryLoaded = false;
				// Every loader here locks the same Owner instance, so the bodies of their Execute
				// methods run one at a time for a given view model.
				lock (Owner)
				{
					if (Owner.pagedQueryLoaded)
					{
						// The early exit completes synchronously with a CompletedAsyncResult that
						// carries the caller's State, so the callback still receives its state
						// object.
						CompletedAsyncResult result = new CompletedAsyncResult();
						result.AsyncState = State;
						pagedQuerySkipped = true;
						Owner.EndLoadPagedQuery(result, Callback);
						return;
					}
					// Invoke runs CreateState on the dispatcher's thread and blocks until it
					// returns, while the lock is still held; the lines below therefore work on the
					// new accessSecurities instance.
					Dispatcher.Invoke(new Action(CreateState), null);
					// PageWindow and PageStep both take RowIndex, but only when PageWindow
					// differs. For example, a RowIndex of 2 against a PageWindow of 0 sets both to
					// 2, while an equal PageWindow leaves PageStep unchanged. ItemsPerPage then
					// takes ColumnIndex.
					if (Owner.accessSecurities.PageWindow != RowIndex)
					{
						Owner.accessSecurities.PageWindow = RowIndex;
						Owner.accessSecurities.PageStep = RowIndex;
					}
					if (Owner.accessSecurities.ItemsPerPage != ColumnIndex)
						Owner.accessSecurities.ItemsPerPage = ColumnIndex;
					// When the static flag is false, Source must be a FileRecord25 and the list
					// goes to CurrentRecords; when it is true, Source must be a CacheItem and the
					// list goes to CurrentEntities. A Source of the other type makes the as-cast
					// yield null, and the member access throws.
					if (!FileSystemSyncView.IsInitialized)
					{
						// With Refresh, the loaded flag is cleared before the collection is read,
						// so that read takes place with the flag already false.
						if (Refresh)
							(Owner.Source as FileRecord25).AccessSecuritiesLoaded = false;
						Owner.accessSecurities.CurrentRecords = (Owner.Source as FileRecord25).AccessSecurities;
					}
					else
					{
						// On the cache branch, a refresh sets the invalidated flag before the
						// collection is read.
						if (Refresh)
							(Owner.Source as CacheItem).AccessSecuritiesInvalidated = true;
						Owner.accessSecurities.CurrentEntities = (Owner.Source as CacheItem).AccessSecurities;
					}
				}
			}

			public void OnCompleted(global::System.IAsyncResult ar)
			{
				// Forwards the completion only when Execute did not already end the operation on
				// its early-exit path, so the End method is reached once per Execute.
				if (!pagedQuerySkipped) Owner.EndLoadPagedQuery(ar, Callback);
			}

			/// <summary>
			/// Runs only through the dispatcher Invoke; each Execute replaces accessSecurities with
			/// a new instance, so paging values set on the previous instance are no longer
			/// referenced by the field.
			/// </summary>
			private void CreateState()
			{
				Owner.accessSecurities = new AccessSecurityViewModel();
			}
		}

		/// <summary>
		/// Follows the same steps for ExtAccessSecurities into extAccessSecurityCache, with the
		/// pagedQueryRefreshed flag and EndRefreshPagedQuery.
		/// </summary>
		private sealed class PagedQueryLoad
		{
			public FileSystemViewModel Owner;
			public int RowIndex;
			public int ColumnIndex;
			public bool Refresh;
			public global::System.Windows.Threading.Dispatcher Dispatcher;
			public global::System.AsyncCallback Callback;
			public object State;

			bool pagedQuerySkipped;
			public void Execute()
			{
				// Uses pagedQueryRefreshed, a separate flag from the access-security loader's, so
				// the two early exits are tracked apart.
				Owner.pagedQueryRefreshed = false;
				lock (Owner)
				{
					if (Owner.pagedQueryRefreshed)
					{
						CompletedAsyncResult result = new CompletedAsyncResult();
						result.AsyncState = State;
						pagedQuerySkipped = true;
						Owner.EndRefreshPagedQuery(result, Callback);
						return;
					}
					Dispatcher.Invoke(new Action(CreateState), null);
					if (Owner.extAccessSecurityCache.PageWindow != RowIndex)
					{
						Owner.extAccessSecurityCache.PageWindow = RowIndex;
						Owner.extAccessSecurityCache.PageStep = RowIndex;
					}
					if (Owner.extAccessSecurityCache.ItemsPerPage != ColumnIndex)
						Owner.extAccessSecurityCache.ItemsPerPage = ColumnIndex;
					if (!FileSystemSyncView.IsInitialized)
					{
						if (Refresh)
							(Owner.Source as FileRecord25).ExtAccessSecuritiesLoaded = false;
						Owner.extAccessSecurityCache.CurrentRecords = (Owner.Source as FileRecord25).ExtAccessSecurities;
					}
					else
					{
						if (Refresh)
							(Owner.Source as CacheItem).ExtAccessSecuritiesInvalidated = true;
						Owner.extAccessSecurityCache.CurrentEntities = (Owner.Source as CacheItem).ExtAccessSecurities;
					}
				}
			}

			public void OnCompleted(global::System.IAsyncResult ar)
			{
				if (!pagedQuerySkipped) Owner.EndRefreshPagedQuery(ar, Callback);
			}

			private void CreateState()
			{
				Owner.extAccessSecurityCache = new AccessSecurityViewModel();
			}
		}

		/// <summary>
		/// Loads ExtFolderFileNodes into a new FileListView10 held in extFolderFileCache and ends
		/// through EndLoadItemQuery.
		/// </summary>
		private sealed class ItemQueryLoad
		{
			public FileSystemViewModel Owner;
			public int RowIndex;
			public int ColumnIndex;
			public bool Refresh;
			public global::System.Windows.Threading.Dispatcher Dispatcher;
			public global::System.AsyncCallback Callback;
			public object State;

			bool itemQuerySkipped;
			public void Execute()
			{
				Owner.itemQueryLoaded = false;
				lock (Owner)
				{
					if (Owner.itemQueryLoaded)
					{
						CompletedAsyncResult result = new CompletedAsyncResult();
						result.AsyncState = State;
						itemQuerySkipped = true;
						Owner.EndLoadItemQuery(result, Callback);
						return;
					}
					Dispatcher.Invoke(new Action(CreateState), null);
					if (Owner.extFolderFileCache.PageWindow != RowIndex)
					{
						Owner.extFolderFileCache.PageWindow = RowIndex;
						Owner.extFolderFileCache.PageStep = RowIndex;
					}
					// Here ColumnIndex sets PageSize rather than ItemsPerPage.
					if (Owner.extFolderFileCache.PageSize != ColumnIndex)
						Owner.extFolderFileCache.PageSize = ColumnIndex;
					if (!FileSystemSyncView.IsInitialized)
					{
						if (Refresh)
							(Owner.Source as FileRecord25).ExtFolderFileNodesLoaded = false;
						Owner.extFolderFileCache.CurrentRecords = (Owner.Source as FileRecord25).ExtFolderFileNodes;
					}
					else
					{
						if (Refresh)
							(Owner.Source as CacheItem).ExtFolderFileNodesInvalidated = true;
						Owner.extFolderFileCache.CurrentEntities = (Owner.Source as CacheItem).ExtFolderFileNodes;
					}
				}
			}

			public void OnCompleted(global::System.IAsyncResult ar)
			{
				// Skips the End call when the early exit already made it.
				if (!itemQuerySkipped) Owner.EndLoadItemQuery(ar, Callback);
			}

			private void CreateState()
			{
				Owner.extFolderFileCache = new FileListView10();
			}
		}

		/// <summary>
		/// Loads FileBackupDomains into a new ColumnSort held in fileBackupDomainsCache and ends
		/// through EndLoadNodeQuery.
		/// </summary>
		private sealed class NodeQueryLoad
		{
			public FileSystemViewModel Owner;
			public int RowIndex;
			public int ColumnIndex;
			public bool Refresh;
			public global::System.Windows.Threading.Dispatcher Dispatcher;
			public global::System.AsyncCallback Callback;
			public object State;

			bool nodeQuerySkipped;
			public void Execute()
			{
				Owner.nodeQueryLoaded = false;
				lock (Owner)
				{
					if (Owner.nodeQueryLoaded)
					{
						CompletedAsyncResult result = new CompletedAsyncResult();
						result.AsyncState = State;
						nodeQuerySkipped = true;
						Owner.EndLoadNodeQuery(result, Callback);
						return;
					}
					// Creates the ColumnSort on the dispatcher thread and blocks until it exists,
					// before its paging values are set.
					Dispatcher.Invoke(new Action(CreateState), null);
					if (Owner.fileBackupDomainsCache.PageWindow != RowIndex)
					{
						Owner.fileBackupDomainsCache.PageWindow = RowIndex;
						Owner.fileBackupDomainsCache.PageStep = RowIndex;
					}
					if (Owner.fileBackupDomainsCache.ItemsPerPage != ColumnIndex)
						Owner.fileBackupDomainsCache.ItemsPerPage = ColumnIndex;
					if (!FileSystemSyncView.IsInitialized)
					{
						if (Refresh)
							(Owner.Source as FileRecord25).FileBackupDomainsLoaded = false;
						Owner.fileBackupDomainsCache.CurrentRecords = (Owner.Source as FileRecord25).FileBackupDomains;
					}
					else
					{
						if (Refresh)
							(Owner.Source as CacheItem).FileBackupDomainsInvalidated = true;
						Owner.fileBackupDomainsCache.CurrentEntities = (Owner.Source as CacheItem).FileBackupDomains;
					}
				}
			}

			public void OnCompleted(global::System.IAsyncResult ar)
			{
				if (!nodeQuerySkipped) Owner.EndLoadNodeQuery(ar, Callback);
			}

			private void CreateState()
			{
				Owner.fileBackupDomainsCache = new ColumnSort();
			}
		}

		/// <summary>
		/// Loads FileDataFeedAgents into a new DataFeedAgent held in fileDataFeedAgentsCache, with
		/// the summaryQueryLoaded flag and EndLoadSummaryQuery.
		/// </summary>
		private sealed class DetailStateLoader
		{
			public FileSystemViewModel Owner;
			public int RowIndex;
			public int ColumnIndex;
			public bool Refresh;
			public global::System.Windows.Threading.Dispatcher Dispatcher;
			public global::System.AsyncCallback Callback;
			public object State;

			bool summaryQuerySkipped;
			public void Execute()
			{
				Owner.summaryQueryLoaded = false;
				lock (Owner)
				{
					if (Owner.summaryQueryLoaded)
					{
						CompletedAsyncResult result = new CompletedAsyncResult();
						result.AsyncState = State;
						summaryQuerySkipped = true;
						Owner.EndLoadSummaryQuery(result, Callback);
						return;
					}
					Dispatcher.Invoke(new Action(CreateState), null);
					if (Owner.fileDataFeedAgentsCache.PageWindow != RowIndex)
					{
						Owner.fileDataFeedAgentsCache.PageWindow = RowIndex;
						Owner.fileDataFeedAgentsCache.PageStep = RowIndex;
					}
					if (Owner.fileDataFeedAgentsCache.ItemsPerPage != ColumnIndex)
						Owner.fileDataFeedAgentsCache.ItemsPerPage = ColumnIndex;
					if (!FileSystemSyncView.IsInitialized)
					{
						if (Refresh)
							(Owner.Source as FileRecord25).FileDataFeedAgentsLoaded = false;
						Owner.fileDataFeedAgentsCache.CurrentRecords = (Owner.Source as FileRecord25).FileDataFeedAgents;
					}
					else
					{
						if (Refresh)
							(Owner.Source as CacheItem).FileDataFeedAgentsInvalidated = true;
						Owner.fileDataFeedAgentsCache.CurrentEntities = (Owner.Source as CacheItem).FileDataFeedAgents;
					}
				}
			}

			public void OnCompleted(global::System.IAsyncResult ar)
			{
				if (!summaryQuerySkipped) Owner.EndLoadSummaryQuery(ar, Callback);
			}

			private void CreateState()
			{
				Owner.fileDataFeedAgentsCache = new DataFeedAgent();
			}
		}

		/// <summary>
		/// Loads FileLinks into a new FileLinkList held in fileLinksCache, with the
		/// detailQueryLoaded flag and EndLoadDetailQuery.
		/// </summary>
		private sealed class DetailQueryLoad
		{
			public FileSystemViewModel Owner;
			public int RowIndex;
			public int ColumnIndex;
			public bool Refresh;
			public global::System.Windows.Threading.Dispatcher Dispatcher;
			public global::System.AsyncCallback Callback;
			public object State;

			bool detailQuerySkipped;
			public void Execute()
			{
				Owner.detailQueryLoaded = false;
				lock (Owner)
				{
					if (Owner.detailQueryLoaded)
					{
						CompletedAsyncResult result = new CompletedAsyncResult();
						result.AsyncState = State;
						detailQuerySkipped = true;
						Owner.EndLoadDetailQuery(result, Callback);
						return;
					}
					Dispatcher.Invoke(new Action(CreateState), null);
					if (Owner.fileLinksCache.PageWindow != RowIndex)
					{
						Owner.fileLinksCache.PageWindow = RowIndex;
						Owner.fileLinksCache.PageStep = RowIndex;
					}
					if (Owner.fileLinksCache.ItemsPerPage != ColumnIndex)
						Owner.fileLinksCache.ItemsPerPage = ColumnIndex;
					// The source type again follows FileSystemSyncView.IsInitialized, and Source
					// must match the branch taken.
					if (!FileSystemSyncView.IsInitialized)
					{
						if (Refresh)
							(Owner.Source as FileRecord25).FileLinksLoaded = false;
						Owner.fileLinksCache.CurrentRecords = (Owner.Source as FileRecord25).FileLinks;
					}
					else
					{
						if (Refresh)
							(Owner.Source as CacheItem).FileLinksInvalidated = true;
						Owner.fileLinksCache.CurrentEntities = (Owner.Source as CacheItem).FileLinks;
					}
				}
			}

			public void OnCompleted(global::System.IAsyncResult ar)
			{
				if (!detailQuerySkipped) Owner.EndLoadDetailQuery(ar, Callback);
			}

			private void CreateState()
			{
				Owner.fileLinksCache = new FileLinkList();
			}
		}

		/// <summary>
		/// Loads Files2 into a new FileListView10 held in itemRefreshValue, with the
		/// itemRefreshLoaded flag and EndRefreshItemQuery; ColumnIndex sets PageSize.
		/// </summary>
		private sealed class ItemQueryRefresh
		{
			public FileSystemViewModel Owner;
			public int RowIndex;
			public int ColumnIndex;
			public bool Refresh;
			public global::System.Windows.Threading.Dispatcher Dispatcher;
			public global::System.AsyncCallback Callback;
			public object State;

			bool itemQuerySkipped;
			public void Execute()
			{
				Owner.itemRefreshLoaded = false;
				lock (Owner)
				{
					if (Owner.itemRefreshLoaded)
					{
						CompletedAsyncResult result = new CompletedAsyncResult();
						result.AsyncState = State;
						itemQuerySkipped = true;
						Owner.EndRefreshItemQuery(result, Callback);
						return;
					}
					Dispatcher.Invoke(new Action(CreateState), null);
					if (Owner.itemRefreshValue.PageWindow != RowIndex)
					{
						Owner.itemRefreshValue.PageWindow = RowIndex;
						Owner.itemRefreshValue.PageStep = RowIndex;
					}
					if (Owner.itemRefreshValue.PageSize != ColumnIndex)
						Owner.itemRefreshValue.PageSize = ColumnIndex;
					if (!FileSystemSyncView.IsInitialized)
					{
						// On the record branch, a refresh sets Files2Invalidated to true. This is
						// the only loader here whose record branch does not clear a loaded flag.
						if (Refresh)
							(Owner.Source as FileRecord25).Files2Invalidated = true;
						Owner.itemRefreshValue.CurrentRecords = (Owner.Source as FileRecord25).Files2;
					}
					else
					{
						if (Refresh)
							(Owner.Source as CacheItem).Files2Invalidated = true;
						Owner.itemRefreshValue.CurrentEntities = (Owner.Source as CacheItem).Files2;
					}
				}
			}

			public void OnCompleted(global::System.IAsyncResult ar)
			{
				if (!itemQuerySkipped) Owner.EndRefreshItemQuery(ar, Callback);
			}

			private void CreateState()
			{
				Owner.itemRefreshValue = new FileListView10();
			}
		}

		/// <summary>
		/// Loads FolderEntries into a new EntryQueryView held in folderEntriesCache, with the
		/// historyQueryLoaded flag and EndLoadHistoryQuery.
		/// </summary>
		private sealed class HistoryQueryLoad
		{
			public FileSystemViewModel Owner;
			public int RowIndex;
			public int ColumnIndex;
			public bool Refresh;
			public global::System.Windows.Threading.Dispatcher Dispatcher;
			public global::System.AsyncCallback Callback;
			public object State;

			bool historyQuerySkipped;
			public void Execute()
			{
				Owner.historyQueryLoaded = false;
				lock (Owner)
				{
					if (Owner.historyQueryLoaded)
					{
						CompletedAsyncResult result = new CompletedAsyncResult();
						result.AsyncState = State;
						historyQuerySkipped = true;
						Owner.EndLoadHistoryQuery(result, Callback);
						return;
					}
					Dispatcher.Invoke(new Action(CreateState), null);
					if (Owner.folderEntriesCache.PageWindow != RowIndex)
					{
						Owner.folderEntriesCache.PageWindow = RowIndex;
						Owner.folderEntriesCache.PageStep = RowIndex;
					}
					if (Owner.folderEntriesCache.ItemsPerPage != ColumnIndex)
						Owner.folderEntriesCache.ItemsPerPage = ColumnIndex;
					if (!FileSystemSyncView.IsInitialized)
					{
						if (Refresh)
							(Owner.Source as FileRecord25).FolderEntriesLoaded = false;
						Owner.folderEntriesCache.CurrentRecords = (Owner.Source as FileRecord25).FolderEntries;
					}
					else
					{
						if (Refresh)
							(Owner.Source as CacheItem).FolderEntriesInvalidated = true;
						Owner.folderEntriesCache.CurrentEntities = (Owner.Source as CacheItem).FolderEntries;
					}
				}
			}

			public void OnCompleted(global::System.IAsyncResult ar)
			{
				if (!historyQuerySkipped) Owner.EndLoadHistoryQuery(ar, Callback);
			}

			private void CreateState()
			{
				Owner.folderEntriesCache = new EntryQueryView();
			}
		}

		/// <summary>
		/// Loads FolderEntryAccesses into a new FolderEntryAccessList held in auditQueryValue, with
		/// the auditQueryLoaded flag and EndLoadAuditQuery.
		/// </summary>
		private sealed class AuditQueryLoad
		{
			public FileSystemViewModel Owner;
			public int RowIndex;
			public int ColumnIndex;
			public bool Refresh;
			public global::System.Windows.Threading.Dispatcher Dispatcher;
			public global::System.AsyncCallback Callback;
			public object State;

			bool auditQuerySkipped;
			public void Execute()
			{
				Owner.auditQueryLoaded = false;
				lock (Owner)
				{
					if (Owner.auditQueryLoaded)
					{
						CompletedAsyncResult result = new CompletedAsyncResult();
						result.AsyncState = State;
						auditQuerySkipped = true;
						Owner.EndLoadAuditQuery(result, Callback);
						return;
					}
					Dispatcher.Invoke(new Action(CreateState), null);
					if (Owner.auditQueryValue.PageWindow != RowIndex)
					{
						Owner.auditQueryValue.PageWindow = RowIndex;
						Owner.auditQueryValue.PageStep = RowIndex;
					}
					// Here ColumnIndex sets CurrentPageIndex, where the other loaders set
					// ItemsPerPage or PageSize.
					if (Owner.auditQueryValue.CurrentPageIndex != ColumnIndex)
						Owner.auditQueryValue.CurrentPageIndex = ColumnIndex;
					if (!FileSystemSyncView.IsInitialized)
					{
						if (Refresh)
							(Owner.Source as FileRecord25).FolderEntryAccessesLoaded = false;
						Owner.auditQueryValue.CurrentRecords = (Owner.Source as FileRecord25).FolderEntryAccesses;
					}
					else
					{
						if (Refresh)
							(Owner.Source as CacheItem).FolderEntryAccessesInvalidated = true;
						Owner.auditQueryValue.CurrentEntities = (Owner.Source as CacheItem).FolderEntryAccesses;
					}
				}
			}

			public void OnCompleted(global::System.IAsyncResult ar)
			{
				// As in the other loaders, the End call is skipped after an early exit.
				if (!auditQuerySkipped) Owner.EndLoadAuditQuery(ar, Callback);
			}

			private void CreateState()
			{
				Owner.auditQueryValue = new FolderEntryAccessList();
			}
		}

		private sealed partial class RefreshContext
		{
			/// <summary>
			/// acrg holds a FileSystemViewModel reference; the other fields match the loaders'
			/// fields, with RequestedIndex in place of RowIndex.
			/// </summary>
			public FileSystemViewModel acrg;
			public int RequestedIndex;
			public int ColumnIndex;
			public bool Refresh;
			public global::System.Windows.Threading.Dispatcher Dispatcher;
			public global::System.AsyncCallback Callback;
			public object State;
		}
	}
}
#pragma warning restore 1591
