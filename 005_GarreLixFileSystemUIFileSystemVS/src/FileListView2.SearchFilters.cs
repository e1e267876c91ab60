/*
 * Registers the paging and naming dependency properties and routed commands of FileListView2,
 * relays record-list change notifications into the sync view's task and archive trees, and defines
 * nested query types that turn filter expressions into LINQ expression trees and compiled
 * predicates. Each change handler checks one property name, re-enters itself on the UI thread
 * through the Dispatcher, then sends unpinned records to AddItems as new items and pinned records
 * to UpdateItems as modified items. TableQuery keeps static state per ItemType: a shared filter
 * built by BuildFilterText, which ApplyFilterKey folds into each instance filter, and caches keyed
 * by filter or by directory label. BuildFilterText empties filterCache, so filters applied
 * afterwards are rebuilt against the new shared filter. The counting and insert/delete helpers act
 * on Source, which may be an IQueryable, a List, a LINQ to SQL Table or an EntitySet.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Collections;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    
    
    public partial class FileListView2 : System.Windows.DependencyObject, IPagedDocument
    {
        
        /// <summary>
        /// String dependency property with a null default and no change callback.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ShortNameProperty = System.Windows.DependencyProperty.Register("ShortName", typeof(string), typeof(FileListView2), new System.Windows.UIPropertyMetadata(null));
        
        /// <summary>
        /// String dependency property with a null default; registered under the owner
        /// FileListView2.
        /// </summary>
        public static readonly System.Windows.DependencyProperty NameProperty = System.Windows.DependencyProperty.Register("Name", typeof(string), typeof(FileListView2), new System.Windows.UIPropertyMetadata(null));
        
        /// <summary>
        /// String dependency property with a null default.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ExecutableNameProperty = System.Windows.DependencyProperty.Register("ExecutableName", typeof(string), typeof(FileListView2), new System.Windows.UIPropertyMetadata(null));
        
        /// <summary>
        /// Integer page count defaulting to 0; its change callback casts the sender to
        /// FileListView2 and writes the new value to the PageCount member.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PageCountProperty = System.Windows.DependencyProperty.Register("PageCount", typeof(int), typeof(FileListView2), new System.Windows.UIPropertyMetadata(((int)(0)), new System.Windows.PropertyChangedCallback((System.Windows.DependencyObject o, System.Windows.DependencyPropertyChangedEventArgs e) => {
                        FileListView2 ic = o as FileListView2;
                        ic.PageCount = ((int)(e.NewValue));
                    })));
        
        /// <summary>
        /// Defaults to true, so a view reads as loading until something sets it to false.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsLoadingProperty = System.Windows.DependencyProperty.Register("IsLoading", typeof(bool), typeof(FileListView2), new System.Windows.UIPropertyMetadata(true));
        
        /// <summary>
        /// Routed command for moving to the first page; the command carries no logic, and whichever
        /// command binding handles it decides what happens.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand FirstPageCommand = new System.Windows.Input.RoutedCommand("FirstPageCommand", typeof(FileListView2));
        
        /// <summary>
        /// Routed command for moving back one page, owned by FileListView2.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand PreviousPageCommand = new System.Windows.Input.RoutedCommand("PreviousPageCommand", typeof(FileListView2));
        
        /// <summary>
        /// Routed command for moving forward one page, owned by FileListView2.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand NextPageCommand = new System.Windows.Input.RoutedCommand("NextPageCommand", typeof(FileListView2));
        
        /// <summary>
        /// Routed command for moving to the last page, owned by FileListView2.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand LastPageCommand = new System.Windows.Input.RoutedCommand("LastPageCommand", typeof(FileListView2));
        
        /// <summary>
        /// Routed command for jumping to a chosen page, owned by FileListView2.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand GoToPageCommand = new System.Windows.Input.RoutedCommand("GoToPageCommand", typeof(FileListView2));
        
        /// <summary>
        /// Static and null at start, so one value is shared by every FileListView2 instance in the
        /// process.
        /// </summary>
        private static FilterExpression activeDocumentValue = null;
        
        /// <summary>
        /// Static map from a string key to a StoreItem, shared by all instances rather than held
        /// per view.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, StoreItem> criteriaCache = new System.Collections.Generic.Dictionary<string, StoreItem>();
        
        /// <summary>
        /// Handles change notifications for FileRecord8 lists: unpinned records become new wrappers
        /// added to the task tree, pinned ones become modified wrappers updated in place.
        /// </summary>
        private void OnFileRecordsChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8> records, string propertyName)
        {
            // Only one property name is handled; every other notification returns at once.
            if ((propertyName != "__481689859"))
            {
                return;
            }
            // A call from a worker thread is re-invoked on the UI thread with the same arguments,
            // and the original call returns; Dispatcher.Invoke blocks the caller until the UI
            // thread finishes. Without this, the tree updates below would run off the dispatcher
            // thread.
            if ((this.Dispatcher.CheckAccess() == false))
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8>(this.OnFileRecordsChanged), sender, records, propertyName);
                return;
            }
            // One list collects both batches; it is cleared between them.
            System.Collections.Generic.List<FileChangeWrapper> objs = new System.Collections.Generic.List<FileChangeWrapper>();
            // First batch: records whose IsPinned is false.
            foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8 d in System.Linq.Enumerable.Where(records, (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8 record) => (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(record)).IsPinned == false)))
            {
                // Each unpinned record gets a freshly created wrapper with its Entity set to the
                // record.
                FileChangeWrapper p = FileChangeWrapper.CreateNew(true);
                p.Entity = d;
                objs.Add(p);
            }
            // AddItems runs only for a non-empty batch; Clear makes room for the pinned batch.
            // Example: 3 unpinned and 2 pinned records give AddItems 3 items, then UpdateItems 2.
            if ((objs.Count > 0))
            {
                FileSystemSyncView.TaskTree.AddItems(objs.ToArray());
                objs.Clear();
            }
            // Second batch: records whose IsPinned is true are treated as changes to items already
            // in the tree.
            foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8 d in System.Linq.Enumerable.Where(records, (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8 r) => (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(r)).IsPinned == true)))
            {
                // The wrapper is built around the record cast to FileChangeItem, not through
                // CreateNew.
                FileChangeWrapper p = new FileChangeWrapper(((GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem)(d)));
                p.IsModified = true;
                // AnyModified is static, so one pinned record marks the whole wrapper type as
                // modified; nothing here resets it.
                FileChangeWrapper.AnyModified = true;
                objs.Add(p);
            }
            if ((objs.Count > 0))
            {
                FileSystemSyncView.TaskTree.UpdateItems(objs.ToArray());
            }
        }
        
        /// <summary>
        /// Handles FileRecord16 list changes by wrapping every record as a changed FileItem17 and
        /// updating the archive tree; unlike the other handlers it does not split by IsPinned and
        /// adds nothing.
        /// </summary>
        private void OnPageRecordsChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16> records, string propertyName)
        {
            // Ignores notifications for any property name other than the one handled.
            if ((propertyName != "_312344100"))
            {
                return;
            }
            // Off the UI thread, the handler re-invokes itself through the Dispatcher and returns,
            // so the tree update always runs on the dispatcher thread.
            if ((this.Dispatcher.CheckAccess() == false))
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(this.OnPageRecordsChanged), sender, records, propertyName);
                return;
            }
            System.Collections.Generic.List<FileItem17> objs = new System.Collections.Generic.List<FileItem17>();
            foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16 d in records)
            {
                // Every record is marked changed, and the static HasChanges flag is raised for the
                // whole FileItem17 type.
                FileItem17 p = new FileItem17(d);
                p.IsChanged = true;
                FileItem17.HasChanges = true;
                objs.Add(p);
            }
            // UpdateItems is skipped for an empty list, so an empty notification leaves the tree
            // untouched.
            if ((objs.Count > 0))
            {
                FileSystemSyncView.ArchiveTree.UpdateItems(objs.ToArray());
            }
        }
        
        /// <summary>
        /// Receives the list by ref, so a handler could swap it; this one only applies the
        /// property-name check and leaves records as they are.
        /// </summary>
        private void ValidatePageRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, ref System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16> records, string propertyName)
        {
            if ((propertyName != "_312344100"))
            {
                return;
            }
        }
        
        /// <summary>
        /// Handles ApplicationEntry list changes with the same pinned/unpinned split as the
        /// FileRecord8 handler, but both batches go to the archive tree, and it reacts to the same
        /// property name as the FileRecord16 handler.
        /// </summary>
        private void OnFolderRecordsChanged(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry> records, string propertyName)
        {
            // Returns for every property name except the one handled.
            if ((propertyName != "_312344100"))
            {
                return;
            }
            // Off the UI thread, the Dispatcher re-runs this handler synchronously and the
            // worker-thread call ends.
            if ((this.Dispatcher.CheckAccess() == false))
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>(this.OnFolderRecordsChanged), sender, records, propertyName);
                return;
            }
            System.Collections.Generic.List<FileItem17> objs = new System.Collections.Generic.List<FileItem17>();
            // Unpinned entries become new child items added to the archive tree.
            foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry d in System.Linq.Enumerable.Where(records, (GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry entry) => (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(entry)).IsPinned == false)))
            {
                // CreateChild builds the item and Record is set to the entry afterwards.
                FileItem17 p = FileItem17.CreateChild(true);
                p.Record = d;
                objs.Add(p);
            }
            if ((objs.Count > 0))
            {
                // Items are added only when there are some; Clear lets the list be reused for the
                // pinned batch.
                FileSystemSyncView.ArchiveTree.AddItems(objs.ToArray());
                objs.Clear();
            }
            // Pinned entries are treated as existing items that changed.
            foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry d in System.Linq.Enumerable.Where(records, (GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry r) => (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)(r)).IsPinned == true)))
            {
                // The item is built around the entry cast to DataRecord2 and flagged changed; the
                // static HasChanges flag is raised too.
                FileItem17 p = new FileItem17(((GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord2)(d)));
                p.IsChanged = true;
                FileItem17.HasChanges = true;
                objs.Add(p);
            }
            if ((objs.Count > 0))
            {
                // Pinned items go to UpdateItems, never AddItems.
                FileSystemSyncView.ArchiveTree.UpdateItems(objs.ToArray());
            }
        }
        
        /// <summary>
        /// Abstract query base whose TypeKey and GroupKey both return the same constant string;
        /// subclasses must supply FindDirectory to map a label to a DirectoryEntity.
        /// </summary>
        public abstract class SearchFilterBase : IQueryCopy
        {
            
            /// <summary>
            /// TypeKey and GroupKey return identical values, so queries of this family share one
            /// type and group key.
            /// </summary>
            public override string TypeKey
            {
                get
                {
                    return "__1069020397";
                }
            }
            
            public override string GroupKey
            {
                get
                {
                    return "__1069020397";
                }
            }
            
            public abstract GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity FindDirectory(string label);
        }
        
        /// <summary>
        /// Query node that groups FileNode entries; it builds no filter of its own and hands
        /// member-path lookups to each node's target query.
        /// </summary>
        public class FilterGroup : IQueryCopy
        {
            
            /// <summary>
            /// Nodes passed to the constructor; a null array is stored as given.
            /// </summary>
            private FileNode[] nodes = null;
            
            public override string TypeKey
            {
                get
                {
                    return "__1069020397";
                }
            }
            
            public override string GroupKey
            {
                get
                {
                    return "__1069020397";
                }
            }
            
            /// <summary>
            /// A group has no filter, so callers get null here and must handle it.
            /// </summary>
            public override FilterExpression CreateFilter()
            {
                return null;
            }
            
            /// <summary>
            /// Stores the array reference; no copy is made.
            /// </summary>
            public FilterGroup(FileNode[] nodes)
            {
                this.nodes = nodes;
            }
            
            /// <summary>
            /// The copy receives the same nodes array reference and the same ParameterExpr, so a
            /// copy and its source share one array.
            /// </summary>
            public override IQueryCopy Copy()
            {
                return new FileListView2.FilterGroup(this.nodes) { ParameterExpr = this.ParameterExpr };
            }
            
            /// <summary>
            /// By-name lookup on a group always succeeds with a value and an empty path, adding one
            /// to depth; a group contributes no path segment.
            /// </summary>
            public override string GetMemberPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int depth, ref bool isMember, out bool hasValue, out bool success)
            {
                success = true;
                hasValue = true;
                depth++;
                return "";
            }
            
            public override string GetMemberPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool hasValue, out bool success)
            {
                // Depth counts one level for the group before delegating, so a group nested in a
                // group adds two before the target query answers.
                depth++;
                // Delegates to the query of the node's target; a null Target or Query throws
                // NullReferenceException.
                return node.Target.Query.GetMemberPath(item, node.Target, ref depth, ref isMember, out hasValue, out success);
            }

            public override string GetMemberPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool success)
            {
                // Same as the overload above but passes Prefix through unchanged.
                depth++;
                return node.Target.Query.GetMemberPath(item, node.Target, Prefix, ref depth, ref isMember, out hasValue, out success);
            }
        }
        
        public abstract partial class TableQuery<ItemType> : FileListView2.SearchFilterBase where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2
        {
            
            /// <summary>
            /// Subclasses return the items matching a directory and report through success whether
            /// the lookup worked.
            /// </summary>
            public abstract System.Collections.Generic.IEnumerable<ItemType> EnumerateMatches(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity directory, out bool success);
            
            /// <summary>
            /// Data being filtered: a LINQ to SQL Table, an EntitySet, a List or any other
            /// sequence; the helpers below test its runtime type each call.
            /// </summary>
            public System.Collections.Generic.IEnumerable<ItemType> Source = null;
            
            protected System.Linq.Expressions.ParameterExpression parameterExpression = null;
            
            /// <summary>
            /// Set at the start of ApplyFilterKey, before any work that can throw.
            /// </summary>
            protected FilterExpression requestedFilter = null;
            
            /// <summary>
            /// Set only at the end of ApplyFilterKey, so after an exception it differs from
            /// requestedFilter.
            /// </summary>
            protected FilterExpression appliedFilter = null;
            
            /// <summary>
            /// Expression form of the active filter, handed to IQueryable sources so their provider
            /// can translate it.
            /// </summary>
            protected System.Linq.Expressions.Expression<System.Func<ItemType, bool>> compiledFilter = null;
            
            /// <summary>
            /// Compiled form of compiledFilter, used for in-memory sources; null when there is no
            /// filter.
            /// </summary>
            protected System.Func<ItemType, bool> compiledPredicate = null;
            
            /// <summary>
            /// Text written out by the filter's ToExpression call, or restored from filterCache.
            /// </summary>
            public string filterText = "";
            
            public TableQuery()
            {
            }
            
            /// <summary>
            /// Whether the source is a queryable source or a list.
            /// </summary>
            public bool HasSource
            {
                // Table<T> counts because it is an IQueryable; a plain array or other sequence
                // gives false.
                get
                {
                    if ((this.Source is System.Linq.IQueryable<ItemType>))
                    {
                        return true;
                    }
                    return (this.Source is System.Collections.Generic.List<ItemType>);
                }
            }
            
            /// <summary>
            /// Each call returns a new object; BuildDirectoryFilter relies on this to check whether
            /// ParseFilter handed back the same instance.
            /// </summary>
            public override FilterExpression CreateFilter()
            {
                return new ExecutableCriteriaView();
            }
            
            /// <summary>
            /// Builds, or fetches from the static filterTextCache, the expression and compiled
            /// predicate that filter items for one directory, bound to the given parameter d.
            /// </summary>
            protected virtual void BuildDirectoryFilter(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryEntity directory, string[] Keys, System.Linq.Expressions.ParameterExpression d, out System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression, out System.Func<ItemType, bool> predicate, out bool success)
            {
                // Defaults: success with no filter. A null directory returns these untouched.
                success = true;
                expression = null;
                predicate = null;
                if ((directory != null))
                {
                    // A failed key-text build returns with null outputs and success false.
                    string keyText = this.BuildKeyText(directory, Keys, out success);
                    if ((success == false))
                    {
                        return;
                    }
                    // Cache key joins label and key text, e.g. label Docs and key text a,b give
                    // Docs_(a,b).
                    string cacheKey = (directory.Label + ("_(" + (keyText + ")")));
                    System.Collections.ArrayList cached = null;
                    // An entry is reused only when slot 2 holds the very ParameterExpression
                    // instance d (reference comparison); a lambda built on another parameter
                    // instance would not bind to d, so it is rebuilt.
                    if (((FileListView2.TableQuery<ItemType>.filterTextCache.TryGetValue(cacheKey, out cached) == false) 
                                || (cached[2] != d)))
                    {
                        // Fresh filter object that ParseFilter fills from the key text.
                        FilterExpression created = this.CreateFilter();
                        FilterExpression parsed = this.ParseFilter(created, keyText);
                        // The parse is used only when ParseFilter returns the instance it was
                        // given; a null or different result leaves the outputs null with success
                        // still true, and the cache is not touched.
                        if (((parsed != null) 
                                    && (created == parsed)))
                        {
                            // The directory is embedded as a constant, so the compiled predicate
                            // is fixed to this directory object.
                            System.Linq.Expressions.ConstantExpression constant = System.Linq.Expressions.Expression.Constant(directory);
                            string text;
                            // Text produced by ToExpression is not used here.
                            System.Linq.Expressions.Expression body = parsed.ToExpression(d, constant, false, out text);
                            expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] {
                                        d});
                            predicate = expression.Compile();
                            // Entry layout: slot 0 expression, slot 1 predicate, slot 2 parameter.
                            if ((cached == null))
                            {
                                cached = new System.Collections.ArrayList();
                                cached.Add(expression);
                                cached.Add(predicate);
                                cached.Add(d);
                                FileListView2.TableQuery<ItemType>.filterTextCache.Add(cacheKey, cached);
                            }
                            else
                            {
                                // An existing entry built for another parameter is overwritten in
                                // place.
                                cached[0] = expression;
                                cached[1] = predicate;
                                cached[2] = d;
                            }
                        }
                    }
                    else
                    {
                        // Cache hit: both outputs come from the entry, with success left true.
                        expression = (cached[0] as System.Linq.Expressions.Expression<System.Func<ItemType, bool>>);
                        predicate = (cached[1] as System.Func<ItemType, bool>);
                    }
                }
            }

            /// <summary>
            /// Maps a field name to a path string based on Path. Example: Path Owner. and name
            /// MetaInfo with a non-null value give directory.Owner.MetaInfo; a null value gives
            /// null with hasValue false; an unknown name gives an empty string with success false.
            /// </summary>
            public override string GetMemberPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int depth, ref bool isMember, out bool hasValue, out bool success)
            {
                hasValue = true;
                success = true;
                // Follows the full Path; a null d throws in the ExeParameters and MetaInfo cases,
                // while FileID does not read d.
                ItemType d = this.ResolveItem(item, false);
                string returnValue;
                switch (Name)
                {
                    // FileID maps to the Label member and never checks the value, so hasValue
                    // stays true.
                    case "FileID":
                        isMember = true;
                        returnValue = ("directory." + (Path + "Label"));
                        break;
                    
                    case "ExeParameters":
                        isMember = true;
                        if ((d.ExeParameters == null))
                        {
                            hasValue = false;
                            returnValue = "null";
                        }
                        else
                        {
                            returnValue = ("directory." + (Path + "ExeParameters"));
                        }
                        break;
                    
                    case "MetaInfo":
                        isMember = true;
                        if ((d.MetaInfo == null))
                        {
                            hasValue = false;
                            returnValue = "null";
                        }
                        else
                        {
                            returnValue = ("directory." + (Path + "MetaInfo"));
                        }
                        break;
                    default:
                        success = false;
                        returnValue = "";
                        break;
                }
                return returnValue;
            }
            
            /// <summary>
            /// Equivalent to calling the next overload with Prefix set to true.
            /// </summary>
            public override string GetMemberPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool hasValue, out bool success)
            {
                return this.GetMemberPath(item, node, true, ref depth, ref isMember, out hasValue, out success);
            }
            
            /// <param name="Prefix">Whether to prefix the path with the name of the directory parameter</param>
            public override string GetMemberPath(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool success)
            {
                // Defaults: a value exists and the lookup succeeds, unless a case below changes
                // them; depth and isMember are left untouched except that isMember is set for
                // known names.
                hasValue = true;
                success = true;
                FileListView2.TableQuery<ItemType> query = this;
                GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase current = item;
                bool lastOnly;
                // LastOnly from the node's options picks how Path is followed; without options the
                // whole path is walked.
                if ((node.Options != null))
                {
                    lastOnly = node.Options.LastOnly;
                }
                else
                {
                    lastOnly = false;
                }
                // Resolved object whose member values decide hasValue; a null result throws in the
                // ExeParameters and MetaInfo cases.
                ItemType d = query.ResolveItem(current, lastOnly);
                string returnValue;
                switch (node.Name)
                {
                    case "FileID":
                        isMember = true;
                        // With Prefix, FileID becomes directory. plus Path plus Label; without it,
                        // e.g. Path Owner. gives Owner.Label.
                        if (Prefix)
                        {
                            returnValue = ("directory." + (Path + "Label"));
                        }
                        else
                        {
                            returnValue = (Path + "Label");
                        }
                        break;
                    
                    case "ExeParameters":
                        isMember = true;
                        // A null value yields the literal null and hasValue false, whatever Prefix
                        // is.
                        if ((d.ExeParameters == null))
                        {
                            hasValue = false;
                            returnValue = "null";
                        }
                        else
                        {
                            if (Prefix)
                            {
                                returnValue = ("directory." + (Path + "ExeParameters"));
                            }
                            else
                            {
                                returnValue = (Path + "ExeParameters");
                            }
                        }
                        break;
                    
                    case "MetaInfo":
                        isMember = true;
                        // Same null rule as ExeParameters, applied to MetaInfo.
                        if ((d.MetaInfo == null))
                        {
                            hasValue = false;
                            returnValue = "null";
                        }
                        else
                        {
                            if (Prefix)
                            {
                                returnValue = ("directory." + (Path + "MetaInfo"));
                            }
                            else
                            {
                                returnValue = (Path + "MetaInfo");
                            }
                        }
                        break;
                    default:
                        // Unknown names fail with an empty path.
                        success = false;
                        returnValue = "";
                        break;
                }
                return returnValue;
            }
            
            /// <summary>
            /// Get the object from the object graph
            /// </summary>
            /// <param name="last">When Path is filled and last is true, only the last property named in Path is read
            /// from the item. When Path is filled and last is false, the properties named in Path are followed in turn.
            /// When Path is not filled, last is ignored and the item itself is returned.</param>
            protected ItemType ResolveItem(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, bool last)
            {
                // A blank or whitespace-only Path returns the item cast to ItemType, or null when
                // it is another type; a null Path throws on Trim.
                if ((this.Path.Trim() == ""))
                {
                    return (item as ItemType);
                }
                else
                {
                    string[] segments;
                    object current;
                    System.Reflection.PropertyInfo property;
                    int index;
                    // Trailing dots are trimmed before splitting, so A.B. gives the segments A and
                    // B.
                    segments = this.Path.TrimEnd('.').Split('.');
                    current = item;
                    // With last set, only the final segment is read directly from the item: for
                    // A.B., item.B.
                    if (last)
                    {
                        // GetProperty returns null for an unknown name, and GetValue on it throws
                        // NullReferenceException.
                        property = current.GetType().GetProperty(segments[(segments.Length - 1)]);
                        current = property.GetValue(current, null);
                    }
                    else
                    {
                        // Otherwise the segments are followed in order: for A.B., item.A and then
                        // its B; a null value partway through throws.
                        for (index = 0; (index < segments.Length); index = (index + 1))
                        {
                            property = current.GetType().GetProperty(segments[index]);
                            current = property.GetValue(current, null);
                        }
                    }
                    
                    // A final object of another type gives null.
                    return (current as ItemType);
                }
            }
            
            /// <summary>
            /// Uses a cached filter when one exists instead of forcing a rebuild.
            /// </summary>
            public void ApplyFilterKey(FilterExpression filter)
            {
                this.ApplyFilterKey(filter, false);
            }
            
            public void ApplyFilterKey(FilterExpression filter, bool force)
            {
                this.requestedFilter = filter;
                System.Collections.ArrayList cached;
                // Dictionary keys cannot be null, so a null filter is stored under defaultKey
                // instead.
                FilterExpression key = ((filter != null) ? filter : FileListView2.TableQuery<ItemType>.defaultKey);
                // Rebuilds when forced or when the key is not cached; otherwise the cached parts
                // are restored below.
                if (((force == true) 
                            || (FileListView2.TableQuery<ItemType>.filterCache.TryGetValue(key, out cached) == false)))
                {
                    cached = new System.Collections.ArrayList();
                    System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression;
                    if ((filter != null))
                    {
                        // The shared filter's parameter is reused so both bodies refer to one
                        // ParameterExpression; with a separate parameter the combined lambda would
                        // hold an unbound parameter and Compile would throw.
                        System.Linq.Expressions.ParameterExpression parameter = ((FileListView2.TableQuery<ItemType>.sharedFilter == null) ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : FileListView2.TableQuery<ItemType>.sharedFilter.Parameters[0]);
                        // ToExpression writes the filter text straight into filterText.
                        System.Linq.Expressions.Expression d = filter.ToExpression(parameter, out this.filterText);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(d, new System.Linq.Expressions.ParameterExpression[] {
                                    parameter});
                    }
                    else
                    {
                        filterExpression = null;
                    }
                    // Without a shared filter the instance filter stands alone, and a null filter
                    // leaves both compiled fields null, which CountItems treats as no filter.
                    if ((FileListView2.TableQuery<ItemType>.sharedFilter == null))
                    {
                        this.compiledFilter = filterExpression;
                        this.compiledPredicate = ((this.compiledFilter == null) ? null : this.compiledFilter.Compile());
                    }
                    else
                    {
                        // With both filters the predicate is (!IsHidden || shared) && filter: a
                        // visible item passes the first part whatever the shared filter says, a
                        // hidden one must also satisfy the shared filter.
                        if ((filterExpression != null))
                        {
                            System.Linq.Expressions.ParameterExpression sharedParameter;
                            System.Linq.Expressions.UnaryExpression d;
                            System.Linq.Expressions.BinaryExpression r;
                            sharedParameter = FileListView2.TableQuery<ItemType>.sharedFilter.Parameters[0];
                            // PropertyOrField throws ArgumentException when ItemType has no
                            // IsHidden member.
                            d = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.PropertyOrField(sharedParameter, "IsHidden"));
                            r = System.Linq.Expressions.Expression.OrElse(d, FileListView2.TableQuery<ItemType>.sharedFilter.Body);
                            FileListView2.TableQuery<ItemType> query;
                            query = this;
                            query.compiledFilter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(r, filterExpression.Body), new System.Linq.Expressions.ParameterExpression[] {
                                        sharedParameter});
                            this.compiledPredicate = this.compiledFilter.Compile();
                        }
                        else
                        {
                            // No instance filter: the predicate is just !IsHidden || shared.
                            System.Linq.Expressions.ParameterExpression sharedParameter;
                            System.Linq.Expressions.UnaryExpression d;
                            System.Linq.Expressions.BinaryExpression r;
                            sharedParameter = FileListView2.TableQuery<ItemType>.sharedFilter.Parameters[0];
                            d = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.PropertyOrField(sharedParameter, "IsHidden"));
                            r = System.Linq.Expressions.Expression.OrElse(d, FileListView2.TableQuery<ItemType>.sharedFilter.Body);
                            FileListView2.TableQuery<ItemType> query;
                            query = this;
                            query.compiledFilter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(r, new System.Linq.Expressions.ParameterExpression[] {
                                        sharedParameter});
                            this.compiledPredicate = this.compiledFilter.Compile();
                        }
                    }
                    // Entry layout: slot 0 expression, slot 1 text, slot 2 predicate, a different
                    // order from the directory cache.
                    cached.Add(this.compiledFilter);
                    cached.Add(this.filterText);
                    cached.Add(this.compiledPredicate);
                    // Add is used when the key is absent; a forced rebuild of an existing key
                    // overwrites it instead, since Add would throw on a duplicate key.
                    if (((force == false) 
                                || (FileListView2.TableQuery<ItemType>.filterCache.ContainsKey(key) == false)))
                    {
                        FileListView2.TableQuery<ItemType>.filterCache.Add(key, cached);
                    }
                    else
                    {
                        FileListView2.TableQuery<ItemType>.filterCache[key] = cached;
                    }
                }
                else
                {
                    // Cache hit: all three fields are restored from the entry.
                    this.compiledFilter = (cached[0] as System.Linq.Expressions.Expression<System.Func<ItemType, bool>>);
                    this.filterText = (cached[1] as string);
                    this.compiledPredicate = (cached[2] as System.Func<ItemType, bool>);
                }
                // Set last, so it records the filter only after everything above has succeeded.
                this.appliedFilter = filter;
            }
            
            /// <summary>
            /// Static per ItemType. Each non-null call ANDs its filter onto the existing shared
            /// filter, so calling with A and then B leaves A &amp;&amp; B; a null call resets it.
            /// The return value is only the text of the latest filter.
            /// </summary>
            public static string BuildFilterText(FilterExpression filter)
            {
                if ((filter == null))
                {
                    // The cache is emptied on both paths, because its entries were built on the
                    // old shared filter.
                    if ((FileListView2.TableQuery<ItemType>.filterCache != null))
                    {
                        FileListView2.TableQuery<ItemType>.filterCache.Clear();
                    }
                    // A null filter clears the shared filter and filterCache.
                    FileListView2.TableQuery<ItemType>.sharedFilter = null;
                    FileListView2.TableQuery<ItemType>.sharedPredicate = null;
                    return "";
                }
                else
                {
                    // Cached combinations would still hold the previous shared filter, so they are
                    // dropped before it changes.
                    if ((FileListView2.TableQuery<ItemType>.filterCache != null))
                    {
                        FileListView2.TableQuery<ItemType>.filterCache.Clear();
                    }
                    string text;
                    if ((FileListView2.TableQuery<ItemType>.sharedFilter == null))
                    {
                        System.Linq.Expressions.ParameterExpression parameter;
                        System.Linq.Expressions.Expression body;
                        // First shared filter: a new parameter named d.
                        parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        body = filter.ToExpression(parameter, true, out text);
                        FileListView2.TableQuery<ItemType>.sharedFilter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] {
                                    parameter});
                        FileListView2.TableQuery<ItemType>.sharedPredicate = FileListView2.TableQuery<ItemType>.sharedFilter.Compile();
                    }
                    else
                    {
                        System.Linq.Expressions.ParameterExpression parameter;
                        // The existing parameter is reused so the old and new bodies can be joined
                        // in one lambda.
                        parameter = FileListView2.TableQuery<ItemType>.sharedFilter.Parameters[0];
                        System.Linq.Expressions.Expression body;
                        body = filter.ToExpression(parameter, true, out text);
                        FileListView2.TableQuery<ItemType>.sharedFilter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(FileListView2.TableQuery<ItemType>.sharedFilter.Body, body), new System.Linq.Expressions.ParameterExpression[] {
                                    parameter});
                        FileListView2.TableQuery<ItemType>.sharedPredicate = FileListView2.TableQuery<ItemType>.sharedFilter.Compile();
                    }
                    return text;
                }
            }
            
            /// <summary>
            /// Remove an entry from the cache.
            /// </summary>
            public void RemoveCachedFilter(FilterExpression key)
            {
                // A key that is not present is ignored; a null key throws ArgumentNullException.
                FileListView2.TableQuery<ItemType>.filterCache.Remove(key);
            }
            
            /// <summary>
            /// Returns the number of Source items passing the active filter, or 0 when anything
            /// throws.
            /// </summary>
            public int CountItems()
            {
                int returnValue;
                try
                {
                    int count;
                    // No compiled filter means every item is counted.
                    if ((this.compiledFilter == null))
                    {
                        // For an IQueryable, an identity Select and Count go through the provider,
                        // so LINQ to SQL can count in the database.
                        if ((this.Source is System.Linq.IQueryable<ItemType>))
                        {
                            System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(this.Source);
                            System.Linq.Expressions.ParameterExpression parameter;
                            parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            count = System.Linq.Queryable.Count(System.Linq.Queryable.Select(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, ItemType>>(parameter, new System.Linq.Expressions.ParameterExpression[] {
                                                parameter})));
                        }
                        else
                        {
                            // In-memory sources are enumerated in full to count them.
                            count = System.Linq.Enumerable.Count(System.Linq.Enumerable.Select(this.Source, (ItemType entity) => entity));
                        }
                    }
                    else
                    {
                        if ((this.Source is System.Linq.IQueryable<ItemType>))
                        {
                            // With a filter, the expression tree goes to Queryable.Where so the
                            // provider can translate it; in-memory sources use the compiled
                            // delegate.
                            System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(this.Source);
                            System.Linq.Expressions.ParameterExpression parameter;
                            parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            count = System.Linq.Queryable.Count(System.Linq.Queryable.Where(System.Linq.Queryable.Select(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, ItemType>>(parameter, new System.Linq.Expressions.ParameterExpression[] {
                                                parameter})), this.compiledFilter));
                        }
                        else
                        {
                            count = System.Linq.Enumerable.Count(System.Linq.Enumerable.Where(System.Linq.Enumerable.Select(this.Source, (ItemType entity) => entity), this.compiledPredicate));
                        }
                    }
                    returnValue = count;
                }
                catch (System.Exception ex)
                {
                    // Any exception, including a null Source, is shown in a message box and gives
                    // 0, so 0 can mean either no items or a failure.
                    System.Windows.MessageBox.Show(ex.Message);
                    returnValue = 0;
                }
                return returnValue;
            }
            
            /// <summary>
            /// When the Source is a table or a list, this method inserts the entity into it.
            /// </summary>
            public void InsertOnSubmit(ItemType entity)
            {
                // Only sources that pass HasSource are touched; other sequences are left unchanged
                // without notice.
                if (this.HasSource)
                {
                    // A Table insert stays pending until its DataContext submits; a List gets the
                    // entity at once.
                    if ((this.Source is System.Data.Linq.Table<ItemType>))
                    {
                        ((System.Data.Linq.Table<ItemType>)(this.Source)).InsertOnSubmit(entity);
                    }
                    else
                    {
                        if ((this.Source is System.Collections.Generic.List<ItemType>))
                        {
                            ((System.Collections.Generic.List<ItemType>)(this.Source)).Add(entity);
                        }
                    }
                }
            }
            
            /// <summary>
            /// Mirrors InsertOnSubmit: a Table delete waits for submission, while List.Remove drops
            /// the first equal item at once or does nothing when none matches.
            /// </summary>
            public void DeleteOnSubmit6(ItemType entity)
            {
                if (this.HasSource)
                {
                    if ((this.Source is System.Data.Linq.Table<ItemType>))
                    {
                        ((System.Data.Linq.Table<ItemType>)(this.Source)).DeleteOnSubmit(entity);
                    }
                    else
                    {
                        if ((this.Source is System.Collections.Generic.List<ItemType>))
                        {
                            ((System.Collections.Generic.List<ItemType>)(this.Source)).Remove(entity);
                        }
                    }
                }
            }
            
            /// <summary>
            /// Adds an entity to the EntitySet source
            /// </summary>
            public void AddToEntitySet(ItemType entity)
            {
                // Only an EntitySet source is handled, and only when it already has loaded or
                // assigned values; otherwise the entity is not added.
                if ((this.Source is System.Data.Linq.EntitySet<ItemType>))
                {
                    System.Data.Linq.EntitySet<ItemType> entitySet = (this.Source as System.Data.Linq.EntitySet<ItemType>);
                    if (entitySet.HasLoadedOrAssignedValues)
                    {
                        entitySet.Add(entity);
                    }
                }
            }
            
            /// <summary>
            /// Removes an entity from the EntitySet source
            /// </summary>
            public void RemoveFromEntitySet(ItemType entity)
            {
                // Mirror of AddToEntitySet: removal happens only for an EntitySet with loaded or
                // assigned values.
                if ((this.Source is System.Data.Linq.EntitySet<ItemType>))
                {
                    System.Data.Linq.EntitySet<ItemType> entitySet = (this.Source as System.Data.Linq.EntitySet<ItemType>);
                    if (entitySet.HasLoadedOrAssignedValues)
                    {
                        entitySet.Remove(entity);
                    }
                }
            }
        }
    }
}
