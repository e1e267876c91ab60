/*
 * Static members of DataContext that keep entity objects, LINQ to SQL tables, an in-memory
 * EntryStore and backing XML documents in step. SyncDrives and EnsureSpecialFolders reconcile one
 * table plus the EntryStore, create entities that are missing from both, and report new or
 * refreshed ones through the caller's changed list. The PropertyChanged handlers copy a changed
 * property into an attribute or element of the object's XML node, writing only when the stored
 * text differs, and then flag either DataProviderStore.SettingsDirty or the owning document's
 * IsSaved. The note handlers share SetNoteTitle and SetNoteContent, which also stamp lastmodified.
 * The small nested classes each hold captured lookup state together with the predicate or file
 * action that reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    public partial class DataContext
    {
        private static bool IsInitialized = true;
        private static bool IsLoaded = true;
        public static bool AutoSave = true;
        public static object SyncRoot = new object();
        public static Dictionary<string, AuthResult> CachedDocuments = new Dictionary<string, AuthResult>();
        internal static Dictionary<string, ConfigDocuments> DocumentsByName = null;
        internal static XmlDocument RootDocument = null, ConfigDocument = null, CategoryDocument = null, FoldersXml = null, LogXml = null;
        /// <summary>
        /// Read when new entities are created: its value is copied into __1267499714 on each new
        /// DriveEntry or FolderEntity, and only when it is true is the entity also queued on the
        /// table.
        /// </summary>
        internal static bool ShouldSubmit = false;
        internal static string[] FolderNames = null, ServerNames = null;
        internal static string[] SharePaths = null;
        private static string CurrentPath = null;
        public static ConcurrentDictionary<string, ConfigDocuments> DocumentCache = new ConcurrentDictionary<string, ConfigDocuments>();
        public static MD5 HashAlgorithm = new MD5CryptoServiceProvider();
        internal static bool IsDirty = false;

        public static void SyncDrives(Table<DriveEntry> table, List<DriveEntry> changed, ref HandlingResult result)
        {
            // Drives are visited sorted by their root strings (for example "C:\"), because
            // Identity returns each key unchanged.
            string[] disks = Directory.GetLogicalDrives().OrderBy(Identity).ToArray();
            for (int i = 0; i < disks.Length; i++)
            {
                DriveInfo drive = new DriveInfo(disks[i]);
                // SingleOrDefault runs the query at once, so the lambda sees the current value of
                // the loop index i; it throws if two rows share the same root.
                DriveEntry entity = table.Where(d => d.__1554702445 == disks[i]).SingleOrDefault();
                if (entity == null)
                {
                    // The in-memory EntryStore is checked only when the table has no row for this
                    // root. A drive found only there is neither refreshed nor added to changed.
                    entity = FileSystemVShellDataContext.EntryStore._1907021144.Where(d => d.__1554702445 == disks[i]).SingleOrDefault();
                    if (entity == null)
                    {
                        entity = new DriveEntry();
                        entity._1103362735 = false;
                        entity.__1267499714 = ShouldSubmit;
                        entity._2038906551 = Guid.NewGuid().ToString();
                        entity.__1554702445 = disks[i];
                        FillDriveRecord(entity, drive);
                        changed.Add(entity);
                        // InsertOnSubmit only queues the row; it is written when the table's
                        // owning context submits changes, while the EntryStore sees the entity
                        // right away.
                        if (ShouldSubmit) table.InsertOnSubmit(entity);
                        FileSystemVShellDataContext.EntryStore._1907021144.Add(entity);
                    }
                }
                else
                {
                    // An existing row is reported only when RefreshDriveRecord returns true.
                    if (RefreshDriveRecord(entity, drive)) changed.Add(entity);
                }
            }
            // Success is set on every path that returns normally; failures surface as exceptions.
            result = HandlingResult.Success;
        }

        /// <summary>
        /// Finds or creates the single FolderEntity named "Special_Folders". Because the EntryStore
        /// is checked as well as the table, repeated calls add it at most once while that store
        /// keeps the entity.
        /// </summary>
        public static void EnsureSpecialFolders(Table<FolderEntity> table, List<FolderEntity> changed, ref HandlingResult result)
        {
            FolderEntity folder = table.Where(d => d.__1953985417 == "Special_Folders").SingleOrDefault();
            if (folder == null)
                folder = FileSystemVShellDataContext.EntryStore._1930385227.Where(IsSpecialFolder).SingleOrDefault();
            if (folder == null)
            {
                folder = new FolderEntity();
                folder.__1267499714 = ShouldSubmit;
                folder._1103362735 = false;
                folder.__190550969 = Guid.NewGuid().ToString();
                folder.__1953985417 = "Special_Folders";
                changed.Add(folder);
                if (ShouldSubmit) table.InsertOnSubmit(folder);
                FileSystemVShellDataContext.EntryStore._1930385227.Add(folder);
            }
            result = HandlingResult.Success;
        }

        public static void OnStoragePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The "as" cast gives null for any other sender type, and the flag check on the next
            // line would then throw.
            DomainInfo account = sender as DomainInfo;
            // While _324679695 is true, no XML is written for this object.
            if (account._324679695) return;
            XmlNode node;
            XmlAttribute att;
            switch (e.PropertyName)
            {
                case "Label":
                    node = ProviderExtensions.GetPrimaryNode(account);
                    att = node.Attributes["name"];
                    // Each case follows one pattern: read the attribute, create it when absent,
                    // and write and mark SettingsDirty only when the value differs. Setting a
                    // value that is already stored leaves the settings unflagged.
                    if (att == null || account._462153490 != att.Value)
                    {
                        if (att == null)
                        {
                            att = node.OwnerDocument.CreateAttribute("name");
                            node.Attributes.Append(att);
                        }
                        att.Value = account._462153490;
                        DataProviderStore.SettingsDirty = true;
                    }
                    break;
                case "_462153490":
                    node = ProviderExtensions.GetPrimaryNode(account);
                    att = node.Attributes["base_path"];
                    if (att == null || account._462153490 != att.Value)
                    {
                        if (att == null)
                        {
                            att = node.OwnerDocument.CreateAttribute("base_path");
                            node.Attributes.Append(att);
                        }
                        att.Value = account._462153490;
                        DataProviderStore.SettingsDirty = true;
                    }
                    break;
                case "_586863989":
                    node = ProviderExtensions.GetPrimaryNode(account);
                    att = node.Attributes["accountId"];
                    if (att == null || account._586863989.__167441585 != att.Value)
                    {
                        if (att == null)
                        {
                            att = node.OwnerDocument.CreateAttribute("accountId");
                            node.Attributes.Append(att);
                        }
                        // The nested __167441585 is first copied onto the account itself, so the
                        // object field and the accountId attribute hold the same string.
                        account.__167441585 = account._586863989.__167441585;
                        att.Value = account.__167441585;
                        DataProviderStore.SettingsDirty = true;
                    }
                    break;
            }
        }

        public static void OnRefIdChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RefItem item = sender as RefItem;
            if (item._324679695) return;
            XmlNode node;
            XmlAttribute att;
            switch (e.PropertyName)
            {
                case "__491320665":
                    node = ProviderExtensions.GetPrimaryNode(item);
                    att = node.Attributes["refId"];
                    if (att == null || item.__491320665._1903819935 != att.Value)
                    {
                        if (att == null)
                        {
                            att = node.OwnerDocument.CreateAttribute("refId");
                            node.Attributes.Append(att);
                        }
                        // Same pattern as the accountId case: the object's own _1903819935 is
                        // aligned with the referenced item's before the refId attribute is
                        // written.
                        item._1903819935 = item.__491320665._1903819935;
                        att.Value = item._1903819935;
                        DataProviderStore.SettingsDirty = true;
                    }
                    break;
            }
        }

        public static void OnLogSettingsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            LogItem ref_file = sender as LogItem;
            // Unlike the handlers above, these changes flag the document located through
            // _219928317 (IsSaved = true) instead of DataProviderStore.SettingsDirty.
            if (ref_file._324679695) return;
            XmlNode node;
            XmlAttribute att;
            switch (e.PropertyName)
            {
                case "_773579376":
                    node = FileSystemVShellHelpers.GetXmlNode(ref_file);
                    att = node.Attributes["timestamp"];
                    // An existing timestamp is parsed with long.Parse, so a non-numeric attribute
                    // value throws FormatException here.
                    if (att == null || DateTime.FromBinary(long.Parse(att.Value)) != ref_file._773579376)
                    {
                        if (att == null)
                        {
                            att = node.OwnerDocument.CreateAttribute("timestamp");
                            node.Attributes.Append(att);
                        }
                        // The timestamp is stored as the DateTime's tick count in decimal text.
                        att.Value = ref_file._773579376.Ticks.ToString();
                        FileSystemVShellHelpers.GetDocument(ref_file._219928317).IsSaved = true;
                    }
                    break;
                case "_1967059228":
                    node = FileSystemVShellHelpers.GetXmlNode(ref_file);
                    att = node.Attributes["log_level"];
                    if (att == null || att.Value != ref_file._1967059228)
                    {
                        if (att == null)
                        {
                            att = node.OwnerDocument.CreateAttribute("log_level");
                            node.Attributes.Append(att);
                        }
                        att.Value = ref_file._1967059228;
                        FileSystemVShellHelpers.GetDocument(ref_file._219928317).IsSaved = true;
                    }
                    break;
                case "__1971752838":
                    node = FileSystemVShellHelpers.GetXmlNode(ref_file);
                    XmlNode n;
                    n = node.SelectSingleNode("data");
                    if (n == null)
                    {
                        n = node.OwnerDocument.CreateElement("data");
                        node.AppendChild(n);
                    }
                    // Setting InnerText replaces all content of the "data" element with a single
                    // text node; a missing element is created first so the comparison always has a
                    // node.
                    if (n.InnerText != ref_file.__1971752838)
                    {
                        n.InnerText = ref_file.__1971752838;
                        FileSystemVShellHelpers.GetDocument(ref_file._219928317).IsSaved = true;
                    }
                    break;
            }
        }

        public static void OnFileSystemItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            AccountRecord item = sender as AccountRecord;
            if (item._324679695) return;
            switch (e.PropertyName)
            {
                case "__1970626025":
                    break;
                case "__410519566":
                    break;
                case "_1499394777":
                    break;
            }
        }

        public static void OnFolderItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            DomainRecord item = sender as DomainRecord;
            if (item._324679695) return;
            switch (e.PropertyName)
            {
                case "__1970626025":
                    break;
                case "_644122018":
                    break;
                case "_1499394777":
                    break;
            }
        }

        public static void OnNoteChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NoteItem cache = sender as NoteItem;
            if (cache._324679695) return;
            // The title and content cases below locate the node again through
            // LinkNodeExtensions.GetNode.
            XmlNode node = LinkNodeExtensions.GetNode(cache);
            DateTime last_modified;

            switch (e.PropertyName)
            {
                case "Title":
                    // __284759458 is updated only when the helper found a node, and then it
                    // receives the same instant the helper wrote into lastmodified.
                    if (SetNoteTitle(LinkNodeExtensions.GetNode(cache), cache.Title, out last_modified)) cache.__284759458 = last_modified;
                    break;
                case "_1307441159":
                    if (SetNoteContent(LinkNodeExtensions.GetNode(cache), cache._1307441159, out last_modified)) cache.__284759458 = last_modified;
                    break;
            }
        }
        /// <summary>
        /// Same routing as OnNoteChanged for NoteDataItem senders, with the XML node located
        /// through FileNodeExtensions.
        /// </summary>
        public static void OnNoteTitleChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NoteDataItem note = sender as NoteDataItem;
            if (note._324679695) return;
            DateTime last_modified;

            switch (e.PropertyName)
            {
                case "Title":
                    if (SetNoteTitle(FileNodeExtensions.GetNode(note), note.Title, out last_modified)) note.__284759458 = last_modified;
                    break;
                case "_1307441159":
                    if (SetNoteContent(FileNodeExtensions.GetNode(note), note._1307441159, out last_modified)) note.__284759458 = last_modified;
                    break;
            }
        }
        /// <summary>
        /// Same routing for ChecklistNoteBase senders, with the node located through
        /// FolderNodeExtensions.
        /// </summary>
        public static void OnNoteContentChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ChecklistNoteBase note_book = sender as ChecklistNoteBase;
            if (note_book._324679695) return;
            DateTime last_modified;

            switch (e.PropertyName)
            {
                case "Title":
                    if (SetNoteTitle(FolderNodeExtensions.GetNode(note_book), note_book.Title, out last_modified)) note_book.__284759458 = last_modified;
                    break;
                case "_1307441159":
                    if (SetNoteContent(FolderNodeExtensions.GetNode(note_book), note_book._1307441159, out last_modified)) note_book.__284759458 = last_modified;
                    break;
            }
        }
        /// <summary>
        /// Returns false and leaves last_modified at DateTime.MinValue when node is null. Otherwise
        /// it writes the title, creates lastmodified if needed, and sets it from
        /// FormatUtcTimestamp, whose out value becomes last_modified.
        /// </summary>
        private static bool SetNoteTitle(XmlNode node, string new_title, out DateTime last_modified)
        {
            last_modified = DateTime.MinValue;
            if (node != null)
            {
                // The node must already carry a notetitle attribute; unlike lastmodified it is not
                // created here.
                node.Attributes["notetitle"].Value = new_title;
                if (node.Attributes["lastmodified"] == null)
                {
                    XmlAttribute att = node.OwnerDocument.CreateAttribute("lastmodified");
                    node.Attributes.Append(att);
                }
                node.Attributes["lastmodified"].Value = DataProviderStore.FormatUtcTimestamp(out last_modified);
            }
            return node != null;
        }

        /// <summary>
        /// Only the first CDATA child receives new_data. If the node has no CDATA child, the
        /// content is not stored, yet lastmodified is still stamped and true is returned.
        /// </summary>
        private static bool SetNoteContent(XmlNode node, string new_data, out DateTime last_modified)
        {
            last_modified = DateTime.MinValue;
            if (node != null)
            {
                foreach (XmlNode cnode in node.ChildNodes)
                {
                    if (cnode.NodeType == XmlNodeType.CDATA)
                    {
                        (cnode as XmlCDataSection).Value = new_data;
                        break;
                    }
                }
                if (node.Attributes["lastmodified"] == null)
                {
                    XmlAttribute att = node.OwnerDocument.CreateAttribute("lastmodified");
                    node.Attributes.Append(att);
                }
                node.Attributes["lastmodified"].Value = DataProviderStore.FormatUtcTimestamp(out last_modified);
            }
            return node != null;
        }

        /// <summary>
        /// Key selector that returns the string unchanged, so OrderBy sorts drives by their own
        /// root strings.
        /// </summary>
        private static string Identity(string d)
        {
            return d;
        }

        private static bool IsSpecialFolder(FolderEntity d)
        {
            return d.__1953985417 == "Special_Folders";
        }

        private sealed class CurrentUserMatcher
        {
            public System.Security.Principal.WindowsIdentity currentIdentity;

            /// <summary>
            /// True only when the principal's SID equals the current identity's user SID and that
            /// identity is authenticated. Both conditions must hold.
            /// </summary>
            public bool IsCurrentUser(System.DirectoryServices.AccountManagement.Principal d)
            {
                return d.Sid == currentIdentity.User && currentIdentity.IsAuthenticated;
            }
        }

        private sealed class DocumentSaver
        {
            public ConfigDocuments idoc;

            public void SaveToFile(DataItem item, string base_path, string sub_path)
            {
                string path = base_path + sub_path + item.__1178241997;
                if (!path.EndsWith(".xdb")) path += ".xdb";
                DataContext.LoadFromFiles(item, idoc, path, sub_path);
            }
        }

        private sealed class DocumentWriter
        {
            public ConfigDocuments document;
            public DataItem storage;

            /// <summary>
            /// The path is built as in DocumentSaver, and the item argument supplies only the file
            /// name.
            /// </summary>
            public void WriteToFile(DataItem item, string base_path, string sub_path)
            {
                string path = base_path + sub_path + item.__1178241997;
                if (!path.EndsWith(".xdb")) path += ".xdb";
                DataContext.WriteFiles(storage, document, path, sub_path);
            }
        }

        private sealed class AllocFailedMarker
        {
            public DataItem storage;
            public ConfigDocuments document;

            /// <summary>
            /// Sets the alloc_failed attribute of the matching store_ref node to "true", marking
            /// SettingsDirty only when it changes. It then writes the main document to
            /// storage.__1867468190 and clears IsLoaded. The node and its alloc_failed attribute
            /// must already exist, or the lookups throw.
            /// </summary>
            public void MarkAllocFailed()
            {
                // The id is inserted directly into the XPath string, so the store_ref node is
                // matched on the exact text of _1422317499.
                XmlNode node = DataContext.RootDocument.DocumentElement.SelectSingleNode("security_storages/store_ref[@id='" + storage._1422317499 + "']");
                XmlAttribute att = node.Attributes["alloc_failed"];
                if (att.Value != "true")
                {
                    storage._2084052876 = true;
                    att.Value = "true";
                    DataProviderStore.SettingsDirty = true;
                }
                using (XmlTextWriter writer = new XmlTextWriter(new StreamWriter(storage.__1867468190)))
                {
                    // Indentation applies only under Formatting.Indented, which is set on the next
                    // line before anything is written.
                    writer.Indentation = 4;
                    writer.Formatting = Formatting.Indented;
                    DataProviderStore.WriteDocument(document.MainDocument, writer, true);
                    writer.Flush();
                    writer.Close();
                }
                document.IsLoaded = false;
            }
        }

        private sealed class FolderSearchState
        {
            public string[] Paths;
            public Folder folder;
        }

        private sealed class FolderPathMatcher
        {
            public FolderSearchState searchState;
            public int index;

            /// <summary>
            /// Matches a child whose parent id equals the search folder's _935924381 and whose name
            /// equals Paths[index]. Index must stay within Paths on every call.
            /// </summary>
            public bool MatchesPath(Folder d)
            {
                return d._1271614141 == searchState.folder._935924381 && d.__1866732736 == searchState.Paths[index];
            }
        }

        private sealed class FileScanState
        {
            public Folder folder;
        }

        private sealed class FileMatchState
        {
            public FileScanState folderState;
            public string name;
            public string owner;

            /// <summary>
            /// Owner matching has two cases. A non-empty owner needs exact equality, for example
            /// "bob" matches only "bob". An empty or null owner needs __1301504490 to be blank
            /// after Trim, so "  " matches while "bob" does not. In the second case __1301504490
            /// must not be null.
            /// </summary>
            public bool MatchesItem(ChangeSourceContext d)
            {
                return d._573245726 == folderState.folder._935924381 && d.__1325259344 == name &&
                       (!string.IsNullOrEmpty(owner) && d.__1301504490 == owner || string.IsNullOrEmpty(owner) && string.IsNullOrEmpty(d.__1301504490.Trim()));
            }
        }

        private sealed class FolderBuildState
        {
            public FolderRecord owner;

            /// <summary>
            /// Selects children that carry the owner's __190550969 and have _52993035 false.
            /// </summary>
            public bool MatchesOwner(ChildRecord d)
            {
                return d.__190550969 == owner.__190550969 && !d._52993035;
            }
        }

        private sealed class NodeBuildState
        {
            public XmlNode typeNode;

            /// <summary>
            /// Case-sensitive comparison with the node's "type" attribute, which must exist.
            /// </summary>
            public bool MatchesType(string d)
            {
                return d == typeNode.Attributes["type"].Value;
            }
        }

        private sealed class DefaultQueryContext
        {
            public string value;

            /// <summary>
            /// Only the candidate is lowercased, so value must already be lowercase. With value
            /// "mp3" the candidate "MP3" matches, while a value of "MP3" matches nothing.
            /// </summary>
            public bool MatchesValue(string d)
            {
                return d.ToLower() == value;
            }
        }

        private sealed class DefaultAppContext
        {
            public DefaultQueryContext matcher;
            public string path;

            /// <summary>
            /// Case-insensitive equality of _795657202 with path, skipping entries whose _52993035
            /// is true.
            /// </summary>
            public bool MatchesPath(AppEntry d)
            {
                return !d._52993035 && d._795657202.ToLower() == path.ToLower();
            }
        }

        private sealed class AudioQueryContext
        {
            public string value;

            /// <summary>
            /// Same rule as DefaultQueryContext.MatchesValue: value is expected in lowercase.
            /// </summary>
            public bool MatchesValue(string d)
            {
                return d.ToLower() == value;
            }
        }

        private sealed partial class PathFilter
        {
            public AudioQueryContext matcher;
            public string path;
        }
    }
}
