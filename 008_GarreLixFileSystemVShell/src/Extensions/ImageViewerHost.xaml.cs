/*
 * Hosts a single image viewer plug-in and steps it through the image files of one folder. The
 * constructor scans the Extensions\Visual directory for exports of the IImageViewer contract. Only
 * when exactly one is found does it compose it into ImageViewer and show it in ContentHost. When
 * the data context becomes a VShellNode, that node becomes currentNode, and if its item is an
 * ImageFileRecord its file path is loaded into the viewer. The next and previous routed-event
 * handlers then walk currentNode's siblings in its parent's ChildNodes, skipping non-image items,
 * move the selection, reload the viewer and raise NodeSelectedEvent.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using GarreLix.FileSystem.VShell.Interfaces;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Controls;

namespace GarreLix.FileSystem.VShell.Extensions
{
    public partial class ImageViewerHost : UserControl
    {
        /// <summary>
        /// The node whose image is shown; null until the data context is a VShellNode, then moved
        /// by the next and previous handlers, which both read it first.
        /// </summary>
        private VShellNode currentNode;
        public ImageViewerHost()
        {
            currentNode = null;
            AssemblyBootstrap.Initialize();
            InitializeComponent();
            // Registered with AddHandler, so these handlers run whenever the routed events pass
            // through this control.
            AddHandler(ComponentEvents.NextItemEvent, new RoutedEventHandler(OnNextItem));
            AddHandler(ComponentEvents.PrevItemEvent, new RoutedEventHandler(OnPrevItem));
            // A relative path, which MEF's DirectoryCatalog resolves against the application's
            // base directory; the assemblies found there are the candidate viewers.
            DirectoryCatalog catalog = new DirectoryCatalog(@"Extensions\Visual");
            String contractName = AttributedModelServices.GetContractName(typeof(IImageViewer));
            // The catalog is queried before any container is built, so the number of matching
            // exports can be counted without composing anything.
            var exports = catalog.GetExports(
                new ImportDefinition(definition => definition.ContractName == contractName,
                contractName, ImportCardinality.ExactlyOne, true, true)).ToList();
            // Composing with zero or several matching viewers would fail the import, so
            // composition happens only for exactly one; otherwise ImageViewer stays null and
            // ContentHost gets no viewer.
            if (exports.Count == 1)
            {
                CompositionContainer container = new CompositionContainer(catalog);
                AttributedModelServices.ComposeParts(container, this);
                ContentHost.Content = ImageViewer;
            }
        }

        /// <summary>
        /// Filled by ComposeParts from the single matching export; MEF sets the import even though
        /// the property is private.
        /// </summary>
        [Import(typeof(IImageViewer))]
        private IImageViewer ImageViewer { get; set; }
        private void OnDataContextChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext is VShellNode)
            {
                currentNode = this.DataContext as VShellNode;
                // The as-cast gives null for a node that is not an image, so the record is checked
                // before record.FilePath is read.
                ImageFileRecord record = currentNode.Item as ImageFileRecord;
                // ImageViewer is null when the constructor found no single viewer, so the source
                // is set only once a viewer was composed.
                if (ImageViewer != null && record != null)
                    ImageViewer.SourceUri = new Uri(record.FilePath);
            }
        }

        private void OnNextItem(Object sender, RoutedEventArgs e)
        {
            var origin = currentNode;
            // Navigation runs only while an image node is current; for any other item the event is
            // left unhandled and the selection is left alone.
            if (currentNode.Item is ImageFileRecord)
            {
                // The origin is deselected before the scan and reselected below if no other image
                // is found.
                origin.IsSelected = false;
                Boolean moved = false;
                // Finds the origin's index among its siblings by reference comparison.
                for (Int32 i = 0; i < origin.ParentNode.ChildNodes.Count; i++)
                    if (origin.ParentNode.ChildNodes[i] == origin)
                    {
                        Int32 offset = 1;
                        // Walks forward and skips siblings whose item is not an ImageFileRecord.
                        // Example: with children [A image, B folder, C image] and origin A at
                        // index 0, B is probed at offset 1, then C is selected at offset 2.
                        while (i + offset < origin.ParentNode.ChildNodes.Count)
                        {
                            // currentNode is reassigned for every probed sibling, so after a scan
                            // that finds no image it points at the last sibling probed until it is
                            // reset below.
                            currentNode = origin.ParentNode.ChildNodes[i + offset] as VShellNode;
                            if (currentNode.Item is ImageFileRecord)
                            {
                                currentNode.IsSelected = true;
                                ImageViewer.SourceUri = new Uri((currentNode.Item as ImageFileRecord).FilePath);
                                moved = true;
                                var args = new NodeMoveEventArgs(FileSystemNodeTreeView.NodeSelectedEvent, this);
                                // OriginNode is set to the newly selected node and DestinationNode
                                // to the node it left, not to a skipped node in between.
                                args.OriginNode = currentNode;
                                args.DestinationNode = origin;
                                args.IsHandled = true;
                                RaiseEvent(args);
                                break;
                            }
                            offset++;
                        }
                        // Leaves the outer loop once the origin has been found, whether or not a
                        // later image was.
                        break;
                    }
                if (!moved)
                {
                    // Restores the state from before the call. Example: origin C at index 2 of
                    // three children has no later sibling, so C stays selected and shown.
                    currentNode = origin;
                    origin.IsSelected = true;
                }
                // When no image follows, the event stays unhandled, so it keeps routing to other
                // handlers.
                e.Handled = moved;
            }
        }

        private void OnPrevItem(Object sender, RoutedEventArgs e)
        {
            var origin = currentNode;
            if (currentNode.Item is ImageFileRecord)
            {
                origin.IsSelected = false;
                Boolean moved = false;
                for (Int32 i = 0; i < origin.ParentNode.ChildNodes.Count; i++)
                    if (origin.ParentNode.ChildNodes[i] == origin)
                    {
                        Int32 offset = 1;
                        // Mirrors OnNextItem but walks toward index 0. From origin A at index 0
                        // the loop body never runs, so A is reselected and the event stays
                        // unhandled.
                        while (i - offset >= 0)
                        {
                            currentNode = origin.ParentNode.ChildNodes[i - offset] as VShellNode;
                            if (currentNode.Item is ImageFileRecord)
                            {
                                currentNode.IsSelected = true;
                                ImageViewer.SourceUri = new Uri((currentNode.Item as ImageFileRecord).FilePath);
                                moved = true;
                                var args = new NodeMoveEventArgs(FileSystemNodeTreeView.NodeSelectedEvent, this);
                                args.OriginNode = currentNode;
                                args.DestinationNode = origin;
                                args.IsHandled = true;
                                RaiseEvent(args);
                                break;
                            }
                            offset++;
                        }
                        break;
                    }
                if (!moved)
                {
                    currentNode = origin;
                    origin.IsSelected = true;
                }
                e.Handled = moved;
            }
        }
    }
}
