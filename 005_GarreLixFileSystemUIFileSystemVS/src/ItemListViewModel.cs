namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Collections.Specialized;
  using System.Linq;
  using System.Windows;
  using System.Windows.Threading;
  using GarreLix.FileSystem.Data.FileSystemVShellDB;

  /// <summary>
  /// Numbers each instance in creation order and mirrors changes made to its filtered views back
  /// into Items.
  /// </summary>
  public class ItemListViewModel : DependencyObject, IPageSource {

    public ItemListViewModel() {
      collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);
      Items = new ObservableCollection<Row>();
      // The counter is read before it is incremented, so the first instance after Reset gets
      // PageCount 0 and DisplayNumber "1".
      PageCount = instanceCounter;
      instanceCounter++;
    }

    bool isLoaded = false;

    public ItemLoadedHandler ItemAdded = null;

    public Row CurrentItem = null;

    public int SortColumnIndex = -1;

    /// <summary>
    /// Reinicia el número identificativo que la clase asigna secuencialmente a
    /// cada objeto que se crea.
    /// </summary>
    public static void Reset() {
      instanceCounter = 0;
    }

    private FolderEntryNotePage state = null;

    public FolderEntryNotePage State {
      get { return state; }
      set { state = value; }
    }

    public IEnumerable<ItemSummary2> ItemSummaries = null;
    public IEnumerable<ItemDetail2> ItemDetails = null;

    public ItemOptions Options = null;

    public enum SortDirection {
      Ascending = 0,
      Descending = 1,
    }

    /// <summary>
    /// Indexed by SortColumnIndex, so a sortable column index must stay below 8.
    /// </summary>
    private SortDirection[] sortDirections = new SortDirection[8];
    public SortDirection[] PreviousSortDirections = new SortDirection[8];

    private ObservableCollection<Row> items = null;
    private ObservableCollection<Row> filteredItems = null;
    private ObservableCollection<Row> secondaryFilteredItems = null;

    public Row AnchorItem = null;
    public Row HoverItem = null;

    public bool IsLoaded { get { return isLoaded; } set { isLoaded = value; } }

    public ObservableCollection<Row> Items {
      get { return items; }
      set { SetCollection(ref items, value); }
    }

    public ObservableCollection<Row> FilteredItems {
      get { return filteredItems; }
      set { SetCollection(ref filteredItems, value); }
    }

    public ObservableCollection<Row> SecondaryFilteredItems {
      get { return secondaryFilteredItems; }
      set { SetCollection(ref secondaryFilteredItems, value); }
    }

    /// <summary>Registra (is not null) o anula (is null) el evento de colección modificada.</summary>
    /// <param name="target">Colección con el evento o sin él.</param>
    /// <param name="newCollection">Nueva colección con o sin el evento a registrar en ella.</param>
    void SetCollection(ref ObservableCollection<Row> target, ObservableCollection<Row> newCollection) {
      // This compares references, so passing the same instance again neither unsubscribes nor
      // subscribes. The handler is removed from the old collection before it is added to the new
      // one, so a collection never holds it twice.
      bool changed = !(target == newCollection);
      if (target != null && changed) target.CollectionChanged -= collectionChangedHandler;
      if (changed) {
        target = newCollection;
        if (target != null) target.CollectionChanged += collectionChangedHandler;
      }
    }

    NotifyCollectionChangedEventHandler collectionChangedHandler;

    /// <param name="sender">Colección modificada.</param>
    /// <param name="e">Información de los objetos excluidos o añadidos a la colección (sender).</param>
    void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {

      // True while a filtered view is a separate collection. Once Sort has pointed filteredItems
      // (and secondaryFilteredItems, unless unset) at items, they are one collection and nothing is
      // mirrored.
      bool isOriginCollection = !(Items == filteredItems) || (secondaryFilteredItems != null && Items != secondaryFilteredItems);
      bool senderIsOriginCollection = sender == Items;

      Row o;
      if (e.NewItems != null)
        foreach (object i in e.NewItems) {
          o = (Row)i;
          // A row added to a filtered view is copied into Items, and only then is ItemAdded
          // raised. Rows added straight to Items are not copied again and raise no ItemAdded.
          if (isOriginCollection && !senderIsOriginCollection) {
            Items.Add(o);
            if (ItemAdded != null) ItemAdded(this, o);
          }
          // Refresh runs once for each row that reaches Items, directly or through the copy from a
          // filtered view.
          if (senderIsOriginCollection) o.Refresh();
        }

      if (e.OldItems != null)
        foreach (object i in e.OldItems) {
          o = (Row)i;
          if (isOriginCollection && !senderIsOriginCollection) Items.Remove(o);
          // Reset runs only for rows removed from Items. A removal from a filtered view reaches
          // Reset through the Items.Remove call above, which raises this handler again with Items
          // as sender.
          if (senderIsOriginCollection) o.Reset();
        }
    }

    public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(Int32), typeof(ItemListViewModel), new UIPropertyMetadata(0));
    public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(String), typeof(ItemListViewModel), new UIPropertyMetadata(null));

    /// <summary>
    /// Reads the value on the dispatcher thread when called from another thread, because a
    /// DependencyObject may only be read on the thread that owns it.
    /// </summary>
    public int PageCount { get { return ((int)(Dispatcher.CheckAccess() ? ((DispatcherOperationCallback)(delegate { return GetValue(PageCountProperty); }))(null) : Dispatcher.Invoke((DispatcherOperationCallback)(delegate { return GetValue(PageCountProperty); }), new object[] { null }))); } set { SetValue(PageCountProperty, value); } }

    ///<summary>Muestra el número de orden del objeto.</summary>
    public string DisplayNumber {
      get { return (PageCount + 1).ToString(); }
      // Assignments are ignored. The value is always derived from PageCount.
      set { }
    }

    public string Label
    {
        get { return (string)GetValue(LabelProperty); }
        set { SetValue(LabelProperty, value); }
    }

    static int instanceCounter = 0;

    /// <summary>
    /// Elimina todos los objetos de la colección base creada a partir de esta
    /// clase.
    /// </summary>
    public void LoadPages() {
      // Clear raises a Reset notification with OldItems null, so the handler resets no row: the
      // rows are reset here before they are cleared.
      foreach (Row r in Items) r.Reset();
      Items.Clear();
    }

    /// <summary>
    /// Copia los elementos de la colección base en un array.
    /// </summary>
    /// <returns>Array con el contenido de la colección.</returns>
    public IDocumentEntity[] GetPages() {
      // Returns a snapshot array. Later changes to Items do not alter it.
      return Items.ToArray();
    }

    public bool IsNotPinnedColumn( int columnIndex) {
       return columnIndex != 4;
    }

    /// <summary>
    /// Ordena la colección base según la columna indicada en SortColumnIndex y
    /// guarda el resultado en la colección filtrada correspondiente.
    /// </summary>
    /// <param name="toggle">Usa el sentido actual de la columna y lo invierte después.</param>
    /// <param name="secondary">Trabaja sobre la colección filtrada secundaria.</param>
    /// <returns>Colección ordenada, o null si no se ha ordenado.</returns>
    public ObservableCollection<Row> Sort(bool toggle) {
      return Sort(toggle, false);
    }

    public ObservableCollection<Row> Sort(bool toggle, bool secondary) {

      IEnumerable<Row> e = null;

      if (SortColumnIndex != -1) {
        // A toggled sort applies the column's current direction and then flips it. An untoggled
        // sort repeats the last direction applied, so a refresh keeps the order the user last saw.
        SortDirection direction = toggle ? sortDirections[SortColumnIndex] : PreviousSortDirections[SortColumnIndex];

        switch (SortColumnIndex) {
          case 0:
            // The primary view takes rows that are primary or shared. The secondary view takes
            // rows that are not primary, so a shared row that is not primary appears in both.
            if (direction == SortDirection.Ascending) e = Items.Where(d => (secondary && !d.IsAvailable) || (!secondary && (d.IsAvailable || d.IsLazyLoaded))).OrderBy(d => d.Name); else e = Items.Where(d => (secondary && !d.IsAvailable) || (!secondary && (d.IsAvailable || d.IsLazyLoaded))).OrderByDescending(d => d.Name);
            break;
          case 1:
            if (direction == SortDirection.Ascending) e = Items.Where(d => (secondary && !d.IsAvailable) || (!secondary && (d.IsAvailable || d.IsLazyLoaded))).OrderBy(d => d.Label); else e = Items.Where(d => (secondary && !d.IsAvailable) || (!secondary && (d.IsAvailable || d.IsLazyLoaded))).OrderByDescending(d => d.Label);
            break;
          case 2:
            if (direction == SortDirection.Ascending) e = Items.Where(d => (secondary && !d.IsAvailable) || (!secondary && (d.IsAvailable || d.IsLazyLoaded))).OrderBy(d => d.Date); else e = Items.Where(d => (secondary && !d.IsAvailable) || (!secondary && (d.IsAvailable || d.IsLazyLoaded))).OrderByDescending(d => d.Date);
            break;
          case 3:
            if (direction == SortDirection.Ascending) e = Items.Where(d => (secondary && !d.IsAvailable) || (!secondary && (d.IsAvailable || d.IsLazyLoaded))).OrderBy(d => d.Modified); else e = Items.Where(d => (secondary && !d.IsAvailable) || (!secondary && (d.IsAvailable || d.IsLazyLoaded))).OrderByDescending(d => d.Modified);
            break;
          // Column 4 has no case and falls through to the unsorted default, matching
          // IsNotPinnedColumn.
          case 5:
            if (direction == SortDirection.Ascending) e = Items.Where(d => (secondary && !d.IsAvailable) || (!secondary && (d.IsAvailable || d.IsLazyLoaded))).OrderBy(d => d.Title); else e = Items.Where(d => (secondary && !d.IsAvailable) || (!secondary && (d.IsAvailable || d.IsLazyLoaded))).OrderByDescending(d => d.Title);
            break;
          default:
            // This releases the previous view's handler and then shares items, so no handler is
            // added to items. The method then returns null.
            ShareItems(secondary);
            break;
        }
      } else {
        ShareItems(secondary);
      }

      if (toggle && SortColumnIndex != -1) {
        PreviousSortDirections[SortColumnIndex] = sortDirections[SortColumnIndex];
        if (sortDirections[SortColumnIndex] == SortDirection.Ascending) sortDirections[SortColumnIndex] = SortDirection.Descending; else sortDirections[SortColumnIndex] = SortDirection.Ascending;
      }

      if (e != null) {
        if (!secondary) {
          if (filteredItems == items) filteredItems = null;
          FilteredItems = new ObservableCollection<Row>(e.ToList<Row>());
          return filteredItems;
        } else {
          if (secondaryFilteredItems == items) secondaryFilteredItems = null;
          SecondaryFilteredItems = new ObservableCollection<Row>(e.ToList<Row>()); ;
          return secondaryFilteredItems;
        }
      } else
        return null;
    }

    private void ShareItems(bool secondary) {
      if (!secondary) {
        if (filteredItems != items) FilteredItems = null;
        filteredItems = items;
      } else {
        if (secondaryFilteredItems != items) SecondaryFilteredItems = null;
        secondaryFilteredItems = items;
      }
    }

    /// <summary>
    /// Refresca cada uno de los objetos de la colección base.
    /// </summary>
    public void RefreshItems() {
      foreach (Row item in Items) {
        item.Refresh();
      }
    }

  }

}
