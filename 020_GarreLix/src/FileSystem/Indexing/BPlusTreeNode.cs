using System;
using System.IO;
using System.Threading;
using System.Text;
using System.Collections.Generic;
using BPlusTree=GarreLix.BPlusTree64;
using System.Configuration;

namespace GarreLix.FileSystem.Indexing
{
    /// <summary>
    /// In-memory tree of byte-array keys. Nodes below TermLevel are index nodes with one child slot
    /// per possible value of the key byte at their level. Nodes at or below TermLevel hold a sorted
    /// entry list until it grows past MaxEntries, and then they split into children too.
    /// </summary>
    public class BPlusTreeNode
    {
        private static int termLevelOverride = -1;
        /// <summary>
        /// An explicit override wins over the "TTTTermLevel" app setting. A missing or unparsable
        /// setting gives 3. Any value other than -1 counts as an override, so setting -1 brings
        /// back the configuration lookup.
        /// </summary>
        public static int TermLevel
        {
            get
            {
                if (termLevelOverride != -1)
                    return termLevelOverride;

                if (ConfigurationManager.AppSettings["TTTTermLevel"] == null)
                    return 3;

                int result;
                if (int.TryParse(ConfigurationManager.AppSettings["TTTTermLevel"], out result))
                    return result;

                return 3;
            }
            set
            {
                termLevelOverride = value;
            }
        }
        /// <summary>
        /// A leaf list may hold up to this many entries. Add hands the item to AddToLevel when a
        /// list is full, and AddToLevel splits a list once it holds more than this.
        /// </summary>
        public static int MaxEntries = 100;
        public enum NodeType
        {
            Data = 0,
            Index = 1
        }
        public const int
			EmptyValue = -1000, //value stored when only index nodes are loaded
			Fanout = 256; // 256= 16*16

        private int level = 0;
        public static void Configure(int termLevel)
        {
            TermLevel = termLevel;
        }
        public static void Configure(int termLevel, int maxEntries)
        {
            TermLevel = termLevel;
            MaxEntries = maxEntries;
        }
        /// <summary>
        /// Static, so one timestamp is shared by every tree in the process. A skip-if-unchanged
        /// load on one tree can be suppressed by a load on another.
        /// </summary>
        public static DateTime LastLoadedUtc;//used by LoadFile to reduce number of reads from file
        /// <summary>
        /// Non-root nodes forward to the root, so the whole tree shares one loading flag. While it
        /// is set, change tracking and dirty-page marking are skipped.
        /// </summary>
        bool IsLoading // a flag used for adding index nodes while loading
        {
            get
            {
                if (level == 0)
                    return isLoading;
                else return root.isLoading;
            }
            set
            {
                if (level == 0)
                    isLoading = value;
                else root.isLoading = value;
            }
        }
        /// <summary>
        /// Only the root owns the dictionary. Child nodes read the root's copy, and a set on a
        /// child has no effect.
        /// </summary>
        protected Dictionary<DataItem, bool> ChangedItems
        {
            get
            {
                if (level == 0)
                    return changedItems;
                return root.changedItems;
            }
            set
            {
                if (level == 0)
                    changedItems = value;
            }
        }
        /// <summary>
        /// These are only created for the root node. Code that uses them must run on the root,
        /// which Add and Delete enforce.
        /// </summary>
        protected Dictionary<DataItem, bool> AddedItems = null;
        protected Dictionary<DataItem, bool> DeletedItems = null;
        public Dictionary<long, bool> FreedPages = null;
        /// <summary>
        /// Page ids that must be rewritten on the next Save because a neighbouring entry changed.
        /// The dictionary is shared through the root.
        /// </summary>
        protected Dictionary<long, bool> DirtyPages
        {
            get
            {
                if (level == 0)
                    return dirtyPages;
                return root.dirtyPages;
            }
            set
            {
                if (level == 0)
                    dirtyPages = value;
            }
        }
        /// <summary>
        /// Per-byte-position masks applied to keys during SearchEntries comparisons. They are
        /// shared through the root.
        /// </summary>
        protected Dictionary<int, byte> KeyMasks
        {
            get
            {
                if (level == 0)
                    return keyMasks;
                return root.keyMasks;
            }
            set
            {
                if (level == 0)
                    keyMasks = value;
            }
        }
        /// <summary>
        /// Held through a WeakReference. If the parent is collected, this returns null and
        /// FindNextInParent stops climbing.
        /// </summary>
        public BPlusTreeNode Parent
        {
            get
            {
                if (parentRef == null)
                    return null;
                return parentRef.Target as BPlusTreeNode;
            }
            set
            {
                parentRef = value == null ? null : new WeakReference(value);
            }
        }
        protected BPlusTreeNode root = null;
        private int childCount = 0;
        private BPlusTreeNode[] children = null;

        private List<TreeEntry> entries = null;

        private string indent = "   ";
        private bool isLoading;
        private WeakReference parentRef;
        protected Dictionary<DataItem, bool> changedItems;
        protected Dictionary<long, bool> dirtyPages;
        protected Dictionary<int, byte> keyMasks;
        private Dictionary<int, Byte[]> threadRootIds = new Dictionary<int,byte[]>();
        private BPlusTree.PageStore pageStore = null;
        public bool KeepExisting = false;
        public bool ReadOnly = false;
        /// <summary>
        /// Traversal cursor kept separately for each managed thread. The getter throws
        /// KeyNotFoundException for a thread that has not yet set a cursor through GetFirstId,
        /// FindNextId or SeekTo.
        /// </summary>
        public byte[] ThreadRootId //last latched entry id
        { 
			get 
			{
                int threadId = Thread.CurrentThread.ManagedThreadId;
                lock (this)
                {
                    return threadRootIds[threadId];
                } 
			} 
			set
            {
                int threadId = Thread.CurrentThread.ManagedThreadId;
                lock (this)
                {
                    threadRootIds[threadId] = value;
                }
            } 
        }
        /// <summary>
        /// The root (level 0) creates the shared change-tracking dictionaries. Deeper nodes keep a
        /// reference to the root instead. The level decides whether the node starts with a child
        /// array or an entry list.
        /// </summary>
        private BPlusTreeNode(int nodeLevel, BPlusTreeNode rootNode)
        {
            level = nodeLevel;
            if (nodeLevel == 0)
            {
                ChangedItems = new Dictionary<DataItem, bool>();
                AddedItems = new Dictionary<DataItem, bool>();
                DeletedItems = new Dictionary<DataItem, bool>();
                DirtyPages = new Dictionary<long, bool>();
                root = null;
            }
            else
                root = rootNode;

            if (nodeLevel < TermLevel)
                children = new BPlusTreeNode[Fanout];
            else
                entries = new List<TreeEntry>();
        }
        
        #region API

