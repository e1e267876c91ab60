/*
 * Keeps a master list of ListItem2 entries (Items) and two filtered, sorted views derived from it,
 * and exposes a page number and caption as WPF dependency properties. SortItems builds a new
 * primary or secondary view from Items. It filters each entry by its active state, orders by the
 * key of SortColumn, and flips that column's direction when asked to toggle. One
 * collection-changed handler is hooked to Items and to each view through SetCollection. Entries
 * added to or removed from a separate view are copied into Items, and entries entering or leaving
 * Items are attached or detached. A static counter numbers instances in creation order into
 * PageCount.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
using System.Data;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using FolderItem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource;
public class SortableItemsViewModel : DependencyObject, IPageSource {
	// Static methods
	public static void Reset ()
	{
		// Restarts instance numbering, so the next view model constructed gets PageCount 0.
		instanceCounter = 0;
	}
	// Instance fields
	private bool isLoaded = false;
	/// <summary>
	/// Raised only when an entry added to a separate view is copied into Items, not when Items
	/// itself is changed directly.
	/// </summary>
	public RefreshHandler ItemAdded = null;
	public ListItem2 SelectedItem = null;
	/// <summary>
	/// -1 means unsorted, and the requested view becomes Items itself. Columns 0 to 4 choose a sort
	/// key; 5 and 6 behave like -1. Any other value throws when SortItems indexes the seven-element
	/// direction arrays.
	/// </summary>
	public int SortColumn = -1;
	private System.Collections.Specialized.NotifyCollectionChangedEventHandler
	 collectionChangedHandler;
	private ReferenceChainHost document = null;
	public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord24> Records = null;
	public IEnumerable<FolderItem> Details = null;
	public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource Options = null;
	/// <summary>
	/// Per-column direction used by the next toggled sort. Elements start at Ascending because that
	/// is the enum's zero value.
	/// </summary>
	private SortDirection[] currentDirections = new SortDirection [7];
	/// <summary>
	/// Direction used by untoggled sorts; a toggled sort stores here the direction it just used.
	/// </summary>
	public SortDirection[] DefaultDirections = new SortDirection [7];
	ObservableCollection<ListItem2> items = null;
	ObservableCollection<ListItem2> primaryView = null;
	ObservableCollection<ListItem2> secondaryView = null;
	public ListItem2 AnchorItem = null;
	public ListItem2 FocusedItem = null;
	// Static fields
	private static int instanceCounter = 0;
	public static readonly DependencyProperty PageCountProperty =
		DependencyProperty.Register(
			"PageCount", 
			typeof(int), 
			typeof(SortableItemsViewModel), 
			new UIPropertyMetadata(
				((int)(0))));
	public static readonly DependencyProperty CaptionProperty =
		DependencyProperty.Register(
			"Caption", 
			typeof(string), 
			typeof(SortableItemsViewModel), 
			new UIPropertyMetadata(
				((string)(null))));
	// Constructors
	public SortableItemsViewModel ()
	{
		// The handler must exist before Items is assigned, because SetCollection subscribes it to
		// the new collection.
		collectionChangedHandler = 
		    new NotifyCollectionChangedEventHandler(
		        OnCollectionChanged);
		Items = new ObservableCollection<ListItem2>();
		// Post-increment: the first instance after Reset gets 0, the next gets 1, and so on.
		PageCount = 
		    instanceCounter++;
	}
	// Instance methods
	public void LoadPages ()
	{
		// Clear raises a Reset notification that carries no old items, so OnCollectionChanged
		// cannot detach them; each entry is detached here first.
		foreach (ListItem2 item in Items) item.Detach();
		Items.Clear();
	}
	public IDocumentEntity[] GetPages ()
	{
		// Returns a snapshot array, so later changes to Items do not show in it.
		return Items.ToArray();
	}
	public int PageCount {
		get {
			// Off the dispatcher thread the value is read through a blocking Dispatcher.Invoke.
			// The setter does no such marshaling and must run on the owning thread.
			return 
			    CheckAccess() ? (
			        (int)(
			            GetValue(
			                PageCountProperty))) : 
			    ((int)(
			        Dispatcher.Invoke(
			            ((DispatcherOperationCallback)(
			                (object v) => {
			                    return 
			                        ((int)(
			                            GetValue(
			                                PageCountProperty)));
			                })), 
			            new object[] {null})));
		}
		set {
			SetValue(
				PageCountProperty, 
				value);
		}
	}
	public string DisplayIndex {
		get {
			// One-based label: PageCount 0 shows as "1". Values given to the setter are discarded.
			return 
			    (PageCount + 1).ToString();
		}
		set {
		}
	}

	public string Caption {
		get {
			// Read without dispatcher marshaling, so this must run on the owning thread.
			return 
			    ((string)(
			        GetValue(
			            CaptionProperty)));
		}
		set {
			SetValue(
				CaptionProperty, 
				value);
		}
	}

	public bool IsLoaded {
		get {
			return isLoaded;
		}
		set {
			isLoaded = value;
		}
	}

	public bool IsValidIndex (
		int index)
	{
		// Every index is accepted, including negative ones.
		return 
		    true;
	}
	public ReferenceChainHost Document {
		get {
			return this.document;
		}
		set {
			this.document = value;
		}
	}
	public ObservableCollection<ListItem2> Items {
		get {
			return 
			    items;
		}
		set {
			    SetCollection(
			        ref items, 
			        value);
		}
	}
	public ObservableCollection<ListItem2> PrimaryView {
		get {
			return 
			    primaryView;
		}
		set {
			    SetCollection(
			        ref primaryView, 
			        value);
		}
	}
	public ObservableCollection<ListItem2> SecondaryView {
		get {
			return 
			    secondaryView;
		}
		set {
			    SetCollection(
			        ref secondaryView, 
			        value);
		}
	}
	void SetCollection (
		ref ObservableCollection<ListItem2> field, 
		ObservableCollection<ListItem2> newValue)
	{
		// Assigning the same instance again does nothing, so this method never subscribes the
		// handler twice to one collection. The old collection loses the handler before the new one
		// gains it.
		bool changed =
		    field != newValue;
		if (
		    field != null && 
		    changed)
			field.
			    CollectionChanged -= 
			        collectionChangedHandler;
		if (changed) {
			field = 
			    newValue;
			if (
			    field != null)
				field.
				    CollectionChanged += 
				        collectionChangedHandler;
		}
	}
	/// <summary>
	/// While a view is its own list, entries added to or removed from it are mirrored into Items.
	/// Items changes are never mirrored back. When the primary view (and the secondary one, unless
	/// unset) and Items are the same instance, nothing is copied, which avoids adding each entry
	/// twice.
	/// </summary>
	void OnCollectionChanged (
		object sender, 
		System.Collections.Specialized.NotifyCollectionChangedEventArgs
		 e)
	{
		// False only when the primary view is Items itself and the secondary view is unset or also
		// Items; in that case there is nothing to copy.
		bool viewsDiffer =
		    items != 
		    primaryView ||
		    (secondaryView != null && items != secondaryView);
		bool fromItems = 
		    sender == 
		    items;
		if (
		    e.NewItems != null)
			foreach (
			    object entry 
			    in 
			    e.NewItems) {
			    ListItem2 item = 
			        (
			            ListItem2)(
			            entry);
			    if (
			        viewsDiffer && 
			        !fromItems) {
				    // Adding to Items raises this handler again with Items as sender, and that
				    // nested call attaches the entry.
				    items.
				        Add(item);
				        if (ItemAdded !=  null)
				            ItemAdded(this, item);
				}
			    // Entries are attached only when they enter Items itself. They are detached only
			    // when they leave Items itself.
			    if (
			        fromItems)
					item.
					    Attach();
			}
		if (
		    e.OldItems != null)
			foreach (
			    object entry 
			    in 
			    e.OldItems) {
			    ListItem2 item = 
			        (
			            ListItem2)(
			            entry);
			    // Removing from Items likewise re-enters the handler, which detaches the entry.
			    // Remove ignores entries that are not in Items.
			    if (
				    viewsDiffer && 
				    !fromItems)
				    items.
				    Remove(item);
			    if (
				    fromItems)
					item.
					    Detach();
			}
	}
	public ObservableCollection<ListItem2> SortItems (
		bool toggle)
	{
		    return 
		        SortItems(
		            toggle, 
		            false);
	}
	public ObservableCollection<ListItem2> SortItems (
		bool toggle, 
		bool useSecondary)
	{
		// The predicates are captured by the deferred LINQ query and run only when ToList is
		// called.
		FilterContext context = 
		    new FilterContext();
		context.UseSecondary = 
		    useSecondary;
		if (
		    SortColumn == 
		    -1) {
		    // The view field is set directly rather than through the property, so the handler is
		    // not subscribed a second time to Items. The property is first set to null so the
		    // handler leaves any separate earlier view.
		    if (
		        !useSecondary)
		        { if (primaryView != items) PrimaryView = null; primaryView = 
		            items; }
		    else
		        { if (secondaryView != items) SecondaryView = null; secondaryView = 
		            items; }
		return 
		    null;
}
		// A toggled sort uses the running per-column direction; an untoggled sort uses the stored
		// default.
		SortDirection direction = 
		    toggle ?
		    currentDirections[
		        SortColumn] :
		    DefaultDirections[
		        SortColumn];
		IEnumerable<ListItem2> sorted =
		    null;
		switch (
		    SortColumn) {
		case 0:
			// OrderBy and OrderByDescending are stable, so entries with equal keys keep their
			// order from Items.
			if (
		        direction == 
		            SortDirection.
		                Ascending) { 
				sorted = 
				    items.
				        Where(
				            context.AcceptNameAscending).
				        OrderBy(
				            (ListItem2 d) => {
				                return 
				                    d.FileId;
				            });
			} else { 
				sorted = 
				    items.
				        Where(
				            context.AcceptNameDescending).
				        OrderByDescending(
				            (ListItem2 d) => {
				                return 
				                    d.FileId;
				            });
			}
			break;
		case 1:
			if (
		        direction == 
		            SortDirection.
		                Ascending) { 
				sorted = 
				    items.
				        Where(
				            context.AcceptColumn1Ascending).
				        OrderBy(
				            (ListItem2 d) => {
				                return 
				                    d.ApplicationId;
				            });
			} else { 
				sorted = 
				    items.
				        Where(
				            context.AcceptColumn1Descending).
				        OrderByDescending(
				            (ListItem2 d) => {
				                return 
				                    d.ApplicationId;
				            });
			}
			break;
		case 2:
			if (
		        direction == 
		            SortDirection.
		                Ascending) { 
				sorted = 
				    items.
				        Where(
				            context.AcceptSizeAscending).
				        OrderBy(
				            (ListItem2 d) => {
				                return 
				                    d.Weight;
				            });
			} else { 
				sorted = 
				    items.
				        Where(
				            context.AcceptSizeDescending).
				        OrderByDescending(
				            (ListItem2 d) => {
				                return 
				                    d.Weight;
				            });
			}
			break;
		case 3:
			if (
		        direction == 
		            SortDirection.
		                Ascending) { 
				sorted = 
				    items.
				        Where(
				            context.AcceptColumn3Ascending).
				        OrderBy(
				            (ListItem2 d) => {
				                return 
				                    d.Note;
				            });
			} else { 
				sorted = 
				    items.
				        Where(
				            context.AcceptColumn3Descending).
				        OrderByDescending(
				            (ListItem2 d) => {
				                return 
				                    d.Note;
				            });
			}
			break;
		case 4:
			if (
		        direction == 
		            SortDirection.
		                Ascending) { 
				sorted = 
				    items.
				        Where(
				            context.AcceptFlagAscending).
				        OrderBy(
				            (ListItem2 d) => {
				                return 
				                    d.Flag;
				            });
			} else { 
				sorted = 
				    items.
				        Where(
				            context.AcceptFlagDescending).
				        OrderByDescending(
				            (ListItem2 d) => {
				                return 
				                    d.Flag;
				            });
			}
			break;
		// Columns 5 and 6 land here: the view becomes Items itself and sorted stays null, so the
		// method returns null.
		default:
		    if (
		        !useSecondary)
		        { if (primaryView != items) PrimaryView = null; primaryView = 
		            items; }
		    else
		        { if (secondaryView != items) SecondaryView = null; secondaryView = 
		            items; }
			break;
		}
		// Example: if currentDirections[2] is Ascending, a toggled sort orders by Weight
		// ascending, stores Ascending as the default, and sets current to Descending. The next
		// toggle then sorts descending, while untoggled sorts stay ascending.
		if (
		    toggle) {
			DefaultDirections[
		        SortColumn] =
			    currentDirections[
				    SortColumn];
            if (
		        currentDirections[
		            SortColumn] ==
		                SortDirection.
		                   Ascending)
			    currentDirections[
				    SortColumn] =
					SortDirection.
						Descending;
            else
			    currentDirections[
				    SortColumn] =
					SortDirection.
						Ascending;
		}
		if (
		    sorted != null) {
		    if (
		        !useSecondary) {
				// Clearing the field directly keeps SetCollection from unsubscribing the handler
				// from Items, which this view shared.
				if (primaryView == items) primaryView = null;
				// The view is a new copy, so reordering it never reorders Items.
				PrimaryView = 
				    new 
				        ObservableCollection<ListItem2>(
				            sorted.
				                ToList<ListItem2>());
		        return 
		            primaryView;
		    }
		    else {
				if (secondaryView == items) secondaryView = null;
				SecondaryView = 
				    new 
				        ObservableCollection<ListItem2>(
				            sorted.
				                ToList<ListItem2>());
		        return 
		            secondaryView;
		    }
		}
		else
		return 
		    null;
	}
	public void RefreshAll ()
	{
		// Refreshes every entry in Items, whether or not a view shows it.
		foreach (
		    ListItem2 d
		    in 
		    items) {
		    d.Refresh();
		}
	}
	// Nested types
	private sealed class FilterContext {
		public bool UseSecondary;
		public bool AcceptNameAscending (
			ListItem2 d)
		{
			return 
			    (UseSecondary && !d.IsActive) || 
			    (!UseSecondary && (d.IsActive || d.AutoLoad));
		}
		public bool AcceptNameDescending (
			ListItem2 d)
		{
			return 
			    (UseSecondary && !d.IsActive) || 
			    (!UseSecondary && (d.IsActive || d.AutoLoad));
		}
		public bool AcceptColumn1Ascending (
			ListItem2 d)
		{
			return 
			    (UseSecondary && !d.IsActive) || 
			    (!UseSecondary && (d.IsActive || d.AutoLoad));
		}
		public bool AcceptColumn1Descending (
			ListItem2 d)
		{
			return 
			    (UseSecondary && !d.IsActive) || 
			    (!UseSecondary && (d.IsActive || d.AutoLoad));
		}
		public bool AcceptSizeAscending (
			ListItem2 d)
		{
			return 
			    (UseSecondary && !d.IsActive) || 
			    (!UseSecondary && (d.IsActive || d.AutoLoad));
		}
		public bool AcceptSizeDescending (
			ListItem2 d)
		{
			return 
			    (UseSecondary && !d.IsActive) || 
			    (!UseSecondary && (d.IsActive || d.AutoLoad));
		}
		public bool AcceptColumn3Ascending (
			ListItem2 d)
		{
			return 
			    (UseSecondary && !d.IsActive) || 
			    (!UseSecondary && (d.IsActive || d.AutoLoad));
		}
		public bool AcceptColumn3Descending (
			ListItem2 d)
		{
			return 
			    (UseSecondary && !d.IsActive) || 
			    (!UseSecondary && (d.IsActive || d.AutoLoad));
		}
		public bool AcceptFlagAscending (
			ListItem2 d)
		{
			return 
			    (UseSecondary && !d.IsActive) || 
			    (!UseSecondary && (d.IsActive || d.AutoLoad));
		}
		public bool AcceptFlagDescending (
			ListItem2 d)
		{
			return 
			    (UseSecondary && !d.IsActive) || 
			    (!UseSecondary && (d.IsActive || d.AutoLoad));
		}
	}
	/// <summary>
	/// Ascending is zero, the default value of each element in the direction arrays.
	/// </summary>
	public enum SortDirection : int {
		Ascending = 0, 
		Descending = 1
	}
}
}
