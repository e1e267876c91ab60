using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileCustomAudioStream")]
	public class FileCustomAudioStream2 : FileAudioStream2, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		public FileCustomAudioStreamHandlerBase ChangeHandler = null;
		
		private string fileName;
		
		private EntitySet<FileCustomAudioHandler> audioHandlers = null;
		
		private bool audioHandlersLoaded = false;
		
		public bool AudioHandlersDirty = false;

		private bool audioHandlersAssigned = false;

		private List<ApplicationEntity> applications = null;

		public bool ApplicationsStale = false;

		private ScriptibleEntity[] parentsCache = null;

		private ScriptibleEntity[] childrenCache = null;

		private System.WeakReference ownerRecordRef = null;

		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord07(this);
		}

		private void LoadAudioHandlers(ScriptibleEntity sender, EntitySet<FileCustomAudioHandler> handlers, string setName)
		{
			List<FileCustomAudioHandler> changes = new List<FileCustomAudioHandler>();
			HandlingResult result = HandlingResult.UnHandled;
			if (ChangeHandler != null)
			{
				ChangeHandler.OnHandlersAdding(this, handlers, changes, ref result);
			}
			if (changes.Count > 0)
			{
				bool notified;
				FileSystemVShellDataContext.NotifySelectedRecords05(sender, changes, setName, out notified);
				foreach (FileCustomAudioHandler handler in changes)
					handler.IsDataInitializing = false;
			}
		}

		private void AssignAudioHandlers(ScriptibleEntity sender, ref EntitySet<FileCustomAudioHandler> handlers, string setName)
		{
			List<FileCustomAudioHandler> changes = handlers.ToList();
			HandlingResult result = HandlingResult.UnHandled;
			if (ChangeHandler != null)
				ChangeHandler.OnHandlersAssigning(this, ref handlers, changes, ref result);
			if (changes.Count > 0)
			{
				bool notified;
				FileSystemVShellDataContext.NotifySelectedRecordsByRef05(sender, ref changes, setName, out notified);
				foreach (FileCustomAudioHandler handler in changes)
					handler.IsDataInitializing = false;
			}
		}
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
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
				return FileName.ToString();
			}
		}
		
		public FileCustomAudioStream2()
		{
			audioHandlers = new EntitySet<FileCustomAudioHandler>(new Action<FileCustomAudioHandler>(this.AudioHandlers_Attach), new Action<FileCustomAudioHandler>(this.AudioHandlers_Detach));
			OnCreated();
		}
		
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
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileCustomAudioHandler")]
		public EntitySet<FileCustomAudioHandler> AudioHandlers
		{
			get
			{
				if (this.audioHandlersLoaded != true)
				{
					this.audioHandlersLoaded = true;
					this.LoadAudioHandlers(this,this.audioHandlers,"__1106786302");
				}
				else if (AudioHandlersDirty)
				{
					this.LoadAudioHandlers(this,this.audioHandlers,"__1106786302");
				}
				AudioHandlersDirty=false;
				return this.audioHandlers;
			}
			set
			{
				if (value == null)
				{
					audioHandlersLoaded = false;
					this.audioHandlers.Clear();
				}
				else
				{
					if (audioHandlersAssigned == false)
					{
						audioHandlersAssigned = true;
						this.AssignAudioHandlers(this,ref value,"__1106786302");
					}
					this.audioHandlers.Assign(value);
				}
			}
		}

		private void AudioHandlers_Attach(FileCustomAudioHandler entity)
		{
			this.RaisePropertyChanging();
			entity.AudioStream = this;
		}
		
		private void AudioHandlers_Detach(FileCustomAudioHandler entity)
		{
			this.RaisePropertyChanging();
			entity.AudioStream = null;
		}

		public List<ApplicationEntity> Applications
		{
			get
			{
				if ((applications == null)
							|| ((AudioHandlers != null)
							&& (AudioHandlers.Count != applications.Count))
							|| this.ApplicationsStale)
				{
					applications = new List<ApplicationEntity>();
					if (AudioHandlers != null)
					{
						AudioHandlersDirty = true;
						foreach (FileCustomAudioHandler handler in AudioHandlers)
						{
							if ((handler.AudioParent != null)
										&& (!handler.IsDeleted))
								applications.Add(handler.AudioParent);
						}
					}
					ApplicationsStale = false;
				}
				return applications;
			}
			set	{ if (value == null) applications = null; }
		}

		public override ScriptibleEntity[] Parents 
		{
			get 
			{
				if (parentsCache == null)
				{
					List<ScriptibleEntity> parents = new List<ScriptibleEntity>();
					parentsCache = parents.ToArray();
				}
				return parentsCache;
			}
			set	{ if (value == null) parentsCache = null; }
		}

		public override ScriptibleEntity[] Children 
		{
			get 
			{
				if (childrenCache == null)
				{
					List<ScriptibleEntity> children = new List<ScriptibleEntity>();
					foreach (FileCustomAudioHandler child in AudioHandlers)
						children.Add(child);
					childrenCache = children.ToArray();
				}
				return childrenCache;
			}
			set	{ if (value == null) childrenCache = null; }
		}

		public override void DetachFromParents()
		{
		}

		public FileCustomAudioStream OwnerRecord
		{
			get	{  return ownerRecordRef == null ? null : ownerRecordRef.Target as FileCustomAudioStream; }
			set	{ ownerRecordRef = new System.WeakReference(value); }
		}

		public FileCustomAudioStream CreateRecord(FileSystemVShellDataContext context,bool keepAttached)
		{
			FileCustomAudioStream _r=new FileCustomAudioStream();
			CopyTo(context,_r,keepAttached);
			return _r;
		}

		public void CopyTo(FileSystemVShellDataContext context,FileCustomAudioStream target,bool keepAttached)
		{
			CopyBaseStateTo(target);
			target.File = new FileAudioStream();
			target.File.Backups.Add(target);
			CopyTo(context,target.File,keepAttached);
			target.FileId=this.FileName;
			FileCustomAudioHandler[] children = AudioHandlers.ToArray();
			foreach(FileCustomAudioHandler child in children)
			{
				FileCustomAudioHandler2 copy;
				if (!(child.IsVisited))
				{
					copy=child.CreateCopy(context,keepAttached);
					child.Copy=copy;
					child.IsVisited=true;
				}
				else
					copy=child.Copy;
				target.AudioHandlers.Add(copy);
				child.visitCount+=1;
				if (!keepAttached && (child.visitCount==child.Parents.Length))
					child.DetachFromParents();
			}
			context.FileCustomAudioStreams.Attach(target);
		}
		
	}
}
