using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using EntityKind = GarreLix.FileSystem.UI.FileSystemVShellDB.__259562463;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    /// <summary>
    /// A set of one of the shell's views, as DataProviderStore's filter histories and folder watchers read
    /// it: the kind of the set (Files, NestedFiles, VirtualFolderFiles ...) and of its members, the node
    /// that shows it, and its parent set, whose node is the folder (FolderNode) or virtual folder
    /// (VirtualFolderNode) the set belongs to. Written from those callers; no first-commit class holds it.
    /// </summary>
    public class EntitySet
    {
        public EntitySet()
        {
        }

        public EntitySet(EntitySet parent, EntityNode node, EntityKind setKind, EntityKind memberKind)
        {
            Parent = parent;
            Node = node;
            SetKind = setKind;
            MemberKind = memberKind;
        }

        public EntitySet Parent { get; set; }
        public EntityNode Node { get; set; }
        public EntityKind SetKind { get; set; }
        public EntityKind MemberKind { get; set; }
    }

    /// <summary>
    /// The node of a view: the record it stands for (Item) and the entities it shows. UpdateItems hands
    /// it the entities a watcher created, changed or deleted: a deleted one leaves it, any other comes in
    /// (or stays). The watchers call it from worker threads, so the list is guarded.
    /// </summary>
    public class EntityNode
    {
        private readonly List<ScriptibleEntity> items = new List<ScriptibleEntity>();

        public EntityNode()
        {
        }

        public EntityNode(object item)
        {
            Item = item;
        }

        public object Item { get; set; }

        /// <summary>A copy of the entities the node shows now.</summary>
        public ScriptibleEntity[] Items
        {
            get { lock (items) return items.ToArray(); }
        }

        public virtual void UpdateItems(ScriptibleEntity[] entities)
        {
            lock (items)
            {
                foreach (ScriptibleEntity entity in entities)
                {
                    if (entity.IsDeleted)
                        items.Remove(entity);
                    else if (!items.Contains(entity))
                        items.Add(entity);
                }
            }
        }
    }

    /// <summary>The node of a folder's view: Item is its Folder record.</summary>
    public class FolderNode : EntityNode
    {
        public FolderNode()
        {
        }

        public FolderNode(Folder folder)
            : base(folder)
        {
        }
    }

    /// <summary>The node of a virtual folder's view: Item is its FolderRecord.</summary>
    public class VirtualFolderNode : EntityNode
    {
        public VirtualFolderNode()
        {
        }

        public VirtualFolderNode(FolderRecord folder)
            : base(folder)
        {
        }
    }

    /// <summary>
    /// A saved filter of a view (DataProviderStore's filter histories, folder_filter_records in
    /// FileSystemHistories.xdb): its id, name, text, use count and last use, the deleted mark, and the
    /// history's XML node (_1590307529, VShellXmlNodeExtensions). SetFilterRoot parses the text against
    /// the member kind's filter root (007's API.GetFilterRoot); a text that does not parse makes the
    /// record invalid, and GetFilterHistory leaves it out.
    /// </summary>
    public class VShellNodeHolder
    {
        private bool isInvalid;

        public string Id { get; set; }
        public string Name { get; set; }
        public string FilterText { get; set; }
        public int UsedCount { get; set; }
        public DateTime LastUsed { get; set; }
        public bool IsDeleted { get; set; }

        /// <summary>The parsed filter; null for the default entry (no filter).</summary>
        public __1613773853 Filter { get; set; }

        public bool IsInvalid
        {
            get { return isInvalid; }
        }

        /// <summary>The history's XML node of this record (VShellXmlNodeExtensions.GetXmlNode/SetXmlNode).</summary>
        public object _1590307529 { get; set; }

        /// <summary>
        /// Sets the filter root and parses FilterText against it (the parser the view layer's roots use).
        /// Without a root or a text there is nothing to parse: the filter is null. Our choice: a record
        /// whose kind has no filter root is not invalid, it just has no parsed filter.
        /// </summary>
        public void SetFilterRoot(__1613773853 root)
        {
            isInvalid = false;
            Filter = null;
            if (root == null || string.IsNullOrEmpty(FilterText))
                return;
            bool fail;
            Filter = _1648551608.__149705280(root, FilterText, out fail);
            isInvalid = fail;
        }
    }
}
