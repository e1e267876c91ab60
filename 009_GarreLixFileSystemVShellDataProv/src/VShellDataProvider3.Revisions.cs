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
    // The revision list of a file (moved whole from VShellDataProvider3.cs): held out of the build, because
    // the revision source it reads (RevisionProvider, BackupRevision, FileTypeNames) and the Versioned drive
    // kind (FileSystemNodeKinds) are not in the first commit, and nothing in it makes a drive Versioned.
    public partial class VShellDataProvider3
    {
        /// <summary>
        /// Builds one change record per revision type returned for the file.
        /// </summary>
        public override void SyncFileEntries(ChangeSourceContext node, EntitySet<ChangeRecord> items, List<ChangeRecord> changes, ref HandlingResult result)
        {
            // Without auto-save no revisions are listed, and the sync is reported as done.
            if (!DataContext.AutoSave)
            {
                result = HandlingResult.Completed;
                return;
            }

            var root = node.Folder;
            while (root.ContainingFolder != null) root = root.ContainingFolder;
            // Only nodes under a root whose drive type is Versioned have revisions listed.
            if (root.Drive.DriveType != FileSystemNodeKinds.RootKind.Versioned.ToString())
            {
                result = HandlingResult.Completed;
            }
            else
            {
                var staleItems = new List<ChangeRecord>(items);
                var revisions = new List<BackupRevision>(RevisionProvider.GetRevisions(new FileInfo(ItemPathExtensions.Path(node))));

                foreach (var revision in revisions)
                {
                    // Records are matched by file type alone. SingleOrDefault throws if two items
                    // share a type.
                    var d = items.Where(v => v.FileType == (int)revision.Type).SingleOrDefault();

                    if (d == null || d.IsDeleted)
                    {
                        var x = false;
                        if (x = (d != null))
                        {
                            items.Remove(d);
                            staleItems.Remove(d);
                        }

                        //check if a concurrent save is trying to glue it back
                        var pendingEntries = FileSystemVShellDataContext.EntryStore.FileEntries;
                        // A non-deleted pending store record for the same node and type is reused
                        // instead of creating a duplicate.
                        d = pendingEntries.Where(v => v.NodeID == node.NodeID && v.FileType == (int)revision.Type && !v.IsDeleted).SingleOrDefault();
                        if (d == null)
                        {
                            d = new ChangeRecord()
                            {
                                EntryId = Guid.NewGuid().ToString(),
                                IsNew = true,
                                IsModified = true,

                                FileType = (int)revision.Type,
                                TypeName = FileTypeNames.Items[(int)revision.Type - 1],
                                Name = revision.Name,
                                Size = revision.Size,

                                NodeID = node.NodeID,
                                Owner = node
                            };
                            changes.Add(d);
                        }
                        // Added whether it was reused or new. Only a new record goes into changes.
                        items.Add(d);
                    }
                    else staleItems.Remove(d);

                }

                //purge the entries that are no longer valid
                foreach (var staleItem in staleItems)
                {
                    var d = staleItem;

                    d.IsDeleted = true;
                    changes.Add(d);
                }

                result = HandlingResult.Completed;
            }
        }
    }
}
