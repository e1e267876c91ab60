using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A backup row (a FileBackup record, EntryChangeArgs or ItemEntry) as BackupPageView lists it on
	/// its FileIdItem pages and the hub hands it over: its record, the view's record source, and the
	/// flags the view keeps while the row's insert or delete waits for the context.
	/// </summary>
	public class NodeUpdate : DependencyObject, IDocumentEntity
	{
		/// <summary>
		/// Shared by every row: raised when a row is created or updated, cleared when a view commits
		/// or discards its changes.
		/// </summary>
		public static bool IsModified = false;

		public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(ContentMode), typeof(NodeUpdate), new UIPropertyMetadata(ContentMode.Normal));

		private ItemInfo record = null;
		private string recordId = null;
		private List<WeakReference> observers = new List<WeakReference>();
		private PageHost[] filters = null;
		private readonly PropertyChangedEventHandler recordChanged;

		public NodeUpdate()
		{
			recordChanged = new PropertyChangedEventHandler(OnRecordPropertyChanged);
		}

		public NodeUpdate(ItemInfo record)
			: this()
		{
			Record = record;
		}

		/// <summary>
		/// A row with a new record of the view's current generation (a FileBackup change before the
		/// sync view is initialized, an entry after), or an empty one; either way the rows count as
		/// modified.
		/// </summary>
		public static NodeUpdate Create(bool empty)
		{
			NodeUpdate created;
			if (empty) created = new NodeUpdate();
			else created = new NodeUpdate(FileSystemSyncView.IsInitialized ? new Data.FileSystemVShellDB.ItemEntry() : new EntryChangeArgs());
			IsModified = true;
			return created;
		}

		/// <summary>
		/// The row's record; the row follows its changes. The key stays known when the record is
		/// dropped.
		/// </summary>
		public ItemInfo Record
		{
			get { return record; }
			set
			{
				if (value == record) return;
				if (PropertyChanging != null) PropertyChanging(this, new PropertyChangingEventArgs("Record"));
				if (record != null) record.PropertyChanged -= recordChanged;
				record = value;
				if (record != null)
				{
					record.PropertyChanged += recordChanged;
					recordId = record._266192267;
				}
				if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Record"));
			}
		}

		RecordBase IDocumentEntity.Record
		{
			// Both backup rows (ItemEntry, EntryChangeArgs) are records.
			get { return Record as RecordBase; }
		}

		/// <summary>
		/// The backup's key (the record's _266192267), under which the views cache the row.
		/// </summary>
		public string Id
		{
			get { return record != null ? record._266192267 : recordId; }
		}

		public bool IsPinned
		{
			get { return record != null && record.IsPinned; }
			set { if (record != null) record.IsPinned = value; }
		}

		/// <summary>
		/// The record source of the view that lists the row.
		/// </summary>
		public BackupPageView.DataSourceBase Provider { get; set; }

		public FileIdItem page { get; set; }

		/// <summary>
		/// Set once the row's record has been handed to the source for insertion.
		/// </summary>
		public bool IsHidden { get; set; }

		/// <summary>
		/// Set while the row waits for its record's removal from the source.
		/// </summary>
		public bool IsDeleted { get; set; }

		/// <summary>
		/// Set on a row that carries a record the context changed.
		/// </summary>
		public bool IsUpdated { get; set; }

		public ContentMode State
		{
			get { return (ContentMode)GetValue(StateProperty); }
			set { SetValue(StateProperty, value); }
		}

		/// <summary>
		/// Called before the view hands the record to the source for insertion: a row made without a
		/// record gets one of the view's generation first.
		/// </summary>
		public void PrepareInsert()
		{
			if (record == null) Record = FileSystemSyncView.IsInitialized ? new Data.FileSystemVShellDB.ItemEntry() : new EntryChangeArgs();
		}

		public List<WeakReference> Observers
		{
			get { return observers; }
			set { }
		}

		public IPagedDocument Document
		{
			get { return page == null ? null : page.Owner; }
		}

		public string Identifier
		{
			get { return "FileBackup"; }
		}

		public string DisplayName
		{
			get { return string.Format("BackupID = {0}", Id); }
		}

		public bool IsReadOnly2
		{
			get { return false; }
		}

		public IDocumentEntity[] Children
		{
			get { return new IDocumentEntity[0]; }
		}

		public IDocumentEntity[] Siblings
		{
			get { return new IDocumentEntity[0]; }
		}

		/// <summary>
		/// Built empty on first read; null drops the array.
		/// </summary>
		public PageHost[] Filters
		{
			get
			{
				if (filters == null) filters = new PageHost[0];
				return filters;
			}
			set
			{
				filters = value;
			}
		}

		public IPageSource[] Search(PageHost view, string filter, bool Refresh) { return new IPageSource[0]; }
		public IAsyncResult BeginSearch(PageHost view, string filter, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) { return null; }
		public IPageSource[] Lookup(PageHost view, string filter, bool Refresh) { return new IPageSource[0]; }
		public IPageSource[] Resolve(PageHost view, string filter, bool Refresh) { return new IPageSource[0]; }
		public IAsyncResult BeginResolve(PageHost view, string filter, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) { return null; }
		public IPageSource[] Find(PageHost view, string filter, bool Refresh) { return new IPageSource[0]; }
		public IPageSource[] FindByName(string filter) { return new IPageSource[0]; }
		public IPageSource[] FindByPath(string filter) { return new IPageSource[0]; }
		public IDocumentEntity[] Select(PageHost view, string filter, bool Refresh) { return new IDocumentEntity[0]; }
		public IAsyncResult BeginSelect(PageHost view, string filter, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) { return null; }
		public IDocumentEntity[] Collect(PageHost view, string filter, bool Refresh) { return new IDocumentEntity[0]; }

		public void Save(RecordKind[] kinds = null)
		{
		}

		/// <summary>
		/// Marks the record for a fresh read.
		/// </summary>
		public void Commit()
		{
			if (record != null) record.IsStale = true;
		}

		public void Discard()
		{
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnRecordPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null) PropertyChanged(this, e);
		}

		public override string ToString()
		{
			return DisplayName;
		}
	}
}
