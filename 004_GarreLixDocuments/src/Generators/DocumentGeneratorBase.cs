/*
 * Base for generators that walk a DocumentNode tree and write text to a TextWriter, with
 * subclasses supplying WriteOpening, WriteClosing and Content. Generate checks that the node kind
 * can be rendered, then sets IncludeRoot, CurrentNode and Depth. VisitNode recurses depth-first,
 * writing each node's opening, then its children, then its content items, then its closing.
 * CurrentNode and Depth are shared by all of these steps, and CurrentIndent turns Depth into
 * indentation.
 */
using System;
using System.IO;
using GarreLix.Documents.Models;
using System.Collections.Generic;
using System.Resources;
using System.Windows;

namespace GarreLix.Documents.Generators
{
    public abstract class DocumentGeneratorBase : ContentNodeResolver
    {
        protected string LinePrefix = "";
        protected const string Indent = "    ";
        public bool IncludeRoot = false;
        protected DocumentNode CurrentNode = null;
        /// <summary>
        /// Starts at -1 and goes back to -1 in Reset; Generate and Serialize set it to 0.
        /// </summary>
        protected int Depth = -1;
        protected DocumentGeneratorBase() { }
        public abstract void WriteOpening(TextWriter writer);
        public abstract void WriteClosing(TextWriter writer);
        public abstract void Content(ContentItem Content, TextWriter writer);

        public virtual bool Generate(
            DocumentNode rNode,
            TextWriter writer,
            bool bCopyIfLast
            )
        {
            // Returns false before touching any state, so a rejected node leaves the previous
            // traversal state unchanged.
            if (CanRenderNode(rNode.NodeType) == false)
            {
                return (false);
            }

            // Only a Document node can take bCopyIfLast as IncludeRoot; any other kind forces it
            // to false.
            if (rNode.NodeType._400711385 != NodeKind2.Document)
            {
                IncludeRoot = false;
            }
            else
            {
                IncludeRoot = bCopyIfLast;
            }

            CurrentNode = rNode;

            Depth = 0;

            return (true);
        }

        public virtual void Serialize(
            DocumentNode rNode,
            TextWriter writer
            )
        {
            CurrentNode = rNode;

            Depth = 0;
        }

        public void SetLinePrefix(
            string prefix)
        {
            LinePrefix = prefix;
        }

        protected bool CanRenderNode(
            NodeTypeInfo NodeType
            )
        {
            NodeKind2 kind = NodeType._400711385;

            // Each listed kind, and Run below, is rejected; every other kind is accepted.
            switch (kind)
            {
                case NodeKind2.FlowDocument:
                case NodeKind2.Block:
                case NodeKind2.Paragraph:
                case NodeKind2.BlockUIContainer:
                case NodeKind2.List:
                case NodeKind2.TableRowGroup:
                case NodeKind2.Table:
                case NodeKind2.ListItem:
                case NodeKind2.Section:
                case NodeKind2.TableRow:
                case NodeKind2.TableCell:
                    {
                        return (false);
                    }
                default:
                    {
                        break;
                    }
            }

            return (kind != NodeKind2.Run);
        }

        public virtual void VisitNode(
            DocumentNode node,
            TextWriter writer
            )
        {
            CurrentNode = node;

            // After Generate sets Depth to 0, the first visited node sees Depth 1 in WriteOpening,
            // giving one Indent.
            Depth++;

            WriteOpening(writer);

            foreach (DocumentNode rNode in node.Children)
            {
                VisitNode(rNode, writer);
            }

            // The recursive calls left CurrentNode on the last visited descendant, so it is reset
            // before content and WriteClosing use it.
            CurrentNode = node;

            if (NodeTypeInfo._733221574(node) == true)
            {
                foreach (ContentItem Content in node.__1313818450)
                {
                    // A failing item is reported in a message box, and the loop goes on, so later
                    // items and WriteClosing still run.
                    try
                    {
                        VisitContent(Content, writer);
                    }
                    catch (System.Exception e)
                    {
                        MessageBox.Show(e.Message);
                    }
                }
            }

            WriteClosing(writer);

            // Restores Depth so the next sibling is written at the same level.
            Depth--;
        }

        public virtual void VisitContent(
            ContentItem content,
            TextWriter writer
            )
        {
            Content(content, writer);
        }

        public virtual void Reset()
        {
            Depth = -1;
            CurrentNode = null;
        }

        protected string CurrentIndent
        {
            get
            {
                // Depth 2 gives eight spaces; Depth 0 or -1 gives an empty string.
                int depth = Depth;
                string indent = "";
                for (int nIndex = 0; nIndex < depth; nIndex++)
                {
                    indent += Indent;
                }

                return (indent);
            }
        }


        /// <summary>
        /// Static, so one dictionary is shared by every generator instance.
        /// </summary>
        protected static Dictionary<string, ResourceManager> ResourceManagers = new Dictionary<string, ResourceManager>();
    }
}
