/*
 * Base of an HTML tree in which each node stores only a link to its parent element. All sibling
 * and child navigation is worked out from the parent's Nodes collection instead of being stored.
 * Subclasses supply the text, HTML and XHTML renderings. Index is the lookup that Next,
 * PreviousSibling and Remove build on, so each of them searches the parent's children on every
 * call. Child queries test the runtime type, so a node that is not an HtmlElement always reports
 * no children.
 */
using System;
using System.ComponentModel;
using GarreLix.Resources;

namespace GarreLix.Resources.Text.Parsers
{
   public abstract class HtmlNode
   {
      public abstract override string ToString();

      [
	 System.ComponentModel.Description("The HTML that represents this node and all the children"),
	 System.ComponentModel.Category("_468741220")
      ]
      public abstract string OuterHtml { get; }

      [
	 System.ComponentModel.Description("The XHTML that represents this node and all the children"),
	 System.ComponentModel.Category("_468741220")
      ]
      public abstract string OuterXhtml { get; }


      /// <summary>
      /// The only stored link in the tree. Null marks a root, which makes Index -1 and IsRoot true.
      /// </summary>
      protected HtmlElement parent;

      protected HtmlNode()
      {
	 parent=null;
      }

      #region Properties

      [
	 System.ComponentModel.Description("The parent node of this one"),
	 System.ComponentModel.Category("Navigation")
      ]
      public HtmlElement Parent
      {
	 get { return parent; }
      }

      [
	 System.ComponentModel.Description("The next sibling node"),
	 System.ComponentModel.Category("Navigation")
      ]
      public HtmlNode Next
      {
	 // Works through Index, so a root gets null. With three siblings, the node at Index 2 fails
	 // the test 3>3 and gets null.
	 get
	 {
	    if (Index==-1)
	       return null;
	    else {
	       if (Parent.Nodes.Count>Index+1)
		  return Parent.Nodes[Index+1];
	       else
		  return null;
	    }
	 }
      }

      [
	 System.ComponentModel.Description("The previous sibling node"),
	 System.ComponentModel.Category("Navigation")
      ]
      public HtmlNode PreviousSibling
      {
	 get
	 {
	    // The first child (Index 0) and a root (Index -1) both get null.
	    if (Index==-1)
	       return null;
	    else {
	       if (Index>0)
		  return Parent.Nodes[Index-1];
	       else
		  return null;
	    }
	 }
      }

      [
	 System.ComponentModel.Description("The first child of this node"),
	 System.ComponentModel.Category("Navigation")
      ]
      public HtmlNode FirstChild
      {
	 get
	 {
	    // Only elements hold children; any other node type answers null here, in LastChild and in
	    // HasChildren.
	    if (this is HtmlElement) {
	       if (((HtmlElement)this).Nodes.Count==0)
		  return null;
	       else
		  return ((HtmlElement)this).Nodes[0];
	    }
	    else
	       return null;
	 }
      }

      [
	 System.ComponentModel.Description("The last child of this node"),
	 System.ComponentModel.Category("Navigation")
      ]
      public HtmlNode LastChild
      {
	 get
	 {
	    if (this is HtmlElement) {
	       if (((HtmlElement)this).Nodes.Count==0)
		  return null;
	       else
		  return ((HtmlElement)this).Nodes[((HtmlElement)this).Nodes.Count-1];
	    }
	    else
	       return null;
	 }
      }

      [
	 System.ComponentModel.Description(
	    "The zero-based index of this node in the parent's nodes collection"),
	 System.ComponentModel.Category("Navigation")
      ]
      public int Index
      {
	 get
	 {
	    // Searched in the parent's Nodes on each read rather than stored, so it follows the
	    // current order of the siblings.
	    if (parent==null)
	       return -1;
	    else
	       return parent.Nodes.IndexOf(this);
	 }
      }

      [
	 System.ComponentModel.Description("Is this node a root node?"),
	 System.ComponentModel.Category("Navigation")
      ]
      public bool IsRoot
      {
	 get { return parent==null; }
      }

      [
	 System.ComponentModel.Description("Is this node a child of another?"),
	 System.ComponentModel.Category("Navigation")
      ]
      public bool IsChild
      {
	 get { return parent!=null; }
      }

      [
	 System.ComponentModel.Description("Does this node have any children?"),
	 System.ComponentModel.Category("Navigation")
      ]
      public bool HasChildren
      {
	 get
	 {
	    if (this is HtmlElement)
	       return ((HtmlElement)this).Nodes.Count>0;
	    else
	       return false;
	 }
      }

      #endregion

      #region Functions

      [
	 System.ComponentModel.Category("Relationships")
      ]
      public bool IsDescendantOf(HtmlNode node)
      {
	 // The walk starts at the parent, so a node is never its own descendant and a root is a
	 // descendant of nothing. IsAncestorOf reuses this walk from the other node.
	 for (HtmlNode n=parent; n!=null; n=n.Parent) {
	    if (n==node)
	       return true;
	 }
	 return false;
      }

      [
	 System.ComponentModel.Category("Relationships")
      ]
      public bool IsAncestorOf(HtmlNode node)
      {
	 return node.IsDescendantOf(this);
      }

      /// Calculates the closest common parent between two nodes in the DOM
      /// tree.  This could return this or the supplied node (or another).

      [
	 System.ComponentModel.Category("Relationships")
      ]
      public HtmlNode FindCommonAncestor(HtmlNode node)
      {
	 // For each ancestor of this, nearest first and including this itself, every ancestor of node
	 // (including node) is checked. The first match is therefore the closest shared ancestor; null
	 // means the two nodes are in separate trees.
	 for (HtmlNode n1=this; n1!=null; n1=n1.Parent) {
	    for (HtmlNode n2=node; n2!=null; n2=n2.Parent) {
	       if (n1==n2)
		  return n1;
	    }
	 }
	 return null;
      }

      [
	 System.ComponentModel.Category("General")
      ]
      public void Remove()
      {
	 // A root has no parent to leave, so the call does nothing.
	 if (parent!=null)
	    parent.Nodes.RemoveAt(Index);
      }

      /// <summary>
      /// Internal, so only code in this assembly can attach a node; the public Parent property is
      /// read-only.
      /// </summary>
      internal void SetParent(HtmlElement parentElement)
      {
	 parent=parentElement;
      }


      [
	 System.ComponentModel.Category("General"),
	 System.ComponentModel.Description("This is true if this is a text node")
      ]
      public bool IsText()
      {
	 return this is HtmlTextNode;
      }

      [
	 System.ComponentModel.Category("General"),
	 System.ComponentModel.Description("This is true if this is an element node")
      ]
      public bool IsElement()
      {
	 return this is HtmlElement;
      }

      #endregion
   }
}
