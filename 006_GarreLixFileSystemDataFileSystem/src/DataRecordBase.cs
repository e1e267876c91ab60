/*
 * Abstract base for data records that declares their fields and links to folder, owner, attributes
 * and details, and adds key comparison, field copying and visit-mark reset.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.ComponentModel;

	public abstract class DataRecordBase : TableRecord
	{
		public abstract override event PropertyChangingEventHandler PropertyChanging;

		public abstract override event PropertyChangedEventHandler PropertyChanged;

		public abstract string RecordId
		{
			get;
			set;
		}

		public abstract string Code
		{
			get;
			set;
		}

		public abstract override string Label
		{
			get;
			set;
		}

		public abstract override string Notes
		{
			get;
			set;
		}

		public abstract string CreatedBy
		{
			get;
			set;
		}

		public abstract string Title
		{
			get;
			set;
		}

		public abstract bool IsActive
		{
			get;
			set;
		}

		public abstract override string Category
		{
			get;
			set;
		}

		public abstract System.Data.Linq.Binary Content
		{
			get;
			set;
		}

		public abstract override string Reference
		{
			get;
			set;
		}

		public abstract string Version
		{
			get;
			set;
		}

		public abstract AccountRecordBase FolderLink
		{
			get;
		}

		public abstract RecordBase OwnerLink
		{
			get;
		}

		public abstract ItemBase Attributes
		{
			get;
		}

		public abstract SecuritySystemBase Details
		{
			get;
		}

		public bool HasSameKey(DataRecordBase other)
		{
			// Records match when their RecordId strings are equal; throws if other is null.
			return RecordId == other.RecordId;
		}

		public virtual void CopyTo(DataRecordBase other)
		{
			// Copies base state and all eleven scalar fields, including the Content binary; the
			// four get-only links are not copied.
			CopyBaseStateTo(other);
			other.RecordId = RecordId;
			other.Code = Code;
			other.Label = Label;
			other.Notes = Notes;
			other.CreatedBy = CreatedBy;
			other.Title = Title;
			other.IsActive = IsActive;
			other.Category = Category;
			other.Content = Content;
			other.Reference = Reference;
			other.Version = Version;
		}

		public override void ResetVisited()
		{
			// A record already marked unvisited returns at once, which stops the recursion from
			// walking the same subtree twice.
			if (IsVisited)
			{
				IsVisited = false;
				visitCount = 0;
				foreach (var child in Children)
					child.ResetVisited();
			}
		}
	}
}
