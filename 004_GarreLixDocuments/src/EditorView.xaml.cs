/*
 * Shows one document node as a FlowDocument in documentViewer and lets the user drag the window
 * with the mouse. Assigning RootNode climbs to a page-level ancestor, prepares it and renders it
 * through ShowNode, which uses BlockGenerator. The mouse handlers share X, Y and isDragging: a
 * press records the start point and captures the mouse, a move shifts the window, and a release
 * ends the drag.
 */
using GarreLix.Documents.Generators;
using GarreLix.Documents.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
namespace GarreLix.Documents
{
    public partial class SchemaDocumentWindow : System.Windows.Window
    {
        private DocumentNode rootNode = null;
        public DocumentNode RootNode
        {
            get { return rootNode; }
            set
            {
                rootNode = value;
                if (value != null)
                {
                    // Climbs while the kind's numeric value is above Page, stopping early at a
                    // Group, so the node displayed is the nearest ancestor whose kind is Page or
                    // lower in the enumeration, or a Group.
                    var topNode = value;
                    while ((int)topNode.NodeType.Kind > (int)NodeKind2.Page && topNode.NodeType.Kind != NodeKind2.Group) topNode = topNode.Parent;
                    topNode.Prepare();
                    topNode.IsRoot = true;
                    ShowNode(topNode, false);
                }
            }
        }
        double X = 0;
        double Y = 0;
        public SchemaDocumentWindow()
        {
            InitializeComponent();
        }
        bool isDragging = false;
        private void On_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var position = e.GetPosition(null);
            X = position.X;
            Y = position.Y;
            isDragging = true;
            (sender as IInputElement)?.CaptureMouse();
        }
        private void On_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                var position = e.GetPosition(null);
                // The window moves with the pointer, so the pointer stays near the press point
                // relative to the window and each delta is only the new motion. For example,
                // pressed at (10,10) and moved to (15,12), the window shifts 5 right and 2 down.
                var deltaX = position.X - X;
                var deltaY = position.Y - Y;
                Left += deltaX;
                Top += deltaY;
            }
        }
        bool suspendRendering = false;
        BlockGenerator generator = new BlockGenerator();
        /// <summary>
        /// The generator fills this through its out parameter, and ShowNode applies it to each new
        /// FlowDocument it creates.
        /// </summary>
        System.Windows.Media.Brush documentBackground = null;
        private void On_MouseUp(object sender, MouseButtonEventArgs e)
        {
            isDragging = false;
            Mouse.Capture(null);
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        private void Window_Closed(object sender, EventArgs e)
        {

        }
        private void ShowNode(DocumentNode node, bool fullView)
        {
            if (!suspendRendering)
            {
                Block block;
                try
                {
                    block = generator.Generate(node, node.NodeType.Kind == NodeKind2.Document, fullView, out documentBackground);
                }
                catch
                {
                    // A failed generation triggers a Refresh of the node and one retry; an
                    // exception from the retry propagates to the caller.
                    node.Refresh();
                    block = generator.Generate(node, node.NodeType.Kind == NodeKind2.Document, fullView, out documentBackground);
                }
                // A fresh FlowDocument replaces the previous content instead of appending to it.
                documentViewer.Document = new FlowDocument();
                documentViewer.Document.Background = documentBackground;
                documentViewer.Document.Blocks.Add(block);
            }
        }
    }
}
