// Stand-in for the MIL.Html parser that the project calls (no registry serves MIL.Html).
// Only the called members are here; the parsing is handed on to HtmlAgilityPack.
using System.IO;
using System.Xml;
using HtmlAgilityPack;

namespace MIL.Html
{
	/// <summary>Parses an HTML fragment into a tree of nodes.</summary>
	public class Parser
	{
		/// <summary>
		/// The root above the parsed fragment: its one child (root[0]) holds the fragment's
		/// top-level nodes, so root[0].InnerHtml is the whole fragment as XML.
		/// </summary>
		public Node Parse(string html)
		{
			HtmlDocument doc = new HtmlDocument();
			doc.OptionFixNestedTags = true;
			doc.OptionAutoCloseOnEnd = true;
			doc.LoadHtml("<fragment>" + html + "</fragment>");
			return new Node(doc.DocumentNode);
		}
	}

	/// <summary>A node of a parsed HTML tree.</summary>
	public class Node
	{
		private readonly HtmlNode node;

		internal Node(HtmlNode node)
		{
			this.node = node;
		}

		/// <summary>The child at that index.</summary>
		public Node this[int index]
		{
			get { return new Node(node.ChildNodes[index]); }
		}

		/// <summary>
		/// The markup of the children, written as well-formed XML (closed tags, quoted and escaped
		/// attributes), so that an XmlReader can read it.
		/// </summary>
		public string InnerHtml
		{
			get
			{
				StringWriter text = new StringWriter();
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.ConformanceLevel = ConformanceLevel.Fragment;
				settings.OmitXmlDeclaration = true;
				using (XmlWriter writer = XmlWriter.Create(text, settings))
				{
					foreach (HtmlNode child in node.ChildNodes)
						Write(child, writer);
				}
				return text.ToString();
			}
		}

		/// <summary>
		/// Elements with their attributes and text, entities resolved (the writer escapes what XML
		/// needs); comments are left out.
		/// </summary>
		private static void Write(HtmlNode node, XmlWriter writer)
		{
			switch (node.NodeType)
			{
				case HtmlNodeType.Element:
					writer.WriteStartElement(node.Name);
					foreach (HtmlAttribute attribute in node.Attributes)
						writer.WriteAttributeString(attribute.Name, HtmlEntity.DeEntitize(attribute.Value));
					foreach (HtmlNode child in node.ChildNodes)
						Write(child, writer);
					writer.WriteEndElement();
					break;
				case HtmlNodeType.Text:
					writer.WriteString(HtmlEntity.DeEntitize(((HtmlTextNode)node).Text));
					break;
			}
		}
	}
}
