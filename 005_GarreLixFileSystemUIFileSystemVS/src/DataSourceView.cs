/*
 * Backs a paged, data-bound view over records from the Loader data source. Pages
 * (SortableItemList19) are fetched in batches, each batch starting after the last record of the
 * previous page, and kept in groups; a sliding window of them is exposed through selectedGroups.
 * Records are wrapped as FileItem12: pinned ones are shared through itemIndex by Id, so reloads
 * and change notifications update one instance, while unpinned ones are created anew on each load.
 * Unsaved items wait in pendingChanges across reloads and are merged into page 0 or the active
 * page. Change batches enter through LoadRecords and UpdateItems, which push them to active
 * PageHost observers, and collection work is marshalled to the Dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using DataItem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7;
    /// <summary>
    /// Предоставляет данные, поддерживающие связывание данных, для управления элементами в представлении.
    /// </summary>
    public partial class DataSourceView : DependencyObject, IPagedDocument
    {
        #region Измененные объекты

        /// <summary>
        /// Does nothing when the sync view is initialised and the loader forbids changes. Otherwise
        /// dirty items are unhidden and forgotten, non-deleted pending and secondary items are
        /// dropped while deleted ones stay, and the shared modification flag is cleared.
        /// </summary>
        public void ResetSelection(bool clearAll)
        {
            if (FileSystemSyncView.IsInitialized && !Loader.CanModify) return;

            if (dirtyItems != null)
            {
                foreach (var d in dirtyItems)
                {
                    // MarkDirty hides deleted items, so clearing the dirty list has to show them
                    // again or they would stay invisible.
                    d.IsHidden = false;
                }

                dirtyItems = null;
            }

            #region Локальные элементы, созданные для ввода

            if (pendingChanges != null)
            {
                // ToArray snapshots the matches first, because removing from an
                // ObservableCollection while enumerating it throws InvalidOperationException.
                // Items with IsDeleted set are kept.
                foreach (var d in pendingChanges.Where(d => !d.IsDeleted).ToArray())
                {
                    var item = d;
                    pendingChanges.Remove(item);
                }
            }

            #endregion

            #region Страницы и их объекты

            foreach (var p in groups)
            {
                // Page 0 can hold pendingChanges itself as SecondarySortedItems (see LoadMore and
                // AddPage), so this may clear the same collection again.
                if (p.SecondarySortedItems != null && p.SecondarySortedItems.Count > 0)
                {
                    foreach (var d in p.SecondarySortedItems.Where(d => !d.IsDeleted).ToArray())
                    {
                        var item = d;
                        p.SecondarySortedItems.Remove(item);
                    }
                }
            }

            #endregion

            #region Сброс флага изменений

            // HasModifications is static, so this clears the flag for every FileItem12, not only
            // for this view's items.
            FileItem12.HasModifications = false;

            #endregion
        }

        /// <summary>
        /// True when there is at least one pending item or any page has a non-empty
        /// SecondarySortedItems; null collections count as empty.
        /// </summary>
        public bool HasSelection
        {
            get
            {
                if (pendingChanges != null && pendingChanges.Count > 0) return true;

                foreach (var d in groups)
                {
                    if (d.SecondarySortedItems != null && d.SecondarySortedItems.Count > 0) return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Collects secondary items from all pages, then appends pendingChanges. Items already in
        /// pendingChanges are skipped in the page pass, so when page 0 shares that collection each
        /// pending item appears once, at the end. Example: page 0 secondary {A,B}, which is
        /// pendingChanges, plus page 1 secondary {C} gives [C, A, B].
        /// </summary>
        public FileItem12[] GetAllItems()
        {
            var d = new List<FileItem12>();

            foreach (var e in groups)
            {
                if (e.SecondarySortedItems == null) continue;
                foreach (var o in e.SecondarySortedItems)
                {
                    var f = o;
                    if (pendingChanges == null || !pendingChanges.Contains(f)) d.Add(f);
                }
            }

            if (pendingChanges != null)
            {
                foreach (var o in pendingChanges)
                {
                    var f = o;
                    d.Add(f);
                }
            }

            return d.ToArray();
        }

        /// <summary>
        /// Merges incoming items. An unpinned item is accepted only while the target list holds no
        /// unpinned item yet, so of several unpinned items in one call only the first is kept.
        /// Pinned items go into itemIndex by Id; an Id that is already indexed only refreshes the
        /// Record of the existing instance.
        /// </summary>
        public void AddItems(FileItem12[] items)
        {
            #region Если нет дополнительной страницы

            // With no active page the items wait in pendingChanges; the ActivePage setter moves
            // them into the page later.
            if (ActivePage == null)
            {
                var f = new { Item = (FileItem12)null };
                foreach (var d in items)
                {
                    f = new { Item = d };

                    if (pendingChanges == null) pendingChanges = new ObservableCollection<FileItem12>();
                    if (!f.Item.IsPinned)
                    {
                        if (pendingChanges.Where(x => x.IsPinned == false).Count() == 0)
                        {
                            // Source is set only on items that are actually added.
                            f.Item.Source = Loader;
                            pendingChanges.Add(f.Item);
                        }
                    }
                    else
                    {
                        FileItem12 e;
                        // Here a newly indexed pinned item is only indexed and is not put into
                        // pendingChanges.
                        if (!itemIndex.TryGetValue(f.Item.Id.ToString(), out e)) itemIndex.Add(f.Item.Id.ToString(), f.Item);
                        else e.Record = f.Item.Record;
                    }
                }
            }

            #endregion

            #region Если есть дополнительная страница

            else
            {
                var f = new { Item = (FileItem12)null };
                foreach (var d in items)
                {
                    f = new { Item = d };

                    if (ActivePage.Items == null) ActivePage.Items = new ObservableCollection<FileItem12>();
                    if (!f.Item.IsPinned)
                    {
                        if (ActivePage.Items.Where(x => x.IsPinned == false).Count() == 0)
                        {
                            f.Item.Source = Loader;
                            ActivePage.Items.Add(f.Item);
                        }
                    }
                    else
                    {
                        FileItem12 e;
                        if (!itemIndex.TryGetValue(f.Item.Id.ToString(), out e))
                        {
                            itemIndex.Add(f.Item.Id.ToString(), f.Item);
                            // With an active page, a newly indexed pinned item is also shown on
                            // that page.
                            ActivePage.Items.Add(f.Item);
                        }
                        else e.Record = f.Item.Record;
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Makes each item the indexed instance for its record Id, replacing any earlier one, and
        /// sets its Source. For records marked Added, Updated or Deleted, each active PageHost
        /// among the observers is told: added or updated items go to its active page if that page
        /// is active, and deleted ones are removed from the host.
        /// </summary>
        public void UpdateItems(FileItem12[] items)
        {
            foreach (var d in items)
            {
                var e = d.Record;
                if (itemIndex.ContainsKey(e.Id.ToString())) itemIndex[e.Id.ToString()] = d;
                else itemIndex.Add(e.Id.ToString(), d);

                d.Source = Loader;

                var added = d.Record.Change == ChangeKind.Added;
                var updated = d.Record.Change == ChangeKind.Updated;
                var deleted = d.Record.Change == ChangeKind.Deleted;
                if (added || updated || deleted)
                {
                    foreach (var p in Observers)
                    {
                        // Entries whose target is gone or null are skipped.
                        if (!p.IsAlive || p.Target == null) continue;

                        if (p.Target is PageHost host && host.IsActive)
                        {
                            if (added || updated)
                            {
                                if (host.ActivePage != null && host.ActivePage.IsActive) host.ActivePage.ApplyChange(d, added, updated);
                            }
                            else
                            {
                                host.RemoveItem(d);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Возвращает true, если есть объекты, которые были изменены, но не отправлены.
        /// </summary>
        public bool HasDirtyItems => dirtyItems != null && dirtyItems.Count > 0;

        /// <summary>
        /// Deleted items are hidden at once; hidden items are left out when pages are filled. The
        /// list can hold the same item more than once.
        /// </summary>
        public void MarkDirty(FileItem12 Item)
        {
            if (Item.IsDeleted) Item.IsHidden = true;
            if (dirtyItems == null) dirtyItems = new ObservableCollection<FileItem12>();
            dirtyItems.Add(Item);
        }

        /// <summary>
        /// Entry point for change batches. When called off the UI thread, it re-invokes itself
        /// synchronously on the Dispatcher and returns. Added records get a new item, other records
        /// reuse the indexed item, and every item passed on is flagged modified before UpdateItems
        /// spreads the changes.
        /// </summary>
        public void LoadRecords(RecordBase[] records)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
                return;
            }

            var d = new List<FileItem12>();
            foreach (var r in records)
            {
                // The record is cast through object to PolicyEntry, so a record of another type
                // throws InvalidCastException here.
                var e = (PolicyEntry)(object)r;
                FileItem12 f;
                if (e.Change == ChangeKind.Added) f = CreateItem(e);
                else
                {
                    // A changed record whose Id is not known yet is skipped; the rest of the
                    // batch is still sent.
                    if (!itemIndex.TryGetValue(e.Id.ToString(), out f)) continue;
                }

                f.IsModified = true;
                FileItem12.HasModifications = true;
                d.Add(f);
            }

            UpdateItems(d.ToArray());
        }

        #region Фильтр и заголовок
        /// <summary>
        /// Получает или задаёт заголовок источника данных.
        /// </summary>
        public string Title
        {
            // The title is stored on the loader, not in the view.
            get => Loader.Title;
            set => Loader.Title = value;
        }

        /// <summary>
        /// Получает или задаёт активный фильтр и перезагружает страницы.
        /// </summary>
        public FilterExpression Mode
        {
            get => ActiveFilter;
            set
            {
                ActiveFilter = value;
                // Both branches reload; Reload resets the pages itself before loading.
                if (value != null)
                {
                    Reload(ActiveFilter);
                }
                else
                {
                    Reload(null);
                    // Clearing the filter also blanks the loader's title.
                    Title = "";
                }
            }
        }

        /// <summary>
        /// Получает или задаёт корневой фильтр и дополняет им сводный текст.
        /// </summary>
        public static FilterExpression ActiveRoot
        {
            // ActiveRoot, currentRoot and SummaryText are static, so they are shared by every
            // DataSourceView.
            get => currentRoot;
            set
            {
                currentRoot = value;
                string text = null;
                // Each assignment appends the new key-filter text to SummaryText. It is joined
                // through the AndOperator format, with the previous summary as the first argument
                // and the new text as the second, so the summary grows with every set. Example:
                // summary "X" and new text "Y" give string.Format(format, "X", "Y").
                text = EntitySource<PolicyEntry>.AddKeyFilter(value);
                if (string.IsNullOrEmpty(SummaryText)) SummaryText = text;
                else
                {
                    var uiMessage = new AndOperator();
                    SummaryText = string.Format(uiMessage.Format, SummaryText, text);
                }
            }
        }

        /// <summary>
        /// Получает или задаёт сводный текст фильтров.
        /// </summary>
        public static string SummaryText
        {
            get => DefaultKey;
            set => DefaultKey = value;
        }

        /// <summary>
        /// Задаёт корневой фильтр и возвращает сводный текст.
        /// </summary>
        /// <param name="filter">Фильтр.</param>
        /// <returns>Сводный текст фильтров.</returns>
        public string GetKeyFor(FilterExpression filter)
        {
            // Side effect: this changes the static root and summary for all instances.
            ActiveRoot = filter;
            return SummaryText;
        }


        /// <summary>
        /// Ищет элемент по имени поля. Всегда возвращает null.
        /// </summary>
        /// <param name="fieldName">Имя поля.</param>
        /// <returns>Всегда null.</returns>
        public FileNode FindItem(string fieldName)
        {
            return null;
        }


        #endregion

        #region Перестроение и чистка страниц

        /// <summary>
        /// Перезагружает страницы с активным фильтром.
        /// </summary>
        public void Reload()
        {
            Reload(ActiveFilter);
        }

        /// <summary>
        /// Перезагружает страницы с заданным фильтром.
        /// </summary>
        /// <param name="filter">Фильтр.</param>
        public void Reload(FilterExpression filter)
        {
            // Pages are cleared before the loader switches source, so unsaved items are gathered
            // into pendingChanges while they still belong to the old pages.
            ResetPages();
            Loader.SetSource(filter);

            // Here selectedPage holds the record count, not a page index.
            selectedPage = Loader.CountRecords();
            var RecordCount = selectedPage;
            // With no filter and no records, a blank page 0 is added and the count is forced to 1,
            // so the view shows one empty page instead of none.
            if (filter == null && selectedPage == 0) // Если записей нет, добавляем одну пустую страницу
            {
                var p = new SortableItemList19(); p.PageCount = 0;
                groups.Add(p); p.Items = new ObservableCollection<FileItem12>(); p.PrimarySortedItems = new ObservableCollection<FileItem12>();
                RecordCount = 1;
            }

            hasMorePages = CurrentPageIndex >= RecordCount;
            // CurrentPageIndex acts as the page size here and must not be zero. The page count is
            // the ceiling of records divided by page size: 45 records with size 20 give 2 + 1 = 3,
            // and 40 give exactly 2. The blank-page case, with 1 record, gives 1.
            SetValue(PageCountProperty, RecordCount / CurrentPageIndex + (RecordCount % CurrentPageIndex > 0 ? 1 : 0));
        }

        public void SetSource()
        {
            Loader.SetSource(ActiveFilter);
        }

        /// <summary>
        /// Clears every page and the visible window. Before that, when the sync view is not
        /// initialised, unpinned items from all pages are gathered into pendingChanges, replacing
        /// what it held, so a reload keeps them; every other page item drops its Record.
        /// </summary>
        public void ResetPages()
        {
            SortableItemList19.Reset();

            #region Сохранение несохранённых элементов
            if (!FileSystemSyncView.IsInitialized)
            {
                if (pendingChanges == null) pendingChanges = new ObservableCollection<FileItem12>();
                else pendingChanges.Clear();
                foreach (var p in groups)
                {
                    // Every page is expected to have a non-null Items collection here.
                    foreach (var d in p.Items.Where(x => x.IsPinned == false).ToArray())
                    {
                        var item = d;
                        if (!pendingChanges.Contains(item)) pendingChanges.Add(item);
                    }
                    foreach (var d in p.Items)
                    {
                        var item = d;
                        // These items lose their Record; LoadMore and AddPage assign a new one
                        // through itemIndex when a pinned record with the same Id is loaded again.
                        if (!pendingChanges.Contains(item)) item.Record = null;
                    }
                }
            }
            #endregion
            groups.Clear();
            // Resetting exhausted lets loading start again from the first record, since
            // prevElement falls back to null when groups is empty.
            exhausted = false;
            if (selectedGroups != null) selectedGroups.Clear();
            currentNode = null;
        }
        #endregion

        #region Загрузка страниц (навигация)
        /// <summary>
        /// Возвращает страницу из списка.
        /// </summary>
        /// <param name="index">Номер в списке.</param>
        /// <returns>Страница.</returns>
        public IPageSource GetPage(int index)
        {
            return Groups[index];
        }

        /// <summary>
        /// Получает или задаёт текущую страницу; при установке переносит в неё ожидающие элементы.
        /// </summary>
        public SortableItemList19 ActivePage
        {
            get => currentNode;
            set
            {
                // Setting a page moves every pending item into it, skipping ones already there,
                // and drops pendingChanges, so later AddItems calls go straight to the page.
                currentNode = value;
                if (value != null)
                {
                    if (pendingChanges != null)
                    {
                        foreach (var d in pendingChanges)
                        {
                            if (!value.Items.Contains(d)) value.Items.Add(d);
                        }
                        pendingChanges = null;
                    }
                    // RootCount is used as the sort column for every page; LoadMore and AddPage do
                    // the same.
                    value.SortColumn = RootCount;
                }
            }
        }

        /// <summary>
        /// Возвращает текущую страницу.
        /// </summary>
        public IPageSource LastPage
        {
            get => currentNode;
        }

        #endregion

        #region Insert, Edit и Delete подготовка к операции

        /// <summary>
        /// Добавляет запись элемента в ассоциацию источника данных.
        /// </summary>
        /// <param name="item">Элемент.</param>
        public void Attach(FileItem12 item)
        {
            Loader.AddToAssociation(item.Record as PolicyEntry);
        }

        /// <summary>
        /// Удаляет запись элемента из ассоциации источника данных.
        /// </summary>
        /// <param name="item">Элемент.</param>
        public void Detach(FileItem12 item)
        {
            Loader.RemoveFromAssociation(item.Record as PolicyEntry);
        }

        #endregion

        #region Вычитка данных

        /// <summary>
        /// Загружает все страницы и возвращает их элементы.
        /// </summary>
        /// <returns>Массив элементов или null, если данные не загружены.</returns>
        public IDocumentEntity[] GetDocuments()
        {
            // With neither source present, an empty array is returned rather than null.
            if (dataSource == null && extraSource == null) return new IDocumentEntity[0];
            var result = new List<FileItem12>();

            // LoadMore returns true while more may follow and reports through loaded whether the
            // query completed. The loop stops once the data runs out or a query does not complete,
            // and in the latter case null is returned.
            var loaded = true;
            while (!exhausted && loaded) exhausted = !LoadMore(out loaded);

            if (loaded)
            {
                // Only materialised Items are returned, so hidden items are not included.
                foreach (var p in groups) result.AddRange(p.Items);
                return result.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Загружает все страницы и возвращает их.
        /// </summary>
        /// <returns>Массив страниц или null, если данные не загружены.</returns>
        public IPageSource[] GetAllPages()
        {
            // Same pattern with LoadMorePages, which stores records on each page without building
            // items; AddPage(IPageSource) builds them later.
            if (dataSource == null && extraSource == null) return new IPageSource[0];

            var result = new List<SortableItemList19>();

            var loaded = true;
            while (!exhausted && loaded) exhausted = !LoadMorePages(out loaded);

            if (loaded)
            {
                foreach (var p in groups) result.Add(p);
                return result.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Загружает страницы от текущего смещения и возвращает готовые страницы.
        /// </summary>
        /// <returns>Массив страниц или null, если данные не загружены.</returns>
        public IPageSource[] GetReadyPages()
        {
            if (dataSource == null && extraSource == null) return new IPageSource[0];

            var loaded = false;
            // Moves the window forward by Offset pages from its current end under the lock, then
            // returns ReadyPages; null means the needed data is not loaded yet.
            MovePagesLocked(Offset, out loaded);

            if (loaded)
            {
                var result = new List<SortableItemList19>();
                foreach (var p in ReadyPages) result.Add(p);
                return result.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Сдвигает окно видимых страниц.
        /// </summary>
        /// <param name="count">Число страниц для сдвига; отрицательное значение сдвигает назад.</param>
        /// <param name="loaded">Истинно, если данные для этой области загружены.</param>
        /// <returns>Фактический сдвиг.</returns>
        public int MovePages(int count, out bool loaded)
        {
            loaded = true;

            if (count == 0) return 0;
            if (count > 0)
            {
                // Forward: start is the PageCount after the last visible page. Pages are loaded
                // until groups covers start + count, the count is clamped to what exists, those
                // pages are appended, and the window is trimmed from the front down to count
                // pages. Example: window 3,4 with count 2 gives start 5, then 3,4,5,6, trimmed to
                // 5,6, and 2 is returned.
                var start = NextIndex();

                while (start + count > groups.Count && !exhausted && loaded) exhausted = !LoadMore(out loaded);
                // A query that does not complete moves nothing; 0 is returned and loaded stays
                // false for the caller.
                if (!loaded) return 0;

                if (start + count > groups.Count) count = groups.Count - start;
                // groups[i] relies on each page's PageCount equalling its index in groups.
                // LoadMore and AddPage keep this by assigning groups.Count before adding the page.
                for (var i = start; i < start + count; i++) selectedGroups.Add(groups[i]);
                while (count > 0 && selectedGroups.Count > count) selectedGroups.RemoveAt(0);
                // With no pages at all, a blank page 0 is created and put in the window so there
                // is something to show.
                if (groups.Count == 0)
                {
                    var p = new SortableItemList19(); p.PageCount = 0;
                    groups.Add(p); p.Items = new ObservableCollection<FileItem12>(); p.PrimarySortedItems = new ObservableCollection<FileItem12>();
                    selectedGroups.Add(p);
                }

                return count;
            }
            else
            {
                // Backward: start is the first visible PageCount and the shift is clamped to it,
                // so the window cannot move before page 0; selectedGroups must not be empty here.
                // Pages are inserted at the front in descending order, which leaves them
                // ascending, then the window is cut to cacheLimit from its end. Example: first
                // visible 5 with count -2 inserts 4 then 3, giving 3,4,5,…; first visible 1 with
                // count -3 moves only 1 and returns -1.
                var back = -count;
                var start = selectedGroups[0].PageCount;
                if (back > start) back = start;
                for (var i = start - 1; i >= start - back; i--) selectedGroups.Insert(0, groups[i]);
                while (selectedGroups.Count > cacheLimit) selectedGroups.RemoveAt(cacheLimit);

                return -back;
            }
        }

        /// <summary>
        /// Сдвигает окно видимых страниц под блокировкой.
        /// </summary>
        /// <param name="count">Число страниц для сдвига; отрицательное значение сдвигает назад.</param>
        /// <param name="loaded">Истинно, если данные для этой области загружены.</param>
        /// <returns>Фактический сдвиг.</returns>
        public int MovePagesLocked(int count, out bool loaded)
        {
            loaded = true;

            if (count == 0) return 0;

            // Serialises window moves and page loading from several threads; UI-bound parts are
            // still marshalled to the dispatcher.
            // On the UI thread the wait keeps dispatcher work running, so a worker holding the
            // lock can complete its Invoke calls.
            bool pumped = false;
            if (Dispatcher.CheckAccess())
            {
                while (!System.Threading.Monitor.TryEnter(this, 10))
                    Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { }));
                pumped = true;
            }
            // After TryEnter succeeds, the UI thread owns the monitor once. lock(this) enters it
            // again, since monitors are re-entrant, and the Exit drops the TryEnter hold, so only
            // the lock statement's hold remains until the block ends. Worker threads skip the loop
            // and simply block in lock.
            lock (this)
            {
                if (pumped) System.Threading.Monitor.Exit(this);
                if (count > 0)
                {
                    // Same forward logic as MovePages, but pages come from LoadMorePages and the
                    // window update runs through AddVisiblePages on the Dispatcher.
                    var start = NextIndex();

                    while (start + count > groups.Count && !exhausted && loaded) exhausted = !LoadMorePages(out loaded);
                    if (!loaded) return 0;

                    if (start + count > groups.Count) count = groups.Count - start;
                    AddVisiblePages(start, count);

                    return count;
                }
                else
                {
                    // Backward moves run MovePages on the Dispatcher while this thread keeps the
                    // lock, so the window collection is changed on the UI thread.
                    if (!Dispatcher.CheckAccess())
                        return (int)Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Func<int>(() => { bool moved; return MovePages(count, out moved); }));
                    var back = -count;
                    var start = selectedGroups[0].PageCount;
                    if (back > start) back = start;
                    for (var i = start - 1; i >= start - back; i--) selectedGroups.Insert(0, groups[i]);
                    while (selectedGroups.Count > cacheLimit) selectedGroups.RemoveAt(cacheLimit);

                    return -back;
                }
            }
        }

        /// <summary>
        /// Returns the PageCount after the last visible page, or 0 when the window is empty, and
        /// creates selectedGroups on first use. Called off the UI thread, it runs itself on the
        /// Dispatcher and returns that result.
        /// </summary>
        private int NextIndex()
        {
            if (!Dispatcher.CheckAccess())
            {
                return (int)Dispatcher.Invoke(new CountDelegate(NextIndex), null);
            }

            var start = 0; if (selectedGroups == null) selectedGroups = new ObservableCollection<SortableItemList19>(); else if (selectedGroups.Count > 0) start = selectedGroups[selectedGroups.Count - 1].PageCount + 1;

            return start;
        }

        /// <summary>
        /// Same append-and-trim window update as forward MovePages, including the blank page 0 when
        /// groups is empty, run on the Dispatcher.
        /// </summary>
        private void AddVisiblePages(int start, int count)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new InsertDelegate(AddVisiblePages), start, count);
            }
            else
            {
                for (var i = start; i < start + count; i++) selectedGroups.Add(groups[i]);
                while (count > 0 && selectedGroups.Count > count) selectedGroups.RemoveAt(0);
                if (groups.Count == 0)
                {
                    var p = new SortableItemList19();
                    p.PageCount = 0;
                    groups.Add(p);
                    p.Items = new ObservableCollection<FileItem12>();
                    p.PrimarySortedItems = new ObservableCollection<FileItem12>();
                    selectedGroups.Add(p);
                }
            }
        }

        /// <summary>
        /// Fetches up to pageLimit pages, each built from at most CurrentPageIndex records after
        /// prevElement, the last record of the previous page kept in Context. Returns false when
        /// nothing more follows: no loader once the view is initialised, groups already at
        /// PageCount, an empty batch, or a batch smaller than minBatch. A query that does not
        /// complete returns true with loaded false, so callers stop without marking the data
        /// exhausted.
        /// </summary>
        private bool LoadMore(out bool loaded)
        {
            loaded = true;

            if (FileSystemSyncView.IsInitialized && Loader == null) return false;
            if (groups.Count == PageCount) return false;

            DataItem prevElement = null;
            if (groups != null && groups.Count > 0) prevElement = groups[groups.Count - 1].Context;

            int i;
            for (i = 0; i < pageLimit; i++)
            {
                // Начало загрузки
                var records = new List<DataItem>();
                var newElements = Loader.QueryRecords(prevElement, out loaded);
                if (!loaded) return true;

                newElements = newElements.Take(CurrentPageIndex);

                foreach (var t in newElements) records.Add(t);
                if (records.Count == 0) return false;

                var s = new SortableItemList19();
                s.IsLoaded = true;
                // PageCount is set to the current group count before the page is added, so it
                // equals the page's index in groups.
                s.PageCount = groups.Count;
                prevElement = records[records.Count - 1];
                s.SortColumn = RootCount;
                s.SavedDirections[RootCount] = Descending ? SortableItemList19.SortDirection.Descending : SortableItemList19.SortDirection.Ascending;
                s.ItemAdded = Provider;
                s.Host = this;
                s.CurrentItem = CreateItem(prevElement);
                s.Anchor = CreateItem(records[0]);
                s.Items = new ObservableCollection<FileItem12>();

                foreach (var t in records)
                {
                    FileItem12 e;
                    // Pinned records reuse the instance in itemIndex and refresh its Record;
                    // unpinned records get a fresh item on every load.
                    if (((RecordBase)t).IsPinned)
                    {
                        if (itemIndex.TryGetValue(t.Id.ToString(), out e)) e.Record = t;
                        else
                        {
                            e = CreateItem(t);
                            itemIndex.Add(t.Id.ToString(), e);
                        }
                    }
                    else
                        e = CreateItem(t);

                    e.page = s;
                    e.Source = Loader;
                    // Hidden items, such as deleted items marked dirty, stay off the page.
                    if (!e.IsHidden) s.Items.Add(e);
                }

                // Page 0 adopts pendingChanges as its secondary list and shows its visible items,
                // so unsaved items from before a reload reappear on the first page.
                if (s.PageCount == 0 && pendingChanges != null)
                {
                    s.SecondarySortedItems = pendingChanges;
                    foreach (var e in pendingChanges)
                    {
                        if (!e.IsHidden && !s.Items.Contains(e)) s.Items.Add(e);
                    }
                }

                groups.Add(s);
                // Context is the cursor the next call starts from.
                s.Context = prevElement;

                // A short batch means the source has run dry; the page is kept but loading ends.
                if (records.Count < minBatch) return false;
            }

            // After pageLimit full pages, true means more can follow only while groups is below
            // lastPageCount.
            return i == pageLimit && groups.Count < lastPageCount;
        }

        /// <summary>
        /// Like LoadMore, but items are not built: each page keeps the queried records in Records,
        /// and they are only counted while prevElement moves to the last one. Page creation and
        /// insertion run on the Dispatcher, and AddPage(IPageSource) turns Records into items
        /// later.
        /// </summary>
        private bool LoadMorePages(out bool loaded)
        {
            loaded = true;

            if (FileSystemSyncView.IsInitialized && Loader == null) return false;
            if (groups.Count == PageCount) return false;

            DataItem prevElement = null;
            if (groups != null && groups.Count > 0) prevElement = groups[groups.Count - 1].Context;

            int i;
            for (i = 0; i < pageLimit; i++)
            {
                var RecordCount = 0;
                // Начало загрузки
                var s = CreatePage();

                var newElements = Loader.QueryRecords(prevElement, out loaded);
                if (!loaded) return true;

                newElements = newElements.Take(CurrentPageIndex);
                // An empty batch ends loading without adding a page.
                if (newElements.FirstOrDefault() == null) return false;

                // Records keeps the Take sequence itself, so it is enumerated here and again when
                // AddPage(IPageSource) builds the items.
                s.Records = newElements;
                foreach (var t in newElements)
                {
                    prevElement = t;
                    RecordCount++;
                }

                AddPage(s);
                s.Context = prevElement;

                if (RecordCount < minBatch) return false;
            }

            return i == pageLimit && groups.Count < lastPageCount;
        }

        private SortableItemList19 CreatePage()
        {
            if (!Dispatcher.CheckAccess()) return (SortableItemList19)Dispatcher.Invoke(new CreatePageDelegate(CreatePage), null);
            return new SortableItemList19();
        }

        /// <summary>
        /// On the Dispatcher, sets PageCount to the page's future index, applies the sort settings
        /// and an empty Items list, then appends the page to groups.
        /// </summary>
        private void AddPage(SortableItemList19 page)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new AddPageDelegate(AddPage), page);
            }
            else
            {
                page.PageCount = groups.Count;
                page.SortColumn = RootCount;
                page.SavedDirections[RootCount] = Descending ? SortableItemList19.SortDirection.Descending : SortableItemList19.SortDirection.Ascending;
                page.ItemAdded = Provider;
                page.Host = this;
                page.Items = new ObservableCollection<FileItem12>();
                groups.Add(page);
            }
        }

        /// <summary>
        /// Загружает элементы страницы.
        /// </summary>
        /// <param name="page">Страница.</param>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded) return;

            var paged = page as SortableItemList19;
            // IsLoaded is set before the Records check, so a page without records is still marked
            // loaded and is not tried again.
            paged.IsLoaded = true;
            var newElements = new List<DataItem>();
            if (paged.Records == null) return;

            foreach (var t in paged.Records) newElements.Add(t);
            foreach (var t in newElements)
            {
                FileItem12 e;
                if (((RecordBase)t).IsPinned)
                {
                    if (itemIndex.TryGetValue(t.Id.ToString(), out e)) e.Record = t;
                    else
                    {
                        e = CreateItem(t);
                        itemIndex.Add(t.Id.ToString(), e);
                    }
                }
                else
                    e = CreateItem(t);

                e.page = paged;
                e.Source = Loader;
                if (!e.IsHidden) paged.Items.Add(e);
            }

            if (paged.Items.Count > 0)
            {
                // Anchor and CurrentItem come from the first and last visible items; an empty page
                // keeps its earlier values.
                paged.Anchor = paged.Items[0];
                paged.CurrentItem = paged.Items[paged.Items.Count - 1];
            }

            // As in LoadMore, page 0 takes in pendingChanges and shows its visible items.
            if (paged.PageCount == 0 && pendingChanges != null)
            {
                paged.SecondarySortedItems = pendingChanges;
                foreach (var d in pendingChanges)
                {
                    var pending = d;
                    if (!pending.IsHidden && !paged.Items.Contains(pending)) paged.Items.Add(pending);
                }
            }
        }
        #endregion

        #region Элементы


        public static FileItem12 CreateItem(DataItem item)
        {
            return new FileItem12(item);
        }

        /// <summary>
        /// Looks up the record for id in the loader and assigns it when found; Source is set even
        /// when no record matches. Without a loader the item is left unchanged.
        /// </summary>
        public void BindItem(FileItem12 item, string id)
        {
            DataSourceBase source = Loader;
            if (source != null)
            {
                DataItem record = source.FindByKey(id);
                if (record != null) item.Record = record;
                item.Source = source;
            }
        }

        /// <summary>
        /// Returns null when there is no loader or no matching record. Otherwise returns the
        /// indexed instance for the record's Id, refreshed with the record, or a new indexed one.
        /// </summary>
        public FileItem12 FindOrAddItem(string id)
        {
            DataSourceBase source = Loader;
            if (source == null) return null;
            DataItem record = source.FindByKey(id);
            if (record != null)
            {
                FileItem12 item;
                if (itemIndex.TryGetValue(record.Id.ToString(), out item)) item.Record = record;
                else
                {
                    item = CreateItem(record);
                    itemIndex.Add(record.Id.ToString(), item);
                }

                item.Source = source;

                return item;
            }
            else return null;
        }

        /// <summary>
        /// Clears the Id index whatever value is passed, so later loads create new instances for
        /// pinned records instead of reusing old ones.
        /// </summary>
        public void SetAutoSave(bool enabled)
        {
            itemIndex.Clear();
        }
        #endregion

        #region Обработка изменений

        /// <summary>
        /// Reacts to one kind value only. On the UI thread, each record is wrapped as FileEntry6,
        /// flagged modified with the static flag set, and passed to TagRecordWriter.UpdateItems; an
        /// empty list goes no further.
        /// </summary>
        private void OnItemsChanged(RecordBase sender, List<ApplicationRecord2> items, string kind)
        {
            if (kind != "__1465997938") return;
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new ListLoadedHandler<ApplicationRecord2>(OnItemsChanged), sender, items, kind);
            }
            else
            {
                var result = new List<FileEntry6>();
                foreach (var e in items)
                {
                    FileEntry6 f = new FileEntry6(e);
                    f.IsModified = true;
                    FileEntry6.HasModifications = true;
                    result.Add(f);
                }

                if (result.Count > 0) FileSystemSyncView.TagRecordWriter.UpdateItems(result.ToArray());
            }
        }

        private void OnSelectionChanged(RecordBase sender, ref List<ApplicationRecord2> items, string kind)
        {
            if (kind != "__1465997938") return;
        }
        #endregion
    }
}
