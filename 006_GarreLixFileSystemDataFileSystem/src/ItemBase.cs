/*
 * Declares a base whose empty virtual hooks let a subclass step in when a GlobalIdentity2's child
 * sets are loaded or assigned, and a base for records keyed by GlobalId that copies its id fields
 * onto another record and clears the visit marks a graph copy leaves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;

namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public abstract class ChangeHandlerBase5
	{
		/// <summary>
		/// Each hook is empty, so result keeps whatever value the caller passed in unless an
		/// override sets it.
		/// </summary>
		public virtual void OnAccessSecurityRecordsLoading(GlobalIdentity2 entity, EntitySet<AccessSecurityRecord> _entitySet, List<AccessSecurityRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void OnAccessSecurityRecordsAssigning(GlobalIdentity2 entity, ref EntitySet<AccessSecurityRecord> _entitySet, List<AccessSecurityRecord> changes, ref HandlingResult result)
		{
		}

		public virtual void OnIdentityMapsLoading(GlobalIdentity2 entity, EntitySet<IdentityMap> _entitySet, List<IdentityMap> changes, ref HandlingResult result)
		{
		}

		public virtual void OnIdentityMapsAssigning(GlobalIdentity2 entity, ref EntitySet<IdentityMap> _entitySet, List<IdentityMap> changes, ref HandlingResult result)
		{
		}
	}

	public abstract class ItemBase : TableRecord
	{
		public abstract override event PropertyChangingEventHandler PropertyChanging;
		public abstract override event PropertyChangedEventHandler PropertyChanged;

		public abstract string GlobalId { get; set; }
		public abstract string AccountSysId { get; set; }
		public abstract string EntityGid { get; set; }
		public abstract Nullable<int> EntityKeyId { get; set; }
		public abstract string GlobalName { get; set; }
		public abstract NamedEntity AccountLink { get; }

		public bool IsSameEntry(ItemBase _object)
		{
			// Only GlobalId is compared.
			return (this.GlobalId == _object.GlobalId);
		}
		
		public virtual void CopyTo(ItemBase _object)
		{
			// AccountLink is not copied.
			this.CopyBaseStateTo(_object);
			_object.GlobalId = this.GlobalId;
			_object.AccountSysId = this.AccountSysId;
			_object.EntityGid = this.EntityGid;
			_object.EntityKeyId = this.EntityKeyId;
			_object.GlobalName = this.GlobalName;
		}

		public override void ResetVisited()
		{
			// Recursing only while IsVisited is set means each node reached by several parents or
			// by a cycle is reset once, and visitCount restarts at zero.
			if(IsVisited) {
				IsVisited = false;
				visitCount = 0;

				foreach(ScriptibleEntity element in Children) {
					element.ResetVisited();
				}
			}
		}
	}
}