        public BPlusTreeNode() : this(0, null) //index nodes
        {
        }
        public BPlusTreeNode(string path)
            : this(0, null)
        {
            LoadFile(path, false, false, false);
        }
        public BPlusTreeNode(string path, bool indexOnly)
            : this(0, null)
        {
            LoadFile(path, indexOnly, false, false);
        }
        /// <summary>
        /// creates a BPlusTree from a file stream
        /// </summary>
        /// <param name="stream">a persistent file stream (not a memory stream)</param>
        /// <returns>a B+ Tree </returns>
        public static BPlusTreeNode Create(FileStream stream)
        {
            return Create(stream, 0);
        }
        /// <summary>
        /// creates a BPlusTree from a file stream
        /// </summary>
        /// <param name="stream">a persistent file stream (not a memory stream)</param>
        /// <param name="offset">an adjustment to where the stream begins</param>
        /// <returns>a B+ Tree</returns>
        public static BPlusTreeNode Create(FileStream stream, long offset)
        {
            // The page store is attached after construction. The tree starts empty and nothing is
            // loaded.
            return new BPlusTreeNode()
            {
                pageStore = BPlusTree.PageStore._1440858907(stream, 65, offset)
            };
        }
        /// <summary>
        /// cretes a BPlusTree from a file stream
        /// </summary>
        /// <param name="stream">a persistent file stream (not a memory stream)</param>
        /// <returns>a B+ Tree</returns>
        public static BPlusTreeNode Open(FileStream stream, bool lazyLoad = false)
        {
            return Open(stream, 0, lazyLoad);
        }
        /// <summary>
        /// creates a BPlusTree from a file stream
        /// </summary>
        /// <param name="stream">a persistent file stream (not a memory stream)</param>
        /// <param name="offset">an adjustment to where the stream begins</param>
        /// <returns>a B+ Tree</returns>
        public static BPlusTreeNode Open(FileStream stream, long offset, bool lazyLoad = false)
        {
            // IsLoading is set around the load, so entries read from the store are not recorded as
            // added or changed. The LinkPointer entries used by LoadLazy are accepted while this
            // flag is set.
            BPlusTreeNode tree = new BPlusTreeNode();
            tree.pageStore = BPlusTree.PageStore.__1750317120(stream, offset);
            tree.IsLoading = true;
            if (!lazyLoad)
                tree.Load();
            else
                tree.LoadLazy();
            tree.IsLoading = false;
            return tree;
        }
        /// <summary>
        /// Initializes the b+ tree from a file system file.
        /// </summary>
        /// <param name="path">file path</param>
        /// <param name="indexOnly">when true, does not send the data rows and sends only index nodes</param>
        /// <param name="skipIfUnchanged">when true, avoids re-initializing if the file has not changed</param>
        /// <param name="clearFirst">when true clears the tree before initializing</param>
        public bool LoadFile(string path, bool indexOnly, bool skipIfUnchanged, bool clearFirst)
        {
            // When skipIfUnchanged is set and the file's last write time is not newer than the
            // static LastLoadedUtc, the method returns true without reading anything.
            FileInfo fileInfo = new FileInfo(path);
            if (skipIfUnchanged)
            {
                if (BPlusTreeNode.LastLoadedUtc >= fileInfo.LastWriteTimeUtc)
                    return true;
            }
            if (clearFirst)
                Clear();
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            bool result = LoadFile(fileStream, indexOnly);
            // The timestamp is recorded from the FileInfo taken before the read.
            LastLoadedUtc = fileInfo.LastWriteTimeUtc;
            fileStream.Close();
            fileStream = null;

            return result;
        }
        /// <summary>
        /// initializes the b+ tree (in memory) from a file; the file format must be known otherwise this must not be used. this is a temparory solution to get around bptree64 file format
        /// </summary>
        /// <param name="stream">stream to be loaded</param>
        /// <param name="indexOnly">when true, does not send the data rows and sends only index nodes</param>
        bool LoadFile(FileStream stream, bool indexOnly)
        {
            // The file is a sequence of records. Each record is one byte of id size, one flag
            // byte, the id bytes, and an 8-byte little-endian row location. A record with a
            // 16-byte id takes 16 + 10 = 26 bytes.
            long position = 0;
            long length = stream.Length;
            byte[] buffer = new byte[8];

            stream.Seek(0, SeekOrigin.Begin);
            while (position < length)
            {
                int idSize = stream.ReadByte();//id size
                int deleteFlag = stream.ReadByte();//delete bit
                int recordSize = idSize + 10; //1 + 1 + id size + 8
                byte[] id = new byte[idSize];
                stream.Read(id, 0, idSize);
                // An id made only of zero bytes marks the end of the records, so the rest of the
                // file is not read.
                if (IsEmptyId(id))
                {
                    break;
                }
                stream.Read(buffer, 0, 8); //row location in file
                long rowLocation = ReadLong(buffer, 0, 8);
                DataItem dataItem = new DataItem();
                dataItem.__91327990 = false;
                dataItem.ID = id;
                // In index-only mode, each item stores EmptyValue instead of its row location.
                if (indexOnly)
                    dataItem.__110965763 = EmptyValue;
                else
                    dataItem.__110965763 = rowLocation;
                this.Add(dataItem);

                position += recordSize;
            }
            return true;
        }
        /// <summary>
        /// An empty array counts as empty and returns true.
        /// </summary>
        bool IsEmptyId(byte[] id)
        {
            for (int i = 0; i < id.Length; i++)
            {
                if (id[i] != 0)
                    return false;
            }
            return true;
        }
        #region persistence

