/*
 * Reconciles a folder group's database folder items with the container sources listed in its
 * configuration XML. SyncFolders first turns each container ref into one or more file-system
 * paths, then resolves each path to a folder and matches it to an existing item, revives a deleted
 * one, or builds a new one. Items that no path reaches are marked deleted. Both changed and
 * deleted items go into newFolders for the caller to persist. Defining DEBUG makes the
 * Debug.WriteLine diagnostics below compile into this file.
 */
#define DEBUG

using System;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Linq;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Linq;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    /// <summary>
    /// Local file data provider
    /// </summary>
    public class ContainerDataProvider : VShellProviderBase2
    {
        /// <summary>
        /// Update module data
        /// </summary>
        public override void SyncFolders(FolderGroup module, EntitySet<FolderItem> currentFolders,
            List<FolderItem> newFolders, ref HandlingResult groupInformation)
        {
            // Starts as a copy of every current item; each item a path still reaches is removed,
            // so whatever remains at the end is stale.
            var staleFolders = new List<FolderItem>(currentFolders);
            List<KeyValuePair<string, XmlNode>> fs = null;

            //retrieve current sources    
            if (ProviderExtensions.GetPrimaryNode(module) != null)
            {
                fs = new List<KeyValuePair<string, XmlNode>>();
                // Only refs flagged container='true' are read; other refs under the primary node
                // are ignored here.
                var nodes = ProviderExtensions.GetPrimaryNode(module).SelectNodes("ref[@container='true']");                
                foreach (XmlNode source in nodes)
                {
                    try
                    {                        
                        var url = source.Attributes["url"].Value;

                        // Walks up to the topmost parent because only the top-level record carries
                        // the stub that says whether paths are mapped through container instances.
                        FolderRecord root = module.RootFolder;
                        //get root module
                        while (root.Parent != null)
                            root = root.Parent;

                        //check current instance is stub
                        if (root.Stub != null)
                        {
                            // One ref yields a path for every domain of every container mapping.
                            // For example, LocalPath "C:/data", SubFolder "a" and url "/docs" give
                            // "C:/data/a/docs". Without a subfolder the result is "C:/data/docs".
                            foreach (var instance in root.Stub.Instances)
                                foreach (var mapping in instance.Containers)
                                {
                                    var currentFolder = mapping.LocalPath;
                                    foreach (var subFolder in mapping.Domains)
                                    {
                                        if (!string.IsNullOrEmpty(subFolder.SubFolder))
                                            fs.Add(new KeyValuePair<string, XmlNode>(currentFolder + "/" + subFolder.SubFolder + "/" + url.TrimStart('/'), source));
                                        else
                                            fs.Add(new KeyValuePair<string, XmlNode>(currentFolder + "/" + url.TrimStart('/'), source));
                                    }
                                }
                        }
                        else
                        {
                            //or current instance is the location of source.
                            var uri = new Uri(url);
                            // With no stub, only file URIs count, and their local path is used
                            // directly; other schemes add nothing.
                            if (uri.IsFile)
                            {
                                fs.Add(new KeyValuePair<string, XmlNode>(uri.LocalPath, source));
                            }
                        }
                    }
                    catch
                    {
                        // A ref that cannot be read or parsed is logged and skipped, so the
                        // remaining refs are still processed.
                        Debug.WriteLine(source.Attributes["url"].Value + " is not a valid uri. Ignored.");
                    }
                }
            }
            else
                fs = new List<KeyValuePair<string, XmlNode>>();

            //for folders that in file system
            foreach (var f in fs)
            {
                var folder = f.Key;
                // Empty or whitespace-only paths are skipped rather than resolved.
                if (string.IsNullOrEmpty(folder) || folder.Trim() == "")
                    continue;

                var isParentMissing = false;
                Folder vshellFolder = null;
                try
                {
                    vshellFolder = DataContext.ResolveFolder(module.RootFolder, folder, ref isParentMissing);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(folder + " could not be resolved: " + ex.Message);
                    // A resolution failure ends the whole sync early. groupInformation is not set
                    // and no stale item is marked deleted.
                    return;
                }
                if (vshellFolder == null)
                {
                    // A missing parent also aborts the whole sync. Any other unresolved path is
                    // just skipped.
                    if (isParentMissing) return;
                    continue;
                }

                // SingleOrDefault throws if two items share the same folder and group.
                FolderItem currentFolder = currentFolders.Where(d => d.FolderId == vshellFolder.FolderId && d.GroupId == module.GroupId).SingleOrDefault();                                               

                //get node for delete on disk, or insert folder into db
                if (currentFolder == null || currentFolder.IsDeleted)
                {
                    var isMarkedDeleted = currentFolder != null;
                    if (isMarkedDeleted)
                    {
                        // A deleted item is dropped from both lists so it can be rebuilt below and
                        // is not later re-marked as stale.
                        currentFolders.Remove(currentFolder);
                        staleFolders.Remove(currentFolder);
                    }
                    else
                        currentFolder = FileSystemVShellDataContext.EntryStore.FolderItems.Where(d => d.FolderId == vshellFolder.FolderId && d.GroupId == module.GroupId).SingleOrDefault();

                    //if folder is marked for delete or it's absent, insert it again
                    if (currentFolder == null || currentFolder.IsDeleted)
                    {
                        // The XML ref node is edited in place, so generated attributes end up in
                        // the configuration.
                        var currentNode = f.Value;
                        string sourceid;

                        //generate id if not exist
                        if (currentNode.Attributes["id"] == null)
                        {
                            // A new GUID gives the source a stable id, and the dirty flag signals
                            // that the XML changed.
                            sourceid = Guid.NewGuid().ToString();
                            var idAttr = currentNode.OwnerDocument.CreateAttribute("id");
                            idAttr.Value = sourceid;
                            currentNode.Attributes.Append(idAttr);
                            DataProviderStore.VirtualFoldersDirty = true;
                        }
                        else
                            sourceid = currentNode.Attributes["id"].Value;

                        //generate default root prefix
                        string root;
                        if (currentNode.Attributes["root_prefix"] != null)
                            root = currentNode.Attributes["root_prefix"].Value;
                        else
                        {
                            var sourceNode = ProviderExtensions.GetPrimaryNode(module.RootFolder).SelectSingleNode("sources/ref");
                            var rootPath = new Uri(sourceNode.Attributes["url"].Value);
                            root = rootPath.LocalPath.Substring(rootPath.LocalPath.LastIndexOf('\\') + 1);
                            DataProviderStore.VirtualFoldersDirty = true;
                        }

                        //update active status if provided
                        var isActive = false;
                        // Only the exact value "true" makes the item active; anything else or a
                        // missing attribute leaves it inactive.
                        if (currentNode.Attributes["isactive"] != null && currentNode.Attributes["isactive"].Value == "true")
                            isActive = true;

                        //set new folder to database
                        if (!FileSystemVShellDataContext.EntryStore.FolderItemsById.TryGetValue(sourceid, out currentFolder))
                            currentFolder = new FolderItem();

                        // An existing store item with the same source id is reused, so it is reset
                        // completely as a fresh, undeleted item.
                        currentFolder.IsModified = true;
                        currentFolder.IsNew = true;
                        currentFolder.IsDeleted = false;
                        currentFolder.SourceId = sourceid;
                        currentFolder.FolderId = vshellFolder.FolderId;
                        currentFolder.GroupId = module.GroupId;
                        currentFolder.Folder = vshellFolder;
                        currentFolder.Group = module;
                        currentFolder.RootPrefix = root;
                        currentFolder.IsActive = isActive;

                        //save to data contract
                        ProviderExtensions.SetPrimaryNode(currentFolder, f.Value);
                        // Only rebuilt items go to newFolders. A live item found in the store is
                        // attached to currentFolders without being reported as changed.
                        newFolders.Add(currentFolder);

                    }
                    
                    // Reached for both rebuilt items and live items found in the store, so either
                    // way the group's collection holds the item.
                    currentFolders.Add(currentFolder);

                }
                else
                {
                    //update parent, incase parent being re-inserted
                    if (currentFolder.Folder.FolderId != currentFolder.FolderId)
                        currentFolder.Folder = vshellFolder;

                    // The item is still backed by a path, so it must not be marked deleted below.
                    staleFolders.Remove(currentFolder);
                }
            }

            //delete folders from db but not in file system
            foreach (var currentFolder in staleFolders)
            {
                // Stale items are soft-deleted and reported through newFolders, not removed from
                // currentFolders.
                currentFolder.IsDeleted = true;
                newFolders.Add(currentFolder);

            }
            // Set only when the loop finishes; the early returns above leave the caller's value
            // unchanged.
            groupInformation = HandlingResult.Completed;
        }
    }

}
