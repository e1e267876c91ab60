/*
 * Maps one row of FileSys.[FileCustomVideoStream], keyed by FileID, which hangs under a
 * FileVideoStream2 and owns a set of FileCustomVideoHandler rows. The handler set loads lazily:
 * its first read runs _OnLinqFetchAndLoadAssociations, where an optional ChangeInterceptor may
 * supply handlers before the EntitySet is enumerated. Any handlers it supplies go to the data
 * context and are marked as no longer initializing. The set's attach and detach callbacks point
 * each handler's VideoStream at this stream or at null, which keeps both ends matched.
 * CopyFieldsTo builds a FileCustomVideoStream from the linked file, this row's key and copies of
 * its handlers, using visit marks that ResetVisited in the base class clears.
 */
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[FileCustomVideoStream]")]
	public class FileCustomVideoStream2 : FileStreamBase2, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
		
		private EntityRef<FileVideoStream2> _File;
		
		private string _FileID;
		
		/// <summary>
		/// Created in the constructor with the attach and detach callbacks, so it is never null;
		/// read it through VideoHandlers to get the lazy load.
		/// </summary>
		private EntitySet<FileCustomVideoHandler> _FileCustomVideoHandlers;

		#region Extensibility Method Declarations

		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord16(this);
		}

		/// <summary>
		/// This is the fetch step behind VideoHandlers: __emap collects any handlers an interceptor
		/// supplies, and the state starts as UnHandled, so without an interceptor the set is simply
		/// enumerated.
		/// </summary>
		private void _OnLinqFetchAndLoadAssociations(ScriptibleEntity sender, EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomVideoHandler> _EntitiesSets, string _FetchRelChildCollection_Name)
		{
			List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomVideoHandler> __emap = new List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomVideoHandler>();
			HandlingResult __linqFetchAssocState_ = HandlingResult.UnHandled;
			if ((Interceptor != null))
			{
				Interceptor.Intercept(this, _EntitiesSets, __emap, ref __linqFetchAssocState_);
			}
			// Unless the interceptor reports Handled, copying the EntitySet into a list enumerates
			// it, which makes a deferred LINQ to SQL set load its rows; the list itself is not
			// kept.
			if ((__linqFetchAssocState_ != HandlingResult.Handled))
			{
				var __ignore1 = new List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileCustomVideoHandler>(_EntitiesSets);
			}
			// Only handlers the interceptor put in __emap reach the data context, and each of them
			// then has IsDataInitializing cleared.
			if ((__emap.Count > 0))
			{
				bool __emapIsFetched_0_;
				FileSystemVShellDataContext.NotifyRecords14(this, __emap, _FetchRelChildCollection_Name, out __emapIsFetched_0_);
				foreach (var _entity in __emap) { _entity.IsDataInitializing = false; }
			}
		}
		
		public bool IsReadOnly { get { return false; } }

		#endregion
		
		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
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
				// The key alone, so a null FileId throws NullReferenceException.
				return this.FileId.ToString();
			}
		}
		
		/// <summary>
		/// Checked on every handler fetch; when it is null, the fetch goes straight to enumerating
		/// the set.
		/// </summary>
		public ChangeInterceptor Interceptor = null;
		
		public object UserData = null;
		
		/// <summary>
		/// Guards the lazy fetch in VideoHandlers; setting it back to false makes the next read
		/// fetch again.
		/// </summary>
		public bool HandlersLoaded = false;
		
		public bool IsInitialized = false;
		
		private ScriptibleEntity[] _Parents = null;
		
		private ScriptibleEntity[] _Children = null;
		
		private WeakReference _CopyCacheReference = null;
		
		public FileCustomVideoStream2()
		{
			this._File = default(EntityRef<FileVideoStream2>);
			this._FileCustomVideoHandlers = new EntitySet<FileCustomVideoHandler>(this.Attach_FileCustomVideoHandlers, this.Detach_FileCustomVideoHandlers);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileID]", Storage="_FileID", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string FileId
		{
			get
			{
				return this._FileID;
			}
			set
			{
				if ((this._FileID != value))
				{
					this.SendPropertyChanging();
					this._FileID = value;
					this.SendPropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_FileCustomVideoStream_File", Storage="_File", ThisKey="FileId", OtherKey="RecordId", IsForeignKey=true)]
		public FileVideoStream2 File
		{
			get
			{
				return this._File.Entity;
			}
			set
			{
				FileVideoStream2 previousValue = this._File.Entity;
				if (((previousValue != value) 
							|| (this._File.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._File.Entity = null;
						// The reference is cleared before the old file's FileVideoFiles drops this
						// stream.
						previousValue.FileVideoFiles.Remove(this);
					}
					this._File.Entity = value;
					if ((value != null))
					{
						value.FileVideoFiles.Add(this);
						// The key comes from the file's RecordId, the association's OtherKey.
						this._FileID = value.RecordId;
					}
					else
					{
						this._FileID = default(string);
					}
					this.SendPropertyChanged("File");
				}
			}
		}
		
		public override TimedRecordBase FileLink
		{
			get
			{
				return this.File;
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_FileCustomVideoHandler_FileCustomVideoStream", Storage="_FileCustomVideoHandlers", OtherKey="FileId", ThisKey="FileId")]
		public EntitySet<FileCustomVideoHandler> VideoHandlers
		{
			get
			{
				// The flag is set before the fetch, so any read of VideoHandlers made during the
				// fetch returns the set without starting another one.
				if ((this.HandlersLoaded == false))
				{
					this.HandlersLoaded = true;
					this._OnLinqFetchAndLoadAssociations(this, this._FileCustomVideoHandlers, "_2076755406");
				}
				return this._FileCustomVideoHandlers;
			}
			set
			{
				// Writes to the field directly and never passes through the getter, so assigning
				// does not run the lazy fetch.
				this._FileCustomVideoHandlers.Assign(value);
			}
		}
		
		private void Attach_FileCustomVideoHandlers(FileCustomVideoHandler entity)
		{
			// The EntitySet calls this on Add; pointing the handler back at this stream keeps both
			// sides of the association matched.
			this.SendPropertyChanging();
			entity.VideoStream = this;
		}
		
		private void Detach_FileCustomVideoHandlers(FileCustomVideoHandler entity)
		{
			this.SendPropertyChanging();
			entity.VideoStream = null;
		}
		
		public System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.DataProcApplication> Applications
		{
			get
			{
				// A new, unattached set is built on every read, so adding to it changes no
				// handler.
				System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.DataProcApplication> _childs = new System.Data.Linq.EntitySet<GarreLix.FileSystem.Data.FileSystemVShellDB.DataProcApplication>();
				if ((this.VideoHandlers != null))
				{
					// Clearing the flag means the foreach's own read of VideoHandlers runs the
					// fetch again, so every read of Applications fetches handlers at least once
					// more.
					this.HandlersLoaded = false;
					foreach (var _entity in this.VideoHandlers)
					{
						// Handlers without an application, or marked deleted, are skipped.
						if (((_entity.Application != null) 
									&& (_entity.IsDeleted == false)))
						{
							_childs.Add(_entity.Application);
						}
					}
				}
				return _childs;
			}
		}
		
		public override ScriptibleEntity[] Parents
		{
			get
			{
				// Holds the file alone, or is empty when no file is linked; it stays cached until
				// Parents is set to null.
				if ((this._Parents == null))
				{
					List<ScriptibleEntity> contained = new List<ScriptibleEntity>();
					if ((this.File != null))
					{
						contained.Add(((ScriptibleEntity)(this.File)));
					}
					this._Parents = contained.ToArray();
				}
				return this._Parents;
			}
			set
			{
				if ((value == null))
				{
					this._Parents = null;
				}
			}
		}
		
		public override ScriptibleEntity[] Children
		{
			get
			{
				// Reading VideoHandlers here can trigger the lazy fetch; the array is a snapshot
				// of the handlers at the first read.
				if ((this._Children == null))
				{
					List<ScriptibleEntity> contained = new List<ScriptibleEntity>();
					foreach (FileCustomVideoHandler entity in this.VideoHandlers)
					{
						contained.Add(((ScriptibleEntity)(entity)));
					}
					this._Children = contained.ToArray();
				}
				return this._Children;
			}
			set
			{
				if ((value == null))
				{
					this._Children = null;
				}
			}
		}
		public override void DetachFromParents()
		{
			 // Through the File setter, this stream leaves the file's FileVideoFiles and its
			 // FileId becomes null.
			 this.File = null;
		}
		
		public FileCustomVideoStream StreamCopy
		{
			get { return (_CopyCacheReference != null ? _CopyCacheReference.Target as FileCustomVideoStream : null); }
			set { _CopyCacheReference = new WeakReference(value); }
		}
		
		public FileCustomVideoStream CreateCopy(bool __CopyAssociatedEntities)
		{
		    var _entity = new FileCustomVideoStream();
            CopyFieldsTo(_entity, __CopyAssociatedEntities);
		    return _entity;
		}
		
		public void CopyFieldsTo(FileCustomVideoStream __TargetEntity, bool __CopyAssociatedEntities)
		{
			CopyBaseStateTo(__TargetEntity);
			// A null File throws NullReferenceException at this call.
			File.CopyTo(__TargetEntity, __CopyAssociatedEntities);
		    __TargetEntity.FileName = FileId;
		    // ToArray takes a snapshot because DetachFromParents below sets the handler's
		    // VideoStream to null, which removes the handler from VideoHandlers during the loop.
		    foreach (var __Entity in VideoHandlers.ToArray())
		    {
				CustomVideoHandler __TargetEntityChild;
				// A handler already marked visited is not copied again; the copy held in its
				// CopyCache is added instead.
				if (!__Entity.IsVisited)
				{
					__TargetEntityChild = __Entity.CreateCopy(__CopyAssociatedEntities);
					__Entity.CopyCache = __TargetEntityChild;
					__Entity.IsVisited = true;
				}
				else
				{
					__TargetEntityChild = __Entity.CopyCache;
				}
				__TargetEntity.CustomHandlers.Add(__TargetEntityChild);
				// Each handler counts its own visits; without associations it is detached once
				// every one of its own parents has copied it.
				__Entity.visitCount++;
				// A handler with both Application and VideoStream set has Parents.Length 2, so it
				// detaches on its second visit; one with only this stream detaches on its first.
				if (!__CopyAssociatedEntities && __Entity.visitCount == __Entity.Parents.Length)
				{
					__Entity.DetachFromParents();
				}
			}
		}
	}
}
