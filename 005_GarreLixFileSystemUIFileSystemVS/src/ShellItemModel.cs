/*
 * ShellItemModel keeps one page's list of ActionArg items in Items, with FirstItems and
 * SecondItems as side views whose additions and removals are copied into Items. One shared
 * handler, attached and detached by SetCollection, does the copying and also loads items entering
 * Items and unloads items leaving it. Each instance takes its page number from a static counter
 * that Reset sets back to zero. The rest of the file adds nested generic types to
 * FileBrowserViewModel: three column sets that build an AppendResult array depending on
 * FileSystemSyncView.IsInitialized and DisableDefaultSort, a cloneable ExtraMenuItem, and a
 * group-only CurrentTableFilter that passes Append calls on to its Next node.
 */
#pragma warning disable 1591
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.Dynamic;
	using System.Linq.Expressions;
	using System.Runtime.CompilerServices;
	using System.Linq;
	using System.Windows;
	using System.Windows.Threading;
	using System.Data.Linq.Mapping;
	using System.Data.Linq;
	using System.Data.Linq.SqlClient;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using GarreLix.FileSystem.UI.FileSystemVShellDB;

	public class ShellItemModel: System.Windows.DependencyObject, IPageSource
	{
		/// <summary>
		/// One delegate is created in the constructor and reused for every subscribe and
		/// unsubscribe, so each -= removes exactly the handler an earlier += attached.
		/// </summary>
		private readonly NotifyCollectionChangedEventHandler collectionChangedHandler = null;
		/// <summary>
		/// Raised only when an item from FirstItems or SecondItems is copied into Items, not when
		/// code adds straight to Items.
		/// </summary>
		public ItemSubmittedHandler ItemAdded = null;

		public int PageCount
		{
			get
			{
				// The callback ignores its argument; new object[1] below just passes a single null
				// to satisfy Invoke's parameter list.
				DispatcherOperationCallback read = new DispatcherOperationCallback( arg => (int)GetValue( PageCountProperty ) );

				// From a thread other than the dispatcher's, the read is marshalled with a
				// blocking Dispatcher.Invoke. The setter has no such step and must be called on
				// the dispatcher thread.
				if ( !Dispatcher.CheckAccess() )
					return (int)Dispatcher.Invoke( read, new object[ 1 ] );

				return (int)read( null );
			}
			set
			{
				SetValue( PageCountProperty, value );
			}
		}
		
		public string DisplayName 
		{
			get
			{
				// Shown numbering is one-based: the first instance after Reset has PageCount 0 and
				// displays "1". The setter discards its value.
				return ( PageCount + 1).ToString();
			}
			set
			{ }
		}

		public string Label
		{
			get
			{
				return (string)GetValue( LabelProperty );
			}
			set
			{
				SetValue( LabelProperty, value );
			}
		}

		public bool IsLoaded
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

		public FileColumns Host
		{
			get
			{
				return host;
			}
			set
			{
				host = value;
			}
		}

		public ObservableCollection<ActionArg> Items
		{
			get
			{
				return items;
			}
			set
			{
				SetCollection( ref items, value );
			}
		}

		public ObservableCollection<ActionArg> FirstItems
		{
			get
			{
				return firstItems;
			}
			set
			{
				SetCollection( ref firstItems, value );
			}
		}

		public ObservableCollection<ActionArg> SecondItems
		{
			get
			{
				return secondItems;
			}
			set
			{
				SetCollection( ref secondItems, value );
			}
		}

		/// <summary>
		/// Default 0; the constructor overwrites it with the counter value.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register( "PageCount", typeof(int),typeof(ShellItemModel), new UIPropertyMetadata(0) );

		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register( "Label", typeof(string),typeof(ShellItemModel), new UIPropertyMetadata( (string)null ) );

		/// <summary>
		/// Assigning the instance already stored does nothing, so the handler is never attached
		/// twice. Null is accepted: the old collection is detached and nothing new is attached.
		/// </summary>
		private void SetCollection( ref ObservableCollection<ActionArg> storage, ObservableCollection<ActionArg> value )
		{
			bool changed = storage != value;

			if ( storage != null && changed)
				storage.CollectionChanged -= collectionChangedHandler;

			if ( changed )
			{
				storage = value;

				if ( storage != null)
				storage.CollectionChanged += collectionChangedHandler;
			}
		}


		/// <summary>
		/// Mirrors additions and removals from FirstItems or SecondItems into Items, but only while
		/// Items is a different collection from FirstItems (or from SecondItems, unless unset).
		/// Changes raised by Items itself are never copied back into it.
		/// </summary>
		void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// When Items and FirstItems (and SecondItems, unless unset) are the same instance, no
			// mirroring happens. Load still runs for items added to Items, as Unload runs for items
			// removed from Items.
			bool separate = items != firstItems || (secondItems != null && items != secondItems);
			// Events from Items drive Load and Unload, while events from a side collection drive
			// the copying into Items, so each event does only one of the two jobs.
			bool contentSender = sender == items;

			if ( e.NewItems != null)
			foreach ( ActionArg i in e.NewItems)
			{
				if ( separate && contentSender == false)
				{
					items.Add( i );

					if ( ItemAdded != null)
						ItemAdded(this, i );
				}
				
				// Load runs once for every added item, when it reaches Items: an item added to a
				// side collection is loaded when its copy into Items raises the event.
				if ( contentSender )
					i.Load();
			}
			
			// Removing X from a separate FirstItems calls items.Remove(X); that raises Items' own
			// event with sender equal to items, and that second pass calls X.Unload.
			if ( e.OldItems != null)
			foreach ( ActionArg i in e.OldItems)
			{
				if ( separate && contentSender == false)
					items.Remove( i );

				if ( contentSender )
					i.Unload();
			}
		}

		/// <summary>
		/// The handler must exist before Items is assigned, because SetCollection attaches
		/// collectionChangedHandler; with a null handler, += would attach nothing and Items'
		/// changes would never load or unload items.
		/// </summary>
		public ShellItemModel()
		{
			collectionChangedHandler = new NotifyCollectionChangedEventHandler( OnCollectionChanged );
			Items = new ObservableCollection<ActionArg>();
			// Instances are numbered in creation order: after Reset, the first gets PageCount 0,
			// the next 1, and so on.
			PageCount = instanceCounter ++;
		}

		/// <summary>
		/// Only affects instances created afterwards; existing PageCount values stay as they are.
		/// </summary>
		public static void Reset()
		{
			instanceCounter = 0;
		}

		private FileColumns host = null;

		public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31> Descriptors = null;

		public GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry DataSource = null;

		public void LoadPages()
		{
			// ObservableCollection.Clear raises a Reset event with no OldItems, so the handler
			// would unload nothing; items are unloaded explicitly before clearing. Side
			// collections keep their items.
			foreach (ActionArg item in Items) item.Unload();
			Items.Clear();
		}

		public IDocumentEntity[] GetPages()
		{
			// Returns a new array, so later changes to Items do not show in pages already
			// returned.
			return System.Linq.Enumerable.ToArray<ActionArg>( this.Items );
		}
		private ObservableCollection<ActionArg> items = null;

		private ObservableCollection<ActionArg> firstItems = null;
		private ObservableCollection<ActionArg> secondItems = null;

		private static int instanceCounter = 0;

		private bool isLoaded = false;

		public enum ToggleState
		{ Off, On }
		
		/// <summary>
		/// Every index is selectable.
		/// </summary>
		public bool CanSelect( int index)
		{
			return true;
		}
		
		/// <summary>
		/// Passes caller as false, so the current Items instance is kept as FirstItems.
		/// </summary>
		public ObservableCollection<ActionArg> SwitchFilteredContent( bool filter )
		{ return SwitchFilteredContent( filter, false ); }
		
		/// <summary>
		/// A separate view is first released through its property; the field is then assigned
		/// directly, skipping SetCollection, so no second handler is attached to Items. With caller
		/// false the current Items instance is kept as FirstItems, otherwise as SecondItems. The
		/// method always returns null.
		/// </summary>
		public ObservableCollection<ActionArg> SwitchFilteredContent( bool filter, bool caller )
		{
			if ( caller == false )
				{ if ( firstItems != items ) FirstItems = null; firstItems = items; }
			else
				{ if ( secondItems != items ) SecondItems = null; secondItems = items; }
			
			// Example: selectedIndex 2 with toggleStates[2] Off stores Off in secondaryStates[2]
			// and sets toggleStates[2] to On. selectedIndex must stay below 17, the array length;
			// -1 or filter false leaves both arrays unchanged.
			if ( filter && selectedIndex >= 0 )
			{
				secondaryStates[ selectedIndex ] = toggleStates[ selectedIndex ];
				
				if ( toggleStates[ selectedIndex ] == ToggleState.Off)
					toggleStates[ selectedIndex ] = ToggleState.On;
				else
					toggleStates[ selectedIndex ] = ToggleState.Off;
			}
			
			return null;
		}

		public void RefreshAll()
		{
			// RefreshView calls must not add to or remove from Items, since changing the
			// collection during the foreach throws InvalidOperationException.
			foreach ( ActionArg i in items)
			{
				i.RefreshView();
			}
		}

		public ActionArg SelectedItem = null;

		public int selectedIndex = -1;

		/// <summary>
		/// Holds indexes 0 to 16, each starting as Off, the enum's zero value.
		/// </summary>
		private ToggleState []toggleStates = new ToggleState[17];

		public ToggleState []secondaryStates = new ToggleState[17];

		public ActionArg PrimaryItem = null;

		public ActionArg SecondaryItem = null;
	}
}

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.Dynamic;
	using System.Linq.Expressions;
	using System.Runtime.CompilerServices;
	using System.Linq;
	using System.Windows;
	using System.Data.Linq.Mapping;
	using System.Data.Linq;
	using System.Data.Linq.SqlClient;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using GarreLix.FileSystem.UI.FileSystemVShellDB;	
	
	public partial class FileBrowserViewModel: System.Windows.DependencyObject, IPagedDocument
	{
		public partial class ExtendedColumnSet<ItemType>: FileListView10.CompressedFilter<ItemType>
		{
			/// <summary>
			/// Starts with a FileIdSort entry. When FileSystemSyncView.IsInitialized, 14 entries
			/// are added, then ExtraMenuItem in a second check of the same flag, so ExtraMenuItem
			/// always comes after them: 1 entry when the flag is false, 16 when it is true.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> columns = new List<AppendResult>( new AppendResult[]
				{
					new FileBrowserViewModel.FileIdSort<ItemType>( false, false, false, false )
				} );

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange( new AppendResult[]
					{
						new FileBrowserViewModel.OpenMenuItem<ItemType>( false, false, false, true ),
						new FileBrowserViewModel.CopyMenuItem<ItemType>( false, false, false, true ),
						new FileBrowserViewModel.PasteMenuItem<ItemType>( true, false, false, true ),
						new FileBrowserViewModel.RenameMenuItem<ItemType>( true, true, true, false ),
						new FileBrowserViewModel.DeleteMenuItem<ItemType>( true, false, false, false ),
						new FileBrowserViewModel.PropertiesMenuItem<ItemType>( true, true, false, true ),
						new FileBrowserViewModel.NewFolderMenuItem<ItemType>( false, false, true, false ),
						new FileBrowserViewModel.NewFileMenuItem<ItemType>( false, false, true, false ),
						new FileBrowserViewModel.SendToMenuItem<ItemType>( false, false, false, false ),
						new FileBrowserViewModel.ShareMenuItem<ItemType>( true, true, true, false ),
						new FileBrowserViewModel.DirectoryMenuBuilder<ItemType>( true, true, true, false ),
						new FileBrowserViewModel.ComputerMenuBuilder<ItemType>( true, true, false, false ),
						new FileBrowserViewModel.PinMenuItem<ItemType>( true, true, false, false ),
						new FileBrowserViewModel.ArchivedColumnSet<ItemType>( true, true, false, true )
					} );
				}

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange( new AppendResult[]
					{
						new FileBrowserViewModel.ExtraMenuItem<ItemType>( false, false, false )
					} );
				}

				// Unless DisableDefaultSort is set, every built entry gets DisableDefaultSort
				// false and only the first GroupMarker in ColumnSource.Columns is appended last,
				// because of the break. Assigning Items replaces any earlier array.
				if ( !DisableDefaultSort )
				{
					foreach ( AppendResult column in columns )
						column.DisableDefaultSort = false;

					if ( ColumnSource != null )
					{
						foreach ( AppendResult column in ColumnSource.Columns )
						{
							if ( column is GroupMarker )
							{
								columns.Add( column );
								break;
							}
						}
					}
				}

				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Builds the same list as ExtendedColumnSet, but ExtendedColumnSet stands where
		/// PinMenuItem stood, so the set never lists itself.
		/// </summary>
		public class PinMenuItem<ItemType>: FileListView10.ChecksumSort<ItemType>
		{
			public PinMenuItem()
			{ }

			public PinMenuItem( bool option1, bool option2, bool option3 ): base( option1, option2, option3 )
			{ }

			public PinMenuItem( bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps, bool exclude_sys_last_checked ): base( auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked )
			{ }

			/// <summary>
			/// Uses the parameterless constructor, so the flags given to this instance's
			/// constructor are not carried over to the new one.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new FileBrowserViewModel.PinMenuItem<ItemType>();
			}

			protected override void BuildColumns()
			{
				List<AppendResult> columns = new List<AppendResult>( new AppendResult[]
				{
					new FileBrowserViewModel.FileIdSort<ItemType>( false, false, false, false )
				} );

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange( new AppendResult[]
					{
						new FileBrowserViewModel.OpenMenuItem<ItemType>( false, false, false, true ),
						new FileBrowserViewModel.CopyMenuItem<ItemType>( false, false, false, true ),
						new FileBrowserViewModel.PasteMenuItem<ItemType>( true, false, false, true ),
						new FileBrowserViewModel.RenameMenuItem<ItemType>( true, true, true, false ),
						new FileBrowserViewModel.DeleteMenuItem<ItemType>( true, false, false, false ),
						new FileBrowserViewModel.PropertiesMenuItem<ItemType>( true, true, false, true ),
						new FileBrowserViewModel.NewFolderMenuItem<ItemType>( false, false, true, false ),
						new FileBrowserViewModel.NewFileMenuItem<ItemType>( false, false, true, false ),
						new FileBrowserViewModel.SendToMenuItem<ItemType>( false, false, false, false ),
						new FileBrowserViewModel.ShareMenuItem<ItemType>( true, true, true, false ),
						new FileBrowserViewModel.DirectoryMenuBuilder<ItemType>( true, true, true, false ),
						new FileBrowserViewModel.ComputerMenuBuilder<ItemType>( true, true, false, false ),
						new FileBrowserViewModel.ExtendedColumnSet<ItemType>( true, true, false, false ),
						new FileBrowserViewModel.ArchivedColumnSet<ItemType>( true, true, false, true )
					} );
				}

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange( new AppendResult[]
					{
						new FileBrowserViewModel.ExtraMenuItem<ItemType>( false, false, false )
					} );
				}

				if ( !DisableDefaultSort )
				{
					foreach ( AppendResult column in columns )
						column.DisableDefaultSort = false;

					if ( ColumnSource != null )
					{
						foreach ( AppendResult column in ColumnSource.Columns )
						{
							if ( column is GroupMarker )
							{
								columns.Add( column );
								break;
							}
						}
					}
				}

				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// Its list puts ExtendedColumnSet and PinMenuItem last in the conditional block. It is
		/// built in BuildSteps, not BuildColumns, following the same flag rules.
		/// </summary>
		public class ArchivedColumnSet<ItemType>: FileListView10.LastWriteRule<ItemType>
		{
			public ArchivedColumnSet()
			{ }

			public ArchivedColumnSet( bool option1, bool option2, bool option3 ): base( option1, option2, option3 )
			{ }

			public ArchivedColumnSet( bool auto_renumber, bool include_full_path, bool include_implicit_hardlink_chain_steps, bool exclude_sys_last_checked ): base( auto_renumber, include_full_path, include_implicit_hardlink_chain_steps, exclude_sys_last_checked )
			{ }

			public override AppendResult CreateNew()
			{
				return new FileBrowserViewModel.ArchivedColumnSet<ItemType>();
			}

			protected override void BuildSteps()
			{
				List<AppendResult> columns = new List<AppendResult>( new AppendResult[]
				{
					new FileBrowserViewModel.FileIdSort<ItemType>( false, false, false, false )
				} );

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange( new AppendResult[]
					{
						new FileBrowserViewModel.OpenMenuItem<ItemType>( false, false, false, true ),
						new FileBrowserViewModel.CopyMenuItem<ItemType>( false, false, false, true ),
						new FileBrowserViewModel.PasteMenuItem<ItemType>( true, false, false, true ),
						new FileBrowserViewModel.RenameMenuItem<ItemType>( true, true, true, false ),
						new FileBrowserViewModel.DeleteMenuItem<ItemType>( true, false, false, false ),
						new FileBrowserViewModel.PropertiesMenuItem<ItemType>( true, true, false, true ),
						new FileBrowserViewModel.NewFolderMenuItem<ItemType>( false, false, true, false ),
						new FileBrowserViewModel.NewFileMenuItem<ItemType>( false, false, true, false ),
						new FileBrowserViewModel.SendToMenuItem<ItemType>( false, false, false, false ),
						new FileBrowserViewModel.ShareMenuItem<ItemType>( true, true, true, false ),
						new FileBrowserViewModel.DirectoryMenuBuilder<ItemType>( true, true, true, false ),
						new FileBrowserViewModel.ComputerMenuBuilder<ItemType>( true, true, false, false ),
						new FileBrowserViewModel.ExtendedColumnSet<ItemType>( true, true, false, false ),
						new FileBrowserViewModel.PinMenuItem<ItemType>( true, true, false, false )
					} );
				}

				if ( FileSystemSyncView.IsInitialized )
				{
					columns.AddRange( new AppendResult[]
					{
						new FileBrowserViewModel.ExtraMenuItem<ItemType>( false, false, false )
					} );
				}

				if ( !DisableDefaultSort )
				{
					foreach ( AppendResult column in columns )
						column.DisableDefaultSort = false;

					if ( ColumnSource != null )
					{
						foreach ( AppendResult column in ColumnSource.Columns )
						{
							if ( column is GroupMarker )
							{
								columns.Add( column );
								break;
							}
						}
					}
				}

				Items = columns.ToArray();
			}
		}

		public class ExtraMenuItem<ItemType>: FileListView10.ArchiveSort<ItemType>
		{
			public ExtraMenuItem()
			{ }

			public ExtraMenuItem( bool file_name, bool full_path, bool exclude_sys_last_checked ): base( file_name, full_path, exclude_sys_last_checked )
			{ }

			public override AppendResult CreateNew()
			{
				return new FileBrowserViewModel.ExtraMenuItem<ItemType>();
			}

			public override AppendResult CloneWithSet()
			{
				AppendResult copy = base.CloneWithSet();
				( copy as FileBrowserViewModel.ExtraMenuItem<ItemType> ).@set = @set;
				return copy;
			}
		}

		/// <summary>
		/// Does no filtering itself: it marks a group (IsGroupOnly is set in the constructor) and
		/// passes each Append call on to its Next node.
		/// </summary>
		public class CurrentTableFilter<ItemType>: GroupMarker
		{
			public override string FilterKind
			{
				get
				{
					return "__191103386";
				}
			}

			private AppendResult nextNode = null;

			public CurrentTableFilter()
			{
				IsGroupOnly = true;
			}

			public override string Name
			{
				get
				{
					return "CurrentTable";
				}
			}

			public override string Property
			{
				get
				{
					return "__1879299157";
				}
			}

			public override AppendResult Next
			{
				get
				{
					return nextNode;
				}
				set
				{
					nextNode = value;
				}
			}

			/// <summary>
			/// The new instance has no Next node, so the chain after this node is not copied.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileBrowserViewModel.CurrentTableFilter<ItemType>();
			}

			/// <summary>
			/// Runs this node's Append, then goes on to the successor's ApplyNext only when a
			/// result with a Successor came back and proceed is true. The chain therefore stops at
			/// the first node that clears proceed or has no successor.
			/// </summary>
			public override void ApplyNext<TRow>( ref IEnumerable<TRow> Enum, out bool proceed )
			{
				AppendResult result;
				this.Append<TRow>( ref Enum, out result, out proceed );

				if ( result != null && result.Successor != null && proceed )
					result.Successor.ApplyNext<TRow>( ref Enum, out proceed );
			}

			public override void Append<TRow>( ref IEnumerable<TRow> Enum, out AppendResult result, out bool proceed )
			{
				this.Append<TRow>( ref Enum, default( bool? ), out result, out proceed );
			}

			/// <summary>
			/// With no Next node, Enum is left unchanged, result stays null and proceed stays true.
			/// Otherwise Next gets this node's parameter and a cleared body, so it builds its
			/// expression afresh against the same parameter.
			/// </summary>
			public override void Append<TRow>( ref IEnumerable<TRow> Enum, bool? direction, out AppendResult result, out bool proceed )
			{
				proceed = true;
				result = null;

				if ( Next != null )
				{
					Next.SortContext.ParameterExpr = SortContext.ParameterExpr;
					Next.SortContext.BodyExpr = null;
					Next.Append<TRow>( ref Enum, direction, out result, out proceed );
				}
			}

			/// <summary>
			/// Same forwarding, but Next gets the caller's parameter instead of this node's own.
			/// </summary>
			public override void Append<TRow>( ParameterExpression parameter, System.Linq.Expressions.Expression body, ref IEnumerable<TRow> Enum, bool? direction, out AppendResult result, out bool proceed )
			{
				proceed = true;
				result = null;

				if ( Next != null )
				{
					Next.SortContext.ParameterExpr = parameter;
					Next.SortContext.BodyExpr = null;
					Next.Append<TRow>( ref Enum, direction, out result, out proceed );
				}
			}

			protected override void Build()
			{ }
		}

		private delegate TreeNode ItemProvider();

		private delegate int CountProvider();

		private delegate void RangeCallback( int start, int count );

		private delegate void ItemCallback( TreeNode node );
	}
}
