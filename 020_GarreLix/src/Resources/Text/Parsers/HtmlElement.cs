using System.Collections.ObjectModel;
using System.Text;
using GarreLix.Html.Parsers;

namespace GarreLix.Resources.Text.Parsers
{
   /// <summary>
   /// An element node: the only node that holds children and attributes.
   /// </summary>
   public class HtmlElement : HtmlNode_
   {
      protected string name;
      protected HtmlNodeCollection nodes;
      protected HtmlAttributeCollection attributes=new HtmlAttributeCollection();

      public HtmlElement(string name)
      {
	 this.name=name;
	 nodes=CreateNodes();
      }

      protected virtual HtmlNodeCollection CreateNodes()
      {
	 return new HtmlNodeCollection(this);
      }

      public string Name
      {
	 get { return name; }
	 set { name=value; }
      }

      public HtmlNodeCollection Nodes
      {
	 get { return nodes; }
      }

      public HtmlAttributeCollection Attributes
      {
	 get { return attributes; }
      }

      /// <summary>Script and style content is written out as it stands.</summary>
      internal bool IsInRawContext
      {
	 get
	 {
	    string n=name.ToLower();
	    if (n=="script" || n=="style")
	       return true;
	    return parent!=null && parent.IsInRawContext;
	 }
      }

      public override string ToString()
      {
	 return "<"+name+">";
      }

      public override string OuterHtml
      {
	 get { return Write(false); }
      }

      public override string OuterXhtml
      {
	 get { return Write(true); }
      }

      string Write(bool xhtml)
      {
	 StringBuilder sb=new StringBuilder("<"+(xhtml ? name.ToLower() : name));
	 foreach (HtmlAttribute_ attr in attributes)
	    sb.Append(" "+attr.HTML);
	 if (nodes.Count==0 && xhtml)
	    return sb.Append(" />").ToString();
	 sb.Append(">");
	 if (nodes.Count==0 && HtmlAgilityPack.HtmlNode.IsEmptyElement(name))
	    return sb.ToString();
	 foreach (HtmlNode node in nodes)
	    sb.Append(xhtml ? node.OuterXhtml : node.OuterHtml);
	 return sb.Append("</"+(xhtml ? name.ToLower() : name)+">").ToString();
      }
   }

   /// <summary>
   /// The children of an element; adding or removing a node sets its parent.
   /// </summary>
   public class HtmlNodeCollection : Collection<HtmlNode>
   {
      readonly HtmlElement owner;

      public HtmlNodeCollection(HtmlElement owner)
      {
	 this.owner=owner;
      }

      protected override void InsertItem(int index, HtmlNode item)
      {
	 item.SetParent(owner);
	 base.InsertItem(index, item);
      }

      protected override void SetItem(int index, HtmlNode item)
      {
	 this[index].SetParent(null);
	 item.SetParent(owner);
	 base.SetItem(index, item);
      }

      protected override void RemoveItem(int index)
      {
	 this[index].SetParent(null);
	 base.RemoveItem(index);
      }
   }

   internal static class Encoder
   {
      public static string HtmlEncode(string text)
      {
	 return HtmlEncode(text, false);
      }

      /// <summary>Escapes &amp;, &lt; and &gt;, and the double quote for XHTML.</summary>
      public static string HtmlEncode(string text, bool xhtml)
      {
	 if (text==null)
	    return "";
	 text=text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
	 return xhtml ? text.Replace("\"", "&quot;") : text;
      }
   }
}
