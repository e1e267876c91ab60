/*
 * Links a FileItem to its related file and folder nodes and answers the document-entity queries.
 * FileNode and FolderNode cache the node they last resolved and keep it while that node's record
 * is not committed. Once it is committed, or when nothing is cached, they resolve it again through
 * FileSystemSyncView, using this item's Name2 or Label. Children combines the two nodes, and
 * Commit marks this item's own record as committed. The query members return empty arrays, and
 * their Begin forms return null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Threading;
	using System.Windows.Controls;
	using System.Data.Linq.Mapping;
    
    
    public partial class FileItem
    {
        private FileChangeWrapper fileNode = null;
        
        private FileItemDto folderNode = null;

        private PageHost[] filters = null;
        
        /// <summary>
        /// A cached node whose record has IsCommitted set is replaced by a fresh lookup. The lookup
        /// reads the Name2 getter, which may load this item's record along the way.
        /// </summary>
        public FileChangeWrapper FileNode {
            get {
                if (((this.fileNode != null) 
                            && (((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(this.fileNode.LoadedEntity)).IsCommitted == false))) {
                    return this.fileNode;
                }
                else {
                    this.fileNode = FileSystemSyncView.TaskTree.FindItem(this.Name2);
                    return this.fileNode;
                }
            }
            // Writes the relation onto this item's record, as a FileRecord8 on a DataRecord3
            // before initialization and as an ApplicationRecord on an ArchiveRecord after, then
            // caches the node. The loaded record must be of the type the current mode expects.
            set {
                if (!FileSystemSyncView.IsInitialized) {
                    (this.LoadedEntity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord3).FileNode = value.LoadedEntity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8;
                }
                else {
                    (this.LoadedEntity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ArchiveRecord).FileNode = value.LoadedEntity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord;
                }
                this.fileNode = value;
            }
        }
        
        public FileItemDto FolderNode {
            get {
                if (((this.folderNode != null) 
                            && (((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(this.folderNode.Entity)).IsCommitted == false))) {
                    return this.folderNode;
                }
                else {
                    // Resolved, or created, through FileItemWriter by the Label getter.
                    this.folderNode = FileSystemSyncView.FileItemWriter.FindOrCreateItem(this.Label);
                    return this.folderNode;
                }
            }
            // The relation is written to the record only before initialization; after it, only the
            // cache changes.
            set {
                if (!FileSystemSyncView.IsInitialized) {
                    (this.LoadedEntity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord3).FolderNode = value.Entity as global::GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity;
                }
                this.folderNode = value;
            }
        }
        

		/// <summary>
		/// Starts with FileNode and FolderNode, so reading it can trigger both lookups. When
		/// ExtraChildren has entries, Union appends them and drops duplicates, so an entry equal to
		/// either node appears once.
		/// </summary>
		public IDocumentEntity[] Children {
            get {
                IDocumentEntity[] nodes;
                if (((this.ExtraChildren == null) 
                            || (this.ExtraChildren.Length == 0))) {
                    nodes = new IDocumentEntity[2];
                    nodes[0] = this.FileNode;
                    nodes[1] = this.FolderNode;
                    return nodes;
                }
                else {
                    nodes = new IDocumentEntity[2];
                    nodes[0] = this.FileNode;
                    nodes[1] = this.FolderNode;
                    return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Union<IDocumentEntity>(nodes, this.ExtraChildren));
                }
            }
        }
        
        public void Save(RecordKind[] kinds=null) {
        }

        public void Discard() {
        }
        
        protected IDocumentEntity[] ExtraChildren {
            get {
                return null;
            }
        }
        
        public bool IsReadOnly2 {
            get {
                return false;
            }
        }
        
        public IDocumentEntity[] Siblings {
            get {
                return new IDocumentEntity[0];
            }
        }
        
		public PageHost[] Filters {
            get {
                // Lazily becomes an empty array; assigning null resets it, so the next read makes
                // a fresh empty array.
                if ((this.filters == null)) {
                    this.filters = new PageHost[0];
                }
                return this.filters;
            }
            set {
                if ((value == null)) {
                    this.filters = null;
                }
                else {
                    this.filters = value;
                }
            }
        }
        
		/// <summary>
		/// Returns an empty array for any arguments.
		/// </summary>
		public IDocumentEntity[] Select(PageHost subQuery, string filter, bool Refresh) {
            return new IDocumentEntity[0];
		}

		public System.IAsyncResult BeginSelect(PageHost subQuery, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            return null;
        }

		public IDocumentEntity[] Collect(PageHost subQuery, string filter, bool Refresh) {
            return new IDocumentEntity[0];
        }

		public IPageSource[] Search(PageHost subQuery, string filter, bool Refresh) {
            return new IPageSource[0];
        }

		public System.IAsyncResult BeginSearch(PageHost subQuery, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            return null;
        }

		public IPageSource[] Lookup(PageHost subQuery, string filter, bool Refresh) {
            return new IPageSource[0];
		}

		public IPageSource[] Resolve(PageHost subQuery, string filter, bool Refresh) {
            return new IPageSource[0];
        }

		public System.IAsyncResult BeginResolve(PageHost subQuery, string filter, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state) {
            return null;
        }

		public IPageSource[] Find(PageHost subQuery, string filter, bool Refresh) {
            return new IPageSource[0];
        }

		public IPageSource[] FindByName(string filter) {
            return new IPageSource[0];
        }

		public IPageSource[] FindByPath(string filter) {
            return new IPageSource[0];
        }

        /// <summary>
        /// Sets IsCommitted on this item's record, read through LoadedEntity so that a record can
        /// be looked up first.
        /// </summary>
        public void Commit() {

			((global::GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(this.LoadedEntity)).IsCommitted = true;
        }
    }
}
