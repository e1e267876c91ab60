/*
 * Abstract base for records identified by a string FileId that carry a MetaInfo string, leaving
 * storage, change events and the parent node to subclasses. It adds an id comparison, a field copy
 * that copies base state first, and a recursive reset of the visit marks that copying sets.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using System.ComponentModel;

	public abstract class FileRecordBase3 : ScriptibleEntity
	{
		
		public abstract string FileId
		{
			get;
			set;
		}

		public abstract string MetaInfo
		{
			get;
			set;
		}
		
		public abstract event PropertyChangingEventHandler PropertyChanging;
		
		public abstract event PropertyChangedEventHandler PropertyChanged;
		
		
		public abstract AppInfoBase ParentNode
		{
			get;
		}

		public bool HasSameId(FileRecordBase3 other)
		{
			return (FileId == other.FileId);
		}

		public virtual void CopyFieldsTo(FileRecordBase3 other)
		{
			CopyBaseStateTo(other);
			other.FileId = FileId;
			other.MetaInfo = MetaInfo;

		}

		public override void ResetVisited()
		{
			// Recursion stops at entities already unvisited, so a shared child is reset once, and
			// children under an unvisited node are not reached.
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
