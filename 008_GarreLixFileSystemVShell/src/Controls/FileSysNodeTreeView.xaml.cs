#pragma warning disable 1591

namespace GarreLix.FileSystem.VShell.Controls {
    using System;
    using System.Linq;
    using GarreLix.FileSystem.VShell.Models;
    
    
    /// <summary>
    /// FileSysNodeTreeView
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class FileSystemNodeTreeView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        private System.Windows.DependencyObject pendingOldNode;
        
        private System.Windows.DependencyObject pendingNewNode;
        
        internal System.Windows.Controls.StackPanel NodePanel;
        
        internal System.Windows.Controls.Canvas UpButton;
        
        internal System.Windows.Controls.Canvas ChildrenButton;
        
        internal System.Windows.Controls.Primitives.Popup ChildPopup;
        
        internal System.Windows.Controls.ListBox ChildList;
        
        internal System.Windows.Controls.TreeView NodeTree;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// NodeSelected Routed Event
        /// </summary>
        public static readonly System.Windows.RoutedEvent NodeSelectedEvent = System.Windows.EventManager.RegisterRoutedEvent("NodeSelected", System.Windows.RoutingStrategy.Bubble, typeof(global::NodeSelectedHandler), typeof(global::GarreLix.FileSystem.VShell.Controls.FileSystemNodeTreeView));
        
        /// <summary>
        /// NodeSelected Event
        /// </summary>
        public event global::NodeSelectedHandler NodeSelected {
            add {
                this.AddHandler(NodeSelectedEvent, value);
            }
            remove {
                this.RemoveHandler(NodeSelectedEvent, value);
            }
        }
        
        /// <summary>
        /// NodeDropped Routed Event
        /// </summary>
        public static readonly System.Windows.RoutedEvent NodeDroppedEvent = System.Windows.EventManager.RegisterRoutedEvent("NodeDropped", System.Windows.RoutingStrategy.Bubble, typeof(global::NodeDroppedHandler), typeof(global::GarreLix.FileSystem.VShell.Controls.FileSystemNodeTreeView));
        
        /// <summary>
        /// NodeDropped Event
        /// </summary>
        public event global::NodeDroppedHandler NodeDropped {
            add {
                this.AddHandler(NodeDroppedEvent, value);
            }
            remove {
                this.RemoveHandler(NodeDroppedEvent, value);
            }
        }
        
        /// <summary>
        /// NodeChanged Routed Event
        /// </summary>
        public static readonly System.Windows.RoutedEvent NodeChangedEvent = System.Windows.EventManager.RegisterRoutedEvent("NodeChanged", System.Windows.RoutingStrategy.Bubble, typeof(global::NodeChangedHandler), typeof(global::GarreLix.FileSystem.VShell.Controls.FileSystemNodeTreeView));
        
        /// <summary>
        /// NodeDeleted Routed Event
        /// </summary>
        public static readonly System.Windows.RoutedEvent NodeDeletedEvent = System.Windows.EventManager.RegisterRoutedEvent("NodeDeleted", System.Windows.RoutingStrategy.Bubble, typeof(global::NodeDeletedHandler), typeof(global::GarreLix.FileSystem.VShell.Controls.FileSystemNodeTreeView));
        
        /// <summary>
        /// NodeDeleted Event
        /// </summary>
        public event global::NodeDeletedHandler NodeDeleted {
            add {
                this.AddHandler(NodeDeletedEvent, value);
            }
            remove {
                this.RemoveHandler(NodeDeletedEvent, value);
            }
        }

        /// <summary>
        /// DataTemplate Dependency Property
        /// </summary>
        public static readonly System.Windows.DependencyProperty NodeTemplateProperty = System.Windows.DependencyProperty.Register("NodeTemplate", typeof(System.Windows.HierarchicalDataTemplate), typeof(GarreLix.FileSystem.VShell.Controls.FileSystemNodeTreeView), new System.Windows.UIPropertyMetadata(null, new System.Windows.PropertyChangedCallback((s, e) => (s as FileSystemNodeTreeView).NodeTemplate = e.NewValue as System.Windows.HierarchicalDataTemplate)));
        
