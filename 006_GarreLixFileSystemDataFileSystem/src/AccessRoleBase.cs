/*
 * Abstract base for access roles that declares the role fields and change events, and adds key
 * comparison, field copying and a recursive reset of the visit marks that snapshot copying uses.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.ComponentModel;

	public abstract class AccessRoleBase : ScriptibleEntity
	{
		public abstract event PropertyChangingEventHandler PropertyChanging;

		public abstract event PropertyChangedEventHandler PropertyChanged;

		public abstract string RoleId
		{
			get;
			set;
		}

		public abstract string AccountSysId
		{
			get;
			set;
		}

		public abstract string RoleName
		{
			get;
			set;
		}

		public abstract NamedEntity ParentLink
		{
			get;
		}

		public bool HasSameRoleId(AccessRoleBase other)
		{
			// Throws if other is null.
			return RoleId == other.RoleId;
		}

		public virtual void CopyTo(AccessRoleBase other)
		{
			// Copies base state and the three scalar fields only; ParentLink and children are not
			// copied.
			CopyBaseStateTo(other);
			other.RoleId = RoleId;
			other.AccountSysId = AccountSysId;
			other.RoleName = RoleName;
		}

		public override void ResetVisited()
		{
			// Recursion stops at nodes that are already unvisited, so each visited node is reset
			// once even when it is reachable from several parents.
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
