using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A link row (LinkItem2) as the hub hands it to the link list and FileItem15 holds it as its
	/// thumbnail handler: the record, and whether it carries a change the context made.
	/// </summary>
	public class Candidate : DependencyObject, IDocumentEntity
	{
		/// <summary>
		/// Shared by every item: raised when a flagged item is made.
		/// </summary>
		public static bool AnyFlagged = false;

		private LinkItem2 backingEntity = null;
		private List<WeakReference> observers = new List<WeakReference>();
		private PageHost[] filters = null;
		private readonly PropertyChangedEventHandler recordChanged;

		public Candidate()
		{
			recordChanged = new PropertyChangedEventHandler(OnRecordPropertyChanged);
		}

		public Candidate(LinkItem2 entity)
			: this()
		{
			BackingEntity = entity;
		}

		/// <summary>
		/// An item without a record, or with a new link record.
		/// </summary>
		public static Candidate Create(bool empty)
		{
			return empty ? new Candidate() : new Candidate(new LinkItem2());
		}

		/// <summary>
		/// The wrapped record; the item follows its changes.
		/// </summary>
		public LinkItem2 BackingEntity
		{
			get { return backingEntity; }
			set
			{
				if (value == backingEntity) return;
				if (PropertyChanging != null) PropertyChanging(this, new PropertyChangingEventArgs("BackingEntity"));
				if (backingEntity != null) backingEntity.PropertyChanged -= recordChanged;
				backingEntity = value;
				if (backingEntity != null) backingEntity.PropertyChanged += recordChanged;
				if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("BackingEntity"));
			}
		}

		/// <summary>
		/// Set on an item that carries a record the context changed.
		/// </summary>
		public bool IsFlagged { get; set; }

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
			get { return "FileLink"; }
		}

		public string DisplayName
		{
			get { return string.Format("{0}", backingEntity == null ? null : backingEntity.EntityKey); }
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
			get { return backingEntity; }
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
			if (backingEntity != null) backingEntity.IsStale = true;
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
