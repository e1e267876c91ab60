using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GarreLix.Resources.Text.Parsers;

namespace GarreLix.Html.Parsers
{
   /// <summary>
   /// Parses HTML into the node tree of GarreLix.Resources.Text.Parsers; HtmlAgilityPack does the
   /// parsing.
   /// </summary>
   public class HtmlParser
   {
      /// <summary>
      /// When set, named input and textarea fields get the value it gives for their name (a form
      /// page shown again after a post keeps what was typed).
      /// </summary>
      public static Func<string, string> QueryParamValue;

      public HtmlNodeCollection Parse(string html)
      {
	 HtmlAgilityPack.HtmlDocument doc=new HtmlAgilityPack.HtmlDocument();
	 doc.LoadHtml(html ?? "");
	 HtmlNodeCollection nodes=new HtmlNodeCollection(null);
	 Convert(doc.DocumentNode, nodes);
	 return nodes;
      }

      static void Convert(HtmlAgilityPack.HtmlNode source, HtmlNodeCollection target)
      {
	 foreach (HtmlAgilityPack.HtmlNode child in source.ChildNodes) {
	    if (child.NodeType==HtmlAgilityPack.HtmlNodeType.Comment)
	       target.Add(new HtmlText_(child.OuterHtml) { IsRaw=true });
	    else if (child.NodeType==HtmlAgilityPack.HtmlNodeType.Text) {
	       string text=((HtmlAgilityPack.HtmlTextNode)child).Text;
	       string parentName=source.Name.ToLower();
	       target.Add(new HtmlText_(parentName=="script" || parentName=="style" ? text : HtmlAgilityPack.HtmlEntity.DeEntitize(text)));
	    }
	    else if (child.NodeType==HtmlAgilityPack.HtmlNodeType.Element) {
	       HtmlElement_ element=new HtmlElement_(child.OriginalName);
	       foreach (HtmlAgilityPack.HtmlAttribute attr in child.Attributes)
		  element.Attributes.Add(new HtmlAttribute_(attr.OriginalName, attr.QuoteType==HtmlAgilityPack.AttributeValueQuote.WithoutValue ? null : attr.DeEntitizeValue));
	       target.Add(element);
	       Convert(child, element.Nodes);
	       RestoreValue(element);
	    }
	 }
      }

      static void RestoreValue(HtmlElement_ element)
      {
	 HtmlAttribute_ name=element.Attributes["name"];
	 if (QueryParamValue==null || name==null || string.IsNullOrEmpty(name.Value))
	    return;
	 string value=QueryParamValue(name.Value);
	 if (string.IsNullOrEmpty(value))
	    return;
	 if (element.Name.ToLower()=="textarea") {
	    element.Nodes.Clear();
	    element.Nodes.Add(new HtmlText_(value));
	 }
	 else if (element.Name.ToLower()=="input") {
	    if (element.Attributes["value"]==null)
	       element.Attributes.Add(new HtmlAttribute_("value", value));
	    else
	       element.Attributes["value"].Value=value;
	 }
      }
   }

   public abstract class HtmlNode_ : GarreLix.Resources.Text.Parsers.HtmlNode
   {
      public string HTML
      {
	 get { return OuterHtml; }
      }
   }

   public class HtmlElement_ : HtmlElement
   {
      public HtmlElement_(string name) : base(name)
      {
      }

      protected override GarreLix.Resources.Text.Parsers.HtmlNodeCollection CreateNodes()
      {
	 return new HtmlNodeCollection(this);
      }

      public new HtmlNodeCollection Nodes
      {
	 get { return (HtmlNodeCollection)nodes; }
      }

      /// <summary>The text of the child text nodes.</summary>
      public string Text
      {
	 get
	 {
	    string text="";
	    foreach (GarreLix.Resources.Text.Parsers.HtmlNode node in nodes)
	       if (node is HtmlTextNode)
		  text+=((HtmlTextNode)node).Text;
	    return text;
	 }
      }

      /// <summary>This element or the first descendant with the given name.</summary>
      public HtmlElement_ SearchElement(string name)
      {
	 if (string.Equals(Name, name, StringComparison.OrdinalIgnoreCase))
	    return this;
	 foreach (GarreLix.Resources.Text.Parsers.HtmlNode node in nodes) {
	    HtmlElement_ found=node is HtmlElement_ ? ((HtmlElement_)node).SearchElement(name) : null;
	    if (found!=null)
	       return found;
	 }
	 return null;
      }

      /// <summary>Adds the descendants with the given name, in document order.</summary>
      public void CollectElements(string name, List<HtmlElement_> list)
      {
	 foreach (GarreLix.Resources.Text.Parsers.HtmlNode node in nodes) {
	    HtmlElement_ child=node as HtmlElement_;
	    if (child==null)
	       continue;
	    if (string.Equals(child.Name, name, StringComparison.OrdinalIgnoreCase))
	       list.Add(child);
	    child.CollectElements(name, list);
	 }
      }

      /// <summary>
      /// Adds the content ids ("&lt;id&gt;") that "cid:" references in the given attribute of the
      /// given elements (this one included) point at.
      /// </summary>
      public void GetEmbeddedResources(string tag, string attribute, List<string> ids)
      {
	 List<HtmlElement_> elements=new List<HtmlElement_>();
	 if (string.Equals(Name, tag, StringComparison.OrdinalIgnoreCase))
	    elements.Add(this);
	 CollectElements(tag, elements);
	 foreach (HtmlElement_ element in elements) {
	    HtmlAttribute_ attr=element.Attributes[attribute];
	    if (attr!=null && attr.Value!=null && attr.Value.StartsWith("cid:", StringComparison.OrdinalIgnoreCase)) {
	       string id="<"+attr.Value.Substring(4)+">";
	       if (!ids.Contains(id))
		  ids.Add(id);
	    }
	 }
      }
   }

   public class HtmlText_ : HtmlTextNode
   {
      public HtmlText_(string text) : base(text)
      {
      }
   }

   public class HtmlNodeCollection : GarreLix.Resources.Text.Parsers.HtmlNodeCollection
   {
      public HtmlNodeCollection(HtmlElement owner) : base(owner)
      {
      }
   }

   public class HtmlAttribute_
   {
      public HtmlAttribute_(string name, string value)
      {
	 Name=name;
	 Value=value;
      }

      public string Name { get; set; }

      /// <summary>Null for an attribute written without a value.</summary>
      public string Value { get; set; }

      public string HTML
      {
	 get { return Value==null ? Name : Name+"=\""+Encoder.HtmlEncode(Value, true)+"\""; }
      }
   }

   /// <summary>Attributes by position or by name (any case; null when missing).</summary>
   public class HtmlAttributeCollection : Collection<HtmlAttribute_>
   {
      public HtmlAttribute_ this[string name]
      {
	 get
	 {
	    foreach (HtmlAttribute_ attr in this)
	       if (string.Equals(attr.Name, name, StringComparison.OrdinalIgnoreCase))
		  return attr;
	    return null;
	 }
      }
   }
}