        /// <summary>
        /// DataTemplate Property
        /// </summary>
        public System.Windows.HierarchicalDataTemplate NodeTemplate {
            get {
                return ((System.Windows.HierarchicalDataTemplate)(this.GetValue(NodeTemplateProperty)));
            }
            set {
                if (value != NodeTemplate) {
                        this.SetValue(NodeTemplateProperty, value);
                    }
                if (global::GarreLix.FileSystem.VShell.VirtualShellManager.SuppressPrompts || GarreLix.FileSystem.VShell.Properties.Settings.Default.Setting32) {
                    NodeTree.ItemTemplate = value;
                }
            }
        }
        
        /// <summary>
        /// DragFromTreeTypes Dependency Property
        /// </summary>
        public static readonly System.Windows.DependencyProperty DragSourcesProperty = System.Windows.DependencyProperty.Register("DragSources", typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.NodeKind[]), typeof(GarreLix.FileSystem.VShell.Controls.FileSystemNodeTreeView), new System.Windows.UIPropertyMetadata((System.Windows.PropertyChangedCallback)null));
        
        /// <summary>
        /// DragFromTreeTypes Property
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.NodeKind[] DragSources {
            get {
                return ((GarreLix.FileSystem.UI.FileSystemVShellDB.NodeKind[])(this.GetValue(DragSourcesProperty)));
            }
            set {
                this.SetValue(DragSourcesProperty, value);
            }
        }
        
        /// <summary>
        /// DropToTreeTypes Dependency Property
        /// </summary>
        public static readonly System.Windows.DependencyProperty DropTargetsProperty = System.Windows.DependencyProperty.Register("DropTargets", typeof(global::GarreLix.FileSystem.UI.FileSystemVShellDB.NodeKind[]), typeof(GarreLix.FileSystem.VShell.Controls.FileSystemNodeTreeView), new System.Windows.UIPropertyMetadata((System.Windows.PropertyChangedCallback)null));
        
        /// <summary>
        /// DropToTreeTypes Property
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.NodeKind[] DropTargets {
            get {
                return ((GarreLix.FileSystem.UI.FileSystemVShellDB.NodeKind[])(this.GetValue(DropTargetsProperty)));
            }
            set {
                this.SetValue(DropTargetsProperty, value);
            }
        }

        /// <summary>
        /// SelectedNode Dependency Property
        /// </summary>
        public static readonly System.Windows.DependencyProperty SelectedNodeProperty = System.Windows.DependencyProperty.Register("SelectedNode", typeof(global::GarreLix.FileSystem.VShell.Models.VShellNode), typeof(GarreLix.FileSystem.VShell.Controls.FileSystemNodeTreeView), new System.Windows.UIPropertyMetadata(null, new System.Windows.PropertyChangedCallback((s, e) => (s as FileSystemNodeTreeView).SelectedNode = e.NewValue as global::GarreLix.FileSystem.VShell.Models.VShellNode)));
        
        /// <summary>
        /// SelectedNode Property
        /// </summary>
        public GarreLix.FileSystem.VShell.Models.VShellNode SelectedNode {
            get {
                return ((GarreLix.FileSystem.VShell.Models.VShellNode)(this.GetValue(SelectedNodeProperty)));
            }
            set {
                if (value != SelectedNode) {
                    this.SetValue(SelectedNodeProperty, value);
                    return;
                }
                if (this.DataContext is GarreLix.FileSystem.VShell.Models.BackupStore) (this.DataContext as GarreLix.FileSystem.VShell.Models.BackupStore).ActiveTreeView = this;
                UpdateNode(value, true);
            }
        }
        
        /// <summary>
        /// SelectedItems Dependency Property
        /// </summary>
        public static readonly System.Windows.DependencyProperty SelectedNodesProperty = System.Windows.DependencyProperty.Register("SelectedNodes", typeof(global::System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.VShell.Models.VShellNode>), typeof(GarreLix.FileSystem.VShell.Controls.FileSystemNodeTreeView), new System.Windows.UIPropertyMetadata(null, new System.Windows.PropertyChangedCallback((s, e) => (s as FileSystemNodeTreeView).SelectedNodes = e.NewValue as global::System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.VShell.Models.VShellNode>)));
        
        /// <summary>
        /// SelectedItems Property
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.VShell.Models.VShellNode> SelectedNodes {
            get {
                return ((global::System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.VShell.Models.VShellNode>)(this.GetValue(SelectedNodesProperty)));
            }
            set {
                if (value != SelectedNodes) {
                        this.SetValue(SelectedNodesProperty, value);
                    }
                if ((value != null) && (value.Count == 1)) {
                    if (this.DataContext is GarreLix.FileSystem.VShell.Models.BackupStore) (this.DataContext as GarreLix.FileSystem.VShell.Models.BackupStore).ActiveTreeView = this;
                    UpdateNode(value[0], false);
                }
                else {
                    if (this.DataContext is GarreLix.FileSystem.VShell.Models.BackupStore) (this.DataContext as GarreLix.FileSystem.VShell.Models.BackupStore).ActiveTreeView = this;
                    NodeTree.BeginInit();
                    NodeTree.ItemsSource = null;
                    NodeTree.ItemsSource = value;
                    NodeTree.EndInit();
                }
            }
        }
        
        public GarreLix.FileSystem.VShell.Models.VShellNode SelectNode {
            set {
                UpdateNode(value, true);
            }
        }
        
        public bool IsMouseButtonPressed = false;
        
        private bool isInitialized = false;
        
        /// <summary>
        /// Dictionary in which child nodes are placed
        /// </summary>
        private System.Collections.Generic.Dictionary<GarreLix.FileSystem.UI.FileSystemVShellDB.ParentKey, System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.VShell.Models.VShellNode>> nodeViews = new System.Collections.Generic.Dictionary<GarreLix.FileSystem.UI.FileSystemVShellDB.ParentKey, System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.VShell.Models.VShellNode>>();
        
        /// <summary>
        /// Structures for tracking views navigation history
        /// </summary>
        private NavigationNode currentNavigation = null;
        
        private object previousNode = null;
        
        // dragging things
        // dragging tracking
        private bool isDragging = false;
        
        private GarreLix.FileSystem.VShell.Models.VShellNode dragNode = null;
        
        private System.Windows.FrameworkElement dragScope = null;
        
        private bool isDragPending = false;
        
        private GarreLix.FileSystem.VShell.Models.DispatchedOperation dropTarget = null;
        
        // dropping things
        private System.Windows.Documents.AdornerLayer adornerLayer = null;
        
        private global::GarreLix.FileSystem.VShell.Adorners.DragAdorner dragAdorner = null;
        
        private System.Windows.DataTemplate nodeDragTemplate = null;
        
        private System.Windows.DataTemplate operationDragTemplate = null;
        
        public FileSystemNodeTreeView() {
            this.InitializeComponent();
            ChildrenButton.IsEnabled = false;
            UpButton.IsEnabled = false;
        }
        
        public void LoadNode(VShellNode node) {
            UpdateNode(node, false);
        }
        
        public void ActivateNode(VShellNode node) {
            RaiseNodeSelected(node, null);
        }
        
        // App is done with loading, we may load UI elements now if we want
        private void ControlLoaded(object sender, System.Windows.RoutedEventArgs e) {
            if (!isInitialized) {
                if (global::GarreLix.FileSystem.VShell.VirtualShellManager.SelectedItem != null && object.ReferenceEquals(global::GarreLix.FileSystem.VShell.VirtualShellManager.SelectedItem, this.DataContext)) {
                    if (global::GarreLix.FileSystem.VShell.VirtualShellManager.SelectedNode != null) {
                        SelectNode = global::GarreLix.FileSystem.VShell.VirtualShellManager.SelectedNode;
                        global::GarreLix.FileSystem.VShell.VirtualShellManager.SelectedNode = null;
                    }
                    global::GarreLix.FileSystem.VShell.VirtualShellManager.SelectedItem = null;
                }
                if (DragSources != null && DragSources.Length > 0 || DropTargets != null && DropTargets.Length > 0) {
                    NodeTree.AllowDrop = true;
                        if (DragSources != null && DragSources.Length > 0) {
                            NodeTree.AddHandler(System.Windows.UIElement.PreviewMouseLeftButtonDownEvent, new System.Windows.Input.MouseButtonEventHandler(NodeTreePreviewMouseLeftButtonDown));
                            NodeTree.AddHandler(System.Windows.UIElement.MouseLeftButtonUpEvent, new System.Windows.Input.MouseButtonEventHandler(NodeTreeMouseLeftButtonUp));
                            NodeTree.AddHandler(System.Windows.UIElement.MouseMoveEvent, new System.Windows.Input.MouseEventHandler(NodeTreeMouseMove));
                        }
                        if (DropTargets != null && DropTargets.Length > 0) {
                            NodeTree.AddHandler(System.Windows.UIElement.DragEnterEvent, new System.Windows.DragEventHandler(NodeTreeDragEnter));
                            NodeTree.AddHandler(System.Windows.UIElement.DropEvent, new System.Windows.DragEventHandler(NodeTreeDrop));
                            NodeTree.AddHandler(System.Windows.UIElement.DragOverEvent, new System.Windows.DragEventHandler(NodeTreeDragOver));
                    }
                }
                isInitialized = true;
            }
        }
        
        private void UpdateNode(VShellNode node, bool raiseEvent) {
            UpdateNode(node, raiseEvent, true);
        }
        
        private void RaiseNodeSelected(System.Windows.DependencyObject node, System.Windows.DependencyObject previous) {
            if (!(node is VShellNode) || !(node is ShellItemModel)) {
                NodeMoveEventArgs args = new NodeMoveEventArgs(NodeSelectedEvent, this);
                args.OriginNode = node;
                args.DestinationNode = previous;
                this.RaiseEvent(args);
            }
        }
        
        /// <summary>
        /// Does perform the update logic when node is changed.
        /// </summary>
        /// <param name="node">node</param>
        /// <param name="raiseEvent">True if the selection event has to be raised</param>
        /// <param name="navigate">True if we have to do UI navigation between views</param>
        private void UpdateNode(VShellNode node, bool raiseEvent, bool navigate) {
            if (node == null) {
                if (raiseEvent) RaiseNodeSelected(null, null);
                NodeTree.BeginInit();
                NodeTree.ItemsSource = new VShellNode[] {
                        };
                NodeTree.EndInit();
            }
            else {
                if (raiseEvent) RaiseNodeSelected(node, null);
                System.Collections.ObjectModel.ObservableCollection<VShellNode> view;
                // search if node exists in search our view model
                if (!nodeViews.TryGetValue(node.ParentKey, out view)
                    ) {
                    // if does not exist, create it
                    view = new System.Collections.ObjectModel.ObservableCollection<VShellNode>();
                    view.Add(node);
                    // save view
                    nodeViews.Add(node.ParentKey, view);
                }
                // but it anyway
                NodeTree.BeginInit();
                NodeTree.ItemsSource = view;
                NodeTree.EndInit();
                if (navigate) {
                    if (currentNavigation == null) currentNavigation = new NavigationNode(node); else {
                        // this is the logic which is responsible for enabling back and forward buttons
                        if (currentNavigation.Children == null) currentNavigation.Children = new System.Collections.Generic.List<NavigationNode>();
                        NavigationNode next = new NavigationNode(node);
                        // add it to collection
                        currentNavigation.Children.Add(next);
                        next.Parent = currentNavigation;
                        currentNavigation = next;
                    }
                    currentNavigation.RaiseOnBack = raiseEvent;
                }
                ChildrenButton.IsEnabled = (currentNavigation.Children != null && currentNavigation.Children.Count > 0);
                UpButton.IsEnabled = !(currentNavigation.Parent == null);
            }
        }
        
        private void NodeTreeSelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<global::System.Object> e) {
            e.Handled = true;
            VShellNode node = e.NewValue as VShellNode;
            if (node != null) {
                global::GarreLix.FileSystem.VShell.VirtualShellManager.SetActivePanel(node.Depth, this);
                if ((!NodeTree.AllowDrop || !isDragPending) && e.NewValue != previousNode) RaiseNodeSelected(e.NewValue as System.Windows.DependencyObject, e.OldValue as System.Windows.DependencyObject); else {
                    pendingOldNode = e.OldValue as System.Windows.DependencyObject;
                    pendingNewNode = e.NewValue as System.Windows.DependencyObject;
                }
                previousNode = node; // save previous node
            } else {
                pendingNewNode = null;
                pendingOldNode = null;
                // do not raise event for same value
                if (previousNode != e.NewValue) {
                    RaiseNodeSelected(e.NewValue as System.Windows.DependencyObject, e.OldValue as System.Windows.DependencyObject);
                    previousNode = e.NewValue;
                }
            }
        }
        
        private void NodeTreeItemExpanded(object sender, System.Windows.RoutedEventArgs e) {
            if (e.OriginalSource is System.Windows.FrameworkElement) {
                if ((e.OriginalSource as System.Windows.FrameworkElement).DataContext is VShellNode) {
                    VShellNode node = (e.OriginalSource as System.Windows.FrameworkElement).DataContext as VShellNode;
                    global::GarreLix.FileSystem.VShell.VirtualShellManager.SetActivePanel(node.Depth, this);
                }
                else if ((e.OriginalSource as System.Windows.FrameworkElement).DataContext is DispatchedOperation) {
                    DispatchedOperation operation = (e.OriginalSource as System.Windows.FrameworkElement).DataContext as DispatchedOperation;
                    operation.Completed = (args) => {
                        RaiseNodeSelected(args.OriginNode, null);
                    };
                }
            }
        }
        
        private void MouseButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            IsMouseButtonPressed = true;
        }
        
        private void MouseButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            IsMouseButtonPressed = false;
        }
        
        private void ControlVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e) {
            // here we detect of control is hidden, if it is we clear all the history
            if (!this.IsVisible) {
                nodeViews.Clear();
                currentNavigation = null;
            }
        }
        
        private void NavigateCommandExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            UpdateNode(e.Parameter as VShellNode, true);
        }
        
        private void NavigateCommandCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {
            e.CanExecute = e.Parameter != null;
        }
        
        private void UpButtonMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if (currentNavigation == null) return;
            // go back in history
            currentNavigation = currentNavigation.Parent;
            UpdateNode(currentNavigation.Node, currentNavigation.RaiseOnBack, false);
            if (ChildPopup.IsOpen) ChildPopup.IsOpen = false;
        }
        
        private void ChildrenButtonMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if (currentNavigation == null) return;
            // go forward in history
            if (currentNavigation.Children.Count == 1) {
                currentNavigation = currentNavigation.Children[0];
                UpdateNode(currentNavigation.Node, currentNavigation.RaiseOnBack, false);
            } else {
                if (!ChildPopup.IsOpen) {
                    ChildPopup.IsOpen = true;
                    ChildList.SelectedIndex = -1;
                    ChildList.ItemsSource = currentNavigation.Children;
                }
                else ChildPopup.IsOpen = false;
            }
        }
        
        private void ChildListSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            NavigationNode selected = ChildList.SelectedItem as NavigationNode;
            if (selected != null) {
                currentNavigation = selected;
                UpdateNode(currentNavigation.Node, currentNavigation.RaiseOnBack, false);
                ChildPopup.IsOpen = false;
            }
        }
        
        private bool CanDropNode(DispatchedOperation operation, VShellNode node, ref bool copy) {
            if (DropTargets == null || node == null) return false;
            if (!((global::System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.NodeKind>)(DropTargets)).Contains(node.NodeKind)) {
                operation.IsDropAllowed = false;
                operation.IsDropDenied = true;
                return false;
            }
            return global::GarreLix.FileSystem.VShell.VirtualShellManager.ShouldReloadNode(operation, node, ref copy);
        }
        
        // D'n'D sure is a mess
        private void NodeTreePreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if (DragSources == null) return;
            
            System.Windows.FrameworkElement element = e.OriginalSource as System.Windows.FrameworkElement;
            if (element != null) {
                if (element.DataContext is VShellNode) {
                    VShellNode node = element.DataContext as VShellNode;
                    DispatchedOperation operation = node.SelectionArgs.Kind as DispatchedOperation;
                    if (((global::System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.NodeKind>)(DragSources)).Contains(node.NodeKind)) {
                        dragNode = node;
                        dragScope = global::GarreLix.FileSystem.VShell.VirtualShellManager.OwnerWindow.Content as System.Windows.FrameworkElement;
                        isDragPending = true;
                    }
                    else {
                        dragScope = null;
                        dragNode = null; // prevent DnD
                    }
                }
            }
        }
        
        private void ControlMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            dragNode = null; // prevent DnD
        }
        
        private void NodeTreeMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            dragNode = null; // prevent DnD
            isDragPending = false;
            // we are dragging, make sure we return back to the old node in case D'n'D inside of the same tree happened
            if (pendingNewNode != null) {
                RaiseNodeSelected(pendingNewNode, pendingOldNode);
                pendingNewNode = null;
                pendingOldNode = null;
            }
        }
        
        private void NodeTreeMouseMove(object sender, System.Windows.Input.MouseEventArgs e) {
            if (dragNode == null || DragSources == null) return;
            
            System.Windows.FrameworkElement element = e.OriginalSource as System.Windows.FrameworkElement;
            if (element != null) {
                if (element.DataContext is VShellNode) {
                    VShellNode node = element.DataContext as VShellNode;
                    if (node != dragNode) {
                        if (!isDragging)
                         {
                            isDragging = true;
                            bool allowDrop = dragScope.AllowDrop;
                            dragScope.AllowDrop = true;
                            System.Windows.GiveFeedbackEventHandler feedbackHandler = new System.Windows.GiveFeedbackEventHandler(DragScopeGiveFeedback);
                            dragScope.GiveFeedback += feedbackHandler;
                            System.Windows.DragEventHandler dragOverHandler = new System.Windows.DragEventHandler(DragScopePreviewDragOver);
                            dragScope.PreviewDragOver += dragOverHandler;
                            adornerLayer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(dragScope);
                            if (nodeDragTemplate == null) nodeDragTemplate = this.FindResource("DragFileSysNodeTemplate") as System.Windows.DataTemplate;
                            dragAdorner = new global::GarreLix.FileSystem.VShell.Adorners.DragAdorner(dragNode, nodeDragTemplate, dragScope, adornerLayer);
                            System.Windows.Point position = System.Windows.Input.Mouse.GetPosition(dragScope);
                            dragAdorner.SetPosition(position.X, position.Y);
                            System.Windows.DragDrop.DoDragDrop(dragScope, dragNode, System.Windows.DragDropEffects.Copy | System.Windows.DragDropEffects.Move);
                            adornerLayer.Remove(dragAdorner);
                            dragScope.GiveFeedback -= feedbackHandler;
                            dragScope.PreviewDragOver -= dragOverHandler;
                            dragScope.AllowDrop = allowDrop;
                            isDragging = false;
                            dragNode.IsSelected = false;
                            dragNode = null;
                            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
                        }
                    }
                } else if (element.DataContext is global::GarreLix.FileSystem.VShell.Models.DispatchedOperation) {
                    dropTarget = element.DataContext as global::GarreLix.FileSystem.VShell.Models.DispatchedOperation;
                    if (dragNode != null) {
                        if (!isDragging)
                         {
                            isDragging = true;
                            bool allowDrop = dragScope.AllowDrop;
                            dragScope.AllowDrop = true;
                            System.Windows.GiveFeedbackEventHandler feedbackHandler = new System.Windows.GiveFeedbackEventHandler(DragScopeGiveFeedback);
                            dragScope.GiveFeedback += feedbackHandler;
                            System.Windows.DragEventHandler dragOverHandler = new System.Windows.DragEventHandler(DragScopePreviewDragOver);
                            dragScope.PreviewDragOver += dragOverHandler;
                            adornerLayer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(dragScope);
                            if (operationDragTemplate == null) operationDragTemplate = this.FindResource("DragFileSysNodeTemplate") as System.Windows.DataTemplate;
                            dragAdorner = new global::GarreLix.FileSystem.VShell.Adorners.DragAdorner(dragNode, operationDragTemplate, dragScope, adornerLayer);
                            System.Windows.Point position = System.Windows.Input.Mouse.GetPosition(dragScope);
                            dragAdorner.SetPosition(position.X, position.Y);
                            System.Windows.DragDrop.DoDragDrop(dragScope, dragNode, System.Windows.DragDropEffects.Copy | System.Windows.DragDropEffects.Move);

                            adornerLayer.Remove(dragAdorner);
                            dragScope.GiveFeedback -= feedbackHandler;
                            dragScope.PreviewDragOver -= dragOverHandler;
                            dragScope.AllowDrop = allowDrop;
                            isDragging = false;
                            dragNode.IsSelected = false;
                            dragNode = null;
                            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
                            
                        }
                    }
                }
                isDragPending = false; // prevent navigation
            }
        }
        
        private void DragScopeGiveFeedback(object sender, System.Windows.GiveFeedbackEventArgs e) {
            e.UseDefaultCursors = false;
            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Hand);
            e.Handled = true;
        }
        
        private void DragScopePreviewDragOver(object sender, System.Windows.DragEventArgs e) {
            System.Windows.Point position = e.GetPosition(dragScope);
            global::GarreLix.FileSystem.VShell.VirtualShellManager.DragStartPoint = position;
            dragAdorner.SetPosition(position.X + 2, position.Y - 17);
        }
        
        private void NodeTreeDragEnter(object sender, System.Windows.DragEventArgs e) {
        }
        
        // item is dropped onto specific tree
        private void NodeTreeDrop(object sender, System.Windows.DragEventArgs e) {
            e.Handled = true; // we are always the final handlers
            System.Windows.FrameworkElement element = e.OriginalSource as System.Windows.FrameworkElement;
            if (element == null) return;
            if (DropTargets == null) return;
            DispatchedOperation operation = element.DataContext as DispatchedOperation;
            if (operation == null) return;
            VShellNode node = e.Data.GetData(typeof(VShellNode)) as VShellNode;
            bool copy = true;
            bool allowed = CanDropNode(operation, node, ref copy);
            dropTarget = operation;
            ResetDropTarget();
            if (!allowed) return; // not allowed
            NodeSelectionEventArgs args = new NodeSelectionEventArgs(NodeDroppedEvent, this);
            args.Kind = operation;
            args.Node = node;
            args.IsSelectable = copy;
            this.RaiseEvent(args);
        }
        
        // node is dragged over some other item
        private void NodeTreeDragOver(object sender, System.Windows.DragEventArgs e) {
            System.Windows.FrameworkElement element = e.OriginalSource as System.Windows.FrameworkElement;
            if (element == null) return;
            if (DropTargets == null) return;
            DispatchedOperation operation = element.DataContext as DispatchedOperation;
            if (operation == null) {
                ResetDropTarget();
            } else if (operation != dropTarget) {
                ResetDropTarget();
                dropTarget = operation;
                VShellNode node = e.Data.GetData(typeof(VShellNode)) as VShellNode;
                bool copy = false;
                CanDropNode(operation, node, ref copy);
            }
        }
        
        // resets the drop state of the current target
        private void ResetDropTarget() {
            if (dropTarget != null) {
                dropTarget.IsDropAllowed = false;
                dropTarget.IsDropDenied = false;
            }
        }
        
        private void NodeMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/FileSystemVShell;component/controls/filesysnodetreeview.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
                ((GarreLix.FileSystem.VShell.Controls.FileSystemNodeTreeView)(target)).IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.ControlVisibleChanged);
                ((GarreLix.FileSystem.VShell.Controls.FileSystemNodeTreeView)(target)).Loaded += new System.Windows.RoutedEventHandler(this.ControlLoaded);
                ((GarreLix.FileSystem.VShell.Controls.FileSystemNodeTreeView)(target)).MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.ControlMouseLeftButtonUp);
                return;
            case 2:
                this.NodePanel = ((System.Windows.Controls.StackPanel)(target));
                return;
            case 3:
            this.UpButton = ((System.Windows.Controls.Canvas)(target));
            this.UpButton.MouseUp += new System.Windows.Input.MouseButtonEventHandler(this.UpButtonMouseUp);
            return;
            case 4:
            this.ChildrenButton = ((System.Windows.Controls.Canvas)(target));
            this.ChildrenButton.MouseUp += new System.Windows.Input.MouseButtonEventHandler(this.ChildrenButtonMouseUp);
            return;
            case 5:
            this.ChildPopup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 6:
            this.ChildList = ((System.Windows.Controls.ListBox)(target));
            this.ChildList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.ChildListSelectionChanged);
            return;
            case 7:
            this.NodeTree = ((System.Windows.Controls.TreeView)(target));
            this.NodeTree.SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.NodeTreeSelectedItemChanged);
            this.NodeTree.AddHandler(System.Windows.Controls.TreeViewItem.ExpandedEvent, new System.Windows.RoutedEventHandler(this.NodeTreeItemExpanded));
            return;
            }
            this._contentLoaded = true;
        }
    }

    // navigation
    internal class NavigationNode {
        private global::GarreLix.FileSystem.VShell.Models.VShellNode node;
        
        public bool RaiseOnBack = true;
        
        public NavigationNode Parent = null;
        
        public global::System.Collections.Generic.List<NavigationNode> Children = null;
        public GarreLix.FileSystem.VShell.Models.VShellNode Node {
            get
            {
                return node;
            }
            set
            {
                node = value;
            }
        }
        
        public NavigationNode(GarreLix.FileSystem.VShell.Models.VShellNode n) {
            Node = n;
        }
    }
}

#pragma warning restore 1591
