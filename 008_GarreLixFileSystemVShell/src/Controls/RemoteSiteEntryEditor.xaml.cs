using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// Interaction logic for RemoteSiteEntryEditor.xaml
    /// </summary>
    public partial class RemoteSiteEntryEditor : UserControl
    {
        /// <summary>
        /// One delegate instance, created in the constructor, is used for both subscribing and
        /// unsubscribing child-node changes.
        /// </summary>
        private System.Collections.Specialized.NotifyCollectionChangedEventHandler childNodesChangedHandler;
        public RemoteSiteEntryEditor()
        {
            InitializeComponent();
            childNodesChangedHandler = new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnChildNodesChanged);
        }

        private void OnSaveExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            VShellNode node = e.Parameter as VShellNode;
            NodeKind kind = node.Kind;
            if (kind == NodeKind.RemoteSite)
            {
                // Only RemoteSite nodes write their name back. The name is then read back from
                // DisplayName, so the node shows what the item actually holds.
                if ((node.DataItem as NamedItemInfo).DisplayName != node.Name)
                {
                    (node.DataItem as NamedItemInfo).SetValue(NamedItemInfo.DisplayNameProperty, node.Name);
                    node.Name = (node.DataItem as NamedItemInfo).DisplayName;
                }
            }

            // Cleared for every node kind, even when nothing was written; this disables Save
            // through OnSaveCanExecute.
            node.IsDirty = false;
            e.Handled = true;
        }

        private void OnSaveCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            VShellNode node = e.Parameter as VShellNode;
            // A missing or non-node parameter disables Save.
            e.CanExecute = node != null ? node.IsDirty : false;
        }

        private void OnChildNodesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            VShellNode node;
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                // The list is null here if the content row was hidden when the data context was
                // set.
                if (FolderList.SelectedNodes == null)
                    FolderList.SelectedNodes = new ObservableCollection<VShellNode>();
                foreach (var item in e.NewItems)
                {
                    node = (VShellNode)item;
                    // Nodes already listed are skipped, so a re-added child appears once.
                    if (!FolderList.SelectedNodes.Contains(node))
                        FolderList.SelectedNodes.Add(node);
                }
                // Any addition reveals the content row, even if it was hidden before.
                ContentRow.Height = GridLength.Auto;
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    node = (VShellNode)item;
                    FolderList.SelectedNodes.Remove(node);
                }
                // The row collapses to zero height once the last listed node is removed.
                if (FolderList.SelectedNodes.Count == 0)
                    ContentRow.Height = new GridLength(0);
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            VShellNode oldItem = e.OldValue as VShellNode;
            DispatchedOperation operation;
            if (oldItem != null)
            {
                // Each node used as data context must hold exactly one RemoteSite child that is a
                // DispatchedOperation. SingleOrDefault throws on two or more.
                operation = oldItem.Nodes.Where(
                    node =>
                        node.Kind == NodeKind.RemoteSite
                    ).SingleOrDefault() as DispatchedOperation;
                // Detaching from the old node stops its child changes from editing this editor's
                // list.
                operation.ChildNodes.CollectionChanged -= childNodesChangedHandler;
            }
            VShellNode newItem = e.NewValue as VShellNode;
            if (newItem != null)
            {
                operation = newItem.Nodes.Where(
                    node =>
                        node.Kind == NodeKind.RemoteSite
                    ).SingleOrDefault() as DispatchedOperation;
                // A null IsContentVisible counts as visible.
                if (!operation.IsContentVisible.HasValue || operation.IsContentVisible.Value)
                {
                    ContentRow.Height = GridLength.Auto;
                    // A fresh collection keeps nodes from the previous data context from
                    // lingering.
                    FolderList.SelectedNodes = new ObservableCollection<VShellNode>();
                    foreach (var item in operation.ChildNodes)
                        FolderList.SelectedNodes.Add(item);
                }
                else
                    ContentRow.Height = new GridLength(0);
                ActionButton.DataContext = operation;
                // Subscribed after the initial copy, so only later child changes reach
                // OnChildNodesChanged.
                operation.ChildNodes.CollectionChanged += childNodesChangedHandler;
            }
        }

    }
}
