/*
 * Keeps an in-memory index of entries keyed by byte-array IDs, routed one ID byte per level
 * through 256-slot nodes down to sorted bottom lists, and can persist it as a chain of pages
 * through TreeStorage. Callers add, delete and look up entries through the root node. The root
 * records added, deleted and replaced entries, and the pages whose stored next pointer must be
 * rewritten, in dictionaries that every child reaches through RootNode. Commit applies those
 * changes, writes the changed pages in key order and clears the tracking, while Abort undoes them
 * in memory. A per-thread cursor (CurrentRootId) supports ordered walks through GetFirstId,
 * GetNextId, SeekTo and AdvanceCurrent, and Save also uses it.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Configuration;
using GarreLix.BPlusTree64;

namespace GarreLix.FileSystem.Indexing
{
    /// <summary>
    /// A node acts as a branch when Level__ &lt; TermLevel or NodeItems &gt; 0, and routes by
    /// id[Level__] into Nodes; otherwise it is a bottom node whose BottomNodeItems holds entries
    /// sorted by key. Locate, AddToNodes, Delete, the walks, ClearNode, Destroy and Print all pick
    /// their path with this same test.
    /// </summary>
    public class KeyIndex {
        public enum NodeType {
            Data,
            Index
        }
        /// <summary>
        /// TargetOffset given to entries loaded from a file when LoadFileNames is set, in place of
        /// the page address read from the file.
        /// </summary>
        public const int UnsetKey = -1000;
        /// <summary>
        /// One child slot for each possible byte value, indexed by the key byte at the node's
        /// level.
        /// </summary>
        public const int ChildSlots = 256;
        /// <summary>
        /// Static, so one write time is shared by every KeyIndex; LoadFromPath compares against it
        /// to skip reloading an unchanged file.
        /// </summary>
        public static DateTime CachedWriteTime;
        private static int _TermLevel = -1;
        /// <summary>
        /// The value is not cached: until the setter runs, each read looks up the "TTTTermLevel"
        /// app setting and falls back to 3 when the setting is missing or not an integer.
        /// </summary>
        public static int TermLevel {
            get {
                if (_TermLevel == -1) {
                    if (ConfigurationManager.AppSettings["TTTTermLevel"] == null) return (3);
                    else {
                        int v;
                        if (int.TryParse(ConfigurationManager.AppSettings["TTTTermLevel"], out v)) return (v);
                        else return (3);
                    }
                }
                else return (_TermLevel);
            }
            set { _TermLevel = value; }
        }
        /// <summary>
        /// Static, so the limit applies to every tree; a bottom list splits into children once it
        /// grows past this count.
        /// </summary>
        public static int MaxEntriesPerNode = 100;
        /// <summary>
        /// Depth of this node; 0 marks the root, which owns the shared tracking stores.
        /// </summary>
        private int Level__;
        /// <summary>
        /// Both values are static, and TermLevel is read on every routing decision, so existing
        /// nodes are judged against the new values as well.
        /// </summary>
        public static void SetLevelAndDepth(int maxLevel) {TermLevel = maxLevel;}
        public static void SetLevelAndDepth(int maxLevel, int maxNodeItems) {TermLevel = maxLevel; MaxEntriesPerNode = maxNodeItems;}
        /// <summary>
        /// Stored only on the root. While true, Add skips the read-only check and all change
        /// tracking and accepts IndexRecord placeholders, which lets OpenExisting rebuild the tree
        /// from storage.
        /// </summary>
        private bool IsReadingTreeMode {
            get {
                if (Level__ == 0) return _IsReadingTreeMode;
                else return RootNode._IsReadingTreeMode;
            }
            set {
                if (Level__ == 0) _IsReadingTreeMode = value;
                else RootNode._IsReadingTreeMode = value;
            }
        }
        /// <summary>
        /// Held through a WeakReference, so a child does not keep its parent alive; the getter
        /// returns null once the parent has been collected.
        /// </summary>
        public KeyIndex Parent {
            get {
                return ParentReference == null ? null : ParentReference.Target as KeyIndex;
            }
            set {
                ParentReference = value == null ? null : new WeakReference(value);
            }
        }
        /// <summary>
        /// Child nodes read the root's store; the setter only assigns on the root, so a child
        /// cannot replace it.
        /// </summary>
        protected System.Collections.Generic.Dictionary<LinkBase, bool> UpdatedEntries {
            get {
                if (Level__ == 0) return UpdatedEntryStore;
                else return RootNode.UpdatedEntryStore;
            }
            set {
                if (Level__ == 0) UpdatedEntryStore = value;
            }
        }
        /// <summary>
        /// Page addresses whose stored content, mainly the trailing next-page pointer, must be
        /// rewritten by the next Save because a neighbouring entry was inserted or removed.
        /// </summary>
        protected System.Collections.Generic.Dictionary<long, bool> RetiredPages {
            get {
                if (Level__ == 0) return RetiredPageStore;
                else return RootNode.RetiredPageStore;
            }
            set {
                if (Level__ == 0) RetiredPageStore = value;
            }
        }
        /// <summary>
        /// Per-position masks that Read applies to key bytes before comparison; they live on the
        /// root and apply to every node.
        /// </summary>
        protected System.Collections.Generic.Dictionary<int, byte> ByteMasks {
            get {
                if (Level__ == 0) return ByteMaskStore;
                else return RootNode.ByteMaskStore;
            }
            set {
                if (Level__ == 0) ByteMaskStore = value;
            }
        }
        /// <summary>
        /// When true, adding a key that already exists leaves the stored entry in place.
        /// </summary>
        public bool KeepExisting = false;
        /// <summary>
        /// Add still allows inserts while IsReadingTreeMode is set; Delete refuses in every mode.
        /// </summary>
        public bool ReadOnly = false;
        /// <summary>
        /// Filled by ApplyPendingChanges with the TargetOffset values of replaced entries; it is
        /// reset only on a commit that has replaced entries.
        /// </summary>
        public System.Collections.Generic.Dictionary<long, bool> ExpiredKeys = null;
        
        /// <summary>
        /// Cursor kept separately for each managed thread under a lock on this node; reading it on
        /// a thread that never set it throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        public byte[] CurrentRootId {
            get {
                int threadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
                lock (this) return NodeContents[threadID];
            }
            set {
                int threadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
                lock (this) NodeContents[threadID] = value;
            }
        }
        /// <summary>
        /// These two are created only on the root; Add and Delete refuse to run anywhere else, so
        /// only the root's copies are ever used.
        /// </summary>
        protected System.Collections.Generic.Dictionary<LinkBase, bool> AddedEntries = null;
        protected System.Collections.Generic.Dictionary<LinkBase, bool> DeletedEntries = null;
        protected KeyIndex RootNode = null;
        /// <summary>
        /// Count of non-null slots in Nodes; a value above zero makes a node at or below TermLevel
        /// act as a branch.
        /// </summary>
        private int NodeItems = 0;
        private KeyIndex[] Nodes = null;
        /// <summary>
        /// Entries of a bottom node, kept in key order by IsSortedHere and the insert logic.
        /// </summary>
        private List<IIndexEntry> BottomNodeItems = null;
        private string Tab = "   ";
        private bool _IsReadingTreeMode = false;
        private WeakReference ParentReference = null;
        protected System.Collections.Generic.Dictionary<LinkBase, bool> UpdatedEntryStore = null;
        protected System.Collections.Generic.Dictionary<long, bool> RetiredPageStore = null;
        protected System.Collections.Generic.Dictionary<int, byte> ByteMaskStore = null;
        /// <summary>
        /// Backing store for CurrentRootId, keyed by managed thread ID.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, byte[]> NodeContents = new System.Collections.Generic.Dictionary<int, byte[]>();
        /// <summary>
        /// Page storage used by Save and Load; null for an index built only in memory, and then
        /// Commit does nothing.
        /// </summary>
        private TreeStorage Tree = null;
        /// <summary>
        /// Level__ is set before the property setters run, because those setters store only when
        /// Level__ is 0. A child takes the root passed in r rather than its direct parent.
        /// </summary>
        private KeyIndex(int Level, KeyIndex r) {
            Level__ = Level;
            if (Level == 0) {
                AddedEntries = new System.Collections.Generic.Dictionary<LinkBase, bool>();
                DeletedEntries = new System.Collections.Generic.Dictionary<LinkBase, bool>();
                UpdatedEntries = new System.Collections.Generic.Dictionary<LinkBase, bool>();
                RetiredPages = new System.Collections.Generic.Dictionary<long, bool>();
                RootNode = null;
            }
            else RootNode = r;
            // TermLevel is read once here to choose the node's shape, so a later change only
            // alters how existing nodes are routed, not which container they hold.
            if (Level < TermLevel) Nodes = new KeyIndex[ChildSlots];
            else BottomNodeItems = new List<IIndexEntry>();
        }
        public KeyIndex() : this(0, null) {
        }

        public KeyIndex(string FilePath) : this(0, null) {
            LoadFromPath(FilePath, false, false, false);
        }

        public KeyIndex(string FilePath, bool LoadFileNames) : this(0, null) {
            LoadFromPath(FilePath, LoadFileNames, false, false);
        }

        public static KeyIndex Create(System.IO.FileStream FileStream) {return(Create(FileStream, 0));}
        /// <summary>
        /// Wraps a new, empty root node around a fresh page store in the given stream, starting at
        /// PageAddress.
        /// </summary>
        public static KeyIndex Create(System.IO.FileStream FileStream, long PageAddress) {
            KeyIndex tree = new KeyIndex();
            tree.Tree = TreeStorage.Create(FileStream, 65, PageAddress);
            return(tree);
        }

        public static KeyIndex OpenExisting(System.IO.FileStream FileStream, bool JustReading = false) {return(OpenExisting(FileStream, 0, JustReading));}
        /// <summary>
        /// With JustReading, pages become IndexRecord placeholders that are decoded on first
        /// access; otherwise every page is decoded into a full entry right away.
        /// </summary>
        public static KeyIndex OpenExisting(System.IO.FileStream FileStream, long PageAddress, bool JustReading = false) {
            KeyIndex tree = new KeyIndex();
            tree.Tree = TreeStorage.Load(FileStream, PageAddress);
            // Reading mode keeps the inserts made while loading out of the change tracking and off
            // the read-only check.
            tree.IsReadingTreeMode = true;
            if (!JustReading) tree.Load(); else tree.LoadLinks();
            tree.IsReadingTreeMode = false;
            return(tree);
        }

        /// <summary>
        /// Returns true at once, without opening the file, when JustLoadIfFileChanged is set and
        /// the cached write time is not older than the file's UTC last write time. After a load it
        /// stores the file's time in the static cache.
        /// </summary>
        public bool LoadFromPath(string FilePath, bool LoadFileNames, bool JustLoadIfFileChanged, bool ClearStoredItems) {
            FileInfo fsInfo = new FileInfo(FilePath);
            if (JustLoadIfFileChanged) {
                if (CachedWriteTime >= fsInfo.LastWriteTimeUtc) return(true);
            }
            if (ClearStoredItems) Clear();
            System.IO.FileStream FSFile = new System.IO.FileStream(FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            bool resu = LoadFromPath(FSFile, LoadFileNames);
            CachedWriteTime = fsInfo.LastWriteTimeUtc;
            FSFile.Close(); FSFile = null;
            return(resu);
        }

        /// <summary>
        /// Each record is one byte giving the ID length, one more byte, the ID bytes, then an
        /// 8-byte little-endian page address.
        /// </summary>
        private bool LoadFromPath(System.IO.FileStream FileStream, bool LoadFileNames) {
            long ptr = 0;
            long endPos = FileStream.Length;
            byte[] bytes = new byte[8];
            FileStream.Seek(0, System.IO.SeekOrigin.Begin);
            while (ptr < endPos) {
                int endLengthSpace = FileStream.ReadByte();
                int sectionLength = FileStream.ReadByte();
                // Record size is the ID length plus 10 (two header bytes and eight address bytes);
                // a 16-byte ID advances the position by 26.
                int ptrIncrement = endLengthSpace + 10;
                byte[] id = new byte[endLengthSpace]; FileStream.Read(id, 0, endLengthSpace);
                // A record whose ID bytes are all zero ends the scan, even before the end of the
                // stream.
                if (IsEmptyId(id)) {
                    break;
                }
                FileStream.Read(bytes, 0, 8); long _PageAddress = ReadLongLittleEndian(bytes, 0, 8);
                LinkBase glid = new LinkBase();
                // Entries start with IsActive false, so they count as already stored rather than
                // as pages that need writing.
                glid.IsActive = false;
                glid.ID = id;
                if (LoadFileNames) glid.TargetOffset = UnsetKey;
                else glid.TargetOffset = _PageAddress;
                Add(glid);
                ptr += ptrIncrement;
            }
            return(true);
        }

        private bool IsEmptyId(byte[] id) {
            for(int i = 0; i < id.Length; i++) {
                if (id[i] != 0) return(false);
            }
            return(true);
        }

        /// <summary>
        /// Save runs before the tracking is cleared, because ApplyPendingChanges inside Save reads
        /// those dictionaries.
        /// </summary>
        public void Commit() {
            if (Tree == null) return;
            Save();
            ClearChangeTracking();
        }

        /// <summary>
        /// Works on the in-memory tree only; the storage is not touched.
        /// </summary>
        public void Abort() {
            RevertChanges();
            ClearChangeTracking();
        }

        /// <summary>
        /// Closes the page store if one is attached and then drops all nodes, leaving the instance
        /// empty.
        /// </summary>
        public void Shutdown() {
            if (Tree != null) {
                Tree.Shutdown();
                Tree = null;
            }
            ReleaseNodes();
        }

        /// <summary>
        /// Each deleted entry's page is freed once, with freedPages guarding against freeing the
        /// same offset twice. Its predecessor page is retired so it is rewritten with a new next
        /// pointer. Replaced entries are removed by ID only while still in the tree, their pages
        /// are freed the same way, and their TargetOffset values are collected in ExpiredKeys.
        /// </summary>
        private void ApplyPendingChanges() {
            Dictionary<long, bool> freedPages = new Dictionary<long, bool>();
            LinkBase link;
            foreach (KeyValuePair<LinkBase, bool> pair in DeletedEntries) {
                link = pair.Key;
                if (link.Revision != -1) RetiredPages[link.Revision] = true;
                if (!freedPages.ContainsKey(link.Offset) && link.Offset != -1) {
                    Tree.FreePage(link.Offset);
                    freedPages.Add(link.Offset, true);
                }
            }
            if (UpdatedEntries.Count > 0) {
                // ExpiredKeys is reset only when there are replaced entries, so a commit without
                // replacements keeps the previous set.
                if (ExpiredKeys == null) ExpiredKeys = new Dictionary<long, bool>(); else ExpiredKeys.Clear();
            }
            freedPages.Clear();
            foreach (KeyValuePair<LinkBase, bool> pair in UpdatedEntries) {
                link = pair.Key;
                // A replaced entry is removed only when the tree still holds that very object
                // under its ID; a newer entry stored under the same key is left in place.
                if (GetEntry(link.ID) == link) Delete(link.ID);
                if (link.Revision != -1) RetiredPages[link.Revision] = true;
                if (!freedPages.ContainsKey(link.Offset)) {
                    if (link.Offset != -1) {
                        Tree.FreePage(link.Offset);
                        freedPages.Add(link.Offset, true);
                    }
                    if (link.TargetOffset != -1) ExpiredKeys[link.TargetOffset] = true;
                }
            }
        }

        /// <summary>
        /// Undoes additions, then puts replaced entries back, then re-adds deleted ones. The list
        /// of deleted entries is copied first because each Delete call below adds to
        /// DeletedEntries.
        /// </summary>
        private void RevertChanges() {
            List<LinkBase> deleted = new List<LinkBase>(DeletedEntries.Keys);
            foreach (KeyValuePair<LinkBase, bool> pair in AddedEntries) {
                Delete(pair.Key.ID);
            }
            foreach (KeyValuePair<LinkBase, bool> pair in UpdatedEntries) {
                int ep = -1;
                List<IIndexEntry> Records = null;
                // The previous object is located by its own ID and written back into that list
                // slot, replacing the newer entry.
                Locate(pair.Key.ID, ref Records, ref ep);
                Records[ep] = pair.Key;
            }
            foreach (LinkBase item in deleted) {
                Add(item);
            }
        }

        /// <summary>
        /// Writes entries as a linked chain of pages in key order, walking with the per-thread
        /// cursor. Only entries marked active (IsActive) or whose page is in RetiredPages are
        /// serialised, and each written page ends with the address of the next entry's page.
        /// </summary>
        protected virtual void Save() {
            ApplyPendingChanges();
            // The walk starts at the first key and moves the cursor with AdvanceCurrent, so it
            // overwrites whatever position the calling thread held.
            CurrentRootId = GetFirstId();
            int ep = -1; List<IIndexEntry> Records = null; LinkBase link = null; IIndexEntry item;
            long prevPageAddress = -1;
            if (CurrentRootId != null && Locate(CurrentRootId, ref Records, ref ep)) {
                item = Records[ep];
                if (item is IndexRecord) Records[ep] = ((IndexRecord) item).LoadNode();
                link = Records[ep] as LinkBase;
                // The first entry gets a page if it has none, and that page becomes the storage's
                // root address.
                if (link.Offset == -1) link.Offset = Tree.CreateNewPage();
                Tree.RootPageAddress = link.Offset;
            }
            else {
                Tree.RootPageAddress = -1;
                Tree.DisposeFreeSpace();
                return;
            }
            while(true) {
                // Revision records the address of the preceding page in the chain; -1 for the
                // first entry.
                link.Revision = prevPageAddress;
                // A retired page must be rewritten even when its entry is unchanged, because its
                // stored next pointer is out of date.
                prevPageAddress = link.Offset; bool HasData = false; byte[] buffer = null; bool UpdatedPage = link.Offset != -1 && RetiredPages.ContainsKey(link.Offset);
                string info;
                if (link.IsActive || UpdatedPage) {
                    HasData = true; link.IsActive = false;
                    // Byte 0 is set to 0, which Load and LoadLinks check before decoding, and the
                    // last 8 bytes are overwritten with the next page address below.
                    buffer = link.Serialize(1, 8, out info);
                    buffer[0] = 0;
                    if (info != "" && buffer == null) continue;
                    if (UpdatedPage) RetiredPages.Remove(link.Offset);
                }
                // Past the last entry, the final page is written with -1 as its next pointer,
                // which stops Load's walk.
                if (AdvanceCurrent() == null) {
                    if (HasData) {
                        long nullPageAddress = -1;
                        Array.Clear(buffer, (buffer.Length - 8), 8);
                        BufferConverter.Store(nullPageAddress, buffer, (buffer.Length - 8));
                        Tree.StorePage(prevPageAddress, buffer, 0, buffer.Length);
                    }
                    break;
                }
                ep = -1; Records = null;
                // The new cursor key is located again to get its record, and a placeholder found
                // there is replaced in the list by its loaded entry.
                Locate(CurrentRootId, ref Records, ref ep); item = Records[ep];
                if (item is IndexRecord) { Records[ep] = ((IndexRecord) item).LoadNode(); item = Records[ep]; }
                // A next entry without a page is given one and marked active so it is written on
                // the next pass. The current page is then rewritten too, since its next pointer
                // now names the new page.
                if (item.Offset == -1) {
                    item.Offset = Tree.CreateNewPage();
                    ((LinkBase) item).IsActive = true;
                    HasData = true;
                    if (buffer == null) {
                        buffer = link.Serialize(1, 8, out info);
                        buffer[0] = 0;
                    }
                }
                // The current entry's buffer is finished with the next entry's page address and
                // stored at its own page (prevPageAddress was set to link.Offset above).
                if (HasData) {
                    Array.Clear(buffer, (buffer.Length - 8), 8);
                    BufferConverter.Store(item.Offset, buffer, (buffer.Length - 8));
                    Tree.StorePage(prevPageAddress, buffer, 0, buffer.Length);
                }
                link = item as LinkBase;
            }
            // Called on both exits, after the storage's root address has been updated.
            Tree.DisposeFreeSpace();
        }

        /// <summary>
        /// Follows next-page pointers from the root address and adds each decoded entry with its
        /// own page as Offset and the previous page as Revision, rebuilding the chain links that
        /// Save relies on.
        /// </summary>
        protected virtual void Load() {
            long currentPageAddress = Tree.RootPageAddress;
            long prevPageAddress = -1;
            while(currentPageAddress != -1L) {
                byte[] buffer = Tree.GetPage(currentPageAddress);
                // The page bytes choose which LinkBase kind to build; when no kind matches,
                // loading stops with an exception.
                LinkBase link = LinkBase.CreateByKind(buffer, 0);
                if (link == null) {
                    throw new Exception("Either the file is corrupted or the data type is nto registered");
                }
                if (buffer[0] == 0) { 
                    string DataInfo;
                    link.Deserialize(buffer, 1, out DataInfo);
                    link.Offset = currentPageAddress;
                    link.Revision = prevPageAddress;
                    link.IsActive = false;
                    Add(link);
                    prevPageAddress = currentPageAddress;
                    currentPageAddress = BufferConverter.Restore(buffer, (buffer.Length - 8));
                }
            }
        }

        /// <summary>
        /// Builds the tree from IndexRecord placeholders bound to the page store, so entries are
        /// decoded later through LoadNode. Revision is left unset here.
        /// </summary>
        protected virtual void LoadLinks() {
            long currentPageAddress = Tree.RootPageAddress;
            while(currentPageAddress != -1L) {
                byte[] buffer = Tree.GetPage(currentPageAddress);
                IndexRecord record = new IndexRecord();
                record.PageStore = Tree;
                if (buffer[0] == 0) { 
                    string DataInfo;
                    record.Deserialize(buffer, 1, out DataInfo);
                    record.Offset = currentPageAddress;
                    Add(record);
                    currentPageAddress = BufferConverter.Restore(buffer, (buffer.Length - 8));
                }
            }
        }

        /// <summary>
        /// Runs after both Save and RevertChanges, so each commit or abort starts from empty
        /// tracking.
        /// </summary>
        private void ClearChangeTracking() {
            AddedEntries.Clear();
            UpdatedEntries.Clear();
            DeletedEntries.Clear();
            RetiredPages.Clear();
        }

        /// <summary>
        /// The mask applies to comparisons at that key position in every node, since Read takes
        /// masks from the root.
        /// </summary>
        public void SetByteMask(int position, byte Value) {
            if (ByteMasks == null) ByteMasks = new Dictionary<int, byte>();
            ByteMasks[position] = Value;
        }

        /// <summary>
        /// Locate returns the bottom list and either the matching index or the index of the entry
        /// just before the new key (-1 when none). Insertion goes straight into that list while it
        /// has room and falls back to AddToNodes when it is full or missing.
        /// </summary>
        public void Add(IIndexEntry item) {
            if (ReadOnly && !IsReadingTreeMode) throw new Exception("Items can not be added to the read only tree!");
            if (Level__ != 0) throw new Exception("Add an item to the root node!");
            if (!IsReadingTreeMode) { if (item is IndexRecord) throw new Exception("Adding a link pointer is not allowed!"); }
            int ep = -1; List<IIndexEntry> Records = null;
            // Locate compares through byte masks, so a "found" key can still differ from the
            // stored ID in its raw bytes.
            if (Locate(item.ID, ref Records, ref ep)) {	// Key found
                if (!KeepExisting) {
                    IIndexEntry previous = null;
                    if (!IsReadingTreeMode) {
                        previous = Records[ep]; if (previous is IndexRecord) previous = ((IndexRecord) previous).LoadNode();
                    }
                    Records[ep] = item;
                    if (!IsReadingTreeMode) {
                        // The replaced entry is recorded as updated only when its raw ID differs
                        // in length or in any byte from the new one.
                        if (previous.ID.Length != item.ID.Length) UpdatedEntries[(LinkBase) previous] = true;
                        else {
                            bool Diff = false;
                            for(int cx = 0; cx < previous.ID.Length; cx++) {
                                Diff = previous.ID[cx] != item.ID[cx];
                                if (Diff) break;
                            }
                            if (Diff) UpdatedEntries[(LinkBase) previous] = true;
                        }
                    }
                }
            }
            else if (ep != -1) { 
                // The new item goes right after its predecessor at index ep.
                if (Records.Count < MaxEntriesPerNode) {
                    if (ep < Records.Count - 1) Records.Insert((ep + 1), item); else Records.Add(item);
                    if (!IsReadingTreeMode) {
                        IIndexEntry rec = Records[ep];
                        // The predecessor's page is retired because its next pointer must now name
                        // the inserted entry.
                        if (rec.Offset != -1) RetiredPages[rec.Offset] = true;
                    }
                }
                else AddToNodes(item);
                if (!IsReadingTreeMode) AddedEntries[(LinkBase) item] = true;
            }
            else {
                // No bottom list on the key's path, so AddToNodes creates the nodes needed.
                if (Records == null) AddToNodes(item);
                else if (Records.Count > 0) {
                    if (Records.Count < MaxEntriesPerNode) {
                        // Inserted at the front, so the former first entry, now at index 1, has a
                        // new predecessor, and the page recorded as its Revision is retired.
                        Records.Insert(0, item);
                        IIndexEntry rec = Records[1];
                        if (rec is IndexRecord) rec = ((IndexRecord) rec).LoadNode();
                        if (((LinkBase) rec).Revision != -1) RetiredPages[((LinkBase) rec).Revision] = true;
                    }
                    else AddToNodes(item);
                }
                else {
                        // An empty list simply takes the item.
                        Records.Add(item);
                }
                if (!IsReadingTreeMode) AddedEntries[(LinkBase) item] = true;
            }
        }

        /// <summary>
        /// Walks down by key bytes, creating children as needed, and inserts into the bottom list
        /// it reaches. That list splits when it passes MaxEntriesPerNode. Placeholders are accepted
        /// only once they carry KeyBytes.
        /// </summary>
        private void AddToNodes(IIndexEntry item) {
            if (item is IndexRecord && ((IndexRecord) item).KeyBytes == null) throw new Exception("The added link pointer is not persisted yet.");
            if (Level__ < TermLevel || NodeItems > 0) {
                // The key byte at this node's level picks the child slot; a key of length 3 at
                // level 3 would index past its end.
                byte[] id = item.ID; int ChildPos = id[Level__]; KeyIndex tmpNode = Nodes != null ? Nodes[ChildPos] : null;
                if (tmpNode == null) {
                    // Children of the root point at it directly; deeper children inherit the same
                    // root, so all nodes share one set of tracking stores.
                    if (Level__ == 0) tmpNode = new KeyIndex(Level__ + 1, this);
                    else tmpNode = new KeyIndex(Level__ + 1, RootNode);
                    tmpNode.Parent = this;
                    if (Nodes == null) Nodes = new KeyIndex[ChildSlots];
                    Nodes[ChildPos] = tmpNode;
                    NodeItems++;
                    int epx = -1;
                    if (!IsReadingTreeMode) {
                        // GetNode finds the last entry of the nearest earlier sibling subtree; its
                        // page is retired because the new subtree's first entry will follow it in
                        // the chain.
                        List<IIndexEntry> Records2 = GetNode(ChildPos, ref epx);
                        if (Records2 != null) {
                            IIndexEntry rec2 = Records2[epx];
                            if (rec2.Offset != -1) RetiredPages[rec2.Offset] = true;
                        }
                    }
                }
                tmpNode.AddToNodes(item);
                if (!IsReadingTreeMode) {
                    // When the child's bottom list has just received its first item, that
                    // preceding entry's page is retired again for the same reason.
                    if (tmpNode.BottomNodeItems != null && tmpNode.BottomNodeItems.Count == 1) {
                        int epx = -1;
                        List<IIndexEntry> Records2 = GetNode(ChildPos, ref epx);
                        if (Records2 != null) {
                            IIndexEntry rec2 = Records2[epx];
                            if (rec2.Offset != -1) RetiredPages[rec2.Offset] = true;
                        }
                    }
                }
            }
            else {
                if (BottomNodeItems == null) {BottomNodeItems = new List<IIndexEntry>(); BottomNodeItems.Add(item);}
                else {
                    int ep = -1;
                    // ep receives the match index on an exact hit, otherwise the index of the
                    // predecessor or -1 when the key sorts first.
                    if (!IsSortedHere(item.ID, ref ep)) {
                        if (ep != -1) {
                            if (ep < BottomNodeItems.Count - 1) BottomNodeItems.Insert((ep + 1), item); else BottomNodeItems.Add(item);
                            if (!IsReadingTreeMode) {
                                IIndexEntry rec = BottomNodeItems[ep];
                                if (rec.Offset != -1) RetiredPages[rec.Offset] = true;
                            }
                        }
                        else if (BottomNodeItems.Count > 0) {
                            BottomNodeItems.Insert(0, item);
                            if (!IsReadingTreeMode) {
                                IIndexEntry rec2 = BottomNodeItems[1];
                                if (rec2 is IndexRecord) rec2 = ((IndexRecord) rec2).LoadNode();
                                if (((LinkBase) rec2).Revision != -1) RetiredPages[((LinkBase) rec2).Revision] = true;
                            }
                        }
                        else BottomNodeItems.Add(item);
                    }
                    else if (!KeepExisting) {
                        IIndexEntry rec = null;
                        if (IsReadingTreeMode) {
                            rec = BottomNodeItems[ep]; if (rec is IndexRecord) rec = ((IndexRecord) rec).LoadNode();
                        }
                        BottomNodeItems[ep] = item;
                        if (!IsReadingTreeMode) UpdatedEntries[rec as LinkBase] = true;
                    }

                }

                // Once the list passes the limit, its entries move into new children keyed by
                // their byte at this level, and this node becomes a branch.
                if (BottomNodeItems.Count > MaxEntriesPerNode) {
                    // Create Sub Nodes
                    Nodes = new KeyIndex[ChildSlots];
                    foreach(IIndexEntry rec2 in BottomNodeItems) {
                        int ChildPos = rec2.ID[Level__];
                        if (Nodes[ChildPos] == null) {
                            KeyIndex tmpNode = new KeyIndex(Level__ + 1, RootNode);
                            tmpNode.Parent = this;
                            Nodes[ChildPos] = tmpNode;
                            NodeItems++;
                            // The temporary increment makes the fresh child take its branch path,
                            // so it files the item one level deeper in a grandchild and is left
                            // counting that grandchild. Later items for the same slot follow it
                            // down.
                            Nodes[ChildPos].NodeItems++;
                            Nodes[ChildPos].AddToNodes(rec2);
                            Nodes[ChildPos].NodeItems--;
                        }
                        else Nodes[ChildPos].AddToNodes(rec2);
                    }
                    // Dropping the list leaves Nodes and NodeItems as the only content, so every
                    // routine now treats this node as a branch.
                    BottomNodeItems.Clear(); BottomNodeItems = null;
                }
            }
        }

        /// <summary>
        /// A branch reports whether it has children; a bottom node reports whether its list is
        /// non-empty.
        /// </summary>
        public bool HasEntries() {
            if (BottomNodeItems == null || NodeItems > 0) return(NodeItems > 0);
            else return(BottomNodeItems.Count > 0);
        }

        /// <summary>
        /// The ID is given as hex text and converted with FromHex.
        /// </summary>
        public void Delete(string ID) {
            byte[] id;
            FromHex(ID, out id);
            Delete(id);
        }

        /// <summary>
        /// A key that is not found is ignored. A found entry is removed, and its loaded form goes
        /// into DeletedEntries so Commit can free its page.
        /// </summary>
        public void Delete(byte[] id) {
            if (ReadOnly) throw new Exception("Items can not be deleted from the read only tree!");
            if (Level__ != 0) throw new Exception("Delete an item through the root node!");
            bool Empty = false;
            int ep = -1; List<IIndexEntry> Records = null;
            if (Locate(id, ref Records, ref ep)) {
                IIndexEntry item = Records[ep]; if (item == null) throw new Exception("Something is wrong");
                Delete(id, ref Empty);
                if (item is IndexRecord) item = ((IndexRecord) item).LoadNode();
                DeletedEntries[item as LinkBase] = true;
            }
        }
        /// <summary>
        /// Empty tells the caller that the child it descended into has one entry or none left,
        /// which triggers an attempt to merge children back into one list.
        /// </summary>
        private void Delete(byte[] id, ref bool Empty) {
            if (Level__ >= TermLevel && NodeItems <= 0) {
                // Go to bottom nodes
                int ep = -1;
                IsSortedHere(id, ref ep);	// Just find to see if exists
                if (ep != -1) {
                    IIndexEntry rec = BottomNodeItems[ep];
                    if (rec is IndexRecord) rec = ((IndexRecord) rec).LoadNode();
                    // The removed entry's predecessor page is retired, because its next pointer
                    // must skip the removed page.
                    if (((LinkBase) rec).Revision != -1) RetiredPages[((LinkBase) rec).Revision] = true;
                    BottomNodeItems.RemoveAt(ep);
                }
                Empty = BottomNodeItems.Count <= 1;
            }
            else {
                int ChildPos = id[Level__];
                KeyIndex tmpNode = Nodes[ChildPos];
                if (tmpNode == null) return;
                tmpNode.Delete(id, ref Empty);
                // A child left without entries is dropped and the slot count lowered.
                if (!tmpNode.HasEntries()) {		// node has no more sub nodes
                    Nodes[ChildPos] = null; NodeItems--;
                }
                // Only nodes at or beyond TermLevel, which are branches created by a split, may
                // fold their children back into a single bottom list.
                if (Empty && Level__ >= TermLevel) {
                    // Count all items in subnodes
                    int Items = 0;
                    bool OK = true;
                    int cx;
                    for(cx = 0; cx < ChildSlots && OK; cx++) {
                        if (Nodes[cx] != null) {
                            tmpNode = Nodes[cx];
                            OK &= tmpNode.NodeItems == 0;
                            if (OK) Items += tmpNode.BottomNodeItems.Count;
                        }
                    }
                    // Merges only when every child is a bottom node and their combined count stays
                    // below the limit. Children are visited in slot order, so the merged list
                    // stays sorted.
                    if (OK && Items < MaxEntriesPerNode) { // Then MoveDown the items
                        if (BottomNodeItems == null) BottomNodeItems = new List<IIndexEntry>(); else BottomNodeItems.Clear();
                        for(cx = 0; cx < ChildSlots; cx++) {
                            tmpNode = Nodes[cx];
                            if (tmpNode != null) {
                                for(int cy = 0; cy < tmpNode.BottomNodeItems.Count; cy++) {
                                    BottomNodeItems.Add(tmpNode.BottomNodeItems[cy]);
                                }
                            }
                            Nodes[cx] = null;
                        }
                        Nodes = null; NodeItems = 0;
                    }
                }
                // Cleared so that ancestors higher up do not attempt a merge for the same
                // deletion.
                Empty = false;
            }
        }


        /// <summary>
        /// Works in memory only; the change tracking and storage are left as they are.
        /// </summary>
        public void Clear() {
            if (Level__ != 0) throw new Exception("Clear the tree through the root node!");
            ClearNode();
        }
        /// <summary>
        /// Branches clear each child. A branch created by a split turns back into an empty bottom
        /// node, while nodes above TermLevel keep their slots.
        /// </summary>
        private void ClearNode() {
            if (Level__ < TermLevel || NodeItems > 0) {
                for(int x = 0; x < ChildSlots; x++) {
                    if (Nodes[x] != null) Nodes[x].ClearNode();
                }
                if (Level__ >= TermLevel && Nodes != null) {
                    BottomNodeItems = new List<IIndexEntry>();
                    Nodes = null; NodeItems = 0;
                }
            }
            else {
                BottomNodeItems.Clear();
                if (!(Level__ < TermLevel)) {
                    BottomNodeItems = new List<IIndexEntry>();
                    Nodes = new KeyIndex[ChildSlots];
                }
            }
        }

        /// <summary>
        /// Drops the link to the page store without shutting it down; Commit then does nothing.
        /// </summary>
        public void DetachStorage() {
            Tree = null;
        }
        public void ReleaseNodes() {
            Destroy();
        }
        /// <summary>
        /// Recursively drops children and lists, leaving the nodes empty.
        /// </summary>
        private void Destroy() {
            if (Level__ < TermLevel || NodeItems > 0) {
                for(int x = 0; x < ChildSlots; x++) {
                    if (Nodes[x] != null) {Nodes[x].Destroy(); Nodes[x] = null;}
                }
                Nodes = null;
            }
            else {
                BottomNodeItems.Clear();
                BottomNodeItems = null;
            }
        }

        /// <summary>
        /// Hex form of Search; both overloads only report whether the key is present.
        /// </summary>
        public bool Search(string ID) {
            if (Level__ != 0) throw new Exception("Search an item through the root node!");
            byte[] id;
            FromHex(ID, out id);
            return(Search(id));
        }
        public bool Search(byte[] id) {
            if (Level__ != 0) throw new Exception("Search an item through the root node!");
            return(Locate(id));
        }
        /// <summary>
        /// A placeholder is loaded for the caller but not written back into the list, so later
        /// lookups load it again.
        /// </summary>
        public LinkBase GetEntry(byte[] id) {
            if (Level__ != 0) throw new Exception("Search an item through the root node!");
            List<IIndexEntry> Records = null;
            int ep = -1;
            if (Locate(id, ref Records, ref ep)) {
                IIndexEntry entry = Records[ep];
                if (entry is IndexRecord) entry = ((IndexRecord) entry).LoadNode();
                return(entry as LinkBase);
            }
            else return(null);
        }
        public LinkBase GetEntryWithStatus(string ID, out bool HasNextRecord) {
            byte[] id;
            FromHex(ID, out id);
            return(GetEntryWithStatus(id, out HasNextRecord));
        }
        /// <summary>
        /// ep starts at -2, which makes Locate fall back to the nearest earlier bottom list when
        /// the key's slot is empty. With keys under slots 0x10 and 0x30 at level 0 and a key
        /// starting 0x20, the greatest key under 0x10 is returned and HasNextRecord is false.
        /// HasNextRecord is true only on an exact match.
        /// </summary>
        public LinkBase GetEntryWithStatus(byte[] id, out bool HasNextRecord) {
            HasNextRecord = false;
            if (Level__ != 0) throw new Exception("Search an item through the root node!");
            List<IIndexEntry> Records = null; int ep = -2;
            HasNextRecord = Locate(id, ref Records, ref ep);
            if (ep != -1) {
                IIndexEntry entry = Records[ep];
                if (entry is IndexRecord) entry = ((IndexRecord) entry).LoadNode();
                return(entry as LinkBase);
            }
            else return(null);
        }
        public byte[] GetFirstId() {
            IIndexEntry first = null;
            return(GetFirstId(out first));
        }
        /// <summary>
        /// Follows the lowest occupied slot at each level down to the first bottom entry and stores
        /// its ID as this thread's cursor; returns null and sets no cursor on an empty root.
        /// </summary>
        public byte[] GetFirstId(out IIndexEntry item) {
            if (Level__ != 0) throw new Exception("Search an item through the root node!");
            for(int x = 0; x < ChildSlots; x++) {
                if (Nodes[x] != null) {
                    CurrentRootId = Nodes[x].GetFirstInNode(out item);
                    return(CurrentRootId);
                }
            }
            item = null; return(null);
        }
        /// <summary>
        /// Descends through the first non-null child at each branch; the result is null when that
        /// bottom list is empty.
        /// </summary>
        private byte[] GetFirstInNode(out IIndexEntry item) {
            item = null;
            if (Level__ < TermLevel || NodeItems > 0) {
                for(int x = 0; x < ChildSlots; x++) {
                    if (Nodes[x] != null) return(Nodes[x].GetFirstInNode(out item));
                }
                return(null);
            }
            else {
                if (BottomNodeItems.Count == 0) return(null);
                item = BottomNodeItems[0]; return(item.ID);
            }
        }
        public byte[] GetNextId(byte[] id) {
            IIndexEntry next = null;
            return(GetNextId(id, out next));
        }
        /// <summary>
        /// Stays in the key's own slot when it is occupied and continues there with GetNextInNode;
        /// otherwise takes the first entry of the next occupied slot. The result also becomes this
        /// thread's cursor.
        /// </summary>
        public byte[] GetNextId(byte[] id, out IIndexEntry item) {
            item = null;
            if (Level__ != 0) throw new Exception("Search an item through the root node!");
            int ChildPos = id[Level__];
            for(int x = ChildPos; x < ChildSlots; x++) {
                if (Nodes[x] != null) {
                    if (ChildPos == x) CurrentRootId = Nodes[x].GetNextInNode(id, out item);
                    else CurrentRootId = Nodes[x].GetFirstInNode(out item);
                    return(CurrentRootId);
                }
            }
            return(null);
        }
        /// <summary>
        /// A bottom node looks up the key and returns the entry after it. When the key sits at the
        /// end of this list, the walk continues in the next subtree through GetClosestNextNode.
        /// </summary>
        private byte[] GetNextInNode(byte[] id, out IIndexEntry item) {
            item = null;
            if (Level__ < TermLevel || NodeItems > 0) {
                int ChildPos = id[Level__];
                for(int x = ChildPos; x < ChildSlots; x++) {
                    if (Nodes[x] != null) {
                        if (ChildPos == x) return(Nodes[x].GetNextInNode(id, out item));
                        return(Nodes[x].GetFirstInNode(out item));
                    }
                }
                return(null);
            }
            else {
                int ep = -1; bool Found = false; bool UpdatePosition;
                bool Exact = IsSortedHere(id, ref ep, out UpdatePosition);
                if (!Exact) {
                    // UpdatePosition means an entry exists at ep + 1 that sorts after the key;
                    // without it, only a key at the end of the list can continue into a later
                    // subtree.
                    if (!UpdatePosition) {
                        if (ep == BottomNodeItems.Count - 1) return(GetClosestNextNode(id, out item));
                        else return(null);
                    }
                    else {
                        item = BottomNodeItems[ep + 1];
                        return(item.ID);
                    }
                }
                else {
                    // Entries whose ID length differs from the key's are skipped when choosing the
                    // following entry.
                    while (ep < BottomNodeItems.Count - 1) {
                        item = BottomNodeItems[++ep];
                        if (item.ID.Length == id.Length) {Found = true; break;}
                    }
                    if (Found) return(item.ID);
                    else {
                        // All remaining entries were skipped, so the search climbs to the parent
                        // levels.
                        if (ep == BottomNodeItems.Count - 1) return(GetClosestNextNode(id, out item));
                        else return(null);
                    }
                }
            }
        }
        public void SeekTo(string ID) {
            SeekTo(ID, false);
        }
        public void SeekTo(string ID, bool Nearest) {
            if (Level__ != 0) throw new Exception("Search an item through the root node!");
            byte[] id;
            FromHex(ID, out id);
            SeekTo(id, Nearest);
        }
        public void SeekTo(byte[] id) {
            SeekTo(id, false);
        }
        /// <summary>
        /// Places this thread's cursor on id. With Nearest, an absent key moves the cursor to the
        /// first entry after it; without it, an absent key throws.
        /// </summary>
        public void SeekTo(byte[] id, bool Nearest) {
            if (Level__ != 0) throw new Exception("Search an item through the root node!");
            int ep = -1; List<IIndexEntry> Records = null;
            long target = -1;
            IIndexEntry item;
            if (Locate(id, ref Records, ref ep)) {
                item = Records[ep];
                // A loaded placeholder replaces itself in the list, so later reads find the full
                // entry.
                if (item is IndexRecord) { Records[ep] = ((IndexRecord) item).LoadNode(); item = Records[ep]; }
                target = (item as LinkBase).TargetOffset;
            }
            // An entry whose TargetOffset is -1 is treated like a missing key.
            if (target != -1) CurrentRootId = id;
            else {
                if (Nearest) {
                    // ep -1 means the key sorts before the list's first entry, so that entry is
                    // taken, or, when there is no list, the next key anywhere after it.
                    if (ep == -1) {
                        if (Records == null || Records.Count == 0) CurrentRootId = GetNextId(id);
                        else {
                            item = Records[0];
                            CurrentRootId = item.ID;
                        }
                    }
                    else if (ep < Records.Count - 1) {
                        item = Records[ep + 1];
                        CurrentRootId = item.ID;
                    }
                    else CurrentRootId = GetNextId(id);
                }
                else throw new Exception("The starting key does not exist!");
            }
        }
        public byte[] AdvanceCurrent() {
            IIndexEntry next;
            return(AdvanceCurrent(out next));
        }
        /// <summary>
        /// Moves this thread's cursor to the following key, routing from this node down; at the end
        /// of the index the cursor becomes null.
        /// </summary>
        public byte[] AdvanceCurrent(out IIndexEntry item) {
            CurrentRootId = GetNextInNode(CurrentRootId, out item);
            return(CurrentRootId);
        }
        /// <summary>
        /// Climbs through Parent links and, at each ancestor, looks for the first occupied slot
        /// after the one the key passed through, which is the key's byte at that ancestor's level.
        /// It returns the first entry there, or null when no ancestor has a later slot.
        /// </summary>
        private byte[] GetClosestNextNode(byte[] id, out IIndexEntry item) {
            item = null;
            KeyIndex parent = Parent;
            while(parent != null) {
                int newPos = -1;
                for(int cx = id[parent.Level__] + 1; cx < ChildSlots; cx++) {
                    if (parent.Nodes[cx] != null) {newPos = cx; break;}
                }
                if (newPos != -1) return(parent.Nodes[newPos].GetFirstInNode(out item));
                if (parent.Parent != null) parent = parent.Parent;
                else return(null);
            }
            return(null);
        }
        private bool Locate(byte[] id) {
            int ep = -1; List<IIndexEntry> Records = null;
            return(Locate(id, ref Records, ref ep));
        }
        /// <summary>
        /// Branches descend by the key byte. Passing ep = -2 asks for a fallback: when the key's
        /// path ends or falls before its list, Rcs and ep name the last entry of the nearest
        /// earlier subtree. Otherwise Rcs stays null when the path ends.
        /// </summary>
        private bool Locate(byte[] id, ref List<IIndexEntry> Rcs, ref int ep) {
            if (Level__ < TermLevel || NodeItems > 0) {
                int ChildPos = id[Level__];
                KeyIndex tmpNode = Nodes[ChildPos];
                bool NodeNotSet = ep == -2;
                if (tmpNode == null) {
                    if (NodeNotSet) Rcs = GetNode(ChildPos, ref ep);
                    return(false);
                }
                bool resu = tmpNode.Locate(id, ref Rcs, ref ep);	// Key found Or False - position
                if (!resu && ep == -1 && NodeNotSet) Rcs = GetNode(ChildPos, ref ep);
                return(resu);
            }
            else {
                bool resu = IsSortedHere(id, ref ep);
                Rcs = BottomNodeItems;
                return(resu);
            }
        }

        /// <summary>
        /// Scans slots below i from high to low and returns the rightmost bottom list of the first
        /// occupied one, with ep set to its last index; otherwise ep becomes -1 and the result is
        /// null.
        /// </summary>
        private List<IIndexEntry> GetNode(int i, ref int ep) {
            while (i > 0) {
                KeyIndex tmpNode = Nodes[--i];
                if (tmpNode != null) {
                    List<IIndexEntry> Rcs = tmpNode.GetNode(ref ep);
                    if (Rcs != null) return(Rcs);
                }
            }
            ep = -1; return(null);
        }
        /// <summary>
        /// Returns the rightmost bottom list in this subtree, with ep set to its last index.
        /// </summary>
        private List<IIndexEntry> GetNode(ref int ep) {
            if (Level__ < TermLevel || NodeItems > 0) {
                int i = ChildSlots;
                while (i > 0) {
                    KeyIndex tmpNode = Nodes[--i];
                    if (tmpNode != null) {
                        List<IIndexEntry> Rcs = tmpNode.GetNode(ref ep);
                        if (Rcs != null) return(Rcs);
                    }
                }
                return(null);
            }
            else {
                ep = BottomNodeItems.Count - 1;
                return(BottomNodeItems);
            }
        }

        private bool IsSortedHere(byte[] id, ref int ep) {
            bool updatePosition;
            return(IsSortedHere(id, ref ep, out updatePosition));
        }
        /// <summary>
        /// Bytes below Level__ routed the key to this node, so comparison starts at Level__.
        /// Example at level 3, with entries whose byte 3 is 0x10, 0x20 and 0x40 and a key byte of
        /// 0x30: the scan moves past 0x10 and 0x20, stops at 0x40, and returns false with ep = 1
        /// and UpdatePosition true, so the key belongs after index 1.
        /// </summary>
        private bool IsSortedHere(byte[] id, ref int ep, out bool UpdatePosition) {
            UpdatePosition = false;
            int k1;
            int k0 = 0;
            int cx = Level__;		// Level
            int Records = BottomNodeItems.Count;
            if (Records == 0) {
                ep = -1; return(false);
            }
            IIndexEntry rec1 = BottomNodeItems[0];
            IIndexEntry rec2 = BottomNodeItems[Records - 1];
            // A quick range check on the raw, unmasked byte at this level against the first and
            // last entries.
            if (Level__ < id.Length) {
                if (id[cx] < rec1.ID[cx]) {
                    ep = -1; return(false);
                }
                if (id[cx] > rec2.ID[cx]) {ep = Records - 1; return(false);}
            }

            while (k0 < Records) {
                IIndexEntry rec = BottomNodeItems[k0];
                // Only entries whose ID length equals the key's are compared.
                if (id.Length != rec.ID.Length) {
                    k0++; continue;
                }
                k1 = cx;
                while (k1 < rec.ID.Length) {
                    // Bytes pass through Read, so masked positions compare only their unmasked
                    // bits; the previous position's byte is read as well for the boundary check
                    // below.
                    byte b1c = Read(k1 - 1, rec.ID); byte b1 = Read(k1, rec.ID); byte b2c = Read(k1 - 1, id); byte b2 = Read(k1, id);
                    if (b1 < b2) {
                        while (b1 < b2) {
                            if (k0 == Records - 1) {ep = k0; return(false);}
                            rec = BottomNodeItems[++k0];
                            b1c = Read(k1 - 1, rec.ID); b1 = Read(k1, rec.ID);
                            // The key falls before this entry when its byte now exceeds the key's,
                            // or when its previous byte does.
                            if (b1 > b2 || b1c > b2c) {
                                UpdatePosition = true;
                                ep = k0 - 1;
                                return(false);
                            }
                        }
                    }
                    else if (b1 > b2) {ep = k0 - 1; UpdatePosition = true; return(false);}
                    k1++;
                }
                // All bytes from Level__ onward matched; UpdatePosition then tells whether another
                // entry follows.
                if (k1 == id.Length) { // Equals
                    ep = k0;
                    UpdatePosition = ep < BottomNodeItems.Count - 1;
                    return(true);
                }
            }
            return(false);
        }

        /// <summary>
        /// With a mask of 0xF0 at position 4, the bytes 0x3A and 0x3F both read as 0x30 and compare
        /// equal.
        /// </summary>
        private byte Read(int i, byte[] key) {
            if (ByteMasks == null || !ByteMasks.ContainsKey(i)) return(key[i]);
            byte r = (byte) (key[i] & ByteMasks[i]);
            return(r);
        }

        /// <summary>
        /// Renders the subtree for inspection: a dot for each empty slot, a two-digit hex label
        /// before each child, and one line per bottom entry.
        /// </summary>
        public string Print() {
            StringBuilder sB = new StringBuilder();
            Print(sB);
            return(sB.ToString());
        }
        /// <summary>
        /// Only this node's indent unit changes; children keep their own Tab.
        /// </summary>
        public string Print(string Tab__) { 
            Tab = Tab__;
            StringBuilder sB = new StringBuilder();
            Print(sB);
            return(sB.ToString());
        }

        private void Print(StringBuilder sB) {
            if (Level__ < TermLevel || NodeItems > 0) {
                bool ShowLevelPadding = true; string nn;
                for(int x= 0; x < ChildSlots; x++) {
                    if (Nodes[x] == null) {
                        if (ShowLevelPadding) {
                            sB.Append(Padding());
                            ShowLevelPadding = false;
                        }
                        sB.Append(".");
                        continue;
                    }
                    nn = x.ToString("x");
                    if (nn.Length == 1) nn = "0" + nn;
                    sB.Append("\r\n" + Padding() + nn + "\r\n");
                    Nodes[x].Print(sB);
                    ShowLevelPadding = true;
                }
            }
            else {
                foreach(LinkBase rec in BottomNodeItems) {
                    // Shows the routed prefix and the remaining ID bytes in hex, then the
                    // TargetOffset, the entry's page, its previous page and its IsActive flag.
                    sB.Append(Padding() + ToHex(rec.ID, 0, Level__ - 1) + ":" + ToHex(rec.ID, Level__) + " --> " + rec.TargetOffset + " (page: " + rec.Offset + ", prev page: " + rec.Revision + ", dirty: " + rec.IsActive + ")" + "\r\n");
                }
            }
        }

        /// <summary>
        /// Repeats Tab once per level, so the root gets no indent.
        /// </summary>
        private string Padding() {
            string s = "";
            for(int x = 0; x < Level__; x++) s += Tab;
            return(s);
        }

        /// <summary>
        /// Writes the lowest min(8, End - Start) bytes of value, least significant first, with End
        /// exclusive; 0x0102 into bytes 0..8 gives 02 01 00 00 00 00 00 00.
        /// </summary>
        public static void WriteLongLittleEndian(byte[] bytes, int Start, int End, long value) {
            int Length = (End - Start) >= 8 ? 8 : (End - Start);
            Array.Clear(bytes, Start, Length);
            for(int i = 0; i < 8 && i < Length; i++) {
                bytes[Start + i] = (byte) ((value >> (i * 8)) & 0xFF);
            }
        }

        /// <summary>
        /// Reads up to 8 bytes before End, least significant first and each treated as unsigned; 02
        /// 01 followed by zeros gives 258.
        /// </summary>
        public static long ReadLongLittleEndian(byte[] bytes, int Start, int End) {
            long value = 0;
            int i = 0;
            while(i < 8 && i + Start < End) {
                long part = bytes[Start + i];
                value += (part << (8 * i));
                i++;
            }
            return(value);
        }

        public static string ToHex(byte[] bytes, int Start) {
            return(ToHex(bytes, Start, bytes.Length - 1));
        }
        /// <summary>
        /// End is inclusive and clipped to the array; {0x0A, 0xFF} becomes "0aff".
        /// </summary>
        public static string ToHex(byte[] bytes, int Start, int End) {
            string s = "";
            for(int x = Start; x < bytes.Length && x <= End; x++) {
                string hex = bytes[x].ToString("x");		// lower case
                if (hex.Length == 1) hex = "0" + hex;
                s += hex;
            }
            return(s);
        }

        /// <summary>
        /// Parses two hex digits per byte; a string of odd length throws when Substring reaches its
        /// last single character.
        /// </summary>
        public static void FromHex(string ole, out byte[] id) {
            id = new byte[ole.Length / 2];
            for (int i = 0; i < ole.Length; i += 2) {
                string hexa = ole.Substring(i, 2);
                id[i / 2] = (byte)(int.Parse(hexa, System.Globalization.NumberStyles.HexNumber));
            }
        }

    }
}
