/*
 * Copies a record into a new AccessSecurityRecord, including copies of its AccessSecurityDomain
 * and LockRecord children. Per-child IsVisited flags with cached copies make a child shared by
 * several parents get copied only once. When links are not preserved, a child detaches from its
 * originals once every parent has copied it.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB {
	using System;
	using System.Linq;
	using System.Data.Linq;
	
	public partial class DocumentRecord : DataRecordBase
	{
		/// <summary>
		/// A weak reference, so the link does not keep the copy alive. The getter returns null if
		/// the copy was never set or has been collected.
		/// </summary>
		private System.WeakReference _copyReference = null;

		public AccessSecurityRecord CopyReference
		{
			get
			{
				return this._copyReference == null ? null :
					this._copyReference.Target as GarreLix.FileSystem.Data.FileSystemVShellDB.AccessSecurityRecord;
			}
			set
			{
				this._copyReference = new System.WeakReference(value);
			}
		}
		
		public AccessSecurityRecord CreateCopy(bool preserveLinks)
		{
			AccessSecurityRecord target = new AccessSecurityRecord();
			CopyValuesTo(target, preserveLinks);
			return target;
		}
		public void CopyValuesTo(AccessSecurityRecord target, bool preserveLinks)
		{
			CopyBaseStateTo(target);

			target.RecordId = this.RecordId;
			target.Code = this.Code;
			target.Label = this.Label;
			target.Notes = this.Notes;
			target.CreatedBy = this.CreatedBy;
			target.Title = this.Title;
			target.IsActive = this.IsActive;
			target.Category = this.Category;
			target.Content = this.Content;
			target.Reference = this.Reference;
			target.Version = this.Version;
			
			// Iterates a snapshot, because DetachFromParents can remove the entry from this
			// record's Entries during the loop.
			foreach (AccessSecurityDomain entry in this.Entries.ToArray<AccessSecurityDomain>())
			{
				AccessSecurityDomain2 copy; 
				
				if (!entry.IsVisited)
				{
					copy = entry.CreateCopy(preserveLinks); 
					entry.CopyCache = copy;
					entry.IsVisited = true;
				}
				else
				{
					copy = entry.CopyCache;
				}

				target.AccessSecurityDomains.Add(copy);

				// Counts the parents that have copied this entry. For example, an entry with two
				// parents detaches on the second visit, and only when preserveLinks is false.
				entry.visitCount++;
				if (!preserveLinks && entry.visitCount == entry.Parents.Length) {
					entry.DetachFromParents();
				}
			}

			// Same visit-and-detach pattern for LockRecord children, with the cached copy kept in
			// EntityCopy.
			foreach (LockRecord entry in this.OtherEntries.ToArray<LockRecord>())
			{
				FolderEntryAccess copy; 
				
				if (!entry.IsVisited)
				{
					copy = entry.CreateCopy(preserveLinks); 
					entry.EntityCopy = copy;
					entry.IsVisited = true;
				}
				else
				{
					copy = entry.EntityCopy;
				}

				target.FolderEntryAccesses.Add(copy);

				entry.visitCount++;
				if (!preserveLinks && entry.visitCount == entry.Parents.Length) {
					entry.DetachFromParents();
				}
			}
		}
	}
}
