/*
 * Declares an observer whose virtual hooks do nothing unless overridden, and an abstract file
 * entity base that exposes file fields, compares entities by FileId and copies them. Each hook
 * receives a FileWebUrl2, the loaded set, a list to fill and a result passed by reference. Copying
 * runs the inherited base-state copy before the file fields, and resetting visits walks down
 * through Children.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.ComponentModel;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
    /// <summary>
    /// Subclasses override only the hooks they need; each hook can add entries to the changes list
    /// and set result through the ref parameter.
    /// </summary>
    public abstract class AssociationObserver
    {
        public virtual void FileWebUrlWebUrlHandlersLoading(FileWebUrl2 entity, EntitySet<WebUrlHandler> source, List<WebUrlHandler> changes, ref HandlingResult result)
        {
        }

        public virtual void FileWebUrlWebUrlGraphsLoading(FileWebUrl2 entity, EntitySet<WebUrlGraph> source, List<WebUrlGraph> changes, ref HandlingResult result)
        {
        }

        public virtual void FileWebUrlWebUrlGraphs2Loading(FileWebUrl2 entity, EntitySet<WebUrlGraph> source, List<WebUrlGraph> changes, ref HandlingResult result)
        {
        }

        public virtual void FileWebUrlFileWebUrlIEsLoading(FileWebUrl2 entity, EntitySet<FileWebUrlIE> source, List<FileWebUrlIE> changes, ref HandlingResult result)
        {
        }
    }

	public abstract class FileEntityBase2 : ScriptibleEntity
	{
        public abstract event PropertyChangingEventHandler PropertyChanging;
        public abstract event PropertyChangedEventHandler PropertyChanged;

        public abstract string FileId { set; get; }
        
		public abstract System.Nullable<System.DateTime> AddDate 
        {
            set; get;
        }

        public abstract string BaseUrl { set; get; }

        public abstract string ContentUrl { set; get; }

        public abstract string IconUrl { set; get; }

        public abstract string LinkTitle { set; get; }

        public abstract KeyedEntityBase Owner { get; }

        /// <summary>
        /// Uses string ==, which compares values ordinally; two null FileIds count as equal, and a
        /// null that argument throws NullReferenceException.
        /// </summary>
        public bool HasSameFileId(FileEntityBase2 that)
        {
            return this.FileId == that.FileId;
        }

        public virtual void CopyTo(FileEntityBase2 copy)
        {
            // Copies the inherited state first, then the six file fields; Owner is not copied
            // because it has no setter.
            CopyBaseStateTo(copy);
            copy.FileId = this.FileId;
            copy.AddDate = this.AddDate;
            copy.BaseUrl = this.BaseUrl;
            copy.ContentUrl = this.ContentUrl;
            copy.IconUrl = this.IconUrl;
            copy.LinkTitle = this.LinkTitle;
        }

        public override void ResetVisited()
        {
            // Only a visited entity clears itself and recurses, and it clears IsVisited before
            // visiting Children, so a child that links back to an already cleared entity stops
            // there instead of recursing forever.
            if (IsVisited)
            {
                IsVisited = false;
                visitCount = 0;
                foreach (ScriptibleEntity child in Children)
                    child.ResetVisited();
            }
        }
    }
}
