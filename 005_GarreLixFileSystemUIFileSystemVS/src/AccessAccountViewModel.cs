using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// An account (the FolderNode record) as an access item (FileItem14's Parent, a node view's
	/// ParentNode) and the account commands (ShellCommands20) hold it. Its record is the parent row of
	/// either mode: a FolderNode before synchronization, a FileNode after it, so it is held as RecordBase.
	/// </summary>
	public class AccessAccountViewModel : DependencyObject, IDocumentEntity
	{
		private RecordBase entity = null;
		private List<WeakReference> observers = new List<WeakReference>();
		private PageHost[] filters = null;
		private readonly PropertyChangedEventHandler recordChanged;

		public AccessAccountViewModel()
		{
			recordChanged = new PropertyChangedEventHandler(OnRecordPropertyChanged);
		}

		public AccessAccountViewModel(RecordBase entity)
			: this()
		{
			Entity = entity;
		}

		/// <summary>
		/// The wrapped record; the item follows its changes.
		/// </summary>
		public RecordBase Entity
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
			get { return "AccessAccount"; }
		}

		public string DisplayName
		{
			get { return string.Format("{0}", entity == null ? null : entity.EntityKey); }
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
