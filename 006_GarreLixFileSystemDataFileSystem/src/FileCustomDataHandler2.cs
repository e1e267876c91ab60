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
	[global::System.Runtime.Serialization.DataContractAttribute(Name="FileCustomDataHandler")]
	public class FileCustomDataHandler2 : FileCustomDataHandlerBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.WeakReference audioParentRef;

		private System.WeakReference dataStreamRef;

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
			FileSystemVShellDataContext.NotifyRecord09(this);
		}
		
		public FileCustomDataHandler2()
		{
			audioParentRef = null;
			dataStreamRef = null;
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
		
		public FileCustomAppData DataStream
		{
			get
			{
				return (this.dataStreamRef == null) ? null : (this.dataStreamRef.Target as FileCustomAppData);
			}
			set
			{
				if (((this.dataStreamRef == null) 
							&& (value != null)) 
							|| (this.dataStreamRef != null) 
							&& ((value == null) 
							|| ((this.dataStreamRef.Target as FileCustomAppData) != value)))
				{
					this.OnPropertyChanging();
					this.dataStreamRef = value != null ? new System.WeakReference(value) : null;
					this.OnPropertyChanged("DataStream");
				}
			}
		}

		public override DataEntityBase Child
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
					if (this.DataStream != null)
						parents.Add (DataStream);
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
			if (audioParent != null) audioParent.DataHandlers.Remove(this);
			this.AudioParent = null;
			FileCustomAppData dataStream = this.DataStream;
			if (dataStream != null) dataStream.FileCustomDataHandlers.Remove(this);
			this.DataStream = null;
		}

		public FileCustomDataHandler Copy
		{
			get	{  return copyRef == null ? null : copyRef.Target as FileCustomDataHandler; }
			set	{ copyRef = new System.WeakReference(value); }
		}

		public FileCustomDataHandler CreateCopy(FileSystemVShellDataContext context,bool keepAttached)
		{
			FileCustomDataHandler _r=new FileCustomDataHandler();
			CopyInto(context,_r,keepAttached);
			return _r;
		}

		public void CopyInto(FileSystemVShellDataContext context,FileCustomDataHandler target,bool keepAttached)
		{
			CopyBaseStateTo(target);
			target.ApplicationId=this.ApplicationId;
			target.FileId=this.FileId;
			target.AssocWeight=this.AssocWeight;
			target.CmdLineParameters=this.CmdLineParameters;
			target.RunAsAdmin=this.RunAsAdmin;
			context.FileCustomDataHandlers.Attach(target);
		}
		
	}
}
