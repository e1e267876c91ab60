/*
 * Serves as a remotable callback object that plugins call into for data held by the shell.
 * ID-based calls look the ID up in Entries, which maps IDs to dispatched operations and must be
 * filled before those methods return anything useful. QueryValue moves itself onto the UI
 * dispatcher and, for version queries, lets the user pick a file version from the nearest backup
 * category. DomainDirectory finds the enabled backup store for a folder and caches the user's pick
 * when there are several. The remaining methods forward check-in status or return fixed database
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.VShell.Dialogs;
using GarreLix.FileSystem.VShell.DataProviders;
using GarreLix.FileSystem.VShell.Properties;
using System.Windows.Threading;
namespace GarreLix.FileSystem.VShell.Plugins
{
    public class ShellCallbackServer : MarshalByRefObject, IVShellCallbackServer
    {
        private PluginOptions _options = new PluginOptions();

        /// <summary>
        /// Returning null gives the remoting lease no expiry, so a client's proxy stays usable for
        /// the life of the application domain.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public PluginOptions Options
        {
            get { return _options; }
            set { _options = value; }
        }
        /// <summary>
        /// Optional; OnAsyncComplete passes the result on only when this is set.
        /// </summary>
        public AsyncCallback CompletionCallback = null;

        public void OnAsyncComplete(IAsyncResult result) { if (CompletionCallback!=null) CompletionCallback(result); }

        public void Start() { }
        public void End() { }
        public Dictionary<string, Models.DispatchedOperation> Entries = new Dictionary<string, Models.DispatchedOperation>();

        /// <summary>
        /// Matches QueryValue's signature, including the out parameter, so the method can be
        /// re-invoked through Dispatcher.Invoke.
        /// </summary>
        private delegate object QueryValueHandler(string id, QueryValueType type, object parameter, out string message);

        public object QueryValue(string id, QueryValueType type, object parameter, out string message)
        {
            // Calls made from other threads are re-run synchronously on the UI dispatcher, so the
            // branch below runs only when the dispatcher has access.
            if (!FileSystemContextBase.UIDispatcher.CheckAccess())
            {
                // The out message set on the UI thread is written into the argument array and is
                // copied from there into this method's out parameter.
                var args = new object[] { id, type, parameter, null };
                var result = FileSystemContextBase.UIDispatcher.Invoke(new QueryValueHandler(QueryValue), args);
                message = args[3] as string;
                return result;
            }
            else
            {
                message = null;
                switch (type)
                {
                    case QueryValueType.Version:
                        {
                            // If UIContext does not report the UI thread, the case falls through
                            // to break and the caller gets the not-implemented message.
                            if (UI.FileSystemVShellDB.UIContext.IsUIThread)
                            {
                                Models.DispatchedOperation operation = null;
                                // An unknown ID returns null with a message instead of throwing.
                                if (!Entries.TryGetValue(id, out operation))
                                {
                                    message = "Missing set ???";
                                    return null;
                                }
                                if (!operation.HasContext)
                                {
                                    message = VShell.Properties.Resources.DissmissOperationNoContext;
                                    return null;
                                }
                                // The target node must carry a FilePathTag whose Source is a
                                // FilePathSource. The loop then climbs Parent links until some
                                // source has a category named Backup_Folders; SingleOrDefault
                                // throws if one source has more than one such category.
                                var source = (((operation.Target as Models.VShellNode).ActualData as UI.FileSystemVShellDB.FilePathTag).Source as FilePathSource);
                                FolderCategory backupFolders = null;
                                while (backupFolders == null && source != null)
                                {
                                    backupFolders = (from d in source.FolderCategories where ((CategoryDefinition)d._The_categories).Name == "Backup_Folders" select d).SingleOrDefault();
                                    source = (source.Parent as FilePathSource);
                                }
                                if (backupFolders == null)
                                {
                                    message = "Backup domain not found. It should not happen";
                                    return null;
                                }
                                // The modal dialog has three outcomes: confirmed with a version
                                // returns that string, confirmed without one returns null with the
                                // no-versioning message, and any other close returns null with the
                                // dismissed message.
                                var selector = new VersionSelector();
                                selector.FileName = parameter as string;
                                selector.BackupPath = BackupPathProvider.GetPath(backupFolders);
                                selector.ShowDialog();
                                if (selector.DialogResult.HasValue && selector.DialogResult.Value)
                                {
                                    if (string.IsNullOrEmpty(selector.Version))
                                    {
                                        message = VShell.Properties.Resources.CancelThisOperationThereIsNoVersioningMechanism;
                                        return null;
                                    }
                                    else
                                        return selector.Version;
                                }
                                else
                                {
                                    message = VShell.Properties.Resources.DissmissOperationByUserNoVersion;
                                    return null;
                                }

                            }
                        }
                        break;
                }
                {
                    // Reached for every query type other than Version, and for Version when
                    // UIContext does not report the UI thread.
                    message = "Not implemented yet ...";
                    return null;
                }
            }
        }

        /// <summary>
        /// Holds the category found by the latest DomainDirectory call that resolved its ID, or
        /// null when none matched.
        /// </summary>
        private FolderCategory _sinkCollection = null;

        /// <summary>
        /// Caches, per category, the store the user picked, including a null entry when the dialog
        /// was cancelled, so the user is asked at most once per category.
        /// </summary>
        private Dictionary<FolderCategory, BackupDomainMap> _domainMaps = new Dictionary<FolderCategory, BackupDomainMap>();

        public BackupDomainMap DomainDirectory(string ID, string category)
        {
                // Unlike QueryValue, this method does not marshal to the UI thread; called from
                // any other thread it returns null.
                if (UI.FileSystemVShellDB.UIContext.IsUIThread)
                {
                    FolderPathSource SinkContext = null;                    
                    FolderCategory SinkCollection = null;
                    FilePathSource source = null;
                    BackupDomainMap map = null;

                    if (FileSystemVShellDataContext.Current.FoldersById.TryGetValue(ID, out SinkContext))
                    {
                        source = SinkContext.Host;

                        // Climbs from the folder's host through Parent links and stops at the
                        // first source that has a category of the requested name.
                        while (source != null)
                        {
                            if (source.FolderCategories != null)
                                foreach (var s in source.FolderCategories)
                                    if (((CategoryDefinition)s._The_categories).Name == category)
                                    {
                                        SinkCollection = s;
                                        break;
                                    }
                            if (SinkCollection != null) break;
                            source = source.Parent as FilePathSource;
                        }
                        _sinkCollection = SinkCollection;
                        if (SinkCollection != null)
                        {
                            // Flattens the records of every store group in the category and keeps
                            // only enabled ones. The query is deferred, so Count, SingleOrDefault
                            // and the selector dialog each enumerate it again.
                            var query = from d in SinkCollection.StoreGroups.SelectMany(d => d.Records, (d, x) => new { d = d, x = x }) where ((StoreRecordBase)d.x).IsEnabled select d.x;

                            // One enabled store maps directly and is not cached, none gives null,
                            // and several defer to the cache or the user. For example, three
                            // enabled stores show the dialog on the first call and return the
                            // cached answer on later calls.
                            var count = query.Count();
                            if (count == 1)
                            {
                                map = new BackupDomainMap();
                                var SourceContext = query.SingleOrDefault();
                                // SourceDomain comes from the first location of the store's
                                // origin, so that origin needs at least one location.
                                map.SourceDomain = FilePathProvider.Path(SourceContext.Store.Origin.Locations[0]);
                                map.SinkRoot = ((StoreRecordBase)SourceContext).RootPath;
                                map.SinkDomainHost = FilePathProvider.Path(SourceContext.Host);
                                return map;
                            }
                            else if (count == 0)
                                return null;
                            else if (count > 1)
                            {
                                // TryGetValue also succeeds for a cached null, so after a
                                // cancelled dialog later calls return null without asking again.
                                if (!_domainMaps.TryGetValue(SinkCollection,out map))
                                {
                                    BackupDomainMap selected = null;
                                    {
                                        var selector = new BackupStoreSelector();
                                        selector.Stores = query;
                                        var result = selector.ShowDialog();
                                        if (result.HasValue && result.Value && selector.SelectedStore != null)
                                        {
                                            selected = new BackupDomainMap();
                                            selected.SourceDomain = FilePathProvider.Path(selector.SelectedStore.Store.Origin.Locations[0]);
                                            selected.SinkDomainHost = FilePathProvider.Path(selector.SelectedStore.Host);
                                            selected.SinkRoot = ((StoreRecordBase)selector.SelectedStore).RootPath;
                                            _domainMaps.Add(SinkCollection, selected);
                                            return selected;
                                        }
                                        else
                                        {
                                            _domainMaps.Add(SinkCollection, null);
                                            return null;                                    
                                        }
                                    }
                                }
                                else
                                    return map;
                            }
                        }
                        return null;
                    }
                    return null;
                } else {
                    return null;
                }
        }

        public void SyncDBUpdateStatus(string[] ids, bool status)
        {
            // IDs missing from FoldersById are skipped, so CheckIn receives only the known
            // folders, possibly as an empty array.
            var folders = new List<FolderPathSource>();
            foreach (var d in ids)
            {
                FolderPathSource folder = null;
                if (FileSystemVShellDataContext.Current.FoldersById.TryGetValue(d, out folder))
                    folders.Add(folder);
            }
            RegistryDataStore.Instance.CheckIn(folders.ToArray(), status);
        }


        /// <summary>
        /// This is the same category name QueryValue searches for when it locates backup folders.
        /// </summary>
        public string BackupDomainCategory()
        {
            return "Backup_Folders";
        }


        /// <summary>
        /// Together with the next three methods, this returns a fixed name: the database directory,
        /// its folder and file databases, and the index directory.
        /// </summary>
        public string VFSDBDir()
        {
            return ".vfsdb";
        }
        public string VFSFolderDB()
        {
            return "__cgwdb.1";
        }

        public string VFSFileDB()
        {
            return "__cgwdb.2";
        }

        public string VFSDBIndexDir()
        {
            return "text-indices";
        }


        /// <summary>
        /// Returns the operation's Key as text, or an empty string for an unknown ID.
        /// </summary>
        public string SetKind(string ID)
        {
            Models.DispatchedOperation operation = null;
            if (!Entries.TryGetValue(ID, out operation))
                return "";
            return (operation.Key).ToString();
        }

     

        public string[] LoadAnnotations(string ID)
        {
            return null; ;
        }


        /// <summary>
        /// Returns the full name of the operation's target, which is cast to VShellNode, or an
        /// empty string for an unknown ID.
        /// </summary>
        public string CurrentDirectory(string ID)
        {
            Models.DispatchedOperation operation = null;
            if (!Entries.TryGetValue(ID, out operation))
                return "";
            return (operation.Target as Models.VShellNode).FullName;
        }
    }
}
