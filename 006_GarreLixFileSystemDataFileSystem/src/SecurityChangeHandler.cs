/*
 * Same pattern as ChildChangeHandler for an ApplContext: empty virtual hooks for its ApplEntry2
 * links and SecurityStorage2 audits, each doing nothing unless overridden.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	
	public abstract class SecurityChangeHandler
	{
	    public virtual void OnLinksChanging(ApplContext entity, EntitySet<ApplEntry2> entities, 
	    	List<ApplEntry2> changes, ref HandlingResult result)
	    {
	    }
	    public virtual void OnAuditsChanging(ApplContext entity, EntitySet<SecurityStorage2> entities, 
	    	List<SecurityStorage2> changes, ref HandlingResult result)
	    {
	    }
	}
}
