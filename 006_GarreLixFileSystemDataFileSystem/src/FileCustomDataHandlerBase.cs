using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.ComponentModel;
using System;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public abstract class FileCustomDataHandlerBase : TableRecord
	{
		public abstract override event PropertyChangingEventHandler PropertyChanging;
		
		public abstract override event PropertyChangedEventHandler PropertyChanged;

		public abstract string ApplicationId
		{
			get;
			set;
		}

		public abstract string FileId
		{
			get;
			set;
		}

		public abstract System.Nullable<double> AssocWeight
		{
			get;
			set;
		}

		public abstract string CmdLineParameters
		{
			get;
			set;
		}

		public abstract System.Nullable<bool> RunAsAdmin
		{
			get;
			set;
		}

		public abstract SecurityEntryBase Parent
		{
			get;
		}

		public abstract DataEntityBase Child
		{
			get;
		}

		public bool HasSameKey(FileCustomDataHandlerBase other)
		{
			return this.ApplicationId == other.ApplicationId && this.FileId == other.FileId;
		}
		
		public virtual void CopyPropertiesTo(FileCustomDataHandlerBase other)
		{
			CopyBaseStateTo(other);
			other.ApplicationId = this.ApplicationId;
			other.FileId = this.FileId;
			other.AssocWeight = this.AssocWeight;
			other.CmdLineParameters = this.CmdLineParameters;
			other.RunAsAdmin = this.RunAsAdmin;
		}
		
		public override void ResetVisited()
		{
			if (IsVisited)
			{
				IsVisited = false;
				visitCount = 0;
				foreach (ScriptibleEntity child in Children)
				{
					child.ResetVisited();
				}
			}
		}
		
	}
}
