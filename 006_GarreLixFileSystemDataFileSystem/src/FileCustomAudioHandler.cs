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
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileCustomAudioHandler")]
	public class FileCustomAudioHandler : FileCustomHandlerBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.WeakReference audioParentRef;

		private System.WeakReference payloadRef = null;

		private object payloadArray = null;

		private string applicationId;

		private string fileId;

		private System.Nullable<double> assocWeight;

		private string cmdLineParameters;

		private System.Nullable<bool> runAsAdmin;

		private ScriptibleEntity[] parentsCache = null;

		private ScriptibleEntity[] childrenCache = null;

		private System.WeakReference copyRef = null;

		private void OnCreated()
		{
			FileSystemVShellDataContext.NotifyRecord05(this);
		}
		
		public FileCustomAudioHandler()
		{
			audioParentRef = null;
			audioStreamRef = null;
			OnCreated();
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="ApplicationID")]
		public override string ApplicationId
		{
			get
			{
				return this.applicationId;
			}
			set
			{
				if ((this.applicationId != value))
				{
					this.OnPropertyChanging();
					this.applicationId = value;
					this.OnPropertyChanged("ApplicationId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FileID")]
		public override string FileId
		{
			get
			{
				return this.fileId;
			}
			set
			{
				if ((this.fileId != value))
				{
					this.OnPropertyChanging();
					this.fileId = value;
					this.OnPropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AssocWeight")]
		public override System.Nullable<double> AssocWeight
		{
			get
			{
				return this.assocWeight;
			}
			set
			{
				if ((this.assocWeight != value))
				{
					this.OnPropertyChanging();
					this.assocWeight = value;
					this.OnPropertyChanged("AssocWeight");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="CmdLineParameters")]
		public override string CmdLineParameters
		{
			get
			{
				return this.cmdLineParameters;
			}
			set
			{
				if ((this.cmdLineParameters != value))
				{
					this.OnPropertyChanging();
					this.cmdLineParameters = value;
					this.OnPropertyChanged("CmdLineParameters");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="RunAsAdmin")]
		public override System.Nullable<bool> RunAsAdmin
		{
			get
			{
				return this.runAsAdmin;
			}
			set
			{
				if ((this.runAsAdmin != value))
				{
					this.OnPropertyChanging();
					this.runAsAdmin = value;
					this.OnPropertyChanged("RunAsAdmin");
				}
			}
		}

		public object Payload
		{
			get
			{
				if (payloadArray != null)
					return payloadArray; 
				else
					return payloadRef == null ? null : payloadRef.Target;
			}
			set
			{
				if (value != null)
				{
					if (value.GetType().IsArray)
						payloadArray = value;
					else
					{
						payloadArray = null;
						payloadRef = new WeakReference(value);
					}
				}
				else
				{
					payloadArray = null;
					payloadRef = null;
				}
			}
		}

		public bool IsLocked
		{
			get
			{
				return false;
			}
		}
		
		public override event PropertyChangingEventHandler PropertyChanging;
		
		public override event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void OnPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void OnPropertyChanged(string propertyName)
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
				return ApplicationId.ToString() + ":" + FileId.ToString();
			}
		}
		
		public ApplicationEntity AudioParent
		{
			get
			{
				return (this.audioParentRef == null) ? null : (this.audioParentRef.Target as ApplicationEntity);
			}
			set
			{
				if (((this.audioParentRef == null) 
							&& (value != null)) 
							|| (this.audioParentRef != null) 
							&& ((value == null) 
							|| ((this.audioParentRef.Target as ApplicationEntity) != value)))
				{
					this.OnPropertyChanging();
					this.audioParentRef = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("AudioParent");
				}
			}
		}

		public override SecurityEntryBase Parent
		{
			get
			{
				return AudioParent;
			}
		}
		
		public FileCustomAudioStream2 AudioStream
		{
			get
			{
				return (this.audioStreamRef == null) ? null : (this.audioStreamRef.Target as FileCustomAudioStream2);
			}
			set
			{
				if (((this.audioStreamRef == null) 
							&& (value != null)) 
							|| (this.audioStreamRef != null) 
							&& ((value == null) 
							|| ((this.audioStreamRef.Target as FileCustomAudioStream2) != value)))
				{
					this.OnPropertyChanging();
					this.audioStreamRef = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("AudioStream");
				}
			}
		}
		private System.WeakReference audioStreamRef;

		public override EntityBase3 Child
		{
			get
			{
				return null;
			}
		}

		public override ScriptibleEntity[] Parents 
		{
			get 
			{
				if (parentsCache == null)
				{
					List<ScriptibleEntity> parents = new List<ScriptibleEntity>();
					if (this.AudioParent != null)
						parents.Add (AudioParent);
					if (this.AudioStream != null)
						parents.Add (AudioStream);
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
					childrenCache = children.ToArray();
				}
				return childrenCache;
			}
			set	{ if (value == null) childrenCache = null; }
		}

		public override void DetachFromParents()
		{
			ApplicationEntity audioParent = this.AudioParent;
			if (audioParent != null) audioParent.AudioHandlers.Remove(this);
			this.AudioParent = null;
			FileCustomAudioStream2 audioStream = this.AudioStream;
			if (audioStream != null) audioStream.AudioHandlers.Remove(this);
			this.AudioStream = null;
		}

		public FileCustomAudioHandler2 Copy
		{
			get	{  return copyRef == null ? null : copyRef.Target as FileCustomAudioHandler2; }
			set	{ copyRef = new System.WeakReference(value); }
		}

		public FileCustomAudioHandler2 CreateCopy(FileSystemVShellDataContext context,bool keepAttached)
		{
			FileCustomAudioHandler2 _r=new FileCustomAudioHandler2();
			CopyInto(context,_r,keepAttached);
			return _r;
		}

		public void CopyInto(FileSystemVShellDataContext context,FileCustomAudioHandler2 target,bool keepAttached)
		{
			CopyBaseStateTo(target);
			target.ApplicationId=this.ApplicationId;
			target.FileId=this.FileId;
			target.AssocWeight=this.AssocWeight;
			target.CmdLineParameters=this.CmdLineParameters;
			target.RunAsAdmin=this.RunAsAdmin;
			context.FileCustomAudioHandlers.Attach(target);
		}
		
	}
}
