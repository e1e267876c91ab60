/*
 * Wraps a VShellNode for WPF binding, links the node back to this wrapper, and fills a name list
 * with the config defaults followed by the display names of listed shell items. Children are built
 * lazily on first read: the node is expanded, its single child-list operation is found, and once
 * it completes its items are copied into an observable collection. Later changes to that source
 * list are mirrored into the copy, so nothing is tracked until Children has been read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GarreLix.FileSystem.UI;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;

namespace GarreLix.FileSystem.VShell.Models {
    public class ShellItemViewModel : DependencyObject {
        private VShellNode folder;
        private List<string> names;
        #region Ctor

        public ShellItemViewModel() {
        }
        public ShellItemViewModel(VShellNode node) {
            Folder = node;
            // A null node throws here, since the back-link is set right after assignment.
            Folder.ViewModel = this;

            Names = new List<string>();

            foreach (string name in UI.FileSystemVShellDB.ShellConfig.DefaultNames) {
                Names.Add(name);
            }

            // Each item's Settings must be a ShellSettings; otherwise the as-cast gives null and
            // reading IsListed throws.
            foreach (string d in VShell.VirtualShellManager.ShellItems.Where((BackupStore d) => (d.Folder.Settings as ShellSettings).IsListed).Select((BackupStore d) => d.DisplayName)) {
                Names.Add(d);
            }
        }
        #endregion

        #region Props
        public VShellNode Folder {
            get { return folder; }
            set { folder = value; }
        }
        public List<string> Names {
            get { return names; }
            set { names = value; }
        }
        #endregion

        private ObservableCollection<VShellNode> _children = null;
        public ObservableCollection<VShellNode> Children { get {
                if (_children == null) {
                    if (Folder != null) {
                        if (!Folder.IsExpanded) Folder.Expand();
                        // SingleOrDefault throws if there is more than one child-list node.
                        var s = Folder.AllNodes.Where((DataNode d) => d.Kind == NodeKind.ChildList).SingleOrDefault() as DispatchedOperation;
                        AsyncCallback loaded = (s2) => {

                            _children = new ObservableCollection<VShellNode>(s.Items.Cast<VShellNode>());
                            s.Items.CollectionChanged += OnItemsChanged;

                        };
                        // While the operation is pending, the callback runs later through this
                        // object's Dispatcher, so this read returns null.
                        if (!s.IsCompleted) s.BeginInvoke(Dispatcher, loaded);
                        else loaded(null);
                    }
                }
                return _children; }
            // Assignments are ignored.
            set { } }
        private void OnItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            if (e.NewItems != null) {
                foreach (var item in e.NewItems) {
                    if (item is VShellNode) {
                        var n = item as VShellNode;
                        // Skips nodes already copied, and starts loading only newly added ones.
                        if (!_children.Contains(n)) {
                            _children.Add(n);
                            n.BeginLoad(Dispatcher, null);
                        }
                    }
                }
            }
            if (e.OldItems != null) {
                foreach (var item in e.OldItems) {
                    // Removing a node absent from the copy leaves it unchanged.
                    if (item is VShellNode) _children.Remove(item as VShellNode);
                }
            }
        }
    }
}
