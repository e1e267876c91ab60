using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
#pragma warning disable 1591

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	public abstract class EntityChangeProcessor
	{

        public virtual void ProcessInserts(FileMediaStream2 entity, EntitySet<FileAudioStream> entities, List<FileAudioStream> changes, ref HandlingResult result)
        {
        }
        public virtual void ProcessDeletes(FileMediaStream2 entity, EntitySet<FileVideoStream2> entities, List<FileVideoStream2> changes, ref HandlingResult result)
        {
        }
	}
	
	public abstract class FileEntityBase : global::GarreLix.FileSystem.Data.FileSystemVShellDB.ScriptibleEntity
	{

        public abstract event PropertyChangingEventHandler PropertyChanging;
        public abstract event PropertyChangedEventHandler PropertyChanged;

        public abstract string FileId { get; set; }
        public abstract string Title { get; set; }
        public abstract string Path { get; set; }
        public abstract string Comments { get; set; }
        public abstract System.Nullable<double> AssocWeight { get; set; }
        public abstract FileRecordBase2 OwnerFile { get; }

        public bool HasSameFileId(FileEntityBase instance)
        {
            return this.FileId == instance.FileId;
        }
        public virtual void CopyTo(FileEntityBase target)
        {
            this.CopyBaseStateTo(target);
            target.FileId = this.FileId;
            target.Title = this.Title;
            target.Path = this.Path;
            target.Comments = this.Comments;
            target.AssocWeight = this.AssocWeight;
        }
        public override void ResetVisited()
        {
            if (this.IsVisited)
            {
                this.IsVisited = false;
                this.visitCount = 0;
                foreach (var cascadeItem in this.Children)
                    cascadeItem.ResetVisited();
            }
        }

	}
}
#pragma warning restore 1591
