using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// Base of the item view models ItemRecord and ListingItem (ShellItemModel lists them, AppCommands runs on
	/// them): the record it wraps, the change notifications and the child-set lookups of IDocumentEntity that
	/// they override. An item with no child sets of its own finds nothing, as the other item view models do.
	/// </summary>
	public class ActionArg : DependencyObject, IDocumentEntity
	{
		private IFileEntry entity = null;
		private List<WeakReference> observers = new List<WeakReference>();
		private PageHost[] filters = null;

		public virtual IFileEntry Entity
		{
			get { return entity; }
			set { entity = value; OnEntityChanged(value); }
		}

		public virtual string DisplayName
		{
			get { return entity == null ? string.Empty : entity.FileName; }
		}

		public override string ToString()
		{
			return DisplayName;
		}

		public string Identifier
		{
			get { return GetType().Name; }
		}

		public bool IsHidden
		{
			get { return false; }
		}

		public RecordBase Record
		{
			get { return Entity as RecordBase; }
		}

		/// <summary>
		/// Assignments are ignored: each item keeps the list it was created with.
		/// </summary>
		public List<WeakReference> Observers
		{
			get { return observers; }
			set { }
		}

		public IPagedDocument Document
		{
			get { return null; }
		}

		public bool IsInitializing { get; set; }
		public bool IsVisible { get; set; }
		public bool IsEditable { get; set; }

		protected virtual void OnEntityChanged(IFileEntry value)
		{
		}

		public virtual event PropertyChangingEventHandler PropertyChanging;
		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanging()
		{
			if (PropertyChanging != null) PropertyChanging(this, new PropertyChangingEventArgs(string.Empty));
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Hands on a change of the wrapped record with the record as sender.
		/// </summary>
		protected virtual void RaisePropertyChanged(IFileEntry entity, PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null) PropertyChanged(entity, e);
		}

		public virtual void Activate()
		{
		}

		public virtual void Deactivate()
		{
		}

		public void Load()
		{
		}

		public void Unload()
		{
		}

		public void RefreshView()
		{
		}

		public virtual void Save(RecordKind[] kinds = null)
		{
		}

		public virtual void Discard()
		{
		}

		public void Commit()
		{
		}

		protected virtual IDocumentEntity[] BaseChildren
		{
			get { return null; }
		}

		public IDocumentEntity[] Children
		{
			get { return BaseChildren ?? new IDocumentEntity[0]; }
		}

		public virtual bool IsReadOnly2
		{
			get { return false; }
		}

		public virtual IDocumentEntity[] Siblings
		{
			get { return new IDocumentEntity[0]; }
		}

		/// <summary>
		/// Made once as an empty list; null has the list made again.
		/// </summary>
		public virtual PageHost[] Filters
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

		public virtual IDocumentEntity[] Select(PageHost view, string name, bool Refresh) { return new IDocumentEntity[0]; }
		public virtual IAsyncResult BeginSelect(PageHost view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) { return null; }
		public virtual IDocumentEntity[] Collect(PageHost view, string name, bool Refresh) { return new IDocumentEntity[0]; }
		public virtual IPageSource[] Search(PageHost view, string name, bool Refresh) { return new IPageSource[0]; }
		public virtual IAsyncResult BeginSearch(PageHost view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) { return null; }
		public virtual IPageSource[] Lookup(PageHost view, string name, bool Refresh) { return new IPageSource[0]; }
		public virtual IPageSource[] Resolve(PageHost view, string name, bool Refresh) { return new IPageSource[0]; }
		public virtual IAsyncResult BeginResolve(PageHost view, string name, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state) { return null; }
		public virtual IPageSource[] Find(PageHost view, string name, bool Refresh) { return new IPageSource[0]; }
		public virtual IPageSource[] FindByName(string name) { return new IPageSource[0]; }
		public virtual IPageSource[] FindByPath(string name) { return new IPageSource[0]; }
	}

	/// <summary>
	/// The IDocumentEntity side of the items over one loaded record (ExportedItemArgs, BookmarkArgs,
	/// FileClosedArgs, BindingArgs, DeclinedItemArgs): they have no child sets, so their lookups find nothing,
	/// as the other item view models' do.
	/// </summary>
	public abstract class RecordItemBase : IDocumentEntity
	{
		private List<WeakReference> observers = new List<WeakReference>();
		private PageHost[] filters = null;

		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;
		public List<WeakReference> Observers { get { return observers; } set { } }
		public IPagedDocument Document { get { return null; } }
		public string Identifier { get { return GetType().Name; } }
		public abstract string DisplayName { get; }
		public bool IsReadOnly2 { get { return false; } }
		public bool IsHidden { get; set; }
		public virtual RecordBase Record { get { return null; } }
		public IDocumentEntity[] Children { get { return new IDocumentEntity[0]; } }
		public IDocumentEntity[] Siblings { get { return new IDocumentEntity[0]; } }
		public PageHost[] Filters { get { if (filters == null) filters = new PageHost[0]; return filters; } set { filters = value; } }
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
		/// <summary>
		/// The value of record's member called name: the items' sort values are their record's columns,
		/// under the names the pages sort by. Nothing when there is no record or it has no such member.
		/// </summary>
		protected static object Column(object record, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
		{
			if (record == null || name == null) return null;
			System.Reflection.PropertyInfo property = record.GetType().GetProperty(name);
			return property == null ? null : property.GetValue(record, null);
		}

		public void Save(RecordKind[] kinds = null) { }
		/// <summary>
		/// The item's record is read afresh the next time it is shown, as the other item view models commit.
		/// </summary>
		public void Commit()
		{
			RecordBase record = ((IDocumentEntity)this).Record;
			if (record != null) record.NeedsRefresh = true;
		}
		public void Discard() { }
	}

	/// <summary>
	/// An item of SortableItemList17 (SortableItemList17.cs): the flags and values that its filter and its five
	/// sort columns read, and the hooks that it calls when the item joins, leaves or is refreshed. It has no
	/// child sets.
	/// </summary>
	public class ExportedItemArgs : RecordItemBase
	{
		public ExportedItemArgs()
		{
		}

		/// <summary>
		/// The item over a data handler record (ItemFilter's pages): its flags and sort values are the record's.
		/// </summary>
		public ExportedItemArgs(RecordBase record)
		{
			Entity = record;
			__1267499714 = Column(record, "__1267499714") as bool? ?? false;
			_1103362735 = Column(record, "_1103362735") as bool? ?? false;
			__189434894 = Column(record, "__189434894") as string;
			__390303800 = Column(record, "__390303800") as string;
			__1486825202 = Column(record, "__1486825202") as double?;
			__433524127 = Column(record, "__433524127") as string;
			_889596124 = Column(record, "_889596124") as bool?;
		}

		public RecordBase Entity { get; set; }
		public bool __1267499714 { get; set; }
		public bool _1103362735 { get; set; }
		public string __189434894 { get; set; }
		public string __390303800 { get; set; }
		public double? __1486825202 { get; set; }
		public string __433524127 { get; set; }
		public bool? _889596124 { get; set; }

		public void _1760415547()
		{
		}

		public void _1022521303()
		{
		}

		public void _2118510386()
		{
		}

		public override string DisplayName { get { return __189434894 ?? string.Empty; } }
		public override RecordBase Record { get { return Entity; } }
	}

	/// <summary>
	/// A folder row that FileFilterCatalog hands to FileSystemSyncView.FolderCatalog: new ones are made
	/// empty and given their record through Data; ones already shown are marked released, and the static
	/// IsRefreshing then tells the catalog that rows changed.
	/// </summary>
	public class ReferencedItemArgs
	{
		public ReferencedItemArgs()
		{
		}

		public ReferencedItemArgs(RecordBase data)
		{
			Data = data;
		}

		public static ReferencedItemArgs Create(bool withoutEntity)
		{
			return new ReferencedItemArgs();
		}

		public static bool IsRefreshing { get; set; }

		public RecordBase Data { get; set; }
		public bool IsReleased { get; set; }
	}

	/// <summary>
	/// A category as FolderNode.Category holds it: the record behind it, as the hub's set of categories
	/// (FileSystemSyncView.CategoriesSource) keeps and finds it by its record's key.
	/// </summary>
	public class ConfigArgs : RecordItemBase
	{
		public ConfigArgs()
		{
		}

		public ConfigArgs(RecordBase entity)
		{
			Entity = entity;
		}

		public RecordBase Entity { get; set; }

		public override string DisplayName { get { return Entity == null ? string.Empty : Entity.Name ?? string.Empty; } }
		public override RecordBase Record { get { return Entity; } }
	}

	/// <summary>
	/// The item of ShellCommands14 and of ItemSavedHandler / MergeHandler; nothing reads a member of it.
	/// </summary>
	public class ItemSavedArgs
	{
	}

	/// <summary>
	/// The item of ShellCommands10 and of ItemDeletedHandler / ItemShownHandler; nothing reads a member of it.
	/// </summary>
	public class ItemDeletedArgs
	{
	}
}
