/*
 * An abstract base for stream entities keyed by a string FileId and linked to a timed record; it
 * adds id comparison, id copying and a recursive reset of the visit marks that copying sets.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.ComponentModel;

	public abstract class FileStreamBase2 : ScriptibleEntity
	{
		public abstract event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		public abstract event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		public abstract string FileId
		{
			get;
			set;
		}
		
		public abstract TimedRecordBase FileLink
		{
			get;
		}
		
		public bool HasSameFileId(FileStreamBase2 other)
		{
			return FileId == other.FileId;
		}
		
		public virtual void CopyFileIdTo(FileStreamBase2 target)
		{
			CopyBaseStateTo(target);
			target.FileId = FileId;
		}
		
		public override void ResetVisited()
		{
			// The walk stops at unvisited entities, so it follows only what copying marked, and
			// each marked entity is reset once.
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
		
		protected FileStreamBase2()
		{
		}
	}
}
