/*
 * Reconciles the security-related entity sets that the base provider hands in (store references,
 * local Windows users and roles) against their sources: the root XML document, the machine's user
 * accounts and the fixed role-name list. Each Sync method follows the same pattern. It matches
 * every source item to an entity by key, and reuses a live entity as is. A missing or tombstoned
 * entity is replaced, first from the shared EntryStore cache and otherwise by a newly built item
 * that is also added to changes. Entities left unmatched are flagged IsDeleted and reported in
 * changes, and every method ends by setting the result to Success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using System.Xml;
using System.Collections.ObjectModel;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using System.Windows;
namespace GarreLix.FileSystem.VShell.DataProviders
{
	public class SecurityDataProvider : SecurityProviderBase
	{
        public override void LoadStores(
			AccessTypeEntry owner,
			EntitySet<SiteContext> entities,
			List<SiteContext> changes,
			ref HandlingResult result)
		{
			// Entities and changes are never touched here, so this provider adds or removes no
			// store contexts.
			result = HandlingResult.Success;
		}
		public override void SyncStoreRefs(
			AccessTypeEntry owner,
			EntitySet<DataItem> entities,
			List<DataItem> changes,
			ref HandlingResult result)
		{
			// Without a loaded root document nothing is reconciled, yet the result is still
			// Success.
			if (DataContext.RootDocument != null) {
				var storeRefs = DataContext.RootDocument.DocumentElement.SelectNodes("security_storages/store_ref");
				// Starts as a copy of every current entity; each one matched by an XML element is
				// struck off, and what is left at the end counts as gone from the source.
				var remaining = new List<DataItem>(entities);
				foreach (XmlNode node in storeRefs) {
					var id = node.Attributes["id"].Value;
					// SingleOrDefault throws if two entities share a StoreId, so the set must hold
					// at most one per id.
					var existing = entities.Where(d => d.StoreId == id).SingleOrDefault();
					if (existing == null || existing.IsDeleted) {
						var wasDeleted = existing != null;
						if (wasDeleted) {
							entities.Remove(existing);
							remaining.Remove(existing);
						}
						// A tombstoned match short-circuits the cache lookup, so a fresh item is
						// always built from the XML; otherwise a live cached item is reused and,
						// unlike a new one, is not recorded in changes.
						if (wasDeleted || !FileSystemVShellDataContext.EntryStore.Storages.TryGetValue(id, out existing) || existing.IsDeleted) {
							// Each new store reference is bound to the first access type in the
							// shared store.
							var accessType = FileSystemVShellDataContext.EntryStore.AccessTypes.Select(d => d).FirstOrDefault();
							existing = new DataItem();
							DataContext.ReadRoot(node, existing);
							existing.AccessTypeId = accessType.TypeId;
							existing.AccessType = accessType;
							changes.Add(existing);
						}
						entities.Add(existing);
					}
					else remaining.Remove(existing);
				}
				// Unmatched items are flagged deleted rather than removed, and reported in changes
				// for the caller to persist.
				foreach (var id in remaining) {
					var item = id;
					item.IsDeleted = true;
					changes.Add(item);
				}
			}
			result = HandlingResult.Success;
		}
		public override void SyncLocalUsers(
			AccessTypeEntry owner,
			EntitySet<DomainEntity> entities,
			List<DomainEntity> changes,
			ref HandlingResult result)
		{
			// The name list is created lazily and only grows: each name is added once and never
			// removed here, even for users that disappear.
			if (FileSystemContextBase.AppRunContext.LocalUserNames == null)
				FileSystemContextBase.AppRunContext.LocalUserNames = new ObservableCollection<string>();
			using (var context = new PrincipalContext(ContextType.Machine, Environment.MachineName)) {
				var userFilter = new UserPrincipal(context);
				// When search is enabled the Administrators group is not looked up, so every new
				// entity gets IsAdministrator false.
				var administrators = DataContext.IsSearchEnabled ? null : GroupPrincipal.FindByIdentity(context, "Administrators");
				// The wildcard name turns the filter into a query for all users on the local
				// machine.
				userFilter.Name = "*";
				var searcher = new PrincipalSearcher(userFilter);
				var principals = searcher.FindAll();
				var identity = WindowsIdentity.GetCurrent();
				var windowsPrincipal = new WindowsPrincipal(identity);
				var remaining = new List<DomainEntity>(entities);
				foreach (var principal in principals) {
					var id = DataContext.ComputePrincipalId(principal);
					var existing = entities.Where(d => d.PrincipalId == id).SingleOrDefault();
					if (existing == null || existing.IsDeleted) {
						var wasDeleted = existing != null;
						if (wasDeleted) {
							entities.Remove(existing);
							remaining.Remove(existing);
						}
						if (wasDeleted || !FileSystemVShellDataContext.EntryStore.DomainEntities.TryGetValue(id, out existing) || existing.IsDeleted) {
							existing = new DomainEntity();
							existing.IsLoaded = true;
							existing.IsPersisted = true;
							existing.PrincipalId = id;
							// The current user is found by comparing SIDs with the process
							// identity; only an entity newly built here records elevation and
							// becomes CurrAccessor, not one reused from the set or cache.
							existing.IsCurrentUser = principal.Sid == identity.User && identity.IsAuthenticated;
							existing.IsAdministrator = administrators != null && principal.IsMemberOf(administrators);
							existing.UserName = principal.Name;
							if (existing.IsCurrentUser.HasValue && existing.IsCurrentUser.Value) {
								existing.IsElevated = windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
								FileSystemContextBase.CurrAccessor = existing;
							}
							existing.AccessTypeId = owner.TypeId;
							existing.AccessType = owner;
							FileSystemVShellHelpers.SetSecurityIdentifier(existing, principal.Sid);
							changes.Add(existing);
						}
						entities.Add(existing);
					}
					else remaining.Remove(existing);
					if (!FileSystemContextBase.AppRunContext.LocalUserNames.Contains(principal.Name))
						FileSystemContextBase.AppRunContext.LocalUserNames.Add(principal.Name);
				}
				foreach (var entity in remaining) {
					var item = entity;
					item.IsDeleted = true;
					changes.Add(item);
				}
			}
			result = HandlingResult.Success;
		}
		public override void SyncRoleAccounts(
			AccessTypeEntry owner,
			EntitySet<IRole> entities,
			List<IRole> changes,
			ref HandlingResult result)
		{
			// Roles are keyed by name from SecurityRoles.RoleNames, so an entity whose name is not
			// in that list ends up flagged deleted.
			var remaining = new List<IRole>(entities);
			foreach (var role in SecurityRoles.RoleNames) {
				var existing = entities.Where(d => d.RoleName == role).SingleOrDefault();
				if (existing == null || existing.IsDeleted) {
					var wasDeleted = existing != null;
					if (wasDeleted) {
						entities.Remove(existing);
						remaining.Remove(existing);
					} else {
						// Only when nothing matched is the shared Roles cache searched; a
						// tombstoned match falls through to the check below, which sees IsDeleted
						// and builds a new role.
						existing = FileSystemVShellDataContext.EntryStore.Roles.Where(d => d.RoleName == role).SingleOrDefault();
					}
					if (existing == null || existing.IsDeleted) {
						existing = new IRole();
						existing.IsPersisted = true;
						existing.IsLoaded = true;
						// A fresh GUID per new role means recreating a role never keeps its old
						// RoleId.
						existing.RoleId = Guid.NewGuid().ToString();
						existing.RoleName = role;
						existing.TypeId = owner.TypeId;
						existing.AccessType = owner;
						changes.Add(existing);
					}
					entities.Add(existing);
				}
				else remaining.Remove(existing);
			}
			foreach (var d in remaining) {
				var item = d;
				item.IsDeleted = true;
				changes.Add(item);
			}
			result = HandlingResult.Success;
		}
	}
}