        /// <summary>
        /// saves the pending changes to the page store
        /// </summary>
        public void Flush()
        {
            // Without a page store there is nothing to write. Pending changes are kept and are not
            // cleared in that case.
            if (pageStore == null)
                return;
            Save();
            ClearPendingChanges();
        }
        /// <summary>
        /// rolls back the pending changes
        /// </summary>
        public void Abort()
        {
            // Rollback restores the tree contents first, and only then are the tracking sets
            // emptied. Clearing them first would leave nothing to restore.
            Rollback();
            ClearPendingChanges();
        }
        /// <summary>
        /// shuts down the page store and releases the nodes
        /// </summary>
        public void Shutdown()
        {
            if (pageStore != null)
            {
                pageStore.Shutdown();
                pageStore = null;
            }
            ReleaseChildren();
        }
        /// <summary>
        /// Frees the pages of the deleted and changed items
        /// </summary>
        private void ApplyPendingChanges()
        {
            Dictionary<long, bool> released = new Dictionary<long, bool>();
            foreach (KeyValuePair<DataItem, bool> item in this.DeletedItems)
            {
                DataItem dataItem = item.Key;
                if (dataItem._1994055320 != -1)
                    DirtyPages[dataItem._1994055320] = true;
                if (released.ContainsKey(dataItem.__433011465))
                    continue;
                if (dataItem.__433011465 != -1)
                {
                    pageStore.__1694883648(dataItem.__433011465);
                    released.Add(dataItem.__433011465, true);
                }
            }
            // FreedPages is reset only when there are changed items. Otherwise it keeps the
            // contents from the previous save.
            if (this.ChangedItems.Count > 0)
            {
                if (this.FreedPages == null)
                    this.FreedPages = new Dictionary<long, bool>();
                else
                    this.FreedPages.Clear();
            }
            released.Clear();
            foreach (KeyValuePair<DataItem, bool> item in this.ChangedItems)
            {
                DataItem dataItem = item.Key;
                if (this.GetItem(dataItem.ID) == dataItem)
                    this.Delete(dataItem.ID);
                if (dataItem._1994055320 != -1)
                    DirtyPages[dataItem._1994055320] = true;
                if (released.ContainsKey(dataItem.__433011465))
                    continue;
                if (dataItem.__433011465 != -1)
                {
                    pageStore.__1694883648(dataItem.__433011465);
                    released.Add(dataItem.__433011465, true);
                }
                if (dataItem.__110965763 != -1)
                    this.FreedPages[dataItem.__110965763] = true;
            }
        }
        /// rolls back the tree changes since the last save
        private void Rollback()
        {
            foreach (KeyValuePair<DataItem, bool> item in this.AddedItems)
            {
                DataItem dataItem = item.Key;
                this.Delete(dataItem.ID);
                this.DeletedItems.Remove(dataItem);
            }
            foreach (KeyValuePair<DataItem, bool> item in this.ChangedItems)
            {
                DataItem dataItem = item.Key;
                int index = -1;
                List<TreeEntry> list = null;
                this.Find(dataItem.ID, ref list, ref index);
                list[index] = dataItem;
            }
            foreach (KeyValuePair<DataItem, bool> item in this.DeletedItems)
            {
                DataItem dataItem = item.Key;
                this.Add(dataItem);
            }
        }
        /// <summary>
        /// Writes every entry in key order as a chain of pages. Each serialized record ends with 8
        /// bytes that link to the next entry's page. The first page is stored in __312635731, and
        /// -1 means the tree is empty. The cursor for the calling thread is moved by this walk.
        /// </summary>
        protected virtual void Save()
        {
            ApplyPendingChanges();
            this.ThreadRootId = GetFirstId();
            int index = -1;
            List<TreeEntry> list = null;
            DataItem dataItem = null;
            TreeEntry next;
            if (this.ThreadRootId != null && this.Find(this.ThreadRootId, ref list, ref index))
            {
                next = list[index];
                // A lazily loaded entry is replaced in its list by its materialized form before
                // its fields are used.
                if (next is LinkPointer)
                    list[index] = (next as LinkPointer).__1794326756();//convert to data type

                dataItem = list[index] as DataItem;
                if (dataItem.__433011465 == -1)
                    dataItem.__433011465 = pageStore.__645892116();//gets an empty spot in the file
                pageStore.__312635731 =dataItem.__433011465;
            }
            else
            {
                pageStore.__312635731 = -1;
                pageStore.__688893682();
                return;
            }
            long previousPage = -1;
            while (true)
            {
                // The back link is set to the page written in the previous iteration, which is -1
                // for the first entry.
                dataItem._1994055320 = previousPage;
                previousPage = dataItem.__433011465; //an uplink file address
                bool changed = false;
                byte[] key = null;
                // An entry is rewritten when it is flagged itself or when a neighbour change
                // marked its page dirty.
                bool isDirty = dataItem.__433011465 != -1 && DirtyPages.ContainsKey(dataItem.__433011465);
                string s;
                if (dataItem.__91327990 || isDirty)
                {
                   
                    changed = true;
                    dataItem.__91327990 = false;
                    key = dataItem.Serialize(1, 8, out s);
                    // The first byte of a record is written as 0. Load and LoadLazy only accept
                    // records whose first byte is 0.
                    key[0] = (byte)0;
                    if (s != "" && key == null)
                        continue;

                    if (isDirty)
                        DirtyPages.Remove(dataItem.__433011465);
                   
                }
                // Last entry: its trailing 8 bytes are cleared and it is linked to -1 so the chain
                // ends there.
                if ((this.GetNextId()) == null)
                {
                    if (changed)
                    {
                        long noPage = -1;
                        Array.Clear(key, key.Length - 8, 8);
                        BPlusTree.PageLinks.Store(noPage, key, key.Length - 8);
                        pageStore._45577279(previousPage, key, 0, key.Length);
                    }
                    
                    break;
                }
               
                index = -1;
                list = null;
                this.Find(ThreadRootId, ref list, ref index);

                next = list[index];
                if (next is LinkPointer)
                    next = list[index] = (next as LinkPointer).__1794326756();//convert to data type

                // The next entry has no page yet. It gets one now and is flagged, so the next
                // iteration writes it with its back link. The current entry must then be rewritten
                // so it points to the new page.
                if (next.__433011465 == -1)
                {
                    next.__433011465 = pageStore.__645892116();//gets an empty spot in the file
                    (next as DataItem).__91327990 = true;//mark the node dirty so i can add the prev file pointer
                    changed = true;
                    if (key == null)
                    {
                        key = dataItem.Serialize(1, 8, out s);
                        key[0] = (byte)0;
                    }
                }
                if (changed)
                {
                    // The link to the next page fills the last 8 bytes of the record.
                    Array.Clear(key, key.Length - 8, 8);
                    BPlusTree.PageLinks.Store(next.__433011465, key, key.Length - 8);
                    pageStore._45577279(previousPage, key, 0, key.Length);
                }
                dataItem = next as DataItem;
            }
            pageStore.__688893682();
        }
        /// <summary>
        /// Initialize the b+ tree from a BPlusTree64
        /// </summary>
        protected virtual void Load()
        {
            // Follows the page chain from the head stored in the page store until a link of -1.
            // Each entry is rebuilt with its own page and its predecessor's page, and is not
            // flagged.
            long page = pageStore.__312635731;
            long previousPage = -1;
            while (page != -1)
            {
                byte[] key = pageStore.__100811893(page);
                DataItem item = DataItem._166162991(key, 0);
                if (item == null)
                {
                    // A null result means the record could not be turned into an item, so loading
                    // stops with an exception.
                    throw new Exception("Either the file is corrupted or the data type is nto registered");
                }
                if (key[0] == 0)
                {

                    string s;
                    item.__2082696287(key, 1, out s);
                    item.__433011465 = page;
                    item._1994055320 = previousPage;
                    item.__91327990 = false;
                    this.Add(item);
                    previousPage = page;
                    page = BPlusTree.PageLinks.__1196706103(key, key.Length - 8);
                }
            }
        }
        /// <summary>
        /// Same walk as Load, but it stores LinkPointer placeholders tied to the page store. They
        /// are materialized on first access elsewhere in this class.
        /// </summary>
        protected virtual void LoadLazy()
        {
            long page = pageStore.__312635731;
            long previousPage = -1;
            while (page != -1)
            {
                byte[] key = pageStore.__100811893(page);
                LinkPointer item = new LinkPointer();
                item._1806502795 = pageStore;
                if (key[0] == 0)
                {

                    string s;
                    item.__2082696287(key, 1, out s);
                    item.__433011465 = page;
                    this.Add(item);
                    previousPage = page;
                    page = BPlusTree.PageLinks.__1196706103(key, key.Length - 8);
                }
            }
        }
        /// <summary>
        /// clears the containers that participate in save
        /// </summary>
        private void ClearPendingChanges()
        {
            AddedItems.Clear();
            ChangedItems.Clear();
            DeletedItems.Clear();
            DirtyPages.Clear();
        }
        #endregion persistence
        /// <summary>
        /// sets a byte mask on the byte at the given index in the key array
        /// </summary>
        /// <param name="index"></param>
        /// <param name="mask"></param>
        public void SetKeyMask(int index, byte mask)
        {
            // The mask dictionary is created on first use. A later call for the same index
            // replaces the earlier mask.
            if (KeyMasks == null)
                KeyMasks = new Dictionary<int, byte>();
            KeyMasks[index] = mask;
        }
        /// <summary>
        /// adds an item to the tree if the root node is given otherwise adds the item to a leaf node (sublevel node)
        /// </summary>
        /// <param name="item">item</param>
        public void Add(TreeEntry item)
        {
            if (ReadOnly && !IsLoading)
                throw new Exception("Items can not be added to the read only tree!");
            if (level != 0)
                throw new Exception("Add an item to the root node!");

            if (!IsLoading && item is LinkPointer)
                throw new Exception("Adding a link pointer is not allowed!");
            int index = -1;
            List<TreeEntry> list = null;
            // Existing key: with KeepExisting the call does nothing. Otherwise the entry is
            // replaced in place. The old item is recorded as changed only when its id differs in
            // length or in any byte from the new item's id.
            if (this.Find(item.ID, ref list, ref index) == true)
            {
                if (KeepExisting)
                    return;
                TreeEntry existing = null;
                if (!IsLoading)
                {
                    existing = list[index];
                    if (existing is LinkPointer)
                        existing = (existing as LinkPointer).__1794326756();
                }
                list[index] = item;
                if (!IsLoading)
                {
                    if ((existing.ID.Length != item.ID.Length))
                        ChangedItems[existing as DataItem] = true;
                    else
                    {
                        bool differs = false;
                        for (int i = 0; i < existing.ID.Length; i++)
                        {
                            differs = existing.ID[i] != item.ID[i];
                            if (differs)
                                break;
                        }
                        if (differs)
                            ChangedItems[existing as DataItem] = true;
                    }
                }
                return;
            } 
            else if (index != -1) //binary search failed
            {
                // A full list sends the item through AddToLevel, which may split the node.
                if (list.Count < MaxEntries)
                {
                    if (index < list.Count - 1)
                        list.Insert(index + 1, item);//index is one less than where the item needs to be inserted
                    else
                        list.Add(item);
                    //if the added item is in the middle the next item should become dirty
                    if (!IsLoading)
                    {
                        TreeEntry previous = list[index];
                        if (previous.__433011465 != -1)
                            DirtyPages[previous.__433011465] = true;//flags the page as dirty
                    }
                } 
                else 
                    AddToLevel(item);
                
                if (!IsLoading)
                    AddedItems[item as DataItem] = true;
                return;            
            }
            else
            {
                // No list was reached, or every entry in the list is greater than the item. When
                // the item is put at the front, the page in the old first entry's back link is
                // marked dirty.
                if (list == null)
                    AddToLevel(item);
                else
                    if (list.Count > 0) //all items are greater than the new item
                    {
                        if (list.Count < MaxEntries)
                        {
                            list.Insert(0, item);
                            TreeEntry next = list[1];
                            if (next is LinkPointer)
                                next = (next as LinkPointer).__1794326756();
                            if ((next as DataItem)._1994055320 != -1)
                                DirtyPages[(next as DataItem)._1994055320] = true;//flags the page as dirty
                        } 
                        else 
                            AddToLevel(item);
                    }
                    else
                    {
                        list.Add(item);
                    }
                if (!IsLoading)
                    AddedItems[item as DataItem] = true;
                return;
            }
        }
        /// <summary>
        /// adds an item to the tree at a lower level
        /// </summary>
        /// <param name="item"></param>
        void AddToLevel(TreeEntry item)
        {
            if (item is LinkPointer && (item as LinkPointer)._612131598 == null)
                throw new Exception("The added link pointer is not persisted yet.");


            if ((level < TermLevel) || (childCount > 0))
            {
                byte[] id = item.ID;
                int slot = id[level];
                BPlusTreeNode child = (children != null ? children[slot] : null);
                if (child == null)
                {
                    if (level == 0)
                        child = new BPlusTreeNode(level + 1, this);
                    else
                        child = new BPlusTreeNode(level + 1, root);
                    child.Parent = this;
                    if (children == null)
                        children = new BPlusTreeNode[Fanout];
                    children[slot] = child;
                    childCount++;
                    int index = -1;
                    if (!IsLoading)
                    {
                        List<TreeEntry> list = this.FindPreviousEntries(slot, ref index);
                        if (list != null)
                        {
                            TreeEntry existing = list[index];
                            if (existing.__433011465 != -1)
                                DirtyPages[existing.__433011465] = true;//flags the page as dirty

                        }
                    }
                }
                child.AddToLevel(item);
                if (!IsLoading)
                {
                    if (child.entries != null && child.entries.Count == 1)
                    {
                        int index = -1;
                        List<TreeEntry> list = this.FindPreviousEntries(slot, ref index);
                        if (list != null)
                        {
                            TreeEntry existing = list[index];
                            if (existing.__433011465 != -1)
                                DirtyPages[existing.__433011465] = true;//flags the page as dirty

                        }
                    }
                }
            }
            else
            {
                // Leaf list insert, using the same lower-neighbour rules as Add.
                if (entries == null)
                {
                    entries = new List<TreeEntry>();
                    entries.Add(item);
                }
                else
                {
                    int index = -1;
                    if (this.SearchEntries(item.ID, ref index) == false)
                    {
                        if (index != -1)
                        {
                            if (index < entries.Count - 1)
                                entries.Insert(index + 1, item);//index is one less than where the item needs to be inserted
                            else
                                entries.Add(item);
                            //if the added item is in the middle the next item should become dirty
                            if (!IsLoading)
                            {
                                TreeEntry previous = entries[index];
                                if (previous.__433011465 != -1)
                                    DirtyPages[previous.__433011465] = true;//flags the page as dirty

                            }

                        }
                        else if (entries.Count > 0)//all items are greater than the new item 
                        {
                            entries.Insert(0, item);
                            if (!IsLoading)
                            {
                                TreeEntry next = entries[1];
                                if (next is LinkPointer)
                                    next = (next as LinkPointer).__1794326756();
                                if ((next as DataItem)._1994055320 != -1)
                                    DirtyPages[(next as DataItem)._1994055320] = true;//flags the page as dirty

                            }

                        }
                        else
                            entries.Add(item);
                    }
                    else
                    {
                        // Replacing an existing key records the old item as changed. The old item
                        // is looked up only while loading.
                        if (!KeepExisting)
                        {
                            TreeEntry existing = null;
                            if (IsLoading)
                            {
                                existing = entries[index];
                                if (existing is LinkPointer)
                                    existing = (existing as LinkPointer).__1794326756();
                            }
                            entries[index] = item;
                            if (!IsLoading)
                                ChangedItems[existing as DataItem] = true;

                        }
                    }
                }
                // Split: every entry is redistributed by its byte at this level into new children,
                // and this node's list is dropped. For a new child, childCount is raised around
                // its first AddToLevel call, so that call takes the child's index branch.
                if (entries.Count > MaxEntries)
                {
                    children = new BPlusTreeNode[Fanout];
                    foreach (TreeEntry entry in entries)
                    {
                        int slot = entry.ID[level];
                        if (children[slot] == null)
                        {
                            BPlusTreeNode child = new BPlusTreeNode(level + 1, root);
                            child.Parent = this;
                            children[slot] = child;
                            childCount++;
                            children[slot].childCount++;
                            children[slot].AddToLevel(entry);
                            children[slot].childCount--;
                        }
                        else
                            children[slot].AddToLevel(entry);
                    }
                    entries.Clear();
                    entries = null;
                }
            }
        }
        /// <summary>
        /// determines whether the node was populated by data items
        /// </summary>
        /// <returns></returns>
        public bool HasEntries()
        {
            // A node with no list, or one that has children, counts as having entries if it
            // has any children.
            if (entries == null || childCount > 0)
                return childCount > 0;
            return entries.Count > 0;
        }
        /// <summary>
        /// deletes the item with the key specified.
        /// </summary>
        /// <param name="key"></param>
        public void Delete(string key)
        {
            byte[] id;
            FromHexString(key, out id);
            Delete(id);
        }
        /// <summary>
        /// deletes the item with the key specified.
        /// </summary>
        /// <param name="id"></param>
        public void Delete(byte[] id)
        {
            if (ReadOnly)
                throw new Exception("Items can not be deleted from the read only tree!");
            if (level != 0)
                throw new Exception("Delete an item through the root node!");

            bool merge = false;
            List<TreeEntry> list = null;
            int index = -1;
            if (Find(id, ref list, ref index) == true)
            {
                TreeEntry entry = list[index];
                if (entry == null)
                    throw new Exception("Something is wrong");
                DeleteFromLevel(id, ref merge);

                if (entry is LinkPointer)
                    entry = (entry as LinkPointer).__1794326756();
                DeletedItems[entry as DataItem] = true;
            }
        }
        /// <summary>
        /// Removes the id from its leaf. merge becomes true when the leaf is left with at most one
        /// entry.
        /// </summary>
        void DeleteFromLevel(byte[] id, ref bool merge)
        {
            if ((level < TermLevel) || (childCount > 0))
            {
                int slot = id[level];
                BPlusTreeNode child = children[slot];
                if (child == null)
                    return;
                child.DeleteFromLevel(id, ref merge);
                bool hasEntries = child.HasEntries();
                // Empty children are unlinked so that traversal and HasEntries skip them.
                if (!hasEntries)
                {
                    children[slot] = null;
                    childCount--;
                }
                // Only nodes at or below TermLevel fold back. If every child is a leaf and
                // together they hold fewer than MaxEntries entries, the entries are copied back
                // into this node's list in slot order and the children are dropped. The merge
                // request is consumed at this level, so ancestors do not fold.
                if (merge && level >= TermLevel)
                {
                    int count = 0;//number of entries in this and containing nodes
                    bool allLeaves = true;
                    for (int item = 0; (item < Fanout) && allLeaves; item++)
                    {
                        if (children[item] != null)
                        {
                            child = children[item];
                            allLeaves = child.childCount == 0;
                            if (allLeaves)
                                count += child.entries.Count;
                        }
                    }
                    if (allLeaves && count < MaxEntries)
                    {
                        if (entries == null)
                            entries = new List<TreeEntry>();
                        else
                            entries.Clear();
                        for (int item = 0; item < Fanout; item++)
                        {
                            child = children[item];
                            if (child == null)
                                continue;
                            for (int item2 = 0; item2 < child.entries.Count; item2++)
                                entries.Add(child.entries[item2]);
                            children[item] = null;
                        }
                        children = null;
                        childCount = 0;
                    }
                }
                merge = false;
            }
            else
            {
                int index = -1;
                SearchEntries(id, ref index);
                if (index != -1)
                {
                    TreeEntry entry = entries[index];
                    if (entry is LinkPointer)
                        entry = (entry as LinkPointer).__1794326756();
                    if ((entry as DataItem)._1994055320 != -1)
                        DirtyPages[(entry as DataItem)._1994055320] = true;//flags the page as dirty
                    entries.RemoveAt(index);
                }
                merge = entries.Count <= 1;
            }
        }
        /// <summary>
        /// clears the tree
        /// </summary>
        public void Clear()
        {
            if (level != 0)
                throw new Exception("Clear the tree through the root node!");
            ClearLevel();
        }
        /// <summary>
        /// clears the tree
        /// </summary>
        void ClearLevel()
        {
            if ((level < TermLevel) || (childCount > 0))
            {
                for (int item = 0; item < Fanout; item++)
                {
                    if (children[item] != null)
                    {
                        children[item].ClearLevel();
                        children[item] = null;
                    }
                }
                childCount = 0;
                if (level >= TermLevel)
                {
                    if (children != null)
                    {
                        entries = new List<TreeEntry>();
                        children = null;
                        childCount = 0;
                    }
                }
            }
            else
            {
                entries.Clear();

                if (level >= TermLevel)
                {
                    entries = null;
                    children = new BPlusTreeNode[Fanout];
                }
            }

        }

       
        /// <summary>
        /// Detaches the tree stream
        /// </summary>
        public void DetachPageStore()
        {
            pageStore = null;
        }
        /// <summary>
        /// clears the tree
        /// </summary>
        public void ReleaseChildren()
        {
            ReleaseLevel();
        }
        /// <summary>
        /// reset all containers
        /// </summary>
        void ReleaseLevel()
        {
            // Drops every child array and list. After this, the node has no children array and no
            // list.
            if ((level < TermLevel) || (childCount > 0))
            {
                for (int item = 0; item < Fanout; item++)
                {
                    if (children[item] != null)
                    {
                        children[item].ReleaseLevel();
                        children[item] = null;
                    }
                }
                children = null;
            }
            else
            {
                entries.Clear();
                entries = null;
            }
        }


