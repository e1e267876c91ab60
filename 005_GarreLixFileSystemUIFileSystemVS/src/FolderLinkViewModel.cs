/*
 * Wraps one FileSelection record, a FileSortOption before FileSystemSyncView.IsInitialized and a
 * FileFilterOption after, and mirrors five of its string fields into dependency properties. The
 * Entity setter subscribes to the record's PropertyChanged and calls BindEntity, which copies the
 * fields on the dispatcher thread; later record changes come back through OnEntityPropertyChanged
 * and DispatchPropertyChanged. Changes to DescriptionProperty and TitleProperty flow back into the
 * record through their callbacks, which set the record's __766678623 flag so the echoed event is
 * forwarded rather than re-applied. Two paged lists, FolderEntries and AccessEntries, are built
 * from record collections lazily or on a worker thread, and are served by the filter names
 * "FolderEntryAccounts" and "AccessAccounts". Edits set IsDirty and the static SaveRequested,
 * which all instances share.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Data.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// As a DependencyObject, its dependency properties belong to the thread that owns its
	/// Dispatcher, which is why most members run their work through Dispatcher.CheckAccess and
	/// Dispatcher.Invoke.
	/// </summary>
	public class FolderLinkViewModel : DependencyObject,IDocumentEntity,INotifyPropertyChanging,INotifyPropertyChanged
	{
		//название компонента
	  protected static readonly DependencyPropertyKey IdentifierProperty=DependencyProperty.RegisterReadOnly("__1601966735",typeof(string),typeof(FolderLinkViewModel),new UIPropertyMetadata("FolderLink"));
	  public string Identifier
		{
			get
			{
				return (string)GetValue(IdentifierProperty.DependencyProperty);
			}
		}
	  public string DisplayName
		{
			get
			{
				return FormatDisplayName(true);
			}
		}
	/// <summary>
	/// The flag is not read: the result is Title trimmed, or "" when Title is null. For example, "
	/// Docs " becomes "Docs". Reading Title may block on the dispatcher.
	/// </summary>
	private string FormatDisplayName(bool full)
		{
			return string.Format("{0}",Title!=null?Title.Trim():"");
		}
	  public bool IsHidden
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Observers always returns this same list instance, so callers add to it directly.
		/// </summary>
		private List<WeakReference> observers=new List<WeakReference>();
		public List<WeakReference> Observers
		{
			set
			{
			}
			get
			{
				return observers;
			}
		}
		/// <summary>
		/// Held weakly, so Repository returns null both before it is set and after the source is
		/// collected; the record reload by entityKey then finds nothing.
		/// </summary>
		private WeakReference repositoryReference=null;
		public RecordBase Record
		{
			get
			{
				// Null when no record is bound. Going through Entity may first reload the record
				// from Repository.
				return Entity as RecordBase;
			}
		}
		public FolderLinkView.SourceBase Repository
		{
			set
			{
				repositoryReference=new WeakReference(value);
			}
			get
			{
				return repositoryReference==null?null:repositoryReference.Target as FolderLinkView.SourceBase;
			}
		}
		public override string ToString()
		{
			return DisplayName;
		}
		//компонент хозяин
		public IPagedDocument Document
		{
			get
			{
				// Null while Page is unset.
				return Page!=null?Page.Settings:null;
			}
		}
		private FileListModel2 pageValue=null;
		public FileListModel2 Page
		{
			set
			{
				pageValue=value;
			}
			get
			{
				return pageValue;
			}
		}
		public object Tag=null;
		public static readonly DependencyProperty DisplayModeProperty=DependencyProperty.Register("_1657455573",typeof(ContentMode),typeof(FolderLinkViewModel),new UIPropertyMetadata(ContentMode.Normal));
		public ContentMode DisplayModeValue
		{
			get
			{
				return (ContentMode)GetValue(DisplayModeProperty);
			} 
			set
			{
				SetValue(DisplayModeProperty,value);
			}
		}
		public bool IsHidden9
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Uses the entity field, not Entity, so a record must already be bound. While IsLoaded is
		/// true, Name, Path and Code return the record's own fields, so the copy writes back the
		/// same values. Only with IsLoaded false are the dependency property values carried over.
		/// </summary>
		public void CopyValuesToEntity()
		{
			this.entity._1154551507=this.Name;
			this.entity._1416302395=this.Path;
			this.entity._935924381=this.Code;
		}
		private bool isDirty=false;
		/// <summary>
		/// Setting true also raises the static SaveRequested; setting false leaves it raised.
		/// </summary>
		public bool IsDirty
		{
			set
			{
				isDirty=value;
				if(value)SaveRequested=true;
			}
			get
			{
				return isDirty;
			}
		}
		/// <summary>
		/// Static and shared by every instance; nothing in this class lowers it.
		/// </summary>
		public static bool SaveRequested=false;
		/// <summary>
		/// One delegate instance is kept so that the same handler can later be removed with -=.
		/// </summary>
		private PropertyChangedEventHandler _delChanged=null;
		private FileSelection entity=null;
		private bool isClearing=false;
		/// <summary>
		/// Tracks the record's _1154551507 value as last seen; the lazy reload from Repository
		/// looks the record up by it.
		/// </summary>
		private string entityKey=null;
		/// <summary>
		/// Stored on the record's __1267499714 field. With no record bound, the getter reports true
		/// and the setter does nothing.
		/// </summary>
		public bool IsEnabled
		{
			set
			{
				if(Entity!=null)((RecordBase)Entity).__1267499714=value;
			}
			get
			{
				return Entity!=null?((RecordBase)Entity).__1267499714:true;
			}
		}
		/// <summary>
		/// Stored on the record's _1103362735 field. It decides whether the field getters read the
		/// record or fall back to the dependency properties. With no record it reports true.
		/// </summary>
		public bool IsLoaded
		{
			set
			{
				if(Entity!=null)((RecordBase)Entity)._1103362735=value;
			}
			get
			{
				return Entity!=null?((RecordBase)Entity)._1103362735:true;
			}
		}
		public static readonly DependencyProperty IsExpandedProperty=DependencyProperty.Register("__465272469",typeof(bool),typeof(FolderLinkViewModel),new UIPropertyMetadata(false));
		public bool IsExpanded
		{
			get
			{
				return (bool)GetValue(IsExpandedProperty);
			} 
			set
			{
				SetValue(IsExpandedProperty,value);
			}
		}
		public static readonly DependencyProperty IsStaleProperty=DependencyProperty.Register("_52993035",typeof(bool),typeof(FolderLinkViewModel),new UIPropertyMetadata(false));
		/// <summary>
		/// The getter reads the bound record directly, so it needs a record. The setter updates
		/// both the record and IsStaleProperty. Commit writes the same record field without
		/// touching IsStaleProperty.
		/// </summary>
		public bool IsStale
		{
			get
			{
				return entity._52993035;
			} 
			set
			{
				entity._52993035=value;
				SetValue(IsStaleProperty,value);
			}	
		}
		public FolderLinkViewModel()
		{
			_delChanged=new PropertyChangedEventHandler(OnEntityPropertyChanged);
		}
		/// <summary>
		/// Goes through the Entity setter, so a record of the wrong kind for the current
		/// IsInitialized leaves the model unbound.
		/// </summary>
		public FolderLinkViewModel(FileSelection entity): this()
		{
			Entity=entity;
		}
		/// <summary>
		/// Works from the entity field, which the Entity setter assigns before calling. Off the UI
		/// thread, Dispatcher.Invoke blocks until the copy has run at Background priority.
		/// </summary>
		protected void BindEntity(FileSelection value)
		{
			if(entity!=null)
			{
				Action<object> d=v=>
				{
					SetValue(NameProperty,entity._1154551507);
					// Recording the name here lets a later reload by entityKey find this record
					// again.
					entityKey=entity._1154551507;
					SetValue(PathProperty,entity._1416302395);
					SetValue(CodeProperty,entity._935924381);
					// Setting Description and Title fires their callbacks, which write the same
					// value back; the setters see no difference and do not mark the model dirty.
					SetValue(DescriptionProperty,entity.__1306930412);
					SetValue(TitleProperty,entity._762236904);
				};
				if(Dispatcher.CheckAccess())d(null);
				else Dispatcher.Invoke(d,DispatcherPriority.Background,new object[]{null});
			}
			else
			{
				Action<object> d=v=>
				{
					isClearing=true;
					ClearValue(NameProperty);
					ClearValue(PathProperty);
					ClearValue(CodeProperty);
					ClearValue(DescriptionProperty);
					ClearValue(TitleProperty);
					isClearing=false;
				};
				if(Dispatcher.CheckAccess())d(null);
				else Dispatcher.Invoke(d,DispatcherPriority.Background,new object[]{null});
			}
			// Binding or clearing a record starts clean. SaveRequested is static and shared by
			// every instance, so it is left as is because other instances may have raised it.
			IsDirty=false;
		}
		public FileSelection Entity
		{
			set
			{
				// Assigning the same record does nothing. Before FileSystemSyncView.IsInitialized
				// only a FileSortOption is bound, and after it only a FileFilterOption; null
				// releases entity, and any other value leaves it as it was.
				if(value==entity)return;
				// The old subscription is dropped only when the new value will actually replace
				// the record, so a rejected value keeps the current record still wired.
				if(entity!=null && (value==null || (FileSystemSyncView.IsInitialized?value is FileFilterOption:value is FileSortOption)))entity.PropertyChanged-=_delChanged;
				// Going to null does not reach BindEntity, so the dependency properties and
				// entityKey keep their last values, and the getter can later reload by that key.
				if(value==null)entity=null;
				if(!FileSystemSyncView.IsInitialized)
				{
					if(value is FileSortOption)
					{
						entity = value as FileSortOption;
						if(entity!=null)entity.PropertyChanged+=_delChanged;
						BindEntity(entity);
					}
				}
				else 
				{
					if(value is FileFilterOption)
					{
						entity = value as FileFilterOption;
						if(entity!=null)entity.PropertyChanged+=_delChanged;
						BindEntity(entity);
					}
				}
			}
			get
			{
				// With no record bound, the getter reloads it from Repository by entityKey, and finds
				// nothing while Repository is unset or collected. isClearing blocks this while BindEntity
				// clears the properties, because ClearValue fires the Description and Title callbacks,
				// and those read Entity.
				if(entity==null && !isClearing)
				{
					FileSelection _ent=Repository?.__1354163301(entityKey);
					// The reloaded record is assigned through the setter, so it is kept only if
					// its kind matches the current IsInitialized; otherwise entity stays null.
					if(_ent != null) Entity=_ent;
				}
				return entity;
			}
		}
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// A single args instance with an empty property name is reused for every PropertyChanging
		/// raise.
		/// </summary>
		private static PropertyChangingEventArgs changingArgs=new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		protected void RaisePropertyChanging()
		{
			if(PropertyChanging!=null)PropertyChanging(this,changingArgs);
		}
		protected void RaisePropertyChanged(string propertyName)
		{
			if(PropertyChanged!=null)PropertyChanged(this,new PropertyChangedEventArgs(propertyName));
		}
		/// <summary>
		/// When the record's __766678623 flag is set, the change came from a Description or Title
		/// callback writing back, so the event is forwarded as is without touching the dependency
		/// properties. Otherwise DispatchPropertyChanged mirrors the new value first. In both cases
		/// the sender passed on is the record, not this model.
		/// </summary>
		private void OnEntityPropertyChanged(object sender,PropertyChangedEventArgs e)
		{
			if(((RecordBase)(sender as FileSelection)).__766678623)
			{
				if(PropertyChanged!=null)PropertyChanged(sender,e);
			}
			else
			{
				DispatchPropertyChanged((sender as FileSelection),e);
			}
		}
		/// <summary>
		/// Each case compares the mirrored dependency property with the record field and calls
		/// SetValue only when they differ, so a value that already matches does not fire the
		/// Description or Title callbacks again. Names not listed here are only forwarded.
		/// </summary>
		protected void DispatchPropertyChanged(FileSelection item,PropertyChangedEventArgs e)
		{
			Action<object> d=v=>
			{
				switch(e.PropertyName)
				{
					case "_1154551507":if((string)GetValue(NameProperty)!=entity._1154551507)
						{
							SetValue(NameProperty,entity._1154551507);
							// Keeps the reload key in step with a renamed record.
							entityKey=entity._1154551507;
						}
						break;
					case "_1416302395":if((string)GetValue(PathProperty)!=entity._1416302395)
						{
							SetValue(PathProperty,entity._1416302395);
						}
						break;
					case "_935924381":if((string)GetValue(CodeProperty)!=entity._935924381)
						{
							SetValue(CodeProperty,entity._935924381);
						}
						break;
					case "__1306930412":if((string)GetValue(DescriptionProperty)!=entity.__1306930412)
						{
							SetValue(DescriptionProperty,entity.__1306930412);
						}
						break;
					case "_762236904":if((string)GetValue(TitleProperty)!=entity._762236904)
						{
							SetValue(TitleProperty,entity._762236904);
						}
						break;
					default:break;
				}
				if(PropertyChanged!=null)PropertyChanged(item,e);
			};
			if(Dispatcher.CheckAccess())d(null);
			else Dispatcher.Invoke(d,DispatcherPriority.Background,new object[]{null});
		}
        public static FolderLinkViewModel Create()
		{
			return Create(false);
		}
        /// <summary>
        /// A non-empty model gets a fresh record of the kind that IsInitialized selects, with
        /// IsEnabled and IsLoaded false on that record. The field getters therefore return the
        /// dependency property values until IsLoaded is raised. An empty model has no record.
        /// Either way the model is marked dirty, which also raises SaveRequested.
        /// </summary>
        public static FolderLinkViewModel Create(bool empty)
		  {
  		  FolderLinkViewModel _ent=null;
            if(!empty)
            {
              if(!FileSystemSyncView.IsInitialized)_ent=new FolderLinkViewModel(new FileSortOption());
              else _ent=new FolderLinkViewModel(new FileFilterOption());
              _ent.IsEnabled=false;
              _ent.IsLoaded=false;
            }
            else _ent=new FolderLinkViewModel();
		    if(_ent != null)
		    {
		    	_ent.IsDirty=true;
		    }
		    return _ent;
		  }
		public void ResetState()
		{
		}
		public void FlushState()
		{
		}
		//атрибут Наименование
		[Category("Data")]
		public string Name
		{
			// With IsLoaded true, the getter reloads a missing record and returns its _1154551507
			// field. With IsLoaded false or no record found, it falls back to NameProperty. For
			// example, right after Create() the record has IsLoaded false, so Name returns
			// NameProperty's default, null. Calls from other threads block on the dispatcher.
			get
			{
				DispatcherOperationCallback d=new DispatcherOperationCallback(v=>
				{
					if(IsLoaded)
					{
						if(entity==null)
						{
							FileSelection _ent=Repository?.__1354163301(entityKey);
							if(_ent != null) Entity=_ent;
						}
						if(entity!=null)return entity._1154551507;
					}
					return (string)GetValue(NameProperty);
				});
				if(Dispatcher.CheckAccess())return (string)d(null);
				else return (string)Dispatcher.Invoke(d,DispatcherPriority.Background,new object[]{null});
			}
			set
			{
			}
		}
		/// <summary>
		/// Unlike DescriptionProperty and TitleProperty, this property has no change callback, so
		/// setting it does not reach the record.
		/// </summary>
		public static readonly DependencyProperty NameProperty=DependencyProperty.Register("_1154551507",typeof(string),typeof(FolderLinkViewModel),new UIPropertyMetadata(null));
		//атрибут Простая строка
		[Category("Data")]
		public string Path
		{
			// Same lookup as Name, over the record's _1416302395 field and PathProperty.
			get
			{
				DispatcherOperationCallback d=new DispatcherOperationCallback(v=>
				{
					if(IsLoaded)
					{
						if(entity==null)
						{
							FileSelection _ent=Repository?.__1354163301(entityKey);
							if(_ent != null) Entity=_ent;
						}
						if(entity!=null)return entity._1416302395;
					}
					return (string)GetValue(PathProperty);
				});
				if(Dispatcher.CheckAccess())return (string)d(null);
				else return (string)Dispatcher.Invoke(d,DispatcherPriority.Background,new object[]{null});
			}
			set
			{
			}
		}
		public static readonly DependencyProperty PathProperty=DependencyProperty.Register("_1416302395",typeof(string),typeof(FolderLinkViewModel),new UIPropertyMetadata(null));
		//атрибут Текстовое поле
		[Category("Data")]
		public string Code
		{
			// Same lookup as Name, over the record's _935924381 field and CodeProperty.
			get
			{
				DispatcherOperationCallback d=new DispatcherOperationCallback(v=>
				{
					if(IsLoaded)
					{
						if(entity==null)
						{
							FileSelection _ent=Repository?.__1354163301(entityKey);
							if(_ent != null) Entity=_ent;
						}
						if(entity!=null)return entity._935924381;
					}
					return (string)GetValue(CodeProperty);
				});
				if(Dispatcher.CheckAccess())return (string)d(null);
				else return (string)Dispatcher.Invoke(d,DispatcherPriority.Background,new object[]{null});
			}
			set
			{
			}
		}
		public static readonly DependencyProperty CodeProperty=DependencyProperty.Register("_935924381",typeof(string),typeof(FolderLinkViewModel),new UIPropertyMetadata(null));
		//атрибут Наименование (краткая запись)
		[Category("Data")]
		public string Description
		{
			get
			{
				DispatcherOperationCallback d=new DispatcherOperationCallback(v=>
				{
					if(IsLoaded)
					{
						if(entity==null)
						{
							FileSelection _ent=Repository?.__1354163301(entityKey);
							if(_ent != null) Entity=_ent;
						}
						if(entity!=null)return entity.__1306930412;
					}
					return (string)GetValue(DescriptionProperty);
				});
				if(Dispatcher.CheckAccess())return (string)d(null);
				else return (string)Dispatcher.Invoke(d,DispatcherPriority.Background,new object[]{null});
			}
			// Writes to the bound record on the dispatcher thread without any reload, so a record
			// must be bound. The model is marked dirty only when the value actually differs.
			set
			{
				Action<object> d=v=>
				{
					if(entity.__1306930412!=value)
					{
						entity.__1306930412=value;
						IsDirty=true;
						SaveRequested=true;
					}
				};
				if(Dispatcher.CheckAccess())d(value);
				else Dispatcher.Invoke(d,DispatcherPriority.Background,new object[]{value});
			}
		}
		public static readonly DependencyProperty DescriptionProperty=DependencyProperty.Register("__1306930412",typeof(string),typeof(FolderLinkViewModel),new UIPropertyMetadata(null,
			(DependencyObject obj,DependencyPropertyChangedEventArgs e)=>
			{
				FolderLinkViewModel model=obj as FolderLinkViewModel;
				// Entity may reload the record here. While the flag is set, the record's
				// PropertyChanged is forwarded by OnEntityPropertyChanged instead of being applied
				// back to this property.
				if(model.Entity==null)return;
				((RecordBase)model.Entity).__766678623=true;
				model.Description=(string)e.NewValue;
				((RecordBase)model.Entity).__766678623=false;
			}));
		//атрибут Короткое имя
		[Category("Data")]
		public string Title
		{
			get
			{
				DispatcherOperationCallback d=new DispatcherOperationCallback(v=>
				{
					if(IsLoaded)
					{
						if(entity==null)
						{
							FileSelection _ent=Repository?.__1354163301(entityKey);
							if(_ent != null) Entity=_ent;
						}
						if(entity!=null)return entity._762236904;
					}
					return (string)GetValue(TitleProperty);
				});
				if(Dispatcher.CheckAccess())return (string)d(null);
				else return (string)Dispatcher.Invoke(d,DispatcherPriority.Background,new object[]{null});
			}
			// Same as the Description setter, over the record's _762236904 field.
			set
			{
				Action<object> d=v=>
				{
					if(entity._762236904!=value)
					{
						entity._762236904=value;
						IsDirty=true;
						SaveRequested=true;
					}
				};
				if(Dispatcher.CheckAccess())d(value);
				else Dispatcher.Invoke(d,DispatcherPriority.Background,new object[]{value});
			}
		}
		public static readonly DependencyProperty TitleProperty=DependencyProperty.Register("_762236904",typeof(string),typeof(FolderLinkViewModel),new UIPropertyMetadata(null,
			(DependencyObject obj,DependencyPropertyChangedEventArgs e)=>
			{
				FolderLinkViewModel model=obj as FolderLinkViewModel;
				// Same round trip as DescriptionProperty's callback, for Title.
				if(model.Entity==null)return;
				((RecordBase)model.Entity).__766678623=true;
				model.Title=(string)e.NewValue;
				((RecordBase)model.Entity).__766678623=false;
			}));
		public FileSystemDataSource FolderAccountNode
		{
			set
			{
				// Stores value.Data on the record as ActiveRecord or as ItemContainer, depending
				// on mode. An as-cast of the wrong type stores null.
				if(!FileSystemSyncView.IsInitialized)(Entity as FileSortOption)._232470418=value.Data as ActiveRecord;
				else (Entity as FileFilterOption)._232470418=value.Data as ItemContainer;
				folderAccountNode=value;
			}
			get
			{
				// The cached node is reused until its Data record has _52993035 set. It is then
				// looked up again by Code, and a null Code yields null.
				if(folderAccountNode!=null && !((RecordBase)folderAccountNode.Data)._52993035)return folderAccountNode;
				if(Code==null)return null;
				folderAccountNode=FileSystemSyncView.__907535818.FindItem13(Code);
				return folderAccountNode;
			}
		}
		private FileSystemDataSource folderAccountNode=null;
		public FileSystemViewModel AccessAccountNode
		{
			set
			{
				if(!FileSystemSyncView.IsInitialized)(Entity as FileSortOption)._1300151266=value.Source as FileRecord25;
				else (Entity as FileFilterOption)._1300151266=value.Source as CacheItem;
				accessAccountNode=value;
			}
			get
			{
				// Same caching rule as FolderAccountNode, keyed by Path through
				// FileSystemSyncView.__1099365281.
				if(accessAccountNode!=null && !((RecordBase)accessAccountNode.Source)._52993035)return accessAccountNode;
				accessAccountNode=FileSystemSyncView.__1099365281.FindItem13(Path);
				return accessAccountNode;
			}
		}
		private FileSystemViewModel accessAccountNode=null;
		public IDocumentEntity[] Children
		{
			get
			{
				// ExtraChildren returns null, so this yields the two nodes in order, either of
				// which may be null.
				if(ExtraChildren==null||ExtraChildren.Length==0)return new IDocumentEntity[]{FolderAccountNode,AccessAccountNode};
				else return new IDocumentEntity[]{FolderAccountNode,AccessAccountNode}.Union(ExtraChildren).ToArray();
			}
		}
		/// <summary>
		/// One dispatcher is shared by both asynchronous loads; the latest Begin call that goes
		/// asynchronous decides where completions run.
		/// </summary>
		private Dispatcher callbackDispatcher=null;
		private FolderPager folderEntries=null;
		private bool folderLoadFinished=false;
		/// <summary>
		/// A null kinds array affects both lists. Value49 drops the folder pager and Value80 drops
		/// the access list, each setting its record flag for the current mode. The next read of
		/// FolderEntries or AccessEntries rebuilds the list.
		/// </summary>
		public void Save(RecordKind[] kinds=null)
		{
			if(kinds ==null || kinds.Contains(RecordKind.Value49)) 
			{
				folderEntries=null;
				if(!FileSystemSyncView.IsInitialized)(Entity as FileSortOption).__418787038=false;
				else(Entity as FileFilterOption)._480706126=true;
			}
			if(kinds ==null || kinds.Contains(RecordKind.Value80)) 
			{
				accessEntries=null;
				if(!FileSystemSyncView.IsInitialized)(Entity as FileSortOption).__683777774=true;
				else (Entity as FileFilterOption).__683777774=true;
			}
		}
		/// <summary>
		/// Drops both cached lists. In sort mode it clears the record's __671906469 collection and
		/// sets __683777774. In filter mode it nulls __671906469 and _488660640.
		/// </summary>
		public void Discard()
		{
			folderEntries=null;
			if(!FileSystemSyncView.IsInitialized)
			{
				(Entity as FileSortOption).__418787038=false;
				(Entity as FileSortOption).__671906469.Clear();
			}
			else 
			{
				(Entity as FileFilterOption).__671906469=null;
			}
			accessEntries=null;
			if(!FileSystemSyncView.IsInitialized)
			{
				(Entity as FileSortOption).__683777774=true;
			}
			else 
			{
				(Entity as FileFilterOption)._488660640=null;
			}
		}
		/// <summary>
		/// The getter loads on first read. The setter accepts only null, to drop the cache.
		/// </summary>
		public FolderPager FolderEntries
		{
			get
			{
				if(folderEntries==null)LoadFolderEntries();
				return folderEntries;
			}
			set
			{
				if(value==null)folderEntries=null;
			}
		}
		public void LoadFolderEntries()
		{
			// Without page settings, the fallback is 20 and 50: VisiblePageCount and PrefetchPages
			// become 20 and CurrentPageIndex becomes 50.
			if(Page != null && Page.Settings!=null)LoadFolderEntries(Page.Settings.VisiblePageCount,Page.Settings.CurrentPageIndex,false);
			else LoadFolderEntries(20,50,false);
		}
		/// <summary>
		/// Without Refresh, an existing pager is returned untouched. The first argument sets both
		/// VisiblePageCount and PrefetchPages, the second sets CurrentPageIndex. In sort mode
		/// Refresh sets the record's __418787038 to false, and in filter mode it sets _480706126 to
		/// true, before the collection is handed over and reloaded.
		/// </summary>
		public void LoadFolderEntries(int offset,int limit,bool Refresh)
		{
			if(!Refresh && folderEntries!=null)return;
			if(folderEntries==null)folderEntries=new FolderPager();
			if(folderEntries.VisiblePageCount!=offset)
			{
				folderEntries.VisiblePageCount=offset;
				folderEntries.PrefetchPages=offset;
			}
			if(folderEntries.CurrentPageIndex!=limit)folderEntries.CurrentPageIndex=limit;
			if(!FileSystemSyncView.IsInitialized)
			{
				if(Refresh)(Entity as FileSortOption).__418787038=false;
				folderEntries.FolderEntries=(Entity as FileSortOption).__671906469;
			}
			else 
			{
				if(Refresh)(Entity as FileFilterOption)._480706126=true;
				folderEntries.FolderLinks=(Entity as FileFilterOption).__671906469;
			}
			folderEntries.Reload();
		}
		public IAsyncResult BeginLoadFolderEntries(Dispatcher dispatcher,AsyncCallback callback,object state)
		{
			if(Page != null && Page.Settings!=null)return BeginLoadFolderEntries(Page.Settings.VisiblePageCount,Page.Settings.CurrentPageIndex,false,dispatcher,callback,state);
			else return BeginLoadFolderEntries(20,50,false,dispatcher,callback,state);
		}
		/// <summary>
		/// When a pager exists and Refresh is false, the callback runs synchronously with a
		/// CompletedAsyncResult and the method returns null. Callers must handle a null result.
		/// Otherwise the work runs on a worker thread under a lock on this, and FolderLoadCompleted
		/// finishes it.
		/// </summary>
		public IAsyncResult BeginLoadFolderEntries(int offset,int limit,bool Refresh,Dispatcher dispatcher,AsyncCallback callback,object state)
		{
			if(!Refresh && folderEntries!=null)
			{
				if(callback!=null)
				{
					CompletedAsyncResult _iar=new CompletedAsyncResult();
					_iar.AsyncState=state;
					callback(_iar);
				}
				return null;
			}
			callbackDispatcher=dispatcher;
			Action _delegate=new Action(()=>
			{
				folderLoadFinished=false;
				// блокируем изменение данных
				bool _lockWasTaken=false;
				try
				{
					Monitor.Enter(this,ref _lockWasTaken);
					//если пользователю уже нечего не нужно то выходим
					if(folderLoadFinished)
					{
						CompletedAsyncResult _iar=new CompletedAsyncResult();
						_iar.AsyncState=state;
						FolderLoadCompleted(_iar,callback);
						return;
					}
					// The pager is created synchronously on the given dispatcher's thread, so it
					// belongs to that thread, while it is configured here on the worker.
					dispatcher.Invoke(new Action(()=>{folderEntries=new FolderPager();}),null);
					if(folderEntries.VisiblePageCount!=offset)
					{
						folderEntries.VisiblePageCount=offset;
						folderEntries.PrefetchPages=offset;
					}
					if(folderEntries.CurrentPageIndex!=limit)folderEntries.CurrentPageIndex=limit;
					if(!FileSystemSyncView.IsInitialized)
					{
						if(Refresh)(Entity as FileSortOption).__418787038=false;
						folderEntries.FolderEntries=(Entity as FileSortOption).__671906469;
					}
					else 
					{
						if(Refresh)(Entity as FileFilterOption)._480706126=true;
						folderEntries.FolderLinks=(Entity as FileFilterOption).__671906469;
					}
				}
				finally
				{
					if(_lockWasTaken)Monitor.Exit(this);
				}
			});
			AsyncCallback _delegateCallBack=new AsyncCallback(ar=>FolderLoadCompleted(ar,callback));
			return  _delegate.BeginInvoke(_delegateCallBack,state);
		}
		/// <summary>
		/// When called off callbackDispatcher's thread, it re-invokes itself there and returns.
		/// Reload and the caller's callback therefore always run on that thread. It needs
		/// callbackDispatcher set by an earlier Begin call.
		/// </summary>
		public void FolderLoadCompleted(IAsyncResult result,AsyncCallback callback)
		{
			folderLoadFinished=true;
			if(!callbackDispatcher.CheckAccess())
			{
				callbackDispatcher.Invoke(new Action<IAsyncResult,AsyncCallback>(FolderLoadCompleted),new object[]{result,callback});
				return;
			}
			folderEntries.Reload();
			if(callback != null)callback(result);
		}
		private FileSystemListView accessEntries=null;
		private bool accessLoadFinished=false;
		/// <summary>
		/// Same lazy pattern as FolderEntries, for the access list.
		/// </summary>
		public FileSystemListView AccessEntries
		{
			get
			{
				if(accessEntries==null)LoadAccessEntries();
				return accessEntries;
			}
			set
			{
				if(value==null)accessEntries=null;
			}
		}
		public void LoadAccessEntries()
		{
			if(Page != null && Page.Settings!=null)LoadAccessEntries(Page.Settings.VisiblePageCount,Page.Settings.CurrentPageIndex,false);
			else LoadAccessEntries(20,50,false);
		}
		/// <summary>
		/// Mirrors the folder overload over the record's _488660640 collection. Refresh sets
		/// __683777774 to true in both modes.
		/// </summary>
		public void LoadAccessEntries(int offset,int limit,bool Refresh)
		{
			if(!Refresh && accessEntries!=null)return;
			if(accessEntries==null)accessEntries=new FileSystemListView();
			if(accessEntries.VisiblePageCount!=offset)
			{
				accessEntries.VisiblePageCount=offset;
				accessEntries.PrefetchPages=offset;
			}
			if(accessEntries.CurrentPageIndex!=limit)accessEntries.CurrentPageIndex=limit;
			if(!FileSystemSyncView.IsInitialized)
			{
				if(Refresh)(Entity as FileSortOption).__683777774=true;
				accessEntries.FolderEntries=(Entity as FileSortOption)._488660640;
			}
			else 
			{
				if(Refresh)(Entity as FileFilterOption).__683777774=true;
				accessEntries.FolderLinks=(Entity as FileFilterOption)._488660640;
			}
			accessEntries.Reload();
		}
		public IAsyncResult BeginLoadAccessEntries(Dispatcher dispatcher,AsyncCallback callback,object state)
		{
			if(Page != null && Page.Settings!=null)return BeginLoadAccessEntries(Page.Settings.VisiblePageCount,Page.Settings.CurrentPageIndex,false,dispatcher,callback,state);
			else return BeginLoadAccessEntries(20,50,false,dispatcher,callback,state);
		}
		/// <summary>
		/// Same flow as BeginLoadFolderEntries, for the access list, completed by
		/// AccessLoadCompleted.
		/// </summary>
		public IAsyncResult BeginLoadAccessEntries(int offset,int limit,bool Refresh,Dispatcher dispatcher,AsyncCallback callback,object state)
		{
			if(!Refresh && accessEntries!=null)
			{
				if(callback!=null)
				{
					CompletedAsyncResult _iar=new CompletedAsyncResult();
					_iar.AsyncState=state;
					callback(_iar);
				}
				return null;
			}
			callbackDispatcher=dispatcher;
			Action _delegate=new Action(()=>
			{
				accessLoadFinished=false;
				// блокируем изменение данных
				bool _lockWasTaken=false;
				try
				{
					Monitor.Enter(this,ref _lockWasTaken);
					//если пользователю уже нечего не нужно то выходим
					if(accessLoadFinished)
					{
						CompletedAsyncResult _iar=new CompletedAsyncResult();
						_iar.AsyncState=state;
						AccessLoadCompleted(_iar,callback);
						return;
					}
					dispatcher.Invoke(new Action(()=>{accessEntries=new FileSystemListView();}),null);
					if(accessEntries.VisiblePageCount!=offset)
					{
						accessEntries.VisiblePageCount=offset;
						accessEntries.PrefetchPages=offset;
					}
					if(accessEntries.CurrentPageIndex!=limit)accessEntries.CurrentPageIndex=limit;
					if(!FileSystemSyncView.IsInitialized)
					{
						if(Refresh)(Entity as FileSortOption).__683777774=true;
						accessEntries.FolderEntries=(Entity as FileSortOption)._488660640;
					}
					else 
					{
						if(Refresh)(Entity as FileFilterOption).__683777774=true;
						accessEntries.FolderLinks=(Entity as FileFilterOption)._488660640;
					}
				}
				finally
				{
					if(_lockWasTaken)Monitor.Exit(this);
				}
			});
			AsyncCallback _delegateCallBack=new AsyncCallback(ar=>AccessLoadCompleted(ar,callback));
			return  _delegate.BeginInvoke(_delegateCallBack,state);
		}
		/// <summary>
		/// Same thread hop as FolderLoadCompleted, reloading accessEntries.
		/// </summary>
		public void AccessLoadCompleted(IAsyncResult result,AsyncCallback callback)
		{
			accessLoadFinished=true;
			if(!callbackDispatcher.CheckAccess())
			{
				callbackDispatcher.Invoke(new Action<IAsyncResult,AsyncCallback>(AccessLoadCompleted),new object[]{result,callback});
				return;
			}
			accessEntries.Reload();
			if(callback != null)callback(result);
		}

		protected IDocumentEntity[] ExtraChildren
		{
			get
			{
				return null;
			}
		}
		public bool IsReadOnly2
		{
			get
			{
				return true;
			}
		}
		/// <summary>Список подчиненных сущностей, которые нужно сохранить</summary>
		public IDocumentEntity[] Siblings
		{
			// Reading FolderEntries and AccessEntries loads each on first use. Folder documents
			// come before access documents.
			get
			{
				IPagedDocument[] documents=new IPagedDocument[]{FolderEntries};
				List<IDocumentEntity> list=new List<IDocumentEntity>();
				foreach(IPagedDocument document in documents)list.AddRange(document.GetDocuments());
				list.AddRange(AccessEntries.GetDocuments());
				return list.ToArray();
			}
		}
		private PageHost[] filters=null;
		public PageHost[] Filters
		{
			get
			{
				// Built once and cached. "FolderEntryAccounts" gets Value49 for both kinds, and
				// "AccessAccounts" gets Value80 and Value1. Hosts come from ViewFactory when it is
				// set. Assigning null to Filters forces a rebuild.
				if(filters==null)
				{
					List<PageHost> list=new List<PageHost>();
					PageHost filter;
					filter=FileSystemSyncView.ViewFactory==null?new PageHost():FileSystemSyncView.ViewFactory._1730369528();
					filter._342056737=RecordKind.Value49;
					filter.__45953973=RecordKind.Value49;
					filter.__1601966735="FolderEntryAccounts";
					filter._1154576520=false;
					list.Add(filter);
					filter=FileSystemSyncView.ViewFactory==null?new PageHost():FileSystemSyncView.ViewFactory._1730369528();
					filter._342056737=RecordKind.Value80;
					filter.__45953973=RecordKind.Value1;
					filter.__1601966735="AccessAccounts";
					filter._1154576520=false;
					list.Add(filter);
					filters=list.ToArray();
				}
				return filters;
			}
			set
			{
				if(value==null)filters=null;
			}
		}
		/// <summary>
		/// Loads the named list with the host's _1032660142 and __2107222399 as the two page
		/// arguments, stores the list on host.__1583061360, and returns its documents. The folder
		/// branch is wrapped in Page.Settings SubscribeDataEvents and UnsubscribeDataEvents.
		/// Unknown names yield an empty array.
		/// </summary>
		public IDocumentEntity[] Select(PageHost host,string filterName,bool Refresh)
		{
			switch(filterName)
			{
				case "FolderEntryAccounts":if(Page != null)Page.Settings.SubscribeDataEvents();
					//обновляем таблицу
					if(Refresh)folderEntries=null;
					LoadFolderEntries(host._1032660142,host.__2107222399,Refresh);
					if(host!=null)host.__1583061360=FolderEntries;
					{IDocumentEntity[] result=FolderEntries.GetDocuments();if(Page != null)Page.Settings.UnsubscribeDataEvents();return result;}
				case "AccessAccounts":
					//обновляем таблицу
					if(Refresh)AccessEntries=null;
					LoadAccessEntries(host._1032660142,host.__2107222399,Refresh);
					if(host!=null)host.__1583061360=AccessEntries;
					return AccessEntries.GetDocuments();
				default:
					return new IDocumentEntity[0];
			}
		}
		/// <summary>
		/// The asynchronous form of Select. The folder branch subscribes here, but the matching
		/// UnsubscribeDataEvents happens in Collect, so Collect should follow once the callback
		/// fires. Unknown names return null without calling the callback.
		/// </summary>
		public IAsyncResult BeginSelect(PageHost host,string filterName,bool Refresh,Dispatcher dispatcher,AsyncCallback callback,object state)
		{
			switch(filterName)
			{
				case "FolderEntryAccounts":if(Page != null)Page.Settings.SubscribeDataEvents();
					//обновляем таблицу
					if(Refresh)folderEntries=null;
					return BeginLoadFolderEntries(host._1032660142,host.__2107222399,Refresh,dispatcher,callback,state);
				case "AccessAccounts":
					//обновляем таблицу
					if(Refresh)AccessEntries=null;
					return BeginLoadAccessEntries(host._1032660142,host.__2107222399,Refresh,dispatcher,callback,state);
				default:
					return null;
			}
		}
		/// <summary>
		/// Reads the list that a BeginSelect load filled. For the folder list it also releases the
		/// data-event subscription that BeginSelect took.
		/// </summary>
		public IDocumentEntity[] Collect(PageHost host,string filterName,bool Refresh)
		{
			switch(filterName)
			{
				case "FolderEntryAccounts":if(host!=null)host.__1583061360=FolderEntries;
					{IDocumentEntity[] result=FolderEntries.GetDocuments();if(Page != null)Page.Settings.UnsubscribeDataEvents();return result;}
				case "AccessAccounts":if(host!=null)host.__1583061360=AccessEntries;
					return AccessEntries.GetDocuments();
				default:
					return new IDocumentEntity[0];
			}
		}
		/// <summary>
		/// Same as Select but returns every page from GetAllPages.
		/// </summary>
		public IPageSource[] Search(PageHost host,string filterName,bool Refresh)
		{
			switch(filterName)
			{
				case "FolderEntryAccounts":if(Page != null)Page.Settings.SubscribeDataEvents();
					//обновляем таблицу
					if(Refresh)folderEntries=null;
					LoadFolderEntries(host._1032660142,host.__2107222399,Refresh);
					if(host!=null)host.__1583061360=FolderEntries;
					{IPageSource[] result=FolderEntries.GetAllPages();if(Page != null)Page.Settings.UnsubscribeDataEvents();return result;}
				case "AccessAccounts":
					//обновляем таблицу
					if(Refresh)AccessEntries=null;
					LoadAccessEntries(host._1032660142,host.__2107222399,Refresh);
					if(host!=null)host.__1583061360=AccessEntries;
					return AccessEntries.GetAllPages();
				default:
					return new IPageSource[0];
			}
		}
		/// <summary>
		/// Asynchronous form of Search; Lookup collects the result and unsubscribes.
		/// </summary>
		public IAsyncResult BeginSearch(PageHost host,string filterName,bool Refresh,Dispatcher dispatcher,AsyncCallback callback,object state)
		{
			switch(filterName)
			{
				case "FolderEntryAccounts":if(Page != null)Page.Settings.SubscribeDataEvents();
					//обновляем таблицу
					if(Refresh)folderEntries=null;
					return BeginLoadFolderEntries(host._1032660142,host.__2107222399,Refresh,dispatcher,callback,state);
				case "AccessAccounts":
					//обновляем таблицу
					if(Refresh)AccessEntries=null;
					return BeginLoadAccessEntries(host._1032660142,host.__2107222399,Refresh,dispatcher,callback,state);
				default:
					return null;
			}
		}
		/// <summary>
		/// Completes BeginSearch in the same way that Collect completes BeginSelect.
		/// </summary>
		public IPageSource[] Lookup(PageHost host,string filterName,bool Refresh)
		{
			switch(filterName)
			{
				case "FolderEntryAccounts":if(host!=null)host.__1583061360=FolderEntries;
					{IPageSource[] result=FolderEntries.GetAllPages();if(Page != null)Page.Settings.UnsubscribeDataEvents();return result;}
				case "AccessAccounts":if(host!=null)host.__1583061360=AccessEntries;
					return AccessEntries.GetAllPages();
				default:
					return new IPageSource[0];
			}
		}
		/// <summary>
		/// Same as Select but returns only the visible pages.
		/// </summary>
		public IPageSource[] Resolve(PageHost host,string filterName,bool Refresh)
		{
			switch(filterName)
			{
				case "FolderEntryAccounts":if(Page != null)Page.Settings.SubscribeDataEvents();
					//обновляем таблицу
					if(Refresh)folderEntries=null;
					LoadFolderEntries(host._1032660142,host.__2107222399,Refresh);
					if(host!=null)host.__1583061360=FolderEntries;
					{IPageSource[] result=FolderEntries.GetVisiblePages();if(Page != null)Page.Settings.UnsubscribeDataEvents();return result;}
				case "AccessAccounts":
					//обновляем таблицу
					if(Refresh)AccessEntries=null;
					LoadAccessEntries(host._1032660142,host.__2107222399,Refresh);
					if(host!=null)host.__1583061360=AccessEntries;
					return AccessEntries.GetVisiblePages();
				default:
					return new IPageSource[0];
			}
		}
		/// <summary>
		/// Asynchronous form of Resolve; Find collects the result and unsubscribes.
		/// </summary>
		public IAsyncResult BeginResolve(PageHost host,string filterName,bool Refresh,Dispatcher dispatcher,AsyncCallback callback,object state)
		{
			switch(filterName)
			{
				case "FolderEntryAccounts":if(Page != null)Page.Settings.SubscribeDataEvents();
					//обновляем таблицу
					if(Refresh)folderEntries=null;
					return BeginLoadFolderEntries(host._1032660142,host.__2107222399,Refresh,dispatcher,callback,state);
				case "AccessAccounts":
					//обновляем таблицу
					if(Refresh)AccessEntries=null;
					return BeginLoadAccessEntries(host._1032660142,host.__2107222399,Refresh,dispatcher,callback,state);
				default:
					return null;
			}
		}
		public IPageSource[] Find(PageHost host,string filterName,bool Refresh)
		{
			switch(filterName)
			{
				case "FolderEntryAccounts":if(host!=null)host.__1583061360=FolderEntries;
					{IPageSource[] result=FolderEntries.GetVisiblePages();if(Page != null)Page.Settings.UnsubscribeDataEvents();return result;}
				case "AccessAccounts":if(host!=null)host.__1583061360=AccessEntries;
					return AccessEntries.GetVisiblePages();
				default:
					return new IPageSource[0];
			}
		}
		/// <summary>
		/// When CanUndo holds, the pages are shifted forward by one screen under ShiftPagesLocked.
		/// With VisiblePageCount 20, for example, the shift is 20. It returns null if the shift
		/// fails, the visible pages if it succeeds, and an empty array when CanUndo is false.
		/// </summary>
		public IPageSource[] FindByName(string filterName)
		{
			bool ok=true;
			switch(filterName)
			{
				case "FolderEntryAccounts":
					List<IPageSource> list=new List<IPageSource>();
					if(FolderEntries.CanUndo)
					{
						//обновляем таблицу
						FolderEntries.ShiftPagesLocked(FolderEntries.VisiblePageCount,out ok);
						if(!ok)return null;
						foreach(FileListView5 item in FolderEntries.VisiblePages)
						{
							IPageSource source=item;
							list.Add(source);
						}
					}
					return ok?list.ToArray():null;
				case "AccessAccounts":
					list=new List<IPageSource>();
					if(AccessEntries.CanUndo)
					{
						//обновляем таблицу
						AccessEntries.ShiftPagesLocked(AccessEntries.VisiblePageCount,out ok);
						if(!ok)return null;
						foreach(SortableItemList9 item in AccessEntries.VisiblePages)
						{
							IPageSource source=item;
							list.Add(source);
						}
					}
					return ok?list.ToArray():null;
				default:
					return new IPageSource[0];
			}
		}
		/// <summary>
		/// Mirror of FindByName: it checks CanRedo and shifts by minus VisiblePageCount, for
		/// example -20.
		/// </summary>
		public IPageSource[] FindByPath(string filterName)
		{
			bool ok=true;
			switch(filterName)
			{
				case "FolderEntryAccounts":
					List<IPageSource> list=new List<IPageSource>();
					if(FolderEntries.CanRedo)
					{
						//обновляем таблицу
						FolderEntries.ShiftPagesLocked(-FolderEntries.VisiblePageCount,out ok);
						if(!ok)return null;
						foreach(FileListView5 item in FolderEntries.VisiblePages)
						{
							IPageSource source=item;
							list.Add(source);
						}
					}
					return ok?list.ToArray():null;
				case "AccessAccounts":
					list=new List<IPageSource>();
					if(AccessEntries.CanRedo)
					{
						//обновляем таблицу
						AccessEntries.ShiftPagesLocked(-AccessEntries.VisiblePageCount,out ok);
						if(!ok)return null;
						foreach(SortableItemList9 item in AccessEntries.VisiblePages)
						{
							IPageSource source=item;
							list.Add(source);
						}
					}
					return ok?list.ToArray():null;
				default:
					return new IPageSource[0];
			}
		}
		/// <summary>
		/// Sets the record field that IsStale reads and that the node getters check on their cached
		/// records. IsStaleProperty is left unchanged.
		/// </summary>
		public void Commit()
		{
			((RecordBase)Entity)._52993035=true;
		}
	}
}
