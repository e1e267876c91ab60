/*
 * Turns a tree of document nodes into XAML flow-document markup written to a TextWriter, mapping
 * each node kind to Section, Paragraph, Run, Table, List or UI-container elements. WriteDocument
 * collects inherited settings from the node's ancestors and the document root, writes the opening
 * markup, visits child nodes and content items, then closes what it opened. WriteStartTag and
 * WriteClosing are paired per node and share several stacks: block settings for paragraphs,
 * title-paragraph and inner-section settings for chapters, and row counters for tables and lists.
 * Each push in an opening branch is matched by a pop in the closing branch of the same node kind,
 * so the two switch statements must change together. HandleProperty renders every attribute list.
 */
namespace GarreLix.Documents.Generators
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Security;
	using System.Text;
	using System.Windows;
	using GarreLix.Documents;
	using GarreLix.Documents.Models;
	using GarreLix.Documents.Settings;
	using GarreLix.UIControls;

	/// <summary>
	/// Every setting a paragraph or heading inherits from its enclosing nodes lives in this
	/// instance's stacks and list, so one instance should serialize one tree at a time.
	/// </summary>
	public class XamlDocumentGenerator : DocumentGeneratorBase
	{
	    /// <summary>
	    /// Ancestor and root properties collected by CollectAncestorProperties. The first Chapter,
	    /// Section or Field start tag written afterwards applies all of them and then clears the
	    /// list, so they are emitted only once.
	    /// </summary>
	    List<ElementProperties> properties = new List<ElementProperties>();

	    /// <summary>
	    /// Node passed to Generate or Serialize, then handed on to WriteDocument.
	    /// </summary>
	    DocumentNode Rootnode = null;
	    /// <summary>
	    /// Block settings from every open Section, SectionGroup, Document title section and root
	    /// inner section. Each Paragraph start tag applies all of them, top of stack first.
	    /// </summary>
	    Stack<BlockProperties> SectionSettings = new Stack<BlockProperties>();
	    /// <summary>
	    /// Title-paragraph settings of the enclosing chapters. Each Chapter heading paragraph
	    /// applies the whole stack, nearest chapter first.
	    /// </summary>
	    Stack<SectionChildProperties> SectionColors = new Stack<SectionChildProperties>();
	    /// <summary>
	    /// Inner-section settings of the enclosing chapters. When the stack is not empty, a chapter
	    /// opens an extra nested Section carrying all of them.
	    /// </summary>
	    Stack<LinkSettings> SectionForColors = new Stack<LinkSettings>();

	    /// <summary>
	    /// Saves the outer row counter while a nested TableRowGroup is open, so the parity of rows
	    /// in an enclosing group resumes where it left off.
	    /// </summary>
	    Stack<int> TableRowCount = new Stack<int>();
	    /// <summary>
	    /// Index of the next row inside the open TableRowGroup. Its parity picks between
	    /// merged-cell properties. The value -1 means no group is open, and it is what the first
	    /// push saves.
	    /// </summary>
	    int CurrentRowCount = -1;
	    /// <summary>
	    /// Same save-and-restore pair as the table counters, here for List items choosing between
	    /// the marker and the alternate marker.
	    /// </summary>
	    Stack<int> LVRowCount = new Stack<int>();
	    int CurrentLVRowCount = -1;

	    #region ExportFunction

	    /// <summary>
	    /// Serializes without the root, so a Document root is wrapped in two generated Sections
	    /// instead of its own start tag.
	    /// </summary>
	    public bool Generate(DocumentNode _node, TextWriter _layoutxaml)
	    {
	        return Generate(_node, _layoutxaml, false);
	    }

	    /// <summary>
	    /// Returns false, without writing the node tree, when the base generator's Generate returns
	    /// false. Otherwise it writes the whole tree and returns true.
	    /// </summary>
	    public override bool Generate(DocumentNode _node, TextWriter _layoutxaml, bool _includeRoot)
	    {
	        // Rootnode must be set before base.Generate runs, because the tree written afterwards
	        // is the one stored here.
	        Rootnode = _node;
	        if (!base.Generate(_node, _layoutxaml, _includeRoot))
	            return false;
	        WriteDocument(Rootnode, _layoutxaml);
	        return true;
	    }

	    /// <summary>
	    /// Same as Generate, but it ignores the base result and always writes the tree after
	    /// base.Serialize returns.
	    /// </summary>
	    public override void Serialize(DocumentNode _node, TextWriter _layoutxaml)
	    {
	        Rootnode = _node;
	        base.Serialize(_node, _layoutxaml);
	        WriteDocument(Rootnode, _layoutxaml);
	    }

	    /// <summary>
	    /// The three-way branch on node kind and IncludeRoot must match in the opening and closing
	    /// halves. For a Document root without IncludeRoot, two Section elements are opened here by
	    /// hand and closed at the end. Any other node, or a root with IncludeRoot, goes through
	    /// WriteStartTag and WriteClosing.
	    /// </summary>
	    void WriteDocument(DocumentNode _node, TextWriter _layoutxaml)
	    {
	        // Rebuilds the inherited properties list and replaces the three settings stacks, so
	        // state left by an earlier call does not leak into this one.
	        CollectAncestorProperties(_node);

	        bool _isnew;
	        NodeContainer _container;
	        NodeProperties _nodeprops = _node.Data.GetProperties(out _isnew, out _container);
	        Dictionary<string, string> _attr = new Dictionary<string, string>();
	        ImageSettings section;

	        // A Document root is written by the generic start tag only when IncludeRoot is set.
	        // Otherwise the else branch builds the wrapper by hand.
	        if (_node.NodeType.Kind != NodeKind2.Document || IncludeRoot)
	            WriteStartTag(_layoutxaml, _nodeprops as ElementProperties, _attr);
	        else
	        {
	            // ImageSettings holds the root's own attributes and its InnerSection. A null cast
	            // simply writes no root attributes.
	            section = _nodeprops as ImageSettings;
	            Dictionary<string, bool> _defprops = new Dictionary<string, bool>();

	            // The outer wrapper takes the root's attributes plus every collected ancestor
	            // property. All calls share one dictionary, _defprops, for the whole element.
	            _layoutxaml.Write("<Section");
	            HandleProperty(_layoutxaml, section, _attr, _defprops);
	            if (properties.Count > 0)
	            {
	                foreach (SectionChildProperties _inherited in properties)
	                    HandleProperty(_layoutxaml, _inherited, _attr, _defprops);
	            }
	            _layoutxaml.WriteLine(">");
	            // Depth goes up before the inner Section is written and comes back down only after
	            // the inner closing tag, mirroring the nesting.
	            Depth++;
	            _layoutxaml.Write(CurrentIndent + "<Section");

	            // The inner wrapper carries the root's InnerSection. Its Block is pushed so every
	            // paragraph below inherits it, and it is popped at the end of this method.
	            if (section != null && section.InnerSection != null)
	            {
	                HandleProperty(_layoutxaml, section.InnerSection, _attr, _defprops);
	                if (section.InnerSection.Block != null)
	                    SectionSettings.Push(section.InnerSection.Block);
	            }
	            _layoutxaml.WriteLine(">");
	        }

	        // For non-document nodes every child is visited. For a Document root, the children
	        // visited depend on IncludeRoot. Without it, only sub-document children are visited.
	        // With it, only non-sub-document children are visited. So no child is written twice
	        // and none is mixed across the two modes.
	        foreach (DocumentNode node in _node.Children)
	        {
	            if (_node.NodeType.Kind != NodeKind2.Document)
	                VisitNode(node, _layoutxaml);
	            else if (!IncludeRoot && NodeTypeInfo.IsSubDocument(node))
	                VisitNode(node, _layoutxaml);
	            else if (IncludeRoot && !NodeTypeInfo.IsSubDocument(node))
	                VisitNode(node, _layoutxaml);
	        }

	        // CurrentNode is set here so that Content and the closing logic see the node whose
	        // content items are being visited.
	        CurrentNode = _node;
	        foreach (ContentItem item in _node.Contents)
	            VisitContent(item, _layoutxaml);

	        // Mirrors the opening branch. The generic closer is used for ordinary nodes, and the
	        // two hand-written Sections are closed for an unwrapped Document root.
	        if (_node.NodeType.Kind != NodeKind2.Document || IncludeRoot)
	            WriteClosing(_layoutxaml);
	        else
	        {
	            // The same ImageSettings check as at the opening decides whether a Block was
	            // pushed. It is popped only in that case, keeping SectionSettings balanced.
	            section = _nodeprops as ImageSettings;
	            _layoutxaml.WriteLine(CurrentIndent + "</Section>");
	            Depth--;
	            _layoutxaml.Write("</Section>");
	            if (section != null && section.InnerSection != null && section.InnerSection.Block != null)
	                SectionSettings.Pop();
	        }
	    }

	    /// <summary>
	    /// Walks from the node up through its parents while the kind compares greater than
	    /// Document, so the walk relies on Document ordering below every kind that can appear
	    /// inside it. Nearest ancestors are added first. The root's settings are added last, so in
	    /// the stacks built at the end they sit on top.
	    /// </summary>
	    void CollectAncestorProperties(DocumentNode _node)
	    {
	        // The list is reset before collecting, so properties of a previously written node are
	        // never reapplied.
	        if (properties.Count > 0)
	            properties.Clear();

	        DocumentNode current = _node;
	        List<SectionChildProperties> titles = new List<SectionChildProperties>();
	        List<BlockProperties> blocks = new List<BlockProperties>();
	        List<LinkSettings> sections = new List<LinkSettings>();

	        // The starting node is skipped by the check inside the loop. Only strict ancestors
	        // contribute, because the node's own properties are written by its start tag.
	        for (; current.NodeType.Kind > NodeKind2.Document; current = current.Parent)
	        {
	            // Every ancestor with properties goes into the shared list. Section and Chapter
	            // ancestors also feed the block, title and inner-section stacks.
	            if (current != _node && current.Data.Properties != null)
	            {
	                properties.Add(current.Data.Properties as ElementProperties);
	                if (current.NodeType.Kind == NodeKind2.Section)
	                {
	                    LinkSettings link = current.Data.Properties as LinkSettings;
	                    if (link != null && link.Block != null)
	                        blocks.Add(link.Block);
	                }
	                else if (current.NodeType.Kind == NodeKind2.Chapter)
	                {
	                    LinkListSettings chapter = current.Data.Properties as LinkListSettings;
	                    if (chapter != null)
	                    {
	                        if (chapter.TitleParagraph != null) titles.Add(chapter.TitleParagraph);
	                        if (chapter.InnerSection != null) sections.Add(chapter.InnerSection);
	                    }
	                }
	            }
	        }

	        // The walk stops at the first node whose kind is not greater than Document. Root
	        // settings are read only when that node really is a Document.
	        if (current.NodeType.Kind == NodeKind2.Document)
	        {
	            ImageSettings root = current.Data.Properties as ImageSettings;
	            if (root != null)
	            {
	                if (root.InnerSection != null)
	                {
	                    // The root contributes in this order: InnerSection, then ChapterSettings,
	                    // then itself. Their Block, TitleParagraph and InnerSection also join the
	                    // matching stacks.
	                    properties.Add(root.InnerSection);
	                    if (root.InnerSection.Block != null) blocks.Add(root.InnerSection.Block);
	                }
	                if (root.ChapterSettings != null)
	                {
	                    properties.Add(root.ChapterSettings);
	                    if (root.ChapterSettings.TitleParagraph != null) titles.Add(root.ChapterSettings.TitleParagraph);
	                    if (root.ChapterSettings.InnerSection != null) sections.Add(root.ChapterSettings.InnerSection);
	                }
	                properties.Add(root);
	            }
	        }

	        // Stack<T>(IEnumerable) pushes items in list order, so the last item added, from the
	        // root, ends up on top. With blocks [sectionA, rootInner], ToArray later yields
	        // rootInner first, then sectionA.
	        SectionSettings = new Stack<BlockProperties>(blocks);
	        SectionColors = new Stack<SectionChildProperties>(titles);
	        SectionForColors = new Stack<LinkSettings>(sections);
	    }

	    #endregion

	    #region reader

	    /// <summary>
	    /// Opens the current node with its own properties and no extra attributes. The UI-container
	    /// branches create their own attribute dictionary when this is null.
	    /// </summary>
	    public override void WriteOpening(TextWriter _Serializer)
	    {
	        WriteStartTag(_Serializer, CurrentNode.Data.Properties as ElementProperties, null);
	    }

	    /// <summary>
	    /// Writes the opening markup for CurrentNode according to its kind. Most branches end with
	    /// "&gt;" when the node has children or contents. When it has none they end with " ", so
	    /// WriteClosing can finish a self-closing "/&gt;" tag. Each call to HandleProperty for one
	    /// element shares a single dictionary, which is passed to WriteAttributes.
	    /// </summary>
	    protected void WriteStartTag(TextWriter _Serializer, ElementProperties _prop, Dictionary<string, string> _attr)
	    {
	        // Children and contents are counted together. A node with either gets a full closing
	        // tag, and a node with neither is self-closed. Example: 0 children and 2 contents
	        // gives 2, so the tag ends with ">".
	        int count = CurrentNode.Children.Count + CurrentNode.Contents.Count;

	        switch (CurrentNode.NodeType.Kind)
	        {
	            // A Container writes no opening tag, yet WriteClosing writes a "</Section>" for
	            // it.
	            case NodeKind2.Container:
	                break;

	            // Opens two nested Sections: the document's own, then its TitleSection. It adds a
	            // Paragraph holding the escaped document name and raises Depth once. Only one
	            // "</Section>" is written when the Document closes. The other is written by the
	            // last non-sub-document TitleSection, SectionGroup or Heading child when it
	            // closes.
	            case NodeKind2.Document:
	                {
	                    Dictionary<string, bool> sectionprops = new Dictionary<string, bool>();
	                    Dictionary<string, bool> pprops = new Dictionary<string, bool>();
	                    ImageSettings section = _prop as ImageSettings;

	                    _Serializer.Write(CurrentIndent + "<Section");
	                    HandleProperty(_Serializer, _prop, _attr, sectionprops);
	                    Depth++;
	                    // The writes use "\r\n" literals rather than WriteLine, so the line breaks
	                    // inside this markup are fixed whatever NewLine the writer uses.
	                    _Serializer.Write(">\r\n" + CurrentIndent + "<Section");
	                    sectionprops.Clear();
	                    HandleProperty(_Serializer, section != null ? section.TitleSection : null, _attr, sectionprops);
	                    _Serializer.Write(">\r\n" + CurrentIndent + "    <Paragraph");
	                    HandleProperty(_Serializer, section != null ? section.TitleParagraph : null, _attr, pprops);
	                    _Serializer.Write(">\r\n" + CurrentIndent + "        <Run");
	                    // SecurityElement.Escape replaces the XML special characters in the name.
	                    // For example, "A & B" becomes "A &amp; B".
	                    _Serializer.Write(">" + SecurityElement.Escape(CurrentNode.Data.Name) + "</Run>\r\n" + CurrentIndent + "    </Paragraph>");
	                    // The title section's Block is pushed so later paragraphs inherit it. The
	                    // Document branch of WriteClosing pops it under the same condition.
	                    if (section != null && section.TitleSection != null && section.TitleSection.Block != null)
	                        SectionSettings.Push(section.TitleSection.Block);
	                    break;
	                }

	            // Writes a Section with the node's attributes and a complete title Paragraph. The
	            // Paragraph is styled by the Block of the same properties, cast to LinkSettings.
	            // Only the Section is left open for WriteClosing.
	            case NodeKind2.TitleSection:
	                {
	                    Dictionary<string, bool> sectionprops = new Dictionary<string, bool>();
	                    Dictionary<string, bool> pprops = new Dictionary<string, bool>();
	                    LinkProperties link = _prop as LinkProperties;

	                    _Serializer.Write(CurrentIndent + "<Section");
	                    HandleProperty(_Serializer, _prop, _attr, sectionprops);
	                    _Serializer.Write(">\r\n" + CurrentIndent + "    <Paragraph");
	                    HandleProperty(_Serializer, link != null ? ((LinkSettings)link).Block : null, _attr, pprops);
	                    _Serializer.Write(">\r\n" + CurrentIndent + "        <Run>" + SecurityElement.Escape(CurrentNode.Data.Name) + "</Run>\r\n" + CurrentIndent + "    </Paragraph>");
	                    break;
	                }

	            // Writes the Paragraph and its name Run, leaving the Paragraph open. WriteClosing
	            // writes "</Paragraph>".
	            case NodeKind2.TitleParagraph:
	                {
	                    Dictionary<string, bool> pprops = new Dictionary<string, bool>();
	                    _Serializer.Write(CurrentIndent + "<Paragraph");
	                    HandleProperty(_Serializer, _prop, _attr, pprops);
	                    _Serializer.Write(">\r\n" + CurrentIndent + "    <Run>" + SecurityElement.Escape(CurrentNode.Data.Name) + "</Run>\r\n");
	                    break;
	                }

	            // Opens a Section and pushes its Block. The SectionGroup branch of WriteClosing
	            // pops it under the same non-null test.
	            case NodeKind2.SectionGroup:
	                {
	                    Dictionary<string, bool> clcc = new Dictionary<string, bool>();
	                    OuterSectionSettings tds = _prop as OuterSectionSettings;
	                    _Serializer.Write(CurrentIndent + "<Section");
	                    HandleProperty(_Serializer, tds, _attr, clcc);
	                    _Serializer.Write(">");
	                    if (tds != null && ((LinkSettings)tds).Block != null)
	                        SectionSettings.Push(((LinkSettings)tds).Block);
	                    break;
	                }

	            // Headings are written as a Paragraph with the node's name as a Run. When the
	            // heading is the last section-like sibling, WriteClosing also closes the enclosing
	            // Section.
	            case NodeKind2.Heading:
	                {
	                    Dictionary<string, bool> pprops = new Dictionary<string, bool>();
	                    _Serializer.Write(CurrentIndent + "<Paragraph");
	                    HandleProperty(_Serializer, _prop, _attr, pprops);
	                    _Serializer.Write(">\r\n" + CurrentIndent + "    <Run>" + SecurityElement.Escape(CurrentNode.Data.Name) + "</Run>");
	                    break;
	                }

	            // A chapter writes a Section, a numbered heading Paragraph and, when any
	            // inner-section settings are stacked, a second nested Section. WriteClosing pops
	            // this chapter's stack entries and closes the nested Section under the equivalent
	            // condition.
	            case NodeKind2.Chapter:
	                {
	                    LinkListSettings chapter = _prop as LinkListSettings;
	                    Dictionary<string, bool> sectionprops = new Dictionary<string, bool>();
	                    Dictionary<string, bool> pprops = new Dictionary<string, bool>();
	                    Dictionary<string, bool> innerprops = new Dictionary<string, bool>();

	                    _Serializer.Write(CurrentIndent + "<Section");
	                    HandleProperty(_Serializer, chapter, _attr, sectionprops);

	                    // The inherited ancestor properties are consumed by the first chapter or
	                    // section written after collection. Clearing the list keeps nested nodes
	                    // from repeating them.
	                    if (properties.Count > 0)
	                    {
	                        foreach (ElementProperties _psd in properties)
	                            HandleProperty(_Serializer, _psd, _attr, sectionprops);

	                        properties.Clear();
	                    }

	                    _Serializer.Write(">\r\n" + CurrentIndent + "    <Paragraph");

	                    // Pushes this chapter's own title and inner-section settings before they
	                    // are applied, so the chapter's own settings come first in the ToArray
	                    // order, ahead of those of outer chapters.
	                    if (chapter != null)
	                    {
	                        if (chapter.TitleParagraph != null) SectionColors.Push(chapter.TitleParagraph);
	                        if (chapter.InnerSection != null) SectionForColors.Push(chapter.InnerSection);
	                    }

	                    // The heading paragraph receives every stacked title-paragraph setting
	                    // with no extra attributes. A null attribute dictionary makes
	                    // HandleProperty skip the attribute step.
	                    foreach (SectionChildProperties sectiondef in SectionColors.ToArray())
	                        HandleProperty(_Serializer, sectiondef, null, pprops);

	                    // The heading text is the number from BuildNodeNumber, then ") ", then the
	                    // name, escaped together. For example, "2.1" and "Intro" give "2.1)
	                    // Intro".
	                    _Serializer.Write(">\r\n" + CurrentIndent + "        <Run>" + SecurityElement.Escape(DocumentStore.BuildNodeNumber(CurrentNode) + ") " + CurrentNode.Data.Name) + "</Run>\r\n" + CurrentIndent + "    </Paragraph>");

	                    // The nested Section is opened whenever any chapter in scope, this one or
	                    // an outer one, has inner-section settings. All of them are applied,
	                    // nearest first.
	                    if (SectionForColors.Count > 0)
	                    {
	                        Depth++;
	                        _Serializer.WriteLine();
	                        _Serializer.Write(CurrentIndent + "<Section");
	                        foreach (LinkSettings sectionof in SectionForColors.ToArray())
	                            HandleProperty(_Serializer, sectionof, _attr, innerprops);
	                        _Serializer.Write(">");
	                    }

	                    // With no children or contents, the newline at the end of the method is
	                    // skipped. It is written here instead, so the closing tags start on a new
	                    // line.
	                    if (count == 0)
	                        _Serializer.WriteLine();
	                    break;
	                }

	            // Section and Field share one opening form. Ancestor properties are applied here
	            // once and then cleared, and a non-null Block is pushed for the paragraphs inside.
	            case NodeKind2.Section:
	            case NodeKind2.Field:
	                {
	                    Dictionary<string, bool> sectionprops = new Dictionary<string, bool>();
	                    _Serializer.Write(CurrentIndent + "<Section");
	                    HandleProperty(_Serializer, _prop, _attr, sectionprops);

	                    if (properties.Count > 0)
	                    {
	                        foreach (ElementProperties _psd in properties)
	                            HandleProperty(_Serializer, _psd, _attr, sectionprops);

	                        properties.Clear();
	                    }

	                    // An empty section ends with a space so WriteClosing can add "/>" and
	                    // produce "<Section ... />".
	                    if (count > 0)
	                        _Serializer.Write(">");
	                    else
	                        _Serializer.Write(" ");

	                    // This push is matched by the pop in WriteClosing, which tests the same
	                    // LinkSettings Block.
	                    if (_prop != null && (_prop as LinkSettings).Block != null)
	                        SectionSettings.Push((_prop as LinkSettings).Block);
	                    break;
	                }

	            // The element name comes from the enum name of the kind. The node's namespace
	            // declarations are added as xmlns attributes. Children go into a StackPanel, which
	            // is wrapped in a ScrollViewer when either scrollbar setting has a value.
	            case NodeKind2.InlineUIContainer:
	                {
	                    Dictionary<string, bool> colprops = new Dictionary<string, bool>();
	                    _Serializer.Write(CurrentIndent + "<" + CurrentNode.NodeType.Kind);
	                    // The extra attribute dictionary is created here so namespace declarations
	                    // can be added even when the caller passed null.
	                    if (_attr == null) _attr = new Dictionary<string, string>();
	                    StackPanelProperties scroll = _prop as StackPanelProperties;
	                    if ((scroll != null) &&
	                       ((scroll.Namespaces != null) && (scroll.Namespaces.Count > 0)))
	                    {
	                        // Each declaration becomes
	                        // xmlns:prefix="clr-namespace:Ns;assembly=Asm". Dictionary.Add throws
	                        // ArgumentException if two entries share a prefix, or if the caller's
	                        // dictionary already holds that key.
	                        foreach (NamespaceEntry<NamespaceDeclaration> _uicomp in scroll.Namespaces)
	                        {
	                            string _prefix = "xmlns:" + _uicomp.Declaration.Prefix;
	                            _attr.Add(_prefix, "clr-namespace:" + _uicomp.Declaration.ClrNamespace + ";assembly=" + _uicomp.Declaration.AssemblyName);
	                        }
	                    }

	                    HandleProperty(_Serializer, _prop, _attr, colprops);

	                    // Only a container with children or contents gets an inner panel. An empty
	                    // one is left open with a space for WriteClosing's "/>".
	                    if (count > 0)
	                    {
	                        _Serializer.Write(">");
	                        if (scroll != null)
	                        {
	                            // A ScrollViewer is added when either visibility value is set. A
	                            // true value gives Auto, and a false or missing value gives
	                            // Hidden. For example, Horizontal=true with Vertical unset gives
	                            // Auto and Hidden.
	                            if (scroll.HorizontalScrollBarVisible.HasValue ||
	                                scroll.VerticalScrollBarVisible.HasValue)
	                            {
	                                _Serializer.Write("\r\n" + CurrentIndent + "    <ScrollViewer");
	                                if (scroll.HorizontalScrollBarVisible.HasValue &&
	                                   scroll.HorizontalScrollBarVisible.Value)
	                                    _Serializer.Write(" HorizontalScrollBarVisibility=\"Auto\"");
	                                else
	                                    _Serializer.Write(" HorizontalScrollBarVisibility=\"Hidden\"");

	                                if (scroll.VerticalScrollBarVisible.HasValue &&
	                                    scroll.VerticalScrollBarVisible.Value)
	                                    _Serializer.Write(" VerticalScrollBarVisibility=\"Auto\"");
	                                else
	                                    _Serializer.Write(" VerticalScrollBarVisibility=\"Hidden\"");

	                                _Serializer.Write(" CanContentScroll=\"False\"");

	                                if (scroll.Width.HasValue)
	                                    _Serializer.Write(" Width=\"" + scroll.Width.Value + "\"");

	                                if (scroll.Height.HasValue)
	                                    _Serializer.Write(" Height=\"" + scroll.Height.Value + "\"");

	                                _Serializer.Write(">");
	                                // This Depth increase for the ScrollViewer level is undone in
	                                // WriteClosing only on the same scrollbar branch, before
	                                // "</ScrollViewer>" is written.
	                                Depth++;
	                                _Serializer.Write("\r\n" + CurrentIndent + "    <StackPanel>");
	                            }
	                            else
	                            {
	                                _Serializer.Write("\r\n" + CurrentIndent + "    <StackPanel");
	                                if (scroll.Width.HasValue)
	                                    _Serializer.Write(" Width=\"" + scroll.Width.Value + "\"");

	                                if (scroll.Height.HasValue)
	                                    _Serializer.Write(" Height=\"" + scroll.Height.Value + "\"");

	                                _Serializer.Write(">");
	                            }
	                        }
	                        else
	                        {
	                            _Serializer.Write("\r\n" + CurrentIndent + "    <StackPanel>");
	                        }
	                    }
	                    else _Serializer.Write(" ");
	                    break;
	                }

	            // Same layout as the inline container, but it reads ScrollPanelProperties.
	            // Namespace declarations, ScrollViewer choice and StackPanel sizing follow the
	            // same rules.
	            case NodeKind2.BlockUIContainer:
	                {
	                    Dictionary<string, bool> scrollview = new Dictionary<string, bool>();
	                    _Serializer.Write(CurrentIndent + "<" + CurrentNode.NodeType.Kind);

	                    if (_attr == null) _attr = new Dictionary<string, string>();
	                    ScrollPanelProperties scroll = _prop as ScrollPanelProperties;
	                    if ((scroll != null) &&
	                       ((scroll.Namespaces != null) && (scroll.Namespaces.Count > 0)))
	                    {
	                        foreach (NamespaceEntry<NamespaceDeclaration> _uicomp in scroll.Namespaces)
	                        {
	                            string _prefix = "xmlns:" + _uicomp.Declaration.Prefix;
	                            _attr.Add(_prefix, "clr-namespace:" + _uicomp.Declaration.ClrNamespace + ";assembly=" + _uicomp.Declaration.AssemblyName);
	                        }
	                    }

	                    HandleProperty(_Serializer, _prop, _attr, scrollview);

	                    if (count > 0)
	                    {
	                        _Serializer.Write(">");
	                        if (scroll != null)
	                        {
	                            if (scroll.HorizontalScrollBarVisible.HasValue ||
	                                scroll.VerticalScrollBarVisible.HasValue)
	                            {
	                                _Serializer.Write("\r\n" + CurrentIndent + "    <ScrollViewer");
	                                if (scroll.HorizontalScrollBarVisible.HasValue &&
	                                   scroll.HorizontalScrollBarVisible.Value)
	                                    _Serializer.Write(" HorizontalScrollBarVisibility=\"Auto\"");
	                                else
	                                    _Serializer.Write(" HorizontalScrollBarVisibility=\"Hidden\"");

	                                if (scroll.VerticalScrollBarVisible.HasValue &&
	                                    scroll.VerticalScrollBarVisible.Value)
	                                    _Serializer.Write(" VerticalScrollBarVisibility=\"Auto\"");
	                                else
	                                    _Serializer.Write(" VerticalScrollBarVisibility=\"Hidden\"");

	                                _Serializer.Write(" CanContentScroll=\"False\"");

	                                if (scroll.Width.HasValue)
	                                    _Serializer.Write(" Width=\"" + scroll.Width.Value + "\"");

	                                if (scroll.Height.HasValue)
	                                    _Serializer.Write(" Height=\"" + scroll.Height.Value + "\"");

	                                _Serializer.Write(">");
	                                Depth++;
	                                _Serializer.Write("\r\n" + CurrentIndent + "    <StackPanel>");
	                            }
	                            else
	                            {
	                                _Serializer.Write("\r\n" + CurrentIndent + "    <StackPanel");
	                                if (scroll.Width.HasValue)
	                                    _Serializer.Write(" Width=\"" + scroll.Width.Value + "\"");

	                                if (scroll.Height.HasValue)
	                                    _Serializer.Write(" Height=\"" + scroll.Height.Value + "\"");

	                                _Serializer.Write(">");
	                            }
	                        }
	                        else
	                        {
	                            _Serializer.Write("\r\n" + CurrentIndent + "    <StackPanel>");
	                        }
	                    }
	                    else _Serializer.Write(" ");
	                    break;
	                }

	            // The column definitions are written inside the Table element as soon as it opens,
	            // and only when the table has children or contents.
	            case NodeKind2.Table:
	                {
	                    Dictionary<string, bool> apllback = new Dictionary<string, bool>();
	                    _Serializer.Write(CurrentIndent + "<" + CurrentNode.NodeType.Kind);
	                    HandleProperty(_Serializer, _prop, _attr, apllback);

	                    if (count > 0)
	                    {
	                        _Serializer.Write(">");
	                        // Columns come from TableColumn children of the current node. Those
	                        // children produce no markup of their own.
	                        _createTableColumns(_Serializer);
	                    }
	                    else
	                        _Serializer.Write(" ");
	                    break;
	                }

	            // TableColumn nodes write nothing here. Their markup is produced by
	            // _createTableColumns in the parent Table.
	            case NodeKind2.TableColumn:
	                break;

	            case NodeKind2.TableRowGroup:
	                {
	                    Dictionary<string, bool> groupprops = new Dictionary<string, bool>();
	                    _Serializer.Write(CurrentIndent + "<" + CurrentNode.NodeType.Kind);
	                    HandleProperty(_Serializer, _prop, _attr, groupprops);

	                    if (count > 0)
	                        _Serializer.Write(">");
	                    else
	                        _Serializer.Write(" ");
	                    // Saves the enclosing group's row counter and restarts at 0. WriteClosing
	                    // restores it from TableRowCount.
	                    TableRowCount.Push(CurrentRowCount);
	                    CurrentRowCount = 0;
	                    break;
	                }

	            case NodeKind2.TableRow:
	                {
	                    Dictionary<string, bool> rowprops = new Dictionary<string, bool>();
	                    _Serializer.Write(CurrentIndent + "<" + CurrentNode.NodeType.Kind);
	                    HandleProperty(_Serializer, _prop, _attr, rowprops);

	                    // Each entry pairs a property with an optional alternate for merged cells.
	                    // The row's parity picks between them.
	                    Dictionary<PropertyKey, PropertyKey> merged = GetTableCellMergeMeta(CurrentNode);
	                    foreach (KeyValuePair<PropertyKey, PropertyKey> sexx in merged)
	                    {
	                        // Key is written when there is no alternate, or on even rows. Value is
	                        // written on odd rows when it exists. For example, rows 0, 1 and 2
	                        // with both set get Key, Value and Key.
	                        if ((sexx.Value == null) || (CurrentRowCount % 2 == 0)) // even
	                            HandleProperty(_Serializer, sexx.Key, _attr, rowprops);

	                        if ((sexx.Value != null) && (CurrentRowCount % 2 != 0))
	                            HandleProperty(_Serializer, sexx.Value, _attr, rowprops);
	                    }

	                    if (count > 0)
	                        _Serializer.Write(">");
	                    else
	                        _Serializer.Write(" ");
	                    // The counter advances after the row's attributes are chosen, so the first
	                    // row in a group is row 0, which is even.
	                    CurrentRowCount++;
	                    break;
	                }

	            case NodeKind2.TableCell:
	                {
	                    Dictionary<string, bool> clcell = new Dictionary<string, bool>();
	                    _Serializer.Write(CurrentIndent + "<" + CurrentNode.NodeType.Kind);
	                    HandleProperty(_Serializer, _prop, _attr, clcell);

	                    // Extra cell attributes from GetCellProperties are written after the
	                    // cell's own, sharing the same dictionary.
	                    List<ListEntryProperties> cellprops = GetCellProperties(CurrentNode);
	                    foreach (ListEntryProperties cellprop in cellprops)
	                        HandleProperty(_Serializer, cellprop, _attr, clcell);

	                    if (count > 0)
	                        _Serializer.Write(">");
	                    else
	                        _Serializer.Write(" ");
	                    break;
	                }

	            case NodeKind2.List:
	                {
	                    Dictionary<string, bool> listprops = new Dictionary<string, bool>();
	                    _Serializer.Write(CurrentIndent + "<" + CurrentNode.NodeType.Kind);
	                    HandleProperty(_Serializer, _prop, _attr, listprops);

	                    if (count > 0)
	                        _Serializer.Write(">");
	                    else
	                        _Serializer.Write(" ");
	                    // The list item counter is saved and reset here. The List branch of
	                    // WriteClosing restores it from LVRowCount.
	                    LVRowCount.Push(CurrentLVRowCount);
	                    CurrentLVRowCount = 0;
	                    break;
	                }

	            case NodeKind2.ListItem:
	                {
	                    Dictionary<string, bool> itemprops = new Dictionary<string, bool>();
	                    _Serializer.Write(CurrentIndent + "<" + CurrentNode.NodeType.Kind);
	                    HandleProperty(_Serializer, _prop, _attr, itemprops);

	                    DocumentNode _list = CurrentNode.Parent;
	                    // The marker comes from the parent list's ReferenceSettings. Items
	                    // alternate between Marker and AlternateMarker by index, and use Marker
	                    // only when no alternate is set. For example, items 0, 1 and 2 get Marker,
	                    // Alternate and Marker.
	                    if (_list.Data.Properties != null && (_list.Data.Properties as ReferenceSettings).Marker != null)
	                    {
	                        ItemMarker marker = (_list.Data.Properties as ReferenceSettings).Marker;
	                        ItemMarker alternate = (_list.Data.Properties as ReferenceSettings).AlternateMarker;
	                        if (alternate == null || CurrentLVRowCount % 2 == 0)
	                            HandleProperty(_Serializer, marker, _attr, itemprops);
	                        else
	                            HandleProperty(_Serializer, alternate, _attr, itemprops);
	                    }

	                    if (count > 0)
	                        _Serializer.Write(">");
	                    else
	                        _Serializer.Write(" ");
	                    CurrentLVRowCount++;
	                    break;
	                }

	            // A Paragraph or FieldParagraph is written as a Paragraph element. It gets its own
	            // properties, then fallback properties when it has none, then every block setting
	            // on SectionSettings.
	            case NodeKind2.Paragraph:
	            case NodeKind2.FieldParagraph:
	                {
	                    Dictionary<string, bool> clcell = new Dictionary<string, bool>();
	                    _Serializer.Write(CurrentIndent + "<Paragraph");
	                    HandleProperty(_Serializer, _prop, _attr, clcell);

	                    // Only a paragraph without its own properties takes the defaults
	                    // StackThroughSiblings collects from the parent. The node returned through
	                    // the out parameter is not used.
	                    if (_prop == null && CurrentNode.Parent != null)
	                    {
	                        List<BlockProperties> defs = new List<BlockProperties>();
	                        DocumentNode _elder;
	                        StackThroughSiblings(CurrentNode.Parent, defs, out _elder);

	                        foreach (BlockProperties def in defs)
	                            HandleProperty(_Serializer, def, _attr, clcell);
	                    }

	                    // Every enclosing block setting is applied, most recently pushed first.
	                    foreach (BlockProperties def in SectionSettings.ToArray())
	                        HandleProperty(_Serializer, def, _attr, clcell);

	                    if (count > 0)
	                        _Serializer.Write(">");
	                    else
	                        _Serializer.Write(" ");
	                    break;
	                }

	            // Runs are written inline. Only a run that starts an inline sequence is indented
	            // on its own line. Later runs attach to the previous one, with spaces added so
	            // word breaks survive.
	            case NodeKind2.Run:
	                {
	                    Dictionary<string, bool> defrprops = new Dictionary<string, bool>();
	                    bool breakLine;

	                    // breakLine tells whether the previous sibling's first content ends in
	                    // whitespace.
	                    if (IsFirstRun(CurrentNode, out breakLine))
	                    {
	                        _Serializer.Write(CurrentIndent + "<" + CurrentNode.NodeType.Kind);
	                    }
	                    else
	                    {
	                        // A leading space in the run's first content item is also written
	                        // before the tag. The closing tag likewise writes a trailing space
	                        // when the text ends with one.
	                        if (count > 0)
	                        {
	                            if (CurrentNode.Contents[0].Data.Text.StartsWith(" "))
	                                _Serializer.Write(" ");
	                        }

	                        // For a plain Run, whitespace at the end of the previous sibling adds
	                        // a space. FieldRun and FieldReference start a new indented line
	                        // instead. Trace for "Hello " followed by "world": the first close
	                        // writes "</Run> ", then this writes " ", giving "</Run>  <Run".
	                        if (breakLine)
	                            _Serializer.Write(" ");
	                        _Serializer.Write("<" + CurrentNode.NodeType.Kind);
	                    }

	                    HandleProperty(_Serializer, _prop, _attr, defrprops);

	                    if (count > 0)
	                        _Serializer.Write(">");
	                    else
	                        _Serializer.Write(" ");
	                    break;
	                }

	            // Before writing the tag, a FieldRun with contents takes its field name and value
	            // from the nearest Field or FieldParagraph ancestor.
	            case NodeKind2.FieldRun:
	                {
	                    if (CurrentNode.Contents.Count > 0)
	                    {
	                        DocumentNode _parent = CurrentNode.Parent;
	                        // The walk upward stops at Field, FieldParagraph or UnSet. Reaching
	                        // UnSet matches neither case below, so no value is set.
	                        while ((_parent.NodeType.Kind != NodeKind2.UnSet) &&
	                            (_parent.NodeType.Kind != NodeKind2.FieldParagraph) &&
	                            (_parent.NodeType.Kind != NodeKind2.Field))
	                            _parent = _parent.Parent;

	                        switch (_parent.NodeType.Kind)
	                        {
	                            case NodeKind2.Field:
	                                FieldProperties _fieldmeta = _parent.Data.Properties as FieldProperties;
	                                if (_fieldmeta != null)
	                                    CurrentNode.SetFieldValue(_fieldmeta.FieldName, _fieldmeta.FieldValue);
	                                break;
	                            case NodeKind2.FieldParagraph:
	                                FieldRunProperties _fragdef = _parent.Data.Properties as FieldRunProperties;
	                                if (_fragdef != null)
	                                    CurrentNode.SetFieldValue(_fragdef.FieldName, _fragdef.FieldValue);
	                                break;
	                        }
	                    }

	                    Dictionary<string, bool> run = new Dictionary<string, bool>();
	                    bool breakLine;

	                    if (IsFirstRun(CurrentNode, out breakLine))
	                    {
	                        _Serializer.Write(CurrentIndent + "<Run");
	                    }
	                    else
	                    {
	                        if (count > 0)
	                        {
	                            if (CurrentNode.Contents[0].Data.Text.StartsWith(" "))
	                                _Serializer.Write(" ");
	                        }

	                        if (breakLine)
	                            _Serializer.Write("\r\n" + CurrentIndent);
	                        _Serializer.Write("<Run");
	                    }

	                    HandleProperty(_Serializer, _prop, _attr, run);

	                    if (count > 0)
	                        _Serializer.Write(">");
	                    else
	                        _Serializer.Write(" ");
	                    break;
	                }

	            // A FieldReference resolves its target by name and adds the target's value to this
	            // node, then writes itself as a Run.
	            case NodeKind2.FieldReference:
	                {
	                    FieldReferenceProperties _reference = CurrentNode.Data.Properties as FieldReferenceProperties;
	                    if (_reference != null)
	                    {
	                        DocumentNode output;
	                        // Nodes already found are looked up in DocumentStore.NodesByName
	                        // first. On a miss, the current page is searched and the result is
	                        // cached under the found node's ReferenceName.
	                        if (!DocumentStore.NodesByName.TryGetValue(_reference.ReferenceName, out output))
	                        {
	                            output = DocumentStore.CurrentPage.FindNode(_reference.ReferenceName);
	                            if (output != null) { DocumentStore.NodesByName.Add(output.ReferenceName, output); }
	                        }

	                        if (output != null)
	                        {
	                            // The value added depends on the target kind. Field and
	                            // FieldParagraph give their name and value, and a Chapter gives
	                            // the text "Chapter" with its number from BuildNodeNumber. Other
	                            // kinds add nothing.
	                            switch (output.NodeType.Kind)
	                            {
	                                case NodeKind2.Field:
	                                    FieldProperties _field = output.Data.Properties as FieldProperties;
	                                    CurrentNode.AddFieldValue(_field.FieldName, _field.FieldValue);
	                                    break;

	                                case NodeKind2.FieldParagraph:
	                                    FieldRunProperties _txt = output.Data.Properties as FieldRunProperties;
	                                    CurrentNode.AddFieldValue(_txt.FieldName, _txt.FieldValue);
	                                    break;

	                                case NodeKind2.Chapter:
	                                    CurrentNode.AddFieldValue(output.NodeType.Kind.ToString(), DocumentStore.BuildNodeNumber(output));
	                                    break;
	                            }
	                        }
	                    }

	                    Dictionary<string, bool> runrm = new Dictionary<string, bool>();
	                    bool breakLine;

	                    // The run placement follows the same rules as FieldRun, with breakLine
	                    // starting a new indented line.
	                    if (IsFirstRun(CurrentNode, out breakLine))
	                    {
	                        _Serializer.Write(CurrentIndent + "<Run");
	                    }
	                    else
	                    {
	                        if (count > 0)
	                        {
	                            if (CurrentNode.Contents[0].Data.Text.StartsWith(" "))
	                                _Serializer.Write(" ");
	                        }

	                        if (breakLine)
	                            _Serializer.Write("\r\n" + CurrentIndent);
	                        _Serializer.Write("<Run");
	                    }

	                    HandleProperty(_Serializer, _prop, _attr, runrm);

	                    if (count > 0)
	                        _Serializer.Write(">");
	                    else
	                        _Serializer.Write(" ");
	                    break;
	                }

	            // Any other kind uses its enum name as the element name, with the usual ">" or " "
	            // ending.
	            default:
	                {
	                    Dictionary<string, bool> _props_ = new Dictionary<string, bool>();
	                    _Serializer.Write(CurrentIndent + "<" + CurrentNode.NodeType.Kind);
	                    HandleProperty(_Serializer, _prop, _attr, _props_);

	                    if (count > 0)
	                        _Serializer.Write(">");
	                    else
	                        _Serializer.Write(" ");
	                    break;
	                }
	        }

	        // Block-level elements with children or contents end their opening line here. Inline
	        // runs stay on one line, and empty elements wait for "/>".
	        if (!IsInlineRun(CurrentNode) && count > 0)
	            _Serializer.WriteLine();
	    }

	    /// <summary>
	    /// Run, FieldRun and FieldReference are the kinds written inline. IsFirstRun, IsLastRun and
	    /// the newline rules all use this test.
	    /// </summary>
	    bool IsInlineRun(DocumentNode _node)
	    {
	        return _node.NodeType.Kind == NodeKind2.Run ||
	            _node.NodeType.Kind == NodeKind2.FieldRun ||
	            _node.NodeType.Kind == NodeKind2.FieldReference;
	    }

	    /// <summary>
	    /// Writes one content item of the current node. Text is written only inside run-like nodes.
	    /// Image, audio and video items are written as a DockPanel with a converter resource and a
	    /// bound media element, using the namespace prefixes declared on the nearest UI container.
	    /// </summary>
	    public override void Content(ContentItem Content, TextWriter _Serializer)
	    {
	        // The item's data is loaded on first use, so MimeType and Text are available below.
	        if (!Content.Data.IsLoaded) Content.Data.Load();

	        if (Content.Data.MimeType.StartsWith("text/"))
	        {
	            if (CurrentNode.NodeType.Kind == NodeKind2.Run ||
	                CurrentNode.NodeType.Kind == NodeKind2.FieldRun ||
	                CurrentNode.NodeType.Kind == NodeKind2.FieldReference)
	            {
	                // text/plain is escaped as XML. Other text types are written raw and followed
	                // by a newline.
	                if (Content.Data.MimeType == "text/plain")
	                    _Serializer.Write(SecurityElement.Escape(Content.Data.Text));
	                else
	                {
	                    _Serializer.Write(Content.Data.Text);
	                    _Serializer.WriteLine();
	                }
	            }
	        }
	        else
	        {
	            // Walks up to the nearest InlineUIContainer or BlockUIContainer, whose namespace
	            // declarations supply the prefixes used below.
	            DocumentNode _node = Content.Node;

	            while ((_node.NodeType.Kind != NodeKind2.InlineUIContainer) &&
	                (_node.NodeType.Kind != NodeKind2.BlockUIContainer))
	                _node = _node.Parent;

	            List<NamespaceDeclaration> defs = new List<NamespaceDeclaration>();

	            // The resource base name and content name are joined later as "base/name" for the
	            // embedded-image converter parameter.
	            string _mediaHostMimeType = Content.Data.Resource.BaseName;
	            string _content_name = Content.Data.Content.Name;

	            if (_node.NodeType.Kind == NodeKind2.InlineUIContainer)
	            {
	                StackPanelProperties _panelmeta = _node.Data.Properties as StackPanelProperties;
	                if ((_panelmeta != null) && (_panelmeta.Namespaces != null))
	                {
	                    foreach (NamespaceEntry<NamespaceDeclaration> _uicomp in _panelmeta.Namespaces)
	                    {
	                        defs.Add(_uicomp.Declaration);
	                    }
	                }
	            }
	            else if (_node.NodeType.Kind == NodeKind2.BlockUIContainer)
	            {
	                ScrollPanelProperties _svmeta = _node.Data.Properties as ScrollPanelProperties;
	                if ((_svmeta != null) && (_svmeta.Namespaces != null))
	                {
	                    foreach (NamespaceEntry<NamespaceDeclaration> _uicomp in _svmeta.Namespaces)
	                    {
	                        defs.Add(_uicomp.Declaration);
	                    }
	                }
	            }

	            // Prefixes are matched case-insensitively by lowering them. SingleOrDefault throws
	            // InvalidOperationException if two declarations share one of these prefixes.
	            if (Content.Data.MimeType.StartsWith("image/"))
	            {
	                NamespaceDeclaration _xmlns_conv = defs.Where(d => d.Prefix.ToLower() == "conv").SingleOrDefault();
	                NamespaceDeclaration _xmlns_conv_link = defs.Where(d => d.Prefix.ToLower() == "linkconv").SingleOrDefault();
	                NamespaceDeclaration _xmlns_media = defs.Where(d => d.Prefix.ToLower() == "media").SingleOrDefault();

	                // At least one converter prefix is needed. If both exist, "conv" is used.
	                // Without either, a message box is shown and nothing is written for the image.
	                if (_xmlns_conv != null || _xmlns_conv_link != null)
	                {
	                    string _combineMimeType = SecurityElement.Escape(_mediaHostMimeType + "/" + _content_name);

	                    // Without UseMediaHost, the image is bound through ByteArrayImageConverter
	                    // with the "base/name" parameter. Otherwise it is bound through
	                    // DomainLinkMediaConverter with the escaped MediaReference.
	                    if (!Content.Data.UseMediaHost)
	                    {
	                        _Serializer.Write(CurrentIndent + "        <DockPanel>\r\n" +
	                            CurrentIndent + "            <DockPanel.Resources>\r\n" +
	                            CurrentIndent + "                <" + (_xmlns_conv != null ? _xmlns_conv.Prefix : _xmlns_conv_link.Prefix) + ":ByteArrayImageConverter x:Key=\"ImageDataConverter\" />");

	                        _Serializer.Write("\r\n" + CurrentIndent + "            </DockPanel.Resources>");

	                        if (_xmlns_media == null)
	                        {
	                            _Serializer.Write("\r\n" + CurrentIndent + "            <Image Source=\"{Binding ResBaseNameSpace, Converter={StaticResource ImageDataConverter},ConverterParameter=" + _combineMimeType + "}\" />");
	                        }
	                        else
	                        {
	                            // With a "media" prefix, the element is that prefix with its
	                            // TypeName, or "Image" when TypeName is null or empty. Without
	                            // one, the plain Image element is used.
	                            _Serializer.Write("\r\n" + CurrentIndent + "            <" + _xmlns_media.Prefix + ":" + (string.IsNullOrEmpty(_xmlns_media.TypeName) ? "Image" : _xmlns_media.TypeName) + " Source=\"{Binding ResBaseNameSpace, Converter={StaticResource ImageDataConverter},ConverterParameter=" + _combineMimeType + "}\" />");
	                        }
	                    }
	                    else
	                    {
	                        // The reference is escaped with Uri.EscapeDataString. Any apostrophe
	                        // still present is then replaced with "_squote_", so "it's" would
	                        // become "it_squote_s".
	                        string _web_download_mediaD = Uri.EscapeDataString(Content.Data.MediaReference);
	                        if (_web_download_mediaD.Contains('\''))
	                            _web_download_mediaD = _web_download_mediaD.Replace("'", "_squote_");

	                        _Serializer.Write(CurrentIndent + "        <DockPanel>\r\n" +
	                            CurrentIndent + "            <DockPanel.Resources>\r\n" +
	                            CurrentIndent + "                <" + (_xmlns_conv != null ? _xmlns_conv.Prefix : _xmlns_conv_link.Prefix) + ":DomainLinkMediaConverter x:Key=\"MediaReferenceConverter\" />\r\n" +
	                            CurrentIndent + "            </DockPanel.Resources>");

	                        if (_xmlns_media == null)
	                        {
	                            _Serializer.Write("\r\n" + CurrentIndent + "            <Image Source=\"{Binding ImageMediaHostDomain, Converter={StaticResource MediaReferenceConverter}, ConverterParameter=" + _web_download_mediaD + "}\" />");
	                        }
	                        else
	                        {
	                            _Serializer.Write("\r\n" + CurrentIndent + "            <" + _xmlns_media.Prefix + ":" + (string.IsNullOrEmpty(_xmlns_media.TypeName) ? "Image" : _xmlns_media.TypeName) + " Source=\"{Binding ImageMediaHostDomain, Converter={StaticResource MediaReferenceConverter}, ConverterParameter=" + _web_download_mediaD + "}\" />");
	                        }
	                    }

	                    _Serializer.Write("\r\n" + CurrentIndent + "        </DockPanel>\r\n");
	                }
	                else
	                {
	                    MessageBox.Show(Properties.Resources._Already_Load__Linked_Control_Undefined);
	                }
	            }
	            else if (Content.Data.MimeType.StartsWith("audio/"))
	            {
	                // For audio, Take(1) keeps the first declaration whose prefix is "conv" or
	                // "linkconv", so having both does not throw. A "media" prefix is also
	                // required. The element defaults to MediaSource and binds
	                // AudioMediaHostDomain.
	                NamespaceDeclaration _xmlns_conv = defs.Where(d => d.Prefix.ToLower() == "conv" || d.Prefix.ToLower() == "linkconv").Take(1).SingleOrDefault();
	                NamespaceDeclaration _xmlns_media = defs.Where(d => d.Prefix.ToLower() == "media").SingleOrDefault();

	                string _web_download_mediaD = Uri.EscapeDataString(Content.Data.MediaReference);
	                if (_web_download_mediaD.Contains('\''))
	                    _web_download_mediaD = _web_download_mediaD.Replace("'", "_squote_");

	                if (_xmlns_conv != null && _xmlns_media != null)
	                _Serializer.Write(CurrentIndent + "        <DockPanel>\r\n" +
	                    CurrentIndent + "            <DockPanel.Resources>\r\n" +
	                    CurrentIndent + "                <" + _xmlns_conv.Prefix + ":DomainLinkMediaConverter x:Key=\"MediaReferenceConverter\" />\r\n" +
	                    CurrentIndent + "            </DockPanel.Resources>\r\n" +
	                    CurrentIndent + "            <" + _xmlns_media.Prefix + ":" + (string.IsNullOrEmpty(_xmlns_media.TypeName) ? "MediaSource" : _xmlns_media.TypeName) + " SourceLink=\"{Binding AudioMediaHostDomain, Converter={StaticResource MediaReferenceConverter}, ConverterParameter=" + _web_download_mediaD + "}\" />\r\n" +
	                    CurrentIndent + "        </DockPanel>\r\n");
	                else
	                    MessageBox.Show(Properties.Resources._Already_Load__Linked_Control_Undefined);
	            }
	            else if (Content.Data.MimeType.StartsWith("video/"))
	            {
	                // Video follows the audio rules exactly, but binds VideoMediaHostDomain.
	                NamespaceDeclaration _xmlns_conv = defs.Where(d => d.Prefix.ToLower() == "conv" || d.Prefix.ToLower() == "linkconv").Take(1).SingleOrDefault();
	                NamespaceDeclaration _xmlns_media = defs.Where(d => d.Prefix.ToLower() == "media").SingleOrDefault();

	                string _web_download_mediaD = Uri.EscapeDataString(Content.Data.MediaReference);
	                if (_web_download_mediaD.Contains('\''))
	                    _web_download_mediaD = _web_download_mediaD.Replace("'", "_squote_");

	                if (_xmlns_conv != null && _xmlns_media != null)
	                _Serializer.Write(CurrentIndent + "        <DockPanel>\r\n" +
	                    CurrentIndent + "            <DockPanel.Resources>\r\n" +
	                    CurrentIndent + "                <" + _xmlns_conv.Prefix + ":DomainLinkMediaConverter x:Key=\"MediaReferenceConverter\" />\r\n" +
	                    CurrentIndent + "            </DockPanel.Resources>\r\n" +
	                    CurrentIndent + "            <" + _xmlns_media.Prefix + ":" + (string.IsNullOrEmpty(_xmlns_media.TypeName) ? "MediaSource" : _xmlns_media.TypeName) + " SourceLink=\"{Binding VideoMediaHostDomain, Converter={StaticResource MediaReferenceConverter}, ConverterParameter=" + _web_download_mediaD + "}\" />\r\n" +
	                    CurrentIndent + "        </DockPanel>\r\n");
	                else
	                    MessageBox.Show(Properties.Resources._Already_Load__Linked_Control_Undefined);
	            }
	        }
	    }

	    /// <summary>
	    /// Writes the closing markup for CurrentNode and undoes whatever its WriteStartTag branch
	    /// pushed or raised. That covers block stacks, chapter stacks, row counters and Depth.
	    /// </summary>
	    public override void WriteClosing(TextWriter _Serializer)
	    {
	        int count = CurrentNode.Children.Count + CurrentNode.Contents.Count;

	        switch (CurrentNode.NodeType.Kind)
	        {
	            // A Container writes no opening tag but still writes a closing Section here.
	            case NodeKind2.Container:
	                _Serializer.Write(CurrentIndent + "</Section>");
	                break;

	            // Only the document's outer Section is closed here. The inner Section opened with
	            // it is closed by its last section-like child. The TitleSection Block pushed at
	            // opening is popped under the same test.
	            case NodeKind2.Document:
	                {
	                    _Serializer.Write(CurrentIndent + "</Section>");
	                    ImageSettings section = CurrentNode.Data.Properties as ImageSettings;
	                    if (section != null && section.TitleSection != null && section.TitleSection.Block != null)
	                        SectionSettings.Pop();
	                    break;
	                }

	            // When this is the last sibling that is not a sub-document, it also closes the
	            // parent Document's inner Section and lowers the Depth raised there.
	            case NodeKind2.TitleSection:
	                _Serializer.Write(CurrentIndent + "</Section>");
	                if (IsLastSection(CurrentNode))
	                {
	                    Depth--;
	                    _Serializer.Write("\r\n" + CurrentIndent + "</Section>");
	                }
	                break;

	            // Also pops the SectionGroup's Block under the same non-null test used when it was
	            // pushed.
	            case NodeKind2.SectionGroup:
	                {
	                    _Serializer.Write(CurrentIndent + "</Section>");
	                    if (IsLastSection(CurrentNode))
	                    {
	                        Depth--;
	                        _Serializer.Write("\r\n" + CurrentIndent + "</Section>");
	                    }
	                    OuterSectionSettings tro = CurrentNode.Data.Properties as OuterSectionSettings;
	                    if ((tro != null) && (((LinkSettings)tro).Block != null)) SectionSettings.Pop();
	                    break;
	                }

	            case NodeKind2.Heading:
	                _Serializer.Write(CurrentIndent + "</Paragraph>");
	                if (IsLastSection(CurrentNode))
	                {
	                    Depth--;
	                    _Serializer.Write("\r\n" + CurrentIndent + "</Section>");
	                }
	                break;

	            case NodeKind2.TitleParagraph:
	                _Serializer.Write(CurrentIndent + "</Paragraph>");
	                break;

	            // Pops this chapter's entries before testing the stack. The nested Section was
	            // opened when the stack was non-empty after pushing. That equals "this chapter
	            // pushed an inner section, or the stack is still non-empty after popping".
	            case NodeKind2.Chapter:
	                {
	                    LinkListSettings chapter = CurrentNode.Data.Properties as LinkListSettings;
	                    if (chapter != null)
	                    {
	                        if (chapter.TitleParagraph != null) SectionColors.Pop();
	                        if (chapter.InnerSection != null) SectionForColors.Pop();
	                    }
	                    if ((chapter != null && chapter.InnerSection != null) || SectionForColors.Count > 0)
	                    {
	                        _Serializer.Write(CurrentIndent + "</Section>\r\n");
	                        Depth--;
	                    }
	                    _Serializer.Write(CurrentIndent + "</Section>");
	                    break;
	                }

	            // An empty Section or Field finishes its self-closing tag. The Block is popped
	            // under the same LinkSettings test used when it was pushed.
	            case NodeKind2.Section:
	            case NodeKind2.Field:
	                {
	                    if (count > 0)
	                        _Serializer.Write(CurrentIndent + "</Section>");
	                    else
	                        _Serializer.Write("/>");
	                    LinkSettings link = CurrentNode.Data.Properties as LinkSettings;
	                    if (link != null && link.Block != null) SectionSettings.Pop();
	                    break;
	                }

	            // Closes the StackPanel, then the ScrollViewer on the same scrollbar test used at
	            // opening, then the container. An empty container finishes as "/>".
	            case NodeKind2.InlineUIContainer:
	                {
	                    StackPanelProperties scrollview = CurrentNode.Data.Properties as StackPanelProperties;
	                    if (count > 0)
	                    {
	                        if (scrollview != null)
	                        {
	                            if (scrollview.HorizontalScrollBarVisible.HasValue ||
	                                scrollview.VerticalScrollBarVisible.HasValue)
	                            {
	                                _Serializer.Write(CurrentIndent + "    </StackPanel>\r\n");
	                                // Lowers the Depth raised when the ScrollViewer was opened, so
	                                // the outer tags line up with their openings.
	                                Depth--;

	                                _Serializer.Write(CurrentIndent + "    </ScrollViewer>\r\n" + CurrentIndent + "</" + CurrentNode.NodeType.Kind + ">");
	                            }
	                            else
	                            {
	                                _Serializer.Write(CurrentIndent + "    </StackPanel>\r\n" + CurrentIndent + "</" + CurrentNode.NodeType.Kind + ">");
	                            }
	                        }
	                        else
	                        {
	                            _Serializer.Write(CurrentIndent + "    </StackPanel>\r\n" + CurrentIndent + "</" + CurrentNode.NodeType.Kind + ">");
	                        }
	                    }
	                    else _Serializer.Write("/>");
	                    break;
	                }

	            case NodeKind2.BlockUIContainer:
	                {
	                    ScrollPanelProperties scrolldef = CurrentNode.Data.Properties as ScrollPanelProperties;
	                    if (count > 0)
	                    {
	                        if (scrolldef != null)
	                        {
	                            if (scrolldef.HorizontalScrollBarVisible.HasValue ||
	                                scrolldef.VerticalScrollBarVisible.HasValue)
	                            {
	                                _Serializer.Write(CurrentIndent + "    </StackPanel>\r\n");
	                                Depth--;

	                                _Serializer.Write(CurrentIndent + "    </ScrollViewer>\r\n" + CurrentIndent + "</" + CurrentNode.NodeType.Kind + ">");
	                            }
	                            else
	                            {
	                                _Serializer.Write(CurrentIndent + "    </StackPanel>\r\n" + CurrentIndent + "</" + CurrentNode.NodeType.Kind + ">");
	                            }
	                        }
	                        else
	                        {
	                            _Serializer.Write(CurrentIndent + "    </StackPanel>\r\n" + CurrentIndent + "</" + CurrentNode.NodeType.Kind + ">");
	                        }
	                    }
	                    else _Serializer.Write("/>");
	                    break;
	                }

	            // Returns before the final newline, so column nodes leave no output at all.
	            case NodeKind2.TableColumn:
	                return;

	            // Restores the row counter of any enclosing group. The pop matches the push made
	            // when this group opened.
	            case NodeKind2.TableRowGroup:
	                _Serializer.Write(CurrentIndent);
	                if (count > 0)
	                    _Serializer.Write("</" + CurrentNode.NodeType.Kind + ">");
	                else
	                    _Serializer.Write("/>");
	                CurrentRowCount = TableRowCount.Pop();
	                break;

	            // Restores the list item counter saved when this list opened.
	            case NodeKind2.List:
	                _Serializer.Write(CurrentIndent);
	                if (count > 0)
	                    _Serializer.Write("</" + CurrentNode.NodeType.Kind + ">");
	                else
	                    _Serializer.Write("/>");
	                CurrentLVRowCount = LVRowCount.Pop();
	                break;

	            case NodeKind2.Paragraph:
	            case NodeKind2.FieldParagraph:
	                if (count > 0)
	                    _Serializer.Write(CurrentIndent + "</Paragraph>");
	                else _Serializer.Write("/>");
	                break;

	            // An inline run closes without indentation. A trailing space in its first content
	            // item is echoed after "</Run>", so the gap before the next run survives.
	            case NodeKind2.Run:
	            case NodeKind2.FieldRun:
	            case NodeKind2.FieldReference:
	                if (CurrentNode.Contents.Count > 0)
	                {
	                    _Serializer.Write("</Run>");
	                    if (CurrentNode.Contents[0].Data.Text.EndsWith(" "))
	                        _Serializer.Write(" ");
	                }
	                else
	                    _Serializer.Write("/>");
	                break;

	            default:
	                if (count > 0)
	                {
	                    if (CurrentNode.NodeType.Kind != NodeKind2.Run)
	                        _Serializer.Write(CurrentIndent);

	                    _Serializer.Write("</" + CurrentNode.NodeType.Kind + ">");
	                }
	                else
	                    _Serializer.Write("/>");
	                break;
	        }

	        // The line ends after block elements and after the last run in an inline sequence.
	        // Runs in mid-sequence stay on the same line as their neighbours.
	        if (!IsInlineRun(CurrentNode) || IsLastRun(CurrentNode))
	            _Serializer.WriteLine();
	    }

	    /// <summary>
	    /// A run is first when it is its parent's first child, or when the sibling just before it
	    /// is not inline. breakLine is set from that previous sibling's first content item ending
	    /// in a space, tab or newline.
	    /// </summary>
	    bool IsFirstRun(DocumentNode _node, out bool breakLine)
	    {
	        breakLine = false;
	        if (!IsInlineRun(_node))
	            return false;

	        // The first child is first by definition. The index search below runs only for later
	        // children, so _index is at least 1 and _index - 1 is valid.
	        bool wordfirst = _node.Parent.Children[0] == _node;
	        if (!wordfirst)
	        {
	            int _index = -1;
	            for (int i = 0; i < _node.Parent.Children.Count; i++)
	            {
	                if (_node == _node.Parent.Children[i])
	                {
	                    _index = i;
	                    break;
	                }
	            }

	            if (_index > -1)
	            {
	                DocumentNode _previous = _node.Parent.Children[_index - 1];
	                wordfirst = !IsInlineRun(_previous);
	                breakLine = _previous.Contents.Count > 0 &&
	                    (_previous.Contents[0].Data.Text.EndsWith(" ") ||
	                     _previous.Contents[0].Data.Text.EndsWith("\t") ||
	                     _previous.Contents[0].Data.Text.EndsWith("\n"));
	            }
	        }

	        return wordfirst;
	    }

	    /// <summary>
	    /// A run is last when it is its parent's final child, or when the next sibling is not
	    /// inline. Non-inline nodes are never "last runs".
	    /// </summary>
	    bool IsLastRun(DocumentNode _node)
	    {
	        if (!IsInlineRun(_node))
	            return false;

	        bool wordlast = _node.Parent.Children[_node.Parent.Children.Count - 1] == _node;
	        if (!wordlast)
	        {
	            int _index = -1;
	            for (int i = 0; i < _node.Parent.Children.Count; i++)
	            {
	                if (_node == _node.Parent.Children[i])
	                {
	                    _index = i;
	                    break;
	                }
	            }

	            // The node is not the final child here, so _index + 1 refers to an existing
	            // sibling.
	            if (_index > -1)
	                wordlast = !IsInlineRun(_node.Parent.Children[_index + 1]);
	        }

	        return wordlast;
	    }

	    /// <summary>
	    /// Sub-document siblings are ignored. For example, with children [Heading, Chapter,
	    /// SubDoc], and the Chapter not a sub-document, the Chapter counts as the last section.
	    /// </summary>
	    bool IsLastSection(DocumentNode _node)
	    {
	        List<DocumentNode> siblings = _node.Parent.Children.Where(d => !NodeTypeInfo.IsSubDocument(d)).ToList();
	        return siblings[siblings.Count - 1] == _node;
	    }

	    #endregion

	    #region internalmethods

	    /// <summary>
	    /// Writes a Table.Columns block from the current node's TableColumn children. Each column
	    /// gets its own attributes, then the table's Column or AlternateColumn chosen by column
	    /// index.
	    /// </summary>
	    void _createTableColumns(TextWriter _Serializer)
	    {
	        IEnumerable<DocumentNode> cols = CurrentNode.Children.Where(d => d.NodeType.Kind == NodeKind2.TableColumn);

	        int cols_count = cols.Count();
	        if (cols_count > 0)
	        {
	            int __index = 0;
	            ParagraphSettings tablemeta = CurrentNode.Data.Properties as ParagraphSettings;
	            _Serializer.Write("\r\n" + CurrentIndent + "    <Table.Columns>");

	            foreach (DocumentNode _node in cols)
	            {
	                ListItemSettings coldef = _node.Data.Properties as ListItemSettings;
	                _Serializer.Write("\r\n" + CurrentIndent + "        <TableColumn ");

	                if (coldef != null) coldef.WriteAttributes(_Serializer);

	                if (tablemeta != null)
	                {
	                    // Even columns, or all columns when AlternateColumn is null, take Column
	                    // when it is set. Odd columns take AlternateColumn. For example, three
	                    // columns get Column, Alternate and Column.
	                    if ((tablemeta.AlternateColumn == null) || (__index % 2 == 0))
	                    {
	                        if (tablemeta.Column != null)
	                            tablemeta.Column.WriteAttributes(_Serializer);
	                    }
	                    else
	                    {
	                        tablemeta.AlternateColumn.WriteAttributes(_Serializer);
	                    }
	                }
	                _Serializer.Write("/>");
	                __index++;
	            }
	            _Serializer.Write("\r\n" + CurrentIndent + "    </Table.Columns>");
	        }
	    }


	    /// <summary>
	    /// Writes one attribute list fragment. It writes any extra key="value" pairs, then the
	    /// property's attributes, rendered through a StringBuilder. The shared dictionary goes to
	    /// WriteAttributes for every call made for the same element.
	    /// </summary>
	    void HandleProperty(TextWriter _Serializer, ElementProperties _prop, Dictionary<string, string> _attr, Dictionary<string, bool> _BackupBindingProperties)
	    {
	        bool IsMatch = false;
	        // Each pair is written raw, without escaping, as key="value" plus a trailing space.
	        // IsMatch records that a separating space already exists, so the property text does
	        // not add another.
	        if (_attr != null && _attr.Count > 0)
	        {
	            _Serializer.Write(" ");
	            IsMatch = true;
	            foreach (KeyValuePair<string, string> kvp in _attr)
	                _Serializer.Write(kvp.Key + "=\"" + kvp.Value + "\" ");
	        }

	        // The property attributes are rendered into a buffer first, so empty output writes
	        // nothing. Trailing whitespace is trimmed, which keeps the ">" or " " endings
	        // predictable.
	        if (_prop != null)
	        {
	            StringBuilder sb = new StringBuilder();
	            StringWriter _writer = new StringWriter(sb);
	            _prop.WriteAttributes(_writer, _BackupBindingProperties);
	            {
	                if (sb.Length > 0)
	                    _Serializer.Write((IsMatch ? "" : " ") + sb.ToString().TrimEnd());
	            }
	        }
	    }

	    #endregion
	}
}
