/*
 * Provides empty virtual hooks that a derived handler overrides to take part in loading,
 * replacing, removing or assigning a SecurityDomain2's account, folder and site collections. Each
 * hook receives the owning entity, the collection, a changes list it may fill, and a result passed
 * by ref so it can report whether it handled the event. The base versions leave all of these
 * untouched.
 */
namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq.Expressions;

	public abstract class ChangeHandlerBase3
	{
		
		public virtual void HandleAccountsLoading(SecurityDomain2 entity, EntitySet<AccessAccountDomain> entities, List<AccessAccountDomain> changes, ref HandlingResult result)
		{
		}
		
		/// <summary>
		/// Replacing and Assigning hooks take the collection by ref, so an override can substitute
		/// a different EntitySet instead of only editing the one passed in.
		/// </summary>
		public virtual void HandleAccountsReplacing(SecurityDomain2 entity, ref EntitySet<AccessAccountDomain> entities, List<AccessAccountDomain> changes, ref HandlingResult result)
		{
		}
		
		public virtual void HandleAccountsRemoving(SecurityDomain2 entity, EntitySet<AccessAccountDomain> entities, List<AccessAccountDomain> changes, ref HandlingResult result)
		{
		}
		
		public virtual void HandleAccountsAssigning(SecurityDomain2 entity, ref EntitySet<AccessAccountDomain> entities, List<AccessAccountDomain> changes, ref HandlingResult result)
		{
		}
		
		public virtual void HandleFoldersLoading(SecurityDomain2 entity, EntitySet<AccessSecurityDomain2> entities, List<AccessSecurityDomain2> changes, ref HandlingResult result)
		{
		}
		
		public virtual void HandleFoldersReplacing(SecurityDomain2 entity, ref EntitySet<AccessSecurityDomain2> entities, List<AccessSecurityDomain2> changes, ref HandlingResult result)
		{
		}
		
		public virtual void HandleFoldersRemoving(SecurityDomain2 entity, EntitySet<AccessSecurityDomain2> entities, List<AccessSecurityDomain2> changes, ref HandlingResult result)
		{
		}
		
		public virtual void HandleFoldersAssigning(SecurityDomain2 entity, ref EntitySet<AccessSecurityDomain2> entities, List<AccessSecurityDomain2> changes, ref HandlingResult result)
		{
		}
		
		/// <summary>
		/// The Sites collection has only loading and replacing hooks here; unlike Accounts and
		/// Folders, it has no removing or assigning hooks.
		/// </summary>
		public virtual void HandleSitesLoading(SecurityDomain2 entity, EntitySet<SecurityDomain2> entities, List<SecurityDomain2> changes, ref HandlingResult result)
		{
		}
		
		public virtual void HandleSitesReplacing(SecurityDomain2 entity, ref EntitySet<SecurityDomain2> entities, List<SecurityDomain2> changes, ref HandlingResult result)
		{
		}
	}
}
