/*
 * Defines change-notifying data entities for video streams and web URL handlers. Each can copy
 * itself into a second record type that is then attached to a table of a
 * FileSystemVShellDataContext. FileVideoStream moves its video fields onto a FileVideoStream2 and
 * builds a new FileMediaStream2 root for it. FileCustomVideoStream adds an EntitySet of
 * CustomVideoHandler rows that is loaded lazily through an optional interceptor, and it copies
 * each handler only once, however many parents reach it. During copying, entities share state
 * through IsVisited, visitCount and CopyRecord, which ResetVisited in the two abstract bases
 * clears so that a tree can be copied again.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Video stream entity whose setters raise PropertyChanging before a change and PropertyChanged
	/// after it, and only when the new value differs from the stored one.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(  Name="FileVideoStream")]
	public  class FileVideoStream : FileMediaStream, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared, static instance with an empty property name is reused for every
		/// PropertyChanging event, so raising that event allocates nothing and never names the
		/// property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private PropertyChangingEventHandler _propertyChanging;
		
		private PropertyChangedEventHandler _propertyChanged;
		
		private string _fileName;
		
		private string _videoTitle;
		
		private System.Nullable<System.TimeSpan> _videoLength;
		
		private System.Nullable<int> _videoDataRate;
		
		private System.Nullable<int> _videoFrameHeight;
		
		private System.Nullable<int> _videoFrameRate;
		
		private System.Nullable<int> _videoFrameWidth;
		
		/// <summary>
		/// The Parents and Children caches stay null until first read, and each getter then stores
		/// an empty array.
		/// </summary>
		private ScriptibleEntity[] _parents = null;
		
		private ScriptibleEntity[] _children = null;
		
		/// <summary>
		/// Held weakly, so this entity does not keep its owner record alive; after the owner is
		/// collected, OwnerRecord reads null.
		/// </summary>
		private System.WeakReference _ownerRecord = null;

		private void OnCreated()
		{
			// Runs once per construction, so the data context is told about every new
			// FileVideoStream before any property is set.
			FileSystemVShellDataContext.RaiseRecordType12Single(this);
		}

		/// <summary>Initializes a new instance of the <see cref="FileVideoStream" /> class.</summary>
		public  FileVideoStream()
		{
			this.OnCreated();
		}

		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				// Lock-free subscribe: it builds the combined delegate from a snapshot and swaps
				// it in only if the field still holds that snapshot. If another thread changed the
				// field in between, CompareExchange returns the newer value and the loop retries
				// with it.
				PropertyChangingEventHandler h = this._propertyChanging;
				PropertyChangingEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler) System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, h3, h2);
				}
				while (h != h2);
			}
			remove
			{
				// Same compare-and-swap retry as the add accessor, using Delegate.Remove; removing
				// a handler that was never added leaves the list unchanged.
				PropertyChangingEventHandler h = this._propertyChanging;
				PropertyChangingEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler) System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, h3, h2);
				}
				while (h != h2);
			}
		}

		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				// Same compare-and-swap loop as PropertyChanging, applied to the PropertyChanged
				// delegate.
				PropertyChangedEventHandler h = this._propertyChanged;
				PropertyChangedEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler) System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, h3, h2);
				}
				while (h != h2);
			}
			remove
			{
				PropertyChangedEventHandler h = this._propertyChanged;
				PropertyChangedEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler) System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, h3, h2);
				}
				while (h != h2);
			}
		}

		/// <summary>
		/// Called by every setter before the field is written, so subscribers see the old value; it
		/// does nothing when there are no subscribers.
		/// </summary>
		protected override void RaisePropertyChanging()
		{
			if ((this._propertyChanging != null))
			{
				this._propertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// A new PropertyChangedEventArgs is made for each call because it carries the name each
		/// setter passes.
		/// </summary>
		protected override void RaisePropertyChanged(string propertyName)
		{

			if ((this._propertyChanged != null))
			{
				this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>String representation of unique record</summary>
		public override string EntityKey
		{
			get
			{
				// Throws NullReferenceException while FileName is null, because ToString is called
				// on it.
				return this.FileName.ToString();
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="FileID")]
		public override System.String  FileName
		{
			get
			{
				return this._fileName;
			}
			set
			{
				// String != compares by value, so assigning an equal string raises no events.
				if ((this._fileName != value))
				{
					this.RaisePropertyChanging();
					this._fileName = value;
					this.RaisePropertyChanged("__390303800");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="VideoTitle")]
		public  System.String  VideoTitle
		{
			get
			{
				return this._videoTitle;
			}
			set
			{
				if ((this._videoTitle != value))
				{
					this.RaisePropertyChanging();
					this._videoTitle = value;
					this.RaisePropertyChanged("_773793236");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="VideoLength")]
		public  System.Nullable<System.TimeSpan>  VideoLength
		{
			get
			{
				return this._videoLength;
			}
			set
			{
				// The lifted != on nullable TimeSpan treats two nulls as equal and null as
				// different from any value, so a change from null to zero still raises events.
				if ((this._videoLength != value))
				{
					this.RaisePropertyChanging();
					this._videoLength = value;
					this.RaisePropertyChanged("_1675596880");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="VideoDataRate")]
		public  System.Nullable<int>  VideoDataRate
		{
			get
			{
				return this._videoDataRate;
			}
			set
			{
				if ((this._videoDataRate != value))
				{
					this.RaisePropertyChanging();
					this._videoDataRate = value;
					this.RaisePropertyChanged("__1467036747");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="VideoFrameHeight")]
		public  System.Nullable<int>  VideoFrameHeight
		{
			get
			{
				return this._videoFrameHeight;
			}
			set
			{
				if ((this._videoFrameHeight != value))
				{
					this.RaisePropertyChanging();
					this._videoFrameHeight = value;
					this.RaisePropertyChanged("_310031648");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="VideoFrameRate")]
		public  System.Nullable<int>  VideoFrameRate
		{
			get
			{
				return this._videoFrameRate;
			}
			set
			{
				if ((this._videoFrameRate != value))
				{
					this.RaisePropertyChanging();
					this._videoFrameRate = value;
					this.RaisePropertyChanged("__1495611533");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="VideoFrameWidth")]
		public  System.Nullable<int>  VideoFrameWidth
		{
			get
			{
				return this._videoFrameWidth;
			}
			set
			{
				if ((this._videoFrameWidth != value))
				{
					this.RaisePropertyChanging();
					this._videoFrameWidth = value;
					this.RaisePropertyChanged("__1437866590");
				}
			}
		}

		/// <summary>Returns all 'Parents' assigned to this item</summary>
		public override ScriptibleEntity[]  Parents
		{
			get
			{
				// The list is always empty here, so this class reports no parents. The cached
				// array is kept until the setter receives null.
				if ((this._parents == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> localList = new System.Collections.Generic.List<ScriptibleEntity>();
					
					// Assign the variable to the 'array' 
					this._parents = localList.ToArray();
					
				}
				return this._parents;
			}
			set
			{
				// Only null is accepted, and it just drops the cache so the next read rebuilds it;
				// any non-null array is ignored.
				if ((value == null))
				{
					this._parents = null;
				}
			}
		}
		/// <summary>Returns all 'Children' assigned to this item</summary>
		public override ScriptibleEntity[]  Children
		{
			get
			{
				if ((this._children == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> localList = new System.Collections.Generic.List<ScriptibleEntity>();
					
					// Assign the variable to the 'array' 
					this._children = localList.ToArray();
					
				}
				return this._children;
			}
			set
			{
				if ((value == null))
				{
					this._children = null;
				}
			}
		}
		
		/// <summary>
		/// Has an empty body, so this class keeps no parent links to clear.
		/// </summary>
		public override void DetachFromParents()
		{
		}

		
		public  FileVideoStream2  OwnerRecord
		{
			get
			{
				return (this._ownerRecord == null ? null : this._ownerRecord.Target as FileVideoStream2);
			}
			set
			{
				// A null value is also wrapped in a WeakReference, whose Target is null, so the
				// getter returns null either way.
				this._ownerRecord = new System.WeakReference(value);
			}
		}

		/// <summary>
		/// Builds a fresh FileVideoStream2, fills it through CopyTo (which also attaches it to the
		/// context) and returns it.
		/// </summary>
		public FileVideoStream2 CreateRecord(FileSystemVShellDataContext context, bool retainLinks)
		{
		
			FileVideoStream2 localFile = new FileVideoStream2();
			
			this.CopyTo(context, localFile, retainLinks);
			return localFile;
		}
		
		public void CopyTo(FileSystemVShellDataContext context, FileVideoStream2 target, bool retainLinks)
		{

			// Copy all ancestors

			this.CopyBaseStateTo(target);

			// A new FileMediaStream2 root is created for each copy, and the target is added to
			// that root's MediaStreamNotes before the root is filled.
			target.FileRoot = new FileMediaStream2();
			
			target.FileRoot.MediaStreamNotes.Add(target);

			// Calls the CopyTo overload that takes a FileMediaStream2, so the state this class
			// inherits is copied into the new root rather than into target.
			this.CopyTo(context, target.FileRoot, retainLinks);
			
			// Fields map by position, not by name: FileName to RecordId, VideoTitle to
			// Description, VideoLength to Duration, and data rate, frame height, frame rate and
			// frame width to FirstIndex through FourthIndex.
			target.RecordId = this.FileName; 
			target.Description = this.VideoTitle; 
			target.Duration = this.VideoLength; 
			target.FirstIndex = this.VideoDataRate; 
			target.SecondIndex = this.VideoFrameHeight; 
			target.ThirdIndex = this.VideoFrameRate; 
			target.FourthIndex = this.VideoFrameWidth; 

			// Let the database context know this one is new 
			context.TokenTable.Attach(target);
		}
	}
	
	/// <summary>
	/// Extends FileVideoStream with a lazily loaded set of CustomVideoHandler children, and copies
	/// those handlers along with the stream.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(  Name="FileCustomVideoStream")]
	public  class FileCustomVideoStream : FileVideoStream, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private PropertyChangingEventHandler _propertyChanging;
		
		private PropertyChangedEventHandler _propertyChanged;
		
		/// <summary>
		/// FileName is overridden below to read and write this class's own field, so the same
		/// property name keeps separate storage here.
		/// </summary>
		private string _fileName;
		
		/// <summary>
		/// Optional hook; when set, it is consulted before handlers are loaded or first assigned,
		/// and it can claim the work by reporting Handled.
		/// </summary>
		public HandlerEntityHooks interceptor = null;
		
		private EntitySet<CustomVideoHandler> _customHandlers = null;
		
		/// <summary>
		/// Marks whether the first read of CustomHandlers has run its load; setting CustomHandlers
		/// to null resets it.
		/// </summary>
		private bool _customHandlersLoaded = false;
		
		/// <summary>
		/// Public, so other code can request one reload on the next read of CustomHandlers;
		/// HandlerLinks sets it before it enumerates.
		/// </summary>
		public bool customHandlersStale = false;
		
		/// <summary>
		/// Ensures that AssignCustomHandlers runs only for the first non-null assignment in this
		/// instance's lifetime.
		/// </summary>
		private bool _customHandlersAssigned = false;
		
		/// <summary>
		/// Cached list of the Application of each live handler, rebuilt by the HandlerLinks getter.
		/// </summary>
		private List<ApplicationEntity> _handlerLinks = null;
		
		public bool handlerLinksDirty = false;
		
		private ScriptibleEntity[] _parents = null;
		
		private ScriptibleEntity[] _children = null;
		
		private System.WeakReference _ownerRecord = null;

		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord15(this);
		}

		/// <summary>Initializes a new instance of the <see cref="FileCustomVideoStream" /> class.</summary>
		public  FileCustomVideoStream()
		{
			// EntitySet invokes the first action for each entity added and the second for each
			// entity removed, so Add, Remove, Clear and Assign all keep each handler's VideoLink
			// in step with this set.
			this._customHandlers = new EntitySet<CustomVideoHandler>(new Action<CustomVideoHandler>(this.AttachCustomHandler), new Action<CustomVideoHandler>(this.DetachCustomHandler));
			this.OnCreated();
		}

		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				PropertyChangingEventHandler h = this._propertyChanging;
				PropertyChangingEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler) System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, h3, h2);
				}
				while (h != h2);
			}
			remove
			{
				PropertyChangingEventHandler h = this._propertyChanging;
				PropertyChangingEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler) System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, h3, h2);
				}
				while (h != h2);
			}
		}

		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler h = this._propertyChanged;
				PropertyChangedEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler) System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, h3, h2);
				}
				while (h != h2);
			}
			remove
			{
				PropertyChangedEventHandler h = this._propertyChanged;
				PropertyChangedEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler) System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, h3, h2);
				}
				while (h != h2);
			}
		}

		/// <summary>
		/// The local list starts empty, so only the interceptor's BeforeAddVideo can put entries in
		/// it. If it adds any, they are passed to the data context's NotifySelectedRecords13, and
		/// each has IsDataInitializing cleared afterwards.
		/// </summary>
		private void LoadCustomHandlers(ScriptibleEntity sender,
		                         EntitySet<CustomVideoHandler> handlers,
		                         string propertyKey) 
		{
            List<CustomVideoHandler> _localList = new List<CustomVideoHandler>();
            HandlingResult _action = HandlingResult.UnHandled;
            
            if (this.interceptor != null) this.interceptor.BeforeAddVideo(this, handlers, _localList, ref _action);

            // only do rows if unhandled..
            if (_action != HandlingResult.Handled)
            {
                foreach (CustomVideoHandler _localItem in handlers)
                {
                }
            } 
		    
            if (_localList.Count > 0) 
            {
                bool _fileWasDeleted = false;
                
                FileSystemVShellDataContext.NotifySelectedRecords13(sender, _localList, propertyKey, out _fileWasDeleted);

                foreach (CustomVideoHandler item in _localList) item.IsDataInitializing = false;
            } 
            
                
		}

		
		/// <summary>
		/// Unlike LoadCustomHandlers, the list starts as a copy of the incoming set, and the
		/// interceptor receives the set by ref, so it may replace the set that the caller then
		/// assigns.
		/// </summary>
		private void AssignCustomHandlers(ScriptibleEntity sender,
		                        ref EntitySet<CustomVideoHandler> handlers,
		                        string propertyKey) 
		{
            List<CustomVideoHandler> _localList = handlers.ToList();
            HandlingResult _action = HandlingResult.UnHandled;
            
            if (this.interceptor != null) this.interceptor.BeforeRemoveVideo(this, ref handlers, _localList, ref _action);

            // only do rows if unhandled..
            if (_action != HandlingResult.Handled)
            {
                foreach (CustomVideoHandler _localItem in handlers)
                {
                }
            }         
            
            if (_localList.Count > 0) 
            {
                bool _fileWasDeleted = false;
                
                // Also called by ref, so the data context may swap the list before
                // IsDataInitializing is cleared on whatever entries it ends up holding.
                FileSystemVShellDataContext.NotifySelectedRecordsByRef13(sender, ref _localList, propertyKey, out _fileWasDeleted);

                // Clearing IsDataInitializing on each notified handler marks the end of the
                // initializing phase for these rows.
                foreach (CustomVideoHandler item in _localList) item.IsDataInitializing = false;
            } 
		}

		protected override void RaisePropertyChanging()
		{
			if ((this._propertyChanging != null))
			{
				this._propertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected override void RaisePropertyChanged(string propertyName)
		{

			if ((this._propertyChanged != null))
			{
				this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>String representation of unique record</summary>
		public override string EntityKey
		{
			get
			{
				return this.FileName.ToString();
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="FileID")]
		public override System.String  FileName
		{
			get
			{
				return this._fileName;
			}
			set
			{
				if ((this._fileName != value))
				{
					this.RaisePropertyChanging();
					this._fileName = value;
					this.RaisePropertyChanged("__390303800");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="FileCustomVideoHandler")]
		public  EntitySet<CustomVideoHandler>  CustomHandlers
		{
			// Always returns the same EntitySet that the constructor created; both loads work on
			// that instance in place.
			get
			{
				// The first read loads the constructor's set. Later reads reload only while
				// customHandlersStale is set. The flag is cleared after every read, so one stale
				// mark causes exactly one reload.
				if ((this._customHandlersLoaded == false)) 
				{
					this._customHandlersLoaded = true;
					this.LoadCustomHandlers(this, this._customHandlers, "_2076755406");
				}
				else if ((this.customHandlersStale))
				{
					this.LoadCustomHandlers(this, this._customHandlers, "_2076755406");
				}
				this.customHandlersStale = false;
				return this._customHandlers;
			}
			set
			{
				// Null does not store null. It empties the set and marks it unloaded, so the next
				// read loads it again.
				if ((value == null))
				{
					this._customHandlersLoaded = false;
					// Clear fires DetachCustomHandler for each removed row, so every handler's
					// VideoLink is set to null.
					this._customHandlers.Clear();
				}
				else
				{
					if ((this._customHandlersAssigned == false)) 
					{
						this._customHandlersAssigned = true;
						this.AssignCustomHandlers(this, ref value, "_2076755406");
					}
						// Assign replaces the set's contents with the given handlers and fires the
						// attach and detach actions for added and removed rows. It runs on every
						// non-null assignment, not just the first.
						this._customHandlers.Assign(value);
				}
			}
		}
		/// <summary>
		/// Attach action for the EntitySet: it raises PropertyChanging on this stream, then points
		/// the handler back at this stream through VideoLink.
		/// </summary>
		private void AttachCustomHandler(CustomVideoHandler entity)
		{
			this.RaisePropertyChanging();
			entity.VideoLink = this;
		}
		/// <summary>
		/// Detach action: it raises PropertyChanging, then clears the handler's VideoLink.
		/// </summary>
		private void DetachCustomHandler(CustomVideoHandler entity)
		{
			this.RaisePropertyChanging();
			entity.VideoLink = null;
		}

		public List<ApplicationEntity> HandlerLinks
		{
			get
			{
					// Rebuilds when there is no cache, when the handler count differs from the
					// cached link count, or when handlerLinksDirty is set. Handlers with no
					// Application or marked deleted are skipped, so with 3 handlers and 1 deleted
					// the cache holds 2 links, 3 != 2 holds, and every later read rebuilds.
					if ((this._handlerLinks == null 
					     || (this.CustomHandlers != null 
					         && this.CustomHandlers.Count != this._handlerLinks.Count) 
					         || this.handlerLinksDirty))
				{
					this._handlerLinks = new List<ApplicationEntity>();
					
					// Assign the variable to the 'array' 
					if ((this.CustomHandlers != null))
					{
						// Setting the stale flag here makes the CustomHandlers read in the loop
						// below reload the set once before it is enumerated.
						this.customHandlersStale = true;
						foreach (CustomVideoHandler _localFile in this.CustomHandlers)
						{
							if (_localFile.Application != null 
							    && !_localFile.IsDeleted)
								this._handlerLinks.Add(_localFile.Application);
						}
					}
					// Cleared only after a rebuild, so a dirty mark forces exactly one rebuild.
					this.handlerLinksDirty = false;
				}
				return this._handlerLinks;
				}
			set
			{
				// As with Parents, only null is accepted, and it empties the cache; a non-null
				// list is ignored.
				if ((value == null))
				{
					this._handlerLinks = null;
				}
			}
		}
		/// <summary>Returns all 'Parents' assigned to this item</summary>
		public override ScriptibleEntity[]  Parents
		{
			get
			{
				if ((this._parents == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> localList = new System.Collections.Generic.List<ScriptibleEntity>();
					
					// Assign the variable to the 'array' 
					this._parents = localList.ToArray();
					
				}
				return this._parents;
			}
			set
			{
				if ((value == null))
				{
					this._parents = null;
				}
			}
		}
		/// <summary>Returns all 'Children' assigned to this item</summary>
		public override ScriptibleEntity[]  Children
		{
			get
			{
				if ((this._children == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> localList = new System.Collections.Generic.List<ScriptibleEntity>();
					
					// Children are the CustomHandlers at the time of the first read, cached. Later
					// changes to the set do not show until Children is set to null.
					if (this.CustomHandlers != null) 
                    foreach (CustomVideoHandler item in this.CustomHandlers)
                        localList.Add((ScriptibleEntity)item);
					// Assign the variable to the 'array' 
					this._children = localList.ToArray();
					
				}
				return this._children;
			}
			set
			{
				if ((value == null))
				{
					this._children = null;
				}
			}
		}
		
		public override void DetachFromParents()
		{
		}

		
		public  FileCustomVideoStream2  OwnerRecord
		{
			get
			{
				return (this._ownerRecord == null ? null : this._ownerRecord.Target as FileCustomVideoStream2);
			}
			set
			{
				this._ownerRecord = new System.WeakReference(value);
			}
		}

		/// <summary>
		/// Builds a fresh FileCustomVideoStream2, copies into it through CopyTo and returns it; the
		/// copy is attached to the context inside CopyTo.
		/// </summary>
		public FileCustomVideoStream2 CreateRecord(FileSystemVShellDataContext context, bool retainLinks)
		{
		
			FileCustomVideoStream2 localFile = new FileCustomVideoStream2();
			
			this.CopyTo(context, localFile, retainLinks);
			return localFile;
		}
		
		public void CopyTo(FileSystemVShellDataContext context, FileCustomVideoStream2 target, bool retainLinks)
		{

			// Copy all ancestors

			this.CopyBaseStateTo(target);

			// A new FileVideoStream2 is made for each copy and given this target in
			// FileVideoFiles, then filled by the FileVideoStream2 overload of CopyTo defined in
			// the base class.
			target.File = new FileVideoStream2();
			
			target.File.FileVideoFiles.Add(target);

			this.CopyTo(context, target.File, retainLinks);
			
			target.FileId = this.FileName;

            // The loop walks a snapshot array, so changes to CustomHandlers made while detaching
            // handlers do not change which rows are visited.
            foreach (CustomVideoHandler _localRow in this.CustomHandlers.ToArray())
            {
                FileCustomVideoHandler _localCopyFile;

                // IsVisited and CopyRecord make a handler reached from several parents in one copy
                // pass produce one shared copy; every later visit reuses that copy. ResetVisited
                // must clear these flags before another pass.
                if (!_localRow.IsVisited)
                {
                    // Create a new entity tree and assign
                    _localCopyFile = _localRow.CreateCopy(context, retainLinks);
                    _localRow.CopyRecord = _localCopyFile;
                _localRow.IsVisited = true;
                }
                else
                    _localCopyFile = _localRow.CopyRecord;

                // Add to copy
                target.VideoHandlers.Add(_localCopyFile);
                // Example: a handler whose Parents has length 2 is first copied through one
                // parent, giving visitCount 1, and is reused through the other, giving visitCount
                // 2. Only at that point is it detached, when links are not kept.
                _localRow.visitCount += 1;
                // When links are not kept, the handler is detached once its own visitCount
                // equals the length of its own Parents array. Its visitCount grows by one each
                // time a parent copies it.
                if (!retainLinks && 
                    (_localRow.visitCount == _localRow.Parents.Length)
                    )
                    _localRow.DetachFromParents();
            }

			// Let the database context know this one is new 
			context.FileCustomVideoStreams.Attach(target);
		}
	}
	
	/// <summary>
	/// Abstract base for handler entities that link an application to a file, with value copying
	/// and a recursive reset of the copy flags.
	/// </summary>
	public abstract class FileHandlerBase : ScriptibleEntity
	{
		public abstract event PropertyChangingEventHandler PropertyChanging;
		public abstract event PropertyChangedEventHandler PropertyChanged;
		public abstract string  ApplicationId
		{
			get;
			set;
		}
		public abstract string  FileId
		{
			get;
			set;
		}
		public abstract System.Nullable<double>  AssocWeight
		{
			get;
			set;
		}
		public abstract string  CmdLineParameters
		{
			get;
			set;
		}
		public abstract System.Nullable<bool>  RunAsAdmin
		{
			get;
			set;
		}
		public abstract SecurityEntryBase  Reference
		{
			get;
		}
		public abstract FileEntityBase2  Group
		{
			get;
		}

        /// <summary>
        /// Identity is the pair ApplicationId and FileId, each compared by string value; a null
        /// other throws NullReferenceException.
        /// </summary>
        public bool SameIdentityAs(FileHandlerBase other)
		{
			return ((this.ApplicationId == other.ApplicationId) 
						&& (this.FileId == other.FileId));
		}

        /// <summary>CopyTo across a simply inherited class</summary>
        public virtual void CopyValuesTo(FileHandlerBase target)
        {
				
			// Copy all ancestors
			
			this.CopyBaseStateTo(target);
				
			target.ApplicationId = this.ApplicationId;
			target.FileId = this.FileId;
			target.AssocWeight = this.AssocWeight;
			target.CmdLineParameters = this.CmdLineParameters;
			target.RunAsAdmin = this.RunAsAdmin;
		}
		/// <summary>Resets an entity tree so that it can be re-saved via 'attach'</summary>
		public override void ResetVisited()
		{
			// The IsVisited check stops the walk at nodes that are already reset, so a node shared
			// by several parents is reset once and cycles end.
			if ((this.IsVisited == true))
			{
					// reset copy flag
				this.IsVisited = false;
				// visitCount returns to zero so that the detach test, which compares visitCount
				// with the number of parents, starts fresh on the next copy.
				this.visitCount = 0;
					// reset all children
				foreach (ScriptibleEntity item in this.Children)
				{
					item.ResetVisited();
				}
			}
		}
	}
	
	/// <summary>
	/// Web URL handler that links an application to a FileWebUrl through weak references and copies
	/// itself into a WebUrlHandler.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(  Name="FileCustomWebUrlHandler")]
	public  class FileCustomWebUrlHandler : FileHandlerBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private PropertyChangingEventHandler _propertyChanging;
		
		private PropertyChangedEventHandler _propertyChanged;
		
		/// <summary>
		/// Both parent links are weak, so the handler does not keep its application or web URL
		/// alive; a collected parent reads as null.
		/// </summary>
		private WeakReference _application;
		
		private WeakReference _fileWebUrl;
		
		private string _applicationId;
		
		private string _fileId;
		
		private System.Nullable<double> _assocWeight;
		
		private string _cmdLineParameters;
		
		private System.Nullable<bool> _runAsAdmin;
		
		/// <summary>
		/// Target storage is split: arrays are held strongly in _targetArray, and any other object
		/// is held weakly in _targetReference.
		/// </summary>
		private WeakReference _targetReference = null;
		
		private object _targetArray = null;
		
		private ScriptibleEntity[] _parents = null;
		
		private ScriptibleEntity[] _children = null;
		
		private WeakReference _owner = null;

		private void OnCreated()
		{
			// Every construction reports the new handler to the data context through this static
			// call.
			FileSystemVShellDataContext.NotifyRecord17(this);
		}

		/// <summary>Initializes a new instance of the <see cref="FileCustomWebUrlHandler" /> class.</summary>
		public  FileCustomWebUrlHandler()
		{
			this._application = default(WeakReference);
			this._fileWebUrl = default(WeakReference);
			this.OnCreated();
		}
		public object Target
		{
			get
			{
				// An array stored in _targetArray takes precedence; otherwise the weakly held
				// object is returned, or null once it has been collected or was never set.
				if ((this._targetArray != null)) 
                    return this._targetArray; 
                else 
                    return (this._targetReference == null ? null : this._targetReference.Target); 
			}
			set
			{
				if ((value != null)) 
                {
                    // Example: assigning an int[] keeps it alive in _targetArray, while assigning
                    // a plain object stores only a weak reference and clears any array held
                    // before.
                    if (value.GetType().IsArray) 
                        this._targetArray = value; 
                    else 
                    {
                        this._targetArray = null;
		                this._targetReference = new WeakReference(value);
                    }
                } 
                else 
                {
                    // Null clears both stores, so the getter returns null.
                    this._targetArray = null;
                    this._targetReference = null;
                }
			}
		}
		/// <summary>
		/// Always false; nothing in this class sets it.
		/// </summary>
		public bool IsDeleted3
		{
			get
			{
				return false;
				}
		}

		public override event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				// Same compare-and-swap subscribe loop as in FileVideoStream.
				PropertyChangingEventHandler h = this._propertyChanging;
				PropertyChangingEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler) System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, h3, h2);
				}
				while (h != h2);
			}
			remove
			{
				PropertyChangingEventHandler h = this._propertyChanging;
				PropertyChangingEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler) System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, h3, h2);
				}
				while (h != h2);
			}
		}

		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler h = this._propertyChanged;
				PropertyChangedEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler) System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, h3, h2);
				}
				while (h != h2);
			}
			remove
			{
				PropertyChangedEventHandler h = this._propertyChanged;
				PropertyChangedEventHandler h2;
				do
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler) System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, h3, h2);
				}
				while (h != h2);
			}
		}

		/// <summary>
		/// Virtual, so subclasses can change how setters notify; it reuses the shared empty-name
		/// args.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this._propertyChanging != null))
			{
				this._propertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{

			if ((this._propertyChanged != null))
			{
				this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>String representation of unique record</summary>
		public override string EntityKey
		{
			get
			{
				// Joins the two ids with a colon, so ApplicationId "A" and FileId "F" give "A:F".
				// It throws NullReferenceException if either id is null.
				return (this.ApplicationId.ToString() +
							 (":" +
										this.FileId.ToString()));
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="ApplicationID")]
		public override System.String  ApplicationId
		{
			get
			{
				return this._applicationId;
			}
			set
			{
				if ((this._applicationId != value))
				{
					this.SendPropertyChanging();
					this._applicationId = value;
					this.SendPropertyChanged("__189434894");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="FileID")]
		public override System.String  FileId
		{
			get
			{
				return this._fileId;
			}
			set
			{
				if ((this._fileId != value))
				{
					this.SendPropertyChanging();
					this._fileId = value;
					this.SendPropertyChanged("__390303800");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="AssocWeight")]
		public override System.Nullable<double>  AssocWeight
		{
			get
			{
				return this._assocWeight;
			}
			set
			{
				// The lifted != on double? treats two nulls as equal; NaN never equals NaN, so
				// assigning NaN over NaN still raises both events.
				if ((Nullable<double>)this._assocWeight != value)
				{
					this.SendPropertyChanging();
					this._assocWeight = value;
					this.SendPropertyChanged("__1486825202");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="CmdLineParameters")]
		public override System.String  CmdLineParameters
		{
			get
			{
				return this._cmdLineParameters;
			}
			set
			{
				if ((this._cmdLineParameters != value))
				{
					this.SendPropertyChanging();
					this._cmdLineParameters = value;
					this.SendPropertyChanged("__433524127");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMemberAttribute(  Name="RunAsAdmin")]
		public override System.Nullable<bool>  RunAsAdmin
		{
			get
			{
				return this._runAsAdmin;
			}
			set
			{
				if ((this._runAsAdmin != value))
				{
					this.SendPropertyChanging();
					this._runAsAdmin = value;
					this.SendPropertyChanged("_889596124");
				}
			}
		}
		
		public  ApplicationEntity  Application
		{
			get
			{
				return (this._application == null ? null : this._application.Target as ApplicationEntity);
				}
			set
			{
				// The link changes when it goes from null to a value, from a value to null, or to
				// a different object. A collected target reads as null, so assigning any object
				// after collection counts as a change.
				if (((this._application == null && value != null) 
							|| (this._application != null 
										&& ((value == null) 
													|| ((this._application.Target as ApplicationEntity) != value))))) 
				{
					this.SendPropertyChanging();
					// Null is stored as a null reference rather than as a WeakReference to null.
					this._application = (value != null ? new WeakReference(value) : null);
					this.SendPropertyChanged("__1933373991");
				}
			}
		}

        /// <summary>Read-Only Property returning the application</summary>
		public override SecurityEntryBase Reference
		{
			get
			{
				// Exposes Application through the base type, so it is null whenever Application
				// is.
				return this.Application;
			}
		}
		
		
		public  FileWebUrl  Group2
		{
			get
			{
				return (this._fileWebUrl == null ? null : this._fileWebUrl.Target as FileWebUrl);
				}
			set
			{
				if (((this._fileWebUrl == null && value != null) 
							|| (this._fileWebUrl != null 
										&& ((value == null) 
													|| ((this._fileWebUrl.Target as FileWebUrl) != value))))) 
				{
					this.SendPropertyChanging();
					this._fileWebUrl = (value != null ? new WeakReference(value) : null);
					this.SendPropertyChanged("_1513135462");
				}
			}
		}
		/// <summary>
		/// Always null for this class; its FileWebUrl parent is exposed only through Group2.
		/// </summary>
		public override FileEntityBase2 Group
		{
			get
			{
				return null;
			}
		}
		/// <summary>Returns all 'Parents' assigned to this item</summary>
		public override ScriptibleEntity[]  Parents
		{
			get
			{
				if ((this._parents == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> localList = new System.Collections.Generic.List<ScriptibleEntity>();
					
					// Parents are the Application and the Group2 web URL at the time of first
					// read, in that order; either one is left out when null. The array stays
					// cached until Parents is set to null.
					if ((this.Application != null)) localList.Add((ScriptibleEntity)this.Application);
					if ((this.Group2 != null)) localList.Add((ScriptibleEntity)this.Group2);
							
					// Assign the variable to the 'array' 
					this._parents = localList.ToArray();
					
				}
				return this._parents;
			}
			set
			{
				if ((value == null))
				{
					this._parents = null;
				}
			}
		}
		/// <summary>Returns all 'Children' assigned to this item</summary>
		public override ScriptibleEntity[]  Children
		{
			get
			{
				if ((this._children == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> localList = new System.Collections.Generic.List<ScriptibleEntity>();
					
					// Assign the variable to the 'array' 
					this._children = localList.ToArray();
					
				}
				return this._children;
			}
			set
			{
				if ((value == null))
				{
					this._children = null;
				}
			}
		}
		
		/// <summary>
		/// For each parent, the handler is first removed from that parent's collection while the
		/// link still resolves, and then the link is cleared. A parent that is already null or
		/// collected is skipped.
		/// </summary>
		public override void DetachFromParents()
		{
				if (this.Application != null)
				{
				this.Application.WebUrlHandlers.Remove(this);
				this.Application = null;
				}
				if (this.Group2 != null)
				{
				this.Group2.FileCustomWebUrlHandlers.Remove(this);
				this.Group2 = null;
				}
		}

		
		public  WebUrlHandler  Owner
		{
			get
			{
				return (this._owner == null ? null : this._owner.Target as WebUrlHandler);
			}
			set
			{
				// A null value is wrapped too, so Owner reads null after setting null.
				this._owner = new System.WeakReference(value);
			}
		}

		/// <summary>
		/// Creates a new WebUrlHandler, fills it and attaches it through CopyTo; retainLinks is
		/// passed along but the copy carries no parent links.
		/// </summary>
		public WebUrlHandler Copy(FileSystemVShellDataContext context, bool retainLinks)
		{
		
			WebUrlHandler localFile = new WebUrlHandler();
			
			this.CopyTo(context, localFile, retainLinks);
			return localFile;
		}
		
		public void CopyTo(FileSystemVShellDataContext context, WebUrlHandler target, bool retainLinks)
		{

			this.CopyBaseStateTo(target);

			// Only the five scalar values are copied; Application, Group2 and Target stay unset on
			// the new record.
			target.ApplicationId = this.ApplicationId;
			target.FileId = this.FileId;
			target.AssocWeight = this.AssocWeight;
			target.CmdLineParameters = this.CmdLineParameters;
			target.RunAsAdmin = this.RunAsAdmin;

			// Let the database context know this one is new 
			context.FileCustomWebUrlHandlers.Attach(target);
		}
	}
	
	/// <summary>
	/// Abstract base for keyed file items with path, folder, tag and checksum, offering key
	/// comparison, value copying and the recursive reset of the copy flags.
	/// </summary>
	public abstract class FileItemBase2 : ScriptibleEntity
	{
		public abstract event PropertyChangingEventHandler PropertyChanging;
		public abstract event PropertyChangedEventHandler PropertyChanged;
		public abstract string  KeyName
		{
			get;
			set;
		}
		public abstract string  Path
		{
			get;
			set;
		}
		public abstract string  Folder
		{
			get;
			set;
		}
		public abstract string  Tag
		{
			get;
			set;
		}
		public abstract string  Checksum
		{
			get;
			set;
		}
		public abstract FileEntity  Handler
		{
			get;
		}
		public abstract RecordBase  Link
		{
			get;
		}

        /// <summary>
        /// Two items match when their KeyName strings are equal by value; the other fields are
        /// ignored, and a null other throws NullReferenceException.
        /// </summary>
        public bool SameKeyAs(FileItemBase2 other)
		{
			return ((this.KeyName == other.KeyName));
		}
        
        /// <summary>CopyTo across a simply inherited class</summary>
        public virtual void CopyValuesTo(FileItemBase2 target)
        {
				
			// Copy all ancestors
			
			this.CopyBaseStateTo(target);
				
			// The five scalar values go through the abstract setters; the Handler and Link
			// references are not copied.
			target.KeyName = this.KeyName;
			target.Path = this.Path;
			target.Folder = this.Folder;
			target.Tag = this.Tag;
			target.Checksum = this.Checksum;
		}
		/// <summary>Resets an entity tree so that it can be re-saved via 'attach'</summary>
		public override void ResetVisited()
		{
			// As in FileHandlerBase, only visited nodes reset themselves and recurse, so a shared
			// child is reset once and cycles terminate.
			if ((this.IsVisited == true))
			{
					// reset copy flag
				this.IsVisited = false;
				this.visitCount = 0;
					// reset all children
				foreach (ScriptibleEntity item in this.Children)
				{
					item.ResetVisited();
				}
			}
		}
	
	}
}
#pragma warning restore 1591
