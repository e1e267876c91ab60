/*
 * Builds a flat list of selectable items for the children of a shell node and keeps each item's
 * checked state in the shared VirtualShellManager.ChildrenByKey table. ItemGroup enumerates the
 * node's Nodes and creates one ExplorerItem per entry, using the node's Key as the item's kind.
 * Each item reads its initial IsSelected from the set stored under that kind, and later changes
 * add or remove the item's Key from that set. Parent and Owner are weak references, so they read
 * as null once the target has been collected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace GarreLix.FileSystem.VShell.Models
{
    public class ItemGroup
    {
        private List<ExplorerItem> _list;

        public ItemGroup(VShellNode node)
        {
            Parent = node;
            List = new List<ExplorerItem>();

            // Setting IsExpanded to true and back to false runs whatever the setter does on
            // expansion before Nodes is enumerated, and leaves the node collapsed; an already
            // expanded node is left alone.
            if (!node.IsExpanded)
            {
                node.IsExpanded = true;
                node.IsExpanded = false;
            }
            // Each element of Nodes is cast to DispatchedOperation, so an element of any other
            // type throws InvalidCastException.
            foreach (DispatchedOperation d in node.Nodes)
            {
                // The parent's Key becomes the item's kind, which is the dictionary key its
                // selection is stored under.
                ExplorerItem item = new ExplorerItem(node.Key, d);
                item.Owner = this;
                List.Add(item);
            }

        }

        public System.Collections.Generic.List<ExplorerItem> List
        {
            get { return _list; }
            set { _list = value; }
        }


        private System.WeakReference _parent = null;
        public VShellNode Parent
        {
            get { return _parent == null ? null : _parent.Target as VShellNode; }
            set { _parent = new WeakReference(value); }
        }
    }

    public class ExplorerItem : DependencyObject
    {
        private System.WeakReference _owner = null;
        public ItemGroup Owner
        {
            get { return _owner == null ? null : _owner.Target as ItemGroup; }
            set { _owner = new WeakReference(value); }
        }

        private UI.FileSystemVShellDB.NodeKind _kind;

        /// <summary>
        /// _initializing keeps the IsSelected setter from writing back while the stored state is
        /// read. For example, if ChildrenByKey[kind] holds {A, B} and the operation's Key is B, the
        /// item starts selected. The shared dictionary is created here if absent, so the setter's
        /// later lookups never meet null.
        /// </summary>
        public ExplorerItem(UI.FileSystemVShellDB.NodeKind kind, DispatchedOperation operation)
        {
            _initializing = true;
            _kind = kind;
            Key = operation.Key;
            Name = operation.Name;
            ObservableCollection<UI.FileSystemVShellDB.NodeKind> keys = null;
            if ((GarreLix.FileSystem.VShell.VirtualShellManager.ChildrenByKey != null) && GarreLix.FileSystem.VShell.VirtualShellManager.ChildrenByKey.TryGetValue(kind, out keys))
                IsSelected = keys.Contains(Key);
            else
            {
                if (GarreLix.FileSystem.VShell.VirtualShellManager.ChildrenByKey == null)
                    GarreLix.FileSystem.VShell.VirtualShellManager.ChildrenByKey = new Dictionary<UI.FileSystemVShellDB.NodeKind, ObservableCollection<UI.FileSystemVShellDB.NodeKind>>();
                IsSelected = false;
            }
            _initializing = false;
        }
        private bool _initializing = true;
        private UI.FileSystemVShellDB.NodeKind _key;
        public UI.FileSystemVShellDB.NodeKind Key
        {
            get { return _key; }
            set { _key = value; }
        }


        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Name.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(ExplorerItem), new UIPropertyMetadata(null));



        // Using a DependencyProperty as the backing store for IsSelected.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(ExplorerItem), new UIPropertyMetadata(false, (d, e) =>
            {
                // Passing a value set through SetValue or a binding back to the CLR setter keeps
                // ChildrenByKey in step. The setter then sees an equal value and skips SetValue,
                // so the callback does not recurse.
                var item = d as ExplorerItem;
                item.IsSelected = (bool)e.NewValue;
            }));


        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set
            {
                if (!value.Equals(IsSelected)) SetValue(IsSelectedProperty,value);

                // During construction the method returns here, so only later changes update the
                // shared set.
                if (_initializing == true) return;

                ObservableCollection<UI.FileSystemVShellDB.NodeKind> keys = null;
                if (!GarreLix.FileSystem.VShell.VirtualShellManager.ChildrenByKey.TryGetValue(_kind, out keys))
                {
                    keys = new ObservableCollection<UI.FileSystemVShellDB.NodeKind>();
                    GarreLix.FileSystem.VShell.VirtualShellManager.ChildrenByKey.Add(_kind, keys);
                }
                // The Contains checks keep the set free of duplicate keys.
                if (value && !keys.Contains(Key))
                    keys.Add(Key);
                else if (!value && keys.Contains(Key))
                    keys.Remove(Key);
                var visibleNodes = Owner.Parent.VisibleNodes;
            }
        }


    }
}
