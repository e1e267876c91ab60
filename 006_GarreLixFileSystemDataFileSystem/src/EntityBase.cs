/*
 * Adds key comparison, key copying and a recursive visit-flag reset to TableRecord for entities
 * keyed by a string FileId.
 */
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public abstract partial class EntityBase : TableRecord
	{
		
		public abstract event PropertyChangingEventHandler PropertyChanging;
		
		public abstract event PropertyChangedEventHandler PropertyChanged;
		
		public abstract string FileId
		{
			get;
			set;
		}

		/// <summary>
		/// Compares keys with string equality, so two null keys match; a null other throws.
		/// </summary>
		public bool HasSameKey(EntityBase other)
		{
			return (this.FileId == other.FileId);
		}
		
		public abstract FileEntityBase2 Group
		{
			get;
		}
		
		public virtual void CopyKeyTo(EntityBase other)
		{
			this.CopyBaseStateTo(other);
			other.FileId = this.FileId;
		}
		
		/// <summary>
		/// The flag is cleared before recursing, so a node reached again through a cycle is already
		/// unvisited and the walk ends there.
		/// </summary>
		public override void ResetVisited()
		{
			if ((this.IsVisited == true))
			{
				this.IsVisited = false;
				this.visitCount = 0;
				ScriptibleEntity[] children = this.Children;
				foreach (ScriptibleEntity item in children)
				{
					item.ResetVisited();
				}
			}
		}
	}
}
