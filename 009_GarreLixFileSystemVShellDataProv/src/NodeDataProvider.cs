using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    /// <summary>
    /// A set whose saved filters and change feed NodeDataProvider keeps (the node set view hands it
    /// its current set): its key, the folder it reads, and how it is read again.
    /// </summary>
    public interface FilterContainer
    {
        string Id { get; }
        string FullName { get; }
        IAsyncResult BeginRefresh(AsyncCallback callback);
    }

    /// <summary>
    /// The node set view's store of saved filters (the property-bag history of a set, by the set's
    /// Id) and of change feeds. Our choice: the histories are kept for the life of the program, not
    /// written to disk (the first commit's store for them, FileSystemHistories.xdb, belongs to the
    /// views' generation, DataProviderStore.Views). A local set's feed is a watcher on its folder that
    /// reads the set again when the folder changes; a remote set (FTP, hosts) has no source to watch
    /// here, so its feed is only marked.
    /// </summary>
    public static class NodeDataProvider
    {
        private static readonly Dictionary<string, List<SavedFilter>> histories = new Dictionary<string, List<SavedFilter>>();
        private static readonly Dictionary<string, FileSystemWatcher> feeds = new Dictionary<string, FileSystemWatcher>();

        /// <summary>The set's saved filters, the most used first, then the last used.</summary>
        public static SavedFilter[] GetConnectionPropertyBagHistory(FilterContainer container)
        {
            lock (histories)
            {
                List<SavedFilter> list;
                if (!histories.TryGetValue(container.Id, out list))
                    return new SavedFilter[0];
                return list.OrderByDescending(d => d.UseCount).ThenByDescending(d => d.LastUsed).ToArray();
            }
        }

        /// <summary>Saves a filter of the set: a filter of the same Id is replaced, another one added.</summary>
        public static void UpdateConnectionPropertyBagHistory(FilterContainer container, SavedFilter filter)
        {
            lock (histories)
            {
                List<SavedFilter> list;
                if (!histories.TryGetValue(container.Id, out list))
                    histories[container.Id] = list = new List<SavedFilter>();
                int index = list.FindIndex(d => d.Id == filter.Id);
                if (index >= 0)
                    list[index] = filter;
                else
                    list.Add(filter);
            }
        }

        /// <summary>Removes the set's saved filter of the filter's Id.</summary>
        public static void RemoveConnectionPropertyBagHistory(FilterContainer container, SavedFilter filter)
        {
            lock (histories)
            {
                List<SavedFilter> list;
                if (histories.TryGetValue(container.Id, out list))
                    list.RemoveAll(d => d.Id == filter.Id);
            }
        }

        /// <summary>
        /// Starts or stops following the set's changes. A local set (isRemote false) whose folder
        /// exists is watched: a change reads the set again, on the thread of the set's dispatcher.
        /// </summary>
        public static void SetFeedSubscription(FilterContainer container, bool isRemote, bool enabled)
        {
            lock (feeds)
            {
                FileSystemWatcher watcher;
                if (feeds.TryGetValue(container.Id, out watcher))
                {
                    watcher.EnableRaisingEvents = false;
                    watcher.Dispose();
                    feeds.Remove(container.Id);
                }
                if (!enabled || isRemote || string.IsNullOrEmpty(container.FullName) || !System.IO.Directory.Exists(container.FullName))
                    return;
                watcher = new FileSystemWatcher(container.FullName);
                FileSystemEventHandler changed = (s, e) => Refresh(container);
                watcher.Created += changed;
                watcher.Deleted += changed;
                watcher.Renamed += (s, e) => Refresh(container);
                watcher.EnableRaisingEvents = true;
                feeds[container.Id] = watcher;
            }
        }

        private static void Refresh(FilterContainer container)
        {
            DependencyObject owner = container as DependencyObject;
            if (owner != null)
                owner.Dispatcher.BeginInvoke(new Action(() => container.BeginRefresh(null)));
            else
                container.BeginRefresh(null);
        }
    }
}
