/*
 * Reconciles the entity sets of a file node with outside sources: note items with a "files"
 * category in the folders XML, and backup entries with timestamped backup directories on disk,
 * found through a Backup_Folders tag on an ancestor folder. Each sync pass copies the current
 * items into a stale list and takes out every item still matched. It adds new or reused entities
 * to items, and only new ones to changes, then marks what is left as deleted. The XML category
 * lookup is cached in two fields across calls. NotifyBackupStatus repeats the directory scan only
 * to set HasBackups and the stored folder list, raising ProcessStarted and ProcessFinished around
 * the work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Data.Linq;
using System.IO;
using System.Collections.Concurrent;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Plugins;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public partial class VShellDataProvider3 : FileSystemBaseProvider
    {
        /// <summary>
        /// Cached category element, null until the first lookup in SyncNoteItems finds it.
        /// </summary>
        private XmlNode _filesCategory = null;
        /// <summary>
        /// Set once the lookup finds no category; after that SyncNoteItems returns at once on every
        /// call to this instance and leaves result as the caller passed it.
        /// </summary>
        private bool _noFilesCategory = false;

        /// <summary>
        /// Matches items by NoteId against the item elements under the notes element whose ownerId
        /// equals the node's lower-cased path, and reports removals and new notes through changes.
        /// </summary>
        public override void SyncNoteItems(ChangeSourceContext node, EntitySet<NoteItem> items, List<NoteItem> changes, ref HandlingResult result)
        {
            // Returning here leaves result unchanged, so the caller can tell the notes were not
            // handled.
            if (DataContext.FoldersXml == null || _noFilesCategory) return;

            if (_filesCategory == null)
            {
                // XPath relative to the document element: the first child category element whose
                // name attribute is 'files'.
                _filesCategory = DataContext.FoldersXml.DocumentElement.SelectSingleNode("category[@name='files']");
                _noFilesCategory = _filesCategory == null;
            }
            if (!_noFilesCategory)
            {
                // Any item not matched to an XML item below stays in this list and is marked
                // deleted at the end.
                List<NoteItem> staleItems = new List<NoteItem>(items);

                // The ownerId comparison below is an exact string compare against this lower-cased
                // path, so an attribute holding upper-case letters never matches.
                var ownerId = ItemPathExtensions.Path(node).ToLower();
                // Notes elements without an ownerId attribute are skipped rather than failing on
                // the null attribute.
                var notesNode = _filesCategory.SelectNodes("notes").Cast<XmlNode>().FirstOrDefault(e => e.Attributes["ownerId"] != null && e.Attributes["ownerId"].Value == ownerId);
                // Stores the notes element on the node even when it is null.
                ItemPathExtensions.SetSecondaryNode(node, notesNode);
                // With no notes element, no item is marked stale and result stays unchanged.
                if (notesNode != null)
                {
                    foreach (XmlNode itemNode in notesNode.SelectNodes("item"))
                    {
                        // Each item element needs an id attribute; a missing one throws a
                        // NullReferenceException.
                        string itemId = itemNode.Attributes["id"].Value;

                        // SingleOrDefault throws if two items share the same NoteId.
                        var note = items.Where(d => d.NoteId == itemId).SingleOrDefault();
                        // A missing note or one flagged deleted is rebuilt or reused; a live match
                        // goes to the else branch.
                        if (note == null || note.IsDeleted)
                        {
                            if (note != null)
                            {
                                // The deleted instance leaves both lists so the replacement added
                                // below takes its place.
                                items.Remove(note);
                                staleItems.Remove(note);
                            }
                            // A deleted local note always gets a fresh instance. Otherwise the
                            // shared EntryStore is checked by id: a live pending note found there
                            // is reused and added to items without going into changes, and only
                            // when none exists is a new one built.
                            if (note != null || !FileSystemVShellDataContext.EntryStore.Notes.TryGetValue(itemId, out note) || note.IsDeleted)
                            {
                                // Both flags are set so the new note is handled as an insert.
                                note = new NoteItem()
                                {
                                    IsNew = true,
                                    IsModified = true
                                };

                                // NodeID and Owner are set after reading, so they point at the
                                // node being synced whatever the XML mapping fills in.
                                NoteXmlMapper.ReadNoteFromXml(itemNode, note);
                                note.NodeID = node.NodeID;
                                note.Owner = node;

                                DomainEntity account;
                                // The account comes from the shared AccountDomains cache by
                                // AccountName, falling back to DataContext lookup through the
                                // node.
                                if (!FileSystemVShellDataContext.EntryStore.AccountDomains.TryGetValue(note.AccountName, out account))
                                    account = DataContext.GetAccountByName((ScriptibleEntity)node, note.AccountName);
                                note.Account = account;
                                
                                // Ties the note to the XML element it was read from.
                                LinkNodeExtensions.SetNode(note, itemNode);
                                
                                changes.Add(note);
                            }
                            items.Add(note);
                        }
                        else
                        {
                            // A live match is still present in the XML, so it is not stale.
                            staleItems.Remove(note);

                            if (note.IsDeleted) note.IsDeleted = false;
                        }
                    }

                    // Notes still here are in items but have no item element in the XML.
                    foreach (var staleItem in staleItems)
                    {
                        var stale = staleItem;

                        stale.IsDeleted = true;
                        changes.Add(stale);
                    }

                    // Completed is set only when a notes element was found.
                    result = HandlingResult.Completed;
                }
            }
        }

        /// <summary>
        /// Reports the folder sync as handled without touching items or changes.
        /// </summary>
        public override void SkipFolderSync(ChangeSourceContext node, EntitySet<ChangeCategory> items, List<ChangeCategory> changes, ref HandlingResult result)
        {
            result = HandlingResult.Completed;
        }

        /// <summary>
        /// Result is Completed whether or not RunLocked returns true; items and changes are left as
        /// they are.
        /// </summary>
        public override void PrepareFileNodes(ChangeSourceContext node, EntitySet<BackupEntry> items, List<BackupEntry> changes, ref HandlingResult result)
        {
            if (ItemPathExtensions.RunLocked(node, null, false))
            {
            }

            result = HandlingResult.Completed;
        }

        /// <summary>
        /// Builds one BackupEntry per matching backup directory per backup folder. The entry is
        /// keyed by node, resolved file node (or none), backup folder id and display time text.
        /// </summary>
        public override void SyncBackupFolderEntries(ChangeSourceContext node, EntitySet<BackupEntry> items, List<BackupEntry> changes, ref HandlingResult result)
        {
            if (ItemPathExtensions.RunLocked(node, null, false))
            {
                // Entries not matched to a directory below remain here and are marked deleted; if
                // no Backup_Folders tag applies, that is every entry.
                List<BackupEntry> staleItems = new List<BackupEntry>(items);

                //get the parent node that contains the Backup_Folders tag
                var n = node.Folder;

                //define out vars
                var backupTag = (FolderRecord)null;
                // Keyed by the length of the matching tag folder's path; being sorted, Last()
                // gives the longest and so most specific folder.
                var candidates = new SortedDictionary<int, FolderRecord>();
                // Set when the current ancestor's path equals a tag folder exactly, which stops
                // both loops.
                var found = false;

                //search up the parents of the Backup_Folders tag
                for (; !found && n != null; n = n.ContainingFolder)
                {
                    //try to get the Backup_Folders tag
                    backupTag = n.Tags.Where(new Func<FolderRecord, bool>(d => d.Kind.Name == "Backup_Folders")).SingleOrDefault();
                    // SingleOrDefault throws if one folder has more than one Backup_Folders tag.
                    if (backupTag != null)
                    {
                        //check each Backup_Folders tag node in this parent
                        foreach (var folder in backupTag.Folders)
                        {
                            //check if this Backup_Folders tag begins with this Folder
                            //this Folder begins with other Backup_Folders, this Folder is one of many sub folders of this Backup_Folders
                            if (VirtualFolderExtensions.Path(n).ToLower() == VirtualFolderExtensions.Path(folder).ToLower())
                            {
                                // An exact match ends the scan of this tag, so later folders in
                                // the same tag are not checked.
                                candidates.Add(VirtualFolderExtensions.Path(folder).Length, backupTag);
                                found = true;
                                break;
                            }
                            else if ((VirtualFolderExtensions.Path(n) + "\\").ToLower().StartsWith((VirtualFolderExtensions.Path(folder) + "\\").ToLower()))
                            {
                                // Appending a backslash to both sides keeps "C:\Data" from
                                // matching "C:\DataX". Example: ancestor "C:\Data\Proj" and tag
                                // folder "C:\Data" give "c:\data\proj\" starting with "c:\data\",
                                // so key 7 is added.
                                if (!candidates.ContainsKey(VirtualFolderExtensions.Path(folder).Length)) candidates.Add(VirtualFolderExtensions.Path(folder).Length, backupTag);
                            }
                        }
                    }

                    // The first ancestor whose tag yields any candidate wins; ancestors higher up
                    // are never checked.
                    if (candidates.Count > 0)
                    {
                        break;
                    }
                }

                if (candidates.Count > 0)
                {
                    // Example of the split below: node path "C:\Data\Proj\a.txt" with tag folder
                    // "C:\Data" gives prefix "C:\Data" and postfix "\Proj\a.txt". Appending the
                    // postfix to each backup directory path gives where the file's copy would be.
                    backupTag = candidates.Last().Value;

                    //get the Backup_Folders path to strip from this node path
                    var prefixPathToStrip = VirtualFolderExtensions.Path(backupTag.Folders.First(f => VirtualFolderExtensions.Path(f).Length == candidates.Last().Key && (ItemPathExtensions.Path(node) + "\\").ToLower().StartsWith((VirtualFolderExtensions.Path(f) + "\\").ToLower())));

                    //get the postfix path we need to remove from the Backup_Folders path names
                    var postfixPathToStrip = ItemPathExtensions.Path(node).Substring(prefixPathToStrip.Length);

                    // Counts directories in which the file exists and resolved to a file node; it
                    // decides HasBackups after the loop.
                    var currentDepth = 0;

                    //process each backup folder
                    var backupDates = new List<string>();

                    // Flattens every group's items into one sequence of backup folders.
                    foreach (var backupFolder in backupTag.Groups.SelectMany(d => d.Items, (d, x) => x))
                    {
                        //get the path to this backup folders instance
                        var backupRoot = VirtualFolderExtensions.Path(backupFolder.Folder);
                        // Only top-level directories whose names start with NamePrefix are
                        // scanned; Directory.GetDirectories throws if the backup root does not
                        // exist.
                        foreach (var directory in Directory.GetDirectories(backupRoot, backupFolder.NamePrefix + "*", SearchOption.TopDirectoryOnly))
                        {
                            var directoryPath = directory.TrimEnd('\\');
                            var directoryName = directoryPath.Substring(directoryPath.LastIndexOf('\\') + 1);
                            // The prefix is followed by whitespace and a parenthesised part; the
                            // text inside the parentheses is captured as dt. For example, "Snap
                            // (abc)" with prefix "Snap" gives dt "abc".
                            var match = Regex.Match(directoryName, backupFolder.NamePrefix + @"\s+\(\s*(?<dt>[^\)]+)\s*\)");
                            if (match.Success)
                            {
                                // Built lazily, at most once per directory, and only when the
                                // shared store must be searched.
                                Func<BackupEntry, bool> candidateFilter = null;

                                //create the matched file path
                                var s = directoryPath + postfixPathToStrip;

                                //get the file node if the full file exists for the given match
                                var fileNode = (ChangeSourceContext)null;
                                // If the file does not exist, the entry is still made, with no
                                // file node.
                                if (File.Exists(s))
                                {
                                    var cancelled = false;
                                    // Cancelling returns from the whole method, leaving result
                                    // unset and stale items unmarked. An unresolved file without
                                    // cancellation skips this directory entirely, including its
                                    // date.
                                    if ((fileNode = DataContext.ResolveFile(null, s, ref cancelled)) == null)
                                    {
                                        if (cancelled) return;
                                        continue;
                                    }
                                }

                                //create the entity filters
                                var dateText = match.Groups["dt"].Value;
                                // Underscores become colons before parsing, since colons cannot
                                // appear in Windows folder names. The "F" text depends on the
                                // current culture and time zone, and it is part of the match key,
                                // so a change of either makes existing entries look new. An
                                // unparseable date throws FormatException.
                                var displayText = DateTime.Parse(dateText.Replace('_', ':')).ToUniversalTime().ToLocalTime().ToString("F");

                                //try to get an existing child node that matches the filters
                                var entry = items.Where(v => v.NodeID == node.NodeID && ((fileNode == null && v.FileNodeId == null) || (fileNode != null && v.FileNodeId == fileNode.NodeID)) && v.BackupFolderId == backupFolder.BackupFolderId && v.DisplayTime == displayText).SingleOrDefault();

                                // The date is recorded whether or not the file exists in this
                                // directory.
                                backupDates.Add(dateText);

                                // A matching entry that was flagged deleted is dropped and
                                // replaced, like a missing one.
                                if (entry == null || entry.IsDeleted)
                                {
                                    // Only a missing entry is looked up in the shared store. A
                                    // deleted local one skips that lookup and always gets a new
                                    // instance.
                                    var existed = entry != null;
                                    if (existed)
                                    {
                                        items.Remove(entry);
                                        staleItems.Remove(entry);
                                    }
                                    else
                                    {
                                        //check if a concurrent save is trying to glue it back
                                        var pendingBackups = FileSystemVShellDataContext.EntryStore.Backups;
                                        // Same criteria as the query on items, applied to pending
                                        // backups in the shared EntryStore.
                                        if (candidateFilter == null) candidateFilter = new Func<BackupEntry, bool>(v => v.NodeID == node.NodeID && ((fileNode == null && v.FileNodeId == null) || (fileNode != null && v.FileNodeId == fileNode.NodeID)) && v.BackupFolderId == backupFolder.BackupFolderId && v.DisplayTime == displayText);
                                        entry = pendingBackups.Where(candidateFilter).SingleOrDefault();
                                    }
                                    // A live pending entry is reused and added to items but not to
                                    // changes; only a fresh entry is reported as a change.
                                    if (entry == null || entry.IsDeleted)
                                    {
                                        // BackupTime is stored in UTC, and DisplayTime is computed
                                        // the same way as displayText so later syncs match it.
                                        entry = new BackupEntry()
                                        {
                                            BackupId = Guid.NewGuid().ToString(),
                                            IsNew = true,
                                            IsModified = true,
                                            NodeID = node.NodeID,
                                            Node = node,
                                            BackupFolderId = backupFolder.BackupFolderId,
                                            BackupFolder = backupFolder,
                                            FileNodeId = fileNode != null ? fileNode.NodeID : null,
                                            FileNode = fileNode,
                                            BackupTime = DateTime.Parse(dateText.Replace('_', ':')).ToUniversalTime(),
                                            DisplayTime = DateTime.Parse(dateText.Replace('_', ':')).ToUniversalTime().ToLocalTime().ToString("F")
                                        };

                                        changes.Add(entry);
                                    }

                                    // Reused or new, the entry joins items; a live match instead
                                    // just leaves the stale list.
                                    items.Add(entry);
                                }
                                else staleItems.Remove(entry);

                                // Only directories holding the file count; HasBackups then follows
                                // this count. The date list is stored on the tag only when at
                                // least one exists.
                                if (fileNode != null) currentDepth++;
                            }
                        }
                    }

                    //remove the file association if there are no existing backups for this file
                    node.HasBackups = (currentDepth > 0);

                    //refresh the checked backup directories
                    if (node.HasBackups == true) ProviderExtensions.SetFolderList(backupTag, backupDates);
                }

                // Entries matching no scanned directory are flagged deleted and reported.
                foreach (var staleItem in staleItems)
                {
                    var stale = staleItem;

                    stale.IsDeleted = true;
                    changes.Add(stale);
                }
            }

            // Completed is set even when RunLocked returns false and nothing was scanned.
            result = HandlingResult.Completed;
        }

        /// <summary>
        /// Tells listeners a status check started, finds the same Backup_Folders tag as the sync
        /// method, and sets HasBackups from whether the file exists in any backup directory.
        /// </summary>
        public void NotifyBackupStatus(ChangeSourceContext node)
        {
            if (ItemPathExtensions.RunLocked(node, null, false))
            {
                // The same record object is sent to both the started and the finished event, with
                // only Status changed.
                var record = new FileSysNodeRecord();
                record.ID = node.NodeID;
                record.IsFolder = false;
                record.Status = PipelineStatus.Inprogress;

                FileSystemContextBase.ProcessStarted.Invoke(record);

                //get the parent node that contains the Backup_Folders tag
                var n = node.Folder;

                //define out vars
                var backupTag = (FolderRecord)null;
                // Same ancestor search as in SyncBackupFolderEntries: longest matching tag folder
                // path, first ancestor with any candidate wins.
                var candidates = new SortedDictionary<int, FolderRecord>();
                var found = false;

                //search up the parents of the Backup_Folders tag
                for (; !found && n != null; n = n.ContainingFolder)
                {
                    //try to get the Backup_Folders tag
                    backupTag = n.Tags.Where(new Func<FolderRecord, bool>(d => d.Kind.Name == "Backup_Folders")).SingleOrDefault();
                    if (backupTag != null)
                    {
                        //check each Backup_Folders tag node in this parent
                        foreach (var folder in backupTag.Folders)
                        {
                            //check if this Backup_Folders tag begins with this Folder
                            //this Folder begins with other Backup_Folders, this Folder is one of many sub folders of this Backup_Folders
                            if (VirtualFolderExtensions.Path(n).ToLower() == VirtualFolderExtensions.Path(folder).ToLower())
                            {
                                candidates.Add(VirtualFolderExtensions.Path(folder).Length, backupTag);
                                found = true;
                                break;
                            }
                            else if ((VirtualFolderExtensions.Path(n) + "\\").ToLower().StartsWith((VirtualFolderExtensions.Path(folder) + "\\").ToLower()))
                            {
                                if (!candidates.ContainsKey(VirtualFolderExtensions.Path(folder).Length)) candidates.Add(VirtualFolderExtensions.Path(folder).Length, backupTag);
                            }
                        }
                    }

                    if (candidates.Count > 0)
                    {
                        break;
                    }
                }

                // Without a tag, HasBackups is left as it was and only the finished event is
                // raised.
                if (candidates.Count > 0 && backupTag != null)
                {
                    //check whether the backup folder list is already known
                    var dirs_are_the_file = ProviderExtensions.HasFolderList(backupTag);

                    //get the Backup_Folders path to strip from this node path
                    backupTag = candidates.Last().Value;
                    // The prefix and postfix split works as in the sync method, giving the file's
                    // relative path inside each backup directory.
                    var prefixPathToStrip = VirtualFolderExtensions.Path(backupTag.Folders.First(f => VirtualFolderExtensions.Path(f).Length == candidates.Last().Key && (ItemPathExtensions.Path(node) + "\\").ToLower().StartsWith((VirtualFolderExtensions.Path(f) + "\\").ToLower())));

                    //get the postfix path we need to remove from the Backup_Folders path names
                    var postfixPathToStrip = ItemPathExtensions.Path(node).Substring(prefixPathToStrip.Length);

                    //process each backup folder
                    var backupDates = dirs_are_the_file ? null : (new List<string>());
                    // Counts backup directories that contain the file.
                    var currentDepth = 0;
                    // Set when any directory name matched the pattern; the folder list is
                    // rewritten only then.
                    var any = false;

                    foreach (var backupFolder in backupTag.Groups.SelectMany(d => d.Items, (d, x) => x))
                    {
                        //get the path to this backup folders instance
                        var backupRoot = VirtualFolderExtensions.Path(backupFolder.Folder);
                        foreach (var directory in Directory.GetDirectories(backupRoot, backupFolder.NamePrefix + "*", SearchOption.TopDirectoryOnly))
                        {
                            var directoryPath = directory.TrimEnd('\\');
                            var directoryName = directoryPath.Substring(directoryPath.LastIndexOf('\\') + 1);
                            var match = Regex.Match(directoryName, backupFolder.NamePrefix + @"\s+\(\s*(?<dt>[^\)]+)\s*\)");
                            if (match.Success)
                            {
                                //create the matched file path
                                var s = directoryPath + postfixPathToStrip;
                                // When a folder list is already known, the first backup holding
                                // the file ends the check early with HasBackups true. Otherwise
                                // every match is counted.
                                if (File.Exists(s))
                                {
                                    // On the early-return path this is the final value; otherwise
                                    // it is replaced after the loop from currentDepth.
                                    node.HasBackups = true;
                                    if (dirs_are_the_file)
                                    {
                                        //notify update complete
                                        record.Status = PipelineStatus.Completed;
                                        FileSystemContextBase.ProcessFinished.Invoke(record);
                                        return;
                                    }

                                    currentDepth++;
                                    // Dates are collected for every matching directory, with or
                                    // without the file, so the stored list covers all of them.
                                    backupDates.Add(match.Groups["dt"].Value);
                                }
                                else if (!dirs_are_the_file) backupDates.Add(match.Groups["dt"].Value);

                                // Marks that at least one directory name matched the pattern.
                                any = true;
                            }
                        }
                    }

                    //remove the file association if there are no existing backups for this file
                    node.HasBackups = (currentDepth > 0);

                    //purge the backup directories that do not include this file
                    if (!dirs_are_the_file && any) ProviderExtensions.SetFolderList(backupTag, backupDates);
                }

                //notify update complete
                record.Status = PipelineStatus.Completed;
                // Only raised inside the RunLocked branch; when RunLocked returns false neither
                // event fires.
                FileSystemContextBase.ProcessFinished.Invoke(record);

            }
        }
    }
}
