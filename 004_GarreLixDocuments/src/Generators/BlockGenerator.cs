using System;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Input;
using System.Collections;
using System.Collections.Generic;
using GarreLix.UIControls;
using MIL.Html;
using GarreLix.Documents.Models;
using GarreLix.Documents.Settings;
using GarreLix.Documents.Converters;

namespace GarreLix.Documents.Generators
{
	public partial class BlockGenerator : GeneratorBase
	{
		public Run ScrollTarget 
		{ 
			get 
			{
				return this._autoSeekTarget;
			} 
			set 
			{
				this._autoSeekTarget = value;
				if (value != null)
				{
					this._autoSeekTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Background);
					this._autoSeekTimer.Tick += OnAutoSeekTimerTick;
					this._autoSeekTimer.Interval = System.TimeSpan.FromSeconds(0.8);
					this._autoSeekTimer.Start();
				}
			} 
		}

		private void OnAutoSeekTimerTick(object sender, EventArgs e)
		{
			if (this._autoSeekTarget != null)
			{
				this._autoSeekTarget.BringIntoView();
				this._autoSeekTarget = null;
			}
			this._autoSeekTimer.Tick -= OnAutoSeekTimerTick;
			this._autoSeekTimer.Stop();
		}

		public object ViewModel = null;
		public System.Windows.Threading.Dispatcher UiDispatcher = null;

		private DispatcherTimer _autoSeekTimer = null;
		private Run _autoSeekTarget = null;
		private bool _noAutoShows = false;
		private List<StyleSource> _propertyList = new List<StyleSource>();
		private SectionSettings _pDefault = null;
		private bool _isInMarkupElement = false;
		private Stack<ScopedStyle> _articlePropertyStack = new Stack<ScopedStyle>();
		private Stack<HeaderStyle> _pPropertyStack = new Stack<HeaderStyle>();
		private Stack<FooterStyle> _propertyStack = new Stack<FooterStyle>();

		#region 外部アクセスメソッド
        public Block Generate(DocumentNode2 topNode, bool isEditMode, out Brush Background)
        {
			return this.Generate(topNode, isEditMode, true, out Background);
        }

        public Block Generate(DocumentNode2 topNode, bool isEditMode, bool noAutoShows, out Brush Background)
        {
			this._isInMarkupElement = isEditMode;
			this.ScrollTarget = null;
			this._noAutoShows = noAutoShows;

			this.InitializeLookupTable(topNode);

			if (this._pDefault == null)
				Background = null;
			else
			{
				if (isEditMode)
					Background = this._pDefault.SourceBackground;
				else
					Background = this._pDefault.TargetBackground;
			}

			Mouse.SetCursor(Cursors.Wait);
			Block block = this.ToBlock(topNode);
			Mouse.SetCursor(Cursors.Arrow);

			return block;
        }

		public void Reset(DocumentNode2 topNode)
		{
			topNode._generatedBlockElement = null;
			foreach (DocumentNode2 n in topNode.Children)
				this.Reset(n);
		}
		#endregion

		#region ルックアップテーブルなどの初期設定
        private void InitializeLookupTable(DocumentNode2 topNode)
        {
			if (this._propertyList.Count > 0)
				this._propertyList.Clear();

			DocumentNode2 workNode = topNode;
            List<HeaderStyle> propertyList = new List<HeaderStyle>();
			List<ScopedStyle> articlePropertyList = new List<ScopedStyle>();
			List<FooterStyle> blockquotePropertyList = new List<FooterStyle>();

			while (workNode.NodeType.Kind > NodeKind.Root)
			{
				if (workNode != topNode && workNode.Content.Properties != null)
				{
					this._propertyList.Add(workNode.Content.Properties as StyleSource);

					if (workNode.NodeType.Kind == NodeKind.Article)
					{
						FooterStyle art = workNode.Content.Properties as FooterStyle;
						if (art != null && art.Scope != null)
							articlePropertyList.Add(art.Scope);
					}
					else if (workNode.NodeType.Kind == NodeKind.Heading)
					{
						QuoteSettings blk = workNode.Content.Properties as QuoteSettings;
						if (blk != null)
						{
							if (blk.Header != null)
								propertyList.Add(blk.Header);
							if (blk.Footer != null)
								blockquotePropertyList.Add(blk.Footer);
						}
					}
				}
				workNode = workNode.Parent;
			}

			if (workNode.NodeType.Kind == NodeKind.Root)
			{
				SectionSettings rt = workNode.Content.Properties as SectionSettings;
				if (rt != null)
				{
					if (rt.Footer != null)
					{
						this._propertyList.Add(rt.Footer);
						if (rt.Footer.Scope != null)
							articlePropertyList.Add(rt.Footer.Scope);
					}
					if (rt.Quote != null)
					{
						this._propertyList.Add(rt.Quote);
						if (rt.Quote.Header != null)
							propertyList.Add(rt.Quote.Header);
						if (rt.Quote.Footer != null)
							blockquotePropertyList.Add(rt.Quote.Footer);
					}
					this._propertyList.Add(rt);
				}
				this._pDefault = rt;
			}
			else
				this._pDefault = null;

			this._articlePropertyStack = new Stack<ScopedStyle>(articlePropertyList);
            this._pPropertyStack = new Stack<HeaderStyle>(propertyList);
            this._propertyStack = new Stack<FooterStyle>(blockquotePropertyList);
        }
        #endregion

