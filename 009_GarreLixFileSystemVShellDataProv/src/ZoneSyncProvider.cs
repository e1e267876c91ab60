/*
 * Syncs the extension rules of a file node selector with its child applications and forwards each
 * Apply step to a VShellDataProvider3 helper. SyncZoneEntities pairs each child application with
 * the rule keyed by the selector's NodeId and its AppId, keeping live rules, replacing deleted or
 * absent ones, and marking rules with no matching child deleted. ClearZoneEntities leaves the set
 * untouched.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Concurrent;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public class ZoneSyncProvider : ZoneSyncProviderBase
{
	/// <summary>
	/// Each provider instance owns one helper, used by all of its Apply overrides.
	/// </summary>
	VShellDataProvider3 folderProvider = new VShellDataProvider3();
public override void SyncZoneEntities(FileNodeSelector selector, EntitySet<FileExtensionRule> entities, List<FileExtensionRule> changes, ref HandlingResult result)
	{
		// Starts with every rule in the set; each matched application removes its rule, so what
		// remains has no application left.
		List<FileExtensionRule> remaining = new List<FileExtensionRule>(entities);
		foreach (AppEntry app in DataContext.GetChildren(selector))
		{
			// SingleOrDefault throws if the set holds two rules for the same node and application.
			var d = entities.Where(dk => dk.NodeId == ((FileFields)selector).NodeId && dk.AppId == ((ApplicationInfo)app).AppId).SingleOrDefault();
			if ((d == null) || d.IsDeleted)
			{
				// A deleted rule is dropped from the set and replaced by a new one; only a rule
				// absent from the set is looked up in the global ExtensionRules store, where a
				// live match is reused.
				bool existing = d != null;
				if (existing)
				{
					remaining.Remove(d);
					entities.Remove(d);
				}
				else
					d = FileSystemVShellDataContext.EntryStore.ExtensionRules.Where(dk => dk.NodeId == ((FileFields)selector).NodeId && dk.AppId == ((ApplicationInfo)app).AppId).SingleOrDefault();
				if ((d == null) || d.IsDeleted)
				{
					// A new rule starts with Weight 0 and IsDefault false, and only new rules are
					// queued in changes; reused ones are just added to the set.
					d = new FileExtensionRule();
					d.IsNew = true;
					d.IsModified = true;
					d.NodeId = selector.NodeId;
					d.AppId = (app.AppId);
					d.Weight = 0.0;
					d.IsDefault = false;
					d.Selector = selector;
					d.Application = app;
					changes.Add(d);
				}
				entities.Add(d);
			}
			else
				remaining.Remove(d);
		}
		foreach (var d in remaining)
		{
			d.IsDeleted = true;
			changes.Add(d);
		}
		// Completed is reported even when the selector has no children, in which case every rule
		// in the set is marked deleted.
		result = HandlingResult.Completed;
	}

	public override void ClearZoneEntities(FileNodeSelector selector, ref EntitySet<FileExtensionRule> entities, List<FileExtensionRule> changes, ref HandlingResult result)
	{
		result = HandlingResult.Completed;
	}

	/// <summary>
	/// The Apply overrides pass their arguments straight to folderProvider; the ByRef forms pass
	/// the entity set by reference so the helper can replace it.
	/// </summary>
	public override void ApplyResourceSync(ChangeSourceContext source, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
	{
		folderProvider.PrepareFileNodes(source, entities, changes, ref result);
	}

	public override void ApplyResourceSyncByRef(ChangeSourceContext source, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
	{
		folderProvider.PrepareFileNodesByRef(source, ref entities, changes, ref result);
	}

	public override void ApplyResourceDelete(ChangeSourceContext source, EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
	{
		folderProvider.SyncBackupFolderEntries(source, entities, changes, ref result);
	}

	public override void ApplyResourceDeleteByRef(ChangeSourceContext source, ref EntitySet<BackupEntry> entities, List<BackupEntry> changes, ref HandlingResult result)
	{
		folderProvider.SyncBackupFolderEntriesByRef(source, ref entities, changes, ref result);
	}

	public override void ApplyChildSync(ChangeSourceContext source, EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
	{
		folderProvider.SkipFolderSync(source, entities, changes, ref result);
	}

	public override void ApplyChildSyncByRef(ChangeSourceContext source, ref EntitySet<ChangeCategory> entities, List<ChangeCategory> changes, ref HandlingResult result)
	{
		folderProvider.SkipFolderSyncByRef(source, ref entities, changes, ref result);
	}

	public override void ApplyLinkSync(ChangeSourceContext source, EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
	{
		folderProvider.SyncFileEntries(source, entities, changes, ref result);
	}

	public override void ApplyLinkSyncByRef(ChangeSourceContext source, ref EntitySet<ChangeRecord> entities, List<ChangeRecord> changes, ref HandlingResult result)
	{
		folderProvider.SyncFileEntriesByRef(source, ref entities, changes, ref result);
	}

	public override void ApplyGroupSync(ChangeSourceContext source, EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
	{
		folderProvider.SyncNoteItems(source, entities, changes, ref result);
	}

	public override void ApplyGroupSyncByRef(ChangeSourceContext source, ref EntitySet<NoteItem> entities, List<NoteItem> changes, ref HandlingResult result)
	{
		folderProvider.SyncNoteItemsByRef(source, ref entities, changes, ref result);
	}
    }
}
