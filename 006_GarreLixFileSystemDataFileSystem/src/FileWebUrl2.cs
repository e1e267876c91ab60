/*
 * Maps one row of FileSys.[FileWebUrl] for LINQ to SQL, with five scalar columns, a parent
 * FileBrowseable and four child sets. Each child set is filled lazily: the first read of its
 * property sets a loaded flag and runs a Process step. That step lets ChangeNotifier add records
 * and then reports any added records to a static FileSystemVShellDataContext hook. Parents and
 * Children build cached arrays that the visit-based copy walk and ResetVisited traverse. CopyTo
 * turns this entity into a FileWebUrl, copying shared children once by using IsVisited, visitCount
 * and stored copies, and, when keepOriginal is false, detaching each child after its last parent
 * has copied it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileWebUrl]")]
	public class FileWebUrl2 : FileEntityBase2, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single shared args instance, with an empty property name, is sent for every changing
		/// event of every instance.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Holds the parent row; the Parent setter keeps this reference and _fileId in step.
		/// </summary>
		private EntityRef<FileBrowseable> _parent;
		
		private string _fileId;
		
		private System.Nullable<System.DateTime> _addDate;
		
		private string _baseUrl;
		
		private string _contentUrl;
		
		private string _iconUrl;
		
		private string _linkTitle;
		
		/// <summary>
		/// The four sets are created in the constructor with attach/detach callbacks that set or
		/// clear the back-reference on each child.
		/// </summary>
		private EntitySet<WebUrlHandler> _entries;
		
		private EntitySet<WebUrlGraph> _relatedItems;
		
		private EntitySet<WebUrlGraph> _mirrors;
		
		private EntitySet<FileWebUrlIE> _ieUrls;
		#region Extensibility Method Definitions
		/// <summary>
		/// Runs at the end of the constructor, after all sets exist, and passes the new entity to
		/// the data context's static hook.
		/// </summary>
		void OnCreated()
		{
			FileSystemVShellDataContext.RaiseRecordType15Single(this);
		}
		/// <summary>
		/// Starts UnHandled with an empty change list; only a ChangeNotifier can add records or
		/// mark the result Handled. Records it adds are passed with setName to NotifyRecords18, and
		/// each then has IsDataInitializing cleared.
		/// </summary>
		private void ProcessHandlers(ScriptibleEntity sender, EntitySet<WebUrlHandler> entities, string setName)
		{
			List<WebUrlHandler> changes = new List<WebUrlHandler>();
			HandlingResult handlingResult = HandlingResult.UnHandled;
			if (ChangeNotifier != null)
				ChangeNotifier.FileWebUrlWebUrlHandlersLoading(this, entities, changes, ref handlingResult);
			if (!(handlingResult == HandlingResult.Handled))
			{
				List<WebUrlHandler> loaded = new List<WebUrlHandler>(entities);
			}
			// With no notifier, or one that adds nothing, nothing is reported.
			if ((changes.Count > 0))
			{
				bool cancel;
				FileSystemVShellDataContext.NotifyRecords18(this, changes, setName, out cancel);
				foreach (WebUrlHandler change in changes)
					change.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Same flow as ProcessHandlers for the RelatedItems set, reporting through
		/// OnEntitiesSaving07.
		/// </summary>
		private void ProcessRelatedItems(ScriptibleEntity sender, EntitySet<WebUrlGraph> entities, string setName)
		{
			List<WebUrlGraph> changes = new List<WebUrlGraph>();
			HandlingResult handlingResult = HandlingResult.UnHandled;
			if (ChangeNotifier != null)
				ChangeNotifier.FileWebUrlWebUrlGraphsLoading(this, entities, changes, ref handlingResult);
			if (!(handlingResult == HandlingResult.Handled))
			{
				List<WebUrlGraph> loaded = new List<WebUrlGraph>(entities);
			}
			if ((changes.Count > 0))
			{
				bool cancel;
				FileSystemVShellDataContext.OnEntitiesSaving07(this, changes, setName, out cancel);
				foreach (WebUrlGraph change in changes)
					change.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Same flow for the Mirrors set; it reports through the same OnEntitiesSaving07 as
		/// RelatedItems because both hold WebUrlGraph rows, but it calls a separate notifier
		/// method.
		/// </summary>
		private void ProcessMirrors(ScriptibleEntity sender, EntitySet<WebUrlGraph> entities, string setName)
		{
			List<WebUrlGraph> changes = new List<WebUrlGraph>();
			HandlingResult handlingResult = HandlingResult.UnHandled;
			if (ChangeNotifier != null)
				ChangeNotifier.FileWebUrlWebUrlGraphs2Loading(this, entities, changes, ref handlingResult);
			if (!(handlingResult == HandlingResult.Handled))
			{
				List<WebUrlGraph> loaded = new List<WebUrlGraph>(entities);
			}
			if ((changes.Count > 0))
			{
				bool cancel;
				FileSystemVShellDataContext.OnEntitiesSaving07(this, changes, setName, out cancel);
				foreach (WebUrlGraph change in changes)
					change.IsDataInitializing = false;
			}
		}
		/// <summary>
		/// Same flow for the IEUrls set, reporting through RaiseRecordType17List.
		/// </summary>
		private void ProcessIEUrls(ScriptibleEntity sender, EntitySet<FileWebUrlIE> entities, string setName)
		{
			List<FileWebUrlIE> changes = new List<FileWebUrlIE>();
			HandlingResult handlingResult = HandlingResult.UnHandled;
			if (ChangeNotifier != null)
				ChangeNotifier.FileWebUrlFileWebUrlIEsLoading(this, entities, changes, ref handlingResult);
			if (!(handlingResult == HandlingResult.Handled))
			{
				List<FileWebUrlIE> loaded = new List<FileWebUrlIE>(entities);
			}
			if ((changes.Count > 0))
			{
				bool cancel;
				FileSystemVShellDataContext.RaiseRecordType17List(this, changes, setName, out cancel);
				foreach (FileWebUrlIE change in changes)
					change.IsDataInitializing = false;
			}
		}
		#endregion
		
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Sends the shared empty-name args, so listeners learn only that some property is about to
		/// change.
		/// </summary>
		protected virtual void RaisePropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Throws if FileId is null.
		/// </summary>
		public override string EntityKey
		{
			get
			{
				return this.FileId.ToString();
			}
		}
		
		/// <summary>
		/// Optional; when null, each lazy load step adds nothing.
		/// </summary>
		public AssociationObserver ChangeNotifier = null;
		
		public object Tag = null;
		
		/// <summary>
		/// These public flags record whether each set's one-time load step has run; clearing one
		/// makes the next read of that set run the step again.
		/// </summary>
		public bool entriesLoaded = false;
		
		public bool parentLinksLoaded = false;
		
		public bool relationsLoaded = false;
		
		public bool childLinksLoaded = false;
		
		public bool mirrorsLoaded = false;
		
		public bool ieItemsLoaded = false;
		
		/// <summary>
		/// Cached relationship arrays, built on first read and discarded only when null is
		/// assigned.
		/// </summary>
		private ScriptibleEntity[] _parents = null;
		
		private ScriptibleEntity[] _children = null;
		
		/// <summary>
		/// Weak, so a stored copy can be collected, after which CachedCopy returns null.
		/// </summary>
		private System.WeakReference _cachedCopyRef = null;
		
		/// <summary>
		/// OnCreated runs last, after every set has been built.
		/// </summary>
		public FileWebUrl2()
		{
			this._parent = default(EntityRef<FileBrowseable>);
			this._entries = new EntitySet<WebUrlHandler>(new Action<WebUrlHandler>(this.attach_Entries), new Action<WebUrlHandler>(this.detach_Entries));
			this._relatedItems = new EntitySet<WebUrlGraph>(new Action<WebUrlGraph>(this.attach_RelatedItems), new Action<WebUrlGraph>(this.detach_RelatedItems));
			this._mirrors = new EntitySet<WebUrlGraph>(new Action<WebUrlGraph>(this.attach_Mirrors), new Action<WebUrlGraph>(this.detach_Mirrors));
			this._ieUrls = new EntitySet<FileWebUrlIE>(new Action<FileWebUrlIE>(this.attach_IEUrls), new Action<FileWebUrlIE>(this.detach_IEUrls));
			OnCreated();
		}
		
		/// <summary>
		/// The key is a database GUID held as a string; the setter raises events only when the
		/// value actually changes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_fileId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId
		{
			get
			{
				return this._fileId;
			}
			set
			{
				if ((this._fileId != value))
				{
					this.RaisePropertyChanging();
					this._fileId = value;
					this.RaisePropertyChanged("FileId");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.WhenChanged makes LINQ to SQL include this column in its optimistic
		/// concurrency check only when it has been modified; the columns below use the same
		/// setting.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AddDate]", Storage="_addDate", DbType="DateTime NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override System.Nullable<System.DateTime> AddDate
		{
			get
			{
				return this._addDate;
			}
			set
			{
				if ((this._addDate != value))
				{
					this.RaisePropertyChanging();
					this._addDate = value;
					this.RaisePropertyChanged("AddDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[BaseUrl]", Storage="_baseUrl", DbType="NVarChar(199) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string BaseUrl
		{
			get
			{
				return this._baseUrl;
			}
			set
			{
				if ((this._baseUrl != value))
				{
					this.RaisePropertyChanging();
					this._baseUrl = value;
					this.RaisePropertyChanged("BaseUrl");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ContentUrl]", Storage="_contentUrl", DbType="NVarChar(199) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string ContentUrl
		{
			get
			{
				return this._contentUrl;
			}
			set
			{
				if ((this._contentUrl != value))
				{
					this.RaisePropertyChanging();
					this._contentUrl = value;
					this.RaisePropertyChanged("ContentUrl");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[IconUrl]", Storage="_iconUrl", DbType="NVarChar(199) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string IconUrl
		{
			get
			{
				return this._iconUrl;
			}
			set
			{
				if ((this._iconUrl != value))
				{
					this.RaisePropertyChanging();
					this._iconUrl = value;
					this.RaisePropertyChanged("IconUrl");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[LinkTitle]", Storage="_linkTitle", DbType="NVarChar(120) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string LinkTitle
		{
			get
			{
				return this._linkTitle;
			}
			set
			{
				if ((this._linkTitle != value))
				{
					this.RaisePropertyChanging();
					this._linkTitle = value;
					this.RaisePropertyChanged("LinkTitle");
				}
			}
		}
		
		/// <summary>
		/// This row's FileId is the foreign key to the parent's Key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1470861292", Storage="_parent", ThisKey="FileId", OtherKey="Key", IsForeignKey=true)]
		public FileBrowseable Parent
		{
			get
			{
				return this._parent.Entity;
			}
			set
			{
				FileBrowseable previousValue = this._parent.Entity;
				// Also runs when the values are equal but the reference was never loaded or
				// assigned, so a first assignment of null is still recorded.
				if (((previousValue != value) 
							|| (this._parent.HasLoadedOrAssignedValue == false)))
				{
					this.RaisePropertyChanging();
					// The old parent is unlinked before the new one is stored, so the entity never
					// sits in two parents' FileHistories.
					if ((previousValue != null))
					{
						this._parent.Entity = null;
						previousValue.FileHistories.Remove(this);
					}
					this._parent.Entity = value;
					if ((value != null))
					{
						value.FileHistories.Add(this);
						// Writes the field directly, so no FileId events fire; only the Parent
						// change is reported.
						this._fileId = value.Key;
					}
					else
					{
						this._fileId = default(string);
					}
					this.RaisePropertyChanged("Parent");
				}
			}
		}
		
		/// <summary>
		/// Exposes the parent through the base-class type; null when no parent is set.
		/// </summary>
		public override KeyedEntityBase Owner
		{
			get
			{
				return this.Parent;
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_2047820877", Storage="_entries", OtherKey="FileId", ThisKey="FileId")]
		public EntitySet<WebUrlHandler> Entries
		{
			get
			{
				// The first read runs ProcessHandlers once; later reads return the set unchanged
				// until entriesLoaded is cleared.
				if ((this.entriesLoaded == false))
				{
					this.entriesLoaded = true;
					this.ProcessHandlers(this, this._entries, "__1465997938");
				}
				return this._entries;
			}
			set
			{
				// Assign replaces the contents, so detach runs for removed items and attach runs
				// for added ones.
				this._entries.Assign(value);
			}
		}
		
		/// <summary>
		/// Called by the set when a handler is added; it points the handler's FileDetail back at
		/// this entity.
		/// </summary>
		private void attach_Entries(WebUrlHandler entity)
		{
			this.RaisePropertyChanging();
			entity.FileDetail = this;
		}
		
		private void detach_Entries(WebUrlHandler entity)
		{
			this.RaisePropertyChanging();
			entity.FileDetail = null;
		}
		
		/// <summary>
		/// Builds a new set on each read from the File of every non-deleted entry, skipping entries
		/// with no File.
		/// </summary>
		public EntitySet<DataProcApplication> LinkedTargets
		{
			get
			{
				EntitySet<DataProcApplication> r = new EntitySet<DataProcApplication>();
				if (this.Entries != null)
				{
					// With the flag cleared here, the foreach below reads Entries with the flag
					// off and runs ProcessHandlers again.
					this.entriesLoaded = false;
					foreach(WebUrlHandler r1 in this.Entries)
					{
						if (((r1.File != null) 
									&& (r1.IsDeleted == false)))
						{
							r.Add(r1.File);
						}
					}
				}
				return r;
			}
		}
		
		/// <summary>
		/// Graph rows whose FileId matches this entity's key, unlike Mirrors, which match on their
		/// ReferenceId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_342554414", Storage="_relatedItems", OtherKey="FileId", ThisKey="FileId")]
		public EntitySet<WebUrlGraph> RelatedItems
		{
			get
			{
				if ((this.relationsLoaded == false))
				{
					this.relationsLoaded = true;
					this.ProcessRelatedItems(this, this._relatedItems, "_303028443");
				}
				return this._relatedItems;
			}
			set
			{
				this._relatedItems.Assign(value);
			}
		}
		
		private void attach_RelatedItems(WebUrlGraph entity)
		{
			this.RaisePropertyChanging();
			entity.File = this;
		}
		
		private void detach_RelatedItems(WebUrlGraph entity)
		{
			this.RaisePropertyChanging();
			entity.File = null;
		}
		
		/// <summary>
		/// Collects the Reference of each non-deleted related graph row into a new set, with the
		/// same flag reset as LinkedTargets.
		/// </summary>
		public EntitySet<FileWebUrl2> RelatedParents
		{
			get
			{
				EntitySet<FileWebUrl2> r = new EntitySet<FileWebUrl2>();
				if (this.RelatedItems != null)
				{
					this.relationsLoaded = false;
					foreach(WebUrlGraph r1 in this.RelatedItems)
					{
						if (((r1.Reference != null) 
									&& (r1.IsDeleted == false)))
						{
							r.Add(r1.Reference);
						}
					}
				}
				return r;
			}
		}
		
		/// <summary>
		/// Graph rows that point at this entity through ReferenceId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__2001544945", Storage="_mirrors", OtherKey="ReferenceId", ThisKey="FileId")]
		public EntitySet<WebUrlGraph> Mirrors
		{
			get
			{
				if ((this.mirrorsLoaded == false))
				{
					this.mirrorsLoaded = true;
					this.ProcessMirrors(this, this._mirrors, "__216502810");
				}
				return this._mirrors;
			}
			set
			{
				this._mirrors.Assign(value);
			}
		}
		
		/// <summary>
		/// Adding a row to Mirrors sets its Reference, whereas adding it to RelatedItems sets its
		/// File.
		/// </summary>
		private void attach_Mirrors(WebUrlGraph entity)
		{
			this.RaisePropertyChanging();
			entity.Reference = this;
		}
		
		private void detach_Mirrors(WebUrlGraph entity)
		{
			this.RaisePropertyChanging();
			entity.Reference = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__132894528", Storage="_ieUrls", OtherKey="FileId", ThisKey="FileId")]
		public EntitySet<FileWebUrlIE> IEUrls
		{
			get
			{
				if ((this.ieItemsLoaded == false))
				{
					this.ieItemsLoaded = true;
					this.ProcessIEUrls(this, this._ieUrls, "__1204773677");
				}
				return this._ieUrls;
			}
			set
			{
				this._ieUrls.Assign(value);
			}
		}
		
		private void attach_IEUrls(FileWebUrlIE entity)
		{
			this.RaisePropertyChanging();
			entity.Parent = this;
		}
		
		private void detach_IEUrls(FileWebUrlIE entity)
		{
			this.RaisePropertyChanging();
			entity.Parent = null;
		}
		
		/// <summary>
		/// Holds zero or one entry, the Parent, captured on first read; a later Parent change is
		/// not reflected until null is assigned here.
		/// </summary>
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this._parents == default(ScriptibleEntity[])))
				{
					List<ScriptibleEntity> temp = new List<ScriptibleEntity>();
					if ((this.Parent != default(FileBrowseable)))
					{
						temp.Add(((ScriptibleEntity)(this.Parent)));
					}
					this._parents = temp.ToArray();
				}
				return this._parents;
			}
			set
			{
				// Only null is acted on, and it clears the cache; any other value is ignored.
				if ((value == default(ScriptibleEntity[])))
				{
					this._parents = default(ScriptibleEntity[]);
				}
			}
		}
		
		/// <summary>
		/// Reading all four sets here runs any pending load steps. Items are listed entries first,
		/// then related items, mirrors and IE URLs.
		/// </summary>
		public override ScriptibleEntity[] Children
		{
			get
			{
				if ((this._children == default(ScriptibleEntity[])))
				{
					List<ScriptibleEntity> temp = new List<ScriptibleEntity>();
					foreach(WebUrlHandler item in this.Entries)
					{
						temp.Add(((ScriptibleEntity)(item)));
					}
					foreach(WebUrlGraph item in this.RelatedItems)
					{
						temp.Add(((ScriptibleEntity)(item)));
					}
					foreach(WebUrlGraph item in this.Mirrors)
					{
						temp.Add(((ScriptibleEntity)(item)));
					}
					foreach(FileWebUrlIE item in this.IEUrls)
					{
						temp.Add(((ScriptibleEntity)(item)));
					}
					this._children = temp.ToArray();
				}
				return this._children;
			}
			set
			{
				if ((value == default(ScriptibleEntity[])))
				{
					this._children = default(ScriptibleEntity[]);
				}
			}
		}
		
		/// <summary>
		/// Clears Parent, which also removes this entity from the parent's FileHistories and resets
		/// FileId.
		/// </summary>
		public override void DetachFromParents()
		{
			this.Parent = default(FileBrowseable);
		}
		
		/// <summary>
		/// Returns null if nothing was stored or the copy has been collected.
		/// </summary>
		public FileWebUrl CachedCopy
		{
			get
			{
				return ((this._cachedCopyRef == null) 
							? null
							: (this._cachedCopyRef.Target as FileWebUrl));
			}
			set
			{
				this._cachedCopyRef = new System.WeakReference(value);
			}
		}
		
		public FileWebUrl CreateCopy(bool keepOriginal)
		{
			FileWebUrl target = new FileWebUrl();
			this.CopyTo(target, keepOriginal);
			return target;
		}
		
		/// <summary>
		/// Parent must be set, because its CopyTo fills the same target first; this entity's FileId
		/// is written to target.FileName.
		/// </summary>
		public void CopyTo(FileWebUrl target, bool keepOriginal)
		{
			this.CopyBaseStateTo(target);
			this.Parent.CopyTo(target, keepOriginal);
			target.FileName = this.FileId;
			target.AddDate = this.AddDate;
			target.BaseUrl = this.BaseUrl;
			target.ContentUrl = this.ContentUrl;
			target.IconUrl = this.IconUrl;
			target.LinkTitle = this.LinkTitle;
			// Iterates an array snapshot, so the loop does not walk the live set while items may
			// be detached.
			WebUrlHandler[] entries = this.Entries.ToArray();
			foreach(WebUrlHandler item in entries)
			{
				FileCustomWebUrlHandler handlerCopy = null;
				// A handler shared by several parents is copied only on its first visit. That copy
				// is stored in its Owner and reused on later visits, so the target graph holds one
				// copy per source handler.
				if ((item.IsVisited == false))
				{
					handlerCopy = item.CreateCopy(keepOriginal);
					item.Owner = handlerCopy;
					item.IsVisited = true;
				}
				else
				{
					handlerCopy = item.Owner;
				}
				target.FileCustomWebUrlHandlers.Add(handlerCopy);
				// visitCount counts the parents that have copied this item. For example, with two
				// parents and keepOriginal false, the first visit leaves the count at 1 of 2 and
				// the link in place, and the second brings it to 2 of 2 and detaches the item.
				// Before another walk over the same items, ResetVisited must run; otherwise items
				// still marked visited reuse copies from the earlier walk.
				item.visitCount = (item.visitCount + 1);
				if (((keepOriginal == false) 
							&& (item.visitCount == item.Parents.Length)))
				{
					item.DetachFromParents();
				}
			}
			// Related graph rows follow the same rule, but keep their copy in CachedCopy rather
			// than Owner.
			WebUrlGraph[] relatedItems = this.RelatedItems.ToArray();
			foreach(WebUrlGraph item in relatedItems)
			{
				WebUrlGraph2 relatedCopy = null;
				if ((item.IsVisited == false))
				{
					relatedCopy = item.CreateCopy(keepOriginal);
					item.CachedCopy = relatedCopy;
					item.IsVisited = true;
				}
				else
				{
					relatedCopy = item.CachedCopy;
				}
				target.WebUrlGraphs.Add(relatedCopy);
				item.visitCount = (item.visitCount + 1);
				if (((keepOriginal == false) 
							&& (item.visitCount == item.Parents.Length)))
				{
					item.DetachFromParents();
				}
			}
			// Mirrors follow the same rule and their copies go to target.ReferenceLinks. A graph
			// row already copied earlier in the walk, for example as some entity's related item,
			// reuses that copy here.
			WebUrlGraph[] mirrors = this.Mirrors.ToArray();
			foreach(WebUrlGraph item in mirrors)
			{
				WebUrlGraph2 mirrorCopy = null;
				if ((item.IsVisited == false))
				{
					mirrorCopy = item.CreateCopy(keepOriginal);
					item.CachedCopy = mirrorCopy;
					item.IsVisited = true;
				}
				else
				{
					mirrorCopy = item.CachedCopy;
				}
				target.ReferenceLinks.Add(mirrorCopy);
				item.visitCount = (item.visitCount + 1);
				if (((keepOriginal == false) 
							&& (item.visitCount == item.Parents.Length)))
				{
					item.DetachFromParents();
				}
			}
		}
	}
}
