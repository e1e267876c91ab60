using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.VShell.RoutedEvents;
using FileNode = GarreLix.FileSystem.VShell.Models.FileNode;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// The node set view's list (FileSysNodeSetView.xaml's "List"): the entries of the node set it
    /// shows (Node), each through SelectTemplate. Showing a set raises NodeSetChanged with it, so the
    /// view can apply the set's options. A group of hosts is shown as the series of its members
    /// (ShowSeries); choosing a member hands it to the series handler, which loads that member
    /// instead. OptionChangedEvent is the option-changed event the view handles for its options.
    /// </summary>
    public class NodeListControl : UserControl
    {
        public static readonly RoutedEvent OptionChangedEvent =
            EventManager.RegisterRoutedEvent("OptionChanged", RoutingStrategy.Bubble, typeof(RoutedItemHandler), typeof(NodeListControl));

        private readonly ListBox list = new ListBox();
        private FileNode node = null;
        private FileNode seriesOwner = null;
        private Action<FileNode> seriesHandler = null;

        public NodeListControl()
        {
            list.SelectionChanged += OnListSelectionChanged;
            Content = list;
        }

        public event SetValueHandler NodeSetChanged;

        public DataTemplate SelectTemplate
        {
            get { return list.ItemTemplate; }
            set { list.ItemTemplate = value; }
        }

        /// <summary>The node set shown; null clears the list.</summary>
        public FileNode Node
        {
            get { return node; }
            set
            {
                node = value;
                seriesOwner = null;
                list.ItemsSource = value != null ? value.Entries : null;
                if (value != null && NodeSetChanged != null)
                    NodeSetChanged(this, value);
            }
        }

        /// <summary>The handler that a member chosen from a series is handed to.</summary>
        public void SetSeriesHandler(Action<FileNode> handler)
        {
            seriesHandler = handler;
        }

        /// <summary>Shows the members of owner (a group of hosts) instead of a set's entries.</summary>
        public void ShowSeries(IEnumerable<FileNode> members, FileNode owner)
        {
            node = null;
            seriesOwner = owner;
            list.ItemsSource = members;
        }

        private void OnListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (seriesOwner == null || seriesHandler == null || e.AddedItems == null || e.AddedItems.Count == 0)
                return;
            FileNode member = e.AddedItems[0] as FileNode;
            if (member != null)
                seriesHandler(member);
        }
    }
}
