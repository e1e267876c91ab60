/*
 * Holds a master list of file items and up to two sorted, filtered snapshot views of it, and
 * copies edits made in those views back into the master list. Items, ActiveView and AlternateView
 * share one change handler. An item added to or removed from a view is added to or removed from
 * Items. Only changes that reach Items start or stop an item through Initialize and Shutdown.
 * GetSortedItems picks a column and direction, filters by write access, and installs a fresh
 * snapshot as one of the two views. Each new model takes its PageCount from a static counter,
 * which Reset restarts at zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Reflection.Emit;
using System.Xml.Linq;
using System.Data.Linq;
using System.IO.IsolatedStorage;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Security.Cryptography;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// Declares six routed commands owned by this type, so command bindings can refer to them as
	/// static fields. Both constructors are private and only forward to CommandBase, so only code
	/// inside this class can create an instance.
	/// </summary>
	public class  ToolbarCommands : CommandBase<ChangeItem2>
	{
		public static readonly RoutedCommand SaveCommand = new RoutedCommand("SaveCommand", typeof(ToolbarCommands));
		public static readonly RoutedCommand CopyCommand = new RoutedCommand("CopyCommand", typeof(ToolbarCommands));
		public static readonly RoutedCommand PasteCommand = new RoutedCommand("PasteCommand", typeof(ToolbarCommands));
		public static readonly RoutedCommand DeleteCommand = new RoutedCommand("DeleteCommand", typeof(ToolbarCommands));
		public static readonly RoutedCommand RenameCommand = new RoutedCommand("RenameCommand", typeof(ToolbarCommands));
		public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(ToolbarCommands));
		
		
		private  ToolbarCommands(EntityHandler<ChangeItem2> exe, EntityFilter<ChangeItem2> prob) : base(exe, prob)
		{
		}
		private  ToolbarCommands(EntityHandler<ChangeItem2> exe, EntityFilter<ChangeItem2> prob, EntityMatcher<ChangeItem2>[] validators) : base(exe, prob, validators)
		{
		}
		
		
	}
	public class FileListModel : DependencyObject , IPageSource
	{
		private   bool isLoaded = false;
		/// <summary>
		/// Invoked with the model and the item after an item added to a view has been copied into
		/// Items. Items added to Items directly do not raise it.
		/// </summary>
		public  ColorHandler ItemAdded = null;
		public  FileItem FocusedItem = null;
		/// <summary>
		/// -1 means no sort column, and GetSortedItems then uses the unsorted Items. Valid values
		/// are -1 to 6, the size of the direction arrays; any other value throws when the direction
		/// is looked up.
		/// </summary>
		public  int SortColumnIndex = -1;
		public  enum SortDirection
		{
			Ascending,
			Descending,
		}
		
		private  ColumnSorting filter = null;
		public  IEnumerable<ArchiveRecord> RecordSource = null;
		public  IEnumerable<DataRecord3> SummarySource = null;
		public  DataRecord Layout = null;
		/// <summary>
		/// Holds the direction the next toggled sort of each column will use; entries start as
		/// Ascending, the enum's zero value. PreviousSortDirections holds the direction the last
		/// toggled sort used, which untoggled calls repeat.
		/// </summary>
		private  SortDirection[] sortDirections = new SortDirection[7];
		public  SortDirection[] PreviousSortDirections = new SortDirection[7];
		private  ObservableCollection<FileItem> items = null;
		private  ObservableCollection<FileItem> activeView = null;
		private  ObservableCollection<FileItem> alternateView = null;
		public  FileItem AnchorItem = null;
		public  FileItem ContextItem = null;
		public   int PageCount
		{
			get
			{
			// GetValue may only be called on the thread that owns this object, so calls from other
			// threads are marshalled through the Dispatcher, which waits for the result.
			DispatcherOperationCallback getter = v => (int)GetValue(PageCountProperty);
			if (!Dispatcher.CheckAccess())
			{
			    return (int)Dispatcher.Invoke((Delegate)getter, new object[] { null });
			}
			return (int)getter(null);
			}
			
			set
			{
			   SetValue(PageCountProperty, value);
			}
		}
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileListModel), new UIPropertyMetadata(0));
		public   string DisplayNumber
		{
			get
			{
			// Shows the zero-based PageCount as a one-based number. For example, the first model
			// after Reset has PageCount 0 and shows "1". Assigning to this property has no effect.
			return ((PageCount + 1).ToString());
			}
			
			set
			{
			}
		}
		public   string DisplayName
		{
			get
			{
			return ((string)GetValue(DisplayNameProperty));
			}
			
			set
			{
			   SetValue(DisplayNameProperty, value);
			}
		}
		public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register("DisplayName", typeof(string), typeof(FileListModel), new UIPropertyMetadata(null));
		public   bool IsLoaded
		{
			get
			{
			return isLoaded;
			}
			
			set
			{
			       isLoaded = value;
			}
		}
		public   ColumnSorting Filter
		{
			get
			{
			return filter;
			}
			
			set
			{
			       filter = value;
			}
		}
		public   ObservableCollection<FileItem> Items
		{
			get
			{
			return items;
			}
			
			set
			{
			         SetCollection(ref items, value);
			}
		}
		public   ObservableCollection<FileItem> ActiveView
		{
			get
			{
			return activeView;
			}
			
			set
			{
			         SetCollection(ref activeView, value);
			}
		}
		public   ObservableCollection<FileItem> AlternateView
		{
			get
			{
			return alternateView;
			}
			
			set
			{
			         SetCollection(ref alternateView, value);
			}
		}
		/// <summary>
		/// Moves the shared change handler from the old collection to the new one. Assigning the
		/// same instance does nothing, so the handler is never attached twice. A null value just
		/// detaches the old collection. The old collection keeps the handler while Items or a
		/// view still holds it.
		/// </summary>
		private   void SetCollection(ref ObservableCollection<FileItem> field, ObservableCollection<FileItem> newValue)
		{
		        var changed = (field != newValue);
		        var old = field;
		        if(changed)
		        {
		            // The field is updated before the check below, so the comparison with items,
		            // activeView and alternateView sees the new values. For example, replacing an
		            // ActiveView that was Items itself leaves Items attached.
		            field = newValue;
		            if(old != null && old != items && old != activeView && old != alternateView)
		            {
		                old.CollectionChanged -= collectionChangedHandler;
		            }
		            if(field != null) field.CollectionChanged += collectionChangedHandler;
		        }
		}
		private static  int instanceCounter = 0;
		private   NotifyCollectionChangedEventHandler collectionChangedHandler;
		private   void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		            // When ActiveView is the same instance as Items, a change made to Items itself
		            // is not copied.
		            var viewsDiffer = (items != activeView) || (sender != items);
		            // Only a change raised by a view, meaning a sender other than Items, is copied
		            // into Items. Items.Add and Items.Remove then raise this handler again with
		            // Items as the sender, and that second pass runs Initialize or Shutdown.
		            var fromItems = (sender == items);
		            FileItem item;
		            if(e.NewItems != null)
		            {
		                foreach(var newItem in e.NewItems)
		                {
                            item = (FileItem)newItem;
		                    if(viewsDiffer && !(fromItems))
		                    {
		                        items.Add(item);
		
		                        if(ItemAdded != null) ItemAdded.Invoke(this, item);
		                    }
		                    
		                    // OnAdded runs once for every added item: when it reaches Items,
		                    // directly or through the copy from a view.
		                    if(fromItems)
		                    {
		                        item.Initialize();
		                    }
		                }
		            }
		            
		            if(e.OldItems != null)
		            {
		                foreach(var oldItem in e.OldItems)
		                {
                            item = (FileItem)oldItem;
		                    if(viewsDiffer && !(fromItems))
		                    {
		                        items.Remove(item);
		                    }
		                    if(fromItems)
		                    {
		                        item.Shutdown();
		                    }
		                }
		            }
		}
		/// <summary>
		/// Allows every index, including indexes outside the list.
		/// </summary>
		public   bool CanSelectIndex(int index)
		{
			return true;
		}
		public  ObservableCollection<FileItem> GetSortedItems(bool toggle)
		{
			return GetSortedItems(toggle, false);
		}
		/// <summary>
		/// When isDescending is false, keeps items with AllowWrite or ReadFromEntity and fills
		/// ActiveView. When it is true, keeps items without AllowWrite and fills AlternateView.
		/// </summary>
		public   ObservableCollection<FileItem> GetSortedItems(bool toggle, bool isDescending)
		{
				      IEnumerable<FileItem> sorted = null;
				      // With toggle, the sort uses the column's pending direction, which is
				      // flipped below; without toggle, it repeats the last toggled direction.
				      // Example for column 2 with fresh arrays: a toggled call sorts ascending and
				      // leaves pending Descending and previous Ascending; an untoggled call sorts
				      // ascending again; the next toggled call sorts descending.
				      SortDirection direction = (SortColumnIndex == -1) ? SortDirection.Ascending : (toggle ? sortDirections[SortColumnIndex] : PreviousSortDirections[SortColumnIndex]);
			          // With no sort column, the view becomes Items itself and the method returns
			          // null. Setting the property to null first detaches the old view through
			          // SetCollection. The field is then assigned directly, because going through
			          // the setter would attach the shared handler to Items a second time.
			          if(SortColumnIndex == -1)
			          {
			              if(! isDescending)
			              {
			                   { if (activeView != items) ActiveView = null; activeView = items; }
			              }
			              else
			              {
			                  { if (alternateView != items) AlternateView = null; alternateView = items; }
			              }
			          }
			          else
			          switch(SortColumnIndex)
			          { 
				      
				      // Columns 0 to 4 order by PrimaryText, SecondaryText, MeasureValue,
				      // TertiaryText and FlagValue. Each query runs only when ToList is called
				      // below.
				      case 0:
				      
					      if(direction == SortDirection.Ascending)
					      {
					          sorted = from d in items
				              where ( isDescending && ! d.AllowWrite) || (! isDescending && ( d.AllowWrite || d.ReadFromEntity))
				              orderby  d.PrimaryText
				              select d;
					      }
					      else
					      {
					          sorted = from d in items
				              where ( isDescending && ! d.AllowWrite) || (! isDescending && ( d.AllowWrite || d.ReadFromEntity))
				              orderby d.PrimaryText descending
				              select d;
					      }
					      break; case 1:
				      
					      if(direction == SortDirection.Ascending)
					      {
					          sorted = from d in items
				              where ( isDescending && ! d.AllowWrite) || (! isDescending && ( d.AllowWrite || d.ReadFromEntity))
				              orderby  d.SecondaryText
				              select d;
					      }
					      else
					      {
					          sorted = from d in items
				              where ( isDescending && ! d.AllowWrite) || (! isDescending && ( d.AllowWrite || d.ReadFromEntity))
				              orderby d.SecondaryText descending
				              select d;
					      }
					      break; case 2:
				      
					      if(direction == SortDirection.Ascending)
					      {
					          sorted = from d in items
				              where ( isDescending && ! d.AllowWrite) || (! isDescending && ( d.AllowWrite || d.ReadFromEntity))
				              orderby  d.MeasureValue
				              select d;
					      }
					      else
					      {
					          sorted = from d in items
				              where ( isDescending && ! d.AllowWrite) || (! isDescending && ( d.AllowWrite || d.ReadFromEntity))
				              orderby d.MeasureValue descending
				              select d;
					      }
					      break; case 3:
				      
					      if(direction == SortDirection.Ascending)
					      {
					          sorted = from d in items
				              where ( isDescending && ! d.AllowWrite) || (! isDescending && ( d.AllowWrite || d.ReadFromEntity))
				              orderby  d.TertiaryText
				              select d;
					      }
					      else
					      {
					          sorted = from d in items
				              where ( isDescending && ! d.AllowWrite) || (! isDescending && ( d.AllowWrite || d.ReadFromEntity))
				              orderby d.TertiaryText descending
				              select d;
					      }
					      break; case 4:
				      
					      if(direction == SortDirection.Ascending)
					      {
					          sorted = from d in items
				              where ( isDescending && ! d.AllowWrite) || (! isDescending && ( d.AllowWrite || d.ReadFromEntity))
				              orderby  d.FlagValue
				              select d;
					      }
					      else
					      {
					          sorted = from d in items
				              where ( isDescending && ! d.AllowWrite) || (! isDescending && ( d.AllowWrite || d.ReadFromEntity))
				              orderby d.FlagValue descending
				              select d;
					      }
					      // Columns 5 and 6 fall back to the unsorted Items, as -1 does, but their
					      // directions are still flipped when toggle is set.
					      break; default:
					          if(! isDescending)
					          {
					               { if (activeView != items) ActiveView = null; activeView = items; }
					          }
					          else
					          {
					              { if (alternateView != items) AlternateView = null; alternateView = items; }
					          }
					          break; }
				     if(toggle && SortColumnIndex >= 0)
				     {
				          PreviousSortDirections[SortColumnIndex] = sortDirections[SortColumnIndex];
				     
				          if(sortDirections[SortColumnIndex] == SortDirection.Ascending)
				          {
				               sortDirections[SortColumnIndex] = SortDirection.Descending;
				          }
				          else
				          {
				               sortDirections[SortColumnIndex] = SortDirection.Ascending;
				          }
				          
				     }
				
				     if(sorted != null)
				     {
					     if(! isDescending)
					     {
					          // ToList runs the query once, so the new view is a snapshot: later
					          // changes to Items are not pushed into it. The setter attaches the
					          // handler, so edits made to the view do reach Items.
					          ActiveView = new ObservableCollection<FileItem>(sorted.ToList());
					          return  activeView;
					     }
					     else
					     {
					         AlternateView = new ObservableCollection<FileItem>(sorted.ToList());
					         return alternateView;
					     }
				     }
					return null;
		}
		public   void RefreshAll()
		{
			// Refresh must not add to or remove from Items, because changing an
			// ObservableCollection while it is being enumerated throws InvalidOperationException.
			foreach(FileItem d in items)
			{
				      d.Refresh();
			}
		}
		public  FileListModel()
		{
			// The handler must exist before Items is assigned, because the setter attaches it to
			// the new collection.
			collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);
		      Items = new ObservableCollection<FileItem>()
		      {
		      };
			// Uses post-increment, so the first model gets 0 and the counter moves to 1.
			PageCount = instanceCounter++;
		}
		public static void Reset()
		{
			 // Affects only models created afterwards; existing models keep their PageCount.
			 instanceCounter = 0;
		}
		public   void LoadPages()
		{
			// Clear raises a Reset change with no OldItems, so the cleared items are shut down
			// here before the clear.
			foreach (FileItem item in Items) item.Shutdown();
			// Only Items is cleared. A view that is a separate collection keeps its snapshot.
			Items.Clear();
		}
		public   IDocumentEntity[] GetPages()
		{
			// Returns a copy. It is a FileItem[] seen through array covariance, so storing another
			// IDocumentEntity type in it throws ArrayTypeMismatchException.
			return Items.ToArray();
		}
	}
}
