/*
 * Implements one node of a byte-wise radix tree that indexes entries by their byte ID. A node
 * shallower than TreeRoot.MaxDepth routes each ID by its byte at the node's level into up to 256
 * children held in a NodeSet. A deeper node keeps a sorted list of entries until that list grows
 * past MaxLeafSize, and then splits into children by that byte. FindPosition and SearchLeaf locate
 * entries, InsertItem and DeleteItem reshape the tree, and GetFirstKey, FindGreaterKey, SeekKey
 * and NextKey walk keys in order through the tree's shared CurrentKey. Unless the tree is loading,
 * edits are reported to the tree's DirtyPages, AddedItems, ChangedItems and DeletedItems maps, and
 * stored IndexRecord entries are turned into live nodes with LoadNode when they are read.
 */
namespace GarreLix.FileSystem.Indexing
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    /// <summary>
    /// The provider type supplies the 256-slot child table and must be a reference type with a
    /// parameterless constructor, so that TreeRoot.CreateNodeSet can produce it.
    /// </summary>
    public class IndexNode<NodeSetProvider> where NodeSetProvider : class, IndexTree.IIndexNodeSet<NodeSetProvider>, new()
    
    {
        /// <summary>
        /// Depth of this node, 0 at the root; the ID byte at this index picks the child slot, and
        /// leaf comparisons in SearchLeaf start at this byte.
        /// </summary>
        private int level;
        /// <summary>
        /// Only the root stores the tree, through a weak reference; every other node asks its
        /// parent, so the answer is null once the root object or any parent on the chain has been
        /// collected.
        /// </summary>
        public TreeRoot<NodeSetProvider> Tree
        {
            get
            {
                if(Parent == null)
                    return treeReference.Target as TreeRoot<NodeSetProvider>;
                else
                    return Parent.Tree;
            }
            // On a non-root node the setter does nothing, because the tree is found through the
            // parent chain.
            set
            {
                if(Parent == null)
                    treeReference = value == null ? null : new WeakReference(value);
            }
        }
        /// <summary>
        /// Held weakly like the tree, so the node does not keep its parent alive; null means this
        /// is the root or the parent is gone.
        /// </summary>
        internal IndexNode<NodeSetProvider> Parent { get { return parentReference == null ? null : parentReference.Target as IndexNode<NodeSetProvider>; } set { parentReference = value == null ? null : new WeakReference(value); } }
        /// <summary>
        /// Created on first use through the tree, so a node at or past MaxDepth has no set until
        /// something touches it, for example the split in InsertItem.
        /// </summary>
        internal NodeSetProvider NodeSet { get { if(nodeSet == null)    nodeSet = Tree.CreateNodeSet() as NodeSetProvider;  return nodeSet; } }
        /// <summary>
        /// IndentString is a static member of TreeRoot, so it is shared by every tree with the same
        /// provider type, and Print(sb, indent) changes it for all of them.
        /// </summary>
        private string Indent { get { return TreeRoot<NodeSetProvider>.IndentString; } }
        private WeakReference treeReference = null;
        private WeakReference parentReference = null;
        private NodeSetProvider nodeSet = null;
        /// <summary>
        /// Number of occupied child slots; a node at or past MaxDepth with a nonzero count has
        /// split and routes by byte like an internal node, which is why every branch tests "level
        /// &lt; MaxDepth || childCount &gt; 0".
        /// </summary>
        private int childCount = 0;
        /// <summary>
        /// Sorted entries of a leaf; null on routing nodes, after a split has spread the entries
        /// into children, and after Release.
        /// </summary>
        private List<IIndexEntry> items = null;
        public IndexNode(TreeRoot<NodeSetProvider> tree) { Tree = tree; level = 0; NodeSetProvider set = NodeSet; set.Reset(); }
        /// <summary>
        /// Parent is assigned before Tree, so the Tree setter sees a parent and stores nothing;
        /// nodes shallower than MaxDepth get a fresh node set, deeper ones start as leaves with an
        /// empty list.
        /// </summary>
        public IndexNode(IndexNode<NodeSetProvider> parent, int depth) { Parent = parent; Tree = parent.Tree; level = depth; if(depth < TreeRoot<NodeSetProvider>.MaxDepth) { 
            NodeSetProvider set = NodeSet;
            set.Reset(); } else items = new List<IIndexEntry>(); }
        /// <summary>
        /// Finds where the item belongs, then either replaces a match, inserts it straight into the
        /// found leaf list, or hands it to InsertItem when the path is missing or the leaf is full.
        /// </summary>
        public void Add(IIndexEntry item)
        {
            // A read-only tree accepts items only while it is loading, and IndexRecord link
            // pointers are accepted only during loading and only once they carry KeyBytes.
            TreeRoot<NodeSetProvider> tree = Tree; if(tree.ReadOnly && !tree.IsLoading) throw new Exception("Items can not be added to the read only tree!");
            if(!tree.IsLoading && item is IndexRecord) throw new Exception("Adding a link pointer is not allowed!");
            if(item is IndexRecord && (item as IndexRecord).KeyBytes == null) throw new Exception("The added link pointer is not persisted yet.");
            // Afterwards, a true result means list[position] is the match; false with position at
            // 0 or more means the item sorts right after that entry; false with -1 means it goes
            // before the first entry of list, or no child exists along the path when list is null.
            int position = -1; List<IIndexEntry> list = null; if(FindPosition(item.ID, ref list, ref position))
            {
                if(!tree.KeepExisting)
                {
                    // A replaced entry is recorded as changed whenever a new item takes its
                    // place, so the new item is written on save.
                    IIndexEntry existing = null; if(!tree.IsLoading) { existing = list[position]; if(existing is IndexRecord) existing = (existing as IndexRecord).LoadNode(); } list[position] = item; if(!tree.IsLoading && existing != item) tree.ChangedItems[existing as LinkBase] = true;
                }
            }
            else if(position != -1)
            {
                // With MaxLeafSize at 4, a list of 3 takes the item in place, while a list of 4
                // goes through InsertItem, which adds it as the fifth entry and then splits the
                // leaf because 5 exceeds 4.
                if(list.Count < TreeRoot<NodeSetProvider>.MaxLeafSize)
                {
                    if(position < list.Count - 1)
                        list.Insert(position + 1, item);
                    else
                        list.Add(item);

                    // The page holding the entry now directly before the new one is flagged in
                    // DirtyPages; an Offset of -1 means that entry has no page yet.
                    if(!tree.IsLoading)
                    {
                        IIndexEntry previous = list[position];
                        if(previous.Offset != -1)
                            tree.DirtyPages[previous.Offset] = true;
                    }
                }
                else
                    InsertItem(item);

                // New entries are recorded only outside loading, so items read back from storage
                // are not reported as additions.
                if(!tree.IsLoading)
                    tree.AddedItems[item as LinkBase] = true;
            }
            else
            {
                // A null list means FindPosition hit an empty child slot, so InsertItem has to
                // build the missing nodes.
                if(list == null)
                    InsertItem(item);
                else
                    if(list.Count > 0)
                    {
                        if(list.Count < TreeRoot<NodeSetProvider>.MaxLeafSize)
                        {
                            list.Insert(0, item);
                            IIndexEntry next = list[1]; if(next is IndexRecord) next = (next as IndexRecord).LoadNode();
                            // Here the following entry's Revision, which PrintNode labels as its
                            // previous page, is the page flagged dirty.
                            if((next as LinkBase).Revision != -1)
                                tree.DirtyPages[(next as LinkBase).Revision] = true;
                        }
                        else
                            InsertItem(item);
                    }
                    else
                    {
                        list.Add(item);
                    }

                if(!tree.IsLoading)
                    tree.AddedItems[item as LinkBase] = true;
            }
        }
        /// <summary>
        /// Routes the item down by one ID byte per level, creating children as needed, and at a
        /// leaf inserts it in sorted order, splitting the leaf once it holds more than MaxLeafSize
        /// entries.
        /// </summary>
        private void InsertItem(IIndexEntry item)
        {
            TreeRoot<NodeSetProvider> tree = Tree;
            if(level < TreeRoot<NodeSetProvider>.MaxDepth || childCount > 0)
            {
                byte[] id = item.ID;
                // For example, an ID starting 0x12, 0x34 at level 1 goes to slot 0x34.
                int slot = id[level];
                IndexNode<NodeSetProvider> child = NodeSet.IsEmpty ? null : NodeSet.GetNode(slot);
                if(child == null)
                {
                    child = new IndexNode<NodeSetProvider>(this, level + 1);
                    { if(NodeSet.IsEmpty) NodeSet.Reset(); NodeSet.SetNode(child, slot); } childCount++;
                    // The last entry of the nearest occupied subtree in a lower slot now precedes
                    // the new branch, so its page is flagged dirty.
                    int precedingPosition = -1; if(!tree.IsLoading) { var precedingList = FindPrecedingList(slot, ref precedingPosition); if(precedingList != null) { IIndexEntry previous = precedingList[precedingPosition]; if(previous.Offset != -1) tree.DirtyPages[previous.Offset] = true; } }
                }
                // When the child is a leaf that has just received its first entry, the same
                // preceding page is flagged again after the insert.
                child.InsertItem(item); if(!tree.IsLoading) { if(child.items != null && child.items.Count == 1) { int precedingPosition = -1; var precedingList = FindPrecedingList(slot, ref precedingPosition); if(precedingList != null) { IIndexEntry previous = precedingList[precedingPosition]; if(previous.Offset != -1) tree.DirtyPages[previous.Offset] = true; } } }
            }
            else
            {
                if(items == null)
                {
                    items = new List<IIndexEntry>();
                    items.Add(item);
                }
                else
                {
                    // SearchLeaf leaves position at the match, at the entry the item should
                    // follow, or at -1 when it sorts first.
                    int position = -1; if(!SearchLeaf(item.ID, ref position))
                    {
                        if(position != -1)
                        {
                            if(position < items.Count - 1) items.Insert(position + 1, item); else items.Add(item); if(!tree.IsLoading) { IIndexEntry previous = items[position]; if(previous.Offset != -1) tree.DirtyPages[previous.Offset] = true; }
                        }
                        else if(items.Count > 0)
                        {
                            items.Insert(0, item); if(!tree.IsLoading) { IIndexEntry next = items[1]; if(next is IndexRecord) next = (next as IndexRecord).LoadNode(); if((next as LinkBase).Revision != -1) tree.DirtyPages[(next as LinkBase).Revision] = true; }
                        }
                        else
                            items.Add(item);
                    }
                    else if(!tree.KeepExisting)
                    { IIndexEntry existing = null; if(!tree.IsLoading) { existing = items[position]; if(existing is IndexRecord) existing = (existing as IndexRecord).LoadNode(); } items[position] = item; if(!tree.IsLoading) tree.ChangedItems[existing as LinkBase] = true; }
                }
                // Once the leaf exceeds MaxLeafSize, every entry is redistributed by its byte at
                // this level into children one level down, and the list is dropped so this node
                // routes from then on.
                if(items.Count > TreeRoot<NodeSetProvider>.MaxLeafSize)
                {
                    { NodeSet.Reset(); foreach(IIndexEntry entry in items) {
                        int slot = entry.ID[level];
                        IndexNode<NodeSetProvider> child = NodeSet.GetNode(slot);
                        if(child == null)
                        {
                            child = new IndexNode<NodeSetProvider>(this, level + 1);
                            NodeSet.SetNode(child, slot);
                            childCount++;
                            // Raising the new child's count for this one call makes its InsertItem
                            // take the routing branch, so the first entry goes one level further
                            // down through the child's own node set; after the decrement,
                            // childCount equals the grandchildren that call created, and later
                            // entries for the slot route the same way.
                            child.childCount++;
                            child.InsertItem(entry);
                            child.childCount--;
                        }
                        else
                            child.InsertItem(entry);
                    } items.Clear(); items = null; } 
                }
            }
        }
        /// <summary>
        /// A node with children counts as non-empty, and a leaf counts as non-empty when its list
        /// has items; a node with neither is empty.
        /// </summary>
        public bool HasEntries() { if(items == null || childCount > 0) return childCount > 0; else return items.Count > 0; }
        public void Delete(string key) { byte[] id; TreeRoot<NodeSetProvider>.KeyToBytes(key, out id); Delete(id); }
        /// <summary>
        /// Removes an entry through the root and records the removed entry, loaded if it was stored
        /// as an IndexRecord, in DeletedItems; a missing ID changes nothing.
        /// </summary>
        public void Delete(byte[] id)
        {
            TreeRoot<NodeSetProvider> tree = Tree; if(tree.ReadOnly) throw new Exception("Items can not be deleted from the read only tree!");
            if(level != 0) throw new Exception("Delete an item through the root node!");
            bool merge = false; List<IIndexEntry> list = null; int position = -1; if(FindPosition(id, ref list, ref position))
            {
                IIndexEntry existing = list[position]; if(existing == null) throw new Exception("Something is wrong");
                // The entry is read before DeleteItem removes it from the list, so it can still be
                // reported afterwards.
                DeleteItem(id, ref merge);
                if(existing is IndexRecord) existing = (existing as IndexRecord).LoadNode();
                tree.DeletedItems[existing as LinkBase] = true;
            }
        }
        /// <summary>
        /// The merge flag travels back up from the leaf and tells the split node just above it to
        /// try folding its children back into one list.
        /// </summary>
        private void DeleteItem(byte[] id, ref bool merge)
        {
            if(level < TreeRoot<NodeSetProvider>.MaxDepth || childCount > 0)
            {
                int slot = id[level]; IndexNode<NodeSetProvider> child = NodeSet.GetNode(slot);
                if(child == null)
                    return;
                child.DeleteItem(id, ref merge);
                // A child left with no entries and no children is taken out of the set, so lookups
                // and walks skip that slot.
                if(!child.HasEntries()) { NodeSet.RemoveNode(slot); childCount--; }
                // Only a node at or past MaxDepth, which can hold a list again, is allowed to
                // collapse.
                if(merge && level >= TreeRoot<NodeSetProvider>.MaxDepth)
                {
                    int count = 0; bool allLeaves = true;
                    // The scan stops at the first child that has split further, since such a child
                    // has no single list to fold in.
                    for(int childSlot = 0; childSlot < 256 && allLeaves; childSlot++)
                    {
                        child = NodeSet.GetNode(childSlot);
                        if(child != null)
                        {
                            allLeaves &= child.childCount == 0;
                            if(child.items != null) count += child.items.Count;
                        }
                    }
                    // For example, leaf children holding 1 and 2 entries give a count of 3, which
                    // collapses when MaxLeafSize is larger than 3.
                    if(allLeaves && count < TreeRoot<NodeSetProvider>.MaxLeafSize)
                    {
                        if(items == null)
                            items = new List<IIndexEntry>();
                        else
                            items.Clear();

                        // Children are read in slot order, so the rebuilt list keeps byte order at
                        // this level.
                        for(int childSlot = 0; childSlot < 256; childSlot++)
                        {
                            child = NodeSet.GetNode(childSlot);
                            if(child != null)
                                for(int i = 0; i < child.items.Count; i++)
                                    items.Add(child.items[i]);

                            NodeSet.RemoveNode(childSlot);
                        }
                        NodeSet.Compact();
                        childCount = 0;
                    }
                }
                // Clearing the flag here means only the nearest split node above the leaf
                // considers collapsing.
                merge = false;
            }
            else
            {
                int position = -1; SearchLeaf(id, ref position);
                if(position != -1)
                {
                    IIndexEntry existing = items[position]; if(existing is IndexRecord) existing = (existing as IndexRecord).LoadNode();
                    // The removed entry's Revision page is flagged dirty before the entry leaves
                    // the list.
                    if((existing as LinkBase).Revision != -1) Tree.DirtyPages[(existing as LinkBase).Revision] = true;
                    items.RemoveAt(position);
                }
                // A leaf left with zero or one entries asks its parent to consider a merge.
                merge = items.Count <= 1;
            }
        }
        public void Clear() { if(level != 0) throw new Exception("Clear the tree through the root node!"); ClearNodes(); }
        /// <summary>
        /// Empties every leaf list but leaves the child nodes in place, and records nothing in the
        /// tree's change maps.
        /// </summary>
        private void ClearNodes()
        {
            if(level < TreeRoot<NodeSetProvider>.MaxDepth || childCount > 0)
            {
                for(int slot = 0; slot < 256; slot++)
                {
                    IndexNode<NodeSetProvider> child = NodeSet.GetNode(slot);
                    if(child != null)
                        child.ClearNodes();
                }
                // A split node whose child set is empty turns back into a leaf with a fresh empty
                // list.
                if(level >= TreeRoot<NodeSetProvider>.MaxDepth && NodeSet.IsEmpty)
                {
                    items = new List<IIndexEntry>();
                    NodeSet.Compact();
                    childCount = 0;
                }
            }
            else
            {
                items.Clear();
                if(level >= TreeRoot<NodeSetProvider>.MaxDepth)
                {
                    items = new List<IIndexEntry>();
                    NodeSet.Reset();
                }
            }
        }
        /// <summary>
        /// Detaches and releases every child depth-first and drops leaf lists, which frees the node
        /// structure without touching the change maps.
        /// </summary>
        public void Release()
        {
            if(level < TreeRoot<NodeSetProvider>.MaxDepth || childCount > 0)
            {
                for(int slot = 0; slot < 256; slot++)
                {
                    IndexNode<NodeSetProvider> child = NodeSet.GetNode(slot);
                    if(child != null)
                    {
                        child.Release();
                        NodeSet.RemoveNode(slot);
                    }
                }
                NodeSet.Compact();
            }
            else
            {
                items.Clear();
                items = null;
            }
        }
        /// <summary>
        /// The string form turns the key into ID bytes with TreeRoot.KeyToBytes and then checks for
        /// an exact match.
        /// </summary>
        public bool Search(string key) { byte[] id; TreeRoot<NodeSetProvider>.KeyToBytes(key, out id); return FindPosition(id); }
        public bool Search(byte[] id) { return FindPosition(id); }
        public LinkBase GetItem(byte[] id)
        {
            // Exact lookup through the root; a stored IndexRecord is loaded before being returned,
            // and a missing ID gives null.
            if(level != 0) throw new Exception("Search an item through the root node!"); List<IIndexEntry> list = null; int position = -1;
            if(FindPosition(id, ref list, ref position)) { IIndexEntry existing = list[position]; if(existing is IndexRecord) existing = (existing as IndexRecord).LoadNode(); return existing as LinkBase; }
            return null;
        }
        public LinkBase FindItem(string key, out bool found) { byte[] id; TreeRoot<NodeSetProvider>.KeyToBytes(key, out id); return FindItem(id, out found); }
        public LinkBase FindItem(byte[] id, out bool found)
        {
            // Starting position at -2 asks FindPosition for the closest preceding entry when there
            // is no exact match, so this returns the match or the nearest lower entry, sets found
            // accordingly, and returns null when nothing precedes the ID.
            found = false; List<IIndexEntry> list = null; int position = -2; found = FindPosition(id, ref list, ref position); if(position != -1)
            { IIndexEntry existing = list[position]; if(existing is IndexRecord) existing = (existing as IndexRecord).LoadNode(); return existing as LinkBase; }
            return null;
        }
        public byte[] GetFirstKey() { IIndexEntry entry; return GetFirstKey(out entry); }
        /// <summary>
        /// Returns the first key of the lowest occupied slot and makes it the tree's CurrentKey,
        /// the starting point for NextKey.
        /// </summary>
        public byte[] GetFirstKey(out IIndexEntry entry)
        {
            TreeRoot<NodeSetProvider> tree = Tree;
            for(int slot = 0; slot < 256; slot++)
            {
                IndexNode<NodeSetProvider> child; child = NodeSet.GetNode(slot);
                if(child != null) { tree.CurrentKey = child.GetFirstKeyInNode(out entry); return tree.CurrentKey; }
            }
            entry = null;
            return null;
        }
        /// <summary>
        /// Descends through the lowest occupied slot at each level and returns the first entry of
        /// the leaf it reaches, or null when that leaf is empty.
        /// </summary>
        private byte[] GetFirstKeyInNode(out IIndexEntry entry)
        {
            entry = null;
            if(level < TreeRoot<NodeSetProvider>.MaxDepth || childCount > 0)
            {
                for(int slot = 0; slot < 256; slot++)
                {
                    IndexNode<NodeSetProvider> child; child = NodeSet.GetNode(slot);
                    if(child != null) return child.GetFirstKeyInNode(out entry);
                }
                return null;
            }
            else
            {
                if(items.Count == 0) return null; else { entry = items[0]; return entry.ID; }
            }
        }
        public byte[] FindGreaterKey(byte[] id) { IIndexEntry entry; return FindGreaterKey(id, out entry); }
        /// <summary>
        /// From the root, the slot holding the ID is searched for a following key; a later occupied
        /// slot yields its first key; the result becomes CurrentKey.
        /// </summary>
        public byte[] FindGreaterKey(byte[] id, out IIndexEntry entry)
        {
            entry = null; if(level != 0) throw new Exception("Search an item through the root node!");
            int slot = id[level]; TreeRoot<NodeSetProvider> tree = Tree;
            for(int nextSlot = slot; nextSlot < 256; nextSlot++)
            {
                IndexNode<NodeSetProvider> child; byte[] key; child = NodeSet.GetNode(nextSlot);
                if(child != null) { key = slot == nextSlot ? child.FindGreaterKeyInNode(id, out entry) : child.GetFirstKeyInNode(out entry); tree.CurrentKey = key; return key; }
            }
            return null;
        }
        private byte[] FindGreaterKeyInNode(byte[] id, out IIndexEntry entry)
        {
            entry = null;
            // A routing node only searches the slot that matches the ID; moving on to later
            // subtrees is done by the leaf through GetFirstKeyAfterNode.
            if(level < TreeRoot<NodeSetProvider>.MaxDepth || childCount > 0)
            {
                int slot = id[level];
                for(int nextSlot = slot; nextSlot < 256; nextSlot++)
                {
                    IndexNode<NodeSetProvider> child; child = NodeSet.GetNode(nextSlot);
                    if(child != null) return slot == nextSlot ? child.FindGreaterKeyInNode(id, out entry) : child.GetFirstKeyInNode(out entry);
                }
                return null;
            }
            else
            {
                int position = -1; bool found = false; bool hasNext; bool exists = SearchLeaf(id, ref position, out hasNext);
                if(!exists)
                {
                    // When the ID sorts after every entry of this leaf, the next key lies in a
                    // later sibling subtree, found by climbing through the parents.
                    if(!hasNext)
                    {
                        if(position == items.Count - 1)
                            return GetFirstKeyAfterNode(id, out entry);
                        return null;
                    }
                    else { entry = items[position + 1]; return entry.ID; }
                }
                else
                {
                    // Entries whose ID length differs from the given ID are skipped, so the walk
                    // only moves between keys of the same length.
                    while(position < items.Count - 1)
                    {
                        entry = items[position = position + 1];
                        if(entry.ID.Length == id.Length) { found = true; break; }
                    }
                    if(found) return entry.ID;
                    else if(position == items.Count - 1)
                        return GetFirstKeyAfterNode(id, out entry);
                    return null;
                }
            }
        }
        public void SeekKey(string key) { SeekKey(key, false); }
        public void SeekKey(string key, bool nearest) { byte[] startKey; TreeRoot<NodeSetProvider>.KeyToBytes(key, out startKey); SeekKey(startKey, nearest); }
        public void SeekKey(byte[] key) { SeekKey(key, false); }
        /// <summary>
        /// Points CurrentKey at the key when it exists with a target; with nearest set it picks the
        /// next entry instead, otherwise it throws.
        /// </summary>
        public void SeekKey(byte[] key, bool nearest)
        {
            // The loaded node is written back into the leaf list, so later reads of this entry
            // skip LoadNode.
            byte[] startKey; int position = -1; List<IIndexEntry> list = null; long target = -1; IIndexEntry entry; if(FindPosition(key, ref list, ref position)) { entry = list[position]; if(entry is IndexRecord) list[position] = entry = (IIndexEntry)(entry as IndexRecord).LoadNode(); target = (entry as LinkBase).TargetOffset; }
            if(target != -1)
                startKey = key;
            else
            {
                if(nearest)
                {
                    // Position -1 with a non-empty list means the key sorts before that list's
                    // first entry, which is then the nearest key.
                    if(position == -1)
                    {
                        if(list == null || list.Count == 0)
                            startKey = FindGreaterKey(key);
                        else
                        {
                            entry = list[0]; startKey = entry.ID;
                        }
                    }
                    else if(position < list.Count - 1)
                    {
                        entry = list[position + 1]; startKey = entry.ID;
                    }
                    else
                        startKey = FindGreaterKey(key);
                }
                else
                    throw new Exception("The starting key does not exist!");
            }
            Tree.CurrentKey = startKey;
        }
        public byte[] NextKey() { IIndexEntry entry; return NextKey(out entry); }
        /// <summary>
        /// Advances CurrentKey to the next key of the same length as the current one; null is
        /// stored once no key follows.
        /// </summary>
        public byte[] NextKey(out IIndexEntry entry)
        {
            TreeRoot<NodeSetProvider> tree = Tree;
            byte[] key = tree.CurrentKey;
            key = FindGreaterKeyInNode(key, out entry);
            tree.CurrentKey = key;
            return key;
        }
        /// <summary>
        /// Climbs through the parents and, at each, looks at slots after the ID's byte at that
        /// parent's level; the first occupied one supplies its first key, and running past the root
        /// gives null.
        /// </summary>
        private byte[] GetFirstKeyAfterNode(byte[] id, out IIndexEntry entry)
        {
            entry = null;
            IndexNode<NodeSetProvider> ancestor = Parent;
            while(ancestor != null)
            {
                int position = -1;
                for(int slot = id[ancestor.level] + 1; slot < 256; slot++)
                {
                    IndexNode<NodeSetProvider> child = ancestor.NodeSet.GetNode(slot); if(child != null) { position = slot; break; }
                }
                if(position != -1) return ancestor.NodeSet.GetNode(position).GetFirstKeyInNode(out entry);
                if(ancestor.Parent != null) ancestor = ancestor.Parent; else return null;
            }
            return null;
        }
        private bool FindPosition(byte[] id) { int position = -1; List<IIndexEntry> list = null; return FindPosition(id, ref list, ref position); }
        /// <summary>
        /// On a miss at a routing node, list stays null unless position came in as -2, in which
        /// case list and position are set to the last entry of the nearest lower subtree.
        /// </summary>
        internal bool FindPosition(byte[] id, ref List<IIndexEntry> list, ref int position)
        {
            if(level < TreeRoot<NodeSetProvider>.MaxDepth || childCount > 0)
            {
                int slot = id[level];
                bool findPreceding = position == -2;
                IndexNode<NodeSetProvider> child = NodeSet.GetNode(slot);
                if(child == null)
                { if(findPreceding) list = FindPrecedingList(slot, ref position); return false; }
                bool found = NodeSet.GetNode(slot).FindPosition(id, ref list, ref position);
                // A child that found nothing earlier leaves position at -1, so this level looks in
                // its own lower slots; the search widens one level at a time toward the root.
                if(found == false && position == -1 && findPreceding) list = FindPrecedingList(slot, ref position);
                return found;
            }
            else
            {
                bool found = SearchLeaf(id, ref position); list = items; return found;
            }
        }
        /// <summary>
        /// Scans the slots below the given one from high to low and returns the last list of the
        /// first occupied subtree with its last index; position becomes -1 when none exists.
        /// </summary>
        private List<IIndexEntry> FindPrecedingList(int slot, ref int position)
        {
            while(slot > 0) { IndexNode<NodeSetProvider> child = NodeSet.GetNode(--slot); if(child != null) { var result = child.GetLastList(ref position); if(result != null) return result; } } position = -1; return null;
        }
        /// <summary>
        /// Follows the highest occupied slot down to a leaf and returns that leaf's list with
        /// position at its last index.
        /// </summary>
        private List<IIndexEntry> GetLastList(ref int position)
        {
            if(level < TreeRoot<NodeSetProvider>.MaxDepth || childCount > 0)
            {
                for(int slot = 256; slot > 0; )
                { IndexNode<NodeSetProvider> child = NodeSet.GetNode(--slot); if(child != null) { var result = child.GetLastList(ref position); if(result != null) return result; } }
                return null;
            }
            else
            { position = items.Count - 1; return items; }
        }
        private bool SearchLeaf(byte[] id, ref int position) { bool hasNext; return SearchLeaf(id, ref position, out hasNext); }
        /// <summary>
        /// Walks the sorted list comparing masked bytes from this node's level to the end of the
        /// ID; returns true with the match index, otherwise the index the ID should follow (-1
        /// before the first), and hasNext reports whether an entry comes after that index.
        /// </summary>
        private bool SearchLeaf(byte[] id, ref int position, out bool hasNext)
        {
            hasNext = false;
            int index = 0;
            int start = level;
            int count = items.Count;
            if(count == 0) { position = -1; return false; }
            IIndexEntry first = items[0];
            IIndexEntry last = items[count - 1];
            // A quick range test on the raw byte at this level settles IDs that sort before the
            // first entry or after the last without scanning.
            if(level < id.Length)
            {
                if(id[start] < first.ID[start])
                {
                    position = -1;
                    return false;
                }
                if(id[start] > last.ID[start])
                {
                    position = count - 1;
                    return false;
                }
            }
            while(index < count)
            {
                // Only entries with the same ID length as the searched ID are compared in this
                // scan.
                IIndexEntry current = items[index]; if(id.Length != current.ID.Length) { index++; continue; }
                int j;
                for(j = start; j < current.ID.Length; j++)
                {
                    // Each step compares the current byte and the byte before it, both through the
                    // tree's key masks.
                    byte previousByte = MaskedByte(j - 1, current.ID); byte currentByte = MaskedByte(j, current.ID); byte idPreviousByte = MaskedByte(j - 1, id); byte idByte = MaskedByte(j, id);
                    if(currentByte < idByte)
                    {
                        while(currentByte < idByte)
                        {
                            if(index == count - 1)
                            { position = index; return false; }
                            current = items[++index]; previousByte = MaskedByte(j - 1, current.ID); currentByte = MaskedByte(j, current.ID);
                            // The scan stops once the entry's byte passes the ID's, or its
                            // preceding byte grows past the ID's, which marks the start of a later
                            // prefix; the ID then sorts right after the previous entry.
                            if(currentByte > idByte || previousByte > idPreviousByte)
                            { hasNext = true; position = index - 1; return false; }
                        }
                    }
                    else if(currentByte > idByte)
                    {
                        hasNext = true;
                        position = index - 1;
                        return false;
                    }
                }
                // Reaching the end of the ID means every byte compared equal, so this entry is the
                // match.
                if(j == id.Length) { position = index; hasNext = position < items.Count - 1; return true; }
            }
            return false;
        }
        /// <summary>
        /// A mask registered for a byte position is ANDed in, so with mask 0xF0 at position 3 the
        /// bytes 0x35 and 0x3A both compare as 0x30; positions without a mask compare raw.
        /// </summary>
        private byte MaskedByte(int position, byte[] bytes) { TreeRoot<NodeSetProvider> tree = Tree; if(tree.KeyMasks == null || !tree.KeyMasks.ContainsKey(position)) return bytes[position]; else { byte masked = (byte)(bytes[position] & tree.KeyMasks[position]); return masked; } }
        public void Print(StringBuilder sb) { PrintNode(sb); }
        public void Print(StringBuilder sb, string indent)
        { TreeRoot<NodeSetProvider>.IndentString = indent; PrintNode(sb); }
        /// <summary>
        /// Routing nodes print a dot for each empty slot, runs of them on one indented line, and
        /// each occupied slot as two hex digits before recursing; leaves print each ID split at
        /// this level, its target offset, page, previous page and active flag.
        /// </summary>
        private void PrintNode(StringBuilder sb)
        {
            if(level < TreeRoot<NodeSetProvider>.MaxDepth || childCount > 0)
            {
                bool newLine = true;
                for(int slot = 0; slot < 256; slot++)
                {
                    IndexNode<NodeSetProvider> child = NodeSet.GetNode(slot);
                    if(child == null)
                    {
                        if(newLine)
                        { sb.Append(GetIndent()); newLine = false; }
                        sb.Append(".");
                    }
                    else
                    {
                        // Single-digit slots are padded with a leading zero so every slot prints
                        // as two hex digits.
                        var hex = slot.ToString("x"); if(hex.Length == 1) hex = "0" + hex;
                        sb.Append("\r\n" + GetIndent() + hex + "\r\n");
                        child.PrintNode(sb);
                        newLine = true;
                    }
                }
            }
            else
                foreach(LinkBase link in items)
                    sb.Append(GetIndent() + TreeRoot<NodeSetProvider>.BytesToHex(link.ID, 0, level - 1) + ":" + TreeRoot<NodeSetProvider>.BytesToHex(link.ID, level) + " --> " + link.TargetOffset + " (page: " + link.Offset + ", prev page: " + link.Revision + ", dirty: " + link.IsActive + ")\r\n");
        }
        /// <summary>
        /// One IndentString per level, so the root prints flush left and each deeper level moves
        /// one step right.
        /// </summary>
        private string GetIndent() { string result = ""; for(int i = 0; i < level; i++) result += Indent; return result; }
    }
}
