/*
 * Reconciles the per-application file metadata records of a request context's owner against the
 * applications that DataContext reports, and forwards the folder, share, tag and note calls to an
 * inner VShellDataProvider3. SynchronizeFiles keeps a live matching record and replaces a missing
 * or deleted one with a record from the shared pending store or a new one. It then flags every
 * record left unmatched as deleted. New and flagged records go into the caller's changes list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Collections.Concurrent;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public class VShellEntitySyncProvider:SyncProviderBase3
    {
        /// <summary>
        /// Example: existing holds live records for applications 1 and 3, and the applications are
        /// 1 and 2. The record for 1 is kept, a new record is built for 2, and the record for 3 is
        /// flagged deleted. So changes gains the new record and the flagged one.
        /// </summary>
        public override void SynchronizeFiles(
            AudioRequestContext context
            ,EntitySet<FileMetadata>
            existing,List<FileMetadata
            >changes,ref 
            HandlingResult result)
        {
            // Working copy of existing. Each record still in it after the loop matched no
            // application and is flagged deleted.
            List<FileMetadata
                > remaining= new List<FileMetadata
                    >(
                    existing);
            // Reused across iterations, and each iteration assigns it before reading it.
            FileMetadata		existingRecord=null;
            #region IterationLooper2

            foreach (var application in DataContext.GetAudioApplications(context))
            {
                var records=existing;
                #region ExecuteFindNamedObject
                {
                    // Matches on both the context's owner and the application id. SingleOrDefault
                    // throws if more than one record matches, so the set may hold at most one
                    // record per owner and application.
                    existingRecord=records.Where(record=>((FileMetadata)record).OwnerId==((FileFields)context).OwnerId)
                        .Where(po=>((FileMetadata)po).ApplicationId==((ApplicationInfo)
                        application).Id ).SingleOrDefault();
                }
                #endregion //ExecuteFindNamedObject
                if (existingRecord==null || existingRecord.IsDeleted) //IsDeleted
                {
                    // A deleted record is dropped from both collections. Because it stays non-null
                    // and deleted, the check below builds a fresh record instead of consulting the
                    // pending store.
                    bool found= !(existingRecord==null);
                    if (found)
                    {
                        remaining.Remove(existingRecord);
                        existing.Remove(existingRecord);
                    }
                    else
                    {
                        // Consulted only when existing has no match. A live record found in this
                        // shared static bag is added to existing but not to changes.
                        ConcurrentBag<FileMetadata
                            > pending =FileSystemVShellDataContext.EntryStore.PendingRecords;
                        #region ExecuteFindNamedObject
                        {
                            existingRecord=pending
                                .Where(record=>((FileMetadata)record).OwnerId==((FileFields)context).OwnerId)
                                .Where(po=>((FileMetadata)po).ApplicationId==((ApplicationInfo)
                                application).Id ).SingleOrDefault();
                        }
                        #endregion //ExecuteFindNamedObject
                    }

                    if (existingRecord==null || existingRecord.IsDeleted) //deleted
                    {
                        // New records start marked new and dirty, with zero progress and not
                        // processed. They are the only records this branch queues in changes.
                        existingRecord=
                            new FileMetadata();
                        existingRecord.IsNew=true;
                        ((ScriptibleEntity)existingRecord).IsDirty=true;
                        existingRecord.OwnerId=((FileFields)context).OwnerId;
                        existingRecord.ApplicationId=((ApplicationInfo)application).Id;
                        existingRecord.Progress=(double?)0.00;
                        existingRecord.IsProcessed=(bool?)false;
                        existingRecord.RequestContext=context;
                        existingRecord.Application=application;
                        changes.Add(existingRecord);
                    }
                    // Reached with either the pending record or the new one, so each application
                    // ends with a live record in existing.
                    existing.Add(existingRecord);
                }
                else remaining.Remove(existingRecord
                    );
            }
            foreach (var orphan in remaining)
            {
                // Flagged rather than removed, so the change list carries the deletion.
                orphan.IsDeleted= true;
                changes.Add(orphan);
            }
            result = HandlingResult.Updated;
            #endregion // IterationLooper2
		}
        /// <summary>
        /// Leaves existing and changes untouched and only reports Updated.
        /// </summary>
        public override void SkipFileSync(
            AudioRequestContext context
            ,ref EntitySet<FileMetadata
            >existing,List<FileMetadata
            >changes,ref 
            HandlingResult result
            )
        {
		    result = HandlingResult.Updated;
		}
        public override void SynchronizeFolders( ChangeSourceContext context,
			EntitySet<BackupEntry> existing, List<BackupEntry> changes,
            ref HandlingResult  result)  
        {
			// This method and those below forward their arguments unchanged to the matching
			// innerProvider call and leave result to it.
			innerProvider.PrepareFileNodes(context,existing,changes,ref result);
		}
        public override void SynchronizeFoldersByRef(
            ChangeSourceContext context,
            ref EntitySet<BackupEntry>existing,List<BackupEntry>changes,
            ref HandlingResult result)
        {
			// The by-ref variants pass the caller's set by reference, so a replacement made by the
			// inner call reaches the caller.
			innerProvider.PrepareFileNodesByRef(context,ref existing,changes,ref result);
		}
        public override void SynchronizeFolderItems( ChangeSourceContext context,
			EntitySet<BackupEntry> existing, List<BackupEntry> changes,
            ref HandlingResult  result)  
        {
			innerProvider.SyncBackupFolderEntries(context,existing,changes,ref result);
		}
        public override void SynchronizeFolderItemsByRef(
            ChangeSourceContext context,
            ref EntitySet<BackupEntry>existing,List<BackupEntry>changes,
            ref HandlingResult result)
        {
			innerProvider.SyncBackupFolderEntriesByRef(context,ref existing,changes,ref result);
		}
        public override void SynchronizeShares( ChangeSourceContext context,
			EntitySet<ChangeCategory> existing, List<ChangeCategory> changes,
            ref HandlingResult  result)  
        {
			innerProvider.SkipFolderSync(context,existing,changes,ref result);
		}
        public override void SynchronizeSharesByRef(
            ChangeSourceContext context,
            ref EntitySet<ChangeCategory>existing,List<ChangeCategory>changes,
            ref HandlingResult result)
        {
			innerProvider.SkipFolderSyncByRef(context,ref existing,changes,ref result);
		}
        public override void SynchronizeTags( ChangeSourceContext context,
			EntitySet<ChangeRecord> existing, List<ChangeRecord> changes,
            ref HandlingResult  result)  
        {
			innerProvider.SyncFileEntries(context,existing,changes,ref result);
		}
        public override void SynchronizeTagsByRef(
            ChangeSourceContext context,
            ref EntitySet<ChangeRecord>existing,List<ChangeRecord>changes,
            ref HandlingResult result)
        {
			innerProvider.SyncFileEntriesByRef(context,ref existing,changes,ref result);
		}
        public override void SynchronizeNotes( ChangeSourceContext context,
			EntitySet<NoteItem> existing, List<NoteItem> changes,
            ref HandlingResult  result)  
        {
			innerProvider.SyncNoteItems(context,existing,changes,ref result);
		}
        public override void SynchronizeNotesByRef(
            ChangeSourceContext context,
            ref EntitySet<NoteItem>existing,List<NoteItem>changes,
            ref HandlingResult result)
        {
			innerProvider.SyncNoteItemsByRef(context,ref existing,changes,ref result);
		}
        /// <summary>
        /// Created once per provider instance and shared by every forwarding method.
        /// </summary>
        private VShellDataProvider3 innerProvider=new VShellDataProvider3();
    }
}
