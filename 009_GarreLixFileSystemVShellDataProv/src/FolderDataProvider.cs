/*
 * Reconciles a provider's child folder records with the folders its data group should show,
 * building new records where needed. The branch taken depends on DataGroupName: fixed application
 * folder names, the Environment.SpecialFolder names, a single ApplicationSet folder, or folder
 * nodes read from the provider's XML. Each candidate is looked up first in childFolders, then in
 * the shared FileSystemVShellDataContext.EntryStore. A match flagged Refresh is replaced by a new
 * record. Newly built records and leftover children both go into shellFolders, and the leftovers
 * are flagged Refresh.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Xml;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public class FolderDataProvider : FolderProviderBase3
    {
        public override void SyncFolders(ChildRecord fileSystemVShellDataProvider, EntitySet<FolderRecord> childFolders, List<FolderRecord> shellFolders, ref HandlingResult updateDataType)
        {
            // Starts as a copy of every current child, and each child matched during this pass is
            // removed from it. For example, children A, B and C where only A and B match leave
            // [C], which the final loop flags for refresh.
            List<FolderRecord> unusedChildFolders = new List<FolderRecord>(childFolders);
            FolderRecord shellFolder = null;
            bool found;

            #region --Named 폴더--
            // Group names are compared exactly, so a group name differing only in case matches
            // none of the known branches.
            if (fileSystemVShellDataProvider.DataGroupName == "Application_Named_Folders")
            {
                foreach (string fdr in ApplicationFolderNames.Names)
                {
                    // SingleOrDefault throws if two children share both this name and
                    // ApplicationId, so names must be unique per application.
                    shellFolder = childFolders.Where(item => item.Name == fdr && item.ApplicationId == fileSystemVShellDataProvider.ApplicationId).SingleOrDefault();

                    if (shellFolder == null || shellFolder.Refresh)
                    {
                        found = shellFolder != null;
                        if (found)
                        {
                            childFolders.Remove(shellFolder);
                            unusedChildFolders.Remove(shellFolder);
                        }
                        else
                        {
                            // Falls back to the shared store. A store record not flagged Refresh
                            // is reused as it is and is added to childFolders only, never to
                            // shellFolders.
                            shellFolder = FileSystemVShellDataContext.EntryStore.Folders.Where(item => item.Name == fdr && item.ApplicationId == fileSystemVShellDataProvider.ApplicationId).SingleOrDefault();
                        }

                        // Also reached when the child found above had Refresh set. shellFolder
                        // still holds that record, so it is always replaced here by a new record.
                        if (shellFolder == null || shellFolder.Refresh)
                        {
                            shellFolder = new FolderRecord();
                            // A fresh Guid is issued each time, so a rebuilt folder never keeps
                            // its previous Id.
                            shellFolder.Id = Guid.NewGuid().ToString();
                            shellFolder.ApplicationId = fileSystemVShellDataProvider.ApplicationId;
                            shellFolder.Name = fdr;

                            RootLocations.FolderKind rootFolderKind;
                            // Names that are not FolderKind members, and kinds other than the two
                            // handled cases, show their raw name.
                            if (Enum.TryParse(fdr, out rootFolderKind))
                            {
                                switch (rootFolderKind)
                                {
                                    case RootLocations.FolderKind.Used_Application:
                                        shellFolder.DisplayText = Properties.Resources.ResourceString06;
                                        break;
                                    case RootLocations.FolderKind.All_Application:
                                        shellFolder.DisplayText = Properties.Resources.ResourceString05;
                                        break;
                                    default:
                                        shellFolder.DisplayText = shellFolder.Name;
                                        break;
                                }
                            }
                            else
                                shellFolder.DisplayText = shellFolder.Name;

                            // Links the new record back to the provider that produced it.
                            shellFolder.site = fileSystemVShellDataProvider;

                            // Only records built in this pass are reported back through
                            // shellFolders.
                            shellFolders.Add(shellFolder);
                        }

                        // Runs for both new and store-sourced records, so after the loop
                        // childFolders holds one entry per name.
                        childFolders.Add(shellFolder);
                    }
                    else
                        unusedChildFolders.Remove(shellFolder);
                }
            }
            #endregion
            #region --Special 폴더--
            else if (fileSystemVShellDataProvider.DataGroupName == "Special_Folders")
            {
                // All names of the Environment.SpecialFolder enum are used, whether or not the
                // folder exists on this machine.
                string[] specialFolderNames = Enum.GetNames(typeof(Environment.SpecialFolder));
                bool is64BitOperatingSystem = Environment.Is64BitOperatingSystem;

                foreach (string fdr in specialFolderNames)
                {
                    // On a 32-bit OS, names such as ProgramFilesX86 are skipped because their
                    // lowercase form "programfilesx86" contains "x86".
                    if (!is64BitOperatingSystem && fdr.ToLower().Contains("x86"))
                        continue;

                    shellFolder = childFolders.Where(item => item.Name == fdr && item.ApplicationId == fileSystemVShellDataProvider.ApplicationId).SingleOrDefault();

                    if (shellFolder == null || shellFolder.Refresh)
                    {
                        found = shellFolder != null;
                        if (found)
                        {
                            childFolders.Remove(shellFolder);
                            unusedChildFolders.Remove(shellFolder);
                        }
                        else
                        {
                            shellFolder = FileSystemVShellDataContext.EntryStore.Folders.Where(item => item.Name == fdr && item.ApplicationId == fileSystemVShellDataProvider.ApplicationId).SingleOrDefault();
                        }

                        if (shellFolder == null || shellFolder.Refresh)
                        {
                            shellFolder = new FolderRecord();
                            shellFolder.Id = Guid.NewGuid().ToString();
                            shellFolder.ApplicationId = fileSystemVShellDataProvider.ApplicationId;
                            shellFolder.Name = fdr;
                            try
                            {
                                // The resource key is produced by DataContext.MapSpecialFolderId
                                // from the name wrapped in double underscores. Any exception from
                                // the lookup falls back to the raw enum name.
                                shellFolder.DisplayText = Properties.Resources.ResourceManager.GetString(DataContext.MapSpecialFolderId("__" + fdr + "__"));
                            }
                            catch
                            {
                                shellFolder.DisplayText = fdr;
                            }
                            shellFolder.site = fileSystemVShellDataProvider;

                            shellFolders.Add(shellFolder);
                        }

                        childFolders.Add(shellFolder);
                    }
                    else
                        unusedChildFolders.Remove(shellFolder);
                }
            }
            #endregion
            #region --ApplicationSet 폴더--
            else if (fileSystemVShellDataProvider.DataGroupName == "Data_Proc_ApplicationSet_Folders")
            {
                // This group has exactly one folder, named after the group itself.
                string fdr = "Data_Proc_ApplicationSet_Folders";

                shellFolder = childFolders.Where(item => item.Name == fdr && item.ApplicationId == fileSystemVShellDataProvider.ApplicationId).SingleOrDefault();

                if (shellFolder == null || shellFolder.Refresh)
                {
                    found = shellFolder != null;
                    if (found)
                    {
                        childFolders.Remove(shellFolder);
                        unusedChildFolders.Remove(shellFolder);
                    }
                    else
                    {
                        shellFolder = FileSystemVShellDataContext.EntryStore.Folders.Where(item => item.Name == fdr && item.ApplicationId == fileSystemVShellDataProvider.ApplicationId).SingleOrDefault();
                    }

                    if (shellFolder == null || shellFolder.Refresh)
                    {
                        shellFolder = new FolderRecord();
                        shellFolder.Id = Guid.NewGuid().ToString();
                        shellFolder.ApplicationId = fileSystemVShellDataProvider.ApplicationId;
                        shellFolder.Name = fdr;
                        shellFolder.DisplayText = fdr;
                        shellFolder.site = fileSystemVShellDataProvider;

                        shellFolders.Add(shellFolder);
                    }

                    childFolders.Add(shellFolder);
                }
                else
                    unusedChildFolders.Remove(shellFolder);
            }
            #endregion
            #region --XML 폴더--
            else if (VShellDataNodeExtensions.GetDataXmlNode(fileSystemVShellDataProvider) != null)
            {
                // Remote domain folders come from site_zone elements nested in site elements, and
                // each zone is typed by its parent site.
                if (fileSystemVShellDataProvider.DataGroupName == "Remote_Domains")
                {
                    XmlNodeList nodes = VShellDataNodeExtensions.GetDataXmlNode(fileSystemVShellDataProvider).SelectNodes("site/site_zone");
                    foreach (XmlNode node in nodes)
                    {
                        XmlNode parentNode = node.ParentNode;
                        // The parent site's id attribute indexes EntryStore.Sites, and the result
                        // supplies the model element type given to every zone under that site.
                        ParentLookup zoneType = FileSystemVShellDataContext.EntryStore.Sites[parentNode.Attributes["id"].Value];

                        // The id attribute may be absent on a zone that has not been seen before.
                        string id = node.Attributes["id"] == null ? null : node.Attributes["id"].Value;
                        string name = node.Attributes["name"].Value;

                        // Matching here uses Id alone, not name and ApplicationId, and a zone
                        // without an id never matches an existing child.
                        shellFolder = id == null ? null : childFolders.Where(item => item.Id == id).SingleOrDefault();

                        if (shellFolder == null || shellFolder.Refresh)
                        {
                            found = shellFolder != null;
                            if (found)
                            {
                                childFolders.Remove(shellFolder);
                                unusedChildFolders.Remove(shellFolder);
                            }
                            // Builds a new record when the child was refreshed, when the zone has
                            // no id, when the store has no record for the id, or when the stored
                            // record is flagged Refresh. Because id == null is tested first,
                            // TryGetValue is never called with a null id.
                            if (found || id == null || !FileSystemVShellDataContext.EntryStore.FoldersById.TryGetValue(id, out shellFolder) || shellFolder.Refresh)
                            {
                                shellFolder = new FolderRecord();
                                // Unlike the fixed-name branches, records built from XML are
                                // marked Changed and NewAdd.
                                shellFolder.Changed = true;
                                shellFolder.NewAdd = true;

                                if (node.Attributes["id"] == null)
                                {
                                    shellFolder.Id = Guid.NewGuid().ToString();
                                    XmlAttribute attributeId = VShellDataNodeExtensions.GetDataXmlNode(fileSystemVShellDataProvider).OwnerDocument.CreateAttribute("id");
                                    attributeId.Value = shellFolder.Id;
                                    node.Attributes.Append(attributeId);
                                    DataProviderStore.SettingsDirty = true;
                                }
                                else
                                    shellFolder.Id = node.Attributes["id"].Value;

                                shellFolder.ApplicationId = fileSystemVShellDataProvider.ApplicationId;
                                shellFolder.Name = name;
                                shellFolder.DisplayText = name;
                                shellFolder.site = fileSystemVShellDataProvider;
                                shellFolder.ModelElementTypeId = zoneType.ModelElementTypeId;
                                shellFolder.ModelElementTypes = zoneType;

                                // Passes the record and its source XML node to
                                // ProviderExtensions.SetPrimaryNode.
                                ProviderExtensions.SetPrimaryNode(shellFolder, node);

                                shellFolders.Add(shellFolder);
                            }
                            childFolders.Add(shellFolder);
                        }
                        else
                            unusedChildFolders.Remove(shellFolder);

                        // Makes sure the record kept for this zone leaves the loop with Refresh
                        // cleared.
                        if (shellFolder.Refresh)
                            shellFolder.Refresh = false;
                    }
                }
                else
                {
                    // Every other XML group reads direct folder children. id and name are read
                    // without null checks, so each folder element must carry both attributes.
                    XmlNodeList folderNodes = VShellDataNodeExtensions.GetDataXmlNode(fileSystemVShellDataProvider).SelectNodes("folder");
                    foreach (XmlNode node in folderNodes)
                    {
                        string id = node.Attributes["id"].Value;

                        shellFolder = childFolders.Where(item => item.Id == id).SingleOrDefault();

                        if (shellFolder == null || shellFolder.Refresh)
                        {
                            found = shellFolder != null;
                            if (found)
                            {
                                childFolders.Remove(shellFolder);
                                unusedChildFolders.Remove(shellFolder);
                            }
                            // Same rule as the site-zone branch, except that the id is always
                            // present here.
                            if (found || !FileSystemVShellDataContext.EntryStore.FoldersById.TryGetValue(id, out shellFolder) || shellFolder.Refresh)
                            {
                                shellFolder = new FolderRecord();
                                shellFolder.Changed = true;
                                shellFolder.NewAdd = true;
                                shellFolder.Id = id;
                                shellFolder.ApplicationId = fileSystemVShellDataProvider.ApplicationId;
                                shellFolder.Name = node.Attributes["name"].Value;
                                shellFolder.DisplayText = shellFolder.Name;
                                shellFolder.site = fileSystemVShellDataProvider;

                                ProviderExtensions.SetPrimaryNode(shellFolder, node);

                                shellFolders.Add(shellFolder);
                            }
                            childFolders.Add(shellFolder);
                        }
                        else
                            unusedChildFolders.Remove(shellFolder);

                        // Clears Refresh on the record kept for this folder node.
                        if (shellFolder.Refresh)
                            shellFolder.Refresh = false;
                    }
                }
            }
            #endregion

            // Children not matched in this pass stay in childFolders, but they are flagged Refresh
            // and reported in shellFolders.
            foreach (FolderRecord unusedChildFolder in unusedChildFolders)
            {
                unusedChildFolder.Refresh = true;
                shellFolders.Add(unusedChildFolder);
            }

            // Set unconditionally, even when nothing was added or flagged.
            updateDataType = HandlingResult.Updated;
        }
    }
}
