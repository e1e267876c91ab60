/*
 * Wraps one folder record in a WPF dependency object so bindings can show and edit it: AssocId,
 * Title, Summary and Notes are copied from the record into dependency properties, and the record's
 * change events are copied into them again and raised on this item. The record type depends on
 * FileSystemSyncView.IsInitialized, ShellRow before and FileRecord6 after; the Entity setter,
 * Create, IsUpdating and the association setters each test that flag. When no record is held, the
 * Entity getter and the text getters ask the weakly held owner cache for one by the last known
 * AssocId. Work on dependency properties from another thread is sent to the item's Dispatcher with
 * a synchronous Invoke. Changes are tracked per item in IsChanged and for all items in the static
 * AnyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using System.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Xml.Serialization;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileItem3 : DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		
		
		public string Identifier
		{
			// Reads through the read-only key's DependencyProperty; with no local value it returns
			// the default registered below.
			get { return (string)GetValue(IdentifierProperty.DependencyProperty); }
		}
		
		public string DisplayName
		{
			get
			{
				return FormatDisplayName(true);
			}
		}
		
		private string FormatDisplayName(bool full)
		{
			// A null AssocId is treated as empty and spaces are trimmed, so " a1 " gives "AssocID
			// = a1". Reading AssocId may load the record from the owner cache.
			return string.Format("AssocID = {0}", (AssocId ?? string.Empty).Trim());
		}
		
		public bool IsHidden
		{
			get
			{
				return false;
			}
		}
		
		private List<WeakReference> observers = new List<WeakReference>();
		
		/// <summary>
		/// Assigning this property keeps the same list, so callers add and remove observers through
		/// the list it returns.
		/// </summary>
		public List<WeakReference> Observers
		{
			get	{ return observers; }
			set	{}
		}
		
		public GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase Record
		{
			// Null when there is no record or it is not a RecordBase; reading Entity may load the
			// record first.
			get	{ return Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase; }
		}
		
		public ViewState.EntityCache Owner
		{
			// Held weakly, so this turns null once the cache is collected; it is also null if
			// never set, and setting null stores a weak reference to null.
			get	{ return ownerReference == null ? null : ownerReference.Target as ViewState.EntityCache; }
			set	{ ownerReference = new WeakReference(value); }
		}
		
		private WeakReference ownerReference = null;
		
		public override string ToString()
		{
			return this.DisplayName;
		}
		
		public IPagedDocument Document
		{
			// Null when no page is attached.
			get	{ return Page != null ? Page.State : null; }
		}
		
		private FileListControl3 page = null;
		
		public FileListControl3 Page
		{
			get	{ return page;	}
			set	{ page = value;	}
		}
		
		public ContentMode Mode 
		{ 
			get { return (ContentMode)GetValue(ModeProperty); }
			set { SetValue(ModeProperty,value); }
		}
		
		public bool IsLocked
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Needs a bound record, since boundEntity is used without a null test; the values come
		/// through the public getters, which may run on the Dispatcher.
		/// </summary>
		public void CopyValuesToEntity()
		{
			boundEntity.AssocId = this.AssocId;
			boundEntity.Title = this.Title;
			boundEntity.Summary = this.Summary;
		}
		
		public object Tag = null;
		
		private bool isChanged = false;
		
		public bool IsChanged
		{
			get{return isChanged;}
			// Setting false clears only this item; AnyChanged stays raised.
			set
			{
				isChanged = value;
				if (value == true)
					AnyChanged = true;
			}
		}
		
		/// <summary>
		/// The record's deleted flag, by which the tree pager (FileTreePager) chooses its items.
		/// </summary>
		public bool IsDeleted
		{
			// Uses boundEntity directly, so it never loads from the cache: false with no record,
			// and the setter does nothing without one.
			get { return boundEntity != null && ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)boundEntity).IsDeleted; }
			set { if (boundEntity != null) ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)boundEntity).IsDeleted = value; }
		}

		public bool IsEnabled
		{
			// Mirrors the record's IsHidden flag and reads true when there is no record; reading
			// Entity may load one from the cache first.
			get	{ return this.Entity == null || ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)this.Entity).IsHidden == true; }
			set	{ if(this.Entity != null)((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)this.Entity).IsHidden = value; }
		}
		
		public bool IsEntityBacked
		{
			// Mirrors the record's IsPinned flag and reads true when there is no record, which is
			// why the text getters still try the cache for an item with no record.
			get	{ return this.Entity == null || ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)this.Entity).IsPinned == true; }
			set	{ if(this.Entity != null)((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)this.Entity).IsPinned = value; }
		}
		
		public bool IsFlagged
		{
			get { return (bool)GetValue(IsFlaggedProperty); }
			set { SetValue(IsFlaggedProperty, value); }
		}
		
		public bool NeedsRefresh
		{
			// Needs a bound record; the setter writes the record and also mirrors the value into
			// NeedsRefreshProperty.
			get { return ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)boundEntity).NeedsRefresh; }
			set
			{
				((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)boundEntity).NeedsRefresh = value;
				SetValue(NeedsRefreshProperty, value);
			}
		}
		
		/// <summary>
		/// Created once in the constructor, so the same delegate reference can be both added to and
		/// removed from a record's PropertyChanged.
		/// </summary>
		private PropertyChangedEventHandler _delChanged = null;
		private FolderInfo boundEntity;
		
		public FolderInfo Entity
		{
			get
			{
				// isClearing blocks a cache lookup while AttachEntity is clearing values, because
				// clearing Notes runs the Notes callback, which reads Entity.
				if (boundEntity == null && this.isClearing == false)
				{
					ViewState.EntityCache owner = this.Owner;
					// assocIdKey is the id last copied from a record; it is null before any record
					// has been bound.
					FolderInfo loaded = owner == null ? null : owner.GetEntity(assocIdKey);
					if (loaded != null) 
					{
						// Assigned through the setter so the change handler is attached and the
						// dependency properties are filled.
						this.Entity = loaded;
					}
				}
				return boundEntity;
			}
			// The old entity's handler is removed first so one record never feeds two wrappers.
			// Only ShellRow is accepted before FileSystemSyncView is initialized, and only
			// FileRecord6 after. Null releases boundEntity; the other type leaves it as it was.
			set
			{
				if (value != boundEntity)
				{
					if (boundEntity != null && (value == null || (!FileSystemSyncView.IsInitialized ? value is ShellRow : value is FileRecord6)))
					{
						boundEntity.PropertyChanged -= _delChanged;
					}
					// A null value only drops the record and its handler; AttachEntity is not
					// reached, so the dependency properties keep their last values.
					if (value == null) boundEntity = null;
					if (FileSystemSyncView.IsInitialized == false)
					{
						if (value is ShellRow)
						{
							boundEntity = value as ShellRow;
							if (boundEntity != null) boundEntity.PropertyChanged +=  _delChanged;
							AttachEntity(boundEntity);
						}
					}
					else
					{
						if (value is FileRecord6)
						{
							boundEntity = value as FileRecord6;
							if (boundEntity != null) boundEntity.PropertyChanged +=  _delChanged;
							AttachEntity(boundEntity);
						}
					}
				}
			}
		}
		
		protected IDocumentEntity[] ExtraChildren
		{
			get {return null;}
		}
		
		/// <summary>
		/// Copies the record's values into the dependency properties on the UI thread, or clears
		/// all four when there is no record, then marks the item unchanged.
		/// </summary>
		protected void AttachEntity(FolderInfo value)
		{
			System.Threading.SendOrPostCallback _delSetValue = new System.Threading.SendOrPostCallback(delegate(object v)
			{
				if (this.boundEntity != null)
				{
					SetValue(AssocIdProperty, boundEntity.AssocId);
					// Keeps the cache key in step with the record, so a later reload finds this
					// same record.
					assocIdKey = boundEntity.AssocId;
					
					SetValue(TitleProperty, boundEntity.Title);
					
					SetValue(SummaryProperty, boundEntity.Summary);
					
					// Notes is copied only while the record is updating and the value differs;
					// otherwise the Notes getter reads the record itself.
					if (IsUpdating) { if ((string)this.GetValue(NotesProperty) != boundEntity.Notes) SetValue(NotesProperty, boundEntity.Notes); }
				}else{
					// Set around the ClearValue calls so the Notes callback they trigger cannot
					// reload a record through the Entity getter.
					isClearing = true;
					this.ClearValue(AssocIdProperty);
					this.ClearValue(TitleProperty);
					this.ClearValue(SummaryProperty);
					this.ClearValue(NotesProperty);
					isClearing = false;
				}
			});
			// Invoke is synchronous, so the copy has finished before the change flag is reset
			// below. AnyChanged is static and shared by every item, so it is left as is because other
			// items may have raised it.
			if(!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, _delSetValue, new object[1]{null}); else _delSetValue(null);
			this.IsChanged = false;
		}
		
		public bool IsReadOnly2
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// A new empty array on each call.
		/// </summary>
		public IDocumentEntity[] Siblings
		{
			get
			{
				return new IDocumentEntity[0];
			}
		}
		
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
			
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		protected void OnPropertyChanging()
		{
			// Reuses one static args instance for every raise.
			if (PropertyChanging != null) PropertyChanging(this, emptyChangingArgs);
		}

		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
		
		/// <summary>
		/// While the record is deferred, which the Notes getter and the Notes callback set around
		/// their own writes, its events are passed on as they are, with the record as sender and on
		/// the caller's thread, and the dependency properties are left alone so those writes are
		/// not copied back.
		/// </summary>
		private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			FolderInfo changedEntity = sender as FolderInfo;
			if (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)changedEntity).IsDeferred)
			{
				if (PropertyChanged != null) PropertyChanged(sender, e);
				return;
			}
			NotifyEntityChanged(changedEntity, e);
		}
		
		/// <summary>
		/// Copies the one named property from the record only when it differs, so an equal value
		/// raises no dependency property change; for example, with e.PropertyName "Title", record
		/// "B" and property "A", the property becomes "B" and then PropertyChanged is raised. Other
		/// names are only passed on.
		/// </summary>
		protected void NotifyEntityChanged(FolderInfo entity, System.ComponentModel.PropertyChangedEventArgs e)
		{
			System.Threading.SendOrPostCallback _delPropagateChanged = new System.Threading.SendOrPostCallback(delegate(object v)
			{
				{ string _key = e.PropertyName; switch(_key) {
					case "AssocId":
						if ((string)this.GetValue(AssocIdProperty) != boundEntity.AssocId)
						{
							this.SetValue(AssocIdProperty, boundEntity.AssocId);
							assocIdKey = boundEntity.AssocId;
						}
						break;
					case "Title":
						if ((string)this.GetValue(TitleProperty) != boundEntity.Title)
						{
							this.SetValue(TitleProperty, boundEntity.Title);
						}
						break;
					case "Summary":
						if ((string)this.GetValue(SummaryProperty) != boundEntity.Summary)
						{
							this.SetValue(SummaryProperty, boundEntity.Summary);
						}
						break;
					case "Notes":
						if ((string)this.GetValue(NotesProperty) != boundEntity.Notes)
						{
							// This set runs the Notes callback; when that calls the Notes setter,
							// the record already holds the value, so only IsSyncingValue changes.
							this.SetValue(NotesProperty, boundEntity.Notes);
						}
						break;
					default: break; }; }
				// The sender is the record, not this item.
				if (PropertyChanged != null) PropertyChanged(entity, e);
			});
			// Invoke at Background priority blocks the calling thread until the UI thread has run
			// the copy.
			if(!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, _delPropagateChanged, new object[1]{null}); else _delPropagateChanged(null);
		}
		
		public FileItem3() : base()
		{
			_delChanged = delegate(object sender, PropertyChangedEventArgs e)
			{
				OnEntityPropertyChanged(sender, e);
			};
		}
		
		/// <summary>
		/// Goes through the Entity setter, so a record of the type the flag does not select is not
		/// bound.
		/// </summary>
		public FileItem3(FolderInfo entity) : this()
		{
			this.Entity = entity;
		}
		
		public static FileItem3 Create()
		{
			return Create(false);
		}
		
		/// <summary>
		/// With empty false, a new record of the type the flag selects is bound, then IsHidden and
		/// IsPinned are written false on it, so the text getters read the dependency properties
		/// that AttachEntity filled. With empty true there is no record, and IsEnabled and
		/// IsEntityBacked read true. Either way IsChanged is set, which also raises AnyChanged.
		/// </summary>
		public static FileItem3 Create(bool empty)
		{
			FileItem3 item = null;
			if (empty == false)
			{
				if (FileSystemSyncView.IsInitialized == false) 
					item = new FileItem3(new ShellRow()); 
				else 
					item = new FileItem3(new FileRecord6());
				item.IsEnabled = false;
				item.IsEntityBacked = false;
			}
			else
				item = new FileItem3();
			if (item != null)
			{
				item.IsChanged = true;
			}
			return item;
		}
		
		public void Refresh()
		{
		}
		
		public void Detach()
		{
		}
		
		public string AssocId
		{
			get
			{
				DispatcherOperationCallback _delGetValue = new DispatcherOperationCallback(delegate(object v)
				{
					// Entity-backed, meaning pinned or without any record: try the cache, then
					// prefer the record's value; otherwise read the dependency property.
					if(this.IsEntityBacked)
					{
						if (boundEntity == null)
						{
							ViewState.EntityCache owner = this.Owner;
							FolderInfo loaded = owner == null ? null : owner.GetEntity(assocIdKey);
						if (loaded != null)
						{
							this.Entity = loaded;
						}
						}
						if (boundEntity != null) return boundEntity.AssocId;
					}
					return (string)GetValue(AssocIdProperty);
				});
				// DispatcherOperationCallback returns object, so the result is cast back to
				// string.
				if(!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, _delGetValue, new object[1]{null}); else return (string)_delGetValue(null);
				
			}
			set
			{
			}
		}
		
		public string Title
		{
			get
			{
				// Same lookup order as AssocId, returning the record's Title.
				DispatcherOperationCallback _delGetValue = new DispatcherOperationCallback(delegate(object v)
				{
					if(this.IsEntityBacked)
					{
						if (boundEntity == null)
						{
							ViewState.EntityCache owner = this.Owner;
							FolderInfo loaded = owner == null ? null : owner.GetEntity(assocIdKey);
						if (loaded != null)
						{
							this.Entity = loaded;
						}
						}
						if (boundEntity != null) return boundEntity.Title;
					}
					return (string)GetValue(TitleProperty);
				});
				if(!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, _delGetValue, new object[1]{null}); else return (string)_delGetValue(null);
				
			}
			set
			{
			}
		}
		
		public string Summary
		{
			get
			{
				// Same lookup order as AssocId, returning the record's Summary.
				DispatcherOperationCallback _delGetValue = new DispatcherOperationCallback(delegate(object v)
				{
					if(this.IsEntityBacked)
					{
						if (boundEntity == null)
						{
							ViewState.EntityCache owner = this.Owner;
							FolderInfo loaded = owner == null ? null : owner.GetEntity(assocIdKey);
						if (loaded != null)
						{
							this.Entity = loaded;
						}
						}
						if (boundEntity != null) return boundEntity.Summary;
					}
					return (string)GetValue(SummaryProperty);
				});
				if(!this.Dispatcher.CheckAccess()) return (string)this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, _delGetValue, new object[1]{null}); else return (string)_delGetValue(null);
				
			}
			set
			{
			}
		}
		
		public string Notes
		{
			get
			{
				DispatcherOperationCallback setGetRes = new DispatcherOperationCallback(delegate(object v)
				{
					// IsEntityBacked reads Entity, which may load a record from the cache before
					// boundEntity is tested here.
					if (IsEntityBacked && IsSyncingValue == false && boundEntity != null)
					{
						((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)this.boundEntity).IsDeferred = true;
						if (boundEntity.Notes != null)
						{
							string _rval = boundEntity.Notes;
							// With IsUpdating true, the SetValue below runs the Notes callback,
							// which calls the Notes setter; the record already holds the value, so
							// only IsSyncingValue is set, to true. With IsUpdating false, the
							// callback's test fails and nothing more runs, so IsSyncingValue ends
							// equal to IsUpdating either way.
							IsSyncingValue = IsUpdating;
							this.SetValue(NotesProperty, _rval);
							((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)boundEntity).IsDeferred = false;
							return _rval;
						}else{
							((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)boundEntity).IsDeferred = false;
							IsSyncingValue = IsUpdating;
							return null;
						}	
					}else
					if(IsEntityBacked && boundEntity != null) return boundEntity.Notes; else return (string)this.GetValue(NotesProperty);
				});
				if(!this.Dispatcher.CheckAccess()) return this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, setGetRes, new object[1]{null}) as string;
				else
					return setGetRes(null) as string;
			}
			set
			{
				System.Threading.SendOrPostCallback setSetRes = new System.Threading.SendOrPostCallback(delegate(object v)
				{
					// With no record, the value goes to the dependency property, and the Notes
					// callback then finds no record and does nothing. With a record, only the
					// record is written; the property follows if the record reports the change.
					if (boundEntity == null)
						SetValue(NotesProperty, value);
					else if (boundEntity.Notes != value)
					{
						boundEntity.Notes = value;
		
						IsChanged = true;
						
						AnyChanged = true;	
					}
					// Set on every call, even when nothing was written, so the next get skips the
					// copy into the dependency property.
					IsSyncingValue = true;
				});
				if(!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, setSetRes, new object[1]{value}); else setSetRes(value);
			}
		}
		
		public bool IsSyncingValue
		{
			get
			{
				return isSyncingValue;
			}
			set
			{
				isSyncingValue = value;
			}
		}
		
		private bool isSyncingValue = false;
		
		public bool IsUpdating
		{
			get
			{
				// The bound record must be of the type the flag selects, since a failed as-cast
				// yields null here.
				if(FileSystemSyncView.IsInitialized)
					return boundEntity == null ? false : (boundEntity as FileRecord6).IsUpdating;
				else
					return boundEntity == null ? false : (boundEntity as ShellRow).IsUpdating;
			}
			set
			{
				if(boundEntity != null) {
					if(FileSystemSyncView.IsInitialized)
						(boundEntity as FileRecord6).IsUpdating = value;
					else
						(boundEntity as ShellRow).IsUpdating = value;
				}
			}
		}
		
		#region Associations
		
		private EntityViewModel leftChild = null;
		
		public EntityViewModel LeftChild
		{
			get
			{
				// Looked up again by Summary when nothing is cached or the cached child's own
				// record needs a refresh; a failed lookup leaves null, so the next read tries
				// again.
				if(this.leftChild == null || ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)this.leftChild.CurrentEntity).NeedsRefresh == true)
					leftChild = FileSystemSyncView.EntityViewModels.GetByKey(Summary);
				return leftChild;
			}
			set
			{
				// Needs a non-null value and a bound record of the type the flag selects; a child
				// entity of the other type is stored as null.
				if(FileSystemSyncView.IsInitialized == false)
					(Entity as ShellRow).LeftChild = value.CurrentEntity as AccessIdentityRecordSecondary;
				else
					(Entity as FileRecord6).LeftChild = value.CurrentEntity as AccessIdentityRecordPrimary;
				leftChild = value;
			}
		}
		
		private DbItem rightChild = null;
		
		public DbItem RightChild
		{
			get
			{
				// Same rule as LeftChild, looked up by Title in DbItems.
				if(this.rightChild == null || ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)this.rightChild.Entity).NeedsRefresh == true)
					rightChild = FileSystemSyncView.DbItems.GetByKey(Title);
				return rightChild;
			}
			set
			{
				if(FileSystemSyncView.IsInitialized == false)
					(Entity as ShellRow).RightChild = value.Entity as GroupInfo;
				else
					(Entity as FileRecord6).RightChild = value.Entity as ColumnInfo;
				rightChild = value;
			}
		}
		
		#endregion
		
		public IDocumentEntity[] Children
		{
			get
			{
				// Reading the two children runs both lookups, and either slot may be null; with
				// extra children, Union would also drop duplicates.
				IDocumentEntity[] children = new IDocumentEntity[2];
				children[0] = LeftChild;
				children[1] = RightChild;
				if (ExtraChildren == null || ExtraChildren.Length == 0)
					return children;
				else
					return children.Union(ExtraChildren).ToArray();
			}
		}
		
		public void Save(RecordKind[] kinds = null)
		{
		}
		
		public void Discard()
		{
		}
		
		private PageHost[] filters = null;
		
		public PageHost[] Filters
		{
			// Never returns null. Setting null resets to a fresh empty
			// array on the next read.
			get
			{
				if (filters == null)
					filters = new PageHost[0];
				return filters;
			}
			set
			{
				if (value == null)
					filters = null;
				else
					filters = value;
			}
		}
		
		/// <summary>
		/// The query members return new empty arrays, so callers get no results.
		/// </summary>
		public IDocumentEntity[] Select(PageHost host, string query, bool Refresh)
		{
			return new IDocumentEntity[0];
		}
		
		/// <summary>
		/// Returns null, so there is no IAsyncResult to wait on or end.
		/// </summary>
		public IAsyncResult BeginSelect(PageHost host, string query, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			return null;
		}
		
		public IDocumentEntity[] Collect(PageHost host, string query, bool Refresh)
		{
			return new IDocumentEntity[0];
		}
		
		public IPageSource[] Search(PageHost host, string query, bool Refresh)
		{
			return new IPageSource[0];
		}
		
		public IAsyncResult BeginSearch(PageHost host, string query, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			return null;
		}
		
		public IPageSource[] Lookup(PageHost host, string query, bool Refresh)
		{
			return new IPageSource[0];
		}
		
		public IPageSource[] Resolve(PageHost host, string query, bool Refresh)
		{
			return new IPageSource[0];
		}
		
		public IAsyncResult BeginResolve(PageHost host, string query, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
		{
			return null;
		}
		
		public IPageSource[] Find(PageHost host, string query, bool Refresh)
		{
			return new IPageSource[0];
		}
		
		public IPageSource[] FindByName(string query)
		{
			return new IPageSource[0];
		}
		
		public IPageSource[] FindByPath(string query)
		{
			return new IPageSource[0];
		}
		
		/// <summary>
		/// Needs a record, which reading Entity may load; only the record's flag is set, not
		/// NeedsRefreshProperty.
		/// </summary>
		public void Commit()
		{
			((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)Entity).NeedsRefresh = true;
		}
		
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);
		
		/// <summary>
		/// The key is protected, so only this class and its subclasses can set Identifier.
		/// </summary>
		protected static readonly System.Windows.DependencyPropertyKey IdentifierProperty = System.Windows.DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileItem3),
					new UIPropertyMetadata("IdentityMap"));
		
		public static readonly DependencyProperty ModeProperty = 
					DependencyProperty.Register("Mode", typeof(ContentMode), typeof(FileItem3), 
						new UIPropertyMetadata(ContentMode.Normal));
		
		/// <summary>
		/// Shared by all instances. Setting IsChanged to true raises it, and AttachEntity leaves
		/// it as it was.
		/// </summary>
		public static bool AnyChanged = false;
		
		public static readonly DependencyProperty IsFlaggedProperty = 
						DependencyProperty.Register("IsFlagged", typeof(bool), typeof(FileItem3), 
							new UIPropertyMetadata(false));
		
		public static readonly DependencyProperty NeedsRefreshProperty = 
						DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(FileItem3), 
							new UIPropertyMetadata(false));
		
		/// <summary>
		/// True only while AttachEntity clears the dependency properties.
		/// </summary>
		bool isClearing = false;
		
		/// <summary>
		/// Cache key for reloading the record; AttachEntity and NotifyEntityChanged update it.
		/// </summary>
		string assocIdKey = null;

		#region Dependency Properties

		public static readonly DependencyProperty AssocIdProperty = DependencyProperty.Register("AssocId", typeof(string), typeof(FileItem3),
					new UIPropertyMetadata((object)null));
		
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(FileItem3),
					new UIPropertyMetadata((object)null));
		
		public static readonly DependencyProperty SummaryProperty = DependencyProperty.Register("Summary", typeof(string), typeof(FileItem3),
					new UIPropertyMetadata((object)null));
		
		public static readonly DependencyProperty NotesProperty = DependencyProperty.Register("Notes", typeof(string), typeof(FileItem3),
					new UIPropertyMetadata(null, 
						new PropertyChangedCallback(
							delegate(DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e) 
							{ 
								FileItem3 val = obj as FileItem3;
								// Runs when a record is present and it is updating or the item is
								// not entity-backed. For a Create item not backed by an entity, a
								// bound edit to Notes sets the property, this callback passes the
								// value to the Notes setter, which writes the record and sets
								// IsChanged. Deferred around the write, so the record's own events
								// are only passed on.
								if (!(val.IsUpdating == false && val.IsEntityBacked) && val.Entity != null)
								{
									((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)val.Entity).IsDeferred = true;
									val.Notes = (string)e.NewValue; 
									((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)val.Entity).IsDeferred = false;
								}
							}
							)
						));
		
		#endregion

	}
}
