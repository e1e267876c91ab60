/*
 * Defines the argument types for the shell's node events. Most are routed: a move that carries two
 * DependencyObject nodes, a selection that carries an operation kind and a VShellNode, and from/to
 * and old/new node pairs. NodePathChangedEventArgs is a plain EventArgs holding source and target
 * paths. Through the NodeTransferArgs alias it can be built from a move event by reading FullName
 * from each node. The public fields IsHandled, IsSelectable and IsConfirmed are plain mutable
 * flags that handlers can set.
 */
using System;
using System.Windows;
using GarreLix.FileSystem.VShell.Models;
// The node-selection event's arguments under the name the selection strip's generation gives them.
using NodeTransferArgs = GarreLix.FileSystem.VShell.NodeMoveEventArgs;

namespace GarreLix.FileSystem.VShell
{
    public class NodeMoveEventArgs : RoutedEventArgs
    {
        private DependencyObject originNode;
        private DependencyObject destinationNode;
         /// <summary>
         /// A separate flag from RoutedEventArgs.Handled; setting it does not stop the event from
         /// routing.
         /// </summary>
         public bool IsHandled = false;

        public NodeMoveEventArgs()
            : base()
        {
        }

        public NodeMoveEventArgs(RoutedEvent ev)
            : base(ev)
        {
        }

        public NodeMoveEventArgs(RoutedEvent ev, object source)
            : base(ev, source)
        {
        }


        public DependencyObject OriginNode
        {
            get { return this.originNode; }
            set { this.originNode = value; }
        }


        public DependencyObject DestinationNode
        {
            get { return this.destinationNode; }
            set { this.destinationNode = value; }
        }

        /// <summary>
        /// The node chosen, under the name the selection strip reads it by: the node the selection moved
        /// to (OriginNode; DestinationNode is the one it left).
        /// </summary>
        public DependencyObject ChosenItem
        {
            get { return this.originNode; }
        }
    }


    public class NodeSelectionEventArgs : RoutedEventArgs
    {
        DispatchedOperation _Kind;
        VShellNode _Node;

        /// <summary>
        /// A selection starts out selectable and unconfirmed.
        /// </summary>
        public bool IsSelectable = true;
        public bool IsConfirmed = false;

        public NodeSelectionEventArgs()
            : base()
        {
        }

        public NodeSelectionEventArgs(RoutedEvent ev)
            : base(ev)
        {
        }

        public NodeSelectionEventArgs(RoutedEvent ev, object source)
            : base(ev, source)
        {
        }

        public DispatchedOperation Kind
        {
            get { return this._Kind; }
            set { this._Kind = value; }
        }


        public VShellNode Node
        {
            get { return this._Node; }
            set { this._Node = value; }
        }


    }

    public class NodePairEventArgs : RoutedEventArgs
    {
        VShellNode _FromNode;
        VShellNode _ToNode;

        public NodePairEventArgs()
            : base()
        {
        }

        public NodePairEventArgs(RoutedEvent ev)
            : base(ev)
        {
        }

        public NodePairEventArgs(RoutedEvent ev, object source)
            : base(ev, source)
        {
        }

        public VShellNode FromNode
        {
            get { return this._FromNode; }
            set { this._FromNode = value; }
        }


        public VShellNode ToNode
        {
            get { return this._ToNode; }
            set { this._ToNode = value; }
        }

    }

    public class NodeChangeEventArgs : RoutedEventArgs
    {
        VShellNode _OldNode;
        VShellNode _NewNode;

        public NodeChangeEventArgs()
            : base()
        {
        }

        public NodeChangeEventArgs(RoutedEvent ev)
            : base(ev)
        {
        }

        public NodeChangeEventArgs(RoutedEvent ev, object source)
            : base(ev, source)
        {
        }

        public VShellNode OldNode
        {
            get { return this._OldNode; }
            set { this._OldNode = value; }
        }


        public VShellNode NewNode
        {
            get { return this._NewNode; }
            set { this._NewNode = value; }
        }

    }

    /// <summary>
    /// Not a routed event argument, so it can be raised through an ordinary .NET event.
    /// </summary>
    public class NodePathChangedEventArgs : EventArgs
    {
        private string _SourcePath;
        private string _TargetPath;

        public NodePathChangedEventArgs()
            : base()
        {
        }


        public NodePathChangedEventArgs(NodeTransferArgs source)
        {
            // OriginNode must be a VShellNode: with any other type, or null, the as cast yields
            // null and reading FullName throws NullReferenceException.
            this.SourcePath = (source.OriginNode as VShellNode).FullName;
            // With no destination node, TargetPath stays null.
            if (source.DestinationNode != null)
                this.TargetPath = (source.DestinationNode as VShellNode).FullName;
        }


        public string SourcePath
        {
            get { return this._SourcePath; }
            set { this._SourcePath = value; }
        }


        public string TargetPath
        {
            get { return this._TargetPath; }
            set { this._TargetPath = value; }
        }
    }
}
