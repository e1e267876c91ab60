/*
 * Reconciles in-memory entity sets against an XML root document, an entry store and an application
 * list, and records each addition or deletion in a caller-supplied changes list. Each sync method
 * first copies the current set into a remaining list. It then walks the source records: live
 * matches are kept, and missing or deleted ones are replaced by a live store entry or a newly
 * built entity. Whatever is still in remaining at the end is marked deleted and added to changes.
 * The access provider works only under DataContext.SyncRoot and only for the current account. The
 * folder provider builds file-to-application links and forwards its other calls to a private
 * VShellDataProvider3.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml;

using System.Data.Linq;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
using FileSystemVShellDB = GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    //######################################################################################################################################################

    public class VShellAccessDataProvider : GarreLix.FileSystem.Data.FileSystemVShellDB.AccessProviderBase
    {
        /// <summary>
        /// Mirrors every access_token element under access_security into entities. Example: the set
        /// holds A (live) and B (deleted) and the XML lists A, B and C. A is kept, and B is rebuilt
        /// from XML and recorded. C is taken from the store if live there, otherwise built and
        /// recorded. A token absent from the XML is marked deleted.
        /// </summary>
        public override void SyncAccessTokens(FileSystemVShellDB.DomainEntity context, System.Data.Linq.EntitySet<FileSystemVShellDB.AssociatedEntity> entities, System.Collections.Generic.List<FileSystemVShellDB.AssociatedEntity>  changes, ref FileSystemVShellDB.HandlingResult result)
        {
            // The lock covers the whole reconcile and the result write, so concurrent callers
            // sharing SyncRoot cannot interleave edits to the same document-backed state.
            lock (DataContext.SyncRoot)
            {
                // Without a loaded document, or for any account other than the current one,
                // nothing is changed, but result is still set below.
                if ((DataContext.RootDocument != null) && (context.AccountId == DataContext.CurrentAccountId))
                {
                    // First() throws when the store holds no change actions, so at least one must
                    // exist before tokens can be synced. Every token built here is stamped with
                    // this one action.
                    FileSystemVShellDB.ChangeAction action = FileSystemVShellDataContext.EntryStore.ChangeActions.First();

                    // Entities still in this copy after the loop were not matched by any XML token
                    // and become stale.
                    System.Collections.Generic.List<FileSystemVShellDB.AssociatedEntity> remaining = new List<AssociatedEntity>(entities);

                    // A missing access_security element yields an empty loop below, which leaves
                    // every existing token in remaining and so marks all of them deleted.
                    System.Xml.XmlNode securityNode = DataContext.RootDocument.DocumentElement.SelectSingleNode("access_security");

                    // The ".//" path also matches tokens nested inside folder elements, which is
                    // why the parent is checked next.
                    foreach (System.Xml.XmlNode tokenNode in ((securityNode != null) ? (System.Collections.IEnumerable)securityNode.SelectNodes(".//access_token") : new System.Xml.XmlNode[0]))
                    {
                        string tokenId = tokenNode.Attributes["id"].Value;

                        // Tokens directly under a folder element are tied to that folder. If the
                        // folder id is unknown to the store or is deleted there, a folder chain is
                        // built from the XML parent instead.
                        FileSystemVShellDB.FolderRecord folder = null; if (tokenNode.ParentNode.LocalName == "folder") { string folderId = tokenNode.ParentNode.Attributes["id"].Value; if (!(FileSystemVShellDataContext.EntryStore.Folders.TryGetValue(folderId, out folder)) || folder.IsDeleted) { folder = DataContext.BuildFolderChain(context, tokenNode.ParentNode); } }

                        // SingleOrDefault throws if two entities share a TokenKey, so keys must be
                        // unique within the set.
                        FileSystemVShellDB.AssociatedEntity token = entities.Where((System.Func<FileSystemVShellDB.AssociatedEntity, bool>)(d => d.TokenKey == tokenId)).SingleOrDefault();

                        bool replaced = false;

                        // A live match needs no work beyond being removed from remaining in the
                        // else branch.
                        if ((token == null) || (token.IsDeleted))
                        {
                            replaced = (token != null);

                            if (replaced)
                            {
                                entities.Remove(token);
                                remaining.Remove(token);
                            }

                            // The short-circuit means a replaced (deleted) token never falls back
                            // to the store and is always rebuilt. Without a replacement, a live
                            // store token is reused, and because it is not new it is not added to
                            // changes.
                            if ((replaced) || (!(FileSystemVShellDataContext.EntryStore.AccessTokens.TryGetValue(tokenId, out token))) || (token.IsDeleted))
                            {
                                token = new AssociatedEntity();

                                DataContext.ReadGroup(tokenNode, token);

                                token.OwnerId = context.AccountId;

                                token.Owner = context;

                                // Action and foreign-key id are set together so both the
                                // navigation property and the key agree.
                                token.ActionId = action.NodeId;
                                token.Action = action;

                                if (folder != null)
                                {
                                    token.FolderId = ((FileSystemVShellDB.FolderRecordBase)folder).RecordId;
                                    token.Folder = folder;
                                }

                                // Only newly built tokens reach changes here; stale ones are added
                                // after the loop.
                                changes.Add(token);
                            }

                            // Runs for both the rebuilt token and a reused store token, so every
                            // XML token ends up in the set.
                            entities.Add(token);
                        }
                        else
                        { remaining.Remove(token); }
                    }

                    // Stale tokens are flagged rather than removed from entities, leaving the
                    // removal to whoever applies changes.
                    foreach (FileSystemVShellDB.AssociatedEntity staleToken in remaining)
                    {
                        staleToken.IsDeleted = true;

                        changes.Add(staleToken);
                    }
                }

                // Written whether or not the guard above passed.
                result = (FileSystemVShellDB.HandlingResult)1;
            }
        }

        /// <summary>
        /// Same reconcile pattern as SyncAccessTokens, applied to account elements under remote
        /// sites. The key and store lookups use Accounts instead of AccessTokens, and there is no
        /// folder or action stamping.
        /// </summary>
        public override void SyncAccounts(FileSystemVShellDB.DomainEntity context, System.Data.Linq.EntitySet<FileSystemVShellDB.AccountEntity> entities, System.Collections.Generic.List<FileSystemVShellDB.AccountEntity> changes, ref FileSystemVShellDB.HandlingResult result)
        {
            lock (DataContext.SyncRoot)
            {
                if ((DataContext.RootDocument != null) && (context.AccountId == DataContext.CurrentAccountId))
                {
                    // The path is relative to the document element and yields each account
                    // together with its site two levels up.
                    System.Xml.XmlNodeList accountNodes = DataContext.RootDocument.DocumentElement.SelectNodes("remote_sites/site/accounts/account");
                    System.Collections.Generic.List<FileSystemVShellDB.AccountEntity> remaining = new List<AccountEntity>(entities);

                    foreach (System.Xml.XmlNode accountNode in accountNodes)
                    {
                        string accountId = accountNode.Attributes["id"].Value;

                        // The account's ParentNode is the accounts element, and its parent is the
                        // site carrying the id.
                        string siteId = accountNode.ParentNode.ParentNode.Attributes["id"].Value;

                        // An account whose site is not in the store is skipped. Any existing
                        // entity for it therefore stays in remaining and is marked deleted below.
                        FileSystemVShellDB.ParentLookup site = null; if (!(FileSystemVShellDataContext.EntryStore.Sites.TryGetValue(siteId, out site))) { continue; }

                        // SingleOrDefault throws if more than one entity has the same AccountKey.
                        FileSystemVShellDB.AccountEntity account = entities.Where((System.Func<FileSystemVShellDB.AccountEntity, bool>)(d => d.AccountKey == accountId)).SingleOrDefault();

                        if ((account == null) || (account.IsDeleted))
                        {
                            bool replaced = (account != null);
                            if (replaced)
                            {
                                entities.Remove(account);
                                remaining.Remove(account);
                            }
                            
                            // As with tokens, a replaced account is always rebuilt from XML.
                            // Otherwise a live store account is reused without being recorded in
                            // changes.
                            if ((replaced) || (!(FileSystemVShellDataContext.EntryStore.Accounts.TryGetValue(accountId, out account))) || (account.IsDeleted))
                            {
                                account = new AccountEntity();

                                DataContext.ReadUser(accountNode, account);

                                account.Site = site;

                                account.OwnerId = context.AccountId;
                                account.Owner = context;

                                changes.Add(account);
                            }

                            // The account is attached to the set whether it was rebuilt or taken
                            // from the store.
                            entities.Add(account);
                        }
                        else
                        { remaining.Remove(account); }
                    }

                    // Accounts no longer present in the XML, or whose site was not found, are
                    // flagged deleted and recorded.
                    foreach (FileSystemVShellDB.AccountEntity staleAccount in remaining)
                    {
                        staleAccount.IsDeleted = true;

                        changes.Add(staleAccount);
                    }
                }

                // Set even when the document is absent or the account is not current.
                result = (FileSystemVShellDB.HandlingResult)1;
            }
        }

        /// <summary>
        /// This and the next four overrides leave entities and changes untouched and only set
        /// result to 1.
        /// </summary>
        public override void SkipSyncSet1(FileSystemVShellDB.DomainEntity context, System.Data.Linq.EntitySet<FileSystemVShellDB.LogItem> entities, System.Collections.Generic.List<FileSystemVShellDB.LogItem>  changes, ref FileSystemVShellDB.HandlingResult result)
        {

            result = (FileSystemVShellDB.HandlingResult)1;
        }

        public override void SkipSyncSet2(FileSystemVShellDB.DomainEntity context, System.Data.Linq.EntitySet<FileSystemVShellDB.ZoneEntity> entities, System.Collections.Generic.List<FileSystemVShellDB.ZoneEntity>  changes, ref FileSystemVShellDB.HandlingResult result)
        {

            result = (FileSystemVShellDB.HandlingResult)1;
        }

        public override void SkipSyncSet3(FileSystemVShellDB.DomainEntity context, System.Data.Linq.EntitySet<FileSystemVShellDB.NoteItem> entities, System.Collections.Generic.List<FileSystemVShellDB.NoteItem>  changes, ref FileSystemVShellDB.HandlingResult result)
        {

            result = (FileSystemVShellDB.HandlingResult)1;
        }

        public override void SkipSyncSet4(FileSystemVShellDB.DomainEntity context, System.Data.Linq.EntitySet<FileSystemVShellDB.ChecklistNoteBase> entities, System.Collections.Generic.List<FileSystemVShellDB.ChecklistNoteBase> changes, ref FileSystemVShellDB.HandlingResult result)
        {

            result = (FileSystemVShellDB.HandlingResult)1;
        }

        public override void SkipSyncSet5(FileSystemVShellDB.DomainEntity context, System.Data.Linq.EntitySet<FileSystemVShellDB.NoteDataItem> entities, System.Collections.Generic.List<FileSystemVShellDB.NoteDataItem>  changes, ref FileSystemVShellDB.HandlingResult result)
        {

            result = (FileSystemVShellDB.HandlingResult)1;
        }
    }

    //######################################################################################################################################################

    public class VShellFolderDataProvider : GarreLix.FileSystem.Data.FileSystemVShellDB.FolderProviderBase
    {
        /// <summary>
        /// Ensures one link per application returned for the file and marks links for other
        /// applications deleted. Unlike the access provider it takes no lock.
        /// </summary>
        override public void SyncFolders(FileSystemVShellDB.VideoRequestContext context, EntitySet<FileSystemVShellDB.NoteTagLink> entities, System.Collections.Generic.List<FileSystemVShellDB.NoteTagLink> changes, ref FileSystemVShellDB.HandlingResult result)
        {
            // Links left in this copy after the loop belong to applications no longer returned and
            // become stale.
            System.Collections.Generic.List<FileSystemVShellDB.NoteTagLink> remaining = new List<NoteTagLink>(entities);

            // The application list is fetched once for this file; each entry drives one lookup in
            // entities.
            foreach (FileSystemVShellDB.AppEntry application in DataContext.GetVideoApplications(context))
            {
                // Matches on both FileId and ApplicationId. SingleOrDefault throws if two links in
                // the set share that pair.
                FileSystemVShellDB.NoteTagLink link = entities.Where((System.Func<FileSystemVShellDB.NoteTagLink, bool>)(d => d.FileId == context.FileId && d.ApplicationId == application.ApplicationId)).SingleOrDefault();

                if ((link == null) || (link.IsDeleted))
                {
                    bool replaced = (link != null);

                    // When a deleted link is found, link still points at it after this branch, so
                    // the check below always rebuilds it. The store is consulted only when no link
                    // was found at all.
                    if (replaced)
                    {
                        remaining.Remove(link);
                        entities.Remove(link);
                    }
                    else
                    {
                        // This is a linear scan of the store's links with the same pair match, and
                        // it throws if the store holds duplicates.
                        link = FileSystemVShellDataContext.EntryStore.ApplicationLinks.Where((System.Func<FileSystemVShellDB.NoteTagLink, bool>)(d => d.FileId == context.FileId && d.ApplicationId == application.ApplicationId)).SingleOrDefault();
                    }

                    // A live store link falls through and is attached without being recorded in
                    // changes.
                    if ((link == null) || (link.IsDeleted))
                    {
                        link = new NoteTagLink();

                        // New links start flagged new and dirty, with priority 0 and not default.
                        link.IsNew = true;

                        link.IsDirty = true;

                        link.FileId = context.FileId;

                        link.ApplicationId = application.ApplicationId;

                        link.Priority = 0;
                        link.IsDefault = false;

                        link.File = context;

                        link.Application = application;

                        changes.Add(link);
                    }

                    // Both rebuilt and store-found links are added back to the set.
                    entities.Add(link);
                }
                else
                { remaining.Remove(link); }
            }

            // Links for applications that were not returned are flagged deleted rather than
            // removed from entities.
            foreach (FileSystemVShellDB.NoteTagLink staleLink in remaining)
            {
                staleLink.IsDeleted = true;

                changes.Add(staleLink);
            }

            // Written after the reconcile. There is no guard, so this method always runs the full
            // sync.
            result = (FileSystemVShellDB.HandlingResult)1;

            return;
        }

        /// <summary>
        /// Leaves the by-reference set unchanged and only sets result.
        /// </summary>
        override public void SkipSyncFolderRefs(FileSystemVShellDB.VideoRequestContext context, ref EntitySet<FileSystemVShellDB.NoteTagLink> entities, System.Collections.Generic.List<FileSystemVShellDB.NoteTagLink>  changes, ref FileSystemVShellDB.HandlingResult result)
        { result = (FileSystemVShellDB.HandlingResult)1; }

        /// <summary>
        /// This and the following overrides pass their arguments unchanged to innerProvider, so
        /// result is whatever that provider writes.
        /// </summary>
        override public void DelegateSyncItems1(FileSystemVShellDB.ChangeSourceContext context, EntitySet<FileSystemVShellDB.BackupEntry> entities, System.Collections.Generic.List<FileSystemVShellDB.BackupEntry>  changes, ref FileSystemVShellDB.HandlingResult result)
        { innerProvider.PrepareFileNodes(context, entities, changes, ref result); }

        override public void DelegateSyncItemsByRef1(FileSystemVShellDB.ChangeSourceContext context, ref EntitySet<FileSystemVShellDB.BackupEntry> entities, System.Collections.Generic.List<FileSystemVShellDB.BackupEntry>  changes, ref FileSystemVShellDB.HandlingResult result)
        { innerProvider.PrepareFileNodesByRef(context, ref entities, changes, ref result); }

        override public void DelegateSyncItems2(FileSystemVShellDB.ChangeSourceContext context, EntitySet<FileSystemVShellDB.BackupEntry> entities, System.Collections.Generic.List<FileSystemVShellDB.BackupEntry>  changes, ref FileSystemVShellDB.HandlingResult result)
        { innerProvider.SyncBackupFolderEntries(context, entities, changes, ref result); }

        override public void DelegateSyncItemsByRef2(FileSystemVShellDB.ChangeSourceContext context, ref EntitySet<FileSystemVShellDB.BackupEntry> entities, System.Collections.Generic.List<FileSystemVShellDB.BackupEntry>  changes, ref FileSystemVShellDB.HandlingResult result)
        { innerProvider.SyncBackupFolderEntriesByRef(context, ref entities, changes, ref result); }

        override public void DelegateSyncItems3(FileSystemVShellDB.ChangeSourceContext context, EntitySet<FileSystemVShellDB.ChangeCategory> entities, System.Collections.Generic.List<FileSystemVShellDB.ChangeCategory>  changes, ref FileSystemVShellDB.HandlingResult result)
        { innerProvider.SkipFolderSync(context, entities, changes, ref result); }

        override public void DelegateSyncItemsByRef3(FileSystemVShellDB.ChangeSourceContext context, ref EntitySet<FileSystemVShellDB.ChangeCategory> entities, System.Collections.Generic.List<FileSystemVShellDB.ChangeCategory>  changes, ref FileSystemVShellDB.HandlingResult result)
        { innerProvider.SkipFolderSyncByRef(context, ref entities, changes, ref result); }

        override public void DelegateSyncItems4(FileSystemVShellDB.ChangeSourceContext context, EntitySet<FileSystemVShellDB.ChangeRecord> entities, System.Collections.Generic.List<FileSystemVShellDB.ChangeRecord>  changes, ref FileSystemVShellDB.HandlingResult result)
        { innerProvider.SyncFileEntries(context, entities, changes, ref result); }

        override public void DelegateSyncItemsByRef4(FileSystemVShellDB.ChangeSourceContext context, ref EntitySet<FileSystemVShellDB.ChangeRecord> entities, System.Collections.Generic.List<FileSystemVShellDB.ChangeRecord>  changes, ref FileSystemVShellDB.HandlingResult result)
        { innerProvider.SyncFileEntriesByRef(context, ref entities, changes, ref result); }

        override public void DelegateSyncItems5(FileSystemVShellDB.ChangeSourceContext context, EntitySet<FileSystemVShellDB.NoteItem> entities, System.Collections.Generic.List<FileSystemVShellDB.NoteItem>  changes, ref FileSystemVShellDB.HandlingResult result)
        { innerProvider.SyncNoteItems(context, entities, changes, ref result); }

        override public void DelegateSyncItemsByRef5(FileSystemVShellDB.ChangeSourceContext context, ref EntitySet<FileSystemVShellDB.NoteItem> entities, System.Collections.Generic.List<FileSystemVShellDB.NoteItem>  changes, ref FileSystemVShellDB.HandlingResult result)
        { innerProvider.SyncNoteItemsByRef(context, ref entities, changes, ref result); }

        /// <summary>
        /// A single inner provider is created with each folder provider instance and is reused by
        /// all forwarding calls.
        /// </summary>
        private VShellDataProvider3 innerProvider = new VShellDataProvider3();
    }
}
