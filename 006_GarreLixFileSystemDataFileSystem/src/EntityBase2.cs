/*
 * Declares an abstract entity with six column properties and change events, plus shared helpers:
 * copying base state and those columns to another instance, comparing association ids, and
 * clearing visit markers through the child graph.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System.Data.Linq.SqlClient;

	public abstract class EntityBase2 : TableRecord
	{
		public abstract override event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public abstract override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public abstract string AssocId { get; set; }

		public abstract string AccessId { get; set; }

		public abstract string GroupId { get; set; }

		public abstract bool Available { get; set; }

		public abstract System.Data.Linq.Binary AccessData { get; set; }

		public abstract string EncodingType { get; set; }

		/// <summary>
		/// Compares AssocId as strings by value, so two null ids count as equal; a null other
		/// throws.
		/// </summary>
		public bool IsSameAssoc(EntityBase2 other)
		{
			return AssocId == other.AssocId;
		}

		public abstract DataRecordBase AccessRef { get; }

		public virtual void CopyValuesTo(EntityBase2 other)
		{
			this.CopyBaseStateTo(other);
			other.AssocId = this.AssocId;
			other.AccessId = this.AccessId;
			other.GroupId = this.GroupId;
			other.Available = this.Available;
			other.AccessData = this.AccessData;
			other.EncodingType = this.EncodingType;
		}

		public abstract SiteEntityBase GroupRef { get; }

		
		/// <summary>
		/// Recursion descends only from visited entities, so an already-reset entity stops the
		/// walk, and shared or cyclic children are not revisited endlessly.
		/// </summary>
		public override void ResetVisited()
		{
			if (this.IsVisited)
			{
				this.IsVisited = false;
				this.visitCount = 0;
				foreach (var entity in this.Children) entity.ResetVisited();
			}
		}

	}
		
}