		#region Block要素の生成
        private Block ToBlock(DocumentNode2 workNode)
        {
			NumberingHelper.DoEvents(this.UiDispatcher);

			switch (workNode.NodeType.Kind)
			{
				case NodeKind.Root:
				{
					if (workNode._generatedBlockElement == null || this._isInMarkupElement)
					{
						Dictionary<string, bool> sCache = new Dictionary<string, bool>();
						Dictionary<string, bool> pCache = new Dictionary<string, bool>();
						Dictionary<string, bool> cCache = new Dictionary<string, bool>();

						SectionSettings rt = workNode.Content.Properties as SectionSettings;
						Section sc = new Section();
						sc.Tag = workNode;
						workNode._generatedBlockElement = sc;
						if (rt != null)
                            rt.ApplyTo(sc, sCache);

						if (this._isInMarkupElement)
						{
							sCache.Clear();

							Section rootDiv = new Section();
							if (rt != null && rt.EditStyle != null)
							{
								rt.EditStyle.ApplyTo(rootDiv, sCache);
								if (rt.EditStyle.Scope != null)
									this._articlePropertyStack.Push(rt.EditStyle.Scope);
							}
							Paragraph p = new Paragraph();

							if (rt != null)
							{
								if (rt.Header != null)
									rt.Header.ApplyTo(p, pCache);
							}

							Run r = new Run();
							r.Text = workNode.Content.Name;
							p.Inlines.Add(r);
							rootDiv.Blocks.Add(p);

							var bNodes = ( from d in workNode.Children where !NodeTemplate.IsStructural(d) select d );
							foreach (DocumentNode2 n in bNodes)
							{
								Block blk = this.ToBlock(n);
								if (blk != null)
									rootDiv.Blocks.Add(blk);
							}

							sc.Blocks.Add(rootDiv);

							if (rt != null && rt.EditStyle != null && rt.EditStyle.Scope != null)
								this._articlePropertyStack.Push(rt.EditStyle.Scope);
						}
						else
						{
							if (rt != null && rt.Footer != null)
							{
								Section sc2 = new Section();
								sc.Blocks.Add(sc2);

								rt.Footer.ApplyTo(sc2, sCache);
								if (rt.Footer.Scope != null)
									this._articlePropertyStack.Push(rt.Footer.Scope);
								sc = sc2;
							}

							IEnumerable<DocumentNode2> bNodes = ( from d in workNode.Children where NodeTemplate.IsStructural(d) select d );
                            List<Block> blist = new List<Block>();
							foreach (DocumentNode2 n in bNodes)
							{
								Block blk = this.ToBlock(n);
								if (blk != null)
                                    blist.Add(blk);
							}
							sc.Blocks.AddRange(blist);

							if (rt != null && rt.Footer != null && rt.Footer.Scope != null)
								this._articlePropertyStack.Pop();
						}

						return sc;
					}
					else
					{
						//
						// 作られた部分は再利用する
						//
						Section sc = workNode._generatedBlockElement as Section;
						SectionSettings rt = workNode.Content.Properties as SectionSettings;
						if (rt != null && rt.Footer != null)
						{
							var rtDummy = sc.Blocks.GetEnumerator();
							rtDummy.MoveNext();
							sc = rtDummy.Current as Section;
							if (rt.Footer.Scope != null)
							{
								this._articlePropertyStack.Push(rt.Footer.Scope);
                            }
						}

						sc.Blocks.Clear();

						var bNodes = ( from d in workNode.Children where NodeTemplate.IsStructural(d) select d );
                        List<Block> blist = new List<Block>();
                        foreach (DocumentNode2 n in bNodes)
                        {
                            Block blk = this.ToBlock(n);
                            if (blk != null)
                                blist.Add(blk);
                        }
                        sc.Blocks.AddRange(blist);

						if (rt != null && rt.Footer != null && rt.Footer.Scope != null)
						{
							this._articlePropertyStack.Pop();
						}
						return sc;

					}
				}

				case NodeKind.Block:
				{
					ParagraphSettings ps = workNode.Content.Properties as ParagraphSettings;
					Section csc = new Section();
					csc.Tag = workNode;
					workNode._generatedBlockElement = csc;

					if (ps != null)
					{
						Dictionary<string, bool> pCache = new Dictionary<string, bool>();
						ps.ApplyTo(csc, pCache);
						if (ps.Scope != null)
							this._articlePropertyStack.Push(ps.Scope);
					}

					foreach (DocumentNode2 n in workNode.Children)
					{
						Block blk = this.ToBlock(n);
						if (blk != null)
							csc.Blocks.Add(blk);
					}

					if (ps != null && ps.Scope != null)
						this._articlePropertyStack.Pop();

					return csc;
				}

				case NodeKind.Heading:
				{
					QuoteSettings c = workNode.Content.Properties as QuoteSettings;
					Dictionary<string, bool> iCache = new Dictionary<string, bool>();
					Dictionary<string, bool> pCache = new Dictionary<string, bool>();
					Dictionary<string, bool> fCache = new Dictionary<string, bool>();

					Section iSctn = new Section();
					iSctn.Tag = workNode;
					workNode._generatedBlockElement = iSctn;
					if (c != null)
						c.ApplyTo(iSctn, iCache);

					DocumentNode2 parent = workNode.Parent;
					while (parent != null && parent.Content.NodeType.Kind == NodeKind.Heading)
						parent = parent.Parent;

					if (parent != null && parent.NodeType.Kind == NodeKind.Root)
					{
						if (parent.Content.Properties != null && (parent.Content.Properties as SectionSettings).Quote != null)
						{
							QuoteSettings rootQuote = (parent.Content.Properties as SectionSettings).Quote;
							rootQuote.ApplyTo(iSctn, iCache);
						}
					}

					if (this._propertyList.Count > 0)
					{
						foreach (StyleSource b in this._propertyList)
							b.ApplyTo(iSctn, iCache);
						this._propertyList.Clear();
					}

					Paragraph hp = new Paragraph();
					hp.Tag = workNode;
					if (c != null && c.Header != null)
						this._pPropertyStack.Push(c.Header);
					foreach (HeaderStyle prop in this._pPropertyStack.ToArray())
						prop.ApplyTo(hp, pCache);

					iSctn.Blocks.Add(hp);

					Run r = new Run();
					r.Tag = workNode;
					r.Text = NumberingHelper.GetNumber(workNode) + ") " + workNode.Content.Name;
					hp.Inlines.Add(r);

					if (c != null && c.Footer != null)
						this._propertyStack.Push(c.Footer);

					if (this._propertyStack.Count > 0)
					{
						Section fSctn = new Section();
						fSctn.Tag = workNode;
						foreach (FooterStyle prop in this._propertyStack.ToArray())
							prop.ApplyTo(fSctn, fCache);

						List<Block> blist = new List<Block>();
						foreach (DocumentNode2 n in workNode.Children)
						{
							Block blk = this.ToBlock(n);
							if (blk != null)
								blist.Add(blk);
						}
						fSctn.Blocks.AddRange(blist);
						iSctn.Blocks.Add(fSctn);
					}
					else
					{
						List<Block> blist = new List<Block>();
						foreach (DocumentNode2 n in workNode.Children)
						{
							Block blk = this.ToBlock(n);
							if (blk != null)
								blist.Add(blk);
						}
						iSctn.Blocks.AddRange(blist);
					}

					if (c != null && c.Header != null)
						this._pPropertyStack.Pop();
					if (c != null && c.Footer != null)
						this._propertyStack.Pop();

					return iSctn;
				}

				case NodeKind.Article:
				case NodeKind.ArticleBody:
				{
					if (workNode._generatedBlockElement == null)
					{
						Section aSctn = new Section();
						aSctn.Tag = workNode;
						workNode._generatedBlockElement = aSctn;

						Dictionary<string, bool> aCache = new Dictionary<string, bool>();
						FooterStyle fs = workNode.Content.Properties as FooterStyle;
						if (fs != null)
							fs.ApplyTo(aSctn, aCache);

						DocumentNode2 parent = workNode.Parent;
						while (parent != null && parent.Content.NodeType.Kind == NodeKind.Article)
							parent = parent.Parent;

						while (parent != null && parent.NodeType.Kind == NodeKind.Heading)
						{
							if (parent.Content.Properties != null && (parent.Content.Properties as QuoteSettings).Footer != null)
								(parent.Content.Properties as QuoteSettings).Footer.ApplyTo(aSctn, aCache);
							parent = parent.Parent;
						}

						if (parent != null && parent.NodeType.Kind == NodeKind.Root)
						{
							SectionSettings rt = parent.Content.Properties as SectionSettings;
							if (parent.Content.Properties != null && rt.Quote != null)
							{
								QuoteSettings rootQuote = rt.Quote;
								if (rootQuote.Footer != null)
									rootQuote.Footer.ApplyTo(aSctn, aCache);
							}
							if (parent.Content.Properties != null && rt.Footer != null)
								rt.Footer.ApplyTo(aSctn, aCache);
						}

						if (this._propertyList.Count > 0)
						{
							foreach (StyleSource b in this._propertyList)
								b.ApplyTo(aSctn, aCache);
							this._propertyList.Clear();
						}

						if (fs != null && fs.Scope != null)
							this._articlePropertyStack.Push(fs.Scope);

						List<Block> blist = new List<Block>();
						foreach (DocumentNode2 n in workNode.Children)
						{
							Block blk = this.ToBlock(n);
							if (blk != null)
								blist.Add(blk);
						}
						aSctn.Blocks.AddRange(blist);

						if (fs != null && fs.Scope != null)
							this._articlePropertyStack.Pop();

						return aSctn;
					}
					else
					{
						//
						// 作られた部分は再利用する
						//
						Section aSctn = workNode._generatedBlockElement as Section;
						FooterStyle fs = workNode.Content.Properties as FooterStyle;
						if (fs != null && fs.Scope != null)
							this._articlePropertyStack.Push(fs.Scope);

						List<Block> blist = new List<Block>();
						aSctn.Blocks.Clear();
						foreach (DocumentNode2 n in workNode.Children)
						{
							Block blk = this.ToBlock(n);
							if (blk != null)
								blist.Add(blk);
						}
						aSctn.Blocks.AddRange(blist);

						if (fs != null && fs.Scope != null)
							this._articlePropertyStack.Pop();

						return aSctn;
					}
				}

				case NodeKind.Paragraph:
				case NodeKind.ParagraphBody:
				{
					if (workNode._generatedBlockElement == null)
					{
						Paragraph p = new Paragraph();
						p.Tag = workNode;
						workNode._generatedBlockElement = p;

						Dictionary<string, bool> pCache = new Dictionary<string, bool>();
						if (workNode.Content.Properties != null)
							(workNode.Content.Properties as StyleSource).ApplyTo(p, pCache);

						DocumentNode2 parent = workNode.Parent;
						List<ScopedStyle> extList = new List<ScopedStyle>();
						DocumentNode2 scopeNode;
						this.GetExtendedRunProperty(parent, extList, out scopeNode);
						foreach (ScopedStyle prop in extList)
							prop.ApplyTo(p, pCache);

						foreach (ScopedStyle prop in this._articlePropertyStack.ToArray())
							prop.ApplyTo(p, pCache);

						if (this._propertyList.Count > 0)
						{
							foreach (StyleSource b in this._propertyList)
								b.ApplyTo(p, pCache);
							this._propertyList.Clear();
						}

						List<Inline> inlines = new List<Inline>();
						foreach (DocumentNode2 n in workNode.Children)
						{
							if (n.NodeType.Kind != NodeKind.Text)
							{
								Inline ilin = this.BuildInline(n);
								if (ilin != null)
									inlines.Add(ilin);
							}
							else
								inlines.AddRange(this.ToInlines(n));
						}
						p.Inlines.AddRange(inlines);

						return p;
					}
					else
					{
						//
						// 作られた部分は再利用する
						//
						List<Inline> inlines = new List<Inline>();
						Paragraph p = workNode._generatedBlockElement as Paragraph;
						p.Inlines.Clear();

						foreach (DocumentNode2 n in workNode.Children)
						{
							if (n.NodeType.Kind != NodeKind.Text)
							{
								Inline ilin = this.BuildInline(n);
								if (ilin != null)
									inlines.Add(ilin);
							}
							else
								inlines.AddRange(this.ToInlines(n));
						}
						p.Inlines.AddRange(inlines);

						return p;
					}
				}

				case NodeKind.List:
				{
					List list = new List();
					List<ListItem> itemList = new List<ListItem>();
					DocumentNode2 wNode = workNode;
					list.Tag = wNode;
					workNode._generatedBlockElement = list;
					OrderedMarkerStyle listProp = null;
					OrderedMarkerStyle markerProps = null;
					if (wNode.Content.Properties != null)
					{
						Dictionary<string, bool> listCache = new Dictionary<string, bool>();
						ListSettings lList = wNode.Content.Properties as ListSettings;
						lList.ApplyTo(list, listCache);
                        listProp = lList.ItemStyle;
						markerProps = lList.AltItemStyle;
					}
					int delOrd = 0;
					foreach (DocumentNode2 n in wNode.Children)
					{
						DocumentNode2 liWNode = n;
						ListItem li = new ListItem();
						li.Tag = liWNode;
						liWNode._generatedBlockElement = li;
						Dictionary<string, bool> itemCache = new Dictionary<string, bool>();
						if (liWNode.Content.Properties != null)
							(liWNode.Content.Properties as StyleSource).ApplyTo(li, itemCache);
						if (listProp != null && (markerProps == null || (delOrd % 2 == 0)))
							listProp.ApplyTo(li, itemCache);
						if (markerProps != null && delOrd % 2 != 0)
							markerProps.ApplyTo(li, itemCache);

						List<Block> bs = new List<Block>();
						foreach (var t in liWNode.Children)
						{
							var y = this.ToBlock(t);
							if (y != null)
								bs.Add(y);
						}

						li.Blocks.AddRange(bs);
						itemList.Add(li);
						delOrd++;
					}
					list.ListItems.AddRange(itemList);
					return list;
				}

				case NodeKind.Table:

					return this.BlockToTable(workNode);

				case NodeKind.Media:
				{
					if (workNode._generatedBlockElement == null)
					{
					    BlockUIContainer container = new BlockUIContainer();
					    container.Tag = workNode;
					    workNode._generatedBlockElement = container;

					    NameTable nt = new NameTable();
					    XmlNamespaceManager nsmgr = new XmlNamespaceManager(nt);
					    nsmgr.AddNamespace(string.Empty, "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
					    nsmgr.AddNamespace("x", "http://schemas.microsoft.com/winfx/2006/xaml");
					    List<ControlDescriptor> controlList = new List<ControlDescriptor>();

					    MediaSettings mp = workNode.Content.Properties as MediaSettings;
					    if (mp != null)
					    {
					        foreach (ItemWrapper<ControlDescriptor> ctrl in (List<ItemWrapper<ControlDescriptor>>)mp.Controls)
					        {
					            string str = @"clr-namespace:" + ctrl.Item.Namespace + @";assembly=" + ctrl.Item.Assembly;
					            nsmgr.AddNamespace(ctrl.Item.Prefix, str);
					            controlList.Add(ctrl.Item);
					        }

					        Dictionary<string, bool> pCache = new Dictionary<string, bool>();
					        mp.ApplyTo(container, pCache);
					    }

					    XmlParserContext cxt = new XmlParserContext(null, nsmgr, null, XmlSpace.Default);

					    StackPanel contents = new StackPanel();
					    if (mp != null)
					    {
					        if (mp.HasScrollBarHorizontal.HasValue || mp.HasScrollBarVertical.HasValue)
					        {
					            ScrollViewer sv = new ScrollViewer();
					            container.Child = sv;

					            if (mp.HasScrollBarHorizontal.HasValue && mp.HasScrollBarHorizontal.Value)
					                sv.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
					            else
					                sv.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
					            if (mp.HasScrollBarVertical.HasValue && mp.HasScrollBarVertical.Value)
					                sv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
					            else
					                sv.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;

					            sv.CanContentScroll = false;
					            sv.Content = contents;
					            if (mp.Width.HasValue)
					                sv.Width = mp.Width.Value;
					            if (mp.Height.HasValue)
					                sv.Height = mp.Height.Value;
					        }
					        else
					        {
					            if (mp.Width.HasValue)
					                contents.Width = mp.Width.Value;
					            if (mp.Height.HasValue)
					                contents.Height = mp.Height.Value;
					            container.Child = contents;
					        }
					    }
					    else
					        container.Child = contents;

					    foreach (ContentItem media in workNode._wBooks)
					    {
					        if (!media.LinkedContents._isLoadSucceeded)
					            media.LinkedContents.ReLoadXml();

					        DockPanel dock = new DockPanel();
					        UIElement uiElement = null;

					        if (media.LinkedContents._contentType.StartsWith("text/"))
					        {
					            XmlTextReader xtr = new XmlTextReader(media.LinkedContents.Text, XmlNodeType.Element, cxt);
					            xtr.DtdProcessing = DtdProcessing.Prohibit;
					            xtr.XmlResolver = null;
					            try
					            {
					                uiElement = XamlReader.Load(xtr) as UIElement;
					            }
					            catch {}
					        }
					        else if (media.LinkedContents._contentType.StartsWith("image/"))
					        {
					            uiElement = CreateImage(controlList, media);
					        }
					        else if (media.LinkedContents._contentType.StartsWith("audio/"))
					        {
					            uiElement = CreateAudio(controlList, media);
					        }
					        else if (media.LinkedContents._contentType.StartsWith("video/"))
					        {
					            uiElement = CreateVideo(controlList, media);
					        }

					        if (uiElement != null)
					            dock.Children.Add(uiElement);

					        contents.Children.Add(dock);
					    }
					    return container;
					}
					else
					    return workNode._generatedBlockElement as BlockUIContainer;
				}

				case NodeKind.Title:
				{
					Dictionary<string, bool> sCache = new Dictionary<string, bool>();
					Dictionary<string, bool> pCache = new Dictionary<string, bool>();
					DocumentSettings ds = workNode.Content.Properties as DocumentSettings;
					Section tSctn = new Section();
					Paragraph tp = new Paragraph();
					tSctn.Tag = workNode;
					workNode._generatedBlockElement = tSctn;
					if (ds != null)
					{
						ds.ApplyTo(tSctn, sCache);
						if (ds.Scope != null)
							ds.Scope.ApplyTo(tp, pCache);
					}

					Run r = new Run();
					r.Text = workNode.Content.Name;
					tp.Inlines.Add(r);
					tSctn.Blocks.Add(tp);

					foreach (DocumentNode2 n in workNode.Children)
					{
						Block blk = this.ToBlock(n);
						if (blk != null)
							tSctn.Blocks.Add(blk);
					}

					return tSctn;
				}

				case NodeKind.Caption:
				{
					Paragraph cp = new Paragraph();
					cp.Tag = workNode;
					workNode._generatedBlockElement = cp;

					if (workNode.Content.Properties != null)
					{ 
						Dictionary<string, bool> pCache = new Dictionary<string, bool>();
						(workNode.Content.Properties as StyleSource).ApplyTo(cp, pCache);
                    }

					Run r = new Run();
					r.Text = workNode.Content.Name;
					cp.Inlines.Add(r);

					return cp;
				}

				case NodeKind.Label:
				{
					Paragraph cp = new Paragraph();
					cp.Tag = workNode;
					workNode._generatedBlockElement = cp;

					if (workNode.Content.Properties != null)
					{ 
						Dictionary<string, bool> pCache = new Dictionary<string, bool>();
						(workNode.Content.Properties as StyleSource).ApplyTo(cp, pCache);
                    }

					Run r = new Run();
					r.Text = workNode.Content.Name;
					cp.Inlines.Add(r);

					if (workNode._wBooks.Count > 0)
					{
						Run textRun = new Run();
						textRun.Text = workNode._wBooks[0].LinkedContents.Text;
						cp.Inlines.Add(textRun);
					}

					foreach (DocumentNode2 d in workNode.Children)
					{
						Inline ilin = this.BuildInline(d);
						if (ilin != null)
							cp.Inlines.Add(ilin);
					}

					return cp;
				}
				
				default:
					return null;
			}
        }

		private string ReplaceChars(Match m)
        {
            string x = m.Value;
            switch (x)
            {
                case @"__lt__":
                    return "<";
                case @"__gt__":
                    return ">";
            }
            return "??";
        }

		private void ReplaceChars(ref string xml)
        {
            Match m;
            m = Regex.Match(xml, @"__lt__");
            if (m.Success)
                xml = Regex.Replace(xml, @"__lt__", ReplaceChars, RegexOptions.IgnoreCase);
            m = Regex.Match(xml, @"__gt__");
            if (m.Success)
                xml = Regex.Replace(xml, @"__gt__", ReplaceChars, RegexOptions.IgnoreCase);

            if (xml.IndexOf("\r\n") != -1)
                xml = xml.Replace("\r\n", " ");
        }

        private Inline[] ToInlines(DocumentNode2 workNode)
        {
			List<Inline> inlineList = new List<Inline>();
            
			foreach (ContentItem wBook in workNode._wBooks)
			{
				if (!wBook.LinkedContents._isLoadSucceeded)
					wBook.LinkedContents.ReLoadXml();

				if (!wBook.LinkedContents._contentType.StartsWith("text/"))
					continue;

				TextSettings prop = workNode.Content.Properties as TextSettings;

				Regex eol = new Regex(@"\s{2,}", RegexOptions.Singleline);

				string[] lines = wBook.LinkedContents.Text.Split('\n');
				bool spaceAdd = (wBook.LinkedContents.Text.EndsWith(" ") || wBook.LinkedContents.Text.EndsWith("\t"));
				string text = "";

				for (int ind = 0; ind < lines.Length; ind++)
				{
					string validLine = lines[ind].TrimEnd(" \t\r".ToCharArray());

					char lastChar = '\0';
					if (validLine.Length > 0)
						lastChar = validLine[validLine.Length - 1];
					else
					{
						if (ind > 0)
						{
							int ind2 = ind - 1;
							while (ind2 >= 0)
							{
								string prevLine = lines[ind2].TrimEnd(" \t\r".ToCharArray());
								if (prevLine.Length == 0)
									ind2--;
								else
								{
									lastChar = prevLine[prevLine.Length - 1];
									break;
								}

							}
						}
					}

					if (lastChar >= '!' && lastChar <= '~' && ind < (lines.Length - 1))
						validLine += " ";

					text += eol.Replace(validLine, " ");
				}

				text = text.Trim();
				if (!text.StartsWith("<p>"))
					text = @"<p>" + text + @"</p>";

				Parser parser = new Parser();
				Node root = parser.Parse(text);
				text = root[0].InnerHtml;

				try
				{
					StringReader reader = new StringReader(text);
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.IgnoreProcessingInstructions = true;
					settings.IgnoreComments = true;
					settings.IgnoreWhitespace = false;
					settings.CloseInput = true;
					XmlReader xmlReader = XmlReader.Create(reader, settings);

					xmlReader.MoveToContent();
					Inline[] children = this.ToInline(xmlReader, prop, 0);

					if (spaceAdd)
                    {
						var lastChild = (children.Length > 0) ? children[children.Length - 1] : null;
						if (lastChild != null)
						{
							if (lastChild is Run)
								(lastChild as Run).Text += " ";
							else
							{
								List<Inline> l = new List<Inline>(children);
								Run r = new Run();
								r.Text = " ";
								l.Add(r);
								children = l.ToArray();
							}
                        }
                    }

					inlineList.AddRange(children);
				}
				catch (Exception excep)
				{
					MessageBox.Show(this.ShowExceptionString(excep));
				}
			}

			return inlineList.ToArray();
        }

        private Table BlockToTable(DocumentNode2 workNode)
        {
			NumberingHelper.DoEvents(this.UiDispatcher);

            Dictionary<string, bool> cache = new Dictionary<string, bool>();
            TableStyle tProp = null;
            TableStyle tbProp = null;

            Table table = new Table();
	        table.Tag = workNode;
	        workNode._generatedBlockElement = table;

            TableSettings tMgmtProp = null; 
            if (workNode.Content.Properties != null)
            {
                tMgmtProp = workNode.Content.Properties as TableSettings;
                tMgmtProp.ApplyTo(table, cache);
                tProp = tMgmtProp.BaseStyle;
                tbProp = tMgmtProp.AltStyle;
            }

            IEnumerable<DocumentNode2> bNodes = ( from d in workNode.Children where d.NodeType.Kind == NodeKind.TableColumn select d );
                
            if (bNodes.Count() > 0)
            {
                int rCount = 0;
                foreach (DocumentNode2 n in bNodes)
                {
                    TableColumn tc = new TableColumn();
                    tc.Tag = n;
                    n._generatedBlockElement = tc;
                    cache = new Dictionary<string, bool>();
                    if (n.Content.Properties != null)
                        (n.Content.Properties as ColumnSettings).ApplyTo(tc, cache);

                    if (tMgmtProp != null)
                    {
                        if (tMgmtProp.AltColumn == null || (rCount % 2) == 0)
                        {
                            if (tMgmtProp.BaseColumn != null)
                                tMgmtProp.BaseColumn.ApplyTo(tc, cache);
                        }
                        else
                            tMgmtProp.AltColumn.ApplyTo(tc, cache);
                    }
                    table.Columns.Add(tc);
                    rCount++;
                }
            }

            bNodes = ( from d in workNode.Children where d.NodeType.Kind == NodeKind.TableRowGroup select d );

            if (bNodes.Count() > 0)
            {
                foreach (DocumentNode2 n1 in bNodes)
                {
                    int rCount = 0;
                    TableRowGroup trg = new TableRowGroup();
                    trg.Tag = n1;
                    n1._generatedBlockElement = trg;

                    TableStyle baseRow = null;
                    TableStyle altRow = null;
                    if (n1.Content.Properties != null)
                    {
                        cache = new Dictionary<string, bool>();
                        RowGroupSettings tbBodProp = n1.Content.Properties as RowGroupSettings;
                        tbBodProp.ApplyTo(trg, cache);
                        baseRow = tbBodProp.BaseStyle;
                        altRow = tbBodProp.AltStyle;
                        if (altRow != null)
                            rCount = 0;
                    }

                    foreach (DocumentNode2 n2 in n1.Children)
                    {
                        TableRow row = new TableRow();
                        row.Tag = n2;
                        n2._generatedBlockElement = row;
                        cache = new Dictionary<string, bool>();
                        if (n2.Content.Properties != null)
                            (n2.Content.Properties as TableStyle).ApplyTo(row, cache);

                        if (altRow == null || (rCount % 2) == 0)
                        {
                            if (baseRow != null)
                                baseRow.ApplyTo(row, cache);
                        }
                        else
                            altRow.ApplyTo(row, cache);

                        if (tbProp == null || (rCount % 2) == 0)
                        {
                            if (tProp != null)
                                tProp.ApplyTo(row, cache);
                        }
                        else
                            tbProp.ApplyTo(row, cache);

                        foreach (var node in n2.Children)
                            row.Cells.Add(this.ToTableCell(node));

                        trg.Rows.Add(row);
                        rCount++;
                    }
                    table.RowGroups.Add(trg);
                }
            }
			return table;
		}

        private TableCell ToTableCell(DocumentNode2 workNode)
        {
			NumberingHelper.DoEvents(this.UiDispatcher);

            TableCell cell = new TableCell();
            cell.Tag = workNode;
            workNode._generatedBlockElement = cell;

            Dictionary<string, bool> cache = new Dictionary<string, bool>();
            if (workNode.Content.Properties != null)
                (workNode.Content.Properties as CellSettings).ApplyTo(cell, cache);

            List<CellSettings> deletedProperties1 = this.CreateParagraphProperty(workNode);
            foreach (var prop in deletedProperties1)
                prop.ApplyTo(cell, cache);

            foreach (var node in workNode.Children)
            {
                Block blk = this.ToBlock(node);
                if (blk != null)
                    cell.Blocks.Add(blk);
            }
            return cell;
        }

        private UIElement CreateImage(List<ControlDescriptor> controlList, ContentItem wBook)
        {
			ControlDescriptor imageNamespace = ( from d in controlList where d.Prefix.ToLower() == "media" select d).SingleOrDefault();

			UIElement uiElement = null;

			if (this.ViewModel != null)
			{
				if (imageNamespace == null)
					uiElement = new Image() as UIElement;
				else
					uiElement = Activator.CreateInstance(
						imageNamespace.Assembly, imageNamespace.Namespace + "." + 
						(String.IsNullOrEmpty(imageNamespace.TypeName) ? "_1936378360" : imageNamespace.TypeName)
					).Unwrap() as UIElement;

				if (!wBook.LinkedContents._isExternalSource)
				{
					string dir = wBook.LinkedContents._librarySource._tbLocalContentPath;
					string contentName = wBook.LinkedContents.Content.Name;

					if (_localRootProperty == null)
						_localRootProperty = this.ViewModel.GetType().GetProperty("__1660972005");

					if (_localRootProperty != null)
					{
						string root = _localRootProperty.GetValue(this.ViewModel, null) as string;

						ImageValueConverter converter = new ImageValueConverter();
						ImageSource source = converter.Convert(root, typeof(ImageSource), dir + "/" + contentName, null) as ImageSource;

						if (uiElement is Image)
						{
							Image image = uiElement as Image;
							image.BeginInit();
							image.Source = source;
							image.EndInit();
						}
						else
						{
							PropertyInfo pSource = uiElement.GetType().GetProperty("Source");
							pSource.SetValue(uiElement, source, null);
						}
					}
				}
				else
				{
					if (_externalRootProperty == null)
						_externalRootProperty = this.ViewModel.GetType().GetProperty("__124706258");

					if (_externalRootProperty != null)
					{
						string root = _externalRootProperty.GetValue(this.ViewModel, null) as string;
						bool isValid = false;
						Uri exSourceUri = null;
						if (!string.IsNullOrEmpty(wBook.LinkedContents._tbExternalContentUri))
						{
							string source = Uri.EscapeDataString(wBook.LinkedContents._tbExternalContentUri);
							MediaUriConverter converter = new MediaUriConverter();
							exSourceUri = converter.Convert(root, typeof(ImageSource), source, null) as Uri;
							if (exSourceUri.IsFile)
							{
								isValid = File.Exists(exSourceUri.LocalPath);
								if (!isValid)
								{
									System.Diagnostics.Debug.WriteLine(string.Format("The media file corresponding to {0} is not found ... ", exSourceUri));
									isValid = false;
								}
							}
						}

						if (isValid)
						{
							if (imageNamespace == null)
							{
								BitmapImage image = new BitmapImage();
								image.BeginInit();
								image.UriSource = exSourceUri;
								image.EndInit();

								if (uiElement is Image)
									(uiElement as Image).Source = image;
								else
								{
									PropertyInfo pSource = uiElement.GetType().GetProperty("Source");
									pSource.SetValue(uiElement, image, null);
								}
							}
							else
							{
								PropertyInfo pSourceUri = uiElement.GetType().GetProperty("SourceUri");
								pSourceUri.SetValue(uiElement, exSourceUri, null);
							}
						}
					}
				}
			}
            return uiElement;
        }

        private UIElement CreateAudio(List<ControlDescriptor> controlList, ContentItem wBook)
        {
			UIElement uiElement = null;

			if (this.ViewModel != null)
			{
				if (_audioRootProperty == null)
					_audioRootProperty = this.ViewModel.GetType().GetProperty("_855706321");

				if (_audioRootProperty != null)
				{
					ControlDescriptor mediaInfo = (from d in controlList where d.Prefix.ToLower() == "conv" || d.Prefix.ToLower() == "linkconv" select d).Take(1).SingleOrDefault();
					ControlDescriptor controlInfo = ( from d in controlList where d.Prefix.ToLower() == "media" select d).SingleOrDefault();

					string sourceString = Uri.EscapeDataString(wBook.LinkedContents._tbExternalContentUri);
					if (sourceString.Contains('\''))
						sourceString = sourceString.Replace("'", "_squote_");

					string root = _audioRootProperty.GetValue(this.ViewModel, null) as string;

					MediaUriConverter converter = new MediaUriConverter();
					Uri uri = converter.Convert(root, typeof(ImageSource), sourceString, null) as Uri;
					if (uri.IsFile && !File.Exists(uri.LocalPath))
						System.Diagnostics.Debug.WriteLine(string.Format("The media file corresponding to {0} is not found ... ", uri));
					else
					{
						uiElement = Activator.CreateInstance(
							controlInfo.Assembly, controlInfo.Namespace + "." +
							(String.IsNullOrEmpty(controlInfo.TypeName) ? "_1936378360" : controlInfo.TypeName)
						).Unwrap() as UIElement;

						PropertyInfo pSourceUri = uiElement.GetType().GetProperty("SourceUri");
						pSourceUri.SetValue(uiElement, uri, null);
                    }
                }
            }
            return uiElement;
        }

        private UIElement CreateVideo(List<ControlDescriptor> controlList, ContentItem wBook)
        {
			UIElement uiElement = null;

			if (this.ViewModel != null)
			{
				if (_videoRootProperty == null)
					_videoRootProperty = this.ViewModel.GetType().GetProperty("__695709196");

				if (_videoRootProperty != null)
				{
					ControlDescriptor mediaInfo = (from d in controlList where d.Prefix.ToLower() == "conv" || d.Prefix.ToLower() == "linkconv" select d).Take(1).SingleOrDefault();
					ControlDescriptor controlInfo = (from d in controlList where d.Prefix.ToLower() == "media" select d).SingleOrDefault();

					string sourceString = Uri.EscapeDataString(wBook.LinkedContents._tbExternalContentUri);
					if (sourceString.Contains('\''))
						sourceString = sourceString.Replace("'", "_squote_");

					string root = _videoRootProperty.GetValue(this.ViewModel, null) as string;

					MediaUriConverter converter = new MediaUriConverter();
					Uri uri = converter.Convert(root, typeof(ImageSource), sourceString, null) as Uri;
					if (uri.IsFile && !File.Exists(uri.LocalPath))
						System.Diagnostics.Debug.WriteLine(string.Format("The media file corresponding to {0} is not found ... ", uri));
					else
					{
						uiElement = Activator.CreateInstance(
							controlInfo.Assembly, controlInfo.Namespace + "." +
							(String.IsNullOrEmpty(controlInfo.TypeName) ? "_1936378360" : controlInfo.TypeName)
						).Unwrap() as UIElement;

						PropertyInfo pSourceUri = uiElement.GetType().GetProperty("SourceUri");
						pSourceUri.SetValue(uiElement, uri, null);
					}
				}
			}
            return uiElement;
        }

		private string ShowExceptionString(Exception excep)
        {
            string str = "";

            while (excep != null)
            {
                str += excep.GetType().Name + "\r\n";
                str += excep.Message + "\r\n";
                str += excep.Source + "\r\n";
                str += excep.StackTrace + "\r\n";
                excep = excep.InnerException;
            }

            return str;
        }
		private static PropertyInfo _localRootProperty = null;
		private static PropertyInfo _externalRootProperty = null;
		private static PropertyInfo _audioRootProperty = null;
		private static PropertyInfo _videoRootProperty = null;
		#endregion
	}
}
