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

	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileLibrary")]
	public class FileLibrary2 : FileRecord26, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private string _FileName;

		private string _MetaInfo;

		private bool _Initialized = false;

		private EntitySet<FileLibraryHandler> _FileLibraryHandlers = null;

		private bool _FileLibraryHandlersInit = false;

		private bool _FileLibraryHandlersAssigned = false;

		private List<ApplicationEntity> _FileRecords = null;

		private ScriptibleEntity[] _Parents = null;

		private ScriptibleEntity[] _Children = null;

		private WeakReference _OwnerRecord = null;

		public ChangeHandlerBase4 ChangeHandler = null;

		public Action<FileLibrary2> Initializer = null;

		public bool HandlersNeedRefresh = false;

		public bool FileRecordsStale = false;

		public override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public FileLibrary2()
		{
			this._FileLibraryHandlers = new EntitySet<FileLibraryHandler>(new Action<FileLibraryHandler>(this.attach_FileLibraryHandlers), new Action<FileLibraryHandler>(this.detach_FileLibraryHandlers));
			OnCreated();
		}

		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord31(this);
		}

		private void OnLoadEntitySet(ScriptibleEntity sender, EntitySet<FileLibraryHandler> entities, string propertyName)
		{
			List<FileLibraryHandler> selected = new List<FileLibraryHandler>();
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
			{
				this.ChangeHandler.OnDetailAdding(this, entities, selected, ref result);
			}
			if ((selected.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecords33(sender, selected, propertyName, out handled);
				foreach (FileLibraryHandler handler in selected)
				{
					handler.IsDataInitializing = false;
				}
			}
		}

		private void OnAssignEntitySet(ScriptibleEntity sender, ref EntitySet<FileLibraryHandler> entities, string propertyName)
		{
			List<FileLibraryHandler> selected = System.Linq.Enumerable.ToList(entities);
			HandlingResult result = HandlingResult.UnHandled;
			if ((this.ChangeHandler != null))
			{
				this.ChangeHandler.OnDetailAssigning(this, ref entities, selected, ref result);
			}
			if ((selected.Count > 0))
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecordsByRef33(sender, ref selected, propertyName, out handled);
				foreach (FileLibraryHandler handler in selected)
				{
					handler.IsDataInitializing = false;
				}
			}
		}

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
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public override string EntityKey
		{
			get
			{
				return this.FileName.ToString();
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
		public override string FileName
		{
			get
			{
				return this._FileName;
			}
			set
			{
				if ((this._FileName != value))
				{
					this.RaisePropertyChanging();
					this._FileName = value;
					this.RaisePropertyChanged("FileName");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="MetaInfo")]
		public string MetaInfo
		{
			get
			{
				return this._MetaInfo;
			}
			set
			{
				if ((this._MetaInfo != value))
				{
					this.RaisePropertyChanging();
					this._MetaInfo = value;
					this.RaisePropertyChanged("MetaInfo");
				}
			}
		}

		public bool Initialized
		{
			get
			{
				return this._Initialized;
			}
			set
			{
				this._Initialized = value;
			}
		}

		public bool TryInitialize()
		{
			if ((this.Initializer != null))
			{
				if ((this._Initialized == false))
				{
					this.Initializer(this);
					this._Initialized = true;
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileLibraryHandler")]
		public EntitySet<FileLibraryHandler> FileLibraryHandlers
		{
			get
			{
				if ((this._FileLibraryHandlersInit == false))
				{
					this._FileLibraryHandlersInit = true;
					this.OnLoadEntitySet(this, this._FileLibraryHandlers, "_1038799153");
				}
				else if ((this.HandlersNeedRefresh == true))
				{
					this.OnLoadEntitySet(this, this._FileLibraryHandlers, "_1038799153");
				}
				this.HandlersNeedRefresh = false;
				return this._FileLibraryHandlers;
			}
			set
			{
				if ((value == null))
				{
					this._FileLibraryHandlersInit = false;
					this._FileLibraryHandlers.Clear();
				}
				else
				{
					if ((this._FileLibraryHandlersAssigned == false))
					{
						this._FileLibraryHandlersAssigned = true;
						this.OnAssignEntitySet(this, ref value, "_1038799153");
					}
					this._FileLibraryHandlers.Assign(value);
				}
			}
		}

		private void attach_FileLibraryHandlers(FileLibraryHandler entity)
		{
			this.RaisePropertyChanging();
			entity.Library = this;
		}

		private void detach_FileLibraryHandlers(FileLibraryHandler entity)
		{
			this.RaisePropertyChanging();
			entity.Library = null;
		}

		public System.Collections.Generic.List<ApplicationEntity> FileRecords
		{
			get
			{
				if (((this._FileRecords == null) 
							|| ((this.FileLibraryHandlers != null) 
							&& (this.FileLibraryHandlers.Count != this._FileRecords.Count)) 
							|| this.FileRecordsStale))
				{
					this._FileRecords = new System.Collections.Generic.List<ApplicationEntity>();
					if ((this.FileLibraryHandlers != null))
					{
						this.HandlersNeedRefresh = true;
						foreach (FileLibraryHandler handler in this.FileLibraryHandlers)
						{
							if (((handler.Record != null) 
										&& (handler.IsDeleted == false)))
							{
								this._FileRecords.Add(handler.Record);
							}
						}
					}
					this.FileRecordsStale = false;
				}
				return this._FileRecords;
			}
			set
			{
				if ((value == null))
				{
					this._FileRecords = null;
				}
			}
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				if ((this._Parents == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> parentList = new System.Collections.Generic.List<ScriptibleEntity>();
					this._Parents = parentList.ToArray();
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
				if ((this._Children == null))
				{
					System.Collections.Generic.List<ScriptibleEntity> childList = new System.Collections.Generic.List<ScriptibleEntity>();
					foreach (FileLibraryHandler handler in this.FileLibraryHandlers)
					{
						childList.Add(handler);
					}
					this._Children = childList.ToArray();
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
		}

		public FileLibrary OwnerRecord
		{
			get
			{
				return this._OwnerRecord == null ? null : this._OwnerRecord.Target as FileLibrary;
			}
			set
			{
				this._OwnerRecord = new WeakReference(value);
			}
		}

		public FileLibrary CreateRecord(FileSystemVShellDataContext _Context, bool IsCheckedOut)
		{
			FileLibrary __result = new FileLibrary();
			CopyInto(_Context, __result, IsCheckedOut);
			return __result;
		}

		public void CopyInto(FileSystemVShellDataContext _Context, FileLibrary __Linq2SQLEntity, bool IsCheckedOut)
		{
			this.CopyBaseStateTo(__Linq2SQLEntity);
			__Linq2SQLEntity.Parent = new FileApplication2();
			__Linq2SQLEntity.Parent.ApplicationLinks.Add(__Linq2SQLEntity);
			this.CopyTo(_Context, __Linq2SQLEntity.Parent, IsCheckedOut);
			__Linq2SQLEntity.FileId = this.FileName;
			__Linq2SQLEntity.MetaInfo = this.MetaInfo;
			FileLibraryHandler[] handlers = System.Linq.Enumerable.ToArray(this.FileLibraryHandlers);
			foreach (FileLibraryHandler handler in handlers)
			{
				FileLibraryHandler2 handlerCopy;
				if (!handler.IsVisited)
				{
					handlerCopy = handler.CreateCopy(_Context, IsCheckedOut);
					handler.HandlerCopy = handlerCopy;
					handler.IsVisited = true;
				}
				else
				{
					handlerCopy = handler.HandlerCopy;
				}
				__Linq2SQLEntity.Entries.Add(handlerCopy);
				handler.visitCount++;
				if (IsCheckedOut == false && handler.visitCount == handler.Parents.Length)
					handler.DetachFromParents();
			}
			_Context.FileLibrary.Attach(__Linq2SQLEntity);
		}
	}
}
#pragma warning restore 1591
