/*
 * Turns loaded and changed data records into view-model rows on the dispatcher thread, and
 * declares the dependency properties, routed commands and filter classes of a paged file list.
 * Each change handler first compares the set name with a fixed string and returns on a mismatch.
 * When called off the UI thread it calls itself again through Dispatcher.Invoke. Otherwise it adds
 * rows to or removes rows from the shared EntryList or ItemList of FileSystemSyncView.
 * FileQueryBase maps property names to clause text and compiles a predicate once per entity label
 * and key text, reusing it while the same ParameterExpression object is passed in.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Input;
    
    
    /// <summary>
    /// Partial class for the file list view.
    /// </summary>
    public partial class FileListView10 : System.Windows.DependencyObject, GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument {
        
        /// <summary>
        /// Handles file info rows that were loaded for the file set.
        /// </summary>
        private void OnFileInfosChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem> entities, string setName) {
            // Events raised for any set name other than this fixed string return here, before any
            // thread check, so they never touch EntryList.
            if (setName != "_559916691")
                return;
            // Make sure that the delegate is running on the proper thread.
            if (!this.Dispatcher.CheckAccess()) {
                // Invoke blocks until the repeated call finishes on the UI thread. There
                // CheckAccess is true, so the repeated call takes the else branch. The object
                // array must follow the ListLoadedHandler order: sender, entities, setName.
                this.Dispatcher.Invoke(new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem>(this.OnFileInfosChanged), new object[] {
                        sender,
                        entities,
                        setName});
            }
            else {
                // Rows are collected first and handed over in one AddItems call, so the list
                // receives a single batch rather than one addition per record.
                System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntryViewModel> insertedRows = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntryViewModel>();
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntryViewModel newEntity;
                foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem e in entities) {
                    // Add an added entity to the insert list.
                    newEntity = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntryViewModel(e);
                    // Each wrapped record is marked persisted because it arrives from the data
                    // layer rather than being created in the view.
                    newEntity.IsPersisted = true;
                    // HasPendingChanges is a static member, so it is set for the whole type rather
                    // than for this row. An empty entities list leaves it as it was.
                    FileEntryViewModel.HasPendingChanges = true;
                    insertedRows.Add(newEntity);
                }
                // With an empty entities list no AddItems call is made, so the list sees no change
                // notification at all.
                if (insertedRows.Count > 0)
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.EntryList.AddItems(insertedRows.ToArray());
            }
        }

        /// <summary>
        /// Handles file info rows that are about to be loaded for the file set.
        /// </summary>
        private void OnFileInfosRefChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, ref System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem> entities, string setName) {
            // Only the set-name check runs here. The ref list is never reassigned, so the caller
            // gets back the same list object in either branch.
            if (setName != "_559916691")
                return;
        }

        /// <summary>
        /// Handles file node rows that changed in the file set.
        /// </summary>
        private void OnFileNodesChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2> entities, string setName) {
            // Same fixed set name as the file-info handlers, so node changes for other sets are
            // ignored.
            if (setName != "_559916691")
                return;
            // Make sure that the delegate is running on the proper thread.
            if (!this.Dispatcher.CheckAccess()) {
                // Same marshalling as the load handler. The repeated call on the UI thread sees
                // the same entities list and splits it the same way.
                this.Dispatcher.Invoke(new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2>(this.OnFileNodesChanged), new object[] {
                        sender,
                        entities,
                        setName});
            }
            else {
                // deletedRows serves two batches in turn: first the removal rows for unpinned
                // records, then, after Clear, the rows that are added for pinned records.
                System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntryViewModel> deletedRows = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntryViewModel>();
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntryViewModel newEntity;
                // ToArray fixes the filtered set before the loop starts. The cast to RecordBase is
                // what gives access to IsPinned.
                foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2 d in entities.Where(d => !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(d)).IsPinned).ToArray()) {
                    // Removal rows come from Create(true) and only get their Entity set. They are
                    // not marked persisted and do not touch HasPendingChanges.
                    newEntity = GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntryViewModel.Create(true);
                    newEntity.Entity = d;
                    deletedRows.Add(newEntity);
                }
                if (deletedRows.Count > 0) {
                    // Removal happens before any addition. For example, five records with three
                    // unpinned and two pinned give one RemoveItems call with three rows, then one
                    // AddItems call with two rows.
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.EntryList.RemoveItems(deletedRows.ToArray());
                    // The list must be emptied here because the same list collects the add batch
                    // next. Without Clear, the removal rows would be passed to AddItems as well.
                    deletedRows.Clear();
                }
                // This filter is the exact complement of the first one, so each record lands in
                // exactly one of the two loops.
                foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2 d in entities.Where(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(d)).IsPinned).ToArray()) {
                    // Pinned records are cast to FileEntry and wrapped with the same constructor
                    // the load handler uses. If a pinned record is not a FileEntry at run time,
                    // the cast throws InvalidCastException.
                    newEntity = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntryViewModel(((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry)(d)));
                    newEntity.IsPersisted = true;
                    // As in the load path, any pinned record sets the static HasPendingChanges
                    // flag for the whole type.
                    FileEntryViewModel.HasPendingChanges = true;
                    deletedRows.Add(newEntity);
                }
                // When no record is pinned, nothing is added back and the call ends after the
                // removal batch.
                if (deletedRows.Count > 0)
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.EntryList.AddItems(deletedRows.ToArray());
            }
        }

        /// <summary>
        /// Handles folder info rows that were loaded for the folder set.
        /// </summary>
        private void OnFolderInfosChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord6> entities, string setName) {
            // The folder handlers test a different fixed set name from the file handlers, so each
            // group of handlers reacts only to its own set.
            if (setName != "__1820692243")
                return;
            // Make sure that the delegate is running on the proper thread.
            if (!this.Dispatcher.CheckAccess()) {
                // Marshals to the UI thread with the DataRecord6 form of ListLoadedHandler, the
                // same way the file handlers do.
                this.Dispatcher.Invoke(new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord6>(this.OnFolderInfosChanged), new object[] {
                        sender,
                        entities,
                        setName});
            }
            else {
                // Folder records become FileItem7 rows and go to ItemList, not EntryList.
                System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem7> insertedRows = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem7>();
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem7 newEntity;
                foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord6 e in entities) {
                    // Add an added entity to the insert list.
                    newEntity = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem7(e);
                    newEntity.IsPersisted = true;
                    // SuppressNotifications is static and is set to true once any folder record
                    // loads. Nothing in this handler sets it back.
                    FileItem7.SuppressNotifications = true;
                    insertedRows.Add(newEntity);
                }
                // An empty entities list produces no AddItems call on ItemList.
                if (insertedRows.Count > 0)
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ItemList.AddItems(insertedRows.ToArray());
            }
        }

        /// <summary>
        /// Handles folder info rows that are about to be loaded for the folder set.
        /// </summary>
        private void OnFolderInfosRefChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, ref System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord6> entities, string setName) {
            // Only the set-name check runs here. The ref list is returned to the caller unchanged.
            if (setName != "__1820692243")
                return;
        }

        /// <summary>
        /// Handles folder node rows that changed in the folder set.
        /// </summary>
        private void OnFolderNodesChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.CredentialEntry> entities, string setName) {
            // Same set name as the folder-info handlers, so these node changes pair with those
            // loads.
            if (setName != "__1820692243")
                return;
            // Make sure that the delegate is running on the proper thread.
            if (!this.Dispatcher.CheckAccess()) {
                // Marshals with the CredentialEntry form of ListLoadedHandler. The repeated call
                // performs the same two-phase split.
                this.Dispatcher.Invoke(new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.CredentialEntry>(this.OnFolderNodesChanged), new object[] {
                        sender,
                        entities,
                        setName});
            }
            else {
                // As in the file-node handler, one list carries the removal batch first and, after
                // Clear, the add batch.
                System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem7> deletedRows = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem7>();
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem7 newEntity;
                // Unpinned CredentialEntry records are snapshot with ToArray. Each becomes a
                // removal row built by CreateChild(true) that carries only its Entity.
                foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.CredentialEntry d in entities.Where(d => !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(d)).IsPinned).ToArray()) {
                    newEntity = GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem7.CreateChild(true);
                    newEntity.Entity = d;
                    deletedRows.Add(newEntity);
                }
                if (deletedRows.Count > 0) {
                    // All unpinned rows are removed from ItemList in one call, before any pinned
                    // row is added.
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ItemList.RemoveItems(deletedRows.ToArray());
                    // Clearing prevents the removal rows from being passed to AddItems along with
                    // the pinned rows.
                    deletedRows.Clear();
                }
                // This complementary filter picks only the pinned records, so no record is handled
                // twice.
                foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.CredentialEntry d in entities.Where(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(d)).IsPinned).ToArray()) {
                    // Pinned records are cast to FolderEntry4 for the FileItem7 constructor. A
                    // pinned record of any other run-time type makes the cast throw.
                    newEntity = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem7(((GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry4)(d)));
                    newEntity.IsPersisted = true;
                    // Sets the static SuppressNotifications flag again for each pinned row, the
                    // same as the folder load path does.
                    FileItem7.SuppressNotifications = true;
                    deletedRows.Add(newEntity);
                }
                // Pinned rows reach ItemList only after the removal batch has been applied.
                if (deletedRows.Count > 0)
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ItemList.AddItems(deletedRows.ToArray());
            }
        }

        /// <summary>
        /// Returns true when the record's IsHidden is false. The flag is read through RecordBase,
        /// so the test is the same for every record type.
        /// </summary>
        private static bool IsNotHiddenFileItem(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry d) {
            return !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(d)).IsHidden;
        }

        /// <summary>
        /// The same visibility test as the one above, applied to FileSystemItem arguments.
        /// </summary>
        private static bool IsNotHiddenFolderItem(GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) {
            return !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(d)).IsHidden;
        }

        /// <summary>
        /// The same body as IsNotHiddenFileItem: true only when IsHidden on the RecordBase view is
        /// false.
        /// </summary>
        private static bool IsNotHiddenFileEntry(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry d) {
            return !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(d)).IsHidden;
        }

        /// <summary>
        /// The same body as IsNotHiddenFolderItem: true only when the record is not hidden.
        /// </summary>
        private static bool IsNotHiddenFolderEntry(GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) {
            return !((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(d)).IsHidden;
        }
        
        /// <summary>
        /// The FilterText dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty FilterTextProperty = System.Windows.DependencyProperty.Register("FilterText", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10), new System.Windows.UIPropertyMetadata(null));
        
        /// <summary>
        /// The Name dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty NameProperty = System.Windows.DependencyProperty.Register("Name", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10), new System.Windows.UIPropertyMetadata(null));
        
        /// <summary>
        /// The SortField dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SortFieldProperty = System.Windows.DependencyProperty.Register("SortField", typeof(string), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10), new System.Windows.UIPropertyMetadata(null));
        
        /// <summary>
        /// The PageCount dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PageCountProperty = System.Windows.DependencyProperty.Register("PageCount", typeof(int), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10), new System.Windows.UIPropertyMetadata(0, ((System.Windows.PropertyChangedCallback)(delegate(System.Windows.DependencyObject o, System.Windows.DependencyPropertyChangedEventArgs e) {
                        // The callback receives the owner as a plain DependencyObject, so it
                        // converts it with as before use.
                        GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10 c = o as GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10;
                        // Unboxes the new value to int and assigns it to the instance's PageCount
                        // member.
                        c.PageCount = ((int)(e.NewValue));
                    }))));
        
        /// <summary>
        /// The AllowNavigation dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty AllowNavigationProperty = System.Windows.DependencyProperty.Register("AllowNavigation", typeof(bool), typeof(GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10), new System.Windows.UIPropertyMetadata(true));
        
        /// <summary>
        /// Routed command for refresh.
        /// </summary>
        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileListView10));
        
        /// <summary>
        /// Routed command for select all.
        /// </summary>
        public static readonly RoutedCommand SelectAllCommand = new RoutedCommand("SelectAllCommand", typeof(FileListView10));
        
        /// <summary>
        /// Routed command for export.
        /// </summary>
        public static readonly RoutedCommand ExportCommand = new RoutedCommand("ExportCommand", typeof(FileListView10));
        
        /// <summary>
        /// Routed command for clear.
        /// </summary>
        public static readonly RoutedCommand ClearCommand = new RoutedCommand("ClearCommand", typeof(FileListView10));
        
        /// <summary>
        /// Routed command for reload.
        /// </summary>
        public static readonly RoutedCommand ReloadCommand = new RoutedCommand("ReloadCommand", typeof(FileListView10));
        
        /// <summary>
        /// A static field, so one filter node is shared by all FileListView10 instances. It starts
        /// as null.
        /// </summary>
        private static GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression sharedFilterNode = null;
        
        /// <summary>
        /// A static dictionary keyed by string, so all instances share one FileItemView per key.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView> filterCache = new System.Collections.Generic.Dictionary<string, GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView>();
        
        public abstract partial class ColumnFilter : IQueryCopy {
            
            /// <summary>
            /// Returns the record for the given name.
            /// </summary>
            public abstract GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry FindRecord(string label);
            
            /// <summary>
            /// FilterKey and FilterLabel return the same fixed string, so the key and the label of
            /// this filter never differ.
            /// </summary>
            public override string FilterKey {
                get {
                    return ("__67917807");
                }
            }
            
            /// <summary>
            /// Returns the same fixed string as FilterKey.
            /// </summary>
            public override string FilterLabel {
                get {
                    return ("__67917807");
                }
            }
        }
        
        /// <summary>
        /// A filter that contributes no node of its own. Its node-based Match overloads hand the
        /// work to the parent node's tree source.
        /// </summary>
        public class NullFilter : IQueryCopy {
            
            /// <summary>
            /// Returns the same fixed string as ColumnFilter.FilterKey.
            /// </summary>
            public override string FilterKey {
                get {
                    return ("__67917807");
                }
            }
            
            /// <summary>
            /// Returns the same fixed string as FilterKey.
            /// </summary>
            public override string FilterLabel {
                get {
                    return ("__67917807");
                }
            }
            
            /// <summary>
            /// Returns null rather than an empty group, so a caller that asks this filter for a
            /// root node gets no node to resolve.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateNode() {
                return null;
            }
            
            /// <summary>
            /// Holds the nodes passed to the constructor. Clone reads it to build the copy.
            /// </summary>
            private GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] columns = null;
            
            /// <summary>
            /// Stores the array reference as given. A null argument is kept as null.
            /// </summary>
            public NullFilter(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] nodes) {
                this.columns = nodes;
            }
            
            /// <summary>
            /// Creates a copy of this filter.
            /// </summary>
            public override IQueryCopy Clone() {
                // The copy gets the same columns array reference, not a copied array, so both
                // filters share it. ParameterExpr is carried over through the object initializer.
                return new FileListView10.NullFilter(this.columns) {
                    ParameterExpr = this.ParameterExpr,
                };
            }
            
            /// <summary>
            /// Name-based matching here always succeeds with an empty clause: isValid and isPath
            /// are true and isProperty is left as passed in.
            /// </summary>
            public override string Match(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int level, ref bool isProperty, out bool isPath, out bool isValid) {
                isValid = true;
                isPath = true;
                // level grows by one for each filter the match passes through. A call starting at
                // 0 returns 1.
                level = (level + 1);
                return "";
            }
            
            public override string Match(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node, ref int level, ref bool isProperty, out bool isPath, out bool isValid) {
                // level is raised before delegating, so each hop up the parent chain adds one.
                // Starting at 0, the parent's source sees level 1.
                level = (level + 1);
                // Re-runs the match on the parent node's TreeSource with the parent node itself.
                // node.Parent must be set, or the call throws NullReferenceException.
                return node.Parent.TreeSource.Match(item, node.Parent, ref level, ref isProperty, out isPath, out isValid);
            }
            
            public override string Match(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node, bool Prefix, ref int level, ref bool isProperty, out bool isPath, out bool isValid) {
                // Same hop as the overload above, with the extra step of counting level before the
                // call.
                level = (level + 1);
                // Prefix is forwarded unchanged, so the parent's source decides how to use it.
                return node.Parent.TreeSource.Match(item, node.Parent, Prefix, ref level, ref isProperty, out isPath, out isValid);
            }
        }
        
        public abstract partial class FileQueryBase<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ColumnFilter where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            /// <summary>
            /// Enumerates the items that belong to the given entity.
            /// </summary>
            public abstract System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity, out bool isValid);
            
            /// <summary>
            /// Source sequence.
            /// </summary>
            public System.Collections.Generic.IEnumerable<ItemType> Source = null;
            
            /// <summary>
            /// Expression parameter.
            /// </summary>
            protected ParameterExpression parameter = null;
            
            /// <summary>
            /// Current filter node.
            /// </summary>
            protected GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CurrentKey = null;
            
            /// <summary>
            /// Last filter node.
            /// </summary>
            protected GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression LastKey = null;
            
            /// <summary>
            /// Filter expression tree.
            /// </summary>
            protected System.Linq.Expressions.Expression<System.Func< ItemType, bool>> FilterExpression = null;
            
            /// <summary>
            /// Function for <see cref="FilterExpression"/>.
            /// </summary>
            protected System.Func<ItemType, bool> FilterPredicate = null;
            
            /// <summary>
            /// Filter path.
            /// </summary>
            public string FilterPath = "";
            
            /// <summary>
            /// Nothing runs here. All fields keep their initializers, so Source, the expression,
            /// the predicate and both keys start null and FilterPath starts empty.
            /// </summary>
            public FileQueryBase() {
            }
            
            public bool IsEditable {
                get {
                    // True only when Source is an IQueryable or a List of ItemType. Arrays, other
                    // sequences and a null Source all give false.
                    return ((this.Source is System.Linq.IQueryable<ItemType>) 
                                || (this.Source is System.Collections.Generic.List<ItemType>));
                }
            }
            
            /// <summary>
            /// Creates the root filter node.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateNode() {
                // A new FileFilterGroup is returned on each call, so every predicate build starts
                // from its own tree.
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileFilterGroup();
            }
            
            /// <summary>
            /// Builds, or takes from the cache, the predicate for the given entity.
            /// </summary>
            protected virtual void BuildPredicate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entity, string[] Keys, ParameterExpression d, out System.Linq.Expressions.Expression<System.Func< ItemType, bool>> expression, out System.Func< ItemType, bool> predicate, out bool isValid) {
                // All outputs are preset. A null entity therefore returns isValid true with a null
                // expression and a null predicate, and the cache is never touched.
                isValid = true;
                expression = null;
                predicate = null;
                if ((entity != null)) {
                    // Key text comes from the entity and the Keys array. If GetKeyText reports
                    // invalid, the method returns before the cache lookup and both outputs stay
                    // null.
                    string keyText = GetKeyText(entity, Keys, out isValid);
                    if (!isValid) return;
                    // The cache key joins the entity label with the key text in parentheses. For
                    // example, label A and key text x give A_(x).
                    string cacheKey = (entity.Label + ("_(" + (keyText + ")")));
                    System.Collections.ArrayList p = null;
                    // Rebuilds when the key is missing or when slot 2 holds a different
                    // ParameterExpression object. The comparison is by reference, so a new
                    // parameter with the same name still forces a rebuild.
                    if (!compiledCache.TryGetValue(cacheKey, out p) || 
                            ((System.Linq.Expressions.ParameterExpression)(p[2])) != d) {
                        // A fresh root node comes from CreateNode, which the overrides of this
                        // virtual class can change.
                        GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression node = this.CreateNode();
                        // ResolveNode receives the new root and the key text. Its result decides
                        // below whether anything is compiled.
                        GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression resolved = this.ResolveNode(node, keyText);
                        if (((resolved != null) 
                                    && (node == resolved))) {
                            // The entity is embedded as a constant, so the compiled predicate is
                            // bound to this one entity. That is why the entity label is part of
                            // the cache key.
                            ConstantExpression constant = System.Linq.Expressions.Expression.Constant(entity);
                            string text;
                            // The text produced alongside the body is not used further here. The
                            // body is built over the item parameter d with the entity constant.
                            System.Linq.Expressions.Expression body = resolved.ToExpression(d, constant, false, out text);
                            expression = System.Linq.Expressions.Expression.Lambda< System.Func< ItemType, bool>>(body, d);
                            // Compiling is the costly step. The cache lets later calls with the
                            // same key and parameter skip it.
                            predicate = expression.Compile();
                            // A new cache entry stores three slots: expression at 0, predicate at
                            // 1 and parameter at 2. The reads at the cache hit and the parameter
                            // test depend on this order.
                            if ((p == null)) {
                                p = new System.Collections.ArrayList();
                                p.Add(expression);
                                p.Add(predicate);
                                p.Add(d);
                                compiledCache.Add(cacheKey, p);
                            }
                            else {
                                // An existing entry whose parameter differed is updated in place,
                                // so the key keeps a single entry that follows the latest
                                // parameter.
                                p[0] = expression;
                                p[1] = predicate;
                                p[2] = d;
                            }
                        }
                    }
                    else {
                        // Cache hit: the stored expression and predicate are returned without
                        // calling CreateNode, ResolveNode or Compile.
                        expression = (p[0] as System.Linq.Expressions.Expression<System.Func< ItemType, bool>>);
                        // The as casts give null if a slot holds an object of another type, and
                        // the method still returns normally.
                        predicate = (p[1] as System.Func<ItemType, bool>);
                    }
                }
            }
            
            /// <summary>
            /// Returns the clause text for the named property.
            /// </summary>
            public override string Match(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int level, ref bool isProperty, out bool isPath, out bool isValid) {
                // Outputs default to a valid path. Individual cases clear isPath for nullable or
                // time values, and the default case clears isValid.
                isPath = true;
                isValid = true;
                // current is the item as resolved by ResolveItem. The nullable cases read their
                // value from it to decide between a path and the literal null.
                ItemType current = this.ResolveItem(item, false);
                string result;
                // Most names map to clause text of the form entity, then Path, then a member name.
                // For example, a Path of Parent. and the name NameOfFile give
                // entity.Parent.NameOfFile.
                switch (Name) {
                    // The FileID name maps to the Label member rather than to a member called
                    // FileID.
                    case "FileID":
                        isProperty = true;
                        result = ("entity." + (this.Path + "Label"));
                        break;
                    case "DirectoryID":
                        isProperty = true;
                        result = ("entity." + (this.Path + "DirectoryID"));
                        break;
                    case "NameOfFile":
                        isProperty = true;
                        result = ("entity." + (this.Path + "NameOfFile"));
                        break;
                    case "FileSize":
                        isProperty = true;
                        result = ("entity." + (this.Path + "FileSize"));
                        break;
                    // For nullable members, a null value on the current item yields the literal
                    // null with isPath false, so the clause compares against null rather than
                    // reading a path.
                    case "FileExt":
                        isProperty = true;
                        // Skip this clause when the value is null.
                        if ((current.FileExt == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "FileExt"));
                        }
                        break;
                    case "HasBackup":
                        isProperty = true;
                        if ((current.HasBackup == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "HasBackup"));
                        }
                        break;
                    case "IsUptodate":
                        isProperty = true;
                        if ((current.IsUptodate == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "IsUptodate"));
                        }
                        break;
                    case "MimeType":
                        isProperty = true;
                        if ((current.MimeType == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "MimeType"));
                        }
                        break;
                    // Time names clear isPath before the null test. The clause is then always a
                    // literal, never a path, even when the value is present.
                    case "CreateTime":
                        isPath = false;
                        isProperty = true;
                        if ((current.CreateTime == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            System.DateTime value = current.CreateTime.Value;
                            // A present time is written with the invariant culture as
                            // year-month-day hours:minutes:seconds.milliseconds followed by the
                            // suffix Utc, so the clause text does not vary with the machine's
                            // culture.
                            result = (value.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + " Utc");
                        }
                        break;
                    case "IsDirectory":
                        isProperty = true;
                        if ((current.IsDirectory == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "IsDirectory"));
                        }
                        break;
                    case "FileExists":
                        isProperty = true;
                        result = ("entity." + (this.Path + "FileExists"));
                        break;
                    case "IsReadOnly":
                        isProperty = true;
                        result = ("entity." + (this.Path + "IsReadOnly"));
                        break;
                    // The VisitPriority name reads the SortKey member, so the clause name and the
                    // member name differ.
                    case "VisitPriority":
                        isProperty = true;
                        result = ("entity." + (this.Path + "SortKey"));
                        break;
                    // The IsArchive name tests and reads ArchiveProperty. IsCompressed and
                    // IsDevice below follow the same pattern with their own Property members.
                    case "IsArchive":
                        isProperty = true;
                        if ((current.ArchiveProperty == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "ArchiveProperty"));
                        }
                        break;
                    case "IsCompressed":
                        isProperty = true;
                        if ((current.CompressedProperty == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "CompressedProperty"));
                        }
                        break;
                    case "IsDevice":
                        isProperty = true;
                        if ((current.DeviceProperty == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "DeviceProperty"));
                        }
                        break;
                    case "IsEncrypted":
                        isProperty = true;
                        if ((current.IsEncrypted == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "IsEncrypted"));
                        }
                        break;
                    case "IsHidden":
                        isProperty = true;
                        if ((current.IsHidden == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "IsHidden"));
                        }
                        break;
                    case "IsNormal":
                        isProperty = true;
                        if ((current.IsNormal == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "IsNormal"));
                        }
                        break;
                    case "IsNotContentIndexed":
                        isProperty = true;
                        if ((current.IsNotContentIndexed == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "IsNotContentIndexed"));
                        }
                        break;
                    case "IsOffline":
                        isProperty = true;
                        if ((current.IsOffline == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "IsOffline"));
                        }
                        break;
                    case "IsReparsePoint":
                        isProperty = true;
                        if ((current.IsReparsePoint == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "IsReparsePoint"));
                        }
                        break;
                    case "IsSparseFile":
                        isProperty = true;
                        if ((current.IsSparseFile == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "IsSparseFile"));
                        }
                        break;
                    case "IsSystem":
                        isProperty = true;
                        if ((current.IsSystem == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "IsSystem"));
                        }
                        break;
                    case "IsTemporary":
                        isProperty = true;
                        if ((current.IsTemporary == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "IsTemporary"));
                        }
                        break;
                    // Like CreateTime, LastAccess is emitted as a formatted literal whenever it
                    // has a value.
                    case "LastAccess":
                        isPath = false;
                        isProperty = true;
                        if ((current.LastAccess == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            System.DateTime value = current.LastAccess.Value;
                            result = (value.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + " Utc");
                        }
                        break;
                    // Unlike the other time-like names, LastStay keeps isPath true when present
                    // and yields a path, not a formatted literal.
                    case "LastStay":
                        isProperty = true;
                        if ((current.LastStay == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            result = ("entity." + (this.Path + "LastStay"));
                        }
                        break;
                    // LastVisit is handled as a time literal, formatted the same way as
                    // CreateTime.
                    case "LastVisit":
                        isPath = false;
                        isProperty = true;
                        if ((current.LastVisit == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            System.DateTime value = current.LastVisit.Value;
                            result = (value.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + " Utc");
                        }
                        break;
                    // LastWrite is handled as a time literal, formatted the same way as
                    // CreateTime.
                    case "LastWrite":
                        isPath = false;
                        isProperty = true;
                        if ((current.LastWrite == null)) {
                            isPath = false;
                            result = "null";
                        }
                        else {
                            System.DateTime value = current.LastWrite.Value;
                            result = (value.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + " Utc");
                        }
                        break;
                    // Any name not listed marks the match invalid and returns empty text. isPath
                    // stays true and isProperty is left as it came in.
                    default:
                        isValid = false;
                        result = "";
                        break;
                }
                return result;
            }
            
            /// <summary>
            /// Returns the clause text for the given node, with prefix.
            /// </summary>
            public override string Match(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node, ref int level, ref bool isProperty, out bool isPath, out bool isValid) {
                // The node-based overload passes the work to BuildClause with the prefix flag
                // fixed to true, forwarding level and isProperty by reference.
                return this.BuildClause(item, node, true, ref level, ref isProperty, out isPath, out isValid);
            }
        }
    }
}
