/*
 * Wraps one file-system record (a FileRecord27 or a FileRecordV2, chosen by
 * FileSystemSyncView.IsInitialized) as a WPF dependency object, copying its Name, Title, Key,
 * IsProtected, Content and Comment into dependency properties for binding. Record changes come in
 * through OnEntityPropertyChanged and are copied into the matching property on the dispatcher
 * thread. Edits go the other way through the IsProtected, Content and Comment setters and the
 * change callbacks of their dependency properties, which set IsDirty and the static
 * HasPendingChanges. When a getter finds the record released, it can reload it from the view host
 * by the last known name. Each access from another thread is run synchronously on the object's
 * Dispatcher at Background priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	
	/// <summary>
	/// Holds a single record in the entity field and treats the dependency properties as the bound
	/// copy of that record's fields.
	/// </summary>
	public class FileSystemNodeViewModel : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <summary>
		/// Handed out as-is by Observers; nothing in this class adds to or reads from the list.
		/// </summary>
		private List<WeakReference> observers = new List<WeakReference>();
		/// <summary>
		/// A weak reference, so this view model does not keep the view host alive;
		/// ViewHostReference reads null once the host has been collected.
		/// </summary>
		private WeakReference viewHostReference = null;
		private AccountDomain pageDomain = null;
		
		public FileSystemNodeViewModel() : base() {			
			// One delegate instance, kept in a field so the Entity setter subscribes and
			// unsubscribes the same handler on each record it swaps.
			_delChanged = new System.ComponentModel.PropertyChangedEventHandler(OnEntityPropertyChanged);
		}

		private bool isDirty = false;
		
		public object Tag = null;
		
		private System.ComponentModel.PropertyChangedEventHandler _delChanged = null;
		
		public FileSystemNodeViewModel(FileSystemEntity entity) : this() {
			Entity = entity;
		}
		
		private FileSystemEntity entity = null;
		
		/// <summary>
		/// Read-only dependency property with the default "AccessAccountDomain"; nothing in this
		/// class sets it through the protected key.
		/// </summary>
		protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileSystemNodeViewModel), new UIPropertyMetadata("AccessAccountDomain", null));
		
		public string Identifier
		{
			get
			{
				return (string)GetValue(IdentifierProperty.DependencyProperty);
			}
		}
		
		/// <summary>
		/// True only while SetEntityHandlers clears the dependency properties, so the Entity
		/// getter, reached from their change callbacks, does not reload a record halfway through
		/// the clear.
		/// </summary>
		private bool isClearing = false;
		
		/// <summary>
		/// Last Name copied from a record; it is the key LoadEntity gets when a released record has
		/// to be reloaded.
		/// </summary>
		private string entityKey = null;
		
		
		#region INotifyPropertyChanging Members
		
		
		private PropertyChangingEventHandler propertyChangingHandlers = null;
		
		private PropertyChangedEventHandler propertyChangedHandlers = null;
		
		#region RaisePropertyChanging
		
		/// <summary>
		/// One shared argument instance with an empty property name, reused by every
		/// OnPropertyChanging call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingArgs = new PropertyChangingEventArgs(string.Empty);
		
		public event PropertyChangingEventHandler PropertyChanging {
			// Lock-free add: build the combined delegate from a snapshot, then swap it in only if
			// the field still holds that snapshot. If another thread changed the field in between,
			// CompareExchange returns the newer value and the loop retries with it, so no
			// subscription is lost.
			add {
				PropertyChangingEventHandler h = propertyChangingHandlers;
				PropertyChangingEventHandler saveh;
				do {
					saveh = h;
					PropertyChangingEventHandler newh = (PropertyChangingEventHandler)System.Delegate.Combine(saveh, value);
					h = System.Threading.Interlocked.CompareExchange(ref propertyChangingHandlers, newh, saveh);
				} while (h != (object)saveh);
			}
			// Same compare-and-retry loop as add, using Delegate.Remove on the snapshot.
			remove {
				PropertyChangingEventHandler h = propertyChangingHandlers;
				PropertyChangingEventHandler saveh;
				do {
					saveh = h;
					PropertyChangingEventHandler newh = (PropertyChangingEventHandler)System.Delegate.Remove(saveh, value);
					h = System.Threading.Interlocked.CompareExchange(ref propertyChangingHandlers, newh, saveh);
				} while (h != (object)saveh);
			}
		}
		
		protected void OnPropertyChanging() {
			if (propertyChangingHandlers != null) propertyChangingHandlers(this, emptyChangingArgs);
		}
		
		#endregion
		
		#region RaisePropertyChanged
		
		/// <summary>
		/// Same lock-free add and remove pattern as PropertyChanging, over propertyChangedHandlers.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged {
			add {
				PropertyChangedEventHandler h = propertyChangedHandlers;
				PropertyChangedEventHandler saveh;
				do {
					saveh = h;
					PropertyChangedEventHandler newh = (PropertyChangedEventHandler)System.Delegate.Combine(saveh, value);
					h = System.Threading.Interlocked.CompareExchange(ref propertyChangedHandlers, newh, saveh);
				} while (h != (object)saveh);
			}
			remove {
				PropertyChangedEventHandler h = propertyChangedHandlers;
				PropertyChangedEventHandler saveh;
				do {
					saveh = h;
					PropertyChangedEventHandler newh = (PropertyChangedEventHandler)System.Delegate.Remove(saveh, value);
					h = System.Threading.Interlocked.CompareExchange(ref propertyChangedHandlers, newh, saveh);
				} while (h != (object)saveh);
			}
		}
		
		/// <summary>
		/// Builds new arguments for each call, naming the one property that changed.
		/// </summary>
		protected void OnPropertyChanged(string propertyName) {
			if (propertyChangedHandlers != null) propertyChangedHandlers(this, new PropertyChangedEventArgs(propertyName));
		}
		
		/// <summary>
		/// Gets every PropertyChanged of the attached record. While the record is deferred, the
		/// change came from one of this class's dependency property callbacks, so the value is
		/// already in the property and the event is only passed on; otherwise the property is
		/// updated first.
		/// </summary>
		private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e) {
			FileSystemEntity changed = sender as FileSystemEntity;
			if (((RecordBase)changed).IsDeferred)
			{
				if (propertyChangedHandlers != null) propertyChangedHandlers(sender, e);
			} else {
				DispatchPropertyChanged(changed, e);
			}
		}
		
		/// <summary>
		/// Copies only the one named field from the record into its dependency property, then
		/// forwards the original event with the record as sender. Setting only when the values
		/// differ keeps the property callbacks from writing an unchanged value back to the record.
		/// </summary>
		protected void DispatchPropertyChanged(FileSystemEntity changedEntity, PropertyChangedEventArgs e) {
			System.Threading.SendOrPostCallback d = delegate(object v) {
					switch (e.PropertyName) {
					case "Name":
						if ((string)GetValue(NameProperty) != entity.Name) {
							// A new Name also becomes the reload key, so a later LoadEntity looks
							// the record up under its current name.
							SetValue(NameProperty, entity.Name);
							entityKey = entity.Name;
						}
						break;
					case "Title":
						if ((string)GetValue(TitleProperty) != entity.Title) {
							SetValue(TitleProperty, entity.Title);
						}
						break;
					case "Key":
						if ((string)GetValue(KeyProperty) != entity.Key) {
							SetValue(KeyProperty, entity.Key);
						}
						break;
					case "IsProtected":
						if ((bool)GetValue(IsProtectedProperty) != entity.IsProtected) {
							SetValue(IsProtectedProperty, entity.IsProtected);
						}
						break;
					case "Content":
						if ((string)GetValue(ContentProperty) != entity.Content) {
							SetValue(ContentProperty, entity.Content);
						}
						break;
					case "Comment":
						if ((string)GetValue(CommentProperty) != entity.Comment) {
							SetValue(CommentProperty, entity.Comment);
						}
						break;
					// Any other property name updates no dependency property and is only
					// forwarded.
					default:
						break;
					}
					if (propertyChangedHandlers != null) propertyChangedHandlers(changedEntity, e);
				};
			// Dispatcher.Invoke is synchronous, so the property is updated and listeners are told
			// before this method returns, whichever thread raised the change.
			if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] {null}); else d(null);
		}
		#endregion
		#endregion
		
	    /// <summary>
	    /// Same as Create(false): a new node backed by a fresh record.
	    /// </summary>
	    public static  FileSystemNodeViewModel Create()
        {
            return Create(false);
        }
        
        /// <summary>
        /// With empty false, creates a record of the type the current sync mode accepts, so the
        /// Entity setter stores it, then marks it hidden with lazy loading off. With empty true, no
        /// record is attached. Both results are dirty, which also raises the static
        /// HasPendingChanges.
        /// </summary>
        public static  FileSystemNodeViewModel Create(bool empty)
        {
            FileSystemNodeViewModel item = null;
            
            if (!empty)
            {
				if (!FileSystemSyncView.IsInitialized) item = new FileSystemNodeViewModel(new FileRecord27()); else item = new FileSystemNodeViewModel(new FileRecordV2());
                item.IsVisible = false;
                item.LazyLoadEnabled = false;
            }
            else
                item = new FileSystemNodeViewModel();
            
            if (item != null)
            {
                item.IsDirty = true;
            }
            
            return item;
        }
        
        public bool IsHidden12
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// When no record is held, not mid-clear and the view host is still alive, tries to reload
        /// the record by entityKey and attach it through the setter before returning it; otherwise
        /// returns the field as it is, possibly null.
        /// </summary>
        public FileSystemEntity Entity
        {
            get
            {
                if (entity == null && !isClearing && ViewHostReference != null)
                {
                    FileSystemEntity temp = ViewHostReference.LoadEntity(entityKey);
                    if (temp != null)
                        Entity = temp;
                };
                return entity;
            }
            set
            {
                if (value == entity) return;
                
                // The old record is unsubscribed only when the new value is null or of the type
                // the current mode stores; a value of any other type leaves the old record stored
                // and subscribed.
                if (entity != null && (value == null || (FileSystemSyncView.IsInitialized ? value is FileRecordV2 : value is FileRecord27)))
                    entity.PropertyChanged -= _delChanged;
                // For null, neither type check below matches, so SetEntityHandlers is not called
                // and the dependency properties keep their last values.
                if (value == null) entity = null;
                // Only the record type matching the current sync mode is stored; null releases the
                // record, and other types are not stored.
                if (!FileSystemSyncView.IsInitialized)
                {
                    if (value is FileRecord27) {
                        entity = (value as FileRecord27);
                        if (entity != null) {
                            entity.PropertyChanged += _delChanged;
                        }
                        SetEntityHandlers(entity);
                    }
                } else {
                    if (value is FileRecordV2)
                    {
                        entity = (value as FileRecordV2);
                        if (entity != null)
                        {
                            entity.PropertyChanged += _delChanged;
                        }
                        SetEntityHandlers(entity);
                    }
                }
            }
        }
        
        /// <summary>
        /// Reads the entity field rather than the argument. With a record held, copies its fields
        /// into the dependency properties on the dispatcher thread, Content only while
        /// IsContentLocked and different; without one, resets every mirrored property to its
        /// default.
        /// </summary>
        protected void SetEntityHandlers(FileSystemEntity value)
        {
            if (entity != null)
            {
				System.Threading.SendOrPostCallback d = delegate(object v) {
					// Name is copied before the other fields and also becomes the reload key in
					// entityKey.
					SetValue(NameProperty, entity.Name);
					entityKey = entity.Name;
					SetValue(TitleProperty, entity.Title);
					SetValue(KeyProperty, entity.Key);
					SetValue(IsProtectedProperty, entity.IsProtected);
					// When the content is not locked, the Content getter reads it straight from
					// the record, so there is nothing to mirror here.
					if (IsContentLocked)
					{
						if ((string)GetValue(ContentProperty) != entity.Content) SetValue(ContentProperty, entity.Content);
					}
					SetValue(CommentProperty, entity.Comment);
				};
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] {null}); else d.Invoke(null);
			} else {
				System.Threading.SendOrPostCallback d = delegate(object v) {
							// ClearValue on IsProtectedProperty, ContentProperty and
							// CommentProperty runs their change callbacks, which read Entity; the
							// flag stops that read from reloading a record.
							isClearing = true;
							ClearValue(NameProperty);
						ClearValue(TitleProperty);
						ClearValue(KeyProperty);
						ClearValue(IsProtectedProperty);
						ClearValue(ContentProperty);
						ClearValue(CommentProperty);
							isClearing = false;
						};
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] {null}); else d.Invoke(null);
			}
			// Must come after the copy, since the property callbacks fired by SetValue can mark
			// the view model dirty. HasPendingChanges is static and shared by every instance, so it
			// is left as is because other instances may have raised it.
			IsDirty = false;
		}
		
		public void Refresh()
        {
        }
        
        public void Commit2()
        {
        }
        
        /// <summary>
        /// Static, so one flag covers every instance: raised by any dirty mark, and nothing in this
        /// class sets it back to false.
        /// </summary>
        public static bool HasPendingChanges = false;
        
        /// <summary>
        /// Setting false clears only this instance's flag and leaves HasPendingChanges as it is.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                isDirty = value;
                if (value)
                    HasPendingChanges = true;
            }
        }

		/// <summary>
		/// Kept on the record; with no record, reads true and writes are dropped. Going through
		/// Entity can reload a released record first.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return Entity == null ? true : ((RecordBase)Entity).IsVisible;
			}
			set
			{
				if (Entity != null) ((RecordBase)Entity).IsVisible = value;
			}
		}

		/// <summary>
		/// Same forwarding as IsVisible; with no record this reads true, which turns on the
		/// lazy-load branches of the field getters.
		/// </summary>
		public bool LazyLoadEnabled
		{
			get
			{
				return Entity == null ? true : ((RecordBase)Entity).LazyLoadEnabled;
			}
			set
			{
				if (Entity != null) ((RecordBase)Entity).LazyLoadEnabled = value;
			}
		}

		public bool IsExpanded
		{
			get
			{
				return (bool)GetValue(IsExpandedProperty);
			}
			set
			{
				SetValue(IsExpandedProperty, value);
			}
		}

		/// <summary>
		/// Runs on the dispatcher thread. With lazy load on, reloads a released record if it can
		/// and returns the record's Name; with lazy load off, or with no record after the attempt,
		/// returns the dependency property value.
		/// </summary>
		public string Name
		{
			get
			{
				// DispatcherOperationCallback returns an object, which lets Dispatcher.Invoke
				// carry the value back to a calling thread.
				System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) {
					if (LazyLoadEnabled)
					{
						if (entity == null)
						{
							FileSystemEntity temp = ViewHostReference?.LoadEntity(entityKey);
							if (temp != null)
								Entity = temp;
						};
						if (entity != null) return entity.Name;
					}
					object result = GetValue(NameProperty);
					return (string)result;
				};
				if (!this.Dispatcher.CheckAccess()) {
					object result = this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] {null});
					return (string)result;
				} else {
					object result = d(null);
					return (string)result;
				}
			}
			set
			{
			}
		}

		/// <summary>
		/// Same lazy reload and fallback as Name, for Title.
		/// </summary>
		public string Title
		{
			get
			{
				System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) {
					if (LazyLoadEnabled)
					{
						if (entity == null)
						{
							FileSystemEntity temp = ViewHostReference?.LoadEntity(entityKey);
							if (temp != null)
								Entity = temp;
						};
						if (entity != null) return entity.Title;
					}
					object result = GetValue(TitleProperty);
					return (string)result;
				};
				if (!this.Dispatcher.CheckAccess()) {
					object result = this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] {null});
					return (string)result;
				} else {
					object result = d(null);
					return (string)result;
				}
			}
			set
			{
			}
		}

		/// <summary>
		/// Reads the entity field rather than the Entity property, so no reload is attempted and a
		/// record must already be attached. The setter also copies the value into
		/// NeedsRefreshProperty for binding.
		/// </summary>
		public bool NeedsRefresh
		{
			get
			{
				return ((RecordBase)entity).NeedsRefresh;
			}
			set
			{
				((RecordBase)entity).NeedsRefresh = value;
				SetValue(NeedsRefreshProperty, value);
			}
		}
		
		/// <summary>
		/// Same lazy reload and fallback as Name, for Key.
		/// </summary>
		public string Key
		{
			get
			{
				System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) {
					if (LazyLoadEnabled)
					{
						if (entity == null)
						{
							FileSystemEntity temp = ViewHostReference?.LoadEntity(entityKey);
							if (temp != null)
								Entity = temp;
						};
						if (entity != null) return entity.Key;
					}
					object result = GetValue(KeyProperty);
					return (string)result;
				};
				if (!this.Dispatcher.CheckAccess()) {
					object result = this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] {null});
					return (string)result;
				} else {
					object result = d(null);
					return (string)result;
				}
			}
			set
			{
			}
		}
		
		/// <summary>
		/// The getter follows the same pattern as Name. The setter writes to the attached record
		/// and marks dirty only when the value differs; the IsProtectedProperty callback also goes
		/// through it.
		/// </summary>
		public bool IsProtected
		{
			get
			{
				System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) {
					if (LazyLoadEnabled)
					{
						if (entity == null)
						{
							FileSystemEntity temp = ViewHostReference?.LoadEntity(entityKey);
							if (temp != null)
								Entity = temp;
						};
						if (entity != null) return entity.IsProtected;
					}
					object result = GetValue(IsProtectedProperty);
					return (bool)result;
				};
				if (!this.Dispatcher.CheckAccess()) {
					object result = this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] {null});
					return (bool)result;
				} else {
					object result = d(null);
					return (bool)result;
				}
			}
			set
			{
				System.Threading.SendOrPostCallback d = delegate(object v) {
					if (entity.IsProtected != value)
					{
						entity.IsProtected = value;
						IsDirty = true;
						HasPendingChanges = true;
					}
				};
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { value }); else d(value);
			}
		}

		/// <summary>
		/// With lazy load on, a held record and IsCommitting false, mirrors the record's content
		/// into ContentProperty; with lazy load on, a held record and IsCommitting true, returns
		/// the record's content directly; otherwise returns ContentProperty. Unlike the other field
		/// getters, it never reloads a released record.
		/// </summary>
		public string Content
		{
			get
			{
				System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) {
					// First read with lazy load on mirrors the record's content into
					// ContentProperty. IsDeferred is raised around it so the resulting record
					// change is not dispatched back. This branch runs only while a record is
					// attached.
					if (LazyLoadEnabled && !IsCommitting && entity != null)
					{
						((RecordBase)entity).IsDeferred = true;

						#region set
						if (entity.Content != null)
						{
							string r = entity.Content;

							// Example: for a locked record, the first read sets IsCommitting to
							// true, so later reads return entity.Content directly; for an unlocked
							// one it stays false, and each read mirrors again.
							IsCommitting = IsContentLocked;
							SetValue(ContentProperty, r);
							((RecordBase)entity).IsDeferred = false;

							return r;
						}
						else
						{
							((RecordBase)entity).IsDeferred = false;
							IsCommitting = IsContentLocked;

							return null;
						}
						#endregion set

					} else if (LazyLoadEnabled && entity != null) return entity.Content; else {
					object result = GetValue(ContentProperty);
					return (string)result;}
				};
				if (!this.Dispatcher.CheckAccess()) {
					object result = this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] {null});
					return (string)result;
				} else {
					object result = d(null);
					return (string)result;
				}
			}
			// Writes to the attached record and marks dirty only on a real change, but always
			// raises IsCommitting, so later reads with lazy load on return the record's content
			// directly.
			set
			{
				System.Threading.SendOrPostCallback d = delegate(object v) {
					if (entity.Content != value) {
						entity.Content = value;
						IsDirty = true;
						HasPendingChanges = true;
					}
					IsCommitting = true;
				};
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { value }); else d(value);
			}
		}
		
		/// <summary>
		/// Shared by the Content getter and setter to pick which getter branch runs.
		/// </summary>
		private bool isCommitting = false;
		
		public bool IsCommitting
		{
			get
			{
				return isCommitting;
			}
			set
			{
				isCommitting = value;
			}
		}
		
		/// <summary>
		/// Reads the lock flag from the record, cast to the type of the current mode; with no
		/// record it reads false and a write is dropped.
		/// </summary>
		public bool IsContentLocked
		{
			get
			{
				if (FileSystemSyncView.IsInitialized) return entity == null ? false : (entity as FileRecordV2).IsContentLocked; else return entity == null ? false : (entity as FileRecord27).IsContentLocked;
			}
			set
			{
				if (entity != null) {
					if (FileSystemSyncView.IsInitialized) (entity as FileRecordV2).IsContentLocked = value; else (entity as FileRecord27).IsContentLocked = value;
				}
			}
		}
		
		/// <summary>
		/// Same lazy reload and fallback as Name; the setter writes to the attached record and
		/// marks dirty only when the value differs.
		/// </summary>
		public string Comment
		{
			get
			{
				System.Windows.Threading.DispatcherOperationCallback d = delegate(object v) {
					if (LazyLoadEnabled)
					{
						if (entity == null)
						{
							FileSystemEntity temp = ViewHostReference?.LoadEntity(entityKey);
							if (temp != null)
								Entity = temp;
						};
						if (entity != null) return entity.Comment;
					}
					object result = GetValue(CommentProperty);
					return (string)result;
				};
				if (!this.Dispatcher.CheckAccess()) {
					object result = this.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, new object[] {null});
					return (string)result;
				} else {
					object result = d(null);
					return (string)result;
				}
			}
			set
			{
				System.Threading.SendOrPostCallback d = delegate(object v) {
					if (entity.Comment != value) {
						entity.Comment = value;
						IsDirty = true;
						HasPendingChanges = true;
					}
				};
				if (!this.Dispatcher.CheckAccess()) this.Dispatcher.Invoke(d, DispatcherPriority.Background, new object[] { value }); else d(value);
			}
		}
		
		/// <summary>
		/// Returns a new array on each read, so callers may change theirs without affecting others.
		/// </summary>
		public static string[] StorageModes
		{
			get
			{
				return new string[] {
							"None",
							"Compressed",
							"Encrypted"};
			}
		}
		
		private AccessAccountViewModel parentNode = null;
		
		/// <summary>
		/// Returns the cached parent unless its record asks for a refresh, in which case it is
		/// fetched again from ParentNodeCache by this node's Title. The setter writes the parent's
		/// record into this record, cast to the type of the current mode, before caching it.
		/// </summary>
		public AccessAccountViewModel ParentNode
		{
			get
			{
				if (parentNode != null && !parentNode.Entity.NeedsRefresh) return parentNode; else
				{
					parentNode = FileSystemSyncView.ParentNodeCache.GetOrLoad(Title);
					return parentNode;
				}
				
			}
			set
			{
				if (!FileSystemSyncView.IsInitialized) (Entity as FileRecord27).ParentNode = value.Entity as Data.FileSystemVShellDB.FolderNode; else (Entity as FileRecordV2).ParentNode = value.Entity as Data.FileSystemVShellDB.FileNode;
				parentNode = value;
			}
		}
		
		private ColumnEntry2 relatedNode = null;
		
		/// <summary>
		/// Same cache-and-refresh pattern as ParentNode, fetched from RelatedNodeCache by Key.
		/// </summary>
		public ColumnEntry2 RelatedNode
		{
			get
			{
				if (relatedNode != null && !((RecordBase)relatedNode.Entity).NeedsRefresh) return relatedNode; else
				{
					relatedNode = FileSystemSyncView.RelatedNodeCache.GetOrLoad(Key);
					return relatedNode;
				}
				
			}
			set
			{
				if (!FileSystemSyncView.IsInitialized) (Entity as FileRecord27).RelatedNode = value.Entity as FolderEntry3; else (Entity as FileRecordV2).RelatedNode = value.Entity as FileEntry16;
				relatedNode = value;
			}
		}
		
		/// <summary>
		/// ExtraNodes in this class returns null, so the first branch is taken and the result is
		/// the parent and the related node, in that order, either of which may be null.
		/// </summary>
		public IDocumentEntity[] Children
		{
			get
			{
				if (ExtraNodes == null || ExtraNodes.Length == 0)
					return new IDocumentEntity[] {ParentNode, RelatedNode};
				else
					return new IDocumentEntity[] {ParentNode, RelatedNode}.Union(ExtraNodes).ToArray();
			}
		}
        
        public void  Save(RecordKind[] kinds = null)
        {
        }
        
        public void Discard()
        {
        }
        
        protected IDocumentEntity[] ExtraNodes { get { return null; } }
        
        public bool IsReadOnly2
        {
            get
            {
                return false;
            }
        }
        
        public IDocumentEntity[] Siblings
        {
            get
            {
               return new IDocumentEntity[0];
            }
        }
        
		private PageHost[] filters = null;
        
        /// <summary>
        /// Lazily an empty array. Setting null makes the next read create a
        /// new empty array.
        /// </summary>
        public PageHost[] Filters
        {
            get
            {
                if (filters == null)
                {
                    filters = new PageHost[0];
                }
                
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
        /// These query members return an empty array, and the Begin variants return null, without
        /// reading their arguments.
        /// </summary>
        public IDocumentEntity[] Select(PageHost host, string query, bool Refresh)
        {
            return new IDocumentEntity[0];
        }
        
        public IAsyncResult BeginSelect(PageHost host, string query, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state)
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
        
        public IAsyncResult BeginSearch(PageHost host, string query, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state)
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
        
        public IAsyncResult BeginResolve(PageHost host, string query, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, object state)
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
        /// Writes the flag straight to the record, not through the NeedsRefresh setter, so
        /// NeedsRefreshProperty is not updated.
        /// </summary>
        public void Commit()
        {
            ((RecordBase)Entity).NeedsRefresh = true;
        }
        
        public string DisplayName
		{
			get {
				return FormatDisplayName(true);
			}
		}
		
		/// <summary>
		/// Puts the related path first: for a related path "a &gt; b" and a parent shown as "P",
		/// the result is "a &gt; b &gt; P"; with neither node the result is " &gt; ".
		/// </summary>
		private string FormatDisplayName(bool verbose) {
			return string.Format("{1} > {0}", (ParentNode != null ? ParentNode.DisplayName : ""), (RelatedNode != null ? RelatedNode.BuildPath(" > ") : ""));
		}
		
        public bool IsHidden
		{
			get
			{
                return false;
			}
		}
		
		/// <summary>
		/// Returns the same list instance on each read, so callers change it in place.
		/// </summary>
		public List<WeakReference> Observers
		{
			get
			{
                return observers;
			}
			set
			{
			}
		}
		
		/// <summary>
		/// The Entity getter with a cast, so reading it can reload a released record; null when no
		/// record is held.
		/// </summary>
		public RecordBase Record
		{
			get
			{
				return Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase;
			}
		}

        /// <summary>
        /// Each set wraps the value in a new weak reference; the getter gives null when none was
        /// set, once the host is collected, or when the target is not a ViewHostTarget.
        /// </summary>
        public ViewHost.ViewHostTarget ViewHostReference
        {
            get
            {
                return viewHostReference == null ? null : viewHostReference.Target as ViewHost.ViewHostTarget;
            }
            set
            {
                viewHostReference = new WeakReference(value);
            }
        }

		/// <summary>
		/// Goes through DisplayName, so it can fetch the parent and related nodes from their
		/// caches.
		/// </summary>
		public override string ToString()
		{
			return DisplayName;
		}

		/// <summary>
		/// Null while no AccountDomain is assigned through page.
		/// </summary>
		public IPagedDocument Document
		{
			get
			{
				return page != null ? page.Document : null;
			}
		}

		public AccountDomain page
		{
			get
			{
				return pageDomain;
			}
			set
			{
				pageDomain = value;
			}
		}

		public ContentMode Mode
		{
			get
			{
				return (ContentMode)GetValue(ModeProperty);
			}
			set
			{
				SetValue(ModeProperty, value);
			}
		}
		
		/// <summary>
		/// Mode, IsExpanded and NeedsRefresh are plain bindable properties with no change callback
		/// and no link to the record.
		/// </summary>
		public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(ContentMode), typeof(FileSystemNodeViewModel), new UIPropertyMetadata(ContentMode.Normal, null));

		public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(FileSystemNodeViewModel), new UIPropertyMetadata(false, null));
        
		public static readonly DependencyProperty NeedsRefreshProperty = DependencyProperty.Register("NeedsRefresh", typeof(bool), typeof(FileSystemNodeViewModel), new UIPropertyMetadata(false, null));

        /// <summary>
        /// Reads through the public getters: with lazy load on they return the record's own values,
        /// so this rewrites what is already there; with lazy load off they return the dependency
        /// property values, pushing bound edits into the record.
        /// </summary>
        public void CopyStateToEntity()
		{
			entity.Name = Name;
			entity.Title = Title;
			entity.Key = Key;
		}

		/// <summary>
		/// Name, Title and Key have no change callback, so a bound edit to them reaches the record
		/// only through CopyStateToEntity.
		/// </summary>
		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileSystemNodeViewModel), new UIPropertyMetadata(null, null));
        
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(FileSystemNodeViewModel), new UIPropertyMetadata(null, null));
        
		public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key", typeof(string), typeof(FileSystemNodeViewModel), new UIPropertyMetadata(null, null));
        
		/// <summary>
		/// On a UI change, writes the new value to the record through the IsProtected setter. The
		/// record is deferred around the write, so its PropertyChanged is only forwarded by
		/// OnEntityPropertyChanged and not copied back into this property.
		/// </summary>
		public static readonly DependencyProperty IsProtectedProperty = DependencyProperty.Register("IsProtected", typeof(bool), typeof(FileSystemNodeViewModel), 
			new UIPropertyMetadata(false,
				(obj, e) =>
				{
					FileSystemNodeViewModel temp = obj as FileSystemNodeViewModel;
					if (temp.Entity == null) return;
					((RecordBase)temp.Entity).IsDeferred = true;
					temp.IsProtected = (bool)e.NewValue;
					((RecordBase)temp.Entity).IsDeferred = false;
				}));
		
		/// <summary>
		/// Skips the write-back when there is no record, or when lazy load is on and the content is
		/// not locked, since the Content getter then mirrors from the record itself. Otherwise
		/// writes through the Content setter, which also raises IsCommitting.
		/// </summary>
		public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(string), typeof(FileSystemNodeViewModel), 
			new UIPropertyMetadata(null,
				(obj, e) =>
					{
						FileSystemNodeViewModel temp = obj as FileSystemNodeViewModel;
						if ((!temp.IsContentLocked && temp.LazyLoadEnabled) || temp.Entity == null) return;
						((RecordBase)temp.Entity).IsDeferred = true;
						temp.Content = (string)e.NewValue;
						((RecordBase)temp.Entity).IsDeferred = false;
					}));
		
		/// <summary>
		/// Same deferred write-back as IsProtectedProperty, through the Comment setter.
		/// </summary>
		public static readonly DependencyProperty CommentProperty = DependencyProperty.Register("Comment", typeof(string), typeof(FileSystemNodeViewModel), 
			new UIPropertyMetadata(null,
				(obj, e) =>
				{
					FileSystemNodeViewModel temp = obj as FileSystemNodeViewModel;
					if (temp.Entity == null) return;
					((RecordBase)temp.Entity).IsDeferred = true;
					temp.Comment = (string)e.NewValue;
					((RecordBase)temp.Entity).IsDeferred = false;
				}));
	}
}
