#pragma warning disable 1591

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="FileSys.[DataProcApplication]")]
	public class DataProcApplication : SecurityEntryBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private string _ApplId;
		
		private EntityRef<FileExecutable> _Application;
		
		private Link<string> _ApplPath;
		
		private string _DataAppName;
		
		private string _FileExtSet;
		
		private string _AppEdition;
		
		private string _AppVersion;
		
		private EntitySet<FileCustomAudioHandler2> _Steps;
		
		private EntitySet<FileCustomDataHandler> _Inputs;
		
		private EntitySet<FileCustomImageHandler> _Outputs;
		
		private EntitySet<FileCustomVideoHandler> _Logs;
		
		private EntitySet<WebUrlHandler> _Rules;
		
		private EntitySet<FileExecutableHandler> _Schedules;
		
		private EntitySet<FileLibraryHandler2> _Tasks;
		
		public EntityChangeProcessor2 Handler = null;
		
		public object Tag = null;
		
		public bool StepsLoaded = false;
		
		public bool InputsLoaded = false;
		
		public bool OutputsLoaded = false;
		
		public bool LogsLoaded = false;
		
		public bool RulesLoaded = false;
		
		public bool SchedulesLoaded = false;
		
		public bool TasksLoaded = false;
		
		private ScriptibleEntity[] parentsCache = null;
		
		private ScriptibleEntity[] childrenCache = null;
		
		private WeakReference cloneTargetRef = null;
		
		#region Extensibility Method Declarations

		private void OnCreated() {   FileSystemVShellDataContext.RaiseLabelChange(this); }
		
		private void LoadSteps(ScriptibleEntity sender, EntitySet<FileCustomAudioHandler2> entitySet, string key) {
			List<FileCustomAudioHandler2> changes = new List<FileCustomAudioHandler2>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null) this.Handler.HandleEntriesChanging(this, entitySet, changes, ref result);
			if (result != HandlingResult.Handled) { List<FileCustomAudioHandler2> loaded = new List<FileCustomAudioHandler2>(entitySet); }
			if (changes.Count > 0) {
				bool handled;
				FileSystemVShellDataContext.NotifyRecords06(this, changes, key, out handled);
				foreach (FileCustomAudioHandler2 entity in changes) entity.IsDataInitializing = false;
			}
		}
		
		private void LoadInputs(ScriptibleEntity sender, EntitySet<FileCustomDataHandler> entitySet, string key) {
			List<FileCustomDataHandler> changes = new List<FileCustomDataHandler>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null) this.Handler.HandleSecondEntriesChanging(this, entitySet, changes, ref result);
			if (result != HandlingResult.Handled) { List<FileCustomDataHandler> loaded = new List<FileCustomDataHandler>(entitySet); }
			if (changes.Count > 0) {
				bool handled;
				FileSystemVShellDataContext.NotifyRecords10(this, changes, key, out handled);
				foreach (FileCustomDataHandler entity in changes) entity.IsDataInitializing = false;
			}
		}
		
		private void LoadOutputs(ScriptibleEntity sender, EntitySet<FileCustomImageHandler> entitySet, string key) {
			List<FileCustomImageHandler> changes = new List<FileCustomImageHandler>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null) this.Handler.HandleThirdEntriesChanging(this, entitySet, changes, ref result);
			if (result != HandlingResult.Handled) { List<FileCustomImageHandler> loaded = new List<FileCustomImageHandler>(entitySet); }
			if (changes.Count > 0) {
				bool handled;
				FileSystemVShellDataContext.NotifyRecords12(this, changes, key, out handled);
				foreach (FileCustomImageHandler entity in changes) entity.IsDataInitializing = false;
			}
		}
		
		private void LoadLogs(ScriptibleEntity sender, EntitySet<FileCustomVideoHandler> entitySet, string key) {
			List<FileCustomVideoHandler> changes = new List<FileCustomVideoHandler>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null) this.Handler.HandleFourthEntriesChanging(this, entitySet, changes, ref result);
			if (result != HandlingResult.Handled) { List<FileCustomVideoHandler> loaded = new List<FileCustomVideoHandler>(entitySet); }
			if (changes.Count > 0) {
				bool handled;
				FileSystemVShellDataContext.NotifyRecords14(this, changes, key, out handled);
				foreach (FileCustomVideoHandler entity in changes) entity.IsDataInitializing = false;
			}
		}
		
		private void LoadRules(ScriptibleEntity sender, EntitySet<WebUrlHandler> entitySet, string key) {
			List<WebUrlHandler> changes = new List<WebUrlHandler>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null) this.Handler.HandleFifthEntriesChanging(this, entitySet, changes, ref result);
			if (result != HandlingResult.Handled) { List<WebUrlHandler> loaded = new List<WebUrlHandler>(entitySet); }
			if (changes.Count > 0) {
				bool handled;
				FileSystemVShellDataContext.NotifyRecords18(this, changes, key, out handled);
				foreach (WebUrlHandler entity in changes) entity.IsDataInitializing = false;
			}
		}
		
		private void LoadSchedules(ScriptibleEntity sender, EntitySet<FileExecutableHandler> entitySet, string key) {
			List<FileExecutableHandler> changes = new List<FileExecutableHandler>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null) this.Handler.HandleSixthEntriesChanging(this, entitySet, changes, ref result);
			if (result != HandlingResult.Handled) { List<FileExecutableHandler> loaded = new List<FileExecutableHandler>(entitySet); }
			if (changes.Count > 0) {
				bool handled;
				FileSystemVShellDataContext.NotifyRecords26(this, changes, key, out handled);
				foreach (FileExecutableHandler entity in changes) entity.IsDataInitializing = false;
			}
		}
		
		private void LoadTasks(ScriptibleEntity sender, EntitySet<FileLibraryHandler2> entitySet, string key) {
			List<FileLibraryHandler2> changes = new List<FileLibraryHandler2>();
			HandlingResult result = HandlingResult.UnHandled;
			if (this.Handler != null) this.Handler.HandleSeventhEntriesChanging(this, entitySet, changes, ref result);
			if (result != HandlingResult.Handled) { List<FileLibraryHandler2> loaded = new List<FileLibraryHandler2>(entitySet); }
			if (changes.Count > 0) {
				bool handled;
				FileSystemVShellDataContext.NotifyRecords34(this, changes, key, out handled);
				foreach (FileLibraryHandler2 entity in changes) entity.IsDataInitializing = false;
			}
		}
		
		#endregion
		
		public DataProcApplication()
		{
			this._Application = default(EntityRef<FileExecutable>);
			_Steps = new EntitySet<FileCustomAudioHandler2>(new Action<FileCustomAudioHandler2>(this.attach_Steps), new Action<FileCustomAudioHandler2>(this.detach_Steps));
			_Inputs = new EntitySet<FileCustomDataHandler>(new Action<FileCustomDataHandler>(this.attach_Inputs), new Action<FileCustomDataHandler>(this.detach_Inputs));
			_Outputs = new EntitySet<FileCustomImageHandler>(new Action<FileCustomImageHandler>(this.attach_Outputs), new Action<FileCustomImageHandler>(this.detach_Outputs));
			_Logs = new EntitySet<FileCustomVideoHandler>(new Action<FileCustomVideoHandler>(this.attach_Logs), new Action<FileCustomVideoHandler>(this.detach_Logs));
			_Rules = new EntitySet<WebUrlHandler>(new Action<WebUrlHandler>(this.attach_Rules), new Action<WebUrlHandler>(this.detach_Rules));
			_Schedules = new EntitySet<FileExecutableHandler>(new Action<FileExecutableHandler>(this.attach_Schedules), new Action<FileExecutableHandler>(this.detach_Schedules));
			_Tasks = new EntitySet<FileLibraryHandler2>(new Action<FileLibraryHandler2>(this.attach_Tasks), new Action<FileLibraryHandler2>(this.detach_Tasks));
			OnCreated();
		}
		
		public bool IsTracked
		{
			get
			{
				return false;
			}
		}
		
		public override string EntityKey
		{
			get
			{
				return this.ApplId.ToString();
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ApplID]", Storage="_ApplId", DbType="UniqueIdentifier NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public override string ApplId
		{
			get
			{
				return this._ApplId;
			}
			set
			{
				if ((this._ApplId != value))
				{
					this.SendPropertyChanging();
					this._ApplId = value;
					this.SendPropertyChanged("ApplId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[ApplPath]", Storage="_ApplPath", DbType="NVarChar(250) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string ApplPath
		{
			get
			{
				if ((this._ApplPath.HasLoadedOrAssignedValue == false))
				{
					this.SendPropertyChanging();
					string loadedValue = this._ApplPath.Value;
					this.SendPropertyChanged("ApplPath");
					return loadedValue;
				}
				return this._ApplPath.Value;
			}
			set
			{
				if ((this._ApplPath.Value != value))
				{
					this.SendPropertyChanging();
					this._ApplPath.Value = value;
					this.SendPropertyChanged("ApplPath");
				}
			}
		}
		
		public bool ApplPathLoaded
		{
			get
			{
				return this._ApplPath.HasLoadedOrAssignedValue;
			}
			set
			{
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[DataAppName]", Storage="_DataAppName", DbType="NVarChar(50) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string DataAppName
		{
			get
			{
				return this._DataAppName;
			}
			set
			{
				if ((this._DataAppName != value))
				{
					this.SendPropertyChanging();
					this._DataAppName = value;
					this.SendPropertyChanged("DataAppName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[FileExtSet]", Storage="_FileExtSet", DbType="NVarChar(100) NOT NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string FileExtSet
		{
			get
			{
				return this._FileExtSet;
			}
			set
			{
				if ((this._FileExtSet != value))
				{
					this.SendPropertyChanging();
					this._FileExtSet = value;
					this.SendPropertyChanged("FileExtSet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AppEdition]", Storage="_AppEdition", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AppEdition
		{
			get
			{
				return this._AppEdition;
			}
			set
			{
				if ((this._AppEdition != value))
				{
					this.SendPropertyChanging();
					this._AppEdition = value;
					this.SendPropertyChanged("AppEdition");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[AppVersion]", Storage="_AppVersion", DbType="NVarChar(50) NULL", UpdateCheck=UpdateCheck.WhenChanged)]
		public override string AppVersion
		{
			get
			{
				return this._AppVersion;
			}
			set
			{
				if ((this._AppVersion != value))
				{
					this.SendPropertyChanging();
					this._AppVersion = value;
					this.SendPropertyChanged("AppVersion");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1883370497", Storage="_Application", ThisKey="ApplId", OtherKey="FileId", IsForeignKey=true)]
		public FileExecutable Application
		{
			get
			{
				return this._Application.Entity;
			}
			set
			{
				FileExecutable previousValue = this._Application.Entity;
				if (((previousValue != value) 
							|| (this._Application.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Application.Entity = ((FileExecutable)(null));
						previousValue.Applications.Remove(this);
					}
					this._Application.Entity = value;
					if ((value != null))
					{
						value.Applications.Add(this);
						this._ApplId = value.FileId;
					}
					else
					{
						this._ApplId = default(string);
					}
					this.SendPropertyChanged("Application");
				}
			}
		}
		
		public override FileItemBase Container
		{
			get
			{
				return this.Application;
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_2123207651", Storage="_Steps", OtherKey="ApplicationId", ThisKey="ApplId")]
		public EntitySet<FileCustomAudioHandler2> Steps
		{
			get
			{
				if ((this.StepsLoaded == false))
				{
					this.StepsLoaded = true;
					this.LoadSteps(this, this._Steps, "__1106786302");
				}
				return this._Steps;
			}
			set
			{
				this._Steps.Assign(value);
			}
		}
		
		private void attach_Steps(FileCustomAudioHandler2 entity)
		{
			this.SendPropertyChanging();
			entity.Application = this;
		}
		
		private void detach_Steps(FileCustomAudioHandler2 entity)
		{
			this.SendPropertyChanging();
			entity.Application = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_1756132909", Storage="_Inputs", OtherKey="ApplicationId", ThisKey="ApplId")]
		public EntitySet<FileCustomDataHandler> Inputs
		{
			get
			{
				if ((this.InputsLoaded == false))
				{
					this.InputsLoaded = true;
					this.LoadInputs(this, this._Inputs, "__1857816256");
				}
				return this._Inputs;
			}
			set
			{
				this._Inputs.Assign(value);
			}
		}
		
		private void attach_Inputs(FileCustomDataHandler entity)
		{
			this.SendPropertyChanging();
			entity.Application = this;
		}
		
		private void detach_Inputs(FileCustomDataHandler entity)
		{
			this.SendPropertyChanging();
			entity.Application = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_424392240", Storage="_Outputs", OtherKey="ApplicationId", ThisKey="ApplId")]
		public EntitySet<FileCustomImageHandler> Outputs
		{
			get
			{
				if ((this.OutputsLoaded == false))
				{
					this.OutputsLoaded = true;
					this.LoadOutputs(this, this._Outputs, "__492322991");
				}
				return this._Outputs;
			}
			set
			{
				this._Outputs.Assign(value);
			}
		}
		
		private void attach_Outputs(FileCustomImageHandler entity)
		{
			this.SendPropertyChanging();
			entity.Application = this;
		}
		
		private void detach_Outputs(FileCustomImageHandler entity)
		{
			this.SendPropertyChanging();
			entity.Application = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_812550340", Storage="_Logs", OtherKey="ApplicationId", ThisKey="ApplId")]
		public EntitySet<FileCustomVideoHandler> Logs
		{
			get
			{
				if ((this.LogsLoaded == false))
				{
					this.LogsLoaded = true;
					this.LoadLogs(this, this._Logs, "_2076755406");
				}
				return this._Logs;
			}
			set
			{
				this._Logs.Assign(value);
			}
		}
		
		private void attach_Logs(FileCustomVideoHandler entity)
		{
			this.SendPropertyChanging();
			entity.Application = this;
		}
		
		private void detach_Logs(FileCustomVideoHandler entity)
		{
			this.SendPropertyChanging();
			entity.Application = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="_653780325", Storage="_Rules", OtherKey="ApplicationId", ThisKey="ApplId")]
		public EntitySet<WebUrlHandler> Rules
		{
			get
			{
				if ((this.RulesLoaded == false))
				{
					this.RulesLoaded = true;
					this.LoadRules(this, this._Rules, "__1465997938");
				}
				return this._Rules;
			}
			set
			{
				this._Rules.Assign(value);
			}
		}
		
		private void attach_Rules(WebUrlHandler entity)
		{
			this.SendPropertyChanging();
			entity.File = this;
		}
		
		private void detach_Rules(WebUrlHandler entity)
		{
			this.SendPropertyChanging();
			entity.File = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1443823701", Storage="_Schedules", OtherKey="ApplicationId", ThisKey="ApplId")]
		public EntitySet<FileExecutableHandler> Schedules
		{
			get
			{
				if ((this.SchedulesLoaded == false))
				{
					this.SchedulesLoaded = true;
					this.LoadSchedules(this, this._Schedules, "_312344100");
				}
				return this._Schedules;
			}
			set
			{
				this._Schedules.Assign(value);
			}
		}
		
		private void attach_Schedules(FileExecutableHandler entity)
		{
			this.SendPropertyChanging();
			entity.Application2 = this;
		}
		
		private void detach_Schedules(FileExecutableHandler entity)
		{
			this.SendPropertyChanging();
			entity.Application2 = null;
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="__1878465468", Storage="_Tasks", OtherKey="ApplicationID", ThisKey="ApplId")]
		public EntitySet<FileLibraryHandler2> Tasks
		{
			get
			{
				if ((this.TasksLoaded == false))
				{
					this.TasksLoaded = true;
					this.LoadTasks(this, this._Tasks, "_1038799153");
				}
				return this._Tasks;
			}
			set
			{
				this._Tasks.Assign(value);
			}
		}
		
		private void attach_Tasks(FileLibraryHandler2 entity)
		{
			this.SendPropertyChanging();
			entity.Application = this;
		}
		
		private void detach_Tasks(FileLibraryHandler2 entity)
		{
			this.SendPropertyChanging();
			entity.Application = null;
		}
		
		public override ScriptibleEntity[] Parents
		{
			get
			{
				if (this.parentsCache == null)
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					if (this.Application != null)
						list.Add(this.Application);
					this.parentsCache = list.ToArray();
				}
				return this.parentsCache;
			}
			set
			{
				if (value == null)
					this.parentsCache = null;
			}
		}
		
		public override ScriptibleEntity[] Children
		{
			get
			{
				if (this.childrenCache == null)
				{
					List<ScriptibleEntity> list = new List<ScriptibleEntity>();
					foreach (FileCustomAudioHandler2 item in this.Steps) list.Add(item);
					foreach (FileCustomDataHandler item in this.Inputs) list.Add(item);
					foreach (FileCustomImageHandler item in this.Outputs) list.Add(item);
					foreach (FileCustomVideoHandler item in this.Logs) list.Add(item);
					foreach (WebUrlHandler item in this.Rules) list.Add(item);
					foreach (FileExecutableHandler item in this.Schedules) list.Add(item);
					foreach (FileLibraryHandler2 item in this.Tasks) list.Add(item);
					this.childrenCache = list.ToArray();
				}
				return this.childrenCache;
			}
			set
			{
				if (value == null)
					this.childrenCache = null;
			}
		}
		
		public override void DetachFromParents()
		{
			this.Application = null;
		}
		
		public ApplicationEntity CloneTarget
		{
			get
			{
				return this.cloneTargetRef == null ? null : this.cloneTargetRef.Target as ApplicationEntity;
			}
			set
			{
				this.cloneTargetRef = new WeakReference(value);
			}
		}
		
		public ApplicationEntity Clone(bool preserveSource)
		{
			ApplicationEntity copy = new ApplicationEntity();
			this.CopyTo(copy, preserveSource);
			return copy;
		}
		
		public void CopyTo(ApplicationEntity target, bool preserveSource)
		{
			this.CopyBaseStateTo(target);
			target.ApplId = this.ApplId;
			target.ApplPath = this.ApplPath;
			target.DataAppName = this.DataAppName;
			target.FileExtSet = this.FileExtSet;
			target.AppEdition = this.AppEdition;
			target.AppVersion = this.AppVersion;
			foreach (FileCustomAudioHandler2 item in this.Steps.ToArray())
			{
				FileCustomAudioHandler copy;
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(preserveSource);
					item.CopyTarget = copy;
					item.IsVisited = true;
				}
				else
				{
					copy = item.CopyTarget;
				}
				target.AudioHandlers.Add(copy);
				item.visitCount++;
				if (!preserveSource && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}
			foreach (FileCustomDataHandler item in this.Inputs.ToArray())
			{
				FileCustomDataHandler2 copy;
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(preserveSource);
					item.CopyTarget = copy;
					item.IsVisited = true;
				}
				else
				{
					copy = item.CopyTarget;
				}
				target.DataHandlers.Add(copy);
				item.visitCount++;
				if (!preserveSource && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}
			foreach (FileCustomImageHandler item in this.Outputs.ToArray())
			{
				CustomImageHandler copy;
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(preserveSource);
					item.CopyCache = copy;
					item.IsVisited = true;
				}
				else
				{
					copy = item.CopyCache;
				}
				target.ImageHandlers.Add(copy);
				item.visitCount++;
				if (!preserveSource && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}
			foreach (FileCustomVideoHandler item in this.Logs.ToArray())
			{
				CustomVideoHandler copy;
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(preserveSource);
					item.CopyCache = copy;
					item.IsVisited = true;
				}
				else
				{
					copy = item.CopyCache;
				}
				target.VideoHandlers.Add(copy);
				item.visitCount++;
				if (!preserveSource && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}
			foreach (WebUrlHandler item in this.Rules.ToArray())
			{
				FileCustomWebUrlHandler copy;
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(preserveSource);
					item.Owner = copy;
					item.IsVisited = true;
				}
				else
				{
					copy = item.Owner;
				}
				target.WebUrlHandlers.Add(copy);
				item.visitCount++;
				if (!preserveSource && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}
			foreach (FileExecutableHandler item in this.Schedules.ToArray())
			{
				FileExecutableHandler2 copy;
				if (!item.IsVisited)
				{
					copy = item.CreateSnapshot(preserveSource);
					item.Snapshot = copy;
					item.IsVisited = true;
				}
				else
				{
					copy = item.Snapshot;
				}
				target.ExecutableHandlers.Add(copy);
				item.visitCount++;
				if (!preserveSource && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}
			foreach (FileLibraryHandler2 item in this.Tasks.ToArray())
			{
				FileLibraryHandler copy;
				if (!item.IsVisited)
				{
					copy = item.CreateCopy(preserveSource);
					item.CopyTarget = copy;
					item.IsVisited = true;
				}
				else
				{
					copy = item.CopyTarget;
				}
				target.LibraryHandlers.Add(copy);
				item.visitCount++;
				if (!preserveSource && item.visitCount == item.Parents.Length)
					item.DetachFromParents();
			}
		}
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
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
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	public abstract class ChangeHandlerBase7
	{
		public virtual void HandleCategoriesChanging(EntryCategory entity, System.Data.Linq.EntitySet<EntryCategory> entitySet, System.Collections.Generic.List<EntryCategory> changes, ref HandlingResult result)
		{
		}

		public virtual void HandleFolderEntriesChanging(EntryCategory entity, System.Data.Linq.EntitySet<FolderEntry2> entitySet, System.Collections.Generic.List<FolderEntry2> changes, ref HandlingResult result)
		{
		}
	}
}
#pragma warning restore 1591
