using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq.Expressions;
using System;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public abstract class FileCustomAudioStreamHandlerBase : ChangeHandlerBase9
	{

	    public virtual void OnHandlersAdding(FileCustomAudioStream2 entity, EntitySet<FileCustomAudioHandler> handlers, List<FileCustomAudioHandler> changes, ref HandlingResult result)
        {
	    }
	    
	    public virtual void OnHandlersAssigning(FileCustomAudioStream2 entity, ref EntitySet<FileCustomAudioHandler> handlers, List<FileCustomAudioHandler> changes, ref HandlingResult result)
        {
	    }
	}
	
	public abstract class IFileCustomAudioStreamDataExt : IFileAudioStreamDataExt
	{
		public virtual void CopyFrom(IFileCustomAudioStreamDataExt item)
		{
			item.CopyTo(this);
		}
		
		public virtual void CopyIntoEntity(FileCustomAudioStream2 target)
		{
			base.CopyToAudioStream(target);
		}
		
				public override void ResetProperties()
		{
base.ResetProperties();
		}
	}
}
