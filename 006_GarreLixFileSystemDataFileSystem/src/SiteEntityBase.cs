/*
 * SiteEntityBase is an abstract record type that declares the site fields and adds id comparison,
 * field-by-field copying and a recursive reset of traversal marks. CopyValuesTo and ResetVisited
 * work only through the abstract members, so subclasses supply the storage while this class
 * supplies the copying and traversal logic.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	public abstract partial class SiteEntityBase : global::GarreLix.FileSystem.Data.FileSystemVShellDB.TableRecord
	{
		/// <summary>
		/// Compares the Id strings by value with ==, so two null Ids count as equal; a null other
		/// throws NullReferenceException.
		/// </summary>
		public bool HasSameId(global::GarreLix.FileSystem.Data.FileSystemVShellDB.SiteEntityBase other)
		{
			return this.Id == other.Id;
        }

		/// <summary>
		/// Copies base state first, then every settable field, Id included, so target takes on the
		/// same identity. Parent and Tree are getter-only and are not copied.
		/// </summary>
		public virtual void CopyValuesTo(global::GarreLix.FileSystem.Data.FileSystemVShellDB.SiteEntityBase target)
		{
			CopyBaseStateTo(target);
			target.Id = this.Id;
			target.DomainName = this.DomainName;
			target.Protocol = this.Protocol;
			target.IsEnabled = this.IsEnabled;
			target.IsLocked = this.IsLocked;
			target.Name = this.Name;
			target.Description = this.Description;
			target.Notes = this.Notes;
			target.IsTrusted = this.IsTrusted;
			target.LastModified = this.LastModified;
			target.Comment = this.Comment;
			target.Port = this.Port;
		}
		
		/// <summary>
		/// Clears the IsVisited flag and visitCount that snapshot copying uses. It recurses only
		/// from a node still marked visited, and it clears the mark before descending, so a child
		/// shared by two parents, or reached again through a cycle, is reset once and the recursion
		/// stops. Example: A and B share child C; resetting A also resets C, and resetting B then
		/// finds C already clear and skips it.
		/// </summary>
		public override void ResetVisited()
		{
			if ((this.IsVisited == true))
			{
				this.IsVisited = false;
				this.visitCount = 0;
				foreach (ScriptibleEntity child in this.Children)
				{
					child.ResetVisited();
				}
			}
		}
		
		public abstract override event PropertyChangingEventHandler PropertyChanging;
		
		public abstract override event PropertyChangedEventHandler PropertyChanged;
		
		public abstract string Id
		{
			get;
			set;
		}
		
		public abstract string DomainName
		{
			get;
			set;
		}
		
		public abstract string Protocol
		{
			get;
			set;
		}
		
		public abstract bool IsEnabled
		{
			get;
			set;
		}
		
		public abstract bool IsLocked
		{
			get;
			set;
		}
		
		public abstract override string Name
		{
			get;
			set;
		}
		
		public abstract override string Description
		{
			get;
			set;
		}
		
		public abstract override string Notes
		{
			get;
			set;
		}
		
		public abstract Nullable<bool> IsTrusted
		{
			get;
			set;
		}
		
		public abstract Nullable<System.DateTime> LastModified
		{
			get;
			set;
		}

		public abstract override string Comment
		{
			get;
			set;
		}
		
		public abstract Nullable<int> Port
		{
			get;
			set;
		}
		
		public abstract global::GarreLix.FileSystem.Data.FileSystemVShellDB.SiteEntityBase Parent
		{
			get;
		}
		
		public abstract global::GarreLix.FileSystem.Data.FileSystemVShellDB.StoreBase Tree
		{
			get;
		}
	}
}
