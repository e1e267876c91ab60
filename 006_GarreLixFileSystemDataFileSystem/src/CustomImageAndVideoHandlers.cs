namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data.SqlClient;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System;

	public abstract class FileHandler : TableRecord
	{
        public abstract override event PropertyChangingEventHandler PropertyChanging;

        public abstract override event PropertyChangedEventHandler PropertyChanged;
		
		public abstract string ApplicationId { get; set; }

		public abstract string FileId { get; set; }

        public abstract Nullable<double> AssocWeight { get; set; }

        public abstract string CmdLineParameters { get; set; }

        public abstract Nullable<bool> RunAsAdmin { get; set; }

		public abstract SecurityEntryBase MediaStream { get; }

		public abstract FileEntityBase4 CustomStream { get; }

		public bool MatchesKey(FileHandler other)
		{
			return this.ApplicationId == other.ApplicationId && this.FileId == other.FileId;
		}

		public virtual void CopyValuesTo (FileHandler other) 
		{ 
			this.CopyBaseStateTo(other);
			other.ApplicationId = this.ApplicationId;
			other.FileId = this.FileId;
			other.AssocWeight = this.AssocWeight;
			other.CmdLineParameters = this.CmdLineParameters;
			other.RunAsAdmin = this.RunAsAdmin;
		}

        public override void ResetVisited() 
        {
            if (this.IsVisited)
            {
                this.IsVisited = false;
                this.visitCount = 0;
				
                foreach (ScriptibleEntity t in this.Children)
                {
                    t.ResetVisited();
                }
            }
		}
	}
	
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "FileCustomImageHandler")]
    public class CustomImageHandler : FileHandler, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private PropertyChangingEventHandler propertyChangingHandler;

		private PropertyChangedEventHandler propertyChangedHandler;

		private System.WeakReference applicationRef;

		private System.WeakReference imageRef;

		private string applicationId;

		private string fileId;

		private Nullable<double> assocWeight;

		private string cmdLineParameters;

		private Nullable<bool> runAsAdmin;

    #region Extensibility Method Declarations
    private void OnCreated ()
    {
		FileSystemVShellDataContext.NotifyRecord11(this);
    }
    #endregion
		
		public object Tag
		{
			get
			{
				if (this.arrayTag != null) return this.arrayTag;
				return (this.weakTag != null ? (object)this.weakTag.Target : null);

			}
			set
			{
					if (value != null)
					{
						if (value.GetType().IsArray)
						{
							this.arrayTag = value;
						}
						else
						{
							this.weakTag = new System.WeakReference(value);
							this.arrayTag = null;
						}
					}
					else
					{
						this.arrayTag = null;
						this.weakTag = null;
					}
			}
		}
		
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		
		private System.WeakReference weakTag;
		
		private object arrayTag;
		
        public override event PropertyChangingEventHandler PropertyChanging
        {
			add 
			{
				PropertyChangingEventHandler h = this.propertyChangingHandler;
				PropertyChangingEventHandler h2;
				do 
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler)System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChangingHandler, h3, h2);
				}
				while ((h != h2));
			}
			remove 
			{
				PropertyChangingEventHandler h = this.propertyChangingHandler;
				PropertyChangingEventHandler h2;
				do 
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler)System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChangingHandler, h3, h2);
				}
				while ((h != h2));
			}
		}
		
        public override event PropertyChangedEventHandler PropertyChanged
        {
			add 
			{
				PropertyChangedEventHandler h = this.propertyChangedHandler;
				PropertyChangedEventHandler h2;
				do 
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler)System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, h3, h2);
				}
				while ((h != h2));
			}
			remove 
			{
				PropertyChangedEventHandler h = this.propertyChangedHandler;
				PropertyChangedEventHandler h2;
				do 
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler)System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, h3, h2);
				}
				while ((h != h2));
			}
		}
		
		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
			{
				this.propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void RaisePropertyChanged(String propertyName)
		{
			if ((this.propertyChangedHandler != null))
			{
				this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

        public override string EntityKey
        {
			get
			{
				return this.ApplicationId.ToString() + ":" + this.FileId.ToString();
			}
		}

        private ScriptibleEntity[] parents;

		private ScriptibleEntity[] children;
		
		private System.WeakReference copyRecordRef;

		
		public CustomImageHandler()
		{
			this.applicationRef = null;
			this.imageRef = null;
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
                    this.RaisePropertyChanging();
					this.applicationId = value;
                    this.RaisePropertyChanged("ApplicationId");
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
					this.RaisePropertyChanging();
					this.fileId = value;
					this.RaisePropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AssocWeight")]
		public override Nullable<double> AssocWeight
		{
			get
			{
				return this.assocWeight;
			}
			set
			{
				if ((this.assocWeight != value))
				{
					this.RaisePropertyChanging();
					this.assocWeight = value;
					this.RaisePropertyChanged("AssocWeight");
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
					this.RaisePropertyChanging();
					this.cmdLineParameters = value;
					this.RaisePropertyChanged("CmdLineParameters");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="RunAsAdmin")]
		public override Nullable<bool> RunAsAdmin
		{
			get
			{
				return this.runAsAdmin;
			}
			set
			{
				if ((this.runAsAdmin != value))
				{
					this.RaisePropertyChanging();
					this.runAsAdmin = value;
					this.RaisePropertyChanged("RunAsAdmin");
				}
			}
		}
		
		public ApplicationEntity ImageLink
		{
			get
			{
				return (ApplicationEntity)( (this.applicationRef == null) ? null : this.applicationRef.Target );
			}
			set
			{
				if (((this.applicationRef == null) 
							&& (value != null)) 
                            || ((this.applicationRef != null)
                                && ((value == null) 
                                    || ((ApplicationEntity)( this.applicationRef.Target ) != value))))
				{
                    this.RaisePropertyChanging();
					this.applicationRef = ((value != null) ? new System.WeakReference(value) : null);
                    this.RaisePropertyChanged("ImageLink");
				}
			}
		}
		
		public FileImage2 VideoLink
		{
			get
			{
				return (FileImage2)( (this.imageRef == null) ? null : this.imageRef.Target );
			}
			set
			{
				if (((this.imageRef == null) 
							&& (value != null)) 
                            || ((this.imageRef != null)
                                && ((value == null) 
                                    || ((FileImage2)( this.imageRef.Target ) != value))))
				{
                    this.RaisePropertyChanging();
					this.imageRef = ((value != null) ? new System.WeakReference(value) : null);
                    this.RaisePropertyChanged("VideoLink");
				}
			}
		}

		public override SecurityEntryBase MediaStream
		{
			get
			{
				return this.ImageLink;
			}
		}

        public override FileEntityBase4 CustomStream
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
				if ((this.parents == null)) 
				{ 
					System.Collections.Generic.List<ScriptibleEntity> temp = new System.Collections.Generic.List<ScriptibleEntity>(); 
					if ((this.ImageLink != null)) 
						temp.Add(((ScriptibleEntity)(this.ImageLink))); 
					if ((this.VideoLink != null)) 
						temp.Add(((ScriptibleEntity)(this.VideoLink))); 
					this.parents = temp.ToArray();
                } 
                return this.parents;
            }
            set
            {
                if (value == null) this.parents = null;
            }
        }

        public override ScriptibleEntity[] Children
        {
            get
            {
                if ((this.children == null))
                {
                    System.Collections.Generic.List<ScriptibleEntity> temp = new System.Collections.Generic.List<ScriptibleEntity>();
                    this.children = temp.ToArray();
                }
                return this.children;
            }
            set
            {
                if (value == null) this.children = null;
            }
        }

        public override void DetachFromParents()
		{
            ApplicationEntity app = this.ImageLink;
            if (app != null) app.ImageHandlers.Remove(this);
            this.ImageLink = null;
            FileImage2 image = this.VideoLink;
            if (image != null) image.CustomImageHandlers.Remove(this);
            this.VideoLink = null;
        }

        public FileCustomImageHandler CopyRecord
        {
			get
			{
				return (FileCustomImageHandler)( (this.copyRecordRef == null) ? null : this.copyRecordRef.Target );
			}
			set
			{
				this.copyRecordRef = new System.WeakReference(value);
			}
		}
		
		public FileCustomImageHandler CreateCopy(FileSystemVShellDataContext context, bool recurse)
		{
            FileCustomImageHandler d = new FileCustomImageHandler();
			this.CopyInto(context, d, recurse);
			return d;
		}

		
		public void CopyInto(FileSystemVShellDataContext context, FileCustomImageHandler target, bool recurse)
		{
			this.CopyBaseStateTo(target);
			target.ApplicationId = this.ApplicationId;
			target.FileId = this.FileId;
			target.AssocWeight = this.AssocWeight;
			target.CmdLineParameters = this.CmdLineParameters;
			target.RunAsAdmin = this.RunAsAdmin;
			context.FileCustomImageHandlers.Attach(target);
        }
	}
	
    public abstract class VideoHandlerBase : TableRecord
    {
        public abstract override event PropertyChangingEventHandler PropertyChanging;

        public abstract override event PropertyChangedEventHandler PropertyChanged;

		public abstract string ApplicationId { get; set; }

		public abstract string FileId { get; set; }

        public abstract Nullable<double> AssocWeight { get; set; }

        public abstract string CmdLineParameters { get; set; }

        public abstract Nullable<bool> RunAsAdmin { get; set; }

        public abstract SecurityEntryBase MediaStream { get; }

        public abstract FileStreamBase2 Stream { get; }

		public bool MatchesKey(VideoHandlerBase other)
		{
			return this.ApplicationId == other.ApplicationId && this.FileId == other.FileId;
		}

		public virtual void CopyValuesTo (VideoHandlerBase other) 
		{ 
			this.CopyBaseStateTo(other);
			other.ApplicationId = this.ApplicationId;
			other.FileId = this.FileId;
			other.AssocWeight = this.AssocWeight;
			other.CmdLineParameters = this.CmdLineParameters;
			other.RunAsAdmin = this.RunAsAdmin;
		}

        public override void ResetVisited() 
        {
            if (this.IsVisited)
            {
                this.IsVisited = false;
                this.visitCount = 0;
				
                foreach (ScriptibleEntity t in this.Children)
                {
                    t.ResetVisited();
                }
            }
		}
    }

    [global::System.Runtime.Serialization.DataContractAttribute(Name = "FileCustomVideoHandler")]
    public class CustomVideoHandler : VideoHandlerBase, INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private PropertyChangingEventHandler propertyChangingHandler;

		private PropertyChangedEventHandler propertyChangedHandler;

		private System.WeakReference applicationRef;

		private System.WeakReference videoStreamRef;

		private string applicationId;

		private string fileId;

		private Nullable<double> assocWeight;

		private string cmdLineParameters;

		private Nullable<bool> runAsAdmin;

    #region Extensibility Method Declarations
    private void OnCreated ()
    {
		FileSystemVShellDataContext.NotifyRecord13(this);
    }
    #endregion
		
		public object Tag
		{
			get
			{
				if (this.arrayTag != null) return this.arrayTag;
				return (this.weakTag != null ? (object)this.weakTag.Target : null);
			}
			set
			{
				if (value != null)
				{
					if (value.GetType().IsArray)
					{
						this.arrayTag = value;
					}
					else
					{
						this.weakTag = new System.WeakReference(value);
						this.arrayTag = null;
					}
				}
				else
				{
					this.arrayTag = null;
					this.weakTag = null;
				}
			}
		}
		
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		
		private System.WeakReference weakTag;
		
		private object arrayTag;
		
        public override event PropertyChangingEventHandler PropertyChanging
        {
			add 
			{
				PropertyChangingEventHandler h = this.propertyChangingHandler;
				PropertyChangingEventHandler h2;
				do 
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler)System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChangingHandler, h3, h2);
				}
				while ((h != h2));
			}
			remove 
			{
				PropertyChangingEventHandler h = this.propertyChangingHandler;
				PropertyChangingEventHandler h2;
				do 
				{
					h2 = h;
					PropertyChangingEventHandler h3 = (PropertyChangingEventHandler)System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.propertyChangingHandler, h3, h2);
				}
				while ((h != h2));
			}
		}
		
        public override event PropertyChangedEventHandler PropertyChanged
        {
			add 
			{
				PropertyChangedEventHandler h = this.propertyChangedHandler;
				PropertyChangedEventHandler h2;
				do 
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler)System.Delegate.Combine(h2, value);
					h = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, h3, h2);
				}
				while ((h != h2));
			}
			remove 
			{
				PropertyChangedEventHandler h = this.propertyChangedHandler;
				PropertyChangedEventHandler h2;
				do 
				{
					h2 = h;
					PropertyChangedEventHandler h3 = (PropertyChangedEventHandler)System.Delegate.Remove(h2, value);
					h = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, h3, h2);
				}
				while ((h != h2));
			}
		}
		
		protected virtual void RaisePropertyChanging()
		{
			if ((this.propertyChangingHandler != null))
			{
				this.propertyChangingHandler(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void RaisePropertyChanged(String propertyName)
		{
			if ((this.propertyChangedHandler != null))
			{
				this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

        public override string EntityKey
        {
			get
			{
				return this.ApplicationId.ToString() + ":" + this.FileId.ToString();
			}
		}

        private ScriptibleEntity[] parents;

		private ScriptibleEntity[] children;
		
		private System.WeakReference copyRecordRef;

		public CustomVideoHandler()
		{
			this.applicationRef = null;
			this.videoStreamRef = null;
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
					this.RaisePropertyChanging();
					this.applicationId = value;
					this.RaisePropertyChanged("ApplicationId");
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
					this.RaisePropertyChanging();
					this.fileId = value;
					this.RaisePropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AssocWeight")]
		public override Nullable<double> AssocWeight
		{
			get
			{
				return this.assocWeight;
			}
			set
			{
				if ((this.assocWeight != value))
				{
					this.RaisePropertyChanging();
					this.assocWeight = value;
					this.RaisePropertyChanged("AssocWeight");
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
					this.RaisePropertyChanging();
					this.cmdLineParameters = value;
					this.RaisePropertyChanged("CmdLineParameters");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="RunAsAdmin")]
		public override Nullable<bool> RunAsAdmin
		{
			get
			{
				return this.runAsAdmin;
			}
			set
			{
				if ((this.runAsAdmin != value))
				{
					this.RaisePropertyChanging();
					this.runAsAdmin = value;
					this.RaisePropertyChanged("RunAsAdmin");
				}
			}
		}
		
		public ApplicationEntity Application
		{
			get
			{
				return (ApplicationEntity)( (this.applicationRef == null) ? null : this.applicationRef.Target );
			}
			set
			{
				if (((this.applicationRef == null) 
							&& (value != null)) 
                            || ((this.applicationRef != null)
                                && ((value == null) 
                                    || ((ApplicationEntity)( this.applicationRef.Target ) != value))))
				{
					this.RaisePropertyChanging();
					this.applicationRef = ((value != null) ? new System.WeakReference(value) : null);
					this.RaisePropertyChanged("Application");
				}
			}
		}

		public override SecurityEntryBase MediaStream
		{
			get
			{
				return this.Application;
			}
		}
		
		public FileCustomVideoStream VideoLink
		{
			get
			{
				return (FileCustomVideoStream)( (this.videoStreamRef == null) ? null : this.videoStreamRef.Target );
			}
			set
			{
				if (((this.videoStreamRef == null) 
							&& (value != null)) 
                            || ((this.videoStreamRef != null)
                                && ((value == null) 
                                    || ((FileCustomVideoStream)( this.videoStreamRef.Target ) != value))))
				{
					this.RaisePropertyChanging();
					this.videoStreamRef = ((value != null) ? new System.WeakReference(value) : null);
					this.RaisePropertyChanged("VideoLink");
				}
			}
		}

		public override FileStreamBase2 Stream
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
				if ((this.parents == null)) 
				{ 
					System.Collections.Generic.List<ScriptibleEntity> temp = new System.Collections.Generic.List<ScriptibleEntity>(); 
					if ((this.Application != null)) 
						temp.Add(((ScriptibleEntity)(this.Application))); 
					if ((this.VideoLink != null)) 
						temp.Add(((ScriptibleEntity)(this.VideoLink))); 
					this.parents = temp.ToArray();
                } 
                return this.parents;
            }
            set
            {
                if (value == null) this.parents = null;
            }
        }

        public override ScriptibleEntity[] Children
        {
            get
            {
                if ((this.children == null))
                {
                    System.Collections.Generic.List<ScriptibleEntity> temp = new System.Collections.Generic.List<ScriptibleEntity>();
                    this.children = temp.ToArray();
                }
                return this.children;
            }
            set
            {
                if (value == null) this.children = null;
            }
        }

        public override void DetachFromParents()
		{
            ApplicationEntity app = this.Application;
            if (app != null) app.VideoHandlers.Remove(this);
            this.Application = null;
            FileCustomVideoStream stream = this.VideoLink;
            if (stream != null) stream.CustomHandlers.Remove(this);
            this.VideoLink = null;
        }

        public FileCustomVideoHandler CopyRecord
        {
			get
			{
				return (FileCustomVideoHandler)( (this.copyRecordRef == null) ? null : this.copyRecordRef.Target );
			}
			set
			{
				this.copyRecordRef = new System.WeakReference(value);
			}
		}
		
		public FileCustomVideoHandler CreateCopy(FileSystemVShellDataContext context, bool recurse)
		{
            FileCustomVideoHandler d = new FileCustomVideoHandler();
			this.CopyInto(context, d, recurse);
			return d;
		}
		
		public void CopyInto(FileSystemVShellDataContext context, FileCustomVideoHandler target, bool recurse)
		{
			this.CopyBaseStateTo(target);
			target.ApplicationId = this.ApplicationId;
			target.FileId = this.FileId;
			target.AssocWeight = this.AssocWeight;
			target.CmdLineParameters = this.CmdLineParameters;
			target.RunAsAdmin = this.RunAsAdmin;
			context.FileCustomVideoHandlers.Attach(target);
        }
	}
	}
	
	namespace GarreLix.FileSystem.Data.FileSystemVShellDB
	{
	using System.Data;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data.SqlClient;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System;

    public abstract class HandlerEntityHooks : ChangeHandlerBase9
	{

        public virtual void BeforeAddVideo(
            FileCustomVideoStream entity,
            EntitySet<CustomVideoHandler> handlers,
            List<CustomVideoHandler> changes,
            ref HandlingResult info)
		{
        }

        public virtual void BeforeRemoveVideo(
            FileCustomVideoStream entity,
            ref EntitySet<CustomVideoHandler> handlers,
            List<CustomVideoHandler> changes,
            ref HandlingResult info)
        {
		}
	}
	}
	
	namespace GarreLix.FileSystem.Data.FileSystemVShellDB
	{
	using System.Data;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data.SqlClient;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System;

	public abstract class IFileVideoStreamDataExt : IFileMediaStreamDataExt
	{

		public abstract string VideoTitleEx { get; set; }

		public abstract Nullable<TimeSpan> VideoLengthEx { get; set; }

		public abstract Nullable<int> VideoDataRateEx { get; set; }

		public abstract Nullable<int> VideoFrameHeightEx { get; set; }

		public abstract Nullable<int> VideoFrameRateEx { get; set; }

		public abstract Nullable<int> VideoFrameWidthEx { get; set; }

		
		public virtual void CopyValuesTo (IFileVideoStreamDataExt item) { 
			base.CopyTo(item);
			item.VideoTitleEx = this.VideoTitleEx;
			item.VideoLengthEx = this.VideoLengthEx;
			item.VideoDataRateEx = this.VideoDataRateEx;
			item.VideoFrameHeightEx = this.VideoFrameHeightEx;
			item.VideoFrameRateEx = this.VideoFrameRateEx;
			item.VideoFrameWidthEx = this.VideoFrameWidthEx;
		}
		
		public virtual void CopyToTarget (FileVideoStream target) { 
			base.CopyToMediaStream(target);
			target.VideoTitle = this.VideoTitleEx;
			target.VideoLength = this.VideoLengthEx;
			target.VideoDataRate = this.VideoDataRateEx;
			target.VideoFrameHeight = this.VideoFrameHeightEx;
			target.VideoFrameRate = this.VideoFrameRateEx;
			target.VideoFrameWidth = this.VideoFrameWidthEx;
		}

		public override void ResetProperties()
		{
			base.ResetProperties();
			this.VideoTitleEx = null;
			this.VideoLengthEx = null;
			this.VideoDataRateEx = null;
			this.VideoFrameHeightEx = null;
			this.VideoFrameRateEx = null;
			this.VideoFrameWidthEx = null;
		}
	}
	
	public abstract class IFileCustomVideoStreamDataExt : IFileVideoStreamDataExt
	{
		
		public virtual void CopyValuesTo (IFileCustomVideoStreamDataExt item) { 
			base.CopyValuesTo(item);
		}
		
		public virtual void CopyToTarget (FileCustomVideoStream target) { 
			base.CopyToTarget(target);
		}

		public override void ResetProperties()
		{
			base.ResetProperties();
		}
	}
	}