        /// <summary>
        /// Searches the specified key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns>determines if an item is in the tree</returns>
        public bool Search(string key)
        {
            if (level != 0)
                throw new Exception("Search an item through the root node!");
            byte[] id;
            FromHexString(key, out id);
            return Search(id);
        }

        /// <summary>
        /// Searches the specified key.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>determines if an item is in the tree</returns>
        public bool Search(byte[] id)
        {
            if (level != 0)
                throw new Exception("Search an item through the root node!");

            return Find(id);
        }
        /// <summary>
        /// If an item is in the tree retrives its object otherwise returns null
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataItem GetItem(byte[] id)
        {
            if (level != 0)
                throw new Exception("Search an item through the root node!");
            List<TreeEntry> list = null;
            int index = -1;
            if (Find(id, ref list, ref index) == true)
            {
                TreeEntry existing = list[index];
                if (existing is LinkPointer)
                    existing = (existing as LinkPointer).__1794326756();
                return existing as DataItem;
            }
            return null;
        }
        /// <summary>
        /// If an item is in the tree retrives its object otherwise returns the next
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public DataItem TryGetItem(string key, out bool found)
        {
            byte[] id;
            FromHexString(key, out id);
            return TryGetItem(id, out found);
        }
        /// <summary>
        /// If an item is in the tree retrives its object otherwise returns the next
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataItem TryGetItem(byte[] id, out bool found)
        {
            found = false;
            if (level != 0)
                throw new Exception("Search an item through the root node!");
            List<TreeEntry> list = null;
            int index = -2;
            found = Find(id, ref list, ref index);
            if (index != -1)
            {
                TreeEntry item = list[index];
                if (item is LinkPointer)
                    item = (item as LinkPointer).__1794326756();
                return item as DataItem;
            }
            return null;
        }
        /// <summary>
        /// should only be called on the root node
        /// Gets the first element of the b+ tree
        /// </summary>
        /// <returns></returns>
        public byte[] GetFirstId()
        {
            TreeEntry entry;
            return GetFirstId(out entry);
        }
        /// <summary>
        /// should only be called on the root node
        /// Gets the first element of the b+ tree
        /// </summary>
        /// <returns></returns>
        public byte[] GetFirstId(out TreeEntry entry)
        {
            if (level != 0)
                throw new Exception("Search an item through the root node!");
            for (int item = 0; item < Fanout; item++)
            {
                if (children[item] != null)
                {
                    // The first id is also stored as this thread's cursor, so GetNextId can
                    // continue from it.
                    ThreadRootId = children[item].GetFirstIdInLevel(out entry);
                    return ThreadRootId;
                }
            }
            entry = null;
            return null;
        }
        /// <summary>
        /// finds the first element below this node
        /// </summary>
        /// <returns></returns>
        byte[] GetFirstIdInLevel(out TreeEntry entry)
        {
            entry = null;
            if ((level < TermLevel) || (childCount > 0))
            {
                for (int item = 0; item < Fanout; item++)
                {
                    if (children[item] != null)
                        return children[item].GetFirstIdInLevel(out entry);
                }
                return null;
            }
            else
            {
                if (entries.Count == 0)
                    return null;
                entry = entries[0];
                // Leaves are sorted, so the first entry is the smallest id below this node.
                return entry.ID; //if multiple dup keys use the index after
            }
        }
        /// <summary>
        /// finds the b+ tree element that its key is closest but greater than the key given
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public byte[] FindNextId(byte[] id)
        {
            TreeEntry entry;
            return FindNextId(id, out entry);
        }
        /// <summary>
        /// finds the b+ tree element that its key is closest but greater than the key given
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public byte[] FindNextId(byte[] id, out TreeEntry entry)
        {
            entry = null;
            if (level != 0)
                throw new Exception("Search an item through the root node!");
            // Scans slots from the id's own byte upward. Only the matching slot is searched for a
            // successor. Any later slot just gives its first id.
            int slot = id[level];
            for (int item = slot; item < Fanout; item++)
            {
                if (children[item] != null)
                {
                    if (slot == item)
                        ThreadRootId = children[item].FindNextIdInLevel(id, out entry);
                    else
                        ThreadRootId = children[item].GetFirstIdInLevel(out entry);
                    return ThreadRootId;
                }
            }
            return null;
        }

