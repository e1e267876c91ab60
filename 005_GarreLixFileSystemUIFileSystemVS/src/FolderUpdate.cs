using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A folder link change (a FolderLink row, FolderChangeArgs or FolderItemChangeArgs) as the hub hands
	/// the folder changes to its session list: the record, and whether it carries a change the context
	/// made.
	/// </summary>
	public class FolderUpdate : DependencyObject, IDocumentEntity
	{
		/// <summary>
		/// Shared by every item: raised when an item carrying a changed record is made.
		/// </summary>
		public static bool HasUpdates = false;

		private FolderLinkChange entity = null;
		private List<WeakReference> observers = new List<WeakReference>();
		private PageHost[] filters = null;
		private readonly PropertyChangedEventHandler recordChanged;

		public FolderUpdate()
		{
			recordChanged = new PropertyChangedEventHandler(OnRecordPropertyChanged);
		}

		public FolderUpdate(FolderLinkChange entity)
			: this()
		{
			Entity = entity;
		}

		/// <summary>
		/// An item without a record, or with a new folder change record.
		/// </summary>
		public static FolderUpdate CreateInstance(bool empty)
		{
			return empty ? new FolderUpdate() : new FolderUpdate(new FolderChangeArgs());
		}

		/// <summary>
		/// The wrapped record; the item follows its changes.
		/// </summary>
		public FolderLinkChange Entity
		{
			get { return entity; }
			set
			{
				if (value == entity) return;
				if (PropertyChanging != null) PropertyChanging(this, new PropertyChangingEventArgs("Entity"));
				if (entity != null) entity.PropertyChanged -= recordChanged;
				entity = value;
				if (entity != null) entity.PropertyChanged += recordChanged;
				if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Entity"));
			}
		}

		/// <summary>
		/// Set on an item that carries a record the context changed.
		/// </summary>
		public bool IsUpdated { get; set; }

		public List<WeakReference> Observers
		{
			get { return observers; }
			set { }
		}

		public IPagedDocument Document
		{
			get { return null; }
		}

		public string Identifier
		{
			get { return "FolderLink"; }
		}

		public string DisplayName
		{
			get { return string.Format("LinkID = {0}", entity == null ? null : entity.Id); }
		}

		public bool IsHidden
		{
			get { return false; }
		}

		public bool IsReadOnly2
		{
			get { return false; }
		}

		RecordBase IDocumentEntity.Record
		{
			get { return entity; }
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
			if (entity != null) entity.IsStale = true;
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
