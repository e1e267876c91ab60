/*
 * Abstract base with empty virtual hooks that AccountSystem calls before the first load of each
 * child collection. An override may add children to the changes list, which AccountSystem passes
 * on to the data context, and may set result; without an override, changes stays empty.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	
	public abstract class ChildChangeHandler
	{
	    public virtual void OnMembersChanging(AccountSystem entity, EntitySet<Accessor> entities, 
	    	List<Accessor> changes, ref HandlingResult result)
	    {
	    }
	    public virtual void OnPoliciesChanging(AccountSystem entity, EntitySet<AccessRole2> entities, 
	    	List<AccessRole2> changes, ref HandlingResult result)
	    {
	    }
	    public virtual void OnRolesChanging(AccountSystem entity, EntitySet<GlobalIdentity> entities, 
	    	List<GlobalIdentity> changes, ref HandlingResult result)
	    {
	    }
	    public virtual void OnAuditsChanging(AccountSystem entity, EntitySet<SecurityStorage2> entities, 
	    	List<SecurityStorage2> changes, ref HandlingResult result)
	    {
	    }
	}
}