        byte[] FindNextIdInLevel(byte[] id, out TreeEntry entry)//find key do not include
        {
            entry = null;
            if ((level < TermLevel) || (childCount > 0))
            {
                int slot = id[level];
                for (int item = slot; item < Fanout; item++)
                {
                    if (children[item] != null)
                    {
                        if (slot == item)
                            return children[item].FindNextIdInLevel(id, out entry);

                        return children[item].GetFirstIdInLevel(out entry);
                    }
                }
                return null;
            }
            else
            {
                int index = -1;
                bool hasGreater;
                bool matched = SearchEntries(id, ref index, out hasGreater);
                if (!matched)
                {
                    if (!hasGreater)
                    {
                        // Nothing greater is in this leaf. The search continues in later siblings
                        // through the parent chain only when index points at the last entry.
                        if (index == entries.Count - 1)
                            return FindNextInParent(id, out entry);
                        return null;
                    }
                    entry = entries[index + 1];
                    return entry.ID;
                }
                else
                {
                    bool foundNext = false;
                    while (index < entries.Count - 1)
                    {
                        entry = entries[++index];
                        // Entries whose id length differs from the search id are skipped.
                        if (entry.ID.Length == id.Length) //skip duplicates
                        {
                            foundNext = true;
                            break;
                        }
                    }
                    if (foundNext)
                        return entry.ID;

                    if (index == entries.Count - 1)
                        return FindNextInParent(id, out entry);
                }
                return null;
            }
        }

