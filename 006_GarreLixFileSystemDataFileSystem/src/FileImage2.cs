/*
 * Defines data-contract entities for image files that report property changes, load their child
 * handler sets on demand and turn themselves into records attached to a data context. FileImage2
 * holds image metadata, and every setter that sees a new value raises PropertyChanging and then
 * PropertyChanged. Its EntitySet of CustomImageHandler children uses attach and detach callbacks
 * to set each child's VideoLink back-reference. Reads of CustomImageHandlers go through
 * OnDetailAdding and an optional ChangeHandler, and ImageSources and Children are derived from
 * that set. FileImageExif2 adds camera and GPS fields, and its CopyToRecord first builds a
 * FileImage through the base copy. The abstract extension classes copy their properties onto
 * records and reset them to null.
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

	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileImage")]
	public partial class FileImage2 : AccessKeyEntry, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Shared by all instances and passed on every PropertyChanging raise, so listeners are
		/// never told which property is about to change.
		/// </summary>
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		private string fileName;
		private string imageTitle;
		private string imageSubject;
		private string imageTakenOn;
		private System.Nullable<double> imageRating;
		private string imageUri;
		private string imageAuthor;
		private string imageComments;
		private string imageCopyright;
		private System.Data.Linq.Binary imageData;
		private System.Nullable<double> imageHeight;
		private string imageKeywords;
		private System.Nullable<double> imageWidth;
		/// <summary>
		/// Runs from the constructor after customImageHandlers exists, so NotifyRecord27 receives
		/// an instance whose handler set is already built.
		/// </summary>
		private void OnCreated()
		{
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.NotifyRecord27(this);
		}
		/// <summary>
		/// Gives ChangeHandler, if set, the chance to process the set and put items into
		/// deletedItems; the result it returns does not change what happens afterwards here. Only
		/// when deletedItems is non-empty are the items passed to NotifySelectedRecords11 with
		/// sender and memberName, and each then has IsDataInitializing cleared. With no
		/// ChangeHandler, deletedItems stays empty and no notification is sent.
		/// </summary>
		private void OnDetailAdding(ScriptibleEntity sender, EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler> entities, string memberName)
		{
			// Starts empty and is filled only by ChangeHandler.OnDetailAdding.
			System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler> deletedItems = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler>();
			// Defaults to UnHandled, so a missing handler, or one that leaves result alone, takes
			// the else branch.
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
			{
				this.ChangeHandler.OnDetailAdding(this, entities, deletedItems, ref result);
			}
			if(result == global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Handled)
			{
			}
			else
			{
				System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler> current = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler>(entities);
			}
			if((deletedItems.Count > 0))
			{
				bool handled;
				// The out flag is not read afterwards; the loop below runs regardless of its
				// value.
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.NotifySelectedRecords11(
					sender, deletedItems, memberName, out handled);
				foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler item in deletedItems)
				{
					// Cleared only after the notification call, so during that call each item
					// still carries whatever IsDataInitializing value it had before.
					item.IsDataInitializing = false;
				}
			}
		}
		/// <summary>
		/// Unlike OnDetailAdding, deletedItems starts as a snapshot of the incoming set, so every
		/// item of a non-empty assignment reaches NotifySelectedRecordsByRef11 unless ChangeHandler
		/// removes it. The handler takes entities by ref, so the caller's value becomes whatever
		/// set the handler leaves. Example: assigning a set of 3 handlers with no ChangeHandler
		/// sends all 3 to the notifier, then clears IsDataInitializing on each item of the list it
		/// hands back.
		/// </summary>
		private void OnDetailAssigning(ScriptibleEntity sender, ref EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler> entities, string memberName)
		{
			// ToList copies the items into a new list, so later changes to entities do not alter
			// it.
			System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler> deletedItems = entities.ToList();
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result = global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
				this.ChangeHandler.OnDetailAssigning(this, ref entities, deletedItems, ref result);
			if (result == global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult.Handled)
			{
			}
			else
			{
				System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler> current = new System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler>(entities);
			}
			if (deletedItems.Count > 0)
			{
				bool handled;
				// Passed by ref, so the loop below walks the list the notifier leaves, which may
				// be a different instance.
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.NotifySelectedRecordsByRef11(sender, ref deletedItems, memberName, out handled);
				foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler item in deletedItems)
					item.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Both events are overridden again in FileImageExif2; each class raises its own events
		/// through its own RaisePropertyChanging and RaisePropertyChanged overrides.
		/// </summary>
		public override event PropertyChangingEventHandler PropertyChanging;
		public override event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Called by every setter before the field changes and by the handler set's attach and
		/// detach callbacks.
		/// </summary>
		protected override void RaisePropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		/// <summary>
		/// A new args object per call carries the property name, which each setter passes as a
		/// literal.
		/// </summary>
		protected override void RaisePropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// ToString on a string returns the same text, so the key is exactly the FileName value.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				// The key is the FileID primary key column, exposed as FileName.
				return this.FileName.ToString();
			}
		}
		/// <summary>
		/// Optional hook; when null, OnDetailAdding and OnDetailAssigning go straight to their
		/// default handling.
		/// </summary>
		public ChangeHandlerBase6 ChangeHandler = null;
		/// <summary>
		/// Each isDeferred...Run flag lets its TryRunDeferred method call the matching delegate at
		/// most once, until the flag is reset through the public IsDeferred...Run setter.
		/// </summary>
		private bool isDeferredLoaderRun = false;
		public Action<FileImage2> DeferredLoader = null;
		private bool isDeferredRefresherRun = false;
		public Action<FileImage2> DeferredRefresher = null;
		private bool isDeferredSaverRun = false;
		public Action<FileImage2> DeferredSaver = null;
		/// <summary>
		/// Created once in the constructor and never replaced; the setter clears or assigns into
		/// this same instance, so references returned by the getter stay in use.
		/// </summary>
		private EntitySet<CustomImageHandler> customImageHandlers = null;
		/// <summary>
		/// False until the first getter read runs OnDetailAdding; a null assignment resets it, so
		/// the next read runs OnDetailAdding again.
		/// </summary>
		private bool customImageHandlersLoaded = false;
		public bool CustomImageHandlersStale = false;
		/// <summary>
		/// Set by the first non-null assignment and never reset here, so OnDetailAssigning runs
		/// only for the first non-null value ever assigned.
		/// </summary>
		private bool customImageHandlersAssigned = false;
		/// <summary>
		/// Cache built by the ImageSources getter; null means not yet built.
		/// </summary>
		private System.Collections.Generic.List<ApplicationEntity> imageSources = null;
		public bool ImageSourcesStale = false;
		/// <summary>
		/// Filled lazily by Parents and Children; setting either property to null is the only way
		/// here to force a rebuild.
		/// </summary>
		private ScriptibleEntity[] parents = null;
		private ScriptibleEntity[] children = null;
		/// <summary>
		/// Held weakly, so OwnerRecord does not keep its record alive, and the getter returns null
		/// once the target is collected.
		/// </summary>
		private System.WeakReference ownerRecordRef = null;
		/// <summary>
		/// The set's two callbacks run as items are added to or removed from it, which keeps each
		/// child's VideoLink pointing at this entity.
		/// </summary>
		public FileImage2()
		{
			this.customImageHandlers = new EntitySet<CustomImageHandler>(new Action<CustomImageHandler>(this.AttachCustomImageHandler), new Action<CustomImageHandler>(this.DetachCustomImageHandler));
			OnCreated();
		}
		/// <summary>
		/// Serialized under the name FileID; string inequality compares text, so assigning equal
		/// text raises no events.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
		public override string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				// Every setter here follows one pattern: compare, raise PropertyChanging, store,
				// then raise PropertyChanged with the property name; an equal value changes
				// nothing and raises nothing.
				if ((this.fileName != value))
				{
					this.RaisePropertyChanging();
					this.fileName = value;
					this.RaisePropertyChanged("FileName");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ImageTitle")]
		public string ImageTitle
		{
			get
			{
				return this.imageTitle;
			}
			set
			{
				if ((this.imageTitle != value))
				{
					this.RaisePropertyChanging();
					this.imageTitle = value;
					this.RaisePropertyChanged("ImageTitle");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ImageSubject")]
		public string ImageSubject
		{
			get
			{
				return this.imageSubject;
			}
			set
			{
				if ((this.imageSubject != value))
				{
					this.RaisePropertyChanging();
					this.imageSubject = value;
					this.RaisePropertyChanged("ImageSubject");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ImageTakenOn")]
		public string ImageTakenOn
		{
			get
			{
				return this.imageTakenOn;
			}
			set
			{
				if ((this.imageTakenOn != value))
				{
					this.RaisePropertyChanging();
					this.imageTakenOn = value;
					this.RaisePropertyChanged("ImageTakenOn");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ImageRating")]
		public System.Nullable<double> ImageRating
		{
			get
			{
				return this.imageRating;
			}
			set
			{
				// Nullable comparison treats null and null as equal but null and 0 as different,
				// so switching between null and 0 still raises both events.
				if ((this.imageRating != value))
				{
					this.RaisePropertyChanging();
					this.imageRating = value;
					this.RaisePropertyChanged("ImageRating");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ImageUri")]
		public string ImageUri
		{
			get
			{
				return this.imageUri;
			}
			set
			{
				if ((this.imageUri != value))
				{
					this.RaisePropertyChanging();
					this.imageUri = value;
					this.RaisePropertyChanged("ImageUri");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ImageAuthor")]
		public string ImageAuthor
		{
			get
			{
				return this.imageAuthor;
			}
			set
			{
				if ((this.imageAuthor != value))
				{
					this.RaisePropertyChanging();
					this.imageAuthor = value;
					this.RaisePropertyChanged("ImageAuthor");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ImageComments")]
		public string ImageComments
		{
			get
			{
				return this.imageComments;
			}
			set
			{
				if ((this.imageComments != value))
				{
					this.RaisePropertyChanging();
					this.imageComments = value;
					this.RaisePropertyChanged("ImageComments");
				}
			}
		}	

		/// <summary>
		/// Setting it to false lets TryRunDeferredLoader call DeferredLoader again; setting it to
		/// true suppresses the next run without calling the delegate.
		/// </summary>
		public bool IsDeferredLoaderRun
		{
			get
			{
				return this.isDeferredLoaderRun;
			}
			set
			{
				this.isDeferredLoaderRun = value;
			}
		}

		/// <summary>
		/// Returns whether a loader is configured, not whether it ran on this call: with a delegate
		/// set, every call returns true but only the first invokes it. The flag is set after the
		/// call, so if the delegate throws, the flag stays false and the next call tries again.
		/// </summary>
		public bool TryRunDeferredLoader()
		{
			if (this.DeferredLoader != null)
			{
				if (!this.isDeferredLoaderRun)
				{
					this.DeferredLoader(this);
					this.isDeferredLoaderRun = true;
				}
				return true;
			}
			else
				return false;
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ImageCopyright")]
		public string ImageCopyright
		{
			get
			{
				return this.imageCopyright;
			}
			set
			{
				if ((this.imageCopyright != value))
				{
					this.RaisePropertyChanging();
					this.imageCopyright = value;
					this.RaisePropertyChanged("ImageCopyright");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ImageData")]
		public System.Data.Linq.Binary ImageData
		{
			get
			{
				return this.imageData;
			}
			set
			{
				if ((this.imageData != value))
				{
					this.RaisePropertyChanging();
					this.imageData = value;
					this.RaisePropertyChanged("ImageData");
				}
			}
		}

		public bool IsDeferredRefresherRun
		{
			get
			{
				return this.isDeferredRefresherRun;
			}
			set
			{
				this.isDeferredRefresherRun = value;
			}
		}
		/// <summary>
		/// Same once-only rule as TryRunDeferredLoader but with its own flag, so running the loader
		/// does not mark the refresher as run.
		/// </summary>
		public bool TryRunDeferredRefresher()
		{
			if (this.DeferredRefresher != null)
			{
				if (!this.isDeferredRefresherRun)
				{
					this.DeferredRefresher(this);
					this.isDeferredRefresherRun = true;
				}
				return true;
			}
			else
				return false;
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ImageHeight")]
		public System.Nullable<double> ImageHeight
		{
			get
			{
				return this.imageHeight;
			}
			set
			{
				if ((this.imageHeight != value))
				{
					this.RaisePropertyChanging();
					this.imageHeight = value;
					this.RaisePropertyChanged("ImageHeight");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ImageKeywords")]
		public string ImageKeywords
		{
			get
			{
				return this.imageKeywords;
			}
			set
			{
				if ((this.imageKeywords != value))
				{
					this.RaisePropertyChanging();
					this.imageKeywords = value;
					this.RaisePropertyChanged("ImageKeywords");
				}
			}
		}		

		public bool IsDeferredSaverRun
		{
			get
			{
				return this.isDeferredSaverRun;
			}
			set
			{
				this.isDeferredSaverRun = value;
			}
		}
		/// <summary>
		/// Same once-only rule again, with its own flag.
		/// </summary>
		public bool TryRunDeferredSaver()
		{
			if (this.DeferredSaver != null)
			{
				if (!this.isDeferredSaverRun)
				{
					this.DeferredSaver(this);
					this.isDeferredSaverRun = true;
				}
				return true;
			}
			else
				return false;
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ImageWidth")]
		public System.Nullable<double> ImageWidth
		{
			get
			{
				return this.imageWidth;
			}
			set
			{
				if ((this.imageWidth != value))
				{
					this.RaisePropertyChanging();
					this.imageWidth = value;
					this.RaisePropertyChanged("ImageWidth");
				}
			}
		}		
		
		/// <summary>
		/// Serialized as FileCustomImageHandler. OnDetailAdding and OnDetailAssigning receive the
		/// same fixed memberName string on every call and forward it to the notification methods.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileCustomImageHandler")]
		public EntitySet<CustomImageHandler> CustomImageHandlers
		{
			get
			{
				// The first read keeps the set built in the constructor, which
				// OnDetailAdding fills. Later reads refill the same set only when
				// CustomImageHandlersStale is set, and every read clears that flag.
				if ((this.customImageHandlersLoaded == false))
				{
					this.customImageHandlersLoaded = true;
					// The flag is set before the call, so a read of this property from inside
					// OnDetailAdding sees the set as loaded and does not take this branch again.
					this.OnDetailAdding(this, this.customImageHandlers, "__492322991");
				}
				else
					if (this.CustomImageHandlersStale)
					{
						this.OnDetailAdding(this, this.customImageHandlers, "__492322991");
					}
				this.CustomImageHandlersStale = false;
				return this.customImageHandlers;
			}
			set
			{
				// A null assignment empties the same set in place, which runs
				// DetachCustomImageHandler for each item, and marks it unloaded so the next read
				// runs OnDetailAdding again.
				if ((value == null))
				{
					this.customImageHandlersLoaded = false;
					this.customImageHandlers.Clear();
				}
				else
				{
					if ((this.customImageHandlersAssigned == false))
					{
						this.customImageHandlersAssigned = true;
						// The handler may replace value through the ref before Assign copies its
						// items.
						this.OnDetailAssigning(this, ref value, "__492322991");
					}
					// Assign puts the items of value into the existing set rather than adopting
					// value itself, so the attach and detach callbacks run for the items added and
					// removed.
					this.customImageHandlers.Assign(value);
				}
			}
		}

		/// <summary>
		/// Raises PropertyChanging on this entity before the child is linked, so listeners hear of
		/// the change before the child points here.
		/// </summary>
		private void AttachCustomImageHandler(global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler entity)
		{
			this.RaisePropertyChanging();
			entity.VideoLink = this;
		}
		
		private void DetachCustomImageHandler(global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler entity)
		{
			this.RaisePropertyChanging();
			entity.VideoLink = null;
		}

		/// <summary>
		/// Rebuilt when there is no cache, when the handler count differs from the cached count, or
		/// when ImageSourcesStale is set. Example: 3 handlers, one IsDeleted and one without an
		/// ImageLink, give a list of 1; the next read compares 3 against 1 and rebuilds again.
		/// </summary>
		public System.Collections.Generic.List<ApplicationEntity> ImageSources
		{
			get
			{
				if (this.imageSources == null || this.CustomImageHandlers != null && this.CustomImageHandlers.Count != this.imageSources.Count || this.ImageSourcesStale)
				{
					this.imageSources = new System.Collections.Generic.List<ApplicationEntity>();
					if (this.CustomImageHandlers != null)
					{
						// Setting the stale flag before the foreach makes the CustomImageHandlers
						// read in the loop header refill the set through OnDetailAdding, and that
						// read clears the flag again.
						this.CustomImageHandlersStale = true;						
						foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler record in this.CustomImageHandlers)
						{							
							// Handlers with no ImageLink or flagged IsDeleted are left out, so the
							// list can be shorter than the handler set.
							if (record.ImageLink != null && !record.IsDeleted)
								this.imageSources.Add(record.ImageLink);
						}
					}
					// Cleared only when a rebuild has happened.
					this.ImageSourcesStale = false;
				}
				return this.imageSources;
			}
			set
			{
				// Only null has an effect: it drops the cache so the next read rebuilds it, and
				// any other value is ignored.
				if (value == null)
					this.imageSources = null;
			}
		}
			
		/// <summary>
		/// This entity reports no parents: the first read caches an empty array, and later reads
		/// return that same array until the property is set to null.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (this.parents == null)
				{
					System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
					this.parents = list.ToArray();
				}
				return this.parents;
			}
			set
			{
				if (value == null)
					this.parents = null;
			}
		}
		
		/// <summary>
		/// A snapshot of the handler set taken at the first read, so handlers added later do not
		/// appear until Children is set to null. The read goes through the CustomImageHandlers
		/// getter, so it can trigger the first OnDetailAdding.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if (this.children == null)
				{
					System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
					foreach (global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler record in this.CustomImageHandlers)
						list.Add(record);
					this.children = list.ToArray();
				}
				return this.children;
			}
			set
			{
				if (value == null)
					this.children = null;
			}
		}		
		
		/// <summary>
		/// Empty override; calling it on this entity has no effect.
		/// </summary>
		public override void DetachFromParents()
		{			
		}
		
		/// <summary>
		/// Every set wraps the value in a new WeakReference, including null, after which the getter
		/// returns null.
		/// </summary>
		public FileImage OwnerRecord
		{
			get
			{
				return this.ownerRecordRef == null ? 
						null : this.ownerRecordRef.Target as FileImage;
			}
			set
			{
				this.ownerRecordRef = new System.WeakReference(value);
			}
		}
		
		/// <summary>
		/// Fills the new FileImage through CopyToRecord, so the returned record is already attached
		/// to dataContext.FileImages.
		/// </summary>
		public FileImage CreateRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext dataContext, bool preserveLinks)
		{
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileImage record = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileImage();
			this.CopyToRecord(dataContext, record, preserveLinks);
			return record;
		}
		
		/// <summary>
		/// Copies base state, gives the record a new PermissionRecord as Owner2 and fills it
		/// through CopyTo, maps each image field onto a record property, then adds a copy of each
		/// handler to record.Links and attaches the record. IsVisited and CopyRecord make a handler
		/// reached more than once contribute one shared copy, and visitCount counts how often it
		/// has been reached.
		/// </summary>
		public void CopyToRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext dataContext, global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileImage record, bool preserveLinks)
		{
			this.CopyBaseStateTo(record);
			record.Owner2 = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.PermissionRecord();
			// Added before CopyTo runs, so CopyTo receives an Owner2 whose Snapshots already holds
			// the record.
			record.Owner2.Snapshots.Add(record);
			CopyTo(dataContext, record.Owner2, preserveLinks);
			record.FileId = this.FileName;
			record.Label = this.ImageTitle;
			record.Location = this.ImageSubject;
			record.Revision = this.ImageTakenOn;
			record.Priority = this.ImageRating;
			record.Checksum = this.ImageUri;
			record.Description = this.ImageAuthor;
			record.Caption = this.ImageComments;
			record.Owner = this.ImageCopyright;
			record.Payload = this.ImageData;
			record.Size = this.ImageHeight;
			record.Note = this.ImageKeywords;
			record.Score = this.ImageWidth;
			// Copying the handlers to an array reads CustomImageHandlers once and gives the loop a
			// fixed snapshot, even if DetachFromParents or the copies change the set.
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler[] handlers = System.Linq.Enumerable.ToArray(this.CustomImageHandlers);
			foreach(global::GarreLix.FileSystem.Data.FileSystemVShellDB.CustomImageHandler handler in handlers)
			{
				global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomImageHandler handlerCopy;
				
				// The first visit creates the copy and stores it on the handler; later visits
				// reuse CopyRecord. These flags are not reset here.
				if ((handler.IsVisited == false))
				{
					handlerCopy = handler.CreateCopy(dataContext, preserveLinks);
					handler.CopyRecord = handlerCopy;
					handler.IsVisited = true;
				}
				else
					handlerCopy = handler.CopyRecord;
				record.Links.Add(handlerCopy);
				// Counts every visit, including reuse of a cached copy; for a handler with 2
				// parents, the count reaches 2 on the second visit.
				handler.visitCount = handler.visitCount + 1;
				// When links are not preserved, a handler is detached from its parents only once
				// its own visitCount matches the number of its own parents.
				if (preserveLinks == false)
					if (handler.visitCount == handler.Parents.Length )
						handler.DetachFromParents();
			}
			// Runs last, after every field and link on the record is set.
			dataContext.FileImages.Attach(record);
		}
		
	}

	/// <summary>
	/// Adds camera and GPS string properties on top of IFileImageDataExt. CopyTo and CopyToRecord
	/// run the base copy before setting the nine added values, and ResetProperties nulls them after
	/// the base reset.
	/// </summary>
	public abstract class IFileImageExifDataExt : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileImageDataExt {
		
		public abstract string CameraModelEx { get; set; }
		public abstract string CameraManufacturerEx { get; set; }
		public abstract string GPSAltitudeEx { get; set; }
		public abstract string GPSAltitudeRefEx { get; set; }
		public abstract string GPSLatitudeEx { get; set; }
		public abstract string GPSLatitudeRefEx { get; set; }
		public abstract string GPSLongitudeEx { get; set; }
		public abstract string GPSLongitudeRefEx { get; set; }
		public abstract string GPSTimeStampEx { get; set; }		
		
		public virtual void CopyTo(IFileImageExifDataExt item) {
			// The base copy runs first, so the inherited fields are set before the nine added
			// values.
			base.CopyImageDataTo(item);
			item.CameraModelEx = this.CameraModelEx;
			item.CameraManufacturerEx = this.CameraManufacturerEx;
			item.GPSAltitudeEx = this.GPSAltitudeEx;
			item.GPSAltitudeRefEx = this.GPSAltitudeRefEx;
			item.GPSLatitudeEx = this.GPSLatitudeEx;
			item.GPSLatitudeRefEx = this.GPSLatitudeRefEx;
			item.GPSLongitudeEx = this.GPSLongitudeEx;
			item.GPSLongitudeRefEx = this.GPSLongitudeRefEx;
			item.GPSTimeStampEx = this.GPSTimeStampEx;
		}

		/// <summary>
		/// Each Ex property goes to the property of the same name without the suffix.
		/// </summary>
		public virtual void CopyToRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileImageExif2 record) {
			base.CopyImageDataToEntity(record);
			record.CameraModel = this.CameraModelEx;
			record.CameraManufacturer = this.CameraManufacturerEx;
			record.GPSAltitude = this.GPSAltitudeEx;
			record.GPSAltitudeRef = this.GPSAltitudeRefEx;
			record.GPSLatitude = this.GPSLatitudeEx;
			record.GPSLatitudeRef = this.GPSLatitudeRefEx;
			record.GPSLongitude = this.GPSLongitudeEx;
			record.GPSLongitudeRef = this.GPSLongitudeRefEx;
			record.GPSTimeStamp = this.GPSTimeStampEx;

		}

		/// <summary>
		/// The base reset runs first, then the nine added properties are set to null.
		/// </summary>
		public override void ResetProperties() {
			base.ResetProperties();
			this.CameraModelEx = null;
			this.CameraManufacturerEx = null;
			this.GPSAltitudeEx = null;
			this.GPSAltitudeRefEx = null;
			this.GPSLatitudeEx = null;
			this.GPSLatitudeRefEx = null;
			this.GPSLongitudeEx = null;
			this.GPSLongitudeRefEx = null;
			this.GPSTimeStampEx = null;
		}
	}

	/// <summary>
	/// Declares its own fileName, parents, children, ownerRecordRef and events, so its FileName,
	/// Parents, Children, OwnerRecord and events use this storage rather than FileImage2's fields.
	/// FileImage2's constructor runs first, so each new instance triggers NotifyRecord27 and then
	/// NotifyRecord29.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileImageExif")]
	public class FileImageExif2 : FileImage2, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		private string fileName;
		private string cameraModel;
		private string cameraManufacturer;
		private string gpsAltitude;
		private string gpsAltitudeRef;
		private string gpsLatitude;
		private string gpsLatitudeRef;
		private string gpsLongitude;
		private string gpsLongitudeRef;
		private string gpsTimeStamp;
		/// <summary>
		/// Private and separate from FileImage2.OnCreated; the base constructor has already run
		/// that one before this runs.
		/// </summary>
		private void OnCreated()
		{
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.NotifyRecord29(this);
		}
		
		public override event PropertyChangingEventHandler PropertyChanging;
		public override event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Because these are overrides, setters inherited from FileImage2 also raise this class's
		/// events on an Exif instance.
		/// </summary>
		protected override void RaisePropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		protected override void RaisePropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		public override string EntityKey
		{
			get
			{
				// Keyed by FileName, as the base class is. FileName must be set before the key is
				// read, or this throws.
				return this.FileName.ToString();
			}
		}
		
		private ScriptibleEntity[] parents = null;
		private ScriptibleEntity[] children = null;
		private System.WeakReference ownerRecordRef = null;
		/// <summary>
		/// Runs after FileImage2's constructor, so the inherited handler set already exists.
		/// </summary>
		public FileImageExif2()
		{
			OnCreated();
		}		
		/// <summary>
		/// Reads and writes through FileName, including those in inherited FileImage2 code such as
		/// its CopyToRecord, use this class's field.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
		public override string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				if ((this.fileName != value))
				{
					this.RaisePropertyChanging();
					this.fileName = value;
					this.RaisePropertyChanged("FileName");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="CameraModel")]
		public string CameraModel
		{
			get
			{
				return this.cameraModel;
			}
			set
			{
				if ((this.cameraModel != value))
				{
					this.RaisePropertyChanging();
					this.cameraModel = value;
					this.RaisePropertyChanged("CameraModel");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="CameraManufacturer")]
		public string CameraManufacturer
		{
			get
			{
				return this.cameraManufacturer;
			}
			set
			{
				if ((this.cameraManufacturer != value))
				{
					this.RaisePropertyChanging();
					this.cameraManufacturer = value;
					this.RaisePropertyChanged("CameraManufacturer");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="GPSAltitude")]
		public string GPSAltitude
		{
			get
			{
				return this.gpsAltitude;
			}
			set
			{
				if ((this.gpsAltitude != value))
				{
					this.RaisePropertyChanging();
					this.gpsAltitude = value;
					this.RaisePropertyChanged("GPSAltitude");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="GPSAltitudeRef")]
		public string GPSAltitudeRef
		{
			get
			{
				return this.gpsAltitudeRef;
			}
			set
			{
				if ((this.gpsAltitudeRef != value))
				{
					this.RaisePropertyChanging();
					this.gpsAltitudeRef = value;
					this.RaisePropertyChanged("GPSAltitudeRef");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="GPSLatitude")]
		public string GPSLatitude
		{
			get
			{
				return this.gpsLatitude;
			}
			set
			{
				if ((this.gpsLatitude != value))
				{
					this.RaisePropertyChanging();
					this.gpsLatitude = value;
					this.RaisePropertyChanged("GPSLatitude");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="GPSLatitudeRef")]
		public string GPSLatitudeRef
		{
			get
			{
				return this.gpsLatitudeRef;
			}
			set
			{
				if ((this.gpsLatitudeRef != value))
				{
					this.RaisePropertyChanging();
					this.gpsLatitudeRef = value;
					this.RaisePropertyChanged("GPSLatitudeRef");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="GPSLongitude")]
		public string GPSLongitude
		{
			get
			{
				return this.gpsLongitude;
			}
			set
			{
				if ((this.gpsLongitude != value))
				{
					this.RaisePropertyChanging();
					this.gpsLongitude = value;
					this.RaisePropertyChanged("GPSLongitude");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="GPSLongitudeRef")]
		public string GPSLongitudeRef
		{
			get
			{
				return this.gpsLongitudeRef;
			}
			set
			{
				if ((this.gpsLongitudeRef != value))
				{
					this.RaisePropertyChanging();
					this.gpsLongitudeRef = value;
					this.RaisePropertyChanged("GPSLongitudeRef");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="GPSTimeStamp")]
		public string GPSTimeStamp
		{
			get
			{
				return this.gpsTimeStamp;
			}
			set
			{
				if ((this.gpsTimeStamp != value))
				{
					this.RaisePropertyChanging();
					this.gpsTimeStamp = value;
					this.RaisePropertyChanged("GPSTimeStamp");
				}
			}
		}	
		
		/// <summary>
		/// Like the base, this reports no parents and caches an empty array.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (this.parents == null)
				{
					System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
					this.parents = list.ToArray();
				}
				return this.parents;
			}
			set
			{
				if (value == null)
					this.parents = null;
			}
		}

		/// <summary>
		/// Unlike the base, this always gives an empty array; inherited handlers are not reported
		/// as children.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if (this.children == null)
				{
					System.Collections.Generic.List<ScriptibleEntity> list = new System.Collections.Generic.List<ScriptibleEntity>();
					this.children = list.ToArray();
				}
				return this.children;
			}
			set
			{
				if (value == null)
					this.children = null;
			}
		}		
		
		public override void DetachFromParents()
		{			
		}
		
		/// <summary>
		/// Hides FileImage2.OwnerRecord with its own weak reference typed as FileImageExif, so
		/// which one is used depends on the static type of the reference.
		/// </summary>
		public FileImageExif OwnerRecord
		{
			get
			{
				return this.ownerRecordRef == null ? 
						null : this.ownerRecordRef.Target as FileImageExif;
			}
			set
			{
				this.ownerRecordRef = new System.WeakReference(value);
			}
		}
		
		/// <summary>
		/// Hides the base CreateRecord; the record is attached to dataContext.FileImageExifs by
		/// CopyToRecord.
		/// </summary>
		public FileImageExif CreateRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext dataContext, bool preserveLinks)
		{
			global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileImageExif record = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileImageExif();
			this.CopyToRecord(dataContext, record, preserveLinks);
			return record;
		}
		
		/// <summary>
		/// Creates a new FileImage as record.Image and registers the record in its Subtitles. It
		/// then fills that image from this entity, which also attaches the image to
		/// dataContext.FileImages. Only after that does it copy the Exif fields onto the record and
		/// attach it.
		/// </summary>
		public void CopyToRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext dataContext, global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileImageExif record, bool preserveLinks)
		{
			this.CopyBaseStateTo(record);
			record.Image = new global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileImage();
			record.Image.Subtitles.Add(record);
			// With a FileImage argument, this call fills record.Image through the inherited
			// FileImage2 overload.
			CopyToRecord(dataContext, record.Image, preserveLinks);
			record.FileId = this.FileName;
			record.ImageTitle = this.CameraModel;
			record.ImageSubject = this.CameraManufacturer;
			record.ImageTakenOn = this.GPSAltitude;
			record.ImageUri = this.GPSAltitudeRef;
			record.ImageAuthor = this.GPSLatitude;
			record.ImageComments = this.GPSLatitudeRef;
			record.ImageCopyright = this.GPSLongitude;
			record.ImageKeywords = this.GPSLongitudeRef;
			record.ImageCaption = this.GPSTimeStamp;
			dataContext.FileImageExifs.Attach(record);
		}
	}
	
	/// <summary>
	/// Both hooks are empty virtuals, so a subclass overrides only what it needs, and leaving
	/// result untouched keeps the value the caller passed.
	/// </summary>
	public abstract class ChangeHandlerBase4: global::GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeHandlerBase9 {
		
		public virtual void OnDetailAdding(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileLibrary2 entity, EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileLibraryHandler> entities, System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileLibraryHandler> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
		}
		
		public virtual void OnDetailAssigning(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileLibrary2 entity, ref EntitySet<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileLibraryHandler> entities, System.Collections.Generic.List<global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileLibraryHandler> changes, ref global::GarreLix.FileSystem.Data.FileSystemVShellDB.HandlingResult result) {
		}
	}

	/// <summary>
	/// Adds MetaInfoEx; the copy methods run the base copy before setting MetaInfo, and the reset
	/// nulls it after the base reset.
	/// </summary>
	public abstract class IFileLibraryDataExt: global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileApplicationDataExt {
		
		public abstract string MetaInfoEx { get; set; }

		public virtual void CopyTo(IFileLibraryDataExt item) {
			base.CopyProperties(item);
			item.MetaInfoEx = this.MetaInfoEx;
		}

		public virtual void CopyToRecord(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileLibrary2 record) {
			base.CopyToApplicationData(record);
			record.MetaInfo = this.MetaInfoEx;
		}

		public override void ResetProperties() {
			base.ResetProperties();
			this.MetaInfoEx = null;
		}
	}
}
#pragma warning restore 1591
