namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System;
	
	[DataContract(Name = "DataProcApplication")]
	public class ApplicationEntity : SecurityEntryBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

		private WeakReference groupRef;
		private string applId;
		private string applPath;
		private string dataAppName;
		private string fileExtSet;
		private string appEdition;
		private string appVersion;

		public ChangeHandlerBase8 Interceptor;
		private WeakReference weakValue;
		private object strongValue;
		private bool initializerRan;
		public Action<ApplicationEntity> Initializer;

		private EntitySet<FileCustomAudioHandler> audioHandlers;
		private bool audioHandlersLoaded;
		public bool AudioHandlersDirty;
		private bool audioHandlersAssigned;

		private EntitySet<FileCustomDataHandler2> dataHandlers;
		private bool dataHandlersLoaded;
		public bool DataHandlersDirty;
		private bool dataHandlersAssigned;

		private EntitySet<CustomImageHandler> imageHandlers;
		private bool imageHandlersLoaded;
		public bool ImageHandlersDirty;
		private bool imageHandlersAssigned;

		private EntitySet<CustomVideoHandler> videoHandlers;
		private bool videoHandlersLoaded;
		public bool VideoHandlersDirty;
		private bool videoHandlersAssigned;

		private EntitySet<FileCustomWebUrlHandler> webUrlHandlers;
		private bool webUrlHandlersLoaded;
		public bool WebUrlHandlersDirty;
		private bool webUrlHandlersAssigned;

		private EntitySet<FileExecutableHandler2> executableHandlers;
		private bool executableHandlersLoaded;
		public bool ExecutableHandlersDirty;
		private bool executableHandlersAssigned;

		private EntitySet<FileLibraryHandler> libraryHandlers;
		private bool libraryHandlersLoaded;
		public bool LibraryHandlersDirty;
		private bool libraryHandlersAssigned;

		private ScriptibleEntity[] parents;
		private ScriptibleEntity[] children;
		private WeakReference snapshotRef;

		public ApplicationEntity()
		{
			groupRef = null;
			audioHandlers = new EntitySet<FileCustomAudioHandler>(new Action<FileCustomAudioHandler>(AttachAudioHandler), new Action<FileCustomAudioHandler>(DetachAudioHandler));
			dataHandlers = new EntitySet<FileCustomDataHandler2>(new Action<FileCustomDataHandler2>(AttachDataHandler), new Action<FileCustomDataHandler2>(DetachDataHandler));
			imageHandlers = new EntitySet<CustomImageHandler>(new Action<CustomImageHandler>(AttachImageHandler), new Action<CustomImageHandler>(DetachImageHandler));
			videoHandlers = new EntitySet<CustomVideoHandler>(new Action<CustomVideoHandler>(AttachVideoHandler), new Action<CustomVideoHandler>(DetachVideoHandler));
			webUrlHandlers = new EntitySet<FileCustomWebUrlHandler>(new Action<FileCustomWebUrlHandler>(AttachWebUrlHandler), new Action<FileCustomWebUrlHandler>(DetachWebUrlHandler));
			executableHandlers = new EntitySet<FileExecutableHandler2>(new Action<FileExecutableHandler2>(AttachExecutableHandler), new Action<FileExecutableHandler2>(DetachExecutableHandler));
			libraryHandlers = new EntitySet<FileLibraryHandler>(new Action<FileLibraryHandler>(AttachLibraryHandler), new Action<FileLibraryHandler>(DetachLibraryHandler));
			OnCreated();
		}

		private void OnCreated()
		{
			FileSystemVShellDataContext.RaiseAuditChange(this);
		}

		private void OnAudioHandlersLoading(ScriptibleEntity sender, EntitySet<FileCustomAudioHandler> entities, string relationName)
		{
			List<FileCustomAudioHandler> selected = new List<FileCustomAudioHandler>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityARemoving(this, entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecords05(sender, selected, relationName, out handled);
				foreach (FileCustomAudioHandler item in selected)
					item.IsDataInitializing = false;
			}
		}

		private void OnAudioHandlersAssigning(ScriptibleEntity sender, ref EntitySet<FileCustomAudioHandler> entities, string relationName)
		{
			List<FileCustomAudioHandler> selected = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityAAssigning(this, ref entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecordsByRef05(sender, ref selected, relationName, out handled);
				foreach (FileCustomAudioHandler item in selected)
					item.IsDataInitializing = false;
			}
		}

		private void OnDataHandlersLoading(ScriptibleEntity sender, EntitySet<FileCustomDataHandler2> entities, string relationName)
		{
			List<FileCustomDataHandler2> selected = new List<FileCustomDataHandler2>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityBRemoving(this, entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecords09(sender, selected, relationName, out handled);
				foreach (FileCustomDataHandler2 item in selected)
					item.IsDataInitializing = false;
			}
		}

		private void OnDataHandlersAssigning(ScriptibleEntity sender, ref EntitySet<FileCustomDataHandler2> entities, string relationName)
		{
			List<FileCustomDataHandler2> selected = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityBAssigning(this, ref entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecordsByRef09(sender, ref selected, relationName, out handled);
				foreach (FileCustomDataHandler2 item in selected)
					item.IsDataInitializing = false;
			}
		}

		private void OnImageHandlersLoading(ScriptibleEntity sender, EntitySet<CustomImageHandler> entities, string relationName)
		{
			List<CustomImageHandler> selected = new List<CustomImageHandler>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityCRemoving(this, entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecords11(sender, selected, relationName, out handled);
				foreach (CustomImageHandler item in selected)
					item.IsDataInitializing = false;
			}
		}

		private void OnImageHandlersAssigning(ScriptibleEntity sender, ref EntitySet<CustomImageHandler> entities, string relationName)
		{
			List<CustomImageHandler> selected = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityCAssigning(this, ref entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecordsByRef11(sender, ref selected, relationName, out handled);
				foreach (CustomImageHandler item in selected)
					item.IsDataInitializing = false;
			}
		}

		private void OnVideoHandlersLoading(ScriptibleEntity sender, EntitySet<CustomVideoHandler> entities, string relationName)
		{
			List<CustomVideoHandler> selected = new List<CustomVideoHandler>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityDRemoving(this, entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecords13(sender, selected, relationName, out handled);
				foreach (CustomVideoHandler item in selected)
					item.IsDataInitializing = false;
			}
		}

		private void OnVideoHandlersAssigning(ScriptibleEntity sender, ref EntitySet<CustomVideoHandler> entities, string relationName)
		{
			List<CustomVideoHandler> selected = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityDAssigning(this, ref entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecordsByRef13(sender, ref selected, relationName, out handled);
				foreach (CustomVideoHandler item in selected)
					item.IsDataInitializing = false;
			}
		}

		private void OnWebUrlHandlersLoading(ScriptibleEntity sender, EntitySet<FileCustomWebUrlHandler> entities, string relationName)
		{
			List<FileCustomWebUrlHandler> selected = new List<FileCustomWebUrlHandler>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityERemoving(this, entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecords17(sender, selected, relationName, out handled);
				foreach (FileCustomWebUrlHandler item in selected)
					item.IsDataInitializing = false;
			}
		}

		private void OnWebUrlHandlersAssigning(ScriptibleEntity sender, ref EntitySet<FileCustomWebUrlHandler> entities, string relationName)
		{
			List<FileCustomWebUrlHandler> selected = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityEAssigning(this, ref entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecordsByRef17(sender, ref selected, relationName, out handled);
				foreach (FileCustomWebUrlHandler item in selected)
					item.IsDataInitializing = false;
			}
		}

		private void OnExecutableHandlersLoading(ScriptibleEntity sender, EntitySet<FileExecutableHandler2> entities, string relationName)
		{
			List<FileExecutableHandler2> selected = new List<FileExecutableHandler2>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityFRemoving(this, entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecords25(sender, selected, relationName, out handled);
				foreach (FileExecutableHandler2 item in selected)
					item.IsDataInitializing = false;
			}
		}

		private void OnExecutableHandlersAssigning(ScriptibleEntity sender, ref EntitySet<FileExecutableHandler2> entities, string relationName)
		{
			List<FileExecutableHandler2> selected = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityFAssigning(this, ref entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecordsByRef25(sender, ref selected, relationName, out handled);
				foreach (FileExecutableHandler2 item in selected)
					item.IsDataInitializing = false;
			}
		}

		private void OnLibraryHandlersLoading(ScriptibleEntity sender, EntitySet<FileLibraryHandler> entities, string relationName)
		{
			List<FileLibraryHandler> selected = new List<FileLibraryHandler>();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityGRemoving(this, entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecords33(sender, selected, relationName, out handled);
				foreach (FileLibraryHandler item in selected)
					item.IsDataInitializing = false;
			}
		}

		private void OnLibraryHandlersAssigning(ScriptibleEntity sender, ref EntitySet<FileLibraryHandler> entities, string relationName)
		{
			List<FileLibraryHandler> selected = entities.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (Interceptor != null)
				Interceptor.OnChildEntityGAssigning(this, ref entities, selected, ref result);
			if (selected.Count > 0)
			{
				bool handled;
				FileSystemVShellDataContext.NotifySelectedRecordsByRef33(sender, ref selected, relationName, out handled);
				foreach (FileLibraryHandler item in selected)
					item.IsDataInitializing = false;
			}
		}

		public object WeakValue
		{
			get
			{
				if (strongValue != null)
					return strongValue;
				return weakValue == null ? null : weakValue.Target;
			}
			set
			{
				if (value != null)
				{
					if (value.GetType().IsArray)
						strongValue = value;
					else
					{
						strongValue = null;
						weakValue = new WeakReference(value);
					}
				}
				else
				{
					strongValue = null;
					weakValue = null;
				}
			}
		}

		public bool IsPersisted2
		{
			get { return false; }
		}

		public override event PropertyChangingEventHandler PropertyChanging;

		public override event PropertyChangedEventHandler PropertyChanged;

		protected virtual void RaisePropertyChanging()
		{
			PropertyChangingEventHandler handler = PropertyChanging;
			if (handler != null)
				handler(this, emptyChangingEventArgs);
		}

		protected virtual void RaisePropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		public override string EntityKey
		{
			get { return ApplId.ToString(); }
		}

		[DataMember(Name = "ApplID")]
		public override string ApplId
		{
			get { return applId; }
			set
			{
				if (applId != value)
				{
					RaisePropertyChanging();
					applId = value;
					RaisePropertyChanged("ApplId");
				}
			}
		}

		[DataMember(Name = "ApplPath")]
		public override string ApplPath
		{
			get { return applPath; }
			set
			{
				if (applPath != value)
				{
					RaisePropertyChanging();
					applPath = value;
					RaisePropertyChanged("ApplPath");
				}
			}
		}

		public bool InitializerRan
		{
			get { return initializerRan; }
			set { initializerRan = value; }
		}

		public bool RunInitializer()
		{
			if (Initializer == null)
				return false;
			if (!initializerRan)
			{
				Initializer(this);
				initializerRan = true;
			}
			return true;
		}

		[DataMember(Name = "DataAppName")]
		public override string DataAppName
		{
			get { return dataAppName; }
			set
			{
				if (dataAppName != value)
				{
					RaisePropertyChanging();
					dataAppName = value;
					RaisePropertyChanged("DataAppName");
				}
			}
		}

		[DataMember(Name = "FileExtSet")]
		public override string FileExtSet
		{
			get { return fileExtSet; }
			set
			{
				if (fileExtSet != value)
				{
					RaisePropertyChanging();
					fileExtSet = value;
					RaisePropertyChanged("FileExtSet");
				}
			}
		}

		[DataMember(Name = "AppEdition")]
		public override string AppEdition
		{
			get { return appEdition; }
			set
			{
				if (appEdition != value)
				{
					RaisePropertyChanging();
					appEdition = value;
					RaisePropertyChanged("AppEdition");
				}
			}
		}

		[DataMember(Name = "AppVersion")]
		public override string AppVersion
		{
			get { return appVersion; }
			set
			{
				if (appVersion != value)
				{
					RaisePropertyChanging();
					appVersion = value;
					RaisePropertyChanged("AppVersion");
				}
			}
		}

		public FileExecutable2 Group
		{
			get { return groupRef == null ? null : groupRef.Target as FileExecutable2; }
			set
			{
				if (groupRef == null && value != null || groupRef != null && (value == null || !ReferenceEquals(groupRef.Target as FileExecutable2, value)))
				{
					RaisePropertyChanging();
					groupRef = value != null ? new WeakReference(value) : null;
					RaisePropertyChanged("Group");
				}
			}
		}

		public override FileItemBase Container
		{
			get { return null; }
		}

		[DataMember(Name = "FileCustomAudioHandler")]
		public EntitySet<FileCustomAudioHandler> AudioHandlers
		{
			get
			{
				if (!audioHandlersLoaded)
				{
					audioHandlersLoaded = true;
					OnAudioHandlersLoading(this, audioHandlers, "__1106786302");
				}
				else if (AudioHandlersDirty)
				{
					OnAudioHandlersLoading(this, audioHandlers, "__1106786302");
				}
				AudioHandlersDirty = false;
				return audioHandlers;
			}
			set
			{
				if (value == null)
				{
					audioHandlersLoaded = false;
					audioHandlers.Clear();
				}
				else
				{
					if (!audioHandlersAssigned)
					{
						audioHandlersAssigned = true;
						OnAudioHandlersAssigning(this, ref value, "__1106786302");
					}
					audioHandlers.Assign(value);
				}
			}
		}

		private void AttachAudioHandler(FileCustomAudioHandler entity)
		{
			RaisePropertyChanging();
			entity.AudioParent = this;
		}

		private void DetachAudioHandler(FileCustomAudioHandler entity)
		{
			RaisePropertyChanging();
			entity.AudioParent = null;
		}

		[DataMember(Name = "FileCustomDataHandler")]
		public EntitySet<FileCustomDataHandler2> DataHandlers
		{
			get
			{
				if (!dataHandlersLoaded)
				{
					dataHandlersLoaded = true;
					OnDataHandlersLoading(this, dataHandlers, "__1857816256");
				}
				else if (DataHandlersDirty)
				{
					OnDataHandlersLoading(this, dataHandlers, "__1857816256");
				}
				DataHandlersDirty = false;
				return dataHandlers;
			}
			set
			{
				if (value == null)
				{
					dataHandlersLoaded = false;
					dataHandlers.Clear();
				}
				else
				{
					if (!dataHandlersAssigned)
					{
						dataHandlersAssigned = true;
						OnDataHandlersAssigning(this, ref value, "__1857816256");
					}
					dataHandlers.Assign(value);
				}
			}
		}

		private void AttachDataHandler(FileCustomDataHandler2 entity)
		{
			RaisePropertyChanging();
			entity.AudioParent = this;
		}

		private void DetachDataHandler(FileCustomDataHandler2 entity)
		{
			RaisePropertyChanging();
			entity.AudioParent = null;
		}

		[DataMember(Name = "FileCustomImageHandler")]
		public EntitySet<CustomImageHandler> ImageHandlers
		{
			get
			{
				if (!imageHandlersLoaded)
				{
					imageHandlersLoaded = true;
					OnImageHandlersLoading(this, imageHandlers, "__492322991");
				}
				else if (ImageHandlersDirty)
				{
					OnImageHandlersLoading(this, imageHandlers, "__492322991");
				}
				ImageHandlersDirty = false;
				return imageHandlers;
			}
			set
			{
				if (value == null)
				{
					imageHandlersLoaded = false;
					imageHandlers.Clear();
				}
				else
				{
					if (!imageHandlersAssigned)
					{
						imageHandlersAssigned = true;
						OnImageHandlersAssigning(this, ref value, "__492322991");
					}
					imageHandlers.Assign(value);
				}
			}
		}

		private void AttachImageHandler(CustomImageHandler entity)
		{
			RaisePropertyChanging();
			entity.ImageLink = this;
		}

		private void DetachImageHandler(CustomImageHandler entity)
		{
			RaisePropertyChanging();
			entity.ImageLink = null;
		}

		[DataMember(Name = "FileCustomVideoHandler")]
		public EntitySet<CustomVideoHandler> VideoHandlers
		{
			get
			{
				if (!videoHandlersLoaded)
				{
					videoHandlersLoaded = true;
					OnVideoHandlersLoading(this, videoHandlers, "_2076755406");
				}
				else if (VideoHandlersDirty)
				{
					OnVideoHandlersLoading(this, videoHandlers, "_2076755406");
				}
				VideoHandlersDirty = false;
				return videoHandlers;
			}
			set
			{
				if (value == null)
				{
					videoHandlersLoaded = false;
					videoHandlers.Clear();
				}
				else
				{
					if (!videoHandlersAssigned)
					{
						videoHandlersAssigned = true;
						OnVideoHandlersAssigning(this, ref value, "_2076755406");
					}
					videoHandlers.Assign(value);
				}
			}
		}

		private void AttachVideoHandler(CustomVideoHandler entity)
		{
			RaisePropertyChanging();
			entity.Application = this;
		}

		private void DetachVideoHandler(CustomVideoHandler entity)
		{
			RaisePropertyChanging();
			entity.Application = null;
		}

		[DataMember(Name = "FileCustomWebUrlHandler")]
		public EntitySet<FileCustomWebUrlHandler> WebUrlHandlers
		{
			get
			{
				if (!webUrlHandlersLoaded)
				{
					webUrlHandlersLoaded = true;
					OnWebUrlHandlersLoading(this, webUrlHandlers, "__1465997938");
				}
				else if (WebUrlHandlersDirty)
				{
					OnWebUrlHandlersLoading(this, webUrlHandlers, "__1465997938");
				}
				WebUrlHandlersDirty = false;
				return webUrlHandlers;
			}
			set
			{
				if (value == null)
				{
					webUrlHandlersLoaded = false;
					webUrlHandlers.Clear();
				}
				else
				{
					if (!webUrlHandlersAssigned)
					{
						webUrlHandlersAssigned = true;
						OnWebUrlHandlersAssigning(this, ref value, "__1465997938");
					}
					webUrlHandlers.Assign(value);
				}
			}
		}

		private void AttachWebUrlHandler(FileCustomWebUrlHandler entity)
		{
			RaisePropertyChanging();
			entity.Application = this;
		}

		private void DetachWebUrlHandler(FileCustomWebUrlHandler entity)
		{
			RaisePropertyChanging();
			entity.Application = null;
		}

		[DataMember(Name = "FileExecutableHandler")]
		public EntitySet<FileExecutableHandler2> ExecutableHandlers
		{
			get
			{
				if (!executableHandlersLoaded)
				{
					executableHandlersLoaded = true;
					OnExecutableHandlersLoading(this, executableHandlers, "_312344100");
				}
				else if (ExecutableHandlersDirty)
				{
					OnExecutableHandlersLoading(this, executableHandlers, "_312344100");
				}
				ExecutableHandlersDirty = false;
				return executableHandlers;
			}
			set
			{
				if (value == null)
				{
					executableHandlersLoaded = false;
					executableHandlers.Clear();
				}
				else
				{
					if (!executableHandlersAssigned)
					{
						executableHandlersAssigned = true;
						OnExecutableHandlersAssigning(this, ref value, "_312344100");
					}
					executableHandlers.Assign(value);
				}
			}
		}

		private void AttachExecutableHandler(FileExecutableHandler2 entity)
		{
			RaisePropertyChanging();
			entity.Application2 = this;
		}

		private void DetachExecutableHandler(FileExecutableHandler2 entity)
		{
			RaisePropertyChanging();
			entity.Application2 = null;
		}

		[DataMember(Name = "FileLibraryHandler")]
		public EntitySet<FileLibraryHandler> LibraryHandlers
		{
			get
			{
				if (!libraryHandlersLoaded)
				{
					libraryHandlersLoaded = true;
					OnLibraryHandlersLoading(this, libraryHandlers, "_1038799153");
				}
				else if (LibraryHandlersDirty)
				{
					OnLibraryHandlersLoading(this, libraryHandlers, "_1038799153");
				}
				LibraryHandlersDirty = false;
				return libraryHandlers;
			}
			set
			{
				if (value == null)
				{
					libraryHandlersLoaded = false;
					libraryHandlers.Clear();
				}
				else
				{
					if (!libraryHandlersAssigned)
					{
						libraryHandlersAssigned = true;
						OnLibraryHandlersAssigning(this, ref value, "_1038799153");
					}
					libraryHandlers.Assign(value);
				}
			}
		}

		private void AttachLibraryHandler(FileLibraryHandler entity)
		{
			RaisePropertyChanging();
			entity.Record = this;
		}

		private void DetachLibraryHandler(FileLibraryHandler entity)
		{
			RaisePropertyChanging();
			entity.Record = null;
		}

		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (parents == null)
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					if (Group != null)
						list.Add(Group);
					parents = list.ToArray();
				}
				return parents;
			}
			set
			{
				if (value == null)
					parents = null;
			}
		}

		public override ScriptibleEntity[] Children
		{
			get
			{
				if (children == null)
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					foreach (FileCustomAudioHandler item in AudioHandlers)
						list.Add(item);
					foreach (FileCustomDataHandler2 item in DataHandlers)
						list.Add(item);
					foreach (CustomImageHandler item in ImageHandlers)
						list.Add(item);
					foreach (CustomVideoHandler item in VideoHandlers)
						list.Add(item);
					foreach (FileCustomWebUrlHandler item in WebUrlHandlers)
						list.Add(item);
					foreach (FileExecutableHandler2 item in ExecutableHandlers)
						list.Add(item);
					foreach (FileLibraryHandler item in LibraryHandlers)
						list.Add(item);
					children = list.ToArray();
				}
				return children;
			}
			set
			{
				if (value == null)
					children = null;
			}
		}

		public override void DetachFromParents()
		{
			FileExecutable2 group = Group;
			if (group != null)
				group.Applications.Remove(this);
			Group = null;
		}

		public DataProcApplication Snapshot
		{
			get { return snapshotRef == null ? null : snapshotRef.Target as DataProcApplication; }
			set { snapshotRef = new WeakReference(value); }
		}

		public DataProcApplication CreateSnapshot(FileSystemVShellDataContext context, bool preserveLinks)
		{
			DataProcApplication target = new DataProcApplication();
			PopulateSnapshot(context, target, preserveLinks);
			return target;
		}

		public void PopulateSnapshot(FileSystemVShellDataContext context, DataProcApplication target, bool preserveLinks)
		{
			CopyBaseStateTo(target);
			target.ApplId = ApplId;
			target.ApplPath = ApplPath;
			target.DataAppName = DataAppName;
			target.FileExtSet = FileExtSet;
			target.AppEdition = AppEdition;
			target.AppVersion = AppVersion;

			foreach (FileCustomAudioHandler item in AudioHandlers.ToArray())
			{
				FileCustomAudioHandler2 copy;
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(context, preserveLinks);
					item.Copy = copy;
					item.IsVisited = true;
				}
				else
					copy = item.Copy;
				target.Steps.Add(copy);
				item.visitCount++;
				if (!preserveLinks && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}

			foreach (FileCustomDataHandler2 item in DataHandlers.ToArray())
			{
				FileCustomDataHandler copy;
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(context, preserveLinks);
					item.Copy = copy;
					item.IsVisited = true;
				}
				else
					copy = item.Copy;
				target.Inputs.Add(copy);
				item.visitCount++;
				if (!preserveLinks && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}

			foreach (CustomImageHandler item in ImageHandlers.ToArray())
			{
				FileCustomImageHandler copy;
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(context, preserveLinks);
					item.CopyRecord = copy;
					item.IsVisited = true;
				}
				else
					copy = item.CopyRecord;
				target.Outputs.Add(copy);
				item.visitCount++;
				if (!preserveLinks && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}

			foreach (CustomVideoHandler item in VideoHandlers.ToArray())
			{
				FileCustomVideoHandler copy;
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(context, preserveLinks);
					item.CopyRecord = copy;
					item.IsVisited = true;
				}
				else
					copy = item.CopyRecord;
				target.Logs.Add(copy);
				item.visitCount++;
				if (!preserveLinks && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}

			foreach (FileCustomWebUrlHandler item in WebUrlHandlers.ToArray())
			{
				WebUrlHandler copy;
				if (!item.IsVisited)
				{
					copy = item.Copy(context, preserveLinks);
					item.Owner = copy;
					item.IsVisited = true;
				}
				else
					copy = item.Owner;
				target.Rules.Add(copy);
				item.visitCount++;
				if (!preserveLinks && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}

			foreach (FileExecutableHandler2 item in ExecutableHandlers.ToArray())
			{
				FileExecutableHandler copy;
				if (!item.IsVisited)
				{
					copy = item.CreateRecord(context, preserveLinks);
					item.Snapshot = copy;
					item.IsVisited = true;
				}
				else
					copy = item.Snapshot;
				target.Schedules.Add(copy);
				item.visitCount++;
				if (!preserveLinks && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}

			foreach (FileLibraryHandler item in LibraryHandlers.ToArray())
			{
				FileLibraryHandler2 copy;
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(context, preserveLinks);
					item.HandlerCopy = copy;
					item.IsVisited = true;
				}
				else
					copy = item.HandlerCopy;
				target.Tasks.Add(copy);
				item.visitCount++;
				if (!preserveLinks && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}

			context.DataProcApplications.Attach(target);
		}
	}
}