        /// <summary>
        /// finds the b+ tree element that its key is equal or closest but greater than the key given
        /// </summary>
        /// <param name="key"></param>
        public void SeekTo(string key)
        {
            SeekTo(key, false);
        }
        /// <summary>
        /// finds the b+ tree element that its key is equal or closest but greater than the key given
        /// </summary>
        /// <param name="key"></param>
        /// <param name="useNearest"></param>
        public void SeekTo(string key, bool useNearest)
        {
            if (level != 0)
                throw new Exception("Search an item through the root node!");
            byte[] id;
            FromHexString(key, out id);
            SeekTo(id, useNearest);
        }
        /// <summary>
        /// finds the b+ tree element that its key is equal or closest but greater than the key given
        /// </summary>
        /// <param name="id"></param>
        public void SeekTo(byte[] id)
        {
            SeekTo(id, false);
        }
        /// <summary>
        /// finds the b+ tree element that its key is equal or closest but greater than the key given
        /// </summary>
        /// <param name="id"></param>
        /// <param name="useNearest"></param>
        public void SeekTo(byte[] id, bool useNearest)
        {
            if (level != 0)
                throw new Exception("Search an item through the root node!");
            int index = -1;
            List<TreeEntry> list = null;
            long value = -1;
            TreeEntry entry;
            // A lazily loaded match is replaced in its list, and its value is read from the
            // materialized entry.
            if (Find(id, ref list, ref index) == true)
            {
                entry = list[index];
                if (entry is LinkPointer)
                    list[index] = entry = (entry as LinkPointer).__1794326756();
                value = (entry as DataItem).__110965763;
            }

            // A match with a stored value of -1 is handled like a miss.
            if (value != -1)
                ThreadRootId = id;
            else
            {
                if (useNearest)
                {
                    // With useNearest, the cursor moves to the first entry above the key. That is
                    // the list's first entry, the entry after the lower neighbour, or the result
                    // of FindNextId when the list is used up. Without useNearest, a miss throws.
                    if (index == -1)
                    {
                        if (list == null || list.Count == 0)
                            ThreadRootId = FindNextId(id);
                        else
                        {
                            entry = list[0];
                            ThreadRootId = entry.ID;
                        }
                    }
                    else if (index < list.Count - 1)
                    {
                        entry = list[index + 1];
                        ThreadRootId = entry.ID;
                    }
                    else
                        ThreadRootId = FindNextId(id);
                }
                else
                    throw new Exception("The starting key does not exist!");
            }
        }
        /// <summary>
        /// Gets the next entry. Make sure you first call GetFirstId() to set current to the first node.
        /// </summary>
        /// <returns></returns>
        public byte[] GetNextId()
        {
            TreeEntry entry;
            return GetNextId(out entry);
        }
        /// <summary>
        /// Gets the next entry. Make sure you first call GetFirstId() to set current to the first node.
        /// </summary>
        /// <returns></returns>
        public byte[] GetNextId(out TreeEntry entry)
        {
            // Advances this thread's cursor past the current id. The result is null at the end,
            // and the cursor then becomes null as well.
            ThreadRootId = FindNextIdInLevel(ThreadRootId, out entry); //finds the first id that is greater than the current
            return ThreadRootId;
        }
        /// <summary>
        /// Descend method
        /// </summary>
        byte[] FindNextIdFrom(byte[] id, ref bool found, out TreeEntry entry)//find key should be called only by owner (not links)
        {
            found = false;
            entry = null;
            if ((level < TermLevel) || (childCount > 0))
            {
                int slot = id[level];
                byte[] result = null;
                while (found == false)
                {
                    BPlusTreeNode child = null;
                    while (child == null && slot < Fanout)
                        child = children[slot++];
                    found = child != null;
                    if (!found)
                        return null;//chances are too small that the result will get an item
                    result = child.FindNextIdFrom(id, ref found, out entry);
                    if (result == null && slot < Fanout)
                    {
                        child = children[slot++];
                        while (child == null && slot < Fanout)
                            child = children[slot++];
                        found = child != null;
                        if (!found)
                            return null;
                        result = child.GetFirstIdInLevel(out entry);
                        found = result != null;
                        if (!found)
                            return null;
                    }
                }
                return result;
            }
            else
            {
                int index = -1;
                bool hasGreater;
                bool matched = SearchEntries(id, ref index, out hasGreater);

                if (!matched)
                {
                    //exact key was not found and the least item is greater than the key 
                    if (!hasGreater)
                    {
                        if (index == entries.Count - 1)
                            return FindNextInParent(id, out entry);
                        return null;
                    }
                    entry = entries[index + 1];
                    return entry.ID;
                }
                else
                {
                    while (index < entries.Count - 1)
                    {
                        entry = entries[++index];
                        if (entry.ID.Length == id.Length) //skip duplicates
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                        return entry.ID;

                    if (index == entries.Count - 1)
                        return FindNextInParent(id, out entry);
                }
                    return null;                
            }
        }
        /// <summary>
        /// Descend method
        /// </summary>
        byte[] FindNextInParent(byte[] id, out TreeEntry entry)
        {
            entry = null;
            // Climbs the ancestors and takes the first non-empty slot after the id's byte at each
            // level. The first id of that subtree is the successor.
            BPlusTreeNode pn = Parent; //parent node
            while (pn != null)
            {
                int slot = -1;
                for (int x = id[pn.level] + 1; x < Fanout; x++)
                {
                    if (pn.children[x] != null)
                    {
                        slot = x;
                        break;
                    }
                }
                if (slot != -1)
                    return pn.children[slot].GetFirstIdInLevel(out entry);
                if (pn.Parent != null)
                    pn = pn.Parent;
                else
                    return null;
            }
            return null;
        }
        /// <summary>
        /// Descend method
        /// </summary>
        bool Find(byte[] id)
        {
            int index = -1;
            List<TreeEntry> co = null;

            return Find(id, ref co, ref index);
        }
        /// <summary>
        /// Descend method. Ancestor method
        /// </summary>
        /// <param name="id"></param>
        /// <param name="list"></param>
        /// <param name="index">when -2 and the id is not found, the closest lower entries are returned; otherwise it is the
        /// search result index of the matching or closest lower element</param>
        /// <returns></returns>
        bool Find(byte[] id, ref List<TreeEntry> list, ref int index)
        {
            if ((level < TermLevel) || (childCount > 0))
            {
                int slot = id[level];
                BPlusTreeNode child = children[slot];
                
                // The -2 sentinel asks for the last entry before the missing slot when there is no
                // exact match.
                bool nearest = index == -2; 
                if (child == null)
                {
                    if (nearest)
                        list = FindPreviousEntries(slot, ref index);

                    return false;
                }
                bool found = child.Find(id, ref list, ref index);
                
                if (!found && index == -1 && nearest)
                    list = FindPreviousEntries(slot, ref index);
                
                return found;
            }
            else
            {
                bool found = SearchEntries(id, ref index);
                list = entries;
                return found;
            }
        }
        /// <summary>
        /// Descend method
        /// </summary>
        /// <param name="slot"></param>
        /// <returns></returns>
        List<TreeEntry> FindPreviousEntries(int slot, ref int index)
        {
            // Walks slots below the given one from high to low and returns the last list of the
            // first non-empty subtree, with index on its last entry. Otherwise index is -1 and the
            // result is null.
            while (slot > 0)
            {
                BPlusTreeNode child = children[--slot];
                if (child != null)
                {
                    List<TreeEntry> result = child.GetLastEntries(ref index);
                    if (result != null)
                        return result;
                }
            }
            index = -1;
            return null;
        }
        /// <summary>
        /// Descend method
        /// </summary>
        /// <returns></returns>
        List<TreeEntry> GetLastEntries(ref int index)
        {
            if ((level < TermLevel) || (childCount > 0))
            {
                int slot = Fanout;
                while (slot > 0)
                {
                    BPlusTreeNode child = children[--slot];
                    if (child != null)
                    {
                        List<TreeEntry> result = child.GetLastEntries(ref index);
                        if (result != null)
                            return result;
                    }
                }
                return null;

            }
            else
            {
                index = entries.Count - 1;
                return entries;
            }
        }
        /// <summary>
        /// Descend method
        /// </summary>
        /// <param name="id"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        bool SearchEntries(byte[] id, ref int index)
        {
            bool isGreater;
            return SearchEntries(id, ref index, out isGreater);
        }
        /// <summary>
        /// Descend method
        /// </summary>
        /// <param name="id"></param>
        /// <param name="index"></param>
        /// <param name="isGreater">determines if the array element is greater or not</param>
        /// <returns></returns>
        bool SearchEntries(byte[] id, ref int index, out bool isGreater)
        {
            // Searches a sorted leaf starting at byte `level`. Bytes before that position are
            // already fixed by the path to this node. A false result leaves index on the closest
            // lower entry, or -1 when every entry is greater. isGreater says whether a larger
            // entry follows.
            isGreater = false;
            int start = 0;
            int position = level;
            int end = entries.Count;
            if (end == 0)
            {
                index = -1;
                return false;
            }
            TreeEntry first = entries[0], last = entries[end - 1];

            // Quick range check on the first differing byte against the first and last entries.
            if (level < id.Length)
            {
                if (id[position] < first.ID[position])
                {
                    index = -1;
                    return false;
                }
                else if (id[position] > last.ID[position])
                {
                    index = end - 1;
                    return false;
                }    
            }

            while (start < end)
            {
                TreeEntry itm = entries[start];
                // Entries whose id length differs from the search id are skipped.
                if (id.Length != itm.ID.Length)
                {
                    start++;
                    continue;
                }

                int u = position;
                while (u < itm.ID.Length)
                {
                    // Bytes are compared after the masks from SetKeyMask are applied.
                    byte prevItemByte = GetMaskedByte(u - 1, itm.ID);
                    byte itemByte = GetMaskedByte(u, itm.ID);
                    byte prevIdByte = GetMaskedByte(u - 1, id);
                    byte idByte = GetMaskedByte(u, id);
                    if (itemByte < idByte)
                    {
                        while (itemByte < idByte)
                        {
                            if (start == end - 1)
                            {
                                index = start;
                                return false;
                            }
                            itm = entries[++start];
                            prevItemByte = GetMaskedByte(u - 1, itm.ID);
                            itemByte = GetMaskedByte(u, itm.ID);

                            if (itemByte > idByte || prevItemByte > prevIdByte)
                            {
                                isGreater = true;
                                index = start - 1;//nomatch
                                return false;
                            }
                        }
                    }
                    else if (itemByte > idByte)
                    {
                        index = start - 1;
                        isGreater = true;
                        return false;
                    }
                    u++;
                }
                if (u == id.Length)
                {
                    index = start;
                    isGreater = index < entries.Count - 1;
                    return true;//match
                }

            }
            return false;
        }
        /// <summary>
        /// gets a masked byte
        /// </summary>
        /// <param name="index"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        byte GetMaskedByte(int index, byte[] data)
        {
            // Positions without a mask compare their raw byte.
            if (KeyMasks == null || KeyMasks.ContainsKey(index) == false)
                return data[index];
            byte o = (byte)(data[index] & KeyMasks[index]);
            return o;
        }
        /// <summary>
        /// Prints size of the tree in terms of the number of elements
        /// </summary>
        public string Print()
        {
            StringBuilder sb = new StringBuilder();
            PrintLevel(sb);
            return sb.ToString();
        }
        /// <summary>
        /// Prints size of the tree in terms of the number of elements
        /// </summary>
        public string Print(string indentText)
        {
            indent = indentText;
            StringBuilder sb = new StringBuilder();
            PrintLevel(sb);
            return sb.ToString();
        }
        void PrintLevel(StringBuilder builder)
        {
            if ((level < TermLevel) || (childCount > 0))
            {
                bool startDots = true;
                for (int item = 0; item < Fanout; item++)
                {
                    // Each run of empty slots is printed as dots. A used slot prints its two-digit
                    // hex value and then its subtree.
                    if (children[item] == null)
                    {
                        if (startDots)
                        {
                            builder.Append(GetIndent());
                            startDots = false;
                        }
                        builder.Append(".");
                    }
                    else
                    {

                        string s = item.ToString("x");
                        //if one digit then prefix i.e 2--> 02
                        if (s.Length == 1)
                            s = "0" + s;
                        builder.Append("\r\n" + GetIndent() + s + "\r\n");
                        children[item].PrintLevel(builder);
                        startDots = true;
                    }
                }
            }
            else
            {
                foreach (DataItem item in entries)
                {
                    // The id is printed in two parts: the bytes before `level`, then the bytes
                    // from `level` on.
                    builder.Append(GetIndent() + ToHexString(item.ID, 0, level - 1) + ":" + ToHexString(item.ID, level) + " --> " + item.__110965763 + " (page: " + item.__433011465 + ", prev page: " + item._1994055320 + ", dirty: " + item.__91327990 + ")" + "\r\n");
                }
            }
        }
        string GetIndent()
        {
            string result = "";
            for (int i = 0; i < level; i++)
                result += indent;
            return result;
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// writes a long value into the array in little-endian byte order
        /// </summary>
        /// <param name="data"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="value"></param>
        public static void WriteLong(byte[] data, int start, int end, long value)
        {
            // At most 8 bytes are written, and fewer when end - start is smaller.
            // WriteLong(d,0,8,0x0102) gives 02 01 00 00 00 00 00 00.
            int length = end - start >= 8 ? 8 : end - start;
            Array.Clear(data, start, length);
            for (int i = 0; i < 8 && i < length; i++)
            {
                data[start + i] = (byte)((value >> (i * 8)) & 0xFF);
            }
        }
        /// <summary>
        /// reads a little-endian long value from the array
        /// </summary>
        /// <param name="data"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static long ReadLong(byte[] data, int start, int end)
        {
            long o = 0;
            // This is the inverse of WriteLong. Bytes 02 01 read back as 0x0102. With fewer than 8
            // bytes, the missing high bytes count as zero.
            for (int i = 0; i < 8 && i + start < end; i++)
            {
                int b = data[start + i];
                o += (long)b << (i * 8);
            }
            return o;
        }
        /// <summary>
        /// converts the bytes from the start index to the end of the array to a hex string
        /// </summary>
        /// <param name="data"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        public static string ToHexString(byte[] data, int start)
        {
            return ToHexString(data, start, data.Length - 1);
        }
        /// <summary>
        /// converts the bytes from the start index to the last index to a hex string
        /// </summary>
        /// <param name="data"></param>
        /// <param name="start"></param>
        /// <param name="last"></param>
        /// <returns></returns>
        public static string ToHexString(byte[] data, int start, int last)
        {
            // Each byte is padded to two hex digits, so {0x0A, 0xFF} becomes "0aff".
            string result = "";
            for (int position = start; position < data.Length && position <= last; position++)
            {
                string s = data[position].ToString("x");
                //if one digit then prefix i.e 2--> 02
                if (s.Length == 1)
                    s = "0" + s;
                result += s;
            }
            return result;
        }

        /// <summary>
        /// converts a string to a byte array
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        public static void FromHexString(string hex, out byte[] bytes)
        {
            // Each pair of hex digits becomes one byte, so "0aff" gives {0x0A, 0xFF}. An
            // odd-length string makes Substring throw on the last digit.
            bytes = new byte[hex.Length / 2];
            for (int i = 0; i < hex.Length; i += 2)
            {
                string s = hex.Substring(i, 2);
                bytes[i / 2] = ((byte)int.Parse(s, System.Globalization.NumberStyles.HexNumber));
            }
        }
        #endregion
    }
}
