using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Xml;
using GarreLix.Documents.Models;
using GarreLix.Documents.Settings;

namespace GarreLix.Documents.Generators
{
	/// <summary>
	/// The inline half of BlockGenerator: a node's inline content as Runs, Spans and Hyperlinks
	/// with its settings applied, and the settings that a paragraph or a table cell takes from
	/// its ancestors.
	/// </summary>
	public partial class BlockGenerator
	{
		protected override void OnOwnerChanged(DependencyObject owner)
		{
			this.ViewModel = owner;
		}

		/// <summary>
		/// The content of the element the reader stands on (HTML read as XML): text as Runs,
		/// b/strong, i/em and u as Bold, Italic and Underline, a as a Hyperlink to its href, br as a
		/// LineBreak, any other element as a Span. The settings go on the top-level inlines.
		/// </summary>
		private Inline[] ToInline(XmlReader reader, TextSettings prop, int depth)
		{
			List<Inline> inlines = new List<Inline>();
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				while (!reader.EOF && reader.NodeType != XmlNodeType.EndElement)
				{
					Inline inline = null;
					switch (reader.NodeType)
					{
						case XmlNodeType.Text:
						case XmlNodeType.CDATA:
						case XmlNodeType.Whitespace:
						case XmlNodeType.SignificantWhitespace:
							inline = new Run(reader.Value);
							reader.Read();
							break;
						case XmlNodeType.Element:
							inline = this.ToSpan(reader, depth + 1);
							break;
						default:
							reader.Read();
							break;
					}
					if (inline != null)
					{
						if (prop != null)
							prop.ApplyTo(inline, new Dictionary<string, bool>());
						inlines.Add(inline);
					}
				}
			}
			// A nested element's end is passed so that its parent reads on; the top element is the
			// last one read (a second top-level paragraph would be a second XML root).
			if (depth > 0)
				reader.Read();
			return inlines.ToArray();
		}

		private Inline ToSpan(XmlReader reader, int depth)
		{
			Span span;
			switch (reader.LocalName.ToLowerInvariant())
			{
				case "br":
					reader.Skip();
					return new LineBreak();
				case "b":
				case "strong":
					span = new Bold();
					break;
				case "i":
				case "em":
					span = new Italic();
					break;
				case "u":
					span = new Underline();
					break;
				case "a":
					Hyperlink link = new Hyperlink();
					Uri uri;
					if (Uri.TryCreate(reader.GetAttribute("href") ?? "", UriKind.RelativeOrAbsolute, out uri))
						link.NavigateUri = uri;
					span = link;
					break;
				default:
					span = new Span();
					break;
			}
			span.Inlines.AddRange(this.ToInline(reader, null, depth));
			return span;
		}

		/// <summary>
		/// An inline node of a paragraph or label: a Span with the node's settings holding its text
		/// and its children's inlines.
		/// </summary>
		private Inline BuildInline(DocumentNode workNode)
		{
			Span span = new Span();
			span.Tag = workNode;
			workNode.Host = span;
			TextSettings prop = workNode.Item.Properties as TextSettings;
			if (prop != null)
				prop.ApplyTo(span, new Dictionary<string, bool>());

			span.Inlines.AddRange(this.ToInlines(workNode));
			foreach (DocumentNode n in workNode.Children)
			{
				if (n.NodeType.Kind == NodeKind2.Text)
					span.Inlines.AddRange(this.ToInlines(n));
				else
				{
					Inline ilin = this.BuildInline(n);
					if (ilin != null)
						span.Inlines.Add(ilin);
				}
			}
			return span;
		}

		/// <summary>
		/// The paragraph settings of the sections above a paragraph, nearest first; scopeNode is the
		/// nearest section that has them.
		/// </summary>
		private void GetExtendedRunProperty(DocumentNode parent, List<ParagraphSettings> extList, out DocumentNode scopeNode)
		{
			scopeNode = null;
			for (DocumentNode n = parent; n != null; n = n.Parent)
			{
				LogicSectionSettings section = n.Item.Properties as LogicSectionSettings;
				if (section != null && section.Paragraphs != null)
				{
					if (scopeNode == null)
						scopeNode = n;
					extList.Add(section.Paragraphs);
				}
			}
		}

		/// <summary>
		/// The cell settings of the tables a cell is in, nearest first.
		/// </summary>
		private List<TableCellSettings> CreateParagraphProperty(DocumentNode cellNode)
		{
			List<TableCellSettings> list = new List<TableCellSettings>();
			for (DocumentNode n = cellNode.Parent; n != null; n = n.Parent)
			{
				TableSettings table = n.Item.Properties as TableSettings;
				if (n.NodeType.Kind == NodeKind2.Table && table != null && table.CellSettings != null)
					list.Add(table.CellSettings);
			}
			return list;
		}
	}
}
