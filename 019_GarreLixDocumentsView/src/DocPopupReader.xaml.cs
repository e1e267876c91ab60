/*
 * Shows one document node at a time in a floating window, with back and forward history driven by
 * in-document links. Assigning CurrentNode picks the node to draw, prepares it and has
 * BlockGenerator turn it into a block inside a fresh FlowDocument. Links whose host is "local" are
 * looked up as node ids in DocumentStore.CurrentPage, and the node left behind goes onto the back
 * stack. Dragging the title bar moves the window, and closing only hides it unless
 * IsClosingAllowed is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.Generic;

using GarreLix.Documents.Generators;
using GarreLix.Documents.View.Models;
using GarreLix.Documents.Models;
using System.Windows.Navigation;

namespace GarreLix.Documents.View
{
	public partial class PopupReaderWindow : Window
	{
		/// <summary>
		/// Passed to the block generator as GeneratorOwner on every render, so it must be set
		/// before a node is shown.
		/// </summary>
		public ReaderHost Host;
        public DocumentNode CurrentNode
		{
			get
			{
                return currentNode;
			}
			set
			{
                currentNode = value;

				if (value != null)
				{
					DocumentNode V = value;
					// Climbs to parents while the kind's numeric value is above 6 and is not
					// Group, so the node drawn may be an ancestor of the one assigned.
					while ((int)V.NodeType.Kind > 6 && V.NodeType.Kind != NodeKind2.Group)
						V = V.Parent;

                    // currentNode keeps the assigned node, not this ancestor, so the history
                    // stacks hold what was asked for.
                    V.Prepare();
					V.IsRoot = true;
					ShowNode(V, false);
				}
			}
		}
		public System.Windows.Media.Brush PanelBackground { set { topBorder.Background = value; titleBar.Background = value; } }
        public Models.PopupViewModel ViewModel = new Models.PopupViewModel();
		#region private DocumentNode currentNode = null;
        private DocumentNode currentNode = null;
		#endregion
		/// <summary>
		/// While false, Window_Closing cancels the close and hides the window instead.
		/// </summary>
		public bool IsClosingAllowed = false;
        /// <summary>
        /// A successful link navigation pushes the previous node here and clears forwardStack.
        /// </summary>
        private Stack<DocumentNode> backStack = new Stack<DocumentNode>();
        private Stack<DocumentNode> forwardStack = new Stack<DocumentNode>();
		/// <summary>
		/// Mouse position taken at the title bar press, which the drag handler measures from.
		/// </summary>
		private double X = 0;
		private double Y = 0;
		private bool isDragging = false;
		private bool suspendRendering = false;
		private BlockGenerator blockGenerator = new BlockGenerator();
		private Brush documentBackground = null;
        #region class constructor
        public PopupReaderWindow()
		{
			InitializeComponent();

			documentViewer.DataContext = ViewModel;

			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				AddHandler(Hyperlink.RequestNavigateEvent, new RequestNavigateEventHandler(OnRequestNavigate));
			}
		}
        #endregion
        /// <summary>
        /// Starts with an empty history and no overlay, and returns whether the id was found.
        /// </summary>
        public bool NavigateTo(string address)
		{
			backStack.Clear();
			forwardStack.Clear();
			return NavigateTo(address, false);
		}
        /// <summary>
        /// An unknown id leaves the view unchanged, but the overlay visibility still follows
        /// showOverlay.
        /// </summary>
        private bool NavigateTo(string address, bool showOverlay)
		{
            DocumentNode node = DocumentStore.CurrentPage.FindById(address);

			if (node != null)
				CurrentNode = node;

			overlayBorder.Visibility = showOverlay ? Visibility.Visible : Visibility.Collapsed;

			return node != null;
		}
		private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			try
			{
				if (!string.IsNullOrEmpty(e.Uri.AbsolutePath) && e.Uri.Host == "local")
				{
                    DocumentNode T = CurrentNode;
                    e.Handled = NavigateTo(e.Uri.AbsolutePath.Trim('/'), true);

					if (T != null && e.Handled)
					{
						forwardStack.Clear();
						backStack.Push(T);
					}
				}
				else
					e.Handled = string.IsNullOrEmpty(e.Uri.AbsolutePath);
			}
			catch (Exception ex)
			{
				// Any exception is shown in a message box instead of being passed on.
				MessageBox.Show(ex.Message);
			}
		}
        private void BrowseBack_Executed(object sender, ExecutedRoutedEventArgs e)
		{
            // Relies on BrowseBack_CanExecute keeping the command disabled while the stack is
            // empty, because Pop throws on an empty stack.
            DocumentNode T = backStack.Pop();
			if (CurrentNode != null)
				forwardStack.Push(CurrentNode);

			// Unlike link navigation, this leaves overlayBorder as it was.
			CurrentNode = T;
		}
        private void BrowseBack_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = backStack.Count > 0;
		}
        private void BrowseForward_Executed(object sender, ExecutedRoutedEventArgs e)
		{
            DocumentNode T = forwardStack.Pop();
			if (CurrentNode != null)
				backStack.Push(CurrentNode);

			CurrentNode = T;
		}
        private void BrowseForward_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = forwardStack.Count > 0;
		}

        private void TitleBar_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			Point P = e.GetPosition(null);
			X = P.X;
			Y = P.Y;
			isDragging = true;
		}
        private void TitleBar_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (isDragging)
			{
				Point P = e.GetPosition(null);
				// The offset from the press point is added to Left and Top. For example, a press
				// at (10,5) and a move to (14,5) shift the window right by 4.
				double X1 = P.X - X;
				double Y1 = P.Y - Y;
				Left += X1;
				Top += Y1;
			}
		}
        private void TitleBar_MouseUp(object sender, MouseButtonEventArgs e)
		{
			isDragging = false;
		}
        private void TitleBar_MouseLeave(object sender, MouseEventArgs e)
		{
			isDragging = false;
		}
        private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
        private void Window_Loaded(object sender, RoutedEventArgs e)
		{

		}
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = !IsClosingAllowed;

			if (e.Cancel)
				Hide();
		}

        private void Window_Closed(object sender, EventArgs e)//Closed
        {
        }
        private void ShowNode(DocumentNode node, bool highlight)
		{
			// When suspendRendering is set, nothing is redrawn.
			if (!suspendRendering)
			{
				blockGenerator.GeneratorOwner = Host;
				System.Windows.Documents.Block blk;
                try
                {
                    // The second argument is true only for Document nodes. On any exception the
                    // node is refreshed and generated once more, and a second failure is not
                    // caught.
                    blk = blockGenerator.Generate(node, node.NodeType.Kind == NodeKind2.Document, highlight, out documentBackground);
                }
                catch
                {
                    node.Refresh();
                    blk = blockGenerator.Generate(node, node.NodeType.Kind == NodeKind2.Document, highlight, out documentBackground);
                }

				// Each render replaces the whole document, and its background comes from the
				// generator's out value.
				documentViewer.Document = new System.Windows.Documents.FlowDocument();
				documentViewer.Document.Background = documentBackground;
				documentViewer.Document.Blocks.Add(blk);
			}
		}
    }
}
