/*
 * Keeps a master observable list of FileItem8 entries and derives up to two filtered,
 * column-sorted copies from it, exposed as a WPF dependency object that also acts as an
 * IPageSource. One CollectionChanged handler is attached to the master list and to whichever
 * derived copies exist. Items added to or removed from a copy are mirrored into the master list,
 * and the master list's own events then call _1760415547 on arrivals and _1022521303 on
 * departures. SortItems builds a fresh copy from the master list on each call and tracks an
 * ascending or descending state per column across calls. Each instance takes the next number from
 * a static counter when it is built, and Reset sets that counter back to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
                 
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Use instances on the thread that owns their Dispatcher, because dependency-property reads
    /// and writes check thread access; PageCount is the only property whose getter marshals for
    /// you.
    /// </summary>
    public class SortableItemList : DependencyObject,
                                    IPageSource
    {
        /// <summary>
        /// Ascending is 0, the default enum value, so freshly allocated direction arrays start
        /// every column at Ascending.
        /// </summary>
        public enum SortDirection : int
        {
            Ascending = 0,
            Descending = 1,
        }

        // Статические поля
        public static readonly DependencyProperty PageCountProperty = 
            DependencyProperty.
                Register("PageCount", typeof(int), typeof(SortableItemList), new UIPropertyMetadata(0));
        public static readonly DependencyProperty ItemFilterProperty = 
            DependencyProperty.
                Register("ItemFilter", typeof(string), typeof(SortableItemList), new UIPropertyMetadata(null));

        /// <summary>
        /// Shared by all instances; the constructor takes its current value and then increments it,
        /// so instances created after a Reset are numbered 0, 1, 2 and so on.
        /// </summary>
        private static int statID = 0;

        // Поля экземпляра
        private bool fieldIsLoaded = false;
        /// <summary>
        /// Raised only when an item reaches fieldItems by being added to PrimarySortedItems or
        /// SecondarySortedItems; items added to Items directly do not raise it.
        /// </summary>
        public ItemWatchedHandler ItemAdded = null;
        public FileItem8 SelectedItem = null;
        public int SortColumn = -1;
        private FileBackupStoreView fieldOptions = null;
        public IEnumerable<ItemTag> Tags = null;
        public IEnumerable<ItemDetail> Details = null;
        public ItemSummary Summary = null;
        /// <summary>
        /// Direction the next toggling SortItems call uses for each column; with six slots,
        /// SortColumn must be -1 or 0 to 5, or indexing throws IndexOutOfRangeException.
        /// </summary>
        SortableItemList.SortDirection[] 
            nextSortStates = new SortableItemList.SortDirection[6];
        /// <summary>
        /// Direction used by the most recent toggling call for each column; a non-toggling call
        /// reuses it, so the same order can be rebuilt.
        /// </summary>
        public SortableItemList.SortDirection[] PreviousSortStates = 
                    new SortableItemList.SortDirection[6];


        // Список всех элементов
        ObservableCollection<FileItem8> 
            fieldItems = null,
        // Отображаемый набор элементов
            fieldShownItems = null,
        // Дополнительно отсортированный набор элементов
            fieldSortedItems = null;

        public FileItem8
                    CurrentItem = null,
                    PendingItem = null;

        /// <summary>
        /// Created once and reused for every subscription, so the -= in ItemAssociation removes
        /// exactly the delegate that += added.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChangedHandler;

        /// <summary>
        /// Уникальный номер текущего экземпляра для типа 
        /// SortableItemList
        /// </summary>
        public int PageCount
        {
            get
            {
				// The argument is ignored; the lambda exists so the same read can run either
				// directly or through Dispatcher.Invoke.
				DispatcherOperationCallback  method = 
						(object dummy) => (int)(this.GetValue(PageCountProperty));

                // GetValue must run on the owning thread, so a read from another thread is
                // marshalled synchronously and blocks until the dispatcher has run it.
                if (!this.Dispatcher.CheckAccess())
                    return (int)(
                        this.Dispatcher.Invoke(method, new object[] { null }));

				return (int)(method(null));
            }
            // Unlike the getter, the setter does no marshalling, so assign it only from the owning
            // thread.
            set
            {
                this.SetValue(PageCountProperty, value);
            }
        }
        public string DisplayNumber 
        { 
           get 
           { 
               // One-based form of PageCount, so instance number 0 is shown as "1"; the setter
               // discards anything assigned.
               return (this.PageCount + 1).ToString(); 
           }
           set 
           {
           }
        }
        
        public string ItemFilter
        {
            get
            {
                return (string)(this.GetValue(ItemFilterProperty));
            }
            set
            {
                this.SetValue(ItemFilterProperty, value);
            }
        }
        public Boolean IsLoaded
        {
           get
           {
               return this.fieldIsLoaded;
           }
           set 
           {
               this.fieldIsLoaded = value;
           }
        }
        public FileBackupStoreView Options
        { 
           get 
           {
               return this.fieldOptions;
           }
           set
           {
               this.fieldOptions = value;
           }
        }
        public ObservableCollection<FileItem8> Items
        {
            get
            {
                return this.fieldItems;
            }
            set
            {
                // Goes through ItemAssociation so the change handler moves from the old collection
                // to the new one.
                this.ItemAssociation(ref this.fieldItems, value);
            }
        }
        public ObservableCollection<FileItem8>
            PrimarySortedItems
        {
            get 
            {
                return this.fieldShownItems;
            }
            set
            {
                this.ItemAssociation(ref this.fieldShownItems, value);
            }

        }
        public ObservableCollection<FileItem8>
            SecondarySortedItems
        {
            get
            {
                return this.fieldSortedItems;
            }
            set
            {
                this.ItemAssociation(ref this.fieldSortedItems, value);
            }
        }

        /// <summary>
        /// Swaps the collection held in a backing field while keeping the change handler subscribed
        /// only to the current collection. Assigning the same reference does nothing, so the
        /// handler is never attached twice. A null value detaches the handler from the old
        /// collection and leaves the field null.
        /// </summary>
        private void ItemAssociation(ref 
                         ObservableCollection<FileItem8>
                         parChannel, 
                         ObservableCollection<FileItem8> parValue)
        {
            // Holds true when the current and the new collection are different objects.
            bool par_Value_и_Items_равны = (Object.ReferenceEquals(parChannel,
                        parValue) == false);

            // Если прежняя коллекция задана и отличается от новой,
            // отвязываем от неё обработчик
            if (parChannel != null && par_Value_и_Items_равны == true)
                parChannel.CollectionChanged -= this.collectionChangedHandler;
                
            // Если parChannel, parValue разные коллекции...
            if (par_Value_и_Items_равны == true)
            {
                // parChannel is a ref parameter, so this writes straight into the caller's backing
                // field.
                parChannel = parValue;
                if (parChannel != null)
                    parChannel.CollectionChanged += this.collectionChangedHandler;
            }                
        }

        /// <summary>
        /// Обеспечивает поддержку связки между
        /// fieldItems, PrimarySortedItems и SecondarySortedItems
        /// </summary>
        /// <param name="parSender"></param>
        /// <param name="parE"></param>
        private void CollectionChanged(Object parSender,
                                NotifyCollectionChangedEventArgs parE)
        {
            // True when the shown (or, unless unset, the sorted) list is a separate collection;
            // false while SortColumn is -1 and the lists are fieldItems itself, in which case no
            // copy back into fieldItems is made.
            bool par_Value_и_Items_равны = (Object.ReferenceEquals(this.fieldItems,
                                  this.PrimarySortedItems) == false) || (this.fieldSortedItems != null && Object.ReferenceEquals(this.fieldItems, this.fieldSortedItems) == false);

            // Флаг того, что события пришли именно из фактических Items
            bool parSender_equals_Items = Object.ReferenceEquals(parSender,
                                        this.fieldItems);
            // Worked trace: adding X to PrimarySortedItems while it is a separate list calls
            // fieldItems.Add(X) and ItemAdded. That Add raises fieldItems' own CollectionChanged,
            // which re-enters this method with fieldItems as the sender, so the nested call skips
            // the copy and calls X._1760415547() instead.
            if (parE.NewItems != null)
            {
                foreach (FileItem8 curNewItem in parE.NewItems)
                {
                    if (par_Value_и_Items_равны == true &&
                        parSender_equals_Items == false)
                    {
                        this.fieldItems.Add(curNewItem);
                        if (this.ItemAdded != null)
                            this.ItemAdded(this, curNewItem);
                    }

                    // Runs once per arrival in the master list, whether the item was added
                    // directly or mirrored from a derived list.
                    if (parSender_equals_Items)
                        curNewItem._1760415547();
                }
            }

            // Reset notifications carry no OldItems, so Clear on any of the lists reaches neither
            // the mirroring nor _1022521303 here.
            if (parE.OldItems != null)
            {
                foreach (FileItem8 curOldItem in parE.OldItems)
                {
                    // Removal mirrors the same way: fieldItems.Remove re-enters with fieldItems as
                    // the sender, and that call runs _1022521303 on the removed item. Removing an
                    // item already absent from fieldItems does nothing and raises no event.
                    if (par_Value_и_Items_равны == true &&
                        parSender_equals_Items == false)
                            this.fieldItems.Remove(curOldItem);
                    
                    // В случае, если источником событий является
                    // коллекция fieldItems, необходимо уничтожить эти объекты,
                    // потом что fieldItems - коллекция всех объектов.
                    if (parSender_equals_Items == true)
                        curOldItem._1022521303();
                }
            }
        }

        /// <summary>
        /// Accepts every index; the index is not examined.
        /// </summary>
        public Boolean CanSelect(int index)
        {
            Boolean result = true;
            return result;
        }
        /// <summary>
        /// Возможно использование сортировки по какому-либо столбцу
        /// </summary>
        /// <param name="toggleDirection"></param>
        /// <returns></returns>
        public ObservableCollection
            <FileItem8> SortItems(bool toggleDirection)
        {
            return SortItems(toggleDirection, false);
        }
        /// <summary>
        /// С поддержкой useSecondary
        /// </summary>
        /// <param name="toggleDirection"></param>
        /// <param name="useSecondary">Нужно отсортированный результат
        /// записать в SecondarySortedItems?</param>
        /// <returns></returns>
        public ObservableCollection
            <FileItem8> SortItems(
            Boolean toggleDirection, Boolean useSecondary)
        {
            // Returns the new sorted collection. It returns null when nothing was sorted
            // (SortColumn -1 or a column other than 0 to 3); in that case the target list has been
            // pointed at fieldItems itself.
            IEnumerable<FileItem8>
                result = null;

            SortableItemList.SortDirection curSortByX;
            
            // With no sort column, the chosen target simply aliases fieldItems. A separate list
            // held there is first released through the setter, which detaches the handler from it.
            // The alias is then written to the field directly, so the setter does not add a second
            // subscription on fieldItems.
            if (this.SortColumn == -1)
            {
                if (useSecondary == false)
                    { if (this.fieldShownItems != fieldItems) this.PrimarySortedItems = null; this.fieldShownItems = fieldItems; }
                else
                    { if (this.fieldSortedItems != fieldItems) this.SecondarySortedItems = null; this.fieldSortedItems = fieldItems; }
            }
            else
            {
                // A toggling call uses the pending direction; a plain call repeats the last one
                // used. Trace for column 1 starting at Ascending: toggle sorts ascending and
                // pending becomes Descending; the next toggle sorts descending and pending goes
                // back to Ascending; a plain call then sorts descending again.
                curSortByX = (toggleDirection == true) ? this.nextSortStates[this.SortColumn] :
                                                    this.PreviousSortStates[(int)this.SortColumn];

                switch (this.SortColumn)
                {
                    // Every keyed case filters the same way. The primary list keeps items with
                    // __1267499714 or _1103362735 true, and the secondary list keeps items with
                    // __1267499714 false, so an item with __1267499714 false and _1103362735 true
                    // lands in both. The cases differ only in their key: __1649851302, _935924381,
                    // _975546977 or __1554702445. Each query is deferred and runs at ToList.
                    case 0:
                        if (curSortByX == SortableItemList.SortDirection.Ascending)
                            result = from d in this.fieldItems
                                     where useSecondary == false ?
                                     d.__1267499714 == true || d._1103362735 == true : 
                                     d.__1267499714 == false
                                     orderby d.__1649851302 ascending
                                     select d;
                        else
                            result = from d in this.fieldItems
                                     where useSecondary == false ?
                                     d.__1267499714 == true || d._1103362735 == true :
                                     d.__1267499714 == false
                                     orderby d.__1649851302 descending
                                     select d;
                        break;

                    case 1:
                        if (curSortByX == SortableItemList.SortDirection.Ascending)
                            result = from d in this.fieldItems
                                     where useSecondary == false ?
                                     d.__1267499714 == true || d._1103362735 == true : 
                                     d.__1267499714 == false
                                     orderby d._935924381 ascending
                                     select d;
                        else
                            result = from d in this.fieldItems
                                     where useSecondary == false ?
                                     d.__1267499714 == true || d._1103362735 == true : 
                                     d.__1267499714 == false
                                     orderby d._935924381 descending
                                     select d;
                        break;

                    case 2:
                        if (curSortByX == SortableItemList.SortDirection.Ascending)
                            result = from d in this.fieldItems
                                     where useSecondary == false ?
                                     d.__1267499714 == true || d._1103362735 == true : 
                                     d.__1267499714 == false
                                     orderby d._975546977 ascending
                                     select d;
                        else
                            result = from d in this.fieldItems
                                     where useSecondary == false ?
                                     d.__1267499714 == true || d._1103362735 == true :
                                     d.__1267499714 == false
                                     orderby d._975546977 descending
                                     select d;
                        break;

                    case 3:
                        if (curSortByX == SortableItemList.SortDirection.Ascending)
                            result = from d in this.fieldItems
                                     where useSecondary == false ? 
                                     d.__1267499714 == true || d._1103362735 == true : 
                                     d.__1267499714 == false
                                     orderby d.__1554702445 ascending
                                     select d;
                        else
                            result = from d in this.fieldItems
                                     where useSecondary == false ? 
                                     d.__1267499714 == true || d._1103362735 == true : 
                                     d.__1267499714 == false
                                     orderby d.__1554702445 descending
                                     select d;
                        break;

                    // По умолчанию сортировка не производится!
                    default:
                        // Columns 4 and 5 fit the direction arrays but have no key here, so they
                        // behave like SortColumn -1 and return null, although their directions
                        // still flip below.
                        if (useSecondary == false)
                            { if (this.fieldShownItems != fieldItems) this.PrimarySortedItems = null; this.fieldShownItems = fieldItems; }
                        else
                            { if (this.fieldSortedItems != fieldItems) this.SecondarySortedItems = null; this.fieldSortedItems = fieldItems; }
                        break;
                }
            }

            // Skipped when SortColumn is -1, where there is no column to flip.
            if (toggleDirection && SortColumn != -1)
            {
                // Обеспечиваем сохранение предыдущей сортировки по
                // данному столбцу (this.SortColumn)
                this.PreviousSortStates[this.SortColumn] = this.nextSortStates[this.SortColumn];

                // Если для данной колонки был выбран порядок сортировки по
                // возрастанию, теперь выбирается порядок сортировки по убыванию
                if (this.nextSortStates[this.SortColumn] == SortDirection.Ascending)
                    this.nextSortStates[this.SortColumn] = SortDirection.Descending;
                else
                    this.nextSortStates[this.SortColumn] = SortableItemList.SortDirection.Ascending;
            }                   

            // result is non-null only after one of the four keyed cases.
            if (result != null)
            {
                if (useSecondary == false)
                {
                    // Clearing an aliased field directly stops the setter from detaching the
                    // handler from fieldItems itself, which would silence the master list's own
                    // notifications.
                    if (this.fieldShownItems == fieldItems) this.fieldShownItems = null;
                    // ToList evaluates the query now, so the new list is a snapshot that stays
                    // unchanged until SortItems runs again. The setter subscribes the handler to
                    // it and unsubscribes the previous separate list.
                    this.PrimarySortedItems = new ObservableCollection
                        <FileItem8>(result.ToList());

                    return this.PrimarySortedItems;
                }
                else
                {
                    if (this.fieldSortedItems == fieldItems) this.fieldSortedItems = null;
                    this.SecondarySortedItems = new ObservableCollection
                        <FileItem8>(result.ToList());
                    return this.SecondarySortedItems;
                }
            }
            else
                    return null;
        }
        /// <summary>
        /// Запускает обновление свойств объекта
        /// </summary>
        public void RefreshAll()
        {
             // Запускает обновление всех связанных с данным объектом
            // объектов, которые находятся в коллекции fieldItems.
            // Особенно строки в ListView
            foreach (FileItem8 curCFS in this.fieldItems)
            {
                // Visits only the master list; derived lists hold the same item objects.
                curCFS._2118510386();
            }
        }        
        /// <summary>
        /// The handler must exist before Items is assigned, because ItemAssociation subscribes
        /// whatever collectionChangedHandler holds at that moment.
        /// </summary>
        public SortableItemList()
        {
            this.collectionChangedHandler =
                    new NotifyCollectionChangedEventHandler(this.CollectionChanged);
          
            this.Items = new ObservableCollection
                                    <FileItem8>();

            // Считаем уникальное значение для объекта
            this.PageCount = statID++;
        }
        /// <summary>
        /// Сбрасывает ID нумерацию, которая необходима для построения
        /// новой структуры
        /// </summary>
        public static void Reset()
        {
            // Affects only instances created afterwards; existing ones keep their numbers.
            statID = 0;
        }

        /// <summary>
        /// Empties the master list after calling _1022521303 on each entry. Derived sorted lists
        /// keep their contents, because the Reset event is not mirrored.
        /// </summary>
        public void LoadPages()
        {
            // Clearing fieldItems raises Reset, whose OldItems is null, so the cleared entries get
            // _1022521303 called here, not by CollectionChanged.
            foreach (FileItem8 item in this.Items) item._1022521303();
            this.Items.Clear();
        }
        /// <summary>
        /// Возвращает элементы списка в виде массива документов
        /// </summary>
        /// <returns></returns>
        public IDocumentEntity[] GetPages()
        {
            // ToArray yields a FileItem8[] copy, returned through array covariance as
            // IDocumentEntity[]; storing a different IDocumentEntity type into that array throws
            // ArrayTypeMismatchException.
            return this.Items.ToArray();
        }
    }
}
