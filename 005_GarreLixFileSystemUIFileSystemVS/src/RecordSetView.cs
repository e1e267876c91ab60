using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The paged view over a record set that a record's item view opens for one of its relations (an
	/// EntitySet, or a query): the records are cut into pages of ItemsPerPage items, loaded PrefetchCount
	/// pages at a time as the window of PageWindow pages moves forward, and each record is shown by an
	/// item made for it on its page. The Mode filter narrows the records on the next Reload. The views
	/// that derive from it give the page and item kinds and name these members their own way.
	/// </summary>
	public abstract partial class RecordSetView<TPage, TItem> : DependencyObject, IPagedDocument
		where TPage : class, IPageSource
		where TItem : class, IDocumentEntity
	{
		private readonly List<TPage> pages = new List<TPage>();
		private ObservableCollection<TPage> windowPages = new ObservableCollection<TPage>();
		private List<WeakReference> observers = new List<WeakReference>();
		private List<object> records = new List<object>();
		private IEnumerable source;
		private FilterExpression mode;
		private int pageSize = 10;
		private int pageWindow = 3;
		private int prefetchCount = 3;
		private int loadedRecords = 0;
		private bool allLoaded = false;
		private int updating = 0;
		private bool changedWhileUpdating = false;

		protected RecordSetView()
		{
		}

		/// <summary>
		/// A new page, empty and unloaded, with its number among the view's pages.
		/// </summary>
		protected abstract TPage CreatePage(int index);

		/// <summary>
		/// The item that shows record on page.
		/// </summary>
		protected abstract TItem CreateItem(object record, TPage page);

		protected abstract void AddItem(TPage page, TItem item);

		protected abstract IList<TItem> ItemsOf(TPage page);

		/// <summary>
		/// The record set the view pages through; it is read on the next Reload.
		/// </summary>
		public IEnumerable Source
		{
			get { return source; }
			set { source = value; }
		}

		public int ItemsPerPage
		{
			get { return pageSize; }
			set { pageSize = value < 1 ? 1 : value; }
		}

		public int PageWindow
		{
			get { return pageWindow; }
			set { pageWindow = value < 1 ? 1 : value; }
		}

		public int PrefetchCount
		{
			get { return prefetchCount; }
			set { prefetchCount = value < 1 ? 1 : value; }
		}

		public List<WeakReference> Observers
		{
			get { return observers; }
			set { }
		}

		/// <summary>
		/// The page size, under the name the paged documents give it.
		/// </summary>
		public virtual int CurrentPageIndex
		{
			get { return ItemsPerPage; }
			set { ItemsPerPage = value; }
		}

		public int ItemCount
		{
			get { return records.Count; }
		}

		public int PageCount
		{
			get { return records.Count / pageSize + (records.Count % pageSize > 0 ? 1 : 0); }
		}

		/// <summary>
		/// The window can move forward while pages remain to be loaded or shown.
		/// </summary>
		public bool CanUndo
		{
			get
			{
				if (!allLoaded) return true;
				return windowPages.Count == 0 ? pages.Count > 0 : pages.IndexOf(windowPages[windowPages.Count - 1]) < pages.Count - 1;
			}
		}

		/// <summary>
		/// The window can move back once it starts after the first page.
		/// </summary>
		public bool CanRedo
		{
			get { return windowPages.Count > 0 && pages.IndexOf(windowPages[0]) > 0; }
		}

		public string Title { get; set; }
		public FileNode CurrentItem { get; set; }

		public IOrderedEnumerable<FileNode> SortedItems
		{
			get { return Enumerable.Empty<FileNode>().OrderBy(d => d.Priority); }
		}

		public bool IsDirty
		{
			get { return false; }
		}

		public FilterCriterion[] Slots
		{
			get { return new FilterCriterion[0]; }
		}

		/// <summary>
		/// The filter the records must meet; setting it reloads the view.
		/// </summary>
		public FilterExpression Mode
		{
			get { return mode; }
			set
			{
				mode = value;
				Reload();
			}
		}

		public Action Changed { get; set; }

		public string GetKeyFor(FilterExpression expression)
		{
			string text;
			if (expression == null) return "";
			expression.ToExpression(System.Linq.Expressions.Expression.Parameter(typeof(object), "d"), out text);
			return text ?? "";
		}

		public FileNode FindItem(string key)
		{
			return null;
		}

		/// <summary>
		/// The record of the set whose key is key, which an item that let its record go loads again by.
		/// </summary>
		protected object FindRecord(string key)
		{
			return FindRecord(d => d is ScriptibleEntity && ((ScriptibleEntity)d).EntityKey == key);
		}

		/// <summary>
		/// The first record of the set that match accepts.
		/// </summary>
		protected object FindRecord(Func<object, bool> match)
		{
			if (records.Count == 0 && source != null) records = source.Cast<object>().ToList();
			return records.FirstOrDefault(match);
		}

		/// <summary>
		/// Reads the record set again (narrowed by Mode) and drops the pages, which load anew on demand.
		/// </summary>
		public void Reload()
		{
			pages.Clear();
			windowPages.Clear();
			loadedRecords = 0;
			allLoaded = false;
			records = source == null ? new List<object>() : source.Cast<object>().ToList();
			if (mode != null && records.Count > 0)
			{
				Type type = records[0].GetType();
				System.Linq.Expressions.ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(type, "d");
				string text;
				System.Linq.Expressions.Expression body = mode.ToExpression(parameter, out text);
				if (body != null)
				{
					Delegate predicate = System.Linq.Expressions.Expression.Lambda(body, parameter).Compile();
					records = records.Where(d => type.IsInstanceOfType(d) && (bool)predicate.DynamicInvoke(d)).ToList();
				}
			}
			OnChanged();
		}

		/// <summary>
		/// Tells the observers (Changed) that the view's records changed; between BeginUpdate and
		/// EndUpdate it tells them once, at the end.
		/// </summary>
		protected virtual void OnChanged()
		{
			if (updating > 0) changedWhileUpdating = true;
			else if (Changed != null) Changed();
		}

		public void BeginUpdate()
		{
			if (updating++ == 0) changedWhileUpdating = false;
		}

		public void EndUpdate()
		{
			if (updating == 0 || --updating > 0) return;
			if (changedWhileUpdating) OnChanged();
		}

		/// <summary>
		/// The view's column nodes: no file pairs the record set views' sort stages with columns, so
		/// they build none (SortedItems stays empty).
		/// </summary>
		public void InitializeColumns(bool rebuild)
		{
		}

		/// <summary>
		/// The view's pages, to which a host may add a page of its own; items it hands in go to
		/// CurrentGroup.
		/// </summary>
		public IList<TPage> Groups
		{
			get { return pages; }
		}

		public TPage CurrentGroup { get; set; }

		/// <summary>
		/// Items made elsewhere (a host's new records): they go onto CurrentGroup, or the last page, or
		/// a new page when the view has none.
		/// </summary>
		public void AddItems(TItem[] items)
		{
			if (items == null || items.Length == 0) return;
			TPage target = CurrentGroup ?? (pages.Count > 0 ? pages[pages.Count - 1] : null);
			if (target == null)
			{
				target = CreatePage(pages.Count);
				target.IsLoaded = true;
				pages.Add(target);
			}
			foreach (TItem item in items)
			{
				if (ItemsOf(target).Contains(item)) continue;
				AddItem(target, item);
				if (item.Record != null) records.Add(item.Record);
			}
			OnChanged();
		}

		/// <summary>
		/// Items of changed records: each takes the place of the listed item of the same record (by
		/// key); one whose record isn't listed is added.
		/// </summary>
		public void UpdateItems(TItem[] items)
		{
			if (items == null || items.Length == 0) return;
			List<TItem> added = new List<TItem>();
			foreach (TItem item in items)
			{
				bool replaced = false;
				string key = KeyOf(item);
				foreach (TPage page in pages)
				{
					IList<TItem> listed = ItemsOf(page);
					for (int index = 0; index < listed.Count && !replaced; index++)
					{
						if (listed[index] == item || (key != null && KeyOf(listed[index]) == key))
						{
							listed[index] = item;
							replaced = true;
						}
					}
					if (replaced) break;
				}
				if (!replaced) added.Add(item);
			}
			if (added.Count > 0) AddItems(added.ToArray());
			else OnChanged();
		}

		/// <summary>
		/// The loaded item whose record's key is key, or null.
		/// </summary>
		public TItem FindItemByKey(string key)
		{
			if (key == null) return null;
			foreach (TPage page in pages)
				foreach (TItem item in ItemsOf(page))
					if (KeyOf(item) == key) return item;
			return null;
		}

		private static string KeyOf(TItem item)
		{
			return item == null || item.Record == null ? null : item.Record.EntityKey;
		}

		/// <summary>
		/// Loads up to PrefetchCount further pages; false once every record is on a page.
		/// </summary>
		private bool LoadNextPages()
		{
			for (int loaded = 0; loaded < prefetchCount; loaded++)
			{
				if (loadedRecords >= records.Count)
				{
					allLoaded = true;
					return false;
				}
				TPage page = CreatePage(pages.Count);
				foreach (object record in records.Skip(loadedRecords).Take(pageSize))
					AddItem(page, CreateItem(record, page));
				loadedRecords = Math.Min(records.Count, loadedRecords + pageSize);
				page.IsLoaded = true;
				pages.Add(page);
			}
			if (loadedRecords >= records.Count) allLoaded = true;
			return !allLoaded;
		}

		private void LoadAll()
		{
			while (!allLoaded && LoadNextPages())
			{
			}
		}

		public void AddPage(IPageSource page)
		{
			if (page != null) page.IsLoaded = true;
		}

		public void Flush()
		{
			Mode = null;
		}

		public IPageSource GetPage(int index)
		{
			while (index >= pages.Count && !allLoaded && LoadNextPages())
			{
			}
			return index >= 0 && index < pages.Count ? pages[index] : null;
		}

		public IPageSource LastPage
		{
			get { return pages.Count == 0 ? null : pages[pages.Count - 1]; }
		}

		/// <summary>
		/// Every record's item, with every page loaded.
		/// </summary>
		public IDocumentEntity[] GetDocuments()
		{
			LoadAll();
			return pages.SelectMany(ItemsOf).Cast<IDocumentEntity>().ToArray();
		}

		public IPageSource[] GetAllPages()
		{
			LoadAll();
			return pages.Cast<IPageSource>().ToArray();
		}

		/// <summary>
		/// The pages of the window after it moved forward by one window.
		/// </summary>
		public IPageSource[] GetWindowPages()
		{
			bool loaded;
			ShiftWindowLocked(pageWindow, out loaded);
			return loaded ? windowPages.Cast<IPageSource>().ToArray() : null;
		}

		public ObservableCollection<TPage> WindowPages
		{
			get { return windowPages; }
			set { windowPages = value ?? new ObservableCollection<TPage>(); }
		}

		/// <summary>
		/// Moves the window by count pages (forward for a positive count, back for a negative one) and
		/// hands back how far it moved; a forward move loads the pages it reaches.
		/// </summary>
		public int ShiftWindowLocked(int count, out bool loaded)
		{
			loaded = true;
			lock (this)
			{
				if (count > 0)
				{
					int offset = windowPages.Count == 0 ? 0 : pages.IndexOf(windowPages[windowPages.Count - 1]) + 1;
					while (offset + count > pages.Count && !allLoaded && LoadNextPages())
					{
					}
					if (offset + count > pages.Count) count = pages.Count - offset;
					if (count <= 0) return 0;
					windowPages.Clear();
					for (int index = offset; index < offset + count; index++) windowPages.Add(pages[index]);
					return count;
				}
				if (count < 0 && windowPages.Count > 0)
				{
					int first = pages.IndexOf(windowPages[0]);
					int back = Math.Min(-count, first);
					for (int index = first - 1; index >= first - back; index--) windowPages.Insert(0, pages[index]);
					while (windowPages.Count > pageWindow) windowPages.RemoveAt(windowPages.Count - 1);
					return -back;
				}
				return 0;
			}
		}

		/// <summary>
		/// Records that changed elsewhere: their items are read afresh on the pages that show them.
		/// </summary>
		public void LoadRecords(RecordBase[] changed)
		{
			if (changed == null) return;
			foreach (TPage page in pages)
				foreach (TItem item in ItemsOf(page))
					if (item.Record != null && changed.Contains(item.Record)) item.Record.NeedsRefresh = true;
		}

		/// <summary>
		/// With auto-save on, every loaded item is committed (its record read afresh next time).
		/// </summary>
		public void SetAutoSave(bool enabled)
		{
			if (!enabled) return;
			foreach (TPage page in pages)
				foreach (TItem item in ItemsOf(page))
					item.Commit();
		}
	}
}
