#define DEBUG
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml;
using System.Windows;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.Resources.Encoders;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.DataProviders.Properties;
using Microsoft.Win32;
using ViewApi = GarreLix.FileSystem.View.FileSystemVShellDB.API;
using EntityKind = GarreLix.FileSystem.UI.FileSystemVShellDB.__259562463;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    /// <summary>
    /// The parts of DataProviderStore that work on the shell's views: filter histories, annotations
    /// of a view's entity and the folder watchers that feed the views' sets (moved whole from
    /// DataProviderStore.cs). The views' sets and nodes (EntitySet, FolderNode, VirtualFolderNode) and the
    /// saved filters (VShellNodeHolder) are in ViewSets.cs; EntityKind is the entity kind of 005 and
    /// 007's API (__259562463).
    /// </summary>
    public static partial class DataProviderStore
    {
        static FileSystemEventHandler xCreatedHandler = null;
        static FileSystemEventHandler xChangedHandler = null;
        static FileSystemEventHandler xDeletedHandler = null;
        /// <summary>
        /// Guards pendingPaths, which watcher events and the delayed release both change.
        /// </summary>
        static object watchSync = new object();
        /// <summary>
        /// Used as a set of paths whose events are in flight or were just handled; only the keys
        /// matter.
        /// </summary>
        static Dictionary<string, bool> pendingPaths = new Dictionary<string, bool>();
        /// <summary>
        /// Watchers by folder path. A null value marks a path whose watcher could not be created.
        /// </summary>
        static Dictionary<string, ContentWatcher> folderWatchers = new Dictionary<string, ContentWatcher>();

        #region Filter Histories

        /// <summary>
        /// Only folder and virtual folder parents have histories. Any other parent gets an empty
        /// array, without even the default entry.
        /// </summary>
        public static VShellNodeHolder[] GetFilterHistory(EntitySet _oSetOps)
        {
            if (_oSetOps.Parent.Node is FolderNode)
                return GetFilterHistory((_oSetOps.Parent.Node as FolderNode).Item as Folder, _oSetOps.SetKind, _oSetOps.MemberKind, true);
            else if (_oSetOps.Parent.Node is VirtualFolderNode)
                return GetFilterHistory((_oSetOps.Parent.Node as VirtualFolderNode).Item as FolderRecord, _oSetOps.SetKind, _oSetOps.MemberKind, true);
            else
                return new VShellNodeHolder[0];
        }

        /// <summary>
        /// Lists the saved filters of a folder: a default entry with no filter, then the records of
        /// the member kind and of its hierarchy kinds. Deleted records are left out.
        /// </summary>
        private static VShellNodeHolder[] GetFilterHistory(Folder folder, EntityKind setKind, EntityKind memberKind, bool addDefault = true)
        {
            List<VShellNodeHolder> fltList = new List<VShellNodeHolder>();
            if (addDefault)
            {
                VShellNodeHolder lo_defaultFilter = new VShellNodeHolder();
                lo_defaultFilter.Name = Properties.Resources.ResourceString57;
                // The default entry gets a fresh id on each call, so it never matches a saved
                // record.
                lo_defaultFilter.Id = Guid.NewGuid().ToString();
                lo_defaultFilter.Filter = null;
                lo_defaultFilter.FilterText = null;
                fltList.Add(lo_defaultFilter);
            }
            VShellNodeHolder[] lo_filteredProps;
            if (DataContext.LogXml != null)
            {
                // XPath translate folds only A to Z in the stored path. SaveFilterHistory already
                // stores paths lowercased.
                XmlNodeList loFilterSets = DataContext.LogXml.DocumentElement.SelectNodes(
                    @"folder_filter_records/folder[translate(@path,'ABCDEFGHIJKLMNOPQRSTUVWXYZ','abcdefghijklmnopqrstuvwxyz')='" +
                    VirtualFolderExtensions.Path(folder).ToLower().Replace("'", "&apos;") +
                    @"']/category[@set_kind='" +
                    ViewApi.GetEntityKindStr(setKind) +
                    @"']/category[@member_kind='" +
                    ViewApi.GetEntityKindStr(memberKind) +
                    @"']/record");
                if (loFilterSets != null)
                {
                    foreach (XmlNode item in loFilterSets)
                    {
                        VShellNodeHolder soFilter = ReadFilterRecord(item, memberKind);
                        if (!soFilter.IsInvalid)
                        {
                            VShellXmlNodeExtensions.SetXmlNode(soFilter, item);
                            fltList.Add(soFilter);
                        }
                    }
                }

                EntityKind[] kinds = ViewApi.GetHierarchyKinds(memberKind);
                if (kinds.Length > 0)
                {
                    foreach (EntityKind kind in kinds)
                    {
                        VShellNodeHolder[] filters = GetFilterHistory(folder, setKind, kind, false);
                        // A record already listed under another kind is not added again; the first
                        // one found wins.
                        filters = filters.Where((d) => !fltList.Select(x => x.Id).Contains(d.Id)).ToArray();
                        fltList.AddRange(filters);
                    }
                }
                // Ordered by UsedCount, then LastUsed, both descending, and records marked
                // is_deleted are dropped. Without a histories document, only the unsorted default
                // entry is returned.
                lo_filteredProps = fltList.OrderByDescending(d => d.UsedCount).ThenByDescending(d => d.LastUsed).Where(d => !d.IsDeleted).ToArray();
            }
            else
                lo_filteredProps = fltList.ToArray();

            return lo_filteredProps;
        }

        /// <summary>
        /// Virtual folders are keyed by VirtualId instead of path; otherwise this matches the
        /// FileRecord overload.
        /// </summary>
        private static VShellNodeHolder[] GetFilterHistory(FolderRecord __811179848, EntityKind setKind, EntityKind memberKind, bool addDefault = true)
        {
            List<VShellNodeHolder> fltList = new List<VShellNodeHolder>();
            if (addDefault)
            {
                VShellNodeHolder lo_defaultFilter = new VShellNodeHolder();
                lo_defaultFilter.Name = Properties.Resources.ResourceString57;
                lo_defaultFilter.Id = Guid.NewGuid().ToString();
                lo_defaultFilter.Filter = null;
                lo_defaultFilter.FilterText = null;
                fltList.Add(lo_defaultFilter);
            }
            VShellNodeHolder[] lo_filteredProps;
            if (DataContext.LogXml != null)
            {
                XmlNodeList loFilterSets = DataContext.LogXml.DocumentElement.SelectNodes(
                    @"virtualfolder_filter_records/folder[@entry_id='" +
                    ((FolderRecordBase)__811179848).VirtualId +
                    @"']/category[@set_kind='" +
                    ViewApi.GetEntityKindStr(setKind) +
                    @"']/category[@member_kind='" +
                    ViewApi.GetEntityKindStr(memberKind) +
                    @"']/record");
                if (loFilterSets != null)
                {
                    foreach (XmlNode item in loFilterSets)
                    {
                        VShellNodeHolder soFilter = ReadFilterRecord(item, memberKind);
                        if (!soFilter.IsInvalid)
                        {
                            VShellXmlNodeExtensions.SetXmlNode(soFilter, item);
                            fltList.Add(soFilter);
                        }
                    }
                }
                EntityKind[] kinds = ViewApi.GetHierarchyKinds(memberKind);
                if (kinds.Length > 0)
                {
                    foreach (EntityKind kind in kinds)
                    {
                        VShellNodeHolder[] filters = GetFilterHistory(__811179848, setKind, kind, false);
                        filters = filters.Where((d) => !fltList.Select(x => x.Id).Contains(d.Id)).ToArray();
                        fltList.AddRange(filters);
                    }
                }
                lo_filteredProps = fltList.OrderByDescending(d => d.UsedCount).ThenByDescending(d => d.LastUsed).Where(d => !d.IsDeleted).ToArray();
            }
            else
                lo_filteredProps = fltList.ToArray();

            return lo_filteredProps;
        }

        /// <summary>
        /// Reads one record. The id, name, used_count and last_tstmp attributes and a filter_expr
        /// child are required; a missing one or a bad number throws. last_tstmp holds DateTime
        /// ticks and is read back with an unspecified Kind. Only the first CDATA child becomes
        /// FilterText, and is_deleted is optional.
        /// </summary>
        private static VShellNodeHolder ReadFilterRecord(XmlNode item, EntityKind memberKind)
        {
            XmlNode fltrExpr = item.SelectSingleNode(@"filter_expr");
            VShellNodeHolder soFilter = new VShellNodeHolder();
            soFilter.Id = item.Attributes[@"id"].Value;
            soFilter.Name = item.Attributes[@"name"].Value;
            soFilter.UsedCount = int.Parse(item.Attributes[@"used_count"].Value);
            long ticks = long.Parse(item.Attributes[@"last_tstmp"].Value);
            soFilter.LastUsed = new DateTime(ticks);
            XmlAttribute r_condAttr = item.Attributes[@"is_deleted"];
            if (r_condAttr != null)
                soFilter.IsDeleted = r_condAttr.Value == @"true";
            foreach (XmlNode cnode in fltrExpr.ChildNodes)
            {
                if (cnode.NodeType != XmlNodeType.CDATA)
                    continue;
                soFilter.FilterText = ((XmlCDataSection)cnode).Value;
                break;
            }
            soFilter.SetFilterRoot(ViewApi.GetFilterRoot(memberKind));
            return soFilter;
        }

        /// <summary>
        /// Parents other than folders and virtual folders are ignored.
        /// </summary>
        public static void SaveFilterHistory(EntitySet _oSetOps, VShellNodeHolder _2088358371)
        {
            if (_oSetOps.Parent.Node is FolderNode)
                SaveFilterHistory((_oSetOps.Parent.Node as FolderNode).Item as Folder, _oSetOps.SetKind, _oSetOps.MemberKind, _2088358371);
            else if (_oSetOps.Parent.Node is VirtualFolderNode)
                SaveFilterHistory((_oSetOps.Parent.Node as VirtualFolderNode).Item as FolderRecord, _oSetOps.SetKind, _oSetOps.MemberKind, _2088358371);
        }

        /// <summary>
        /// Creates the histories document and the folder entry as needed. The path is stored
        /// lowercased.
        /// </summary>
        private static void SaveFilterHistory(Folder folder, EntityKind setKind, EntityKind memberKind, VShellNodeHolder _2088358371)
        {
            if (DataContext.LogXml == null)
                ResetFileSystemHistories();

            XmlNode r_histories = DataContext.LogXml.DocumentElement.SelectSingleNode(@"folder_filter_records");
            if (r_histories == null)
            {
                r_histories = DataContext.LogXml.CreateElement(@"folder_filter_records");
                DataContext.LogXml.DocumentElement.AppendChild(r_histories);
            }
            XmlNode r_folderFilter = r_histories.SelectSingleNode(@"folder[translate(@path,'ABCDEFGHIJKLMNOPQRSTUVWXYZ','abcdefghijklmnopqrstuvwxyz')='" + VirtualFolderExtensions.Path(folder).ToLower() + @"']");
            if (r_folderFilter == null)
            {
                r_folderFilter = r_histories.OwnerDocument.CreateElement(@"folder");
                XmlAttribute loxmlNew = r_histories.OwnerDocument.CreateAttribute(@"path");
                loxmlNew.Value = VirtualFolderExtensions.Path(folder).ToLower();
                r_folderFilter.Attributes.Append(loxmlNew);
                r_histories.AppendChild(r_folderFilter);
            }

            WriteFilterRecord(r_folderFilter, setKind, memberKind, _2088358371);
        }

        private static void SaveFilterHistory(FolderRecord __248100879, EntityKind setKind, EntityKind memberKind, VShellNodeHolder _2088358371)
        {
            if (DataContext.LogXml == null)
                ResetFileSystemHistories();

            XmlNode r_histories = DataContext.LogXml.DocumentElement.SelectSingleNode(@"virtualfolder_filter_records");
            if (r_histories == null)
            {
                r_histories = DataContext.LogXml.CreateElement(@"virtualfolder_filter_records");
                DataContext.LogXml.DocumentElement.AppendChild(r_histories);
            }
            XmlNode r_folderFilter = r_histories.SelectSingleNode(@"folder[@entry_id='" + ((FolderRecordBase)__248100879).VirtualId + @"']");
            if (r_folderFilter == null)
            {
                r_folderFilter = r_histories.OwnerDocument.CreateElement(@"folder");
                XmlAttribute loxmlNew = r_histories.OwnerDocument.CreateAttribute(@"entry_id");
                loxmlNew.Value = ((FolderRecordBase)__248100879).VirtualId;
                r_folderFilter.Attributes.Append(loxmlNew);
                r_histories.AppendChild(r_folderFilter);
            }

            WriteFilterRecord(r_folderFilter, setKind, memberKind, _2088358371);
        }

        private static void WriteFilterRecord(XmlNode _830478948, EntityKind setKind, EntityKind memberKind, VShellNodeHolder _2088358371)
        {
            XmlAttribute set_kind;
            // Set kind enforced category node
            XmlNode r_setKindNode = _830478948.SelectSingleNode(@"category[@set_kind='" + ViewApi.GetEntityKindStr(setKind) + @"']");
            if (r_setKindNode == null)
            {
                r_setKindNode = _830478948.OwnerDocument.CreateElement("category");
                set_kind = _830478948.OwnerDocument.CreateAttribute("set_kind");
                set_kind.Value = ViewApi.GetEntityKindStr(setKind);
                r_setKindNode.Attributes.Append(set_kind);
                _830478948.AppendChild(r_setKindNode);
            }
            // Member kind enforced category node
            XmlNode lo_memberKindNode = r_setKindNode.SelectSingleNode(@"category[@member_kind='" + ViewApi.GetEntityKindStr(memberKind) + @"']");
            if (lo_memberKindNode == null)
            {
                lo_memberKindNode = _830478948.OwnerDocument.CreateElement("category");

                set_kind = _830478948.OwnerDocument.CreateAttribute("member_kind");
                set_kind.Value = ViewApi.GetEntityKindStr(memberKind);
                lo_memberKindNode.Attributes.Append(set_kind);
                r_setKindNode.AppendChild(lo_memberKindNode);
            }
            r_setKindNode = lo_memberKindNode;

            XmlNode lo_recordNode = null;
            if (_2088358371.Id != null)
                lo_recordNode = r_setKindNode.SelectSingleNode(@"record[@id='" + _2088358371.Id + @"']");
            else
                _2088358371.Id = Guid.NewGuid().ToString();
            if (lo_recordNode == null)
            {
                lo_recordNode = _830478948.OwnerDocument.CreateElement("record");
                r_setKindNode.AppendChild(lo_recordNode);

                set_kind = _830478948.OwnerDocument.CreateAttribute("id");
                set_kind.Value = _2088358371.Id;
                lo_recordNode.Attributes.Append(set_kind);
                set_kind = _830478948.OwnerDocument.CreateAttribute("name");
                set_kind.Value = _2088358371.Name;
                lo_recordNode.Attributes.Append(set_kind);
                set_kind = _830478948.OwnerDocument.CreateAttribute("used_count");
                set_kind.Value = _2088358371.UsedCount.ToString();
                lo_recordNode.Attributes.Append(set_kind);
                set_kind = _830478948.OwnerDocument.CreateAttribute("last_tstmp");
                set_kind.Value = _2088358371.LastUsed.Ticks.ToString();
                lo_recordNode.Attributes.Append(set_kind);

                XmlNode lo_fltrExpr = _830478948.OwnerDocument.CreateElement("filter_expr");
                lo_recordNode.AppendChild(lo_fltrExpr);
                XmlCDataSection lo_cdataFltrExpr = _830478948.OwnerDocument.CreateCDataSection(_2088358371.FilterText);
                lo_fltrExpr.AppendChild(lo_cdataFltrExpr);

                // Only real differences set FilterHistoriesDirty, so saving an unchanged holder
                // writes nothing.
                FilterHistoriesDirty = true;
            }
            else
            {
                // update name
                if (lo_recordNode.Attributes[@"name"].Value != _2088358371.Name)
                {
                    lo_recordNode.Attributes[@"name"].Value = _2088358371.Name;
                    FilterHistoriesDirty = true;
                }
                // update counter
                string usage_count = _2088358371.UsedCount.ToString();
                if (lo_recordNode.Attributes[@"used_count"].Value != usage_count)
                {
                    lo_recordNode.Attributes[@"used_count"].Value = usage_count;
                    FilterHistoriesDirty = true;
                }
                // update time
                string last_tstmp = _2088358371.LastUsed.Ticks.ToString();
                if (lo_recordNode.Attributes[@"last_tstmp"].Value != last_tstmp)
                {
                    lo_recordNode.Attributes[@"last_tstmp"].Value = last_tstmp;
                    FilterHistoriesDirty = true;
                }
                // Filter expression cdata
                XmlNode lo_fltrExpr = lo_recordNode.SelectSingleNode(@"filter_expr");
                // If filter_expr has no CDATA child, the new text is not stored. An existing
                // is_deleted mark is left in place by this update.
                foreach (XmlNode cnode in lo_fltrExpr.ChildNodes)
                {
                    if (cnode.NodeType != XmlNodeType.CDATA)
                        continue;
                    if (cnode.Value != _2088358371.FilterText)
                    {
                        cnode.Value = _2088358371.FilterText;
                        FilterHistoriesDirty = true;
                    }
                    break;
                }
            }
        }

        public static void RemoveFilterHistory(EntitySet _oSetOps, VShellNodeHolder _2088358371)
        {
            if (_oSetOps.Parent.Node is FolderNode)
                RemoveFilterHistory((_oSetOps.Parent.Node as FolderNode).Item as Folder, _oSetOps.SetKind, _oSetOps.MemberKind, _2088358371);
            else if (_oSetOps.Parent.Node is VirtualFolderNode)
                RemoveFilterHistory((_oSetOps.Parent.Node as VirtualFolderNode).Item as FolderRecord, _oSetOps.SetKind, _oSetOps.MemberKind, _2088358371);
        }

        private static void RemoveFilterHistory(Folder folder, EntityKind setKind, EntityKind memberKind, VShellNodeHolder _2088358371)
        {
            if (DataContext.LogXml == null)
                return;
            XmlNode r_histories = DataContext.LogXml.DocumentElement.SelectSingleNode(@"folder_filter_records");
            if (r_histories == null)
                return;
            XmlNode r_folderFilter = r_histories.SelectSingleNode(@"folder[translate(@path,'ABCDEFGHIJKLMNOPQRSTUVWXYZ','abcdefghijklmnopqrstuvwxyz')='" + VirtualFolderExtensions.Path(folder).ToLower() + @"']");
            if (r_folderFilter == null)
                return;
            DeleteFilterRecord(r_folderFilter, setKind, memberKind, _2088358371);
        }

        private static void RemoveFilterHistory(FolderRecord __248100879, EntityKind setKind, EntityKind memberKind, VShellNodeHolder _2088358371)
        {
            if (DataContext.LogXml == null)
                return;

            XmlNode r_histories = DataContext.LogXml.DocumentElement.SelectSingleNode(@"virtualfolder_filter_records");
            if (r_histories == null)
                return;
            XmlNode r_folderFilter = r_histories.SelectSingleNode(@"folder[@entry_id='" + ((FolderRecordBase)__248100879).VirtualId + @"']");
            if (r_folderFilter == null)
                return;
            DeleteFilterRecord(r_folderFilter, setKind, memberKind, _2088358371);
        }

        /// <summary>
        /// ".//record" under the set-kind category counts copies of the id across all its
        /// member-kind categories. A single copy is removed. With several copies, this one is kept
        /// and marked is_deleted, and GetFilterHistory leaves marked records out.
        /// </summary>
        private static void DeleteFilterRecord(XmlNode _830478948, EntityKind setKind, EntityKind memberKind, VShellNodeHolder _2088358371)
        {
            XmlNode r_setKindNode = _830478948.SelectSingleNode(@"category[@set_kind='" + ViewApi.GetEntityKindStr(setKind) + @"']");
            if (r_setKindNode == null)
                return;
            XmlNode lo_memberKindNode = r_setKindNode.SelectSingleNode(@"category[@member_kind='" + ViewApi.GetEntityKindStr(memberKind) + @"']");
            if (lo_memberKindNode == null)
                return;
            XmlNode lo_recordNode = lo_memberKindNode.SelectSingleNode(@"record[@id='" + _2088358371.Id + @"']");
            if (lo_recordNode == null)
                return;
            XmlNodeList n = lo_memberKindNode.ParentNode.SelectNodes(@".//record[@id='" + _2088358371.Id + @"']");
            if (n.Count == 1)
                lo_memberKindNode.RemoveChild(lo_recordNode);
            else
            {
                XmlAttribute r_condAttr = _830478948.OwnerDocument.CreateAttribute("is_deleted");
                r_condAttr.Value = "true";
                lo_recordNode.Attributes.Append(r_condAttr);
            }
            FilterHistoriesDirty = true;
        }

        #endregion // Filter Histories

        #region Annotations

        /// <summary>
        /// Adds a new note item to the notes node of the entity.
        /// </summary>
        public static void AddAnnotation(ScriptibleEntity volatileEntry, EntityKind kind)
        {
            // Precondition: kind is Files, NestedFiles, Folder or VirtualFolder. For any other
            // kind GetNotesNode returns null, and AddNoteItem then throws.
            if (DataContext.FoldersXml == null)
                InitAnnotationsCtx();

            XmlNode lo_newNoteNode = GetNotesNode(volatileEntry, kind);
            AddNoteItem(lo_newNoteNode);
        }

        /// <summary>
        /// Finds or creates an entity's notes node under its category. Files and folders are keyed
        /// by lowercased path, virtual folders by VirtualId as is.
        /// </summary>
        private static XmlNode GetNotesNode(ScriptibleEntity __1864385725, EntityKind kind)
        {
            XmlNode lo_root;
            XmlNode lo_notes;
            switch (kind)
            {
                case EntityKind.Files:
                case EntityKind.NestedFiles:
                    ChangeSourceContext _486164464 = __1864385725 as ChangeSourceContext;
                    lo_root = DataContext.FoldersXml.DocumentElement.SelectSingleNode(@"category[@name='files']");
                    if (lo_root == null)
                    {
                        lo_root = DataContext.FoldersXml.CreateElement("category");
                        XmlAttribute lo_catNameAttr = DataContext.FoldersXml.CreateAttribute(@"name");
                        lo_catNameAttr.Value = @"files";
                        lo_root.Attributes.Append(lo_catNameAttr);
                        DataContext.FoldersXml.DocumentElement.AppendChild(lo_root);
                    }
                    lo_notes = lo_root.SelectSingleNode(@"notes[@ownerId='" + ItemPathExtensions.Path(_486164464).ToLower() + @"']");
                    if (lo_notes == null)
                    {
                        lo_notes = DataContext.FoldersXml.CreateElement("notes");
                        XmlAttribute lo_newAttr = DataContext.FoldersXml.CreateAttribute(@"ownerId");
                        lo_newAttr.Value = ItemPathExtensions.Path(_486164464).ToLower();
                        lo_notes.Attributes.Append(lo_newAttr);
                        lo_root.AppendChild(lo_notes);
                    }
                    return lo_notes;

                case EntityKind.Folder:
                    Folder _426599689 = __1864385725 as Folder;
                    lo_root = DataContext.FoldersXml.DocumentElement.SelectSingleNode(@"category[@name='folders']");
                    if (lo_root == null)
                    {
                        lo_root = DataContext.FoldersXml.CreateElement("category");
                        XmlAttribute lo_catNameAttr = DataContext.FoldersXml.CreateAttribute(@"name");
                        lo_catNameAttr.Value = @"folders";
                        lo_root.Attributes.Append(lo_catNameAttr);
                        DataContext.FoldersXml.DocumentElement.AppendChild(lo_root);
                    }
                    lo_notes = lo_root.SelectSingleNode(@"notes[@ownerId='" + VirtualFolderExtensions.Path(_426599689).ToLower() + @"']");
                    if (lo_notes == null)
                    {
                        lo_notes = DataContext.FoldersXml.CreateElement("notes");
                        XmlAttribute lo_newAttr = DataContext.FoldersXml.CreateAttribute(@"ownerId");
                        lo_newAttr.Value = VirtualFolderExtensions.Path(_426599689).ToLower();
                        lo_notes.Attributes.Append(lo_newAttr);
                        lo_root.AppendChild(lo_notes);
                    }
                    return lo_notes;

                case EntityKind.VirtualFolder:
                    FolderRecord _1604702164 = __1864385725 as FolderRecord;
                    lo_root = DataContext.FoldersXml.DocumentElement.SelectSingleNode(@"category[@name='virtual_folders']");
                    if (lo_root == null)
                    {
                        lo_root = DataContext.FoldersXml.CreateElement("category");
                        XmlAttribute lo_catNameAttr = DataContext.FoldersXml.CreateAttribute(@"name");
                        lo_catNameAttr.Value = @"virtual_folders";
                        lo_root.Attributes.Append(lo_catNameAttr);
                        DataContext.FoldersXml.DocumentElement.AppendChild(lo_root);
                    }
                    lo_notes = lo_root.SelectSingleNode(@"notes[@ownerId='" + ((FolderRecordBase)_1604702164).VirtualId + @"']");
                    if (lo_notes == null)
                    {
                        lo_notes = DataContext.FoldersXml.CreateElement("notes");
                        XmlAttribute lo_newAttr = DataContext.FoldersXml.CreateAttribute(@"ownerId");
                        lo_newAttr.Value = ((FolderRecordBase)_1604702164).VirtualId;
                        lo_notes.Attributes.Append(lo_newAttr);
                        lo_root.AppendChild(lo_notes);
                    }
                    return lo_notes;

                default:
                    break;
            }

            return null;
        }


        /// <summary>
        /// Deletes the stored note node of the entity.
        /// </summary>
        /// <returns>True on success.</returns>
        public static bool RemoveNotes(ScriptibleEntity volatileEntry, EntityKind kind)
        {
            // VirtualFolderNote and unknown kinds find no node, so the method returns false for
            // them.
            XmlNode lo_note = null;
            switch (kind)
            {
                case EntityKind.Note:
                    lo_note = LinkNodeExtensions.GetNode(volatileEntry as NoteItem);
                    break;
                case EntityKind.FileNote:
                    lo_note = FileNodeExtensions.GetNode(volatileEntry as NoteDataItem);
                    break;
                case EntityKind.FolderNote:
                    lo_note = FolderNodeExtensions.GetNode(volatileEntry as ChecklistNoteBase);
                    break;
                case EntityKind.VirtualFolderNote:
                    break;
            }

            if (lo_note != null)
                lo_note.ParentNode.RemoveChild(lo_note);

            return lo_note != null;
        }

        #endregion // Annotations

        #region Folder Watching

        /// <summary>
        /// Cached, so every watcher gets the same delegate instance for each event.
        /// </summary>
        private static FileSystemEventHandler CreatedEventHandler
        {
            get
            {
                if (xCreatedHandler == null)
                    xCreatedHandler = new FileSystemEventHandler(OnFileCreated);
                return xCreatedHandler;
            }
        }

        private static FileSystemEventHandler ChangedEventHandler
        {
            get
            {
                if (xChangedHandler == null)
                    xChangedHandler = new FileSystemEventHandler(OnFileChanged);
                return xChangedHandler;
            }
        }

        private static FileSystemEventHandler DeletedEventHandler
        {
            get
            {
                if (xDeletedHandler == null)
                    xDeletedHandler = new FileSystemEventHandler(OnFileDeleted);
                return xDeletedHandler;
            }
        }

        /// <summary>
        /// Files watches the folder alone. NestedFiles and virtual folder files watch recursively,
        /// with one watcher per source folder. VirtualFolderMembers watches nothing.
        /// </summary>
        public static void SetWatching(EntitySet set, bool forceRefresh, bool enable)
        {
            Folder folder;
            switch (set.SetKind)
            {
                case EntityKind.Files:
                    folder = (set.Parent.Node as FolderNode).Item as Folder;
                    WatchFolder(set, folder, enable, false);
                    break;
                case EntityKind.NestedFiles:
                    folder = (set.Parent.Node as FolderNode).Item as Folder;
                    WatchFolder(set, folder, enable, true);
                    break;
                case EntityKind.VirtualFolderFiles:
                    foreach (Folder source in ((set.Parent.Node as VirtualFolderNode).Item as FolderRecord).SourceFolders)
                    {
                        folder = source;
                        WatchFolder(set, folder, enable, true);
                    }
                    break;
                case EntityKind.VirtualFolderMembers:
                    break;
            }
        }

        private static void WatchFolder(EntitySet set, Folder folder, bool enable, bool recursive)
        {
            string path = VirtualFolderExtensions.Path(folder);
            ContentWatcher watcher;
            // There is one watcher per path string as VirtualFolderExtensions.Path returns it, so
            // paths differing only in case get separate watchers. A path whose watcher cannot be
            // created is stored with null and is not tried again.
            if (!folderWatchers.TryGetValue(path, out watcher))
            {
                try
                {
                    watcher = new ContentWatcher(path);
                    watcher.Created += CreatedEventHandler;
                    watcher.Changed += ChangedEventHandler;
                    watcher.Deleted += DeletedEventHandler;
                    // Owner records only the set that caused the watcher to be created. Later sets
                    // join through Subscribers.
                    watcher.Owner = set;
                    folderWatchers.Add(path, watcher);
                }
                catch (Exception)
                {
                    folderWatchers.Add(path, null);
                }
            }
            if (watcher == null)
                return;
            if (enable)
            {
                // Subscribers are weak references, so a set not referenced elsewhere can be
                // collected. A live set is added only once.
                if (!watcher.Subscribers.Where(d => d.IsAlive && object.ReferenceEquals(d.Target as EntitySet, set)).Any())
                    watcher.Subscribers.Add(new WeakReference(set));
            }
            else
            {
                // Adding above skips a set already present, so at most one live reference matches
                // here.
                WeakReference r_subscriber = watcher.Subscribers.Where(d => d.IsAlive && object.ReferenceEquals(d.Target as EntitySet, set)).SingleOrDefault();
                if (r_subscriber != null)
                    watcher.Subscribers.Remove(r_subscriber);
            }
            // While the watcher runs, IncludeSubdirectories can only widen: once recursive, it
            // stays recursive for a later non-recursive caller. A stopped watcher takes the
            // caller's value as given.
            if (enable)
            {
                if (watcher.EnableRaisingEvents)
                {
                    if (!watcher.IncludeSubdirectories)
                        watcher.IncludeSubdirectories = recursive;
                }
                else
                    watcher.IncludeSubdirectories = recursive;
            }
            // This switches the whole watcher. Disabling it for one set also stops events for
            // every other set subscribed to the same path.
            watcher.EnableRaisingEvents = enable;
        }

        /// <summary>
        /// A path is handled here only when it is not already in pendingPaths. The mark stays after
        /// handling and is dropped only by the delayed release in OnFileChanged.
        /// </summary>
        private static void OnFileCreated(object sender, FileSystemEventArgs e)
        {
            lock (watchSync)
            {
                if (!pendingPaths.ContainsKey(e.FullPath))
                {
                    pendingPaths.Add(e.FullPath, true);
                    Action handler = () => HandleFileCreated(sender, e);
                    // BeginInvoke runs the handler on a thread-pool thread, so the Handle methods
                    // below run off the thread that owns the views.
                    handler.BeginInvoke(null, null);
                }
            }
        }

        /// <summary>
        /// Events for a path already in pendingPaths are not handled. Each one schedules that
        /// path's removal 200 ms later, and the next event after the removal is handled again.
        /// Example: Created, then two Changed events within 200 ms, hands only the Created to a
        /// worker. A Changed arriving after the removal is handled and marks the path again.
        /// </summary>
        private static void OnFileChanged(object sender, FileSystemEventArgs e)
        {
            lock (watchSync)
            {
                if (!pendingPaths.ContainsKey(e.FullPath))
                {
                    pendingPaths.Add(e.FullPath, true);
                    Action handler = () => HandleFileChanged(sender, e);
                    handler.BeginInvoke(null, null);
                }
                else
                {
                    Action<string> release = (string path) =>
                    {
                        Thread.Sleep(200);
                        lock (watchSync)
                            pendingPaths.Remove(path);
                    };
                    release.BeginInvoke(e.FullPath, null, null);
                }
            }
        }

        /// <summary>
        /// Deletions are always handed to a worker, with no check or change of pendingPaths.
        /// </summary>
        private static void OnFileDeleted(object sender, FileSystemEventArgs e)
        {
            lock (watchSync)
            {
                Action handler = () => HandleFileDeleted(sender, e);
                handler.BeginInvoke(null, null);
            }
        }

        /// <summary>
        /// Reads the "Content Type" value of the extension's key under HKEY_CLASSES_ROOT; for
        /// example, ".txt" commonly has "text/plain". Returns null when there is no extension, no
        /// key, or a value that is not a string.
        /// </summary>
        private static string LookupContentType(string extension)
        {
            string contentType = null;
            if (extension != null)
            {
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension.ToLower());
                if (key != null)
                {
                    if (key.GetValue("Content Type") != null)
                        contentType = key.GetValue("Content Type") as string;
                    key.Close();
                }
            }
            return contentType;
        }

        /// <summary>
        /// Runs on a thread-pool thread. Each matching subscribed set gets its own new entry, and
        /// CreateFileEntry adds every one of them to the entry store, so a file seen by two sets is
        /// added twice.
        /// </summary>
        private static void HandleFileCreated(object sender, FileSystemEventArgs e)
        {
            Debug.WriteLine("created: " + e.FullPath);
            FileSystemInfo info = new FileInfo(e.FullPath);
            ContentWatcher watcher = sender as ContentWatcher;
            FileEntryDataProvider provider = new FileEntryDataProvider();
            string fileName = e.FullPath.Substring(e.FullPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // The extension includes the dot and is taken only when the file name itself has one.
            // For example, "photo.JPG" gives ".JPG", while "C:\a.b\readme" gives null because the
            // dot is in a folder name.
            string extension = fileName.LastIndexOf('.') == -1 ? null : e.FullPath.Substring(e.FullPath.LastIndexOf('.'));
            string contentType = LookupContentType(extension);
            foreach (EntitySet set in watcher.Subscribers.Select(d => d.Target as EntitySet))
            {
                EntityKind[] kinds = ViewApi.GetSpecializations(set.MemberKind);
                EntityKind kind = provider.GetEntityKind(contentType, extension);
                // A set accepts the file when its kind equals the set's member kind or is one of
                // that kind's specializations.
                if (kind != set.MemberKind && !kinds.Contains(kind))
                    continue;
                ChangeSourceContext entry = null;
                // Under a folder parent, the entry goes into Files or AllFiles depending on the
                // set's kind. Under a virtual folder parent, it always goes into the virtual
                // folder's Files.
                if (set.Parent.SetKind == EntityKind.Folder)
                {
                    Folder folder = (set.Parent.Node as FolderNode).Item as Folder;
                    entry = CreateFileEntry(info, provider, set);
                    if (entry != null)
                    {
                        if (set.SetKind == EntityKind.Files)
                            folder.Files.Add(entry);
                        else if (set.SetKind == EntityKind.NestedFiles)
                            folder.AllFiles.Add(entry);
                    }
                }
                else if (set.Parent.SetKind == EntityKind.VirtualFolder)
                {
                    FolderRecord vfolder = (set.Parent.Node as VirtualFolderNode).Item as FolderRecord;
                    entry = CreateFileEntry(info, provider, set);
                    if (entry != null)
                        vfolder.Files.Add(entry);
                }
                // Only sets that received an entry are told to update.
                if (entry != null)
                    set.Node.UpdateItems(new ScriptibleEntity[] { entry });
            }
        }

        /// <summary>
        /// Builds a store entry for a newly seen file, reusing the id kept for its name in the
        /// folder's tracking file. Any exception gives null, including the case where the file's
        /// directory matches no store folder or more than one.
        /// </summary>
        private static ChangeSourceContext CreateFileEntry(FileSystemInfo info, FileEntryDataProvider provider, EntitySet set)
        {
            ChangeSourceContext entry = null;
            try
            {
                Dictionary<string, FileEntryDataProvider.FileIdRecord> records = new Dictionary<string, FileEntryDataProvider.FileIdRecord>();
                // The watcher gives the platform's paths ("\" on Windows); our choice: split them at the
                // platform's separator, so that the handlers also find the folder under Mono.
                string epath = info.FullName.Substring(0, info.FullName.LastIndexOf(Path.DirectorySeparatorChar));
                // Store folder paths are compared lowercased with trailing backslashes trimmed,
                // against the file's directory lowercased. Example: a store path "D:\Music\"
                // matches a file in "d:\music".
                // The disk folders are the entry store's fileRecords (Folders holds the folder records).
                Folder folder = FileSystemVShellDataContext.EntryStore.fileRecords.Where(d => VirtualFolderExtensions.Path(d).ToLower().TrimEnd('\\') == epath.ToLower()).SingleOrDefault();
                bool isBackup = VirtualFolderExtensions.RunLocked(folder, null, false);
                bool isTracked;
                // The tracking file is read and written under DataContext.SyncRoot, so two workers
                // never touch it at the same moment.
                lock (DataContext.SyncRoot)
                    isTracked = LoadFolderFilterFile(epath, "__cgwdb.2", records);
                FileEntryDataProvider.FileIdRecord record = null;
                entry = new ChangeSourceContext();
                entry.Change = ChangeKind.Added;
                entry.IsTracked = isTracked;
                entry.IsTransient = true;
                ((FileFields)entry).IsUnchanged = true;
                ((FileFields)entry).RootId = ((EntryDetails)folder).RootId;
                DataContext.FillFileRecord(entry, info);
                entry.Folder = folder;
                entry = provider.Attach(entry, isTracked);
                if (isBackup)
                    ItemPathExtensions.SetBackupFlag(entry, isBackup);
                bool isNew = true;
                if (isTracked)
                {
                    // Records are keyed by NameBase plus Extension, e.g. "song" + ".mp3". A known
                    // name keeps its stored id and is marked visited.
                    isNew = !records.TryGetValue(((FileFields)entry).NameBase + ((FileFields)entry).Extension, out record);
                    if (!isNew)
                        record.Visited = true;
                }
                ((FileFields)entry).FileId = isNew ? Guid.NewGuid().ToString() : record.id;
                // A new name gets a record only in tracked or backup folders. A backup folder
                // without a tracking file starts from an empty dictionary.
                if (isNew && (isTracked || isBackup))
                {
                    FileEntryDataProvider.FileIdRecord newRecord = new FileEntryDataProvider.FileIdRecord();
                    newRecord.name = ((FileFields)entry).NameBase + ((FileFields)entry).Extension;
                    newRecord.id = ((FileFields)entry).FileId;
                    newRecord.LastWriteTicks = info.LastWriteTimeUtc.Ticks;
                    newRecord.Visited = true;
                    records.Add(newRecord.name, newRecord);
                }
                // For a known tracked file, IsUnchanged is a write-time tick comparison in backup
                // folders and null elsewhere. New files keep true.
                if (isTracked && !isNew)
                    ((FileFields)entry).IsUnchanged = isBackup ? (bool?)(info.LastWriteTimeUtc.Ticks == record.LastWriteTicks) : null;
                FileEntryDataProvider.ApplyDefaults(entry);
                // Entries the compiled filter rejects are neither added to the store nor recorded
                // in the tracking file.
                if (FileEntryDataProvider.FilterPredicate == null || FileEntryDataProvider.FilterPredicate(entry))
                {
                    FileSystemVShellDataContext.EntryStore.AddFile(entry);
                    if (isTracked || isBackup)
                    {
                        lock (DataContext.SyncRoot)
                            SaveFolderFilterFile(epath, "__cgwdb.2", records);
                    }
                    return entry;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Only entries already in the entry store are refreshed. A change to a path with no entry
        /// does nothing.
        /// </summary>
        private static void HandleFileChanged(object sender, FileSystemEventArgs e)
        {
            Debug.WriteLine("changed: " + e.FullPath);
            FileSystemInfo info = new FileInfo(e.FullPath);
            if (info.Attributes == FileAttributes.Directory)
                return;
            ContentWatcher watcher = sender as ContentWatcher;
            FileEntryDataProvider provider = new FileEntryDataProvider();
            string lowerPath = e.FullPath.ToLower();
            string fileName = e.FullPath.Substring(e.FullPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            string extension = fileName.LastIndexOf('.') == -1 ? null : e.FullPath.Substring(e.FullPath.LastIndexOf('.'));
            string contentType = LookupContentType(extension);
            List<ChangeSourceContext> entries = FileSystemVShellDataContext.EntryStore.Files.Where(d => ItemPathExtensions.Path(d).ToLower() == lowerPath).ToList();
            foreach (ChangeSourceContext entry in entries)
            {
                entry.Change = ChangeKind.Updated;
                DataContext.RefreshFileRecord(entry, info);
                foreach (EntitySet set in watcher.Subscribers.Select(d => d.Target as EntitySet))
                {
                    EntityKind[] kinds = ViewApi.GetSpecializations(set.MemberKind);
                    EntityKind kind = provider.GetEntityKind(contentType, extension);
                    if (kind != set.MemberKind && !kinds.Contains(kind))
                        continue;
                    set.Node.UpdateItems(new ScriptibleEntity[] { entry });
                }
            }
        }

        /// <summary>
        /// Matching entries stay in the store, marked Removed and IsDeleted, and the accepting sets
        /// are told to update them.
        /// </summary>
        private static void HandleFileDeleted(object sender, FileSystemEventArgs e)
        {
            Debug.WriteLine("deleted: " + e.FullPath);
            FileSystemInfo info = new FileInfo(e.FullPath);
            ContentWatcher watcher = sender as ContentWatcher;
            FileEntryDataProvider provider = new FileEntryDataProvider();
            string lowerPath = e.FullPath.ToLower();
            string fileName = e.FullPath.Substring(e.FullPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            string extension = fileName.LastIndexOf('.') == -1 ? null : e.FullPath.Substring(e.FullPath.LastIndexOf('.'));
            string contentType = LookupContentType(extension);
            List<ChangeSourceContext> entries = FileSystemVShellDataContext.EntryStore.Files.Where(d => ItemPathExtensions.Path(d).ToLower() == lowerPath).ToList();
            foreach (ChangeSourceContext entry in entries)
            {
                entry.Change = ChangeKind.Removed;
                entry.IsDeleted = true;
                foreach (EntitySet set in watcher.Subscribers.Select(d => d.Target as EntitySet))
                {
                    EntityKind[] kinds = ViewApi.GetSpecializations(set.MemberKind);
                    EntityKind kind = provider.GetEntityKind(contentType, extension);
                    if (kind != set.MemberKind && !kinds.Contains(kind))
                        continue;
                    set.Node.UpdateItems(new ScriptibleEntity[] { entry });
                }
            }
        }

        #endregion // Folder Watching

        /// <summary>
        /// FileSystemWatcher that holds its subscribing sets, and the set it was created for, as
        /// weak references.
        /// </summary>
        internal class ContentWatcher : FileSystemWatcher
        {
            private WeakReference ownerRef = null;
            public List<WeakReference> Subscribers = new List<WeakReference>();

            public ContentWatcher()
            {
            }

            public ContentWatcher(string path)
                : base(path)
            {
            }

            public EntitySet Owner
            {
                get { return ownerRef == null ? null : ownerRef.Target as EntitySet; }
                set { ownerRef = new WeakReference(value); }
            }
        }
    }
}
